using System;
using System.Threading;
using System.Collections.Generic;
using System.Collections.Concurrent;
using Remoting;
using Seldevel.Controller;
using Seldevel.Persistence;
using Seldevel.Licensing;
using Seldevel.Settings;

namespace CloudSessions {
    public partial class CloudConnectService : Remoting.RemotableService, Seldevel.Controller.IPingServer, IDisposable {
        /// <summary>
        /// Both intervals are one second (1000 ms). They are separate constants so ping pacing and
        /// retry pacing can be tuned apart. As public const values they are copied into every
        /// assembly that reads them, so those assemblies must be rebuilt after a change here.
        /// </summary>
        public const Int32 PingIntervalMs = 1000;
        public const Int32 RetryIntervalMs = 1000;
        /// <summary>
        /// 500000 is a decimal byte count, about 488 KiB. It is not 512 KiB, which would be 524288.
        /// </summary>
        public const Int32 MaxPayloadBytes = 500000;
        /// <summary>
        /// 30000 ms is 30 seconds, the same span as TimeSpan.FromSeconds(30).
        /// </summary>
        public const Int32 DefaultTimeoutMs = 30000;
        
        #region Settings/Events
        private String endpoint;
        public String Endpoint {
            get { return endpoint; }
            // With a private setter, only code in this class, in any of its partial parts, can
            // change the endpoint.
            private set { endpoint = value; }
        }
        private TimeSpan timeout;
        public TimeSpan Timeout {
            get { return timeout; }
            // As with Endpoint, only this class can replace the timeout. Outside code sees it
            // read-only.
            private set { timeout = value; }
        }
        /// <summary>
        /// Readonly, so this is assigned only during construction. IsPersistenceInitialized
        /// therefore gives the same answer for the object's whole life.
        /// </summary>
        private readonly Seldevel.Persistence.Sqlite.SessionStore persistenceContext;
        private MagHubService _magnetoClient;
        public MagHubService HubService {
            get { return _magnetoClient; }
        }
        /// <summary>
        /// This reports only whether the field is non-null at the moment of the call. Calling this
        /// and then reading HubService makes two separate reads of a field that is not readonly. To
        /// test and use the same value, read HubService once into a local and check that copy.
        /// </summary>
        public Boolean IsHubServiceAvailable() {
            return _magnetoClient != null;
        }
        public Boolean IsPersistenceInitialized() {
            return persistenceContext != null;
        }
        private Seldevel.PacketGenerator.PacketTypeKind packetGenerator;
        public Seldevel.PacketGenerator.PacketTypeKind GetPacketGenerator() {
            return packetGenerator;
        }
        /// <summary>
        /// The setter accepts null. Anyone invoking the provider must check for null first, or the
        /// call throws NullReferenceException.
        /// </summary>
        private Func<Seldevel.Licensing.LicenseStatusMode> licenseStatusProvider;
        public Func<Seldevel.Licensing.LicenseStatusMode> LicenseStatusProvider {
            get { return licenseStatusProvider; }
            set { licenseStatusProvider = value; }
        }
        /// <summary>
        /// List&lt;T&gt; does not support concurrent writes. Unlike collectors, any access to it
        /// from several threads needs an outside lock.
        /// </summary>
        private List<SessionSummary> squadSummaries;
        private SessionSummary allTargetsSummary;
        private Seldevel.Persistence.ISquad runningSquad;
        private Seldevel.Persistence.ISquad backupSquadStore;
        public Collectors.FileLock primarySink;
        public Collectors.FileLock secondarySink;
        /// <summary>
        /// Readonly, like settingStorage and collectorCleaner. These three are assigned only during
        /// construction and keep the same instance for the service's lifetime.
        /// </summary>
        private readonly Collectors.TimerSource timerSource;
        private Func<Seldevel.Licensing.ILicense> licenseProvider;
        /// <summary>
        /// Null is accepted here as well, so check for null before invoking the provider.
        /// </summary>
        public Func<Seldevel.Licensing.ILicense> LicenseProvider {
            get { return licenseProvider; }
            set { licenseProvider = value; }
        }
        /// <summary>
        /// Backing field for VersionUpdateEvent. Change it only through the add and remove accessors,
        /// because a plain assignment can race with a concurrent subscriber and drop its handler. A
        /// reference read is atomic, so copying this field into a local before invoking gives a
        /// complete list that later subscriptions cannot alter.
        /// </summary>
        private Events.ChangeRecordHandler versionUpdate;
        /// <summary>
        /// Every public event below repeats this accessor pattern with its own delegate type and
        /// backing field. Keep them alike so all events behave the same under concurrent
        /// subscription.
        /// </summary>
        public event Events.ChangeRecordHandler VersionUpdateEvent {
            add {
    // Lock-free subscribe. Delegates are immutable, so Combine builds a new invocation list and
    // CompareExchange stores it only if the field still holds the list this pass started from. If
    // another thread swapped in a different list first, CompareExchange returns that list and the
    // loop retries with it, so neither thread's handler is lost.
    Events.ChangeRecordHandler current = versionUpdate;
    Events.ChangeRecordHandler previous;
    do {
        previous = current;
        // A null value makes Combine return previous unchanged, so subscribing null leaves the
        // list as it was. Subscribing the same handler twice appends it twice, and it then runs
        // twice per raise.
        Events.ChangeRecordHandler next = (Events.ChangeRecordHandler)Delegate.Combine(previous, value);
        // The exchange took effect exactly when the returned value equals the snapshot. Every
        // failed pass means some other add or remove succeeded, so the loop keeps making progress
        // under contention.
        current = Interlocked.CompareExchange(ref versionUpdate, next, previous);
    } while (current != previous);
}
            remove {
    Events.ChangeRecordHandler current = versionUpdate;
    Events.ChangeRecordHandler previous;
    do {
        previous = current;
        // Remove takes out only the last occurrence of value, so a handler added twice needs two
        // removals. Removing a handler that is not subscribed returns previous and changes
        // nothing. Removing the only handler yields null, so the field can be null again after
        // subscribers leave.
        Events.ChangeRecordHandler next = (Events.ChangeRecordHandler)Delegate.Remove(previous, value);
        current = Interlocked.CompareExchange(ref versionUpdate, next, previous);
    } while (current != previous);
}
        }
        private Events.SampleRecordHandler cloudConnectDeactivated;
        public event Events.SampleRecordHandler CloudConnectDeactivated {
            add {
    Events.SampleRecordHandler current = cloudConnectDeactivated;
    Events.SampleRecordHandler previous;
    do {
        previous = current;
        Events.SampleRecordHandler next = (Events.SampleRecordHandler)Delegate.Combine(previous, value);
        current = Interlocked.CompareExchange(ref cloudConnectDeactivated, next, previous);
    } while (current != previous);
}
            remove {
    Events.SampleRecordHandler current = cloudConnectDeactivated;
    Events.SampleRecordHandler previous;
    do {
        previous = current;
        Events.SampleRecordHandler next = (Events.SampleRecordHandler)Delegate.Remove(previous, value);
        current = Interlocked.CompareExchange(ref cloudConnectDeactivated, next, previous);
    } while (current != previous);
}
        }
        private Events.DataRecordHandler sidekickDiscoveryProgressUpdate;
        public event Events.DataRecordHandler SidekickDiscoveryProgressUpdateEvent {
            add {
    Events.DataRecordHandler current = sidekickDiscoveryProgressUpdate;
    Events.DataRecordHandler previous;
    do {
        previous = current;
        Events.DataRecordHandler next = (Events.DataRecordHandler)Delegate.Combine(previous, value);
        current = Interlocked.CompareExchange(ref sidekickDiscoveryProgressUpdate, next, previous);
    } while (current != previous);
}
            remove {
    Events.DataRecordHandler current = sidekickDiscoveryProgressUpdate;
    Events.DataRecordHandler previous;
    do {
        previous = current;
        Events.DataRecordHandler next = (Events.DataRecordHandler)Delegate.Remove(previous, value);
        current = Interlocked.CompareExchange(ref sidekickDiscoveryProgressUpdate, next, previous);
    } while (current != previous);
}
        }
        private Events.SidekickCommandCompletedHandler sidekickCommandCompleted;
        public event Events.SidekickCommandCompletedHandler SidekickCommandCompletedEvent {
            add {
    Events.SidekickCommandCompletedHandler current = sidekickCommandCompleted;
    Events.SidekickCommandCompletedHandler previous;
    do {
        previous = current;
        Events.SidekickCommandCompletedHandler next = (Events.SidekickCommandCompletedHandler)Delegate.Combine(previous, value);
        current = Interlocked.CompareExchange(ref sidekickCommandCompleted, next, previous);
    } while (current != previous);
}
            remove {
    Events.SidekickCommandCompletedHandler current = sidekickCommandCompleted;
    Events.SidekickCommandCompletedHandler previous;
    do {
        previous = current;
        Events.SidekickCommandCompletedHandler next = (Events.SidekickCommandCompletedHandler)Delegate.Remove(previous, value);
        current = Interlocked.CompareExchange(ref sidekickCommandCompleted, next, previous);
    } while (current != previous);
}
        }
        private Events.TraceHopHandler pingReceived;
        public event Events.TraceHopHandler PingReceived {
            add {
    Events.TraceHopHandler current = pingReceived;
    Events.TraceHopHandler previous;
    do {
        previous = current;
        Events.TraceHopHandler next = (Events.TraceHopHandler)Delegate.Combine(previous, value);
        current = Interlocked.CompareExchange(ref pingReceived, next, previous);
    } while (current != previous);
}
            remove {
    Events.TraceHopHandler current = pingReceived;
    Events.TraceHopHandler previous;
    do {
        previous = current;
        Events.TraceHopHandler next = (Events.TraceHopHandler)Delegate.Remove(previous, value);
        current = Interlocked.CompareExchange(ref pingReceived, next, previous);
    } while (current != previous);
}
        }
        private Events.TraceEventHandler pingFailed;
        public event Events.TraceEventHandler PingFailed {
            add {
    Events.TraceEventHandler current = pingFailed;
    Events.TraceEventHandler previous;
    do {
        previous = current;
        Events.TraceEventHandler next = (Events.TraceEventHandler)Delegate.Combine(previous, value);
        current = Interlocked.CompareExchange(ref pingFailed, next, previous);
    } while (current != previous);
}
            remove {
    Events.TraceEventHandler current = pingFailed;
    Events.TraceEventHandler previous;
    do {
        previous = current;
        Events.TraceEventHandler next = (Events.TraceEventHandler)Delegate.Remove(previous, value);
        current = Interlocked.CompareExchange(ref pingFailed, next, previous);
    } while (current != previous);
}
        }
        private Events.NextTraceStartedHandler licenseChanged;
        public event Events.NextTraceStartedHandler LicenseChanged {
            add {
    Events.NextTraceStartedHandler current = licenseChanged;
    Events.NextTraceStartedHandler previous;
    do {
        previous = current;
        Events.NextTraceStartedHandler next = (Events.NextTraceStartedHandler)Delegate.Combine(previous, value);
        current = Interlocked.CompareExchange(ref licenseChanged, next, previous);
    } while (current != previous);
}
            remove {
    Events.NextTraceStartedHandler current = licenseChanged;
    Events.NextTraceStartedHandler previous;
    do {
        previous = current;
        Events.NextTraceStartedHandler next = (Events.NextTraceStartedHandler)Delegate.Remove(previous, value);
        current = Interlocked.CompareExchange(ref licenseChanged, next, previous);
    } while (current != previous);
}
        }
        private Events.CollectorStatusChangedHandler collectionStatus;
        public event Events.CollectorStatusChangedHandler CollectionStatusEvent {
            add {
    Events.CollectorStatusChangedHandler current = collectionStatus;
    Events.CollectorStatusChangedHandler previous;
    do {
        previous = current;
        Events.CollectorStatusChangedHandler next = (Events.CollectorStatusChangedHandler)Delegate.Combine(previous, value);
        current = Interlocked.CompareExchange(ref collectionStatus, next, previous);
    } while (current != previous);
}
            remove {
    Events.CollectorStatusChangedHandler current = collectionStatus;
    Events.CollectorStatusChangedHandler previous;
    do {
        previous = current;
        Events.CollectorStatusChangedHandler next = (Events.CollectorStatusChangedHandler)Delegate.Remove(previous, value);
        current = Interlocked.CompareExchange(ref collectionStatus, next, previous);
    } while (current != previous);
}
        }
        private Events.SettingsChangedHandler settingsChanged;
        public event Events.SettingsChangedHandler SettingsChangedEvent {
            add {
    Events.SettingsChangedHandler current = settingsChanged;
    Events.SettingsChangedHandler previous;
    do {
        previous = current;
        Events.SettingsChangedHandler next = (Events.SettingsChangedHandler)Delegate.Combine(previous, value);
        current = Interlocked.CompareExchange(ref settingsChanged, next, previous);
    } while (current != previous);
}
            remove {
    Events.SettingsChangedHandler current = settingsChanged;
    Events.SettingsChangedHandler previous;
    do {
        previous = current;
        Events.SettingsChangedHandler next = (Events.SettingsChangedHandler)Delegate.Remove(previous, value);
        current = Interlocked.CompareExchange(ref settingsChanged, next, previous);
    } while (current != previous);
}
        }
        private Events.ErrorHandler hubDisconnected;
        public event Events.ErrorHandler HubDisconnected {
            add {
    Events.ErrorHandler current = hubDisconnected;
    Events.ErrorHandler previous;
    do {
        previous = current;
        Events.ErrorHandler next = (Events.ErrorHandler)Delegate.Combine(previous, value);
        current = Interlocked.CompareExchange(ref hubDisconnected, next, previous);
    } while (current != previous);
}
            remove {
    Events.ErrorHandler current = hubDisconnected;
    Events.ErrorHandler previous;
    do {
        previous = current;
        Events.ErrorHandler next = (Events.ErrorHandler)Delegate.Remove(previous, value);
        current = Interlocked.CompareExchange(ref hubDisconnected, next, previous);
    } while (current != previous);
}
        }
        private Action<Exception> errorRaised;
        public event Action<Exception> ErrorRaised {
            add {
    Action<Exception> current = errorRaised;
    Action<Exception> previous;
    do {
        previous = current;
        Action<Exception> next = (Action<Exception>)Delegate.Combine(previous, value);
        current = Interlocked.CompareExchange(ref errorRaised, next, previous);
    } while (current != previous);
}
            remove {
    Action<Exception> current = errorRaised;
    Action<Exception> previous;
    do {
        previous = current;
        Action<Exception> next = (Action<Exception>)Delegate.Remove(previous, value);
        current = Interlocked.CompareExchange(ref errorRaised, next, previous);
    } while (current != previous);
}
        }
        private Action<Exception> fatalErrorRaised;
        public event Action<Exception> FatalErrorRaised {
            add {
    Action<Exception> current = fatalErrorRaised;
    Action<Exception> previous;
    do {
        previous = current;
        Action<Exception> next = (Action<Exception>)Delegate.Combine(previous, value);
        current = Interlocked.CompareExchange(ref fatalErrorRaised, next, previous);
    } while (current != previous);
}
            remove {
    Action<Exception> current = fatalErrorRaised;
    Action<Exception> previous;
    do {
        previous = current;
        Action<Exception> next = (Action<Exception>)Delegate.Remove(previous, value);
        current = Interlocked.CompareExchange(ref fatalErrorRaised, next, previous);
    } while (current != previous);
}
        }
        private Action<CollectorRecord> entryAdded;
        public event Action<CollectorRecord> EntryAdded {
            add {
    Action<CollectorRecord> current = entryAdded;
    Action<CollectorRecord> previous;
    do {
        previous = current;
        Action<CollectorRecord> next = (Action<CollectorRecord>)Delegate.Combine(previous, value);
        current = Interlocked.CompareExchange(ref entryAdded, next, previous);
    } while (current != previous);
}
            remove {
    Action<CollectorRecord> current = entryAdded;
    Action<CollectorRecord> previous;
    do {
        previous = current;
        Action<CollectorRecord> next = (Action<CollectorRecord>)Delegate.Remove(previous, value);
        current = Interlocked.CompareExchange(ref entryAdded, next, previous);
    } while (current != previous);
}
        }
        private Events.SessionPersistenceUpdateHandler sessionPersistenceUpdated;
        public event Events.SessionPersistenceUpdateHandler SessionPersistenceUpdated {
            add {
    Events.SessionPersistenceUpdateHandler current = sessionPersistenceUpdated;
    Events.SessionPersistenceUpdateHandler previous;
    do {
        previous = current;
        Events.SessionPersistenceUpdateHandler next = (Events.SessionPersistenceUpdateHandler)Delegate.Combine(previous, value);
        current = Interlocked.CompareExchange(ref sessionPersistenceUpdated, next, previous);
    } while (current != previous);
}
            remove {
    Events.SessionPersistenceUpdateHandler current = sessionPersistenceUpdated;
    Events.SessionPersistenceUpdateHandler previous;
    do {
        previous = current;
        Events.SessionPersistenceUpdateHandler next = (Events.SessionPersistenceUpdateHandler)Delegate.Remove(previous, value);
        current = Interlocked.CompareExchange(ref sessionPersistenceUpdated, next, previous);
    } while (current != previous);
}
        }
        private Events.SimpleNoticeHandler squadListUpdated;
        public event Events.SimpleNoticeHandler SquadListUpdated {
            add {
    Events.SimpleNoticeHandler current = squadListUpdated;
    Events.SimpleNoticeHandler previous;
    do {
        previous = current;
        Events.SimpleNoticeHandler next = (Events.SimpleNoticeHandler)Delegate.Combine(previous, value);
        current = Interlocked.CompareExchange(ref squadListUpdated, next, previous);
    } while (current != previous);
}
            remove {
    Events.SimpleNoticeHandler current = squadListUpdated;
    Events.SimpleNoticeHandler previous;
    do {
        previous = current;
        Events.SimpleNoticeHandler next = (Events.SimpleNoticeHandler)Delegate.Remove(previous, value);
        current = Interlocked.CompareExchange(ref squadListUpdated, next, previous);
    } while (current != previous);
}
        }
        private Events.SquadHandler squadStartedRunning;
        public event Events.SquadHandler SquadStartedRunning {
            add {
    Events.SquadHandler current = squadStartedRunning;
    Events.SquadHandler previous;
    do {
        previous = current;
        Events.SquadHandler next = (Events.SquadHandler)Delegate.Combine(previous, value);
        current = Interlocked.CompareExchange(ref squadStartedRunning, next, previous);
    } while (current != previous);
}
            remove {
    Events.SquadHandler current = squadStartedRunning;
    Events.SquadHandler previous;
    do {
        previous = current;
        Events.SquadHandler next = (Events.SquadHandler)Delegate.Remove(previous, value);
        current = Interlocked.CompareExchange(ref squadStartedRunning, next, previous);
    } while (current != previous);
}
        }
        private Events.ReadyHandler summaryListUpdated;
        public event Events.ReadyHandler SummaryListUpdated {
            add {
    Events.ReadyHandler current = summaryListUpdated;
    Events.ReadyHandler previous;
    do {
        previous = current;
        Events.ReadyHandler next = (Events.ReadyHandler)Delegate.Combine(previous, value);
        current = Interlocked.CompareExchange(ref summaryListUpdated, next, previous);
    } while (current != previous);
}
            remove {
    Events.ReadyHandler current = summaryListUpdated;
    Events.ReadyHandler previous;
    do {
        previous = current;
        Events.ReadyHandler next = (Events.ReadyHandler)Delegate.Remove(previous, value);
        current = Interlocked.CompareExchange(ref summaryListUpdated, next, previous);
    } while (current != previous);
}
        }
        private Events.DoneHandler magnetoClientChanged;
        public event Events.DoneHandler MagnetoClientChanged {
            add {
    Events.DoneHandler current = magnetoClientChanged;
    Events.DoneHandler previous;
    do {
        previous = current;
        Events.DoneHandler next = (Events.DoneHandler)Delegate.Combine(previous, value);
        current = Interlocked.CompareExchange(ref magnetoClientChanged, next, previous);
    } while (current != previous);
}
            remove {
    Events.DoneHandler current = magnetoClientChanged;
    Events.DoneHandler previous;
    do {
        previous = current;
        Events.DoneHandler next = (Events.DoneHandler)Delegate.Remove(previous, value);
        current = Interlocked.CompareExchange(ref magnetoClientChanged, next, previous);
    } while (current != previous);
}
        }
        private Events.MagnetoConnectionChangedHandler magnetoConnectionChanged;
        public event Events.MagnetoConnectionChangedHandler MagnetoConnectionChanged {
            add {
    Events.MagnetoConnectionChangedHandler current = magnetoConnectionChanged;
    Events.MagnetoConnectionChangedHandler previous;
    do {
        previous = current;
        Events.MagnetoConnectionChangedHandler next = (Events.MagnetoConnectionChangedHandler)Delegate.Combine(previous, value);
        current = Interlocked.CompareExchange(ref magnetoConnectionChanged, next, previous);
    } while (current != previous);
}
            remove {
    Events.MagnetoConnectionChangedHandler current = magnetoConnectionChanged;
    Events.MagnetoConnectionChangedHandler previous;
    do {
        previous = current;
        Events.MagnetoConnectionChangedHandler next = (Events.MagnetoConnectionChangedHandler)Delegate.Remove(previous, value);
        current = Interlocked.CompareExchange(ref magnetoConnectionChanged, next, previous);
    } while (current != previous);
}
        }
        private Events.SentinelConnectionChangedHandler sentinelConnectionChanged;
        public event Events.SentinelConnectionChangedHandler SentinelConnectionChanged {
            add {
    Events.SentinelConnectionChangedHandler current = sentinelConnectionChanged;
    Events.SentinelConnectionChangedHandler previous;
    do {
        previous = current;
        Events.SentinelConnectionChangedHandler next = (Events.SentinelConnectionChangedHandler)Delegate.Combine(previous, value);
        current = Interlocked.CompareExchange(ref sentinelConnectionChanged, next, previous);
    } while (current != previous);
}
            remove {
    Events.SentinelConnectionChangedHandler current = sentinelConnectionChanged;
    Events.SentinelConnectionChangedHandler previous;
    do {
        previous = current;
        Events.SentinelConnectionChangedHandler next = (Events.SentinelConnectionChangedHandler)Delegate.Remove(previous, value);
        current = Interlocked.CompareExchange(ref sentinelConnectionChanged, next, previous);
    } while (current != previous);
}
        }
        private Events.MagnetoSentinelStatusHandler magnetoSentinelOnlineStatusChanged;
        public event Events.MagnetoSentinelStatusHandler MagnetoSentinelOnlineStatusChanged {
            add {
    Events.MagnetoSentinelStatusHandler current = magnetoSentinelOnlineStatusChanged;
    Events.MagnetoSentinelStatusHandler previous;
    do {
        previous = current;
        Events.MagnetoSentinelStatusHandler next = (Events.MagnetoSentinelStatusHandler)Delegate.Combine(previous, value);
        current = Interlocked.CompareExchange(ref magnetoSentinelOnlineStatusChanged, next, previous);
    } while (current != previous);
}
            remove {
    Events.MagnetoSentinelStatusHandler current = magnetoSentinelOnlineStatusChanged;
    Events.MagnetoSentinelStatusHandler previous;
    do {
        previous = current;
        Events.MagnetoSentinelStatusHandler next = (Events.MagnetoSentinelStatusHandler)Delegate.Remove(previous, value);
        current = Interlocked.CompareExchange(ref magnetoSentinelOnlineStatusChanged, next, previous);
    } while (current != previous);
}
        }
        private Events.MagnetoClientConnectionHandler magnetoClientConnectionChanged;
        public event Events.MagnetoClientConnectionHandler MagnetoClientConnectionChanged {
            add {
    Events.MagnetoClientConnectionHandler current = magnetoClientConnectionChanged;
    Events.MagnetoClientConnectionHandler previous;
    do {
        previous = current;
        Events.MagnetoClientConnectionHandler next = (Events.MagnetoClientConnectionHandler)Delegate.Combine(previous, value);
        current = Interlocked.CompareExchange(ref magnetoClientConnectionChanged, next, previous);
    } while (current != previous);
}
            remove {
    Events.MagnetoClientConnectionHandler current = magnetoClientConnectionChanged;
    Events.MagnetoClientConnectionHandler previous;
    do {
        previous = current;
        Events.MagnetoClientConnectionHandler next = (Events.MagnetoClientConnectionHandler)Delegate.Remove(previous, value);
        current = Interlocked.CompareExchange(ref magnetoClientConnectionChanged, next, previous);
    } while (current != previous);
}
        }
        private Events.SentinelClientConnectionHandler sentinelClientConnectionChanged;
        public event Events.SentinelClientConnectionHandler SentinelClientConnectionChanged {
            add {
    Events.SentinelClientConnectionHandler current = sentinelClientConnectionChanged;
    Events.SentinelClientConnectionHandler previous;
    do {
        previous = current;
        Events.SentinelClientConnectionHandler next = (Events.SentinelClientConnectionHandler)Delegate.Combine(previous, value);
        current = Interlocked.CompareExchange(ref sentinelClientConnectionChanged, next, previous);
    } while (current != previous);
}
            remove {
    Events.SentinelClientConnectionHandler current = sentinelClientConnectionChanged;
    Events.SentinelClientConnectionHandler previous;
    do {
        previous = current;
        Events.SentinelClientConnectionHandler next = (Events.SentinelClientConnectionHandler)Delegate.Remove(previous, value);
        current = Interlocked.CompareExchange(ref sentinelClientConnectionChanged, next, previous);
    } while (current != previous);
}
        }
        private Events.SentinelOfflineHandler sentinelOfflineNotification;
        public event Events.SentinelOfflineHandler SentinelOfflineNotification {
            add {
    Events.SentinelOfflineHandler current = sentinelOfflineNotification;
    Events.SentinelOfflineHandler previous;
    do {
        previous = current;
        Events.SentinelOfflineHandler next = (Events.SentinelOfflineHandler)Delegate.Combine(previous, value);
        current = Interlocked.CompareExchange(ref sentinelOfflineNotification, next, previous);
    } while (current != previous);
}
            remove {
    Events.SentinelOfflineHandler current = sentinelOfflineNotification;
    Events.SentinelOfflineHandler previous;
    do {
        previous = current;
        Events.SentinelOfflineHandler next = (Events.SentinelOfflineHandler)Delegate.Remove(previous, value);
        current = Interlocked.CompareExchange(ref sentinelOfflineNotification, next, previous);
    } while (current != previous);
}
        }
        /// <summary>
        /// Backing fields of the events declared in CloudConnectService.Events.cs. Only code inside
        /// this class can raise them.
        /// </summary>
        private Events.SentinelDeviceDataHandler sentinelDeviceData;
        private Events.CloudConnectConfigChangedHandler cloudConnectConfigChanged;
        private Events.MaghubMessageHandler maghubMessage;
        private Events.CloudConnectStatusChangedHandler cloudConnectStatusChanged;
        private Events.AgentEnablementHandler agentEnablement;
        private Events.FailureHandler failure;
        private Events.SessionRefusedHandler sessionRefused;
        private Events.CloudConnectConfigUpdateHandler cloudConnectConfigUpdate;
        private Events.CloudConnectMessageHandler cloudConnectMessage;
        private Events.CloudConnectStatusBarHandler cloudConnectStatusBar;
        private Events.ChangeSetHandler sendSupportTicket;
        private Events.CloudConnectAccountUpdatedHandler cloudConnectAccountUpdated;
        /// <summary>
        /// Static, so one storage is shared by every instance of the service. By contrast, each
        /// instance holds its own settingStorage.
        /// </summary>
        private static Seldevel.Settings.SettingStorage sharedStorage;
        private Collectors.ICollectorFactory logWriter;
        private Events.ExceptionBundleHandler configChanged;
        /// <summary>
        /// ConcurrentDictionary allows concurrent reads and writes without an outer lock. A null
        /// key throws ArgumentNullException, and adding an existing key replaces or keeps the old
        /// value depending on which method is used.
        /// </summary>
        private ConcurrentDictionary<String, CollectorRecord> collectors;
        private readonly Seldevel.Settings.SettingStorage settingStorage;
        private readonly Collectors.CollectorCleaner collectorCleaner;
        private Func<App.Exceptions.DiscoverySession> settingsSnapshotProvider;
        private Func<Sessions.DiscoveryService> syncContextProvider;
        private Sessions.DiscoveryService syncContext;
        private Events.AggregationStateHandler aggregationProcessStateChanged;
        public MagHubClient.MagHubClientConnectionState connectionState;
        #endregion
    }
}
