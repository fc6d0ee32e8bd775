using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Brivato;
using System.Linq.Expressions;
using Helpers;
using NLog;

namespace SC
{
	[FormName("taxes")]
	public partial class TaxesForm : EntitledUserControl
	{
		static readonly Logger logger = LogManager.GetCurrentClassLogger();

		public TaxesForm()
		{
			InitializeComponent();
			// если обнаружится сбой при получении значения ячейки, то не вызовится исключение, а значения ячейки останется -1
			dataGridView1.DataError += (o, e) =>
			{
				e.ThrowException = false;
			};
			// Нужно, чтобы тип именно записывался, а показывался как надо
			kindDataGridViewTextBoxColumn.DisplayMember = "Value";
			kindDataGridViewTextBoxColumn.ValueMember = "Key";
			kindDataGridViewTextBoxColumn.DataSource = new Dictionary<TaxKind, string>
			{
				{TaxKind.Вложеный, "Вложеный"},
				{TaxKind.НаложеныйДоб, "Наложеный с добавлением"},
				{TaxKind.НаложеныйВыч, "Наложеный с вычитанием"},
			}.ToList();
			dataGridView1.RowTemplate.Height = 25;
			percentDataGridViewTextBoxColumn.Before = 2;
			percentDataGridViewTextBoxColumn.After = 2;
			ParentChanged += TaxesForm_ParentChanged;

			if (Mono.Detected)
			{
				kindDataGridViewTextBoxColumn.Width = 200;
				kindDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
				programmedDataGridViewTextBoxColumn.Width = 100;
				programmedDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
				Mono.Костыли.Применить(kindDataGridViewTextBoxColumn);
			}
		}
        /// <summary>
        /// Переносит кнопки "новая схема" и "удалить" на общую панель, если контрол вставлен в форму.
        /// </summary>
		private void TaxesForm_ParentChanged(object sender, EventArgs e)
		{
			// The buttons move to the host form's panel, so they are no longer children of this
			// control.
			if (TopLevelControl is UserControlHostForm c)
			{
				button1.Parent = c.flowLayoutPanel1;
				button2.Parent = c.flowLayoutPanel1;
			}
		}
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (FR.БензиноваяКасса)
			{
				// The cast relies on the column source being the List built by ToList in the
				// constructor.
				var l = (IList<KeyValuePair<TaxKind, string>>)kindDataGridViewTextBoxColumn.DataSource;
				l.Add(TaxKind.ВложеныйЗаЕдКол, "Вложеный за единицу ГСМ");
				l.Add(TaxKind.НаложеныйЗаЕдКол, "Наложеный за единицу ГСМ");
			}
		}

		[Operation("Загрузка конфигурации налогообложения")]
		void load_taxes()
		{
			// Copies: the grid edits them, and the register's own list changes only when OK has
			// written them.
			var taxes = FR.TaxesConfig.Select(t => Clone.Instance(t)).ToList();

			taxBindingSource.DataSource = taxes;

			// Without overlay-tax support, the kind stays fixed at what the device reports.
			if ((FR.Поддерживает_наложеные_налоги == false) == true)
			{
				kindDataGridViewTextBoxColumn.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
				kindDataGridViewTextBoxColumn.ReadOnly = true;
			}

			// ККМ отказывается работать с налогом схемы З. Было показано, что команда
			// NNAM03ЗАЛОГ отстреливается ошибкой SOFTREPL.
			if (FR.Model.In(Model.M303, Model.M304))
			{
				// селектор не умеет пропускать значения по определённым условиям, 
				// поэтому первый FirstOrDefault

				var z_row =
					(from row in dataGridView1.Rows.OfType<DataGridViewRow>()
					 where row.DataBoundItem is Tax
					 where ((Tax)row.DataBoundItem).Letter == TaxLetter.З
					 select row)
					.FirstOrDefault();

				if (z_row != null)
				{
					// On these models the Z row cannot be edited at all.
					z_row.ReadOnly = true;
					var cell = (DataGridViewComboBoxCell)z_row.Cells[kindDataGridViewTextBoxColumn.Index];
					cell.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
				}
			}

			// The snapshot is taken after binding, so later edits are compared with the values
			// read from the device.
			CT.Remember(taxes);
		}

