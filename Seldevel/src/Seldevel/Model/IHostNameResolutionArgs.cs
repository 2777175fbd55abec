using Remoting;

namespace Seldevel.Model
{
	/// <summary>
	/// A host's name was resolved.
	/// </summary>
	[Contract(1)]
	public interface IHostNameResolutionArgs
	{
	}
}
