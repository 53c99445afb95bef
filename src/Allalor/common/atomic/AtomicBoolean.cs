using System.Threading;

namespace allalor.common.atomic
{
	/// <summary>
	/// A boolean that threads read and swap atomically.
	/// </summary>
	public class AtomicBoolean
	{
		public AtomicBoolean(bool initialValue)
		{
			this.value = initialValue ? 1 : 0;
		}

		public bool Value
		{
			get { return Volatile.Read(ref this.value) != 0; }
		}

		/// <summary>
		/// Sets the value to update only if it currently equals expect; returns whether it did.
		/// </summary>
		public bool CompareAndSet(bool expect, bool update)
		{
			int expected = expect ? 1 : 0;
			return Interlocked.CompareExchange(ref this.value, update ? 1 : 0, expected) == expected;
		}

		private int value;
	}
}
