using System;
using System.Linq;
using Collectors;
using LatencyBuckets;
using Seldevel.Controller;
using Seldevel.Model;
using Seldevel.WebInterface.Models;

namespace Seldevel.ViewModel
{
    /// <summary>
    /// One host of a trace with its statistics over a time range, read from the collector's
    /// data-point buckets (one bucket per trace interval, newest first). Values a host lacks are NoValue.
    /// </summary>
    public class RouteHost : IColumnValueProvider
    {
        private readonly ICollector collector;
        private readonly IHost host;
        private readonly int hop;
        private readonly ChartWindow window;

        public RouteHost(ICollector collector, IHost host, int hop, ChartWindow window)
        {
            this.collector = collector;
            this.host = host;
            this.hop = hop;
            this.window = window;
        }

        public int Count { get; private set; }
        public int Lost { get; private set; }
        public float Minimum { get; private set; } = FloatComparer.NoValue;
        public float Maximum { get; private set; } = FloatComparer.NoValue;
        public float Average { get; private set; } = FloatComparer.NoValue;
        public float Current { get; private set; } = FloatComparer.NoValue;

        public float PacketLoss
        {
            // This is the percentage of lost packets among all packets counted. For example, 3
            // lost and 97 answered gives 100 × 3 / 100 = 3. With nothing counted, the result is
            // NoValue rather than a division by zero.
            get { return Count + Lost == 0 ? FloatComparer.NoValue : 100f * Lost / (Count + Lost); }
        }

        public HostInfo GetClientInfo()
        {
            return new HostInfo(host);
        }

        public string GetDisplayName()
        {
            return host?.FullDisplayName;
        }

        public CollectorStatus GetClientStatus()
        {
            return collector.GetStatus();
        }

        public float GetValue()
        {
            return Current;
        }

        /// <summary>
        /// Recalculates over the range the host's chart window shows.
        /// </summary>
        public void RecalculateStats(int hopIndex, ICollector context, HostInfo info)
        {
            Seldevel.Common.IDateTimeRange range = window.GetViewRange();
            Calculate(range.Start, range.End);
        }

        internal void Calculate(DateTime start, DateTime end)
        {
            // The values are reset first, so an early return leaves NoValue instead of the
            // previous range's numbers.
            Count = Lost = 0;
            Minimum = Maximum = Average = Current = FloatComparer.NoValue;
            long period = collector.GetTraceInterval().Ticks;
            // Without a host, a positive interval and a range running forward, there is nothing to
            // read.
            if (host == null || period <= 0 || end <= start)
                return;
            // Buckets with neither replies nor losses are dropped.
            var buckets = collector.GetDataPointBucketsAtSize(host.HostID, start, end, period, false).Buckets.Where(b => b.LatencyCount > 0 || b.LostPacketCount > 0).ToList();
            double sum = 0;
            foreach (IDataPointBucket bucket in buckets)
            {
                Lost += bucket.LostPacketCount;
                // A bucket with only losses still adds to Lost but not to the latency values.
                if (bucket.LatencyCount == 0)
                    continue;
                Count += bucket.LatencyCount;
                // The overall average is weighted by each bucket's count. Two samples at 10 ms and
                // one at 20 ms give 40 / 3, about 13.3.
                sum += bucket.AverageLatency * bucket.LatencyCount;
                // A negative Minimum counts as unset here, so this and the Max below rely on
                // NoValue being below any latency.
                Minimum = Minimum < 0 ? bucket.LatencyMinimum : Math.Min(Minimum, bucket.LatencyMinimum);
                Maximum = Math.Max(Maximum, bucket.LatencyMaximum);
                // Current takes the first bucket that has replies, and buckets come newest first.
                if (Current < 0)
                    Current = bucket.AverageLatency;
            }
            if (Count > 0)
                Average = (float)(sum / Count);
        }

        public float GetColumnValue(ColumnDef column, string key)
        {
            WebColumnType type;
            // The key is matched to the column name without regard to case. Any key that does not
            // parse gives NoValue.
            if (!Enum.TryParse(key, true, out type))
                return FloatComparer.NoValue;
            switch (type)
            {
                case WebColumnType.Hop: return hop;
                case WebColumnType.ErrCount: return Lost;
                case WebColumnType.PacketLoss: return PacketLoss;
                case WebColumnType.Avg: return Average;
                case WebColumnType.Min: return Minimum;
                case WebColumnType.Max: return Maximum;
                case WebColumnType.Cur: return Current;
                default: return FloatComparer.NoValue;
            }
        }
    }
}
