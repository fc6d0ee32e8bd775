/*
 * A form for entering registration data that builds an "INSP" command string of fixed-width fields
 * and passes it to FR.CommandNice. Preinit picks the layout from FR.Model.IsNew(): either the
 * four-row grid bound to list, or the two name and address boxes. When SaveINSP is set, Preinit
 * also fills the fields from the saved settings. OnOK writes the fields back to settings in the
 * same newline-joined form that Preinit splits, then formats the command for the active layout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Helpers;

namespace SC.Controls
{
	[FormName("Регистрация")]
	public class Регистрация : EntitledUserControl, IPreinit
	{
		/// <summary>
		/// Wraps a string in a settable Value property so the grid can bind and edit it. The
		/// implicit conversion from T lets the list below be written as plain strings.
		/// </summary>
		class holder<T>
		{
			/// <summary>
			/// Each conversion creates a new holder, so assigning a string to a list slot would
			/// replace the object the grid is bound to; Preinit sets Value instead.
			/// </summary>
			public static implicit operator holder<T>(T v)
			{
				return new holder<T>(){ Value = v };
			}

			/// <summary>
			/// A null holder throws NullReferenceException here.
			/// </summary>
			public static implicit operator T(holder<T> v)
			{
				return v.Value;
			}
			public T Value { get; set; }
		}

		private IContainer components = null;
		private Label label1;
		private TextBox textBox1;
		private Label label2;
		private Label label3;
		private Label label4;
		private TextBox textBox2;
		private TextBox textBox3;
		private FlowLayoutPanel flowLayoutPanel1;
		private DataGridView dataGridView1;
		private DataGridViewTextBoxColumn Column1;
		private Label label5;
		private TextBox textBox4;
		private Label label6;
		private TextBox textBox5;
		private CheckBox checkBox1;
		private CheckBox checkBoxSaveText;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Controls stack top-down in a panel capped at 400 pixels wide; the text box MaxLength
		/// values match the command field widths used in OnOK.
		/// </summary>
		private void InitializeComponent()
		{
			DataGridViewCellStyle headerStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();
			this.flowLayoutPanel1 = new FlowLayoutPanel();
			this.label1 = new Label();
			this.textBox1 = new TextBox();
			this.label2 = new Label();
			this.textBox2 = new TextBox();
			this.label3 = new Label();
			this.textBox3 = new TextBox();
			this.label4 = new Label();
			this.dataGridView1 = new DataGridView();
			this.Column1 = new DataGridViewTextBoxColumn();
			this.label5 = new Label();
			this.textBox4 = new TextBox();
			this.label6 = new Label();
			this.textBox5 = new TextBox();
			this.checkBox1 = new CheckBox();
			this.checkBoxSaveText = new CheckBox();
			this.flowLayoutPanel1.SuspendLayout();
			((ISupportInitialize)(this.dataGridView1)).BeginInit();
			this.SuspendLayout();
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.AutoSize = true;
			this.flowLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.flowLayoutPanel1.Controls.Add(this.label1);
			this.flowLayoutPanel1.Controls.Add(this.textBox1);
			this.flowLayoutPanel1.Controls.Add(this.label2);
			this.flowLayoutPanel1.Controls.Add(this.textBox2);
			this.flowLayoutPanel1.Controls.Add(this.label3);
			this.flowLayoutPanel1.Controls.Add(this.textBox3);
			this.flowLayoutPanel1.Controls.Add(this.label4);
			this.flowLayoutPanel1.Controls.Add(this.dataGridView1);
			this.flowLayoutPanel1.Controls.Add(this.label5);
			this.flowLayoutPanel1.Controls.Add(this.textBox4);
			this.flowLayoutPanel1.Controls.Add(this.label6);
			this.flowLayoutPanel1.Controls.Add(this.textBox5);
			this.flowLayoutPanel1.Controls.Add(this.checkBox1);
			this.flowLayoutPanel1.Controls.Add(this.checkBoxSaveText);
			this.flowLayoutPanel1.Dock = DockStyle.Fill;
			this.flowLayoutPanel1.FlowDirection = FlowDirection.TopDown;
			this.flowLayoutPanel1.Location = new Point(5, 5);
			this.flowLayoutPanel1.MaximumSize = new Size(400, 0);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new Size(400, 484);
			this.flowLayoutPanel1.TabIndex = 8;
			this.flowLayoutPanel1.WrapContents = false;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new Font("Arial", 7F);
			this.label1.Location = new Point(3, 0);
			this.label1.MaximumSize = new Size(400, 0);
			this.label1.Name = "label1";
			this.label1.Size = new Size(265, 15);
			this.label1.TabIndex = 4;
			this.label1.Text = "Фискальный (регистрационный) номер ЭККР";
			this.label1.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// textBox1
			// 
			this.textBox1.Location = new Point(3, 18);
			this.textBox1.MaxLength = 10;
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new Size(395, 27);
			this.textBox1.TabIndex = 0;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new Font("Arial", 7F);
			this.label2.Location = new Point(3, 58);
			this.label2.Margin = new Padding(3, 10, 3, 0);
			this.label2.MaximumSize = new Size(400, 0);
			this.label2.Name = "label2";
			this.label2.Size = new Size(393, 15);
			this.label2.TabIndex = 5;
			this.label2.Text = "Код «ЄДРПОУ» / код «ДРФО» / номер и серия паспорта владельца ";
			this.label2.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// textBox2
			// 
			this.textBox2.Location = new Point(3, 76);
			this.textBox2.MaxLength = 10;
			this.textBox2.Name = "textBox2";
			this.textBox2.Size = new Size(395, 27);
			this.textBox2.TabIndex = 1;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Font = new Font("Arial", 7F);
			this.label3.Location = new Point(3, 116);
			this.label3.Margin = new Padding(3, 10, 3, 0);
			this.label3.MaximumSize = new Size(400, 0);
			this.label3.Name = "label3";
			this.label3.Size = new Size(383, 15);
			this.label3.TabIndex = 6;
			this.label3.Text = "Индивидуальный налоговый номер плательщика НДС владельца";
			this.label3.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// textBox3
			// 
			this.textBox3.Location = new Point(3, 134);
			this.textBox3.MaxLength = 12;
			this.textBox3.Name = "textBox3";
			this.textBox3.Size = new Size(395, 27);
			this.textBox3.TabIndex = 2;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Font = new Font("Arial", 7F);
			this.label4.Location = new Point(3, 174);
			this.label4.Margin = new Padding(3, 10, 3, 0);
			this.label4.Name = "label4";
			this.label4.Size = new Size(317, 15);
			this.label4.TabIndex = 7;
			this.label4.Text = "Наименование и адрес владельца или торговой точки";
			this.label4.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// dataGridView1
			// 
			this.dataGridView1.AllowUserToAddRows = false;
			this.dataGridView1.AllowUserToDeleteRows = false;
			this.dataGridView1.AllowUserToResizeColumns = false;
			this.dataGridView1.AllowUserToResizeRows = false;
			this.dataGridView1.BackgroundColor = SystemColors.Window;
			this.dataGridView1.BorderStyle = BorderStyle.Fixed3D;
			this.dataGridView1.CellBorderStyle = DataGridViewCellBorderStyle.None;
			headerStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			headerStyle.BackColor = SystemColors.Window;
			headerStyle.Font = new Font("Arial", 10.2F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
			headerStyle.ForeColor = SystemColors.WindowText;
			headerStyle.SelectionBackColor = SystemColors.Window;
			headerStyle.SelectionForeColor = SystemColors.WindowText;
			headerStyle.WrapMode = DataGridViewTriState.True;
			this.dataGridView1.ColumnHeadersDefaultCellStyle = headerStyle;
			this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.dataGridView1.ColumnHeadersVisible = false;
			this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] { this.Column1 });
			cellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			cellStyle.BackColor = SystemColors.Window;
			cellStyle.Font = new Font("Arial", 10.2F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
			cellStyle.ForeColor = SystemColors.ControlText;
			cellStyle.SelectionBackColor = SystemColors.Window;
			cellStyle.SelectionForeColor = SystemColors.ControlText;
			cellStyle.WrapMode = DataGridViewTriState.False;
			this.dataGridView1.DefaultCellStyle = cellStyle;
			this.dataGridView1.Dock = DockStyle.Fill;
			this.dataGridView1.EditMode = DataGridViewEditMode.EditOnEnter;
			this.dataGridView1.GridColor = SystemColors.AppWorkspace;
			this.dataGridView1.Location = new Point(3, 192);
			this.dataGridView1.MultiSelect = false;
			this.dataGridView1.Name = "dataGridView1";
			this.dataGridView1.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
			this.dataGridView1.RowHeadersVisible = false;
			this.dataGridView1.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.dataGridView1.RowTemplate.Height = 24;
			this.dataGridView1.SelectionMode = DataGridViewSelectionMode.CellSelect;
			this.dataGridView1.Size = new Size(395, 115);
			this.dataGridView1.TabIndex = 8;
			this.dataGridView1.DataError += new DataGridViewDataErrorEventHandler(this.dataGridView1_DataError);
			// 
			// Column1
			// 
			this.Column1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.Column1.HeaderText = "Column1";
			this.Column1.MaxInputLength = 43;
			this.Column1.Name = "Column1";
			this.Column1.SortMode = DataGridViewColumnSortMode.NotSortable;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Font = new Font("Arial", 7F);
			this.label5.Location = new Point(3, 320);
			this.label5.Margin = new Padding(3, 10, 3, 0);
			this.label5.Name = "label5";
			this.label5.Size = new Size(254, 15);
			this.label5.TabIndex = 9;
			this.label5.Text = "Наименование владельца (торговой точки)";
			// 
			// textBox4
			// 
			this.textBox4.Location = new Point(3, 338);
			this.textBox4.MaxLength = 18;
			this.textBox4.Name = "textBox4";
			this.textBox4.Size = new Size(395, 27);
			this.textBox4.TabIndex = 10;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Font = new Font("Arial", 7F);
			this.label6.Location = new Point(3, 378);
			this.label6.Margin = new Padding(3, 10, 3, 0);
			this.label6.Name = "label6";
			this.label6.Size = new Size(201, 15);
			this.label6.TabIndex = 11;
			this.label6.Text = "Адрес владельца (торговой точки)";
			// 
			// textBox5
			// 
			this.textBox5.Location = new Point(3, 396);
			this.textBox5.MaxLength = 18;
			this.textBox5.Name = "textBox5";
			this.textBox5.Size = new Size(395, 27);
			this.textBox5.TabIndex = 12;
			// 
			// checkBox1
			// 
			this.checkBox1.AutoSize = true;
			this.checkBox1.Location = new Point(3, 429);
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.Size = new Size(226, 23);
			this.checkBox1.TabIndex = 13;
			this.checkBox1.Text = "Выравнивание по центру";
			this.checkBox1.UseVisualStyleBackColor = true;
			this.checkBox1.CheckedChanged += new EventHandler(this.checkBox1_CheckedChanged);
			// 
			// checkBoxSaveText
			// 
			this.checkBoxSaveText.AutoSize = true;
			this.checkBoxSaveText.Location = new Point(3, 458);
			this.checkBoxSaveText.Name = "checkBoxSaveText";
			this.checkBoxSaveText.Size = new Size(267, 23);
			this.checkBoxSaveText.TabIndex = 14;
			this.checkBoxSaveText.Text = "Запомнить введённые данные";
			this.checkBoxSaveText.UseVisualStyleBackColor = true;
			// 
			// Регистрация
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.AutoSize = true;
			this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.Controls.Add(this.flowLayoutPanel1);
			this.Font = new Font("Arial", 10.2F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
			this.Name = "Регистрация";
			this.Padding = new Padding(5);
			this.Size = new Size(410, 494);
			this.Title = "Регистрация ЭККР";
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			((ISupportInitialize)(this.dataGridView1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// The grid has exactly these four rows because it cannot add or delete rows. Saved lines
		/// beyond four are dropped on reload.
		/// </summary>
		private holder<string>[] list = new holder<string>[] { "", "", "", "" };
		/// <summary>
		/// With AutoGenerateColumns off, only Column1 is shown, and it reads and writes each
		/// holder's Value.
		/// </summary>
		public Регистрация()
		{
			InitializeComponent();
			dataGridView1.AutoGenerateColumns = false;
			Column1.DataPropertyName = "Value";
			dataGridView1.DataSource = list;
			if (Mono.Detected)
				this.Load += (a, b) => flowLayoutPanel1.AutoSizeMode = this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		}

		static SC.Properties.Settings settings { get { return SC.Properties.Settings.Default; } }

		[Operation("Занесение регистрационной информации")]
		internal override void OnOK()
		{
			// This is stored even when unchecked, so unchecking turns off prefill but keeps the
			// old values.
			settings.SaveINSP = checkBoxSaveText.Checked;

			if (settings.SaveINSP)
			{
				settings.ФискальныйНомер = textBox1.Text;
				settings.КодВладельца = textBox2.Text;
				settings.ИНН = textBox3.Text;

				// Blank grid lines are dropped before joining, so later lines move up: rows "A",
				// "", "B", "" are saved as "A" newline "B", and on reload "B" appears in row 2.
				if (FR.Model.IsNew())
				{
					var names = list
						.Select(line => line.Value)
						.Where(s => !s.IsNullOrEmptyOrSpaces());
					settings.Название_и_адрес = names.Join(Environment.NewLine);
				}
				else
					settings.Название_и_адрес = "{0}{1}{2}".FormatWith(textBox4.Text, Environment.NewLine, textBox5.Text);
			}

			// Save runs even when nothing else changed so that the SaveINSP flag set above
			// persists.
			settings.Save();
			if (FR.Model.IsNew())
			{
				// The query is lazy; checkBox1.Checked and the grid values are read when Join runs
				// on the next line.
				var lines =
					list.Select(line => line.Value)
						.Where(s => !s.IsNullOrEmptyOrSpaces())
						.Select(s => s.ForceLength(43, checkBox1.Checked));

				var address = lines.Join("");
				// Field widths follow the MaxLength values: 10, 10, 12, then address lines of 43.
				// If every line is blank, the address part is 36 spaces.
				var command = "INSP{0}{1}{2}{3}"
					.FormatWith(textBox1.Text.ForceLength(10),
								textBox2.Text.ForceLength(10),
								textBox3.Text.ForceLength(12),
								address.PadRight(36));
				FR.CommandNice(command);
			}
			else
			{
				// Older models get five fixed fields, with the name and address each limited to 18
				// characters, the same as the text boxes.
				var command = "INSP{0}{1}{2}{3}{4}"
					.FormatWith(textBox1.Text.ForceLength(10),
								textBox2.Text.ForceLength(10),
								textBox3.Text.ForceLength(12),
								textBox4.Text.ForceLength(18),
								textBox5.Text.ForceLength(18));
				FR.CommandNice(command);
			}
		}


		private void dataGridView1_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			// Bad cell input is discarded instead of raising an exception.
			e.ThrowException = false;
			e.Cancel = true;
		}

		
		/// <summary>
		/// Shows only the controls that OnOK reads for the current model, then restores saved input
		/// when SaveINSP is set.
		/// </summary>
		void IPreinit.Preinit()
		{
			if (FR.Model.IsNew())
			{
				label4.Visible = true;
				dataGridView1.Visible = true;
				label5.Visible = false;
				textBox4.Visible = false;
				label6.Visible = false;
				textBox5.Visible = false;
				checkBox1.Visible = true;
			}
			else
			{
				label4.Visible = false;
				dataGridView1.Visible = false;
				label5.Visible = true;
				textBox4.Visible = true;
				label6.Visible = true;
				textBox5.Visible = true;
				checkBox1.Visible = false;
			}
			checkBoxSaveText.Checked = settings.SaveINSP;
			if (settings.SaveINSP)
			{
				textBox1.Text = settings.ФискальныйНомер;
				textBox2.Text = settings.КодВладельца;
				textBox3.Text = settings.ИНН;
				// StringSplitOptions.None keeps empty entries, so the saved line positions map
				// onto grid rows unchanged.
				var lines = settings.Название_и_адрес.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
				if (FR.Model.IsNew())
				{
					// If fewer lines are saved than there are rows, the remaining rows keep their
					// current values.
					for (int i = 0; i < Math.Min(list.Length, lines.Length); i++)
						list[i].Value = lines[i];
					// Setting the same array again would not refresh the grid, so it is detached
					// first (with null: Mono's grid cannot bind to a Type). Under Mono the first
					// cell is already being edited, and detaching would write its empty editor
					// over the first line.
					if (Mono.Detected)
						dataGridView1.CancelEdit();
					dataGridView1.DataSource = null;
					dataGridView1.DataSource = list;
				}
				else
				{
					// Only the first two saved lines are used here; any further lines are ignored.
					if (lines.Length >= 1)
						textBox4.Text = lines[0];
					if (lines.Length >= 2)
						textBox5.Text = lines[1];
				}
			}
		}

		/// <summary>
		/// This changes only the displayed alignment; OnOK reads checkBox1.Checked separately when
		/// it formats the lines.
		/// </summary>
		private void checkBox1_CheckedChanged(object sender, EventArgs e)
		{
			var checkBox = sender as CheckBox;
			var v = checkBox.Checked ? DataGridViewContentAlignment.MiddleCenter : DataGridViewContentAlignment.MiddleLeft;
			foreach (DataGridViewRow item in dataGridView1.Rows)
				item.Cells[0].Style.Alignment = v;
		}
	}
}
