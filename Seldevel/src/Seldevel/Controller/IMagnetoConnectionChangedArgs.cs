/*
 * Carries one flag saying whether the connection is up.
 */
using Remoting;

namespace Seldevel.Controller
{
	[Contract(1)]
	public interface IMagnetoConnectionChangedArgs
	{
		[Member(1)]
		bool Connected { get; set; }
	}
}
