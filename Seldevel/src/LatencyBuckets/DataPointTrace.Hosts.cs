using A;
using Collectors;
using CloudSessions;
using Seldevel.Persistence.Sqlite;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Seldevel.Model;

namespace LatencyBuckets
{
    /// <summary>
    /// Aggregates host latencies across a trace for each host.
    /// </summary>
    public class HostLatencyTracker
    {
        /// <summary>
        /// Keyed by HostID. Entries are created on first sample and never removed; ResetAll only
        /// clears their counts.
        /// </summary>
        private readonly Dictionary<int, HostLatencyStats> statsByHost = new Dictionary<int, HostLatencyStats>();

        /// <summary>
        /// Accumulate latency value
        /// </summary>
        private void Accumulate(int hostId, float latency)
        {
            HostLatencyStats stats;
            if (!statsByHost.TryGetValue(hostId, out stats))
            {
                stats = new HostLatencyStats();
                statsByHost[hostId] = stats;
            }

            // Record taken
            if (!LatencyHelper.IsMissing(latency))
            {
                // Reply
                stats.SampleCount++;
                stats.TotalLatency += latency;
            }
            else if (LatencyHelper.IsTimeout(latency))
            {
                // Reject:late
                stats.ErrorCount++;
            }
            else if (FloatComparer.IsNotParticipating(latency))
            {
                // Reject:early
                stats.ErrorCount++;
            }
        }

        /// <summary>
        /// Accumulate individual trace
        /// </summary>
        internal void RecordSample(RouteSample sample)
        {
            foreach (KeyValuePair<ushort, float> entry in sample.Latencies())
            {
                // Only non-negative values at path indexes above 0 are accumulated; index 0 is
                // skipped.
                if (entry.Value >= 0f && entry.Key > 0)
                {
                    Accumulate(
                        sample.Route().Hosts()[entry.Key].HostID,
                        entry.Value);
                }
            }
        }

        /// <summary>
        /// Produce per-host latencies and response counts for each path index of a trace.
        /// </summary>
        /// <param name="route">The trace whose hosts are evaluated.</param>
        /// <returns>Latencies per path index; responding counts per path index; non-responding counts per path index.</returns>
        internal (float[] Latencies, short[] Responding, short[] Silent) ComputeHostWeights(Metric route)
        {
            int count = route.Hosts().Count();
            float[] latencies = new float[count];
            short[] responding = new short[count];
            short[] silent = new short[count];

            int hostIndex = 0; //hidx
            foreach (KeyValuePair<ushort, Host> entry in route.Hosts())
            {
                if (statsByHost.TryGetValue(entry.Value.HostID, out HostLatencyStats stats))
                {
                    // The host has an entry, but nothing was counted since the last reset.
                    if (stats.SampleCount == 0 && stats.ErrorCount == 0)
                    {
                        latencies[hostIndex] = FloatComparer.NoResponse; // Latency unknown.
                    }
                    else if (stats.SampleCount == 0)
                    {
                        silent[hostIndex]++;
                        latencies[hostIndex] = FloatComparer.RejectedOnly; // There have been rejects only.
                    }
                    else
                    {
                        responding[hostIndex]++;
                        // The mean of the replies, e.g. 3 replies totalling 90 gives 30.
                        latencies[hostIndex] = stats.TotalLatency / stats.SampleCount; // ms
                    }
                }
                else
                {
                    latencies[hostIndex] = FloatComparer.NoResponse;
                    silent[hostIndex]++;
                }

                // The output position follows the enumeration order of route.Hosts(), not the path index
                // key.
                hostIndex++;
            }
            return (latencies, responding, silent);
        }

        /// <summary>
        /// End/initialize trace state for each host.
        /// </summary>
        internal void ResetAll()
        {
            foreach (KeyValuePair<int, HostLatencyStats> entry in statsByHost)
            {
                entry.Value.Reset();
            }
        }
    }

    /// <summary>
    /// Designates host trait. There is a corresponding instance for every host tested.
    /// </summary>
    public class HostLatencyStats
    {
        internal bool IsActive;
        internal int SampleCount;
        internal float TotalLatency;
        internal int ErrorCount;

        /// <summary>
        /// Set for new schedule: trace state is to be cleared (i.e. all variables).
        /// </summary>
        internal void Reset()
        {
            // Reset marks the entry active again while zeroing every count.
            this.IsActive = true;

            this.SampleCount = 0;
            this.TotalLatency = 0f;
            this.ErrorCount = 0;
        }
    }

