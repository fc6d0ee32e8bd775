/*
 * Tests the LV length-prefixed text format, then the payee and payment screens of the PTKS feature
 * on an emulated device. Payees live in the device's Payees dictionary, keyed by internal code,
 * with the name as the first of six strings. Screens are found with Gui.OpenOfType and load their
 * data asynchronously, so each test waits for the list to fill before editing.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using EkkrEmulator;
using SC.Internals;
using SC.ПТКС;
using Xunit;

namespace SC.Tests
{
    public class PtksTests
    {
        [Fact]
        public void LV_writes_the_length_in_two_digits_and_reads_fields_in_turn()
        {
            // The length counts characters: Київ has four, written as 04, and null writes 00.
            Assert.Equal("04Київ", ((LV)"Київ").ToString());
            Assert.Equal("00", ((LV)(string)null).ToString());
            // Read starts at pos, takes two digits as the length and moves pos past the value.
            // From 3 it returns ab and lands on 7, then reads an empty field and lands on 9.
            int pos = 3;
            Assert.Equal("ab", LV.Read("xyz02ab00", ref pos));
            Assert.Equal("", LV.Read("xyz02ab00", ref pos));
            Assert.Equal(9, pos);
            // A length of 100 cannot fit in two digits, so the cast throws.
            Assert.Throws<InvalidOperationException>(() => (LV)new string('x', 100));
        }

        [Fact]
        public void A_payee_added_is_read_back_one_renamed_in_the_grid_is_sent_and_one_removed_is_gone()
        {
            var device = new Device("ptks");
            device.Payees[7] = new[] { "ВОДОКАНАЛ", "12345678", "300001", "БАНК", "UA00", "" };
            Gui.WithMainForm(device, (main, emulator) => {
                var screen = Gui.OpenOfType<PTKCDatabaseControl>();
                Gui.WaitFor(() => screen.получатели.Count == 1);
                var added = screen.получатели.AddNew();
                added.Внутренний_код = 9;
                added.Наименование_получателя = "ГАЗ";
                screen.OnOK();
                Assert.Equal("ГАЗ", emulator.Device.Payees[9][0]);

                var again = Gui.OpenOfType<PTKCDatabaseControl>();
                Gui.WaitFor(() => again.получатели.Count == 2);
                Assert.Equal("ГАЗ", again.получатели[1].Наименование_получателя);
                // Editing the grid cell rather than the bound object checks that grid edits reach
                // the list. Removing payee 7 leaves only code 9 on the device.
                again.grid.Rows[1].Cells["Наименование_получателя"].Value = "ГАЗ-2";
                again.removed.Add(again.получатели[0]);
                again.OnOK();
                Assert.Equal(new[] { 9 }, emulator.Device.Payees.Keys);
                Assert.Equal("ГАЗ-2", emulator.Device.Payees[9][0]);
            });
        }

        [Fact]
        public void A_payment_is_sent_and_counted_in_the_transfers_report_and_an_empty_sum_refused()
        {
            var device = new Device("ptks");
            device.Payees[7] = new[] { "ВОДОКАНАЛ", "12345678", "300001", "БАНК", "UA00", "" };
            Gui.WithMainForm(device, (main, emulator) => {
                var screen = Gui.OpenOfType<PaymentControl>();
                Gui.WaitFor(() => screen.payee.Items.Count == 1);
                screen.payer.Text = "Петренко П.П.";
                Assert.Equal("Не указана сумма платежа", Assert.Throws<InvalidOperationException>(() => screen.OnOK()).Message);
                // 125.50 is sent as 12550 kopecks, and the fee of 2 is not added to TransfersSum.
                screen.sum.Value = 125.50m;
                screen.fee.Value = 2;
                screen.OnOK();
                Assert.Equal(1, emulator.Device.Transfers);
                Assert.Equal(12550, emulator.Device.TransfersSum);

                main.Field<EkkrCmdToolStripMenuItem>("пТКСToolStripMenuItem").PerformClick();
                Assert.Contains("ПЕРЕКАЗІВ 1", emulator.Device.Paper);
                Assert.Contains("СУМА 125.50", emulator.Device.Paper);
            });
        }
    }
}
