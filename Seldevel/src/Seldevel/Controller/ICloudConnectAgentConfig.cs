/*
 * Agent settings given as a machine ID, an agent name and a config link ID.
 */
using Remoting;

namespace Seldevel.Controller
{
	[Contract(1)]
	public interface ICloudConnectAgentConfig
	{
		[Member(1)]
		string MachineID { get; set; }
		[Member(2)]
		string AgentName { get; set; }
		[Member(3)]
		string ConfigLinkID { get; set; }
	}
}
