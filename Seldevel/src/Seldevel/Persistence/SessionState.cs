using Remoting;

namespace Seldevel.Persistence
{
	/// <summary>
	/// The state of a stored session as its snapshot reports it.
	/// </summary>
	[Contract(1)]
	public enum SessionState
	{
		Unknown
	}
}
