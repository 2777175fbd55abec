namespace Sessions
{
	/// <summary>
	/// The engine's local network discovery; its members come with the discovery job.
	/// </summary>
	public partial class DiscoveryService
	{
	}
}
