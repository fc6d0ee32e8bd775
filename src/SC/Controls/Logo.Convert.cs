/*
 * Turns a picture into a black-and-white bitmap that fits 432×192, and renders the stored logo as
 * text commands. Convert scales the picture down while keeping its shape, and make_monochrome then
 * sets every pixel to ink or paper. Script yields one "LUPC" command per pixel row, each with a
 * three-digit row number and 108 hex digits covering 432 bits. The last command is "AUPC" with the
 * row count. Row bits come from line(), which centres the image inside the 432-bit width, and
 * line_as_hex packs those bits four at a time.
 */
namespace SC.Controls
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Linq;
    using System.Runtime.InteropServices;

    using Helpers;

    public partial class Logo
    {
        /// <summary>
        /// Row numbers start at 1 and use three digits, so a two-row image yields "LUPC001…",
        /// "LUPC002…", then "AUPC002"; with no image only "AUPC000" is produced.
        /// </summary>
        private IEnumerable<string> _script
        {
            get
            {
                if (image == null)
                {
                    yield return "AUPC000";
                    yield break;
                }

                for (int lineNumber = 0; lineNumber < image.Height; lineNumber++)
                {
                    var aLine = line(lineNumber);
                    var hexLine = line_as_hex(aLine);
                    yield return
                        "LUPC{0:D3}{1}".FormatWith(lineNumber + 1, hexLine);
                }
                yield return "AUPC{0:D3}".FormatWith(image.Height);
            }
        }

        /// <summary>
        /// Every group of four bits becomes one hex digit, covering the full MaxWidth row whether
        /// or not the image is narrower.
        /// </summary>
        private string line_as_hex(BitArray L)
        {
            // 108 * 4 == 432

            char[] result = new char[108];

            for (int i = 0; i < result.Length; i++)
            {
                int b = get_4_bits(L, i * 4);
                result[i] = "0123456789ABCDEF"[b];
            }

            return new string(result);
        }

        /// <summary>
        /// The first bit read carries weight 8, so bits 1,0,1,1 give 8+2+1 = 11, written as 'B';
        /// ofs+3 must stay below MaxWidth.
        /// </summary>
        private int get_4_bits(BitArray L, int ofs)
        {
            int result = 0;
            if (L[ofs++]) result += 8;
            if (L[ofs++]) result += 4;
            if (L[ofs++]) result += 2;
            if (L[ofs++]) result += 1;
            return result;
        }

        /// <summary>
        /// A pixel counts as dark when any of blue, green or red is below 0x80; alpha is not read
        /// here, unlike in make_monochrome.
        /// </summary>
        private BitArray line(int lineNumber)
        {
            BitArray result = new BitArray(MaxWidth);

            var srcData =
                image.LockBits(new Rectangle(0, lineNumber, image.Width, 1), ImageLockMode.ReadOnly,
                               PixelFormat.Format32bppArgb);
            byte[] pixels = new byte[srcData.Stride];

            Marshal.Copy(srcData.Scan0, pixels, 0, pixels.Length);
            // The lock is released as soon as the row bytes are copied out, so the bitmap is not
            // left locked while the bits are built.
            image.UnlockBits(srcData);

            // pixels will contain [B, G, R, A] multiple times

            int basePos = (MaxWidth - image.Width) / 2;
            for (int i = 0; i < image.Width; i++)
            {
                result[basePos + i] = pixels[i * 4] < 0x80 || pixels[i * 4 + 1] < 0x80 || pixels[i * 4 + 2] < 0x80;
            }

            return result;
        }

        /// <summary>
        /// A null source returns null. Any failure is rethrown as ApplicationException with the
        /// original exception as its inner exception.
        /// </summary>
        internal static Bitmap Convert(Image source, bool invert)
        {
            try
            {
                if (source == null)
                    return null;

                var image = source as Bitmap ?? new Bitmap(source);

                // The image is only ever shrunk, by the smaller of the two ratios; 864×192 gives
                // magX 0.5 and magY 1, so mag 0.5 and the result is 432×96.
                float magX = image.Width > MaxWidth ? (float)MaxWidth / image.Width : 1f;
                float magY = image.Height > MaxHeight ? (float)MaxHeight / image.Height : 1f;
                float mag = Math.Min(magX, magY);

                Bitmap resized;
                if (mag == 1)
                {
                    resized = image;
                }
                else
                {
                    // The int casts truncate, so the scaled size rounds down.
                    int newW = (int)(image.Width * mag);
                    int newH = (int)(image.Height * mag);
                    resized = new Bitmap(image, newW, newH);
                }

                var monochromed = make_monochrome(resized, invert);
                // The bitmaps made here on the way are freed; the caller's image is left to it.
                if (resized != source)
                    resized.Dispose();
                if (image != source)
                    image.Dispose();
                return monochromed;
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Ошибка открытия файла: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Works on a copy, so src is not changed. A pixel becomes ink only when its alpha is above
        /// 0x80 and any colour channel is below 0x80; otherwise it becomes paper. Either way alpha
        /// is set to 0xFF. With invert set, ink is white and paper black.
        /// </summary>
        private static Bitmap make_monochrome(Bitmap src, bool invert)
        {
            var result = new Bitmap(src);

            var srcData =
                result.LockBits(new Rectangle(0, 0, src.Width, src.Height), ImageLockMode.ReadWrite,
                                PixelFormat.Format32bppArgb);

            // In 32bpp ARGB each pixel takes four bytes, so the buffer splits evenly into blue,
            // green, red and alpha groups.
            int bytes = Math.Abs(srcData.Stride) * src.Height;
            byte[] pixels = new byte[bytes];
            Marshal.Copy(srcData.Scan0, pixels, 0, bytes);

            var inkColor = (byte)(invert ? 0xFF : 0x00);
            var paperColor = (byte)(invert ? 0x00 : 0xFF);

            // The counter advances by four inside the body, one step per channel read.
            for (int i = 0; i < bytes; /* No-op */)
            {
                int B = i++;
                int G = i++;
                int R = i++;
                int A = i++;   // Alpha channel
                if (pixels[A] > 0x80 && (pixels[R] < 0x80 || pixels[G] < 0x80 || pixels[B] < 0x80))
                {
                    pixels[A] = 0xFF;
                    pixels[R] = inkColor;
                    pixels[G] = inkColor;
                    pixels[B] = inkColor;
                }
                else
                {
                    pixels[A] = 0xFF;
                    pixels[R] = paperColor;
                    pixels[G] = paperColor;
                    pixels[B] = paperColor;
                }
            }

            Marshal.Copy(pixels, 0, srcData.Scan0, bytes);
            result.UnlockBits(srcData);

            return result;
        }

        /// <summary>
        /// Copies the lazily built commands into an array, so each read of this property runs the
        /// whole conversion again.
        /// </summary>
        public string[] Script
        {
            get { return _script.ToArray(); }
        }

    }
}
