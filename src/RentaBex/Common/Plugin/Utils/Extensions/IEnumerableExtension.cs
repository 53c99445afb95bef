/*
 * Sequence helpers that read the first element with a single enumerator step and copy a sequence
 * into a new list.
 */
using System.Collections.Generic;

namespace RentaBex.Common.Plugin.Utils.Extensions
{
	public static class IEnumerableExtension
	{
		public static T First<T>(this IEnumerable<T> items)
		{
			using (IEnumerator<T> iter = items.GetEnumerator())
			{
				iter.MoveNext();
				return iter.Current;
			}
		}

		public static List<T> ToList<T>(this IEnumerable<T> items)
		{
			var list = new List<T>(items);
			return list;
		}
	}
}
