using System;
using System.Linq;
using System.Text;
using XSharp;

namespace solvoVia.wpf {
    /// <summary>
    /// Class for the template integration into a SLE 
    /// </summary>
    public class EditMask {
        #region private
        //SLE object to which this EditMask is connected

        protected SLE oEditOwner;

        /// <summary>
        /// Picture string e.g. (999.99 or @RZ 999.99)
        /// </summary>
        protected string sPicture;

        /// <summary>
        /// Input Template (999.99)
        /// </summary>
        protected string sTemplate;

        /// <summary>
        /// Current string value of text field
        /// </summary>
        protected string sValue;

        /// <summary>
        /// Decimal separator
        /// </summary>
        protected string cDecSep;

        /// <summary>
        /// Thousand separator
        /// </summary>
        protected string cThousSep;

        /// <summary>
        /// Currency symbol
        /// </summary>
        protected string cCurSymbol; 

        protected string cTemplateChar;

        protected string sTemplateChar;
        
        protected SLEType nType;

        protected overwriteBehavior wOverWrite;

        protected scrlModeBehavior wScrMode;
        
        protected int iTemplLen;

        protected int iCurrencyPos;

        protected int iDelStart;

        protected int iDelEnd;

        protected PictureFuncFlags oPictureFuncflags;
        
        protected bool lTurnNegative;

        #endregion

        #region properties

        /// <summary>
        /// Sets / Gets the Picture Template
        /// </summary>
        public string Template {
            get {
                return sTemplate;
            }
        }

        /// <summary>
        /// Get Template length
        /// </summary>
        public int TemplateLength {
            get {
                return iTemplLen;
            }
        }


        /// <summary>
        /// Sets / Gets the Type of the Control(Character/Numeric/Date)
        /// </summary>
        public SLEType TYPE {
            get {
                return nType;
            }
            set {
                this.nType = value;
                this.UpdateEditOwner(1);
            }
        }

        public int DecimalPos { 
                get{
                    return sTemplate.IndexOf(".") + 1;
                }
        }

        /// <summary>
        /// Check if the value is empty.
        /// </summary>
        public bool IsEmpty {
            get {
                return this.sValue == this.EmptyValue;
            }
        }

        /// <summary>
        /// Whether the picture left-justifies a number (@B).
        /// </summary>
        public bool LeftJustified {
            get {
                return this.oPictureFuncflags.funcArray[1] && this.nType == SLEType.Numeric;
            }
        }

        /// <summary>
        /// Sets / Gets the Picture string 
        /// </summary>
        public string Picture {

            get {
                return sPicture;
            }

            set {

                this.sPicture = value;

                int nPos;

                // The first character decides whether the picture starts with a function block; an
                // empty picture string throws here, so callers must pass at least one character.
                bool lHasTemplate = (this.sPicture.Substring(0, 1) == "@");

                int nSPos = 0, iPos;
                if (lHasTemplate) {

                    //seek for space to separate function from template
                    nSPos = this.sPicture.IndexOf(" ") + 1;

                    // With no space the whole picture is functions, so the position is set one
                    // past the end and corrected after the loop.
                    if (nSPos == 0)
                        nSPos = this.sPicture.Length + 1;

                    for (nPos = 2; nPos <= nSPos - 1; nPos++) {

                        // Functions are trated
                        string sC = this.TemplatePos(this.sPicture, nPos);
                        // The result is one-based, so each letter maps to its index plus one in
                        // funcArray: "D" becomes 3 and "A" becomes 10, the indexes read further
                        // down.
                        iPos = "BCDERXZ(!A".IndexOf(sC) + 1;

                        //Get position in the CHAR-string

                        if (iPos > 0)
                            // and set a flag to mark this functions as "ON"
                            this.oPictureFuncflags.funcArray[iPos] = true;
                    }

                    // @E shows the number the European way, as Transform does: "," marks the
                    // decimals and "." the groups.
                    if (this.oPictureFuncflags.funcArray[4] && this.nType == SLEType.Numeric) {
                        this.cDecSep = ",";
                        this.cThousSep = ".";
                        this.cTemplateChar = this.cThousSep + this.cCurSymbol + "()$ ";
                    }

                    //nSPos is increased by one for a template in inexistent. control this here.
                    if (nSPos > this.sPicture.Length)
                        nSPos = nSPos - 1;

                }

                // Numeric templates keep only digits and the locale decimal, group and currency
                // characters; everything else in the template text is dropped.
                if (this.nType == SLEType.Numeric) {

                    // Get Template 
                    this.sTemplate = this.sPicture.Substring(nSPos);

                    string cNil = "";

                    // loop through the template while
                    // counting the number of characters in the template 
                    int cTLen = this.sTemplate.Length;
                    for (nPos = 0; nPos <= cTLen - 1; nPos++) {

                        // Number templates need to be viewed character by character. Setting the
                        // picture to numeric seems to break all the logic for multi character masks. 
                        string sTChar = this.sTemplate.Substring(nPos, 1);
                        // Only characters equal to the current locale separators survive, so a
                        // "9,999.99" template loses its "," and "." under a locale that uses other
                        // separators.
                        if (char.IsDigit(sTChar, 0) || (sTChar == this.cDecSep) || (sTChar == this.cThousSep) || (sTChar == this.cCurSymbol))
                            cNil += sTChar;

                    }

                    this.sTemplate = cNil;
                    this.iTemplLen = this.sTemplate.Length;

                } else {
                    this.sTemplate = this.sPicture.Substring(nSPos);
                    this.iTemplLen = this.sTemplate.Length;
                }


                //The following conversions are only for user entering letters, not pressing an option
                //to insert these characters!

                //convert dates
                if ((this.nType == SLEType.Date || this.nType == SLEType.Character) && this.oPictureFuncflags.funcArray[3]) {

                    // With the date function set, the template is rebuilt from the runtime date
                    // format with every D, M and Y turned into 9, e.g. "DD.MM.YYYY" becomes
                    // "99.99.9999".
                    this.sTemplate = XSharp.Core.Functions.GetDateFormat().ToUpper();
                    this.iTemplLen = this.sTemplate.Length;
                    this.sTemplate = this.sTemplate.Replace('D', '9').Replace('M', '9').Replace('Y', '9');

                }

                //no inputtemplate given -> convert to supported type
                if (this.iTemplLen == 0) {

                    // With no template, "A" (alpha only) wins over "!" (upper case); the length is
                    // capped by the owner's MaxLength and by DEFAULT_STRING_TEMPL_SIZE, 128.
                    if (this.oPictureFuncflags.funcArray[10]) {
                        this.sTemplate = XSharp.Core.Functions.Replicate("A", (uint)XSharp.RT.Functions.Min(XSharp.RT.Functions.Min((XSharp.__Usual)(int)TemplateInfo.DEFAULT_STRING_TEMPL_SIZE, (XSharp.__Usual)this.oEditOwner.MaxLength), (XSharp.__Usual)(int)TemplateInfo.DEFAULT_STRING_TEMPL_SIZE));
                    } else if (this.oPictureFuncflags.funcArray[9]) {
                        this.sTemplate = XSharp.Core.Functions.Replicate("!", (uint)XSharp.RT.Functions.Min(XSharp.RT.Functions.Min((XSharp.__Usual)(int)TemplateInfo.DEFAULT_STRING_TEMPL_SIZE, (XSharp.__Usual)this.oEditOwner.MaxLength), (XSharp.__Usual)(int)TemplateInfo.DEFAULT_STRING_TEMPL_SIZE));
                    }
                    // If neither flag is set the template stays empty and the length stays zero.
                    this.iTemplLen = this.sTemplate.Length;

                }

            }

        }

