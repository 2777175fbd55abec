using System;

namespace Utils
{
	/// <summary>
	/// The one place the code reads the time of day from.
	/// </summary>
	public static class Clock
	{
		public static DateTime Now => DateTime.Now;

		public static DateTime UtcNow => DateTime.UtcNow;
	}
}
