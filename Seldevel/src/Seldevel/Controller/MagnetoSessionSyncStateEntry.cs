/*
 * One record that ties a magneto unique ID, a sentinel ID and a session ID to a
 * MagnetoSessionSyncState value, held in plain properties with no validation.
 */
using MagHubShared.SessionSyncState;

namespace Seldevel.Controller
{
	public class MagnetoSessionSyncStateEntry
	{
		private string magnetoUniqueID;
		private long sentinelID;
		private long sessionID;
		private MagnetoSessionSyncState sessionSyncState;

		public string MagnetoUniqueID { get { return magnetoUniqueID; } set { magnetoUniqueID = value; } }
		public long SentinelID { get { return sentinelID; } set { sentinelID = value; } }
		public long SessionID { get { return sessionID; } set { sessionID = value; } }
		public MagnetoSessionSyncState SessionSyncState { get { return sessionSyncState; } set { sessionSyncState = value; } }
	}
}
