/*
 * Names a sentinel by unique ID and whether it is online.
 */
using Remoting;

namespace Seldevel.Controller
{
	[Contract(1)]
	public interface IMagnetoSentinelOnlineStatusChangedArgs
	{
		[Member(1)]
		string SentinelUniqueID { get; set; }
		[Member(2)]
		bool IsOnline { get; set; }
	}
}
