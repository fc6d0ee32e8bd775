/*
 * Represents a currency as a numeric code, a letter code and a name, and supplies lists of them: a
 * fixed table sorted by name, and the set configured in the register, read through VCPG01 to
 * VCPG32. CurrentConfig caches the register's list in a static field. Its first use subscribes to
 * the register's Request event, so VCPB, VCPC, VCPS, VCPD and VCPE commands clear the cache and
 * bump a counter. The counter keeps a read that overlapped such a command from being cached.
 * Exchange rates are formatted with a precision that depends on their magnitude.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SC.CurrencyExchange.Properties;
using SC;
using SC.Internals;
using Brivato.EKKR;
using Helpers;
using System.Windows.Forms;
using Helpers.Msg;

namespace SC.CurrencyExchange
{
    public sealed class Currency : IComparable<Currency>
    {
        /// <summary>
        /// Null means CurrentConfig must read the register again on its next access.
        /// </summary>
        private static volatile Currency[] cached;
        /// <summary>Counts the currency commands, so a list read before one of them isn't cached.</summary>
        private static volatile int changes;

        /// <summary>
        /// Builds a new instance on every call, with code 0. It is not part of the НБУ table.
        /// </summary>
        public static Currency Default { get { return new Currency(0, "---", "Національна валюта"); } }

        public Currency() { }
        public Currency(int code, string cc, string name) { Code = code; CC = cc; Name = name; }

        public int Code { get; set; }
        public string CC { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Each enumeration yields new instances. The order here does not matter, because НБУ sorts
        /// by Name.
        /// </summary>
        static IEnumerable<Currency> list
        {
            get
            {
                yield return new Currency(36, "AUD", "Австралійський долар");
                yield return new Currency(975, "BGN", "Болгарський лев");
                yield return new Currency(410, "KRW", "Вона");
                yield return new Currency(344, "HKD", "Гонконгівський долар");
                yield return new Currency(208, "DKK", "Данська крона");
                yield return new Currency(840, "USD", "Долар США");
                yield return new Currency(978, "EUR", "Євро");
                yield return new Currency(392, "JPY", "Єна");
                yield return new Currency(985, "PLN", "Злотий");
                yield return new Currency(959, "XAU", "Золото");
                yield return new Currency(124, "CAD", "Канадський долар");
                yield return new Currency(191, "HRK", "Куна");
                yield return new Currency(484, "MXN", "Мексиканське песо");
                yield return new Currency(376, "ILS", "Новий ізраїльський шекель");
                yield return new Currency(554, "NZD", "Новозеландський долар");
                yield return new Currency(578, "NOK", "Норвезька крона");
                yield return new Currency(964, "XPD", "Паладій");
                yield return new Currency(962, "XPT", "Платина");
                yield return new Currency(946, "RON", "Румунський лей");
                yield return new Currency(702, "SGD", "Сінгапурський долар");
                yield return new Currency(960, "XDR", "СПЗ (спеціальні права запозичення)");
                yield return new Currency(961, "XAG", "Срібло");
                yield return new Currency(348, "HUF", "Форинт");
                yield return new Currency(826, "GBP", "Фунт стерлінгів");
                yield return new Currency(203, "CZK", "Чеська крона");
                yield return new Currency(752, "SEK", "Шведська крона");
                yield return new Currency(756, "CHF", "Швейцарський франк");
                yield return new Currency(156, "CNY", "Юань Женьміньбі");
            }
        }

        /// <summary>
        /// Builds a new array on every call, sorted by the string comparer's default
        /// (culture-aware) ordering of names.
        /// </summary>
        public static Currency[] НБУ { get { return list.OrderBy(a => a.Name).ToArray(); } }


        /// <summary>
        /// Fields 3, 4 and 5 of the split VCPG message give the numeric code, the letter code and
        /// the name, with trailing spaces trimmed from the name. int.Parse throws if the code field
        /// is not numeric.
        /// </summary>
        internal static Currency FromVCPG(ResponseMessageList a)
        {
            string msg = a.GetMessageStartsWith("VCPG").Text;

            var arr = msg.SplitTo(new[] { 4, 2, 0, 3, 3, 32 });

            int code = int.Parse(arr[3]);
            string cc = arr[4];
            string name = arr[5].TrimEnd();

            return new Currency(code, cc, name);
        }


        static bool one_time_init_passed = false;
        static readonly object one_time_init_lock = new object();
        private static readonly string[] invalidates_cache = new string[0];

        /// <summary>
        /// Lazy: a register command is sent only as the sequence is enumerated. Slot i becomes
        /// "VCPG" plus two digits, so i=7 sends "VCPG07".
        /// </summary>
        public static IEnumerable<Currency> LoadAsEnumerable(Registrator FR)
        {
            Brivato.EKKR.ResponseMessageList resp;
            for (int i = 1; i < 33; i++)
            {
                Currency currency;
                try
                {
                    resp = FR.Command("VCPG{0:D2}", i);
                    currency = FromVCPG(resp);
                }
                catch (Brivato.EKKR.EkkrOperationErrorException ex)
                {
                    // Slots the register reports with SOFTNOTAV are skipped. Any other EKKR error
                    // propagates and ends the enumeration.
                    if (ex.Response != null && ex.Response.ContainsMessage("SOFTNOTAV")) // случай, когда иностранная валюта не определена
                        continue;                                                        // (не объявлена при выборе "Национальная валюта" - первом включении кассы)
                    else
                        throw;
                }

                yield return currency;
            }
        }
        /// <summary>
        /// Materializing sends all 32 slot commands at once.
        /// </summary>
        public static Currency[] LoadFrom(Registrator FR) { return LoadAsEnumerable(FR).ToArray(); }

        public static Currency[] CurrentConfig
        {
            get
            {
                // The field is read once into a local, so an invalidation between the check and
                // the return cannot turn the result into null.
                Currency[] result = cached;

                if (result != null)
                    return result;

                // Subscribes before reading, so a currency command sent during the read is already
                // counted.
                one_time_init();

                var FR = MainForm.Instance.FR;
                var changes_before = changes;
                Func<Currency[]> read = () => LoadFrom(FR);
                // With a running message loop, the read goes through BackgroundOperation.Run with
                // a caption. Otherwise it runs directly on the calling thread.
                if (Application.MessageLoop)
                    result = BackgroundOperation.Run("Чтение списка валют", read);
                else
                    result = read();
                // Two threads arriving with an empty cache may both read the device; the last
                // result written wins, unless a currency command was sent while reading.
                if (changes_before == changes)
                    cached = result;
                // The fresh result is returned even when it was not cached.
                return result;
            }
        }
        /// <summary>
        /// Double-checked lock, so the handler is attached once, to the register MainForm.Instance
        /// holds at that moment.
        /// </summary>
        static void one_time_init()
        {
            if (one_time_init_passed) return;
            lock (one_time_init_lock)
            {
                if (one_time_init_passed) return;

                var FR = MainForm.Instance.FR;

                FR.Request += cmd =>
                    {
                        // VCPG, which only reads, is not among these prefixes, so loading the list
                        // does not invalidate it.
                        if (cmd.StartsWith("VCPB") || cmd.StartsWith("VCPC") ||
                            cmd.StartsWith("VCPS") || cmd.StartsWith("VCPD") || cmd.StartsWith("VCPE"))
                        {
                            cached = null;
                            changes++;
                        }
                    };

                one_time_init_passed = true;
            }
        }

        /// <summary>
        /// Explicit implementation that orders by Code alone; Name and CC are ignored. A null
        /// argument throws NullReferenceException.
        /// </summary>
        int IComparable<Currency>.CompareTo(Currency other)
        {
            return this.Code.CompareTo(other.Code);
        }

        /// <summary>
        /// The magnitude picks the minimum number of decimals, up to 8 in all. For example, 100
        /// gives "100.00", 27.5 gives "27.5000" and 0.035 gives "0.035000". The separator follows
        /// the current culture.
        /// </summary>
        internal static string FormatExchangeRate(decimal value)
        {
            // NBU алгоритм
            if (value >= 5000)
                return value.ToString("0.########");
            if (value >= 80)
                return value.ToString("0.00######");
            if (value >= 1)
                return value.ToString("0.0000####");
            return value.ToString("0.000000##");
        }

        /// <summary>
        /// Converting a currency to text shows only its name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
