/*
 * Connects the agent to a Magneto hub and starts cloud traces on a sentinel through it, as members
 * of a partial class. UseMagHubConfigUrl reads the hub URL and a user name from a query string,
 * activates the Magneto client and raises the status-changed event. CreateNewTraceOnSentinel
 * requires the cloud-connect licence and an active client, then sends a create-session request and
 * waits up to ten seconds for the matching reply. On success it registers a local collector and a
 * sync-state entry; on refusal it raises the session-refused event and throws. SavePP2 exports a
 * collector to bytes and then clears its pending sample requests and trims it, even when the
 * export fails.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Seldevel.Controller;
using Seldevel.Licensing;
using Seldevel.Model;
using MagHubShared;
using MagHubShared.Messaging.Messages.MagnetoMessages;
using MagHubShared.Messaging.Messages.SentinelMessages;
using MagHubShared.SessionSyncState;
using Utils;
using Collectors;
using Events;
using LatencyBuckets;
using Packets;

namespace CloudSessions
{
    public partial class CloudConnectService
    {
        #region MagnetoLogic

        public async Task UseMagHubConfigUrl(string sessionConfigID, bool overrideMessaging = false)
        {
            settingStorage.SaveServerSettings(settingStorage.GetServerSettings()); //Just to make sure nothing gets lost because it seems to happen a few times.
            var parsedArgs = QueryParser.Parse(sessionConfigID);
            // A config string without the Magneto URL key is rejected before any network call.
            if (parsedArgs.AllKeys.Contains(HttpParam.MagnetoUrl.MakeString()) == false)
                throw new Exception(Localization.Strings.UnfortunatelyTheMagnetoUrlIsMissingFromThe);

            // The user name comes from the query string first, then the licence, then the agent's
            // own user name.
            var magnetoUsername = parsedArgs.AllKeys.Contains(HttpParam.Username.MakeString())
                ? parsedArgs[HttpParam.Username.MakeString()]
                : LicenseProvider?.Invoke()?.Username ?? _agent.GetUserName();

            // When activation reports false the method returns quietly, so the enabled status is
            // only raised after a successful activation.
            if (!(await _magnetoClient.ActivateMagneto(parsedArgs[HttpParam.MagnetoUrl.MakeString()], magnetoUsername,
                    _agent.GetAgentName())))
                return;
            cloudConnectStatusChanged?.Invoke(new CloudConnectStatusChangedArgs
            {
                Enabled = true
            });
        }

        public async Task<string> CreateNewTraceOnSentinel(string description, string configID,
            TimeSpan traceInterval, long sentinelID, bool waitForFirstTrace)
        {
            // Comparing with true treats a missing provider or a null licence the same as a
            // licence without cloud connect.
            if (LicenseProvider?.Invoke()?.IsCloudConnectEnabled() != true)
                throw new Exception(Localization.Strings.YouMustHaveTheAgentConfiguredToBeUnder);
            if (_magnetoClient.MagnetoClient == null)
                throw new Exception(Localization.Strings.MagnetoCloudClientIsNullMagnetoIsProbablyConfigured);
            // This ID and the sentinel ID together pick out the reply to this request; replies for
            // other requests do not satisfy the filter below.
            var requestUniqueID = RequestIdFactory.Create();
            // A zero interval means "use the default"; the one-second minimum is checked after
            // this substitution.
            if (traceInterval == default(TimeSpan))
                traceInterval = GetDefaultTraceInterval();
            if (traceInterval < TimeSpan.FromSeconds(1f))
                throw new CloudConnectException(Localization.Strings.ForCloudConnectTheMinimumTracingIntervalIsOneSecond);
            CreateNewSessionResultMessage result;
            try
            {
                // The token cancels the wait after ten seconds, and the catch below turns that
                // cancellation into a TimeoutException.
                using var responseCancellationSource = new CancellationTokenSource(TimeSpan.FromSeconds(10f));
                var responseCancellation = responseCancellationSource.Token;
                var serverConfig = settingStorage.GetServerConfiguration(configID);
             // The interval is sent in whole milliseconds rounded up, so 1500.2 ms becomes 1501.
             result = await _magnetoClient.MagnetoClient.SendMessageWithExpectedResponse<CreateNewSessionResultMessage>(responseCancellation,
                 new CreateNewSessionMessage
                    {
                        SentinelID = sentinelID,
                        RequestUniqueID = requestUniqueID,
                        MagnetoUniqueID = _magnetoClient.MagnetoClient.MagnetoUniqueID,
                        ConfigID = configID,
                        ConfigJson = serverConfig.Serialize(),
                        GenericPacketType = PacketTypeBuilder.Build(PacketTypeKind.Generic, serverConfig.Engine.PingTypeID),
                        TargetDescription = description,
                        TraceInterval = (uint) Math.Ceiling(traceInterval.TotalMilliseconds)
                    },
                    resp => resp.SentinelID == sentinelID && resp.RequestUniqueID == requestUniqueID);
            }
            catch (OperationCanceledException)
            {
                throw new TimeoutException(Localization.Strings.MagnetoCloudConnectionTimedOut);
            }

            // Runs in the background after any answered request, refused or not; its exceptions go
            // to an empty handler and are dropped.
            BackgroundTasks.Forget(Task.Run(new Func<Task>(CheckStatusAndUpdateCloudConnectTraceBar)), ex => { });
         
            if (result.Successful)
            {
                // The collector's session ID is the session unique ID with every occurrence of the
                // localized Magneto string removed.
                CollectorRecord collector = CreateCollector(description, IPAddress.Parse(result.TargetIPAddress), result.TargetHostname, configID, traceInterval, result.SessionUniqueID.Replace(Localization.Strings.Magneto, string.Empty), result.SessionID, CollectorMode.Magneto, _magnetoClient.MagnetoClient.MagnetoUniqueID, result.SentinelUniqueID, sentinelID, true);
                MagnetoSessionSyncState syncState = new MagnetoSessionSyncState()
                {
                    SentinelID = sentinelID,
                    SessionID = result.SessionID,
                    SessionUniqueID = result.SessionUniqueID
                };
                // Keyed by collector ID, so an existing entry for the same ID is replaced.
                syncStates[collector.CollectorID] = new MagnetoSessionSyncStateEntry
                {
                    MagnetoUniqueID = _magnetoClient.MagnetoClient.MagnetoUniqueID,
                    SentinelID = sentinelID,
                    SessionID = result.SessionID,
                    SessionSyncState = syncState
                };
                // Waits for the collector's first trace event; this wait has no timeout of its
                // own.
                if (waitForFirstTrace)
                    await Observable.FromEvent<TraceEventHandler, ITraceEventArgs>(h => collector.AddTraceHandler(h), h => collector.RemoveTraceHandler(h)).FirstOrDefaultAsync();
                return collector.GetCollectorId();
            }

            SessionRefusedArgs eventArgs = new SessionRefusedArgs()
            {
                SentinelID = sentinelID,
                SessionID = result.SessionID,
                Reason = result.RefusedReason,
                Message = result.ErrorMessage,
                SessionLimit = result.SessionLimit
            };
          
            // Only this refusal reason gets a rewritten display message; the thrown exception
            // below still carries the raw error message.
            if (result.RefusedReason == SessionRefusedReason.MaximumTracesReached)
                eventArgs.Message = MagHubShared.ClientDisplayStringHelpers.AgentStartTraceError(result.ErrorMessage);
            sessionRefused?.Invoke(eventArgs);
            throw new CloudConnectException(result.ErrorMessage);
        }

        /// <summary>
        /// Sends the account's entitled and running session counts to the status-bar handler, doing
        /// nothing when Magneto is disabled.
        /// </summary>
        public async Task CheckStatusAndUpdateCloudConnectTraceBar()
        {
            if (!this.IsMagnetoEnabled())
                return;
            // Delays half a second before querying the session counts.
            await Task.Delay(500);
            try
            {
                (int sessionLimit, int runningSessions) limitTuple = await this.GetEntitledAndRunningSessionCountForMagnetosAccount();
                // Copying the handler to a local keeps it from turning null between the check and
                // the call.
                var statusBarHandler = cloudConnectStatusBar;
                if (statusBarHandler == null)
                    return;
                statusBarHandler(new CloudConnectStatusBarArgs()
                {
                    SessionLimit = limitTuple.sessionLimit,
                    RunningSessions = limitTuple.runningSessions
                });
            }
            catch (NullReferenceException)
            {
            }
        }

        /// <summary>
        /// Exports the collector in memory and returns the bytes; the user name is the agent name
        /// only in free mode and empty otherwise.
        /// </summary>
        public async Task<byte[]> SavePP2(string collectorID, DateTime rangeStart, DateTime rangeEnd, int sampleLimit, ILicense license)
        {
            string username = _agent.GetAgentName();
            if (!license.IsFreeMode())
                username = string.Empty;
            FocusRange range = null;
            // A default start means no focus range; otherwise the end is taken as given, without
            // checking it against the start.
            if (rangeStart != default(DateTime))
            {
                range = new FocusRange();
                range.SetStart(rangeStart.Ticks);
                range.SetEnd(rangeEnd.Ticks);
            }
            CollectorRecord collector = GetCollector(collectorID);
            try
            {
                // Both -1 and anything above the maximum become MaxExportSampleCount; other
                // negative values pass through unchanged.
                if (sampleLimit == -1 || sampleLimit > MaxExportSampleCount)
                    sampleLimit = MaxExportSampleCount;
                using (var buffer = new MemoryStream())
                {
                    // The export runs on the thread pool and writes into the memory stream, which
                    // is copied to an array before disposal.
                    await Task.Run(() => MetadataWriter.Export(collector, buffer, username, _agent.GetExportPlatform(),
                        _agent.GetExportHeader().GetTitle(), _agent.GetExportHeader().GetSubtitle(), sampleLimit, range));
                    return buffer.ToArray();
                }
            }
            finally
            {
                // Runs even when the export throws, so pending items are cleared under their lock
                // and the collector is trimmed back to the samples it keeps in memory.
                lock (collector.sampleRequests)
                {
                    collector.sampleRequests.Clear();
                }
                collectorCleaner.TrimCollector(collector);
            }
        }

        public async Task<string> DeleteSessionAsync(string sessionID)
        {
            // Runs the synchronous DeleteSession on the thread pool and returns its string result.
            return await Task.Run(() => DeleteSession(sessionID));
        }

        #endregion MagnetoLogic
    }
}
