using System;

namespace Seldevel.Common
{
	/// <summary>
	/// A start and end time; both ends belong to the range.
	/// </summary>
	public class DateTimeRange : IDateTimeRange
	{
		public DateTimeRange(DateTime start, DateTime end)
		{
			Start = start;
			End = end;
		}

		public DateTime Start { get; set; }

		public DateTime End { get; set; }

		public bool Contains(DateTime time)
		{
			return time >= Start && time <= End;
		}

		public bool Contains(DateTimeRange range)
		{
			return Contains(range.Start) && Contains(range.End);
		}

		/// <summary>
		/// The week of the given time, from Sunday 00:00 to one millisecond before the next Sunday.
		/// </summary>
		public static DateTimeRange GetWeekRange(DateTime time)
		{
			DateTime start = time.Date.AddDays(-(int)time.DayOfWeek);
			return new DateTimeRange(start, start.AddDays(7).AddMilliseconds(-1));
		}
	}
}
