using System;

namespace Brivato.EKKR
{
	/// <summary>
	/// Локальный атрибут для свойств. Указывает порядок поля в ответе контроллера. Важно, чтобы свойство было объявлено виртуальным.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public class FieldAttribute : Attribute, IFieldAttribute
	{
		public int Number { get; private set; }

		public int Length { get; private set; }

		/// <summary>
		/// Count of implied fraction digits for decimal fields; must stay 0 for integer fields.
		/// </summary>
		public int Exponent { get; set; }

		/// <summary>
		/// Stays 1 for a single field; FieldsAttribute sets it to the item count.
		/// </summary>
		internal int Fields { get; set; }

		public bool Trim { get; set; }

		public Type CustomConverter { get; set; }

		public FieldAttribute(int number, int len = 1)
		{
			Number = number;
			Length = len;
			Fields = 1;
		}

		public FieldAttribute(int number, int len, int frac_digits)
			: this(number, len)
		{
			Exponent = frac_digits;
		}
	}
}
