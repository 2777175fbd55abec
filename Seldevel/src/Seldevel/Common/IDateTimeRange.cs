/*
 * A Start and End DateTime pair, tagged as Member 1 and 2.
 */
using Remoting;
using System;

namespace Seldevel.Common
{
	[Contract(1)]
	public interface IDateTimeRange
	{
		[Member(1)] DateTime Start { get; set;}
		[Member(2)]	DateTime End { get; set; }
	}
}