    /// <summary>
    /// Target-specific sampling and bucketing services.
    /// </summary>
    public static class BucketBuilder
    {
        /// <summary>
        /// Builds the latency buckets for a host over a time range every time you call this.
        /// </summary>
        /// <param name="record">Loads the samples of the requested range.</param>
        /// <param name="sampleSetProvider">The data to convert to data-points.</param>
        /// <param name="hostId">HostID of the host whose latencies are bucketed.</param>
        /// <param name="startTime">Start of the range.</param>
        /// <param name="endTime">End of the range.</param>
        /// <param name="periodTicks">Bucket period in ticks.</param>
        /// <param name="includeJitter">Whether jitter is calculated as well.</param>
        /// <returns>An <see cref="IDataPointBuckets"/></returns>
        public static IDataPointBuckets BuildBuckets(
            CollectorRecord record, BucketStore sampleSetProvider, int hostId, DateTime startTime, DateTime endTime, long periodTicks, bool includeJitter)
        {
            // With jitter requested, 16 is passed instead of 2.
            int extraSamplesBefore =
                includeJitter ?
                16 :
                2;

            // Loading and every read of the sample set happen under a lock on the provider, so
            // concurrent builds over the same provider cannot interleave a load with a read.
            lock (sampleSetProvider)
            {
                record.EnsureSampleRangeLoaded(startTime, endTime, extraSamplesBefore,
                    -1);

                // No data for this period, return nothing.
                if (sampleSetProvider.Samples().Count == 0) return new BucketSet();

                // A zero or negative period would divide by zero when sizing the list and when
                // computing unit numbers.
                if (periodTicks <= 0L)
                    return new BucketSet();

                // This is only a capacity hint: a 1 hour range with a 1 minute period reserves 60.
                List<IDataPointBucket> buckets = new List<IDataPointBucket>((int)((endTime - startTime).Ticks / periodTicks));

                // Maybe find a gap, in case nearest is not within range.
                int intFirstSampleIndex = sampleSetProvider.Samples().BinarySearch(startTime);
                if (intFirstSampleIndex < 0)
                {
                    // A negative result is the bitwise complement of the insertion point. Stepping
                    // back one more takes the sample just before the start, e.g. -4 gives
                    // insertion point 3, then index 2.
                    intFirstSampleIndex = ~intFirstSampleIndex;
                    if (intFirstSampleIndex > 0)
                        intFirstSampleIndex--;
                }

                int intLastSampleIndex = sampleSetProvider.Samples().BinarySearch(endTime);
                if (intLastSampleIndex < 0)
                {
                    intLastSampleIndex = ~intLastSampleIndex;
                    if (intLastSampleIndex > 0)
                        intLastSampleIndex--;
                }

                // The search may land short of the end. Keep taking following samples while they
                // are still strictly earlier than the end of the range.
                while (intLastSampleIndex + 1 < sampleSetProvider.Samples().Count && sampleSetProvider.Samples().Keys()[intLastSampleIndex + 1].Ticks < endTime.Ticks)
                {
                    intLastSampleIndex++;
                }

                // int.MinValue never equals a real unit number, so the first sample always opens a
                // new bucket.
                DataPointBucket latestBucket = new DataPointBucket() { UnitNumber = int.MinValue };
                long firstGapCeiling = -1;
                long latestGapFloor = -1;
                Dictionary<long, ushort> lastPathIndexByHostEndpoint = new Dictionary<long, ushort>();

                // Extend the range backwards with samples that fall in the same bucket as the first one.
                for (int i = intFirstSampleIndex - 1; i >= 0; i--)
                {
                    long bucketStartTicks = BucketTime.BucketStart(sampleSetProvider.Samples().Keys()[i], periodTicks).Ticks;

                    if (firstGapCeiling == -1)
                    {
                        firstGapCeiling = bucketStartTicks;
                    }
                    else if (firstGapCeiling != bucketStartTicks)
                    {
                        // Done: Discovered gap.
                        break;
                    }

                    intFirstSampleIndex = i;
                }

                // Extend the range forwards with samples that fall in the same bucket as the last one.
                for (int i = intLastSampleIndex + 1; i < sampleSetProvider.Samples().Count; i++)
                {
                    long bucketStartTicks = BucketTime.BucketStart(sampleSetProvider.Samples().Keys()[i], periodTicks).Ticks;

                    if (latestGapFloor == -1)
                    {
                        latestGapFloor = bucketStartTicks;
                    }
                    else if (latestGapFloor != bucketStartTicks)
                    {
                        // Done: Discovered gap.
                        break;
                    }

                    intLastSampleIndex = i;
                }

                // DataPoint jitter
                float[] jitterDistances = null;
                int intJitterBucketContextStart = -1;
                if (includeJitter)
                {
                    float fLatencyWindowPrevious = -1;

                    // Up to 16 earlier samples are included so the first samples in range have
                    // predecessors for their jitter. The start is clamped at 0 when the range
                    // begins near the start of the set.
                    intJitterBucketContextStart = Math.Max(0, intFirstSampleIndex - 16);
                    jitterDistances = new float[intLastSampleIndex - intJitterBucketContextStart + 1];

                    for (int intSampleIndex = intJitterBucketContextStart; intSampleIndex <= intLastSampleIndex; intSampleIndex++)
                    {
                        RouteSample sample = sampleSetProvider.Samples().Values()[intSampleIndex];
                        ushort pathIndex = 0;

                        // Map host endpoint -> path index
                        if (!lastPathIndexByHostEndpoint.TryGetValue(sample.Route().GetSignature(), out pathIndex))
                        {
                            if (!sample.Route().TryFindHop(hostId, out pathIndex))
                            {
                                pathIndex = 0;
                                if (sample.Route().IsLoaded())
                                    lastPathIndexByHostEndpoint.Add(sample.Route().GetSignature(), pathIndex);
                            }
                            else
                            {
                                if (sample.Route().IsLoaded())
                                    lastPathIndexByHostEndpoint.Add(sample.Route().GetSignature(), pathIndex);
                            }
                        }

                        float fLatency;
                        if (pathIndex == 0 || !sample.Latencies().TryGetValue(pathIndex, out fLatency))
                        {
                            fLatency = FloatComparer.NoResponse;
                        }

                        float fJitterDistance = float.NaN;
                        // A jitter distance needs two non-negative latencies in a row. Otherwise
                        // it stays NaN and is skipped when averaging. The previous latency is
                        // updated even when it is negative, so a missing reply breaks the chain.
                        if (fLatency >= 0f && fLatencyWindowPrevious >= 0f)
                        {
                            fJitterDistance = Math.Abs(fLatency - fLatencyWindowPrevious);
                        }

                        fLatencyWindowPrevious = fLatency;
                        jitterDistances[intSampleIndex - intJitterBucketContextStart] = fJitterDistance;
                    }
                }

                // Walk backwards so that newer samples open the buckets.
                for (int intSampleIndex = intLastSampleIndex; intSampleIndex >= intFirstSampleIndex; intSampleIndex--)
                {
                    RouteSample sample = sampleSetProvider.Samples().Values()[intSampleIndex];
                    ushort pathIndex;
                    if (!lastPathIndexByHostEndpoint.TryGetValue(sample.Route().GetSignature(), out pathIndex))
                    {
                        if (sample.Route().TryFindHop(hostId, out pathIndex))
                        {
                            if (sample.Route().IsLoaded())
                                lastPathIndexByHostEndpoint.Add(sample.Route().GetSignature(), pathIndex);
                        }
                        else
                        {
                            pathIndex = 0;
                            if (sample.Route().IsLoaded())
                                lastPathIndexByHostEndpoint.Add(sample.Route().GetSignature(), pathIndex);
                        }
                    }

                    DataPointBucket targetBucket;
                    // This counts whole periods back from the end of the range. With the end at
                    // 10:00, a 1 minute period and a bucket time of 9:57, the unit number is 3.
                    int intUnitNumber = (int)((endTime - BucketTime.BucketStart(sample.GetTime(), periodTicks)).Ticks / periodTicks);
                    if (pathIndex == 0 || !sample.Latencies().TryGetValue(pathIndex, out float fLatency))
                    {
                        // Without a latency the sample is dropped unless IsComplete() is true. In that case
                        // it still counts, as a non-responding value.
                        if (!sample.IsComplete())
                            continue;

                        fLatency = FloatComparer.NoResponse; // Not-responding.
                    }

                    if (intUnitNumber == latestBucket.UnitNumber)
                    {
                        // Accumulate targetBucket
                        targetBucket = latestBucket;
                    }
                    else
                    {
                        // New targetBucket
                        latestBucket = new DataPointBucket() { FirstLatency = fLatency, IsStartTrace = sample.IsPartial(), SampleSetIndexEnd = intSampleIndex, UnitNumber = intUnitNumber };
                        targetBucket = latestBucket;
                        buckets.Add(targetBucket);
                    }

                    // Accumulate.
                    targetBucket.Period = periodTicks;
                    targetBucket.AddLatency(fLatency);
                    targetBucket.IsStartTrace |= sample.IsPartial();
                    // This is overwritten on every sample in the bucket, so it ends at the lowest
                    // index. SampleSetIndexEnd keeps the highest, the one that opened the bucket.
                    targetBucket.SampleSetIndexStart = intSampleIndex;
                }

                if (includeJitter)
                {
                    // Average the jitter of the samples covered by each bucket.

                    for (int intDataPointIndex = 0; intDataPointIndex < buckets.Count; intDataPointIndex++)
                    {
                        DataPointBucket bucket = (DataPointBucket)buckets[intDataPointIndex];


                        // At least 16 samples are averaged, counting back from the bucket's newest
                        // sample, so short buckets borrow jitter from older samples.
                        int samplesToAverage = Math.Max(
                            16,
                            bucket.SampleSetIndexEnd - bucket.SampleSetIndexStart);

                        float fTotalJitter = 0f;
                        float jitterCount = 0f;


                        for (int intSampleAddend = 0; intSampleAddend < samplesToAverage; intSampleAddend++)
                        {
                            // The jitter array starts at the context start, not at index 0 of the
                            // samples. Indexes outside the array are skipped.
                            int intJitterContextIndex =
                                bucket.SampleSetIndexEnd
                                - intSampleAddend
                                - intJitterBucketContextStart;
                            // Adapt because array of context points begins from beginning of input samples, not beginning of data points.
                            if (intJitterContextIndex >= 0 && intJitterContextIndex < jitterDistances.Length)
                            {
                                float fInstantaneousJitter = jitterDistances[intJitterContextIndex];
                                if (!float.IsNaN(fInstantaneousJitter))
                                {
                                    fTotalJitter += fInstantaneousJitter; // ms
                                    jitterCount++;
                                }
                            }
                        }

                        // A bucket with no valid jitter distance gets 0 rather than a division by
                        // zero.
                        bucket.Jitter = jitterCount == 0f ? 0f : fTotalJitter / jitterCount;
                    }
                }

                return new BucketSet(buckets);
            }

        }


