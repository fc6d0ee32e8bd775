using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Helpers.Winforms
{
	partial class Throbber
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.textLabel = new System.Windows.Forms.Label();
			this.imageLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// textLabel
			// 
			this.textLabel.BackColor = System.Drawing.Color.White;
			this.textLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.textLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.textLabel.Location = new System.Drawing.Point(94, 0);
			this.textLabel.Name = "textLabel";
			this.textLabel.Padding = new System.Windows.Forms.Padding(0, 0, 10, 0);
			this.textLabel.Size = new System.Drawing.Size(281, 88);
			this.textLabel.TabIndex = 5;
			this.textLabel.Text = "Выполняется...";
			this.textLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// imageLabel
			// 
			this.imageLabel.BackColor = System.Drawing.Color.White;
			this.imageLabel.Dock = System.Windows.Forms.DockStyle.Left;
			this.imageLabel.Image = global::Helpers.Properties.Resources.updateprogress3;
			this.imageLabel.Location = new System.Drawing.Point(0, 0);
			this.imageLabel.Name = "imageLabel";
			this.imageLabel.Size = new System.Drawing.Size(94, 88);
			this.imageLabel.TabIndex = 6;
			// 
			// Throbber
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(this.textLabel);
			this.Controls.Add(this.imageLabel);
			this.Name = "Throbber";
			this.Size = new System.Drawing.Size(375, 88);
			this.ResumeLayout(false);

		}

		#endregion

		private Label textLabel;
		private Label imageLabel;
	}
}
