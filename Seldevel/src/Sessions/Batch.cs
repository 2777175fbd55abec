/*
 * Groups a session's numeric id, key string and item list.
 */
using System.Collections.Generic;

namespace Sessions
{
    public class Batch
    {
        public long SessionId;
        /// <summary>
        /// Items and SessionKey start empty, never null, on construction.
        /// </summary>
        public List<Item> Items = new List<Item>();
        public string SessionKey = string.Empty;
    }
}
