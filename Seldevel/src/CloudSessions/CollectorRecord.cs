using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Collectors;
using Events;
using LatencyBuckets;
using Seldevel.Common;
using Seldevel.Controller;
using Seldevel.Model;
using Seldevel.Persistence;
using Sessions;
using Utils;

namespace CloudSessions
{
	/// <summary>
	/// The per-target collector behind ICollector: a TraceCollector and the target's recording session.
	/// The samples, routes and comments are held in the BucketStore GetStore(), the hosts in
	/// GetKnownHosts() and the recording session, null while persistence is off, in
	/// GetRecordingSession().
	/// </summary>
	public partial class CollectorRecord : ICollector
	{
		/// <summary>
		/// A range of samples asked for: requested at RequestedAt(), needed from NeededFrom(). The
		/// cleaner keeps the samples such a request needs for two minutes.
		/// </summary>
		public class SampleRequest
		{
			private readonly DateTime requestedAt;
			private readonly DateTime neededFrom;

			public SampleRequest(DateTime requestedAt, DateTime neededFrom)
			{
				this.requestedAt = requestedAt;
				this.neededFrom = neededFrom;
			}

			public DateTime RequestedAt()
			{
				return requestedAt;
			}

			public DateTime NeededFrom()
			{
				return neededFrom;
			}
		}

		/// <summary>
		/// The events of one host; the same instance is handed out for a host ID.
		/// </summary>
		private class HostEvents : IHostEvents
		{
			public string ContractID { get; set; }
			public int HostID { get; set; }
			public event TraceHopHandler TraceHop;
			public event HostNameResolutionHandler HostNameChanged;

			public void RaiseTraceHop(ITraceEventArgs args)
			{
				TraceHop?.Invoke(args);
			}

			public void RaiseHostNameChanged(IHostNameResolutionArgs args)
			{
				HostNameChanged?.Invoke(args);
			}
		}

		private readonly CloudConnectService engine;
		private readonly BucketStore store = new BucketStore();
		private readonly Hosts hosts = new Hosts();
		private readonly HostResolver resolver = new HostResolver();
		private readonly ICollectorSession session;
		private readonly TraceCollector collector;
		private readonly object sync = new object();
		private readonly HashSet<int> hostsWithAlert = new HashSet<int>();
		private readonly Dictionary<int, Dictionary<string, string>> customValues = new Dictionary<int, Dictionary<string, string>>();
		private readonly Dictionary<int, HostEvents> hostEvents = new Dictionary<int, HostEvents>();
		private readonly CollectorMode mode;
		private readonly string sentinelName;
		private CollectorStatus status = CollectorStatus.Uninitialized;
		private TimeSpan interval;
		private string configID;
		private bool finalHopOnly;
		private bool aggregated;
		private DateTime firstStartedAt;
		private bool nextRoundScheduled;
		private event TraceEventHandler traceHandlers;

		/// <summary>
		/// The pending sample requests; CollectorCleaner drops those older than two minutes.
		/// </summary>
		public readonly List<SampleRequest> sampleRequests = new List<SampleRequest>();

		/// <summary>
		/// The routes recently completed, which the TraceCollector matches new routes with; the
		/// cleaner never removes them from the store.
		/// </summary>
		public readonly List<Metric> recentRoutes = new List<Metric>();

		internal CollectorRecord(CloudConnectService engine, string collectorID, string sessionID, ICollectorSession session, string originalTarget, Host target, string configID, TimeSpan interval, CollectorMode mode, string sentinelID, string sentinelName, long hubSentinelID, bool finalHopOnly)
		{
			this.engine = engine;
			CollectorID = collectorID;
			SessionID = sessionID;
			this.session = session;
			OriginalTarget = originalTarget;
			this.configID = configID;
			this.interval = interval;
			this.mode = mode;
			SentinelID = sentinelID;
			this.sentinelName = sentinelName;
			HubSentinelID = hubSentinelID;
			this.finalHopOnly = finalHopOnly;
			aggregated = target != null;
			if (target != null)
				hosts.SetTargetHost(target);
			else
				session.ResetHost(store, hosts);
			collector = new TraceCollector(store, hosts, recentRoutes, engine.GetPacketGenerator(), collectorID, resolver,
				() => this.interval, () => status == CollectorStatus.Running ? status : CollectorStatus.Paused, () => engine.GetServerConfiguration(this.configID).Engine, () => false, CancellationToken.None);
			collector.ErrorOccurred += engine.OnError;
			collector.TraceRecorded += OnTraceRecorded;
			collector.HopDataRecorded = OnHopDataRecorded;
			collector.OutboundProbeSent = args => nextRoundScheduled = status == CollectorStatus.Running;
			engine.GetPacketGenerator().ReplyReceived += OnReplyReceived;
		}

