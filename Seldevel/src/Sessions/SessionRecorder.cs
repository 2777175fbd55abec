using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Sessions
{
	/// <summary>
	/// Which session files belong to which session. A file joins a session's store when the store
	/// names it for that session (AssignFile); its failures then go to the unavailable handler
	/// with the file.
	/// </summary>
	public class SessionRecorder : IDisposable
	{
		private readonly ConcurrentDictionary<string, SessionFileStore> stores = new ConcurrentDictionary<string, SessionFileStore>();
		private readonly Action<Item, Exception> unavailableHandler;

		public SessionRecorder(Item index, Item legacy, CancellationToken token, Action<Item, Exception> unavailableHandler, Func<SessionStore.RangeKind> rollPeriod)
		{
			this.unavailableHandler = unavailableHandler;
			token.Register(Dispose);
		}

		/// <summary>
		/// The file store of the session, created empty on first use.
		/// </summary>
		public SessionFileStore GetFileStore(string sessionKey)
		{
			return stores.GetOrAdd(sessionKey ?? string.Empty, _ => new SessionFileStore());
		}

		/// <summary>
		/// The known file of that name, or null.
		/// </summary>
		public Item FindFile(string fileName)
		{
			return stores.Values.SelectMany(store => store.GetFiles()).FirstOrDefault(file => file.GetBasename() == fileName);
		}

		/// <summary>
		/// The last file of the session whose range covers the whole of start to end, or null.
		/// </summary>
		public Item FindFileCovering(string sessionKey, DateTime start, DateTime end)
		{
			return GetFileStore(sessionKey).GetFiles().LastOrDefault(file => file.GetRange().Start <= start && file.GetRange().End >= end);
		}

		/// <summary>
		/// The files of the session whose ranges overlap start to end, in start order.
		/// </summary>
		public List<Item> FindFilesOverlapping(string sessionKey, DateTime start, DateTime end)
		{
			return GetFileStore(sessionKey).GetFiles().Where(file => file.GetRange().Start <= end && file.GetRange().End >= start).ToList();
		}

		public bool HasFiles(string sessionKey)
		{
			return stores.TryGetValue(sessionKey ?? string.Empty, out SessionFileStore store) && store.GetFiles().Count > 0;
		}

		/// <summary>
		/// Forgets the session's files and closes them.
		/// </summary>
		public void RemoveSession(string sessionKey)
		{
			if (stores.TryRemove(sessionKey ?? string.Empty, out SessionFileStore store))
				store.GetFiles().ForEach(file => file.Close());
		}

		/// <summary>
		/// Files the file under the session, taking it out of the store of any other session.
		/// </summary>
		public void AssignFile(Item file, string sessionKey)
		{
			bool known = stores.Values.Any(store => store.GetFiles().Contains(file));
			foreach (KeyValuePair<string, SessionFileStore> entry in stores)
			{
				if (entry.Key != sessionKey)
					entry.Value.Remove(file);
			}

			file.SetSessionKey(sessionKey);
			GetFileStore(sessionKey).Add(file);
			if (!known)
				file.AddErrorHandler(e => unavailableHandler?.Invoke(file, e));
		}

		public void Dispose()
		{
			foreach (SessionFileStore store in stores.Values)
				store.GetFiles().ForEach(file => file.Close());
		}
	}
}
