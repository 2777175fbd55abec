using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using CloudSessions;
using Collectors;
using LatencyBuckets;
using Reporting;
using Seldevel.Controller;
using Seldevel.Model;
using Seldevel.Licensing;
using Seldevel.PacketGenerator;
using Seldevel.Settings;
using Sessions;
using Utils;
using Xunit;

namespace Seldevel.Tests
{
    public class TracingTests
    {
        /// <summary>
        /// A TraceCollector over one target, with its instrument's replies fed back to it; Errors
        /// gathers what the collector raises, and Trace asserts that it stays empty.
        /// </summary>
        private sealed class Engine
        {
            public readonly Hosts Hosts = new Hosts();
            public readonly PacketTypeKind Instrument = new PacketTypeKind();
            public readonly TraceCollector Collector;
            public readonly List<Exception> Errors = new List<Exception>();

            // Wired as the engine wires a collector: the instrument's replies go to OnPacketReply.
            // With dropAll, every reply is turned into the instrument's timeout reply, as if nothing
            // answered: all of 127.0.0.0/8 answers ICMP echo, so no loopback target times out.
            public Engine(string target, bool dropAll = false, bool single = true)
            {
                Hosts.SetTargetHost(new Host(string.Empty, IPAddress.Parse(target), target));
                // The 1 ms inter-hop delay keeps the dropAll trace short, since that trace probes
                // every hop up to the default packet count.
                var settings = new CollectorSettings { PingTypeID = "icmp", PacketSize = 32, Timeout = TimeSpan.FromSeconds(2), InterHopDelay = TimeSpan.FromMilliseconds(1) };
                Collector = new TraceCollector(new BucketStore(), Hosts, new List<Metric>(), Instrument, "test", new HostResolver(),
                    () => TimeSpan.FromMilliseconds(200), () => CollectorStatus.Running, () => settings, () => false, CancellationToken.None);
                Collector.ErrorOccurred += e => Errors.Add(e);
                Instrument.ReplyReceived += packet =>
                {
                    if (dropAll)
                    {
                        packet.ReplyAddress = IPAddress.None;
                        packet.Latency = LatencyHelper.TimeoutLatency;
                    }
                    Collector.OnPacketReply(packet);
                };
                // Pausing at once leaves only the trace that SendProbes starts. With single false
                // the collector goes on scheduling traces, which the scheduled-trace test relies
                // on.
                if (single)
                    Collector.Pause();
            }

            /// <summary>
            /// Subscribes before SendProbes so that the first sample can't be missed. It waits up
            /// to 20 s for count samples and returns them oldest first.
            /// </summary>
            public List<RouteSample> Trace(int count)
            {
                var samples = new List<RouteSample>();
                var done = new TaskCompletionSource<bool>();
                Collector.TraceRecorded += (sender, sample) =>
                {
                    // The count check, Pause and TrySetResult happen under one lock, so exactly
                    // one call sees Count == count even when samples arrive concurrently.
                    lock (samples)
                    {
                        samples.Add(sample);
                        if (samples.Count == count)
                        {
                            Collector.Pause();
                            done.TrySetResult(true);
                        }
                    }
                };
                Collector.SendProbes(TimeSpan.FromSeconds(1), false, Clock.UtcNow);
                Assert.True(done.Task.Wait(TimeSpan.FromSeconds(20)), "traces did not complete");
                // The instrument is stopped before the errors are checked, so no later reply
                // reaches the collector while the result is read.
                Instrument.Stop();
                Assert.Empty(Errors);
                // Samples can be recorded out of order, so they are sorted by their own time
                // rather than by arrival.
                return samples.OrderBy(sample => sample.GetTime()).ToList();
            }
        }

        [Fact]
        public void TraceOfLoopbackCompletesWithTheTargetAtHopOneAndItsLatency()
        {
            var engine = new Engine("127.0.0.1");
            RouteSample sample = engine.Trace(1)[0];

            // The first sample has no sample before it, so it is partial as well as complete.
            // Loopback answers directly, so the target is hop 1.
            Assert.True(sample.IsComplete());
            Assert.True(sample.IsPartial());
            Assert.Equal(1, sample.Route().Hosts().LastHopNumber);
            Assert.Same(engine.Hosts.TargetHost, sample.Route().Hosts()[1]);
            Assert.True(sample.Latencies()[1] >= 0f);
        }

