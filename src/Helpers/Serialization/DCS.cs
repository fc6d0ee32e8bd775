/*
 * Keeps one DataContractSerializer per type in a locked memo and serializes objects to a stream or
 * a string.
 */
using System.Runtime.Serialization;
using System.IO;

namespace Helpers.Serialization
{
	public static class DCS
	{
		static readonly System.Func<System.Type,DataContractSerializer> dcs_cache = CachingFunc.Create<System.Type, DataContractSerializer>(t => new DataContractSerializer(t), true);

		public static DataContractSerializer GetDataContractSerializer(System.Type t)
		{
			return dcs_cache(t);
		}

		public static DataContractSerializer GetDataContractSerializer<T>()
		{
			return GetDataContractSerializer(typeof(T));
		}

		/// <summary>
		/// The serializer is chosen by the static type T, so a derived runtime type must be a known
		/// type.
		/// </summary>
		public static void Serialize<T>(Stream stm, T obj)
		{
			GetDataContractSerializer<T>().WriteObject(stm, obj);
		}

		/// <summary>
		/// The stream is rewound before reading back, and StreamReader decodes the bytes,
		/// defaulting to UTF-8.
		/// </summary>
		public static string Serialize<T>(T obj)
		{
			using (var stm = new MemoryStream())
			{
				Serialize(stm, obj);
				stm.Position = 0;
				return new StreamReader(stm).ReadToEnd();
			}
		}
	}
}
