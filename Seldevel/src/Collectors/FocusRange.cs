namespace Collectors
{
	/// <summary>
	/// A range of time in ticks; a range whose ends are equal is empty.
	/// </summary>
	public class FocusRange
	{
		private long start;
		private long end;

		public void SetStart(long ticks)
		{
			start = ticks;
		}

		public void SetEnd(long ticks)
		{
			end = ticks;
		}

		/// <summary>
		/// The start in ticks.
		/// </summary>
		public long GetStart()
		{
			return start;
		}

		/// <summary>
		/// The end in ticks.
		/// </summary>
		public long GetEnd()
		{
			return end;
		}

		/// <summary>
		/// An empty range: nothing needs fetching.
		/// </summary>
		public static FocusRange Empty()
		{
			return new FocusRange();
		}
	}
}
