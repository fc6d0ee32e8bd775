using System;
using System.Net;
using System.Reflection;
using System.Windows.Forms;

namespace SC
{
    /// <summary>
    /// Looks up the newest version of the console: the text at Settings.UpdateLocation (an http or
    /// file address) holds its version number.
    /// </summary>
    static class Updater
    {
        /// <summary>The newer version and where it was found; null when there is none.</summary>
        public static Tuple<Version, string> GetUpdate()
        {
            var location = Properties.Settings.Default.UpdateLocation;
            if (string.IsNullOrWhiteSpace(location))
                return null;
            string text;
            using (var client = new WebClient())
                text = client.DownloadString(location);
            var newest = Version.Parse(text.Trim());
            return newest > Assembly.GetExecutingAssembly().GetName().Version ? Tuple.Create(newest, location) : null;
        }

        public static void CheckUpdatesInteractive(IWin32Window owner)
        {
            var update = BackgroundOperation.Run("Проверка обновлений", GetUpdate);
            var text = update == null
                ? "Установлена последняя версия программы"
                : "Доступна новая версия программы: {0} ({1})".FormatWith(update.Item1, update.Item2);
            MessageBoxEx.Show(owner, text, "Обновление", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
