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
			this.throbber1 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// throbber1
			// 
			this.throbber1.BackColor = System.Drawing.Color.White;
			this.throbber1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.throbber1.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.throbber1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.throbber1.Location = new System.Drawing.Point(94, 0);
			this.throbber1.Name = "throbber1";
			this.throbber1.Padding = new System.Windows.Forms.Padding(0, 0, 10, 0);
			this.throbber1.Size = new System.Drawing.Size(281, 88);
			this.throbber1.TabIndex = 5;
			this.throbber1.Text = "Выполняется...";
			this.throbber1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.White;
			this.label1.Dock = System.Windows.Forms.DockStyle.Left;
			this.label1.Image = global::Helpers.Properties.Resources.updateprogress3;
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(94, 88);
			this.label1.TabIndex = 6;
			// 
			// Throbber
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(this.throbber1);
			this.Controls.Add(this.label1);
			this.Name = "Throbber";
			this.Size = new System.Drawing.Size(375, 88);
			this.ResumeLayout(false);

		}

		#endregion

		private Label throbber1;
		private Label label1;
	}
}
