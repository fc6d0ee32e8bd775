/*
 * Fills the CustomCheck receipt editor with items, typed discounts and payments, confirms it with
 * OnOK, and checks the emulator's logged requests and device totals. The emulator's Log callback
 * records every request in order, so tests can check both a command's text and its position. The
 * card test also starts a local payment terminal and points the Terminal_Address setting at it
 * before the form opens.
 */
using System;
using System.Linq;
using EkkrEmulator;
using SC.Controls.Check;
using Xunit;

namespace SC.Tests
{
    /// <summary>The receipt editor, opened by its FormName as the menu does.</summary>
    public class ReceiptTests
    {
        [Fact]
        public void A_receipt_with_a_weighed_item_a_typed_discount_and_surcharge_is_paid_in_cash_with_change()
        {
            Gui.WithMainForm(new Device(), (main, emulator) => {
                var requests = new System.Collections.Generic.List<string>();
                emulator.Log = (request, reply) => requests.Add(request);
                var check = Gui.Open<CustomCheck>("CustomCheck");
                // Worked total: 200 × 0.25 = 50.00 for the weighed item, 2 × 20 − 2.40 = 37.60,
                // and 1 + 0.50 = 1.50. Together that gives 89.10, stored as 8910.
                check.items.Add(new CheckItem { Наименование = "Сир", Цена = 200, Количество = 0.25m, Весовой = true, Налог1 = TaxLetter.А });
                check.items.Add(new CheckItem { Наименование = "Булка", Цена = 20, Количество = 2 });
                check.items.Add(new CheckItem { Наименование = "Пакет", Цена = 1 });
                // The values are typed through the grid so that cell parsing and formatting run. A
                // negative value becomes a discount and a positive one a surcharge, each sent as
                // nine digits in kopecks, so 2.40 becomes 000000240.
                Gui.TypeInto(check.grid, 1, "Скидка", "-2.40");
                Gui.TypeInto(check.grid, 2, "Скидка", "0.50");
                Assert.Equal("-2.40", check.grid.Rows[1].Cells["Скидка"].FormattedValue);
                // Paying 200 in cash leaves only the 89.10 total in the drawer, because the rest
                // goes back as change.
                check.наличные.Value = 200;
                check.OnOK();
                Assert.Contains(requests, r => r.StartsWith("FISCБулка") && r.EndsWith("-СКИДКА       000000240"));
                Assert.Contains(requests, r => r.StartsWith("FISCПакет") && r.EndsWith("+НАДБАВКА     000000050"));
                Assert.Equal(1, emulator.Device.Receipts);
                Assert.Equal(8910, emulator.Device.DayTotal);
                Assert.Equal(8910, emulator.Device.Cash);
                Assert.Contains("СУМА 89.10", emulator.Device.Paper);
            });
        }

        [Fact]
        public void A_return_by_receipt_number_in_article_mode_2_and_an_item_without_a_code_refused()
        {
            Gui.WithMainForm(new Device { ArmoMode = 2, Cash = 10000 }, (main, emulator) => {
                var check = Gui.Open<CustomCheck>("CustomCheck");
                check.items.Add(new CheckItem { Наименование = "Молоко", Цена = 30, Количество = 1 });
                // In article mode 2 each item needs a code, and the refusal comes before any
                // receipt is counted.
                Assert.Equal("Не задан код товара", Assert.Throws<InvalidOperationException>(() => check.OnOK()).Message);
                Assert.Equal(0, emulator.Device.Receipts);

                // Marking the item as a return and giving a source receipt number lets it through.
                // 30.00 leaves the drawer, taking it from 10000 to 7000.
                check.items[0].Возврат = true;
                check.возврат_по_чеку.Text = "17";
                check.OnOK();
                Assert.Equal(1, emulator.Device.Receipts);
                Assert.Equal(7000, emulator.Device.Cash);
                Assert.Contains("ПОВЕРНЕННЯ Молоко 30.00", emulator.Device.Paper);
            });
        }

        [Fact]
        public void A_card_payment_sends_PSDT_before_COMP_and_a_declined_one_leaves_no_receipt()
        {
            // Port 0 lets the terminal take a free port, which the setting then names.
            using (var terminal = new DalmeraTerminal.Terminal(0)) {
                Properties.Settings.Default.Terminal_Address = "127.0.0.1:" + terminal.Port;
                Gui.WithMainForm(new Device(), (main, emulator) => {
                    var requests = new System.Collections.Generic.List<string>();
                    emulator.Log = (request, reply) => requests.Add(request.Substring(0, 4));
                    var check = Gui.Open<CustomCheck>("CustomCheck");
                    check.items.Add(new CheckItem { Наименование = "Кава", Цена = 45 });
                    check.безнал_фо.SelectedItem = PaymentType.Терминал_Dalmera;
                    check.безнал1.Value = 45;
                    check.OnOK();
                    Assert.Equal(new long[] { 4500 }, terminal.Sales);
                    // The card payment (PSDT) must come directly before the receipt is completed
                    // (COMP).
                    Assert.Equal(new[] { "PSDT", "COMP" }, requests.SkipWhile(r => r != "PSDT").Take(2));
                    Assert.Contains("411111******4500", emulator.Device.CardPayments.Single());

                    // A declined sale surfaces the terminal's response code, and no second receipt
                    // is made.
                    terminal.Declined.Add(4500);
                    var e = Assert.Throws<InvalidOperationException>(() => check.OnOK());
                    Assert.Contains("Код ответа: 05", e.Message);
                    Assert.Equal(1, emulator.Device.Receipts);
                });
            }
        }
    }
}
