/*
 * Exchange rates in both directions between two currency codes, built from two CVLG responses.
 */
using System;

namespace SC.CurrencyExchange
{
	public class XExchangeRate
	{
		public Int32 Code1 { get; set; }
		public Int32 Code2 { get; set; }
		public decimal? ExchangeRate12	{ get; set; }
		public decimal? ExchangeRate21	{ get; set; }

		internal static XExchangeRate From(Brivato.EKKR.ResponseMessageList a12, Brivato.EKKR.ResponseMessageList a21)
		{
			// Fields have widths 4, 1, 3, 3 and 12; index 2 and 3 hold the codes, index 4 the raw
			// rate.
			var m12 = a12.GetMessageStartsWith("CVLG").Text.SplitTo(4, 1, 3, 3, 12);
			var m21 = a21.GetMessageStartsWith("CVLG").Text.SplitTo(4, 1, 3, 3, 12);

			// The two responses must name the same pair in swapped order.
			if (m12[2] != m21[3] || m12[3] != m21[2])
				throw new InvalidOperationException("Внутренняя ошибка");

			Int64 ExchangeRateRaw12 = Int64.Parse(m12[4]);
			Int64 ExchangeRateRaw21 = Int64.Parse(m21[4]);

			// The raw value counts 1e-8 units, so 150000000 gives 1.5; zero becomes null.
			decimal ExchangeRate12 = ExchangeRateRaw12 * 0.00000001m;
			decimal ExchangeRate21 = ExchangeRateRaw21 * 0.00000001m;

			return new XExchangeRate
				{
					Code1 = Int32.Parse(m12[2]),
					Code2 = Int32.Parse(m12[3]),
					ExchangeRate12 = ExchangeRate12 == 0 ? (decimal?)null : ExchangeRate12,
					ExchangeRate21 = ExchangeRate21 == 0 ? (decimal?)null : ExchangeRate21,
				};
		}

		public Tuple<int, int> Key
		{
			get
			{
				// The smaller code comes first, so a pair and its reverse share one key.
				if (Code1 < Code2)
					return Tuple.Create(Code1, Code2);
				else
					return Tuple.Create(Code2, Code1);
			}
		}
	}
}
