/*
 * Keeps an SQLite index database that links session hosts to their per-period database files and
 * stores host metadata and sync state. The constructor runs a fixed sequence: it opens a monitor
 * over a legacy database, creates or migrates the index schema, and imports files found on disk
 * when the index is new or migration fails. It then restores from the legacy database once and
 * finally builds the recorder, replicator and cleaner that most later calls rely on. Most writes
 * go through RunExclusive with a transaction, and most reads go through Run. Many methods report
 * failures to the shared errorHandlers delegate instead of throwing.
 */
namespace Sessions {
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.Common;
	using System.IO;
	using System.Linq;
	using System.Threading;
	using System.Threading.Tasks;
	using A;
	using Collectors;
	using Reporting;
	using Seldevel.Persistence.Sqlite;
	using Microsoft.Data.Sqlite;
	using Utils;
	using Seldevel.Common;
	using Seldevel.Controller;
	using Seldevel.Persistence;
	using IPAddress = System.Net.IPAddress;
	using Path = System.IO.Path;
	using Convert = System.Convert;
	using Exception = System.Exception;

	/// <summary>
	/// This class manages the persistence of the data. This includes initialization of the database and the
	/// interface for the data persistence.
	/// </summary>
	public class SessionStore {
		/// <summary>
		/// MigrateIndexSchema compares the stored version with both constants. A stored 1000 runs
		/// both migration blocks, a stored 1001 runs only the second, and a stored 1002 runs
		/// neither.
		/// </summary>
		private const int SchemaVersion = 1002;
		private const int PreviousSchemaVersion = 1001;
		/// <summary>
		/// Joined to the sessions root path to locate the index database (constructor and
		/// PrepareDatabase), and to DataFolder in ExportArchive. It also becomes the entry name
		/// inside the exported zip.
		/// </summary>
		public static string DatabaseFileName = Resources2.ErrorMessages.dr();
		/// <summary>
		/// Static, so a single lock object is shared by every instance. It guards the per-instance
		/// pendingNames list in LoadPendingNames, ConfirmPendingFile and IsPending.
		/// </summary>
		private static readonly object PendingLock = new object();
		private List<string> pendingNames = new List<string>();
		/// <summary>
		/// Built once by CreateIndexes. It is applied when a new index is created, in
		/// PrepareDatabase, and in the first migration block.
		/// </summary>
		private static readonly List<SessionTableDefinition> Indexes = SessionStore.CreateIndexes();
		/// <summary>
		/// Same simple name as this class but a different namespace. It supplies period folders and
		/// ranges, snapshot paths, session lookups and quarantine of unreadable legacy files.
		/// </summary>
		private Seldevel.Persistence.Sqlite.SessionStore sessionsController;
		/// <summary>
		/// Its token is handed to the monitor and the recorder. Dispose(bool) cancels it after the
		/// index has been released.
		/// </summary>
		private CancellationTokenSource cancellation = new CancellationTokenSource();
		/// <summary>
		/// Multicast delegate. The constructor adds a wrapper around the required exceptionHandler.
		/// AddErrorHandler and RemoveErrorHandler swap it atomically, and the lambdas given to the
		/// replicator and cleaner read it at call time, so later registrations also receive their
		/// errors.
		/// </summary>
		private Action<Exception> errorHandlers;
		private SessionReplicator replicator;
		/// <summary>
		/// The index database handle used by nearly every method. Dispose(bool) sets it to null.
		/// </summary>
		private Item database;
		private SessionMonitor monitor;
		/// <summary>
		/// Passed with a connection to SchemaHelper.EnsureTables; each key maps to an array of
		/// names. The key dS is also the table that CreateIndexes puts its unique index on.
		/// </summary>
		private static readonly Dictionary<string, string[]> Tables = new Dictionary<string, string[]> {
			{Resources2.ErrorMessages.dT(), new[] {Resources2.ErrorMessages.dt(), Resources2.ErrorMessages.dU(), Resources2.ErrorMessages.du(), Resources2.ErrorMessages.dV(), Resources2.ErrorMessages.dv(), Resources2.ErrorMessages.dW(), Resources2.ErrorMessages.dw(), Resources2.ErrorMessages.dX(), Resources2.ErrorMessages.dx(), Resources2.ErrorMessages.dY(), Resources2.ErrorMessages.dy(), Resources2.ErrorMessages.dZ(), Resources2.ErrorMessages.dz(), Resources2.ErrorMessages.EA(), Resources2.ErrorMessages.Ea(),}}, {Resources2.ErrorMessages.EB(), new[] {Resources2.ErrorMessages.Da(), Resources2.ErrorMessages.Eb(), Resources2.ErrorMessages.EC(), Resources2.ErrorMessages.Ec(), Resources2.ErrorMessages.ED(), Resources2.ErrorMessages.Ed(), Resources2.ErrorMessages.EE(), Resources2.ErrorMessages.Ee(), Resources2.ErrorMessages.EF(), Resources2.ErrorMessages.Ef(),}}, {Resources2.ErrorMessages.EG(), new[] {Resources2.ErrorMessages.Da(), Resources2.ErrorMessages.Eg(), Resources2.ErrorMessages.EH(), Resources2.ErrorMessages.Eh()}}, {Resources2.ErrorMessages.EI(), new[] {Resources2.ErrorMessages.Da(), Resources2.ErrorMessages.Eg(), Resources2.ErrorMessages.Ei(), Resources2.ErrorMessages.EJ(),}}, {Resources2.ErrorMessages.Ej(), new[] {Resources2.ErrorMessages.Da(), Resources2.ErrorMessages.Eg(), Resources2.ErrorMessages.Ei(), Resources2.ErrorMessages.EK(), Resources2.ErrorMessages.Ek()}}, {Resources2.ErrorMessages.EL(), new[] {Resources2.ErrorMessages.Da(), Resources2.ErrorMessages.Eb(), Resources2.ErrorMessages.El()}}, {Resources2.ErrorMessages.EM(), new[] {Resources2.ErrorMessages.Da(), Resources2.ErrorMessages.Eb(), Resources2.ErrorMessages.Ed(), Resources2.ErrorMessages.EE()}}, {Resources2.ErrorMessages.Em(), new[] {Resources2.ErrorMessages.Da(), Resources2.ErrorMessages.EN(), Resources2.ErrorMessages.En(), Resources2.ErrorMessages.EO()}}, {Resources2.ErrorMessages.Eo(), new[] {Resources2.ErrorMessages.Da(), Resources2.ErrorMessages.Ed(), Resources2.ErrorMessages.EP(), Resources2.ErrorMessages.Ep(), Resources2.ErrorMessages.EQ(), Resources2.ErrorMessages.Eq(),}}, {Resources2.ErrorMessages.ER(), new[] {Resources2.ErrorMessages.Da(), Resources2.ErrorMessages.EN(), Resources2.ErrorMessages.EP(), Resources2.ErrorMessages.EO(), Resources2.ErrorMessages.Er()}}, {Resources2.ErrorMessages.ES(), new[] {Resources2.ErrorMessages.Da(), Resources2.ErrorMessages.Es(), Resources2.ErrorMessages.EP(), Resources2.ErrorMessages.Ed(), Resources2.ErrorMessages.EE(),}}, {Resources2.ErrorMessages.dS(), new[] {Resources2.ErrorMessages.Da(), Resources2.ErrorMessages.ET(), Resources2.ErrorMessages.Et(), Resources2.ErrorMessages.EU(), Resources2.ErrorMessages.Eu(), Resources2.ErrorMessages.EV(),}}, {Resources2.ErrorMessages.Ev(), new[] {Resources2.ErrorMessages.EW(), Resources2.ErrorMessages.Ew()}},
		};
		private SessionCleaner cleaner;
		private SessionRecorder recorder;

		/// <summary>
		/// Produces exactly one definition, a unique index over the two columns Dq and ds of table
		/// dS.
		/// </summary>
		private static List<SessionTableDefinition> CreateIndexes() {
			var sessionIndex = new SessionTableDefinition();
			sessionIndex.SetTable(Resources2.ErrorMessages.dS());
			sessionIndex.Columns().Add(Resources2.ErrorMessages.Dq());
			sessionIndex.Columns().Add(Resources2.ErrorMessages.ds());
			sessionIndex.SetUnique(true);
			return new List<SessionTableDefinition> {sessionIndex};
		}

