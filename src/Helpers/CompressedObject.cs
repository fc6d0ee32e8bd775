using System;
using System.Runtime.Serialization;
using System.IO;
using System.IO.Compression;
using System.ServiceModel;
using System.Xml;
using System.Linq;

namespace Helpers
{
    static class Consts
    {
        public const int maxObjects = Int32.MaxValue;
        /// <summary>
        /// Shared by every binary reader here and in CompressedStreamOfObjects. Arrays over
        /// 1,000,000 items, strings over 1,000,000 characters or nesting over 1000 levels make
        /// reading throw.
        /// </summary>
        public static readonly XmlDictionaryReaderQuotas quotas = new XmlDictionaryReaderQuotas()
        {
            MaxArrayLength = 1000000,
            MaxBytesPerRead = Int32.MaxValue,
            MaxDepth = 1000,
            MaxNameTableCharCount = 1000,
            MaxStringContentLength = 1000000
        };
    }
    /// <summary>
    /// Сжимает обьект, использую компрессию в два шага: Фаза 1: сериализуем + сжимаем обьект.
    /// Фаза 2: поддерживаем хранение обьекта в сжатом виде.
    /// 
    /// Это помогает экономить память и сеть
    /// 
    /// Влечет веб-сервис:
    /// - возьмите CompreseedObject вместо исходного типа. В большинстве случаев этого достаточно.
    /// - укажите специальный класс для повышения эффективности, если время/размер при сериализации 
    ///   или десериализации очень важно (см. [CompressedBigArray])
    ///   
    /// Для того, чтобы создать CompressedObject, используйте этот синтаксис: 
    /// var CO = new CompressedObject(rawObject); 
    ///     или 
    /// var CO = CompressedObject.From(rawObject);
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [MessageContract()]
    public struct CompressedObject<T> : ICompressionParameters
    {
        /// <summary>
        /// Сжатый сериализованный обьект хранится на диске, в памяти, и который передается
        /// посредством WCF в клиентский/серверный слой приложения
        /// </summary>
        [MessageBodyMember]
        byte[] SerializedValue;

        /// <summary>
        /// One serializer per closed T, created on first use and shared with
        /// CompressedStreamOfObjects&lt;T&gt;.
        /// </summary>
        internal static readonly LazyValue<DataContractSerializer>
            dcs = new LazyValue<DataContractSerializer>(create_serializer);

        /// <summary>
        /// The this() call is required before a struct constructor may assign auto-properties. Both
        /// types must be set before Value, because its setter reads them.
        /// </summary>
        internal CompressedObject (CompressionType ct, SerializerType st, T value)
            : this()
        {
            this.CompressionType = ct;
            this.SerializerType = st;
            this.Value = value;
        }
        static DataContractSerializer create_serializer()
        {
            // preserveObjectReferences is true, so shared references and cycles round-trip;
            // extension data is ignored.
            return new DataContractSerializer(typeof(T), null, Int32.MaxValue, true, true, null);
        }
        static Stream CreateCompressionStream(Stream stream, CompressionType compressionType, CompressionMode mode)
        {
            switch (compressionType)
            {
                case CompressionType.Deflate: return new DeflateStream(stream, mode);
                case CompressionType.LZMA: return create_lzma(stream, mode);
                // With None the serializer writes straight into the MemoryStream and closes it;
                // ToArray still works on a closed MemoryStream.
                case CompressionType.None: return stream;
                case CompressionType.Gzip: return new GZipStream(stream, mode);
                default: throw new NotSupportedException();
            }
        }
        static Stream create_lzma(Stream stream, CompressionMode mode)
        {
            // LZMA is always rejected, on both compression and decompression.
            throw new NotSupportedException("LZMA");
        }

