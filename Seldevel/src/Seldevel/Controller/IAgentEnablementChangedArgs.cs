/*
 * Carries one flag saying whether the agent is now enabled.
 */
using Remoting;

namespace Seldevel.Controller
{
	[Contract(1)]
	public interface IAgentEnablementChangedArgs
	{
		[Member(1)]
		bool Enabled{ get; set; }
	}
}
