using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Seldevel.Controller;

namespace App.Shell
{
	/// <summary>
	/// The cloud hub's agents approved for a licence, asked through the hub client. Without a
	/// connected client the request fails as against an unreachable server.
	/// </summary>
	public class HubSentinels
	{
		private static readonly HubSentinels instance = new HubSentinels();
		private readonly MagHubService hub = new MagHubService();

		public static HubSentinels Instance()
		{
			return instance;
		}

		public async Task<IEnumerable<IClientSentinelInfo>> GetApprovedSentinels(string licenseKey)
		{
			var client = hub.MagnetoClient ?? throw new HttpRequestException();
			var sentinels = await client.GetClusterSentinels() ?? throw new HttpRequestException();
			return sentinels.Select(ClientSentinelInfo.FromSentinelInfo).ToList();
		}
	}
}
