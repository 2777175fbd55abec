/*
 * Reports a client connection state as a plain integer.
 */
using Remoting;

namespace Seldevel.Controller
{
	[Contract(1)]
	public interface IMagnetoClientConnectionChangedArgs
	{
		[Member(1)]
		int State { get; set; }
	}
}
