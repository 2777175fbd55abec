using Remoting;

namespace Seldevel.Persistence
{
	/// <summary>
	/// A summary of a squad, tied to it by SquadDbID.
	/// </summary>
	[Contract(1)]
	public interface ISquadSummary
	{
		[Member(1)]
		int DbID { get; set; }

		[Member(2)]
		int SquadDbID { get; set; }
	}
}
