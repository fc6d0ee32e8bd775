/*
 * Answers property reads on a proxy of reply type T from one reply string. A static table, built
 * once per T, maps each property getter to an object that knows where its field lies. Each
 * interceptor instance holds only the reply text and the data offset, and looks up the getter on
 * every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Castle.DynamicProxy;
using Helpers.Attr;

namespace Brivato.EKKR.DynamicProxy
{
	interface Iproperty_getter
	{
		object GetValue(string response, int data_offset);
	}

	/// <summary>
	/// Answers the proxy's property getters from the reply text. Fields follow one another in the
	/// order of their numbers, each starting where the one before ended.
	/// </summary>
	class interceptor<T> : IInterceptor
	{
		static readonly Dictionary<MethodInfo, Iproperty_getter> getters = create_getters();

		static Dictionary<MethodInfo, Iproperty_getter> create_getters()
		{
			var fields = from p in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
						 from a in p.GetAttributes<Attribute>().OfType<FieldAttribute>()
						 select property_getter.create(p, a);

			var result = new Dictionary<MethodInfo, Iproperty_getter>();
			int offset = 0;
			// Offsets are running sums in field-number order. Lengths 2 and 4 give offsets 0 and
			// 2, and the next field starts at 6.
			foreach (var field in fields.OrderBy(f => f.order))
			{
				field.offset = offset;
				offset += field.length;
				// An unused field still moves the offset on, but adds no entry to the table.
				if (!field.Unused)
					result[field.method] = field;
			}
			result[ekkrAnswer_property_getter.MethodInfo] = ekkrAnswer_property_getter.Getter;
			return result;
		}

		readonly string response;
		readonly int data_offset;

		public interceptor(string response, int data_offset)
		{
			this.response = response;
			this.data_offset = data_offset;
		}

		public void Intercept(IInvocation invocation)
		{
			Iproperty_getter getter;
			if (!getters.TryGetValue(invocation.Method, out getter))
				throw new NotSupportedException("{0}.{1} не является полем ответа".FormatWith(typeof(T).Name, invocation.Method.Name));
			invocation.ReturnValue = getter.GetValue(response, data_offset);
		}
	}
}
