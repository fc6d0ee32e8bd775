/*
 * Edits a fuel station's configuration: products, tanks, dispensers and each dispenser's nozzles.
 * The first three are bound lists shown in tabs. Nozzles are kept in a separate list per
 * dispenser, and the lower grid shows the list of whichever dispenser is current. Preinit and Open
 * both load through show, which refills every list. Config copies the nozzle lists back into their
 * dispensers and assembles a StationConfig, which Save writes to a file and OnOK hands to
 * StationConfigWriter in the background.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Brivato.EKKR;
using Brivato.EKKR.Data;

namespace SC.Fuel
{
    /// <summary>
    /// "Конфигурация АЗС...": the register's station read when the screen opens, or a station file
    /// (StationConfig, DataContract XML) opened, edited in grids and saved; OK writes it to the
    /// register through StationConfigWriter, whose collected errors are shown.
    /// </summary>
    [FormName("FuellingStationConfig")]
    public class FuellingStationConfig : EntitledUserControl, IPreinit
    {
        /// <summary>
        /// One serializer is shared by every instance for both reading and writing station files.
        /// </summary>
        static readonly DataContractSerializer serializer = new DataContractSerializer(typeof(StationConfig));
        internal readonly BindingList<ProductConfig> products = new BindingList<ProductConfig>();
        internal readonly BindingList<TankConfig> tanks = new BindingList<TankConfig>();
        internal readonly BindingList<DispenserConfig> dispensers = new BindingList<DispenserConfig>();
        /// <summary>
        /// Nozzles are edited here rather than in DispenserConfig.Nozzles. Each dispenser's Nozzles
        /// only catches up when Config is read.
        /// </summary>
        internal readonly Dictionary<DispenserConfig, BindingList<NozzleConfig>> nozzles = new Dictionary<DispenserConfig, BindingList<NozzleConfig>>();
        readonly DataGridView dispensers_grid, nozzles_grid;

        public FuellingStationConfig()
        {
            Title = "Конфигурация АЗС";
            Size = new Size(760, 420);
            var tabs = new TabControl { Dock = DockStyle.Fill };
            tabs.TabPages.Add(page("Топливо", products));
            tabs.TabPages.Add(page("Резервуары", tanks));
            var page_dispensers = page("ТРК", dispensers);
            // page adds its grid before its buttons, so the grid is the tab's first control.
            dispensers_grid = (DataGridView)page_dispensers.Controls[0];
            nozzles_grid = new DataGridView { Dock = DockStyle.Bottom, Height = 150, AllowUserToAddRows = false };
            page_dispensers.Controls.Add(nozzles_grid);
            // The nozzle buttons act on whatever list the lower grid is bound to. With no current
            // dispenser that is null and the buttons do nothing.
            page_dispensers.Controls.Add(ListButtons(() => (nozzles_grid.DataSource as BindingList<NozzleConfig>)?.AddNew(), () => {
                var list = nozzles_grid.DataSource as BindingList<NozzleConfig>;
                if (list != null && nozzles_grid.CurrentRow != null)
                    list.RemoveAt(nozzles_grid.CurrentRow.Index);
            }));
            // A dispenser added here takes the lowest free number and the first protocol and rate;
            // its address, channel and options come only from the register or a file.
            dispensers.AddingNew += (o, e) => e.NewObject = new DispenserConfig {
                Number = Enumerable.Range(1, int.MaxValue).First(n => dispensers.All(d => d.Number != n)),
                Protocol = DispenserProtocol.Протокол_1,
                Rate = DispenserRate.Baud4800,
            };
            // Every dispenser in the list gets an empty nozzle list if it has none, so the
            // selection handler's lookup always finds one. This covers dispensers added by the
            // Добавить button.
            dispensers.ListChanged += (o, e) => {
                foreach (var d in dispensers.Where(d => !nozzles.ContainsKey(d)))
                    nozzles[d] = new BindingList<NozzleConfig>();
            };
            tabs.TabPages.Add(page_dispensers);
            // Moving to another dispenser rebinds the lower grid to that dispenser's nozzles.
            dispensers_grid.SelectionChanged += (o, e) => {
                var d = dispensers_grid.CurrentRow?.DataBoundItem as DispenserConfig;
                nozzles_grid.DataSource = d == null ? null : nozzles[d];
            };
            var open = new Button { Text = "Открыть...", AutoSize = true };
            var save = new Button { Text = "Сохранить...", AutoSize = true };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            buttons.Controls.AddRange(new Control[] { open, save });
            // The Fill tabs are added before the Top button bar, so the bar is docked first and
            // the tabs take the remaining space.
            Controls.Add(tabs);
            Controls.Add(buttons);
            open.Click += (o, e) => {
                using (var dialog = new OpenFileDialog { Filter = "Конфигурация АЗС|*.xml|Все файлы|*.*" })
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                        Open(dialog.FileName);
            };
            save.Click += (o, e) => {
                using (var dialog = new SaveFileDialog { Filter = "Конфигурация АЗС|*.xml", DefaultExt = "xml" })
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                        Save(dialog.FileName);
            };
        }

        /// <summary>A tab with the list's grid and its "Добавить" and "Удалить" buttons.</summary>
        static TabPage page<T>(string text, BindingList<T> list)
        {
            var page = new TabPage(text);
            var grid = new DataGridView { Dock = DockStyle.Fill, DataSource = list, AllowUserToAddRows = false };
            page.Controls.Add(grid);
            page.Controls.Add(ListButtons(() => list.AddNew(), () => {
                if (grid.CurrentRow != null)
                    list.RemoveAt(grid.CurrentRow.Index);
            }));
            return page;
        }

        internal void Open(string file)
        {
            // A file that does not hold a StationConfig throws from ReadObject, and the screen's
            // lists are then left as they were.
            using (var stream = File.OpenRead(file))
                show((StationConfig)serializer.ReadObject(stream));
        }

        void IPreinit.Preinit()
        {
            StationConfig config = null;
            // The register is read off the screen's thread, and show then runs on it once the read
            // has finished.
            BackgroundOperation.Run("Чтение конфигурации АЗС", () => config = read(FR.Connection));
            show(config);
        }

        /// <summary>
        /// The register's station: its products (CVPM, an empty name for none), tanks (CREZ,
        /// SOFTACTIVE for none) and configured dispensers (TRST, CTRP) with their nozzles (CKRP,
        /// tank 0 for none, code 0 for no product code).
        /// </summary>
        static StationConfig read(Connection c)
        {
            // Products 1 to MaxProducts are each read once; an empty short name marks a number
            // with no product and is skipped.
            var products = Enumerable.Range(1, StationConfig.MaxProducts)
                .Select(n => new { Number = n, Product = c.GetValue<CVPM>(n) })
                .Where(p => p.Product.ShortName != "")
                .Select(p => new ProductConfig { Number = p.Number, ShortName = p.Product.ShortName, FullName = p.Product.FullName,
                    FracDigits = p.Product.FracDigits, UnitName = p.Product.UnitName }).ToList();
            var tanks = new List<TankConfig>();
            // A tank that answers with SOFTACTIVE is skipped; any other error stops the read and
            // propagates.
            for (var n = 1; n <= StationConfig.MaxTanks; n++)
                try {
                    tanks.Add(new TankConfig(c.GetValue<CREZ>(n)));
                } catch (EkkrOperationErrorException e) when (e.Response != null && e.Response.ContainsMessage("SOFTACTIVE")) {
                }
            // status holds one byte per dispenser, so dispenser d's flags are at index d - 1.
            var status = c.GetDispensersStatus();
            // For each configured dispenser, CTRP is read and then every nozzle from 1 to
            // MaxNozzles. Nozzles with tank 0 are left out, and a product code of 0 becomes null.
            var dispensers = Enumerable.Range(1, status.Length)
                .Where(d => !status[d - 1].HasFlag(DispenserStatusByte.NotConfigured))
                .Select(d => new DispenserConfig(c.GetValue<CTRP>(d), Enumerable.Range(1, StationConfig.MaxNozzles)
                    .Select(n => new { Number = n, Nozzle = c.GetValue<CKRP>(d, n) })
                    .Where(n => n.Nozzle.TankNumber != 0)
                    .Select(n => new NozzleConfig { Number = n.Number, TankNumber = n.Nozzle.TankNumber,
                        ProductCode = n.Nozzle.ProductCode == 0 ? (int?)null : n.Nozzle.ProductCode }).ToList()))
                .ToList();
            return new StationConfig {
                Products = new IndexedCollection<ProductConfig>(products),
                Tanks = new IndexedCollection<TankConfig>(tanks),
                Dispensers = new IndexedCollection<DispenserConfig>(dispensers)
            };
        }

        /// <summary>
        /// Clearing nozzles drops the lists of dispensers that are gone. Each new nozzle list is
        /// stored before its dispenser is added, so the ListChanged handler finds it and does not
        /// replace it with an empty one.
        /// </summary>
        void show(StationConfig config)
        {
            products.Clear();
            tanks.Clear();
            dispensers.Clear();
            nozzles.Clear();
            // config's Products, Tanks and Dispensers are read without a null check, so each must
            // hold a collection.
            foreach (var p in config.Products) products.Add(p);
            foreach (var t in config.Tanks) tanks.Add(t);
            foreach (var d in config.Dispensers) {
                nozzles[d] = new BindingList<NozzleConfig>(d.Nozzles.ToList());
                dispensers.Add(d);
            }
        }

        /// <summary>
        /// Reading this property changes the bound dispensers themselves, because each one's
        /// Nozzles is overwritten from the edited list. A dispenser that has no list is given an
        /// empty collection.
        /// </summary>
        internal StationConfig Config
        {
            get
            {
                foreach (var d in dispensers)
                    d.Nozzles = new IndexedCollection<NozzleConfig>(nozzles.ContainsKey(d) ? nozzles[d] : Enumerable.Empty<NozzleConfig>());
                var config = new StationConfig {
                    Products = new IndexedCollection<ProductConfig>(products),
                    Tanks = new IndexedCollection<TankConfig>(tanks),
                    Dispensers = new IndexedCollection<DispenserConfig>(dispensers)
                };
                config.interlink_config_items();
                return config;
            }
        }

        internal void Save(string file)
        {
            // Config is built before the file is created, so the grids' contents are collected
            // before anything is written.
            var config = Config;
            using (var stream = File.Create(file))
                serializer.WriteObject(stream, config);
        }

        [Operation("Запись конфигурации АЗС")]
        internal override void OnOK()
        {
            // The configuration is collected here, on the screen's thread, before the background
            // operation starts, so the bound lists are not read from the worker.
            var config = Config;
            BackgroundOperation.Run(Title, () => new StationConfigWriter(FR.Connection).Write(config));
        }
    }
}
