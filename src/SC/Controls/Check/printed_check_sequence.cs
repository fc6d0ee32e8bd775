/*
 * Builds the ordered command strings for a check. The order is CANC, an optional BCHN line, PREP
 * with Отдел, the leading text lines, an optional PCOD barcode, the subclass's item lines, the
 * trailing text lines, and COMP totals last. Create picks the subclass from the register's
 * ArtikulMode and may wrap it. ARMO_2 checks each item's limits and writes a fixed-width item
 * line, sometimes preceded by an NLPR line. The sequence is lazy, so a limit error is thrown
 * during enumeration, after earlier strings may already have been taken.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using Helpers;
using Helpers.Cards;
using Brivato.EKKR;

namespace SC.Controls.Check
{
    abstract class AbstractCheckSequenceGenerator : IEkkrSequenceGenerator
    {
        /// <summary>
        /// Shared by COMP, GenerateSequence and each subclass's FiscalItems; it is read again on
        /// every enumeration.
        /// </summary>
        protected readonly CustomCheck check;

        #region PROPERTIES
        /// <summary>
        /// Each amount is multiplied by 100, truncated to long and zero-padded to 10 digits. For
        /// example, СуммаРеализации 12.345 becomes 1234 and prints as 0000001234. Null Безнал and
        /// Наличные values count as 0.
        /// </summary>
        protected string COMP
        {
            get
            {
                return "COMP{0:D10}{1:D10}{2:D10}{3:D10}{4:D10}{5:D10}"
                    .FormatWith(
                    (long)(check.СуммаРеализации * 100m),
                    (long)(check.СуммаВозврата   * 100m),
                    (long)((check.Безнал3 ?? 0) * 100m),
                    (long)((check.Безнал2 ?? 0) * 100m),
                    (long)((check.Безнал1 ?? 0) * 100m),
                    (long)((check.Наличные ?? 0) * 100m));
            }
        }
        #endregion PROPERTIES

        #region METHODS
        /// <summary>
        /// This is an iterator, so nothing is built or validated until a caller enumerates it.
        /// </summary>
        public IEnumerable<string> GenerateSequence()
        {
            yield return "CANC";

            // BCHN is emitted only when ВозвратПоЧекуNo has text.
            if (!check.ВозвратПоЧекуNo.IsNullOrEmpty())
                yield return "BCHN" + check.ВозвратПоЧекуNo;

            yield return "PREP{0}".FormatWith(check.Отдел);

            if (check.XLinesBefore != null)
            {
                string text;

                for (int i = 0; i < check.XLinesBefore.Length; ++i)
                {
                    text = check.XLinesBefore[i];
                    // Lines before the items take the TEXT010 prefix, and lines after the items
                    // take TEXT110.
                    yield return "TEXT010" + text.ForceLength(43);
                }
            }

            if (check.Barcode != null)
                yield return "PCOD" + check.Barcode.AsPCODparameter();

            foreach (var chkitmNorm in FiscalItems)
                yield return chkitmNorm;

            if (check.XLinesAfter != null)
            {
                for (int i = 0; i < check.XLinesAfter.Length; ++i)
                {
                    string text = check.XLinesAfter[i];
                    yield return "TEXT110" + text.ForceLength(43);
                }
            }

            yield return COMP;
        }

        /// <summary>
        /// The item lines are placed between the barcode and the trailing text lines.
        /// </summary>
        protected abstract IEnumerable<string> FiscalItems { get; }

        /// <summary>
        /// Picks the generator from the register's article mode. It wraps it only when the cashless
        /// payment type is Терминал_Dalmera.
        /// </summary>
        public static IEkkrSequenceGenerator Create(CustomCheck check, Registrator FR, IWin32Window gui_context = null)
        {
            // An unsupported mode throws here, before any wrapping is decided.
            var generator = Create(FR.Режим_артикульной_таблицы, check);
            return check.БезналФО != PaymentType.Терминал_Dalmera ? generator : new БКСWrapperWithSD(generator, check, FR, gui_context);
        }

        /// <summary>
        /// Only two modes map to generators. Использование_запрограммированых and any unlisted
        /// value throw EkkrNotSupportedException.
        /// </summary>
        public static IEkkrSequenceGenerator Create(ArtikulMode am, CustomCheck check)
        {
            switch (am)
            {
                case ArtikulMode.Регистрация_новых:
                    return new ARMO_0_SequenceGenerator(check);

                case ArtikulMode.Регистрация_новых_по_бухгалтерским_кодам:
                    return new ARMO_2_SequenceGenerator(check);
                
                case ArtikulMode.Использование_запрограммированых: 
                default:
                    throw new EkkrNotSupportedException();
            }
        }

        public AbstractCheckSequenceGenerator(CustomCheck check)
        {
            this.check = check;
        }
        #endregion METHODS
    }

    /// <summary>
    /// Добавление артикулов в режиме 2
    /// Регистрация новых по бухгалтерским кодам
    /// </summary>
    class ARMO_2_SequenceGenerator : AbstractCheckSequenceGenerator
    {
        #region METHODS
        public ARMO_2_SequenceGenerator(CustomCheck check)
            : base(check) { }
    
        protected override IEnumerable<string> FiscalItems
        {
            get	
            {
                // Ordering by a bool puts Возврат false items first. OrderBy is stable, so items
                // keep their original order within each group.
                foreach (var i in from chkitm in check.CheckItemsFiltered
                                  orderby chkitm.Возврат // констатции идут первыми
                                  select chkitm)
                {
                    // проверить значения

                    if (i.Весовой && i.Количество > 999.999m || 
                        !i.Весовой && i.Количество > 999999m) 
                        throw new InvalidOperationException("Количество товара превышает максимльно допустимое");

                    string prefix = i.Возврат ? "BFCD" : "FICD";

                    // The amount is rounded to 2 places away from zero. For example, Цена 1.15 ×
                    // Количество 0.333 = 0.38295, which becomes 0.38.
                    decimal ItemAmount = Math.Round(i.Цена * i.Количество, 2, MidpointRounding.AwayFromZero);
                    // This cap keeps ItemAmount * 100 at most 999999999, which fits both int and
                    // D9; the price cap does the same for Цена.
                    if (ItemAmount > 9999999.99m) 
                        throw new InvalidOperationException("Сумма по позиции превышает максимально допустимую");

                    if (i.Цена > 9999999.99m) 
                        throw new InvalidOperationException("Цена превышает максимально допустимую");

                    // Количество * 1000 для весового товара
                    decimal ItemCount = i.Весовой ? i.Количество * 1000 : i.Количество;

                    // A missing Код is allowed only for Возврат items, and it is printed as 0.
                    int? ArtId = i.Код;
                    if (!ArtId.HasValue && !i.Возврат)
                        throw new InvalidOperationException("Не задан код товара");

                    // With zero or one tax, no NLPR line is written. With two taxes, the line is
                    // written only when ПоследовательноеНачисление is set. More than two taxes
                    // throws.
                    if (i.Налоги != null && i.Налоги.Count > 1)
                    {
                        switch (i.Налоги.Count)
                        {
                            case 2: // Последовательное начиление налогов
                                if (i.Налоги.ПоследовательноеНачисление)
                                    yield return "NLPR{0}{1}".FormatWith(i.Налог1, i.Налог2);
                                break;

                            default:
                                throw new InvalidOperationException("Допускается не более двух налогов");
                        }
                    }

                    // ItemAmount and Цена go out in hundredths with 9 digits. Count goes out as a
                    // truncated int with 6 digits, and weighted items are counted in thousandths,
                    // so 1.5 becomes 001500. Next come 0 for Весовой or 1 otherwise, a fixed 0,
                    // each tax or "0", Код with 9 digits, and the discount parameter. The text of
                    // Наименование beyond 24 characters goes last.
                    yield return "{0}{1}{2:D9}{3:D9}{4:D6}{5:D1}{6:D1}{7,1}{8,1}{9:D9}{10}{11}".FormatWith(
                                            prefix,
                                            i.Наименование.ForceLength(24),
                                            (int)(ItemAmount * 100),
                                            (int)(i.Цена * 100),
                                            (int)(ItemCount),
                                            i.Весовой ? 0 : 1,
                                            0,                 // отдел 
                                            i.Налог1.HasValue ? i.Налог1.ToString() : "0",
                                            i.Налог2.HasValue ? i.Налог2.ToString() : "0",
                                            i.Код ?? 0,
                                            (i.Скидка ?? СкидкаНадбавка.None).AsFISCparameter(),
                                            i.Наименование.Length > 24 ? i.Наименование.Substring(24) : "");
                }
            }
        }
        #endregion METHODS
    }
}