        /// <summary>
        /// Sets the Text by a string and checks for a pictur cString
        /// returns the transformed text and set the new value to sValue 
        /// </summary>
        public string Text {

            set {

                string cNewValue;

                if (value == null) {
                    this.sValue = this.EmptyValue;
                }else{

                    // Character values shorter than the template are padded with spaces first so
                    // Transform yields a value as long as the template.
                    if(this.nType == SLEType.Character && this.iTemplLen > value.Length) {
                        cNewValue = value + XSharp.Core.Functions.Space((uint)(this.iTemplLen - value.Length));
                        this.sValue = rightSLE_WPF.Functions.Transform(cNewValue, this.sPicture);
                    }else if(this.nType == SLEType.Numeric) {
                        // Numeric text is parsed and reformatted, and the caret is then placed at
                        // the decimal position.
                        cNewValue = this.SetField(value, XSharp.RT.Functions.Val(value) < 0 ? -1 : 1);
                        this.sValue = cNewValue;
                    }else{
                        this.sValue = rightSLE_WPF.Functions.Transform(value, this.sPicture);
                    }

                }

                this.oEditOwner.Text = this.sValue;

                if (this.nType == SLEType.Numeric) {
                    this.oEditOwner.__CurPos = this.DecimalPos;
                }

            }
        }

        /// <summary>
        /// Empty Value if nothing given...
        /// </summary>
        public string EmptyValue {

            get {
                string cReturn = "";
                string cChar, cCurSym;

                // if there is a currency symbol in the template…
                if (this.sPicture.IndexOf("$") > -1) {

                    //1.,  $ Display the floating currency symbol immediately to the left of the
                    //leftmost digit in the decimal number. Digits may be suppressed to the
                    //left of the decimal point. When digits are suppressed, the popping of the 
                    //dollar sign to the right takes precedent over the setting of the Fixed
                    //Currency flag with this character.

                    //2., @$ Display the fixed currency symbol to the left of the fixed position of the
                    //digit string defined in the template. Any suppressed digits are replaced
                    //with spaces to the left of the dollar sign. therefore, all the values will
                    //appear to be in the same physical location.

                    //3., @R $ Display the floating currency symbol to the right of the digit string and
                    //the template pattern is right justified instead of left justified. The
                    //currency symbol at the first non-blank character to the left of the decimal point.

                    cCurSym = this.sPicture.Substring(this.sPicture.IndexOf("$") + 1);

                    // Determine if the currency symbol will be
                    // optionally replaced with the default
                    if (!XSharp.RT.Functions.Empty(this.cCurSymbol)) {

                        // The values 0 to 3 follow the positive currency patterns of
                        // NumberFormatInfo: symbol before or after, with or without a space.
                        if (this.iCurrencyPos == 0)
                            cCurSym = ("@R " + this.cCurSymbol + cCurSym);
                        else if (this.iCurrencyPos == 2)
                            cCurSym = ("@R " + this.cCurSymbol + " " + cCurSym);
                        else if (this.iCurrencyPos == 1)
                            cCurSym = ("@R " + cCurSym + this.cCurSymbol);
                        else if (this.iCurrencyPos == 3)
                            cCurSym = ("@R " + cCurSym + " " + this.cCurSymbol);
                        else {
                            cCurSym = ("@R " + this.cCurSymbol + cCurSym);
                        }

                        //when user work in a different enviroment, it could be, that 
                        // the currency symbol got swapped (right => left...)
                        this.Picture = cCurSym;
                    }


                }//currency 

                // Edit characters become blanks, and "." and "," in numeric templates become the
                // locale separators; other literals are copied as they stand.
                for (int nPos = 1; nPos <= this.iTemplLen; nPos++) {

                    cChar = this.TemplatePos(this.sTemplate, nPos);

                    if (this.IsEditTemplChar(cChar))     {

                        if (cReturn == null)
                            cReturn = XSharp.Core.Functions.Space(1);
                        else
                            cReturn += " ";

                    }else{

                        if (cChar == "." && this.nType == SLEType.Numeric)
                            cReturn += this.cDecSep;
                        else if (cChar == "," && this.nType == SLEType.Numeric)
                            cReturn += this.cThousSep;
                        else
                            cReturn += cChar;
                        
                    } //edittemplchar

                } //for

                return cReturn;
            }
        }
        #endregion

