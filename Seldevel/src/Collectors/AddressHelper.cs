using System.Net;

namespace Collectors
{
    public static class AddressHelper
    {
        /// <summary>
        /// False for a missing address and for the placeholders Any and None, which the empty host
        /// and unanswered probes carry.
        /// </summary>
        public static bool IsValidAddress(IPAddress address)
        {
            return address != null && !address.Equals(IPAddress.Any) && !address.Equals(IPAddress.None)
                && !address.Equals(IPAddress.IPv6Any) && !address.Equals(IPAddress.IPv6None);
        }
    }
}