		public IHost TargetHost
		{
			get { return hosts.TargetHost; }
		}

		public string CollectorID { get; }
		public string SessionID { get; }
		public string SentinelID { get; }
		public long HubSentinelID { get; }
		public string OriginalTarget { get; }

		public DateTime FirstStartedAt
		{
			get { return firstStartedAt; }
		}

		public bool IsTracingFullRoute
		{
			get { return !finalHopOnly; }
		}

		/// <summary>
		/// A collector restarts by itself after a settings change, so it never asks for a reset.
		/// </summary>
		public bool RequiresResetToStart
		{
			get { return false; }
		}

		public event HostAlertChangedHandler HostHasAlertChanged;
		public event TraceHopHandler TraceHopEvent;
		public event CollectorStatusChangedHandler StatusChanged;
		public event PersistenceModeChangedHandler PersistenceModeChanged;
		public event SessionDynamicDnsHandler DynamicDnsModeChanged;
		public event CommentChangeHandler CommentsChanged;
		public event HostNameResolutionHandler HostNameChanged;
		public event ConfigurationChangedHandler ConfigurationChanged;
		public event TraceIntervalChangedHandler TraceIntervalChanged;
		public event FinalHopOnlyHandler FinalHopOnlyChanged;
		public event TargetHostChangedHandler TargetHostChanged;
		public event CustomColumnChangedHandler CustomColumnChanged;
		public event Action<string> UINotice;

		public string GetCollectorId()
		{
			return CollectorID;
		}

		public void AddTraceHandler(TraceEventHandler handler)
		{
			traceHandlers += handler;
		}

		public void RemoveTraceHandler(TraceEventHandler handler)
		{
			traceHandlers -= handler;
		}

		public CollectorStatus CurrentStatus()
		{
			return status;
		}

		public BucketStore GetStore()
		{
			return store;
		}

		public Hosts GetKnownHosts()
		{
			return hosts;
		}

		public Seldevel.Persistence.Sqlite.RecordingSession GetRecordingSession()
		{
			return session as Seldevel.Persistence.Sqlite.RecordingSession;
		}

		private void OnReplyReceived(Seldevel.PacketGenerator.PacketInformation packet)
		{
			// The instrument serves every collector; a paused or closed collector drops its replies.
			if (packet.ConnectionString == CollectorID && status == CollectorStatus.Running)
				collector.OnPacketReply(packet);
		}

		private void OnTraceRecorded(object sender, RouteSample sample)
		{
			if (session == null)
				return;
			try
			{
				session.AddTraceRecord(sample, store, hosts);
			}
			catch (Exception e)
			{
				engine.OnError(e);
			}
		}

		private void OnHopDataRecorded(ITraceEventArgs args)
		{
			TraceHopEvent?.Invoke(args);
			traceHandlers?.Invoke(args);
			HostEvents events;
			lock (hostEvents)
				hostEvents.TryGetValue(args.HostID(), out events);
			events?.RaiseTraceHop(args);
		}

		private CollectorStatus SetStatus(CollectorStatus newStatus, CollectorAction action, bool firstTime = false)
		{
			status = newStatus;
			var args = new CollectorStatusEventArgs { CollectorID = CollectorID, Action = action, NewStatus = newStatus, FirstTimeStarted = firstTime };
			StatusChanged?.Invoke(args);
			engine.OnCollectorStatus(args);
			return newStatus;
		}

