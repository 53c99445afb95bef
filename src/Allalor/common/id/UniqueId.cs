/*
 * Hands out increasing int ids shared between threads, retrying a compare-and-swap until no other
 * thread changed the counter in between.
 */
using System.Diagnostics;
using System.Threading;

namespace allalor.common.id
{
	public static class UniqueId
	{
		public const int MIN_ID = 0;
		public const int MAX_ID = int.MaxValue;

		public static int Next {
			get {
				int oldId, newId;
				do {
					oldId = Volatile.Read(ref currentId);
					// After int.MaxValue the counter wraps to 1, not MIN_ID.
					newId = oldId == MAX_ID ? 1 : oldId + 1;
				} while (Interlocked.CompareExchange(ref currentId, newId, oldId) != oldId);
				return newId;
			}
		}

		/// <summary>
		/// Calls are removed entirely from builds without DEBUG defined.
		/// </summary>
		[Conditional("DEBUG")]
		internal static void SetId(int value) {
			Interlocked.Exchange(ref currentId, value);
		}

		private static int currentId = 0;
	}
}
