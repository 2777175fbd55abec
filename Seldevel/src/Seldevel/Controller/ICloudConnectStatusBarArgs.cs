/*
 * The session limit and running session count for a status bar.
 */
using Remoting;

namespace Seldevel.Controller
{
	[Contract(1)]
	public interface ICloudConnectStatusBarArgs
	{
		[Member(1)]
		int SessionLimit { get; set; }
		[Member(2)]
		int RunningSessions { get; set; }
	}

}
