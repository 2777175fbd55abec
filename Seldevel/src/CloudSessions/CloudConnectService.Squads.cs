using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Seldevel.Controller;
using Seldevel.Model;
using Seldevel.Persistence;
using Seldevel.Settings;
using Sessions;
using Utils;

namespace CloudSessions {
    /// <summary>
    /// Squads (workspaces) and their summaries (target groups). One squad runs: runningSquad; the
    /// store's SessionCleaner keeps the squads, the sessions of each and its summaries. Without a
    /// store the running squad and its summaries live as long as the engine, and no other squad
    /// can be found.
    /// </summary>
    public partial class CloudConnectService {
        private readonly object squadSync = new object();

        private SessionCleaner Cleaner {
            get { return persistenceContext?.GetStoreStatistics(); }
        }

        /// <summary>
        /// The summaries of the running squad; used under squadSync.
        /// </summary>
        private List<SessionSummary> Summaries {
            get { return squadSummaries ?? (squadSummaries = new List<SessionSummary>()); }
        }

        private SessionSummary[] SummaryArray() {
            lock (squadSync)
                return Summaries.ToArray();
        }

        /// <summary>
        /// Opens the squad that ran last, unless the settings say not to; when it can't be opened,
        /// a new one starts. A deleted session leaves the summaries.
        /// </summary>
        private void OpenLastSquad() {
            SessionPersistenceUpdated += args => {
                if (args.UpdateType == SessionPersistenceUpdateType.Deleted)
                    foreach (SessionSummary summary in SummaryArray())
                        summary.RemoveAllHostsFromSession(args.SessionID);
            };
            ServerSettings settings = Core.GetServerSettings();
            if (settings.DisableOpenLastSquad || OpenSquad(settings.LastSquadGuid).Result.Status != OpenSquadResultStatus.Success)
                StartNewSquad(null);
        }

        #region Squads

        public ISquad[] GetAllStoredSquads() {
            return Cleaner?.GetSquads() ?? new ISquad[0];
        }

        public Task<ISquad[]> GetAllStoredSquadsAsync() {
            return Task.Run(() => GetAllStoredSquads());
        }

        public ISquad GetRunningSquad() {
            return runningSquad;
        }

        public Task<ISquad> GetRunningSquadAsync() {
            return Task.FromResult(GetRunningSquad());
        }

        public bool IsRunningSquadUsingCustomHostValues() {
            return collectors.Values.Any(r => r.IsUsingCustomColumnValues());
        }

        /// <summary>
        /// The running squad or a stored one; null for an unknown or malformed Guid.
        /// </summary>
        private ISquad FindSquad(string squadGuid) {
            Guid guid;
            if (!Guid.TryParse(squadGuid, out guid))
                return null;
            ISquad running = runningSquad;
            return running != null && running.Guid == guid ? running : GetAllStoredSquads().FirstOrDefault(s => s.Guid == guid);
        }

        /// <summary>
        /// Closes the running squad down and runs a new one.
        /// </summary>
        public Task<ISquad> StartNewSquad(string description) {
            CloseDownSquad();
            var squad = new Squad { Guid = Guid.NewGuid(), CreatedTimestamp = Clock.UtcNow, Description = description, IsNewlyCreated = true };
            RunSquad(squad);
            return Task.FromResult<ISquad>(squad);
        }

        private void RunSquad(ISquad squad) {
            squad.IsCurrentlyRunning = true;
            Cleaner?.SaveSquad(squad);
            lock (squadSync)
                runningSquad = squad;
            ServerSettings settings = Core.GetServerSettings();
            settings.LastSquadGuid = squad.Guid.ToString();
            Core.SaveServerSettings(settings);
            squadListUpdated?.Invoke();
            squadStartedRunning?.Invoke(squad);
        }

        public void RenameSquad(string description) {
            ISquad squad = runningSquad;
            if (squad != null)
                Rename(squad, description);
        }

        public void RenameOtherSquad(string squadGuid, string description) {
            Rename(FindSquad(squadGuid) ?? throw new KeyNotFoundException(squadGuid), description);
        }

        private void Rename(ISquad squad, string description) {
            squad.Description = description;
            Cleaner?.SaveSquad(squad);
            squadListUpdated?.Invoke();
        }

