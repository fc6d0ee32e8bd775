namespace Helpers
{
	/// <summary>
	/// Тип компрессии CompressedObject
	/// </summary>
	public enum CompressionType
	{
		None,
		Deflate,
		Gzip,
		LZMA
	}

	/// <summary>
	/// Тип сериализации CompressedObject
	/// </summary>
	public enum SerializerType
	{
		Xml,
		Binary
	}
}
