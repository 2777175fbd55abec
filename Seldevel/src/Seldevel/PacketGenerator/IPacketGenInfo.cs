/*
 * Describes one packet generator: its ID, its name, its protocol kind and the LicenseStatusMode it
 * requires.
 */
using Remoting;

using Seldevel.Licensing;

namespace Seldevel.PacketGenerator
{
    [Contract(1)]
    public interface IPacketGenInfo
    {
        [Member(1)]
        string ID { get; set; }

        [Member(2)]
        string Name { get; set; }

        [Member(3)]
        GenericPacketType GenericPacketType { get; set; }

        [Member(4)]
        LicenseStatusMode RequiredLicenseMode { get; set; }
    }
}
