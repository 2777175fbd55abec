/*
 * Packet protocol kinds with lowercase Display names; Unsupported is 3 and comes last.
 */
using System.ComponentModel.DataAnnotations;

namespace Seldevel.PacketGenerator
{
    public enum GenericPacketType
    {
        [Display(Name="icmp")]
        ICMP,
        [Display(Name="udp")]
        UDP,
        [Display(Name="tcp")]
        TCP,
        [Display(Name="unsupported")]
        Unsupported,
    }
}
