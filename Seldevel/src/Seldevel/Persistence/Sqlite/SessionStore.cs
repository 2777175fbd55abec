/*
 * Keeps recording sessions in SQLite files and a shared catalog, and funnels writes to them
 * through one background thread. Callers create or open sessions, which are kept in a static map
 * shared by every store instance. EnqueueWrite queues callbacks that the writer thread drains,
 * groups by session and target file, and runs inside one transaction per file. Files are chosen by
 * time period: GetPeriodRange and FormatPeriodName turn a timestamp and the current RangeKind into
 * a time window and a folder path. Database errors pass through HandleSnapshotError, which decides
 * from the SQLite error code whether to report, move a damaged file aside or rebuild the catalog.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Data.Common;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using SQLitePCL;
using Seldevel.Common;
using Seldevel.Controller;
using Seldevel.Persistence;
using A;
using Sessions;
using Microsoft.Data.Sqlite;
using System.Text;
using System.Threading;
using b;
using Collectors;
using Reporting;
using Resources2;
using Utils;
using RangeKind = Sessions.SessionStore.RangeKind;

namespace Seldevel.Persistence.Sqlite
{
    /// <summary>
    /// Construct through OpenSessionStore, which sets the static provider and DataFolder that the
    /// constructor and the path helpers rely on. Dispose cancels the writer thread and terminates
    /// every session in the shared map.
    /// </summary>
    public class SessionStore : ISessionStore, IDisposable
    {
        public const string SampleSetsFolderName = "SampleSets";
        public const string CorruptFolderName = "Corrupt";
        public const string SessionsFileName = "sessions.ppdata";
        /// <summary>
        /// Static root for session folders, set by OpenSessionStore. GetSessionDirectory,
        /// GetSessionsFileSize and RecoverDatabase all read it, so it must be set before any of
        /// them runs.
        /// </summary>
        public static string DataFolder;

        Action m_ondb_init;
        /// <summary>
        /// Called on every period lookup rather than cached, so a change to the roll period takes
        /// effect on the next file chosen.
        /// </summary>
        Func<RangeKind> m_GetLimitIntervalType;

        /// <summary>
        /// The first is cancelled last in ReleaseResources; the second is the one the writer loop
        /// checks before it sleeps and after a failed batch.
        /// </summary>
        CancellationTokenSource m_channelOutputCancellationTokenSource, m_sqliteBgThreadCancellationTokenSource;

        private bool m_disposed = false;

        /// <summary>
        /// Filled by EnqueueWrite from any thread and emptied only by the writer thread.
        /// </summary>
        private ConcurrentQueue<PendingWrite> m_sqliteQueue;
        /// <summary>
        /// Set after each enqueue and on dispose, so the writer thread wakes up for new work and
        /// for shutdown.
        /// </summary>
        private ManualResetEventSlim m_sqliteQueueMres;

        FilesRemovedHandler onFilesRemoved;
        Action<Exception> onError, fileError;
        SessionEventHandler onUpdate, m_onFinalize;

        private SessionMonitor m_recorder;
        private bool m_enabled;

        private Sessions.SessionStore Orm { get; set; }

        public static string GetCorruptDirectory()
        {
            return Path.Combine(PlatformProvider.GetCurrent().GetDataDirectory(), ErrorMessages.CorruptRecordingsFolder);
        }

        /// <summary>
        /// Fields used by the writer thread are created before the thread starts, since it reads
        /// the queue and event at once. The forwarder to onerr is registered before Open, so errors
        /// reported through onError during opening already reach the caller.
        /// </summary>
        private SessionStore(Func<RangeKind> rollPeriod, string dataFolder, Boolean forceRecreateTables, Action<Exception> onerr, Action ondb_init = null)
        {
            m_channelOutputCancellationTokenSource = new CancellationTokenSource();
            m_sqliteBgThreadCancellationTokenSource = new CancellationTokenSource();
            m_sqliteQueue = new ConcurrentQueue<PendingWrite>();
            m_sqliteQueueMres = new ManualResetEventSlim();

            m_GetLimitIntervalType = rollPeriod;
            m_ondb_init = ondb_init;
            AddErrorHandler(exc => onerr?.Invoke(exc));

            // Open is given this store and the snapshot error callback, so that corruption found
            // while opening goes through HandleSnapshotError.
            Orm = Sessions.SessionStore.Open(dataFolder, onerr, HandleSnapshotError, forceRecreateTables, this, ondb_init);
            // Errors from the catalog database are routed through HandleSnapshotError with the
            // catalog item, where a corrupt catalog triggers RecoverDatabase.
            Orm.GetDatabase().AddErrorHandler(exc => HandleSnapshotError(Orm.GetDatabase(), exc));
            SetRecorder(Orm.GetMonitor());

            // LongRunning gives the writer loop its own thread instead of holding a pool thread.
            // Only cancellation is caught here; the loop catches and reports all other exceptions
            // itself.
            Task.Factory.StartNew(() =>
            {
                try{
                    SqliteChannelOutputThreadEntry();
                }catch(OperationCanceledException){}
            }, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Synchronized locks on this instance, so concurrent add and remove calls do not lose a
        /// handler. Invocation does not take the lock; it reads the delegate field once.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void AddFilesRemovedHandler(FilesRemovedHandler value)
        {
            onFilesRemoved += value;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void RemoveFilesRemovedHandler(FilesRemovedHandler value)
        {
            onFilesRemoved -= value;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void AddErrorHandler(Action<Exception> value)
        {
            onError += value;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void RemoveErrorHandler(Action<Exception> value)
        {
            onError -= value;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void AddCriticalErrorHandler(Action<Exception> value)
        {
            fileError += value;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void RemoveCriticalErrorHandler(Action<Exception> value)
        {
            fileError -= value;
        }

        /// <summary>
        /// Invokes every handler added with AddErrorHandler, including the one forwarding to the
        /// constructor's onerr callback.
        /// </summary>
        public void OnError(Exception e)
        {
            onError?.Invoke(e);
        }

        public void OnCriticalError(Exception e)
        {
            fileError?.Invoke(e);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void AddSessionFlushedHandler(SessionEventHandler value)
        {
            onUpdate += value;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void RemoveSessionFlushedHandler(SessionEventHandler value)
        {
            onUpdate -= value;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void AddSessionRemovedHandler(SessionEventHandler value)
        {
            m_onFinalize += value;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void RemoveSessionRemovedHandler(SessionEventHandler value)
        {
            m_onFinalize -= value;
        }

        /// <summary>
        /// Returns the static map itself, not a copy, so all instances and callers see and change
        /// the same sessions.
        /// </summary>
        public static ConcurrentDictionary<string, RecordingSession> GetSessions()
        {
            return DatabaseConnections;
        }

        public static ISQLite3Provider GetSqliteProvider()
        {
            return m_sqliteProvider;
        }

        public static void SetSqliteProvider(ISQLite3Provider provider)
        {
            m_sqliteProvider = provider;
        }

        /// <summary>
        /// Maps SQLite error codes to whether the error is reported. A code found here is not
        /// treated as corruption; a missing code is.
        /// </summary>
        public static Dictionary<int, bool> GetTransientErrorCodes() => SessionStore.TransientErrorCodes;

        public static void SetTransientErrorCodes(Dictionary<int, bool> codes)
        {
            TransientErrorCodes = codes;
        }

        public SessionMonitor GetRecorder()
        {
            return m_recorder;
        }

        private void SetRecorder(SessionMonitor recorder)
        {
            m_recorder = recorder;
        }

        public bool IsEnabled()
        {
            return m_enabled;
        }

        public void SetEnabled(bool enabled)
        {
            m_enabled = enabled;
        }

        /// <summary>
        /// The thread's culture and UI culture are switched to invariant only while the store is
        /// built and are restored in finally, even when construction throws. The int from
        /// periodSource is cast to RangeKind on each call, so it must match RangeKind's numeric
        /// values.
        /// </summary>
        public static SessionStore OpenSessionStore<TProvider>(Func<int> periodSource, string dataFolder, bool forceRecreateTables = false, Action onDatabaseInit = null, Action<Exception> onErr = null) where TProvider : ISQLite3Provider, new()
        {
            var uiCulture = Thread.CurrentThread.CurrentUICulture;
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            DataFolder = dataFolder;
            SessionStore store = null;
            try
            {
                // Sets the provider statically, so it also applies to later CreateConnection calls
                // and to any other store instance.
                SetSqliteProvider(new TProvider());
                try
                {
                    store = new SessionStore(() => (RangeKind)periodSource(), dataFolder, forceRecreateTables, onErr, onDatabaseInit);
                    return store;
                }
                catch
                {
                    store?.Dispose();
                    throw;
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = uiCulture;
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        /// <summary>
        /// The returned connection is closed. With createTables it is opened once to add tables,
        /// indexes and the default schema version, then closed again. Private cache keeps each
        /// connection's page cache apart.
        /// </summary>
        public static SqliteConnection CreateConnection(string path, bool createTables = false)
        {
            raw.SetProvider(m_sqliteProvider);
            SqliteConnection connection = new PooledSqliteConnection(new SqliteConnectionStringBuilder()
            {
                DataSource = path,
                Cache = SqliteCacheMode.Private
            }.ConnectionString);
            if (createTables)
            {
                connection.Open();
                SchemaHelper.EnsureTables(connection, RecordingSession.TableColumns);
                SchemaHelper.CreateIndexes(connection, RecordingSession.TableDefinitions);
                SchemaHelper.EnsureIndexes(connection);
                SchemaHelper.SetSchemaVersion(connection, RecordingSession.DefaultSchemaVersion);
                connection.Close();
            }
            return connection;
        }

        /// <summary>
        /// Returns null when the monitor reports itself unavailable or the database file does not
        /// exist, so callers must handle a missing size.
        /// </summary>
        public static long? GetSessionsFileSize()
        {
            if (SessionMonitor.IsAvailable())
            {
                var path = Path.Combine(DataFolder, ErrorMessages.SessionsDatabaseFile);
                if (File.Exists(path))
                {
                    return new FileInfo(path).Length;
                }
            }
            return null;
        }

        /// <summary>
        /// Keyed by session key. CreateSession, OpenSession and StorePendingSqliteEntry replace any
        /// entry with the same key, and the writer thread reads it to find the session for each
        /// queued write.
        /// </summary>
        private static ConcurrentDictionary<string, RecordingSession> DatabaseConnections = new ConcurrentDictionary<string, RecordingSession>();

#region Database Connection Pool
        /// <summary>
        /// Returns null for an unknown key instead of throwing.
        /// </summary>
        internal RecordingSession FindSession(string sessionKey)
        {
            RecordingSession db;
            if(GetSessions().TryGetValue(sessionKey, out db))
            {
                return db;
            }
            return null;
        }
#endregion

        /// <summary>
        /// One queued write. Time picks the target file through GetSnapshotAt, and Position feeds
        /// the file's maximum tail id after the batch commits.
        /// </summary>
        internal class PendingWrite
        {
            public bool Overwrite{get;set;}

            public SessionTask Callback{get;set;}
            public string SessionKey{get;set;}
            public long Time{get;set;}
            public long Position{get;set;}
        }

        /// <summary>
        /// The session gets a record id from SaveSessionRecord before any file exists. With
        /// noInsert it is left suspended and no file is created; GetSnapshotAt later stores the
        /// pending entry when the first write arrives. Otherwise the file is created now, and the
        /// result is null if that fails.
        /// </summary>
        public ICollectorSession CreateSession(string guid, string caseId, string caseOutputFilename = "", string machineIdShort = "", long machineIdInt = 0, long testHandle = 0, CollectorMode collectorMode = CollectorMode.Local, bool isBulk = false, bool noInsert = false)
        {
            try{
                var db = new RecordingSession(this, Orm, ErrorMessages.DefaultName, 0);
                db.HostLabel = guid;
                db.Notes = caseId;
                db.ProfileName = machineIdShort;
                db.PollTicks = machineIdInt;
                db.Description = caseOutputFilename;
                db.Mode = collectorMode;
                db.TimeoutTicks = testHandle;

                // The session is registered before its record is saved, so that lookups during the
                // save can already find it. Any exception returns null and removes the entry.
                GetSessions().AddOrUpdate(guid, db, (s, d) => db);

                // The session id comes from the catalog record just saved, so the record is
                // written before any file links to it.
                db.SetSessionId(Orm.SaveSessionRecord(db));

                if(noInsert)
                {
                    db.SetSuspended(true);
                    // Re-registers the same object; the value is unchanged, so a concurrent
                    // replacement under the same key is overwritten again by this session.
                    GetSessions().AddOrUpdate(guid, db, (s, d) => db);
                    return db;
                }
                else return StorePendingSqliteEntry(guid, caseId, db);
            }catch(Exception e)
            {
                Trace.WriteLine(e);
                GetSessions().TryRemove(guid, out _);
                return null;
            }
        }

        /// <summary>
        /// Creates the session's first file for the current period and makes it current. Called
        /// from CreateSession and from GetSnapshotAt for suspended sessions; the caller decides
        /// what to do when it returns null, since every exception is traced and swallowed here.
        /// </summary>
        private ICollectorSession StorePendingSqliteEntry(string guid, string filename, RecordingSession db)
        {
            try
            {
                var now = Utils.Clock.UtcNow;
                // The path is built only to get two parts: the last folder name, which is the
                // period, and the file name. The item is created from these relative parts.
                var relpath = BuildSnapshotFilePath(filename, guid, now);
                var dirname = new DirectoryInfo(Path.GetDirectoryName(relpath)).Name;
                var basename = Path.GetFileName(relpath);

                var file = Orm.CreateSessionFile(GetCurrentPeriodRange(now), dirname, basename, guid, true);

                // The batch's SessionId is taken from the session's TimeoutTicks property as set
                // in CreateSession.
                var batch = new Batch() { SessionKey = guid, SessionId = db.TimeoutTicks, Items = new List<Item>(){file}};
                Orm.SaveSessions(batch, true);
                Orm.MarkCurrentFile(file);

                // Clearing the suspended flag here is what GetSnapshotAt checks to decide whether
                // to retry its lookup.
                db.SetSuspended(false);
                GetSessions().AddOrUpdate(guid, db, (s, d) => db);

                return db;
            }
            catch (Exception f)
            {
                Trace.WriteLine(f);
                return null;
            }
        }

        /// <summary>
        /// Builds the file name from a cleaned case name, the key and the period name. For example,
        /// the name "run.v2.log" becomes "run_v2_log" before SafeFilename runs, and anything past
        /// 40 characters is cut off. The final SafeFilename pass also cleans characters that the
        /// format resource or the period text bring in.
        /// </summary>
        public string BuildSnapshotFileName(string filename, string guid, DateTime now)
        {
            var id = guid;

            // A key that parses as a GUID is converted with RequestIdFactory.ToUpperText. Any other
            // key is used as given.
            if(Guid.TryParse(guid, out var guidOut))id = RequestIdFactory.ToUpperText(guidOut);

            string safeName = filename.Replace('.', '_').SafeFilename('_');
            if (safeName.Length > 40) safeName = safeName.Substring(0, 40);
            var dt = FormatPeriodName(now, GetRollPeriod());
            var n = string.Format(LocalizationResources.DatalogFilename, safeName, id, dt);

            return (n).SafeFilename('_');
        }
        /// <summary>
        /// Creates the period folder on disk as a side effect, since GetSessionDirectory is called
        /// with create set to true.
        /// </summary>
        public string BuildSnapshotFilePath(string filename, string guid, DateTime now)
        {
            var period = FormatPeriodName(now, GetRollPeriod());
            var directory = GetSessionDirectory(period, true, null);
            var name = BuildSnapshotFileName(filename, guid, now);
            return Path.Combine(directory, name);
        }

        /// <summary>
        /// Removes the session from the catalog and the monitor and raises the session removed
        /// event with the key. The entry in the shared session map is left in place.
        /// </summary>
        public string ForgetSession(string guid)
        {
            Orm.DeleteSession(guid);
            GetRecorder()?.RemoveSession(guid);
            m_onFinalize?.Invoke(guid);
            return guid;
        }

        public void Dispose()
        {
            ReleaseResources(true);
            GC.SuppressFinalize(this);
        }

        public void SetRecorderEnabled(bool enabled)
        {
            GetRecorder()?.SetEnabled(enabled);
        }

        public Seldevel.Persistence.ISessionSnapshot[] GetSnapshots()
        {
            return Orm.GetAllSnapshots();
        }

        public SessionReplicator GetStoreState()
        {
            return Orm.GetReplicator();
        }

        public SessionCleaner GetStoreStatistics()
        {
            return Orm.GetCleaner();
        }

        public byte[] GetStoreImage()
        {
            return Orm.ExportArchive();
        }

        public void GetStoreDateRange(out DateTime min, out DateTime max, string sessionId)
        {
            Orm.GetSessionTimeRange(out min, out max, sessionId);
        }

        public Seldevel.Persistence.ISessionSnapshot[] GetSnapshotsFor(string guid)
        {
            return Orm.GetSnapshots(guid);
        }

        public Task<long> GetSessionSizeAsync(string guid)
        {
            return Orm.CountRecordsAsync(guid);
        }

        /// <summary>
        /// Builds the period folder path, always starting with the year. The other parts depend on
        /// the roll period and on RangeKind's numeric order: Daily adds the month, Weekly adds the
        /// week number, and every value at or above Monthly adds the day. Every value at or above
        /// Quarterly also adds the hour. Yearly and Custom then add the minute rounded down to a
        /// multiple of 10 or 5.
        /// </summary>
        public string FormatPeriodName(DateTime time, RangeKind type)
        {
            var sb = new StringBuilder(string.Format(LocalizationResources.DatalogYearFolder, time.Year));

            if (type == RangeKind.Daily)
            {
                sb.AppendFormat(LocalizationResources.DatalogMonthFolder, (time));
            }
            else if (type == RangeKind.Weekly)
            {
                // Uses the current thread's culture calendar, which is invariant only while
                // OpenSessionStore runs.
                var dateInfo = DateTimeFormatInfo.CurrentInfo;
                if (dateInfo == null)
                    throw new Exception(LocalizationResources.Exception_CouldNotDetermineCalendar);
                // Weeks count from the first day of the year and start on Sunday, so week 1 may
                // have fewer than seven days.
                var weekOfYear = dateInfo.Calendar.GetWeekOfYear(time, CalendarWeekRule.FirstDay, DayOfWeek.Sunday);
                sb.AppendFormat(LocalizationResources.DatalogWeekFolder, (weekOfYear));
            }
            else if (type >= RangeKind.Monthly)
            {
                sb.AppendFormat(LocalizationResources.DatalogDayFolder, (time), (time));
            }

            if (type >= RangeKind.Quarterly)
            {
                sb.AppendFormat(LocalizationResources.DatalogHourFolder, (time));
            }

            if (type == RangeKind.Yearly)
            {
                // Steps down to the previous multiple of 10: a minute of 37 becomes 30, and a
                // minute of 40 stays 40. The result matches the start of the range that
                // GetPeriodRange returns for Yearly.
                var i = time.Minute;
                while(i%10 > 0)
                {
                    i--;
                    if(i==-1)i = 59;
                }
                sb.AppendFormat(LocalizationResources.DatalogMinuteFolder, (i));
            }
            if (type == RangeKind.Custom)
            {
                // Same as above with a step of 5: minute 37 becomes 35, minute 4 becomes 0.
                var i = time.Minute;
                while(i%5 > 0)
                {
                    i--;
                    if(i==-1)i = 59;
                }
                sb.AppendFormat(LocalizationResources.DatalogMinuteFolder, (i));
            }
            return (sb).ToString().Trim();
        }

        /// <summary>
        /// The period string is used as a relative path under baseDir, or under DataFolder when
        /// baseDir is null, inside the datalog folder. With create true, a missing folder is
        /// created, parent folders included.
        /// </summary>
        public string GetSessionDirectory(string period, bool create = true, string baseDir = null)
        {
            var path = Path.Combine(baseDir ?? DataFolder, ErrorMessages.DatalogFolder, period);
            if (create && !Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }

        /// <summary>
        /// Returns the closed time window that contains time for the given kind. End is one
        /// millisecond before the next window begins, so neighbouring windows do not overlap. A
        /// kind not handled by the switch keeps the full MinValue to MaxValue range.
        /// </summary>
        public static DateTimeRange GetPeriodRange(DateTime time, RangeKind sel)
        {
            var start = DateTime.MinValue;
            var end = DateTime.MaxValue;
            var mi = time.Minute;

            switch (sel)
            {
                // Hourly covers the whole year: for any time in a year, start is midnight of
                // January 1 and end is the last millisecond of December 31.
                case (RangeKind.Hourly):
                    start = new DateTime(time.Year, 1, 1);
                    end = start.AddYears(1).AddMilliseconds(-1);
                    break;
                case (RangeKind.Daily):
                    start = new DateTime(time.Year, time.Month, 1);
                    end = start.AddMonths(1).AddMilliseconds(-1);
                    break;
                case (RangeKind.Weekly):
                    var phase = DateTimeRange.GetWeekRange(time);
                    start = phase.Start;
                    end = phase.End;
                    break;
                // Monthly covers one calendar day from midnight.
                case (RangeKind.Monthly):
                    start = new DateTime(time.Year, time.Month, time.Day);
                    end = start.AddDays(1).AddMilliseconds(-1);
                    break;
                // Quarterly covers one clock hour: a time at 14:37 gives 14:00 to 14:59:59.999.
                case (RangeKind.Quarterly):
                    start = new DateTime(time.Year, time.Month, time.Day, time.Hour, 0, 0);
                    end = start.AddHours(1).AddMilliseconds(-1);
                    break;
                // Yearly covers ten minutes: 14:37 gives 14:30 to 14:39:59.999, the same rounding
                // as FormatPeriodName.
                case (RangeKind.Yearly):
                    while(mi%10 > 0)
                    {
                        mi--;
                        if(mi==-1)mi = 59;
                    }
                    start = new DateTime(time.Year, time.Month, time.Day, time.Hour, mi, 0);
                    end = start.AddMinutes(10).AddMilliseconds(-1);
                    break;
                // Custom covers five minutes: 14:37 gives 14:35 to 14:39:59.999.
                case (RangeKind.Custom):
                    while(mi%5 > 0)
                    {
                        mi--;
                        if(mi==-1)mi = 59;
                    }
                    start = new DateTime(time.Year, time.Month, time.Day, time.Hour, mi, 0);
                    end = start.AddMinutes(5).AddMilliseconds(-1);
                    break;
            }

            return new DateTimeRange(start, end);
        }

        public DateTimeRange GetCurrentPeriodRange(DateTime time)
        {
            return GetPeriodRange(time, GetRollPeriod());
        }

        /// <summary>
        /// Returns null once the store is disposed and Orm has been cleared, instead of throwing.
        /// </summary>
        public SessionSnapshot GetSessionState(String guid)
        {
            return Orm?.GetSession(guid);
        }

        public void DeleteStoreEntry(String guid)
        {
            Orm.ClearSessionState(guid);
        }

        public ISessionSyncState[] GetSyncStates(String guid)
        {
            return Orm?.GetSyncStates(guid);
        }

        /// <summary>
        /// GetLatestRecord yields an id and a status text; only the text is returned here.
        /// OpenSession uses the id part.
        /// </summary>
        public string GetSessionStatus(String guid)
        {
            return Orm?.GetLatestRecord(guid).Item2;
        }

        public Seldevel.Persistence.ISessionSnapshot GetSnapshot(String guid)
        {
            return Orm?.FindSnapshot(guid);
        }

        /// <summary>
        /// Counts one more load of the session in the file its snapshot is read from.
        /// </summary>
        public void IncrementLoadCycles(string sessionName)
        {
            using (SessionFileStore.FileStoreTransaction files = Orm.FindSessionFile(sessionName).Open())
            {
                files.GetLatest()?.RunExclusive(conn =>
                {
                    using (SqliteCommand command = conn.CreateCommand())
                    {
                        command.CommandText = "UPDATE Sessions SET AdHocLoadCycles = IFNULL(AdHocLoadCycles, 0) + 1 WHERE SessionID = @SessionID";
                        command.Parameters.AddWithValue("@SessionID", sessionName);
                        command.ExecuteNonQuery();
                    }
                });
            }
        }

        /// <summary>
        /// Returns false instead of throwing once the store is disposed.
        /// </summary>
        public bool HasPendingSessions()
        {
            return Orm?.IsStorageReady() ?? false;
        }

        /// <summary>
        /// The removal handlers get the whole list of names before any session is forgotten. Each
        /// name then raises its own session removed event through ForgetSession.
        /// </summary>
        public void PruneSessions(int max)
        {
            var names = Orm.ListPendingSessions(max);
            onFilesRemoved?.Invoke((names));
            foreach(string name in names){ ForgetSession(name);}
        }

        public string[] GetAllSessionNames()
        {
            return Orm.GetAllPendingNames();
        }

        /// <summary>
        /// Opens the session with the id of its latest catalog record and throws if that fails. The
        /// session is registered before its file store is checked, and the check throws if the
        /// store has no file.
        /// </summary>
        public ICollectorSession OpenSession(string guid, bool readOnly)
        {
            var (id, _) = Orm.GetLatestRecord(guid);
            var session = new RecordingSession(this, Orm, guid, id);
            if(!session.OpenSession(guid, readOnly))throw new Exception("Corrupted database: "+ guid + ErrorMessages.CorruptedDatabaseSuffix);
            GetSessions().AddOrUpdate(guid, session, (ss, d) => session);

            using(var files = Orm.GetOrCreateSessionFile(guid).Open())
            {
                if(files.GetLatest() == null)
                {
                    throw new Exception("The database could not be opened: "+guid);
                }
                return session;
            }
        }

        /// <summary>
        /// Only queues the work and wakes the writer thread; the callback runs later on that
        /// thread, inside a transaction on the file chosen for time.
        /// </summary>
        public void EnqueueWrite(SessionTask callback, string sessionId, long time, long position = 0)
        {
            PendingWrite write = new PendingWrite() { Callback = callback, SessionKey = sessionId, Time = time, Position = position };
            m_sqliteQueue.Enqueue(write);

            m_sqliteQueueMres.Set();
        }

        internal RangeKind GetRollPeriod()
        {
            return m_GetLimitIntervalType();
        }

        /// <summary>
        /// Runs only once because of m_disposed. The writer token is cancelled before the event is
        /// set, so the woken thread sees the cancellation after its batch and leaves the loop.
        /// Every session in the static map is terminated, including those created by other
        /// instances.
        /// </summary>
        protected virtual void ReleaseResources(bool disposing)
        {
            if(m_disposed)return;

            if (disposing)
            {
                m_sqliteBgThreadCancellationTokenSource.Cancel();

                foreach(var cs in GetSessions()){
                    cs.Value.Terminate();
                }
                GetSessions().Clear();

                m_channelOutputCancellationTokenSource.Cancel();
                m_sqliteQueueMres.Set();
                Orm?.Dispose();
                Orm = null;
            }
            m_disposed = true;
        }

        /// <summary>
        /// An External item only reports the error. For a SQLite error, a code found in
        /// TransientErrorCodes is not corruption, and its value decides reporting. For example,
        /// code 5 is reported, code 6 is neither reported nor treated as corrupt, and a code
        /// missing from the table is corrupt and not reported. Any other exception type is neither.
        /// </summary>
        private void HandleSnapshotError(Item file, Exception exc)
        {
            if (file.GetStatus() == SessionStatus.External)
            {
                onError?.Invoke(exc);
                return;
            }

            bool isCorrupt = false;
            bool report = false;
            if (exc is SqliteException sqliteException)
            {
                isCorrupt = !GetTransientErrorCodes().TryGetValue(sqliteException.SqliteErrorCode, out report);
                // Read-only files are never rolled over or recovered, whatever the error code.
                if (file.IsReadOnly())
                    isCorrupt = false;
            }

            if (file.GetStatus() == SessionStatus.Default)
            {
                if (isCorrupt)
                    RollOverCorruptFile(file);
            }
            else if (file.GetStatus() == SessionStatus.Catalog)
            {
                if (isCorrupt)
                    RecoverDatabase();
            }

            if (report)
                onError?.Invoke(exc);
        }

        /// <summary>
        /// Every entry in DataFolder whose name contains the database file name is handled. The
        /// exact match is moved into the corrupt folder, replacing an earlier copy there, and the
        /// others, such as files with extra suffixes, are deleted. A fresh database is then
        /// prepared in place.
        /// </summary>
        private void RecoverDatabase()
        {
            var files = new DirectoryInfo(DataFolder).GetFileSystemInfos().Where(IsBackupFile).ToList();
            if (!Directory.Exists(GetCorruptDirectory()))
                Directory.CreateDirectory(GetCorruptDirectory());

            foreach (var info in files)
            {
                if (info.Name.Equals(Sessions.SessionStore.DatabaseFileName))
                    File.Move(Path.Combine(DataFolder, Sessions.SessionStore.DatabaseFileName), Path.Combine(GetCorruptDirectory(), Sessions.SessionStore.DatabaseFileName), true);
                else
                    File.Delete(info.FullName);
            }

            Sessions.SessionStore.PrepareDatabase(DataFolder, onError);
        }

        /// <summary>
        /// Marks the file invalid and moves its backup files into the corrupt folder. All copies
        /// are made before any file is deleted, so a failed copy leaves every original in place,
        /// and the error is rethrown with a fixed message.
        /// </summary>
        private void RollOverCorruptFile(Item file)
        {
            var baseName = Path.GetFileNameWithoutExtension(file.GetBasename());
            var directory = Path.GetDirectoryName(file.GetFullPath());
            if (!Directory.Exists(GetCorruptDirectory()))
                Directory.CreateDirectory(GetCorruptDirectory());

            using (var state = file.BeginUpdate())
            {
                state.SetValid(false);
                if (Directory.Exists(directory))
                {
                    var files = Directory.GetFiles(directory, baseName + ErrorMessages.BackupFilePattern);
                    if (files.Any())
                    {
                        try
                        {
                            CollectionHelper.ForEach(files, CopyToCorruptFolder);
                            CollectionHelper.ForEach(files, DeleteFile);
                        }
                        catch (Exception)
                        {
                            throw new Exception(ErrorMessages.CorruptFileCopyFailed);
                        }
                    }
                }
            }

            // Only a file whose end lies after the start of the current period gets a replacement.
            // If the session store holds a file that started earlier, a new session file is
            // created from the corrupt file's start.
            var range = GetCurrentPeriodRange(Utils.Clock.UtcNow);
            using (var lockRead = Orm.GetOrCreateSessionFile(file.GetSessionKey()).Open())
            using (var cutoff = file.BeginUpdate())
            {
                if (cutoff.GetEnd() > range.Start)
                {
                    if (lockRead.LastOrDefault(x => x.BeginUpdate().GetStart() < cutoff.GetStart()) != null)
                    {
                        Orm.CreateSession(file.GetSessionKey(), cutoff.GetStart(), false);
                        return;
                    }
                    new Item(file.GetBasename(), file.GetFolder(), true, SessionStatus.Created, file.GetSessionKey());
                }
            }
        }

        /// <summary>
        /// Matches by substring, so the database file and any file whose name contains its name
        /// count.
        /// </summary>
        private static bool IsBackupFile(FileSystemInfo info)
        {
            return info.Name.Contains(Sessions.SessionStore.DatabaseFileName);
        }

        private static void CopyToCorruptFolder(string path)
        {
            File.Copy(path, Path.Combine(GetCorruptDirectory(), Path.GetFileName(path)), true);
        }

        private static void DeleteFile(string path)
        {
            FileHelper.Delete(path, true);
        }

        /// <summary>
        /// Imports an external session database as a new backup session. It reads the latest
        /// session row and sample range from the source, adds a session row to the catalog and
        /// copies the source into memory, where its ids are rewritten. The new file item is then
        /// saved in the backup folder. The range out parameter is the sample range as read, even
        /// when the saved item is widened to the current period.
        /// </summary>
        public void BackupSession(string modifiedDataSamplePath, out string identity, out string caseName, out DateTimeRange range)
        {
            using var source = new SqliteConnection(new SqliteConnectionStringBuilder()
            {
                DataSource = modifiedDataSamplePath
            }.ConnectionString);
            source.Open();

            // A fresh key for each import, so importing the same file twice gives two sessions.
            var snapshotKey = RequestIdFactory.ToUpperText(Guid.NewGuid());
            identity = snapshotKey;

            // Both stay 0 when the source has no sample rows, so the range then starts and ends at
            // stamp 0.
            long start = 0, limit = 0;
            SessionSnapshot meta = null;

            using (var cmd = source.CreateCommand())
            {
                cmd.CommandText = ErrorMessages.BackupPrepareSql;
                cmd.ExecuteNonQuery();

                cmd.CommandText = ErrorMessages.SelectLatestSessionSql;
                using (var reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        // The source must hold a session row; otherwise meta stays null, the
                        // catalog calls below throw, and the error is reported and rethrown.
                        meta = Orm.ReadSession(reader);
                    }
                }

                cmd.CommandText = ErrorMessages.SelectSampleRangeSql;
                using (var reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        start = reader.GetInt64(0);
                        limit = reader.GetInt64(1);
                    }
                }
            }

            caseName = meta?.GetName();

            var current = GetCurrentPeriodRange(Utils.Clock.UtcNow);
            var datetime1 = BucketTime.FromStamp(start);
            var datetime2 = BucketTime.FromStamp(limit);
            range = new DateTimeRange(datetime1, datetime2);

            long sessionId = 0;
            // When the whole sample range lies inside the current period, the item takes the
            // period's bounds, so it lines up with the other files of that period.
            if (current.Contains(new DateTimeRange(datetime1, datetime2)))
            {
                datetime1 = current.Start;
                datetime2 = current.End;
            }

            // Runs under the catalog's exclusive access, so the row id read right after the insert
            // belongs to this insert.
            void SaveSession(SqliteConnection connection)
            {
                using (var cmd = connection.CreateCommand())
                {
                    cmd.CommandText = ErrorMessages.InsertSessionSql;
                    cmd.ExecuteNonQuery();
                    cmd.Parameters.Clear();

                    sessionId = DataTyper.LastInsertRowId(connection);

                    cmd.CommandText = ErrorMessages.UpdateSessionSql;
                    cmd.Parameters.AddWithValue(ErrorMessages.StateParameter, 0);
                    cmd.Parameters.AddWithValue(ErrorMessages.ModeParameter, (int)meta.GetMode());
                    cmd.Parameters.AddWithValue(ErrorMessages.PersistenceModeParameter, (int)meta.GetPersistenceMode());
                    cmd.Parameters.AddWithValue(ErrorMessages.DescriptionParameter, meta.GetDescription());
                    cmd.Parameters.AddWithValue(ErrorMessages.SnapshotKeyParameter, snapshotKey);
                    cmd.Parameters.AddWithValue(ErrorMessages.SessionIdParameter, sessionId);
                    cmd.ExecuteNonQuery();
                    cmd.Parameters.Clear();
                }
            }

            try
            {
                Orm.GetDatabase().RunExclusive(SaveSession);
                // Optional metadata is written only when set: an empty profile name or zero tick
                // counts add no row.
                if (!string.IsNullOrEmpty(meta.GetProfileName()))
                {
                    SchemaHelper.SetMetadata(Orm.GetDatabase(), sessionId, ErrorMessages.ProfileNameKey, meta.GetProfileName());
                }
                if (meta.GetPollTicks() != 0)
                {
                    SchemaHelper.SetMetadata(Orm.GetDatabase(), sessionId, ErrorMessages.PollTicksKey, meta.GetPollTicks());
                }
                if (meta.GetTimeoutTicks() != 0)
                {
                    SchemaHelper.SetMetadata(Orm.GetDatabase(), sessionId, ErrorMessages.TimeoutTicksKey, meta.GetTimeoutTicks());
                }
            }
            catch (Exception z)
            {
                // Without a saved session row the copy would point at a wrong session, so the
                // backup stops here.
                onError?.Invoke(z);
                throw;
            }

            // Shared cache lets other connections in this process open the same in-memory database
            // by name while this connection stays open.
            using var target = new SqliteConnection(new SqliteConnectionStringBuilder()
            {
                DataSource = ErrorMessages.MemoryDatabasePrefix + Path.GetFileName(modifiedDataSamplePath),
                Mode = SqliteOpenMode.Memory,
                Cache = SqliteCacheMode.Shared
            }.ConnectionString);
            target.Open();

            var backup = raw.sqlite3_backup_init(target.Handle, ErrorMessages.MainSchemaName, source.Handle, ErrorMessages.MainSchemaName);
            // A step of -1 copies all pages in one call, so any result other than done is a
            // failure. The backup is finished either way.
            int result = raw.sqlite3_backup_step(backup, -1);
            raw.sqlite3_backup_finish(backup);
            if (result != raw.SQLITE_DONE)
            {
                throw new Exception(ErrorMessages.BackupFailed());
            }

            // The id rewrites run in one transaction, so either all tables point to the new
            // session id and key or none do.
            using (var transaction = target.BeginTransaction())
            {
                using (var cmd = target.CreateCommand())
                {
                    cmd.CommandText = string.Format(ErrorMessages.UpdateSessionIdSql, sessionId, snapshotKey);
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = string.Format(ErrorMessages.UpdateSamplesSessionSql, sessionId);
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = string.Format(ErrorMessages.UpdateEventsSessionSql, sessionId);
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = ErrorMessages.UpdateSnapshotKeySqlPrefix + snapshotKey + ErrorMessages.UpdateSnapshotKeySqlSuffix;
                    cmd.ExecuteNonQuery();
                }
                transaction.Commit();
            }

            // The item uses the source file name, or the default name when there is none, and the
            // new key as its session key.
            var file = new Item(Path.GetFileName(modifiedDataSamplePath) ?? ErrorMessages.DefaultName, ErrorMessages.BackupFolder, false, SessionStatus.Created, identity);
            file.SetSessionId(sessionId);
            using (var temporal = file.BeginUpdate())
            {
                temporal.SetEnd(datetime2);
                temporal.SetStart(datetime1);
            }

            Orm.SaveSessions(new Batch() { SessionKey = identity, SessionId = sessionId, Items = new List<Item>() { file } }, true);
            source.Close();
        }

        /// <summary>
        /// Returns the file that covers ticks in the current period, creating or requesting one
        /// when needed. The file store is held open for the whole lookup. After the existing
        /// comment's cases, a file that is not locked and whose range covers the current time is
        /// given to the session to persist to.
        /// </summary>
        public Item GetSnapshotAt(string sessionKey, long ticks)
        {
            using (var lockRead = Orm.GetOrCreateSessionFile(sessionKey).Open())
            {
                var time = BucketTime.FromStamp(ticks);
                var range = GetCurrentPeriodRange(time);
                var file = Orm.FindSessionFileInRange(sessionKey, range);
                RecordingSession session;
                GetSessions().TryGetValue(sessionKey, out session);

                // No usable file covers this time. A suspended session first gets its pending
                // entry stored, and then the lookup runs again; if storing fails, the session stays
                // suspended and a new file is created as for any other session. Otherwise a new
                // file is created, unless the session's current file is expired, in which case the
                // monitor is asked to provide one for the range.
                if (file == null || file.IsExpired())
                {
                    if (lockRead.GetLatest()?.IsExpired() != true)
                    {
                        if (session != null && session.IsSuspended())
                        {
                            StorePendingSqliteEntry(sessionKey, session.Summary, session);
                            if (!session.IsSuspended())
                                return GetSnapshotAt(sessionKey, ticks);
                        }
                        file = Orm.CreateSession(sessionKey, BucketTime.FromStamp(ticks), false);
                        if (session != null)
                        {
                            session.tracker.Track(file);
                        }
                    }
                    else
                    {
                        Orm.GetMonitor().EnsureFile(sessionKey, range);
                        file = Orm.FindSessionFileInRange(sessionKey, range);
                    }
                }

                if (!file.IsLocked() && file.GetRange().Contains(Utils.Clock.UtcNow))
                {
                    session?.Persist(file);
                }
                return file;
            }
        }

        /// <summary>
        /// Body of the writer thread. The init callback runs on this thread before the first wait.
        /// Each pass waits for the event, resets it, and drains the queue. Resetting before
        /// draining means a write enqueued during the pass sets the event again and is picked up
        /// next time.
        /// </summary>
        private void SqliteChannelOutputThreadEntry()
        {
            DebugLog.Write(ErrorMessages.WriterThreadName);
            m_ondb_init?.Invoke();
            List<PendingWrite> pendingList = new List<PendingWrite>();
            AutoResetEvent pause = new AutoResetEvent(false);
            while(true)
            {
                try{

                    m_sqliteQueueMres.Wait();
                    m_sqliteQueueMres.Reset();

                    {
                        PendingWrite write;
                        while(m_sqliteQueue.TryDequeue(out write))pendingList.Add(write);
                    }

                    // Writes are grouped by session and then by target file. For example, three
                    // writes for one key whose times fall in the same period and one write for
                    // another key give two session groups, with one transaction for the first key.
                    foreach (var sessionGroup in pendingList.GroupBy(q => q.SessionKey))
                    {
                        var sessionId = sessionGroup.Key;
                        RecordingSession session;
                        GetSessions().TryGetValue(sessionId, out session);

                        // Each write's file is found through GetSnapshotAt, so a write can create
                        // a file when its period has none yet.
                        var groupByDbSample = sessionGroup.GroupBy(q=>DbSampleByEntry(q));

                        var maxOutDb = -1L;

                        var fileStore = Orm.RefreshSessionFile(sessionId);

                        using(var e = groupByDbSample.GetEnumerator()){
                            while(e.MoveNext()){

                                var dbSampleGroup = e.Current;

                                var dbSample = dbSampleGroup.Key;

                                using(var dbSampleLock = fileStore.Open()){
                                    // When a batch goes to a file that is not the store's latest,
                                    // the session is first switched to that file.
                                    if(!Object.ReferenceEquals(dbSample, dbSampleLock.GetLatest())){
                                        session?.ReplaceSessionFile(dbSample, false);
                                    }
                                }

                                dbSample.RunExclusive(sql => {
                                    using(var batch = sql.BeginTransaction())
                                    {
                                        foreach(var batchEntry in dbSampleGroup)
                                        {
                                            // Callbacks run in queue order within the transaction,
                                            // and each gets the file item. An exception from one
                                            // ends the pass through the outer catch.
                                            batchEntry.Callback(dbSample);
                                            maxOutDb = Math.Max(maxOutDb, batchEntry.Position);
                                        }

                                        if(batch == null)return;

                                        batch.Commit();
                                    }
                                });
                            }
                        }

                        // maxOutDb starts at -1, so writes queued with the default position 0
                        // never move the file's tail id.
                        if(maxOutDb > 0)
                        {
                            using(var files = fileStore.Open())
                            {
                                files.GetLatest().UpdateMaxTailDbSampleId((maxOutDb));
                            }
                        }

                        session?.RaiseRefreshed();

                        // A failing flush handler is reported, but later session groups in the
                        // same pass still run.
                        try{
                            onUpdate?.Invoke(sessionId);
                        }catch(Exception q)
                        {
                            onError?.Invoke(q);
                        }
                    }

                    pendingList.Clear();

                    if(m_sqliteBgThreadCancellationTokenSource.IsCancellationRequested)
                        break;
                    // The pause lets writes build up, so bursts arriving within about 350 ms are
                    // merged into one pass.
                    pause.WaitOne(TimeSpan.FromMilliseconds(350));
                }catch(Exception e)
                {
                    pendingList.Clear();
                    onError.Invoke(e);
                    // A store disposed during the batch ends the thread here too, since nothing
                    // sets the event again.
                    if(m_sqliteBgThreadCancellationTokenSource.IsCancellationRequested)
                        break;
                }
            }
        }

#region Moving databases out of the way
        /// <summary>
        /// Moves the file into the corrupt folder under its name plus a local timestamp and a new
        /// extension. It then raises an exception only to report the move through onError. Failures
        /// to create the folder or move the file are reported the same way, so this method never
        /// throws to its caller.
        /// </summary>
        public void QuarantineCorruptFile(string dbPath)
        {
            try{
                if(!Directory.Exists(GetCorruptDirectory()))
                    Directory.CreateDirectory(GetCorruptDirectory());
                var finfo = new FileInfo(dbPath);
                var nfilepath = Path.Combine(GetCorruptDirectory(), finfo.Name + "_corrupt_" + Utils.Clock.Now.ToString("yyyyMMddHHmmss") + ".ppdlog");
                File.Move(finfo.FullName, nfilepath);
                throw new Exception("Die Datenbank '"+finfo.Name+"' war beschädigt und wurde in ein geschütztes Verzeichnis verschoben.");
            }catch(Exception q)
            {
                onError?.Invoke(q);
            }
        }
#endregion

        private static ISQLite3Provider m_sqliteProvider = null;

        /// <summary>
        /// Static default table read by HandleSnapshotError. SetTransientErrorCodes replaces it for
        /// all instances; each key is a SQLite error code and its value says whether the error is
        /// reported.
        /// </summary>
        private static Dictionary<int, bool> TransientErrorCodes = new Dictionary<int, bool>() { {1, true}, {5, true}, {6, false}, {7, true}, {13, true}, {15, false}, {19, false}, {20, false}, {261, false}, {275, false}, {283, false}, {1299, false}};

        /// <summary>
        /// Used as the grouping key in the writer loop, so writes that resolve to the same file
        /// item are committed together.
        /// </summary>
        private Item DbSampleByEntry(PendingWrite q)
        {
            return GetSnapshotAt(q.SessionKey, q.Time);
        }
    }
}
