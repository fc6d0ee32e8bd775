using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Brivato.EKKR;

namespace SC.ELDAVO
{
    /// <summary>The kinds of the electronic journal's documents; 0-4 are C/@T values.</summary>
    enum ТипДокумента
    {
        Чек_реализации = 0,
        Чек_возврата = 1,
        Служебный_документ = 2,
        Чек_обмена_валюты = 3,
        Чек_подведения_итогов_операций_обмена_валюты = 4,
        Zотчёт = 100,
        Внесение_наличных = 101,
        Изъятие_наличных = 102
    }

    /// <summary>
    /// Reads documents from the register's electronic journal (КЛЭФ). A document's XML comes in
    /// one or more frames that start with the command's code; SOFTpNODATA means there is none.
    /// </summary>
    static class Журнал
    {
        static string xml(ResponseMessageList answer, string code)
        {
            return string.Concat(answer.Where(m => m.Text.StartsWith(code)).Select(m => m.Text.Substring(4)));
        }

        static bool no_data(EkkrOperationErrorException e)
        {
            return e.Response != null && e.Response.ContainsMessage("SOFTpNODATA");
        }

        /// <summary>"XMLN{number:D10}{kind}", kind as PCNS: 1 receipts, 2 Z-reports, 3 other documents; null when there is none.</summary>
        public static xmlitem ByNumber(Registrator FR, long number, int kind)
        {
            try {
                return new xmlitem(xml(FR.Command("XMLN{0:D10}{1}", number, kind), "XMLN"));
            } catch (EkkrOperationErrorException e) when (no_data(e)) {
                return null;
            }
        }

        /// <summary>"XMLS{from:yyyyMMdd}{to:yyyyMMdd}" starts the search, "XMLX" gives the next document until SOFTpNODATA.</summary>
        public static IEnumerable<xmlitem> ByDates(Registrator FR, DateTime from, DateTime to)
        {
            FR.Command("XMLS{0}{1}", from.ToString("yyyyMMdd", CultureInfo.InvariantCulture), to.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
            while (true) {
                string next;
                try {
                    next = xml(FR.Command("XMLX"), "XMLX");
                } catch (EkkrOperationErrorException e) when (no_data(e)) {
                    yield break;
                }
                yield return new xmlitem(next);
            }
        }
    }
}
