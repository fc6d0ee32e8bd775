/*
 * Exercises the taxes, clock and registration settings screens against an emulated device, opened
 * through Gui.Open and confirmed with OnOK. Each screen loads the device's values asynchronously,
 * so tests wait for the bound data before editing. Private controls are reached through Field by
 * their designer names. Results are checked on the emulator's state, on the logged requests, and
 * on main.FR once the form's cached configuration reflects them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EkkrEmulator;
using SC.Controls;
using Xunit;

namespace SC.Tests
{
    /// <summary>The settings screens, opened by their FormName and confirmed with OK.</summary>
    public class SettingsTests
    {
        [Fact]
        public void Taxes_load_a_new_scheme_is_sent_once_and_shows_as_programmed()
        {
            Gui.WithMainForm(new Device(), (main, emulator) => {
                var requests = new List<string>();
                emulator.Log = (request, reply) => requests.Add(request);
                var taxes = Gui.Open<TaxesForm>("taxes");
                // A fresh device has one tax, ПДВ on letter А.
                var source = taxes.Field<BindingSource>("taxBindingSource");
                Gui.WaitFor(() => source.Count == 1);
                Assert.Equal("ПДВ", ((Tax)source[0]).Name);

                // The new row takes the next letter, Б. Its 20 percent is sent as 02000 in
                // hundredths, followed by its name padded with spaces, and these are the only two
                // N requests.
                var added = (Tax)source.AddNew();
                added.Name = "Акциз";
                added.Percent = 20;
                taxes.OnOK();
                Assert.Equal(new[] { "NALGБ02000", "NNAMБАкциз              " }, requests.Where(r => r.StartsWith("N")));
                var б = main.FR.TaxesConfig.Single(t => t.Letter == TaxLetter.Б);
                Assert.Equal(20m, б.Percent);
                // The registrator's cached configuration shows the new scheme, including a
                // programming date.
                Assert.NotNull(б.Programmed);
            });
        }

        [Fact]
        public void Taxes_refuse_a_rate_finer_than_hundredths_and_pass_over_SOFTREPL()
        {
            Gui.WithMainForm(new Device(), (main, emulator) => {
                var taxes = Gui.Open<TaxesForm>("taxes");
                var source = taxes.Field<BindingSource>("taxBindingSource");
                Gui.WaitFor(() => source.Count == 1);
                ((Tax)source[0]).Name = "ПДВ 20";
                // Row А has been renamed, and a new row gets 12.345, which has three decimals.
                var added = (Tax)source.AddNew();
                added.Percent = 12.345m;
                var e = Assert.Throws<InvalidOperationException>(() => taxes.OnOK());
                Assert.Equal("Недопустимое значение налогообложения: 12.345", e.Message);
                // Row А's new name still reaches the device, so rows are sent in turn and the
                // refusal stops at Б, which is never created.
                Assert.Equal("ПДВ 20", emulator.Device.Taxes['А'].Name);
                Assert.False(emulator.Device.Taxes.ContainsKey('Б'));
            });
        }

        [Fact]
        public void Taxes_Cancel_leaves_the_register_s_values_and_a_kind_chosen_in_its_column_is_sent()
        {
            var device = new Device();
            // The device already holds this scheme: kind 2, with a value that reads back as 6.25
            // percent.
            device.Taxes['Б'] = new Device.TaxScheme { Kind = 2, Value = 625000000, Name = "ПДВ 6.25", Programmed = device.Now.Date };
            Gui.WithMainForm(device, (main, emulator) => {
                var taxes = Gui.Open<TaxesForm>("taxes");
                var source = taxes.Field<BindingSource>("taxBindingSource");
                Gui.WaitFor(() => source.Count == 2);
                ((Tax)source[1]).Percent = 9;
                // Closing without OK drops the edit to 9, so reopening shows 6.25 again.
                taxes.FindForm().Close();

                var again = Gui.Open<TaxesForm>("taxes");
                source = again.Field<BindingSource>("taxBindingSource");
                Gui.WaitFor(() => source.Count == 2);
                Assert.Equal(6.25m, ((Tax)source[1]).Percent);

                var grid = again.Field<DataGridView>("dataGridView1");
                // The kind is chosen through the grid's combo box, as a user would, and the box
                // first shows kind 2's label.
                grid.CurrentCell = grid.Rows[1].Cells[again.Field<DataGridViewComboBoxColumn>("kindDataGridViewTextBoxColumn").Index];
                grid.BeginEdit(true);
                var combo = (ComboBox)grid.EditingControl;
                Assert.Equal("Наложеный с вычитанием", combo.Text);
                combo.SelectedValue = TaxKind.НаложеныйДоб;
                grid.EndEdit();
                again.OnOK();
                // Only the kind changes on the device, to 1, and the rate value is sent back
                // unchanged.
                Assert.Equal(1, emulator.Device.Taxes['Б'].Kind);
                Assert.Equal(625000000, emulator.Device.Taxes['Б'].Value);
                Assert.Equal(TaxKind.НаложеныйДоб, main.FR.TaxesConfig.Single(t => t.Letter == TaxLetter.Б).Kind);
            });
        }

        [Fact]
        public void Clock_shows_the_device_time_and_sets_a_typed_or_the_PC_time()
        {
            Gui.WithMainForm(new Device(), (main, emulator) => {
                var clock = Gui.Open<Часы>("clock");
                // The device time is filled in asynchronously.
                Gui.WaitFor(() => clock.Field<TextBox>("textBoxDeviceTime").Text != "");

                // 9:05 is accepted without a leading zero, while 25:00 is refused as an invalid
                // time.
                clock.Field<TextBox>("textBox2").Text = "9:05";
                clock.OnOK();
                Assert.Equal("09:05", emulator.Device.Now.ToString("HH:mm"));

                clock.Field<TextBox>("textBox2").Text = "25:00";
                Assert.Equal("Недопустимое время", Assert.Throws<InvalidOperationException>(() => clock.OnOK()).Message);

                // The second radio button sends the PC's time, so the device clock ends up within
                // about a minute of it.
                clock.Field<RadioButton>("radioButton2").Checked = true;
                clock.OnOK();
                Assert.True(Math.Abs((emulator.Device.Now - DateTime.Now).TotalMinutes) < 1.1);
            });
        }

        [Fact]
        public void Registration_is_sent_in_the_new_layout_and_prefilled_next_time()
        {
            Gui.WithMainForm(new Device(), (main, emulator) => {
                var form = Gui.Open<Регистрация>("Регистрация");
                form.Field<TextBox>("textBox1").Text = "1234567890";
                form.Field<TextBox>("textBox2").Text = "77";
                form.Field<TextBox>("textBox3").Text = "123456789012";
                // The address lines are held in a private array whose elements expose a Value
                // property, set here by reflection.
                var lines = (Array)form.Field<object>("list");
                lines.GetValue(0).GetType().GetProperty("Value").SetValue(lines.GetValue(0), "ТОВ Тест");
                lines.GetValue(1).GetType().GetProperty("Value").SetValue(lines.GetValue(1), "вул. Тестова, 1");
                lines.GetValue(2).GetType().GetProperty("Value").SetValue(lines.GetValue(2), "Київ");
                // Saving the text makes the next open prefill the fields. After the device's
                // address is cleared, OK on the prefilled form sends the three lines again.
                form.Field<CheckBox>("checkBoxSaveText").Checked = true;
                form.OnOK();
                Assert.Equal("1234567890", emulator.Device.FiscalNumber);
                Assert.Equal(new[] { "ТОВ Тест", "вул. Тестова, 1", "Київ" }, emulator.Device.Address);
                // The tree shows the fiscal number only after the cached data is reloaded.
                main.FR.Reload();
                Assert.Contains("Фискальный номер: 1234567890", Gui.TreeText(main));

                emulator.Device.Address.Clear();
                var again = Gui.Open<Регистрация>("Регистрация");
                Assert.Equal("123456789012", again.Field<TextBox>("textBox3").Text);
                again.OnOK();
                Assert.Equal(new[] { "ТОВ Тест", "вул. Тестова, 1", "Київ" }, emulator.Device.Address);
            });
        }

        [Fact]
        public void Registration_of_an_older_model_takes_two_lines_of_18()
        {
            Gui.WithMainForm(new Device("M301"), (main, emulator) => {
                var form = Gui.Open<Регистрация>("Регистрация");
                form.Field<TextBox>("textBox1").Text = "1";
                // An M301 takes the address as two text boxes instead of the line list.
                form.Field<TextBox>("textBox4").Text = "ТОВ Тест";
                form.Field<TextBox>("textBox5").Text = "Київ";
                form.OnOK();
                Assert.Equal(new[] { "ТОВ Тест", "Київ" }, emulator.Device.Address);
            });
        }
    }
}
