/*
 * Columns of the device discovery table; each has a Display name that can differ from the member
 * name, for example PingLatency shows as "Ping".
 */
using System.ComponentModel.DataAnnotations;

namespace Seldevel.NetworkDiscovery
{
    public enum DeviceInfoColumnType
    {
        [Display(Name="IP")]
        IP,
        [Display(Name="MAC Address")]
        MacAddr,
        [Display(Name="MAC Vendor")]
        MacVender,
        [Display(Name="Hostname")]
        Hostname,
        [Display(Name="Ping")]
        PingLatency,
        [Display(Name="Protocols")]
        Protocols,
        [Display(Name="Description")]
        Descriptions,
    }
}
