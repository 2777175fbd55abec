namespace LatencyBuckets
{
    /// <summary>
    /// A run of export positions that share one route: its start, end (one past the last filled
    /// position), hop count and the host entry index of each hop.
    /// </summary>
    public class HopGroup
    {
        public int Start()
        {
            return this.start;
        }

        public void Start(int value)
        {
            this.start = value;
        }

        public int HopCount()
        {
            return this.hopCount;
        }

        public void HopCount(int value)
        {
            this.hopCount = value;
        }

        public int End()
        {
            return this.end;
        }

        public void End(int value)
        {
            this.end = value;
        }

        public int[] Entries()
        {
            return this.entries;
        }

        public void Entries(int[] value)
        {
            this.entries = value;
        }

        private int start;

        private int hopCount;

        private int end;

        private int[] entries;
    }
}
