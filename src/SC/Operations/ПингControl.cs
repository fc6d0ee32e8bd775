/*
 * Measures the register's round-trip time. OnOK sends SYNC the chosen number of times in one
 * background operation, timing each call with a Stopwatch, then shows each time and the average in
 * a copyable message.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace SC.Operations
{
    /// <summary>"Пинг": SYNC sent a number of times; each round trip and the average are shown.</summary>
    [FormName("ping")]
    public class ПингControl : EntitledUserControl
    {
        internal readonly NumericUpDown count = new NumericUpDown { Minimum = 1, Maximum = 100, Value = 5, Width = 80 };

        public ПингControl()
        {
            Title = "Пинг";
            Size = new Size(300, 45);
            AddRow("Количество запросов", count);
        }

        [Operation("Пинг ЭККР")]
        internal override void OnOK()
        {
            // ToArray runs the lazy query inside the background operation, so every SYNC is sent
            // there rather than when the times are read.
            var times = BackgroundOperation.Run(Title, () => Enumerable.Range(1, (int)count.Value).Select(i => {
                BackgroundOperation.ReportProgress("SYNC {0} из {1}", i, count.Value);
                var sw = Stopwatch.StartNew();
                FR.Command("SYNC");
                return sw.Elapsed.TotalMilliseconds;
            }).ToArray());
            var text = new StringWriter();
            for (int i = 0; i < times.Length; i++)
                text.WriteLine("SYNC {0}: {1:0} мс", i + 1, times[i]);
            // The array is never empty, since count is at least 1.
            text.WriteLine("Среднее: {0:0} мс", times.Average());
            MessageBoxWithCopyButton.Show(this, text.ToString(), Title);
        }
    }
}
