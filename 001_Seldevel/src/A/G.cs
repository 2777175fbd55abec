using System.Collections.Generic;

namespace A
{
	internal static class G
	{
		/// <summary>
		/// A copy of the items, so the source can change while the copy is walked.
		/// </summary>
		public static List<T> A<T>(IEnumerable<T> items)
		{
			return new List<T>(items);
		}
	}
}