		public CollectorStatus GetStatus()
		{
			return status;
		}

		public Task<CollectorStatus> GetStatusAsync()
		{
			return Task.FromResult(status);
		}

		/// <summary>
		/// Starts tracing; a Magneto collector's samples come from its agent, so it sends nothing.
		/// Each round of probes schedules the next while the collector runs; a round still due after
		/// a short pause goes on by itself, else the first round is sent here.
		/// </summary>
		public CollectorStatus Start()
		{
			bool first;
			lock (sync)
			{
				if (status == CollectorStatus.Running || status == CollectorStatus.Closed)
					return status;
				first = firstStartedAt == default(DateTime);
				if (first)
					firstStartedAt = Clock.UtcNow;
				if (interval <= TimeSpan.Zero)
					interval = engine.GetDefaultTraceInterval();
				status = CollectorStatus.Running;
				if (mode != CollectorMode.Magneto && !nextRoundScheduled)
				{
					nextRoundScheduled = true;
					collector.SendProbes(interval, !first, Clock.UtcNow);
				}
			}
			return SetStatus(CollectorStatus.Running, CollectorAction.Started, first);
		}

		public CollectorStatus Pause()
		{
			lock (sync)
			{
				if (status != CollectorStatus.Running)
					return status;
			}
			return SetStatus(CollectorStatus.Paused, CollectorAction.Paused);
		}

		/// <summary>
		/// Disabling holds the collector as AdminPaused; releasing starts it again.
		/// </summary>
		public CollectorStatus AdminAppropriation(bool disable)
		{
			if (!disable)
				return status == CollectorStatus.AdminPaused ? Start() : status;
			if (status == CollectorStatus.Closed || status == CollectorStatus.AdminPaused)
				return status;
			return SetStatus(CollectorStatus.AdminPaused, CollectorAction.Paused);
		}

		public CollectorStatus Close(bool allCollectorsClosing)
		{
			lock (sync)
			{
				if (status == CollectorStatus.Closed)
					return status;
				status = CollectorStatus.Closed;
			}
			collector.Pause();
			engine.GetPacketGenerator().ReplyReceived -= OnReplyReceived;
			try
			{
				session?.Shutdown();
			}
			catch (Exception e)
			{
				engine.OnError(e);
			}
			return SetStatus(CollectorStatus.Closed, CollectorAction.Closed);
		}

		internal CollectorMode GetMode()
		{
			return mode;
		}

		public string GetSentinelName()
		{
			return sentinelName;
		}

		public Task<string> GetSentinelNameAsync()
		{
			return Task.FromResult(sentinelName);
		}

		public SessionPersistenceMode GetPersistenceMode()
		{
			return session?.PersistenceMode ?? default(SessionPersistenceMode);
		}

		public Task<SessionPersistenceMode> GetPersistenceModeAsync()
		{
			return Task.FromResult(GetPersistenceMode());
		}

		public Task SetPersistenceMode(SessionPersistenceMode newMode)
		{
			return Task.Run(() =>
			{
				SessionPersistenceMode oldMode = GetPersistenceMode();
				session?.ApplyPersistenceMode(newMode);
				PersistenceModeChanged?.Invoke(new SessionPersistenceModeChangedEventArgs { OldMode = oldMode, NewMode = newMode });
			});
		}

		public void SetDynamicDnsMode(DynamicDnsMode newMode)
		{
			DynamicDnsMode oldMode = session?.DynamicDns ?? default(DynamicDnsMode);
			session?.SetDynamicDns(newMode);
			DynamicDnsModeChanged?.Invoke(new SessionDynamicDnsModeChangedEventArgs { OldMode = oldMode, NewMode = newMode });
		}

		public bool IsTracingToFullRoute()
		{
			return !finalHopOnly;
		}

		public bool HostHasAlert(int hostID)
		{
			lock (hostsWithAlert)
				return hostsWithAlert.Contains(hostID);
		}