		private SessionStore(string sessionsRootPath, Action<Exception> exceptionHandler, Action<Item, Exception> dataSourceUnavailableHandler, bool shouldBackUp, Seldevel.Persistence.Sqlite.SessionStore sessionsController, Action statusHandler = null) {
			string databasePath = Path.Combine(sessionsRootPath, Resources2.ErrorMessages.cx());
			// Checked before any handler is registered, so every later catch block in the
			// constructor can rely on exceptionHandler being non-null.
			if (exceptionHandler == null) {
				throw new Exception(Resources2.ErrorMessages.DJ());
			}

			// Catch exceptions within the constructor to ensure connection back to client.
			this.errorHandlers += (e) => exceptionHandler(e);
			try {
				// The monitor is opened on a path under sessionsRootPath and tied to the
				// cancellation token that Dispose(bool) cancels.
				this.SetMonitor(SessionMonitor.Open(databasePath, shouldBackUp, sessionsController, this, exceptionHandler, statusHandler));
				this.GetMonitor()?.CloseOnCancel(this.cancellation.Token);
			}
			catch (Exception x) {
				// A failure here does not abort construction. The static availability flag is
				// cleared and the monitor stays null, so every later GetMonitor()?. step,
				// including all legacy-database handling, is skipped.
				SessionMonitor.SetAvailable(false);
				this.SetMonitor(null);
				exceptionHandler?.Invoke(x);
			}

			this.sessionsController = sessionsController;
			string index = Path.Combine(sessionsRootPath, SessionStore.DatabaseFileName);
			// Whether the index file exists on disk decides if the schema must be created from
			// scratch. The flag is also passed into the Item.
			bool isNewIndex = !File.Exists(index);
			this.SetDatabase(new Item(Path.GetFileName(index), string.Empty, isNewIndex, SessionStatus.Catalog, string.Empty));
			if (isNewIndex) {
				try {
					// Inside one exclusive call, table and index definitions are committed in a
					// transaction first. CreateTables, EnsureIndexes and SetSchemaVersion then run
					// on the same connection outside it.
					this.GetDatabase().RunExclusive(connection => {
						using (var transaction = connection.BeginTransaction()) {
							SchemaHelper.EnsureTables(connection, SessionStore.Tables);
							SchemaHelper.CreateIndexes(connection, SessionStore.Indexes);
							transaction?.Commit();
						}

						SchemaHelper.CreateTables(connection);
						SchemaHelper.EnsureIndexes(connection);
						SchemaHelper.SetSchemaVersion(connection, SchemaVersion);
					});
				}
				catch (Exception x) {
					// A partly created index file is removed so that the next start sees no file
					// and takes this new-index branch again.
					File.Delete(index);
					this.errorHandlers?.Invoke(x);
				}

				// Runs whether or not the block above threw. PrepareDatabase opens its own
				// connection, repeats the schema steps and registers the session files already on
				// disk.
				SessionStore.PrepareDatabase(sessionsRootPath, exceptionHandler);
			}

			try {
				// Runs for new and existing indexes alike.
				this.MigrateIndexSchema();
			}
			catch (SqliteException x) when (!Seldevel.Persistence.Sqlite.SessionStore.GetTransientErrorCodes().ContainsKey(x.SqliteErrorCode) || x.Message.Contains(Resources2.ErrorMessages.Dj())) {
				SessionStore.PrepareDatabase(sessionsRootPath, exceptionHandler);
			}

			SchemaHelper.CheckSchemaVersion(this.GetDatabase(), SchemaVersion, PreviousSchemaVersion);
			// An empty or missing DK state means the legacy restore below has never completed. A
			// non-empty value is the stored end time of the legacy database.
			String lastBackUp = SchemaHelper.GetState(this.GetDatabase(), Resources2.ErrorMessages.DK());
				
			if (String.IsNullOrEmpty(lastBackUp)) {
				if (this.GetMonitor()?.LegacyDatabase != null) {
					try {
						this.RepairDatabase();
						this.RestoreFromLegacyDatabase();
						// The legacy end time comes from one scalar query. A NULL result falls
						// back to the current UTC time; otherwise the result is converted from a
						// stamp.
						DateTime representativeTime = this.GetMonitor().LegacyDatabase.Run(connection => {
							using var command = connection.CreateCommand();
							command.CommandText = Resources2.ErrorMessages.kA();
							object result = command.ExecuteScalar();
							return result == DBNull.Value ? Clock.UtcNow : BucketTime.FromStamp(Convert.ToInt64(result));
						});
						using (var writer = this.GetMonitor().LegacyDatabase.BeginUpdate()) //< Do not touch data, we want to preserve last modified date
						{
							writer.SetEnd(representativeTime);
							// Recording the end time as DK makes later starts take the else branch
							// instead of restoring again. If ToText returns null, E is stored
							// instead.
							SchemaHelper.SetState(this.GetDatabase(), Resources2.ErrorMessages.DK(), BucketTime.ToText(writer.GetEnd()) ?? Resources2.ErrorMessages.E());
						}
					}
					catch (Exception e) {
						// Only an inner SqliteException with a non-transient code leads to closing
						// the monitor and quarantining the legacy file. Any other exception ends
						// this catch with no further action.
						if (e.InnerException is SqliteException x && !Seldevel.Persistence.Sqlite.SessionStore.GetTransientErrorCodes().ContainsKey(x.SqliteErrorCode)) {
							string fileLocation = this.GetMonitor().LegacyDatabase.GetFullPath();
							this.GetMonitor().Close();
							this.sessionsController.QuarantineCorruptFile(fileLocation);
						}
					}
				}
			}
			else {
				// The parse result is ignored. An unparsable value leaves lastBackUpDates at
				// DateTime.MinValue, and that value is then written as the legacy end.
				DateTime.TryParse(lastBackUp, out DateTime lastBackUpDates);
				// This unbraced if governs only the using statement that follows.
				if (this.GetMonitor() != null && this.GetMonitor().LegacyDatabase != null)
				using (var writer = this.GetMonitor().LegacyDatabase.BeginUpdate()) //< Do not touch data, we want to preserve last modified date
				{
					writer.SetEnd(lastBackUpDates);
				}
			}

			// The recorder receives the legacy database, which may be null, and GetRollPeriod as a
			// method group, so the roll period is read whenever the recorder needs it rather than
			// now.
			this.SetRecorder(new SessionRecorder(this.GetDatabase(), this.GetMonitor()?.LegacyDatabase, this.cancellation.Token, dataSourceUnavailableHandler, sessionsController.GetRollPeriod));
			// The error lambdas read errorHandlers when they fire, not when they are created.
			this.SetReplicator(new Reporting.AlertStore(this.GetDatabase(), e => this.errorHandlers?.Invoke(e)));
			this.SetCleaner(new ExpirySweeper(this.GetDatabase(), e => this.errorHandlers?.Invoke(e)));
		}

		/*
		 * Standard API
		 ************************/

		#region create a new target session instance

		/// <summary>
		/// Register to be informed about exceptions in data persistence.
		/// </summary>
		public void AddErrorHandler(Action<Exception> value) {
			// Lock-free update. The multicast read on the previous pass is combined with value,
			// and CompareExchange stores the result only if the field still holds that read.
			// Otherwise the loop repeats with the newer delegate, so two concurrent adds both end
			// up in the list.
			Action<Exception> currentMulticast = errorHandlers;
			Action<Exception> invokedMulticast;
			do {
				invokedMulticast = currentMulticast;
				var newMulticast = (Action<Exception>) Delegate.Combine(invokedMulticast, value);
				currentMulticast = Interlocked.CompareExchange(ref errorHandlers, newMulticast, invokedMulticast);
			}
			while (!ReferenceEquals(currentMulticast, invokedMulticast));
		}

		/// <summary>
		/// Unregister an exception handler function.
		/// </summary>
		public void RemoveErrorHandler(Action<Exception> value) {
			// Same compare-and-swap loop as AddErrorHandler. Delegate.Remove drops the last
			// matching entry, leaves the delegate unchanged when value is absent, and yields null
			// when the last handler goes.
			Action<Exception> currentMulticast = errorHandlers;
			Action<Exception> invokedMulticast;
			do {
				invokedMulticast = currentMulticast;
				var newMulticast = (Action<Exception>) Delegate.Remove(invokedMulticast, value);
				currentMulticast = Interlocked.CompareExchange(ref errorHandlers, newMulticast, invokedMulticast);
			}
			while (!ReferenceEquals(currentMulticast, invokedMulticast));
		}

		public SessionReplicator GetReplicator() {
			return this.replicator;
		}

		private void SetReplicator(SessionReplicator value) {
			this.replicator = value;
		}

		public Item GetDatabase() {
			return this.database;
		}

		public void SetDatabase(Item value) {
			this.database = value;
		}

		public SessionMonitor GetMonitor() {
			return this.monitor;
		}

		private void SetMonitor(SessionMonitor value) {
			this.monitor = value;
		}

		/// <summary>
		/// GetSnapshots, GetSyncStates and IsStorageReady call ThrowNoReplicator when this returns
		/// false.
		/// </summary>
		public bool HasReplicator() {
			return this.GetReplicator() != null;
		}

		public SessionCleaner GetCleaner() {
			return this.cleaner;
		}

		private void SetCleaner(SessionCleaner value) {
			this.cleaner = value;
		}

		internal SessionRecorder GetRecorder() {
			return this.recorder;
		}

		internal void SetRecorder(SessionRecorder value) {
			this.recorder = value;
		}

		/// <summary>
		/// Create the index database and register the session database files found below the root path.
		/// </summary>
		/// <param name="sessionsRootPath">The file path to the directory that holds all session subdirectories.</param>
		/// <param name="exceptionHandler">The exception handler.</param>
		public static void PrepareDatabase(string sessionsRootPath, Action<Exception> exceptionHandler) {
			// The file list is collected before the connection opens. The helper also creates the
			// sessions subdirectory when it is missing.
			List<FileInfo> files = SessionStore.FindSessionDatabaseFiles(sessionsRootPath);
			using SqliteConnection connection = Seldevel.Persistence.Sqlite.SessionStore.CreateConnection(Path.Combine(sessionsRootPath, DatabaseFileName), false);
			connection.Open();
			SchemaHelper.EnsureIndexes(connection);
			SchemaHelper.CreateTables(connection);
			SchemaHelper.SetSchemaVersion(connection, SchemaVersion);
			SchemaHelper.EnsureTables(connection, Tables);
			SchemaHelper.CreateIndexes(connection, Indexes);
			// Registration runs on the same connection after the schema steps, so the tables the
			// import writes to exist by then.
			SessionStore.ImportSessionFiles(files, connection, sessionsRootPath, exceptionHandler);
			connection.Close();
		}

		/// <summary>
		/// Standard factory method to get an instance of the session persistence.
		/// You have to supply a handler for exceptions, since the actual work is done in a separate thread.
		/// This is because database access is *slow*.
		/// As an indication for slow database access, hand over a function that will be called when it becomes
		/// clear that reading from the database may lead to a significant delay.
		/// </summary>
		/// <param name="sessionsRootPath">The file path to the directory that holds all session subdirectories.</param>
		/// <param name="exceptionHandler">The exception handler.</param>
		/// <param name="dataSourceUnavailableHandler">'Slow data access detected' callback function.</param>
		/// <param name="shouldBackup">Determines whether the database file should be backed up before initialization.</param>
		/// <param name="sessionsController">The sessions controller.</param>
		public static SessionStore Open(string sessionsRootPath, Action<Exception> exceptionHandler, Action<Item, Exception> dataSourceUnavailableHandler, bool shouldBackup, Seldevel.Persistence.Sqlite.SessionStore sessionsController, Action statusHandler = null)
			=> new SessionStore(sessionsRootPath, exceptionHandler, dataSourceUnavailableHandler, shouldBackup, sessionsController, statusHandler);

