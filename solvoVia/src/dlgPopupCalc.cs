/*
 * Popup calculator dialog for a rightSLE field. SetupDlg loads the field's signed value into a
 * Calculator and wires every button, so it must run once before the dialog is used. Operator
 * handlers copy the entry box into the Calculator and call DoOperation. Unary operations, percent
 * and "=" also write the result back into the box. Digits and the point, whether clicked or typed,
 * go through HandleNumber, which clears the box first when the Calculator's AutoClear says so.
 * Save and Exit runs FinalCheck and puts the box text into Value. The dialog itself never writes
 * back to the field.
 */
using System;
using System.Windows.Forms;
using System.Runtime;
using XSharp;

namespace solvoVia
{
    public class dlgPopupCalc : _dlgPopupCalc
    {
        protected Object oOwner;
        protected rightSLE oCalcSLE;
        protected Calculator oCalculator;
        /// <summary>
        /// Stays null unless Save and Exit is used, so after Quit or the close box Value returns
        /// null.
        /// </summary>
        protected String sExport;

        public String Value {
            get { return (this.sExport); }
        }
        /// <summary>
        /// SetupDlg is not run here, so oCalculator stays null and no button handler is attached.
        /// </summary>
        public dlgPopupCalc() : base() {
            this.oCalcSLE = new rightSLE();
        }
        /// <summary>
        /// This is the only constructor that runs SetupDlg.
        /// </summary>
        public dlgPopupCalc(Object oOwningForm, rightSLE oCalc) {
            this.oCalcSLE = oCalc;
            this.oOwner = oOwningForm;
            this.SetupDlg() ;
        }
        /// <summary>
        /// SetupDlg is not run here, so SetupDlg must be called before the dialog is shown.
        /// </summary>
        public dlgPopupCalc(rightSLE oCalc) {
            this.oCalcSLE = oCalc;
        }
public void SetupDlg() {
try {
String e ;
// The signed value is taken first, so a negative field value reaches the Calculator with its minus
// sign.
e = this.SignedValue(oCalcSLE.Text) ;
oCalculator = new Calculator() ;
// Every handler is added with +=, so a second WireEvents call would run each handler twice per
// click.
WireEvents() ;
this.oCalculator.Text  = e ;
// The field's value is shown like a result, so the first digit starts a new entry.
this.oCalculator.EditLevel = 0 ;
txtCalcSLE.Text = oCalculator.Text ;
// Memory starts out shown as blank.
ftMemory.Text = "" ;
} catch (Exception ex) {
// Any failure during setup is only shown as a message, and the dialog can still be displayed half
// set up.
MessageBox.Show(ex.Message) ;
}
}

