/*
 * Drives the currency-exchange screens of a main window that Gui.WithMainForm connects to an
 * emulator Device with the currency option. device() first clears Currency's static cache and then
 * programs the currency slots. Each test opens a screen, fills its fields, calls OnOK and checks
 * the state the Device was left in.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Brivato.EKKR;
using EkkrEmulator;
using SC.CurrencyExchange;
using Xunit;

namespace SC.Tests
{
    public class CurrencyTests
    {
        /// <summary>A currency device with USD (and EUR) programmed; Currency's cache belongs to one main window, so it starts empty.</summary>
        static Device device(bool eur = false)
        {
            // Both private static fields are reset by reflection, the bool to false and the other
            // to null. Otherwise a cache filled by an earlier test's window would leak into this
            // one.
            foreach (var name in new[] { "cached", "one_time_init_passed" }) {
                var f = typeof(Currency).GetField(name, BindingFlags.Static | BindingFlags.NonPublic);
                f.SetValue(null, f.FieldType == typeof(bool) ? (object)false : null);
            }
            // The "currency" option lets the currency command family be used. Slot 1 holds USD,
            // and slot 2 holds EUR only when asked for.
            var d = new Device("currency");
            d.Currencies[1] = new Device.CurrencySlot { Code = 840, Letters = "USD", Name = "Долар США" };
            if (eur)
                d.Currencies[2] = new Device.CurrencySlot { Code = 978, Letters = "EUR", Name = "Євро" };
            return d;
        }

        [Fact]
        public void Classifier_adds_a_currency_from_the_list_and_refuses_it_twice()
        {
            Gui.WithMainForm(device(), (main, emulator) => {
                Assert.True(main.FR.ВалютнаяМария);
                var screen = Gui.OpenOfType<ProgramControl>();
                // Only the programmed code 840 is expected to be listed.
                Assert.Equal(new[] { 840 }, screen.table.Select(c => c.Code));
                screen.Add(Currency.НБУ.Single(c => c.CC == "EUR"));
                // A currency already in the table is refused on a second Add.
                Assert.Throws<InvalidOperationException>(() => screen.Add(Currency.НБУ.Single(c => c.CC == "USD")));
                screen.OnOK();
                // EUR goes into the next free slot, 2, after USD in slot 1.
                Assert.Equal("EUR", emulator.Device.Currencies[2].Letters);
                Assert.Equal(new[] { 840, 978 }, Gui.OpenOfType<ProgramControl>().table.Select(c => c.Code));
            });
        }

        [Fact]
        public void A_rate_is_set_after_closing_the_open_day_and_read_back()
        {
            Gui.WithMainForm(device(), (main, emulator) => {
                var screen = Gui.OpenOfType<SetExchangeRateControl>();
                var rates = screen.Field<System.ComponentModel.BindingList<UAH2XXXExchangeRate>>("rates");
                // The rates list fills after the screen opens, so the test waits for the single
                // USD row.
                Gui.WaitFor(() => rates.Count == 1);
                Assert.Null(rates[0].BuyRate);
                rates[0].BuyRate = 41.5m;
                rates[0].SaleRate = 42.1m;
                // The only dialog, which asks to close the shift, is answered Yes; the shift must
                // be closed before the rate is accepted.
                using (var answers = new DialogAnswers(DialogResult.Yes)) {
                    screen.OnOK();
                    Assert.Contains("Закрыть смену", answers.Texts.Single());
                }
                Assert.Equal(1, emulator.Device.ZNumber);
                // Closing the shift makes Z report 1. Rates are kept times 10^8, so 41.5 is stored
                // as 4150000000.
                Assert.Equal(4150000000, emulator.Device.Rates[840][0]);

                var again = Gui.OpenOfType<SetExchangeRateControl>();
                var read = again.Field<System.ComponentModel.BindingList<UAH2XXXExchangeRate>>("rates");
                Gui.WaitFor(() => read.Count == 1);
                // Opening the screen again reads back 42.1 from the device.
                Assert.Equal(42.1m, read[0].SaleRate);
            });
        }

        [Fact]
        public void A_cross_rate_is_set_for_a_pair_both_ways()
        {
            var d = device(eur: true);
            // Starts with the shift closed, and no dialog is answered in this test.
            d.ShiftOpen = false;
            Gui.WithMainForm(d, (main, emulator) => {
                var screen = Gui.OpenOfType<SetExchangeRateC2CControl>();
                var pair = screen.rates.Single();
                pair.ExchangeRate12 = 0.92m;
                pair.ExchangeRate21 = 1.087m;
                screen.OnOK();
                // Each direction is keyed by its ordered pair: 0.92 times 10^8 is 92000000 for
                // (840, 978), and 1.087 is 108700000 for (978, 840).
                Assert.Equal(92000000, emulator.Device.CrossRates[Tuple.Create(840, 978)]);
                Assert.Equal(108700000, emulator.Device.CrossRates[Tuple.Create(978, 840)]);
                pair.ExchangeRate12 = -1;
                Assert.Throws<InvalidOperationException>(() => screen.OnOK());
            });
        }

        [Fact]
        public void An_exchange_is_sent_as_a_receipt_and_an_empty_sum_refused()
        {
            Gui.WithMainForm(device(), (main, emulator) => {
                var screen = Gui.OpenOfType<RegisterExchangeControl>();
                screen.rate.Value = 41.5m;
                // A rate without an amount is refused by the screen before anything is sent.
                Assert.Equal("Не указаны сумма или курс", Assert.Throws<InvalidOperationException>(() => screen.OnOK()).Message);
                screen.amount.Value = 100;
                screen.OnOK();
                Assert.Equal(1, emulator.Device.ExchangeReceipts);
                // 100 USD is held as 10000 hundredths, and the receipt prints 100 × 41.5 = 4150.00
                // UAH.
                Assert.Equal(10000, emulator.Device.CurrencyCash[840]);
                Assert.Contains("ГРН 4150.00", emulator.Device.Paper);
                // The main window's tree is expected to pick up the new count, so the test polls
                // for it.
                Gui.WaitFor(() => Gui.TreeText(main).Contains("Документов обмена валют: 1"));
            });
        }

        [Fact]
        public void A_service_operation_puts_currency_in_and_cannot_take_out_more_than_there_is()
        {
            Gui.WithMainForm(device(), (main, emulator) => {
                var screen = Gui.OpenOfType<ServiceOperationControl>();
                screen.amount.Value = 50;
                screen.OnOK();
                // Putting in 50 USD gives 5000 hundredths.
                Assert.Equal(5000, emulator.Device.CurrencyCash[840]);
                screen.take_out.Checked = true;
                screen.amount.Value = 60;
                // Taking out 60 of the 50 on hand is refused by the device with SOFTNEED.
                Assert.True(Assert.Throws<EkkrOperationErrorException>(() => screen.OnOK()).Response.ContainsMessage("SOFTNEED"));
            });
        }

        [Fact]
        public void A_totals_document_with_a_conversion_row_first_and_a_buy_row_is_sent_and_a_row_whose_sums_disagree_refused()
        {
            Gui.WithMainForm(device(eur: true), (main, emulator) => {
                var screen = Gui.OpenOfType<RegisterTotalsControl>();
                screen.operations.Add(new RegisterTotalsOperation(OperationType.Купівля));
                // Changing the grid cell to Convertion swaps the row for a
                // RegisterTotalsOperationEx, which has a second currency, so the test waits for
                // the swap before typing into its columns.
                screen.grid.Rows[0].Cells["OperationType"].Value = OperationType.Convertion;
                Gui.WaitFor(() => screen.operations[0] is RegisterTotalsOperationEx);
                // These are column name and value pairs. 10 USD at 0.9145 is 9.145, which is typed
                // as 9.15, with a fee of 0.50.
                var typed = new[] { "CurrencyCode", "840", "CurrencyCode2", "978", "Fee", "0.5", "Rate", "0.9145", "SumF", "10", "SumN", "9.15" };
                for (var i = 0; i < typed.Length; i += 2)
                    Gui.TypeInto(screen.grid, 0, typed[i], typed[i + 1]);
                // 100 × 41.5 is 4150, so SumN 4100 disagrees and OnOK refuses it until 4150 is
                // typed.
                screen.operations.Add(new RegisterTotalsOperation(OperationType.Купівля) { CurrencyCode = 840, Rate = 41.5m, SumF = 100, SumN = 4100 });
                Assert.Throws<InvalidOperationException>(() => screen.OnOK());
                Gui.TypeInto(screen.grid, 1, "SumN", "4150");
                var requests = new System.Collections.Generic.List<string>();
                emulator.Log = (request, reply) => { if (request.StartsWith("RES")) requests.Add(request); };
                screen.OnOK();
                // Each row carries its currency code, the rate times 10^8 in 12 digits, twelve
                // digits the pattern leaves open, 0001, then sums in hundredths in 10 digits. The
                // conversion row adds 978 and 1000, 915 and 50; the buy row has 10000 and 415000.
                Assert.Matches(@"^RESB RESP6840000091450000\d{12}0001978000000100000000009150000000050 RESP1840004150000000\d{12}000100000100000000415000 RESE$",
                    string.Join(" ", requests));
                Assert.Equal(1, emulator.Device.TotalsDocuments);
            });
        }
    }
}
