/*
 * Keeps the settings of one recording session in memory and reads and writes its samples, routes,
 * hosts, comments and exception records in SQLite session files that a session store hands out per
 * profile name. Most operations call OpenStoreSession, open the file set, take its latest file and
 * run a callback on that file's connection. Writes use RunExclusive and a transaction, reads use
 * Run. The session id stored by SetSessionId is read back through TimeoutTicks and keys most
 * queries, and IsRunning is true only while it is positive, so several setters change only memory
 * until a session row exists. Loaded data goes into a caller-supplied BucketStore, which several
 * methods lock, and into a Hosts table that ValidateTargetHost requires to hold a target host.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Globalization;
using Microsoft.Data.Sqlite;
using SQLitePCL;
using Newtonsoft.Json;
using Seldevel.Common;
using Seldevel.Controller;
using Seldevel.ExceptionManagement;
using Seldevel.Model;
using Seldevel.Persistence;
using A;
using Sessions;
using LatencyBuckets;
using Collectors;
using Reporting;
using CloudSessions;
using ErrorMessages = Resources2.ErrorMessages;

namespace Seldevel.Persistence.Sqlite
{
    /// <summary>
    /// Handles SQLite-based session data.
    /// </summary>
    public class RecordingSession : ICollectorSession
    {
        /// <summary>
        /// Named cross-process lock built from the lock prefix plus the session name. OpenSession
        /// replaces it and Shutdown releases it, and both take the instance out of the field with
        /// Interlocked.Exchange before calling Release, so those two paths cannot release the same
        /// instance twice.
        /// </summary>
        public FileLock Lock;
        /// <summary>
        /// The first upgrade step in MigrateSchema brings a file to this version, and the static
        /// constructor also uses it as MinimumSchemaVersion, which CheckSchemaVersion receives.
        /// </summary>
        public const int BaseSchemaVersion = 1001;
        /// <summary>
        /// Any file whose stored version is below this value runs the second upgrade step in
        /// MigrateSchema. The static constructor also copies it into DefaultSchemaVersion.
        /// </summary>
        public const int TargetSchemaVersion = 1004;
        /// <summary>
        /// This field and the one below are assigned only in the static constructor, from the two
        /// constants above.
        /// </summary>
        public static readonly int DefaultSchemaVersion;
        public static readonly int MinimumSchemaVersion;
        /// <summary>
        /// Built once in the static constructor: seven entries, each naming a table and one or two
        /// columns, with the metadata, state and statistics entries also marked unique.
        /// </summary>
        public static readonly List<SessionTableDefinition> TableDefinitions;
        /// <summary>
        /// Maps each table name to its column names in order; filled once in the static constructor
        /// by a collection initializer.
        /// </summary>
        public static readonly Dictionary<string, string[]> TableColumns;

        /// <summary>
        /// Copied from the owner in the constructor. Receives failures that are reported rather
        /// than thrown: a failed first schema step, a failed comment link, a failed exception read
        /// or delete, or a failed session delete in Stop. Every call uses ?. so a null handler is
        /// skipped.
        /// </summary>
        private readonly Action<Exception> errorHandler;
        /// <summary>
        /// Copied from the owner in the constructor. LoadHosts reports through it each time it
        /// merges or deletes a duplicate empty-host row.
        /// </summary>
        private readonly Action<Exception> criticalErrorHandler;
        /// <summary>
        /// The store that holds the session files for each profile name. Every file lookup goes
        /// through it, and EnsureStoreAvailable throws unless it is non-null and has a replicator.
        /// </summary>
        private Sessions.SessionStore store;
        /// <summary>
        /// The owning store from the outer namespace. It supplies the error handlers, the date
        /// range, snapshot files, the write queue and the recorder.
        /// </summary>
        private SessionStore owner;
        private bool disposed;
        /// <summary>
        /// Set by Shutdown. ReadSamples checks it before each row and LoadSamples before each file,
        /// and both then stop and return what they have built so far.
        /// </summary>
        internal bool cancelled;
        /// <summary>
        /// Handed to SchemaHelper.RemoveRoutes when ReadSamples finds route ids it cannot use.
        /// </summary>
        private event ChangeHandler routeChanged;
        /// <summary>
        /// Raised by SaveSample for every sample it handles, whether or not that sample needed an
        /// insert.
        /// </summary>
        private event Action<RouteSample> sampleSaved;
        /// <summary>
        /// Raised only by RaiseRefreshed.
        /// </summary>
        private event Action completed;
        /// <summary>
        /// Created in the constructor with the error handler, this session and the store, and
        /// exposed through State.
        /// </summary>
        internal DataTracker tracker;
        private CollectorMode mode;
        private long timeoutTicks;
        private DynamicDnsMode dynamicDns;
        private bool enabled;
        private long pollTicks;
        private long retryTicks;
        private string statusText;
        private bool locked;
        private string summary;
        private SessionPersistenceMode persistenceMode;
        private string description;
        private string profileName;
        private bool initialized;
        private bool suspended;
        /// <summary>
        /// The sample most recently inserted by InsertSample. It is used to keep a new gap row from
        /// landing on or before the previous sample's time.
        /// </summary>
        private RouteSample lastSample;

        /// <summary>
        /// Never returns false: it either throws with the store-unavailable message or returns
        /// true. CheckHostAccess tests the result, but that test can only see true.
        /// </summary>
        public bool EnsureStoreAvailable()
        {
            if (store == null || !store.HasReplicator())
                throw new Exception(ErrorMessages.StoreUnavailable());
            return true;
        }

        public RecordingSession(SessionStore owner, Sessions.SessionStore store, string profileName = "", long sessionId = 0L)
        {
            // Both cultures are set to invariant on the constructing thread first, so the numbers
            // and dates that string.Format writes into query text on this thread do not depend on
            // the user's locale.
            Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

            // owner is dereferenced here, so a null owner throws before any field of the session
            // is assigned.
            this.errorHandler = owner.OnError;
            this.criticalErrorHandler = owner.OnCriticalError;
            // The session id is kept in timeoutTicks and read back through TimeoutTicks. The
            // default of 0 leaves IsRunning false until a session row is read. HostLabel is the
            // setter that fills profileName.
            SetSessionId(sessionId);
            HostLabel = profileName;
            this.owner = owner;
            this.store = store;
            // The tracker is created last, once errorHandler and store hold their values, because
            // both are passed to it.
            tracker = new DataTracker(errorHandler, this, store);
        }

        /// <summary>
        /// Each public event forwards to the matching Add or Remove method below, which subscribes
        /// to or unsubscribes from the private backing event.
        /// </summary>
        public event ChangeHandler RouteChanged { add { AddRouteChangedHandler(value); } remove { RemoveRouteChangedHandler(value); } }
        public event Action Completed { add { AddCompletionListener(value); } remove { RemoveCompletionListener(value); } }
        public event Action<RouteSample> SampleAdded { add { AddSampleSavedHandler(value); } remove { RemoveSampleSavedHandler(value); } }

        public void AddRouteChangedHandler(ChangeHandler handler)
        {
            routeChanged += handler;
        }

        public void RemoveRouteChangedHandler(ChangeHandler handler)
        {
            routeChanged -= handler;
        }

        public void AddSampleSavedHandler(Action<RouteSample> handler)
        {
            sampleSaved += handler;
        }

        public void RemoveSampleSavedHandler(Action<RouteSample> handler)
        {
            sampleSaved -= handler;
        }

        public void AddCompletionListener(Action handler)
        {
            completed += handler;
        }

        public void RemoveCompletionListener(Action handler)
        {
            completed -= handler;
        }

        public int Count { get; private set; }

        public ITracker State
        {
            get { return tracker; }
        }

        public CollectorMode Mode
        {
            get { return mode; }
            set { mode = value; }
        }

        public long TimeoutTicks
        {
            // Returns the value stored by SetSessionId. Queries throughout the class pass it as
            // the session id parameter.
            get { return timeoutTicks; }
            set { retryTicks = value; }
        }

        /// <summary>
        /// A value of 0 means the session is not running, because IsRunning tests for a positive
        /// id. Stop and Reset both set it back to 0.
        /// </summary>
        public void SetSessionId(long value)
        {
            timeoutTicks = value;
        }

        public DynamicDnsMode DynamicDns
        {
            get { return dynamicDns; }
        }

        public void SetDynamicDns(DynamicDnsMode value)
        {
            // The new mode is stored before EnsureStoreAvailable runs, so it stays changed in
            // memory even when that call throws. Without a session id, only the in-memory value
            // changes.
            SetDynamicDnsMode(value);
            EnsureStoreAvailable();
            if (!IsRunning)
                return;

            using (SessionFileStore.FileStoreTransaction files = OpenStoreSession().Open())
            {
                if (files.Count == 0)
                    return;
                // SaveDynamicDns reads DynamicDns and TimeoutTicks when it runs, so the field must
                // already hold the new value at this point.
                files.GetLatest().Run(SaveDynamicDns);
            }
            // Runs only after the latest file was written, and after the file-set transaction is
            // closed. The early return for an empty file set skips it as well.
            store.SetDynamicDnsMode(ProfileName, value);
        }

        public void SetDynamicDnsMode(DynamicDnsMode value)
        {
            dynamicDns = value;
        }

        public bool Enabled
        {
            get { return enabled; }
        }

        public void SetEnabled(bool value)
        {
            // As with the DNS mode, the flag is stored before EnsureStoreAvailable, so a thrown
            // store check still leaves the new value in memory.
            SetSamplingEnabled(value);
            EnsureStoreAvailable();
            if (!IsRunning)
                return;

            using (SessionFileStore.FileStoreTransaction files = OpenStoreSession().Open())
            {
                // As for DynamicDns: with no session files, only the in-memory value changes.
                if (files.Count == 0)
                    return;
                // SaveEnabled writes 1 or 0 for the flag, keyed by the current session id.
                files.GetLatest().Run(SaveEnabled);
            }
            // Reached only when the latest file was updated. The store's copy of the flag is
            // written after the file's copy.
            store.SetSessionFlag(ProfileName, value);
        }

        public void SetSamplingEnabled(bool value)
        {
            enabled = value;
        }

        public bool IsRunning
        {
            // Turns true when a positive session id is stored, through the constructor,
            // ReadSessionRow or SetSessionId, and false again when Stop or Reset store 0.
            get { return TimeoutTicks > 0L; }
        }

        public long PollTicks
        {
            get { return pollTicks; }
            set { pollTicks = value; }
        }

        public long RetryTicks
        {
            get { return retryTicks; }
            set { retryTicks = value; }
        }

        public string StatusText
        {
            get { return statusText; }
            set { statusText = value; }
        }

        public string Description
        {
            get { return description; }
            set { statusText = value; }
        }

        public bool IsLocked()
        {
            return locked;
        }

        public void SetLocked(bool value)
        {
            locked = value;
        }

        public string Summary
        {
            get { return summary; }
            set { summary = value; }
        }

        public string Notes
        {
            set { summary = value; }
        }

        public SessionPersistenceMode PersistenceMode
        {
            get { return persistenceMode; }
            private set { persistenceMode = value; }
        }

        public string ProfileName
        {
            get { return profileName; }
            set { description = value; }
        }

        public string HostLabel
        {
            // Write-only. This is the setter that fills profileName, as the constructor does with
            // its profileName argument.
            set { profileName = value; }
        }

        public bool IsInitialized()
        {
            return initialized;
        }

        public void SetInitialized(bool value)
        {
            initialized = value;
        }

        public bool IsSuspended()
        {
            return suspended;
        }

        public void SetSuspended(bool value)
        {
            suspended = value;
        }

        public bool HasExceptions
        {
            get { return !string.IsNullOrEmpty(Description) && string.IsNullOrEmpty(StatusText); }
        }

        /// <summary>
        /// Cancels data collection and marks the session files as completed.
        /// </summary>
        public void Shutdown()
        {
            // Set before anything else, so a ReadSamples or LoadSamples loop that is still running
            // stops at its next check.
            cancelled = true;
            // The lock is swapped out of the field before Release is called, so a concurrent
            // OpenSession cannot release the same instance. The assignment after it leaves the
            // field null in every case.
            Interlocked.Exchange(ref Lock, null)?.Release();
            Lock = null;

            // Every file of the profile that is not shared is marked completed, each in its own
            // update. Shared files are left as they are.
            using (SessionFileStore.FileStoreTransaction files = store.FindSessionFile(ProfileName).Open())
            {
                foreach (Item file in files)
                {
                    if (!file.IsShared())
                    {
                        using (Item.DatabaseTransaction update = file.BeginUpdate())
                        {
                            update.SetCompleted(true);
                        }
                    }
                }
            }
        }

        public void Terminate()
        {
            // In this class Dispose only sets the disposed flag, so the files can still be opened
            // afterwards. The latest file, if there is one, is then marked as not completed, the
            // opposite of what Shutdown does.
            Dispose(true);
            using (SessionFileStore.FileStoreTransaction files = OpenStoreSession().Open())
            {
                if (files.GetLatest() != null)
                {
                    using (Item.DatabaseTransaction update = files.GetLatest().BeginUpdate())
                    {
                        update.SetCompleted(false);
                    }
                }
            }
        }

        /// <summary>
        /// Runs SaveSessionInfo on an exclusive connection. That call writes the mode, persistence
        /// mode, DNS mode, enabled flag, summary and profile name under the current session id.
        /// </summary>
        private void WriteSessionInfo(Item file)
        {
            file.RunExclusive(SaveSessionInfo);
        }

        public void SaveMetadata()
        {
            // Writes the session row to the latest file first. Then it writes one metadata entry
            // for each text that is not empty and each tick value that is not zero. Empty and zero
            // values are skipped, so they never replace an entry already stored under that key.
            using (SessionFileStore.FileStoreTransaction files = OpenStoreSession().Open())
            {
                Item latest = files.GetLatest();
                WriteSessionInfo(latest);
                if (!string.IsNullOrEmpty(StatusText))
                    SchemaHelper.SetMetadata(latest, TimeoutTicks, ErrorMessages.StatusKey(), StatusText);
                if (!string.IsNullOrEmpty(Description))
                    SchemaHelper.SetMetadata(latest, TimeoutTicks, ErrorMessages.DescriptionKey(), Description);
                if (PollTicks != 0L)
                    SchemaHelper.SetMetadata(latest, TimeoutTicks, ErrorMessages.PollKey(), PollTicks);
                if (RetryTicks != 0L)
                    SchemaHelper.SetMetadata(latest, TimeoutTicks, ErrorMessages.RetryKey(), RetryTicks);
            }
        }

        public bool CheckHostAccess(BucketStore buckets, Hosts hosts, bool checkStore = true)
        {
            // With checkStore false the store is not checked here. On the first call the method
            // saves metadata and the target host, then marks the session initialized, so later
            // calls skip both. If either save throws, the flag stays false and the next call tries
            // again.
            if (checkStore && !EnsureStoreAvailable())
                return false;

            if (!IsInitialized())
            {
                SaveMetadata();
                SaveTargetHost(hosts);
                SetInitialized(true);
            }
            return true;
        }

        /// <summary>
        /// Opens a session from the persistence engine.
        /// </summary>
        public bool OpenSession(string name, bool acquireLock = true)
        {
            // With acquireLock, any lock already held is released first. The named lock is then
            // opened, or created with counts 1 and 1, and tried with TryAcquire(50). If that
            // fails, the field is cleared and SessionAlreadyInUseException is thrown.
            if (acquireLock)
            {
                Interlocked.Exchange(ref Lock, null)?.Release();
                if (!FileLock.TryOpen(ErrorMessages.LockPrefix() + name, out Lock))
                    Lock = new FileLock(1, 1, ErrorMessages.LockPrefix() + name);

                if (!Lock.TryAcquire(50))
                {
                    Lock = null;
                    throw new SessionAlreadyInUseException(ErrorMessages.SessionInUse());
                }
            }

            // The current session id is formatted into the text of the by-id query. The fallback
            // query takes no id.
            string byIdQuery = string.Format(ErrorMessages.SelectSessionById(), TimeoutTicks);
            string fallbackQuery = ErrorMessages.SelectSession();
            bool found = false;

            // The store's own database is searched first. If a row is found, ReadSessionRow fills
            // this session's fields from it and the method returns true without opening any
            // session file.
            store.GetDatabase().Run(conn =>
            {
                using (SqliteCommand command = conn.CreateCommand())
                {
                    command.CommandText = byIdQuery;
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            ReadSessionRow(reader);
                            found = true;
                        }
                    }
                }
            });
            if (found)
                return true;

            // Runs only when the store had no row. A shared latest file is queried with the by-id
            // query and any other file with the fallback query. found stays false if that read
            // also returns no row.
            using (SessionFileStore.FileStoreTransaction files = OpenStoreSession().Open())
            {
                Item latest = files.GetLatest();
                latest.Run(conn =>
                {
                    using (SqliteCommand command = conn.CreateCommand())
                    {
                        command.CommandText = latest.IsShared() ? byIdQuery : fallbackQuery;
                        using (SqliteDataReader reader = command.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                ReadSessionRow(reader);
                                found = true;
                            }
                        }
                    }
                });
            }

            return found;
        }

        /// <summary>
        /// Upgrades the schema of the given session file if necessary.
        /// </summary>
        public static void MigrateSchema(Item file)
        {
            // If the query returns no row, ExecuteScalar gives null and Convert.ToInt32 turns it
            // into 0. A file with no version row therefore counts as older than both upgrade
            // steps.
            int version = -1;
            file.Run(conn =>
            {
                using (SqliteCommand command = conn.CreateCommand())
                {
                    command.CommandText = ErrorMessages.SelectSchemaVersion();
                    version = Convert.ToInt32(command.ExecuteScalar());
                }
            });
            // The version is checked against MinimumSchemaVersion, which equals BaseSchemaVersion,
            // before any step runs.
            SchemaHelper.CheckSchemaVersion(file, version, MinimumSchemaVersion);

            // The two upgrade steps run in order. A failure in the first goes to the error handler
            // of the open session with that name, or is rethrown when no such session is open.
            // Either way the second step does not run on the schema that was not upgraded.
            if (version < BaseSchemaVersion)
            {
                try
                {
                    file.RunExclusive(conn =>
                    {
                        using (SqliteTransaction transaction = conn.BeginTransaction())
                        using (SqliteCommand command = conn.CreateCommand())
                        {
                            // The upgrade text and the new version number are written in one
                            // transaction, so the file reaches version 1001 either with both
                            // changes or with neither.
                            command.CommandText = ErrorMessages.UpgradeSchema1001();
                            command.ExecuteNonQuery();
                            command.Parameters.Clear();
                            SchemaHelper.SetSchemaVersion(conn, BaseSchemaVersion);
                            transaction?.Commit();
                            // version is updated inside the closure so that the second step sees
                            // the new value. A file at version 0 runs both steps, and a file at
                            // version 1002 runs only the second.
                            version = BaseSchemaVersion;
                        }
                    });
                }
                catch (Exception ex)
                {
                    RecordingSession session;
                    // The session to notify is found by the file's session key in the owner's
                    // static session map.
                    SessionStore.GetSessions().TryGetValue(file.GetSessionKey(), out session);
                    if (session == null)
                        throw;
                    session.errorHandler?.Invoke(ex);
                    return;
                }
            }

            if (version < TargetSchemaVersion)
            {
                file.RunExclusive(conn =>
                {
                    // UpgradeSchema runs before the transaction opens, so only the version write
                    // is inside it. Unlike the first step, a failure here is not caught and
                    // reaches the caller.
                    SchemaHelper.UpgradeSchema(conn, null);
                    using (SqliteTransaction transaction = conn.BeginTransaction())
                    using (conn.CreateCommand())
                    {
                        SchemaHelper.SetSchemaVersion(conn, TargetSchemaVersion);
                        transaction?.Commit();
                        version = TargetSchemaVersion;
                    }
                });
            }
        }

        public void RaiseRefreshed()
        {
            // With no Completed subscribers, nothing happens.
            completed?.Invoke();
        }

        public void Refresh()
        {
            // Only sets the flag that IsLocked returns. No data is reloaded here.
            SetLocked(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            // A second call returns at once. Nothing is released here: no connection or lock is
            // touched, and Shutdown is what releases the lock.
            if (disposed)
                return;

            disposed = true;
        }

        private bool IsLoaded(BucketStore buckets)
        {
            // A start of DateTime.MaxValue together with an end of DateTime.MinValue counts as
            // empty. Any other start or any other end counts as loaded.
            return buckets.GetStart() != DateTime.MaxValue || buckets.GetEnd() != DateTime.MinValue;
        }

        private void ReadSessionRow(SqliteDataReader reader)
        {
            // The column order is fixed: 0 id, 1 persistence mode, 2 text for Notes, 3 DNS mode, 4
            // Description, 5 ProfileName, 6 poll ticks, 7 mode, 8 TimeoutTicks, 9 enabled. Columns
            // 4, 5, 6, 8 and 9 may be NULL, but 0, 2, 3 and 7 must hold values.
            SetSessionId(reader.GetInt64(0));
            // If column 1 is NULL, or holds something other than an integer, the as cast gives
            // null and GetValueOrDefault gives 0, the enum's zero value.
            PersistenceMode = (SessionPersistenceMode)(int)(reader.GetValue(1) as long?).GetValueOrDefault();
            Notes = reader.GetString(2);
            SetDynamicDnsMode((DynamicDnsMode)reader.GetInt32(3));
            Description = reader.IsDBNull(4) ? null : reader.GetString(4);
            ProfileName = reader.IsDBNull(5) ? null : reader.GetString(5);
            PollTicks = reader.IsDBNull(6) ? 0L : reader.GetInt64(6);
            // The byte cast keeps only the low 8 bits, so a stored 260 becomes 4 before the enum
            // cast.
            Mode = (CollectorMode)(byte)reader.GetInt32(7);
            TimeoutTicks = reader.IsDBNull(8) ? 0L : reader.GetInt64(8);
            // A NULL in column 9 reads as disabled.
            SetSamplingEnabled(!reader.IsDBNull(9) && reader.GetBoolean(9));
        }

        [Obsolete("Can take a while to complete, use LoadPartial instead")]
        public void GetTimeRangeLegacy(BucketStore buckets, Hosts hosts, out DateTime start, out DateTime end)
        {
            DateTime first = DateTime.MinValue;
            DateTime last = DateTime.MaxValue;

            using (SessionFileStore.FileStoreTransaction files = OpenStoreSession().Open())
            {
                files.GetLatest().Run(conn =>
                {
                    // Everything runs inside the latest file's callback: the date range from the
                    // owner, all hosts, all routes, every sample in that range, the merge into the
                    // buckets, and finally the target-host check.
                    GetSessionTimeRange(out first, out last);
                    LoadHosts(buckets, hosts, conn);
                    LoadAllRoutes(buckets, hosts, conn);
                    // Unlike the other loaders, this one loads every route up front before the
                    // samples are read.
                    List<RouteSample> samples = LoadSamples(buckets, hosts, first, last, 0, -1, false);
                    LoadRecords(buckets, samples);
                    ValidateTargetHost(hosts);
                });
            }

            start = first;
            end = last;
        }

        public void GetTimeBounds(BucketStore buckets, Hosts hosts, out DateTime start, out DateTime end)
        {
            // start and end come from the owner's date range before any file is opened.
            GetSessionTimeRange(out start, out end);

            using (SessionFileStore.FileStoreTransaction files = OpenStoreSession().Open())
            {
                // The bucket lock is held while hosts load and while the target host is checked,
                // so other methods that lock the same buckets wait until both are done.
                lock (buckets)
                {
                    files.GetLatest().Run(conn =>
                    {
                        LoadHosts(buckets, hosts, conn);
                        // When Mode is None, only the route count is stored in the buckets. No
                        // route rows are read.
                        if (Mode == CollectorMode.None)
                            LoadRouteCount(buckets, hosts, conn);
                    });
                    ValidateTargetHost(hosts);
                }
            }
        }

        public void Persist(Item file)
        {
            // Does nothing for a file that is already persisted. Otherwise it runs four steps in
            // order: copy data from the latest file if this file is older, delete rows selected by
            // the latest file's Id, raise this file's id sequences to the latest file's maxima,
            // and mark it as the store's current file.
            if (file.IsPersisted())
                return;

            ReplaceSessionFile(file, false);
            RemoveRecord(file);
            UpdateMaxIds(file);
            store.MarkCurrentFile(file);
        }

        internal SessionFileStore OpenStoreSession()
        {
            // Gets or creates the file set for ProfileName, and throws with the profile name
            // appended if the store returns null. Almost every read and write path in the class
            // starts here.
            SessionFileStore files = store.GetOrCreateSessionFile(ProfileName);
            if (files == null)
                throw new Exception(ErrorMessages.SessionFileMissing() + ProfileName);
            return files;
        }

        public void ReplaceSessionFile(Item file, bool force = false)
        {
            Item current;
            using (SessionFileStore.FileStoreTransaction files = OpenStoreSession().Open())
            {
                // Returns early when there is no latest file or when the given file is the latest
                // file itself. In that case the sequences are not touched either.
                current = files.GetLatest();
                if (current == null || ReferenceEquals(current, file))
                    return;
            }

            // The latest file's connection stays held while the target file runs exclusively. The
            // copy happens only when the target is older than the latest file or force is true.
            current.Run(outer => file.RunExclusive(conn =>
            {
                if (!file.IsOlderThan(current) && !force)
                    return;

                using (SqliteCommand command = conn.CreateCommand())
                {
                    // The latest file's full path is spliced into the attach text, so any quote
                    // inside the path is first replaced by the escaped form.
                    command.CommandText = ErrorMessages.AttachPrefix() + current.GetFullPath().Replace(ErrorMessages.Quote(), ErrorMessages.EscapedQuote()) + ErrorMessages.AttachSuffix();
                    command.ExecuteNonQuery();

                    // SQLite does not allow ATTACH inside a transaction, so the attach runs before
                    // the transaction opens and the detach after it closes. Routes, hosts and
                    // samples are then copied in that order within one transaction.
                    using (SqliteTransaction transaction = conn.BeginTransaction())
                    using (SqliteCommand copy = conn.CreateCommand())
                    {
                        copy.CommandText = ErrorMessages.CopyRoutes();
                        copy.ExecuteNonQuery();
                        copy.CommandText = ErrorMessages.CopyHosts();
                        copy.ExecuteNonQuery();
                        copy.CommandText = ErrorMessages.CopySamples();
                        copy.ExecuteNonQuery();
                        transaction?.Commit();
                    }

                    command.CommandText = ErrorMessages.Detach();
                    command.ExecuteNonQuery();
                }
                // The target takes the latest file's state only after the copy succeeds. This line
                // is skipped when the older-or-forced test returns early.
                file.CopyStateFrom(current);
            }));

            // Runs whenever the early return above was not taken, including when the copy itself
            // was skipped.
            UpdateMaxIds(file);
        }

        public void RemoveRecord(Item file)
        {
            using (SessionFileStore.FileStoreTransaction files = OpenStoreSession().Open())
            {
                files.GetLatest().Run(outer => file.RunExclusive(conn =>
                {
                    using (SqliteCommand command = conn.CreateCommand())
                    {
                        // The latest file is attached to this file's connection while the latest
                        // file's own Run callback is active.
                        command.CommandText = ErrorMessages.AttachPrefix() + files.GetLatest().GetFullPath().Replace(ErrorMessages.Quote(), ErrorMessages.EscapedQuote()) + ErrorMessages.AttachSuffix();
                        command.ExecuteNonQuery();
                    }

                    // Only the delete runs inside the transaction. The attach above and the detach
                    // below stay outside it.
                    using (SqliteTransaction transaction = conn.BeginTransaction())
                    {
                        using (SqliteCommand command = conn.CreateCommand())
                        {
                            // The latest file's Id is appended to the delete text as a number, so
                            // an Id of 7 makes the statement end in 7.
                            command.CommandText = ErrorMessages.DeleteSessionWhere() + files.GetLatest().Id().ToString();
                            command.ExecuteNonQuery();
                        }
                        transaction?.Commit();
                    }

                    using (SqliteCommand command = conn.CreateCommand())
                    {
                        command.CommandText = ErrorMessages.Detach();
                        command.ExecuteNonQuery();
                    }
                }));
            }
        }

        private void SetSequence(SqliteCommand command, string table, long value)
        {
            // Chooses between insert and update by reading the current value first. A missing row
            // reads as 0 and leads to the insert, and any other value leads to the update.
            if (GetSequence(command, table) == 0L)
                command.CommandText = ErrorMessages.InsertSequence();
            else
                command.CommandText = ErrorMessages.UpdateSequence();

            command.Parameters.AddWithValue(ErrorMessages.ValueParam(), value);
            command.Parameters.AddWithValue(ErrorMessages.NameParam(), table);
            command.ExecuteNonQuery();
            // Parameters are cleared so that the same command can be reused by the next
            // GetSequence or SetSequence call.
            command.Parameters.Clear();
        }

        private long GetSequence(SqliteCommand command, string table)
        {
            // Replaces the command text and clears its parameters afterwards, so a caller must set
            // its own text again after this call. A NULL or missing value gives 0.
            command.CommandText = ErrorMessages.SelectSequence();
            command.Parameters.AddWithValue(ErrorMessages.SequenceParam(), table);
            object value = command.ExecuteScalar();
            command.Parameters.Clear();

            return ScalarConverter.ToValue<long?>(value).GetValueOrDefault();
        }

        public void UpdateMaxIds(Item file)
        {
            // -1 marks a value that was never read. In the write step below, a table is skipped
            // unless its maximum is positive.
            long maxRouteId = -1L;
            long maxHostId = -1L;
            long maxSampleId = -1L;
            long maxCommentId = -1L;

            using (SessionFileStore.FileStoreTransaction files = OpenStoreSession().Open())
            {
                files.GetLatest().Run(conn =>
                {
                    using (SqliteCommand command = conn.CreateCommand())
                    {
                        command.CommandText = ErrorMessages.MaxRouteId();
                        // C# evaluates arguments left to right, so the max-id query runs before
                        // GetSequence replaces the command text. Each value is the larger of the
                        // table's highest id and its sequence value in the latest file.
                        maxRouteId = Math.Max(ScalarConverter.ToValue<long?>(command.ExecuteScalar()).GetValueOrDefault(), GetSequence(command, ErrorMessages.RoutesTable()));
                        command.CommandText = ErrorMessages.MaxHostId();
                        maxHostId = Math.Max(ScalarConverter.ToValue<long?>(command.ExecuteScalar()).GetValueOrDefault(), GetSequence(command, ErrorMessages.HostsTable()));
                        command.CommandText = ErrorMessages.MaxSampleId();
                        maxSampleId = Math.Max(ScalarConverter.ToValue<long?>(command.ExecuteScalar()).GetValueOrDefault(), GetSequence(command, ErrorMessages.SamplesTable()));
                        command.CommandText = ErrorMessages.MaxCommentId();
                        maxCommentId = Math.Max(ScalarConverter.ToValue<long?>(command.ExecuteScalar()).GetValueOrDefault(), GetSequence(command, ErrorMessages.CommentsTable()));
                    }
                });

                // The target file's sequences are only ever raised. Each table is written only
                // when its current sequence is below the maximum read from the latest file.
                file.RunExclusive(conn =>
                {
                    using (SqliteTransaction transaction = conn.BeginTransaction())
                    {
                        using (SqliteCommand command = conn.CreateCommand())
                        {
                            if (maxRouteId > 0L && GetSequence(command, ErrorMessages.RoutesTable()) < maxRouteId)
                                SetSequence(command, ErrorMessages.RoutesTable(), maxRouteId);

                            if (maxHostId > 0L && GetSequence(command, ErrorMessages.HostsTable()) < maxHostId)
                                SetSequence(command, ErrorMessages.HostsTable(), maxHostId);

                            // Samples get a margin of 100. With a highest sample id of 900, the
                            // sequence is set to 1000 unless it already holds 1000 or more.
                            if (maxSampleId > 0L && GetSequence(command, ErrorMessages.SamplesTable()) < maxSampleId + 100L)
                                SetSequence(command, ErrorMessages.SamplesTable(), maxSampleId + 100L);

                            if (maxCommentId > 0L && GetSequence(command, ErrorMessages.CommentsTable()) < maxCommentId)
                                SetSequence(command, ErrorMessages.CommentsTable(), maxCommentId);
                        }
                        transaction?.Commit();
                    }
                });
            }
        }

        public void ResetHost(BucketStore buckets, Hosts hosts)
        {
            using (SessionFileStore.FileStoreTransaction files = OpenStoreSession().Open())
            {
                lock (buckets)
                {
                    // Works like GetTimeBounds without the date range, but the loads run through
                    // BeginUpdate on the latest file, under the bucket lock.
                    using (Item.DatabaseTransaction cached = files.GetLatest().BeginUpdate())
                    {
                        cached.Run(conn =>
                        {
                            LoadHosts(buckets, hosts, conn);
                            if (Mode == CollectorMode.None)
                                LoadRouteCount(buckets, hosts, conn);
                        });
                    }
                    ValidateTargetHost(hosts);
                }
            }
        }

        public void LoadRecords(BucketStore buckets, List<RouteSample> samples)
        {
            // The whole merge runs under the bucket lock.
            lock (buckets)
            {
                if (samples.Count > 0)
                {
                    // Removes samples from the end of the list while the last one is at or after
                    // the first key already in the buckets. The list is expected in time order, as
                    // LoadSamples returns it. For example, with a first stored key of 10:00 and a
                    // list ending 09:58, 10:00, 10:01, the last two are dropped and 09:58 stays.
                    while (buckets.Samples().Count > 0 && samples[samples.Count - 1].GetTime() >= buckets.Samples().Keys()[0])
                    {
                        samples.RemoveAt(samples.Count - 1);
                        if (samples.Count == 0)
                            return;
                    }

                    // Walking backwards, a sample whose time equals the previous sample's time is
                    // removed, so each time keeps only its earliest entry in the list.
                    for (int i = samples.Count - 1; i >= 1; i--)
                    {
                        if (samples[i].GetTime() == samples[i - 1].GetTime())
                            samples.RemoveAt(i);
                    }

                    // If AddRange throws ArgumentException and an error handler is set, the
                    // exception goes to the handler. With no handler the filter is false and the
                    // exception reaches the caller.
                    try
                    {
                        buckets.Samples().AddRange(samples);
                    }
                    catch (ArgumentException ex) when (errorHandler != null)
                    {
                        errorHandler?.Invoke(ex);
                    }
                }
            }
        }

        private void ValidateTargetHost(Hosts hosts)
        {
            // Throws when the hosts table has no target host. The message includes Summary.
            if (hosts.TargetHost == null)
                throw new ArgumentOutOfRangeException(ErrorMessages.TargetHostMissing() + Summary);
        }

        public RouteSample[] QueryRecords(BucketStore buckets, Hosts hosts, long fromId, long toId, int limit)
        {
            var samples = new List<RouteSample>();
            var ranges = new List<(long, long)>();

            // Works out which id ranges are not already held in the buckets. When no stored sample
            // has a positive id, the whole requested range counts as missing.
            if (!buckets.Samples().Values().Any(s => s.GetId() > 0L))
            {
                ranges.Add((fromId, toId));
            }
            else
            {
                // Otherwise only the parts below the lowest and above the highest stored id are
                // fetched, not gaps between them. For example, stored ids 50 to 80 and a request
                // for 1 to 100 give the ranges (1, 49) and (81, 100).
                long firstId = buckets.Samples().Values().Where(s => s.GetId() > 0L).Min(s => s.GetId());
                if (firstId > fromId)
                    ranges.Add((fromId, firstId - 1L));

                long lastId = buckets.Samples().Values().Max(s => s.GetId());
                if (toId > lastId)
                    ranges.Add((lastId + 1L, toId));
            }

            // Stored samples are taken only when they are persisted, have a positive id and fall
            // in the range. The test !(id > toId) makes toId inclusive.
            samples.AddRange(buckets.Samples().Values()
                .Where(s => s.IsPersisted() && s.GetId() > 0L && s.GetId() >= fromId && !(s.GetId() > toId))
                .ToArray());

            if (ranges.Any())
            {
                // Every file of the profile, over all dates, is queried for every missing range
                // with the same limit. Before de-duplication the result can therefore hold up to
                // limit rows per file per range.
                foreach (Item file in store.FindSessionFiles(ProfileName, DateTime.MinValue, DateTime.MaxValue))
                {
                    file.Run(conn =>
                    {
                        foreach ((long, long) range in ranges)
                        {
                            SampleRangeSelect select = file.GetCommand<SampleRangeSelect>(true);
                            select.SessionId.Value = TimeoutTicks;
                            select.FromId.Value = range.Item1;
                            select.ToId.Value = range.Item2;
                            select.Limit.Value = limit;
                            using (DatabaseReader reader = select.ExecuteReader())
                            {
                                samples.AddRange(ReadSamples(conn, reader, buckets, hosts, -1).ToArray());
                            }
                        }
                    });
                }
            }

            // OrderBy is stable, and the samples from the buckets were added first. When the same
            // id appears twice, the copy from the buckets is the one kept.
            List<RouteSample> ordered = samples.OrderBy(s => s.GetId()).ToList();
            for (int i = ordered.Count - 1; i > 0; i--)
            {
                if (ordered[i].GetId() == ordered[i - 1].GetId())
                    ordered.RemoveAt(i);
            }
            return ordered.ToArray();
        }

        /// <summary>
        /// Gets a list of samples between the given dates.
        /// </summary>
        public List<RouteSample> QueryRecordsByRange(BucketStore buckets, Hosts hosts, DateTime from, DateTime to)
        {
            List<RouteSample> samples = LoadSamples(buckets, hosts, from, to, 2, -1, false);

            // The two scans test whether some sample is at or after from and some sample is before
            // to. When both exist, the loaded list is returned unchanged. Otherwise an empty list
            // is returned.
            int first = -1;
            for (int i = 0; i < samples.Count; i++)
            {
                if (samples[i].GetTime() >= from)
                {
                    first = i;
                    break;
                }
            }

            int last = -1;
            for (int i = samples.Count - 1; i >= 0; i--)
            {
                if (samples[i].GetTime() < to)
                {
                    last = i;
                    break;
                }
            }

            if (first == -1 || last == -1)
                return new List<RouteSample>();
            else
                return samples;
        }

        public void GetSessionTimeRange(out DateTime start, out DateTime end)
        {
            // Asks the owner for the range of ProfileName. No session file is opened here.
            owner.GetStoreDateRange(out start, out end, ProfileName);
        }

        public List<Metric> FindRecords(BucketStore buckets, Hosts hosts, int limit)
        {
            using (SessionFileStore.FileStoreTransaction files = OpenStoreSession().Open())
            {
                return files.GetLatest().Run<List<Metric>>(conn =>
                {
                    var routes = new List<Metric>();
                    using (SqliteCommand command = conn.CreateCommand())
                    {
                        // A shared latest file uses the query filtered by this session id. Both
                        // queries take limit, so at most that many route rows are read.
                        if (files.GetLatest().IsShared())
                            command.CommandText = string.Format(ErrorMessages.SelectSessionRoutesLimited(), TimeoutTicks, limit);
                        else
                            command.CommandText = string.Format(ErrorMessages.SelectRoutesLimited(), limit);

                        using (SqliteDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                long id = reader.GetInt64(0);
                                Metric route = null;
                                // The row's id is looked up by a linear scan of the routes already
                                // in the buckets, so an existing route object is reused rather
                                // than created again.
                                foreach (Metric known in buckets.Routes().All())
                                {
                                    if (known.GetId() == id)
                                    {
                                        route = known;
                                        break;
                                    }
                                }

                                // A new route gets its id and hash, and is marked not loaded. If
                                // column 2 is not NULL it also gets a timestamp and is added
                                // normally. If column 2 is NULL it is added through AddNew and a
                                // route-info row is written for it.
                                if (route == null)
                                {
                                    int hash = reader.GetInt32(1);
                                    route = new Metric();
                                    route.SetLoaded(false);
                                    route.SetId(id);
                                    route.SetHash(hash);
                                    if (!reader.IsDBNull(2))
                                    {
                                        route.SetTimestamp(reader.GetInt64(2));
                                        buckets.Routes().Add(route);
                                    }
                                    else
                                    {
                                        buckets.Routes().AddNew(route);
                                        InsertRouteInfo(conn, route);
                                    }
                                }
                                routes.Add(route);
                            }
                        }

                        // Runs only after the first reader is disposed, because the same command
                        // is reused. Hops are read for every returned route, including reused
                        // ones, and each route is then marked loaded.
                        foreach (Metric route in routes)
                        {
                            command.CommandText = string.Format(ErrorMessages.SelectRouteHops(), route.GetId());
                            using (SqliteDataReader reader = command.ExecuteReader())
                            {
                                while (reader.Read())
                                    ReadRouteHop(reader, hosts, route);
                            }
                            route.SetLoaded(true);
                        }
                    }
                    return routes;
                });
            }
        }

        public Metric FindRecord(BucketStore buckets, Hosts hosts, long timestamp)
        {
            using (SessionFileStore.FileStoreTransaction files = OpenStoreSession().Open())
            {
                // Returns null when no route-info row matches the timestamp. Otherwise it builds a
                // new route with that hash and id, reads its hops, marks it loaded and adds it to
                // the buckets.
                return files.GetLatest().Run<Metric>(conn =>
                {
                    using (SqliteCommand command = conn.CreateCommand())
                    {
                        var route = new Metric();
                        route.SetTimestamp(timestamp);
                        command.CommandText = string.Format(ErrorMessages.SelectRouteInfo(), timestamp);
                        using (SqliteDataReader reader = command.ExecuteReader())
                        {
                            if (!reader.Read())
                                return null;
                            route.SetHash(reader.GetInt32(0));
                            route.SetId(reader.GetInt64(1));
                        }

                        command.CommandText = string.Format(ErrorMessages.SelectRouteHops(), route.GetId());
                        using (SqliteDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                                ReadRouteHop(reader, hosts, route);
                        }
                        route.SetLoaded(true);
                        buckets.Routes().Add(route);
                        return route;
                    }
                });
            }
        }

        /// <summary>
        /// Builds samples from the given reader. Routes that cannot be resolved are removed in the background.
        /// </summary>
        public List<RouteSample> ReadSamples(SqliteConnection connection, IDataReader reader, BucketStore buckets, Hosts hosts, int expectedCount = -1)
        {
            // expectedCount only sets the list's starting capacity. A value of -1 gives no size
            // hint.
            var samples = new List<RouteSample>(expectedCount > -1 ? expectedCount : 0);
            var invalidRouteIds = new HashSet<long>();
            // afterGap and previous carry state from one row to the next. previous gives each
            // sample its offset from the row before, and afterGap tells the next real sample that
            // a gap row came just before it.
            bool afterGap = false;
            DateTime previous = DateTime.MinValue;
            var routes = new Dictionary<long, Metric>();

            while (reader.Read())
            {
                // On cancellation the samples built so far are returned, and the background route
                // cleanup below does not run.
                if (cancelled)
                    return samples;

                long id = reader.GetInt64(0);
                int routeId = reader.GetInt32(1);

                Metric route;
                // Routes are cached for this call only. A route is taken from the buckets or else
                // loaded through this connection. An id that resolves to null is recorded as
                // invalid and its rows are skipped.
                if (!routes.TryGetValue(routeId, out route))
                {
                    route = buckets.Routes().Find(routeId) ?? LoadRoute(buckets, hosts, routeId, connection);
                    if (route != null)
                        routes.Add(route.GetId(), route);

                    if (route == null)
                    {
                        invalidRouteIds.Add(routeId);
                        continue;
                    }
                }

                DateTime time = BucketTime.FromStamp(reader.GetInt64(2));
                var sample = new RouteSample(route);
                sample.SetTime(time);
                sample.SetId(id);
                sample.SetAfterGap(afterGap);
                // The first row's offset is measured from DateTime.MinValue. Each later row's
                // offset is measured from the row just before it, gap rows included.
                sample.SetOffset(time - previous);
                sample.SetPersisted(true);

                previous = time;

                // The array length is the route's last hop number. A blob whose length in floats
                // differs from that number marks the route invalid, but the row is still read.
                float[] values = new float[(int)route.Hosts().LastHopNumber];
                byte[] buffer = (byte[])reader.GetValue(3);
                if (route.Hosts().LastHopNumber != buffer.Length / 4)
                    invalidRouteIds.Add(routeId);

                // BlockCopy counts bytes, not elements, so the blob fills the float array in hop
                // order. For example, 12 bytes fill values[0..2]. A longer blob fills every hop and
                // the rest is dropped.
                Buffer.BlockCopy(buffer, 0, values, 0, Math.Min(buffer.Length, values.Length * 4));

                // A first value equal to NoValue marks a gap row. Such a row is not returned, and
                // the next sample gets afterGap set. An empty values array gives 0 from
                // FirstOrDefault, so it does not count as a gap.
                if (values.FirstOrDefault() == FloatComparer.NoValue)
                {
                    afterGap = true;
                }
                else
                {
                    afterGap = false;
                    try
                    {
                        // The sample is added to the list before its latencies are filled. If a
                        // hop assignment throws ArgumentException, the sample stays in the list
                        // with the latencies set up to that point.
                        samples.Add(sample);
                        int index = 0;
                        sample.Latencies().Capacity = (int)sample.Route().Hosts().LastHopNumber;
                        // Values are assigned in the order the route enumerates its hops, starting
                        // with values[0] for the first hop, regardless of the hop numbers used as
                        // keys.
                        foreach (KeyValuePair<ushort, Host> hop in sample.Route().Hosts())
                        {
                            sample.Latencies()[hop.Key] = values[index];
                            index++;
                        }
                    }
                    catch (ArgumentException)
                    {
                    }
                }
            }

            if (invalidRouteIds.Count > 0)
            {
                // Route removal runs on a worker thread against a connection of its own to the
                // caller's file, so the caller keeps sole use of its connection, and it raises
                // routeChanged.
                string path = connection.DataSource;
                // The task is not awaited, so this method returns its samples before the route
                // removal has finished.
                Task.Run(() =>
                {
                    using (SqliteConnection own = SessionStore.CreateConnection(path))
                    {
                        own.Open();
                        SchemaHelper.RemoveRoutes(own, invalidRouteIds.Distinct().ToList(), routeChanged);
                    }
                });
            }

            return samples;
        }

        private List<RouteSample> LoadSamples(BucketStore buckets, Hosts hosts, DateTime from, DateTime to, int count, int index, bool retry = false)
        {
            var samples = new List<RouteSample>();
            // The store chooses the files for the profile and the date range. A null result gives
            // an empty list.
            List<Item> files = store.FindSessionFiles(ProfileName, from, to);
            if (files == null)
                return samples;

            var range = new DateTimeRange(from, to);

            // Distinct drops repeated references to the same file. Cancellation stops the loop
            // before the next file is read.
            foreach (Item file in files.Distinct())
            {
                if (cancelled)
                    break;

                using (Item.DatabaseTransaction cached = file.BeginUpdate())
                {
                    // Only the last file gets the caller's count. Earlier files get 0, which is
                    // passed to the select as is.
                    int limit = ReferenceEquals(file, files.Last()) ? count : 0;
                    bool startsBefore = from < cached.GetStart();
                    bool endsAfter = to > cached.GetEnd();
                    try
                    {
                        // When the range reaches past the file's span on both sides and the file
                        // is not shared, every row is read with SampleSelectAll, with the list
                        // sized by a count query. Otherwise a time-range select bounded by from
                        // and to runs, with the session id, count and index.
                        if (startsBefore & endsAfter && !file.IsShared())
                        {
                            cached.Run(conn =>
                            {
                                // Both the count and the full read run inside one transaction that
                                // is disposed without Commit.
                                using (conn.BeginTransaction())
                                {
                                    int total = 0;
                                    using (SqliteCommand command = conn.CreateCommand())
                                    {
                                        command.CommandText = ErrorMessages.CountSamples();
                                        total = Convert.ToInt32(command.ExecuteScalar());
                                    }

                                    using (DatabaseReader reader = cached.GetCommand<SampleSelectAll>(!retry).ExecuteReader())
                                    {
                                        List<RouteSample> loaded = ReadSamples(conn, reader, buckets, hosts, total);
                                        // A file's rows are kept only when at least one of them
                                        // falls inside the range. When that holds, all of them are
                                        // kept, including rows outside the range.
                                        if (loaded.Any(s => range.Contains(s.GetTime())))
                                            samples.AddRange(loaded);
                                    }
                                }
                            });
                        }
                        else
                        {
                            file.Run(conn =>
                            {
                                SampleTimeRangeSelect select = cached.GetCommand<SampleTimeRangeSelect>(!retry);
                                select.SessionId.Value = TimeoutTicks;
                                select.Start.Value = BucketTime.ToStamp(from);
                                select.End.Value = BucketTime.ToStamp(to);
                                select.Count.Value = limit;
                                select.Index.Value = index;
                                using (DatabaseReader reader = select.ExecuteReader())
                                {
                                    List<RouteSample> loaded = ReadSamples(conn, reader, buckets, hosts, -1);
                                    if (loaded.Any(s => range.Contains(s.GetTime())))
                                        samples.AddRange(loaded);
                                }
                            });
                        }
                    }
                    catch (Exception) when (!retry)
                    {
                        // On the first failure the whole load restarts with retry true, which
                        // passes false instead of true to GetCommand and lets a second failure
                        // reach the caller. Samples gathered before the failure are discarded.
                        return LoadSamples(buckets, hosts, from, to, count, index, true);
                    }
                }
            }

            // The list is sorted by time. List.Sort is not stable, so the order of two samples
            // with equal times is not fixed.
            samples.Sort((first, second) => first.GetTime().CompareTo(second.GetTime()));

            HashSet<RouteSample> duplicates = null;
            for (int i = samples.Count - 1; i >= 1; i--)
            {
                // For each pair with equal times, the later sample is collected and then filtered
                // out, so each time keeps one entry, even when both copies carry the same id.
                if (samples[i].GetTime() == samples[i - 1].GetTime())
                {
                    if (duplicates == null)
                        duplicates = new HashSet<RouteSample>();
                    duplicates.Add(samples[i]);
                }
            }

            // The filter runs only when at least one duplicate was collected. It matches samples
            // through RouteSample's own equality in the HashSet.
            if (duplicates?.Any() ?? false)
                samples = samples.Where(s => !duplicates.Contains(s)).ToList();

            return samples;
        }

        public bool HasRecordsBetween(BucketStore buckets, DateTime from, DateTime to)
        {
            bool found = false;
            // No profile name, or no files from the store, returns false without touching the
            // buckets.
            if (string.IsNullOrEmpty(ProfileName))
                return found;

            List<Item> files = store?.FindSessionFiles(ProfileName, from, to);
            if (files == null)
                return found;

            foreach (Item file in files)
            {
                // Each file's comments load once. The flag is set before the read, so a read that
                // fails is not tried again on later calls.
                if (!file.CommentsLoaded)
                {
                    var comments = new List<Comment>();
                    file.CommentsLoaded = true;
                    file.Run(conn =>
                    {
                        // The select is bounded by the file's own range, not by from and to, so
                        // every comment in a matching file is loaded.
                        CommentSelect select = file.GetCommand<CommentSelect>(true);
                        select.End.Value = BucketTime.ToStamp(file.GetRange().End);
                        select.Start.Value = BucketTime.ToStamp(file.GetRange().Start);
                        select.SessionId.Value = TimeoutTicks;
                        using (DatabaseReader reader = select.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                var comment = new Comment();
                                comment.SetId(reader.GetInt32(0));
                                comment.SetDate(BucketTime.FromStamp(reader.GetInt64(1)));
                                comment.SetText(reader.GetString(2));
                                // Global is set only when column 5 holds 1. NULL or any other
                                // value leaves the default.
                                if (!reader.IsDBNull(5) && reader.GetInt32(5) == 1)
                                    comment.SetGlobal(true);

                                // A sample id is read only when a route id is present, so a
                                // comment with no route keeps a sample id of 0.
                                if (!reader.IsDBNull(3))
                                {
                                    comment.SetRouteId(reader.GetInt64(3));
                                    if (!reader.IsDBNull(4))
                                        comment.SetSampleId(reader.GetInt64(4));
                                }
                                comments.Add(comment);
                            }

                            // Comments are ordered by route id. found becomes true when any file
                            // yields at least one comment.
                            comments = comments.OrderBy(c => c.GetRouteId()).ToList();
                            if (comments.Any())
                                found = true;

                            // Comments with route id 0 are linked through LinkComments before
                            // every comment of the file is added to the buckets.
                            IEnumerable<Comment> unlinked = comments.Where(c => c.GetRouteId() == 0L);
                            if (unlinked.Any())
                                LinkComments(file, unlinked, buckets);

                            foreach (Comment comment in comments)
                                buckets.Comments().Add(comment);
                        }
                    });
                }
            }

            return found;
        }

        private void LinkComments(Item file, IEnumerable<Comment> comments, BucketStore buckets)
        {
            file.RunExclusive(conn =>
            {
                using (SqliteTransaction transaction = conn.BeginTransaction())
                {
                    try
                    {
                        CommentRouteUpdate update = file.GetCommand<CommentRouteUpdate>(true);
                        foreach (Comment comment in comments)
                        {
                            // Each comment is matched in the buckets by date and text, and the
                            // match's route and sample ids are copied into both the comment and
                            // the update command. If any step throws, the handler gets a wrapped
                            // exception and the whole batch is rolled back, but comments already
                            // changed in memory keep their new ids.
                            Comment match = buckets.Comments().Find(comment.GetDate(), comment.GetText());
                            update.CommentId.Value = comment.GetId();
                            long value = match.GetRouteId();
                            comment.SetRouteId(value);
                            update.RouteId.Value = value;
                            value = match.GetSampleId();
                            comment.SetSampleId(value);
                            update.SampleId.Value = value;
                            update.ExecuteNonQuery();
                        }
                        transaction?.Commit();
                    }
                    catch (Exception ex)
                    {
                        errorHandler?.Invoke(new Exception(ErrorMessages.CommentUpdateFailed(), ex));
                        transaction?.Rollback();
                    }
                }
            });
        }

        /// <summary>
        /// Loads the hosts of the session and merges duplicates of the empty host.
        /// </summary>
        private void LoadHosts(BucketStore buckets, Hosts hosts, SqliteConnection connection)
        {
            // targetId stays 0 when the session has no target row.
            int targetId = 0;
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = string.Format(ErrorMessages.SelectTargetHost(), TimeoutTicks);
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    if (reader.Read())
                        targetId = reader.GetInt32(0);
                }

                // A connection string containing the remote marker reads only this session's
                // hosts. Any other connection reads every host in the file.
                if (!connection.ConnectionString.Contains(ErrorMessages.RemoteMarker()))
                    command.CommandText = ErrorMessages.SelectHosts();
                else
                    command.CommandText = string.Format(ErrorMessages.SelectSessionHosts(), TimeoutTicks);

                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Host host = ReadHost(reader);
                        // A host with a positive HostID is added under that id. A host without one
                        // is treated as the empty host: the first such row replaces the
                        // placeholder, and each later one is merged into it, deleted, and replaced
                        // by the empty host in this loop.
                        if (host.HostID > 0)
                        {
                            hosts.AddHostWithKnownID(host);
                        }
                        else if (hosts.EmptyHost.GetDbId() == 0)
                        {
                            hosts.ReplaceEmptyHost(host);
                        }
                        else
                        {
                            using (SqliteCommand cleanup = connection.CreateCommand())
                            {
                                cleanup.CommandText = string.Format(ErrorMessages.MergeHost(), hosts.EmptyHost.GetDbId(), host.GetDbId());
                                // Each statement that changes at least one row is reported to the
                                // critical handler with both database ids.
                                if (cleanup.ExecuteNonQuery() > 0)
                                    criticalErrorHandler?.Invoke(new Exception(string.Format(ErrorMessages.HostMerged(), hosts.EmptyHost.GetDbId(), host.GetDbId())));

                                cleanup.CommandText = string.Format(ErrorMessages.DeleteHost(), host.GetDbId());
                                if (cleanup.ExecuteNonQuery() > 0)
                                    criticalErrorHandler?.Invoke(new Exception(string.Format(ErrorMessages.HostDeleted(), hosts.EmptyHost.GetDbId(), host.GetDbId())));
                            }
                            host = hosts.EmptyHost;
                        }

                        // The target is matched by database id after any merge, so a merged row
                        // can only become the target through the empty host's id.
                        if (host.GetDbId() == targetId)
                            hosts.SetTargetHost(host);
                    }
                }
            }
        }

        [Obsolete("Sometimes with oscillating routes, loading all can exhaust memory. Lazy load routes as needed with LoadRoute(..)")]
        private void LoadAllRoutes(BucketStore buckets, Hosts hosts, SqliteConnection connection)
        {
            // Reads every route row, then reads hops for every route in the buckets, including
            // routes that were already there before this call.
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = ErrorMessages.SelectRoutes();
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var route = new Metric();
                        route.SetId(reader.GetInt64(0));
                        route.SetHash(reader.GetInt32(1));
                        // A route with a NULL timestamp column goes through AddNew and gets a
                        // route-info row. All others get their timestamp and go through Add.
                        if (!reader.IsDBNull(2))
                        {
                            route.SetTimestamp(reader.GetInt64(2));
                            buckets.Routes().Add(route);
                        }
                        else
                        {
                            buckets.Routes().AddNew(route);
                            InsertRouteInfo(connection, route);
                        }
                    }
                }

                foreach (Metric route in buckets.Routes().All())
                {
                    command.CommandText = string.Format(ErrorMessages.SelectRouteHops(), route.GetId());
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                            ReadRouteHop(reader, hosts, route);
                    }
                    route.SetLoaded(true);
                }
            }
        }

        private void LoadRouteCount(BucketStore buckets, Hosts hosts, SqliteConnection connection)
        {
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = ErrorMessages.SelectRouteCount();
                object result = command.ExecuteScalar();
                // A NULL or missing count leaves the buckets' route count unchanged.
                if (result != null && !(result is DBNull))
                {
                    long count = Convert.ToInt64(result);
                    buckets.Routes().SetCount(count);
                }
            }
        }

        private Metric LoadRoute(BucketStore buckets, Hosts hosts, long routeId, SqliteConnection connection)
        {
            Metric route = null;
            using (SqliteCommand command = connection.CreateCommand())
            {
                // A route object is returned in every case. If the id has no row, the route keeps
                // its default hash and timestamp and gets only whatever hop rows exist.
                var created = new Metric();
                created.SetId(routeId);
                route = created;

                command.CommandText = string.Format(ErrorMessages.SelectRouteById(), routeId);
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        route.SetHash(reader.GetInt32(0));
                        if (!reader.IsDBNull(1))
                            route.SetTimestamp(reader.GetInt64(1));
                    }
                }

                command.CommandText = string.Format(ErrorMessages.SelectRouteHops(), routeId);
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                        ReadRouteHop(reader, hosts, route);
                }
                route.SetLoaded(true);

                // When GetTimestamp gives -1, the route is added through AddNew and a route-info
                // row is inserted. Otherwise it is added normally.
                if (route.GetTimestamp() == -1L)
                {
                    buckets.Routes().AddNew(route);
                    InsertRouteInfo(connection, route);
                }
                else
                {
                    buckets.Routes().Add(route);
                }
            }
            return route;
        }

        private void ReadRouteHop(IDataReader reader, Hosts hosts, Metric route)
        {
            int hostId = reader.GetInt32(0);
            int hopValue = reader.GetInt32(1);
            // The hop number is cut to 16 bits before the check. 0 and multiples of 65536 fail,
            // while -1 becomes 65535 and 65537 becomes 1, and both of those pass.
            ushort hop = (ushort)hopValue;
            if (hop < 1)
                throw new Exception(string.Format(ErrorMessages.InvalidHop(), hopValue));

            // A host id unknown to the hosts table throws. The message includes the hop, the host
            // id, the route timestamp and the latest file's base name.
            Host host = hosts.GetByDbID(hostId);
            if (host == null)
            {
                using (SessionFileStore.FileStoreTransaction files = OpenStoreSession().Open())
                {
                    throw new Exception(string.Format(ErrorMessages.HostNotFound(), hop, hostId, route.GetTimestamp(), files.GetLatest().GetBasename()));
                }
            }

            route.Hosts().Set(hop, host, true);
        }

        public void ExportRange(BucketStore buckets, Hosts hosts, DateTime from, DateTime to, int count, int index)
        {
            EnsureStoreAvailable();
            DateTime start = from;
            DateTime end = to;
            lock (buckets)
            {
                // When the buckets are loaded, the end moves to the start of the loaded data, and
                // a start after the loaded end is pulled back to it. The call returns if the start
                // is still after the loaded start. For example, with 10:00 to 11:00 loaded, a
                // request for 09:00 to 12:00 loads 09:00 to 10:00, and one for 10:30 to 12:00
                // returns.
                if (IsLoaded(buckets))
                {
                    end = buckets.GetStart();
                    if (start > buckets.GetEnd())
                        start = buckets.GetEnd();
                    if (start > buckets.GetStart())
                        return;
                }

                // A load is also forced when fewer than count samples lie at or before to.
                // BinarySearch gives the index of to, or the complement of the insertion point,
                // and ~position - 1 gives the last index before it. For example, an insertion
                // point of 3 gives position 2, which means 3 samples, so with a count of 5 a load
                // runs.
                bool load = !IsLoaded(buckets) || start < buckets.GetStart() || end > buckets.GetEnd();
                if (!load)
                {
                    int position = buckets.Samples().BinarySearch(to);
                    if (position < 0)
                        position = ~position - 1;
                    if (position + 1 < count)
                        load = true;
                }

                if (!load)
                    return;

                List<RouteSample> samples = LoadSamples(buckets, hosts, start, end, count, index, false);
                LoadRecords(buckets, samples);
            }
        }

        private Host ReadHost(IDataReader reader)
        {
            int dbId = reader.GetInt32(0);
            string hostName = reader.GetString(1);
            string address = reader.GetString(2);
            string names = reader.GetString(3);
            int hostId = reader.GetInt32(4);
            Host host = null;
            // Names that start with the JSON marker are parsed as a string dictionary. If parsing
            // fails, the raw text is used, just as for any other names.
            if (names.Trim().StartsWith(ErrorMessages.JsonStart()))
            {
                try
                {
                    host = new Host(address, hostName, JsonConvert.DeserializeObject<Dictionary<string, string>>(names));
                }
                catch (Exception)
                {
                    host = new Host(address, hostName, names);
                }
            }
            else
            {
                host = new Host(address, hostName, names);
            }

            // The MAC in column 5 is optional. Columns 0 to 4 must hold values.
            if (!reader.IsDBNull(5))
                host.SetMac(reader.GetInt64(5));
            host.SetDbId(dbId);
            host.HostID = hostId;

            return host;
        }

        private void InsertHost(HostInsert insert, Host host, Hosts hosts)
        {
            insert.HostIpAddress.Value = host.IPAddress.ToString();
            insert.HostName.Value = host.HostName;
            insert.HostMacAddress.Value = host.GetMac();
            insert.HostTypeID.Value = host.HostID;
            insert.HostNicVendor.Value = host.GetVendor();
            // The new row id is cast to int and recorded through hosts.SetDbID rather than set on
            // the host directly.
            int id = (int)insert.ExecuteInsert();
            hosts.SetDbID(host, id);
        }

        private void InsertRoute(RouteInsert insert, RouteHostInsert hopInsert, Metric route)
        {
            insert.RouteHash.Value = route.GetSignature();
            insert.RouteSignificantData.Value = route.GetTimestamp();
            // The route takes its new row id before the hops are inserted, because each hop row
            // refers to that id.
            route.SetId(insert.ExecuteInsert());

            foreach (KeyValuePair<ushort, Host> hop in route.Hosts())
            {
                ushort hopNumber = hop.Key;
                Host host = hop.Value;

                hopInsert.RoundTripFk.Value = route.GetId();
                // Each hop row stores the host's current database id. AppendRecord saves the
                // route's hosts before this method runs.
                hopInsert.HostVersion.Value = host.GetDbId();
                hopInsert.RouteHop.Value = (int)hopNumber;
                hopInsert.ExecuteNonQuery();
            }
        }

        private long InsertSample(SampleSetInsert insert, RouteSample sample)
        {
            int count;
            byte[] buffer;
            // A partial sample first gets a gap row: a new sample on the same route, one offset
            // earlier, with NoValue for every hop.
            if (sample.IsPartial())
            {
                var gap = new RouteSample(sample.Route());
                gap.SetTime(sample.GetTime().Subtract(sample.GetOffset()));
                gap.SetOffset(sample.GetOffset());
                gap.SetPersisted(true);

                // If that time would fall on or before the last inserted sample while that sample
                // is still before this one, it moves to 1 ms after the last sample. For example, a
                // sample at 12:00:10 with a 5 s offset gives 12:00:05, and a last sample at
                // 12:00:07 moves the gap to 12:00:07.001.
                if (lastSample != null && gap.GetTime() <= lastSample.GetTime() && lastSample.GetTime() < sample.GetTime())
                    gap.SetTime(lastSample.GetTime().AddMilliseconds(1d));

                foreach (KeyValuePair<ushort, Host> hop in gap.Route().Hosts())
                    gap.Latencies()[hop.Key] = FloatComparer.NoValue;
                // The gap is inserted through this same method, which also makes it lastSample,
                // before the real sample is written.
                InsertSample(insert, gap);
            }

            EnsureRouteSaved(sample.Route(), ErrorMessages.SampleContext());
            insert.RoundTripFk.Value = sample.Route().GetId();
            insert.RoundTripFkTimestamp.Value = BucketTime.ToStamp(sample.GetTime());
            count = sample.Latencies().Count;
            buffer = new byte[count * 4];
            // Latencies are written as raw floats, 4 bytes each, in the dictionary's value order.
            // ReadSamples reads them back in the route's hop order.
            Buffer.BlockCopy(sample.Latencies().Values.ToArray(), 0, buffer, 0, count * 4);
            insert.RoundTripVolatility.Value = buffer;
            sample.SetId(insert.ExecuteInsert());

            // lastSample changes only after a successful insert, so a failed insert leaves the
            // earlier sample as the reference.
            lastSample = sample;

            return sample.GetId();
        }

        private void EnsureRouteSaved(Metric route, string context)
        {
            // An id of 0 means the route was never inserted. context names the calling step in the
            // message.
            if (route.GetId() == 0L)
                throw new Exception(string.Format(ErrorMessages.RouteNotSaved(), context, route.GetHash(), route.GetTimestamp()));
        }

        private void UpdateRoute(RouteUpdate update, Metric route)
        {
            update.RoundTripID.Value = route.GetId();
            update.RoundTripKey.Value = route.GetSignature();
            update.ExecuteNonQuery();
            // The dirty flag is cleared as soon as the statement runs, before the caller commits
            // its transaction.
            route.SetDirty(false);
        }

        private void InsertRouteInfo(SqliteConnection connection, Metric route)
        {
            using (SessionFileStore.FileStoreTransaction files = OpenStoreSession().Open())
            {
                // The route-info row is written through a command taken from the latest file, with
                // the route's id and timestamp.
                RouteInfoInsert insert = files.GetLatest().GetCommand<RouteInfoInsert>(true);
                insert.RouteId.Value = route.GetId();
                insert.Timestamp.Value = route.GetTimestamp();
                insert.ExecuteNonQuery();
            }
        }

        public void Reset()
        {
            // The owner forgets the session, and if a file store exists for the profile, the
            // recorder drops this session id. The id is cleared last because the recorder call
            // reads it.
            owner.ForgetSession(ProfileName);
            if (store.HasFileStore(ProfileName))
                owner.GetRecorder()?.Remove(TimeoutTicks);
            SetSessionId(0L);
        }

        public void SetSampleLimit(int limit)
        {
            EnsureStoreAvailable();
            // Unlike the DNS and enabled setters, this throws when the session has no id yet.
            if (!IsRunning)
                throw new SessionHasNotBeenPersistedException(ErrorMessages.SampleLimitNotPersisted());

            using (SessionFileStore.FileStoreTransaction files = OpenStoreSession().Open())
            {
                files.GetLatest().Run(conn =>
                {
                    using (SqliteCommand command = conn.CreateCommand())
                    {
                        command.CommandText = ErrorMessages.UpdateSampleLimit();
                        command.Parameters.AddWithValue(ErrorMessages.ValueParam(), limit);
                        command.ExecuteNonQuery();
                        command.Parameters.Clear();
                    }
                });
            }
        }

        /// <summary>
        /// Removes the samples between the given dates and marks the gap before the next sample.
        /// </summary>
        public void RemoveRange(BucketStore buckets, Hosts hosts, DateTime from, DateTime to)
        {
            EnsureStoreAvailable();
            if (!IsRunning)
                throw new SessionHasNotBeenPersistedException(ErrorMessages.RemoveRangeNotPersisted());

            using (SessionFileStore.FileStoreTransaction files = OpenStoreSession().Open())
            {
                files.GetLatest().Run(conn =>
                {
                    int removed = 0;
                    using (SqliteCommand command = conn.CreateCommand())
                    {
                        // Deletes this session's samples between the two time stamps. Nothing more
                        // happens when no row was deleted.
                        command.CommandText = ErrorMessages.DeleteSampleRange();
                        command.Parameters.AddWithValue(ErrorMessages.SessionIdParam(), TimeoutTicks);
                        command.Parameters.AddWithValue(ErrorMessages.FromParam(), BucketTime.ToStamp(from));
                        command.Parameters.AddWithValue(ErrorMessages.ToParam(), BucketTime.ToStamp(to));
                        removed = command.ExecuteNonQuery();
                        command.Parameters.Clear();
                    }

                    if (removed > 0)
                    {
                        Metric route = null;
                        DateTime time;
                        using (SqliteCommand command = conn.CreateCommand())
                        {
                            // The row returned for this session and the to stamp gives a time in
                            // column 1, a route id in column 3 and a latency blob in column 2.
                            // With no row, nothing is added.
                            command.CommandText = ErrorMessages.SelectSampleAfter();
                            command.Parameters.AddWithValue(ErrorMessages.SessionIdParam(), TimeoutTicks);
                            command.Parameters.AddWithValue(ErrorMessages.TimeParam(), BucketTime.ToStamp(to));
                            using (SqliteDataReader reader = command.ExecuteReader())
                            {
                                if (!reader.Read())
                                    return;

                                time = BucketTime.FromStamp(reader.GetInt64(1));
                                long routeId = reader.GetInt64(3);
                                Metric cached = buckets.Routes().Find(routeId);
                                if (cached != null)
                                {
                                    route = cached;
                                    EnsureRouteSaved(route, ErrorMessages.RouteCachedContext());
                                }
                                else
                                {
                                    Metric loaded = LoadRoute(buckets, hosts, routeId, conn);
                                    if (loaded == null)
                                        throw new Exception(string.Format(ErrorMessages.RouteMissing(), routeId));
                                    EnsureRouteSaved(loaded, ErrorMessages.RouteLoadedContext());
                                    route = loaded;
                                }

                                // A route with no hops cannot be decoded, so it throws. This also
                                // guarantees that values has at least one element for the check
                                // below.
                                if (route.Hosts().LastHopNumber == 0)
                                    throw new Exception(ErrorMessages.RouteWithoutHops());

                                EnsureRouteSaved(route, ErrorMessages.RouteHopsContext());
                                float[] values = new float[(int)route.Hosts().LastHopNumber];
                                byte[] buffer = (byte[])reader.GetValue(2);
                                Buffer.BlockCopy(buffer, 0, values, 0, Math.Min(buffer.Length, values.Length * 4));
                                // If the next row is already a gap row, no second gap is added.
                                if (values[0] == FloatComparer.NoValue)
                                    return;
                            }
                        }

                        // The gap row is placed 2.5 seconds before the next sample, so a next
                        // sample at 12:00:10 gets a gap at 12:00:07.5, with NoValue for each hop.
                        DateTime gapTime = time - TimeSpan.FromSeconds(2.5);
                        var gap = new RouteSample(route);
                        gap.SetTime(gapTime);

                        foreach (KeyValuePair<ushort, Host> hop in gap.Route().Hosts())
                            gap.Latencies()[hop.Key] = FloatComparer.NoValue;

                        using (SqliteTransaction transaction = conn.BeginTransaction())
                        {
                            SampleSetInsert insert = files.GetLatest().GetCommand<SampleSetInsert>(true);
                            EnsureRouteSaved(route, ErrorMessages.GapSampleContext());
                            insert.RoundTripFk.Value = route.GetId();
                            insert.RoundTripFkTimestamp.Value = BucketTime.ToStamp(gapTime);
                            int count = gap.Latencies().Count;
                            byte[] data = new byte[count * 4];
                            Buffer.BlockCopy(gap.Latencies().Values.ToArray(), 0, data, 0, count * 4);
                            insert.RoundTripVolatility.Value = data;
                            gap.SetId(insert.ExecuteInsert());
                            transaction.Commit();
                        }
                    }
                });
            }
        }

        public Metric FindRecordAt(BucketStore buckets, Hosts hosts, DateTime time)
        {
            EnsureStoreAvailable();
            List<Item> files = store.FindSessionFiles(ProfileName, time, time);
            if (files == null)
                return null;

            // hasRemote tests base names, while the loop below skips files by full path. A remote
            // file found here makes the recorder lookup possible.
            bool hasRemote = files.Any(f => f.GetBasename().Contains(ErrorMessages.RemoteMarker()));

            Metric FindRouteInFile(Item file)
            {
                // Reads the route id stored for this session at the given time in one file. A
                // cached route is reused, and otherwise the route is loaded through that file's
                // connection.
                RouteAtTimeSelect select = file.GetCommand<RouteAtTimeSelect>(true);
                select.SessionId.Value = TimeoutTicks;
                select.Time.Value = BucketTime.ToStamp(time);
                object value = select.ExecuteScalar();
                if (value == null)
                    return null;

                int storedId = Convert.ToInt32(value);
                Metric stored = buckets.Routes().Find(storedId);
                if (stored == null)
                    file.Run(conn => { stored = LoadRoute(buckets, hosts, storedId, conn); });
                return stored;
            }

            // The first local file that yields a route decides the result.
            foreach (Item file in files)
            {
                if (!file.GetFullPath().Contains(ErrorMessages.RemoteMarker()))
                {
                    Metric route = FindRouteInFile(file);
                    if (route != null)
                        return route;
                }
            }

            // With remote files and a recorder, the recorder is asked. If it returns null, the
            // route id it reported is loaded from the latest file.
            if (hasRemote && owner.GetRecorder() != null)
            {
                int remoteRouteId;
                Metric found = owner.GetRecorder().FindRoute(buckets, TimeoutTicks, time, out remoteRouteId);
                using (SessionFileStore.FileStoreTransaction sessionFiles = OpenStoreSession().Open())
                {
                    return found ?? sessionFiles.GetLatest().Run<Metric>(conn => LoadRoute(buckets, hosts, remoteRouteId, conn));
                }
            }
            else
            {
                return null;
            }
        }

        public void Checkpoint(string mode = "FULL", IList<Item> files = null)
        {
            // Only letters of mode are kept, so FULL stays FULL and an input like FULL; x becomes
            // FULLx. A null mode adds nothing between the prefix and the suffix.
            string safeMode = mode == null ? null : new string(mode.Where(char.IsLetter).ToArray());
            Action<SqliteConnection> checkpoint = conn =>
            {
                using (SqliteCommand command = conn.CreateCommand())
                {
                    command.CommandText = ErrorMessages.CheckpointPrefix() + safeMode + ErrorMessages.CheckpointSuffix();
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        // One result row is read and discarded.
                        reader.Read();
                    }
                }
            };

            using (SessionFileStore.FileStoreTransaction sessionFiles = store.GetOrCreateSessionFile(ProfileName).Open())
            {
                // Uses the given files if any were passed, or else every file of the profile.
                // Null, shared and completed entries are skipped.
                foreach (Item file in ((IEnumerable<Item>)files ?? sessionFiles))
                {
                    if (file != null && !file.IsShared() && !file.IsCompleted())
                        file.Run(checkpoint);
                }
            }
        }

        public void ApplyComment(Comment comment)
        {
            EnsureStoreAvailable();
            if (!IsRunning)
                return;

            // The target is the owner's snapshot file that covers the comment's date. The store is
            // refreshed, and the file is brought up to date from the latest file, before anything
            // is written.
            Item file = owner.GetSnapshotAt(ProfileName, BucketTime.ToStamp(comment.GetDate()));
            store.RefreshSessionFile(ProfileName);
            ReplaceSessionFile(file, false);
            file.RunExclusive(conn =>
            {
                using (SqliteTransaction transaction = conn.BeginTransaction())
                {
                    // A positive id updates the existing row, including its global flag. Otherwise
                    // a new row is inserted under this session id and the new id is stored back
                    // into the comment, so a second call updates instead of inserting.
                    if (comment.GetId() > 0)
                    {
                        CommentUpdate update = file.GetCommand<CommentUpdate>(true);
                        update.CommentId.Value = comment.GetId();
                        update.Date.Value = BucketTime.ToStamp(comment.GetDate());
                        update.Text.Value = comment.GetText();
                        update.RouteId.Value = comment.GetRouteId();
                        update.SampleId.Value = comment.GetSampleId();
                        update.IsGlobal.Value = comment.IsGlobal() ? 1 : 0;
                        update.ExecuteNonQuery();
                    }
                    else
                    {
                        CommentInsert insert = file.GetCommand<CommentInsert>(true);
                        insert.Date.Value = BucketTime.ToStamp(comment.GetDate());
                        insert.SessionId.Value = TimeoutTicks;
                        insert.Text.Value = comment.GetText();
                        insert.RouteId.Value = comment.GetRouteId();
                        insert.SampleId.Value = comment.GetSampleId();
                        comment.SetId(insert.ExecuteInsert());
                    }

                    transaction?.Commit();
                }
            });
        }

        public void AppendRecord(Metric route, BucketStore buckets, Hosts hosts)
        {
            EnsureStoreAvailable();
            // The store was checked just above, so CheckHostAccess checks it again only while the
            // session is not yet initialized.
            CheckHostAccess(buckets, hosts, !IsInitialized());
            // Hosts are saved before the route, because InsertRoute writes each hop's host
            // database id.
            SaveRouteHosts(route.Hosts(), hosts);

            // An id of 0 means a new route: it and its hops are inserted in one transaction and
            // the file's last route id is reset to -1. A route that already has an id is rewritten
            // only when it is dirty.
            if (route.GetId() == 0L)
            {
                using (SessionFileStore.FileStoreTransaction files = OpenStoreSession().Open())
                {
                    files.GetLatest().RunExclusive(conn =>
                    {
                        using (SqliteTransaction transaction = conn.BeginTransaction())
                        {
                            RouteInsert insert = files.GetLatest().GetCommand<RouteInsert>(true);
                            RouteHostInsert hopInsert = files.GetLatest().GetCommand<RouteHostInsert>(true);
                            InsertRoute(insert, hopInsert, route);
                            transaction?.Commit();
                            files.GetLatest().SetLastRouteId(-1L);
                        }
                    });
                }
            }
            else if (route.IsDirty())
            {
                using (SessionFileStore.FileStoreTransaction files = OpenStoreSession().Open())
                {
                    files.GetLatest().RunExclusive(conn =>
                    {
                        using (SqliteTransaction transaction = conn.BeginTransaction())
                        {
                            RouteUpdate update = files.GetLatest().GetCommand<RouteUpdate>(true);
                            UpdateRoute(update, route);
                            transaction?.Commit();
                        }
                    });
                }
            }
        }

        public void SaveHost(Host host, BucketStore buckets, Hosts hosts)
        {
            using (SessionFileStore.FileStoreTransaction files = OpenStoreSession().Open())
            {
                files.GetLatest().RunExclusive(conn =>
                {
                    using (SqliteTransaction transaction = conn.BeginTransaction())
                    {
                        HostInsert insert = files.GetLatest().GetCommand<HostInsert>(true);
                        InsertHost(insert, host, hosts);
                        transaction?.Commit();
                        // After the insert commits, the latest file's last host id is reset to -1,
                        // as AppendRecord does for routes.
                        files.GetLatest().SetLastHostId(-1L);
                    }
                });
            }
        }

        private void SaveRouteHosts(RouteHosts routeHosts, Hosts hosts)
        {
            List<Host> unsaved = null;
            // A hop host with no database id takes the id of the known host with the same HostID,
            // when that host already has one. The hosts still without an id are inserted together
            // in one transaction.
            foreach (KeyValuePair<ushort, Host> hop in routeHosts)
            {
                if (hop.Value.GetDbId() == 0)
                {
                    Host known = hosts.GetHostByHostID(hop.Value.HostID);
                    if (known.GetDbId() == 0)
                    {
                        if (unsaved == null)
                            unsaved = new List<Host>();
                        unsaved.Add(hop.Value);
                    }
                    else
                    {
                        hop.Value.SetDbId(known.GetDbId());
                    }
                }
            }

            // No file is opened when every hop host already has a database id.
            if ((unsaved?.Count ?? 0) > 0)
            {
                using (SessionFileStore.FileStoreTransaction files = OpenStoreSession().Open())
                {
                    files.GetLatest().RunExclusive(conn =>
                    {
                        using (SqliteTransaction transaction = conn.BeginTransaction())
                        {
                            HostInsert insert = files.GetLatest().GetCommand<HostInsert>(true);
                            foreach (Host host in unsaved)
                                InsertHost(insert, host, hosts);
                            transaction?.Commit();
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Saves the sample's hosts and route into the latest file before the sample row itself is
        /// queued.
        /// </summary>
        private void SaveSampleRoute(RouteSample sample, BucketStore buckets, Hosts hosts)
        {
            SaveRouteHosts(sample.Route().Hosts(), hosts);
            AppendRecord(sample.Route(), buckets, hosts);
        }

        private void SaveSample(Item file, RouteSample sample, BucketStore buckets, Hosts hosts)
        {
            // Only samples with id 0 are inserted. sampleSaved is raised either way.
            if (sample.GetId() == 0L)
            {
                SampleSetInsert insert = file.GetCommand<SampleSetInsert>(true);
                InsertSample(insert, sample);
            }
            sampleSaved?.Invoke(sample);
        }

        public void AddTraceRecord(RouteSample sample, BucketStore buckets, Hosts hosts)
        {
            EnsureStoreAvailable();
            CheckHostAccess(buckets, hosts, !IsInitialized());
            SaveSampleRoute(sample, buckets, hosts);
            // The write is queued on the owner with the profile name, the sample's time stamp and
            // position 0. The owner chooses the file passed to the callback.
            owner.EnqueueWrite(file => SaveSample(file, sample, buckets, hosts), ProfileName, BucketTime.ToStamp(sample.GetTime()), 0L);
        }

        public void AddTraceRecordAt(RouteSample sample, BucketStore buckets, Hosts hosts, long position)
        {
            EnsureStoreAvailable();
            CheckHostAccess(buckets, hosts, !IsInitialized());
            SaveSampleRoute(sample, buckets, hosts);
            // Same as AddTraceRecord, but with a position from the caller, and the save runs
            // inside RunExclusive on the chosen file.
            owner.EnqueueWrite(file => file.RunExclusive(conn => SaveSample(file, sample, buckets, hosts)), ProfileName, BucketTime.ToStamp(sample.GetTime()), position);
        }

        /// <summary>
        /// Copies the completed session files into snapshot files.
        /// </summary>
        public void SnapshotCompletedFiles(Hosts hosts)
        {
            // Refreshes the store's view of the profile, then copies each completed file into a
            // new archived file. The file name is built from the summary (plus the target's alias
            // when one is set), the profile and the file's start.
            store.RefreshSessionFile(ProfileName);
            SessionFileStore fileStore = store.FindSessionFile(ProfileName);
            if (fileStore == null)
                return;

            using (SessionFileStore.FileStoreTransaction files = fileStore.Open())
            {
                IEnumerable<Item> completedFiles = files.Where(f => f.IsCompleted());
                var copies = new List<Item>();
                string title = Summary;
                if (!string.IsNullOrEmpty(hosts.TargetHost.AliasName))
                    title = string.Concat(Summary, ErrorMessages.AliasSeparator(), hosts.TargetHost.AliasName);

                foreach (Item file in completedFiles)
                {
                    string path = owner.BuildSnapshotFilePath(title, ProfileName, file.GetRange().Start);
                    string directory = Path.GetDirectoryName(path);
                    if (!Directory.Exists(directory))
                        Directory.CreateDirectory(directory);

                    using SqliteConnection target = SessionStore.CreateConnection(path, false);
                    target.Open();
                    // Tables and indexes are created on the target before the backup replaces its
                    // main database with the source's pages.
                    SchemaHelper.CreateTables(target);
                    SchemaHelper.EnsureIndexes(target);

                    // The copy's Item gets the target file name, its folder's name, shared false,
                    // archived status and the profile name. It then takes this session id and the
                    // source file's range.
                    var copy = new Item(Path.GetFileName(path), new DirectoryInfo(Path.GetDirectoryName(path)).Name, false, SessionStatus.Archived, ProfileName);
                    copy.SetSessionId(TimeoutTicks);
                    using (Item.DatabaseTransaction update = copy.BeginUpdate())
                    {
                        update.SetStart(file.GetRange().Start);
                        update.SetEnd(file.GetRange().End);
                    }

                    file.RunExclusive(conn =>
                    {
                        // A page count of -1 copies the whole database in a single step. Anything
                        // other than SQLITE_DONE is treated as a failure, after the backup is
                        // finished.
                        sqlite3_backup backup = raw.sqlite3_backup_init(target.Handle, ErrorMessages.MainDatabase(), conn.Handle, ErrorMessages.MainDatabase());
                        int result = raw.sqlite3_backup_step(backup, -1);
                        raw.sqlite3_backup_finish(backup);
                        if (result != raw.SQLITE_DONE)
                            throw new Exception(ErrorMessages.BackupFailed());
                    });
                    copies.Add(copy);
                }

                // Every copy is recorded with the store in one batch once all files have been
                // copied.
                store.SaveSessions(new Batch { SessionKey = ProfileName, SessionId = TimeoutTicks, Items = copies }, true);
            }
        }

        public void ExportWithProgress(BucketStore buckets, Hosts hosts, ProgressInfo progress)
        {
            // A null progress gives CancellationToken.None, so both loops run to the end.
            CancellationToken token = progress != null ? progress.CancelTokenSource.Token : CancellationToken.None;
            int processed = 0;
            // total counts every sample and comment in the buckets. Progress is reported each time
            // it rises by at least 1 point, so with 500 items it is reported every 5 items.
            int total = buckets.Samples().Values().Count + buckets.Comments().Count();
            float reported = 0f;

            lock (buckets)
            {
                // Only samples with an id of 0 or less are written, each through AddTraceRecord,
                // which queues the write on the owner.
                foreach (RouteSample sample in buckets.Samples().Values().Where(s => s.GetId() <= 0L))
                {
                    AddTraceRecord(sample, buckets, hosts);
                    processed++;
                    if ((float)processed / total - reported >= 0.01f)
                    {
                        reported = (float)processed / total;
                        progress?.UpdateProgress(reported * 100f, null);
                    }
                    if (token.IsCancellationRequested)
                        break;
                }

                // Every comment is applied. In this loop cancellation is checked after each apply
                // and before the item is counted, while the sample loop counts first and checks
                // afterwards.
                foreach (Comment comment in buckets.Comments().All())
                {
                    ApplyComment(comment);
                    if (token.IsCancellationRequested)
                        break;

                    processed++;
                    if ((float)processed / total - reported >= 0.01f)
                    {
                        reported = (float)processed / total;
                        progress?.UpdateProgress(reported * 100f, null);
                    }
                }
            }

            // The profile's snapshot is deleted after both loops, whether or not they were
            // cancelled.
            store.DeleteSnapshot(ProfileName);
        }

        public void UpdateHost(Host host)
        {
            EnsureStoreAvailable();
            // Requires a session id. The host row is found by its database id, and every stored
            // column is rewritten from the host.
            if (!IsRunning)
                throw new SessionHasNotBeenPersistedException(ErrorMessages.HostUpdateNotPersisted());

            using (SessionFileStore.FileStoreTransaction files = OpenStoreSession().Open())
            {
                files.GetLatest().RunExclusive(conn =>
                {
                    using (SqliteTransaction transaction = conn.BeginTransaction())
                    {
                        HostUpdate update = files.GetLatest().GetCommand<HostUpdate>(true);
                        update.HostVersionIDPk.Value = host.GetDbId();
                        update.HostIpAddress.Value = host.IPAddress.ToString();
                        update.HostName.Value = host.HostName;
                        update.HostMacAddress.Value = host.GetMac();
                        update.HostTypeID.Value = host.HostID;
                        update.HostNicVendor.Value = host.GetVendor();
                        update.ExecuteNonQuery();
                        transaction?.Commit();
                    }
                });
            }
        }

        /// <summary>
        /// Updates the database with the id of the target host, inserting the host first if it is new.
        /// </summary>
        public void SaveTargetHost(Hosts hosts)
        {
            EnsureStoreAvailable();
            // Does nothing without a session id. This means CheckHostAccess on a session with no
            // id still marks it initialized without writing the target host.
            if (!IsRunning)
                return;

            using (SessionFileStore.FileStoreTransaction files = OpenStoreSession().Open())
            {
                files.GetLatest().RunExclusive(conn =>
                {
                    using (SqliteTransaction transaction = conn.BeginTransaction())
                    {
                        // A target host with no database id is first inserted in the same
                        // transaction. The update then stores hosts.TargetHost.GetDbId() for this
                        // session.
                        if (hosts.TargetHost.GetDbId() == 0)
                        {
                            HostInsert insert = files.GetLatest().GetCommand<HostInsert>(true);
                            InsertHost(insert, hosts.TargetHost, hosts);
                        }

                        using (SqliteCommand command = conn.CreateCommand())
                        {
                            command.CommandText = ErrorMessages.UpdateTargetHost();
                            command.Parameters.AddWithValue(ErrorMessages.TargetParam(), hosts.TargetHost.GetDbId());
                            command.Parameters.AddWithValue(ErrorMessages.SessionParam(), TimeoutTicks);
                            command.ExecuteNonQuery();
                            command.Parameters.Clear();
                        }

                        transaction?.Commit();
                    }
                });
            }
        }

        public void ApplyPersistenceMode(SessionPersistenceMode mode)
        {
            // The mode is stored in memory first. With an empty file set, neither the file nor the
            // store is written. Unlike the DNS and enabled setters, there is no session id check,
            // and the file is written with RunExclusive.
            PersistenceMode = mode;
            EnsureStoreAvailable();

            using (SessionFileStore.FileStoreTransaction files = OpenStoreSession().Open())
            {
                if (files.Count == 0)
                    return;

                files.GetLatest().RunExclusive(SavePersistenceMode);
                store.SetPersistenceMode(ProfileName, mode);
            }
        }

        public void RecordException(long timestamp, ExceptionBundle bundle)
        {
            // The record goes to the snapshot file that covers the date the exception occurred,
            // while timestamp is stored as given. Failures go to the error handler instead of the
            // caller.
            Item file = owner.GetSnapshotAt(ProfileName, BucketTime.ToStamp(bundle.DateTimeOccured));
            try
            {
                file.RunExclusive(conn =>
                {
                    using (SqliteTransaction transaction = conn.BeginTransaction())
                    {
                        ExceptionInsert insert = file.GetCommand<ExceptionInsert>(true);
                        insert.ExceptionData.Value = bundle.ToJson(Formatting.None);
                        insert.ExceptionDate.Value = timestamp;
                        insert.ExecuteNonQuery();
                        // The file's exception state is set to active in the same transaction.
                        // GetExceptions relies on that state to find files with records.
                        SchemaHelper.SetState(file, ErrorMessages.ExceptionStateKey(), ErrorMessages.ExceptionStateActive());
                        transaction?.Commit();
                    }
                });
            }
            catch (Exception ex)
            {
                errorHandler?.Invoke(ex);
            }
        }

        public List<ExceptionBundle> GetExceptions()
        {
            var exceptions = new List<ExceptionBundle>();
            var flagged = new List<Item>();
            SessionFileStore fileStore = store.FindSessionFile(ProfileName);
            if (fileStore == null)
                return exceptions;

            using (SessionFileStore.FileStoreTransaction files = fileStore.Open())
            {
                foreach (Item file in files)
                {
                    // Files are scanned in the file set's order. Files in the active state are
                    // collected, and the first file in the cleared state stops the scan, so files
                    // after it are not read.
                    string state = SchemaHelper.GetState(file, ErrorMessages.ExceptionStateKey());
                    if (!string.IsNullOrEmpty(state))
                    {
                        if (state == ErrorMessages.ExceptionStateActive())
                            flagged.Add(file);
                        else if (state == ErrorMessages.ExceptionStateCleared())
                            break;
                    }
                }

                if (!flagged.Any())
                    return exceptions;

                foreach (Item file in flagged)
                {
                    // A read or parse failure in one file is reported, and the remaining files are
                    // still read. Bundles parsed from that file before the failure are kept.
                    try
                    {
                        file.Run(conn =>
                        {
                            using (DatabaseReader reader = file.GetCommand<ExceptionSelect>(true).ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    string json = reader.GetString(reader.GetOrdinal(ErrorMessages.ExceptionColumn()));
                                    if (!string.IsNullOrEmpty(json))
                                    {
                                        try
                                        {
                                            ExceptionBundle bundle = JsonConvert.DeserializeObject<ExceptionBundle>(json);
                                            exceptions.Add(bundle);
                                        }
                                        catch (Exception ex)
                                        {
                                            throw new Exception(ErrorMessages.ExceptionParseFailed(), ex);
                                        }
                                    }
                                }
                            }
                        });
                    }
                    catch (Exception ex)
                    {
                        errorHandler?.Invoke(ex);
                    }
                }
            }

            return exceptions;
        }

        public void ClearExceptions()
        {
            SessionFileStore fileStore = store.FindSessionFile(ProfileName);
            if (fileStore == null)
                return;

            using (SessionFileStore.FileStoreTransaction files = fileStore.Open())
            {
                foreach (Item file in files)
                {
                    file.RunExclusive(conn =>
                    {
                        using (SqliteTransaction transaction = conn.BeginTransaction())
                        {
                            // Exception rows are cleared in every file. Every file except the
                            // latest is also marked cleared, and the latest keeps its current
                            // state.
                            file.GetCommand<ExceptionClear>(true).ExecuteNonQuery();
                            if (!ReferenceEquals(file, files.GetLatest()))
                                SchemaHelper.SetState(file, ErrorMessages.ExceptionStateKey(), ErrorMessages.ExceptionStateCleared());
                            transaction?.Commit();
                        }
                    });
                }
            }
        }

        public void RemoveException(long before)
        {
            SessionFileStore fileStore = store.FindSessionFile(ProfileName);
            if (fileStore == null)
                return;

            using (SessionFileStore.FileStoreTransaction files = fileStore.Open())
            {
                foreach (Item file in files)
                {
                    try
                    {
                        object oldest = file.Run<object>(conn =>
                        {
                            using (SqliteCommand command = conn.CreateCommand())
                            {
                                command.CommandText = ErrorMessages.SelectOldestException();
                                object value = command.ExecuteScalar();
                                command.Parameters.Clear();
                                return value;
                            }
                        });

                        // A file whose oldest stamp is NULL or later than before is skipped.
                        // Otherwise the rows before the cutoff are deleted. For example, a cutoff
                        // of 100 with an oldest stamp of 120 skips the file. A query with no row
                        // reads as 0 and goes on to the delete.
                        if (oldest == DBNull.Value)
                            continue;
                        if (Convert.ToInt64(oldest) > before)
                            continue;

                        file.RunExclusive(conn =>
                        {
                            using (SqliteTransaction transaction = conn.BeginTransaction())
                            {
                                ExceptionDelete delete = file.GetCommand<ExceptionDelete>(true);
                                delete.Before.Value = before;
                                delete.ExecuteNonQuery();
                                transaction?.Commit();
                            }
                        });
                    }
                    catch (Exception ex)
                    {
                        errorHandler?.Invoke(ex);
                    }
                }
            }
        }

        public void Stop()
        {
            // Mode, session id and Description are cleared in memory before anything else, so
            // IsRunning is false even if the delete fails.
            Mode = CollectorMode.None;
            SetSessionId(0L);
            Description = null;
            try
            {
                using (SessionFileStore.FileStoreTransaction files = OpenStoreSession().Open())
                {
                    // DeleteSession runs on the latest file. If it fails, the failure goes to the
                    // error handler and the store's session row is still deleted.
                    files.GetLatest().RunExclusive(DeleteSession);
                }
            }
            catch (Exception ex)
            {
                errorHandler?.Invoke(ex);
            }
            store.DeleteSessionRow(ProfileName);
        }

        public void PruneBefore(long value)
        {
            using (SessionFileStore.FileStoreTransaction files = OpenStoreSession().Open())
            {
                files.GetLatest().RunExclusive(conn =>
                {
                    using (SqliteTransaction transaction = conn.BeginTransaction())
                    using (SqliteCommand command = conn.CreateCommand())
                    {
                        // Only the samples table's sequence is set to value. No sample rows are
                        // touched here.
                        command.CommandText = ErrorMessages.ResetSequence();
                        command.Parameters.AddWithValue(ErrorMessages.ValueParam(), value);
                        command.Parameters.AddWithValue(ErrorMessages.NameParam(), ErrorMessages.SamplesTable());
                        command.ExecuteNonQuery();
                        transaction?.Commit();
                    }
                });
            }
        }

        /// <summary>
        /// Initializes the table definitions and columns of session databases.
        /// </summary>
        static RecordingSession()
        {
            // Runs once, before the first use of the type, so the static fields are ready before
            // any instance exists.
            DefaultSchemaVersion = TargetSchemaVersion;
            MinimumSchemaVersion = BaseSchemaVersion;

            // Seven definitions are built in this order, each with its table and key columns. The
            // last three are also marked unique.
            var definitions = new List<SessionTableDefinition>();

            var routes = new SessionTableDefinition();
            routes.SetTable(ErrorMessages.RoutesTable());
            routes.Columns().Add(ErrorMessages.RouteSessionColumn());
            definitions.Add(routes);

            var routeHops = new SessionTableDefinition();
            routeHops.SetTable(ErrorMessages.RouteHopsTable());
            routeHops.Columns().Add(ErrorMessages.HopRouteColumn());
            definitions.Add(routeHops);

            var samples = new SessionTableDefinition();
            samples.SetTable(ErrorMessages.SamplesTable());
            samples.Columns().Add(ErrorMessages.SampleTimeColumn());
            definitions.Add(samples);

            var hosts = new SessionTableDefinition();
            hosts.SetTable(ErrorMessages.HostsTable());
            hosts.Columns().Add(ErrorMessages.HostAddressColumn());
            definitions.Add(hosts);

            var metadata = new SessionTableDefinition();
            metadata.SetTable(ErrorMessages.MetadataTable());
            metadata.Columns().Add(ErrorMessages.SessionKey());
            metadata.Columns().Add(ErrorMessages.MetadataKeyColumn());
            metadata.SetUnique(true);
            definitions.Add(metadata);

            var state = new SessionTableDefinition();
            state.SetTable(ErrorMessages.StateTable());
            state.Columns().Add(ErrorMessages.StateSessionColumn());
            state.Columns().Add(ErrorMessages.StateKeyColumn());
            state.SetUnique(true);
            definitions.Add(state);

            var statistics = new SessionTableDefinition();
            statistics.SetTable(ErrorMessages.StatisticsTable());
            statistics.Columns().Add(ErrorMessages.StatisticsSessionColumn());
            statistics.Columns().Add(ErrorMessages.StatisticsKeyColumn());
            statistics.SetUnique(true);
            definitions.Add(statistics);

            TableDefinitions = definitions;

            // Twelve tables are listed. The collection initializer calls Add, so if two table
            // names returned the same string, type initialization would throw.
            TableColumns = new Dictionary<string, string[]>()
            {
                { ErrorMessages.SessionsTable(), new string[] {
                    ErrorMessages.IdColumn(),
                    ErrorMessages.SessionsColumn1(),
                    ErrorMessages.SessionsColumn2(),
                    ErrorMessages.SessionsColumn3(),
                    ErrorMessages.SessionsColumn4(),
                    ErrorMessages.SessionsColumn5(),
                    ErrorMessages.SessionsColumn6(),
                    ErrorMessages.SessionsColumn7(),
                    ErrorMessages.SessionsColumn8(),
                    ErrorMessages.SessionsColumn9(),
                    ErrorMessages.SessionsColumn10(),
                    ErrorMessages.SessionsColumn11(),
                    ErrorMessages.SessionsColumn12(),
                    ErrorMessages.SessionsColumn13()
                }},
                { ErrorMessages.HostsTable(), new string[] {
                    ErrorMessages.IdColumn(),
                    ErrorMessages.HostsColumn1(),
                    ErrorMessages.HostsColumn2()
                }},
                { ErrorMessages.SamplesTable(), new string[] {
                    ErrorMessages.IdColumn(),
                    ErrorMessages.RouteIdColumn(),
                    ErrorMessages.SamplesColumn2(),
                    ErrorMessages.SamplesColumn3()
                }},
                { ErrorMessages.RouteHopsTable(), new string[] {
                    ErrorMessages.RouteIdColumn(),
                    ErrorMessages.RouteHopsColumn1(),
                    ErrorMessages.RouteHopsColumn2()
                }},
                { ErrorMessages.RoutesTable(), new string[] {
                    ErrorMessages.IdColumn(),
                    ErrorMessages.RoutesColumn1(),
                    ErrorMessages.RoutesColumn2(),
                    ErrorMessages.RoutesColumn3(),
                    ErrorMessages.RoutesColumn4(),
                    ErrorMessages.RoutesColumn5()
                }},
                { ErrorMessages.CommentsTable(), new string[] {
                    ErrorMessages.KeyColumn(),
                    ErrorMessages.SessionIdColumn(),
                    ErrorMessages.CommentsColumn1(),
                    ErrorMessages.CommentsColumn2(),
                    ErrorMessages.CommentsColumn3(),
                    ErrorMessages.CommentsColumn4(),
                    ErrorMessages.CommentsColumn5()
                }},
                { ErrorMessages.ExceptionsTable(), new string[] {
                    ErrorMessages.KeyColumn(),
                    ErrorMessages.ExceptionsColumn1(),
                    ErrorMessages.ExceptionsColumn2(),
                    ErrorMessages.ExceptionsColumn3()
                }},
                { ErrorMessages.MetadataTable(), new string[] {
                    ErrorMessages.KeyColumn(),
                    ErrorMessages.SessionIdColumn(),
                    ErrorMessages.MetadataColumn1()
                }},
                { ErrorMessages.StateTable(), new string[] {
                    ErrorMessages.KeyColumn(),
                    ErrorMessages.StateColumn1(),
                    ErrorMessages.StateColumn2()
                }},
                { ErrorMessages.StatisticsTable(), new string[] {
                    ErrorMessages.KeyColumn(),
                    ErrorMessages.StatisticsColumn1(),
                    ErrorMessages.StatisticsColumn2(),
                    ErrorMessages.StatisticsColumn3(),
                    ErrorMessages.StatisticsColumn4(),
                    ErrorMessages.StatisticsColumn5(),
                    ErrorMessages.StatisticsColumn6(),
                    ErrorMessages.StatisticsColumn7(),
                    ErrorMessages.StatisticsColumn8(),
                    ErrorMessages.StatisticsColumn9(),
                    ErrorMessages.StatisticsColumn10()
                }},
                { ErrorMessages.SettingsTable(), new string[] {
                    ErrorMessages.SettingsColumn1(),
                    ErrorMessages.SettingsColumn2()
                }},
                { ErrorMessages.EventsTable(), new string[] {
                    ErrorMessages.KeyColumn(),
                    ErrorMessages.EventsColumn1(),
                    ErrorMessages.EventsColumn2()
                }}
            };
        }

        private void SaveSessionInfo(SqliteConnection connection)
        {
            using (SqliteTransaction transaction = connection.BeginTransaction())
            using (SqliteCommand command = connection.CreateCommand())
            {
                // Updates the session row keyed by TimeoutTicks inside its own transaction, with
                // the enum values written as integers and the enabled flag as 1 or 0.
                command.CommandText = ErrorMessages.UpdateSessionInfo();
                command.Parameters.AddWithValue(ErrorMessages.ModeParam(), (int)Mode);
                command.Parameters.AddWithValue(ErrorMessages.PersistenceParam(), (int)PersistenceMode);
                command.Parameters.AddWithValue(ErrorMessages.DnsParam(), (int)DynamicDns);
                command.Parameters.AddWithValue(ErrorMessages.EnabledParam(), Enabled ? 1 : 0);
                command.Parameters.AddWithValue(ErrorMessages.SummaryParam(), Summary);
                command.Parameters.AddWithValue(ErrorMessages.ProfileParam(), ProfileName);
                command.Parameters.AddWithValue(ErrorMessages.IdParam(), TimeoutTicks);
                command.ExecuteNonQuery();
                transaction?.Commit();
            }
        }

        private void SaveDynamicDns(SqliteConnection connection)
        {
            using (SqliteCommand command = connection.CreateCommand())
            {
                // Writes the DNS mode for the current session id without a transaction of its own.
                // The caller's Run decides which file's connection is used.
                command.CommandText = ErrorMessages.UpdateDns();
                command.Parameters.AddWithValue(ErrorMessages.DnsParam(), (int)DynamicDns);
                command.Parameters.AddWithValue(ErrorMessages.SessionParam(), TimeoutTicks);
                command.ExecuteNonQuery();
                command.Parameters.Clear();
            }
        }

        private void SaveEnabled(SqliteConnection connection)
        {
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = ErrorMessages.UpdateEnabled();
                command.Parameters.AddWithValue(ErrorMessages.EnabledParam(), Enabled ? 1 : 0);
                command.Parameters.AddWithValue(ErrorMessages.SessionParam(), TimeoutTicks);
                command.ExecuteNonQuery();
                command.Parameters.Clear();
            }
        }

        private void SavePersistenceMode(SqliteConnection connection)
        {
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = ErrorMessages.UpdatePersistence();
                command.Parameters.AddWithValue(ErrorMessages.PersistenceParam(), (int)PersistenceMode);
                command.Parameters.AddWithValue(ErrorMessages.SessionParam(), TimeoutTicks);
                command.ExecuteNonQuery();
                command.Parameters.Clear();
            }
        }

        private void DeleteSession(SqliteConnection connection)
        {
            using (SqliteTransaction transaction = connection.BeginTransaction())
            using (SqliteCommand command = connection.CreateCommand())
            {
                // The profile name is written into the statement text with its quotes escaped, and
                // is also bound as a parameter. A null name adds nothing to the text.
                command.CommandText = ErrorMessages.DeleteSessionPrefix() + ProfileName?.Replace(ErrorMessages.Quote(), ErrorMessages.EscapedQuote()) + ErrorMessages.Quote();
                command.Parameters.AddWithValue(ErrorMessages.SessionNameParam(), ProfileName);
                command.ExecuteNonQuery();
                transaction?.Commit();
            }
        }
    }
}
