namespace allalor.common.utils
{
	/// <summary>
	/// Hands out a value on request.
	/// </summary>
	public interface Supplier<T>
	{
		T Value { get; }
	}
}
