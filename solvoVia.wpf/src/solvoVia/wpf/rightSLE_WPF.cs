using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Media;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Drawing;
using System.Reflection;
using XSharp;
using XSharp.RT;
using XSharp.VO;
using System.Windows.Controls.Primitives;
using Application = System.Windows.Application;
using Button = System.Windows.Controls.Button;
using Popup = System.Windows.Controls.Primitives.Popup;
using TextBox = System.Windows.Controls.TextBox;




namespace solvoVia.wpf
{
    public class rightSLE : SLE
    {


        /// <summary>
        ///  Button member which stores buttons associated with specific rightSLEs
        /// </summary>
        protected SLEButton oPB;

        /// <summary>
        ///  oOwner member which stores the rightSLE owner's information
        /// </summary>
        protected object oOwner;


        /// <summary>
        /// Store the Template Character
        /// </summary>
        protected string cTemplateChar;

        /// <summary>
        /// Store the most recent PositionOf
        /// </summary>
        protected int nLastPosition;

        /// <summary>
        /// Store Decimal Separator
        /// </summary>
        protected string cDecSep;

        /// <summary>
        /// Store Thousands Separator
        /// </summary>
        protected string cThousSep;

        /// <summary>
        /// Store currency symbol
        /// </summary>
        protected string cCurSymbol;

        public rightSLE()
        {
            // Separators and the currency symbol come from the current culture, as in EditMask.
            NumberFormatInfo oNumberFormat = NumberFormatInfo.CurrentInfo;
            cDecSep = oNumberFormat.NumberDecimalSeparator;
            cThousSep = oNumberFormat.NumberGroupSeparator;
            cCurSymbol = oNumberFormat.CurrencySymbol;
            cTemplateChar = cThousSep + cCurSymbol + "()$ ";
            ContextMenu = new ContextMenu();
            foreach (string cCaption in new[] { rightSLEStrings.Cut, rightSLEStrings.Copy, rightSLEStrings.Paste, rightSLEStrings.Undo })
            {
                var oItem = new MenuItem { Header = cCaption };
                oItem.Click += CutCopyMenuClick;
                ContextMenu.Items.Add(oItem);
            }
        }

        public KeyHandling zSetButton
        {
            get
            {
                return KeyHandling.Auto;
            }
            set { }

        }


        /// <summary>
        /// <para>CustomBitmapHandling property</para>
        /// </summary>
        
        public ImageHandling CustomBitmapHandling
        {
            get { return bitmapHandling; }

            set { this.bitmapHandling = value; }

        }
        /// <summary>
        /// <para>Overwrite property - work in progress</para>
        /// </summary>
        public overwriteBehavior Overwrite
        {
            get { return overwriteHandling; }
            set { this.overwriteHandling = value; }

        }

        /// <summary>
        /// <para>ProcessEnter property</para>
        /// </summary>
        public KeyHandling ProcessEnter
        {
            get { return EnterHandling; }

            set { EnterHandling = value; }

        }

        /// <summary>
        /// <para>ProcessArrow property - work in progresss</para>
        /// </summary>
        public KeyHandling ProcessArrow
        {
            get { return ArrowHandling; }

            set { ArrowHandling = value; }

        }

        /// <summary>
        /// <para>selectionOnFocus property - work in progress; </para>
        /// </summary>
        public focusBehavior selectionOnFocus
        {
            get { return focusHandling; }

            set { focusHandling = value; }

        }

        /// <summary>
        /// <para>scrlMode property - work in progress; </para>
        /// </summary>
        public scrlModeBehavior scrlMode
        {
            get { return scrlModeHandling; }

            set { scrlModeHandling = value; }

        }

        /// <summary>
        /// <para>Type property - work in progress; </para>
        /// </summary>
        public SLEType Type
        {
            get { return nSLEType; }

            // Unknown is stored on the control but never pushed into an existing mask, which keeps
            // its previous type. The Picture setter passes the stored type when it creates a mask.
            set
            {
                this.nSLEType = value;

                if (oEditString != null)
                {

                    if (value != SLEType.Unknown)
                    {
                        oEditString.TYPE = value;
                    }

                }

            }

        }

        /// <summary>
        /// Owner property - used to store owner data
        /// </summary>
        public Object Owner
        {
            get { return oOwner; }
            set { this.oOwner = value; }

        }


