using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Linq;
using System.Windows.Forms;

namespace SC
{
    /// <summary>What differs when the console runs under Mono.</summary>
    static class Mono
    {
        public static readonly bool Detected = Type.GetType("Mono.Runtime") != null;

        /// <summary>True on the thread that runs the main window.</summary>
        public static bool IsGuiThread
        {
            get
            {
                var main = MainForm.Instance;
                return main != null && !main.InvokeRequired;
            }
        }

        /// <summary>
        /// Work-arounds for Mono's Windows Forms, applied to the main window's tree and menu, to
        /// the settings and to each screen opened by name.
        /// </summary>
        public static class Костыли
        {
            public static void Применить(TreeView tv)
            {
            }

            /// <summary>
            /// Mono runs a menu shortcut before it dispatches the key, outside the guard that raises
            /// Application.ThreadException, so an exception in the item's action ends the program.
            /// The shortcuts are taken off the items (their text stays) and handled in the
            /// window's KeyDown, which runs inside that guard.
            /// </summary>
            public static void Применить(MenuStrip menu)
            {
                var form = menu.FindForm();
                form.KeyPreview = true;
                foreach (var item in menu_items(menu.Items).Where(i => i.ShortcutKeys != Keys.None))
                {
                    var keys = item.ShortcutKeys;
                    item.ShortcutKeyDisplayString = TypeDescriptor.GetConverter(typeof(Keys)).ConvertToString(keys);
                    item.ShortcutKeys = Keys.None;
                    form.KeyDown += (o, e) =>
                    {
                        if (e.KeyData == keys && item.Enabled)
                        {
                            e.Handled = true;
                            item.PerformClick();
                        }
                    };
                }
            }

            static IEnumerable<ToolStripMenuItem> menu_items(ToolStripItemCollection items)
            {
                foreach (var item in items.OfType<ToolStripMenuItem>())
                {
                    yield return item;
                    foreach (var child in menu_items(item.DropDownItems))
                        yield return child;
                }
            }

            /// <summary>
            /// Mono saves a setting that still holds its default as an empty value, which a string
            /// setting reads back after a restart. Each value is set to itself before saving.
            /// </summary>
            public static void Применить(ApplicationSettingsBase settings)
            {
                settings.SettingsSaving += (o, e) =>
                {
                    foreach (SettingsProperty p in settings.Properties)
                        settings[p.Name] = settings[p.Name];
                };
            }

            /// <summary>
            /// Mono's combo column shows a value as it is, not as its item's DisplayMember; its
            /// editor starts on the first item, not on the cell's value; and the chosen text is
            /// parsed with the value type's converter, without CellParsing. Its cells are made
            /// ones that map the value to its text and back through the column's DataSource.
            /// </summary>
            public static void Применить(DataGridViewComboBoxColumn column)
            {
                column.CellTemplate = new ComboBoxCell
                {
                    DataSource = column.DataSource,
                    DisplayMember = column.DisplayMember,
                    ValueMember = column.ValueMember,
                };
            }

            class ComboBoxCell : DataGridViewComboBoxCell
            {
                object item(string member, object value)
                {
                    return ((IEnumerable)DataSource).Cast<object>().FirstOrDefault(i => Equals(get(i, member), value));
                }

                static object get(object item, string member)
                {
                    return TypeDescriptor.GetProperties(item)[member].GetValue(item);
                }

                protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
                    TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
                {
                    var i = item(ValueMember, value);
                    return i != null ? get(i, DisplayMember)
                        : base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
                }

                public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle,
                    TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
                {
                    var i = item(DisplayMember, formattedValue);
                    return i != null ? get(i, ValueMember)
                        : base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
                }

                public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
                {
                    base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
                    ((ComboBox)DataGridView.EditingControl).SelectedValue = GetValue(rowIndex);
                }
            }

            /// <summary>
            /// Mono's grid takes a bound list's properties from its first item's type, so a first row
            /// of a derived type moves the columns onto its properties and the other rows fail. This
            /// list names the properties of T whatever its items are.
            /// </summary>
            public class TypedBindingList<T> : BindingList<T>, ITypedList
            {
                public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
                {
                    return TypeDescriptor.GetProperties(typeof(T));
                }

                public string GetListName(PropertyDescriptor[] listAccessors)
                {
                    return typeof(T).Name;
                }
            }

            public static void Применить(Control control, string formName)
            {
            }
        }
    }
}
