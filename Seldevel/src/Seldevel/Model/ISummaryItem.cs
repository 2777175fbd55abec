using Remoting;

namespace Seldevel.Model
{
	/// <summary>
	/// One host of a summary, named by its collector and its host ID there.
	/// </summary>
	[Contract(1)]
	public interface ISummaryItem
	{
		[Member(1)]
		string CollectorID { get; set; }

		[Member(2)]
		int HostID { get; set; }
	}
}