        #region constructor

        /// <summary>
        /// EditMask constructor 
        /// </summary>
        public EditMask(object owner, string PicString, SLEType Type, overwriteBehavior Overwrite,  string DefaultTemplate, scrlModeBehavior ScrlMode){

            //convert distinct picture type to standard character type -> more finally coded
            if (Type == SLEType.Auto)
                this.nType = SLEType.Character;
            else
                this.nType = Type; 
            
            //Assign owner
            this.oEditOwner = (SLE)owner;

            //Internal picture functions object
            this.oPictureFuncflags = new PictureFuncFlags();

            //Get Locale specific Number separators and currency infos
            System.Globalization.NumberFormatInfo format = System.Globalization.NumberFormatInfo.CurrentInfo;
            this.cDecSep = format.NumberDecimalSeparator;
            this.cThousSep = format.NumberGroupSeparator;
            this.cCurSymbol = format.CurrencySymbol;
            // CurrencyPositivePattern picks where EmptyValue puts the currency symbol.
            this.iCurrencyPos = format.CurrencyPositivePattern;

            //assign internal overwrite and scrollmode behavior
            this.wOverWrite = Overwrite;
            this.wScrMode = ScrlMode;

            //for now, assign internal class properties
            this.cTemplateChar = this.cThousSep + this.cCurSymbol + "()$ ";
            // Positions in the template holding one of these characters take user input; every
            // other character is a fixed literal.
            this.sTemplateChar = "ANX9!YL#";

            //Set Picture and Template + all needed informations
            this.Picture = PicString;

            //Overwrite choice ? 
            if (!XSharp.RT.Functions.Empty(DefaultTemplate) && XSharp.RT.Functions.Empty(this.sTemplate))  {
                this.sTemplate = DefaultTemplate;
                this.sPicture += " " + DefaultTemplate;
                this.iTemplLen = this.sTemplate.Length;
            }
            
            //Create empty value 
            this.sValue = this.EmptyValue;

            //Update the owner - SLE (overwrite what is in there with valid informations only)
            this.UpdateEditOwner(1);

        }
        #endregion

        #region methods

        /// <summary>
        /// Sets the Text by a string and checks for a pictur cString
        /// returns the transformed text and set the new value to sValue 
        /// </summary>
        public void SetText(string cValue) {

            string value;
            string cString = cValue;

            if (cString == null) {
                this.sValue = this.EmptyValue;
            }else{
                if(this.nType == SLEType.Character && this.iTemplLen > cString.Length) {
                    value = cString + XSharp.Core.Functions.Space((uint)(this.iTemplLen - cString.Length));
                    this.sValue = rightSLE_WPF.Functions.Transform(value, this.sPicture);
                }else if(this.nType == SLEType.Numeric) {
                    value = this.SetField(cString, 1);
                    this.sValue = value;
                }else{
                    this.sValue = rightSLE_WPF.Functions.Transform(cString, this.sPicture);
                }

            }

            this.oEditOwner.Text = this.sValue;

            if (this.nType == SLEType.Numeric) {
                this.oEditOwner.__CurPos = this.DecimalPos;
            }

        }

        public string AsString() {
            return this.sValue;
        }

        /// <summary>
        /// The is called on SetFocus.
        /// </summary>
        public void TestFirstChar() {
            int nPos = 0;
            // Position 0 is never an edit position, so on focus the caret always moves to the
            // first editable slot.
            if (!this.IsEditPos(nPos)) {
                nPos = this.NextEditPos(nPos);
                // NextEditPos is one-based and SelectionStart is zero-based, hence the minus one.
                if (nPos > 0)
                    this.oEditOwner.SelectionStart = nPos - 1;
                else
                    this.oEditOwner.SelectionStart = nPos;

                this.oEditOwner.SelectionLength = 0;
            }
        }

        /// <summary>
        /// Tests for valid template character...
        /// </summary>
        public bool IsEditTemplChar(string CharToTest) {

            bool lReturn;

            if (CharToTest == null)
                lReturn = false;
            else if (CharToTest.Length == 0)
                lReturn = false;
            else
                lReturn = this.sTemplateChar.IndexOf(CharToTest) + 1 > 0;

            return lReturn;

        }

        /// <summary>
        /// Tests for valid position...
        /// </summary>
        public bool IsEditPos(int iPos) {

            bool lReturn = true;

            // Positions are one-based; 0 means before the text.
            if (iPos == 0)
                lReturn = false;
            else {
                if (iPos - 1 >= this.sTemplate.Length) {
                    // Numeric positions past the template are clamped to the last template
                    // character, so typing after the end is judged by that character.
                    if (this.nType == SLEType.Numeric)
                        iPos = this.sTemplate.Length;
                    else
                        lReturn = false;
                }
                if (lReturn)
                    lReturn = this.IsEditTemplChar(this.sTemplate.Substring(iPos - 1, 1));
            }

            return lReturn;
        }

