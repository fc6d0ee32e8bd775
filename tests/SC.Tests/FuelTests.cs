/*
 * Tests the fuelling-station screens and menu items against an emulated register, with every
 * scenario run inside Gui.WithMainForm on the GUI thread after the main window has connected by
 * itself. Two builders supply the station: station_file writes a FuellingStationConfig to a
 * temporary file that the screen then opens, and station fills an emulator Device directly so the
 * screen reads it from the register. Each test then drives a screen's OnOK or a menu handler and
 * checks the emulator's device, its printed paper, or values read back through main.FR.Connection.
 */
using System;
using System.IO;
using System.Linq;
using Brivato.EKKR;
using Brivato.EKKR.Data;
using EkkrEmulator;
using SC.Fuel;
using Xunit;

namespace SC.Tests
{
    public class FuelTests
    {
        /// <summary>
        /// Builds a station with two products, two tanks, one dispenser and two nozzles, saves it
        /// and returns the path; the file is left in the temp folder.
        /// </summary>
        static string station_file()
        {
            var screen = new FuellingStationConfig();
            screen.products.Add(new ProductConfig { Number = 1, ShortName = "А-95", FullName = "Бензин А-95", UnitName = "л", FracDigits = 2 });
            screen.products.Add(new ProductConfig { Number = 2, ShortName = "ДП", FullName = "Дизельне паливо", UnitName = "л", FracDigits = 2 });
            // The decimal price is stored on the device in hundredths: the first test expects
            // 54.99 to arrive as 5499, and CREZ to give 54.99 back.
            screen.tanks.Add(new TankConfig { Number = 1, ProductNumber = 1, Price = 54.99m, Tax1 = new Brivato.EKKR.Data.Tax('А') });
            screen.tanks.Add(new TankConfig { Number = 2, ProductNumber = 2, Price = 52.5m, PrintIncomingRemainder = true });
            var dispenser = new DispenserConfig { Number = 1, Address = 1, Protocol = DispenserProtocol.Протокол_2, Channel = 1, Rate = DispenserRate.Baud9600, DispenserOptions = 0xA5 };
            screen.dispensers.Add(dispenser);
            // Nozzles are keyed by the dispenser object itself, so the key must be the same
            // instance that was added to dispensers.
            screen.nozzles[dispenser] = new System.ComponentModel.BindingList<NozzleConfig> {
                new NozzleConfig { Number = 1, TankNumber = 1 },
                new NozzleConfig { Number = 2, TankNumber = 2, ProductCode = 7 }
            };
            // GetTempFileName creates an empty file, which Save then writes over.
            var file = Path.GetTempFileName();
            screen.Save(file);
            return file;
        }

        [Fact]
        public void A_station_file_is_written_and_printed_and_refused_while_a_nozzle_has_an_open_order()
        {
            var file = station_file();
            Gui.WithMainForm(new Device("fuel"), (main, emulator) => {
                // A "fuel" device must switch the console into its fuel mode before the station
                // screen is used.
                Assert.True(main.FR.БензиноваяКасса);
                var screen = Gui.Open<FuellingStationConfig>("FuellingStationConfig");
                screen.Open(file);
                // Single works because the file holds one dispenser; both of its nozzles must
                // survive the round trip.
                Assert.Equal(2, screen.nozzles.Single().Value.Count);
                // OnOK writes the whole station to the register, and the asserts below read the
                // emulator's copy.
                screen.OnOK();
                var device = emulator.Device;
                Assert.Equal("Дизельне паливо", device.Products[2].FullName);
                Assert.Equal(5499, device.Tanks[1].Price);
                Assert.Equal("А", device.Tanks[1].Taxes);
                Assert.True(device.Tanks[2].PrintIncomingRemainder);
                Assert.Equal(new[] { 1, 2 }, device.Dispensers[1].Nozzles.Keys);
                // ProductCode 7 from the config reaches the device as the two-digit text "07".
                Assert.Equal("07", device.Dispensers[1].Nozzles[2].ProductCode);

                // The configuration menu item prints the station, one line per dispenser, nozzle
                // and tank.
                main.RunHandler("конфигурацияАЗСToolStripMenuItem_Click");
                Assert.Contains("ТРК 1 КРАН 2 РЕЗЕРВУАР 2", device.Paper);

                // With an order open on dispenser 1, nozzle 1, writing the station again is
                // refused and the message names it as "1-1".
                device.Dispensers[1].Nozzles[1].OpenOrder = true;
                var e = Assert.Throws<InvalidOperationException>(() => screen.OnOK());
                Assert.Contains("незавершённый заказ на 1-1", e.Message);
            });
        }

