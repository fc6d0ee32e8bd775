/*
 * Edits the four header and four footer lines of receipts. Preinit reads all eight lines in one
 * background operation, headers first, and fills the boxes in that same order. OnOK sends all
 * eight as one script, each text forced to 43 characters.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SC.Settings
{
    /// <summary>
    /// "Печать чеков": the text lines printed at the head and the foot of every receipt.
    /// "HEAD{n}"/"BOTM{n}" read line n (1–4), followed by the 43-character text they set it.
    /// </summary>
    [FormName("checks2")]
    public class ЧекиControl : EntitledUserControl, IPreinit
    {
        internal readonly TextBox[] head, foot;

        public ЧекиControl()
        {
            Title = "Печать чеков";
            Size = new Size(550, 240);
            head = Enumerable.Range(1, 4).Select(i => AddRow("Заголовок " + i, new TextBox { Width = 340, MaxLength = 43 })).ToArray();
            foot = Enumerable.Range(1, 4).Select(i => AddRow("Окончание " + i, new TextBox { Width = 340, MaxLength = 43 })).ToArray();
        }

        void IPreinit.Preinit()
        {
            // The order matters: the eight answers must line up with head.Concat(foot) in the loop
            // below.
            var lines = BackgroundOperation.Run(Title, () =>
                Enumerable.Range(1, 4).Select(i => FR.GetAnswer("HEAD" + i)).Concat(
                Enumerable.Range(1, 4).Select(i => FR.GetAnswer("BOTM" + i))).ToArray());
            // Substring(1) drops the answer's first character and TrimEnd drops the padding; Zip
            // stops at the shorter sequence, here eight on both sides.
            foreach (var pair in head.Concat(foot).Zip(lines, (box, line) => new { box, line }))
                pair.box.Text = pair.line.Substring(1).TrimEnd();
        }

        [Operation("Запись текста чеков")]
        internal override void OnOK()
        {
            // i is zero-based, so i + 1 gives line numbers 1 to 4: the first footer box sends
            // "BOTM1" followed by its text.
            FR.ExecuteScriptNice(Title,
                head.Select((t, i) => "HEAD{0}{1}".FormatWith(i + 1, t.Text.ForceLength(43)))
                .Concat(foot.Select((t, i) => "BOTM{0}{1}".FormatWith(i + 1, t.Text.ForceLength(43)))));
        }
    }
}
