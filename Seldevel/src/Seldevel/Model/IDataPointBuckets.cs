using System.Collections.Generic;
using Remoting;

namespace Seldevel.Model
{
	/// <summary>
	/// The data-point buckets of one host over a time range.
	/// </summary>
	[Contract(1)]
	public interface IDataPointBuckets
	{
		[Member(1)]
		IList<IDataPointBucket> Buckets { get; }
	}
}