        [Fact]
        public void A_dispenser_reads_back_through_its_reply_layout()
        {
            var file = station_file();
            Gui.WithMainForm(new Device("fuel"), (main, emulator) => {
                var screen = Gui.Open<FuellingStationConfig>("FuellingStationConfig");
                screen.Open(file);
                screen.OnOK();
                // Reads dispenser 1 back from the register; the protocol, rate and options must
                // equal those that station_file set.
                var ctrp = main.FR.Connection.GetValue<CTRP>(1);
                Assert.Equal(DispenserProtocol.Протокол_2, ctrp.Protocol);
                Assert.Equal(DispenserRate.Baud9600, ctrp.Rate);
                Assert.Equal(0xA5u, ctrp.DispenserOptions);
                // Tank 1 read back: the stored 5499 returns as the decimal 54.99, and tax letter А
                // as its only tax.
                var crez = main.FR.Connection.GetValue<CREZ>(1);
                Assert.Equal(1, crez.ProductNumber);
                Assert.Equal(54.99m, crez.Price);
                Assert.Equal('А', crez.Taxes.Single().Letter);
            });
        }
    
        /// <summary>
        /// Builds the register side of a station directly: one product, one tank priced 5000
        /// (50.00) with tax А, one dispenser and one nozzle with product code "09".
        /// </summary>
        static Device station()
        {
            var d = new Device("fuel");
            d.Products[1] = new Device.Product { ShortName = "А-95", FullName = "Бензин", Unit = "л", FracDigits = 2 };
            d.Tanks[1] = new Device.Tank { Product = 1, Taxes = "А", Price = 5000 };
            // Later asserts expect the screen to read address 1 from this settings text, and the
            // text still to start with "0001" after it is written back.
            d.Dispensers[1] = new Device.Dispenser { Settings = "0001100100000000000" };
            d.Dispensers[1].Nozzles[1] = new Device.Nozzle { Tank = 1, ProductCode = "09" };
            return d;
        }

        /// <summary>
        /// Opens the pour screen in its own host form; the mode and FR are set before Preinit and
        /// Show, as the menu would.
        /// </summary>
        static ТехпроливUserControl pour(MainForm main, ТехпроливUserControl.FuellingMode mode)
        {
            var f = new UserControlHostForm<ТехпроливUserControl>();
            f.UserControl.Mode = mode;
            f.UserControl.FR = main.FR;
            f.UserControl.toType<IPreinit>().Preinit();
            f.Show();
            return f.UserControl;
        }

        [Fact]
        public void A_technical_pour_and_a_release_move_the_counters_in_the_report_and_open_orders_are_cancelled()
        {
            Gui.WithMainForm(station(), (main, emulator) => {
                var tech = pour(main, ТехпроливUserControl.FuellingMode.Tech);
                tech.volume.Value = 10;
                emulator.Device.TechPassword = "77";
                // With a technical password set on the device and none typed, the register refuses
                // with a SOFTTHPAS message; typing "77" lets the pour through.
                Assert.True(Assert.Throws<EkkrOperationErrorException>(() => tech.OnOK()).Response.ContainsMessage("SOFTTHPAS"));
                tech.password.Text = "77";
                tech.OnOK();

                // Check mode is the paid release; a sum of 100 gives one receipt, and both the
                // nozzle's first sum and the cash grow by 10000 hundredths.
                var release = pour(main, ТехпроливUserControl.FuellingMode.Check);
                Assert.Equal("Отпуск топлива", release.Title);
                release.sum.Value = 100;
                release.OnOK();
                Assert.Equal(1, emulator.Device.Receipts);
                Assert.Equal(10000, emulator.Device.Dispensers[1].Nozzles[1].Sums[0]);
                Assert.Equal(10000, emulator.Device.Cash);

                main.Field<SC.Internals.EkkrCmdToolStripMenuItem>("необнуляемыеСчётчикиТРКToolStripMenuItem").PerformClick();
                // Released volume is 12 l: the 10 l technical pour plus 100 / 50.00 = 2 l from the
                // paid release.
                Assert.Contains("РЕЗЕРВУАР 1 ВІДПУЩЕНО 12.000 ПРИЙНЯТО 0.000", emulator.Device.Paper);

                emulator.Device.Dispensers[1].Nozzles[1].OpenOrder = true;
                // The cancel handler asks for confirmation, which DialogAnswers answers with OK;
                // afterwards the open order must be cleared.
                using (new DialogAnswers(System.Windows.Forms.DialogResult.OK))
                    main.RunHandler("прерываниеВсехТранзакцийToolStripMenuItem_Click");
                Assert.False(emulator.Device.Dispensers[1].Nozzles[1].OpenOrder);
            });
        }

