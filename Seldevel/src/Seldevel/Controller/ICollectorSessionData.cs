/*
 * Pairs a collector ID with its session ID.
 */
using Remoting;

namespace Seldevel.Controller
{
	[Contract(1)]
	public interface ICollectorSessionData
	{
		[Member(1)]
		string CollectorID { get; set; }
		[Member(2)]
		string SessionID { get; set; }
	}
}
