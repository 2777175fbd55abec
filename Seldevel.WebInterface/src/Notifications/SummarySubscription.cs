/*
 * Pairs a summary with the exact trace handler attached to it.
 */
using Seldevel.Model;
using Seldevel.ViewModel;

namespace Notifications
{
    internal class SummarySubscription
    {
        internal ISummary Summary;

        internal Events.TraceHopHandler Subscription;
    }
}