        [Fact]
        public void ProbesThatTimeOutGiveEmptyHopsAndTheTargetAppendedUnreached()
        {
            var engine = new Engine("127.0.0.1", dropAll: true);
            RouteSample sample = engine.Trace(1)[0];

            RouteHosts route = sample.Route().Hosts();
            // No probe gets an answer, so every probed hop is the empty host and the target is
            // appended one hop past them.
            Assert.Equal(TraceState.DefaultTotalNumberOfPackets + 1, route.LastHopNumber);
            Assert.Same(engine.Hosts.TargetHost, route.LastHost);
            Assert.All(route.Where(hop => hop.Key < route.LastHopNumber), hop => Assert.Same(engine.Hosts.EmptyHost, hop.Value));
            // The appended target has a latency entry too, so there is one latency per hop, all of
            // them timeouts.
            Assert.Equal(route.Count(), sample.Latencies().Count);
            Assert.All(sample.Latencies().Values, latency => Assert.True(LatencyHelper.IsTimeout(latency)));
        }

        [Fact]
        public void ScheduledTracesFollowWithoutAGapAndShareTheRoute()
        {
            List<RouteSample> samples = new Engine("127.0.0.1", single: false).Trace(2);

            // The second trace follows the first without a gap, so unlike the first it is not
            // partial.
            Assert.False(samples[1].IsPartial());
            Assert.True(samples[1].GetTime() > samples[0].GetTime());
            // An unchanged route is shared between samples as the same object, not rebuilt.
            Assert.Same(samples[0].Route(), samples[1].Route());
        }

        [Fact]
        public void TrackRouteKeepsTheLast100RoutesAndMovesARepeatToTheEnd()
        {
            var routes = new List<Metric>();
            var collector = new TraceCollector(new BucketStore(), new Hosts(), routes, new PacketTypeKind(), "test", null,
                () => TimeSpan.FromSeconds(1), () => CollectorStatus.Running, () => null, () => false, CancellationToken.None);
            Metric first = new Metric();
            collector.TrackRoute(first);
            // With first, that makes 101 routes, and the cap of 100 drops the oldest.
            for (int i = 0; i < 100; i++)
                collector.TrackRoute(new Metric());
            Assert.Equal(100, routes.Count);
            Assert.DoesNotContain(first, routes);

            Metric repeated = routes[10];
            // A route tracked again moves to the end instead of being added twice, and the count
            // stays at 100.
            collector.TrackRoute(repeated);
            Assert.Equal(100, routes.Count);
            Assert.Same(repeated, routes[99]);
            Assert.Single(routes, r => r == repeated);
        }

        private sealed class Record : ISampleRecord
        {
            public Record(DateTime time) { Timestamp = time; }
            public float Latency { get; set; }
            public float Jitter { get; set; }
            public float MinLatency { get; set; }
            public int HopCount { get; set; }
            public int Retries { get; set; }
            public bool IsTimeout { get; set; }
            public bool IsResolved { get; set; }
            public float Loss { get; set; }
            public int Port { get; set; }
            public long Bytes { get; set; }
            public short Ttl { get; set; }
            public DateTime Timestamp { get; }
            public int Sequence { get; set; }
        }

        /// <summary>
        /// Yields two records for every minute from start to end inclusive and counts each load.
        /// The duplicates let the cache test check that it keeps one record per time.
        /// </summary>
        private sealed class Source : IRouteSampleSource
        {
            public int Loads;
            public TimeSpan Interval { get; set; }

            public List<ISampleRecord> GetSamples(long hostID, int maxCount, DateTime start, DateTime end)
            {
                Loads++;
                var records = new List<ISampleRecord>();
                for (DateTime t = start; t <= end; t = t.AddMinutes(1))
                {
                    records.Add(new Record(t));
                    records.Add(new Record(t));
                }
                return records;
            }
        }

        // A collector as the engine makes it (not started: nothing is sent), for its store.
        private static void WithRecord(Action<CollectorRecord> test)
        {
            // Each test gets a settings folder of its own under the temp path, so no state is
            // shared between tests.
            using (var engine = new CloudConnectService(new SettingStorage(System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString()))))
                test((CollectorRecord)engine.GetCollectorByID(engine.CreateNewTrace("127.0.0.1", IPAddress.Loopback, null, null, TimeSpan.FromSeconds(1), null, false)));
        }

