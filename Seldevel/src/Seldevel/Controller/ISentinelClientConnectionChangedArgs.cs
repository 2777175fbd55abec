/*
 * Carries a sentinel client's connection state as a bare int.
 */
using MagHubClient;

using Remoting;

using Seldevel.Persistence;

namespace Seldevel.Controller
{
    [Contract(1)]
    public interface ISentinelClientConnectionChangedArgs
    {
        [Member(1)]
        int State { get; set; }
    }
}
