/*
 * Holds the identity of a terminal and its operation, and builds a "PPRE" command from its five
 * texts, each converted through LV in the order they are declared.
 */
namespace SC.ПТКС
{
    // Структура для хранения идентификации ПТКС
    class ПТКСID
    {
        // номер ПТКС
        public string Номер_ПТКС { get; set; }

        // адрес установки ПТКС
        public string Адрес_размещения_ПТКС { get; set; }

        // номер операции
        public string Номер_операции_ПТКС { get; set; }

        // оператор
        public string Система_оператора_ПТКС { get; set; }

        // номер транзакции
        public string Номер_операции_в_системе_оператора_ПТКС { get; set; }

        /// <summary>
        /// All five properties go into the command, so unset ones still take their place in the
        /// sequence.
        /// </summary>
        public string ToCommand()
        {
            return "PPRE"
                + (LV)Номер_ПТКС
                + (LV)Адрес_размещения_ПТКС
                + (LV)Номер_операции_ПТКС
                + (LV)Система_оператора_ПТКС
                + (LV)Номер_операции_в_системе_оператора_ПТКС;
        }
    }
}
