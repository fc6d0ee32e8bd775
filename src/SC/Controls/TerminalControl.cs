/*
 * A read-only rich text log with a borderless input box laid over its last line, forming a
 * console. Typed lines go through Enter into a history list and out through the Command event. Up
 * and Down walk that history. Output is appended with cached monospaced fonts. Every size or text
 * change re-places the input box and scrolls to the end. Clicks near the bottom move focus back
 * into the input.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using System.ComponentModel;
using NLog;
using NLog.Fluent;
namespace SC.Controls
{
	public class TerminalControl : RichTextBox
	{
		static FontFamily monospaced = MonospacedFont.FontFamily;

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The input box is a child of this control. It sits at the end of the text and spans the
		/// full width.
		/// </summary>
		private readonly TextBoxBase floating;

		static Logger logger = LogManager.GetCurrentClassLogger();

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
			this.SuspendLayout();
			// 
			// TerminalControl
			// 
			this.BackColor = System.Drawing.Color.White;
			this.SelectionChanged += new System.EventHandler(this.TerminalControl_SelectionChanged);
			this.ReadOnly = true;
			this.SizeChanged += new System.EventHandler(this.TerminalControl_SizeChanged);
			this.TextChanged += new System.EventHandler(this.TerminalControl_TextChanged);
			this.ResumeLayout(false);

		}
		#endregion

		public TerminalControl()
		{
			// Created before InitializeComponent because the handlers wired there set the input
			// box's bounds.
			this.floating = create_commandbox();
			InitializeComponent();
			Multiline = true;
			TabStop = true;

			Font special_font = new Font(monospaced, 10);
			this.Font = special_font;

			floating.Parent = this;
			floating.Font = new Font(special_font.FontFamily, 10, FontStyle.Bold);
			floating.Bounds = recalc_floating_bounds();
			floating.KeyDown += floating_KeyDown;
			ContextMenuStripChanged += copy_context_menu;

			LanguageOption = System.Windows.Forms.RichTextBoxLanguageOptions.UIFonts;

			this.SetStyle(ControlStyles.Selectable, false);

			this.GotFocus += TerminalControl_GotFocus;
		}

		void floating_KeyDown(object sender, KeyEventArgs e)
		{
			var k = e.KeyCode;
			// Enter clears the box before raising the command, so a handler that writes output
			// sees an empty input line.
			if (k == Keys.Return)
			{
				e.Handled = true;
				var text = floating.Text;
				floating.Text = "";
				OnCommand(text);
				return;
			}
			if (k == Keys.Up)
			{
				move_history(-1);
				e.Handled = true;
				return;
			}
			if (k == Keys.Down)
			{
				move_history(+1);
				e.Handled = true;
				return;
			}
		}

		[Browsable(false)]
		[DefaultValue((string)null)]
		public override Font Font
		{
			get { return base.Font; }
			set
			{
				// Any other family is swapped for the monospaced one while size, style, unit and
				// charset are kept, so output columns stay aligned.
				if (value.FontFamily == monospaced)
					base.Font = value;
				else
				{
					base.Font = new Font(monospaced,
										 value.Size,
										 value.Style,
										 value.Unit,
										 value.GdiCharSet,
										 value.GdiVerticalFont);
				}
			}
		}

		[DefaultValue(true)]
		public override bool Multiline
		{
			get { return base.Multiline; }
			set { base.Multiline = value; }
		}

		public event Action<string> Command;

		public void EnterCommand(string cmd) => OnCommand(cmd);

		/// <summary>
		/// Every command is stored, including empty and repeated ones. The history index is then
		/// set to Count, one past the last entry, which stands for a blank line.
		/// </summary>
		void OnCommand(string cmd)
		{
			History.Add(cmd);
			selected_command_in_history = History.Count;
			Helpers.Event.InvokeIfNotNull(Command, cmd);
		}

		/// <summary>
		/// Example with three entries and the index at 3: Up gives index 2 and shows History[2].
		/// Down at 3 is clamped to 3 and shows "". The caret is then put after the text.
		/// </summary>
		void move_history(int relative_index)
		{
			this.selected_command_in_history = force_range(0, History.Count, selected_command_in_history + relative_index);
			var text = this.selected_command_in_history < this.History.Count ? History[this.selected_command_in_history] : "";
			floating.Text = text;
			floating.Select(floating.TextLength, 0);
		}

		/// <summary>
		/// Clamps into [min, max]. A value above max gives max and one below min gives min.
		/// </summary>
		int force_range(int min, int max, int value)
		{
			if (value >= min && value <= max)
				return value;
			if (value >= min)
				return max;
			return min;
		}

		readonly List<string> History = new List<string>();
		int selected_command_in_history;

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			this.ScrollToBottom();
		}

		public void WriteLine(string s, Color color, int size, FontStyle fontStyle) =>
			Write(s + Environment.NewLine, color, size, fontStyle);

		public void WriteLine(string s) => WriteLine(s, ForeColor, 10, FontStyle.Regular);

		internal void write(string s, Color color, Font F)
		{
			// Collapses any user selection to the end so the font and colour below apply to the
			// appended text.
			if (SelectionLength != 0)
			{
				Select(TextLength, 0);
			}

			SelectionFont = F;
			SelectionColor = color;
			// NUL characters are shown as spaces.
			AppendText(s.Replace('\0', ' '));
			this.ScrollToBottom();
		}

		/// <summary>One font per size and style, kept for the text written in it.</summary>
		readonly Dictionary<Tuple<int, FontStyle>, Font> fonts = new Dictionary<Tuple<int, FontStyle>, Font>();

		/// <summary>
		/// Fonts are reused per size and style, so repeated writes do not create a new Font each
		/// time.
		/// </summary>
		internal void Write(String s, Color color, int size, FontStyle fontStyle)
		{
			var key = Tuple.Create(size, fontStyle);
			if (!fonts.TryGetValue(key, out var F))
				fonts[key] = F = new Font(monospaced, size, fontStyle);
			write(s, color, F);
		}

		Rectangle recalc_floating_bounds()
		{
			var pos = GetPositionFromCharIndex(TextLength);
			int y = pos.Y;
			int h = floating.PreferredHeight;

			// Follows the end of the text, but is pinned to the bottom when it would overflow. For
			// example, height 300, h 20 and y 290 give a top of 280.
			if (y + h <= ClientRectangle.Height)
				return new Rectangle(0, y, ClientRectangle.Width, h);
			else
			{
				int pos_y = ClientRectangle.Height - h;
				return new Rectangle(0, pos_y, ClientRectangle.Width, h);
			}

		}

		void TerminalControl_SelectionChanged(object sender, EventArgs e)
		{
			// Only a caret with no selection pulls focus back, so a user can still select output
			// for copying.
			if (this.SelectionLength == 0)
				if
					(GetLineFromCharIndex(SelectionStart) == GetLineFromCharIndex(this.TextLength) ||
					 GetPositionFromCharIndex(SelectionStart).Y >= floating.Top
					)
					floating.Focus();
		}

		void TerminalControl_GotFocus(object sender, EventArgs e)
		{
			// Deferred so the check runs after the focus change has finished.
			this.BeginInvokeAction(() =>
			{
				if
				(GetLineFromCharIndex(SelectionStart) == GetLineFromCharIndex(this.TextLength) ||
				 GetPositionFromCharIndex(SelectionStart).Y >= floating.Top
				)
					floating.Focus();
			});
		}

		void TerminalControl_SizeChanged(object sender, EventArgs e)
		{
			floating.Bounds = recalc_floating_bounds();
			this.ScrollToBottom();
		}

		void TerminalControl_TextChanged(object sender, EventArgs e)
		{
			floating.Bounds = recalc_floating_bounds();
		}

		/// <summary>
		/// Mono gets a plain TextBox. AutoSize is off so that the explicitly set bounds hold.
		/// </summary>
		static TextBoxBase create_commandbox() =>
			Mono.Detected ?
				(TextBoxBase)new TextBox
				{
					BorderStyle = BorderStyle.None,
					Margin = Padding.Empty,
					AutoSize = false,
				}
			:
				(TextBoxBase)new TextBoxWithGreenCaret
				{
					BorderStyle = BorderStyle.None,
					Margin = Padding.Empty,
					AutoSize = false,
				}
			;

		private void copy_context_menu(object o, EventArgs e)
		{
			// The input box shares the terminal's context menu.
			floating.ContextMenuStrip = this.ContextMenuStrip;
		}
	}
}
