/*
 * SendPackets takes its requests through params, so a caller may pass one request, several, or an
 * array.
 */
namespace Seldevel.PacketGenerator
{
    public interface IPacketGenerator
    {
        void SendPackets(params PacketInformation[] packetRequests);

        void Start();

        void EnsureStarted();

        void Stop();
    }
}
