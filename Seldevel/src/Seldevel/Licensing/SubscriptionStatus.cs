/*
 * Subscription states; Terminated is 0, so an unset value reads as Terminated.
 */
using Remoting;

namespace Seldevel.Licensing
{
    [Contract(1)]
    public enum SubscriptionStatus
    {
        Terminated, Active, Cancelled, Failed, ExpiredNoServer
    }
}
