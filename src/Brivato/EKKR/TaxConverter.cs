/*
 * Turns a string into a Tax array by passing it to convert.ToTaxes.
 */
using System;

using Brivato.EKKR.Data;

namespace Brivato.EKKR
{
    class TaxConverter : CustomConverter<Tax[]>
    {
        protected override Tax[] Convert( string s )
        {
            return convert.ToTaxes( s );
        }
    }
}
