/*
 * Summarises one period of samples: first, average, minimum and maximum latency with their count,
 * lost packets, jitter, and per-hop route data. The three derived getters are excluded from
 * Newtonsoft JSON by JsonIgnore and carry no Member number, unlike the sixteen stored properties.
 */
using Newtonsoft.Json;

using Remoting;

namespace Seldevel.Model
{
    [Contract(1)]
    public interface IDataPointBucket
    {
        [Member(1)]
        long Period { get; set; }
        [Member(2)]
        bool IsStartTrace { get; set; }

        [Member(3)]
        float FirstLatency { get; set; }
        [Member(4)]
        float AverageLatency { get; set; }
        [Member(5)]
        int LatencyCount { get; set; }

        [Member(6)]
        bool HasNotParticipating { get; set; }
        [Member(7)]
        int LostPacketCount { get; set; }
        [Member(8)]
        float Jitter { get; set; }
        [Member(9)]
        int UnitNumber { get; set; }

        [Member(10)]
        float LatencyMinimum { get; set; }
        [Member(11)]
        float LatencyMaximum { get; set; }
        /// <summary>
        /// RouteBitMask is a long, so it holds 64 bits; RouteLength is a short.
        /// </summary>
        [Member(12)]
        long RouteBitMask { get; set; }
        [Member(13)]
        short RouteLength { get; set; }

        [Member(14)]
        float[] RouteHostLatencies { get; set; }
        [Member(15)]
        short[] RouteHostSentCount { get; set; }
        [Member(16)]
        short[] RouteHostLostCount { get; set; }

        #region derived values

        [JsonIgnore]
        bool FirstIsNotParticipating { get; }

        [JsonIgnore]
        float LostPacketPc { get; }

        [JsonIgnore]
        bool HasData { get; }

        #endregion derived values
    }
}
