/*
 * Holds the logo image and rejects any non-null bitmap larger than 432×192, the limits the script
 * and conversion code rely on.
 */
namespace SC.Controls
{
    using System;
    using System.Drawing;

    public partial class Logo
    {
        public const int MaxWidth = 432;
        public const int MaxHeight = 192;

        private Bitmap image;

        public Logo(Bitmap image)
        {
            if (image != null)
            {
                if (image.Height > MaxHeight || image.Width > MaxWidth)
                {
                    throw new ArgumentException();
                }
            }

            this.image = image;
        }
    }
}
