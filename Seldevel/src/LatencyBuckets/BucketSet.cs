using System.Collections.Generic;
using Seldevel.Model;

namespace LatencyBuckets
{
    /// <summary>
    /// The data-point buckets of one host over a time range, newest first.
    /// </summary>
    public class BucketSet : IDataPointBuckets
    {
        private readonly List<IDataPointBucket> buckets;

        public BucketSet()
            : this(new List<IDataPointBucket>())
        {
        }

        public BucketSet(List<IDataPointBucket> buckets)
        {
            this.buckets = buckets;
        }

        public IList<IDataPointBucket> Buckets
        {
            get { return buckets; }
        }
    }
}