		/// <summary>
		/// Register existing session database files in the index database.
		/// </summary>
		public static void ImportSessionFiles(List<FileInfo> files, SqliteConnection connection, string sessionsRootPath, Action<Exception> exceptionHandler) {
			// Per file: zero-length files are deleted, ignoring failures, and skipped. Otherwise a
			// time range is derived from the directory name, the file is made available with the
			// DN statement, and its first row is copied into the index inside a transaction. The
			// di statement then runs.
			foreach (var file in files) {
				if (file.Length == 0) {
					try {
						File.Delete(file.FullName);
					}
					catch {
						// ignored
					}

					continue;
				}

				// The pattern is matched against the parent directory's name, not the file name.
				var match = System.Text.RegularExpressions.Regex.Match(new DirectoryInfo(file.DirectoryName).Name, Resources2.ErrorMessages.Dk());
				long startMs = -1;
				long endMs = -1;
				if (match.Success) {
					bool inLocalTimeZone = !String.IsNullOrEmpty(match.Groups[Resources2.ErrorMessages.DL()].Value);
					// When the DL group is present, the day comes from it and a Monthly range is
					// used. Otherwise the day is parsed from the fixed text Dm and a Daily range
					// is used.
					if (Int32.TryParse(match.Groups[Resources2.ErrorMessages.Dl()].Value, out int year) && Int32.TryParse(match.Groups[Resources2.ErrorMessages.DM()].Value, out int month)) {
						if (Int32.TryParse(inLocalTimeZone ? match.Groups[Resources2.ErrorMessages.DL()].Value : Resources2.ErrorMessages.Dm(), out int day)) {
							// The date is built at 01:00 UTC, so a non-existent date such as month
							// 13 makes the DateTime constructor throw. This happens outside the
							// try, so it ends the whole import.
							var date = new DateTime(year, month, day, 1, 0, 0, DateTimeKind.Utc);
							// Past dates give a negative difference and always pass. Only dates
							// 18250 or more days after now are skipped, leaving the range at -1.
							if ((date - Clock.Now).TotalDays < 18250) {
								DateTimeRange sessionTimes = Seldevel.Persistence.Sqlite.SessionStore.GetPeriodRange(date, inLocalTimeZone ? SessionStore.RangeKind.Monthly : SessionStore.RangeKind.Daily);
								startMs = BucketTime.ToStamp(sessionTimes.Start);
								endMs = BucketTime.ToStamp(sessionTimes.End);
							}
						}
					}
				}

				using (var delCmd = connection.CreateCommand()) {
					delCmd.CommandText = Resources2.ErrorMessages.DN() + file.FullName.Replace(Resources2.ErrorMessages.P(), Resources2.ErrorMessages.Dn()) + Resources2.ErrorMessages.DO();
					delCmd.ExecuteNonQuery();
				}

				using (var transaction = connection.BeginTransaction()) {
					using (var command = connection.CreateCommand()) {
						try {
							command.CommandText = Resources2.ErrorMessages.Do();
							var result = command.ExecuteScalar();
							// The file is imported only if the Do count is positive. With zero,
							// nothing is written, but the transaction is still committed.
							if (result != null && Convert.ToInt64(result) > 0) {
								if (startMs < 0) {
									command.CommandText = Resources2.ErrorMessages.DP();
									using (var infoReader = command.ExecuteReader()) {
										if (infoReader.Read()) {
											startMs = infoReader.GetInt64(0);
											endMs = infoReader.GetInt64(1);
										}
									}
								}

								var row = new Dictionary<string, object>();
								command.CommandText = Resources2.ErrorMessages.Dp();
								using (var reader = command.ExecuteReader()) {
									if (reader.Read()) {
										row.Add(Resources2.ErrorMessages.DQ(), reader.GetInt64(reader.GetOrdinal(Resources2.ErrorMessages.DQ())));
										row.Add(Resources2.ErrorMessages.Dq(), reader.GetString(reader.GetOrdinal(Resources2.ErrorMessages.Dq())));
										row.Add(Resources2.ErrorMessages.DR(), reader.GetString(reader.GetOrdinal(Resources2.ErrorMessages.DR())));
										row.Add(Resources2.ErrorMessages.Dr(), reader.GetString(reader.GetOrdinal(Resources2.ErrorMessages.Dr())));
										row.Add(Resources2.ErrorMessages.DS(), reader.GetInt32(reader.GetOrdinal(Resources2.ErrorMessages.DS())));
										row.Add(Resources2.ErrorMessages.Ds(), reader.GetValue(reader.GetOrdinal(Resources2.ErrorMessages.Ds())));
										row.Add(Resources2.ErrorMessages.DT(), reader.GetInt64(reader.GetOrdinal(Resources2.ErrorMessages.DT())));
										row.Add(Resources2.ErrorMessages.Dt(), reader.GetInt64(reader.GetOrdinal(Resources2.ErrorMessages.Dt())));
										row.Add(Resources2.ErrorMessages.DU(), reader.GetValue(reader.GetOrdinal(Resources2.ErrorMessages.DU())));
										row.Add(Resources2.ErrorMessages.Du(), reader.GetInt32(reader.GetOrdinal(Resources2.ErrorMessages.Du())));
										row.Add(Resources2.ErrorMessages.DV(), reader.GetValue(reader.GetOrdinal(Resources2.ErrorMessages.DV())) ?? 0);
										row.Add(Resources2.ErrorMessages.Dv(), reader.GetValue(reader.GetOrdinal(Resources2.ErrorMessages.Dv())) ?? 0);
										row.Add(Resources2.ErrorMessages.DW(), reader.GetValue(reader.GetOrdinal(Resources2.ErrorMessages.DW())));
										var ordinal = reader.GetOrdinal(Resources2.ErrorMessages.Dw());
										// A NULL becomes 0.
										row.Add(Resources2.ErrorMessages.Dw(), reader.IsDBNull(ordinal) ? 0 : reader.GetInt32(ordinal));
									}
								}

								// Fourteen values copied from the row are bound, with de set to
								// NULL, then inserted.
								command.CommandText = Resources2.ErrorMessages.DX();
								command.Parameters.AddWithValue(Resources2.ErrorMessages.Dx(), row[Resources2.ErrorMessages.DQ()]);
								command.Parameters.AddWithValue(Resources2.ErrorMessages.DY(), row[Resources2.ErrorMessages.DR()]);
								command.Parameters.AddWithValue(Resources2.ErrorMessages.Dy(), row[Resources2.ErrorMessages.Dr()]);
								command.Parameters.AddWithValue(Resources2.ErrorMessages.DZ(), row[Resources2.ErrorMessages.Dq()]);
								command.Parameters.AddWithValue(Resources2.ErrorMessages.Dz(), row[Resources2.ErrorMessages.DV()]);
								command.Parameters.AddWithValue(Resources2.ErrorMessages.dA(), row[Resources2.ErrorMessages.Dw()]);
								command.Parameters.AddWithValue(Resources2.ErrorMessages.da(), row[Resources2.ErrorMessages.Du()]);
								command.Parameters.AddWithValue(Resources2.ErrorMessages.dB(), row[Resources2.ErrorMessages.DU()]);
								command.Parameters.AddWithValue(Resources2.ErrorMessages.db(), row[Resources2.ErrorMessages.Ds()]);
								command.Parameters.AddWithValue(Resources2.ErrorMessages.dC(), row[Resources2.ErrorMessages.DT()]);
								command.Parameters.AddWithValue(Resources2.ErrorMessages.dc(), row[Resources2.ErrorMessages.DS()]);
								command.Parameters.AddWithValue(Resources2.ErrorMessages.dD(), row[Resources2.ErrorMessages.Dt()]);
								command.Parameters.AddWithValue(Resources2.ErrorMessages.dd(), row[Resources2.ErrorMessages.Dv()]);
								command.Parameters.AddWithValue(Resources2.ErrorMessages.dE(), row[Resources2.ErrorMessages.DW()]);
								command.Parameters.AddWithValue(Resources2.ErrorMessages.de(), DBNull.Value);
								command.ExecuteNonQuery();

								// The parameters of the previous insert are not cleared, so this
								// command carries them alongside the six new ones. The new ones
								// record the file name, its directory name and the computed range.
								command.CommandText = Resources2.ErrorMessages.dF();
								command.Parameters.AddWithValue(Resources2.ErrorMessages.df(), file.Name);
								command.Parameters.AddWithValue(Resources2.ErrorMessages.dG(), file.Directory.Name);
								command.Parameters.AddWithValue(Resources2.ErrorMessages.dg(), false);
								command.Parameters.AddWithValue(Resources2.ErrorMessages.dH(), DBNull.Value);
								command.Parameters.AddWithValue(Resources2.ErrorMessages.dh(), startMs);
								command.Parameters.AddWithValue(Resources2.ErrorMessages.dI(), endMs);
								command.ExecuteNonQuery();
							}
						}
						catch (Exception x) {
							// A failure inside one file's import is reported, and the loop
							// continues with the next file.
							exceptionHandler?.Invoke(x);
						}

						// Committed even after a reported failure, so any statements that
						// succeeded before it are kept.
						transaction?.Commit();
					}
				}
				using (var delCmd = connection.CreateCommand()) {
					delCmd.CommandText = Resources2.ErrorMessages.di();
					delCmd.ExecuteNonQuery();
				}
			}
		}

		#endregion create a new target session instance

		#region add a new session to the repository

		/// <summary>
		/// Add a batch of session databases to the repository.
		/// </summary>
		public void SaveSessions(Batch batch, bool replaceExistingSession = true) {
			// For each item, the file row is written with the writer's start and end. The returned
			// id is stored on the item, and it is -1 when SaveSessionFile failed.
			foreach (Item session in batch.Items) {
				using (Item.DatabaseTransaction writer = session.BeginUpdate()) {
					long attachId = this.SaveSessionFile(session.GetFolder(), session.GetBasename(), writer.GetStart(), writer.GetEnd(), batch.SessionId);
					session.SetAttachId(attachId);
					session.SetSessionId(batch.SessionId);
				}

				// CreateSession and RestoreFromLegacyDatabase pass false. CreateSession's file was
				// already assigned by CreateSessionFile, and restored views keep their own key.
				if (replaceExistingSession) {
					this.SetSessionFileName(session, batch.SessionKey);
				}
			}
		}

		#endregion add a new session to the repository


		#region Create a "manual" session (not currently receiving data)

		/// <summary>
		/// Create a manual session ... 
		/// </summary>
		/// <param name="at">a time marker for when this session was started</param>
		public Item CreateSession(string targetHost, DateTime at, bool replaceExistingSession = false) {
			// The store transaction stays open until the method returns, so it spans every step
			// below.
			using var repo = GetOrCreateSessionFile(targetHost).Open();
			var header = repo.GetLatest();
			// A host whose file store has no current file cannot get a manual session. Neither can
			// a host missing from the static session registry (next line).
			if (header == null) throw new Exception(Resources2.ErrorMessages.dJ());
			if (!global::Seldevel.Persistence.Sqlite.SessionStore.GetSessions().TryGetValue(targetHost, out var controller)) throw new Exception(Resources2.ErrorMessages.dj());
			Item manualSession;
			// The file name, period folder and period range all come from the sessions controller
			// for the time at.
			string snapshotPath = this.sessionsController.BuildSnapshotFilePath(controller.Summary, targetHost, at);
			string dbFileName = Path.GetFileName(snapshotPath);
			string periodFolder = this.sessionsController.FormatPeriodName(at, this.sessionsController.GetRollPeriod());
			DateTimeRange periodRange = this.sessionsController.GetCurrentPeriodRange(at);
			manualSession = this.CreateSessionFile(periodRange, periodFolder, dbFileName, targetHost, true);
			_ = controller.Mode;
			// The controller forgets any existing record for this file, replaces the session file
			// according to replaceExistingSession, and updates its maximum ids from the new file.
			controller.RemoveRecord(manualSession);
			controller.ReplaceSessionFile(manualSession, replaceExistingSession);
			controller.UpdateMaxIds(manualSession);
			// The new file takes the id of the host's current file before the batch below is built
			// from it.
			manualSession.SetSessionId(header.Id());
			var request = new Batch {
				SessionKey = targetHost,
				SessionId = manualSession.Id(),
				Items = new List<Item> {manualSession}
			};
			// False, because CreateSessionFile already assigned the file to the host.
			this.SaveSessions(request, false);
			return manualSession;
		}

		public Item CreateSessionFile(DateTimeRange timeRange, string dir, string fileName, string targetHost, bool isManualSession) {
			// Files live under DataFolder, then ch, then the period directory. The directory is
			// created on demand.
			string path = Path.Combine(Seldevel.Persistence.Sqlite.SessionStore.DataFolder, Resources2.ErrorMessages.ch(), dir);
			if (!Directory.Exists(path)) {
				Directory.CreateDirectory(path);
			}

			string sessionFilePath = Path.Combine(path, fileName);
			string name = Path.GetFileNameWithoutExtension(sessionFilePath);

			int counter = 0;
			// Existing files are never overwritten. The name is reformatted through dK with the
			// base name and an increasing counter until a free path is found; for example, a clash
			// tries counter 1, then 2, and so on.
			while (File.Exists(sessionFilePath)) {
				fileName = String.Format(Resources2.ErrorMessages.dK(), name, ++counter);
				sessionFilePath = Path.Combine(Seldevel.Persistence.Sqlite.SessionStore.DataFolder, Resources2.ErrorMessages.ch(), dir, fileName);
			}

			// The item starts with its folder, base name and the given period as its start and
			// end. It is then assigned to the host through the recorder.
			var result = new Item(fileName, dir, isManualSession, SessionStatus.Default, targetHost);
			result.SetFolder(dir);
			result.SetBasename(fileName);
			using (var writer = result.BeginUpdate()) {
				writer.SetStart(timeRange.Start);
				writer.SetEnd(timeRange.End);
			}

			this.SetSessionFileName(result, targetHost);
			return result;
		}
		#endregion create a "manual" session

