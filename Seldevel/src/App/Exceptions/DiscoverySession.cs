namespace App.Exceptions
{
	/// <summary>
	/// One local network discovery run of the engine; its members come with the discovery job.
	/// </summary>
	public partial class DiscoverySession
	{
	}
}
