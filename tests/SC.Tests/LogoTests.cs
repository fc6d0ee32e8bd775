/*
 * Tests the logo conversion, which fits an image into 432×192 in black and white, and the logo
 * screen, which sends the rows to the register, removes the logo, or rejects a file that is no
 * image.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using EkkrEmulator;
using SC.Controls;
using Xunit;

namespace SC.Tests
{
    public class LogoTests
    {
        /// <summary>
        /// Writes a PNG whose left half is black and right half white; the extra empty file made by
        /// GetTempFileName stays behind.
        /// </summary>
        static string png(int width, int height)
        {
            var file = Path.GetTempFileName() + ".png";
            using (var bmp = new Bitmap(width, height))
            using (var g = Graphics.FromImage(bmp)) {
                g.Clear(Color.White);
                g.FillRectangle(Brushes.Black, 0, 0, width / 2, height);
                bmp.Save(file, System.Drawing.Imaging.ImageFormat.Png);
            }
            return file;
        }

        [Fact]
        public void Convert_fits_the_image_into_432x192_and_makes_it_black_and_white()
        {
            using (var source = Image.FromFile(png(864, 100)))
            using (var logo = Logo.Convert(source, false)) {
                // 864×100 is scaled by 432/864 = 0.5 to 432×50, keeping the proportions.
                Assert.Equal(new Size(432, 50), logo.Size);
                Assert.Equal(Color.Black.ToArgb(), logo.GetPixel(10, 10).ToArgb());
                Assert.Equal(Color.White.ToArgb(), logo.GetPixel(400, 10).ToArgb());
                // With the second argument true, the black pixel comes out white.
                Assert.Equal(Color.White.ToArgb(), Logo.Convert(source, true).GetPixel(10, 10).ToArgb());
            }
            using (var small = Image.FromFile(png(100, 300)))
                Assert.Equal(new Size(64, 192), Logo.Convert(small, false).Size);
        }

        [Fact]
        public void Logo_screen_sends_the_rows_removes_the_logo_and_refuses_a_file_that_is_no_image()
        {
            Gui.WithMainForm(new Device(), (main, emulator) => {
                var host = (UserControlHostForm)FormNameAttribute.CreateFormByName("Логотип");
                var screen = (Логотип)host.UserControl;
                screen.LoadImage(png(500, 100));
                screen.OnOK();
                // 500×100 scales by 432/500 = 0.864 to 432×86.4, giving 86 rows on the device.
                Assert.Equal(86, emulator.Device.Logo.Count);
                Assert.StartsWith("FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF0000", emulator.Device.Logo[0]);
                main.FR.Reload();
                Assert.Contains("Логотип: 86 строк", Gui.TreeText(main));

                // A null image followed by OnOK deletes the logo on the device.
                screen.LoadImage(null);
                screen.OnOK();
                Assert.Null(emulator.Device.Logo);

                var text = Path.GetTempFileName();
                File.WriteAllText(text, "не картинка");
                // A file that is not an image is rejected with an ApplicationException when it is
                // loaded.
                Assert.StartsWith("Ошибка открытия файла", Assert.Throws<ApplicationException>(() => screen.LoadImage(text)).Message);
            });
        }
    }
}
