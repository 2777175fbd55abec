using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Data.Sqlite;
using Seldevel.Common;
using Utils;

namespace Sessions
{
	/// <summary>
	/// One SQLite file of the store: the index database (Catalog) or a session file below the
	/// data folder. Calls on the file run one at a time on its connection, which opens on first use
	/// and stays open until Close. A failed call is reported to the error handlers and rethrown.
	/// </summary>
	public class Item
	{
		private readonly object sync = new object();
		private readonly SessionStatus status;
		private readonly Dictionary<(Type, bool), Command> commands = new Dictionary<(Type, bool), Command>();
		private string fileName;
		private string folder;
		private string sessionKey;
		private bool isNew;
		private Seldevel.Persistence.Sqlite.PooledSqliteConnection connection;
		private Action<Exception> errorHandlers;
		private long sessionId;
		private long attachId;
		private DateTime start;
		private DateTime end;
		private bool completed;
		private bool valid = true;
		private bool persisted;
		private bool shared;
		private bool loaded;
		private DateTime lastWrite;
		private long maxTailDbSampleId;
		private long lastRouteId = -1L;
		private long lastHostId = -1L;

		public bool CommentsLoaded { get; set; }

		/// <summary>
		/// A new session file gets the session tables when it is first opened.
		/// </summary>
		public Item(string fileName, string folder, bool isNew, SessionStatus status, string sessionKey)
		{
			this.fileName = fileName;
			this.folder = folder;
			this.isNew = isNew;
			this.status = status;
			this.sessionKey = sessionKey;
		}

		/// <summary>
		/// Another session's view of this file; a shared file holds the rows of several sessions.
		/// </summary>
		public Item CreateSharedView(Item file)
		{
			return new Item(file.fileName, file.folder, false, file.status, file.sessionKey) { shared = true, start = file.start, end = file.end };
		}

		public SessionStatus GetStatus()
		{
			return status;
		}

		public string GetFullPath()
		{
			if (status == SessionStatus.Catalog || string.IsNullOrEmpty(folder))
				return Path.Combine(Seldevel.Persistence.Sqlite.SessionStore.DataFolder, fileName);
			return Path.Combine(Seldevel.Persistence.Sqlite.SessionStore.DataFolder, Resources2.ErrorMessages.ch(), folder, fileName);
		}

		public string GetBasename()
		{
			return fileName;
		}

		public void SetBasename(string value)
		{
			fileName = value;
		}

		public string GetFolder()
		{
			return folder;
		}

		public void SetFolder(string value)
		{
			folder = value;
		}

		public string GetSessionKey()
		{
			return sessionKey;
		}

		public void SetSessionKey(string value)
		{
			sessionKey = value;
		}

		public long Id()
		{
			return sessionId;
		}

		public void SetSessionId(long value)
		{
			sessionId = value;
		}

		/// <summary>
		/// The id of the file's row in the index.
		/// </summary>
		public long GetAttachId()
		{
			return attachId;
		}

		public void SetAttachId(long value)
		{
			attachId = value;
		}

		public DateTimeRange GetRange()
		{
			return new DateTimeRange(start, end);
		}

		public bool IsCompleted()
		{
			return completed;
		}

		/// <summary>
		/// Set on the file the store has marked as the current one of its session.
		/// </summary>
		public bool IsPersisted()
		{
			return persisted;
		}

		public void SetPersisted(bool value)
		{
			persisted = value;
		}

		public bool IsShared()
		{
			return shared;
		}

		public bool IsExpired()
		{
			return end < Clock.UtcNow;
		}

		/// <summary>
		/// A file marked invalid, such as one being moved aside as corrupt, takes no new data.
		/// </summary>
		public bool IsLocked()
		{
			return !valid;
		}

		public bool IsReadOnly()
		{
			return status == SessionStatus.External || (File.Exists(GetFullPath()) && new FileInfo(GetFullPath()).IsReadOnly);
		}

		public bool IsOlderThan(Item other)
		{
			return start < other.start;
		}

		public void CopyStateFrom(Item other)
		{
			maxTailDbSampleId = Math.Max(maxTailDbSampleId, other.maxTailDbSampleId);
			lastRouteId = other.lastRouteId;
			lastHostId = other.lastHostId;
		}

		/// <summary>
		/// Whether the file's state on disk has been read by LoadDiskState().
		/// </summary>
		public bool IsDiskStateLoaded()
		{
			return loaded;
		}

		public void LoadDiskState()
		{
			lastWrite = File.Exists(GetFullPath()) ? File.GetLastWriteTimeUtc(GetFullPath()) : DateTime.MinValue;
			loaded = true;
		}

