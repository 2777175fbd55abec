using Remoting;

namespace Seldevel.Model
{
	/// <summary>
	/// A summary changed; b() gives the summary's unique ID.
	/// </summary>
	[Contract(1)]
	public interface ISummaryChangedEventArgs
	{
		string b();
	}
}