		public void SetHostHasAlert(int hostID, bool hasAlert)
		{
			bool changed;
			lock (hostsWithAlert)
				changed = hasAlert ? hostsWithAlert.Add(hostID) : hostsWithAlert.Remove(hostID);
			if (changed)
				HostHasAlertChanged?.Invoke(new HostHasAlertChangedArgs { HostID = hostID, HasAlert = hasAlert });
		}

		public IList<IComment> GetComments()
		{
			lock (store)
				return store.Comments().All().Cast<IComment>().ToList();
		}

		/// <summary>
		/// Creates, changes or deletes a comment in the store and in the recording session.
		/// </summary>
		public IComment UpdateComment(IComment comment, CommentAction action)
		{
			var stored = (Seldevel.Persistence.Sqlite.Comment)comment;
			lock (store)
			{
				if (action == CommentAction.Create)
					store.Comments().Add(stored);
				else if (action == CommentAction.Delete)
					store.Comments().Remove(stored);
			}
			if (action == CommentAction.Create || action == CommentAction.Update)
				session?.ApplyComment(stored);
			CommentsChanged?.Invoke(new CommentChangeArgs { Comment = stored, Action = action });
			return stored;
		}

		public IComment GetComment(DateTime date, double maxDiffMinutes)
		{
			lock (store)
				return store.Comments().All()
					.Where(c => Math.Abs((c.GetDate() - date).TotalMinutes) <= maxDiffMinutes)
					.OrderBy(c => Math.Abs((c.GetDate() - date).Ticks))
					.FirstOrDefault();
		}

		public IHost GetTargetHost()
		{
			return hosts.TargetHost;
		}

		public IHost GetHost(int hostID)
		{
			return hosts.GetHostByHostID(hostID);
		}

		/// <summary>
		/// The IDs of the target and of every host on a route of the collector.
		/// </summary>
		public int[] GetHostIDs()
		{
			lock (store)
				return store.Routes().All().SelectMany(route => route.Hosts()).Select(hop => hop.Value.HostID)
					.Prepend(hosts.TargetHost.HostID).Where(id => id > 0).Distinct().ToArray();
		}

		public IHost[] GetHosts(int[] hostIDs)
		{
			return hostIDs.Select(id => (IHost)hosts.GetHostByHostID(id)).ToArray();
		}

		/// <summary>
		/// The ID of the host with the address, 0 (the empty host) when there is none.
		/// </summary>
		public int FindHostByIP(IPAddress ip)
		{
			return GetHostIDs().Select(hosts.GetHostByHostID).FirstOrDefault(host => host.HasAddress(ip))?.HostID ?? 0;
		}

		public string GetOriginalTargetWithAlias()
		{
			string alias = hosts.TargetHost.AliasName;
			return string.IsNullOrEmpty(alias) || alias == OriginalTarget ? OriginalTarget : alias + ' ' + '(' + OriginalTarget + ')';
		}

		public string GetConfigurationID()
		{
			return configID;
		}

		public Task<string> GetConfigurationIDAsync()
		{
			return Task.FromResult(configID);
		}

		public string GetConfigurationName()
		{
			return engine.GetServerConfiguration(configID).Name;
		}

		public Task<string> GetConfigurationNameAsync()
		{
			return Task.FromResult(GetConfigurationName());
		}

		/// <summary>
		/// The next trace goes out with the configuration's settings.
		/// </summary>
		public void SetConfiguration(string configID)
		{
			this.configID = engine.GetServerConfiguration(configID).ID;
			ConfigurationChanged?.Invoke(new ConfigurationChangedArgs { CollectorID = CollectorID, ConfigurationID = this.configID, ConfigurationName = GetConfigurationName() });
		}

		public void AdjustRoute(bool showFullRoute, Seldevel.Persistence.Sqlite.Comment comment = null)
		{
			finalHopOnly = !showFullRoute;
			if (comment != null)
				UpdateComment(comment, CommentAction.Create);
			FinalHopOnlyChanged?.Invoke(new FinalHopOnlyChangedArgs { CollectorID = CollectorID, FinalHopOnly = finalHopOnly });
		}

		public TimeSpan GetTraceInterval()
		{
			return interval;
		}

