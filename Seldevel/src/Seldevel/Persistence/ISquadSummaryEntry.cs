using Remoting;

namespace Seldevel.Persistence
{
	/// <summary>
	/// The value of one session within a summary, tied to it by SummaryDbID.
	/// </summary>
	[Contract(1)]
	public interface ISquadSummaryEntry
	{
		[Member(1)]
		int SummaryDbID { get; set; }

		[Member(2)]
		string SessionID { get; set; }

		[Member(3)]
		int Value { get; set; }
	}
}