        /// <summary>
        /// Closes the running squad down and opens the stored one: its sessions in collectors, each
        /// with its configuration and interval and started if it ran, and its summaries.
        /// </summary>
        public Task<OpenSquadResult> OpenSquad(string squadGuid) {
            ISquad squad = FindSquad(squadGuid);
            if (squad == null)
                return Task.FromResult(new OpenSquadResult { Status = OpenSquadResultStatus.SquadNotFound });
            if (squad == runningSquad)
                return Task.FromResult(new OpenSquadResult { Status = OpenSquadResultStatus.AlreadyOpen });
            CloseDownSquad();
            SessionCleaner cleaner = Cleaner;
            foreach (ISquadSession stored in cleaner.GetSquadSessions(squad.DbID)) {
                try {
                    ICollector collector = GetCollectorByID(LoadSession(stored.SessionID));
                    if (!string.IsNullOrEmpty(stored.ConfigID))
                        collector.SetConfiguration(stored.ConfigID);
                    if (stored.TraceInterval > 0)
                        collector.SetTraceInterval(TimeSpan.FromMilliseconds(stored.TraceInterval));
                    if (stored.RunningState == (int)CollectorStatus.Running)
                        collector.Start();
                }
                catch (Exception e) {
                    OnError(e);
                }
            }
            foreach (SessionSummary summary in cleaner.GetSummaries(squad.DbID).OfType<SessionSummary>()) {
                summary.Reload();
                lock (squadSync)
                    Summaries.Add(summary);
            }
            squad.IsNewlyCreated = false;
            RunSquad(squad);
            return Task.FromResult(new OpenSquadResult { Status = OpenSquadResultStatus.Success });
        }

        /// <summary>
        /// Stores the running squad's sessions with their state, closes the collectors and lets go
        /// of the summaries; then no squad runs.
        /// </summary>
        public void CloseDownSquad() {
            ISquad squad;
            SessionSummary[] summaries;
            lock (squadSync) {
                squad = runningSquad;
                runningSquad = null;
                summaries = SummaryArray();
                Summaries.Clear();
            }
            SessionCleaner cleaner = Cleaner;
            if (squad != null && cleaner != null) {
                cleaner.DeleteSquadSessions(squad.DbID);
                foreach (CollectorRecord record in collectors.Values.Where(r => r.HasBeenPersisted()))
                    cleaner.SaveSquadSession(new SquadSession { SessionID = record.SessionID, SquadDbID = squad.DbID, ConfigID = record.GetConfigurationID(),
                        TraceInterval = (int)record.GetTraceInterval().TotalMilliseconds, RunningState = (int)record.GetStatus(), SentinelID = record.SentinelID });
            }
            CloseCollectors();
            foreach (SessionSummary summary in summaries)
                summary.Dispose();
            if (squad == null)
                return;
            squad.IsCurrentlyRunning = false;
            cleaner?.SaveSquad(squad);
            squadListUpdated?.Invoke();
        }

        /// <summary>
        /// Deletes the stored squad with its sessions and summaries; the running one is closed down
        /// first. An unknown squad is left alone.
        /// </summary>
        public void DeleteSquad(string squadGuid) {
            ISquad squad = FindSquad(squadGuid);
            if (squad == null)
                return;
            if (squad == runningSquad)
                CloseDownSquad();
            SessionCleaner cleaner = Cleaner;
            if (cleaner != null) {
                foreach (ISquadSummary summary in cleaner.GetSummaries(squad.DbID)) {
                    cleaner.DeleteSummaryEntries(summary.DbID);
                    cleaner.DeleteSummary(summary.DbID);
                }
                cleaner.DeleteSquadSessions(squad.DbID);
                cleaner.DeleteSquad(squad.DbID);
            }
            squadListUpdated?.Invoke();
        }

        #endregion

        #region Summaries

        /// <summary>
        /// The summary of all targets: made on first use, it follows every collector from then on.
        /// </summary>
        public ISummary GetAllTargetsSummary() {
            lock (squadSync) {
                if (allTargetsSummary == null) {
                    allTargetsSummary = new SessionSummary(this, null, true);
                    EntryAdded += OnCollectorAdded;
                    foreach (CollectorRecord record in collectors.Values)
                        OnCollectorAdded(record);
                }
                return allTargetsSummary;
            }
        }

