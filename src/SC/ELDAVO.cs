/*
 * Data contracts that map short element names onto receipt data. DAT wraps a C element, whose
 * integer T is exposed as a receipt-type enum.
 */
using System;
using System.Runtime.Serialization;
using SC;
using Helpers;


namespace SC
{
	namespace ELDAVO
	{
		[DataContract(Name = "DAT")]
		class DAT
		{
			[DataMember(Name = "C")]
			public Чек C { get; set; }
		}
		[DataContract(Name = "C")]
		class Чек
		{
			public enum Тип_чека
			{
				Чек_реализации = 0,
				Чек_возврата = 1,
				Служебный_документ = 2
			}



			[DataMember(Name = "T")]
			int t { get; set; }
			/// <summary>
			/// Read-only view of the serialized integer, with no range check.
			/// </summary>
			public Тип_чека T { get { return (Тип_чека)t; } }
		}
		[DataContract(Name = "P")]
		class Продажа
		{
		}
		[DataContract(Name = "E")]
		class Закрытие
		{
		}

		class EndOfXmlDataException : Exception { }
	}
}
