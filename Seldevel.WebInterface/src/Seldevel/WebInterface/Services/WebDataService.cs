using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Seldevel.ViewModel;
using App.Resources;
using App.Web.Dashboard;
using Seldevel.WebInterface.Utils;
using Seldevel.Controller;
using Seldevel.Model;
using Seldevel.Settings;
using Seldevel.WebInterface.Identity;
using Seldevel.WebInterface.Models;

namespace Seldevel.WebInterface.Services
{
    /// <summary>
    /// What the hub asks of the engine, for one connection's call. A trace is named by its session
    /// ID, optionally followed by the separator and a host ID; a summary by the prefixed, encoded
    /// ID the grids send.
    /// </summary>
    public class WebDataService
    {
        /// <summary>
        /// Tells BuildTraceGraphRowsDTO whether uniqueID names a trace or a summary.
        /// </summary>
        public enum ListType
        {
            Target,
            Summary
        }

        private readonly ServerConnection _connection;
        private readonly ScreenManager _screenManager;

        public WebDataService(ServerConnection connection, ScreenManager screenManager)
        {
            _connection = connection;
            _screenManager = screenManager;
        }

        private IPingServer PingServer
        {
            get { return _connection.PingServer; }
        }

        /// <summary>
        /// The collector of a trace ID and the host it names (the target host when none is named);
        /// an unknown session throws LinkNotFoundException.
        /// </summary>
        private ICollector FindCollector(string webId, out int hostID)
        {
            // Empty segments are dropped, so a null-free but empty or separator-only ID has no
            // parts and is rejected below. Parts after the second are ignored.
            string[] ids = webId.Split(new[] { StringPool.GetString19() }, StringSplitOptions.RemoveEmptyEntries);
            ICollector collector = ids.Length == 0 ? null : PingServer.GetCollectorByID(PingServer.GetCollectorIDBySessionID(ids[0]));
            if (collector == null)
                throw new LinkNotFoundException(webId);
            // A missing or non-numeric host part falls back to the target host. It falls back to
            // -1 when the collector has no target host.
            if (ids.Length < 2 || !int.TryParse(ids[1], out hostID))
                hostID = collector.GetTargetHost()?.HostID ?? -1;
            return collector;
        }

        private ISummary FindSummary(string webId)
        {
            // The first four characters are the prefix and are dropped unread; only the rest is
            // decoded. A null ID, or one shorter than four characters, is unknown.
            ISummary summary = webId != null && webId.Length >= 4 ? PingServer.FindSummaryByUniqueID(IdEncoder.Decode(webId.Remove(0, 4))) : null;
            if (summary == null)
                throw new LinkNotFoundException(webId);
            return summary;
        }

        public DataPointBucketResult DataPointBuckets(string targetId, DateTime startTime, DateTime endTime, double periodSeconds, bool includeJitter)
        {
            int hostID;
            ICollector collector = FindCollector(targetId, out hostID);
            // The period in seconds becomes ticks: 1.5 s gives 15,000,000.
            IDataPointBuckets buckets = collector.GetDataPointBuckets(hostID, startTime, endTime, TimeSpan.FromSeconds(periodSeconds).Ticks, includeJitter);
            return new DataPointBucketResult { Buckets = buckets.Buckets.ToArray() };
        }

        /// <summary>
        /// The summary columns for a summary ID, else the trace columns.
        /// </summary>
        public ColumnDefDTO[] GetColumnDefs(string uniqueID)
        {
            // Same rule as FindSummary, but an ID that names no summary gets the trace columns
            // instead of throwing.
            bool isSummary = uniqueID != null && uniqueID.Length >= 4 && PingServer.FindSummaryByUniqueID(IdEncoder.Decode(uniqueID.Remove(0, 4))) != null;
            ColumnDefCollection columns = isSummary ? _screenManager.SummaryColumns : _screenManager.TargetColumns;
            return columns.Select(ColumnDefDTO.FromColumnDef).ToArray();
        }

