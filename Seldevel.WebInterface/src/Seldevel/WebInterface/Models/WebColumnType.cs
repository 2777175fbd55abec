/*
 * Names thirteen column kinds; an unset field defaults to Hop, the zero value.
 */
namespace Seldevel.WebInterface.Models
{
    public enum WebColumnType
    {
        Hop,
        ErrCount,
        PacketLoss,
        IPAddress,
        DNSName,
        Avg,
        Min,
        Max,
        Cur,
        Graph,
        User,
        Agent,
        RouteLength
    }
}
