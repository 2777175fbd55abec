/*
 * Declares the delegate types that events across the program use as their signatures. Most take
 * one args interface that describes what changed. CustomColumnChangedHandler, SimpleNoticeHandler,
 * ReadyHandler and DoneHandler take no arguments, and a few others take several values directly.
 * Several pairs have identical signatures but are still distinct types, so one method can handle
 * both, but an instance of one cannot be assigned to the other without wrapping. HostCreator is
 * the only one that returns a value.
 */
using System;
using System.Net;
using Seldevel.Alerts;
using Seldevel.Controller;
using Seldevel.ExceptionManagement;
using Seldevel.Model;
using Seldevel.Persistence;

namespace Events
{
	public delegate void HostAlertChangedHandler(IHostHasAlertChangedArgs args);
	public delegate void RouteChangeHandler(IRouteChangeEventArgs args);
	public delegate void TraceEventHandler(ITraceEventArgs args);
	public delegate void HostNameResolutionHandler(IHostNameResolutionArgs args);
	public delegate void PersistenceModeChangedHandler(ISessionPersistenceModeChangedEventArgs args);
	public delegate void ProgressChangedHandler(IProgressChangedEventArgs args);
	public delegate void CommentChangeHandler(ICommentChangeArgs args);
	public delegate void CollectorStatusEventHandler(ICollectorStatusEventArgs args);
	public delegate void FinalHopOnlyHandler(IFinalHopOnlyChangedArgs args);
	public delegate void CustomColumnChangedHandler();
	public delegate void SimpleNoticeHandler();
	public delegate void ReadyHandler();
	public delegate void DoneHandler();
	public delegate void SentinelConnectionChangedHandler(ISentinelConnectionChangedArgs args);
	public delegate void SentinelOfflineHandler(ISentinelOfflineNotificationArgs args);
	public delegate void SentinelClientConnectionHandler(ISentinelClientConnectionChangedArgs args);
	public delegate void CloudConnectConfigChangedHandler(ICloudConnectConfigChangedArgs args);
	public delegate void CloudConnectStatusChangedHandler(ICloudConnectStatusChangedArgs args);
	public delegate void SessionRefusedHandler(ISessionRefusedArgs args);
	public delegate void CloudConnectMessageHandler(ICloudConnectMessageArgs args);
	/// <summary>
	/// FailureHandler and ErrorHandler both take a bare Exception rather than an args object, and
	/// they share the same signature.
	/// </summary>
	public delegate void FailureHandler(Exception exception);
	public delegate void SampleRecordHandler(Collectors.DeactivationEventArgs args);
	public delegate void DataRecordHandler(Collectors.ProgressEventArgs args);
	public delegate void CloudConnectAccountUpdatedHandler(ICloudConnectAccountUpdatedDelegateArgs args);
	public delegate void ExceptionBundleHandler(ExceptionBundle bundle);
	/// <summary>
	/// Passes everything about the trigger in one call: the alert, the action and condition, a
	/// report context, whether the condition passed, and the trace event args.
	/// </summary>
	public delegate void AlertTriggeredHandler(Alert alert, AlertAction action, AlertCondition condition, Reporting.AlertContext context, bool passed, ITraceEventArgs traceEventArgs);
	public delegate void ErrorHandler(Exception exception);
	/// <summary>
	/// Has the same ITraceEventArgs signature as TraceEventHandler. ICollector's TraceHopEvent and
	/// IHostEvents' TraceHop are declared with this type.
	/// </summary>
	public delegate void TraceHopHandler(ITraceEventArgs args);
	public delegate void NextTraceStartedHandler(INextTraceStartedEventArgs args);
	/// <summary>
	/// Has the same signature as CollectorStatusEventHandler. ICollector's StatusChanged event uses
	/// this type.
	/// </summary>
	public delegate void CollectorStatusChangedHandler(ICollectorStatusEventArgs args);
	public delegate void SessionDynamicDnsHandler(ISessionDynamicDnsModeChangedEventArgs args);
	public delegate void SettingsChangedHandler(ISettingsChangedEventArgs args);
	public delegate void ConfigurationChangedHandler(IConfigurationChangedArgs args);
	public delegate void TraceIntervalChangedHandler(ITraceIntervalChangedArgs args);
	public delegate void TargetHostChangedHandler(ITargetHostChangedArgs args);
	public delegate void SessionPersistenceUpdateHandler(ISessionPersistenceUpdateArgs args);
	public delegate void SquadHandler(ISquad squad);
	public delegate void AggregationStateHandler(IAggregationProcessState state);
	public delegate void MagnetoConnectionChangedHandler(IMagnetoConnectionChangedArgs args);
	public delegate void MagnetoSentinelStatusHandler(IMagnetoSentinelOnlineStatusChangedArgs args);
	public delegate void MagnetoClientConnectionHandler(IMagnetoClientConnectionChangedArgs args);
	public delegate void SentinelDeviceDataHandler(ISentinelLndDeviceDataArgs args);
	public delegate void MaghubMessageHandler(IMaghubBetaMessageReceivedArgs args);
	public delegate void AgentEnablementHandler(IAgentEnablementChangedArgs args);
	/// <summary>
	/// Takes the same args type as CloudConnectConfigChangedHandler.
	/// </summary>
	public delegate void CloudConnectConfigUpdateHandler(ICloudConnectConfigChangedArgs args);
	public delegate void CloudConnectStatusBarHandler(ICloudConnectStatusBarArgs args);
	public delegate void ChangeRecordHandler(Collectors.UpdateEventArgs args);
	public delegate void ChangeSetHandler(Collectors.SupportTicketArgsBase args);
	public delegate void SidekickCommandCompletedHandler(ISidekickCommandCompletedArgs args);
	/// <summary>
	/// Returns a CollectorRecord. If several methods are combined into one HostCreator, invoking it
	/// returns only the last method's result. The start time arrives as raw ticks in startTicks,
	/// while the interval is a TimeSpan.
	/// </summary>
	public delegate CloudSessions.CollectorRecord HostCreator(string collectorID, IPAddress targetAddress, string originalTarget, string hostName, TimeSpan traceInterval, string configurationID, long startTicks, CollectorMode mode, string sentinelID, string sentinelName, long hubSentinelID, bool finalHopOnly);
	public delegate void AlertActionHandler(Alert alert, AlertAction action, string message);
}
