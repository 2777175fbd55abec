using System.Collections.Generic;
using System.Linq;

namespace Seldevel.ViewModel
{
    /// <summary>
    /// The hosts of a route with their statistics; RecalculateStats reads them over the route's
    /// schedule, AddData puts statistics read over another range in their place.
    /// </summary>
    public class RouteData
    {
        private readonly CollectorRoute route;
        private List<RouteHost> hosts = new List<RouteHost>();

        public RouteData(CollectorRoute route)
        {
            this.route = route;
        }

        public int GetMaxSampleCount()
        {
            return hosts.Count == 0 ? 0 : hosts.Max(h => h.Count);
        }

        public void AddData(List<RouteHost> stats)
        {
            hosts = stats;
        }

        public IEnumerable<RouteHost> GetHosts()
        {
            return hosts;
        }

        public void RecalculateStats()
        {
            hosts = route.GetModelStats(null, route.Schedule.GetStart(), route.Schedule.GetEnd()) ?? hosts;
        }
    }
}
