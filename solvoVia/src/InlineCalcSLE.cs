/*
 * A text field that works as a running calculator. Digit keys go into the field, through the
 * edit-string mask when there is one and otherwise appended to the text. Operator keys give the
 * stripped text to a shared Calculator and run the operation. The button, a left double-click or
 * the Calculator menu item open a popup calculator, and Enter can finish the pending sum through
 * ProcessEnter. The Calculator keeps its state between key presses. nSelectionStart and
 * nSelectionLength are saved in OnKeyDown and read by the OnKeyPress that follows. A result goes
 * back through the mask, unless it is "Error", which is set as plain text.
 */
using System;
using System.Windows.Forms;
using XSharp;
using Core = XSharp.Core;
using XSharp.RT;
using VO = XSharp.RT.Functions;

namespace solvoVia {
	public class InlineCalcSLE : rightSLE {
		protected Calculator oCalculator;
		public InlineCalcSLE() {
			oCalculator = new Calculator();
			// The Calculator item is added after the Cut, Copy, Paste and Undo items that the
			// rightSLE constructor has already created.
			this.AddMenuItems(calcSLEMenuClick, rightSLEStrings.Calculator);
			this.MouseDoubleClick += HandleMouseDoubleClick;
		}
		public void calcSLEMenuClick(Object o, EventArgs e) {
			//Handles Menu choices for Calculator SLE Class only
			try {
				System.Windows.Forms.MenuItem oMenu = (MenuItem)o;
				string cMenu = oMenu.Text.ToUpper();

				// Captions are compared upper-cased, as in CutCopyMenuClick, and any exception,
				// such as a sender that is not a MenuItem, ends in the empty catch.
				if (cMenu == rightSLEStrings.Calculator.ToUpper()) {
					this.HandleButton();
				}
			} catch {
			}
		}
		public override void HandleButton() {
			this.showCalcDialog();
		}
		public void HandleMouseDoubleClick(System.Object o, System.Windows.Forms.MouseEventArgs e) {
			if (e.Button == System.Windows.Forms.MouseButtons.Left) {
				this.HandleButton();
			}
		}
		/// <summary>
		/// Delete and the period keys go to the edit string as raw key codes in SLE.OnKeyDown. When
		/// it accepts one, the calculator is given the stripped text.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e) {
			base.OnKeyDown(e);
			int nKey = (int)e.KeyCode;
			// The selection is saved here because the key press that follows reads it after the
			// key may have moved the caret.
			nSelectionStart = this.SelectionStart;
			nSelectionLength = this.SelectionLength;
			switch (nKey) {
				case (int)System.Windows.Forms.Keys.Delete:
				case (int)System.Windows.Forms.Keys.OemPeriod:
				case (int)System.Windows.Forms.Keys.Decimal:
					if (e.Handled) {
						oCalculator.Text = RemoveFormatting(this.Text);
					}
					break;
			}
		}
		protected override void OnKeyPress(KeyPressEventArgs e) {
			char ch = e.KeyChar;
			string ch2 = ch.ToString();
			string s;
			int nKey = (int)Core.Functions.AscW(ch.ToString());
			int nStart = __CurPos;
			if (nSelectionLength > 0) {
				oCalculator.EditLevel = 0;
			}
			// A shown result is cleared only by a key that starts a new entry.
			bool oAutoResult = "0123456789.".IndexOf(ch2) > -1 && oCalculator.AutoClear();
			if (oAutoResult) {
				if (oEditString != null) {
					oEditString.Text = oCalculator.Text;
				} else {
					this.Text = "";
				}
			}
			if ("0123456789.".IndexOf(ch2) > -1) {
				if (oEditString != null) {
					if (oEditString.ProcessKeyEvent(nKey, false)) {
						this.lKeyHandled = true;
						e.Handled = true;
					} else {
						this.lKeyHandled = false;
					}
				} else {
					this.Text = this.Text + ch2;
					e.Handled = true;
				}
			} else if ("cC+*-/=^".IndexOf(ch2) > -1) {
				s = this.RemoveFormatting(this.Text);
				// RemoveFormatting keeps only digits and the decimal separator, so it drops the
				// minus sign, and Val of the formatted text puts it back; with "." and "," as
				// separators, "-1,234.50" gives "1234.50", then "-1234.50".
				if (VO.Val(Text) < 0) {
					s = "-" + s;
				}
				oCalculator.Text = s;
				oCalculator.DoOperation(ch2);
				// "=" leaves the key unhandled, so the closing step below writes the calculator's
				// result into the field; the other operators leave the shown text alone.
				if (ch2 == "=") {
					e.Handled = false;
				} else {
					e.Handled = true;
				}
			} else if (ch == '\b') {
				if (oEditString != null) {
					oCalculator.Text = this.RemoveFormatting(Text);
					oEditString.Text = oCalculator.Text;
					__CurPos = nStart;
					this.lKeyHandled = true;
				} else if (this.Text.Length > 0) {
					// Without a mask, digits are added at the end, so Backspace takes the last one.
					this.Text = this.Text.Substring(0, this.Text.Length - 1);
				}
				e.Handled = true;
			} else {
				// Any other character is swallowed and never reaches the field.
				e.Handled = true;
			}
			// Enter goes on unhandled to rightSLE.OnKeyPress, where EffectiveProcessEnter decides
			// whether HandleEnterKey runs.
			if (ch == '\r') {
				e.Handled = false;
				base.OnKeyPress(e);
			} else if (!e.Handled) {
					// An error is shown as the calculator's text, which the numeric mask would turn
					// into a number.
					if (oEditString != null && oCalculator.Text != "Error") {
						oEditString.Text = oCalculator.Text;
						if (nSelectionStart < oEditString.DecimalPos) {
							__CurPos = oEditString.DecimalPos;
						}
					} else {
						this.SetText(oCalculator.Text);
					}
					e.Handled = true;
			}
		}
		public void showCalcDialog() {
			dlgPopupCalc oPopCalc;
			string cSLEText;
			if (oEditString != null) {
				cSLEText = VO.Str(VO.Unformat(this.Text, oEditString.Picture, "N"));
			} else {
				cSLEText = this.Text;
			}
			oPopCalc = new dlgPopupCalc(this.Owner, this);

			this.SetOrigin(oPopCalc);

			oPopCalc.ShowDialog();
			// An empty Value leaves the field and Modified unchanged; a value goes in through the
			// mask when there is one, with the caret at the decimal position.
			if (!VO.Empty(oPopCalc.Value)) {
				if (oEditString != null) {
					cSLEText = oPopCalc.Value;
					oEditString.Text = cSLEText;
					__CurPos = oEditString.DecimalPos;
				} else {
					cSLEText = oPopCalc.Value;
					this.Text = cSLEText;
				}
				this.Modified = true;
			}
			oPopCalc.Dispose();
			this.Focus();
		}
		public override void HandleEnterKey() {
			oCalculator.Text = RemoveFormatting(Text);
			// When ProcessEnter returns false, the base HandleEnterKey sends Tab and focus moves
			// on.
			if (oCalculator.ProcessEnter()) {
				if (oEditString != null && oCalculator.Text != "Error") {
					oEditString.Text = oCalculator.Text;
					__CurPos = oEditString.DecimalPos;
				} else {
					this.SetText(oCalculator.Text);
				}
			} else {
				base.HandleEnterKey();
			}
		}
	}
}
