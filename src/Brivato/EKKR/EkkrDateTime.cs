/*
 * Wraps a DateTime for the controller's compact text forms: a timestamp as yyyyMMddHHmmss and a
 * date as yyyyMMdd. Both forms are parsed and formatted with the invariant culture. Each class
 * names its private nested Converter in a CustomConverterAttribute. Response properties of these
 * types are therefore converted from text by the string constructor.
 */
using System;
using System.Globalization;
using Helpers;

namespace Brivato.EKKR
{
	[CustomConverterAttribute(typeof(EkkrDateTime.Converter))]
	public class EkkrDateTime : IFormattable
	{
		protected readonly DateTime DateTime;

		public EkkrDateTime(DateTime DT)
		{
			DateTime = DT;
		}

		public EkkrDateTime(string s)
		{
			// ParseExact throws FormatException unless the text matches the 14-digit layout
			// exactly.
			DateTime = DateTime.ParseExact(s, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
		}

		public override string ToString()
		{
			return DateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// A null source throws, because the field is read without a check.
		/// </summary>
		public static explicit operator DateTime(EkkrDateTime src)
		{
			return src.DateTime;
		}

		public static explicit operator EkkrDateTime(DateTime src)
		{
			return new EkkrDateTime(src);
		}

		#region IFormattable Members

		/// <summary>
		/// Unlike the parameterless ToString, this overload uses whatever format and provider it is
		/// given.
		/// </summary>
		public string ToString(string format, IFormatProvider formatProvider)
		{
			return DateTime.ToString(format, formatProvider);
		}

		#endregion

		private class Converter : CustomConverter<EkkrDateTime>
		{
			protected override EkkrDateTime Convert(string s)
			{
				return new EkkrDateTime(s);
			}
		}
	}

	[CustomConverterAttribute(typeof(EkkrDate.Converter))]
	public class EkkrDate
	{
		protected readonly DateTime DateTime;

		public EkkrDate(DateTime DT)
		{
			DateTime = DT;
		}

		public EkkrDate(string s)
		{
			// Accepts only the 8-digit layout. This class has no conversion operators and no
			// IFormattable support.
			DateTime = DateTime.ParseExact(s, "yyyyMMdd", CultureInfo.InvariantCulture);
		}

		public override string ToString()
		{
			return DateTime.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
		}

		private class Converter : CustomConverter<EkkrDate>
		{
			protected override EkkrDate Convert(string s)
			{
				return new EkkrDate(s);
			}
		}
	}
}
