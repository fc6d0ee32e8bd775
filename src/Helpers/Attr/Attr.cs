/*
 * Reads custom attributes through reflection as extension methods on enum values and members,
 * returning null or the result type's default when the attribute is absent. GetAttribute can go
 * through a process-wide memo keyed by (member, attribute type), built with CachingFunc, so
 * repeated lookups skip reflection; that memo is locked and keeps every entry.
 */
using System;
using System.Linq;
using System.Reflection;

namespace Helpers.Attr
{
	using System.Diagnostics;

	[DebuggerStepThrough]
	public static class Attr
	{
		/// <summary>
		/// Precondition: the value's ToString must name exactly one declared field, because
		/// GetMember's result is indexed at [0]. T is read without inheritance, and SingleOrDefault
		/// throws if the field carries T more than once.
		/// </summary>
		public static Expected GetAttributeValue<T, Expected>(this System.Enum enumeration, Func<T, Expected> expression)
			where T : Attribute
		{
			T attribute =
				enumeration
					.GetType()
					.GetMember(enumeration.ToString())[0]
					.GetCustomAttributes(typeof(T), false).Cast<T>().SingleOrDefault();
			if (attribute == null)
				return default(Expected);
			else
				return expression(attribute);
		}

		// отвёртка от рефлексии
		static readonly Func<MemberInfo, Type, Attribute> getAttributeWithCaching = CachingFunc.Create<MemberInfo, Type, Attribute>(getAttributeWithReflection, true);
		/// <summary>
		/// With useCache the first answer for a member and attribute pair, including a null answer,
		/// is stored and returned for the rest of the process.
		/// </summary>
		public static T GetAttribute<T>(this MemberInfo I, bool useCache = false)
			where T : Attribute
		{
			if (!useCache)
				return getAttributeWithReflection<T>(I);
			return (T)getAttributeWithCaching(I, typeof(T));
		}
		private static T getAttributeWithReflection<T>(this MemberInfo I) where T : Attribute
		{
			return (T)getAttributeWithReflection(I, typeof(T));
		}

		/// <summary>
		/// Attribute.GetCustomAttribute throws AmbiguousMatchException when the member carries more
		/// than one matching attribute.
		/// </summary>
		private static Attribute getAttributeWithReflection(this MemberInfo I, Type attributeType)
		{
			return Attribute.GetCustomAttribute(I, attributeType);
		}

		public static bool IsDefined<T>(this MemberInfo I)
			where T : System.Attribute
		{
			return System.Attribute.IsDefined(I, typeof(T));
		}

		/// <summary>
		/// Casts each returned Attribute to T; this overload leaves inheritance at the framework
		/// default, while the next one sets it explicitly.
		/// </summary>
		public static T[] GetAttributes<T>(this MemberInfo I)
			where T : System.Attribute
		{
			var l = Attribute.GetCustomAttributes(I, typeof(T));
			return Array.ConvertAll(l, a => (T)a);
		}
		public static T[] GetAttributes<T>(this MemberInfo I, bool inherit)
			where T : System.Attribute
		{
			var l = Attribute.GetCustomAttributes(I, typeof(T), inherit);
			return Array.ConvertAll(l, a => (T)a);
		}

		/// <summary>
		/// typeof(T2) is itself a MemberInfo, so this reads T1 from the class T2 itself, without
		/// the cache.
		/// </summary>
		public static T1 GetAttribute<T1, T2>()
			where T1 : Attribute
		{
			return GetAttribute<T1>(typeof(T2));
		}
	}
}
