/*
 * Builds a fixed-size calculator dialog: a right-aligned entry box, a memory label, memory keys,
 * function keys, a digit pad, operators, and Quit and Save / Exit buttons. The constructor lays
 * everything out through InitializeComponent, and the controls are protected fields so a derived
 * form can attach behavior to them. Esc clicks Quit, whose Cancel result closes a modal showing,
 * and Enter clicks Save / Exit.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace solvoVia
{
    public class _dlgPopupCalc : System.Windows.Forms.Form
    {
		protected System.Windows.Forms.Button BMemRecall;
		protected System.Windows.Forms.Button BMemPlus;
		protected System.Windows.Forms.Button BMemMinus;
		protected System.Windows.Forms.Button BMemTimes;
		protected System.Windows.Forms.Button BMemClear;
		protected System.Windows.Forms.Button BPower;
		protected System.Windows.Forms.Button BPercent;
		protected System.Windows.Forms.Button BPlusMinus;
		protected System.Windows.Forms.Button BSquareRoot;
		protected System.Windows.Forms.Button BInvert;
		protected System.Windows.Forms.Button Digit7Button;
		protected System.Windows.Forms.Button Digit8Button;
		protected System.Windows.Forms.Button Digit9Button;
		protected System.Windows.Forms.Button Btimes;
		protected System.Windows.Forms.Button BClearEntry;
		protected System.Windows.Forms.Button Digit4Button;
		protected System.Windows.Forms.Button Digit5Button;
		protected System.Windows.Forms.Button Digit6Button;
		protected System.Windows.Forms.Button Bdivide;
		protected System.Windows.Forms.Button BClear;
		protected System.Windows.Forms.Button Digit1Button;
		protected System.Windows.Forms.Button Digit2Button;
		protected System.Windows.Forms.Button Digit3Button;
		protected System.Windows.Forms.Button BMinus;
		protected System.Windows.Forms.Button Digit0Button;
		protected System.Windows.Forms.Button BEquals;
		protected System.Windows.Forms.Button BDot;
		protected System.Windows.Forms.Button BPlus;
		protected System.Windows.Forms.Button QuitButton;
		protected System.Windows.Forms.Button SaveExitButton;
		protected System.Windows.Forms.TextBox txtCalcSLE;
		protected System.Windows.Forms.Label ftMemory;
		/// <summary>
		/// Not assigned in InitializeComponent, so Dispose checks it for null before use.
		/// </summary>
		private System.ComponentModel.IContainer components;

        /// <summary>
        /// InitializeComponent must run first, because every control field is null until it does.
        /// </summary>
        public _dlgPopupCalc()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Owned components are released only on explicit disposal; during finalization
            // (disposing false) other managed objects must not be touched.
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            // The base call disposes the form's child controls and its window handle.
            base.Dispose( disposing );
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ftMemory = new System.Windows.Forms.Label();
			this.BMemRecall = new System.Windows.Forms.Button();
			this.BMemPlus = new System.Windows.Forms.Button();
			this.BMemMinus = new System.Windows.Forms.Button();
			this.BMemTimes = new System.Windows.Forms.Button();
			this.BMemClear = new System.Windows.Forms.Button();
			this.BPower = new System.Windows.Forms.Button();
			this.BPercent = new System.Windows.Forms.Button();
			this.BPlusMinus = new System.Windows.Forms.Button();
			this.BSquareRoot = new System.Windows.Forms.Button();
			this.BInvert = new System.Windows.Forms.Button();
			this.Digit7Button = new System.Windows.Forms.Button();
			this.Digit8Button = new System.Windows.Forms.Button();
			this.Digit9Button = new System.Windows.Forms.Button();
			this.Btimes = new System.Windows.Forms.Button();
			this.BClearEntry = new System.Windows.Forms.Button();
			this.Digit4Button = new System.Windows.Forms.Button();
			this.Digit5Button = new System.Windows.Forms.Button();
			this.Digit6Button = new System.Windows.Forms.Button();
			this.Bdivide = new System.Windows.Forms.Button();
			this.BClear = new System.Windows.Forms.Button();
			this.Digit1Button = new System.Windows.Forms.Button();
			this.Digit2Button = new System.Windows.Forms.Button();
			this.Digit3Button = new System.Windows.Forms.Button();
			this.BMinus = new System.Windows.Forms.Button();
			this.Digit0Button = new System.Windows.Forms.Button();
			this.BDot = new System.Windows.Forms.Button();
			this.BPlus = new System.Windows.Forms.Button();
			this.QuitButton = new System.Windows.Forms.Button();
			this.SaveExitButton = new System.Windows.Forms.Button();
			this.BEquals = new System.Windows.Forms.Button();
			this.txtCalcSLE = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// ftMemory
			// 
			this.ftMemory.AutoSize = true;
			this.ftMemory.Location = new System.Drawing.Point(103, 45);
			this.ftMemory.Name = "ftMemory";
			this.ftMemory.Size = new System.Drawing.Size(84, 13);
			this.ftMemory.TabIndex = 1;
			this.ftMemory.Text = "Memory Content";
			this.ftMemory.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// BMemRecall
			// 
			this.BMemRecall.Location = new System.Drawing.Point(3, 73);
			this.BMemRecall.Name = "BMemRecall";
			this.BMemRecall.Size = new System.Drawing.Size(32, 23);
			this.BMemRecall.TabIndex = 2;
			this.BMemRecall.Text = "MR";
			this.BMemRecall.UseVisualStyleBackColor = true;
			// 
			// BMemPlus
			// 
			this.BMemPlus.Location = new System.Drawing.Point(41, 73);
			this.BMemPlus.Name = "BMemPlus";
			this.BMemPlus.Size = new System.Drawing.Size(33, 23);
			this.BMemPlus.TabIndex = 3;
			this.BMemPlus.Text = "M+";
			this.BMemPlus.UseVisualStyleBackColor = true;
			// 
			// BMemMinus
			// 
			this.BMemMinus.Location = new System.Drawing.Point(80, 73);
			this.BMemMinus.Name = "BMemMinus";
			this.BMemMinus.Size = new System.Drawing.Size(33, 23);
			this.BMemMinus.TabIndex = 4;
			this.BMemMinus.Text = "M-";
			this.BMemMinus.UseVisualStyleBackColor = true;
			// 
			// BMemTimes
			// 
			this.BMemTimes.Location = new System.Drawing.Point(119, 73);
			this.BMemTimes.Name = "BMemTimes";
			this.BMemTimes.Size = new System.Drawing.Size(33, 23);
			this.BMemTimes.TabIndex = 5;
			this.BMemTimes.Text = "Mx";
			this.BMemTimes.UseVisualStyleBackColor = true;
			// 
			// BMemClear
			// 
			this.BMemClear.Location = new System.Drawing.Point(158, 73);
			this.BMemClear.Name = "BMemClear";
			this.BMemClear.Size = new System.Drawing.Size(33, 23);
			this.BMemClear.TabIndex = 6;
			this.BMemClear.Text = "MC";
			this.BMemClear.UseVisualStyleBackColor = true;
			// 
			// BPower
			// 
			this.BPower.Location = new System.Drawing.Point(3, 102);
			this.BPower.Name = "BPower";
			this.BPower.Size = new System.Drawing.Size(33, 23);
			this.BPower.TabIndex = 7;
			this.BPower.Text = "^";
			this.BPower.UseVisualStyleBackColor = true;
			// 
			// BPercent
			// 
			this.BPercent.Location = new System.Drawing.Point(42, 102);
			this.BPercent.Name = "BPercent";
			this.BPercent.Size = new System.Drawing.Size(33, 23);
			this.BPercent.TabIndex = 8;
			this.BPercent.Text = "%";
			this.BPercent.UseVisualStyleBackColor = true;
			// 
			// BPlusMinus
			// 
			this.BPlusMinus.Location = new System.Drawing.Point(80, 102);
			this.BPlusMinus.Name = "BPlusMinus";
			this.BPlusMinus.Size = new System.Drawing.Size(33, 23);
			this.BPlusMinus.TabIndex = 9;
			this.BPlusMinus.Text = "+/-";
			this.BPlusMinus.UseVisualStyleBackColor = true;
			// 
			// BSquareRoot
			// 
			this.BSquareRoot.Location = new System.Drawing.Point(120, 102);
			this.BSquareRoot.Name = "BSquareRoot";
			this.BSquareRoot.Size = new System.Drawing.Size(33, 23);
			this.BSquareRoot.TabIndex = 10;
			this.BSquareRoot.Text = "Sq";
			this.BSquareRoot.UseVisualStyleBackColor = true;
			// 
			// BInvert
			// 
			this.BInvert.Location = new System.Drawing.Point(159, 102);
			this.BInvert.Name = "BInvert";
			this.BInvert.Size = new System.Drawing.Size(33, 23);
			this.BInvert.TabIndex = 11;
			this.BInvert.Text = "1/x";
			this.BInvert.UseVisualStyleBackColor = true;
			// 
			// Digit7Button
			// 
			this.Digit7Button.Location = new System.Drawing.Point(2, 129);
			this.Digit7Button.Name = "B7";
			this.Digit7Button.Size = new System.Drawing.Size(33, 26);
			this.Digit7Button.TabIndex = 12;
			this.Digit7Button.Text = "7";
			this.Digit7Button.UseVisualStyleBackColor = true;
			// 
			// Digit8Button
			// 
			this.Digit8Button.Location = new System.Drawing.Point(41, 129);
			this.Digit8Button.Name = "B8";
			this.Digit8Button.Size = new System.Drawing.Size(33, 26);
			this.Digit8Button.TabIndex = 13;
			this.Digit8Button.Text = "8";
			this.Digit8Button.UseVisualStyleBackColor = true;
			// 
			// Digit9Button
			// 
			this.Digit9Button.Location = new System.Drawing.Point(80, 129);
			this.Digit9Button.Name = "B9";
			this.Digit9Button.Size = new System.Drawing.Size(33, 26);
			this.Digit9Button.TabIndex = 14;
			this.Digit9Button.Text = "9";
			this.Digit9Button.UseVisualStyleBackColor = true;
			// 
			// Btimes
			// 
			this.Btimes.Location = new System.Drawing.Point(119, 129);
			this.Btimes.Name = "Btimes";
			this.Btimes.Size = new System.Drawing.Size(33, 26);
			this.Btimes.TabIndex = 15;
			this.Btimes.Text = "x";
			this.Btimes.UseVisualStyleBackColor = true;
			// 
			// BClearEntry
			// 
			this.BClearEntry.Location = new System.Drawing.Point(158, 129);
			this.BClearEntry.Name = "BClearEntry";
			this.BClearEntry.Size = new System.Drawing.Size(33, 26);
			this.BClearEntry.TabIndex = 16;
			this.BClearEntry.Text = "CE";
			this.BClearEntry.UseVisualStyleBackColor = true;
			// 
			// Digit4Button
			// 
			this.Digit4Button.Location = new System.Drawing.Point(2, 158);
			this.Digit4Button.Name = "B4";
			this.Digit4Button.Size = new System.Drawing.Size(33, 26);
			this.Digit4Button.TabIndex = 17;
			this.Digit4Button.Text = "4";
			this.Digit4Button.UseVisualStyleBackColor = true;
			// 
			// Digit5Button
			// 
			this.Digit5Button.Location = new System.Drawing.Point(41, 158);
			this.Digit5Button.Name = "B5";
			this.Digit5Button.Size = new System.Drawing.Size(33, 26);
			this.Digit5Button.TabIndex = 18;
			this.Digit5Button.Text = "5";
			this.Digit5Button.UseVisualStyleBackColor = true;
			// 
			// Digit6Button
			// 
			this.Digit6Button.Location = new System.Drawing.Point(80, 158);
			this.Digit6Button.Name = "B6";
			this.Digit6Button.Size = new System.Drawing.Size(33, 26);
			this.Digit6Button.TabIndex = 19;
			this.Digit6Button.Text = "6";
			this.Digit6Button.UseVisualStyleBackColor = true;
			// 
			// Bdivide
			// 
			this.Bdivide.Location = new System.Drawing.Point(118, 158);
			this.Bdivide.Name = "Bdivide";
			this.Bdivide.Size = new System.Drawing.Size(33, 26);
			this.Bdivide.TabIndex = 20;
			this.Bdivide.Text = "/";
			this.Bdivide.UseVisualStyleBackColor = true;
			// 
			// BClear
			// 
			this.BClear.Location = new System.Drawing.Point(157, 158);
			this.BClear.Name = "BClear";
			this.BClear.Size = new System.Drawing.Size(33, 26);
			this.BClear.TabIndex = 21;
			this.BClear.Text = "C";
			this.BClear.UseVisualStyleBackColor = true;
			// 
			// Digit1Button
			// 
			this.Digit1Button.Location = new System.Drawing.Point(2, 187);
			this.Digit1Button.Name = "B1";
			this.Digit1Button.Size = new System.Drawing.Size(33, 26);
			this.Digit1Button.TabIndex = 22;
			this.Digit1Button.Text = "1";
			this.Digit1Button.UseVisualStyleBackColor = true;
			// 
			// Digit2Button
			// 
			this.Digit2Button.Location = new System.Drawing.Point(41, 187);
			this.Digit2Button.Name = "B2";
			this.Digit2Button.Size = new System.Drawing.Size(33, 26);
			this.Digit2Button.TabIndex = 23;
			this.Digit2Button.Text = "2";
			this.Digit2Button.UseVisualStyleBackColor = true;
			// 
			// Digit3Button
			// 
			this.Digit3Button.Location = new System.Drawing.Point(80, 187);
			this.Digit3Button.Name = "B3";
			this.Digit3Button.Size = new System.Drawing.Size(33, 26);
			this.Digit3Button.TabIndex = 24;
			this.Digit3Button.Text = "3";
			this.Digit3Button.UseVisualStyleBackColor = true;
			// 
			// BMinus
			// 
			this.BMinus.Location = new System.Drawing.Point(119, 187);
			this.BMinus.Name = "BMinus";
			this.BMinus.Size = new System.Drawing.Size(33, 26);
			this.BMinus.TabIndex = 25;
			this.BMinus.Text = "-";
			this.BMinus.UseVisualStyleBackColor = true;
			// 
			// Digit0Button
			// 
			this.Digit0Button.Location = new System.Drawing.Point(2, 216);
			this.Digit0Button.Name = "B0";
			this.Digit0Button.Size = new System.Drawing.Size(71, 26);
			this.Digit0Button.TabIndex = 26;
			this.Digit0Button.Text = "0";
			this.Digit0Button.UseVisualStyleBackColor = true;
			// 
			// BDot
			// 
			this.BDot.Location = new System.Drawing.Point(80, 216);
			this.BDot.Name = "BDot";
			this.BDot.Size = new System.Drawing.Size(33, 26);
			this.BDot.TabIndex = 27;
			this.BDot.Text = ".";
			this.BDot.UseVisualStyleBackColor = true;
			// 
			// BPlus
			// 
			this.BPlus.Location = new System.Drawing.Point(119, 216);
			this.BPlus.Name = "BPlus";
			this.BPlus.Size = new System.Drawing.Size(33, 26);
			this.BPlus.TabIndex = 28;
			this.BPlus.Text = "+";
			this.BPlus.UseVisualStyleBackColor = true;
			// 
			// QuitButton
			// 
			this.QuitButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.QuitButton.Location = new System.Drawing.Point(1, 261);
			this.QuitButton.Name = "QuitButton";
			this.QuitButton.Size = new System.Drawing.Size(72, 26);
			this.QuitButton.TabIndex = 29;
			this.QuitButton.Text = "Quit";
			this.QuitButton.UseVisualStyleBackColor = true;
			// 
			// SaveExitButton
			// 
			this.SaveExitButton.Location = new System.Drawing.Point(104, 261);
			this.SaveExitButton.Name = "SaveExitButton";
			this.SaveExitButton.Size = new System.Drawing.Size(83, 26);
			this.SaveExitButton.TabIndex = 30;
			this.SaveExitButton.Text = "Save / Exit";
			this.SaveExitButton.UseVisualStyleBackColor = true;
			// 
			// BEquals
			// 
			this.BEquals.Location = new System.Drawing.Point(157, 187);
			this.BEquals.Name = "BEquals";
			this.BEquals.Size = new System.Drawing.Size(33, 55);
			this.BEquals.TabIndex = 31;
			this.BEquals.Text = "=";
			this.BEquals.UseVisualStyleBackColor = true;
			// 
			// txtCalcSLE
			// 
			this.txtCalcSLE.Location = new System.Drawing.Point(3, 12);
			this.txtCalcSLE.Name = "txtCalcSLE";
			this.txtCalcSLE.Size = new System.Drawing.Size(187, 20);
			this.txtCalcSLE.TabIndex = 1;
			this.txtCalcSLE.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// _dlgPopupCalc
			// 
			this.AcceptButton = this.SaveExitButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.CancelButton = this.QuitButton;
			this.ClientSize = new System.Drawing.Size(198, 296);
			this.Controls.Add(this.txtCalcSLE);
			this.Controls.Add(this.BEquals);
			this.Controls.Add(this.SaveExitButton);
			this.Controls.Add(this.QuitButton);
			this.Controls.Add(this.BPlus);
			this.Controls.Add(this.BDot);
			this.Controls.Add(this.Digit0Button);
			this.Controls.Add(this.BMinus);
			this.Controls.Add(this.Digit3Button);
			this.Controls.Add(this.Digit2Button);
			this.Controls.Add(this.Digit1Button);
			this.Controls.Add(this.BClear);
			this.Controls.Add(this.Bdivide);
			this.Controls.Add(this.Digit6Button);
			this.Controls.Add(this.Digit5Button);
			this.Controls.Add(this.Digit4Button);
			this.Controls.Add(this.BClearEntry);
			this.Controls.Add(this.Btimes);
			this.Controls.Add(this.Digit9Button);
			this.Controls.Add(this.Digit8Button);
			this.Controls.Add(this.Digit7Button);
			this.Controls.Add(this.BInvert);
			this.Controls.Add(this.BSquareRoot);
			this.Controls.Add(this.BPlusMinus);
			this.Controls.Add(this.BPercent);
			this.Controls.Add(this.BPower);
			this.Controls.Add(this.BMemClear);
			this.Controls.Add(this.BMemTimes);
			this.Controls.Add(this.BMemMinus);
			this.Controls.Add(this.BMemPlus);
			this.Controls.Add(this.BMemRecall);
			this.Controls.Add(this.ftMemory);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "_dlgPopupCalc";
			this.Text = "Calculator";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
