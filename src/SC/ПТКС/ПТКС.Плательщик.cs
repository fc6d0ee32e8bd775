/*
 * Holds the payer's details and turns them into a "PSPR" command: four texts, each converted
 * through LV, in a fixed order.
 */
namespace SC.ПТКС
{
    // Структура для хранения информации о плательщике
    class Плательщик
    {
        // Фамилия И.О.
        public string Наименование_плательщика { get; set; }
        public string Идентификационный_код_плательщика { get; set; }
        public string Реквизиты_платежного_средства_плательщика { get; set; }
        // назначение платежа
        public string Основание_платежа { get; set; }

        /// <summary>
        /// The order of the parts matters, because the command has no separators apart from what LV
        /// produces.
        /// </summary>
        public string ToCommand()
        {
            return "PSPR"
                + (LV)Наименование_плательщика
                + (LV)Идентификационный_код_плательщика
                + (LV)Реквизиты_платежного_средства_плательщика
                + (LV)Основание_платежа;
        }
    }
}
