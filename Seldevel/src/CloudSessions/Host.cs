using System.Collections.Generic;
using System.Linq;
using System.Net;
using Collectors;
using Seldevel.Model;

namespace CloudSessions
{
    /// <summary>
    /// A host seen on a route: its address, the names it is known by and its ids.
    /// HostID identifies it within the collector; the database id within a session file.
    /// </summary>
    public class Host : IHost
    {
        private readonly Dictionary<string, string> names;
        private int dbId;
        private long mac;

        public Host(string address, string hostName, string aliasName)
            : this(hostName, ParseAddress(address), aliasName)
        {
        }

        /// <summary>
        /// A host whose names were stored as a set, keyed by where each name came from.
        /// </summary>
        public Host(string address, string hostName, Dictionary<string, string> names)
            : this(hostName, ParseAddress(address), null)
        {
            this.names = names;
        }

        public Host(string hostName, IPAddress address, string aliasName)
        {
            HostName = hostName;
            IPAddress = address;
            AliasName = aliasName;
        }

        private static IPAddress ParseAddress(string address)
        {
            IPAddress parsed;
            return IPAddress.TryParse(address, out parsed) ? parsed : IPAddress.None;
        }

        public int HostID { get; set; }

        public IPAddress IPAddress { get; set; }

        public string HostName { get; set; }

        public string AliasName { get; set; }

        /// <summary>
        /// The alias, else the host name, else a stored name, else the address.
        /// </summary>
        public string PreferredName
        {
            get
            {
                if (!string.IsNullOrEmpty(AliasName))
                    return AliasName;
                if (!string.IsNullOrEmpty(HostName))
                    return HostName;
                string stored = names?.Values.FirstOrDefault(n => !string.IsNullOrEmpty(n));
                return stored ?? IPAddress?.ToString() ?? string.Empty;
            }
        }

        public string FullDisplayName
        {
            get
            {
                string address = IPAddress?.ToString() ?? string.Empty;
                return PreferredName == address ? address : PreferredName + ' ' + '(' + address + ')';
            }
        }

        public string ToText()
        {
            return FullDisplayName;
        }

        public bool IsEmpty()
        {
            return !AddressHelper.IsValidAddress(IPAddress);
        }

        public bool HasAddress(IPAddress address)
        {
            return IPAddress != null && IPAddress.Equals(address);
        }

        public int GetDbId()
        {
            return dbId;
        }

        public void SetDbId(int value)
        {
            dbId = value;
        }

        public long GetMac()
        {
            return mac;
        }

        public void SetMac(long value)
        {
            mac = value;
        }

        /// <summary>
        /// The vendor of the host's network card; nothing in this build looks it up, so empty.
        /// </summary>
        public string GetVendor()
        {
            return string.Empty;
        }
    }
}
