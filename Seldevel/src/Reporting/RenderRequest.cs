namespace Reporting
{
	/// <summary>
	/// A request to a document loader (IDocumentLoader); nothing reads members of it yet.
	/// </summary>
	public class RenderRequest
	{
	}
}