        /// <summary>
        /// One row per host of the trace, or per member of the summary, with its statistics over
        /// the focus period before the latest data. Rows are editable for a user with the right to
        /// manage targets (summaries).
        /// </summary>
        public async Task<TraceGraphRowsDTO> BuildTraceGraphRowsDTO(CurrentUserService currentUser, IRowUpdateRequest[] requests, string[] columnNames, ListType listType, string uniqueID)
        {
            // Item3 is the hop number. It is 0 for summary members and the 1-based position among
            // the trace's hosts otherwise.
            var members = new List<Tuple<ICollector, IHost, int>>();
            bool editable;
            if (listType == ListType.Summary)
            {
                // A summary without hosts yields no rows. Members whose collector is gone are
                // skipped. A missing host is dropped further down.
                foreach (ISummaryItem item in FindSummary(uniqueID).Hosts ?? new List<ISummaryItem>())
                {
                    ICollector collector = PingServer.GetCollectorByID(item.CollectorID);
                    if (collector != null)
                        members.Add(Tuple.Create(collector, collector.GetHost(item.HostID), 0));
                }
                editable = await currentUser.HasSummaryManagementClaim();
            }
            else
            {
                int hostID;
                ICollector collector = FindCollector(uniqueID, out hostID);
                IHost[] hosts = collector.GetHosts(collector.GetHostIDs());
                // Hop numbers follow the order of GetHostIDs, so the third host gets hop 3.
                for (int i = 0; i < hosts.Length; i++)
                    members.Add(Tuple.Create(collector, hosts[i], i + 1));
                editable = await currentUser.HasTargetManagement();
            }

            var rows = new List<TraceGraphRowDTO>();
            foreach (var member in members)
            {
                ICollector collector = member.Item1;
                IHost host = member.Item2;
                if (host == null)
                    continue;
                Seldevel.Common.IDateTimeRange data = collector.GetDataTemporals();
                DisplaySettings display = _screenManager.GetDisplaySettings(collector.GetConfigurationID());
                var window = new ChartWindow();
                // The view is the focus period of the trace's display configuration, ending at its
                // latest data.
                window.SetDataEnd(data.End);
                window.SetViewPeriod(display.FocusPeriod);
                var stats = new RouteHost(collector, host, member.Item3, window);
                stats.RecalculateStats(member.Item3, collector, null);
                var row = new TraceGraphRowDTO
                {
                    UniqueID = collector.SessionID + StringPool.GetString19() + host.HostID,
                    IP = host.IPAddress?.ToString(),
                    DNSName = host.HostName,
                    SentinelId = collector.SentinelID,
                    PacketLoss = stats.PacketLoss,
                    Minimum = stats.Minimum,
                    Maximum = stats.Maximum,
                    Average = stats.Average,
                    Current = stats.Current,
                    GoodCount = stats.Count,
                    TotalCount = stats.Count + stats.Lost,
                    HopNum = member.Item3,
                    Start = window.GetViewRange().Start,
                    End = window.GetViewRange().End,
                    TraceStart = data.Start,
                    TraceEnd = data.End,
                    TraceInterval = collector.GetTraceInterval().TotalSeconds,
                    IsRunning = collector.GetStatus() == CollectorStatus.Running,
                    Editable = editable,
                    HasAlert = collector.HostHasAlert(host.HostID)
                };
                foreach (string name in columnNames ?? new string[0])
                {
                    // Names are looked up among the trace columns. An unknown name gets a bare
                    // column of that name, so every requested key is filled.
                    ColumnDef column = _screenManager.TargetColumns.FirstOrDefault(c => c.Name == name) ?? new ColumnDef { Name = name };
                    row.Columns[name] = column.GetDisplayText(stats);
                }
                rows.Add(row);
            }
            return new TraceGraphRowsDTO { Rows = rows.ToArray() };
        }

        /// <summary>
        /// Starts a trace of the target (an address or a host name) and returns its session ID.
        /// With an agent the agent traces it; the interval is in seconds, else the default.
        /// </summary>
        public async Task<string> CreateNewTrace(string target, string configId, int? traceInterval, long? agentID, string sessionID = null)
        {
            // The interval is in seconds; 5 gives a 5 s interval. Null takes the server default.
            TimeSpan interval = traceInterval.HasValue ? TimeSpan.FromSeconds(traceInterval.Value) : PingServer.GetDefaultTraceInterval();
            string collectorID;
            if (agentID.HasValue)
            {
                collectorID = await PingServer.CreateNewTraceOnSentinel(target, configId, interval, agentID.Value, false);
            }
            else
            {
                IPAddress address;
                string hostName = null;
                if (!IPAddress.TryParse(target, out address))
                {
                    hostName = target;
                    // The first resolved address is used. A name that does not resolve throws
                    // SocketException, and an empty address list throws from First.
                    address = (await Dns.GetHostAddressesAsync(target)).First();
                }
                collectorID = await PingServer.CreateNewTraceAsync(target, address, hostName, configId, interval, sessionID, true);
            }
            // Falls back to the collector ID when no collector is found for it.
            return PingServer.GetCollectorByID(collectorID)?.SessionID ?? collectorID;
        }

        /// <summary>
        /// Closes the trace and starts a new one of the same target, configuration, interval and
        /// agent; returns the new session ID.
        /// </summary>
        public async Task<string> ResetAndRestart(string webId)
        {
            int hostID;
            ICollector collector = FindCollector(webId, out hostID);
            // The old trace is closed before the new one is created. If creation fails, the old
            // one stays closed.
            PingServer.CloseCollector(collector.CollectorID);
            // The interval is truncated to whole seconds, so 2.5 s restarts at 2 s. An agent is
            // passed only when the trace has a sentinel.
            return await CreateNewTrace(collector.OriginalTarget, collector.GetConfigurationID(), (int)collector.GetTraceInterval().TotalSeconds,
                string.IsNullOrEmpty(collector.SentinelID) ? (long?)null : collector.HubSentinelID);
        }