        /// <summary>
        /// Delete Char at position...
        /// </summary>
        public void DeleteChar(int iPos, bool lInvert, bool lUpdateOwner) {

            int nPos;
            int nCharPos;
            int nPos2 = iPos;
            string cTestChar;

            if (XSharp.RT.Functions.IsNil(iPos))
                nPos = this.oEditOwner.__CurPos;
            else
                nPos = iPos;

            // Numeric deletes that shift leftward step past a non-editable separator unless the
            // next value character is the decimal separator.
            if ((this.nType == SLEType.Numeric) && lInvert) {
                nPos2 += 1;

                // quickfix for editing numeric controls
                if (!this.IsEditPos(nPos)) {

                    if (this.TemplatePos(this.sValue, nPos2) != this.cDecSep) {
                        nPos2 = nPos2 + 1;
                        nPos = nPos + 1;
                    }
                }

            }

            if (!this.IsEditPos(nPos)) {
                // Deleting onto a "." literal is silently ignored; other literals give a beep.
                if (this.TemplatePos(this.sValue, nPos) != ".") {
                    this.InvalidAction();
                }
                return;
            }

            if (!lInvert)
                nCharPos = this.NextEditPos(nPos + 1);
            else
                nCharPos = this.PrevEditPos(nPos - 1);

            if (this.wScrMode != scrlModeBehavior.No) {

                // Characters are pulled over the deleted slot one edit position at a time; outside
                // Full mode the pull stops at the first gap in the template.
                while (nPos > 0 && nCharPos > 0) {

                    if (wScrMode != scrlModeBehavior.Full)
                        if (Math.Abs(nCharPos - nPos) != 1)
                            break;

                    cTestChar = this.TemplatePos(this.sValue, nCharPos);

                    // Slots inside the selection being deleted are always shifted, even when the
                    // character would not fit the target slot.
                    if ((nCharPos >= this.iDelStart && nCharPos <= this.iDelEnd) || this.IsValidChar(cTestChar, nPos, true)) {

                        if (this.IsEditPos(nCharPos)) {
                            this.PutChar(cTestChar, nPos);
                            this.PutChar(" ", nCharPos);
                        }else{
                            this.PutChar(" ", nPos);
                        }

                    }else{
                        break; 
                    }

                    nPos = nCharPos;

                    if (!lInvert)
                        nCharPos = this.NextEditPos(nPos + 1);
                    else
                        nCharPos = this.PrevEditPos(nPos - 1);

                }//while

            }//not at the end...


            if(this.IsEditPos(nPos))
                this.PutChar(" ", nPos);


            if(lUpdateOwner)
                this.UpdateEditOwner(nPos2);

        }

        /// <summary>
        /// Delete given Selection...
        /// </summary>
        public void DeleteSelection(int iStart, int iEnd) {

            // iEnd arrives exclusive and is made inclusive; an empty or reversed range deletes one
            // character at iStart.
            if (iEnd <= iStart)
                iEnd = iStart;
            else
                iEnd--;

            iDelStart = iStart;
            iDelEnd = iEnd;

            int nPos;
            bool lInvert;
            int nSPos, nDecPos;

            // A numeric selection that spans the decimal separator is split into the parts on
            // either side so digits never move across it.
            if (this.nType == SLEType.Numeric && (nDecPos = this.sValue.IndexOf(this.cDecSep) + 1) > iStart && nDecPos < iEnd) {

                this.DeleteSelection(iStart, nDecPos);
                this.DeleteSelection(nDecPos + 1, iEnd + 1);
                this.oEditOwner.__CurPos = this.DecimalPos;

            }else {

                lInvert = ((this.nType == SLEType.Numeric) && ((this.sValue.IndexOf(this.cDecSep, iEnd) + 1 > 0) || (this.DecimalPos == 0)));

                if (!lInvert) {

                    //Right to left...
                    nSPos = iStart;

                    for (nPos = iStart; nPos <= iEnd; nPos++) {

                        if (this.IsEditPos(nSPos) == true) {
                            this.DeleteChar(nSPos, lInvert, false);
                            iDelEnd--;

                        }else if (this.wScrMode == scrlModeBehavior.Part) {
                            nSPos = nPos + 1;

                        }else{
                            nSPos = nPos + 1;
                        }
                    }// for

                }else{

                    //Left to right...
                    if (this.nType == SLEType.Numeric) {
                        // A numeric delete from right to left also clears any minus sign.
                        nSPos = this.sValue.IndexOf("-") + 1;
                        if (nSPos > 0)
                            this.PutChar(" ", nSPos);
                    }

                    for (nPos = iEnd; nPos >= iStart; nPos--) {

                        nSPos = iEnd;

                        if (this.IsEditPos(nPos)) {

                            this.DeleteChar(nSPos, lInvert, false);
                            iDelStart++;

                        }else{
                            nSPos = nPos - 1;
                        }

                    }// for

                }


                this.UpdateEditOwner(iEnd);

                if (lInvert || this.wScrMode == scrlModeBehavior.No)
                    this.oEditOwner.__CurPos = this.PrevEditPos(iEnd + 1);
            }

            // The bounds are reset so a later single DeleteChar does not treat stale positions as
            // part of a selection.
            iDelStart = iDelEnd = 0;

        }

