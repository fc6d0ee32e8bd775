using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;

namespace Brivato.EKKR.Data
{
    /// <summary>A tax letter of a fuel product.</summary>
    [DataContract(Namespace = "http://vendor.example/petrol")]
    [TypeConverter(typeof(TaxLetterConverter))]
    public struct Tax
    {
        [DataMember] public char Letter { get; private set; }

        public Tax(char letter) : this() { Letter = letter; }

        public override string ToString() { return Letter.ToString(); }
    }

    /// <summary>A tax typed as its letter, as a tank's grid takes it.</summary>
    class TaxLetterConverter : Helpers.TextConverter
    {
        protected override object Parse(string text, CultureInfo culture)
        {
            return new Tax(text[0]);
        }
    }

    /// <summary>The protocol a dispenser speaks, sent as one character.</summary>
    public enum DispenserProtocol
    {
        Протокол_1 = '1',
        Протокол_2 = '2',
        Протокол_3 = '3'
    }

    /// <summary>The dispenser line's speed, one digit.</summary>
    public enum DispenserRate
    {
        Baud4800 = 1,
        Baud9600 = 2,
        Baud19200 = 3
    }

    [System.Flags]
    public enum DispenserStatusByte
    {
        None = 0,
        NotConfigured = 1,
        Busy = 2,
        Fault = 4
    }

    class DispenserProtocolConverter : CustomConverter<DispenserProtocol>
    {
        protected override DispenserProtocol Convert(string s) { return (DispenserProtocol)s[0]; }
    }

    class ProductNumberConverter : CustomConverter<int>
    {
        protected override int Convert(string s) { return "_123456789ABCDEFGH".IndexOf(s[0]); }
    }

    /// <summary>The system key's position.</summary>
    [EkkrCommand("CONf")]
    public interface CONf
    {
        [Field(1, 1)] int SysKey { get; }
    }

    /// <summary>A dispenser's settings, as TRAD writes them.</summary>
    [EkkrCommand("CTRP{0:D2}")]
    public interface CTRP
    {
        [Field(1, 2)] int Number { get; }
        [Field(2, 4)] int Address { get; }
        [Field(3, 1, CustomConverter = typeof(DispenserProtocolConverter))] DispenserProtocol Protocol { get; }
        [Field(4, 2)] int Channel { get; }
        [Field(5, 1)] DispenserRate Rate { get; }
        [Field(6, 8, CustomConverter = typeof(FromHexTo<uint>))] uint DispenserOptions { get; }
        [Field(7, 1)] int Options1 { get; }
        [Field(8, 1)] int Options2 { get; }
        [Field(9, 1)] int Options3 { get; }
    }

    /// <summary>A nozzle of a dispenser, as ASRE writes it.</summary>
    [EkkrCommand("CKRP{0:D2}{1:D2}")]
    public interface CKRP
    {
        [Field(1, 2)] int TankNumber { get; }
        /// <summary>0 where ASRE wrote no code (its zeros).</summary>
        [UnusedField(2, 16), Field(3, 2)] int ProductCode { get; }
    }

    /// <summary>A tank: its product, price, taxes and the fuel let out and taken in (litres, 3 decimals).</summary>
    [EkkrCommand("CREZ{0:D2}")]
    public interface CREZ
    {
        [Field(1, 2)] int TankNumber { get; }
        [Field(2, 1, CustomConverter = typeof(ProductNumberConverter))] int ProductNumber { get; }
        [Field(3, 9, 2)] decimal Price { get; }
        [Field(4, 8, CustomConverter = typeof(TaxConverter))] IEnumerable<Tax> Taxes { get; }
        [Field(5, 9, 3)] decimal Отпущено { get; }
        [Field(6, 9, 3)] decimal Принято { get; }
    }

    /// <summary>A product, as VPMM writes it.</summary>
    [EkkrCommand("CVPM{0:X1}")]
    public interface CVPM
    {
        [Field(1, 5, Trim = true)] string ShortName { get; }
        [Field(2, 43, Trim = true)] string FullName { get; }
        [Field(3, 1)] int FracDigits { get; }
        [Field(4, 5, Trim = true)] string UnitName { get; }
    }

    /// <summary>The sums paid at a nozzle since the last report, by kind of payment.</summary>
    [EkkrCommand("CPIS{0:D2}{1:D2}")]
    public interface CPIS
    {
        [Field(1, 10, 2)] decimal Наличные { get; }
        [Field(2, 10, 2)] decimal ВедомостьД { get; }
        [Field(3, 10, 2)] decimal ВедомостьК { get; }
        [Field(4, 10, 2)] decimal ПлатёжнаяКартаМ { get; }
        [Field(5, 10, 2)] decimal ПлатёжнаяКартаН { get; }
        [Field(6, 10, 2)] decimal Техпролив { get; }
    }
}
