namespace Brivato.EKKR
{
	/// <summary>
	/// FieldsAttribute предназначен для описания последовательно идущих полей данных ответа с последовательными номерами и одинаковыми размерами для всех полей. Тип свойства должен быть массивом.
	/// Номер первого поля указывается в первом параметре конструктора.
	/// Номер последнего поля указывается во втором параметре конструктора.
	/// Размер каждого из полей указывается в третьем параметре конструкторa.
	/// </summary>
	public class FieldsAttribute : FieldAttribute
	{
		public readonly int FirstNumber;

		public readonly int LastNumber;

		public readonly int ItemLenght;

		/// <summary>
		/// Total length is itemLength times the field count; fields 3 to 6 of width 4 take 16
		/// characters as 4 items.
		/// </summary>
		public FieldsAttribute(int firstNumber, int lastNumber, int itemLength)
			: base(firstNumber, itemLength * (lastNumber - firstNumber + 1))
		{
			Fields = lastNumber - firstNumber + 1;
			FirstNumber = firstNumber;
			LastNumber = lastNumber;
			ItemLenght = itemLength;
		}

		public FieldsAttribute(int firstNumber, int lastNumber, int itemLength, int fracDigits)
			: base(firstNumber, itemLength * (lastNumber - firstNumber + 1), fracDigits)
		{
			Fields = lastNumber - firstNumber + 1;
			FirstNumber = firstNumber;
			LastNumber = lastNumber;
			ItemLenght = itemLength;
		}
	}
}
