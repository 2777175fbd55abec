/*
 * Holds the first and last UDP target ports for probes, each tagged with a Setting attribute
 * value.
 */
using Seldevel.Settings;

namespace Seldevel.PacketGenerator.Apple
{
    public class UnixUdpPacketGenSettings : SettingsBase, IPacketGeneratorSettings
    {
        [Setting((ushort)33434)]
        public ushort TargetPortStart { get; set; }

        [Setting((ushort)33625)]
        public ushort TargetPortEnd { get; set; }
    }
}
