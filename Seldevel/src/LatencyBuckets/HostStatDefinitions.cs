using Seldevel.Model;

namespace LatencyBuckets
{
	/// <summary>
	/// The host statistics a set of route host stats is read with.
	/// </summary>
	public class HostStatDefinitions
	{
		private readonly IHostStatDef[] definitions;

		public HostStatDefinitions(IHostStatDef[] definitions)
		{
			this.definitions = definitions;
		}
	}
}
