using System;
using System.Drawing;
using System.Windows.Forms;

namespace SC.Controls
{
    /// <summary>
    /// "Логотип": an image picked from a file, made monochrome and at most 432×192 by
    /// Logo.Convert, previewed, and sent to the register with OK; "Удалить логотип" sends none.
    /// </summary>
    [FormName("Логотип")]
    public class Логотип : EntitledUserControl
    {
        internal readonly OpenFileDialog openFileDialog1 = new OpenFileDialog {
            Title = "Изображение логотипа",
            Filter = "Изображения|*.png;*.bmp;*.gif;*.jpg;*.jpeg|Все файлы|*.*"
        };
        internal readonly CheckBox invert = new CheckBox { Text = "Инвертировать", AutoSize = true };
        internal readonly PictureBox preview = new PictureBox {
            Size = new Size(Logo.MaxWidth + 2, Logo.MaxHeight + 2), BorderStyle = BorderStyle.FixedSingle, SizeMode = PictureBoxSizeMode.CenterImage
        };
        Image source;

        public Логотип()
        {
            Title = "Логотип";
            Size = new Size(Logo.MaxWidth + 20, Logo.MaxHeight + 50);
            var open = new Button { Text = "Выбрать файл...", AutoSize = true };
            var remove = new Button { Text = "Удалить логотип", AutoSize = true };
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, Padding = new Padding(4) };
            panel.Controls.AddRange(new Control[] { open, invert, remove, preview });
            Controls.Add(panel);
            open.Click += (o, e) => {
                if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
                    LoadImage(openFileDialog1.FileName);
            };
            remove.Click += (o, e) => LoadImage(null);
            // Reconverts from the kept source, not from the preview, so inverting twice gives the
            // first image back.
            invert.CheckedChanged += (o, e) => preview.Image = Logo.Convert(source, invert.Checked);
        }

        /// <summary>Takes the image in the file; null for no logo.</summary>
        internal void LoadImage(string file)
        {
            // A null file means no logo: Convert is given null.
            Image image = null;
            if (file != null) {
                try {
                    image = Image.FromFile(file);
                } catch (Exception e) {
                    // If the file can't be read, preview and source keep the previous image.
                    throw new ApplicationException("Ошибка открытия файла: " + e.Message, e);
                }
            }
            // The preview is set before the source, so if Convert throws, both keep the previous
            // image.
            preview.Image = Logo.Convert(image, invert.Checked);
            source = image;
        }

        [Operation("Загрузка логотипа")]
        internal override void OnOK()
        {
            // Sends the converted preview, not the source; with no logo this is whatever Convert
            // returned for null.
            FR.ExecuteScriptNice("Загрузка логотипа", new Logo((Bitmap)preview.Image).Script);
        }
    }
}
