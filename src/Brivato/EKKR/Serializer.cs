/*
 * Builds typed views over an EKKR response string by generating a Castle DynamicProxy whose
 * interceptor is given the response and a data offset. It also reads the command text that a type
 * declares through EkkrCommandAttribute.
 */
using System;
using System.Linq;
using Castle.DynamicProxy;

namespace Brivato.EKKR
{
    public static class Serializer
    {
        /// <summary>
        /// One shared generator serves every call, so Castle can reuse proxy types it has already
        /// generated.
        /// </summary>
        static readonly ProxyGenerator PG = new ProxyGenerator();

        [Obsolete]
        public static T Create<T>(string response, int data_offset)
            where T : class
        {
            return Unserialize<T>(response, data_offset);
        }
        public static T Unserialize<T>(string response, int data_offset)
            where T : class
        {
            var proxyInterceptor = new DynamicProxy.interceptor<T>(response, data_offset);
            // Interfaces get a proxy with no target. Abstract classes get a class proxy that uses
            // the type's interceptor selector. Any other type throws TypeInitializationException
            // wrapping NotSupportedException.
            if (typeof(T).IsInterface)
                return PG.CreateInterfaceProxyWithoutTarget<T>(proxyInterceptor);
            else if (typeof(T).IsClass && typeof(T).IsAbstract)
                return PG.CreateClassProxy<T>(new ProxyGenerationOptions { Selector = DynamicProxy.interceptorSelector<T>.Instance }, proxyInterceptor);
            else throw new TypeInitializationException(typeof(T).FullName, new NotSupportedException("Тип {0} должен быть интерфейсом или абстрактным классом".FormatWith(typeof(T).Name)));
        }

        public static string GetEkkrCommand<T1>(params object[] parameters)
        {
            var ea = Helpers.Attr.Attr.GetAttribute<EkkrCommandAttribute>(typeof(T1), true);
            // Returns null when the type has no attribute. When parameters is null or empty, the
            // command text is returned unformatted.
            return ea != null ? 
                (parameters != null && parameters.Any() ? 
                ea.Command.FormatWith(parameters) : 
                ea.Command) : 
                null;
        }
    }
}