        /// <summary>
        /// Update the values of SLE, using the current value of the EditMask-class
        /// </summary>
        public void UpdateEditOwner(int iCurPos) {

            int iCarret;
            string value;

            if (this.nType == SLEType.Numeric) {

                // Every numeric refresh reformats the value, multiplying by -1 while the negative
                // flag is set.
                if (this.lTurnNegative)
                    value = this.SetField(this.sValue, -1);
                else
                    value = this.SetField(this.sValue, 1);

                iCarret = iCurPos;

            } else{

                value = this.sValue;
                iCarret = this.oEditOwner.SelectionStart;

            }

            this.oEditOwner.Text = value;
            // Any update through this method marks the owner as modified, even when the text did
            // not change.
            this.oEditOwner.Modified = true;

            this.oEditOwner.SelectionStart = iCarret;
            if (this.nType == SLEType.Numeric)
                this.oEditOwner.__CurPos = iCarret;

            this.oEditOwner.SelectionLength = 0;
            this.sValue = value;

        }

        public bool ProcessKeyEvent(int nKeyCode, bool lCmdKey) {

            bool lDefaultBehavior;

            // The key code becomes a character for the default branch; the control codes in the
            // switch move the caret or delete instead.
            string cChar = XSharp.Core.Functions.ChrW((uint)nKeyCode); 

            // The separator shown as the decimal point, typed or pasted, is the decimal key.
            if (!lCmdKey && this.nType == SLEType.Numeric && cChar == this.cDecSep) {
                nKeyCode = 88;
                lCmdKey = true;
            }

            int nSavPos, nSavEnd, nPos;

            lDefaultBehavior = true;

            // WPF Key values (lCmdKey) and typed character codes share the numbers, so a character
            // only ever takes the default branch.
            switch (lCmdKey ? nKeyCode : 0) {

                case 23:
                        this.oEditOwner.__CurPos = this.PrevEditPos(-1);
                    break;

                 case 25:
                        this.oEditOwner.__CurPos = this.NextEditPos(-1);
                    break;

                case 22:
                        this.oEditOwner.__CurPos = this.NextEditPos(1);
                    break;

                case 21:
                        // The end key goes to the last edit position within the text with trailing
                        // blanks removed, then one past it.
                        this.oEditOwner.__CurPos = this.PrevEditPos(this.sValue.TrimEnd(new char[0]).Length) + 1;
                    break;

                case 32:
                case 2:

                    nSavPos = this.oEditOwner.__SavedCurPos;
                    nSavEnd = nSavPos + this.oEditOwner.__SavedCurLen;

                    // When a selection was saved before the key, space and backspace remove the
                    // whole selection instead of one character.
                    if (nSavPos != nSavEnd) {

                        if ((nKeyCode == 32) || (nKeyCode == 2)) {
                            this.DeleteSelection(nSavPos, nSavEnd);
                        }

                    }else{

                        if (nKeyCode == 2) {
                            // With no edit position before the caret, Backspace is refused and the
                            // value and the caret stay as they are.
                            nPos = this.PrevEditPos(-1);
                            if (nPos == 0) {
                                this.InvalidAction();
                                break;
                            }
                            this.oEditOwner.__CurPos = nPos;
                        }

                        nPos = this.oEditOwner.__CurPos;

                        bool lInvert = ((this.nType == SLEType.Numeric) && ((nPos < this.sValue.Length && (this.sValue.IndexOf(this.cDecSep, nPos) + 1 > 0)) || (this.DecimalPos == 0)));

                        // The value is one-based, so nPos of 0 would throw here; a "." literal at
                        // the caret is never deleted.
                        if (nPos <= this.sValue.Length && this.sValue.Substring(nPos - 1, 1) != ".")
                            this.DeleteChar(nPos, lInvert, true);

                    }

                    break;

                default:

                    // A comma or key 144 or 88 sent as a command (numeric fields) jumps straight
                    // past the decimal position after clearing any selection; typed, they are
                    // characters.
                    if (lCmdKey && ((cChar == ",") || (nKeyCode == 144) || (nKeyCode == 88))) {

                        nSavPos = this.oEditOwner.__SavedCurPos;
                        nSavEnd = nSavPos + this.oEditOwner.__SavedCurLen;

                        if (nSavPos != nSavEnd) {
                            this.DeleteSelection(nSavPos, nSavEnd);
                        }

                        this.oEditOwner.__CurPos = this.DecimalPos + 1;

                    }else{

                        nSavPos = this.oEditOwner.__SavedCurPos;
                        nSavEnd = nSavPos + this.oEditOwner.__SavedCurLen;

                        if (nSavEnd < nSavPos) {
                            nSavEnd = nSavPos;
                        }

                        // A selection is replaced by the typed character only when the value is
                        // not already empty.
                        if ((nSavPos != nSavEnd) && (this.sValue != this.EmptyValue)) {

                            this.DeleteSelection(nSavPos, nSavEnd);

                        }

                        lDefaultBehavior = this.ProcessChar(cChar);

                    }

                    break;
            } //switch

            return lDefaultBehavior;

        }

