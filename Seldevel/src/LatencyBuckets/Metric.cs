using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CloudSessions;

namespace LatencyBuckets
{
    /// <summary>
    /// A route: the hosts hop by hop, with its ids in storage. Id 0 means the route was never
    /// stored; a timestamp of -1 means it has no number in its session yet.
    /// </summary>
    public class Metric
    {
        private readonly RouteHosts hosts;
        private long id;
        private int hash;
        private long timestamp = -1L;
        private bool loaded = true;
        private bool dirty;

        public Metric()
        {
            hosts = new RouteHosts(this);
        }

        /// <summary>
        /// A route through the given hosts, the first at hop 1.
        /// </summary>
        public Metric(Host[] route)
            : this()
        {
            for (int i = 0; i < route.Length; i++)
                hosts.Set((ushort)(i + 1), route[i], true);
        }

        /// <summary>
        /// A new, unstored route with the same hosts.
        /// </summary>
        public static Metric Copy(Metric source)
        {
            Metric copy = new Metric();
            foreach (KeyValuePair<ushort, Host> hop in source.hosts)
                copy.hosts.Set(hop.Key, hop.Value, true);
            return copy;
        }

        public RouteHosts Hosts()
        {
            return hosts;
        }

        public long GetId()
        {
            return id;
        }

        public void SetId(long value)
        {
            id = value;
        }

        /// <summary>
        /// The hash the route was stored with.
        /// </summary>
        public int GetHash()
        {
            return hash;
        }

        public void SetHash(int value)
        {
            hash = value;
        }

        /// <summary>
        /// A hash of the hops and their HostIDs: routes through the same hosts have the same one.
        /// </summary>
        public int GetSignature()
        {
            string text = string.Join(',', hosts.Select(hop => hop.Key.ToString(CultureInfo.InvariantCulture) + ':' + (hop.Value?.HostID ?? 0).ToString(CultureInfo.InvariantCulture)));
            return unchecked((int)Reporting.Fnv1aHasher.ComputeHash(text));
        }

        public long GetTimestamp()
        {
            return timestamp;
        }

        public void SetTimestamp(long value)
        {
            timestamp = value;
        }

        /// <summary>
        /// Whether all hops are known; false while a stored route's hops are being read.
        /// </summary>
        public bool IsLoaded()
        {
            return loaded;
        }

        public void SetLoaded(bool value)
        {
            loaded = value;
        }

        /// <summary>
        /// Whether the hosts changed since the route was stored.
        /// </summary>
        public bool IsDirty()
        {
            return dirty;
        }

        public void SetDirty(bool value)
        {
            dirty = value;
        }

        public bool IsComplete()
        {
            return hosts.IsRouteComplete();
        }

        /// <summary>
        /// Finds the hop of the host with the given HostID.
        /// </summary>
        public bool TryFindHop(int hostId, out ushort hop)
        {
            foreach (KeyValuePair<ushort, Host> entry in hosts)
            {
                if (entry.Value != null && entry.Value.HostID == hostId)
                {
                    hop = entry.Key;
                    return true;
                }
            }
            hop = 0;
            return false;
        }
    }
}