        /// <summary>
        /// Replace the VO SLE.Enabled Property
        /// </summary>
        public Boolean Enabled
        {

            get { return IsEnabled; }

            // Ignored in the designer. The attached button, if any, is enabled and disabled
            // together with the field.
            set
            {
                if (!DesignerProperties.GetIsInDesignMode(this))
                {
                    this.IsEnabled = value;


                    if (oPB != null)
                    {
                        oPB.IsEnabled = value;
                    }

                }
            }
        }

        /// <summary>
        /// Replace the VO SLE.Visible Property
        /// </summary>
        public Visibility Visible
        {
            get { return Visibility; }

            // Keeps the attached button in step, as Enabled does. Designer assignments are
            // ignored.
            set
            {
                if (!DesignerProperties.GetIsInDesignMode(this))
                {
                    this.Visibility = value;


                    if (oPB != null)
                    {
                        oPB.Visibility = value;
                    }

                }
            }
        }


        /// <summary>
        /// <para>ZeroPad property - work in progress; </para>
        /// </summary>
        public String ZeroPad
        {
            // Strips formatting, trims, then left-pads with '0' to the mask's template length. A
            // five-position template and text " 42" give "00042". PadLeft never truncates, so
            // longer text comes back as is.
            get
            {
                string cString;

                string cUnPic = RemoveFormatting(Text);
                if (oEditString != null)
                {

                    cString = (cUnPic.Trim()).PadLeft(oEditString.TemplateLength, Convert.ToChar("0"));

                }
                else if (Picture != null)
                {
                    cString = (cUnPic.Trim()).PadLeft(Picture.Length, Convert.ToChar("0"));
                }
                else
                {
                    cString = Text;
                }

                return cString;

            }
        }


        /// <summary>
        /// <para>CutCopyMenuClick private Sub - work in progress; </para>
        /// </summary>
        public void CutCopyMenuClick(Object o, RoutedEventArgs e)
        {
            // Menu items are recognised by header text, compared without case against
            // rightSLEStrings, so a header must use the same words. Any exception, including a
            // sender that is not a MenuItem, is swallowed and the click does nothing.
            try
            {
                var mn = (MenuItem)o;
                string txt = mn.Header.ToString().ToUpper();
                if (txt == rightSLEStrings.Cut.ToUpper())
                {
                    CutText();
                }
                else if (txt == rightSLEStrings.Copy.ToUpper())
                {
                    Copy();
                }
                else if (txt == rightSLEStrings.Paste.ToUpper())
                {
                    PasteText();
                }
                else if (txt == rightSLEStrings.Undo.ToUpper())
                {
                    UndoText();
                }
            }
            catch
            {
            }
        }




        /// <summary>
        /// With a mask, the clipboard text goes in at the caret as if it were typed, so the mask
        /// places each character in its slot and skips the literals; a selection is replaced. In
        /// numeric fields the decimal separator moves on to the decimals, as the decimal key does.
        /// </summary>
        protected void PasteText()
        {
            if (oEditString == null || ReadOnly)
            {
                Paste();
                return;
            }
            foreach (char cChar in System.Windows.Clipboard.GetText())
            {
                // As OnPreviewKeyDown and OnTextInput do for each key: the selection is saved, a
                // caret at the start moves to the first slot, and control characters are left out.
                nSelectionStart = SelectionStart;
                nSelectionLength = SelectionLength;
                if (SelectionStart == 0)
                {
                    oEditString.TestFirstChar();
                }
                if (!char.IsControl(cChar))
                {
                    oEditString.ProcessKeyEvent(cChar, false);
                }
            }
        }

        /// <summary>
        /// With a mask, the selection is copied and then removed through the mask, as the Delete
        /// key removes it, so the literals stay in their places and the caret stays at the cut.
        /// </summary>
        protected void CutText()
        {
            if (oEditString == null || ReadOnly || SelectionLength == 0)
            {
                Cut();
                return;
            }
            Copy();
            nSelectionStart = SelectionStart;
            nSelectionLength = SelectionLength;
            oEditString.ProcessKeyEvent((int)Key.Delete, true);
        }

        /// <summary>
        /// The text box gives back an earlier formatted text and the edit string is reloaded from
        /// it. The mask takes an @R value without its literals, so Unformat takes them out first.
        /// </summary>
        protected void UndoText()
        {
            Undo();
            if (oEditString != null)
            {
                string cNewValue = Text;
                if (oEditString.TYPE != SLEType.Numeric)
                {
                    cNewValue = (string)XSharp.RT.Functions.Unformat(cNewValue, oEditString.Picture, "C");
                }
                oEditString.Text = cNewValue;
            }
        }

