/*
 * A received message text plus a Disable flag.
 */
using Remoting;

namespace Seldevel.Controller
{
	[Contract(1)]
	public interface IMaghubBetaMessageReceivedArgs
	{
		[Member(1)]
		string Message { get; set; }
		[Member(2)]
		bool Disable { get; set; }
	}
}
