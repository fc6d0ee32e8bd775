using System;

namespace Helpers
{
	/// <summary>
	/// Value is computed by the factory on first use, once, and then shared by all threads.
	/// </summary>
	public class LazyValue<T>
	{
		readonly Lazy<T> lazy;

		public LazyValue(Func<T> factory)
		{
			lazy = new Lazy<T>(factory, true);
		}

		public T Value { get { return lazy.Value; } }
	}
}
