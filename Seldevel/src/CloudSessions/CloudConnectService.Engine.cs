using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Collectors;
using Microsoft.Data.Sqlite;
using Seldevel.Controller;
using Seldevel.Licensing;
using Seldevel.Model;
using Seldevel.PacketGenerator;
using Seldevel.Persistence;
using Seldevel.Settings;
using Sessions;
using Utils;

namespace CloudSessions {
    /// <summary>
    /// The engine's life, its collectors, its stored sessions and its files.
    /// </summary>
    public partial class CloudConnectService {
        /// <summary>
        /// The most samples one PP2 export holds.
        /// </summary>
        private const int MaxExportSampleCount = 1000000;

        private readonly LocalAgent _agent = new LocalAgent();
        private readonly ConcurrentDictionary<string, ProgressInfo> progressInfos = new ConcurrentDictionary<string, ProgressInfo>();
        private ProgressInfo aggregationProcess;

        private ISettingsStore Core {
            get { return settingStorage; }
        }

        /// <summary>
        /// Starts the engine on the settings: the instrument that sends every collector's probes,
        /// the hub client, the session store in the data folder (or the custom database folder), and
        /// the cleaner that trims the collectors' samples, and the squad that ran last. The store may
        /// fail to open; the engine then runs without persistence and IsPersistenceInitialized says so.
        /// </summary>
        public CloudConnectService(SettingStorage settings) {
            settingStorage = settings;
            collectors = new ConcurrentDictionary<String, CollectorRecord>();
            packetGenerator = new PacketTypeKind();
            _magnetoClient = new MagHubService();
            timerSource = new TimerSource();
            string folder = GetCustomDataFolder();
            try {
                persistenceContext = Seldevel.Persistence.Sqlite.SessionStore.OpenSessionStore<SQLitePCL.SQLite3Provider_e_sqlite3>(
                    () => settings.GetServerSettings().FlexStoragePeriod, string.IsNullOrEmpty(folder) ? settings.DataFolder : folder, false, null, OnError);
            }
            catch (Exception e) {
                OnError(e);
            }
            collectorCleaner = new CollectorCleaner(timerSource.Cancellation, timerSource.Tick, OnError,
                () => licenseStatusProvider?.Invoke() ?? LicenseStatusMode.Free, () => collectors.Values.ToArray());
            OpenLastSquad();
        }

        /// <summary>
        /// Closes the squad down (every collector), stops the cleaner and the instrument and closes
        /// the store.
        /// </summary>
        public void Dispose() {
            CloseDownSquad();
            timerSource.Stop();
            packetGenerator.Stop();
            persistenceContext?.Dispose();
        }

        internal void OnError(Exception e) {
            errorRaised?.Invoke(e);
        }

        internal void OnCollectorStatus(ICollectorStatusEventArgs args) {
            collectionStatus?.Invoke(args);
        }

        internal ServerConfiguration GetServerConfiguration(string configID) {
            return settingStorage.GetServerConfiguration(configID);
        }

        internal ProgressInfo GetProgressInfo(string loaderID) {
            ProgressInfo progress = null;
            if (loaderID != null)
                progressInfos.TryGetValue(loaderID, out progress);
            return progress;
        }

        public string GetServerVersion() {
            return typeof(CloudConnectService).Assembly.GetName().Version.ToString();
        }

        /// <summary>
        /// The database folder the settings name; null or empty when the data folder is used.
        /// </summary>
        public string GetCustomDataFolder() {
            return settingStorage.GetServerSettings().DatabaseFolder;
        }

        /// <summary>
        /// What SQLite's integrity check reports for the sessions database; nothing without a store.
        /// </summary>
        public string[] GetDatabaseIntegrity() {
            if (persistenceContext == null)
                return new string[0];
            try {
                using (SqliteConnection connection = Seldevel.Persistence.Sqlite.SessionStore.CreateConnection(Path.Combine(Seldevel.Persistence.Sqlite.SessionStore.DataFolder, Resources2.ErrorMessages.SessionsDatabaseFile)))
                using (SqliteCommand command = connection.CreateCommand()) {
                    connection.Open();
                    command.CommandText = "PRAGMA integrity_check";
                    using (SqliteDataReader reader = command.ExecuteReader()) {
                        var lines = new System.Collections.Generic.List<string>();
                        while (reader.Read())
                            lines.Add(reader.GetString(0));
                        return lines.ToArray();
                    }
                }
            }
            catch (Exception e) {
                return new[] { e.Message };
            }
        }

