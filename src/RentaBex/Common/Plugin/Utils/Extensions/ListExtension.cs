/*
 * List helpers that treat a null or empty list as having no elements and return a fallback instead
 * of throwing.
 */
using System.Collections.Generic;

namespace RentaBex.Common.Plugin.Utils.Extensions
{
	public static class ListExtension
	{
		public static T First<T>(this List<T> items)
		{
			if (items != null && items.Count > 0)
				return items[0];

			return default(T);
		}

		public static T Last<T>(this List<T> items)
		{
			if (items != null && items.Count > 0)
				return items[items.Count - 1];

			return default(T);
		}

		public static int? Max(this List<int?> items)
		{
			// A comparison with null is false, so a null entry never replaces a value already
			// found. For [null, 3, 5] the result is 5, and an empty or all-null list gives null.
			int? max = null;
			if (items != null && items.Count > 0)
				for (int i = 0; i < items.Count; i++)
					if (max == null || items[i] > max)
						max = items[i];

			return max;
		}

		public static int Max(this List<int> items)
		{
			// Because the search starts at -1, an empty or null list returns -1.
			int max = -1;
			if (items != null && items.Count > 0)
				for (int i = 0; i < items.Count; i++)
					if (i == 0 || items[i] > max)
						max = items[i];
			return max;
		}

		public static int Sum(this List<int> items)
		{
			int sum = 0;
			if (items != null && items.Count > 0)
				for (int i = 0; i < items.Count; i++)
					sum += items[i];

			return sum;
		}
	}
}
