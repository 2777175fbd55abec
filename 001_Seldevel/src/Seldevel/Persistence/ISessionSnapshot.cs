using Remoting;

namespace Seldevel.Persistence
{
	/// <summary>
	/// A stored session as the store reports it; Reporting.SessionSnapshot holds the values.
	/// </summary>
	[Contract(1)]
	public interface ISessionSnapshot
	{
	}
}
