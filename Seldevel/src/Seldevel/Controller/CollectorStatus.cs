/*
 * Collector states: Uninitialized at zero, then Closed, Running, Paused and AdminPaused.
 */
using Remoting;

namespace Seldevel.Controller
{
	[Contract(1)]
	public enum CollectorStatus
	{
		Uninitialized = 0,
		Closed,
		Running,
		Paused,
		AdminPaused
	}
}
