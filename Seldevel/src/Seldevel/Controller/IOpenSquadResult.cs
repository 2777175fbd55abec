/*
 * Wraps the status returned when opening a squad.
 */
using Remoting;

namespace Seldevel.Controller
{
	[Contract(1)]
	public interface IOpenSquadResult
	{
		[Member(1)]
		OpenSquadResultStatus Status { get; set; }
	}
}
