/*
 * Restricts Castle DynamicProxy interception to abstract property getters of T whose property
 * carries an attribute implementing IFieldAttribute; any other method gets the empty array. The
 * qualifying getters are collected once per T, and one shared Instance answers every lookup.
 */
using Castle.DynamicProxy;
using Helpers;
using Helpers.Attr;
using Brivato.EKKR.Data;
using Brivato.EKKR.Processor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Brivato.EKKR.DynamicProxy
{
	abstract class interceptorSelector : IInterceptorSelector
	{
		public abstract IInterceptor[] SelectInterceptors(Type type, MethodInfo method, IInterceptor[] interceptors);

		protected static readonly IInterceptor[] none = new IInterceptor[] { }; //empty
	}


	class interceptorSelector<T> : interceptorSelector
	{
		public static readonly IInterceptorSelector Instance = new interceptorSelector<T>();

		private static readonly HashSet<MethodInfo> intercepted_methods = create_hashset();
		private static HashSet<MethodInfo> create_hashset()
		{
			// Non-public getters count too, because of GetGetMethod(true); write-only properties
			// are dropped first, so getter is never null.
			var data = from p in typeof(T).GetProperties(BindingFlags.NonPublic|BindingFlags.Public|BindingFlags.Instance).Where(p => p.CanRead)
					   let getter = p.GetGetMethod(true)
					   where getter.IsAbstract
					   where p.GetAttributes<Attribute>().OfType<IFieldAttribute>().Any()
					   select getter;

			return data.ToHashSet();
		}

		public override IInterceptor[] SelectInterceptors(Type type, MethodInfo method, IInterceptor[] interceptors)
		{
			if (intercepted_methods.Contains(method))
				return interceptors;
			else
				return none;
		}
	}
}
