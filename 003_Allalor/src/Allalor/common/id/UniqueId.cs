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
				Interlocked.CompareExchange(ref currentId, 0, MAX_ID);
				int newId = Interlocked.Increment(ref currentId);
				return newId;
			}
		}

		[Conditional("DEBUG")]
		internal static void SetId(int value) {
			Interlocked.Exchange(ref currentId, value);
		}

		private static int currentId = 0;
	}
}
