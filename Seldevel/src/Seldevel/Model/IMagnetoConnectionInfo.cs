/*
 * Snapshot of the magneto hub link: its connection state, open session count and last error text.
 */
using MagHubClient;

using Remoting;

namespace Seldevel.Model
{
    [Contract(1)]
    public interface IMagnetoConnectionInfo
    {
        [Member(1)]
        MagHubClientConnectionState ConnectionState { get; set; }

        [Member(2)]
        int OpenMagnetoSessions { get; set; }

        [Member(3)]
        string LastConnectionErrorMessage { get; set; }
    }
}