        static T deserialize(Stream stm, SerializerType st)
        {
            switch (st)
            {
                case SerializerType.Xml: return (T)dcs.Value.ReadObject(stm);
                case SerializerType.Binary:
                    // Exception "Binary XML session incorrect. First message is not from session" is here
                    // Это оказывается внутренний программныей глюк, исправленный в последующих версиях.
                    // Лучшим решением является кэшировать десериализатор
                    // так что все последующие вызовы расшифровки будут делаться из него
                    var xdr = XmlDictionaryReader.CreateBinaryReader(stm, Consts.quotas);
                    // The binary reader has no dictionary or session, matching the writer in
                    // serialize.
                    return (T)dcs.Value.ReadObject(xdr);
                default: throw new NotSupportedException();
            }
        }
        static void serialize(Stream stm, SerializerType st, T value)
        {
            switch (st)
            {
                case SerializerType.Xml:
                    dcs.Value.WriteObject(stm, value);
                    // Closing flushes the compression stream's final block; without it the stored
                    // bytes would be incomplete.
                    stm.Close();
                    break;
                case SerializerType.Binary:
                    var xdw = XmlDictionaryWriter.CreateBinaryWriter(stm);
                    dcs.Value.WriteObject(xdw, value);
                    // With default ownership, closing the writer also closes the compression
                    // stream beneath it, flushing its final block.
                    xdw.Close();
                    break;
                default: throw new NotSupportedException();
            }
        }
        /// <summary>
        /// Тип компрессии
        /// </summary>
        [MessageHeader]
        public CompressionType CompressionType { get; private set; }
        /// <summary>
        /// Тип сериализации
        /// </summary>
        [MessageHeader]
        public SerializerType SerializerType { get; private set; }
        /// <summary>
        /// Обьект, хранимый в сжатом виде. При получении данное свойство получается автоматически
        /// </summary>
        public T Value
        {
            get
            {
                // A default instance carries no bytes and decodes to default(T).
                if (SerializedValue == null) return default(T);

                // Every read decompresses and deserializes again, returning a new instance each
                // time.
                using (var ms = new MemoryStream(SerializedValue))
                {
                    var dcs_stm = CreateCompressionStream(ms,
                        this.CompressionType, CompressionMode.Decompress);

                    return deserialize(dcs_stm, this.SerializerType);
                }
            }
            set
            {
                using (var stm = new MemoryStream())
                {
                    // Uses the CompressionType and SerializerType already assigned to this
                    // instance.
                    var dc_stm = CreateCompressionStream(stm, this.CompressionType, CompressionMode.Compress);

                    serialize(dc_stm, this.SerializerType, value);

                    // Taken after serialize closed the streams, so all compressed bytes are
                    // present.
                    SerializedValue = stm.ToArray();
                }
            }
        }
        // (для отладки) Сохраняет обьект, чтобы позже его можно было частично прочитать в бинарном XML-редакторе
        void dump(string path)
        {
            var key = Guid.NewGuid();
            var filename = key.ToString() + "." + CompressionType.ToString();
            using (var fs = new FileStream(Path.Combine(path, filename), FileMode.Create))
            {
                fs.Write(SerializedValue, 0, SerializedValue.Length);
                fs.Close();
            }
        }
        /// <summary>
        /// Преобразование в обычный тип
        /// </summary>
        /// <param name="this"></param>
        /// <returns></returns>
        public static implicit operator T(CompressedObject<T> @this)
        {
            // Decodes the whole value on every conversion.
            return @this.Value;
        }
        /// <summary>
        /// Создает новый CompressedObject из Raw-обьекта.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static implicit operator CompressedObject<T>(T obj)
        {
            // Uses the defaults of From: Deflate with binary XML.
            return CompressedObject.From<T>(obj);
        }
        /// <summary>
        /// Для отладки
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return Value?.ToString() ?? "(null)";
        }
        /// <summary>
        /// Получает исходные данные в сжатом виде, без десериализации
        /// </summary>
        public byte[] Raw { get { return SerializedValue; } }
    }
    /// <summary>
    /// Создает CompressedObject из исходного обьекта
    /// </summary>
    public static class CompressedObject
    {
        /// <summary>
        /// Сжимает обьект с помощью Deflate в бинарном XML
        /// </summary>
        public static CompressedObject<T> From<T>(T uncompressed_object)
        {
            return From<T>(uncompressed_object, CompressionType.Deflate, SerializerType.Binary);
        }
        /// <summary>
        /// Сжимает обьект с указанными типами компрессии и сериализации
        /// </summary>
        public static CompressedObject<T> From<T>(T uncompressed_object, CompressionType ct, SerializerType st)
        {
            return new CompressedObject<T>(ct, st, uncompressed_object);
        }
        /// <summary>
        /// Сжимает обьект с параметрами, взятыми из icp
        /// </summary>
        public static CompressedObject<T> From<T>(T uncompressed_object, ICompressionParameters icp)
        {
            // Lets a reply reuse the settings of another CompressedObject, for example the one
            // received.
            return From<T>(uncompressed_object, icp.CompressionType, icp.SerializerType);
        }
    }
    /// <summary>
    /// Контракт для совместного использования класса CompressedObject
    /// </summary>
    public interface ICompressionParameters
    {
        /// <summary>
        /// Тип компрессии
        /// </summary>
        CompressionType CompressionType { get; }
        /// <summary>
        /// Тип сериализации
        /// </summary>
        SerializerType SerializerType { get; }
    }
}
