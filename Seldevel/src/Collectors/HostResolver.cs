using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using CloudSessions;

namespace Collectors
{
    /// <summary>
    /// Looks up the names of hosts by reverse DNS, and the addresses of targets given by name.
    /// </summary>
    public class HostResolver
    {
        /// <summary>
        /// The address of a target's host name, an IPv4 address first; null when it has none.
        /// </summary>
        public static async Task<IPAddress> ResolveTargetAddress(ICollectorFactory factory, Sessions.HostEntry entry)
        {
            if (string.IsNullOrEmpty(entry.GetHostName()))
                return entry.GetAddress();
            return Pick(await Dns.GetHostAddressesAsync(entry.GetHostName()).ConfigureAwait(false));
        }

        internal static IPAddress Pick(IPAddress[] addresses)
        {
            return addresses.FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork) ?? addresses.FirstOrDefault();
        }

        /// <summary>
        /// Starts a reverse lookup of the host's address; a host without a name gets the one
        /// found. An address with no name is left as it is.
        /// </summary>
        public Task Resolve(Host host)
        {
            if (!AddressHelper.IsValidAddress(host.IPAddress))
                return Task.CompletedTask;
            return Task.Run(async () =>
            {
                try
                {
                    IPHostEntry entry = await Dns.GetHostEntryAsync(host.IPAddress).ConfigureAwait(false);
                    if (string.IsNullOrEmpty(host.HostName))
                        host.HostName = entry.HostName;
                }
                catch (SocketException)
                {
                }
                catch (ArgumentException)
                {
                }
            });
        }
    }
}
