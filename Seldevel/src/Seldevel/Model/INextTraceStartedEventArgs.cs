using Remoting;

namespace Seldevel.Model
{
	/// <summary>
	/// The start of the next trace.
	/// </summary>
	[Contract(1)]
	public interface INextTraceStartedEventArgs
	{
	}
}
