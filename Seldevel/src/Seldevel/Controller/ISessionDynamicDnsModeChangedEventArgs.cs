/*
 * Records a session's dynamic DNS mode change as the old and the new DynamicDnsMode.
 */
using Remoting;

using Seldevel.Persistence;

namespace Seldevel.Controller
{
    [Contract(1)]
    public interface ISessionDynamicDnsModeChangedEventArgs
    {
        [Member(1)] DynamicDnsMode OldMode { get; set; }

        [Member(2)] DynamicDnsMode NewMode { get; set; }
    }
}