        /// <summary>
        /// Process the character which was entered. Figure out what should occur
        /// based on the information.
        /// </summary>
        public bool ProcessChar(string cChar) {

            bool lInsert = false;
            bool lNilEdit = false;
            int nPos;
            string cString;
            string cTempString;
            string cTempChar;
            int nTempVal;
            int iDecPosition;

            bool wTurnNegative = false;

            nPos = this.oEditOwner.__CurPos;

            cString = this.EmptyValue;

            // For integer templates a caret past the end is pulled back one, and lNilEdit records
            // that so the insert later moves it forward again.
            if (this.DecimalPos == 0 && this.nType == SLEType.Numeric && (nPos > this.sValue.Length || (nPos > this.iTemplLen && !(this.iTemplLen == this.sValue.Length)))) {

                nPos -= 1;
                lNilEdit = true;

            }

            //Move Cursor to the next point to insert smth while considering blank...
            if (this.nType == SLEType.Numeric) {

                cTempString = this.SetField(cString, 1);

                // An empty numeric value always takes input at the decimal position, or at the
                // template end when there is no decimal point.
                if (this.sValue == cTempString || this.sValue == cString) {

                    if (this.DecimalPos == 0) {

                        if (this.iTemplLen == this.sValue.Length) {
                            nPos = this.sValue.Length;
                        }else{
                            nPos = this.iTemplLen;
                        }

                    }else{

                        if ((nPos < this.DecimalPos) || (nPos > this.sTemplate.Length)) {
                            // The caret moves too, so a caret left past the end is not taken back below.
                            nPos = this.DecimalPos;
                            this.oEditOwner.__CurPos = nPos;
                        }

                    }
                }else{

                    if (this.DecimalPos == 0) {

                        int temp_pos = this.NextEditPos(1);

                        if (temp_pos == nPos && this.sTemplate.Substring(0, 1) == "$") {
                            nPos = this.DecimalPos;
                        }

                    }else{

                        if (nPos > this.DecimalPos) {

                            int temp_pos = this.NextEditPos(1);

                            if (temp_pos == nPos && this.sTemplate.Substring(0, 1) == "$") {
                                nPos = this.DecimalPos;
                                lNilEdit = true;
                            }

                        }else{

                            cTempString = this.RemoveFormatting(this.sValue.Substring(0, this.DecimalPos - 1));

                            // A failed parse leaves nTempVal 0, so the next test also sends the
                            // caret to the decimal position.
                            if (!(int.TryParse(cTempString, out nTempVal))) {
                                nPos = this.DecimalPos;
                            }

                            if ((nTempVal == 0)) {
                                nPos = this.DecimalPos;
                            }else{

                                int temp_pos = this.NextEditPos(1);

                                if (temp_pos == nPos && this.sTemplate.Substring(0, 1) == "$") {
                                    nPos = this.DecimalPos;
                                }

                            }
                        }
                    }
                }
            }

            cTempChar = this.TemplatePos(this.sTemplate, nPos);

            if (this.MatchesTemplChar(cChar, cTempChar, false)) {

                if (cTempChar == "!") {
                    cChar = cChar.ToUpper();
                }

                // A blank at the caret in a numeric value is overwritten even when insert mode is
                // active.
                if (this.wOverWrite == overwriteBehavior.Always || (this.wOverWrite == overwriteBehavior.Onkey && this.IsOverWriteModeEnabled()) || (this.nType == SLEType.Numeric && this.sValue[nPos - 1].ToString() == " ")) {     // Test for overwrite mode

                    // Minus never lands in the text; it toggles the sign flag, which
                    // UpdateEditOwner applies through SetField.
                    if (cChar == "-" && this.nType == SLEType.Numeric) {

                        if (!this.lTurnNegative) {
                            this.lTurnNegative = true;
                        }else{
                            this.lTurnNegative = false;
                            // The flag records a second minus so the caret does not advance on a
                            // sign toggle.
                            wTurnNegative = true;
                        }
                    }else if (cTempChar == ".") {

                        lInsert = true;
                        this.InsertChar(cChar, nPos, lInsert);

                        if (nPos < this.oEditOwner.__CurPos)
                            nPos = this.oEditOwner.__CurPos;

                    }else{
                        this.PutChar(cChar, nPos);
                    }
                }else{

                    if (this.nType == SLEType.Numeric) {

                        // Numeric insertion pushes digits left toward the decimal separator only
                        // when the leading edit slot is still blank.
                        if (this.nType == SLEType.Numeric && ((iDecPosition = this.sValue.IndexOf(this.cDecSep, nPos - 1)) > -1 && ((this.sValue.Substring(nPos + 1, Math.Max((iDecPosition - nPos), 0)).IndexOf(" ") == -1 || nPos == iDecPosition)) && this.sValue[Math.Max(0, this.NextEditPos(0) - 1)].ToString() == " ")) {
                            lInsert = true;
                        }else{
                            lInsert = false;
                        }

                        if (cChar == "-") {
                            if (!this.lTurnNegative) {
                                this.lTurnNegative = true;
                            }else{
                                this.lTurnNegative = false;
                                wTurnNegative = true;
                            }
                        }else if (this.DecimalPos == 0 && (nPos == this.sValue.Length || (nPos == this.iTemplLen && !(this.iTemplLen == this.sValue.Length)))) {

                            lInsert = true;

                            nPos += 1;

                            if (this.iTemplLen == this.sValue.Length) {

                                // A full integer field accepts no more digits, except a
                                // one-character template.
                                if (this.sValue.TrimStart(new char[0]).Length != this.sTemplate.Length || this.iTemplLen == 1) {

                                    this.InsertChar(cChar, nPos, lInsert);

                                    if (nPos < this.oEditOwner.__CurPos)
                                        nPos = this.oEditOwner.__CurPos;
                                }else{
                                    this.InvalidAction();
                                }
                            }else{

                                if (!(this.sValue.Substring(0, this.iTemplLen).TrimStart(new char[0]).Length == this.iTemplLen)) {
                                    this.InsertChar(cChar, nPos, lInsert);
                                }else{
                                    this.InvalidAction();
                                }
                            }
                            
                        }else{

                            this.InsertChar(cChar, nPos, lInsert);

                            if (nPos < this.oEditOwner.__CurPos)
                                nPos = this.oEditOwner.__CurPos;

                        }

                    }else{

                        this.InsertChar(cChar, nPos, lInsert);

                        if (nPos < this.oEditOwner.__CurPos)
                            nPos = this.oEditOwner.__CurPos;

                    }
                }

                this.UpdateEditOwner(nPos);

                // After an overwrite the caret moves to the next edit position; after an insert it
                // stays where InsertChar left it.
                if (!wTurnNegative && !lInsert)
                    nPos = this.NextEditPos(-1);

                this.oEditOwner.__CurPos = nPos;

            }else{

                if (nPos == 0)
                    nPos = 1;

                // A rejected character on the decimal separator gives no beep; nPos is moved but
                // never written back to the caret.
                if (this.nType == SLEType.Numeric && nPos < this.sValue.Length && this.sValue[nPos - 1].ToString() == this.cDecSep) {
                    nPos = nPos + 1;
                }else{
                    this.InvalidAction();
                }

            }
            
            // The result is always true, so ProcessKeyEvent's return does not depend on whether
            // the character was accepted.
            return true;
        }

