namespace LatencyBuckets
{
    /// <summary>
    /// A run of export positions that share one route: its start, end (one past the last filled
    /// position), hop count and the host entry index of each hop.
    /// </summary>
    public class HopGroup
    {
        public int a()
        {
            return this.start;
        }

        public void a(int value)
        {
            this.start = value;
        }

        public int A()
        {
            return this.hopCount;
        }

        public void A(int value)
        {
            this.hopCount = value;
        }

        public int B()
        {
            return this.end;
        }

        public void B(int value)
        {
            this.end = value;
        }

        public int[] b()
        {
            return this.entries;
        }

        public void A(int[] value)
        {
            this.entries = value;
        }

        private int start;

        private int hopCount;

        private int end;

        private int[] entries;
    }
}
