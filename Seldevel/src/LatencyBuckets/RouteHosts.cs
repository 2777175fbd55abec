using System;
using System.Collections;
using System.Collections.Generic;
using CloudSessions;
using Collectors;

namespace LatencyBuckets
{
    /// <summary>
    /// The hosts of a route by hop number (1 is the first hop), enumerated in hop order.
    /// </summary>
    public class RouteHosts : IEnumerable<KeyValuePair<ushort, Host>>
    {
        private readonly SortedList<ushort, Host> hops = new SortedList<ushort, Host>();
        private readonly Metric owner;

        public RouteHosts(Metric owner)
        {
            this.owner = owner;
            IsRouteComplete = HasEveryHop;
        }

        /// <summary>
        /// Whether the route is complete; by default, when it has a host at every hop from 1 to
        /// its last. A complete route only matches routes of the same length.
        /// </summary>
        public Func<bool> IsRouteComplete { get; set; }

        /// <summary>
        /// The host at the hop, or null when the hop has none. Setting a host marks the route
        /// as changed.
        /// </summary>
        public Host this[ushort hop]
        {
            get
            {
                Host host;
                return hops.TryGetValue(hop, out host) ? host : null;
            }
            set
            {
                Set(hop, value, false);
            }
        }

        /// <summary>
        /// Puts the host at the hop; a route being loaded from storage is not marked as changed.
        /// </summary>
        public void Set(ushort hop, Host host, bool loading)
        {
            hops[hop] = host;
            if (!loading)
                owner?.SetDirty(true);
        }

        public bool HasHostAtHop(ushort hop)
        {
            return hops.ContainsKey(hop);
        }

        public bool TryGetHost(ushort hop, out Host host)
        {
            return hops.TryGetValue(hop, out host);
        }

        public void Remove(ushort hop)
        {
            if (hops.Remove(hop))
                owner?.SetDirty(true);
        }

        public ushort LastHopNumber
        {
            get { return hops.Count == 0 ? (ushort)0 : hops.Keys[hops.Count - 1]; }
        }

        public Host LastHost
        {
            get { return hops.Count == 0 ? null : hops.Values[hops.Count - 1]; }
        }

        /// <summary>
        /// The number of hops whose host answered (has a real address).
        /// </summary>
        public int ResponsiveHosts
        {
            get
            {
                int count = 0;
                foreach (Host host in hops.Values)
                {
                    if (IsResponsive(host))
                        count++;
                }
                return count;
            }
        }

        private static bool IsResponsive(Host host)
        {
            return host != null && AddressHelper.IsValidAddress(host.IPAddress);
        }

        private static bool SameHost(Host a, Host b)
        {
            return a == b || (a != null && b != null && a.HostID == b.HostID);
        }

        /// <summary>
        /// Removes the host from every hop except the given one.
        /// </summary>
        public void RemoveHostsNotAtHop(Host host, ushort hop)
        {
            for (int i = hops.Count - 1; i >= 0; i--)
            {
                if (hops.Keys[i] != hop && hops.Values[i] == host)
                    Remove(hops.Keys[i]);
            }
        }

        /// <summary>
        /// Removes every hop beyond the given one.
        /// </summary>
        public void ShortenToHop(ushort hop)
        {
            while (hops.Count > 0 && hops.Keys[hops.Count - 1] > hop)
                Remove(hops.Keys[hops.Count - 1]);
        }

        /// <summary>
        /// The host a route ends at belongs at its end only: an answering last host is removed
        /// from the hops before the end, where an older route had left it.
        /// </summary>
        public void FixDuplicateOrdering()
        {
            Host last = LastHost;
            if (IsResponsive(last))
                RemoveHostsNotAtHop(last, LastHopNumber);
        }

        public RouteHosts Copy()
        {
            RouteHosts copy = new RouteHosts(null);
            foreach (KeyValuePair<ushort, Host> hop in hops)
                copy.hops.Add(hop.Key, hop.Value);
            return copy;
        }

        private bool HasEveryHop()
        {
            return hops.Count > 0 && hops.Count == LastHopNumber;
        }

        public bool HasSameHosts(RouteHosts other)
        {
            if (other == null || other.hops.Count != hops.Count)
                return false;
            for (int i = 0; i < hops.Count; i++)
            {
                if (hops.Keys[i] != other.hops.Keys[i] || !SameHost(hops.Values[i], other.hops.Values[i]))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Compares only the hops whose host answered.
        /// </summary>
        public bool HasSameResponsiveHosts(RouteHosts other)
        {
            return other != null && ContainsResponsiveHostsOf(other) && other.ContainsResponsiveHostsOf(this);
        }

        private bool ContainsResponsiveHostsOf(RouteHosts other)
        {
            foreach (KeyValuePair<ushort, Host> hop in other.hops)
            {
                if (IsResponsive(hop.Value) && !SameHost(this[hop.Key], hop.Value))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// True when this route has, at each hop where the other route has an answering host, a
        /// host with the same address; a complete other route must also be as long as this one.
        /// </summary>
        public bool Matches(RouteHosts other)
        {
            if (other.IsRouteComplete() && other.LastHopNumber != LastHopNumber)
                return false;
            foreach (KeyValuePair<ushort, Host> hop in other.hops)
            {
                if (IsResponsive(hop.Value) && (this[hop.Key] == null || !this[hop.Key].HasAddress(hop.Value.IPAddress)))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// True when the host this route ends at (its target) sits at another hop in the other route.
        /// </summary>
        public bool TargetHostPositioningDiffersWith(RouteHosts other)
        {
            Host target = LastHost;
            if (!IsResponsive(target))
                return false;
            foreach (KeyValuePair<ushort, Host> hop in other.hops)
            {
                if (hop.Key != LastHopNumber && SameHost(hop.Value, target))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The HostIDs of the hops in hop order.
        /// </summary>
        public int[] GetHostIDs()
        {
            int[] ids = new int[hops.Count];
            for (int i = 0; i < ids.Length; i++)
                ids[i] = hops.Values[i]?.HostID ?? 0;
            return ids;
        }

        public IEnumerator<KeyValuePair<ushort, Host>> GetEnumerator()
        {
            return hops.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
