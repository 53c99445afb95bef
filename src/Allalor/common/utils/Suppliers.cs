using System;
using System.Threading;

namespace allalor.common.utils
{
	public static class Suppliers
	{
		/// <summary>
		/// A supplier that calls the factory once, on the first request, and returns that value ever after.
		/// </summary>
		public static Supplier<T> Memoize<T>(Func<T> factory)
		{
			return new MemoizingSupplier<T>(factory);
		}

		private sealed class MemoizingSupplier<T> : Supplier<T>
		{
			private readonly Lazy<T> lazy;

			public MemoizingSupplier(Func<T> factory)
			{
				this.lazy = new Lazy<T>(factory, LazyThreadSafetyMode.ExecutionAndPublication);
			}

			public T Value
			{
				get { return this.lazy.Value; }
			}
		}
	}
}
