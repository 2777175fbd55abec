/*
 * Lifecycle actions from Initialized at zero to Closed, reported as the Action in collector status
 * args.
 */
using Remoting;

namespace Seldevel.Controller
{
	[Contract(1)]
	public enum CollectorAction
	{
		Initialized = 0,
		Started,
		Paused,
		Closed
	}
}