        [Fact]
        public void The_register_s_station_is_read_a_dispenser_added_and_a_tank_s_tax_typed_then_saved_and_written_back()
        {
            // The screen opens on station()'s device with nothing loaded from a file, so every
            // value here is read from the register.
            Gui.WithMainForm(station(), (main, emulator) => {
                var screen = Gui.Open<FuellingStationConfig>("FuellingStationConfig");
                var product = screen.products.Single();
                Assert.Equal(new object[] { "А-95", "Бензин", "л", 2 }, new object[] { product.ShortName, product.FullName, product.UnitName, product.FracDigits });
                Assert.Equal('А', screen.tanks.Single().Tax1.Value.Letter);
                var first = screen.dispensers.Single();
                Assert.Equal(1, first.Address);
                // The nozzle's text code "09" reads back as the number 9.
                Assert.Equal(9, screen.nozzles[first].Single().ProductCode);

                // AddNew gives the new dispenser the next number, 2.
                var second = screen.dispensers.AddNew();
                Assert.Equal(2, second.Number);
                screen.nozzles[second].Add(new NozzleConfig { Number = 1, TankNumber = 1 });
                var tabs = screen.Controls.OfType<System.Windows.Forms.TabControl>().Single();
                tabs.SelectedIndex = 1;
                // Types tax letter Б into row 0 of the grid on the second tab, which edits the
                // only tank's Tax1, as the assert after the reload shows.
                Gui.TypeInto(tabs.TabPages[1].Controls.OfType<System.Windows.Forms.DataGridView>().Single(), 0, "Tax1", "Б");
                var file = Path.GetTempFileName();
                // Saving and reopening must keep both the typed tax and the added dispenser.
                screen.Save(file);
                screen.Open(file);
                Assert.Equal('Б', screen.tanks.Single().Tax1.Value.Letter);
                Assert.Equal(new[] { 1, 2 }, screen.dispensers.Select(d => d.Number));

                // Writing back sends tax Б, both dispensers, and dispenser 1's settings and nozzle
                // code unchanged.
                screen.OnOK();
                Assert.Equal("Б", emulator.Device.Tanks[1].Taxes);
                Assert.Equal(new[] { 1, 2 }, emulator.Device.Dispensers.Keys);
                Assert.StartsWith("0001", emulator.Device.Dispensers[1].Settings);
                Assert.Equal("09", emulator.Device.Dispensers[1].Nozzles[1].ProductCode);
                // A freshly opened screen reads the register again; dispenser index 1 is the added
                // one, whose nozzle has tank 1 and no product code.
                var again = Gui.Open<FuellingStationConfig>("FuellingStationConfig");
                Assert.Equal(1, again.nozzles[again.dispensers[1]].Single().TankNumber);
                Assert.Null(again.nozzles[again.dispensers[1]].Single().ProductCode);
            });
        }

        [Fact]
        public void Incoming_fuel_is_recorded_and_a_zero_volume_refused()
        {
            Gui.WithMainForm(station(), (main, emulator) => {
                // The incoming-fuel screen refuses an empty volume; 1500.5 l is stored on the tank
                // as 1500500 thousandths and CREZ returns it as 1500.5.
                var screen = Gui.Open<ПриходГСМ>("ПриходГСМ");
                Assert.Equal("Не указан объём", Assert.Throws<InvalidOperationException>(() => screen.OnOK()).Message);
                screen.volume.Value = 1500.5m;
                screen.OnOK();
                Assert.Equal(1500500, emulator.Device.Tanks[1].TakenIn);
                Assert.Equal(1500.5m, main.FR.Connection.GetValue<CREZ>(1).Принято);
            });
        }
    }
}