		public Task<TimeSpan> GetTraceIntervalAsync()
		{
			return Task.FromResult(interval);
		}

		/// <summary>
		/// The next trace is scheduled with the new interval.
		/// </summary>
		public void SetTraceInterval(TimeSpan interval)
		{
			this.interval = interval;
			TraceIntervalChanged?.Invoke(new TraceIntervalChangedArgs { CollectorID = CollectorID, Interval = interval });
		}

		/// <summary>
		/// The time of the first and the last sample held, in memory or in the session.
		/// </summary>
		public IDateTimeRange GetDataTemporals()
		{
			DateTime start, end;
			lock (store)
			{
				start = store.GetStart();
				end = store.GetEnd();
			}
			if (session != null)
			{
				try
				{
					session.GetTimeBounds(store, hosts, out DateTime storedStart, out DateTime storedEnd);
					if (storedStart < start)
						start = storedStart;
					if (storedEnd > end)
						end = storedEnd;
				}
				catch (Exception e)
				{
					engine.OnError(e);
				}
			}
			return new DateTimeRange(start, end);
		}

		/// <summary>
		/// Loads the samples of the range from the recording session into the store, and keeps them
		/// from the cleaner while the request is pending.
		/// </summary>
		public void EnsureSampleRangeLoaded(DateTime startTime, DateTime endTime, int extraSamplesBefore, int maxSamplesToLoad)
		{
			lock (sampleRequests)
				sampleRequests.Add(new SampleRequest(Clock.UtcNow, startTime));
			session?.ExportRange(store, hosts, startTime, endTime, extraSamplesBefore, maxSamplesToLoad);
		}

		public bool HasBeenPersisted()
		{
			return session != null && session.IsRunning;
		}

		/// <summary>
		/// A stat for each asked host the collector has, in the order asked. A definition's name
		/// tells what it computes, and the engine defines none (GetAllHostStatDefs), so no asked
		/// definition gets a value and each reads as the caller's default.
		/// </summary>
		public IRouteHostStats GetTraceStatsByHostIDs(int[] hostIDs, DateTime startDatime, DateTime endDatime, int[] StatDefIDs)
		{
			return new RouteHostStats { Stats = hostIDs.Where(id => GetHost(id) != null).Select(id => (IRouteHostStat)new RouteHostStat()).ToArray() };
		}

		public IRouteHostStats GetTraceStats(DateTime startDatime, DateTime endDatime, int[] StatDefIDs)
		{
			return GetTraceStatsByHostIDs(GetHostIDs(), startDatime, endDatime, StatDefIDs);
		}

		/// <summary>
		/// Writes the samples and comments not stored yet to the recording session.
		/// </summary>
		public void PersistEntities(string progressLoaderID)
		{
			session?.ExportWithProgress(store, hosts, engine.GetProgressInfo(progressLoaderID));
		}

		/// <summary>
		/// Buckets over the range as given, each ticksPerPoint wide.
		/// </summary>
		public IDataPointBuckets GetDataPointBucketsAtSize(int hostID, DateTime startTime, DateTime endTime, long ticksPerPoint, bool includeJitter)
		{
			return BucketBuilder.BuildBuckets(this, store, hostID, startTime, endTime, ticksPerPoint, includeJitter);
		}

		/// <summary>
		/// Buckets over the range widened to whole buckets of ticksPerPoint.
		/// </summary>
		public IDataPointBuckets GetDataPointBuckets(int hostID, DateTime startTime, DateTime endTime, long ticksPerPoint, bool includeJitter)
		{
			if (ticksPerPoint > 0)
			{
				startTime = global::A.BucketTime.BucketStart(startTime, ticksPerPoint);
				endTime = global::A.BucketTime.BucketStart(endTime, ticksPerPoint).AddTicks(ticksPerPoint);
			}
			return GetDataPointBucketsAtSize(hostID, startTime, endTime, ticksPerPoint, includeJitter);
		}