        /// <summary>
        /// Get a bit mask of the path indexes whose host differs between the two traces.
        /// </summary>
        /// <param name="route">Left side of the comparison.</param>
        /// <param name="otherRoute">Right side of the comparison.</param>
        /// <returns>One bit per path index, set where the hosts differ.</returns>
        internal static long ComputeRouteMask(Metric route, Metric otherRoute)
        {
            int hopCount = Math.Max(
                route?.Hosts().Count() ?? 0,
                otherRoute?.Hosts().Count() ?? 0);
            BitArray bitsDifferences = new BitArray(hopCount);

            // A missing trace on either side marks every path index as changed.
            if (route == null || otherRoute == null)
            {
                // Big change.
                for (int i = 0; i < hopCount; i++)
                {
                    bitsDifferences[i] = true;
                }
            }
            else if (route.GetSignature() != otherRoute.GetSignature())
            {
                // Find the changes between the two series of host IDs.
                for (ushort hop = 1; hop < hopCount + 1; hop++)
                {
                    // Past the end of the shorter trace, the index counts as changed.
                    if (hop > route.Hosts().Count() || hop > otherRoute.Hosts().Count())
                    {
                        bitsDifferences[hop - 1] = true;
                    }
                    else
                    {
                        bitsDifferences[hop - 1] = route.Hosts()[hop]?.HostID != otherRoute.Hosts()[hop]?.HostID;
                    }
                }
            }

            // The bits are copied into bytes and the first 8 are read back as one long, so path
            // index 1 lands in the lowest bit; path indexes beyond 64 do not fit the mask.
            byte[] bytes = new byte[Math.Max(8, (hopCount + 7) / 8)];
            bitsDifferences.CopyTo(bytes, 0);
            return BitConverter.ToInt64(bytes, 0);
        }
    }
}
