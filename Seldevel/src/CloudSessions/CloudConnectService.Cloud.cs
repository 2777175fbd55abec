using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using MagHubClient;
using Resources2;
using Seldevel.Controller;
using Seldevel.ExceptionManagement;
using Seldevel.Model;
using Seldevel.Settings;
using Seldevel.Settings.Server;
using Sessions;
using Utils;

namespace CloudSessions {
    /// <summary>
    /// Cloud Connect: this machine as the hub's client (its traces on agents, the agents it
    /// manages) and as an agent, sidekick commands and support tickets. The hub is reached through
    /// the hub client (MagnetoClient), which is null while no hub is connected.
    /// </summary>
    public partial class CloudConnectService : Collectors.ICollectorFactory {
        /// <summary>
        /// The sessions started on agents, by their collector.
        /// </summary>
        private readonly ConcurrentDictionary<string, MagnetoSessionSyncStateEntry> syncStates = new ConcurrentDictionary<string, MagnetoSessionSyncStateEntry>();
        private SidekickTargetResolver sidekick;

        /// <summary>
        /// The hub client; throws as the agent calls do when cloud connect is off or not connected.
        /// </summary>
        private MagnetoClient ConnectedClient() {
            if (_magnetoClient == null)
                throw new Exception(ErrorMessages.CloudConnectNotEnabled);
            return _magnetoClient.MagnetoClient ?? throw new Exception(ErrorMessages.MagnetoClientUnavailable);
        }

        #region Client

        void IPingServer.UseMagHubConfigUrl(string url, bool overrideMessaging) {
            UseMagHubConfigUrl(url, overrideMessaging).GetAwaiter().GetResult();
        }

        public bool IsMagnetoEnabled() {
            return _magnetoClient?.MagnetoClient != null;
        }

        public Task<bool> IsMagnetoEnabledAsync() {
            return Task.FromResult(IsMagnetoEnabled());
        }

        /// <summary>
        /// Whether the hub answers: false without a connected client.
        /// </summary>
        public async Task<bool> TestCloudConnectConnection() {
            MagnetoClient client = _magnetoClient?.MagnetoClient;
            if (client == null)
                return false;
            try {
                return await client.GetClusterSentinels() != null;
            }
            catch (Exception) {
                return false;
            }
        }

        /// <summary>
        /// What UseMagHubConfigUrl would meet with the link: the message of a link without the hub
        /// URL, of a hub that doesn't answer, or of success.
        /// </summary>
        public async Task<string> TestMagnetoConfiguration(string configUrl) {
            if (!QueryParser.Parse(configUrl).AllKeys.Contains(HttpParam.MagnetoUrl.MakeString()))
                return Localization.Strings.UnfortunatelyTheMagnetoUrlIsMissingFromThe;
            return await TestCloudConnectConnection() ? ErrorMessages.CloudSetupSuccessful : ErrorMessages.MagNotConnected;
        }

        public Task<IMagnetoConnectionInfo> GetMagnetoConnectionInfo() {
            return Task.FromResult<IMagnetoConnectionInfo>(GetConnectionInfo());
        }

        private CloudConnectionInfo GetConnectionInfo() {
            return new CloudConnectionInfo {
                ConnectionState = connectionState,
                OpenMagnetoSessions = collectors.Values.Count(r => r.GetMode() == CollectorMode.Magneto),
                OpenSentinelSessions = collectors.Values.Count(r => r.GetMode() == CollectorMode.Sentinel)
            };
        }

        /// <summary>
        /// The sessions this machine started on agents that a collector still holds.
        /// </summary>
        public ICloudConnectSessionInfo[] GetCloudConnectSessionInfos() {
            return syncStates.Select(s => (entry: s.Value, record: GetCollectorByID(s.Key) as CollectorRecord)).Where(s => s.record != null)
                .Select(s => (ICloudConnectSessionInfo)new CloudConnectSessionInfo {
                    OriginalTarget = s.record.OriginalTarget,
                    SessionUniqueID = s.entry.SessionSyncState?.SessionUniqueID,
                    HubSessionID = s.entry.SessionID,
                    LastSampleSetCollectedDateTime = s.record.GetDataTemporals().End,
                    Status = s.record.GetMode()
                }).ToArray();
        }

        /// <summary>
        /// The cloud connect page is offered with a licence that includes cloud connect.
        /// </summary>
        public bool GetDisplayCloudConnectPage() {
            return LicenseProvider?.Invoke()?.IsCloudConnectEnabled() == true;
        }

        public async Task<(int entitledSessionCount, int currentSessionCount)> GetEntitledAndRunningSessionCountForMagnetosAccount() {
            return await ConnectedClient().GetEntitledAndRunningSessionCount();
        }

        /// <summary>
        /// Forgets this machine's agent setup and the cached agents.
        /// </summary>
        public void ClearCloudConnectConfig() {
            ServerSettings settings = Core.GetServerSettings();
            settings.CloudServerSettings = new CloudServerSettings();
            Core.SaveServerSettings(settings);
            Core.SaveMagHubClientSettings(new MagHubClientSettings());
            cloudConnectConfigUpdate?.Invoke(new CloudConnectConfigChangedArgs { MagnetoEnabled = IsMagnetoEnabled(), SentinelEnabled = IsSentinelEnabled() });
        }

