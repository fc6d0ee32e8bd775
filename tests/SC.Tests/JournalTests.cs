/*
 * Tests the electronic journal: parsing one receipt from its XML, then searching for and
 * reprinting documents on a "modem", "klef" emulator after two receipts and a Z-report.
 */
using System;
using System.Linq;
using EkkrEmulator;
using SC.ELDAVO;
using Xunit;

namespace SC.Tests
{
    public class JournalTests
    {
        [Fact]
        public void A_receipt_with_a_discount_is_read_with_its_lines()
        {
            // Sums are in hundredths: E SM 2350 gives 23.50, the D line with SM 150 gives discount
            // -1.50 on item 1, and Q 2000 gives amount 2.
            var d = new xmlitem("<DAT><C T=\"0\"><P N=\"1\" NM=\"Хліб\" C=\"12\" SM=\"2000\" Q=\"2000\" PRC=\"1000\"/>"
                + "<P N=\"2\" NM=\"Сіль\" C=\"13\" SM=\"500\"/><D NI=\"1\" SM=\"150\"/><L>ДЯКУЄМО</L>"
                + "<E NO=\"42\" TS=\"20261213101500\" SM=\"2350\"/></C></DAT>");
            Assert.Equal(ТипДокумента.Чек_реализации, d.DocType);
            Assert.Equal("Чек №42", d.Description);
            Assert.Equal(23.50m, d.Sum);
            Assert.Equal(new DateTime(2026, 12, 13, 10, 15, 0), d.DateTime);
            Assert.Equal(-1.50m, d.items[0].Discount);
            Assert.Equal(2m, d.items[0].Amount);
            Assert.Null(d.items[1].Discount);
            Assert.Equal(new[] { "ДЯКУЄМО" }, d.text_lines);
            // PrintScript is the PCNS command that reprints this document, the same command the
            // range test counts.
            Assert.Equal("PCNS00000000421", d.PrintScript);
        }

        /// <summary>
        /// Makes three documents, receipts 1 and 2 and Z-report 1, the first two via the menu and
        /// the third by a raw NREP.
        /// </summary>
        static void two_receipts_and_a_z(MainForm main)
        {
            main.RunHandler("фискальныйЧекToolStripMenuItem_Click");
            main.RunHandler("фискальныйЧекToolStripMenuItem_Click");
            main.FR.Command("NREP");
        }

        [Fact]
        public void Search_finds_documents_by_date_and_by_number_and_says_when_none()
        {
            Gui.WithMainForm(new Device("modem", "klef"), (main, emulator) => {
                two_receipts_and_a_z(main);
                var screen = Gui.Open<ПоискДокументовControl>("ELDAVO2");
                // Both dates are set to the emulator's current date, so all three documents fall
                // in the range.
                screen.date_from.Value = screen.date_to.Value = emulator.Device.Now;
                screen.Search();
                Assert.Equal(new[] { "Чек №1", "Чек №2", "Z-отчёт №1" }, screen.documents.Select(d => d.Description));
                // Selecting the second found document fills the lines box with its text.
                screen.found.Items[1].Selected = true;
                Assert.Contains("тест", screen.lines.Text);

                screen.by_number.Checked = true;
                screen.number.Value = 2;
                screen.Search();
                Assert.Equal("Чек №2", screen.documents.Single().Description);
                screen.number.Value = 99;
                // A search by a number with no document shows a message box rather than throwing;
                // DialogAnswers closes it and records its text.
                using (var answers = new DialogAnswers()) {
                    screen.Search();
                    Assert.Equal("Документы не найдены", answers.Texts.Single());
                }
            });
        }

        [Fact]
        public void Printing_a_range_sends_one_PCNS_per_document()
        {
            Gui.WithMainForm(new Device("modem", "klef"), (main, emulator) => {
                two_receipts_and_a_z(main);
                var screen = Gui.Open<ПечатьДокументовControl>("ELDAVO");
                screen.date_from.Value = screen.date_to.Value = emulator.Device.Now;
                screen.OnOK();
                // Each document in the range is printed once as a copy headed with its number.
                Assert.Equal(new[] { "КОПІЯ N1", "КОПІЯ N2", "КОПІЯ Z1" }, emulator.Device.Paper.Where(l => l.StartsWith("КОПІЯ")));
                screen.by_numbers.Checked = true;
                screen.number_from.Value = 5;
                screen.number_to.Value = 6;
                // Unlike search, printing an empty number range throws.
                Assert.Equal("Документы не найдены", Assert.Throws<InvalidOperationException>(() => screen.OnOK()).Message);
            });
        }
    }
}