		internal override void OnOK()
		{
			var changed =
				from i in this.CT.Changed
				select i;
			// Schemes with no Programmed value are sent even if the tracker saw no edit, so newly
			// added rows reach the device.
			var programmed =
				from i in taxBindingSource.DataSource.toType<IEnumerable<Tax>>()
				where i.Programmed.HasValue == false
				select i;
			var array = (from i in changed.Concat(programmed) select i).Distinct().ToArray();
			if (array.Any())
			{
				apply_changes(array);
			}
			else { }
		}

		[Operation("Применение изменений")]
		void apply_changes(Tax[] changed)
		{
			BackgroundOperation
				.Run(() =>
				{
					foreach (var c in changed)
					{
						try
						{
							switch (c.Kind)
							{
								case TaxKind.Вложеный:
								case TaxKind.НаложеныйДоб:
								case TaxKind.НаложеныйВыч:
									// Percents finer than hundredths are refused, because the cast
									// below truncates. For example, 12.345 would become 1234 and
									// the device would get 12.34.
									if (c.Percent % 0.01m != 0)
									{
										throw new InvalidOperationException("Недопустимое значение налогообложения: " + c.Percent.ToString("0.########"));
									}
									else { }

									// The rate is sent in hundredths as four digits. For example,
									// 20% becomes 2000 and 7.5% becomes 0750, after the letter and
									// the numeric kind.
									FR.Command("NALG{0}{1}{2:D4}".FormatWith(c.Letter, (int)c.Kind, (int)(c.Percent * 100)));
									break;

								case TaxKind.ВложеныйЗаЕдКол:
								case TaxKind.НаложеныйЗаЕдКол:
									// Per-unit kinds are scaled by 10^8 into ten digits. For
									// example, 1.5 becomes 0150000000; extra decimals beyond eight
									// are truncated by the cast.
									FR.Command("NALG{0}{1}{2:D10}".FormatWith(c.Letter, (int)c.Kind, (long)(c.Percent * 100000000)));
									break;

								default:
									throw new InvalidOperationException("Неподдерживаемый тип налогообложения");
							}
						}
						catch (Brivato.EKKR.EkkrOperationErrorException x)
						{
							// A lone SOFTREPL error is ignored and the loop goes on to the name
							// command. Any other device error stops the remaining schemes and
							// skips the reload.
							if (
								// количество ошибок равно единице
								x.Response.Errors.Count == 1 &&
								// ошибка равна SOFTREPL
								x.Response.Errors[0].Text == "SOFTREPL"
							)
							{
								// не выводим ошибку, если ФР сообщает, что данная схема НО уже запрограммирована 
							}
							else
							{
								throw;
							}
						}
						// The name is sent even when the tax command was ignored. It is forced to
						// 19 characters, the same limit as the name column input.
						FR.Command("NNAM{0}{1}".FormatWith(c.Letter, c.Name.ForceLength(19)));
					}
					// The configuration is reloaded only when every command above succeeded.
					FR.ReloadTaxesConfig();
				});
		}

		private void taxBindingSource_AddingNew(object sender, System.ComponentModel.AddingNewEventArgs e)
		{
			var bindingList = sender.toType<BindingSource>().DataSource.toType<List<Tax>>();

			var letters_in_use = bindingList.Select(i => i.Letter);
			// Letters are the eight values 0..7, and a new scheme always takes the lowest free
			// one.
			var all_letters = Enumerable.Range(0, 8).Select(i => (TaxLetter)i);
			var letters_free = all_letters.Except(letters_in_use).ToArray();

			if (letters_free.Any())
			{
				e.NewObject = new Tax { Letter = letters_free.First() };
			}
			else
			{
				throw new InvalidOperationException("Невозможно добавить новую схему налогообложения, достигнуто максимальное количество схем");
			}
		}

