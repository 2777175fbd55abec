/*
 * A network interface as an ID plus a name to show.
 */
using Remoting;

namespace Seldevel.PacketGenerator
{
    [Contract(1)]
    public interface INetworkInterfaceData
    {
        [Member(1)]
        string ID { get; set; }

        [Member(2)]
        string DisplayName { get; set; }

    }
}
