using System;
using System.Collections.Generic;

namespace Utils
{
	public static class CollectionHelper
	{
		/// <summary>
		/// The action runs in enumeration order, and an exception from it stops the loop.
		/// </summary>
		public static void ForEach<T>(IEnumerable<T> items, Action<T> action)
		{
			foreach (T item in items)
				action(item);
		}
	}
}
