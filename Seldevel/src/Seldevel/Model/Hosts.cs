using System.Collections.Generic;
using System.Linq;
using System.Net;
using CloudSessions;
using Collectors;

namespace Seldevel.Model
{
    /// <summary>
    /// The hosts a collector has seen, by HostID: the target, the shared empty host (HostID 0)
    /// that stands for hops without a reply, and every host that answered.
    /// </summary>
    public class Hosts
    {
        private readonly List<Host> hosts = new List<Host>();
        private Host emptyHost = new Host(string.Empty, IPAddress.None, (string)null);
        private Host targetHost;

        public Host TargetHost
        {
            get { return targetHost; }
        }

        public Host EmptyHost
        {
            get { return emptyHost; }
        }

        public int Count
        {
            get
            {
                lock (hosts)
                    return hosts.Count;
            }
        }

        private int NextHostID()
        {
            return hosts.Count == 0 ? 1 : hosts.Max(h => h.HostID) + 1;
        }

        /// <summary>
        /// Makes the host the target; a host not held yet is added, with a new HostID if it has none.
        /// </summary>
        public void SetTargetHost(Host host)
        {
            lock (hosts)
            {
                if (host != emptyHost && !hosts.Contains(host))
                {
                    if (host.HostID <= 0)
                        host.HostID = NextHostID();
                    hosts.Add(host);
                }
                targetHost = host;
            }
        }

        /// <summary>
        /// Adds a stored host; it takes the place of a held host with the same HostID.
        /// </summary>
        public void AddHostWithKnownID(Host host)
        {
            lock (hosts)
            {
                int index = hosts.FindIndex(h => h.HostID == host.HostID);
                if (index < 0)
                {
                    hosts.Add(host);
                }
                else
                {
                    if (hosts[index] == targetHost)
                        targetHost = host;
                    hosts[index] = host;
                }
            }
        }

        public void ReplaceEmptyHost(Host host)
        {
            emptyHost = host;
        }

        public Host GetByDbID(int dbId)
        {
            lock (hosts)
            {
                if (emptyHost.GetDbId() == dbId)
                    return emptyHost;
                return hosts.FirstOrDefault(h => h.GetDbId() == dbId);
            }
        }

        /// <summary>
        /// The held host with the HostID; 0 or less gives the empty host.
        /// </summary>
        public Host GetHostByHostID(int hostId)
        {
            if (hostId <= 0)
                return emptyHost;
            lock (hosts)
                return hosts.FirstOrDefault(h => h.HostID == hostId);
        }

        /// <summary>
        /// Sets the database id of the host and of the held host with its HostID.
        /// </summary>
        public void SetDbID(Host host, int dbId)
        {
            host.SetDbId(dbId);
            Host held = GetHostByHostID(host.HostID);
            if (held != null && held != host)
                held.SetDbId(dbId);
        }

        /// <summary>
        /// The host with the address: one of the neighbours (hosts already on the route), else a
        /// held host, else a new host with the next HostID whose name the resolver looks up.
        /// </summary>
        public Host GetOrAddHost(HostResolver resolver, string hostName, IPAddress address, string aliasName, List<Host> neighbours)
        {
            Host host = neighbours?.FirstOrDefault(h => h.HasAddress(address));
            if (host != null)
                return host;
            lock (hosts)
            {
                host = hosts.FirstOrDefault(h => h.HasAddress(address));
                if (host != null)
                    return host;
                host = new Host(hostName, address, aliasName) { HostID = NextHostID() };
                hosts.Add(host);
            }
            resolver?.Resolve(host);
            return host;
        }
    }
}
