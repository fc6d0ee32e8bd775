using System;
using System.IO;
using System.Xml.Serialization;

namespace Helpers.Xml {
    [System.Diagnostics.DebuggerStepThrough]
    /// <summary>
    /// Предоставляет терсный и более производительный способ сериализации
    /// </summary>
    public static class XmlExtentionMethods {
        /// <summary>
        /// Сериализует любой обьект @this, заменяя конструктор XmlSerializer().
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="this">Экземпляр сериализируемого обьетка</param>
        public static string ToXml<T>(this T o) {
            // A null object yields null instead of an XML document.
            if (o == null) return null;
            // The serializer is chosen by the static type T, not by the runtime type of o.
            var xmls = getSerializer(typeof(T));            
            using (var wr = new StringWriter()) {
                xmls.Serialize(wr, o);
                return wr.ToString();
            }
        }
        /// <summary>
        /// Сериализует любой обьект @this, заменяя конструктор XmlSerializer().
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="this">Экземпляр сериализируемого обьетка</param>
        public static void ToXml<T>(this T o, Stream stm) {
            // No null check here, and the stream is left open for the caller.
            var xmls = getSerializer(typeof(T));
            xmls.Serialize(stm, o);
        }
        /// <summary>
        /// Сериализует любой обьект @this, заменяя конструктор XmlSerializer().
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="this">Экземпляр сериализируемого обьетка</param>
        public static void ToXml<T>(this T o, System.Xml.XmlWriter xwr) {
            var xmls = getSerializer(typeof(T));
            xmls.Serialize(xwr, o);
        }
        /// <summary>
        /// Кэширующая версия создания XmlSerializer(t), так как этот
        /// процесс занимает много времени.
        /// </summary>
        private static readonly Func<Type, XmlSerializer> getSerializer = CachingFunc.Create<Type, XmlSerializer>(t =>
            // Serializers are built once per type and then shared across calls; XmlSerializer's
            // Serialize is thread-safe.
            new XmlSerializer(t));

    }
}
