using System.Collections.Generic;
using System.Runtime.Serialization;
using System.IO;
using System.IO.Compression;
using System.ServiceModel;
using System.Xml;
using System.Linq;

namespace Helpers
{
    /// <summary>
    /// Укорачивает вызов конструктору CompressedStreamOfObjects{T}(T[])
    /// </summary>
    public static class CompressedStreamOfObjects
    {
        /// <summary>
        /// Создает новый экземпляр сжатого потока объектов для транслирования (Streaming)
        /// через WCF
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="data"></param>
        /// <returns></returns>
        public static CompressedStreamOfObjects<T> Create<T>(T[] data)
        {
            return new CompressedStreamOfObjects<T>(data);
        }
    }
    /// <summary>
    /// Этот кте был задуман, чтобы экономить память и сеть при редкой передаче массивов,
    /// тем самым, уменьшая трафик на порядки. Он дает возможность читать массив данных объектов
    /// элемент за элементом. Объекты [или IEnumerable<^>] T в настоящее время будут храниться в
    /// сжатом виде во время чтения, до создания копий этих объектов каждый раз клиентом
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [MessageContract]
    public class CompressedStreamOfObjects<T>
    {
        [MessageBodyMember]
        Stream stream;
        /// <summary>
        /// Shares CompressedObject&lt;T&gt;'s serializer, so both use the same settings, including
        /// preserved object references.
        /// </summary>
        static DataContractSerializer dcs { get { return CompressedObject<T>.dcs.Value; } }
        private CompressedStreamOfObjects() { }
        /// <summary>
        /// Создает новый экземпляр сжатого потока объектов [Streaming] для транслирования
        /// через WCF
        /// </summary>
        /// <param name="data"></param>
        public CompressedStreamOfObjects(T[] data)
        {
            var mos = new MemoryStream(); // Stream for memory object store
            // leaveOpen is true so closing the Deflate stream keeps mos readable afterwards.
            var dfs = new DeflateStream(mos, CompressionMode.Compress, true);
            var xdw = XmlDictionaryWriter.CreateBinaryWriter(dfs);
            // The element name must match the "data" read in Items.
            xdw.WriteStartElement("data", "http://schemas.microsoft.com/2003/10/Serialization/");
            for (var i = 0; i < data.Length; i++)
                dcs.WriteObject(xdw, data[i]);
            xdw.WriteEndElement();
            // Closing writes the final Deflate block; CompressedSize must be read after this.
            xdw.Close();
            // Position equals the number of compressed bytes written.
            CompressedSize = mos.Position;
            // Rewound so the reader starts at the first byte.
            mos.Position = 0;
            stream = mos;
            // The reader relies on Count to know how many objects follow inside the wrapper.
            Count = data.Length;
        }
        /// <summary>
        /// Создает новый экземпляр сжатого потока объектов [Streaming] для транслирования
        /// через WCF не зависимо от границ отдаленных соединений.
        /// </summary>
        /// <param name="data"></param>
        public CompressedStreamOfObjects(IEnumerable<T> data)
            : this(data.ToArray())
        { }

        /// <summary>
        /// Получает размер сжатого объекта [Bytes]
        /// </summary>
        [MessageHeader]
        public long CompressedSize { get; private set; }

        /// <summary>
        /// Получает количество объектов в потоке
        /// </summary>
        [MessageHeader]
        public int Count { get; private set; }


        /// <summary>
        /// Получает десерилизированные объекты из внутреннего потока. Несмотря на распаковку,
        /// обьекты продолжают храниться на диске и памяти в сжатом виде. Все элементы будут иметь
        /// новые ссылки на возвращении.
        /// </summary>
        public IEnumerable<T> Items
        {
            get
            {                
                // The single stream is read from its current position and never rewound, so Items
                // can be enumerated fully only once.
                var inner_stream = stream;
                var inner_zip = new DeflateStream(inner_stream, CompressionMode.Decompress);
                var inner_dictionary_reader = XmlDictionaryReader.CreateBinaryReader(inner_zip, Consts.quotas);
                // As an iterator, nothing is read until the first MoveNext.
                inner_dictionary_reader.ReadStartElement("data");
                // Танцы с бубном так как дотнетовский сериализатор OutpitStream'ы закрывает даже
                // и будучи DontDispose = true, поэтому применяем ReadStartElement/ReadEndElement
                // Так же см. http://msdn.microsoft.com/en-us/library/ms751492.aspx#BinXmlChunking
                for (var i = 0; i < this.Count; i++)
                {                    
                    // Each call reads exactly one object element from the reader's current
                    // position.
                    var o = dcs.ReadObject(inner_dictionary_reader);
                    yield return (T)o;
                }
                inner_dictionary_reader.ReadEndElement();
            }
        }

        public static implicit operator CompressedStreamOfObjects<T>(T[] array)
        {
            return new CompressedStreamOfObjects<T>(array);
        }
    }
}