		private HostEvents GetEvents(int hostID)
		{
			lock (hostEvents)
			{
				HostEvents events;
				if (!hostEvents.TryGetValue(hostID, out events))
					hostEvents[hostID] = events = new HostEvents { ContractID = CollectorID, HostID = hostID };
				return events;
			}
		}

		public IHostEvents GetHostEvents(int hostID)
		{
			return GetEvents(hostID);
		}

		private void OnHostNameChanged(Host host)
		{
			var args = new HostNameResolutionArgs();
			HostNameChanged?.Invoke(args);
			GetEvents(host.HostID).RaiseHostNameChanged(args);
		}

		/// <summary>
		/// Looks the host's name up again; the name found replaces the old one.
		/// </summary>
		public void ReResolveDnsName(int hostID)
		{
			Host host = hosts.GetHostByHostID(hostID);
			if (host == null)
				return;
			string oldName = host.HostName;
			host.HostName = null;
			resolver.Resolve(host).ContinueWith(task =>
			{
				if (string.IsNullOrEmpty(host.HostName))
					host.HostName = oldName;
				else if (host.HostName != oldName)
					OnHostNameChanged(host);
			}, TaskScheduler.Default);
		}

		public void RenameHost(int hostID, string newName)
		{
			Host host = hosts.GetHostByHostID(hostID);
			if (host == null)
				return;
			host.AliasName = newName;
			OnHostNameChanged(host);
		}

		public void SetCustomValue(int hostID, string key, string val)
		{
			lock (customValues)
			{
				Dictionary<string, string> values;
				if (!customValues.TryGetValue(hostID, out values))
					customValues[hostID] = values = new Dictionary<string, string>();
				values[key] = val;
			}
			CustomColumnChanged?.Invoke();
		}

		public string GetCustomValue(int hostID, string key)
		{
			lock (customValues)
				return customValues.TryGetValue(hostID, out Dictionary<string, string> values) && values.TryGetValue(key, out string val) ? val : null;
		}

		public bool IsUsingCustomColumnValues()
		{
			lock (customValues)
				return customValues.Values.Any(values => values.Count > 0);
		}

		/// <summary>
		/// The custom values of the hosts, for those that have any.
		/// </summary>
		public Dictionary<int, Dictionary<string, string>> GetCustomValues(IEnumerable<int> hostIDs)
		{
			lock (customValues)
				return hostIDs.Distinct().Where(customValues.ContainsKey).ToDictionary(id => id, id => new Dictionary<string, string>(customValues[id]));
		}

		/// <summary>
		/// The newest maxSamples samples (all for 0 or less), loaded from the session first.
		/// </summary>
		public IEnumerable<RouteSample> GetNewestSamples(int maxSamples)
		{
			EnsureSampleRangeLoaded(DateTime.MinValue, Clock.UtcNow, 0, maxSamples);
			lock (store)
			{
				IList<RouteSample> samples = store.Samples().Values();
				return samples.Skip(maxSamples > 0 ? Math.Max(0, samples.Count - maxSamples) : 0).ToList();
			}
		}

		/// <summary>
		/// The samples within the focus range, loaded from the session first.
		/// </summary>
		public IEnumerable<RouteSample> GetSamplesInRange(FocusRange focusRange, int maxSamples)
		{
			DateTime start = new DateTime(focusRange.GetStart(), DateTimeKind.Utc);
			DateTime end = new DateTime(focusRange.GetEnd(), DateTimeKind.Utc);
			EnsureSampleRangeLoaded(start, end, 0, maxSamples);
			lock (store)
				return store.Samples().Values().Where(sample => sample.GetTime() >= start && sample.GetTime() <= end).ToList();
		}

