using System;

namespace Brivato.EKKR
{
	/// <summary>
	/// Локальный атрибут для свойств. Указывает порядок поля в ответе контроллера, которое не будет использоваться. Важно, чтобы свойство было объявлено виртуальным.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
	public class UnusedFieldAttribute : FieldAttribute
	{
		/// <summary>
		/// Holds the place of a reply field that is skipped, so the offsets of the later fields
		/// stay right.
		/// </summary>
		public UnusedFieldAttribute(int number, int length = 1)
			: base(number, length)
		{
		}
	}
}
