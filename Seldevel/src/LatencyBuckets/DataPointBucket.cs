using Collectors;
using Seldevel.Model;

namespace LatencyBuckets
{
    /// <summary>
    /// The latency data of one period of one host, summed up from its samples.
    /// </summary>
    public class DataPointBucket : IDataPointBucket
    {
        public long Period { get; set; }
        public bool IsStartTrace { get; set; }
        public float FirstLatency { get; set; }
        public float AverageLatency { get; set; }
        public int LatencyCount { get; set; }
        public bool HasNotParticipating { get; set; }
        public int LostPacketCount { get; set; }
        public float Jitter { get; set; }
        public int UnitNumber { get; set; }
        public float LatencyMinimum { get; set; }
        public float LatencyMaximum { get; set; }
        public long RouteBitMask { get; set; }
        public short RouteLength { get; set; }
        public float[] RouteHostLatencies { get; set; }
        public short[] RouteHostSentCount { get; set; }
        public short[] RouteHostLostCount { get; set; }

        /// <summary>
        /// The index of the first and of the last sample of the bucket in the sample set.
        /// </summary>
        public int SampleSetIndexStart { get; set; }
        public int SampleSetIndexEnd { get; set; }

        public bool FirstIsNotParticipating
        {
            get { return FloatComparer.IsNotParticipating(FirstLatency); }
        }

        /// <summary>
        /// Lost probes as a percentage of the probes that answered or were lost.
        /// </summary>
        public float LostPacketPc
        {
            get { return LatencyCount + LostPacketCount == 0 ? 0f : LostPacketCount * 100f / (LatencyCount + LostPacketCount); }
        }

        public bool HasData
        {
            get { return LatencyCount + LostPacketCount > 0; }
        }

        /// <summary>
        /// Counts one sample's latency: a time goes into the average, minimum and maximum; a
        /// timeout or a host that did not respond is a lost probe; a probe that could not be sent
        /// only marks the bucket; a missing value counts nothing.
        /// </summary>
        public void AddLatency(float latency)
        {
            if (latency >= 0f)
            {
                LatencyMinimum = LatencyCount == 0 ? latency : System.Math.Min(LatencyMinimum, latency);
                LatencyMaximum = LatencyCount == 0 ? latency : System.Math.Max(LatencyMaximum, latency);
                AverageLatency = (AverageLatency * LatencyCount + latency) / (LatencyCount + 1);
                LatencyCount++;
            }
            else if (LatencyHelper.IsTimeout(latency) || latency == FloatComparer.NoResponse)
            {
                LostPacketCount++;
            }
            else if (FloatComparer.IsNotParticipating(latency))
            {
                HasNotParticipating = true;
            }
        }
    }
}