        /// <summary>
        /// Throws, so a client can see how an exception of the engine reaches it.
        /// </summary>
        public void ThrowTextException() {
            throw new InvalidOperationException(GetServerVersion());
        }

        public void CloseCollectors() {
            foreach (CollectorRecord record in collectors.Values)
                record.Close(true);
            collectors.Clear();
        }

        /// <summary>
        /// Closes the collectors of ad-hoc sessions.
        /// </summary>
        public void CloseAdHocsSessions() {
            foreach (CollectorRecord record in collectors.Values.Where(r => r.GetPersistenceMode() == SessionPersistenceMode.AdHoc).ToArray())
                CloseCollector(record.CollectorID);
        }

        /// <summary>
        /// Counts one more load of every stored ad-hoc session; a session loaded deleteThreshold
        /// times is deleted. Without blocking it runs in the background.
        /// </summary>
        public void IncrementAdHocLoadCycles(int deleteThreshold, bool blocking = true) {
            Action increment = () => {
                foreach (ISessionSnapshot snapshot in GetAllStoredSessions().Where(s => s.PersistenceMode == SessionPersistenceMode.AdHoc)) {
                    if (snapshot.AdHocLoadCycles + 1 >= deleteThreshold)
                        DeleteSession(snapshot.SessionID);
                    else
                        persistenceContext.IncrementLoadCycles(snapshot.SessionID);
                }
            };
            if (blocking)
                increment();
            else
                BackgroundTasks.Forget(Task.Run(increment), OnError);
        }

        public void PauseAllRunningCollectors() {
            foreach (CollectorRecord record in collectors.Values.Where(r => r.GetStatus() == CollectorStatus.Running))
                record.Pause();
        }

        #region Collectors

        private CollectorRecord GetCollector(string collectorID) {
            CollectorRecord record;
            if (!collectors.TryGetValue(collectorID, out record))
                throw new System.Collections.Generic.KeyNotFoundException(collectorID);
            return record;
        }

        /// <summary>
        /// Makes a collector for the target with a session of its own in the store (when there is
        /// one), registers it and, with autoStart, starts it. An empty session ID gets a new one.
        /// </summary>
        private CollectorRecord CreateCollector(string targetDescription, IPAddress targetIP, string targetHostname, string configID, TimeSpan traceInterval, string sessionID, long hubSessionID, CollectorMode mode, string magnetoUniqueID, string sentinelUniqueID, long hubSentinelID, bool autoStart) {
            if (string.IsNullOrEmpty(sessionID))
                sessionID = Guid.NewGuid().ToString();
            string collectorID = Guid.NewGuid().ToString();
            configID = settingStorage.GetServerConfiguration(configID).ID;
            ICollectorSession session = persistenceContext?.CreateSession(sessionID, targetDescription, collectorID, targetDescription, hubSentinelID, hubSessionID, mode);
            var record = new CollectorRecord(this, collectorID, sessionID, session, targetDescription, new Host(targetHostname, targetIP, null),
                configID, traceInterval, mode, sentinelUniqueID, magnetoUniqueID, hubSentinelID, false);
            return AddCollector(record, autoStart);
        }

        private CollectorRecord AddCollector(CollectorRecord record, bool autoStart) {
            collectors[record.CollectorID] = record;
            entryAdded?.Invoke(record);
            OnCollectorStatus(new CollectorStatusEventArgs { CollectorID = record.CollectorID, Action = CollectorAction.Initialized, NewStatus = record.GetStatus() });
            if (record.HasBeenPersisted())
                sessionPersistenceUpdated?.Invoke(new SessionPersistenceUpdateArgs { UpdateType = SessionPersistenceUpdateType.Added, SessionID = record.SessionID });
            if (autoStart)
                record.Start();
            return record;
        }

        public string CreateNewTrace(string targetDescription, IPAddress targetIP, string targetHostname, string configID, TimeSpan traceInterval, string newSessionID, bool autoStart) {
            return CreateCollector(targetDescription, targetIP, targetHostname, configID, traceInterval, newSessionID, 0L, CollectorMode.Local, null, null, 0L, autoStart).GetCollectorId();
        }

