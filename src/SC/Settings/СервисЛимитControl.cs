/*
 * Shows and sets the service-limit date: Preinit reads it from the register into a date picker,
 * and OnOK writes the picker's date back.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace SC.Settings
{
    /// <summary>
    /// "Сервис-лимит": the date until which the register works without service. "DLIM" reads it
    /// (yyyyMMdd), "DLIM{yyyyMMdd}" sets it.
    /// </summary>
    [FormName("Сервис-лимит")]
    public class СервисЛимитControl : EntitledUserControl, IPreinit
    {
        internal readonly DateTimePicker date = new DateTimePicker { Format = DateTimePickerFormat.Short, Width = 140 };

        public СервисЛимитControl()
        {
            Title = "Сервис-лимит";
            Size = new Size(350, 45);
            AddRow("Работа без обслуживания до", date);
        }

        void IPreinit.Preinit()
        {
            var answer = FR.GetAnswerNice("DLIM", Title);
            // ParseExact with the invariant culture accepts only eight digits in yyyyMMdd order;
            // any other answer throws FormatException before the picker is set.
            date.Value = DateTime.ParseExact(answer, "yyyyMMdd", CultureInfo.InvariantCulture);
        }

        [Operation("Установка сервис-лимита")]
        internal override void OnOK()
        {
            // Only the date part is sent, and the invariant culture keeps the digits in yyyyMMdd
            // order whatever the user's locale.
            FR.CommandNice("DLIM" + date.Value.ToString("yyyyMMdd", CultureInfo.InvariantCulture), Title);
        }
    }
}
