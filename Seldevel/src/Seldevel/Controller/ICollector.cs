using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Seldevel.Common;
using Seldevel.Model;
using Seldevel.Persistence;
using Events;

namespace Seldevel.Controller
{
	/// <summary>
	/// A single trace collector: its target host, its state, its settings, its comments and access
	/// to its samples and statistics.
	/// </summary>
	public interface ICollector
	{
		/// <summary>
		/// Property view of the target host; GetTargetHost returns it as well.
		/// </summary>
		IHost TargetHost { get; }
		string CollectorID { get; }
		string SessionID { get; }
		string SentinelID { get; }
		/// <summary>
		/// The hub's numeric sentinel ID, kept beside the string SentinelID.
		/// </summary>
		long HubSentinelID { get; }
		string OriginalTarget { get; }
		DateTime FirstStartedAt { get; }
		bool IsTracingFullRoute { get; }

		bool RequiresEntireDataAggregation();


		event HostAlertChangedHandler HostHasAlertChanged;
		event TraceHopHandler TraceHopEvent;
		event CollectorStatusChangedHandler StatusChanged;
		event PersistenceModeChangedHandler PersistenceModeChanged;
		event SessionDynamicDnsHandler DynamicDnsModeChanged;
		event CommentChangeHandler CommentsChanged;
		event HostNameResolutionHandler HostNameChanged;
		event ConfigurationChangedHandler ConfigurationChanged;
		event TraceIntervalChangedHandler TraceIntervalChanged;
		event FinalHopOnlyHandler FinalHopOnlyChanged;
		event TargetHostChangedHandler TargetHostChanged;
		event CustomColumnChangedHandler CustomColumnChanged;

		/// <summary>
		/// Many getters have both a synchronous and a Task-returning form; the two should return
		/// the same value.
		/// </summary>
		Task<SessionPersistenceMode> GetPersistenceModeAsync();

        SessionPersistenceMode GetPersistenceMode();

		Task SetPersistenceMode(SessionPersistenceMode newMode);

        void SetDynamicDnsMode(DynamicDnsMode newMode);

		bool IsTracingToFullRoute();
		
		bool HostHasAlert(int hostID);

		void SetHostHasAlert(int hostID, bool hasAlert);

		CollectorStatus GetStatus();

        Task<CollectorStatus> GetStatusAsync();

        string GetSentinelName();

        Task<string> GetSentinelNameAsync();

        /// <summary>
        /// The flag tells the collector whether every collector is closing at once; the status
        /// after the call is returned.
        /// </summary>
        CollectorStatus Close(bool allCollectorsClosing);

		CollectorStatus Start();

		CollectorStatus Pause();

		/// <summary>
		/// The flag chooses whether the collector is disabled or released.
		/// </summary>
		CollectorStatus AdminAppropriation(bool disable);
        
		IList<IComment> GetComments();
		IComment UpdateComment(IComment comment, CommentAction action);

		IHost GetTargetHost();
		IHost GetHost(int hostID);

		/// <summary>
		/// Look up a host's ID by its IP address.
		/// </summary>
		int FindHostByIP(IPAddress ip);

		string GetOriginalTargetWithAlias();
		/// <summary>
		/// Returns hosts for the given IDs; use GetHostEvents when a stable reference for event
		/// subscription is needed.
		/// </summary>
		IHost[] GetHosts(int[] hostIDs);
		int[] GetHostIDs();

		string GetConfigurationName();
		Task<string> GetConfigurationNameAsync();

		void SetConfiguration(string configID);
		
		/// <summary>
		/// Tells the collector to change trace strategies from full-route to not or vice-versa. 
		/// </summary>
		void AdjustRoute(bool showFullRoute, Seldevel.Persistence.Sqlite.Comment comment = null);

		string GetConfigurationID();
		Task<string> GetConfigurationIDAsync();

		void SetTraceInterval(TimeSpan interval);
		Task<TimeSpan> GetTraceIntervalAsync();

		TimeSpan GetTraceInterval();

		IDateTimeRange GetDataTemporals();

		/// <summary>
		/// Ensures that sample data for a specific time range is loaded into memory
		/// </summary>
		void EnsureSampleRangeLoaded(System.DateTime startTime, System.DateTime endTime, int extraSamplesBefore, int maxSamplesToLoad);

		/// <summary>
		/// Determines whether the collector has been persisted to some source.
		/// </summary>
		/// <returns><c>true</c> if the collector has been saved; otherwise, <c>false</c>.</returns>
		bool HasBeenPersisted();

		/// <summary>
		/// StatDefIDs selects the statistics to compute; the ByHostIDs form limits them to the
		/// given hosts.
		/// </summary>
		IRouteHostStats GetTraceStatsByHostIDs(int[] hostIDs, DateTime startDatime, DateTime endDatime, int[] StatDefIDs);
		IRouteHostStats GetTraceStats(DateTime startDatime, DateTime endDatime, int[] StatDefIDs);
		
		void PersistEntities(string progressLoaderID);

		/// <summary>
		/// ticksPerPoint sets the width of each bucket; for example, a one-hour range at
		/// 600,000,000 ticks per point gives 60 one-minute buckets.
		/// </summary>
		IDataPointBuckets GetDataPointBuckets(int hostID, DateTime startTime, DateTime endTime, long ticksPerPoint, bool includeJitter);

		/// <summary>
		/// The sibling of GetDataPointBuckets for the same arguments; the two differ in how the
		/// implementation sizes the buckets.
		/// </summary>
		IDataPointBuckets GetDataPointBucketsAtSize(int hostID, DateTime startTime, DateTime endTime, long ticksPerPoint, bool includeJitter);

		/// <summary>
		/// Gets a comment by exact date or within a configured +- tolerance
		/// </summary>
		/// <returns>The comment.</returns>
		IComment GetComment(DateTime date, double maxDiffMinutes);

		/// <summary>
		/// Gets an IHostEvents instance that can be passed by reference allow for subscription to some IHost events. This is because
		/// IHost instances (such as those returned by GetTargetHost) are a new instance on each call. The IHostEvents only contains 
		/// the ContractID and the HostID.
		/// </summary>
		IHostEvents GetHostEvents(int hostID);

		/// <summary>
		/// Queues DNS lookup of the specified host's IP address.
		/// </summary>
		/// <param name="hostID">Host ID</param>
		void ReResolveDnsName(int hostID);

		void RenameHost(int hostID, string newName);

		/// <summary>
		/// Custom values are stored per host and key; a change is reported by CustomColumnChanged.
		/// </summary>
		void SetCustomValue(int hostID, string key, string val);

        string GetCustomValue(int hostID, string key);


        /// <summary>
        /// Occurs when a notice occurs in Collector that a UI should see.
        /// </summary>
        event Action<string> UINotice;

		/// <summary>
		/// Returns a CSV expression per the provided parameters.
		/// </summary>
		/// <returns>The csv string.</returns>
		string GetCsvString(bool wideFormat, string dateFormat, long focusDateStart, long focusDateEnd);

		/// <summary>
		/// progressInfo is optional; when it is null, no progress is reported.
		/// </summary>
		void ProcessSampleSetAggregation(ProgressInfo progressInfo = null);

		/// <summary>
		/// Read after a settings change to learn whether the collector must be restarted.
		/// </summary>
		bool RequiresResetToStart { get; }

        /// <summary>
        /// Determines whether the collector is using custom column values.
        /// </summary>
        /// <returns><c>true</c> if the specified collector is using custom column values; otherwise, <c>false</c>.</returns>
        bool IsUsingCustomColumnValues();
    }
}
