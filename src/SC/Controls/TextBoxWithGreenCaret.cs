/*
 * A rich text box for entering command codes: it autocompletes them from a fixed list, draws its
 * own bitmap caret and switches to an English keyboard layout. OnTextChanged compares the new text
 * with text_saved, which holds the text the user typed. When a one-to-three character input grows,
 * it fills in the first matching command and selects the added suffix. When the selection then
 * collapses while the text equals last_hint (for example after Tab), OnSelectionChanged records
 * the completed command as typed. WndProc redraws the caret from a gradient bitmap that is rebuilt
 * whenever the font changes.
 */
using NLog;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SC.Controls
{
    class TextBoxWithGreenCaret : RichTextBox
    {
        [DllImport("user32.dll", SetLastError = false)]
        static extern bool ShowCaret(IntPtr hWnd);
        [DllImport("user32.dll", SetLastError = false)]
        static extern bool CreateCaret(IntPtr hWnd, IntPtr hBitmap, int nWidth, int nHeight);
        [DllImport("gdi32.dll")]
        static extern bool DeleteObject(IntPtr hObject);
        /// <summary>
        /// Caret image, sized to the current font; OnFontChanged disposes it and builds a new one.
        /// </summary>
        Bitmap bitmap;
        /// <summary>The bitmap handle of the caret shown now; freed once a new caret replaces it.</summary>
        IntPtr caret_hbitmap;

        public TextBoxWithGreenCaret()
        {
            BackColor = Color.White;
            bitmap = new_bitmap();

            AcceptsTab = false;

            // Runs again from OnTextChanged whenever the text is shorter than four characters.
            switch_to_english_keyboard_layout();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            bitmap?.Dispose();
            bitmap = new_bitmap();
        }

        Bitmap new_bitmap()
        {
            // Ten pixels wide and one font line tall, filled with a vertical gradient from the top
            // row to the bottom row.
            var bmp = new Bitmap(10, Font.Height);
            using (var graph = Graphics.FromImage(bmp))
            {
                using (Brush br = new System.Drawing.Drawing2D.LinearGradientBrush(new System.Drawing.Point(0, 0),
                    new System.Drawing.Point(0, bmp.Height - 1), Color.FromArgb(255, 64, 128), Color.FromArgb(255, 128, 255)))
                    graph.FillRectangle(br, 0, 0, bmp.Width, bmp.Height);
                graph.Flush();
            }
            return bmp;
        }
        protected override void WndProc(ref Message m)
        {
            // игнорируем колесо мыши
            if (m.Msg == 0x020A) return;
            base.WndProc(ref m);

            if (Focused)
            {

                // After each paint or notify message on the focused control, the custom caret is
                // applied again so that it replaces the caret the control has set.
                if (m.Msg == 0x000F    //WM_PAINT
              || m.Msg == 0x204E //OCM_NOTIFY
                )
                {
                    var hbitmap = bitmap.GetHbitmap();
                    // Passing a bitmap with zero width and height makes Win32 take the caret size
                    // from the bitmap.
                    CreateCaret(Handle, hbitmap, 0, 0);
                    ShowCaret(Handle);
                    // The previous bitmap is deleted only after the new caret has replaced it, so
                    // the caret on screen never uses a freed handle.
                    if (caret_hbitmap != IntPtr.Zero)
                        DeleteObject(caret_hbitmap);
                    caret_hbitmap = hbitmap;
                }
            }


        }

        string ts = "";
        /// <summary>
        /// Holds what the user typed, not the filled-in hint, so OnTextChanged can tell whether the
        /// user's own input grew; each assignment is traced together with the calling method.
        /// </summary>
        string text_saved
        {
            get { return ts; }
            set
            {
                var f = new StackTrace(true).GetFrame(1);
                logger.Trace("text_saved = '{0}' ({1}.{2})", value, f.GetMethod().Name, f.GetFileLineNumber());
                ts = value;
            }
        }

        static readonly NLog.Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Searched in order and the first prefix match wins, so "CO" completes to "CONf" rather
        /// than "COPY"; the search is case-sensitive.
        /// </summary>
        static readonly string[] known_cmds = new[] 
               { 
                   "CONf", "COPY", "CANC", "CTXT", "CAIO",  
                   "CCAS", "CFIS", "CHFO", "CHPA", 

                   "CNAL", "CNAM", "ARMO", "ARTZ", "BOTM", "BOTm", "IREN", "IREP", 
                   "NULL", "NREP", "PREP", "PRTX",  "SYNC",  "SPAS",  "TEXT", "ZREP", 
                   "ARBF", "ARFI", "ARTD", "ASRE", "AUPC", "BCHN", "BFCD", "BFIS",
                   "BLFI", "CAVP", "CKRP", "CNSS", "COMP", "CONF", "CTIM", "CPIM",
                   "CPIS", "CRES", "CREZ", "CTCN", "CTMM", "CTMP", "CUTR",
                   "CTPW", "CTRK", "CTRP", "CVAL", "CVPM", "CZAK", "CZLI", "DBEG",
                   "DEND", "DEPT", "DISP", "DISp", "DIZV", "DIsp", "DLIM",
                   "DSTR", "EDST", "ENZR", "FEED", "FICD", "FINF", "FIRN", "FIRP",
                   "FISC", "GETD", "GLCN", "GRBG", "GREN", "GTZD", "HDZV", "HEAD",
                   "INSP", "KASS", "LNST", "LUPC", "MCZA", "MDMD",
                   "MMON", "MSET", "NALG", "NCDC", "NLPR", "NNAM", "NPDI", "NSST",
                   "PCDS", "PCNS", "PCNX", "PCOD", "PCXT", "PLIM", "PMZV",
                   "PRAR", "PRON", "PRSN", "PUPC", "RENA", "REPR", "REST", "RSLP",
                   "SENC", "SETR", "SLPB", "STFL", "STPR", "SVSL", "TABL",
                   "THPR", "THSO", "TMCA", "TMGO", "TMOD", "TRAC", "TRAD", "TRGO",
                   "TRNF", "TROP", "TRST", "TSES", "TTRD", "UPAS", "UPSC",
                   "VPMM", "XMLN", "XMLS", "XMLX", "ZDNM", 

                   "cusp", "drel", "dset", "emstEMST", "nrep", "pset", "udia",
                   "ussl", "VCPB", "VCPC", "VCPS", "VCPG", "VCPE", "CVLP", "CVLG", "VLOP", "RESB", "RESP", "RESE", "SVOB", "SVOP", "SVOE"
               };

        protected override void OnTextChanged(EventArgs e)
        {
            // Numbers each call in the trace log, because setting Text below runs this method
            // again before the outer call returns.
            seq++;
            logger.Trace("OnTextChanged#{0}", seq);

            // Both values are captured before the base call, because TextChanged subscribers run
            // inside it and could change them.
            string new_text = Text, saved_text = text_saved;

            base.OnTextChanged(e);

            logger.Debug("TextChanged: '{0}' -> '{1}'", saved_text, new_text);
            // Completion happens only while the input grows; deleting the selected suffix from
            // "CONf" leaves "CO", which is no longer than the saved "CO", so no new hint is set.
            if (new_text.Length > 0 && new_text.Length < 4
                && new_text.Length > saved_text.Length)
            {
                var first = known_cmds.FirstOrDefault(a => a.StartsWith(new_text));
                if (first != null)
                {
                    logger.Trace("setting hint: {0}", first);
                    last_hint = first;
                    Text = first;
                    // Typing "C" then "O" gives "CONf" with positions 2–3 selected, so the next
                    // key replaces the suggested "Nf".
                    Select(new_text.Length, (first.Length - new_text.Length));
                }
            }
            text_saved = new_text;

            if (Text.Length < 4)
            {
                switch_to_english_keyboard_layout();
            }
        }

        /// <summary>
        /// Does nothing if the current layout is already English or if no English layout is
        /// installed; otherwise it picks the first one installed.
        /// </summary>
        static void switch_to_english_keyboard_layout()
        {
            if (InputLanguage.CurrentInputLanguage.Culture.ThreeLetterISOLanguageName != "eng")
            {
                var eng_lang = InputLanguage.InstalledInputLanguages
                    .OfType<InputLanguage>().Where(l => l.Culture.ThreeLetterISOLanguageName == "eng");
                var first = eng_lang.FirstOrDefault();
                if (first != null)
                    InputLanguage.CurrentInputLanguage = first;
            }
        }

        void beginInvoke(Action A)
        {
            this.BeginInvoke(A);
        }

        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Tab)
            {
                // Tab over a pending hint moves the caret to the end and skips the base handler;
                // the collapsed selection lets OnSelectionChanged accept the hint.
                if (SelectionLength > 0)
                {
                    Select(TextLength, 0);
                    return;
                }
            }
            base.OnPreviewKeyDown(e);
        }

        protected override void OnSelectionChanged(EventArgs e)
        {
            base.OnSelectionChanged(e);
            logger.Debug("OnSelectionChanged: {0},{1} (Text='{2}', saved_text='{3}')",
                SelectionStart, SelectionLength, Text, text_saved);

            // A collapsed selection while the full hint is shown means the user kept the hint, so
            // later edits are compared with the complete command.
            if (SelectionLength == 0 && Text == last_hint)
            {
                // берем пользовательский выбор
                text_saved = Text;
            }
        }
        string last_hint = null;

        int seq = 0;
    }
}
