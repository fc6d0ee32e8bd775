using System;
using System.Collections.Generic;
using System.Globalization;
using Brivato.EKKR;

namespace SC
{
    /// <summary>The letters of the register's tax schemes.</summary>
    public enum TaxLetter
    {
        А, Б, В, Г, Д, Е, Ж, З
    }

    /// <summary>How a scheme taxes; the int value is the digit NALG sends.</summary>
    public enum TaxKind
    {
        Вложеный = 0,
        НаложеныйДоб = 1,
        НаложеныйВыч = 2,
        ВложеныйЗаЕдКол = 3,
        НаложеныйЗаЕдКол = 4
    }

    /// <summary>One tax scheme of the register.</summary>
    public class Tax
    {
        public TaxLetter Letter { get; set; }
        public string Name { get; set; }
        /// <summary>A percent, or an amount per unit for the per-unit kinds.</summary>
        public decimal Percent { get; set; }
        public TaxKind Kind { get; set; }
        /// <summary>When the scheme was programmed; null for a scheme not yet sent.</summary>
        public DateTime? Programmed { get; set; }

        /// <summary>
        /// Reads the schemes: "CNAL{L}" answers the kind, the value in 10^-8 (10 digits) and the
        /// date it was programmed (yyyyMMdd), "CNAM{L}" the name (19); SOFTNOTAV means the letter
        /// holds no scheme.
        /// </summary>
        public static IList<Tax> LoadFrom(Registrator FR)
        {
            var result = new List<Tax>();
            for (var letter = TaxLetter.А; letter <= TaxLetter.З; letter++) {
                string nal;
                try {
                    nal = FR.GetAnswer("CNAL" + letter);
                } catch (EkkrOperationErrorException e) when (e.Response != null && e.Response.ContainsMessage("SOFTNOTAV")) {
                    continue;
                }
                var name = FR.GetAnswer("CNAM" + letter);
                result.Add(new Tax {
                    Letter = letter,
                    Kind = (TaxKind)(nal[1] - '0'),
                    Percent = long.Parse(nal.Substring(2, 10)) / 100000000m,
                    Programmed = DateTime.ParseExact(nal.Substring(12, 8), "yyyyMMdd", CultureInfo.InvariantCulture),
                    Name = name.Substring(1).TrimEnd()
                });
            }
            return result;
        }
    }

    /// <summary>Remembers the property values of a list of items and tells which changed since.</summary>
    class ChangesTracker<T> where T : class
    {
        List<KeyValuePair<T, object[]>> remembered = new List<KeyValuePair<T, object[]>>();

        static object[] values(T item)
        {
            var props = typeof(T).GetProperties();
            var result = new object[props.Length];
            for (int i = 0; i < props.Length; i++)
                result[i] = props[i].GetValue(item);
            return result;
        }

        public void Remember(IEnumerable<T> items)
        {
            remembered = new List<KeyValuePair<T, object[]>>();
            foreach (var item in items)
                remembered.Add(new KeyValuePair<T, object[]>(item, values(item)));
        }

        public IEnumerable<T> Changed
        {
            get
            {
                foreach (var pair in remembered)
                    if (!((System.Collections.IStructuralEquatable)values(pair.Key)).Equals(pair.Value, EqualityComparer<object>.Default))
                        yield return pair.Key;
            }
        }
    }
}
