/*
 * Identifies a changed target host by collector ID and host ID, together with an IP address.
 */
using System.Numerics;

using Remoting;

namespace Seldevel.Controller
{
    [Contract(1)]
    public interface ITargetHostChangedArgs
    {
        [Member(1)] string CollectorID { get; set; }

        [Member(2)] int HostID { get; set; }

        [Member(3)] System.Net.IPAddress IPAddress { get; set; }
    }
}
