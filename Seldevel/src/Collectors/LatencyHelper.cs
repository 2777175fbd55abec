namespace Collectors
{
    /// <summary>
    /// Reads latency values: a timeout and a probe that did not take part are stored as markers
    /// (see FloatComparer) instead of a time.
    /// </summary>
    public static class LatencyHelper
    {
        /// <summary>The latency of a probe whose reply did not come in time (rejected late).</summary>
        public const float TimeoutLatency = -5f;

        /// <summary>The latency of a probe that could not be sent.</summary>
        public const float NotParticipatingLatency = -6f;

        public static bool IsTimeout(float latency)
        {
            return latency == TimeoutLatency;
        }

        /// <summary>True for every marker, that is, for anything but a measured time.</summary>
        public static bool IsMissing(float latency)
        {
            return latency < 0f;
        }
    }
}
