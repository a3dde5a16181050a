using System;
using System.Windows.Forms;
using XSharp;
namespace TestrightSLEMini
{
    public partial class Form1 : global::System.Windows.Forms.Form
    {

        public Form1() : base()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.Button1 = new System.Windows.Forms.Button();
            this.Button1.Click += new System.EventHandler(this.button1_Click);
            this.RightSLE1 = new solvoVia.rightSLE();
            this.CText = new solvoVia.rightSLE();
            this.CText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cText_KeyPress);
            this.PbDateSLE1 = new solvoVia.pbDateSLE();
            this.SuspendLayout();
            // 
            // 'Button1
            // 
            this.Button1.Location = new System.Drawing.Point(105, 190);
            this.Button1.Name = "button1";
            this.Button1.Size = new System.Drawing.Size(75, 23);
            this.Button1.TabIndex = 4;
            this.Button1.Text = "Close";
            this.Button1.UseVisualStyleBackColor = true;
            // 
            // 'RightSLE1
            // 
            this.RightSLE1.__CurPos = 1;
            this.RightSLE1.AutoFocusChange = false;
            this.RightSLE1.CustomBitmapHandling = solvoVia.ImageHandling.Auto;
            this.RightSLE1.FieldSpec = null;
            this.RightSLE1.Location = new System.Drawing.Point(105, 83);
            this.RightSLE1.Name = "rightSLE1";
            this.RightSLE1.Overwrite = solvoVia.overwriteBehavior.Never;
            this.RightSLE1.Owner = null;
            this.RightSLE1.Picture = "@R (999) 999-9999";
            this.RightSLE1.ProcessArrow = solvoVia.KeyHandling.Auto;
            this.RightSLE1.ProcessEnter = solvoVia.KeyHandling.Auto;
            this.RightSLE1.scrlMode = solvoVia.scrlModeBehavior.Auto;
            this.RightSLE1.selectionOnFocus = solvoVia.focusBehavior.Home;
            this.RightSLE1.Size = new System.Drawing.Size(100, 20);
            this.RightSLE1.TabIndex = 2;
            this.RightSLE1.Type = solvoVia.SLEType.Unknown;
            this.RightSLE1.zSetButton = solvoVia.KeyHandling.Auto;
            // 
            // 'CText
            // 
            this.CText.__CurPos = 1;
            this.CText.AutoFocusChange = false;
            this.CText.CustomBitmapHandling = solvoVia.ImageHandling.Auto;
            this.CText.FieldSpec = null;
            this.CText.Location = new System.Drawing.Point(105, 121);
            this.CText.Name = "cText";
            this.CText.Overwrite = solvoVia.overwriteBehavior.Never;
            this.CText.Owner = null;
            this.CText.Picture = "!!!!!!!!!!!!!!!!!!!!";
            this.CText.ProcessArrow = solvoVia.KeyHandling.Ignore;
            this.CText.ProcessEnter = solvoVia.KeyHandling.IgnoreAndSendOn;
            this.CText.scrlMode = solvoVia.scrlModeBehavior.Auto;
            this.CText.selectionOnFocus = solvoVia.focusBehavior.Home;
            this.CText.Size = new System.Drawing.Size(167, 20);
            this.CText.TabIndex = 3;
            this.CText.Text = "Robin";
            this.CText.Type = solvoVia.SLEType.Unknown;
            this.CText.zSetButton = solvoVia.KeyHandling.Auto;
            // 
            // 'PbDateSLE1
            // 
            this.PbDateSLE1.__CurPos = 1;
            this.PbDateSLE1.AutoFocusChange = false;
            this.PbDateSLE1.CustomBitmapHandling = solvoVia.ImageHandling.Auto;
            this.PbDateSLE1.FieldSpec = "";
            this.PbDateSLE1.Location = new System.Drawing.Point(105, 42);
            this.PbDateSLE1.Name = "pbDateSLE1";
            this.PbDateSLE1.Overwrite = solvoVia.overwriteBehavior.Never;
            this.PbDateSLE1.Owner = null;
            this.PbDateSLE1.Picture = null;
            this.PbDateSLE1.ProcessArrow = solvoVia.KeyHandling.Auto;
            this.PbDateSLE1.ProcessEnter = solvoVia.KeyHandling.Auto;
            this.PbDateSLE1.scrlMode = solvoVia.scrlModeBehavior.Auto;
            this.PbDateSLE1.selectionOnFocus = solvoVia.focusBehavior.Home;
            this.PbDateSLE1.Size = new System.Drawing.Size(100, 20);
            this.PbDateSLE1.TabIndex = 1;
            this.PbDateSLE1.Type = solvoVia.SLEType.Unknown;
            this.PbDateSLE1.zSetButton = solvoVia.KeyHandling.Auto;
            this.PbDateSLE1.AlignCalendarLeft = true;
            this.PbDateSLE1.CalendarMode = solvoVia.CalendarDoubleClickBehavior.Calendar;
            this.PbDateSLE1.DateRange = null;
            this.PbDateSLE1.FirstDayoftheWeek = 99u;
            this.PbDateSLE1.Holiday = ((System.Collections.ArrayList)(resources.GetObject("pbDateSLE1.Holiday")));
            // 
            // 'Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Controls.Add(this.PbDateSLE1);
            this.Controls.Add(this.CText);
            this.Controls.Add(this.RightSLE1);
            this.Controls.Add(this.Button1);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Name = "Form1";
            this.Text = "Form1";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private global::System.Windows.Forms.Button Button1;

        private solvoVia.rightSLE RightSLE1;

        private solvoVia.rightSLE CText;

        private solvoVia.pbDateSLE PbDateSLE1;

        private System.ComponentModel.IContainer components;
    }
}