		#region remove
		/// <summary>
		/// Delete the session from the database record and delete its db files.
		/// </summary>
		public void DeleteSession(string targetHost) {
			// A null or empty host does nothing.
			if (string.IsNullOrEmpty(targetHost)) {
				return;
			}

			try {
				// The row id is looked up with the host text as given. When no row matches, -1 is
				// returned and RemoveSessionRows still runs with -1.
				long id = this.GetDatabase().Run(connection => {
					using var command = connection.CreateCommand();
					command.CommandText = Resources2.ErrorMessages.jk();
					command.Parameters.AddWithValue(Resources2.ErrorMessages.DZ(), targetHost);
					using (var reader = command.ExecuteReader()) {
						if (reader.Read()) {
							return reader.GetInt64(0);
						}
					}
					return -1L;
				});

				// A host that parses as a Guid is rewritten with ToUpperText before the registry
				// and file lookups. The id query above used the original text.
				if (Guid.TryParse(targetHost, out Guid outGuid)) {
					targetHost = global::Collectors.RequestIdFactory.ToUpperText(outGuid);
				}
				// A live recording session is shut down and terminated before its files are
				// touched.
				if (global::Seldevel.Persistence.Sqlite.SessionStore.GetSessions().TryGetValue(targetHost, out RecordingSession controller)) {
					controller.Shutdown();
					controller.Terminate();
				}
				// Files are listed before the rows go and are deleted afterwards.
				List<FileInfo> files = this.ListSessionFiles(targetHost);
				this.RemoveSessionRows(id);
				files?.ForEach(file => FileHelper.Delete(file.FullName, false));
			}
			catch (Exception e) {
				this.errorHandlers?.Invoke(e);
			}
		}

		public void RemoveSessionRows(long idOfSessionToDelete) {
			// Three deletes run in one transaction, each in its own try, so one failing statement
			// is reported without stopping the other two, and the transaction still commits.
			this.GetDatabase().RunExclusive(connection => {
				using var transaction = connection.BeginTransaction();
				using var command = connection.CreateCommand();
				try {
					// The id is placed into the statement text through string.Format rather than
					// bound as a parameter.
					command.CommandText = string.Format(Resources2.ErrorMessages.jN(), idOfSessionToDelete);
					command.ExecuteNonQuery();
				}
				catch (Exception e) {
					this.errorHandlers?.Invoke(e);
				}

				try {
					command.CommandText = string.Format(Resources2.ErrorMessages.kf(), idOfSessionToDelete);
					command.ExecuteNonQuery();
				}
				catch (Exception e) {
					this.errorHandlers?.Invoke(e);
				}

				try {
					command.CommandText = string.Format(Resources2.ErrorMessages.jn(), idOfSessionToDelete);
					command.ExecuteNonQuery();
				}
				catch (Exception e) {
					this.errorHandlers?.Invoke(e);
				}

				transaction?.Commit();
			});
		}

		public void ClearSessionState(string targetHost) {
			// The monitor part is skipped when no monitor opened.
			this.GetCleaner().RemoveSession(targetHost);
			this.GetMonitor()?.RemoveSession(targetHost);
		}

