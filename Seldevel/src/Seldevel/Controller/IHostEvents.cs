/*
 * Handle holding a contract ID and a host ID, exposing that host's trace hop and name change
 * events.
 */
using Events;
using Remoting;

namespace Seldevel.Controller
{
	[Contract(1)]
	public interface IHostEvents
	{
		[Member(1)]
		string ContractID { get; set; }
		[Member(2)]
		int HostID { get; set; }

		event TraceHopHandler TraceHop;
		event HostNameResolutionHandler HostNameChanged;
	}
}
