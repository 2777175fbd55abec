using System.Collections.Generic;

namespace A
{
	internal static class CollectionCopy
	{
		/// <summary>
		/// A copy of the items, so the source can change while the copy is walked.
		/// </summary>
		public static List<T> ToList<T>(IEnumerable<T> items)
		{
			return new List<T>(items);
		}
	}
}