        #endregion

        #region Agents

        public async Task<string> GetNewAgentConfigLink() {
            return await ConnectedClient().GetNewAgentConfigLink();
        }

        public async Task<string> GetSentinelConfigLink(string sentinelUniqueId) {
            return await ConnectedClient().GetSentinelConfigLink(sentinelUniqueId);
        }

        public async Task<string> GetSentinelConfigLinkID(string sentinelUniqueID) {
            return await ConnectedClient().GetSentinelConfigLinkID(sentinelUniqueID);
        }

        public async Task<string> SendSentinelMagicLink(string sentinelUniqueID, string destinationEmail) {
            return await ConnectedClient().SendSentinelMagicLink(sentinelUniqueID, destinationEmail);
        }

        public async Task<string> SendSentinelAutoConfigLink(string destinationEmail) {
            return await ConnectedClient().SendSentinelAutoConfigLink(destinationEmail);
        }

        /// <summary>
        /// Throws as the other agent calls do while the hub is not connected; nothing is sent.
        /// </summary>
        public bool SendSentinelSupportTicketMessage(long sentinelID) {
            ConnectedClient();
            return false;
        }

        #endregion

        #region This machine as agent

        public bool IsSentinelEnabled() {
            return Core.GetServerSettings().CloudServerSettings.IsSentinelClient;
        }

        public Task<bool> IsSentinelEnabledAsync() {
            return Task.FromResult(IsSentinelEnabled());
        }

        public Task<ISentinelConnectionInfo> GetSentinelConnectionInfo() {
            return Task.FromResult<ISentinelConnectionInfo>(GetConnectionInfo());
        }

        /// <summary>
        /// This machine's agent setup, as UpdateAgentFromConfig takes it.
        /// </summary>
        public CloudConnectAgentConfig GetAgentConfigSettings() {
            CloudServerSettings settings = Core.GetServerSettings().CloudServerSettings;
            return new CloudConnectAgentConfig { MachineID = _agent.GetControllerUniqueID(), AgentName = settings.AgentName ?? _agent.GetAgentName(), ConfigLinkID = settings.AgentLinkID };
        }

        /// <summary>
        /// The hub link that sets an agent up as this machine is; null when the hub gives none.
        /// </summary>
        public Task<string> GetAutoSentinelConfigLink() {
            return _magnetoClient.GetAutoSentinelLinkFromConfig(GetAgentConfigSettings());
        }

        /// <summary>
        /// The message of the agent setup's check, as UpdateAgentFromConfig makes it.
        /// </summary>
        public async Task<string> TestSentinelConfiguration() {
            return string.IsNullOrEmpty(await GetAutoSentinelConfigLink()) ? ErrorMessages.ClientConfigurationError : ErrorMessages.CloudSetupSuccessful;
        }

        /// <summary>
        /// With a sidekick licence, starts the sidekick's targets. As an agent, opens the agent's
        /// squad (ServerSettings.SentinelSquadGuid), or runs a new one as it.
        /// </summary>
        public void InitSentinelCollectors() {
            if (sidekick == null && LicenseProvider?.Invoke()?.IsSidekickMode() == true) {
                sidekick = new SidekickTargetResolver(this, this);
                BackgroundTasks.Forget(sidekick.LabelTargetsAsync(), OnError);
            }
            if (!IsSentinelEnabled())
                return;
            ServerSettings settings = Core.GetServerSettings();
            if (OpenSquad(settings.SentinelSquadGuid).Result.Status != OpenSquadResultStatus.SquadNotFound) {
                ((Squad)runningSquad).IsSentinelSquad = true;
                return;
            }
            var squad = (Squad)StartNewSquad(null).Result;
            squad.IsSentinelSquad = true;
            Cleaner?.SaveSquad(squad);
            settings.SentinelSquadGuid = squad.Guid.ToString();
            Core.SaveServerSettings(settings);
        }

        #endregion

        #region Sidekick and support

        /// <summary>
        /// Throws as the other agent calls do while the hub is not connected; nothing is sent.
        /// </summary>
        public void HandleSidekickCommand(string command) {
            ConnectedClient();
        }

        /// <summary>
        /// The bundle a support ticket goes with, stamped with the time; ExceptionBundle holds
        /// nothing of the exception itself.
        /// </summary>
        public ExceptionBundle CreateSupportTicketExceptionBundle(Exception ex = null) {
            return new ExceptionBundle { DateTimeOccured = Clock.UtcNow };
        }

        /// <summary>
        /// Hands the ticket to the client that sends it (SendSupportTicketEvent).
        /// </summary>
        public void SendSupportTicket(string name, string email, string problemStatement, string webClientLog) {
            sendSupportTicket?.Invoke(new SendSupportTicketArgs { Name = name, Email = email, ProblemStatement = problemStatement, WebClientLog = webClientLog });
        }

        #endregion
    }
}

// IPingServer names this namespace of hub messages; the hub stand-in holds none of its types.
namespace MagHubShared.Messaging.Messages.SidekickMessages {
}