		/// <summary>
		/// False once the file has been marked invalid.
		/// </summary>
		public bool IsValid()
		{
			return valid;
		}

		/// <summary>
		/// The file's last write time as LoadDiskState() read it.
		/// </summary>
		public DateTime GetLastWriteTime()
		{
			return lastWrite;
		}

		public long GetMaxTailDbSampleId()
		{
			return maxTailDbSampleId;
		}

		/// <summary>
		/// Raises the highest sample id written to this file; a lower value leaves it.
		/// </summary>
		public void UpdateMaxTailDbSampleId(long value)
		{
			maxTailDbSampleId = Math.Max(maxTailDbSampleId, value);
		}

		public void SetLastRouteId(long value)
		{
			lastRouteId = value;
		}

		public void SetLastHostId(long value)
		{
			lastHostId = value;
		}

		public void AddErrorHandler(Action<Exception> handler)
		{
			errorHandlers += handler;
		}

		public void Run(Action<SqliteConnection> action)
		{
			Run<object>(conn =>
			{
				action(conn);
				return null;
			});
		}

		public T Run<T>(Func<SqliteConnection, T> func)
		{
			lock (sync)
			{
				try
				{
					return func(Open());
				}
				catch (Exception e)
				{
					errorHandlers?.Invoke(e);
					throw;
				}
			}
		}

		/// <summary>
		/// For writes. Calls on one file already run one at a time, so this is the same as Run.
		/// </summary>
		public void RunExclusive(Action<SqliteConnection> action)
		{
			Run(action);
		}

		public T RunExclusive<T>(Func<SqliteConnection, T> func)
		{
			return Run(func);
		}

		/// <summary>
		/// The command of the given kind on this file's connection, taking part in the transaction
		/// the connection has open. Each kind is created once per connection and then reused.
		/// </summary>
		public TCommand GetCommand<TCommand>(bool useAlternateSql) where TCommand : Command, new()
		{
			lock (sync)
			{
				SqliteConnection conn = Open();
				if (!commands.TryGetValue((typeof(TCommand), useAlternateSql), out Command command))
				{
					command = new TCommand();
					command.Open(conn, useAlternateSql);
					commands[(typeof(TCommand), useAlternateSql)] = command;
				}
				command.SetTransaction(connection.CurrentTransaction);
				return (TCommand)command;
			}
		}

		/// <summary>
		/// A handle on the file's range and flags and on its connection.
		/// </summary>
		public DatabaseTransaction BeginUpdate()
		{
			return new DatabaseTransaction(this);
		}

		/// <summary>
		/// Closes the connection; the next call opens it again.
		/// </summary>
		public void Close()
		{
			lock (sync)
			{
				commands.Clear();
				connection?.Close();
				connection = null;
			}
		}

		private SqliteConnection Open()
		{
			if (connection == null)
			{
				string path = GetFullPath();
				// A session file that is already on disk is brought to the current schema when it is
				// first opened.
				bool migrate = !isNew && status != SessionStatus.Catalog && status != SessionStatus.External && File.Exists(path);
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				connection = (Seldevel.Persistence.Sqlite.PooledSqliteConnection)Seldevel.Persistence.Sqlite.SessionStore.CreateConnection(path, isNew && status != SessionStatus.Catalog);
				isNew = false;
				connection.Open();
				if (migrate)
					Seldevel.Persistence.Sqlite.RecordingSession.MigrateSchema(this);
			}
			return connection;
		}

		public class DatabaseTransaction : IDisposable
		{
			private readonly Item file;

			internal DatabaseTransaction(Item file)
			{
				this.file = file;
			}

			public DateTime GetStart()
			{
				return file.start;
			}

			public void SetStart(DateTime value)
			{
				file.start = value;
			}

			public DateTime GetEnd()
			{
				return file.end;
			}

			public void SetEnd(DateTime value)
			{
				file.end = value;
			}

			public void SetCompleted(bool value)
			{
				file.completed = value;
			}

			public void SetValid(bool value)
			{
				file.valid = value;
			}

			public void Run(Action<SqliteConnection> action)
			{
				file.Run(action);
			}

			public void RunExclusive(Action<SqliteConnection> action)
			{
				file.RunExclusive(action);
			}

			public TCommand GetCommand<TCommand>(bool useAlternateSql) where TCommand : Command, new()
			{
				return file.GetCommand<TCommand>(useAlternateSql);
			}

			public void Dispose()
			{
			}
		}
	}
}
