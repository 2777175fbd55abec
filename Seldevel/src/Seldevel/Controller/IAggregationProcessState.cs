/*
 * Carries one flag telling whether aggregation has started.
 */
using Remoting;

namespace Seldevel.Controller
{
	[Contract(1)]
	public interface IAggregationProcessState
	{
		[Member(1)]
		bool Started { get; set; }
	}
}
