/*
 * Draws borders on controls by attaching Paint handlers that outline the client rectangle. Each
 * call adds another anonymous handler that cannot be detached, so repeated calls paint the border
 * again.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Helpers.Winforms
{
	/// <summary>
	/// Удобная отрисовка бордюров на компонентах.
	/// </summary>
	public static class Paint
	{

		public static void BorderPainterAttach(this Control C, ButtonBorderStyle style, System.Drawing.Color color)
		{
			C.Paint += delegate(object o, PaintEventArgs e)
			{
				// Uses the sender instead of C, so the handler draws on whichever control raised
				// the event.
				var c = (Control)o;
				ControlPaint.DrawBorder(e.Graphics, c.ClientRectangle, color, style);
			};
		}

		public static void BorderPainterAttach(this Control C, Border3DStyle style)
		{
			C.Paint += delegate(object o, PaintEventArgs e)
			{
				var c = (Control)o;
				ControlPaint.DrawBorder3D(e.Graphics, c.ClientRectangle, style);
			};
		}

		/// <summary>
		/// Alias with the words in the other order; it forwards unchanged.
		/// </summary>
		public static void AttachBorderPainter(this Control C, Border3DStyle style)
		{
			BorderPainterAttach(C, style);
		}

		public static void AttachBorderPainter(this Control C, ButtonBorderStyle style, System.Drawing.Color color)
		{
			BorderPainterAttach(C, style, color);
		}
	}

}