        /// <summary>
        /// <para>OnParentChanged private Sub - work in progress; </para>
        /// </summary>
        protected void OnParentChanged(EventArgs e)
        {
        }




        /// <summary>
        /// OnGotFocus private Sub - Debug
        /// </summary>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            // A number that @B left-justifies is shown right-aligned while the caret is in it.
            if (oEditString != null && oEditString.LeftJustified)
            {
                oEditString.Text = Text;
            }

            // Places the caret or selection before the base handler runs. The resolved value is
            // never Auto, because the instance falls back to the class default and that default's
            // setter replaces Auto.
            focusBehavior eff_focusBehavior = EffectiveSelectionOnFocus;
            int len = Text.Length;

            int pos = 0;

            if (eff_focusBehavior == focusBehavior.All)
            {
                this.SelectAll();

                e.Handled = true;
            }

            else if (eff_focusBehavior == focusBehavior.Home)
            {

                this.SelectionStart = 0;
                if (oEditString != null)
                {

                    // Edit positions are 1-based. If position 1 is not editable, NextEditPos
                    // supplies the one to use, and subtracting one makes it a TextBox index. A
                    // next edit position of 2 puts the caret at index 1.
                    pos = 1;
                    if (!oEditString.IsEditPos(pos))
                    {
                        pos = oEditString.NextEditPos(pos);
                    }
                    pos -= 1;
                }
                e.Handled = true;
                this.Select(pos, 0);

            }
            else if (eff_focusBehavior == focusBehavior.End)
            {
                this.SelectionStart = len;
                e.Handled = true;
                this.Select(len, 0);
            }
            else if (eff_focusBehavior == focusBehavior.Trimmed)
            {
                // TrimEnd(null) drops trailing white space, so "abc  " selects only the three
                // letters.
                len = Text.TrimEnd(null).Length;
                this.SelectionStart = 0;
                this.SelectionLength = len;
                e.Handled = true;
                this.Select(0, len);
            }
            else if (eff_focusBehavior == focusBehavior.Numeric)
            {

                if (oEditString != null)
                {

                    if (oEditString.TYPE == SLEType.Numeric)
                    {
                        // The caret goes just before the decimal position, converted to a TextBox
                        // index. When DecimalPos is below 1, the result is negative and the caret
                        // goes after the last non-blank character instead.
                        pos = oEditString.DecimalPos - 1;

                        if (pos < 0)
                        {
                            pos = Text.TrimEnd(null).Length;
                        }

                        this.SelectionStart = pos;

                    }
                    else
                    {
                        // Non-numeric masks use the same first-edit-position rule as Home.
                        pos = 1;
                        if (!oEditString.IsEditPos(pos))
                        {
                            pos = oEditString.NextEditPos(pos);
                        }
                        pos -= 1;
                    }

                }
                else
                {
                    pos = 1;
                }

                e.Handled = true;
                this.Select(pos, 0);
            }
            else if (eff_focusBehavior == focusBehavior.RememberLast)
            {

                if (oEditString != null)
                {

                    // nLastPosition holds the 0-based index saved on focus loss. It is raised to
                    // 1-based for the mask and lowered again. Without an edit mask, pos stays 0.
                    pos = nLastPosition + 1;
                    if (!oEditString.IsEditPos(pos))
                    {
                        pos = oEditString.NextEditPos(pos);
                    }
                    pos -= 1;

                }

                e.Handled = true;
                this.Select(pos, 0);


            }


            base.OnGotFocus(e);

        }