        /// <summary>
        /// Backspace position
        /// </summary>
        public int PrevEditPos(int iPos) {

            // -1 means start just left of the current caret.
            if (iPos == -1)
                iPos = this.oEditOwner.__CurPos - 1;

            for (int nPos = iPos; nPos >= 1; nPos--) {

                string cChar = this.TemplatePos(this.sTemplate, nPos);

                if (this.IsEditTemplChar(cChar)) {
                    // In numeric insert mode a "." literal also counts as a stop so the caret can
                    // land on the separator.
                    return nPos;
                }else if (this.nType == SLEType.Numeric && cChar == "." && !(this.wOverWrite == overwriteBehavior.Always || (this.wOverWrite == overwriteBehavior.Onkey && this.IsOverWriteModeEnabled()))) {
                    return nPos;
                }
            }

            //Return last position
            return 0;
        }

        /// <summary>
        /// Return next position
        /// </summary>
        public int NextEditPos(int iPos) {

            if (iPos == -1)
                iPos = this.oEditOwner.__CurPos + 1;

            for (int nPos = iPos; nPos <= this.iTemplLen; nPos++) {

                string cChar = this.TemplatePos(this.sTemplate, nPos);

                if (this.IsEditTemplChar(cChar)) {
                    return nPos;

                }else if (this.nType == SLEType.Numeric && cChar == "." && !(this.wOverWrite == overwriteBehavior.Always || (this.wOverWrite == overwriteBehavior.Onkey && this.IsOverWriteModeEnabled()))) {
                    return nPos;
                }

            }

            //Return last position
            return iPos;

        }

        /// <summary>
        /// Inserts a character into the template..
        /// </summary>
        public void InsertChar(string cInsChar, int iPos, bool lInvert) {

            int nPos;
            int nCharPos;
            string cTestChar;
            string cTempChar;

            if (XSharp.RT.Functions.IsNil(iPos))
                nPos = this.oEditOwner.__CurPos;
            else
                nPos = iPos;

            if (!this.IsEditPos(nPos) && !lInvert) {
                // Typing on the decimal separator moves input one slot right.
                if (this.nType == SLEType.Numeric && this.sValue[nPos - 1].ToString() == this.cDecSep) {
                    nPos = nPos + 1;
                    this.oEditOwner.__CurPos = nPos;
                }else{
                    this.InvalidAction();
                    return;
                }
            }

            if (!lInvert) {
                nCharPos = this.NextEditPos(nPos + 1);
            }else{
                nPos--;
                nCharPos = this.PrevEditPos(nPos - 1);
            }

            // The displaced character is carried forward and pushed into the next slot on each
            // pass.
            cTestChar = this.TemplatePos(this.sValue, nPos);
            this.PutChar(cInsChar, nPos);

            while (nPos > 0 && nCharPos > 0) {

                if (this.wScrMode != scrlModeBehavior.Full) {
                    if (Math.Abs(nCharPos - nPos) != 1) {
                        break;
                    }
                }

                // Left-to-right numeric shifting stops at the decimal separator so digits never
                // move across it.
                if (this.nType == SLEType.Numeric && !lInvert && nPos < this.sValue.Length && this.sValue[nPos - 1].ToString() == this.cDecSep) {
                    break;
                }

                if (this.IsValidChar(cTestChar, nCharPos, false)) {

                    cTempChar = this.TemplatePos(this.sValue, nCharPos);

                    if (cTempChar == cDecSep) {
                        break;
                    }

                    this.PutChar(cTestChar, nCharPos);
                    cTestChar = cTempChar;

                }else{
                    break; // While
                }

                nPos = nCharPos;

                if (!lInvert) {
                    nCharPos = this.NextEditPos(nPos + 1);
                }else{
                    nCharPos = this.PrevEditPos(nPos - 1);
                }

            }
        }

        /// <summary>
        /// Puts a character into the SLE Value...
        /// </summary>
        public void PutChar(string cChar, int iPos) {

            // Positions past the value are ignored; iPos below 1 throws.
            if (iPos <= this.sValue.Length) {

                System.Text.StringBuilder sb = new System.Text.StringBuilder(this.sValue);
                
                char c = cChar[0];
                // Upper-casing follows the "!" function or a "!" at the same index of the template.
                if (this.oPictureFuncflags.funcArray[9] || this.TemplatePos(this.sTemplate, iPos) == "!") {
                    // When the "!" in the picture or the 
                    c = char.ToUpper(c);

                }; 

                sb[iPos - 1] = c;

                this.sValue = sb.ToString();
            }
        }

        /// <summary>
        /// An invalid operation has occurred
        /// </summary>
        public void InvalidAction() {
            rightSLE_WPF.Functions.MessageBeep(0xFFFFFFFF);
        }

        /// <summary>
        /// Check if char is valid at position...
        /// </summary>
        public bool IsValidChar(string cChar, int iPos, bool lIgnoreBlank) {
            return this.MatchesTemplChar(cChar, this.TemplatePos(this.sTemplate, iPos), lIgnoreBlank);
        }

