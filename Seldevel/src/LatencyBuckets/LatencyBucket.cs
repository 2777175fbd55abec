namespace LatencyBuckets
{
    /// <summary>
    /// The latencies of one host over one interval, as a tracker reports them.
    /// </summary>
    public class LatencyBucket
    {
    }
}
