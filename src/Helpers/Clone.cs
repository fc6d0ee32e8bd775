/*
 * Makes shallow copies of any object by calling the protected object.MemberwiseClone through an
 * expression-tree delegate compiled once at type initialization.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace Helpers
{
	public static class Clone
	{
		static readonly Func<object, object> _memberwiseClone = create_memberwiseclone_func();

		static Func<object, object> create_memberwiseclone_func()
		{
			var mi = typeof(object).GetMethod("MemberwiseClone", BindingFlags.NonPublic | BindingFlags.Instance);

			var p1 = Expression.Parameter(typeof(object), "p1");
			var ce = Expression.Call(p1, mi);

			return Expression.Lambda<Func<object, object>>(ce, p1).Compile();
		}

		public static T Instance<T>(T instance)
		{
			return CloneInstance(instance);
		}

		/// <summary>
		/// Reference fields are shared with the copy. A null instance throws, and value types are
		/// boxed, copied and unboxed.
		/// </summary>
		public static T CloneInstance<T>(T instance)
		{
			return (T)_memberwiseClone(instance);
		}
	}
}
