using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MetaUI;
using Seldevel.Controller;
using Seldevel.ExceptionManagement;
using Seldevel.Model;
using Seldevel.PacketGenerator;
using Seldevel.Persistence;
using Seldevel.Settings;

namespace CloudSessions {
    /// <summary>
    /// The engine's other jobs: squads, summaries, settings and configurations, Cloud Connect,
    /// agents, sidekick and support. Their bodies come with those jobs.
    /// </summary>
    public partial class CloudConnectService {
        public Task<string> GetNewAgentConfigLink() { throw new NotImplementedException(); }
        public ICloudConnectSessionInfo[] GetCloudConnectSessionInfos() { throw new NotImplementedException(); }
        public Task<ISentinelConnectionInfo> GetSentinelConnectionInfo() { throw new NotImplementedException(); }
        public Task<IMagnetoConnectionInfo> GetMagnetoConnectionInfo() { throw new NotImplementedException(); }
        public Task<bool> IsMagnetoEnabledAsync() { throw new NotImplementedException(); }
        public bool IsMagnetoEnabled() { throw new NotImplementedException(); }
        public Task<bool> IsSentinelEnabledAsync() { throw new NotImplementedException(); }
        public bool IsSentinelEnabled() { throw new NotImplementedException(); }
        void IPingServer.UseMagHubConfigUrl(string url, bool overrideMessaging) { UseMagHubConfigUrl(url, overrideMessaging).GetAwaiter().GetResult(); }
        public Task<bool> TestCloudConnectConnection() { throw new NotImplementedException(); }
        public ISquad[] GetAllStoredSquads() { throw new NotImplementedException(); }
        public Task<ISquad[]> GetAllStoredSquadsAsync() { throw new NotImplementedException(); }
        public ISquad GetRunningSquad() { throw new NotImplementedException(); }
        public bool IsRunningSquadUsingCustomHostValues() { throw new NotImplementedException(); }
        public Task<ISquad> GetRunningSquadAsync() { throw new NotImplementedException(); }
        public Task<ISquad> StartNewSquad(string description) { throw new NotImplementedException(); }
        public void RenameSquad(string description) { throw new NotImplementedException(); }
        public void RenameOtherSquad(string squadGuid, string description) { throw new NotImplementedException(); }
        public Task<OpenSquadResult> OpenSquad(string squadGuid) { throw new NotImplementedException(); }
        public void DeleteSquad(string squadGuid) { throw new NotImplementedException(); }
        public void CloseDownSquad() { throw new NotImplementedException(); }
        public IMetaStuff GetSettingMetaUI(string metaUIType) { throw new NotImplementedException(); }
        public MetaSettings GetNewServerConfig() { throw new NotImplementedException(); }
        public IMetaStuff GetPacketTypeMeta(string genName) { throw new NotImplementedException(); }
        public void SaveMetaSettings(MetaSettings settings) { throw new NotImplementedException(); }
        public IBaseConfiguration[] GetConfigurations() { throw new NotImplementedException(); }
        public IBaseConfiguration GetConfiguration(string configID) { throw new NotImplementedException(); }
        public string GetDefaultConfigID() { throw new NotImplementedException(); }
        public TimeSpan GetDefaultTraceInterval() { throw new NotImplementedException(); }
        public List<IPacketGenInfo> PacketGenerators() { throw new NotImplementedException(); }
        public List<INetworkInterfaceData> NetworkInterfaces() { throw new NotImplementedException(); }
        public bool GetDisplayCloudConnectPage() { throw new NotImplementedException(); }
        public Task<(int entitledSessionCount, int currentSessionCount)> GetEntitledAndRunningSessionCountForMagnetosAccount() { throw new NotImplementedException(); }
        public Task<string> GetSentinelConfigLink(string sentinelUniqueId) { throw new NotImplementedException(); }
        public Task<string> GetSentinelConfigLinkID(string sentinelUniqueID) { throw new NotImplementedException(); }
        public Task<string> SendSentinelMagicLink(string sentinelUniqueID, string destinationEmail) { throw new NotImplementedException(); }
        public Task<string> TestMagnetoConfiguration(string configUrl) { throw new NotImplementedException(); }
        public Task<string> TestSentinelConfiguration() { throw new NotImplementedException(); }
        public Task<string> GetAutoSentinelConfigLink() { throw new NotImplementedException(); }
        public CloudConnectAgentConfig GetAgentConfigSettings() { throw new NotImplementedException(); }
        public void ClearCloudConnectConfig() { throw new NotImplementedException(); }
        public Task<string> SendSentinelAutoConfigLink(string destinationEmail) { throw new NotImplementedException(); }
        public bool SendSentinelSupportTicketMessage(long sentinelID) { throw new NotImplementedException(); }
        public void InitSentinelCollectors() { throw new NotImplementedException(); }
        public Task<IHostStatDef[]> GetAllHostStatDefs() { throw new NotImplementedException(); }
        public ISummary GetAllTargetsSummary() { throw new NotImplementedException(); }
        public ISummary CreateNewSummary(string description) { throw new NotImplementedException(); }
        public ISummary CreateNewSummaryAutoNamed() { throw new NotImplementedException(); }
        public List<ISummaryDetails> GetAllSummaryDetails() { throw new NotImplementedException(); }
        public ISummary FindSummaryByUniqueID(string summaryUniqueID) { throw new NotImplementedException(); }
        public void AddHostToSummary(string summaryUniqueID, string collectorID, int hostID) { throw new NotImplementedException(); }
        public void DeleteSummary(string summaryUniqueID) { throw new NotImplementedException(); }
        public void DeleteAllSummaries() { throw new NotImplementedException(); }
        public void RenameSummary(string summaryName, string summaryUniqueID) { throw new NotImplementedException(); }
        public ExceptionBundle CreateSupportTicketExceptionBundle(Exception ex = null) { throw new NotImplementedException(); }
        public void SendSupportTicket(string name, string email, string problemStatement, string webClientLog) { throw new NotImplementedException(); }
        public void HandleSidekickCommand(string command) { throw new NotImplementedException(); }
    }
}
