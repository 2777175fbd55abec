using System.Net;

namespace Sessions
{
    /// <summary>
    /// A target as given: an address, or a host name whose address is looked up.
    /// </summary>
    public class HostEntry
    {
        private readonly string target;
        private readonly string hostName;
        private IPAddress address;

        private HostEntry(string target, string hostName, IPAddress address)
        {
            this.target = target;
            this.hostName = hostName;
            this.address = address;
        }

        /// <summary>
        /// Reads a target; a host name is looked up at once when resolve is set, else its address
        /// stays null until it is set.
        /// </summary>
        public static HostEntry Parse(string target, bool resolve)
        {
            string text = target.Trim();
            IPAddress parsed;
            if (IPAddress.TryParse(text, out parsed))
                return new HostEntry(target, null, parsed);
            return new HostEntry(target, text, resolve ? Collectors.HostResolver.Pick(Dns.GetHostAddresses(text)) : null);
        }

        /// <summary>The address, or null while a host name is not resolved.</summary>
        public IPAddress GetAddress()
        {
            return address;
        }

        public void SetAddress(IPAddress value)
        {
            address = value;
        }

        /// <summary>The target as given.</summary>
        public string GetTarget()
        {
            return target;
        }

        /// <summary>The host name, or null for a target given as an address.</summary>
        public string GetHostName()
        {
            return hostName;
        }
    }
}