        private void OnCollectorAdded(CollectorRecord record) {
            if (record.TargetHost != null)
                allTargetsSummary.AddHost(record.CollectorID, record.TargetHost.HostID);
        }

        /// <summary>
        /// A new summary of the running squad.
        /// </summary>
        public ISummary CreateNewSummary(string description) {
            var summary = new SessionSummary(this, description, false) { SquadDbID = runningSquad?.DbID ?? 0 };
            lock (squadSync)
                Summaries.Add(summary);
            SaveSummary(summary);
            summaryListUpdated?.Invoke();
            return summary;
        }

        /// <summary>
        /// A new summary named by the lowest number no summary has as its name.
        /// </summary>
        public ISummary CreateNewSummaryAutoNamed() {
            string[] names = SummaryArray().Select(s => s.Name).ToArray();
            int number = 1;
            while (names.Contains(number.ToString(CultureInfo.CurrentCulture)))
                number++;
            return CreateNewSummary(number.ToString(CultureInfo.CurrentCulture));
        }

        /// <summary>
        /// The summary of all targets first, then those of the running squad.
        /// </summary>
        public List<ISummaryDetails> GetAllSummaryDetails() {
            var details = new List<ISummaryDetails> { (ISummaryDetails)GetAllTargetsSummary() };
            lock (squadSync)
                details.AddRange(Summaries);
            return details;
        }

        public ISummary FindSummaryByUniqueID(string summaryUniqueID) {
            lock (squadSync) {
                if (allTargetsSummary != null && allTargetsSummary.UniqueID == summaryUniqueID)
                    return allTargetsSummary;
                return Summaries.FirstOrDefault(s => s.UniqueID == summaryUniqueID);
            }
        }

        public void AddHostToSummary(string summaryUniqueID, string collectorID, int hostID) {
            (FindSummaryByUniqueID(summaryUniqueID) ?? throw new KeyNotFoundException(summaryUniqueID)).AddHost(collectorID, hostID);
        }

        public void RenameSummary(string summaryName, string summaryUniqueID) {
            (FindSummaryByUniqueID(summaryUniqueID) ?? throw new KeyNotFoundException(summaryUniqueID)).SetName(summaryName);
            summaryListUpdated?.Invoke();
        }

        /// <summary>
        /// Deletes a summary of the running squad; the summary of all targets stays.
        /// </summary>
        public void DeleteSummary(string summaryUniqueID) {
            SessionSummary summary;
            lock (squadSync) {
                summary = Summaries.FirstOrDefault(s => s.UniqueID == summaryUniqueID);
                if (summary == null)
                    return;
                Summaries.Remove(summary);
            }
            Delete(summary);
            summaryListUpdated?.Invoke();
        }

        public void DeleteAllSummaries() {
            SessionSummary[] summaries;
            lock (squadSync) {
                summaries = SummaryArray();
                Summaries.Clear();
            }
            foreach (SessionSummary summary in summaries)
                Delete(summary);
            summaryListUpdated?.Invoke();
        }

        private void Delete(SessionSummary summary) {
            summary.Dispose();
            SessionCleaner cleaner = Cleaner;
            if (cleaner == null)
                return;
            cleaner.DeleteSummaryEntries(summary.DbID);
            cleaner.DeleteSummary(summary.DbID);
        }

        /// <summary>
        /// Stores a summary of the running squad with its hosts as entries.
        /// </summary>
        internal void SaveSummary(SessionSummary summary) {
            SessionCleaner cleaner = Cleaner;
            if (cleaner == null || summary.IsAllTargets)
                return;
            cleaner.SaveSummary(summary);
            cleaner.DeleteSummaryEntries(summary.DbID);
            foreach (SquadSummaryEntry entry in summary.GetEntries()) {
                entry.SummaryDbID = summary.DbID;
                cleaner.SaveSummaryEntry(entry);
            }
        }

        /// <summary>
        /// The engine defines no host statistics.
        /// </summary>
        public Task<IHostStatDef[]> GetAllHostStatDefs() {
            return Task.FromResult(new IHostStatDef[0]);
        }

        #endregion
    }
}
