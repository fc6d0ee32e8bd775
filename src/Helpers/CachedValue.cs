/*
 * CachedValue pairs a value with a flag saying whether it was ever assigned. AutoCachedValue
 * computes its value lazily from a delegate under a private lock and recomputes it on the first
 * read after Invalidate.
 */
using System;

namespace Helpers
{
	public struct CachedValue<T>
	{
		public bool IsCached { get; set; }
		public T Value { get; private set; }

		/// <summary>
		/// Any conversion from T marks the result cached, so only default(CachedValue&lt;T&gt;) or
		/// the IsCached setter leaves it uncached.
		/// </summary>
		public static implicit operator CachedValue<T>(T v)
		{
			return new CachedValue<T> {
				IsCached = true,
				Value = v
			};
		}

		public static implicit operator T(CachedValue<T> v)
		{
			return v.Value;
		}

		public override string ToString()
		{
			if (!IsCached)
				return "(not cached)";
			else
				return Value?.ToString() ?? "(null)";
		}
	}


	public static class AutoCachedValue
	{
		public static AutoCachedValue<T> Create<T>(Func<T> F)
		{
			return new AutoCachedValue<T>(F);
		}
	}

	public class AutoCachedValue<T>
	{
		public AutoCachedValue() { }
		public AutoCachedValue(Func<T> GetValueFunc)
		{
			this.GetValueFunc = GetValueFunc;
		}

		public Func<T> GetValueFunc { get; set; }
		public bool IsCached { get; private set; }
		public void Invalidate()
		{
			lock (L)
				IsCached = false;
		}
		private T _value;
		public T Value {
			get {
				// The lock is held while GetValueFunc runs, so concurrent readers wait and the
				// factory runs once per invalidation. If it throws, IsCached stays false and the
				// next read retries. A null factory throws on the first read.
				lock (L)
				{
					if (IsCached)
						return _value;
					_value = GetValueFunc();
					IsCached = true;
					return _value;
				}
			}
		}

		private object L = new object();

		public static implicit operator AutoCachedValue<T>(Func<T> F)
		{
			return new AutoCachedValue<T>(F);
		}
	}
}
