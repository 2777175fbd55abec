/*
 * Array of per-host stats, with SetStatDefs taking their column definitions.
 */
using Remoting;

namespace Seldevel.Model
{
    [Contract(1)]
    public interface IRouteHostStats
    {
        [Member(1)]
        IRouteHostStat[] Stats { get; set; }

        void SetStatDefs(LatencyBuckets.HostStatDefinitions statDefs);       
    }
}
