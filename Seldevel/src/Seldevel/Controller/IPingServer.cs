/*
 * Declares the contract a client uses to drive and watch the server. It raises events for
 * collector, squad, summary, sentinel, cloud connection, licensing and support changes. Its calls
 * create traces, load and save sessions, and manage squads, summaries, sentinels and agent
 * configuration, and they also report versions and diagnostics. Many queries come in a blocking
 * form and a Task form with the same inputs. Collectors, sessions, squads and summaries are named
 * by string IDs, while sentinels are named by a long ID in some calls and a string unique ID in
 * others. Implementations are IDisposable, so whoever holds an instance should dispose of it.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

using Seldevel.Licensing;
using Seldevel.Model;
using Seldevel.Settings;
using MetaUI;
using Seldevel.ExceptionManagement;
using Seldevel.Persistence;
using Seldevel.PacketGenerator;
using MagHubShared.Messaging.Messages.SentinelMessages;
using MagHubShared.Messaging.Messages.SidekickMessages;

namespace Seldevel.Controller
{
    // Client-facing interface
    public interface IPingServer : IDisposable
    {
        /// <summary>
        /// Each handler type comes from Events and is set per event, not implied by the event's
        /// name: SquadListUpdated takes SimpleNoticeHandler, SummaryListUpdated takes ReadyHandler
        /// and MagnetoClientChanged takes DoneHandler, so a subscriber must match the declared
        /// type.
        /// </summary>
        event Events.CollectorStatusChangedHandler CollectionStatusEvent;
        event Events.SettingsChangedHandler SettingsChangedEvent;
        event Events.SessionPersistenceUpdateHandler SessionPersistenceUpdated;
        event Events.SimpleNoticeHandler SquadListUpdated;
        event Events.SquadHandler SquadStartedRunning;
        event Events.ReadyHandler SummaryListUpdated;
        event Events.AggregationStateHandler AggregationProcessStateChanged;
        event Events.DoneHandler MagnetoClientChanged;
        event Events.MagnetoConnectionChangedHandler MagnetoConnectionChanged;
        event Events.SentinelConnectionChangedHandler SentinelConnectionChanged;
        event Events.MagnetoSentinelStatusHandler MagnetoSentinelOnlineStatusChanged;
        event Events.SentinelOfflineHandler SentinelOfflineNotification;
        event Events.CloudConnectConfigChangedHandler MagHubProtocolConfigured;
        event Events.MagnetoClientConnectionHandler MagnetoClientConnectionChanged;
        event Events.SentinelClientConnectionHandler SentinelClientConnectionChanged;
        event Events.SentinelDeviceDataHandler SentinelLndDeviceDataReceived;
        event Events.MaghubMessageHandler MagHubMessageNeedsDisplayed;
        event Events.CloudConnectStatusChangedHandler CloudConnectEnabled;
        event Events.AgentEnablementHandler AgentEnablementChanged;
        event Events.FailureHandler CloudConnectExceptionEvent;
        event Events.SessionRefusedHandler SessionRefusedEvent;
        event Events.ChangeRecordHandler VersionUpdateEvent;
        /// <summary>
        /// This event and MagHubProtocolConfigured use two distinct handler types,
        /// CloudConnectConfigUpdateHandler and CloudConnectConfigChangedHandler, and C# will not
        /// convert one delegate type to the other.
        /// </summary>
        event Events.CloudConnectConfigUpdateHandler CloudConnectConfigChangedEvent;
        event Events.CloudConnectMessageHandler CloudConnectMessageEvent;
        event Events.CloudConnectStatusBarHandler CloudConnectStatusBarEvent;
        event Events.SampleRecordHandler CloudConnectDeactivated;
        event Events.ChangeSetHandler SendSupportTicketEvent;
        event Events.DataRecordHandler SidekickDiscoveryProgressUpdateEvent;
        event Events.SidekickCommandCompletedHandler SidekickCommandCompletedEvent;
        event Events.CloudConnectAccountUpdatedHandler CloudConnectAccountUpdated;

        /// <summary>
        /// Returns an IProgressInfo, which carries a ProgressChanged event and a Cancel call;
        /// AggregationProcessStateChanged reports the process state through a separate event.
        /// </summary>
        IProgressInfo GetAggregationProcessInfo();

        void ThrowTextException();

        bool IsPersistenceInitialized();

        Task<string> GetNewAgentConfigLink();

        ICloudConnectSessionInfo[] GetCloudConnectSessionInfos();

        Task<ISentinelConnectionInfo> GetSentinelConnectionInfo();
        Task<IMagnetoConnectionInfo> GetMagnetoConnectionInfo();

        Task<bool> IsMagnetoEnabledAsync();

        bool IsMagnetoEnabled();

        Task<bool> IsSentinelEnabledAsync();

        bool IsSentinelEnabled();

        Task<bool> TestCloudConnectConnection();

        /// <summary>
        /// The four bool switches pick discovery methods independently of one another;
        /// StopLndOnSentinel takes the same sentinelID and requestGuid pair.
        /// </summary>
        Task<bool> StartLndOnSentinel(long sentinelID, string requestGuid, bool useArp, bool useSsdp, bool useSubnetping, bool useZeroconf);

        Task<bool> StopLndOnSentinel(long sentinelID, string requestGuid);

        void UseMagHubConfigUrl(string url, bool overrideMessaging = false);

        string LoadSession(string sessionID);

        /// <summary>
        /// Returns a string, and the caller supplies the ID for the new session in newSessionID;
        /// CreateNewTraceAsync takes the same seven parameters in the same order.
        /// </summary>
        string CreateNewTrace(string targetDescription, IPAddress targetIP, string targetHostname, string configID, TimeSpan traceInterval, string newSessionID, bool autoStart);

        Task<string> CreateNewTraceAsync(
            string targetDescription,
            IPAddress targetIP,
            string targetHostname,
            string configID,
            TimeSpan traceInterval,
            string newSessionID,
            bool autoStart);

        /// <summary>
        /// Unlike the local forms, it takes no IP address or hostname and names the sentinel by its
        /// long ID.
        /// </summary>
        Task<string> CreateNewTraceOnSentinel(
            string targetDescription,
            string configID,
            TimeSpan traceInterval,
            long sentinelID,
            bool waitForFirstTrace);

        string GetCustomDataFolder();

        ICollector GetCollectorByID(string collectorID);

        Task<ICollector> GetCollectorByIDAsync(string collectorID);

        string GetCollectorIDBySessionID(string sessionID);

        bool ContainsCollectorKey(string collectorID);

        bool HasAnyCollectors();

        int CollectorCount();

        string[] GetDatabaseIntegrity();

        void CloseCollector(string collectorID);

        int RunningCollectorCount();

        string[] GetRunningCollectorsIDs();

        void PauseAllRunningCollectors();

        ICollectorSessionData[] GetCollectorSessionData();

        IProgressInfo CreateProgressInfo();

        /// <summary>
        /// Takes the file contents as bytes, while LoadPPSample takes a file path; bWorkspace
        /// defaults to false.
        /// </summary>
        string LoadPP2(byte[] fileBytes, string loaderID, int numOfSamples, bool importToDB, string newCollectorID, string targetDescription, bool bWorkspace = false);

        string LoadPPSample(string filePath, string loaderID);

        /// <summary>
        /// The export is bounded by a start and end time and by maxSampleCount, and the call also
        /// takes an ILicense; the task returns the result as bytes.
        /// </summary>
        Task<byte[]> SavePP2(string collectorID, DateTime startTime, DateTime endTime, int maxSampleCount, ILicense license);

        /// <summary>
        /// The caller supplies the Stream. wideFormat defaults to false, dateFormat to "u" and
        /// focusRange to null, so a call that passes only a collector ID and a stream takes all
        /// three defaults.
        /// </summary>
        void SaveCsv(string collectorID, System.IO.Stream csvDataStream, bool wideFormat = false, string dateFormat = "u", Collectors.FocusRange focusRange = null);

        void CloseAdHocsSessions();

        string DeleteSession(string sessionID);

        Task<string> DeleteSessionAsync(string sessionID);

        ISessionSnapshot[] GetAllStoredSessions();

        Task<long> GetSampleCountForSession(string sessionID);

        Task<ISessionSnapshot[]> GetUnloadedMagnetoSessions();

        ISquad[] GetAllStoredSquads();

        Task<ISquad[]> GetAllStoredSquadsAsync();

        ISquad GetRunningSquad();

        bool IsRunningSquadUsingCustomHostValues();

        Task<ISquad> GetRunningSquadAsync();

        void IncrementAdHocLoadCycles(int deleteThreshold, bool blocking = true);

        Task<ISquad> StartNewSquad(string description);

        /// <summary>
        /// Takes no squad ID, whereas RenameOtherSquad names its squad by a guid string.
        /// </summary>
        void RenameSquad(string description);

        void RenameOtherSquad(string squadGuid, string description);

        Task<OpenSquadResult> OpenSquad(string squadGuid);

        void DeleteSquad(string squadGuid);

        IMetaStuff GetSettingMetaUI(string metaUIType);

        MetaSettings GetNewServerConfig();

        IMetaStuff GetPacketTypeMeta(string genName);

        void SaveMetaSettings(MetaSettings settings);

        IBaseConfiguration[] GetConfigurations();

        Task<IEnumerable<ClientSentinelInfo>> GetSentinels();

        Task<int> GetSentinelCount();

        Task<ClientSentinelInfo> CreateSentinel(string sentinelName);

        /// <summary>
        /// The sentinel calls from here on name the sentinel by its string unique ID;
        /// shouldUninstall defaults to false.
        /// </summary>
        Task DeleteSentinel(string sentinelUniqueID, bool shouldUninstall = false);

        Task ForceReconnect(string sentinelUniqueID);

        Task UpdateSentinelName(string sentinelUniqueID, string newName);

        /// <summary>
        /// Takes the long hub ID instead of the string unique ID used by the calls around it;
        /// IRemoteCollector stores both forms, as HubSentinelID and SentinelID.
        /// </summary>
        Task<SentinelInfoWithSessionCounts> GetSentinelInfo(long hubSentinelID);

        bool GetDisplayCloudConnectPage();

        /// <summary>
        /// Returns a named tuple, so callers read entitledSessionCount and currentSessionCount by
        /// name; for example, (5, 3) means five entitled sessions and three current ones.
        /// </summary>
        Task<(int entitledSessionCount, int currentSessionCount)> GetEntitledAndRunningSessionCountForMagnetosAccount();

        Task UpdateAgentFromConfig(CloudConnectAgentConfig config);

        Task<string> EnableMagnetoFromLicense(string magnetoName);

        Task<string> GetSentinelConfigLink(string sentinelUniqueId);

        Task<string> GetSentinelConfigLinkID(string sentinelUniqueID);

        Task<string> SendSentinelMagicLink(string sentinelUniqueID, string destinationEmail);

        Task<string> TestMagnetoConfiguration(string configUrl);

        Task<string> TestSentinelConfiguration();

        Task<string> GetAutoSentinelConfigLink();

        CloudConnectAgentConfig GetAgentConfigSettings();

        void ClearCloudConnectConfig();

        Task<string> SendSentinelAutoConfigLink(string destinationEmail);

        void CloseCollectors();

        void CloseDownSquad();

        IBaseConfiguration GetConfiguration(string configID);

        string GetDefaultConfigID();

        TimeSpan GetDefaultTraceInterval();

        Task<IHostStatDef[]> GetAllHostStatDefs();

        ISummary GetAllTargetsSummary();

        ISummary CreateNewSummary(string description);

        ISummary CreateNewSummaryAutoNamed();

        List<ISummaryDetails> GetAllSummaryDetails();

        ISummary FindSummaryByUniqueID(string summaryUniqueID);

        /// <summary>
        /// A host inside a summary is the pair of a collector ID and an int host ID, the same pair
        /// that ISummary.AddHost takes.
        /// </summary>
        void AddHostToSummary(string summaryUniqueID, string collectorID, int hostID);

        void DeleteSummary(string summaryUniqueID);

        void DeleteAllSummaries();

        /// <summary>
        /// Note the argument order: the name comes first and the unique ID second, the reverse of
        /// the other summary calls.
        /// </summary>
        void RenameSummary(string summaryName, string summaryUniqueID);

        bool HasStoredSessions();

        string GetServerVersion();

        ExceptionBundle CreateSupportTicketExceptionBundle(Exception ex = null);

        void StartFlexMigration(bool bEnabled);

        byte[] GetMasterDataFileCopy();

        /// <summary>
        /// Returns long?, so a caller must handle null before using the size.
        /// </summary>
        long? GetLegacySessionFileSize();

        bool SendSentinelSupportTicketMessage(long sentinelID);

        Task CheckStatusAndUpdateCloudConnectTraceBar();

        ISessionSnapshot GetStoredSessionSnapshot(string sessionID);

        void SendSupportTicket(string name, string email, string problemStatement, string webClientLog);

        void InitSentinelCollectors();

        void HandleSidekickCommand(string command);
 
        List<IPacketGenInfo> PacketGenerators();

        List<INetworkInterfaceData> NetworkInterfaces();
    }

}
