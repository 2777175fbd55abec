/*
 * Copies a probe's UDP target port range out of its generator settings into the caller's two ref
 * variables.
 */
namespace Seldevel.PacketGenerator.Apple
{
    public static class PacketInformationExt
    {
        public static void GetUdpPorts(this PacketInformation packetInfo, ref ushort portStart, ref ushort portEnd)
        {
            // Expects a UnixUdpPacketGenSettings here, since the as cast yields null for any other
            // settings type.
            portStart = (packetInfo.GeneratorSettings as UnixUdpPacketGenSettings).TargetPortStart;
            portEnd = (packetInfo.GeneratorSettings as UnixUdpPacketGenSettings).TargetPortEnd;
        }
    }
}