        public Task<string> CreateNewTraceAsync(string targetDescription, IPAddress targetIP, string targetHostname, string configID, TimeSpan traceInterval, string newSessionID, bool autoStart) {
            return Task.Run(() => CreateNewTrace(targetDescription, targetIP, targetHostname, configID, traceInterval, newSessionID, autoStart));
        }

        /// <summary>
        /// Opens a stored session in a collector (not started); a session already open gives its
        /// collector. Its samples are read in by the aggregation process.
        /// </summary>
        public string LoadSession(string sessionID) {
            string collectorID = GetCollectorIDBySessionID(sessionID);
            if (collectorID != null)
                return collectorID;
            if (persistenceContext == null)
                throw new InvalidOperationException(sessionID);
            ICollectorSession session = persistenceContext.OpenSession(sessionID, false);
            var record = new CollectorRecord(this, Guid.NewGuid().ToString(), sessionID, session, session.Summary, null,
                settingStorage.GetServerConfiguration().ID, TimeSpan.Zero, session.Mode, null, null, 0L, false);
            AddCollector(record, false);
            Task.Run(() => Aggregate(record));
            return record.CollectorID;
        }

        /// <summary>
        /// Runs a collector's aggregation, telling clients when it starts and ends.
        /// </summary>
        private void Aggregate(CollectorRecord record) {
            aggregationProcess = new ProgressInfo(record.CollectorID);
            aggregationProcessStateChanged?.Invoke(new AggregationProcessState { Started = true });
            try {
                record.ProcessSampleSetAggregation(aggregationProcess);
            }
            catch (Exception e) {
                OnError(e);
            }
            finally {
                aggregationProcess = null;
                aggregationProcessStateChanged?.Invoke(new AggregationProcessState { Started = false });
            }
        }

        public IProgressInfo GetAggregationProcessInfo() {
            return aggregationProcess;
        }

        /// <summary>
        /// A progress handle that the loader ID of later calls reports on.
        /// </summary>
        public IProgressInfo CreateProgressInfo() {
            var progress = new ProgressInfo(Guid.NewGuid().ToString());
            progressInfos[progress.LoaderID] = progress;
            return progress;
        }

        public ICollector GetCollectorByID(string collectorID) {
            CollectorRecord record;
            return collectorID != null && collectors.TryGetValue(collectorID, out record) ? record : null;
        }

        public Task<ICollector> GetCollectorByIDAsync(string collectorID) {
            return Task.FromResult(GetCollectorByID(collectorID));
        }

        public string GetCollectorIDBySessionID(string sessionID) {
            return collectors.Values.FirstOrDefault(r => r.SessionID == sessionID)?.CollectorID;
        }

        public bool ContainsCollectorKey(string collectorID) {
            return collectors.ContainsKey(collectorID);
        }

        public bool HasAnyCollectors() {
            return !collectors.IsEmpty;
        }

        public int CollectorCount() {
            return collectors.Count;
        }

        public void CloseCollector(string collectorID) {
            CollectorRecord record;
            if (collectors.TryRemove(collectorID, out record))
                record.Close(false);
        }

        public int RunningCollectorCount() {
            return collectors.Values.Count(r => r.GetStatus() == CollectorStatus.Running);
        }

        public string[] GetRunningCollectorsIDs() {
            return collectors.Values.Where(r => r.GetStatus() == CollectorStatus.Running).Select(r => r.CollectorID).ToArray();
        }

        public ICollectorSessionData[] GetCollectorSessionData() {
            return collectors.Values.Select(r => (ICollectorSessionData)new CollectorSessionData { CollectorID = r.CollectorID, SessionID = r.SessionID }).ToArray();
        }

        #endregion

        #region Stored sessions

        public ISessionSnapshot[] GetAllStoredSessions() {
            return persistenceContext?.GetSnapshots() ?? new ISessionSnapshot[0];
        }

        public bool HasStoredSessions() {
            return GetAllStoredSessions().Length > 0;
        }

        public ISessionSnapshot GetStoredSessionSnapshot(string sessionID) {
            return persistenceContext?.GetSnapshot(sessionID);
        }

