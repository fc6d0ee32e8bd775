/*
 * Describes a service provider. ToCommand builds a "PRPR" command from the internal code, padded
 * to nine digits, and six LV-converted texts. TryParse reads the same fields back from a "PRGT"
 * reply, in the same order. Программировать is neither written nor read, so a parsed recipient
 * always has it false.
 */
using Brivato.EKKR;

namespace SC.ПТКС
{
    // Структура для хранения информации о поставщике услуг
    class Получатель
    {
        // признак программирования записи при выборе оплаты
        public bool Программировать { get; set; }
        // внутренний код получателя
        public int Внутренний_код { get; set; }
        // наименование получателя
        public string Наименование_получателя { get; set; }
        // ИНН
        public string Идентификационный_код_получателя { get; set; }
        // кор.счет банка-получателя
        public string Код_банка_получателя { get; set; }
        // наименование банка получателя
        public string Наименование_банка_получателя { get; set; }
        // расч.счет
        public string Номер_счета_в_банке_получателя { get; set; }
        // реквизиты платежного средства
        public string Реквизиты_платежного_средства_получателя { get; set; }

        public string ToCommand()
        {
            return "PRPR"
                + Внутренний_код.ToString("D9")
                + (LV)Наименование_получателя
                + (LV)Идентификационный_код_получателя
                + (LV)Код_банка_получателя
                + (LV)Наименование_банка_получателя
                + (LV)Номер_счета_в_банке_получателя
                + (LV)Реквизиты_платежного_средства_получателя;
        }

        public override string ToString()
        {
            // The name alone is shown, so a recipient without a name is shown as null.
            return Наименование_получателя;
        }

        public static Получатель TryParse(ResponseMessageList answer)
        {
            // Only the reply message that starts with "PRGT" is used, and its four-character
            // prefix is removed.
            var result = answer.GetMessageStartsWith("PRGT").Text.Substring(4);
            // An all-zero code means the reply holds no recipient.
            if (result == "000000000")
                return null;
            // The LV fields begin right after the nine-digit code. Each Read takes its value and
            // moves position past it, so these reads must stay in this order.
            int position = 9;
            var value = new Получатель
            {
                Внутренний_код = int.Parse(result.Substring(0, 9)),
                Наименование_получателя = LV.Read(result, ref position),
                Идентификационный_код_получателя = LV.Read(result, ref position),
                Код_банка_получателя = LV.Read(result, ref position),
                Наименование_банка_получателя = LV.Read(result, ref position),
                Номер_счета_в_банке_получателя = LV.Read(result, ref position),
                Реквизиты_платежного_средства_получателя = LV.Read(result, ref position),
            };
            return value;
        }
    }
}
