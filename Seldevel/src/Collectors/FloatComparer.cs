using System;

namespace Collectors
{
    /// <summary>
    /// The marker values that stand in a latency slot instead of a measured time, and float
    /// comparison. Measured latencies are 0 or more; every marker is negative.
    /// </summary>
    public static class FloatComparer
    {
        /// <summary>No value at all; a sample row whose first value is this marks a gap.</summary>
        public const float NoValue = -1f;

        /// <summary>Latency unknown: the host did not respond.</summary>
        public const float NoResponse = -2f;

        /// <summary>Only rejected replies were seen.</summary>
        public const float RejectedOnly = -3f;

        /// <summary>Marks the slot of a gap in an export column.</summary>
        public const float GapMarker = -4f;

        /// <summary>Rejected early: the probe did not take part (it could not be sent).</summary>
        public static bool IsNotParticipating(float latency)
        {
            return latency == LatencyHelper.NotParticipatingLatency;
        }

        public static bool AreClose(double a, double b, double tolerance)
        {
            return Math.Abs(a - b) <= tolerance;
        }
    }
}
