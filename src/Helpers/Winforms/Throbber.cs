/*
 * Busy indicator with an image label and a text label; setting Text shrinks the font until the
 * text fits.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Helpers.Winforms
{
	internal partial class Throbber : UserControl
	{
		public Throbber()
		{
			InitializeComponent();
		}

		public override string Text
		{
			get
			{
				return textLabel.Text;
			}
			set
			{
				// Starts at 20 and multiplies by 0.98 (20, 19.6, 19.208...) until the measured
				// width fits the label minus its horizontal padding, or the size reaches 8 or
				// less. The old font is disposed only after the replacement is assigned.
				float size = 20f;
				while (size > 8f)
				{
					using (var font = new System.Drawing.Font(this.Font.FontFamily, size))
						if (TextRenderer.MeasureText(value, font).Width < textLabel.Width - textLabel.Padding.Horizontal)
							break;
					size *= 0.98f;
				}
				var replaced = textLabel.Font;
				textLabel.Font = new System.Drawing.Font(this.Font.FontFamily, size);
				replaced.Dispose();
				textLabel.Text = value;
			}
		}
	}
}
