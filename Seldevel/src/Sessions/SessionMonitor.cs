using System;
using System.IO;
using System.Threading;
using LatencyBuckets;
using Seldevel.Common;

namespace Sessions
{
	/// <summary>
	/// The side of the store beyond its own session files: the legacy sessions database
	/// (LegacyDatabase) when one exists in the data folder, and the files recorded remotely for
	/// sessions. The remote side never connects here, so it reports no remote rows and no remote
	/// routes.
	/// </summary>
	public class SessionMonitor
	{
		private static bool available = true;
		private readonly SessionStore store;
		private bool enabled;

		/// <summary>
		/// The legacy sessions database, or null when there is none.
		/// </summary>
		public Item LegacyDatabase;

		private SessionMonitor(SessionStore store)
		{
			this.store = store;
		}

		public static SessionMonitor Open(string legacyPath, bool shouldBackUp, Seldevel.Persistence.Sqlite.SessionStore controller, SessionStore store, Action<Exception> exceptionHandler, Action statusHandler)
		{
			var monitor = new SessionMonitor(store);
			if (File.Exists(legacyPath))
				monitor.LegacyDatabase = new Item(Path.GetFileName(legacyPath), string.Empty, false, SessionStatus.External, string.Empty);
			SetAvailable(true);
			statusHandler?.Invoke();
			return monitor;
		}

		public static void SetAvailable(bool value)
		{
			available = value;
		}

		public static bool IsAvailable()
		{
			return available;
		}

		/// <summary>
		/// Closes the monitor when the token is cancelled.
		/// </summary>
		public void CloseOnCancel(CancellationToken token)
		{
			token.Register(Close);
		}

		public void Close()
		{
			LegacyDatabase?.Close();
			SetAvailable(false);
		}

		public void SetEnabled(bool value)
		{
			enabled = value;
		}

		public void RemoveSession(string sessionKey)
		{
		}

		public void Remove(long sessionId)
		{
		}

		/// <summary>
		/// The number of remotely recorded rows of the file.
		/// </summary>
		public long CountRemoteRows(string fileName, long size)
		{
			return 0L;
		}

		/// <summary>
		/// Makes sure the session has a file for the range, creating it from the current one.
		/// </summary>
		public void EnsureFile(string sessionKey, DateTimeRange range)
		{
			if (store.FindSessionFileInRange(sessionKey, range) == null)
				store.CreateSession(sessionKey, range.Start);
		}

		/// <summary>
		/// The remotely recorded route of the session at the time.
		/// </summary>
		public Metric FindRoute(BucketStore buckets, long sessionId, DateTime time, out int routeId)
		{
			routeId = 0;
			return null;
		}
	}
}
