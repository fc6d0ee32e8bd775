/*
 * Reads an exchange rate from the response message whose text starts with CVLG. SplitTo cuts that
 * text into pieces: the third becomes the currency code, and the next three become the buy, sale
 * and regulator rates.
 */
using System.ComponentModel;

using Helpers;

namespace SC.CurrencyExchange
{
    class UAH2XXXExchangeRate
    {
        const string unset = "000000000000";

        [Description( "Валюта" )]
        public int CurrencyCode { get; set; }

        [Description( "Курс покупки" )]
        public decimal? BuyRate { get; set; }

        [Description( "Курс продажи" )]
        public decimal? SaleRate { get; set; }

        [Description( "Курс регулятора" )]
        public decimal? RegulatorRate { get; set; }


        internal static UAH2XXXExchangeRate From( Brivato.EKKR.ResponseMessageList a )
        {
            var x =
                a.GetMessageStartsWith( "CVLG" ).Text
                    .SplitTo(
                        4,
                        1,
                        3,
                        12,
                        12,
                        12
                    );

            return new UAH2XXXExchangeRate()
            {
                CurrencyCode = int.Parse( x[ 2 ] ),
                BuyRate = ( x[ 3 ] == unset ) ? null : (decimal?)( long.Parse( x[ 3 ] ) * 1e-8m ),
                SaleRate = ( x[ 4 ] == unset ) ? null : (decimal?)( long.Parse( x[ 4 ] ) * 1e-8m ),
                RegulatorRate = ( x[ 5 ] == unset ) ? null : (decimal?)( long.Parse( x[ 5 ] ) * 1e-8m ),
            };
        }
    }
}
