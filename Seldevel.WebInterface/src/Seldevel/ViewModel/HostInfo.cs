using System.Net;
using Seldevel.Model;

namespace Seldevel.ViewModel
{
    /// <summary>
    /// The address and names of a host as a grid shows them; a host not resolved yet has the
    /// address None.
    /// </summary>
    public class HostInfo
    {
        public HostInfo(IHost host)
        {
            HostID = host?.HostID ?? -1;
            IPAddress = host?.IPAddress ?? IPAddress.None;
            HostName = host?.HostName;
            FullDisplayName = host?.FullDisplayName;
        }

        public int HostID { get; }
        public IPAddress IPAddress { get; }
        public string HostName { get; }
        public string FullDisplayName { get; }

        public string GetAddress()
        {
            return IPAddress.Equals(IPAddress.None) ? string.Empty : IPAddress.ToString();
        }
    }
}
