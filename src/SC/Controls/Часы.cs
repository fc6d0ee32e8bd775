/*
 * A user control that shows a device clock and sets it. After Load, a thread-pool timer sends the
 * GETD query each second, parses the reply and puts it in the read-only box. The radio buttons
 * choose whether OnOK sends a typed HH:MM or the PC's current hour and minute in a CTIM command.
 * The timer is disposed when its owning form closes, or by its own callback once the control is
 * disposed.
 */
using System;
using System.Windows.Forms;
using SC;
using Helpers;
using System.Diagnostics.CodeAnalysis;

using System.ComponentModel;
using NLog.Fluent;
using NLog;

namespace SC.Controls
{
	[FormName("clock")]
	public class Часы : EntitledUserControl
	{
		public Часы()
		{
			InitializeComponent();
			// The initial state is set before the handler is attached, so it doesn't run during
			// construction. Only radioButton2 is subscribed, but switching either button flips its
			// Checked, so one handler covers both directions.
			radioButton1.Checked = true;
			radioButton2.CheckedChanged += radioButton2_CheckedChanged;
			// Created without a due time, so it stays idle until Load starts it.
			timer = new System.Threading.Timer(ontimer);
			// On Mono under Unix, the label of the second option reads "Linux" instead of
			// "Windows".
			if (Mono.Detected && Environment.OSVersion.Platform == System.PlatformID.Unix)
				radioButton2.Text = radioButton2.Text.Replace("Windows", "Linux");
		}

		readonly System.Threading.Timer timer;

		static readonly Logger logger = LogManager.GetCurrentClassLogger();

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TextBox textBox2;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
		private System.Windows.Forms.TextBox textBoxDeviceTime;
		private System.Windows.Forms.RadioButton radioButton1;
		private System.Windows.Forms.RadioButton radioButton2;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
			this.label2 = new System.Windows.Forms.Label();
			this.textBox2 = new System.Windows.Forms.TextBox();
			this.textBoxDeviceTime = new System.Windows.Forms.TextBox();
			this.radioButton1 = new System.Windows.Forms.RadioButton();
			this.radioButton2 = new System.Windows.Forms.RadioButton();
			this.tableLayoutPanel3.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel3
			// 
			this.tableLayoutPanel3.AutoSize = true;
			this.tableLayoutPanel3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel3.ColumnCount = 4;
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
			this.tableLayoutPanel3.Controls.Add(this.label2, 0, 0);
			this.tableLayoutPanel3.Controls.Add(this.textBox2, 0, 3);
			this.tableLayoutPanel3.Controls.Add(this.textBoxDeviceTime, 0, 1);
			this.tableLayoutPanel3.Controls.Add(this.radioButton1, 0, 2);
			this.tableLayoutPanel3.Controls.Add(this.radioButton2, 0, 4);
			this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel3.Location = new System.Drawing.Point(5, 5);
			this.tableLayoutPanel3.Name = "tableLayoutPanel3";
			this.tableLayoutPanel3.RowCount = 5;
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel3.Size = new System.Drawing.Size(252, 156);
			this.tableLayoutPanel3.TabIndex = 11;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("Arial", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label2.Location = new System.Drawing.Point(3, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(152, 16);
			this.label2.TabIndex = 8;
			this.label2.Text = "Текущее время ЭККР:";
			// 
			// textBox2
			// 
			this.textBox2.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.textBox2.Location = new System.Drawing.Point(30, 89);
			this.textBox2.Margin = new System.Windows.Forms.Padding(30, 1, 1, 1);
			this.textBox2.MaxLength = 5;
			this.textBox2.Name = "textBox2";
			this.textBox2.Size = new System.Drawing.Size(180, 37);
			this.textBox2.TabIndex = 4;
			this.textBox2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.textBox2.TextChanged += new System.EventHandler(this.textBox2_TextChanged);
			// 
			// textBoxDeviceTime
			// 
			this.textBoxDeviceTime.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBoxDeviceTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F);
			this.textBoxDeviceTime.ForeColor = System.Drawing.Color.Black;
			this.textBoxDeviceTime.Location = new System.Drawing.Point(3, 19);
			this.textBoxDeviceTime.Name = "textBoxDeviceTime";
			this.textBoxDeviceTime.Size = new System.Drawing.Size(240, 30);
			this.textBoxDeviceTime.TabIndex = 9;
			this.textBoxDeviceTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// radioButton1
			// 
			this.radioButton1.AutoSize = true;
			this.radioButton1.Location = new System.Drawing.Point(3, 62);
			this.radioButton1.Name = "radioButton1";
			this.radioButton1.Size = new System.Drawing.Size(246, 23);
			this.radioButton1.TabIndex = 10;
			this.radioButton1.TabStop = true;
			this.radioButton1.Text = "Установить время (HH:MM):";
			this.radioButton1.UseVisualStyleBackColor = true;
			// 
			// radioButton2
			// 
			this.radioButton2.AutoSize = true;
			this.radioButton2.Location = new System.Drawing.Point(3, 130);
			this.radioButton2.Name = "radioButton2";
			this.radioButton2.Size = new System.Drawing.Size(243, 23);
			this.radioButton2.TabIndex = 11;
			this.radioButton2.TabStop = true;
			this.radioButton2.Text = "Установить время Windows";
			this.radioButton2.UseVisualStyleBackColor = true;
			// 
			// Часы
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.Controls.Add(this.tableLayoutPanel3);
			this.Font = new System.Drawing.Font("Arial", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.Margin = new System.Windows.Forms.Padding(4);
			this.Name = "Часы";
			this.Padding = new System.Windows.Forms.Padding(5);
			this.Size = new System.Drawing.Size(262, 166);
			this.Title = "Время";
			this.Load += new System.EventHandler(this.SetClock_Load);
			this.ParentChanged += new System.EventHandler(this.Часы_ParentChanged);
			this.tableLayoutPanel3.ResumeLayout(false);
			this.tableLayoutPanel3.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		protected override void OnLoad(EventArgs e)
		{
			// base.OnLoad raises Load, so SetClock_Load starts the timer before the lines below
			// prefill and select the text.
			base.OnLoad(e);
			textBoxDeviceTime.BackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Control);
			textBoxDeviceTime.ForeColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.ControlText);
			textBoxDeviceTime.ReadOnly = true;
			// The prefilled text has five characters, so textBox2_TextChanged adds no colon to it.
			textBox2.Text = DateTime.Now.ToString("HH:mm");
			textBox2.SelectAll();
		}
		void radioButton2_CheckedChanged(object sender, EventArgs e)
		{
			if (radioButton1.Checked)
			{ // set time
				textBox2.Enabled = true;
				textBox2.SelectAll();
				textBox2.Focus();
			}
			else
			{ // sync with system
				textBox2.Enabled = false;
				// In sync mode the box only shows the PC time at the moment of switching; OnOK
				// reads the clock again.
				textBox2.Text = DateTime.Now.ToString("HH\\:mm");
			}
		}

