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
        static string station_file()
        {
            var screen = new FuellingStationConfig();
            screen.products.Add(new ProductConfig { Number = 1, ShortName = "А-95", FullName = "Бензин А-95", UnitName = "л", FracDigits = 2 });
            screen.products.Add(new ProductConfig { Number = 2, ShortName = "ДП", FullName = "Дизельне паливо", UnitName = "л", FracDigits = 2 });
            screen.tanks.Add(new TankConfig { Number = 1, ProductNumber = 1, Price = 54.99m, Tax1 = new Brivato.EKKR.Data.Tax('А') });
            screen.tanks.Add(new TankConfig { Number = 2, ProductNumber = 2, Price = 52.5m, PrintIncomingRemainder = true });
            var dispenser = new DispenserConfig { Number = 1, Address = 1, Protocol = DispenserProtocol.Протокол_2, Channel = 1, Rate = DispenserRate.Baud9600, DispenserOptions = 0xA5 };
            screen.dispensers.Add(dispenser);
            screen.nozzles[dispenser] = new System.ComponentModel.BindingList<NozzleConfig> {
                new NozzleConfig { Number = 1, TankNumber = 1 },
                new NozzleConfig { Number = 2, TankNumber = 2, ProductCode = 7 }
            };
            var file = Path.GetTempFileName();
            screen.Save(file);
            return file;
        }

        [Fact]
        public void A_station_file_is_written_and_printed_and_refused_while_a_nozzle_has_an_open_order()
        {
            var file = station_file();
            Gui.WithMainForm(new Device("fuel"), (main, emulator) => {
                Assert.True(main.FR.БензиноваяКасса);
                var screen = Gui.Open<FuellingStationConfig>("FuellingStationConfig");
                screen.Open(file);
                Assert.Equal(2, screen.nozzles.Single().Value.Count);
                screen.OnOK();
                var device = emulator.Device;
                Assert.Equal("Дизельне паливо", device.Products[2].FullName);
                Assert.Equal(5499, device.Tanks[1].Price);
                Assert.Equal("А", device.Tanks[1].Taxes);
                Assert.True(device.Tanks[2].PrintIncomingRemainder);
                Assert.Equal(new[] { 1, 2 }, device.Dispensers[1].Nozzles.Keys);
                Assert.Equal("07", device.Dispensers[1].Nozzles[2].ProductCode);

                main.Call("конфигурацияАЗСToolStripMenuItem_Click", null, EventArgs.Empty);
                Assert.Contains("ТРК 1 КРАН 2 РЕЗЕРВУАР 2", device.Paper);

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
                var ctrp = main.FR.Connection.GetValue<CTRP>(1);
                Assert.Equal(DispenserProtocol.Протокол_2, ctrp.Protocol);
                Assert.Equal(DispenserRate.Baud9600, ctrp.Rate);
                Assert.Equal(0xA5u, ctrp.DispenserOptions);
                var crez = main.FR.Connection.GetValue<CREZ>(1);
                Assert.Equal(1, crez.ProductNumber);
                Assert.Equal(54.99m, crez.Price);
                Assert.Equal('А', crez.Taxes.Single().Letter);
            });
        }
    }
}
