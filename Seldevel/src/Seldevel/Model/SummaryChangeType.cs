/*
 * Kinds of change to a summary, from HostAdded (0) to HostIPChanged (5).
 */
using Remoting;

namespace Seldevel.Model
{
    [Contract(1)]
    public enum SummaryChangeType
    {
        HostAdded,
        HostRemoved,
        CollectorPaused,
        CollectorStarted,
        HostUpdated,
        HostIPChanged,
    }
}