        /// <summary>
        /// With a null latency, hop 1 gets no entry, which a complete sample counts as a lost
        /// reply.
        /// </summary>
        private static RouteSample Sample(Metric route, DateTime time, float? latency, bool complete = true)
        {
            var sample = new RouteSample(false, time, TimeSpan.FromSeconds(1), route);
            sample.SetComplete(complete);
            if (latency.HasValue)
                sample.Latencies()[1] = latency.Value;
            return sample;
        }

        [Fact]
        public void BucketsCountBackFromTheEndAverageLatencyAndJitterAndCountACompleteSampleWithoutReplyAsLost()
        {
            WithRecord(record =>
            {
                Host target = record.GetKnownHosts().TargetHost;
                var route = new Metric(new[] { target });
                DateTime t0 = new DateTime(2024, 1, 1, 10, 0, 0, DateTimeKind.Utc);
                // Samples at 10, 30 and 50 s fall in the first minute, and the one at 70 s has no
                // reply. The incomplete one at 130 s lies past the range end.
                record.GetStore().Samples().AddRange(new[]
                {
                    Sample(route, t0.AddSeconds(10), 10f), Sample(route, t0.AddSeconds(30), 30f), Sample(route, t0.AddSeconds(50), 20f),
                    Sample(route, t0.AddSeconds(70), null), Sample(route, t0.AddSeconds(130), null, complete: false)
                });

                // Two one-minute buckets over 10:00 to 10:02. Buckets come newest first, and unit
                // numbers grow toward the past.
                IList<IDataPointBucket> buckets = record.GetDataPointBuckets(target.HostID, t0, t0.AddMinutes(2), TimeSpan.TicksPerMinute, true).Buckets;

                Assert.Equal(2, buckets.Count);
                var lost = (DataPointBucket)buckets[0];
                var first = (DataPointBucket)buckets[1];
                Assert.Equal(new[] { 2, 3 }, new[] { lost.UnitNumber, first.UnitNumber });
                Assert.Equal(new[] { 0, 1 }, new[] { lost.LatencyCount, lost.LostPacketCount });
                // 3 replies: average (10+30+20)/3 = 20, min 10, max 30. Jitter is (|30−10| +
                // |20−30|)/2 = 15. Sample indexes are 0 through 2.
                Assert.Equal(new object[] { 3, 20f, 10f, 30f, 15f, 0, 2 }, new object[] { first.LatencyCount, first.AverageLatency, first.LatencyMinimum, first.LatencyMaximum, first.Jitter, first.SampleSetIndexStart, first.SampleSetIndexEnd });
            });
        }

        [Fact]
        public void HostStatisticsAverageRepliesMarkUnseenHostsSilentAndResetClearsCounts()
        {
            Host a = new Host("a", IPAddress.Loopback, null) { HostID = 1 }, b = new Host("b", IPAddress.Loopback, null) { HostID = 2 };
            var route = new Metric(new[] { a, b });
            var tracker = new HostLatencyTracker();
            // Only hop 1 gets a latency, so a replies in both samples and b in neither.
            tracker.RecordSample(Sample(route, DateTime.UtcNow, 10f));
            tracker.RecordSample(Sample(route, DateTime.UtcNow, 30f));

            var weights = tracker.ComputeHostWeights(route);
            // (10+30)/2 = 20 for a; b has no reply and is the one marked silent.
            Assert.Equal(new[] { 20f, FloatComparer.NoResponse }, weights.Latencies);
            Assert.Equal(new short[] { 1, 0 }, weights.Responding);
            Assert.Equal(new short[] { 0, 1 }, weights.Silent);

            // Reset clears the averaged latencies, while the Silent flags come out as before.
            tracker.ResetAll();
            weights = tracker.ComputeHostWeights(route);
            Assert.Equal(new[] { FloatComparer.NoResponse, FloatComparer.NoResponse }, weights.Latencies);
            Assert.Equal(new short[] { 0, 1 }, weights.Silent);
        }