        /// <summary>
        /// The samples the store holds for the session; without a store, those its collector holds.
        /// </summary>
        public Task<long> GetSampleCountForSession(string sessionID) {
            if (persistenceContext != null)
                return persistenceContext.GetSessionSizeAsync(sessionID);
            CollectorRecord record = collectors.Values.FirstOrDefault(r => r.SessionID == sessionID);
            return Task.FromResult(record == null ? 0L : record.GetStore().Samples().Count);
        }

        /// <summary>
        /// Closes the collector of the session, if one is open, and deletes the stored session.
        /// </summary>
        public string DeleteSession(string sessionID) {
            string collectorID = GetCollectorIDBySessionID(sessionID);
            if (collectorID != null)
                CloseCollector(collectorID);
            string result = persistenceContext != null ? persistenceContext.ForgetSession(sessionID) : sessionID;
            sessionPersistenceUpdated?.Invoke(new SessionPersistenceUpdateArgs { UpdateType = SessionPersistenceUpdateType.Deleted, SessionID = sessionID });
            return result;
        }

        /// <summary>
        /// The stored sessions traced by a remote agent that no collector holds.
        /// </summary>
        public Task<ISessionSnapshot[]> GetUnloadedMagnetoSessions() {
            return Task.Run(() => GetAllStoredSessions()
                .Where(s => s.CollectorMode == CollectorMode.Magneto && GetCollectorIDBySessionID(s.SessionID) == null).ToArray());
        }

        public long? GetLegacySessionFileSize() {
            return Seldevel.Persistence.Sqlite.SessionStore.GetSessionsFileSize();
        }

        public byte[] GetMasterDataFileCopy() {
            return persistenceContext?.GetStoreImage();
        }

        public void StartFlexMigration(bool bEnabled) {
            ServerSettings settings = settingStorage.GetServerSettings();
            settings.FlexMigrationEnabled = bEnabled;
            settingStorage.SaveServerSettings(settings);
        }

        #endregion

        #region Files

        /// <summary>
        /// Makes a collector (not started) of the samples of a PP2 file, at most numOfSamples of the
        /// newest (all for 0 or less); with importToDB they are also written to a new stored session.
        /// </summary>
        public string LoadPP2(byte[] fileBytes, string loaderID, int numOfSamples, bool importToDB, string newCollectorID, string targetDescription, bool bWorkspace = false) {
            var file = new MetadataReader(fileBytes);
            IPAddress address;
            if (!IPAddress.TryParse(file.Metadata.TargetIP, out address))
                address = IPAddress.None;
            string description = string.IsNullOrEmpty(targetDescription) ? file.Metadata.OriginalTarget : targetDescription;
            string sessionID = Guid.NewGuid().ToString();
            string collectorID = string.IsNullOrEmpty(newCollectorID) ? Guid.NewGuid().ToString() : newCollectorID;
            ICollectorSession session = importToDB ? persistenceContext?.CreateSession(sessionID, description, collectorID, description, 0L, 0L, CollectorMode.Local) : null;
            var record = new CollectorRecord(this, collectorID, sessionID, session, description, new Host(file.Metadata.TargetName, address, file.Metadata.OriginalTarget),
                settingStorage.GetServerConfiguration().ID, TimeSpan.Zero, CollectorMode.Local, null, null, 0L, false);
            record.Import(file, numOfSamples);
            AddCollector(record, false);
            if (importToDB)
                record.PersistEntities(loaderID);
            return collectorID;
        }

        public string LoadPPSample(string filePath, string loaderID) {
            return LoadPP2(File.ReadAllBytes(filePath), loaderID, -1, false, null, null);
        }

        /// <summary>
        /// Writes the collector's samples as CSV to the stream, which stays open.
        /// </summary>
        public void SaveCsv(string collectorID, Stream csvDataStream, bool wideFormat = false, string dateFormat = "u", FocusRange focusRange = null) {
            string csv = GetCollector(collectorID).GetCsvString(wideFormat, dateFormat, focusRange?.GetStart() ?? 0L, focusRange?.GetEnd() ?? 0L);
            using (var writer = new StreamWriter(csvDataStream, new UTF8Encoding(false), 4096, true))
                writer.Write(csv);
        }

        #endregion
    }
}
