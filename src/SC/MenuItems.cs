using System;
using System.ComponentModel;
using System.Windows.Forms;
using Brivato.EKKR;

namespace SC
{
    /// <summary>Opens the screen registered under FormName.</summary>
    class XToolStripMenuItem : ToolStripMenuItem
    {
        [DefaultValue(null)]
        public string FormName { get; set; }

        /// <summary>Hidden unless the console runs in service mode.</summary>
        [DefaultValue(false)]
        public bool ServiceModeOnly
        {
            get { return serviceModeOnly; }
            set
            {
                serviceModeOnly = value;
                if (value && !Properties.Settings.Default.ServiceMode)
                    Visible = false;
            }
        }
        bool serviceModeOnly;

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (FormName != null)
                FormNameAttribute.ShowFormByName(null, FormName);
        }
    }

    /// <summary>A menu item whose action changes the register's state, so the tree is read again after it.</summary>
    class ToolStripMenuItemWithPostAction : ToolStripMenuItem
    {
        [DefaultValue(true)]
        public bool Refresh_FR { get; set; } = true;

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (Refresh_FR)
                MainForm.Instance?.refresh_ekkr_state();
        }
    }
}

namespace SC.Internals
{
    /// <summary>Sends one register command, e.g. a report, from the menu.</summary>
    class EkkrCmdToolStripMenuItem : ToolStripMenuItem
    {
        [DefaultValue(null)]
        public string Command { get; set; }

        /// <summary>The progress caption; the item's text when not set.</summary>
        [DefaultValue(null)]
        public string Description
        {
            get { return description ?? Text; }
            set { description = value; }
        }
        string description;

        /// <summary>The command prints on the register's paper.</summary>
        [DefaultValue(false)]
        public bool PrintsCheck { get; set; }

        [DefaultValue(true)]
        public bool Refresh_FR { get; set; } = true;

        /// <summary>Raised with the register's reply once the command has succeeded.</summary>
        public event Action<EkkrCmdToolStripMenuItem, ResponseMessageList> AnswerToCommand;

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            var main = MainForm.Instance;
            var FR = main.FR;
            if (!FR.IsConnected && FormNameAttribute.ShowForm<Controls.connect2>(main) != DialogResult.OK)
                return;
            ResponseMessageList answer = null;
            BackgroundOperation.Run(Description, () => {
                if (PrintsCheck)
                    BackgroundOperation.ReportProgress(Description + ": печать...");
                answer = FR.Command(Command);
            });
            AnswerToCommand?.Invoke(this, answer);
            if (Refresh_FR)
                main.refresh_ekkr_state();
        }
    }
}
