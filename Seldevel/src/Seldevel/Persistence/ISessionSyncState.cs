using Remoting;

namespace Seldevel.Persistence
{
	/// <summary>
	/// The sync state of one stored session file; Sessions.SyncStateRecord holds the values.
	/// </summary>
	[Contract(1)]
	public interface ISessionSyncState
	{
	}
}