        /// <summary>
        /// Returns true if overWrite mode is enabled...
        /// </summary>
        public bool IsOverWriteModeEnabled() {

            bool lReturn;
            byte[] KeyState = new byte[256];

            rightSLE_WPF.Functions.GetKeyboardState(KeyState);

            //register value stored in least significant bit...
            lReturn = (KeyState[(int)rightSLE_WPF.Functions.VK_INSERT] & 1) == 0;

            return lReturn;

        }

        /// <summary>
        /// Check if template char and string char match...
        /// </summary>
        public bool MatchesTemplChar(string cTest, string cTemplChar, bool lIgnoreBlank) {

            bool lReturn;
            string cNoDigit = " +-"; 

            lReturn = (this.nType == SLEType.Numeric);

            // Numeric fields refuse every literal except "."; character fields fall through to the
            // switch below.
            if (!this.IsEditTemplChar(cTemplChar) && lReturn) {
                if (cTemplChar != ".")
                    return false; 
            }

            switch (cTemplChar) {

              case "X":
                    return true; 

              default:
                    // Blanks match any template character when lIgnoreBlank is set, which lets
                    // deletes shift spaces.
                    if (cTest == " " && lIgnoreBlank)
                      return true;
                    else if (cTemplChar == "A")
                      return !String.IsNullOrEmpty(cTest) && Char.IsLetter(cTest, 0);
                    else if (cTemplChar == "N")
                      return !String.IsNullOrEmpty(cTest) && Char.IsLetterOrDigit(cTest, 0);
                    else if (cTemplChar == "9" || cTemplChar == ".")
                      return (!String.IsNullOrEmpty(cTest) && Char.IsDigit(cTest, 0)) || (nType == SLEType.Numeric && (!String.IsNullOrEmpty(cTest) && cNoDigit.IndexOf(cTest) > -1 )); 
                    else if (cTemplChar == "#")
                      return (!String.IsNullOrEmpty(cTest) && Char.IsDigit(cTest, 0)) || (!String.IsNullOrEmpty(cTest) && cNoDigit.IndexOf(cTest) > -1 );
                    else if (cTemplChar == "!")
                      return (!String.IsNullOrEmpty(cTest));
                    else if (cTemplChar == "Y")
                      return ("YN".IndexOf(cTest.ToUpper()) > -1);
                    else if (cTemplChar == "L") {

                      cTest = cTest.ToUpper();
                      // For "L" the accepted letters are Y, N, T and F.
                      return (!(("YN".IndexOf(cTest) <= -1 ) && cTest != "T") || (cTest == "F"));
                      
                    }else if (cTemplChar == "." && nType == SLEType.Numeric)
                      return (true); 
                    else
                      return false;

            }

        }

        /// <summary>
        ///Seta all the field together and returns templated string value... 
        /// </summary>
        public string SetField(string cText, int nMult) {

            string cReturn;
            string cTempString = this.RemoveFormatting(cText);
            double nTempNum;

            // Unparsable text becomes 0, so invalid numeric input shows as a formatted zero.
            if (!(double.TryParse(cTempString, out nTempNum)))
                nTempNum = 0;

            cReturn = rightSLE_WPF.Functions.Transform(nTempNum * nMult, this.sPicture);
            // @B left-justifies the number, but the edit positions follow the template's
            // right-aligned layout, so while the caret is in the field it is shown right-aligned.
            if (this.LeftJustified && this.oEditOwner.IsFocused)
                cReturn = cReturn.TrimEnd().PadLeft(cReturn.Length);

            return cReturn;

        }

        /// <summary>
        ///Removes formatting from a string/.. The decimal separator is given as the culture's, so
        ///the result parses.
        /// </summary>
        public string RemoveFormatting(string cText) {

            string cReturn;
            string cTempString;

            int i, iLen;
            string cTempChar;

            //simple method for checking different types...
            if (cText.IndexOf(this.cThousSep) > -1) {

                cTempString = "";

                //Loop through the text character by character to remove any non-digit
                iLen = cText.Length;
                for (i = 0; i <= iLen - 1; i++) {

                    cTempChar = cText.Substring(i, 1);

                    if (this.cTemplateChar.IndexOf(cTempChar) < 0) {
                        if (Char.IsDigit(cTempChar, 0) || cTempChar == this.cDecSep)
                            cTempString += cTempChar == this.cDecSep ? System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator : cTempChar;
                    }
                }

            }else if (cText.IndexOf(":") > -1) {

                cTempString = "";

                //Loop through the text character by character to remove any non-digit
                iLen = cText.Length;
                for (i = 0; i <= iLen - 1; i++) {

                    cTempChar = cText.Substring(i, 1);
                    if (cText.Substring(i, 1) != ":")
                        cTempString += cTempChar;
                }

            }else{

                cTempString = "";

                //Loop through the text character by character to remove any non-digit
                iLen = cText.Length;
                for (i = 0; i <= iLen - 1; i++) {

                    cTempChar = cText.Substring(i, 1);
                    if (this.cTemplateChar.IndexOf(cTempChar) < 0) {
                        if (Char.IsDigit(cTempChar, 0) || cTempChar == this.cDecSep)
                            cTempString += cTempChar == this.cDecSep ? System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator : cTempChar;
                    }
                }
            }

            cReturn = cTempString;

            return cReturn;

        }
        //goto char at position
        public string TemplatePos(string c, int iPos) {

            string cReturn = "";

            // One-based; out-of-range positions return an empty string rather than throwing.
            if (iPos > 0) {
                if (iPos <= c.Length)
                    cReturn = c.Substring(iPos - 1, 1);
            }

            return cReturn;

        }

        #endregion

    }
}
