/*
 * Maps device reply codes to a severity level and a Russian description, and classifies replies as
 * errors or informational. A static table built at type initialization holds every known code. Two
 * filtered copies are derived from it: one with levels above Warning, and one with exactly Info.
 * These back IsError and IsInfo, while GetDescription reads the full table. Error classification
 * also falls back to prefixes, so unlisted codes starting with SOFT, HARD or SHUTDOWN still count
 * as errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brivato.EKKR
{

    /// <summary>
    /// Список определяет описание для ответов ЭККР
    /// </summary>
    internal static class WellKnownResponses
    {
        /// <summary>
        /// Values grow by a factor of ten so severities compare in order: None 0 &lt; Info 1 &lt;
        /// Warning 10 &lt; SoftError 100 &lt; HardError 1000. The filters below rely on this
        /// ordering.
        /// </summary>
        internal enum Level {
            None,
            Info = 1,
            Warning = Info * 10,
            SoftError = Info * 100,
            HardError = Info * 1000,
        }


        /// <summary>
        /// Read-only pair of description and level stored for each code.
        /// </summary>
        internal class error_details
        {
            string description;
            Level level;

            public string Description { get { return description; } }
            public Level Level { get { return level; } }

            public error_details(string descr, Level lvl)
            {
                description = descr;
                level = lvl;
            }

        }

        
        /// <summary>
        /// Its three-argument Add lets the table below be written as a collection initializer, with
        /// a code, a level and a description per entry.
        /// </summary>
        internal class Answer_Dictionary : Dictionary<string, error_details>
        {
            /// <summary>
            /// Returned for any missing key instead of throwing, so an unknown code reads as a
            /// Warning with a generic description.
            /// </summary>
            static error_details unknown_error = new error_details("Неизвестная ошибка", Level.Warning);
            public void Add(string error_cmd, Level level, string description) {
                base.Add(error_cmd, new error_details(description, level));
            }
            /// <summary>
            /// Declared with new, so this fallback applies only when the dictionary is used through
            /// an Answer_Dictionary reference. Through a base Dictionary reference, a missing key
            /// still throws KeyNotFoundException.
            /// </summary>
            new public error_details this[string key]
            {
                get
                {
                    if (ContainsKey(key))
                        return base[key];
                    return unknown_error;
                }
            }
        }

        /// <summary>
        /// Keys must stay unique: the base Add throws on a duplicate, which would fail the type
        /// initializer and make the whole class unusable. HARD codes and SHUTDOWN are HardError,
        /// most SOFT codes are SoftError, and the MEM_ERROR_CODE and RTC_ERROR_CODE entries are
        /// Info. WRK and PRN are None, so they count as neither errors nor info. SOFT24HOUR and
        /// SOFTPAPER are Info even though they begin with SOFT.
        /// </summary>
        static readonly Answer_Dictionary known_answers = new Answer_Dictionary {
          { "HARDPAPER", Level.HardError, "Отсутствует чековая или/и контрольная лента" },
          { "HARDSENSOR", Level.HardError, "Недопустимый температурный режим печатающей головки." },
          { "HARDPOINT", Level.HardError, "Крышка печатающего устройства открыта." },
          { "HARDTXD", Level.HardError, "Ошибки канала связи: контроль по четности " },
          { "HARDTIMER", Level.HardError, "Ошибки обработки данных системных часов реального времени" },
          { "HARDMEMORY", Level.HardError, "Ошибки контроля данных в фискальной памяти" },
          { "HARDLCD", Level.HardError, "Неисправность встроенного дисплея покупателя" },
          { "HARDUCCLOW", Level.HardError, "Низкое напряжение питания" },
          { "HARDCUTTER", Level.HardError, "Неисправность обрезчика чековой ленты" },
          { "HARDPCONTR", Level.HardError, "Контроллер связи с ТРК неисправен" },
          { "HARDBADHSET", Level.HardError, "Применяемая команда управления периферийным оборудованием не соответствует настройкам этого оборудования." },
          { "HARDEXTDISP", Level.HardError, "Неисправность выносного дисплея покупателя – устройство отключено (неисправность коммуникационного кабеля, нет питания)." },

          { "SHUTDOWN", Level.HardError, "ЭККР блокирован по техническим причинам (аппаратный сбой)" },

          { "SOFTBLOCK", Level.SoftError, "После символа начала блока принято более 253 символа либо неверен контрольный символ <длина> блока" },
          { "SOFTNREP", Level.SoftError, "Выполнение команды невозможно без выполнения Z-отчета" },
          { "SOFTSYSLOC", Level.SoftError, "Недопустимое положение системного ключа: \"ОТКЛЮЧЕН\" " },
          { "SOFTSYSLOCK", Level.SoftError, "Недопустимое положение системного ключа: \"ОТКЛЮЧЕН\"" },
          { "SOFTCOMMAN", Level.SoftError, "Последовательность из первых четырех символов блока данных не найдена в множестве допустимых команд" },
          { "SOFTPROTOC", Level.SoftError, "Невозможно выполнить комманду из-за ограничений ЭККР" },
          { "SOFTZREPOR", Level.SoftError, "Z-отчет не сформирован из-за ошибок или аварии" },
          { "SOFTFMFULL", Level.SoftError, "Переполнение фискальной памяти" },
          { "SOFTPARAM", Level.SoftError, "Неверный параметр команды" },
          { "SOFTUPAS", Level.SoftError, "Требуется парольный вход и регистрация кассира" },
          { "SOFTCHECK", Level.SoftError, "Недопустимые параметры команды" },
          { "SOFTSLWORK", Level.SoftError, "Для выполнения этой команды требуется положение системного ключа \"РАБОТА\"" },
          { "SOFTSLPROG", Level.SoftError, "Для выполнения этой команды требуется положение системного ключа \"ПРОГРАММИРОВАНИЕ\"" },
          { "SOFTSLZREP", Level.SoftError, "Для выполнения этой команды требуется положение системного ключа \"X-ОТЧЕТ\"" },
          { "SOFTSLNREP", Level.SoftError, "Для выполнения этой команды требуется положение системного ключа  \"Z-ОТЧЕТ\"" },
          { "SOFTREPL", Level.SoftError, "Программируемое значение уже есть в фискальной памяти" },
          { "SOFTREGIST", Level.SoftError, "Отсутствует регистрационная информация в фискальной памяти" },
          { "SOFTOVER", Level.SoftError, "Переполнение учетных регистров или превышено максимальное количество загружаемых строк" },
          { "SOFTNEED", Level.SoftError, "Недостаточно наличных в кассе" },
          { "SOFTACTIVE", Level.SoftError, "Указанные в параметрах команд объекты АЗС НЕ активны (НЕ ЗАПРОГРАММИРОВАННЫ)" },
          { "SOFT24HOUR", Level.Info, "Работа продолжается более 24-х часов" },
          { "SOFTDIFART", Level.SoftError, "Обнаружено изменение наименования или схем налогообложения или признака делимости товара по активизированному ранее номеру артикула либо попытка перепрограммировать артикул с зарегистрированной продажей в режиме" },
          { "SOFTBADART", Level.SoftError, "Задан неверный номер артикула" },
          { "SOFTCOPY", Level.SoftError, "Переполнение буфера копирования" },
          { "SOFTOVART", Level.SoftError, "Превышено максимальное количество этих команд в чеке" },
          { "SOFTNOTAV", Level.SoftError, "Недопустимые параметры команды" },
          { "SOFTBADDISC", Level.SoftError, "Сума скидки больше суммы оборота по соответствующей фискальной позиции" },
          { "SOFTINUSE", Level.SoftError, "Есть незавершенные заказы" },
          { "SOFTOVPIST", Level.SoftError, "Попытка активизировать большее количество ТРкр, чем разрешено данной конфигурацией ЭККР" },
          { "SOFTBADCS", Level.SoftError, "В режиме проверки контрольной суммы блока данных обнаружено несовпадение вычисленной и принятой контрольных сумм" },
          { "SOFTARTMODE", Level.SoftError, "Команда недопустима в данном режиме" },
          { "SOFTTHPAS", Level.SoftError, "Неверный пароль доступа к функции технологического пролива" },
          { "SOFTPAPER", Level.Info, "Заканчивается бумага" },
          { "SOFTTXTOUT", Level.SoftError, "После начала приема блока данных следующий символ не принят в течении 2-х секунд" },

          { "MEM_ERROR_CODE_01", Level.Info, "Ошибки записи в ФП: данные не могут быть записаны" },
          { "MEM_ERROR_CODE_02", Level.Info, "Ошибки записи в ФП: контроль чтением после записи не прошел" },
          { "MEM_ERROR_CODE_05", Level.Info, "Отсутствует или искажен заводской номер, записанный в ФП" },
          { "MEM_ERROR_CODE_06", Level.Info, "Отсутствует запись о валюте учета" },
          { "MEM_ERROR_CODE_07", Level.Info, "Номер последнего Z-отчета, записанного в ФП, больше номера текущего Z-отчета" },
          { "MEM_ERROR_CODE_08", Level.Info, "Номер текущего Z-отчета более чем на единицу отличается от номера последнего Z-отчета, записанного в ФП" },
          { "MEM_ERROR_CODE_10", Level.Info, "Неверное физическое размещение записи о Z-отчете" },
          { "MEM_ERROR_CODE_11", Level.Info, "Неверное физическое размещение записи о налоге" },
          { "MEM_ERROR_CODE_12", Level.Info, "Неверное физическое размещение записи о регистрации" },
          { "MEM_ERROR_CODE_13", Level.Info, "Неверное физическое размещение записи о валюте учета" },
          { "MEM_ERROR_CODE_14", Level.Info, "Нарушена последовательность номеров Z-отчетов при формировании отчета за период" },
          { "MEM_ERROR_CODE_18", Level.Info, "Неверное физическое размещение записи о наименовании НП" },
          { "MEM_ERROR_CODE_19", Level.Info, "Превышено допустимое количество обнуления  оперативной памяти (после ремонтов ЭККР в сервисном центре)" },
          { "MEM_ERROR_CODE_20", Level.Info, "Неверное физическое размещение записи об обнулении оперативной памяти" },
          { "MEM_ERROR_CODE_21", Level.Info, "Искажение данных фискальной памяти в области записей о регистрации" },
          { "MEM_ERROR_CODE_22", Level.Info, "Искажение данных фискальной памяти в области записей о налогах" },
          { "MEM_ERROR_CODE_23", Level.Info, "Искажение данных фискальной памяти в области записей о валюте учета" },
          { "MEM_ERROR_CODE_24", Level.Info, "Искажение данных фискальной памяти в области записей о наименованиях НП" },
          { "MEM_ERROR_CODE_25", Level.Info, "Искажение данных фискальной памяти в области записей о дневных фискальных отчетах" },
          { "MEM_ERROR_CODE_27", Level.Info, "Искажение дневных фискальных данных в ОП" },
          { "MEM_ERROR_CODE_28", Level.Info, "Отсутствуют идентификационные данные в ФП" },

          { "RTC_ERROR_CODE_01", Level.Info, "Системные часы реального времени остановлены" },
          { "RTC_ERROR_CODE_02", Level.Info, "Дата последнего Z-отчета, записанного в ФП, больше текущей даты в системных часах реального времени" },
          { "RTC_ERROR_CODE_03", Level.Info, "Неверное время в системных часах реального времени" },
          { "RTC_ERROR_CODE_04", Level.Info, "Неверная дата в системных часах реального времени" },
          { "RTC_ERROR_CODE_05", Level.Info, "Неисправность микросхемы часов реального времени или канала связи процессор-часы" },

          { "WRK", Level.None, "Операция выполняется" },

          { "PRN", Level.None, "Выполняется операция печати" },

          { "SOFTp7816", Level.SoftError, "Ошибки инициализации интерфейса карты безопасности (SAM)" },
          { "SOFTpDATSIZE", Level.SoftError, "Превышение объема данных для сохранения электронного документа" },
          { "SOFTpMODEM", Level.SoftError, "Встроенный модем не работоспособен" },
          { "SOFTpOVER72H", Level.SoftError, "Прошло 72 часа после последнего успешного сеанса с информационным эквайером" },
          { "SOFTpNRKSEF", Level.SoftError, "Нет места на носителе ELDAVO" },
          { "SOFTpCORRDAT", Level.SoftError, "Нарушение целостности пакета данных ELDAVO" },
          { "SOFTpERKSEF", Level.SoftError, "Носитель ELDAVO не работоспособен" },
          { "SOFTpNODATA", Level.SoftError, "Нет запрошенных данных с носителя ELDAVO" },
          { "SOFTpPDNS", Level.SoftError, "Пакет данных предыдущей операции еще не записан на носитель ELDAVO" },
          { "SOFTpNPRSN", Level.SoftError, "Не произведена процедура персонализации" },
          { "SOFTpIDDEV", Level.SoftError, "Ошибка карты безопасности: в SAM содержится другой ID_DEV" },
          { "SOFTpSAMINT", Level.SoftError, "Ошибка инициализации карты безопасности (SAM)" },
          { "SOFTpSYSTEM", Level.SoftError, "Ошибки инициализации подсистемы передачи и хранения информации" },
          { "SOFTpOVER72HSOFTpNRKSEF", Level.SoftError, "Прошло 72 часа после последнего успешного сеанса с информационным эквайером" },
      };

        /// <summary>
        /// Keeps levels above Warning, i.e. SoftError and HardError; no table entry uses Warning
        /// itself.
        /// </summary>
        static readonly Dictionary<string, error_details> Errors = (from k in known_answers
                                                                    where k.Value.Level > Level.Warning
                                                                    select k).ToDictionary(k => k.Key, v => v.Value);
        /// <summary>
        /// Keeps only entries whose level is exactly Info; None entries fall in neither set.
        /// </summary>
        static readonly Dictionary<string, error_details> Info = (from kv in known_answers
                                                                  where kv.Value.Level == Level.Info
                                                                  select kv).ToDictionary(k => k.Key, v => v.Value);

        /// <summary>
        /// An answer is an error when its table level is above Warning or its text starts with
        /// SOFT, HARD or SHUTDOWN. Worked cases: SOFTPARAM is in Errors, and SOFTPAPER is
        /// Info-level but still an error through the SOFT prefix. MEM_ERROR_CODE_01 is not an
        /// error, while an unlisted SOFTXYZ is. A null answer makes ContainsKey throw
        /// ArgumentNullException.
        /// </summary>
        public static bool IsError(string answer) {
            return Errors.ContainsKey(answer) || 
                answer.StartsWith("SOFT") || answer.StartsWith("HARD") || answer.StartsWith("SHUTDOWN");
        }

        /// <summary>
        /// True only for table entries of Info level, so SOFTPAPER is both info and error, while an
        /// unlisted code is neither.
        /// </summary>
        internal static bool IsInfo(string answer) {
            return Info.ContainsKey(answer);
        }

        /// <summary>
        /// Unlisted codes, including those IsError accepts by prefix, get the same generic text
        /// that Answer_Dictionary gives missing keys.
        /// </summary>
        internal static string GetDescription(string response) {
            // The ContainsKey check means the indexer's Warning fallback is never reached from
            // here.
            if (known_answers.ContainsKey(response))
                return known_answers[response].Description;

            return "Неизвестная ошибка";
        }

    }
}
