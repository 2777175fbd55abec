namespace Seldevel.Model
{
	/// <summary>
	/// The statistics of a collector's hosts, one per host in the order asked.
	/// </summary>
	public class RouteHostStats : IRouteHostStats
	{
		public IRouteHostStat[] Stats { get; set; }

		/// <summary>
		/// The values are kept by definition ID, so reading them needs nothing of the definitions.
		/// </summary>
		public void SetStatDefs(LatencyBuckets.HostStatDefinitions statDefs)
		{
		}
	}
}
