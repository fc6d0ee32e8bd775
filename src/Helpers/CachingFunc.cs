/*
 * Memoizes one-argument functions in a dictionary, optionally wrapping every call in a lock of its
 * own. Two-argument functions are memoized by packing the arguments into a Tuple key and reusing
 * the one-argument path.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;


namespace Helpers
{
	[DebuggerNonUserCode]
	[DebuggerStepThrough]
	public static class CachingFunc
	{
		public static Func<TParam1, TResult> CreateCachingFunc<TParam1, TResult>(this Func<TParam1, TResult> func)
		{
			return Create(func);
		}
		public static Func<TParam1, TResult> CreateCachingFunc<TParam1, TResult>(this Func<TParam1, TResult> func, bool interlocked)
		{
			return Create(func, interlocked);
		}
		public static Func<TParam1, TResult> CreateCachingFunc<TParam1, TResult>(this Func<TParam1, TResult> func, IDictionary<TParam1, TResult> cacheInstance)
		{
			return Create(func, cacheInstance);
		}

		public static Func<TParam1, TResult> Create<TParam1, TResult>(Func<TParam1, TResult> func)
		{
			return Create(func, new Dictionary<TParam1, TResult>());
		}

		/// <summary>
		/// Always takes the locked path.
		/// </summary>
		public static Func<TParam1, TResult> Create<TParam1, TResult>(Func<TParam1, TResult> func, IDictionary<TParam1, TResult> cacheInstance)
		{
			return Create(func, cacheInstance, true);
		}

		/// <summary>
		/// On a miss func runs and its result is added; entries are never removed. If func throws,
		/// nothing is stored. A null key makes the dictionary throw. With interlocked, one lock per
		/// returned delegate covers the whole lookup-and-store, so func runs once per key, but a
		/// slow func blocks callers for every other key.
		/// </summary>
		public static Func<TParam1, TResult> Create<TParam1, TResult>(Func<TParam1, TResult> func, IDictionary<TParam1, TResult> cacheInstance, bool interlocked)
		{
			Func<TParam1, TResult> F = p1 => {
				TResult value;
				if (cacheInstance.TryGetValue(p1, out value))
					return value;
				value = func(p1);
				cacheInstance.Add(p1, value);
				return value;
			};
			if (interlocked)
			{
				var L = new object();
				return p => {
					lock (L)
						return F(p);
				};
			}
			else
				return F;
		}


		public static Func<TParam1, TResult> Create<TParam1, TResult>(Func<TParam1, TResult> func, bool interlocked)
		{
			return Create(func, new Dictionary<TParam1, TResult>(), interlocked);
		}

		/// <summary>
		/// Tuple compares its items with their default equality, so calls with equal argument pairs
		/// share one entry.
		/// </summary>
		public static Func<T1, T2, Tresult> Create<T1, T2, Tresult>(Func<T1, T2, Tresult> func, bool interlocked = true)
		{
			var F = Create(new Func<Tuple<T1, T2>, Tresult>(tuple => func(tuple.Item1, tuple.Item2)), interlocked);
			return (p1, p2) => F(Tuple.Create(p1, p2));
		}
	}
}
