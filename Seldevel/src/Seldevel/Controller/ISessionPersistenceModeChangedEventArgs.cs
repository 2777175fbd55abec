/*
 * Records a change of session persistence mode as the mode before and the mode after.
 */
using Remoting;

using Seldevel.Persistence;

namespace Seldevel.Controller
{
    [Contract(1)]
    public interface ISessionPersistenceModeChangedEventArgs
    {
        [Member(1)] SessionPersistenceMode OldMode { get; set; }
        [Member(2)] SessionPersistenceMode NewMode { get; set; }
    }
}
