using Remoting;

namespace Seldevel.Model
{
	/// <summary>
	/// A summary changed; SummaryID() gives the summary's unique ID.
	/// </summary>
	[Contract(1)]
	public interface ISummaryChangedEventArgs
	{
		string SummaryID();
	}
}