        /// <summary>
        /// The number in the text for the calculator: RemoveFormatting drops the minus sign, so it is
        /// restored from the numeric value of the text, as InlineCalcSLE does.
        /// </summary>
        protected String SignedValue(String cText) {
            // When the text's numeric value is below zero, as with "-12.5", a minus is put in
            // front of the cleaned text; zero and positive values come back cleaned only.
            String cValue = this.oCalcSLE.RemoveFormatting(cText);
            return XSharp.RT.Functions.Val(cText) < 0 ? "-" + cValue : cValue;
        }
        public void WireEvents() {
            this.txtCalcSLE.KeyPress  +=new KeyPressEventHandler(txtCalcSLE_KeyPress);
            this.BMemRecall.Click += new EventHandler(this.BMemRecall_Click);
            this.BMemPlus.Click += new EventHandler(this.BMemPlus_Click);
            this.BMemMinus.Click += new EventHandler(this.BMemMinus_Click);
            this.BMemTimes.Click += new EventHandler(this.BMemTimes_Click);
            this.BMemClear.Click += new EventHandler(this.BMemClear_Click);
            this.BPower.Click += new EventHandler(this.BPower_Click);
            this.BInvert.Click += new EventHandler(this.BInvert_Click);
            this.BDot.Click += new EventHandler(this.BDot_Click);
            this.BClear.Click += new EventHandler(this.BClear_Click);
            this.BClearEntry.Click += new EventHandler(this.BClearEntry_Click);
            this.BPlus.Click += new EventHandler(this.BPlus_Click);
            this.BPlusMinus.Click += new EventHandler(this.BPlusMinus_Click);
            this.BMinus.Click += new EventHandler(this.BMinus_Click);
            this.Btimes.Click += new EventHandler(this.BTimes_Click);
            this.Bdivide.Click += new EventHandler(this.BDivide_Click);
            this.BPercent.Click += new EventHandler(this.BPercent_Click);
            this.BSquareRoot.Click += new EventHandler(this.BSquareRoot_Click);
            this.BEquals.Click += new EventHandler(this.BEquals_Click);
            this.Digit0Button.Click += new EventHandler(this.B0_Click);
            this.Digit1Button.Click += new EventHandler(this.B1_Click);
            this.Digit2Button.Click += new EventHandler(this.B2_Click);
            this.Digit3Button.Click += new EventHandler(this.B3_Click);
            this.Digit4Button.Click += new EventHandler(this.B4_Click);
            this.Digit5Button.Click += new EventHandler(this.B5_Click);
            this.Digit6Button.Click += new EventHandler(this.B6_Click);
            this.Digit7Button.Click += new EventHandler(this.B7_Click);
            this.Digit8Button.Click += new EventHandler(this.B8_Click);
            this.Digit9Button.Click += new EventHandler(this.B9_Click);
            this.QuitButton.Click += new EventHandler(this.QuitButton_Click);
            this.SaveExitButton.Click += new EventHandler(this.SaveExitButton_Click);

        }
        /// <summary>
        /// Typed keys go where their buttons go: digits and the point to HandleNumber, the operators
        /// and "=" to their buttons' handlers. Other keys are left to the entry box.
        /// </summary>
        public void txtCalcSLE_KeyPress(Object sender, KeyPressEventArgs e) {
            switch (e.KeyChar) {
                case '+': this.BPlus_Click(sender, e); break;
                case '-': this.BMinus_Click(sender, e); break;
                case '*': this.BTimes_Click(sender, e); break;
                case '/': this.BDivide_Click(sender, e); break;
                case '^': this.BPower_Click(sender, e); break;
                case '%': this.BPercent_Click(sender, e); break;
                case '=': this.BEquals_Click(sender, e); break;
                default:
                    // Keys outside the digits and the point return before e.Handled is set, so the
                    // entry box handles them as usual.
                    if ("0123456789.".IndexOf(e.KeyChar) < 0) {
                        return;
                    }
                    this.HandleNumber(e.KeyChar.ToString());
                    break;
            }
            // The character has already been applied through a handler, so marking it handled
            // stops the box from inserting it a second time.
            e.Handled = true;
        }
        public void BMemClear_Click(Object sender, EventArgs e) {
            this.oCalculator.BMemClear();
            this.ftMemory.Text = "";
            // Clears the Calculator's memory, blanks the memory label, then calls DoOperation with
            // an empty operation.
            this.oCalculator.DoOperation("");
        }
        public void BMemMinus_Click(Object sender, EventArgs e) {
            // The memory operations get the raw box text, not the SignedValue form that the
            // arithmetic handlers pass.
            this.oCalculator.BMemMinus(this.txtCalcSLE.Text);
            this.ftMemory.Text = this.oCalculator.MemoryText;
        }
        public void BMemPlus_Click(Object sender, EventArgs e) {
            this.oCalculator.BMemPlus(this.txtCalcSLE.Text);
            this.ftMemory.Text = oCalculator.MemoryText;
        }
        public void BMemRecall_Click(Object sender, EventArgs e) {
            this.txtCalcSLE.Text = this.oCalculator.BMemRecall();
            // A recalled value is shown like a result, so the next digit starts a new entry.
            this.oCalculator.EditLevel = 0;
        }
        public void BMemTimes_Click(Object sender, EventArgs e) {
            this.oCalculator.BMemTimes(this.txtCalcSLE.Text);
            this.ftMemory.Text = this.oCalculator.MemoryText;
        }
        public void BPower_Click(Object sender, EventArgs e) {
            // Binary operators only store the operand and the operation. The box keeps showing the
            // operand until HandleNumber's AutoClear call clears it.
            this.oCalculator.Text = this.SignedValue(this.txtCalcSLE.Text);
            this.oCalculator.DoOperation("^");
        }
        public void BInvert_Click(Object sender, EventArgs e) {
            this.oCalculator.Text = this.SignedValue(this.txtCalcSLE.Text);
            // Invert gives its result at once, so the box is refreshed straight away.
            this.oCalculator.DoOperation("I");
            this.txtCalcSLE.Text = this.oCalculator.Text;
        }
        public void BDot_Click(Object sender, EventArgs e) {
            this.HandleNumber(".");
        }
        public void BClear_Click(Object sender, EventArgs e) {
            this.oCalculator.initcalc();
            // After a full reset, EditLevel 0 makes the next digit start a new entry instead of
            // appending to the shown value.
            this.oCalculator.EditLevel = 0;
            this.txtCalcSLE.Text = this.oCalculator.Text;
        }
        public void BClearEntry_Click(Object sender, EventArgs e) {
            // EditLevel is zeroed before AutoClear, so the entry is cleared as at the start of a
            // new entry; the box is then refreshed from the Calculator.
            this.oCalculator.EditLevel = 0;
            this.oCalculator.AutoClear();
            this.txtCalcSLE.Text = this.oCalculator.Text;
        }
        public void BPlus_Click(Object sender, EventArgs e) {
            this.oCalculator.Text = this.SignedValue(this.txtCalcSLE.Text);
            this.oCalculator.DoOperation("+");
        }
        public void BPlusMinus_Click(Object sender, EventArgs e) {
            // An empty box is left alone.
            if (!(XSharp.RT.Functions.Empty(this.txtCalcSLE.Text))) {
                if (XSharp.Core.Functions.Left(this.txtCalcSLE.Text, 1) == "-") {
                    // The sign is toggled on the text only: SubStr2 from position 2 turns "-5"
                    // into "5", and "5" becomes "-5".
                    this.txtCalcSLE.Text = XSharp.Core.Functions.SubStr2(this.txtCalcSLE.Text, 2);
                } else {
                    this.txtCalcSLE.Text = "-" + this.txtCalcSLE.Text;
                }
                this.oCalculator.DoOperation("");
            }
        }
        public void BMinus_Click(Object sender, EventArgs e) {
            this.oCalculator.Text = this.SignedValue(this.txtCalcSLE.Text);
            this.oCalculator.DoOperation("-");

        }
        public void BSquareRoot_Click(Object sender, EventArgs e) {
            this.oCalculator.Text = this.SignedValue(this.txtCalcSLE.Text);
            // Square root gives its result at once, like invert.
            this.oCalculator.DoOperation("S");
            this.txtCalcSLE.Text = this.oCalculator.Text;
        }
        public void BTimes_Click(Object sender, EventArgs e) {
            this.oCalculator.Text = this.SignedValue(this.txtCalcSLE.Text);
            this.oCalculator.DoOperation("*");
        }
        public void BDivide_Click(Object sender, EventArgs e) {
            this.oCalculator.Text = this.SignedValue(this.txtCalcSLE.Text);
            this.oCalculator.DoOperation("/");
        }
        public void BPercent_Click(Object sender, EventArgs e) {
            this.oCalculator.Text = this.SignedValue(this.txtCalcSLE.Text);
            this.oCalculator.DoOperation("%");
            // With an operation pending, percent completes it, so the result is shown as "=" shows it.
            this.txtCalcSLE.Text = this.oCalculator.Text;
        }
        public void BEquals_Click(Object sender, EventArgs e) {
            this.oCalculator.Text = this.SignedValue(this.txtCalcSLE.Text);
            // "=" completes the pending operation and shows the result, which HandleNumber can
            // then clear on the next digit.
            this.oCalculator.DoOperation("=");
            this.txtCalcSLE.Text = this.oCalculator.Text;
        }
        /// <summary>
        /// Each digit button routes through HandleNumber, the same path as a typed digit.
        /// </summary>
        public void B0_Click(Object sender, EventArgs e) {
            this.HandleNumber("0");
        }
        public void B1_Click(Object sender, EventArgs e) {
            this.HandleNumber("1");
        }
        public void B2_Click(Object sender, EventArgs e) {
            this.HandleNumber("2");
        }
        public void B3_Click(Object sender, EventArgs e) {
            this.HandleNumber("3");
        }
        public void B4_Click(Object sender, EventArgs e) {
            this.HandleNumber("4");
        }
        public void B5_Click(Object sender, EventArgs e) {
            this.HandleNumber("5");
        }
        public void B6_Click(Object sender, EventArgs e) {
            this.HandleNumber("6");
        }
        public void B7_Click(Object sender, EventArgs e) {
            this.HandleNumber("7");
        }
        public void B8_Click(Object sender, EventArgs e) {
            this.HandleNumber("8");
        }
        public void B9_Click(Object sender, EventArgs e) {
            this.HandleNumber("9");
        }
        public void HandleNumber(String cKey) {
            // With EditLevel 0 after "=" shows "8", pressing 3 gives "3"; while "12" is being
            // typed, pressing 3 gives "123".
            Boolean l_clear = this.oCalculator.AutoClear();
            if (l_clear) {
                this.txtCalcSLE.Text = "";
            }
            this.txtCalcSLE.Text += cKey;
        }
        public void QuitButton_Click(Object sender, EventArgs e) {
            // Closes without setting sExport, so Value stays null.
            this.Close();
        }
        public void SaveExitButton_Click(Object sender, EventArgs e) {
            this.oCalculator.Text = this.SignedValue(this.txtCalcSLE.Text);
            // When FinalCheck reports an error, the Calculator's Text replaces the box, and that
            // text is what gets exported.
            Boolean l_error = this.oCalculator.FinalCheck();
            if (l_error) {
                this.txtCalcSLE.Text = this.oCalculator.Text;
            }
            // The box text is exported as shown; it is up to the caller to read Value and write it
            // into the field.
            this.sExport = this.txtCalcSLE.Text;
            this.Close();
        }
    }
}