        [Fact]
        public void RouteMaskSetsTheHopsWhoseHostDiffersOrIsMissing()
        {
            Host a = new Host("a", IPAddress.Loopback, null) { HostID = 1 }, b = new Host("b", IPAddress.Loopback, null) { HostID = 2 }, c = new Host("c", IPAddress.Loopback, null) { HostID = 3 };

            // Bit n−1 stands for hop n. Hop 1 matches (a, a), hop 2 differs (b, c), and hop 3 is
            // missing from the second route, giving 0b110.
            Assert.Equal(0b110L, BucketBuilder.ComputeRouteMask(new Metric(new[] { a, b, c }), new Metric(new[] { a, c })));
            // A null route leaves every hop missing, so both hops' bits are set.
            Assert.Equal(0b11L, BucketBuilder.ComputeRouteMask(new Metric(new[] { a, b }), null));
        }

        private static List<Exception> TrimInFreeMode(CollectorRecord record)
        {
            var errors = new List<Exception>();
            var stop = new CancellationTokenSource();
            // The cleaner gets a token of its own, cancelled once TrimCollector returns. Any error
            // it reports lands in the list.
            new CollectorCleaner(stop, new AutoResetEvent(false), errors.Add, () => LicenseStatusMode.Free, () => null).TrimCollector(record);
            stop.Cancel();
            return errors;
        }

        [Fact]
        public void CleanerInFreeModeKeepsTheNewest1000SamplesAndMarksTheGap()
        {
            WithRecord(record =>
            {
                var route = new Metric(new[] { record.GetKnownHosts().TargetHost });
                DateTime t0 = DateTime.UtcNow.AddHours(-1);
                // 1500 samples one second apart, so the newest 1000 start at index 500.
                for (int i = 0; i < 1500; i++)
                    record.GetStore().Samples().Add(Sample(route, t0.AddSeconds(i), 1f));
                RouteSample oldestKept = record.GetStore().Samples().Values()[500];

                Assert.Empty(TrimInFreeMode(record));
                // One entry sits ahead of the 1000 kept, so the oldest kept sample is at index 1,
                // flagged partial because its predecessor is gone.
                Assert.Equal(1001, record.GetStore().Samples().Count);
                Assert.Same(oldestKept, record.GetStore().Samples().Values()[1]);
                Assert.True(oldestKept.IsPartial());
            });
        }

        [Fact]
        public void CleanerInFreeModeUnderTheCapKeepsTheSamplesAndDropsUnusedRoutes()
        {
            WithRecord(record =>
            {
                var used = new Metric(new[] { record.GetKnownHosts().TargetHost });
                var unused = new Metric(new[] { record.GetKnownHosts().TargetHost });
                used.SetId(1);
                unused.SetId(2);
                record.GetStore().Routes().Add(used);
                record.GetStore().Routes().Add(unused);
                // Ten samples are far under the cap, so all stay. Only the route no sample refers
                // to is removed.
                for (int i = 0; i < 10; i++)
                    record.GetStore().Samples().Add(Sample(used, DateTime.UtcNow.AddSeconds(i - 20), 1f));

                Assert.Empty(TrimInFreeMode(record));
                Assert.Equal(10, record.GetStore().Samples().Count);
                Assert.Equal(new[] { used }, record.GetStore().Routes().All());
            });
        }

        [Fact]
        public void RecordCacheReusesACoveringLoadAndReturnsOneSortedRecordPerTimeInRange()
        {
            var source = new Source();
            var cache = new RecordCache(7, source);
            DateTime t0 = new DateTime(2024, 1, 1, 10, 0, 0, DateTimeKind.Utc);

            // The first load covers 10:00 to 10:10, so the inner request is served from it without
            // another load.
            cache.GetRecords(100, t0, t0.AddMinutes(10));
            List<ISampleRecord> inner = cache.GetRecords(100, t0.AddMinutes(2), t0.AddMinutes(4));
            Assert.Equal(1, source.Loads);
            // The two records per minute collapse into one, sorted, with both range ends included:
            // 10:02, 10:03 and 10:04.
            Assert.Equal(new[] { t0.AddMinutes(2), t0.AddMinutes(3), t0.AddMinutes(4) }, inner.Select(r => r.Timestamp));

            // The range runs past the loaded end at 10:10, so the cache loads again.
            cache.GetRecords(100, t0.AddMinutes(5), t0.AddMinutes(20));
            Assert.Equal(2, source.Loads);
        }
    }
}
