/*
 * Edits the modem's two server addresses. Preinit reads the whole configuration block in the
 * background and fills the boxes. OnOK checks both texts, puts them into that same block and
 * writes it back, so Preinit must have run before OnOK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SC.Modem
{
    /// <summary>"Адрес сервера...": the acquirer's and the statistics server's host:port.</summary>
    [FormName("mtm01servers")]
    public class АдресСервераControl : EntitledUserControl, IPreinit
    {
        internal readonly TextBox acquirer = new TextBox { Width = 240 };
        internal readonly TextBox statistics = new TextBox { Width = 240 };
        modem_config config;

        public АдресСервераControl()
        {
            Title = "Адрес сервера";
            Size = new Size(450, 75);
            AddRow("Сервер эквайера", acquirer);
            AddRow("Сервер статистики", statistics);
        }

        void IPreinit.Preinit()
        {
            config = BackgroundOperation.Run(Title, () => modem_config.Read(FR));
            acquirer.Text = config.Acquirer_host;
            statistics.Text = config.Report_server;
        }

        [Operation("Запись адресов серверов")]
        internal override void OnOK()
        {
            // Both boxes are checked before anything changes; "host" with no colon or "host:0"
            // fails endpoint.Parse and stops the write.
            foreach (var box in new[] { acquirer, statistics })
                if (endpoint.Parse(box.Text) == null)
                    throw new InvalidOperationException("Адрес должен иметь вид адрес:порт: " + box.Text);
            config.Acquirer_host = acquirer.Text.Trim();
            config.Report_server = statistics.Text.Trim();
            BackgroundOperation.Run(Title, () => config.Write(FR));
        }
    }
}
