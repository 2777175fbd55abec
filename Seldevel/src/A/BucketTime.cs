using System;
using System.Globalization;

namespace A
{
	/// <summary>
	/// Time stamps as stored: whole milliseconds since 1970-01-01 UTC; and bucket boundaries.
	/// </summary>
	public static class BucketTime
	{
		public static long ToStamp(DateTime time)
		{
			return new DateTimeOffset(time.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(time, DateTimeKind.Utc) : time).ToUnixTimeMilliseconds();
		}

		public static DateTime FromStamp(long stamp)
		{
			return DateTimeOffset.FromUnixTimeMilliseconds(stamp).UtcDateTime;
		}

		/// <summary>
		/// The start of the bucket of the given length in ticks that holds the time.
		/// </summary>
		public static DateTime BucketStart(DateTime time, long bucketTicks)
		{
			return new DateTime(time.Ticks - time.Ticks % bucketTicks, time.Kind);
		}

		/// <summary>
		/// The time as stored text, in the invariant culture, which DateTime.TryParse reads back.
		/// </summary>
		public static string ToText(DateTime time)
		{
			return time.ToString(CultureInfo.InvariantCulture);
		}
	}
}