        public async Task ResetAndRestartForSummary(string[] webIds, string summaryId)
        {
            foreach (string webId in webIds)
                AddToSummary(summaryId, await ResetAndRestart(webId));
        }

        public void AddToSummary(string summaryId, string sessionId)
        {
            int hostID;
            ICollector collector = FindCollector(sessionId, out hostID);
            // hostID comes from the session ID, which is the target host when the ID names none.
            PingServer.AddHostToSummary(FindSummary(summaryId).UniqueID, collector.CollectorID, hostID);
        }

        public DisplaySettingsDTO GetDisplaySettings(string configId)
        {
            DisplaySettings display = _screenManager.GetDisplaySettings(configId);
            return new DisplaySettingsDTO { Scale = display.ScaleSampleTimesMS, Warn = display.LatencyLevelWarn, Bad = display.LatencyLevelCritical };
        }

        public bool GetIsMagneto()
        {
            return PingServer.IsMagnetoEnabled();
        }

        public void TraceFinalHopOnly(string[] ids)
        {
            int hostID;
            // Each ID must name a live trace. An unknown one throws, and the IDs after it are not
            // adjusted.
            foreach (string id in ids)
                FindCollector(id, out hostID).AdjustRoute(false);
        }

        public void ReresolveHost(string id)
        {
            int hostID;
            FindCollector(id, out hostID).ReResolveDnsName(hostID);
        }

        public void UpdateHostValue(string id, string valueName, string value)
        {
            int hostID;
            FindCollector(id, out hostID).SetCustomValue(hostID, valueName, value);
        }

        public async Task<IEnumerable<SentinelDTO>> GetAgentsListWithDetails()
        {
            // A null list from the server gives an empty result.
            return (await PingServer.GetSentinels() ?? new ClientSentinelInfo[0]).Select(s => new SentinelDTO(s));
        }

        public async Task CreateAgent(string name)
        {
            await PingServer.CreateSentinel(name);
        }

        public Task DeleteAgent(string sentinelId, bool shouldUninstall)
        {
            return PingServer.DeleteSentinel(sentinelId, shouldUninstall);
        }

        public Task ForceReconnect(string sentinelId)
        {
            return PingServer.ForceReconnect(sentinelId);
        }

        /// <summary>
        /// Creates a summary and returns its ID in the form the grids use.
        /// </summary>
        public string CreateSummary(string desc)
        {
            // The prefix plus the encoded ID: the form FindSummary strips and decodes.
            return StringPool.GetString22() + IdEncoder.Encode(PingServer.CreateNewSummary(desc).UniqueID);
        }

        /// <summary>
        /// The configuration link of the agent, or of a new agent when none is named.
        /// </summary>
        public Task<string> AgentDownloadLink(string agentId)
        {
            // A null or empty agent ID asks for a new agent's link.
            return string.IsNullOrEmpty(agentId) ? PingServer.GetNewAgentConfigLink() : PingServer.GetSentinelConfigLink(agentId);
        }

        public bool GetDisplayCloudConnectPage()
        {
            return PingServer.GetDisplayCloudConnectPage();
        }

        public Task UpdateSentinelName(string sentinelID, string newName)
        {
            return PingServer.UpdateSentinelName(sentinelID, newName);
        }

        public void SendSupportTicket(string name, string email, string problem, string webClientLog)
        {
            PingServer.SendSupportTicket(name, email, problem, webClientLog);
        }

        public async Task<CloudConnectEntitlementAndUsage> GetCloudConnectEntitlement()
        {
            var counts = await PingServer.GetEntitledAndRunningSessionCountForMagnetosAccount();
            return new CloudConnectEntitlementAndUsage { EntitledSessionCount = counts.entitledSessionCount, CurrentSessionCount = counts.currentSessionCount };
        }

        public WebSessionSnapshot[] GetSessionsList()
        {
            return PingServer.GetAllStoredSessions().Select(s => new WebSessionSnapshot(s)).ToArray();
        }

        public Task<long> GetSampleCountForSession(string sessionID)
        {
            return PingServer.GetSampleCountForSession(sessionID);
        }

        public async Task PerformSessionListCommand(SessionListCommand command)
        {
            // Null SessionIDs does nothing. An action not listed below does nothing for every ID.
            foreach (string sessionID in command.SessionIDs ?? new string[0])
            {
                switch (command.Action)
                {
                    case SessionListAction.Load:
                        PingServer.LoadSession(sessionID);
                        break;
                    case SessionListAction.Close:
                        string collectorID = PingServer.GetCollectorIDBySessionID(sessionID);
                        // A session with no collector is not loaded, so there is nothing to close.
                        if (collectorID != null)
                            PingServer.CloseCollector(collectorID);
                        break;
                    case SessionListAction.Delete:
                        await PingServer.DeleteSessionAsync(sessionID);
                        break;
                }
            }
        }
    }
}
