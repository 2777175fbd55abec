namespace LatencyBuckets
{
    /// <summary>
    /// How a tracker cuts its samples into buckets.
    /// </summary>
    public class BucketConfiguration
    {
    }
}
