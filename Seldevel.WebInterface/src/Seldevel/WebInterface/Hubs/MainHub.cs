/*
 * SignalR hub through which browser clients join change-notification groups and call into
 * WebDataService for traces, summaries, agents and sessions. SignalR creates a hub instance for
 * each call, so the only state that outlives a call is the static HubEventRelay. Each constructor
 * run gives the relay a hub context and ScreenManager only while those are still null, so the
 * first values set stay in place. The Register methods add the connection to a group named by a
 * summary ID, a session ID or a pooled string; for summaries and samples they also hook the relay
 * up to that source. Most other methods pass their arguments to WebDataService and return its
 * result.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR;
using System.Runtime.CompilerServices;
using App.Resources;
using App.Web.Dashboard;
using Notifications;
using Seldevel.WebInterface.Identity;
using Seldevel.WebInterface.Models;
using Seldevel.WebInterface.Services;
using Seldevel.Controller;

namespace Seldevel.WebInterface.Hubs
{
    public class MainHub : Hub
    {
        /// <summary>
        /// Static, so every hub instance and connection shares one relay. The backing field starts
        /// with a new relay, so the constructor's null check only creates one if something has
        /// assigned null here.
        /// </summary>
        static public HubEventRelay Callbacks
        { 
            get { return callbacks; }
            set { callbacks = value; } 
        }

        public MainHub(ScreenManager screenManager, IHubContext<MainHub> hubContext, WebDataService webDataService, IServiceProvider serviceProvider)
        {
            _screenManager = screenManager;
            _webDataService    = webDataService;
            // Only fills in what is missing, so constructing the hub again on later calls never
            // replaces the relay, its hub context or its manager once they are set.
            if (Callbacks == null)
            {
                Callbacks = new HubEventRelay();
            }
            if (Callbacks.hubContext == null)
            {
                Callbacks.hubContext = hubContext;
            }
            if (Callbacks.Manager == null)
            {
                Callbacks.Manager = screenManager;
            }
            _serviceProvider = serviceProvider;
        }

        public async Task RegisterForChangesToSidekick()
        {
            // The group name comes from the string pool; UnregisterForChangesToSidekick must use
            // the same pooled string to leave the group.
            await Groups.AddToGroupAsync(this.Context.ConnectionId, StringPool.GetString199());
        }

        public async Task UnregisterForChangesToSidekick()
        {
            await Groups.RemoveFromGroupAsync(this.Context.ConnectionId, StringPool.GetString199());
        }

        public async Task RegisterForChangesToSummary(String summaryID)
        {
            await Groups.AddToGroupAsync(this.Context.ConnectionId, summaryID);
            // The connection joins the group before the relay is told about the summary;
            // UnregisterForChangesToSummary reverses both steps in the same order.
            Callbacks.Subscribe(summaryID);
        }

        public async Task UnregisterForChangesToSummary(String summaryID)
        {
            await Groups.RemoveFromGroupAsync(this.Context.ConnectionId, summaryID);
            Callbacks.Unsubscribe(summaryID);
        }

        public async Task RegisterForNewSamples(String collector_host_ID)
        {
            // The argument holds a session ID, optionally followed by the pooled separator and a
            // host number. RemoveEmptyEntries drops empty pieces, so an empty string gives no
            // entries and the method returns without joining a group.
            String[] separators = { StringPool.GetString19() };
            var IDs = collector_host_ID.Split(separators, StringSplitOptions.RemoveEmptyEntries);
            if (IDs.Length >= 1)
            {
                var id = IDs[0];
                // The session ID is mapped to a collector ID and then to a collector; if no
                // collector is found, nothing is registered.
                String collectorID = _screenManager.PingServer.GetCollectorIDBySessionID(id);
                Seldevel.Controller.ICollector collector = _screenManager.PingServer.GetCollectorByID(collectorID);
                if (collector != null)
                {
                    // -1 marks "no host given". If a second part exists but is not numeric,
                    // TryParse sets hostID to 0, not -1, so the target-host fallback below is
                    // skipped.
                    int hostID = -1;
                    if (IDs.Length > 1)
                    {
                        int.TryParse(IDs[1], out hostID);
                    }
                    if (hostID < 0)
                    {
                        // With no usable host number, the collector's target host is used. If
                        // there is no target host, hostID stays -1 and the connection is not
                        // added. For example, "abc" alone on a collector whose target host has ID
                        // 4 gives 4 and joins group "abc".
                        hostID = collector.GetTargetHost()?.HostID ?? hostID;
                    }
                    if (hostID >= 0)
                    {
                        // The group is named by the session ID alone, without the host part. To
                        // leave it, UnregisterForNewSamples must be passed the bare session ID,
                        // because it uses its argument unchanged as the group name.
                        await Groups.AddToGroupAsync(this.Context.ConnectionId, id);
                        // The relay's handler is replaced on the collector (removed, then added)
                        // each time any connection registers; samples and new hosts both come
                        // through it.
                        collector.TraceHopEvent -= Callbacks.NotifyTraceEvent;
                        // Removing the handler before adding it means repeated registrations leave
                        // the same relay handler attached only once, so each event is not relayed
                        // more than once.
                        collector.TraceHopEvent += Callbacks.NotifyTraceEvent;
                    }
                }
            }
        }

        public async Task UnregisterForNewSamples(String collector_host_ID)
        {
            await Groups.RemoveFromGroupAsync(this.Context.ConnectionId, collector_host_ID);
        }

        public WebInterface.Services.DataPointBucketResult DataPointBuckets(String targetId, DateTime startTime, DateTime endTime, double periodSeconds, bool includeJitter)
        {
            var result = _webDataService.DataPointBuckets( targetId, startTime, endTime, periodSeconds, includeJitter );
            return result;
        }

        public WebInterface.Models.ColumnDefDTO[] ColumnDefs(String uniqueID)
        {
            var result = _webDataService.GetColumnDefs(uniqueID);
            return result;
        }

        public async Task<WebInterface.Services.TraceGraphRowsDTO> TraceGraphRows(IRowUpdateRequest[] requests, String[] columnNames, WebDataService.ListType listType, String uniqueID)
        {
            // Built for each call from this connection's user, so the rows are built for the
            // caller's identity rather than a shared one.
            var currentUserService = new CurrentUserService(_serviceProvider, Context.User);
            var result = await _webDataService.BuildTraceGraphRowsDTO(currentUserService, requests, columnNames, listType, uniqueID);
            return result;
        }

        public async Task<string> StartTrace( string target, string configId, int? traceInterval, long? agentID )
        {
            // The fifth argument of CreateNewTrace is always null from this hub.
            return await _webDataService.CreateNewTrace( target, configId, traceInterval, agentID, null );
        }

        public async Task<string> ResetAndRestart( string webId )
        {
            return await _webDataService.ResetAndRestart(webId);
        }

        public async Task ResetAndRestartForSummary(string[] webIds, string summaryId)
        {
            await _webDataService.ResetAndRestartForSummary(webIds, summaryId);
        }

        public void AddToSummary(String summaryId, String sessionId)
        {
            _webDataService.AddToSummary(summaryId, sessionId);
        }

        public DisplaySettingsDTO DisplaySettings(string configId)
        {
            // A null or empty config ID falls back to the ping server's default config before the
            // settings are looked up.
            if (string.IsNullOrEmpty(configId))
            {
                configId = _screenManager.PingServer.GetDefaultConfigID();
            }

            return _webDataService.GetDisplaySettings(configId);
        }

        public bool GetIsMagneto()
        {
            return _webDataService.GetIsMagneto();
        }

        public void TraceFinalHopOnly(String[] ids)
        {
            _webDataService.TraceFinalHopOnly(ids);
        }

        public void ReresolveHost(String id)
        {
            _webDataService.ReresolveHost(id);
        }

        public void UpdateHostValue(string id, string valueName, string value)
        {
            _webDataService.UpdateHostValue(id, valueName, value);
        }

        public async Task<SentinelDTO[]> GetAgents()
        {
            var results = await _webDataService.GetAgentsListWithDetails();
            // The service's result is converted to an array before it is returned to the client.
            return results.ToArray();
        }

        public async Task CreateAgent(string name)
        {
            await _webDataService.CreateAgent(name);
        }

        public async Task DeleteAgent(string sentinelId, bool shouldUninstall)
        {
            await _webDataService.DeleteAgent(sentinelId, shouldUninstall);
        }

        public async Task ForceReconnect(string sentinelId)
        {
            await _webDataService.ForceReconnect(sentinelId);
        }

        public string CreateSummary(String desc)
        {
            return _webDataService.CreateSummary(desc);
        }

        public async Task<string> AgentDownloadLink(string agentId)
        {
            return await _webDataService.AgentDownloadLink(agentId);
        }

        public bool GetDisplayCloudConnectPage()
        {
            return _webDataService.GetDisplayCloudConnectPage();
        }

        public async Task UpdateSentinelName(string sentinelID, string newName)
        {
            await _webDataService.UpdateSentinelName(sentinelID, newName);
        }

        public void SendSupportTicket(string name, string email, string problem, string webClientLog)
        {
            _webDataService.SendSupportTicket(name, email, problem, webClientLog);
        }

        public async Task<CloudConnectEntitlementAndUsage> GetCloudConnectEntitlement()
        {
            var result = await _webDataService.GetCloudConnectEntitlement();
            return result;
        }

        public WebSessionSnapshot[] GetSessionsList()
        {
            var results = _webDataService.GetSessionsList();
            return results;
        }

        public async Task<long> GetSampleCountForSession(string sessionID)
        {
            var result = await _webDataService.GetSampleCountForSession(sessionID);
            return result;
        }

        public async Task PerformSessionListCommand(SessionListCommand command)
        {
            await _webDataService.PerformSessionListCommand(command);
        }

        /// <summary>
        /// Injected per hub instance and used to build a CurrentUserService in TraceGraphRows.
        /// </summary>
        readonly IServiceProvider _serviceProvider;
        readonly WebDataService _webDataService;
        /// <summary>
        /// Assigned only in the constructor; RegisterForNewSamples uses its PingServer to resolve
        /// collectors, and DisplaySettings uses it for the default config.
        /// </summary>
        private ScreenManager _screenManager;
        /// <summary>
        /// Shared by every hub instance for the whole process.
        /// </summary>
        private static HubEventRelay callbacks = new HubEventRelay();
    }
}
