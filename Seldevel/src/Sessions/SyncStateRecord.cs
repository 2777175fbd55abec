using Seldevel.Persistence;

namespace Sessions
{
	/// <summary>
	/// The sync state of one session file, filled from its session row; the last four values are
	/// kept under the names of the columns they come from.
	/// </summary>
	public class SyncStateRecord : ISessionSyncState
	{
		private string sessionName;
		private long sentinelId;
		private long magnetoId;
		private long km;
		private long kN;
		private long kn;
		private long dv;

		public void SetSessionName(string value)
		{
			sessionName = value;
		}

		public void SetSentinelId(long value)
		{
			sentinelId = value;
		}

		public void SetMagnetoId(long value)
		{
			magnetoId = value;
		}

		public void C(long value)
		{
			km = value;
		}

		public void B(long value)
		{
			kN = value;
		}

		public void c(long value)
		{
			kn = value;
		}

		public void D(long value)
		{
			dv = value;
		}
	}
}
