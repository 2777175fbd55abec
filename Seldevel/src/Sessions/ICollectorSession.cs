/*
 * Contract for a collector session that handles route samples and metrics against a BucketStore
 * and Hosts. It adds trace records now or at given ticks, queries by tick or date range, finds
 * single records, and exports or removes ranges. It keeps exceptions keyed by ticks and holds
 * session settings such as poll, retry and timeout ticks, persistence and dynamic DNS modes, and
 * enabled state. It raises RouteChanged, Completed and SampleAdded.
 */
using System;
using System.Collections.Generic;
using LatencyBuckets;
using Seldevel.Controller;
using Seldevel.ExceptionManagement;
using Seldevel.Model;
using Seldevel.Persistence;

namespace Sessions
{
	public interface ICollectorSession
	{
		event ChangeHandler RouteChanged;

		long TimeoutTicks { get; }
		string ProfileName { get; set; }
		long RetryTicks { get; set; }
		string Description { get; set; }
		long PollTicks { get; set; }
		string StatusText { get; set; }
		CollectorMode Mode { get; set; }
		/// <summary>
		/// PersistenceMode has no setter; ApplyPersistenceMode is the only member here that takes a
		/// persistence mode.
		/// </summary>
		SessionPersistenceMode PersistenceMode { get; }

		event Action Completed;
		event Action<RouteSample> SampleAdded;

		void ApplyPersistenceMode(SessionPersistenceMode mode);
		/// <summary>
		/// The create parameter defaults to true when callers omit it.
		/// </summary>
		bool CheckHostAccess(BucketStore store, Hosts host, bool create = true);

		DynamicDnsMode DynamicDns { get; }
		void SetDynamicDns(DynamicDnsMode mode);
		void SetEnabled(bool enabled);
		bool Enabled { get; }
		int Count { get; }
		string Summary { get; set; }

		void ExportWithProgress(BucketStore store, Hosts host, ProgressInfo progressInfo);
		void Refresh();
		void AppendRecord(Metric metric, BucketStore store, Hosts host);
		void SaveHost(CloudSessions.Host source, BucketStore store, Hosts host);
		/// <summary>
		/// Takes the record's ticks explicitly, unlike AddTraceRecord below.
		/// </summary>
		void AddTraceRecordAt(RouteSample sample, BucketStore store, Hosts host, long ticks);
		void AddTraceRecord(RouteSample sample, BucketStore store, Hosts host);
		void PruneBefore(long ticks);
		/// <summary>
		/// Works in ticks and returns an array, while QueryRecordsByRange works in DateTime and
		/// returns a List.
		/// </summary>
		RouteSample[] QueryRecords(BucketStore store, Hosts host, long startTicks, long endTicks, int maxCount);
		List<RouteSample> QueryRecordsByRange(BucketStore store, Hosts host, DateTime start, DateTime end);
		/// <summary>
		/// Both bounds come back through out parameters.
		/// </summary>
		void GetTimeBounds(BucketStore store, Hosts host, out DateTime start, out DateTime end);
		void ResetHost(BucketStore store, Hosts host);
		Metric FindRecord(BucketStore store, Hosts host, long ticks);
		List<Metric> FindRecords(BucketStore store, Hosts host, int count);
		void ExportRange(BucketStore store, Hosts host, DateTime start, DateTime end, int extraBefore, int maxCount);
		void SaveTargetHost(Hosts host);
		Metric FindRecordAt(BucketStore store, Hosts host, DateTime time);
		void RemoveRange(BucketStore store, Hosts host, DateTime start, DateTime end);
		void ApplyComment(Seldevel.Persistence.Sqlite.Comment comment);
		void SetSampleLimit(int limit);
		void Reset();
		void Shutdown();
		bool IsRunning { get; }
		void UpdateHost(CloudSessions.Host source);
		ITracker State { get; }
		void LoadRecords(BucketStore store, List<RouteSample> samples);
		void SnapshotCompletedFiles(Hosts host);
		/// <summary>
		/// Exceptions are keyed by ticks, and RemoveException uses the same key to drop one.
		/// </summary>
		void RecordException(long ticks, ExceptionBundle bundle);
		List<ExceptionBundle> GetExceptions();
		void ClearExceptions();
		void RemoveException(long ticks);
		bool HasExceptions { get; }
		void Stop();
		bool HasRecordsBetween(BucketStore store, DateTime start, DateTime end);
	}
}
