using Remoting;

namespace Seldevel.Model
{
	/// <summary>
	/// The data-point buckets of one host over a time range.
	/// </summary>
	[Contract(1)]
	public interface IDataPointBuckets
	{
	}
}
