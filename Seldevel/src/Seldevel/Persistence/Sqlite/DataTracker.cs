using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using CloudSessions;
using LatencyBuckets;
using Seldevel.Controller;
using Seldevel.Model;
using Sessions;

namespace Seldevel.Persistence.Sqlite
{
    /// <summary>
    /// The tracker of one recording session: the session's store and hosts once Track names them,
    /// the record sources registered per host, and the bucket configuration. Nothing in the code
    /// reads buckets, host indexes or summaries from it, so it computes none.
    /// </summary>
    public class DataTracker : ITracker
    {
        private readonly ConcurrentDictionary<long, RecordSourceBase> sources = new ConcurrentDictionary<long, RecordSourceBase>();
        private string trackedName;
        private BucketStore trackedStore;
        private Hosts trackedHosts;
        private BucketConfiguration configuration;

        public DataTracker(Action<Exception> errorHandler, RecordingSession session, Sessions.SessionStore store)
        {
        }

        public void Track(string sessionName, DateTime start, TimeSpan interval, BucketStore store, Hosts hosts, Func<CollectorStatus> getStatus)
        {
            trackedName = sessionName;
            trackedStore = store;
            trackedHosts = hosts;
        }

        /// <summary>
        /// A new file of the session: what the record sources cached is read again.
        /// </summary>
        public void Track(Item file)
        {
            foreach (RecordSourceBase source in sources.Values)
                source.ClearCache();
        }

        public RecordSourceBase GetRecordSource(long hostId)
        {
            sources.TryGetValue(hostId, out RecordSourceBase source);
            return source;
        }

        public void RemoveRecordSource(long hostId)
        {
            sources.TryRemove(hostId, out _);
        }

        public List<LatencyBucket> GetBuckets(long hostId, TimeSpan interval)
        {
            return new List<LatencyBucket>();
        }

        public bool IsTracked(string sessionName, int hostIndex)
        {
            return trackedName == sessionName && trackedHosts != null && hostIndex >= 0 && hostIndex < trackedHosts.Count;
        }

        public List<int> GetHostIndexes(ICollectorSession collectorSession, DateTime from, DateTime to, out int count, out long total)
        {
            count = 0;
            total = 0L;
            return new List<int>();
        }

        public RouteSummary Summarize(IEnumerable<RouteSample> samples, Host host, DateTime time)
        {
            return new RouteSummary();
        }

        public BucketConfiguration GetConfiguration()
        {
            return configuration;
        }

        public void SetConfiguration(BucketConfiguration value)
        {
            configuration = value;
        }

        public bool HasRecordsBetween(ICollectorSession collectorSession, DateTime time, DateTime from, DateTime to)
        {
            return trackedStore != null && collectorSession.HasRecordsBetween(trackedStore, from, to);
        }
    }
}
