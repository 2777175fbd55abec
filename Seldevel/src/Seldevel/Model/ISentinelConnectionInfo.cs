/*
 * Snapshot of the sentinel hub link: its connection state, open session count and last error text.
 */
using MagHubClient;

using Remoting;

namespace Seldevel.Model
{
    [Contract(1)]
    public interface ISentinelConnectionInfo
    {
        [Member(1)]
        MagHubClientConnectionState ConnectionState { get; set; }

        [Member(2)]
        int OpenSentinelSessions { get; set; }

        [Member(3)]
        string LastConnectionErrorMessage { get; set; }
    }
}
