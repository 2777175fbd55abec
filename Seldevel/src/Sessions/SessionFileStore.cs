using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace Sessions
{
	/// <summary>
	/// The files of one session, ordered by start time, and which of them is the current one.
	/// </summary>
	public class SessionFileStore
	{
		private readonly object sync = new object();
		private readonly List<Item> files = new List<Item>();
		private Item latest;

		/// <summary>
		/// Holds the store for the caller until the transaction is disposed.
		/// </summary>
		public FileStoreTransaction Open()
		{
			return new FileStoreTransaction(this);
		}

		internal void Add(Item file)
		{
			lock (sync)
			{
				if (files.Contains(file))
					return;
				files.Add(file);
				files.Sort((x, y) => x.GetRange().Start.CompareTo(y.GetRange().Start));
			}
		}

		internal void Remove(Item file)
		{
			lock (sync)
			{
				files.Remove(file);
				if (ReferenceEquals(latest, file))
					latest = null;
			}
		}

		internal List<Item> GetFiles()
		{
			lock (sync)
			{
				return new List<Item>(files);
			}
		}

		public class FileStoreTransaction : IEnumerable<Item>, IDisposable
		{
			private readonly SessionFileStore store;
			private bool disposed;

			internal FileStoreTransaction(SessionFileStore store)
			{
				this.store = store;
				Monitor.Enter(store.sync);
			}

			public int Count
			{
				get { return store.files.Count; }
			}

			public Item this[int index]
			{
				get { return store.files[index]; }
			}

			/// <summary>
			/// The current file of the session, or null before one is set.
			/// </summary>
			public Item GetLatest()
			{
				return store.latest;
			}

			public void SetLatest(Item file)
			{
				store.Add(file);
				store.latest = file;
			}

			/// <summary>
			/// The file that starts first, or null when there is none.
			/// </summary>
			public Item GetFirst()
			{
				return store.files.Count > 0 ? store.files[0] : null;
			}

			public IEnumerator<Item> GetEnumerator()
			{
				return store.files.GetEnumerator();
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}

			public void Dispose()
			{
				if (disposed)
					return;
				disposed = true;
				Monitor.Exit(store.sync);
			}
		}
	}
}