		private void button1_Click(object sender, EventArgs e)
		{
			// сначала добавить
			this.taxBindingSource.AddNew();
			// потом в редактирование ячейки name
			try
			{
				this.dataGridView1.CurrentCell = dataGridView1.CurrentRow.Cells[nameDataGridViewTextBoxColumn.Index];
				this.dataGridView1.BeginEdit(true);
			}
			catch
			{
				// Специально проглатываем, потому что иногда вылетает.
			}
		}

		private void taxBindingSource_ListChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
		{
			// This keeps adding disabled once all eight letters are in use, matching the limit in
			// AddingNew.
			button1.Enabled = taxBindingSource.Count < 8;
		}

		private void button2_Click(object sender, EventArgs e)
		{
			var tax = taxBindingSource.Current as Tax;
			// Only schemes without a Programmed value can be removed; the same rule enables the
			// button in CurrentChanged.
			if (tax != null && tax.Programmed.HasValue == false)
			{
				taxBindingSource.RemoveCurrent();
			}
			else { }
		}

		private void taxBindingSource_CurrentChanged(object sender, EventArgs e)
		{
			var tax = taxBindingSource.Current as Tax;
			button2.Enabled = tax != null && tax.Programmed.HasValue == false;
		}

		private void TaxesForm_Load(object sender, EventArgs e)
		{
			// загрузка предполагает SelectionChanged
			this.BeginInvokeAction(this.load_taxes);
		}

        /// <summary>
        /// В Mono не отображаются корректно значения в ячейке combobox. Исправляется добавлением обработки в cell formatting, который преобразует отображаемое значения из значения enum'а в строковое.
        /// </summary>
		private void dataGridView1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			if (Mono.Detected)
			{
				if (e.Value is TaxKind && e.DesiredType == typeof(string))
				{
					switch ((TaxKind)e.Value)
					{
						case TaxKind.Вложеный:
							e.Value = "Вложеный";
							e.FormattingApplied = true;
							break;
						case TaxKind.НаложеныйДоб:
							e.Value = "Наложеный с добавлением";
							e.FormattingApplied = true;
							break;
						case TaxKind.НаложеныйВыч:
							e.Value = "Наложеный с вычитанием";
							e.FormattingApplied = true;
							break;
						case TaxKind.ВложеныйЗаЕдКол:
							e.Value = "Вложеный за единицу количества";
							e.FormattingApplied = true;
							break;
						case TaxKind.НаложеныйЗаЕдКол:
							e.Value = "Наложеный за единицу количества";
							e.FormattingApplied = true;
							break;
					}
				}
			}
		}

        /// <summary>
        /// Only logs. Under Mono the kind column's cells turn the chosen text back into its kind
        /// themselves (Mono.Костыли).
        /// </summary>
		private void dataGridView1_CellParsing(object sender, DataGridViewCellParsingEventArgs e)
		{
			logger.Debug("dataGridView1_CellParsing[{0},{1}]{{value={2}}}", e.ColumnIndex, e.RowIndex, e.Value);
		}

        /// <summary>
        /// При смене выбраной ячейки меняется максимальное количество ввода знаков после запятой для процента (8 для ГСМ и 2 для всех остальных)
        /// </summary>
		private void dataGridView1_CellEnter(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex >= 0 && e.ColumnIndex == percentDataGridViewTextBoxColumn.Index)
			{
				var row = dataGridView1.Rows[e.RowIndex];
				var rowTax = (Tax)row.DataBoundItem;
				var cell = (Controls.DataGridViewDecimalTextBoxCell)dataGridView1[e.ColumnIndex, e.RowIndex];
				switch (rowTax.Kind)
				{
					case TaxKind.Вложеный:
					case TaxKind.НаложеныйДоб:
					case TaxKind.НаложеныйВыч:
						// Two decimals match the hundredths scale used when writing these kinds.
						cell.A = 2;
						break;

					case TaxKind.ВложеныйЗаЕдКол:
					case TaxKind.НаложеныйЗаЕдКол:
						// Eight decimals match the 10^8 scale used for per-unit kinds.
						cell.A = 8;
						break;
				}
			}
			else { }
		}

	}
}
