using Remoting;

namespace Seldevel.Model
{
	/// <summary>
	/// A comment on a collector's data.
	/// </summary>
	[Contract(1)]
	public interface IComment
	{
	}
}