        /// <summary>
        /// OnLostFocus private Sub - work in progress;
        /// </summary>
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            // Saved for RememberLast as the 0-based caret index at the moment focus leaves.
            nLastPosition = SelectionStart;
            base.OnLostFocus(e);
            if (oEditString != null && oEditString.LeftJustified)
            {
                oEditString.Text = Text;
            }

        }


        /// <summary>
        /// Handles the Enter key when it is released.
        /// </summary>
        protected override void OnPreviewKeyUp(System.Windows.Input.KeyEventArgs e)
        {


            char nKey = Convert.ToChar(e.Key);
            bool lKeyHandled = false;


            if (!lKeyHandled)
            {

                switch (nKey)
                {
                    //Keys.Enter:
                    case (char)6:

                        // Enter key-up is marked handled whether or not Enter processing is on.
                        // Only with Process does it also move focus.
                        if (EffectiveProcessEnter == KeyHandling.Process)
                        {
                            HandleEnterKey();
                            e.Handled = true;
                        }
                        else
                        {
                            e.Handled = true;
                        }

                        break;
                }
            }


            else
            {
                e.Handled = true;
            }

            base.OnPreviewKeyUp(e);


        }

        /// <summary>
        /// PreviewKeyDown handler
        /// </summary>
        protected override void OnPreviewKeyDown(System.Windows.Input.KeyEventArgs e)
        {




            bool lKeyHandled = ProcessCmdKey(e.Key);




            if (lKeyHandled)
            {
                e.Handled = true;
            }

            // The base handler snapshots the selection and routes Delete, Back, Space and (in
            // numeric fields) the decimal keys through the edit mask.
            base.OnPreviewKeyDown(e);


        }


        /// <summary>
        /// Mimics the VO function SLE.ProcessCmdKey.
        /// </summary>
        protected bool ProcessCmdKey(Key keyData)
        {


            bool retVal = false;

            // Up and Down move focus only when arrow processing resolves to Process. Otherwise
            // they are left unconsumed.
            if (keyData == Key.Down || keyData == Key.Up)
            {

                if (EffectiveProcessArrow == KeyHandling.Process)
                {
                    HandleArrowKey(keyData);

                    retVal = true;
                }
            }
            else if (keyData == Key.Left || keyData == Key.Right || keyData == Key.Home || keyData == Key.End)
            {
                // The mask receives the WPF Key value as an int, the same code space
                // SLE.OnPreviewKeyDown uses for Delete and Back. Without a mask, these keys are
                // not consumed.
                int nKey = (int)keyData;
                if (oEditString != null)
                {

                    retVal = oEditString.ProcessKeyEvent(nKey, true);
                }
                else
                {
                    retVal = false;
                }

            }
            // Clipboard and undo keys are handled here, as in the Windows Forms rightSLE, so the
            // edit string can take the change through the mask, or be reloaded from the text the
            // undo gave back.
            else if (keyData == Key.C && Keyboard.Modifiers == ModifierKeys.Control)
            {


                Copy();
                retVal = true;

            }
            else if ((keyData == Key.X || keyData == Key.Z) && Keyboard.Modifiers == ModifierKeys.Control)
            {


                if (keyData == Key.X)
                {
                    CutText();
                }
                else
                {
                    UndoText();
                }
                retVal = true;
            }
            else if (keyData == Key.V && Keyboard.Modifiers == ModifierKeys.Control)
            {

                PasteText();
                retVal = true;

            }


            // True means the key was consumed here.
            return retVal;


        }




        public virtual void HandleButton()
        {

            // This will be overridden in the calling code
        }



        /// <summary>
        /// <para>AssignImage protected Sub - work in progress; </para>
        /// </summary>
        protected void AssignImage(string cImage)
        {

            System.Drawing.Image oImage;


            string bmpir = "";

            try
            {
                // CustomBitmap reads "<name>.bmp" through Image.FromFile, so a relative name
                // resolves against the process's current directory. Any other setting, including
                // Auto, looks the name up in the assembly's embedded resources. Trailing blanks in
                // the name are removed either way.
                if (EffectiveBitmapHandling == ImageHandling.CustomBitmap)
                {
                    bmpir = cImage.TrimEnd(null) + ".bmp";
                    oImage = System.Drawing.Image.FromFile(bmpir);

                }
                else
                {
                    var rm = new System.Resources.ResourceManager("solvoVia.Properties.Resources", System.Reflection.Assembly.GetExecutingAssembly());
                    bmpir = cImage.TrimEnd(null);


                    oImage = (System.Drawing.Image)rm.GetObject(bmpir);
                }

                // Each call creates a new button and replaces oPB. The button stays out of the tab
                // order and is sized to the image in pixels.
                oPB = new SLEButton(this);


                // WPF shows a bitmap through an Image element, so the drawing-library image is
                // handed over as PNG data. It is released once read, which frees a bitmap file.
                var oStream = new MemoryStream();
                oImage.Save(oStream, System.Drawing.Imaging.ImageFormat.Png);
                oStream.Position = 0;
                oPB.Content = new System.Windows.Controls.Image { Source = System.Windows.Media.Imaging.BitmapFrame.Create(oStream, System.Windows.Media.Imaging.BitmapCreateOptions.None, System.Windows.Media.Imaging.BitmapCacheOption.OnLoad) };

                oPB.IsTabStop = false;
                oPB.Width = oImage.Size.Width;
                oPB.Height = oImage.Size.Height;
                oImage.Dispose();




            }
            catch (FileNotFoundException)
            {

                // Only a missing bitmap file is reported here; other exceptions propagate to the
                // caller.
                MessageBox.Show("Error - " + bmpir + " was not found in the application's directory");


            }


        }


        /// <summary>
        /// <para>SetField Method - work in progress; </para>
        /// </summary>
        public String SetField(string cText, int nMult)
        {

            string cRet, cUnPic;

            // Formatting is stripped before parsing, and text that still does not parse counts as
            // 0. With ',' and '.' as separators, "1,234.50" and nMult 100 give 123450. That number
            // is then formatted with the mask's picture, or with plain ToString when there is no
            // mask.
            cUnPic = RemoveFormatting(cText);

            double nValue;
            if (!Double.TryParse(cUnPic, out nValue))
            {
                nValue = 0;
            }




            if (oEditString != null)
            {

                cRet = rightSLE_WPF.Functions.Transform(nValue * nMult, oEditString.Picture);
            }
            else
            {
                cRet = (nValue * nMult).ToString();
            }

            return cRet;


        }





        public string RemoveFormatting(string cText)
        {

            // Read-only string... do not use a stringbuilder
            string cRet;

            // Text containing the thousands separator is treated as a number even if it also holds
            // ':'. The first and last branches filter identically: only digits and the decimal
            // separator that are not template characters survive. With ',' and '.' as separators,
            // "1,234.50" becomes "1234.50".
            if (cText.IndexOf(cThousSep) > -1)
            {

                cRet = "";
                int ncTextLen = cText.Length;
                int i = 0;

                while (!((i) > (ncTextLen - 1)))
                {

                    string cCurChar = cText.Substring(i, 1);

                    if (!(cTemplateChar.IndexOf(cCurChar) >= 0))
                    {

                        if (Char.IsDigit(cCurChar, 0) || cCurChar == cDecSep)
                        {
                            cRet += cCurChar;
                        }
                    }
                    i++;
                }


            }

            else if (cText.IndexOf(":") > -1)
            {


                // For time-style text, only ':' is removed and every other character is kept, so
                // "12:30:00" becomes "123000".
                cRet = "";
                int ncTextLen = cText.Length;
                int i = 0;

                while (!((i) > (ncTextLen - 1)))
                {

                    string cCurChar = cText.Substring(i, 1);

                    if (cText.Substring(i, 1) != ":")
                    {
                        cRet += cCurChar;
                    }
                    i++;
                }

            }

            else
            {

                cRet = "";
                int ncTextLen = cText.Length;
                int i = 0;

                while (!((i) > (ncTextLen - 1)))
                {

                    string cCurChar = cText.Substring(i, 1);

                    if (!(cTemplateChar.IndexOf(cCurChar) >= 0))
                    {

                        if (Char.IsDigit(cCurChar, 0) || cCurChar == cDecSep)
                        {
                            cRet += cCurChar;
                        }
                    }
                    i++;
                }


            }


            return cRet;

        }




        public virtual void HandleEnterKey()
        {
            // Moves to the next element in keyboard navigation order; override to change that.
            TraversalRequest request = new TraversalRequest(FocusNavigationDirection.Next);
            MoveFocus(request);
        }




        public virtual void HandleArrowKey(Key KeyData)
        {

            // Up goes to the previous element and Down to the next; any other key does nothing.
            if (KeyData == Key.Up)
            {

                TraversalRequest request = new TraversalRequest(FocusNavigationDirection.Previous);
                MoveFocus(request);

            }
            else if (KeyData == Key.Down)
            {

                TraversalRequest request = new TraversalRequest(FocusNavigationDirection.Next);
                MoveFocus(request);


            }


        }





    }

    /// <summary>
    /// Labels matched by CutCopyMenuClick. They are mutable statics, so they can be replaced, and
    /// menu headers must match them apart from case.
    /// </summary>
    public static class rightSLEStrings
    {
        public static string Today = "Today";
        public static string Cut = "Cut";
        public static string Copy = "Copy";
        public static string Paste = "Paste";
        public static string Undo = "Undo";
        public static string Calendar = "Calendar";
        public static string Calculator = "Calculator";

    }
}
