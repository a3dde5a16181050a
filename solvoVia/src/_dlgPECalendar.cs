/*
 * Fixed-border dialog holding one Calendar control at its top-left corner, with no minimize or
 * maximize button.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using XSharp;

namespace solvoVia
{
	public class _dlgPECalendar : System.Windows.Forms.Form
	{
		protected Calendar oCalendar;
		private IContainer components;

		public _dlgPECalendar()
			: base()
		{
			this.InitializeComponent();
		}
		protected override void Dispose(bool disposing)
		{
			// Frees the designer container, if any, before the base form disposes itself.
			if (disposing && (this.components != null))
				this.components.Dispose();
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.oCalendar = new Calendar();
			this.SuspendLayout();
			this.oCalendar.Location = new System.Drawing.Point(0, 0);
			this.oCalendar.Name = "oCalendar";
			this.oCalendar.Size = new System.Drawing.Size(227, 140);
			this.oCalendar.TabIndex = 0;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(223, 139);
			this.Controls.Add(this.oCalendar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "_dlgPECalendar";
			this.Text = "Calendar";
			this.ResumeLayout(false);
		}
	}

}
