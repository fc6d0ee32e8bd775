using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Brivato.EKKR.Data;

namespace Brivato.EKKR
{
    /// <summary>An item of an IndexedCollection, found by its Number.</summary>
    public interface INumbered
    {
        int Number { get; }
    }

    /// <summary>A read-only view of an IndexedCollection; covariant, so a collection of TankConfig is one of ITankConfig.</summary>
    public interface IIndexedCollection<out T> : IEnumerable<T>
    {
        int Count { get; }
    }

    public interface IProductConfig : INumbered
    {
        string ShortName { get; }
        string FullName { get; }
        string UnitName { get; }
        int FracDigits { get; }
    }

    public interface ITankConfig : INumbered
    {
        IProductConfig Product { get; }
        int ProductNumber { get; }
        Tax? Tax1 { get; }
        Tax? Tax2 { get; }
        decimal Price { get; }
        bool? PrintIncomingRemainder { get; }
    }

    public interface INozzleConfig : INumbered
    {
        int TankNumber { get; }
        int? ProductCode { get; }
    }

    public interface IDispenserConfig : INumbered
    {
        int Address { get; }
        DispenserProtocol Protocol { get; }
        int Channel { get; }
        DispenserRate Rate { get; }
        uint DispenserOptions { get; }
        int Options1 { get; }
        int Options2 { get; }
        int Options3 { get; }
        IIndexedCollection<INozzleConfig> Nozzles { get; }
    }

    /// <summary>The products, tanks and dispensers of a fuel station.</summary>
    public interface IStationConfig
    {
        IIndexedCollection<IDispenserConfig> Dispensers { get; }
        IIndexedCollection<IProductConfig> Products { get; }
        IIndexedCollection<ITankConfig> Tanks { get; }
    }

    [DataContract(Name = "ProductConfig", Namespace = "http://vendor.example/petrol")]
    public class ProductConfig : IProductConfig, INumbered
    {
        [DataMember] public int Number { get; set; }
        [DataMember] public string ShortName { get; set; }
        [DataMember] public string FullName { get; set; }
        [DataMember] public string UnitName { get; set; }
        [DataMember] public int FracDigits { get; set; }
    }

    [DataContract(Name = "NozzleConfig", Namespace = "http://vendor.example/petrol")]
    public class NozzleConfig : INozzleConfig, INumbered
    {
        [DataMember] public int Number { get; set; }
        [DataMember] public int TankNumber { get; set; }
        [DataMember] public int? ProductCode { get; set; }
        public DispenserConfig Dispenser { get; set; }
        public TankConfig Tank { get; set; }
    }

    namespace Internal
    {
        /// <summary>Makes the register commands that program one item.</summary>
        interface IGenerateEkkrCommands<T>
        {
            IEnumerable<string> GenerateEkkrCommands(T value);
        }
    }

    /// <summary>Reads a reply character by character.</summary>
    class zStringReader
    {
        readonly string text;
        int position;

        public zStringReader(string text) { this.text = text; }

        public bool EndOfString { get { return position >= text.Length; } }

        public void Skip(int count) { position += count; }

        public char ReadChar() { return text[position++]; }
    }

    /// <summary>Conversions between the register's fixed-width fields and values.</summary>
    static class convert
    {
        /// <summary>The tax letters of a tank: two characters, spaces for none, padded to 8.</summary>
        public static string ToEkkrString8(Tax? tax1, Tax? tax2)
        {
            return ((tax1.HasValue ? tax1.Value.Letter : ' ').ToString() + (tax2.HasValue ? tax2.Value.Letter : ' ')).PadRight(8);
        }

        public static Tax[] ToTaxes(string s)
        {
            var result = new List<Tax>();
            foreach (var c in s)
                if (c != ' ')
                    result.Add(new Tax(c));
            return result.ToArray();
        }

        /// <summary>A decimal as an integer of at most digits digits with fraction implied decimals: 45.50 with 2 gives 4550.</summary>
        public static long toInt32(decimal value, int digits, int fraction)
        {
            var result = (long)Math.Round(value * (decimal)Math.Pow(10, fraction), MidpointRounding.AwayFromZero);
            if (result < 0 || result.ToString().Length > digits)
                throw new OverflowException("Значение {0} не помещается в {1} цифр".FormatWith(value, digits));
            return result;
        }
    }

    public static class StationConnectionExtensions
    {
        /// <summary>Sends T's [EkkrCommand] with the parameters and reads the reply into T.</summary>
        public static T GetValue<T>(this Connection c, params object[] parameters) where T : class
        {
            var command = Serializer.GetEkkrCommand<T>(parameters);
            var text = c.Command(command).GetMessageStartsWith(command.Substring(0, 4)).Text;
            return Serializer.Unserialize<T>(text, 4);
        }

        public static string GetValue(this Connection c, string format, params object[] parameters)
        {
            return c.GenericCommand(format, parameters);
        }

        /// <summary>"TRST": one hex digit of status per dispenser, the first for dispenser 1.</summary>
        public static DispenserStatusByte[] GetDispensersStatus(this Connection c)
        {
            var text = c.GetValue("TRST");
            var result = new DispenserStatusByte[text.Length];
            for (int i = 0; i < text.Length; i++)
                result[i] = (DispenserStatusByte)Convert.ToInt32(text[i].ToString(), 16);
            return result;
        }

        public static bool ContainsAnyMessage(this ResponseMessageList list, params string[] messages)
        {
            foreach (var m in messages)
                if (list.ContainsMessage(m))
                    return true;
            return false;
        }
    }
}