		void ontimer(object state)
		{
			// Callbacks run on pool threads and may arrive after disposal, so the timer stops
			// itself.
			if (this.IsDisposed)
			{
				timer.Dispose();
				return;
			}
			// Skips a tick while the previous GETD query is still running, so slow replies don't
			// pile up.
			if (!System.Threading.Monitor.TryEnter(this))
				return;
			try
			{
				// A bad reply or a register error is swallowed, and the display keeps its last
				// value.
				try
				{

					var answer = FR.GetAnswer("GETD");
					// The reply is expected as 14 digits, yyyyMMddHHmmss.
					var Now = DateTime.ParseExact(answer, "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);
					// The text is set through BeginInvokeAction rather than directly from this
					// pool thread.
					this.BeginInvokeAction(() => textBoxDeviceTime.Text = Now.ToString("g", System.Globalization.CultureInfo.GetCultureInfo("ru-RU")));
				}
				catch
				{
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}
		void SetClock_Load(object sender, EventArgs e)
		{

			textBox2.Select();
			textBox2.Focus();

			// First tick after 10 ms, then one every 1000 ms.
			timer.Change(10, 1000);
		}

		[Operation("Установка времени ЭККР")]
		internal override void OnOK()
		{
			if (radioButton1.Checked)
			{
				var user_text = textBox2.Text.Trim();
				// Typed "9:5" passes and is sent as CTIM090500.
				var parts = user_text.Split(new[] { ':' });

				if (parts.Length != 2)
					throw new InvalidOperationException("Недопустимое время");

				int HH, MM;
				try
				{
					HH = int.Parse(parts[0]);
					MM = int.Parse(parts[1]);
				}
				catch (FormatException exc)
				{
					// A non-numeric part such as "ab:12" is reported with the same message as a
					// wrong shape.
					throw new InvalidOperationException("Недопустимое время", exc);
				}

				if(HH.Between(0, 23) && MM.Between(00,59))
				{ // correct
					// D2 pads each value to two digits, so 12:30 is sent as CTIM123000.
					FR.CommandNice("CTIM{0:D2}{1:D2}00".FormatWith(HH, MM),
	                               "Установка времени ЭККР");
				}
				else throw new InvalidOperationException("Недопустимое время");
			}
			else
			{ // берем время с этого компьютера и врубаем на ЭККР - затем перечитаем с оного
				// The PC clock is read at the moment OK runs, not taken from the text shown in
				// textBox2.
				var Now = DateTime.Now;
				var HH = Now.Hour;
				var MM = Now.Minute;

				// Seconds are always sent as 00, and the PC seconds are dropped.
				FR.CommandNice("CTIM{0:D2}{1:D2}{2:D2}".FormatWith(HH, MM, 00),
                               "Установка времени ЭККР");
			}
		}

		/// <summary>
		/// Stays null until the first TextChanged, so the first edit can never add a colon.
		/// </summary>
		string prev_text = null;

		void textBox2_TextChanged(object sender, EventArgs e)
		{
			// Inserts the colon only when the text grows from 1 to 2 characters, so deleting back
			// to two characters doesn't add it again. "1" becomes "12:", and MaxLength 5 fits
			// HH:MM.
			if (this.textBox2.Enabled && textBox2.Text.Length == 2 && prev_text != null && prev_text.Length == 1)
			{
				try
				{
					// "1a" throws here, and no colon is added.
					int.Parse(textBox2.Text); // check - is it a number?
					textBox2.AppendText(":");
				}
				catch (Exception exc)
				{
				}
			}
			prev_text = textBox2.Text;
		}


		void Часы_ParentChanged(object sender, EventArgs e)
		{
			// ParentChanged can fire many times and each time adds a handler. Timer.Dispose may be
			// called more than once.
			if (TopLevelControl is Form)
				TopLevelControl.toType<Form>().FormClosed += (a, b) => timer.Dispose();
		}
	}
}
