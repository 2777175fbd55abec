using System.Collections.Generic;

namespace Sessions
{
    public class Batch
    {
        public long Position;
        /// <summary>
        /// Starts empty, so callers can add items without a null check.
        /// </summary>
        public List<Item> Items = new List<Item>();
        public string Label = string.Empty;
    }
}
