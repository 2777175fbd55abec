/*
 * Event data for one discovered device, tagged with a long sentinel ID: its IP, MAC and vendor,
 * hostname, response latency, protocols and descriptions.
 */
using Remoting;

using Seldevel.Persistence;

namespace Seldevel.Controller
{
    [Contract(1)]
    public interface ISentinelLndDeviceDataArgs
    {
        [Member(1)]
        long SentinelID { get; set; }

        [Member(2)]
        string IP { get; set; }

        [Member(3)]
        string MacVendorInfo { get; set; }

        [Member(4)]
        string MacAddress { get; set; }

        [Member(5)]
        float ResponseLatency { get; set; }

        /// <summary>
        /// DiscoveryProtocols and Descriptions are arrays, so one device can carry several of each.
        /// </summary>
        [Member(6)]
        string[] DiscoveryProtocols { get; set; }

        [Member(7)]
        string[] Descriptions { get; set; }

        [Member(8)]
        string Hostname { get; set; }
    }
}