		/// <summary>
		/// Finalization is suppressed because Dispose(bool) has released everything.
		/// </summary>
		public void Dispose() {
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion remove

		#region manage metadata

		/// <summary>
		/// Persist the latest status of the magneto client.
		/// </summary>
		public long SaveSessionRecord(ICollectorSession magnetoInfo) {
			// The id starts as TimeoutTicks and is replaced by the id of a row found for
			// ProfileName. An insert happens only if the value is still 0. For example, with no
			// row and TimeoutTicks 5, nothing is inserted and 5 is used.
			long magnetoId = magnetoInfo.TimeoutTicks;
			this.GetDatabase().Run(connection => {
				using var command = connection.CreateCommand();
				command.CommandText = Resources2.ErrorMessages.kG();
				command.Parameters.AddWithValue(Resources2.ErrorMessages.DZ(), magnetoInfo.ProfileName);
				using (var reader = command.ExecuteReader()) {
					if (reader.Read()) {
						magnetoId = reader.GetInt64(0);
					}
				}
			});
			// The lookup above and this write are separate database calls. The insert, the reading
			// of its row id and the update share one transaction.
			this.GetDatabase().RunExclusive(connection => {
				using var transaction = connection.BeginTransaction();
				using var command = connection.CreateCommand();
				if (magnetoId == 0) {
					command.CommandText = Resources2.ErrorMessages.kg();
					command.ExecuteNonQuery();
					command.Parameters.Clear();
					// Read on the same connection right after the insert, inside the open
					// transaction.
					magnetoId = DataTyper.LastInsertRowId(connection);
				}

				command.CommandText = Resources2.ErrorMessages.kH();
				// The cast through byte keeps only the low eight bits of the mode value before
				// widening to int.
				command.Parameters.AddWithValue(Resources2.ErrorMessages.dc(), (int)(byte)magnetoInfo.Mode);
				command.Parameters.AddWithValue(Resources2.ErrorMessages.Dz(), (int)magnetoInfo.PersistenceMode);
				command.Parameters.AddWithValue(Resources2.ErrorMessages.da(), (int)magnetoInfo.DynamicDns);
				command.Parameters.AddWithValue(Resources2.ErrorMessages.Dy(), magnetoInfo.Summary);
				command.Parameters.AddWithValue(Resources2.ErrorMessages.DZ(), magnetoInfo.ProfileName);
				command.Parameters.AddWithValue(Resources2.ErrorMessages.kh(), magnetoId);
				command.ExecuteNonQuery();
				command.Parameters.Clear();
				transaction?.Commit();
			});
			// Metadata entries are written only for non-empty text and non-zero tick values. Empty
			// or zero values leave any existing entry untouched.
			if (!String.IsNullOrEmpty(magnetoInfo.StatusText)) {
				SchemaHelper.SetMetadata(this.GetDatabase(), magnetoId, Resources2.ErrorMessages.DU(), magnetoInfo.StatusText);
			}

			if (!String.IsNullOrEmpty(magnetoInfo.Description)) {
				SchemaHelper.SetMetadata(this.GetDatabase(), magnetoId, Resources2.ErrorMessages.Ds(), magnetoInfo.Description);
			}

			if (magnetoInfo.PollTicks != 0) {
				SchemaHelper.SetMetadata(this.GetDatabase(), magnetoId, Resources2.ErrorMessages.DT(), magnetoInfo.PollTicks);
			}

			if (magnetoInfo.RetryTicks != 0) {
				SchemaHelper.SetMetadata(this.GetDatabase(), magnetoId, Resources2.ErrorMessages.Dt(), magnetoInfo.RetryTicks);
			}
			
			return magnetoId;
		}

		public SessionFileStore FindSessionFile(string targetHost) {
			// Returns whatever the recorder maps to the host, which may be null. FindSnapshot and
			// GetSession check for that.
			return this.GetRecorder().GetFileStore(targetHost);
		}

		/// <summary>
		/// Returns null when the host has no store, when the store has no current file, or when the
		/// file yields no row.
		/// </summary>
		public ISessionSnapshot FindSnapshot(string sessionName) {
			var sr = this.FindSessionFile(sessionName);
			if (sr == null) {
				return null;
			}
			using var reader = sr.Open(); //< Open reader on file bound to this session
			var snapshotreader = reader.GetLatest();
			return snapshotreader?.Run<SessionSnapshot>(this.ReadSnapshot);
		}

		#endregion

		#region maintenance operation

		private List<string> ListAttachedFiles() {
			var attachedFiles = new List<string>();
			// Collects column 0 of every row of kI.
			this.GetDatabase().Run(conn => {
				using var command = conn.CreateCommand();
				command.CommandText = Resources2.ErrorMessages.kI();
				using var reader = command.ExecuteReader();
				while (reader.Read()) {
					attachedFiles.Add(reader.GetString(0));
				}
			});

			return attachedFiles;
		}

		public ISessionSnapshot[] GetAllSnapshots() {
			var  sessions = new List<ISessionSnapshot>();
			// Each listed name is resolved through GetOrCreateSessionFile, which may pick and mark
			// a current file first.
			foreach (string sessionDatabaseFileName in this.ListAttachedFiles()) {
				using var sessionDataStore = this.GetOrCreateSessionFile(sessionDatabaseFileName).Open();
				var sessionReader = sessionDataStore.GetLatest();
				// When there is no current file, session is null, and that null is still added to
				// the result.
				ISessionSnapshot session = sessionReader?.Run(conn => {
					ISessionSnapshot snapshot = null;
					using (var command = conn.CreateCommand()) {
						command.CommandText = Resources2.ErrorMessages.EX();
						// A shared file holds several sessions, so the query is replaced with one
						// filtered by the file name.
						if (sessionReader.IsShared()) {
							command.CommandText = Resources2.ErrorMessages.ki();
							command.Parameters.Add(new SqliteParameter(Resources2.ErrorMessages.DZ(), sessionDatabaseFileName));
						}

						using SqliteDataReader reader = command.ExecuteReader();
						// Every row is read and only the last one is kept.
						while (reader.Read()) {
							snapshot = this.ReadSession(reader);
						}
					}

					if (sessionReader.IsCompleted()) {
						return snapshot;
					}

					// The first read marks the file as completed. Files that are already completed
					// skip this update.
					using (var writer = sessionReader.BeginUpdate()) {
						writer.SetCompleted(true);
					}

					return snapshot;
				});

				sessions.Add(session);
			}

			return sessions.ToArray();
		}

		/// <summary>
		/// Determine the beginning of the session in swimlane time for the session controller to set the end time when disconnecting.
		/// Determine the end of the session as the maximum of all sample times recorded.
		/// </summary>
		public void GetSessionTimeRange(out DateTime begin, out DateTime end, string sessionId) {
			// Throws NullReferenceException when the recorder has no store for sessionId.
			using (var sessionDataStore = this.FindSessionFile(sessionId).Open()) {
				begin = this.GetStartTime(sessionDataStore.GetFirst());
				// MaxValue is the no-data sentinel from GetStartTime. In that case every file is
				// scanned for the earliest start; for example, files starting 09:00 and 10:00 give
				// 09:00. With no data anywhere, begin stays MaxValue and end stays MinValue.
				if (begin == DateTime.MaxValue) {
					foreach (var statusRecord in sessionDataStore) {
						var firstSampleTimestamp = this.GetStartTime(statusRecord);
						if (firstSampleTimestamp < begin) {
							begin = firstSampleTimestamp;
						}
					}
				}

				end = this.GetEndTime(sessionDataStore.GetLatest());
				// Mirrors the start logic: a MinValue result from the latest file makes every file
				// be scanned for the latest end.
				if (end == DateTime.MinValue)
				{
					foreach (var statusRecord in sessionDataStore) {
						var lastSampleTimestamp = this.GetEndTime(statusRecord);
						if (lastSampleTimestamp > end) {
							end = lastSampleTimestamp;
						}
					}
				}
			}
		}

		public DateTime GetStartTime(Item session) {
			if (session == null) {
				return DateTime.MaxValue;
			}

			// The lambda's connection is not used. The prepared EarliestStartQuery comes from the
			// item, is bound to the item's id, and a NULL scalar maps to MaxValue.
			return session.Run(conn => {
				var command = session.GetCommand<EarliestStartQuery>(true);
				command.SessionIdParameter().Value = session.Id();
				var result = command.ExecuteScalar();
				return result == DBNull.Value ? DateTime.MaxValue : BucketTime.FromStamp(Convert.ToInt64(result));
			});
		}

		public DateTime GetEndTime(Item session) {
			if (session == null) {
				return DateTime.MinValue;
			}

			// Same pattern as GetStartTime, with LatestEndQuery and MinValue as the empty result.
			return session.Run(conn => {
				var command = session.GetCommand<LatestEndQuery>(true);
				command.SessionIdParameter().Value = session.Id();
				var result = command.ExecuteScalar();
				return result == DBNull.Value ? DateTime.MinValue : BucketTime.FromStamp(Convert.ToInt64(result));
			});
		}

		public ISessionSnapshot[] GetSnapshots(string sessionId) {
			if (!this.HasReplicator()) {
				this.ThrowNoReplicator();
			}

			var sessions = new List<ISessionSnapshot>();
			this.GetDatabase().Run(conn => {
				using var command = conn.CreateCommand();
				command.CommandText = Resources2.ErrorMessages.kJ();
				command.Parameters.AddWithValue(Resources2.ErrorMessages.kj(), sessionId);
				using var reader = command.ExecuteReader();
				// A row that fails to convert is reported and left out, so the result can hold
				// fewer entries than the query returned.
				while (reader.Read()) {
					try {
						ISessionSnapshot snapshot = this.ReadSession(reader);
						sessions.Add(snapshot);
					}
					catch (Exception e) {
						this.errorHandlers?.Invoke(e);
					}
				}
			});
			return sessions.ToArray();
		}

		#endregion maintenance operation

		#region specific access operations

		#region restoring session metadata from db

		/// <summary>
		/// Back up the index database.
		/// </summary>
		/// <returns>Content to write to an archive.</returns>
		public byte[] ExportArchive() {
			// The path is built from DataFolder rather than the sessions root given at
			// construction.
			var indexDatabasePath = Path.Combine(Seldevel.Persistence.Sqlite.SessionStore.DataFolder, DatabaseFileName);
			var mre = new ManualResetEventSlim();
			int attempt = 0;
			if (File.Exists(indexDatabasePath)) {
				while (attempt < 5) {
					attempt++;
					try {
						// Up to five attempts. Each one holds an update on the index Item while
						// the file is copied.
						using (var writerCounter = this.GetDatabase().BeginUpdate()) {
							writerCounter.SetCompleted(false); //< Do not touch data, we want to preserve last modified date

							using var ms = new MemoryStream();
							// leaveOpen is true so the memory stream survives the archive. The
							// archive must be disposed, which writes its central directory, before
							// ToArray takes the bytes.
							using (var archive = new System.IO.Compression.ZipArchive(ms, System.IO.Compression.ZipArchiveMode.Create, true)) {
								var orig = archive.CreateEntry(SessionStore.DatabaseFileName);
								using (var destination = orig.Open()) {
									using var source = File.OpenRead(indexDatabasePath);
									source.CopyTo(destination);
								}
							}

							return ms.ToArray();
						}
					}
					catch (IOException) {
						// Nothing ever sets the event, so each wait is a plain 650 ms pause. Five
						// failed attempts cost 3250 ms and return null; exceptions other than
						// IOException are not caught.
						mre.Wait(650);
					}
				}

				return null;
			}

			return null;
		}

		public Item FindSessionFileByName(string fileName) {
			return this.GetRecorder().FindFile(fileName);
		}

		/// <summary>
		/// The dk query supplies a count and a host id, and both must be non-NULL, otherwise the
		/// host id stays 0. The dL count for that host id is then added. For example, 12 with host
		/// 7, followed by 30 for host 7, gives 42.
		/// </summary>
		private long CountIndexRecords(SqliteConnection connection, string sessionId) {
			long total = 0;
			using (var command = connection.CreateCommand()) {
				command.CommandText = Resources2.ErrorMessages.dk();
				command.Parameters.Clear();
				command.Parameters.AddWithValue(Resources2.ErrorMessages.DZ(), sessionId);
				long hostId = 0;
				using (var reader = command.ExecuteReader()) {
					if (reader.Read() && !reader.IsDBNull(0) && !reader.IsDBNull(1)) {
						total += reader.GetInt64(0);
						hostId = reader.GetInt64(1);
					}
					reader.Close();
				}

				command.CommandText = Resources2.ErrorMessages.dL();
				command.Parameters.Clear();
				command.Parameters.AddWithValue(Resources2.ErrorMessages.dl(), hostId);
				using (var reader = command.ExecuteReader()) {
					if (reader.Read()) {
						total += reader.GetInt64(0);
					}
					reader.Close();
				}

				return total;
			}
		}

		/// <summary>
		/// The total is remote rows from the monitor plus counts from every non-shared file of the
		/// host. For example, 100 remote rows plus files counting 42 and 8 and one shared file
		/// gives 150.
		/// </summary>
		public async Task<long> CountRecordsAsync(string sessionId) {
			long total = 0;
			this.GetSessionSummary(sessionId, out string fileName, out long size);
			bool hasStore = this.HasFileStore(sessionId);
			// A host with no files yet but still pending also qualifies for the remote count.
			if (!hasStore) {
				hasStore = this.IsPending(sessionId);
			}

			if (hasStore) {
				// The size and name come from GetSessionSummary. A null monitor contributes 0.
				total = this.GetMonitor()?.CountRemoteRows(fileName, size) ?? 0;
			}

			var counts = new List<Task<long>>();
			// Throws NullReferenceException when the recorder has no store for sessionId.
			using (var files = this.FindSessionFile(sessionId).Open()) {
				for (int i = 0; i < files.Count; i++) {
					Item file = files[i];
					// Shared files add 0. Each other file is counted on its own task, so the
					// counts run in parallel.
					if (file.IsShared()) {
						// Insert at index i appends here, because the list already holds exactly i
						// tasks.
						counts.Insert(i, Task.FromResult(0L));
					}
					else {
						counts.Insert(i, Task.Run(() => {
							// Counting also marks a file completed the first time it is counted.
							bool wasTouched = file.IsCompleted();
							long count = file.Run<long>(connection => this.CountIndexRecords(connection, sessionId));
							if (wasTouched) {
								return count;
							}

							using (var writer = file.BeginUpdate()) {
								writer.SetCompleted(true);
							}

							return count;
						}));
					}
				}
			}

			// Nothing is awaited until every file's task has been started.
			long[] results = await Task.WhenAll(counts).ConfigureAwait(false);
			total += results.Sum();
			return total;
		}

		public Item FindSessionFileInRange(string targetHost, DateTimeRange range) {
			return this.GetRecorder().FindFileCovering(targetHost, range.Start, range.End);
		}

		public List<Item> FindSessionFilesInRange(string targetHost, DateTimeRange range) {
			return this.FindSessionFiles(targetHost, range.Start, range.End);
		}

		public List<Item> FindSessionFiles(string targetHost, DateTime start, DateTime end) {
			return this.GetRecorder().FindFilesOverlapping(targetHost, start, end);
		}

		public void DeleteSnapshot(string targetHost) {
			// The recorder forgets the host first. If the delete below fails, the error is
			// reported and the recorder's removal remains.
			this.GetRecorder().RemoveSession(targetHost);
			try {
				this.GetDatabase().RunExclusive(connection => {
					using var transaction = connection.BeginTransaction();
					using var command = connection.CreateCommand();
					command.CommandText = Resources2.ErrorMessages.kK();
					command.Parameters.AddWithValue(Resources2.ErrorMessages.DZ(), targetHost);
					command.ExecuteNonQuery();
					transaction?.Commit();
				});
			}
			catch (Exception e) {
				this.errorHandlers?.Invoke(e);
			}
		}

		public List<FileInfo> ListSessionFiles(string targetHost) {
			var files = new List<FileInfo>();
			// An empty host returns no files.
			if (string.IsNullOrEmpty(targetHost)) {
				return files;
			}

			// Only files directly inside each immediate subdirectory of the sessions folder are
			// listed; deeper levels and files at the top level are not.
			string sessionsPath = Path.Combine(Seldevel.Persistence.Sqlite.SessionStore.DataFolder, Resources2.ErrorMessages.ch());
			if (!Directory.Exists(sessionsPath)) {
				Directory.CreateDirectory(sessionsPath);
			}

			foreach (DirectoryInfo directory in new DirectoryInfo(sessionsPath).GetDirectories()) {
				directory.GetFiles()?.ToList()?.ForEach(file => files.Add(file));
			}

			if (!string.IsNullOrEmpty(targetHost)) {
				// Only the files the store has filed under this host match, so a host whose name is
				// part of another host's name does not take that host's files.
				List<string> ownFiles = this.FindSessionFile(targetHost).GetFiles().Select(file => file.GetFullPath()).ToList();
				files = files.Where(file => ownFiles.Contains(file.FullName)).ToList();
			}

			return files;
		}

		/// <summary>
		/// Returns (0, empty string) when no row matches or the query fails.
		/// </summary>
		public (long, string) GetLatestRecord(string targetHost) {
			long id = 0;
			string value = string.Empty;
			try {
				this.GetDatabase().RunExclusive(connection => {
					// The prepared SessionRecordQuery belongs to the index Item, so the connection
					// passed to the lambda is not used directly.
					var query = this.GetDatabase().GetCommand<SessionRecordQuery>(true);
					query.SessionNameParameter().Value = targetHost;
					using (IDataReader reader = query.ExecuteReader()) {
						if (reader.Read()) {
							id = reader.GetInt64(0);
							value = Convert.ToString(reader.GetValue(1));
						}
					}
				});
			}
			catch (Exception e) {
				this.errorHandlers.Invoke(e);
			}

			return (id, value);
		}

		/// <summary>
		/// Both columns must be non-NULL to be taken. Otherwise, or on failure, the outputs are an
		/// empty name and size 0.
		/// </summary>
		public void GetSessionSummary(string sessionId, out string fileName, out long size) {
			long fileSize = 0;
			string name = string.Empty;
			try {
				this.GetDatabase().Run(connection => {
					using var command = connection.CreateCommand();
					command.CommandText = Resources2.ErrorMessages.kk();
					command.Parameters.AddWithValue(Resources2.ErrorMessages.kL(), sessionId);
					using var reader = command.ExecuteReader();
					if (reader.Read() && !reader.IsDBNull(0) && !reader.IsDBNull(1)) {
						fileSize = reader.GetInt64(0);
						name = reader.GetString(1);
					}
					reader.Close();
				});
			}
			catch (Exception e) {
				this.errorHandlers.Invoke(e);
			}

			fileName = name;
			size = fileSize;
		}

		public SessionSnapshot GetSession(string sessionId) {
			SessionFileStore store = this.FindSessionFile(sessionId);
			// A missing store and a current file with no row both throw
			// ArgumentOutOfRangeException carrying the session id.
			if (store == null) {
				throw new ArgumentOutOfRangeException(Resources2.ErrorMessages.dM() + sessionId);
			}

			using (var files = store.Open()) {
				return files.GetLatest().Run<SessionSnapshot>(connection => {
					using var command = connection.CreateCommand();
					command.CommandText = Resources2.ErrorMessages.EX();
					using var reader = command.ExecuteReader();
					if (reader.Read()) {
						return this.ReadSession(reader);
					}

					throw new ArgumentOutOfRangeException(Resources2.ErrorMessages.dM() + sessionId);
				});
			}
		}

		public ISessionSyncState[] GetSyncStates(string sessionId) {
			if (!this.HasReplicator()) {
				this.ThrowNoReplicator();
			}

			var states = new List<ISessionSyncState>();
			var names = new List<string>();
			// All names are read before any session file is opened, so the index reader is closed
			// by the time the file queries run.
			this.GetDatabase().Run(connection => {
				using var command = connection.CreateCommand();
				command.CommandText = Resources2.ErrorMessages.kl();
				command.Parameters.AddWithValue(Resources2.ErrorMessages.kj(), sessionId);
				using var reader = command.ExecuteReader();
				while (reader.Read()) {
					names.Add(ScalarConverter.ToValue<string>(reader.GetValue(0)));
				}
			});

			foreach (string name in names) {
				// Resolving a store may choose and mark its current file. Stores without a current
				// file are skipped.
				SessionFileStore store = this.GetOrCreateSessionFile(name);
				if (store != null) {
					using (var files = store.Open()) {
						Item file = files.GetLatest();
						if (file == null) {
							continue;
						}

						file.Run(connection => {
							using var command = connection.CreateCommand();
							command.CommandText = Resources2.ErrorMessages.kM();
							using var reader = command.ExecuteReader();
							while (reader.Read()) {
								try {
									var state = new SyncStateRecord();
									state.SetSessionName(reader.GetValue(reader.GetOrdinal(Resources2.ErrorMessages.Dq())) as string);
									// A value that is not a boxed long, such as a NULL, becomes
									// null through as and then 0 through GetValueOrDefault.
									state.SetSentinelId((reader.GetValue(reader.GetOrdinal(Resources2.ErrorMessages.Dt())) as long?).GetValueOrDefault());
									state.SetMagnetoId((reader.GetValue(reader.GetOrdinal(Resources2.ErrorMessages.DT())) as long?).GetValueOrDefault());
									state.C((reader.GetValue(reader.GetOrdinal(Resources2.ErrorMessages.km())) as long?).GetValueOrDefault());
									state.B((reader.GetValue(reader.GetOrdinal(Resources2.ErrorMessages.kN())) as long?).GetValueOrDefault());
									state.c((reader.GetValue(reader.GetOrdinal(Resources2.ErrorMessages.kn())) as long?).GetValueOrDefault());
									state.D((reader.GetValue(reader.GetOrdinal(Resources2.ErrorMessages.Dv())) as long?).GetValueOrDefault());
									states.Add(state);
								}
								catch (Exception e) {
									this.errorHandlers?.Invoke(e);
								}
							}
						});
					}
				}
			}

			return states.ToArray();
		}

		#region read and write data columns

		/// <summary>
		/// Both queries select the same session columns joined to their host row. They return a
		/// constant -1 as SampleCount and select s.HubSessionID twice; this one has no filter.
		/// </summary>
		public const string SessionSelectByHostAll = @"
                                     SELECT
                                        s.Id,
                                        s.SessionID, 
                                        s.TargetDescription TargetDescription, 
                                        s.TargetHost, 
                                        s.PersistenceMode, 
                                        s.DynamicDnsMode,
                                        s.MagnetoID, 
                                        s.SentinelID,
                                        s.HubSentinelID,
                                        s.HubSessionID,
                                        s.CollectorMode,
                                        s.AdHocLoadCycles,
                                        -1 AS SampleCount,
                                        s.HubSessionID,
                                        h.DNS,   
                                        h.IP,
                                        h.Description
                                    FROM 
                                       Sessions s
                                    INNER JOIN Hosts h on h.Id = s.TargetHost";

		public const string SessionSelectBySessionId = @"
                                     SELECT
                                        s.Id,
                                        s.SessionID, 
                                        s.TargetDescription TargetDescription, 
                                        s.TargetHost, 
                                        s.PersistenceMode, 
                                        s.DynamicDnsMode,
                                        s.MagnetoID, 
                                        s.SentinelID,
                                        s.HubSentinelID,
                                        s.HubSessionID,
                                        s.CollectorMode,
                                        s.AdHocLoadCycles,
                                        -1 AS SampleCount,
                                        s.HubSessionID,
                                        h.DNS,   
                                        h.IP,
                                        h.Description
                                    FROM 
                                       Sessions s
                                    INNER JOIN Hosts h on h.Id = s.TargetHost WHERE s.SessionID = @SessionID";

		#endregion read and write data columns
		#endregion restoring session metadata from db
		#endregion specific access operations

		#region Operational and helper functions

		#region Operation logic

		public bool IsStorageReady() {
			if (!this.HasReplicator()) {
				this.ThrowNoReplicator();
			}

			// Convert.ToInt32 turns a null scalar (no row) into 0, so an empty result reads as not
			// ready.
			return this.GetDatabase().Run<bool>(connection => {
				using var command = connection.CreateCommand();
				command.CommandText = Resources2.ErrorMessages.ka();
				return Convert.ToInt32(command.ExecuteScalar()) > 0;
			});
		}

		public void RepairDatabase() {
			try {
				// File.Exists returns false for a null path, so a missing monitor or legacy
				// database skips the import.
				if (File.Exists(this.GetMonitor()?.LegacyDatabase?.GetFullPath())) {
					this.GetDatabase().RunExclusive(this.ImportLegacyDatabase);
				}
			}
			catch (Exception e) {
				// Same handling as in the constructor: a non-transient inner SqliteException
				// closes the monitor and quarantines the legacy file. Other exceptions are
				// dropped.
				if (e.InnerException is SqliteException x && !Seldevel.Persistence.Sqlite.SessionStore.GetTransientErrorCodes().ContainsKey(x.SqliteErrorCode)) {
					var fileLocation = this.GetMonitor().LegacyDatabase.GetFullPath();
					this.GetMonitor().Close();
					this.sessionsController.QuarantineCorruptFile(fileLocation);
				}
			}
		}

		/// <summary>
		/// Get the list of files that have not been attached.
		/// </summary>
		/// <returns>The list of file names</returns>
		public List<string> ListPendingSessions(int maxNumberOfFilesToReturn) {
			// Both statements run in one exclusive transaction. The first is formatted with 1; the
			// second is formatted with 1 and the limit, and its column 0 gives the names.
			return this.GetDatabase().RunExclusive<List<string>>(connection => {
				using var transaction = connection.BeginTransaction();
				using var command = connection.CreateCommand();
				command.CommandText = string.Format(Resources2.ErrorMessages.kO(), 1);
				command.ExecuteNonQuery();
				command.CommandText = string.Format(Resources2.ErrorMessages.ko(), 1, maxNumberOfFilesToReturn);
				var names = new List<string>();
				using (SqliteDataReader reader = command.ExecuteReader()) {
					while (reader.Read()) {
						names.Add(reader.GetString(0));
					}
				}

				transaction?.Commit();
				return names;
			});
		}

		public void SetSessionFileName(Item session, string newTargetHost) {
			this.GetRecorder().AssignFile(session, newTargetHost);
		}

		/// <summary>
		/// Store the provided file path in the attach table. Return a database generated unique identifier for the record.
		/// If the database call fails to store the record, the returned id value will be invalid.
		/// </summary>
		public long SaveSessionFile(string path, string fileName, DateTime startTimeUtc, DateTime endTimeUtc, long sentinelId) {
			// -1 is returned when a statement throws (the error is reported) and also when there
			// is no database, in which case nothing runs and nothing is reported.
			long id = -1;
			try {
				// Two writes and a scalar read run in one transaction. The read returns the id for
				// this path and sentinel id, so the id is taken from the same transaction that
				// wrote the rows.
				this.GetDatabase()?.RunExclusive(connection => {
					using var transaction = connection.BeginTransaction();
					using var command = connection.CreateCommand();
					command.CommandText = Resources2.ErrorMessages.kP();
					// SaveSessions passes the item's folder as path and its base name as fileName.
					command.Parameters.AddWithValue(Resources2.ErrorMessages.df(), path);
					command.Parameters.AddWithValue(Resources2.ErrorMessages.dG(), fileName);
					// Times are stored as stamps produced by BucketTime.ToStamp.
					command.Parameters.AddWithValue(Resources2.ErrorMessages.kp(), BucketTime.ToStamp(startTimeUtc));
					command.Parameters.AddWithValue(Resources2.ErrorMessages.kQ(), BucketTime.ToStamp(endTimeUtc));
					command.Parameters.AddWithValue(Resources2.ErrorMessages.dH(), DBNull.Value);
					command.Parameters.AddWithValue(Resources2.ErrorMessages.Jv(), sentinelId);
					command.ExecuteNonQuery();
					command.Parameters.Clear();
					command.CommandText = Resources2.ErrorMessages.kq();
					command.Parameters.AddWithValue(Resources2.ErrorMessages.df(), path);
					command.Parameters.AddWithValue(Resources2.ErrorMessages.dG(), fileName);
					command.Parameters.AddWithValue(Resources2.ErrorMessages.kp(), BucketTime.ToStamp(startTimeUtc));
					command.Parameters.AddWithValue(Resources2.ErrorMessages.kQ(), BucketTime.ToStamp(endTimeUtc));
					command.Parameters.AddWithValue(Resources2.ErrorMessages.Jv(), sentinelId);
					command.ExecuteNonQuery();
					command.Parameters.Clear();
					command.CommandText = Resources2.ErrorMessages.kR();
					command.Parameters.AddWithValue(Resources2.ErrorMessages.df(), path);
					command.Parameters.AddWithValue(Resources2.ErrorMessages.Jv(), sentinelId);
					id = Convert.ToInt64(command.ExecuteScalar());
					transaction?.Commit();
				});
			}
			catch (Exception x) {
				this.errorHandlers?.Invoke(x);
			}

			return id;
		}

		/// <summary>
		/// The list is replaced with column 0 of every row, and the reader is read to the end. An
		/// empty result writes state dm as dN and returns true, while the lock is still held.
		/// </summary>
		public bool LoadPendingNames(IDataReader reader) {
			lock (PendingLock) {
				pendingNames.Clear();
				while (reader.Read()) {
					pendingNames.Add(reader.GetString(0));
				}

				if (!pendingNames.Any()) {
					SchemaHelper.SetState(this.GetDatabase(), Resources2.ErrorMessages.dm(), Resources2.ErrorMessages.dN());
					return true;
				}
			}

			return false;
		}

		#endregion Operation logic

		#region Database operations

		public string[] GetAllPendingNames() {
			// Reads names from the index database. It does not read the in-memory pendingNames
			// list.
			var sids = this.GetDatabase().Run(conn => {
				var sessionIds = new List<string>();
				using var command = conn.CreateCommand();
				command.CommandText = Resources2.ErrorMessages.kB();
				using var reader = command.ExecuteReader();
				while (reader.Read()) {
					sessionIds.Add(reader.GetString(0));
				}

				return sessionIds;
			});
			return sids.ToArray();
		}

		public bool HasFileStore(string targetHost) {
			return this.GetRecorder().HasFiles(targetHost);
		}

		public void UpdateSessionRecord(string attachId, long rowCnt) {
			this.GetDatabase().RunExclusive(connection => {
				using var transaction = connection.BeginTransaction();
				using var command = connection.CreateCommand();
				command.CommandText = Resources2.ErrorMessages.kr();
				// The attach id binds to df and the row count to Jv.
				command.Parameters.AddWithValue(Resources2.ErrorMessages.df(), attachId);
				command.Parameters.AddWithValue(Resources2.ErrorMessages.Jv(), rowCnt);
				command.ExecuteNonQuery();
				transaction?.Commit();
			});
		}

		public void RemoveSessions(string[] attachIds) {
			var idList = new System.Text.StringBuilder();
			var first = true;
			foreach (var attachId in attachIds) {
				// Single quotes are doubled before the ids are placed into the statement text. A
				// null id becomes empty text in AppendFormat.
				string escapedId = attachId?.Replace("'", "''");
				if (first) {
					first = false;
					// The first id uses format dn and each later one uses dO. An empty array
					// leaves only kS followed by Be.
					idList.AppendFormat(Resources2.ErrorMessages.dn(), escapedId);
				}
				else {
					idList.AppendFormat(Resources2.ErrorMessages.dO(), escapedId);
				}
			}

			this.GetDatabase().RunExclusive(connection => {
				using var transaction = connection.BeginTransaction();
				using var command = connection.CreateCommand();
				command.CommandText = Resources2.ErrorMessages.kS() + idList.ToString() + Resources2.ErrorMessages.Be();
				command.ExecuteNonQuery();
				transaction?.Commit();
			});
		}

		public bool ConfirmPendingFile(string fileName) {
			lock (PendingLock) {
				// List.Remove removes one occurrence only, so a duplicate name stays pending. When
				// the list ends up empty, the same state as in LoadPendingNames is written and
				// true is returned. For example, with pending a and b, confirming a returns false
				// and then b returns true.
				if (pendingNames.Contains(fileName)) {
					pendingNames.Remove(fileName);
				}

				if (!pendingNames.Any()) {
					SchemaHelper.SetState(this.GetDatabase(), Resources2.ErrorMessages.dm(), Resources2.ErrorMessages.dN());
					return true;
				}
			}

			return false;
		}

		public bool IsPending(string targetHost) {
			lock (PendingLock)
				return pendingNames.Contains(targetHost);
		}
		#endregion Database operations

		#region Connection related operations

		public void SetDynamicDnsMode(string targetHost, DynamicDnsMode dynamicDnsMode) {
			this.GetDatabase().RunExclusive(connection => {
				using var transaction = connection.BeginTransaction();
				using (var command = connection.CreateCommand()) {
					command.CommandText = Resources2.ErrorMessages.ks();
					// The enum is stored as its integer value.
					command.Parameters.AddWithValue(Resources2.ErrorMessages.da(), (int)dynamicDnsMode);
					command.Parameters.AddWithValue(Resources2.ErrorMessages.DZ(), targetHost);
					command.ExecuteNonQuery();
					command.Parameters.Clear();
				}

				transaction?.Commit();
			});
		}

		public void SetSessionFlag(string targetHost, bool isNonPersistent) {
			this.GetDatabase().RunExclusive(connection => {
				using var transaction = connection.BeginTransaction();
				using (var command = connection.CreateCommand()) {
					command.CommandText = Resources2.ErrorMessages.kT();
					// The flag is stored as 1 or 0.
					command.Parameters.AddWithValue(Resources2.ErrorMessages.dE(), isNonPersistent ? 1 : 0);
					command.Parameters.AddWithValue(Resources2.ErrorMessages.DZ(), targetHost);
					command.ExecuteNonQuery();
					command.Parameters.Clear();
				}

				transaction?.Commit();
			});
		}

		public void SetPersistenceMode(string targetHost, SessionPersistenceMode persistMode) {
			this.GetDatabase().RunExclusive(connection => {
				using var transaction = connection.BeginTransaction();
				using (var command = connection.CreateCommand()) {
					command.CommandText = Resources2.ErrorMessages.kt();
					command.Parameters.AddWithValue(Resources2.ErrorMessages.Dz(), (int)persistMode);
					command.Parameters.AddWithValue(Resources2.ErrorMessages.DZ(), targetHost);
					command.ExecuteNonQuery();
					command.Parameters.Clear();
				}

				transaction?.Commit();
			});
		}

		protected void Dispose(bool disposing) {
			if (disposing) {
				// Shutdown order: close the monitor, run the kb statement on the index and ignore
				// its failure, clear the index's completed flag, drop the database reference,
				// cancel the token, and dispose the recorder.
				this.GetMonitor()?.Close();
				using (var writer = this.GetDatabase().BeginUpdate()) {
					try {
						writer.RunExclusive(connection => {
							using var transaction = connection.BeginTransaction();
							using var command = connection.CreateCommand();
							command.CommandText = Resources2.ErrorMessages.kb();
							command.ExecuteNonQuery();
							transaction?.Commit();
						});
					}
					catch {
						// ignored
					}

					writer.SetCompleted(false);
					// From here on GetDatabase returns null, so later calls that use the index
					// throw NullReferenceException.
					this.SetDatabase(null);
				}

				// Cancelling reaches everything that was given the token, including the monitor
				// registration made in the constructor.
				this.cancellation.Cancel();
				if (this.GetRecorder() != null) {
					this.GetRecorder().Dispose();
					this.SetRecorder(null);
				}
			}
		}

		#endregion Connection related operations

		#endregion Operational and helper functions

		#region save and restore
		#region restore from database file

		private static List<FileInfo> FindSessionDatabaseFiles(string sessionsRootPath) {
			if (!Directory.Exists(Path.Combine(sessionsRootPath, Resources2.ErrorMessages.ch()))) {
				Directory.CreateDirectory(Path.Combine(sessionsRootPath, Resources2.ErrorMessages.ch()));
			}

			// Searches the sessions folder and all its subdirectories with pattern @do.
			return new DirectoryInfo(Path.Combine(sessionsRootPath, Resources2.ErrorMessages.ch())).GetFiles(Resources2.ErrorMessages.@do(), SearchOption.AllDirectories).ToList();
		}

		public SessionSnapshot ReadSession(DbDataReader reader) {
			long id = reader.GetInt64(reader.GetOrdinal(Resources2.ErrorMessages.DQ()));
			string targetHost = reader.GetString(reader.GetOrdinal(Resources2.ErrorMessages.Dq()));
			string ip = reader.GetString(reader.GetOrdinal(Resources2.ErrorMessages.dP()));
			string optDns = reader.GetString(reader.GetOrdinal(Resources2.ErrorMessages.dp()));
			string sessionId = reader.GetValue(reader.GetOrdinal(Resources2.ErrorMessages.dQ())) as string;
			string targetDescription = reader.GetString(reader.GetOrdinal(Resources2.ErrorMessages.Dr()));
			// The column is read as an int and cast through byte before becoming a CollectorMode,
			// so only the low eight bits are kept.
			var collectorMode = (CollectorMode) (byte) reader.GetInt32(reader.GetOrdinal(Resources2.ErrorMessages.DS()));
			string collectorKey = reader.GetValue(reader.GetOrdinal(Resources2.ErrorMessages.Ds())) as string;
			long magnetoID = reader.GetInt64(reader.GetOrdinal(Resources2.ErrorMessages.DT()));
			long sentinelID = reader.GetInt64(reader.GetOrdinal(Resources2.ErrorMessages.Dt()));
			string sessionIdAtCloud = reader.GetValue(reader.GetOrdinal(Resources2.ErrorMessages.DU())) as string;
			var sessionPersistMode = (DynamicDnsMode) reader.GetInt32(reader.GetOrdinal(Resources2.ErrorMessages.Du()));
			// as long? yields 0 for NULL or for any value not boxed as a long. The same holds for
			// the column read next.
			long storedSampleCount = reader.GetValue(reader.GetOrdinal(Resources2.ErrorMessages.DV())) as long? ?? 0;
			int samplesContinuousErrorStatusCount = reader.GetOrdinal(Resources2.ErrorMessages.Dw());
			long serverLoadCycles = reader.IsDBNull(samplesContinuousErrorStatusCount) ? 0 : reader.GetValue(samplesContinuousErrorStatusCount) as long? ?? 0;
			string displayName = targetDescription;
			// The display name falls back to the IP text when the description is empty. The
			// separator ac and the session id are appended, or the DNS name when there is no
			// session id; if neither exists, the IP text is used alone.
			if (String.IsNullOrEmpty(targetDescription)) {
				displayName = ip;
				if (!String.IsNullOrEmpty(sessionId)) {
					displayName += Resources2.ErrorMessages.ac() + sessionId;
				} else if (!String.IsNullOrEmpty(optDns)) {
					displayName += Resources2.ErrorMessages.ac() + optDns;
				}
			}

			int index = reader.GetOrdinal(Resources2.ErrorMessages.dq());
			DateTime first = default;
			DateTime last = default;
			long attachId;

			// A NULL column gives -1. The value is narrowed to int when passed to the snapshot.
			if (!reader.IsDBNull(index)) {
				attachId = reader.GetInt64(index);
			} else {
				attachId = -1;
			}

			// Any failure leaves first and last at their default values, and that in turn makes
			// hasData false.
			try {
				this.sessionsController.GetStoreDateRange(out first, out last, targetHost);
			}
			catch {
				// ignored
			}

			bool hasData = first != default;
			// An unparsable IP leaves ipAddress null.
			IPAddress.TryParse(ip, out IPAddress ipAddress);

			// The stored sample count column is handed over cast as a SessionPersistenceMode, and
			// the Du column arrived above as a DynamicDnsMode.
			var result = new SessionSnapshot(id, targetHost, first, last, targetDescription, displayName, ipAddress, (SessionPersistenceMode) (int) storedSampleCount, (int) serverLoadCycles, (int) attachId, sessionPersistMode, sessionIdAtCloud, collectorKey, magnetoID, sentinelID, collectorMode, SessionState.Unknown);
			result.SetHasData(hasData);
			return result;
		}
		#endregion restore from database file

		#region Internal utility functions

		private void MigrateIndexSchema() {
			this.GetDatabase().RunExclusive(connection => {
				int version;
				using (var command = connection.CreateCommand()) {
					command.CommandText = Resources2.ErrorMessages.KA();
					// The stored version is read from a scalar.
					version = Convert.ToInt32(command.ExecuteScalar());
				}

				// The first block runs five statements and recreates the unique index in one
				// transaction. The second runs two statements in another. The method does not
				// record the new version itself.
				if (version < PreviousSchemaVersion) {
					using (var transaction = connection.BeginTransaction()) {
						using (var command = connection.CreateCommand()) {
							command.CommandText = Resources2.ErrorMessages.kC();
							command.ExecuteNonQuery();
							command.CommandText = Resources2.ErrorMessages.kc();
							command.ExecuteNonQuery();
							command.CommandText = Resources2.ErrorMessages.kD();
							command.ExecuteNonQuery();
							command.CommandText = Resources2.ErrorMessages.kd();
							command.ExecuteNonQuery();
							command.CommandText = Resources2.ErrorMessages.kE();
							command.ExecuteNonQuery();
							SchemaHelper.CreateIndexes(connection, SessionStore.Indexes);
							transaction?.Commit();
						}
					}
				}

				if (version < SchemaVersion) {
					using (var transaction = connection.BeginTransaction()) {
						using (var command = connection.CreateCommand()) {
							command.CommandText = Resources2.ErrorMessages.ke();
							command.ExecuteNonQuery();
							command.CommandText = Resources2.ErrorMessages.kF();
							command.ExecuteNonQuery();
							transaction?.Commit();
						}
					}
				}
			});
		}

		private void RestoreFromLegacyDatabase() {
			// The check uses the cx file under DataFolder. The constructor opened the monitor with
			// the cx file under the sessions root.
			if (!File.Exists(Path.Combine(Seldevel.Persistence.Sqlite.SessionStore.DataFolder, Resources2.ErrorMessages.cx()))) {
				return;
			}

			var sessions = new List<Item>();
			var hostDataStores = new Dictionary<long, string>();

			this.GetMonitor().LegacyDatabase.Run(conn => {
				using (SessionRecordReader query = this.GetMonitor().LegacyDatabase.GetCommand<SessionRecordReader>(false)) {
					using (IDataReader reader = query.ExecuteReader()) {
						while (reader.Read()) {
							// Keyed by the id in column 1 with the key text from column 0. A
							// repeated id makes Dictionary.Add throw.
							hostDataStores.Add(reader.GetInt64(1), reader.GetString(0));
						}
					}
				}

				foreach (var hostToRestore in hostDataStores) {
					long startTime = 0;
					long endTime = 0;
					// A host without a range row keeps 0 for both its start and end stamps.
					using (var command = conn.CreateCommand()) {
						command.CommandText = Resources2.ErrorMessages.ku();
						command.Parameters.AddWithValue(Resources2.ErrorMessages.dH(), hostToRestore.Key);
						using (var reader = command.ExecuteReader()) {
							if (reader.Read()) {
								startTime = reader.GetInt64(0);
								endTime = reader.GetInt64(1);
							}
						}
					}

					// Each host becomes a shared view over the legacy database, carrying the
					// host's range, id and key.
					Item session = this.GetMonitor().LegacyDatabase.CreateSharedView(this.GetMonitor().LegacyDatabase);
					using (var writer = session.BeginUpdate()) {
						writer.SetStart(BucketTime.FromStamp(startTime));
						writer.SetEnd(BucketTime.FromStamp(endTime));
					}

					session.SetSessionId(hostToRestore.Key);
					session.SetSessionKey(hostToRestore.Value);
					sessions.Add(session);
				}
			});

			// Saving happens after the legacy Run has returned. Each batch passes false, so the
			// view keeps its own key.
			foreach (Item session in sessions) {
				var sessionsToConstruct = new Batch {
					SessionKey = session.GetSessionKey(),
					SessionId = session.Id(),
					Items = new List<Item> {session}
				};
				this.SaveSessions(sessionsToConstruct, false);
			}
		}
		#endregion Internal utility functions

		#region Handler

		private void ThrowNoReplicator() {
			// The guard method for the replicator checks. It always throws with the dR message.
			throw new NullReferenceException(Resources2.ErrorMessages.dR());
		}
		#endregion Handler

		internal void DeleteSessionRow(string fileName) {
			try {
				this.GetDatabase().RunExclusive(connection => {
					using var transaction = connection.BeginTransaction();
					using var command = connection.CreateCommand();
					command.CommandText = Resources2.ErrorMessages.kV();
					command.Parameters.AddWithValue(Resources2.ErrorMessages.kL(), fileName);
					command.ExecuteNonQuery();
					transaction?.Commit();
				});
			}
			catch (Exception e) {
				this.errorHandlers?.Invoke(e);
			}
		}

		public SessionFileStore GetOrCreateSessionFile(string targetHost) {
			// Throws NullReferenceException if the recorder returns no store.
			var repo = this.GetRecorder().GetFileStore(targetHost);
			using (var reader = repo.Open()) {
				if (reader.GetLatest() != null) {
					return repo;
				}

				// Priority: an existing current file, then a file already marked persisted, then
				// the first file if it is read-only, and finally the best of all files after
				// loading their disk state.
				Item sessionDataStore = reader.FirstOrDefault(r => r.IsPersisted());
				if (sessionDataStore != null) {
					reader.SetLatest(sessionDataStore);
					return repo;
				}

				if (reader.Count > 0 && reader.First().IsReadOnly()) {
					sessionDataStore = reader.First();
				}
				else {
					foreach (Item s in reader) {
						if (!s.IsDiskStateLoaded()) {
							s.LoadDiskState();
						}
					}

					// Valid files win. Among those, the most recent write wins, with the later
					// range end breaking ties.
					sessionDataStore = reader.OrderByDescending(r => r.IsValid()).ThenByDescending(r => r.GetLastWriteTime()).ThenByDescending(r => r.GetRange().End).FirstOrDefault();
					// With no files, FirstOrDefault is null and ?. skips the whole call, so Max
					// never runs on an empty sequence.
					sessionDataStore?.UpdateMaxTailDbSampleId(reader.Select(r => r.GetMaxTailDbSampleId()).Max());
				}

				if (sessionDataStore != null)
				{
					// Persists the choice in memory and in the index.
					this.MarkCurrentFile(sessionDataStore);
				}

				// Returned even when no current file could be chosen.
				return repo;
			}
		}

		internal SessionFileStore RefreshSessionFile(string targetHost) {
			SessionFileStore repo = this.GetOrCreateSessionFile(targetHost);
			using (SessionFileStore.FileStoreTransaction reader = repo.Open())
			{
				Item sessionDataStore = reader.GetLatest();
				// A current file whose range contains the present UTC time needs no change.
				if (sessionDataStore != null && sessionDataStore.GetRange().Contains(Clock.UtcNow)) {
					return repo;
				}

				Item targetFile = this.sessionsController.GetSnapshotAt(targetHost, BucketTime.ToStamp(Clock.UtcNow));
				// The controller persists the file only when a current file exists and differs
				// from the one the controller returns for now.
				if (!ReferenceEquals(reader.GetLatest(), targetFile) && reader.GetLatest() != null) {
					RecordingSession controller = this.sessionsController.FindSession(targetHost);
					controller?.Persist(targetFile);
				}
			}
			return repo;
		}

		internal void MarkCurrentFile(Item targetFile) {
			var targethostRepo = this.GetRecorder().GetFileStore(targetFile.GetSessionKey());
			// A host with no store gets no change, in memory or in the database.
			if (targethostRepo == null) {
				return;
			}

			using (var databases = targethostRepo.Open()) {
				databases.SetLatest(targetFile);
				// Exactly one file per store stays persisted. The flag is cleared on every other
				// file before it is set on the target.
				foreach (Item content in databases.Where(db => db.IsPersisted())) {
					content.SetPersisted(false);
				}

				targetFile.SetPersisted(true);
			}
			// The database row is updated after the in-memory change, using the file id and its
			// attach id.
			this.GetDatabase().RunExclusive(connection => {
				using var transaction = connection.BeginTransaction();
				using (var command = connection.CreateCommand()) {
					command.CommandText = Resources2.ErrorMessages.kv();
					command.Parameters.AddWithValue(Resources2.ErrorMessages.Jv(), targetFile.Id());
					command.Parameters.AddWithValue(Resources2.ErrorMessages.kW(), targetFile.GetAttachId());
					command.ExecuteNonQuery();
				}

				transaction?.Commit();
			});
		}

		private SessionSnapshot ReadSnapshot(SqliteConnection connection) {
			using (var command = connection.CreateCommand()) {
				command.CommandText = Resources2.ErrorMessages.EX();
				using (var reader = command.ExecuteReader()) {
					// Returns the first row only, or null for an empty result.
					if (reader.Read()) {
						return this.ReadSession(reader);
					}

					return null;
				}
			}
		}

		private void ImportLegacyDatabase(SqliteConnection connection) {
			using (var command = connection.CreateCommand()) {
				// Built around the legacy file's full path with each P replaced by Dn, the same
				// way ImportSessionFiles handles session files. It runs before the transaction.
				command.CommandText = Resources2.ErrorMessages.DN() + this.GetMonitor().LegacyDatabase.GetFullPath().Replace(Resources2.ErrorMessages.P(), Resources2.ErrorMessages.Dn()) + Resources2.ErrorMessages.DO();
				command.ExecuteNonQuery();
			}

			using (var transaction = connection.BeginTransaction()) {
				using (var command = connection.CreateCommand()) {
					// Ten statements run in one transaction. string.Format with no arguments still
					// parses braces, so doubled braces collapse to single ones.
					command.CommandText = Resources2.ErrorMessages.Ex();
					command.ExecuteNonQuery();
					command.CommandText = string.Format(Resources2.ErrorMessages.EY());
					command.ExecuteNonQuery();
					command.CommandText = string.Format(Resources2.ErrorMessages.Ey());
					command.ExecuteNonQuery();
					command.CommandText = string.Format(Resources2.ErrorMessages.EZ());
					command.ExecuteNonQuery();
					command.CommandText = string.Format(Resources2.ErrorMessages.Ez());
					command.ExecuteNonQuery();
					command.CommandText = string.Format(Resources2.ErrorMessages.eA());
					command.ExecuteNonQuery();
					command.CommandText = string.Format(Resources2.ErrorMessages.ea());
					command.ExecuteNonQuery();
					command.CommandText = string.Format(Resources2.ErrorMessages.eB());
					command.ExecuteNonQuery();
					command.CommandText = string.Format(Resources2.ErrorMessages.eb());
					command.ExecuteNonQuery();
					command.CommandText = string.Format(Resources2.ErrorMessages.eC());
					command.ExecuteNonQuery();
					transaction?.Commit();
				}
			}

			using (var command = connection.CreateCommand()) {
				// Runs after the commit, outside the transaction.
				command.CommandText = Resources2.ErrorMessages.ec();
				command.ExecuteNonQuery();
			}
		}
		#endregion

		/// <summary>
		/// Explicit values keep each member's integer fixed even if members are reordered.
		/// ImportSessionFiles passes Monthly or Daily to GetPeriodRange.
		/// </summary>
		public enum RangeKind {
			Hourly = 0,
			Daily = 1,
			Weekly = 2,
			Monthly = 3,
			Quarterly = 4,
			Yearly = 5,
			Custom = 6,
		}
	}
}
