/*
 * Names a session and the kind of persistence update that applied to it.
 */
using Remoting;

namespace Seldevel.Persistence
{
    [Contract(1)]
    public interface ISessionPersistenceUpdateArgs
    {
        [Member(1)]
        SessionPersistenceUpdateType UpdateType { get; set; }

        [Member(2)]
        string SessionID { get; set; }
    }
}