		/// <summary>
		/// The complete samples as CSV, one line per sample (wide: a column per host, headed by its
		/// name) or one line per hop (date, hop, address, name, latency). Times are written with
		/// dateFormat; a missing latency leaves its cell empty. Zero focus ticks take all samples.
		/// </summary>
		public string GetCsvString(bool wideFormat, string dateFormat, long focusDateStart, long focusDateEnd)
		{
			List<RouteSample> samples;
			if (focusDateStart == 0L && focusDateEnd == 0L)
			{
				samples = GetNewestSamples(0).ToList();
			}
			else
			{
				var range = new FocusRange();
				range.SetStart(focusDateStart);
				range.SetEnd(focusDateEnd);
				samples = GetSamplesInRange(range, 0).ToList();
			}
			samples.RemoveAll(sample => !sample.IsComplete());
			var csv = new StringBuilder();
			Func<float, string> cell = latency => LatencyHelper.IsMissing(latency) ? string.Empty : latency.ToString(CultureInfo.InvariantCulture);
			if (wideFormat)
			{
				int[] columns = GetHostIDs();
				csv.AppendLine(string.Join(',', columns.Select(id => Quote(hosts.GetHostByHostID(id).PreferredName)).Prepend(string.Empty)));
				foreach (RouteSample sample in samples)
				{
					var byHost = new Dictionary<int, float>();
					foreach (KeyValuePair<ushort, Host> hop in sample.Route().Hosts())
					{
						if (sample.Latencies().TryGetValue(hop.Key, out float latency) && !byHost.ContainsKey(hop.Value.HostID))
							byHost[hop.Value.HostID] = latency;
					}
					csv.AppendLine(string.Join(',', columns.Select(id => byHost.TryGetValue(id, out float latency) ? cell(latency) : string.Empty)
						.Prepend(sample.GetTime().ToString(dateFormat, CultureInfo.InvariantCulture))));
				}
			}
			else
			{
				foreach (RouteSample sample in samples)
				{
					foreach (KeyValuePair<ushort, Host> hop in sample.Route().Hosts())
					{
						sample.Latencies().TryGetValue(hop.Key, out float latency);
						csv.AppendLine(string.Join(',', sample.GetTime().ToString(dateFormat, CultureInfo.InvariantCulture), hop.Key.ToString(CultureInfo.InvariantCulture),
							hop.Value.IPAddress?.ToString(), Quote(hop.Value.PreferredName), sample.Latencies().ContainsKey(hop.Key) ? cell(latency) : string.Empty));
					}
				}
			}
			return csv.ToString();
		}

		private static string Quote(string text)
		{
			return '"' + (text ?? string.Empty).Replace("\"", "\"\"") + '"';
		}

		/// <summary>
		/// Takes the samples and comments of a PP2 file, at most maxSamples of the newest (all for 0
		/// or less); the trace interval becomes that of the last sample.
		/// </summary>
		internal void Import(MetadataReader file, int maxSamples)
		{
			List<RouteSample> samples = file.ReadSamples(hosts);
			if (maxSamples > 0)
				samples = samples.Skip(Math.Max(0, samples.Count - maxSamples)).ToList();
			lock (store)
			{
				foreach (RouteSample sample in samples)
					sample.SetRoute(store.Routes().GetOrAdd(sample.Route(), out bool isNewRoute));
				store.Samples().AddRange(samples);
				foreach (Tuple<int, string> entry in file.Comments.Where(c => samples.Count > 0))
				{
					var comment = new Seldevel.Persistence.Sqlite.Comment();
					comment.SetDate(samples[Math.Clamp(entry.Item1, 0, samples.Count - 1)].GetTime());
					comment.SetText(entry.Item2);
					store.Comments().Add(comment);
				}
			}
			if (samples.Count > 0)
				interval = samples[samples.Count - 1].GetOffset();
			aggregated = true;
		}

		/// <summary>
		/// A collector of a stored session needs all of its samples read before its data is whole.
		/// </summary>
		public bool RequiresEntireDataAggregation()
		{
			return !aggregated;
		}

		/// <summary>
		/// Reads every sample of the recording session into the store and has the session's
		/// tracker follow the store.
		/// </summary>
		public void ProcessSampleSetAggregation(ProgressInfo progressInfo = null)
		{
			if (session != null)
			{
				EnsureSampleRangeLoaded(DateTime.MinValue, DateTime.MaxValue, 0, -1);
				session.State.Track(SessionID, store.GetStart(), interval, store, hosts, () => status);
			}
			aggregated = true;
			progressInfo?.UpdateProgress(100f, null);
		}
	}
}
