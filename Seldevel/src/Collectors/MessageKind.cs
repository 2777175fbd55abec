namespace Collectors
{
	/// <summary>
	/// The kind of a cloud-connect message; the code names no kind yet.
	/// </summary>
	public enum MessageKind
	{
	}
}
