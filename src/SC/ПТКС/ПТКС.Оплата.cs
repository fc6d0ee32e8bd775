/*
 * Collects the amounts and taxation settings of one payment and turns them into a "PSUM" command
 * string. The string is the recipient's internal code, the payment amount with its VAT mode and
 * tax code, the fee with its own mode and code, the form-of-payment code, and three texts
 * converted through LV. Получатель must be assigned before ToCommand, which reads its internal
 * code.
 */
using System;
using Brivato.EKKR;
using NLog;

namespace SC.ПТКС
{
    // Структура для хранения информации о суммах платежа
    class Оплата
    {
        static readonly Logger logger = LogManager.GetCurrentClassLogger();

        Получатель п;
        public Получатель Получатель
        {
            get
            {
                return п;
            }
            set
            {
                // Each assignment of a recipient is logged at debug level before it is stored.
                logger.Debug ("Оплата.Получатель = {0}", value);
                п = value;
            }
        }
        public decimal Сумма_платежа { get; set; }
        public string Налоги { get; set; }
        public VATMode VATmode { get; set; }
        public decimal Сумма_комисии { get; set; }
        public string Налоги_п6п7 { get; set; }
        public VATMode FeeVATmode { get; set; }
        public int Код_ФО { get; set; }
        public string Назначение_платежа { get; set; }
        public string Наименование_платежной_системы { get; set; }
        public string Идентификатор_транзакции_платежной_системы { get; set; }

        public string ToCommand()
        {
            // Getting Внутренний_код throws a NullReferenceException when no recipient has been
            // assigned.
            var payee = Получатель.Внутренний_код;
            return "PSUM"
                + payee.ToString("D9")
                + sum(Сумма_платежа)
                + (int)VATmode
                + vat(Налоги)
                + sum (Сумма_комисии)
                + (int)FeeVATmode
                + vat (Налоги_п6п7)
                + Код_ФО.ToString("D1")
                + (LV)Назначение_платежа
                + (LV)Наименование_платежной_системы
                + (LV)Идентификатор_транзакции_платежной_системы;
        }

        static string sum (decimal value)
        {
            // The amount becomes whole hundredths, and any fraction below that is dropped: 12.345
            // gives 1234, which pads to "000001234". A value whose hundredths exceed the int range
            // throws OverflowException.
            return ((int)(value*100)).ToString("D9");
        }

        static string vat (string value)
        {
            // The tax code is always two characters: null or empty gives "00", "A" gives "A0", and
            // a two-character code is kept as is.
            if (value == null)
                return "00";
            switch (value.Length)
            {
                case 0: return "00";
                case 1: return value + "0";
                case 2: return value;
                default: throw new InvalidOperationException ("Недопустимое налогообложение");
            }
        }
    }
}
