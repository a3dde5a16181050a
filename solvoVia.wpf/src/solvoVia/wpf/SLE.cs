using System;
using XSharp;
using XSharp.RT;
using System.Windows; //For SLE_WPF
using XSharp.VO;
using System.Windows.Controls;
using System.Windows.Input;

namespace solvoVia.wpf
{
    /// <summary>
    /// TextBox whose input is steered by an optional edit mask (oEditString). Each per-control
    /// setting left at Auto resolves to the matching static default through an Effective property
    /// when it is read.
    /// </summary>
    public class SLE : TextBox
    {



        // *************************************************************
        // SPECIFIC
        // *************************************************************


        static KeyHandling DefaultEnterHandling = KeyHandling.Process;
        static KeyHandling DefaultArrowHandling = KeyHandling.Process;
        /// <summary>
        /// Initially All, but assigning Auto through DefaultSelectionOnFocus stores Trimmed, so the
        /// two defaults differ.
        /// </summary>
        static focusBehavior DefaultFocusBehavior = focusBehavior.All;
        static overwriteBehavior DefaultOverWriteBehavior = overwriteBehavior.Auto;
        static scrlModeBehavior DefaultScrlModeBehavior = scrlModeBehavior.Full;
        /// <summary>
        /// Starts as Auto, unlike anything the setter would store. So EffectiveBitmapHandling
        /// returns Auto until DefaultUseInternalBitmaps is assigned, and AssignImage then uses
        /// embedded resources, since only CustomBitmap reads a file.
        /// </summary>
        static ImageHandling DefaultBitmapHandling = ImageHandling.Auto;



        /// <summary>
        /// Auto means defer to the static default. Those defaults are shared by every SLE, so
        /// changing one affects all controls still at Auto.
        /// </summary>
        protected KeyHandling EnterHandling = KeyHandling.Auto;
        protected KeyHandling ArrowHandling = KeyHandling.Auto;
        protected focusBehavior focusHandling = focusBehavior.Auto;
        protected overwriteBehavior overwriteHandling = overwriteBehavior.Auto;
        /// <summary>
        /// Starts at Full, not Auto. A control follows DefaultScrlMode only after scrlMode is set
        /// to Auto explicitly.
        /// </summary>
        protected scrlModeBehavior scrlModeHandling = scrlModeBehavior.Full;
        protected ImageHandling bitmapHandling = ImageHandling.Auto;



        protected SLEType nSLEType;

        private string _FieldSpec;

        private string _Picture;


        /// <summary>
        /// <para>AutoFocusChange member</para>
        /// </summary>
        protected bool lAutoFocusChange = false;


        /// <summary>
        /// <para>oEditString member</para>
        /// </summary>
        protected EditMask oEditString;

        /// <summary>
        /// <para>oFieldSpec member</para>
        /// </summary>
        protected PictureSpec oFieldSpec;


        /// <summary>
        /// <para>nSelectionStart member</para>
        /// </summary>
        protected int nSelectionStart;

        /// <summary>
        /// <para>nSelectionLength member</para>
        /// </summary>
        protected int nSelectionLength;



        /// <summary>
        /// <para>lKeyHandled member</para>
        /// </summary>
        protected bool lKeyHandled = false;

        /// <summary>
        /// <para>lModified member</para>
        /// </summary>
        protected bool lModified = false;


        ///<summary>
        ///AutoFocusChange property
        /// </summary>

        public Boolean AutoFocusChange
        {
            get { return lAutoFocusChange; }
            set { this.lAutoFocusChange = value; }

        }


        /// <summary>
        /// <para>__CurPos property</para>
        /// </summary>
        public int __CurPos
        {
            get
            {
                /// Vulcan Documentation: Cursor position within the control
                return SelectionStart + 1;
            }

            // Takes a 1-based position, so 3 puts the caret at index 2 with nothing selected. Zero
            // or a negative value selects the whole text instead.
            set
            {

                int nLen = Text.Length;

                if (value > 0)
                {

                    SelectionStart = value - 1;
                    SelectionLength = 0;
                }
                else
                {

                    SelectionStart = 0;
                    SelectionLength = nLen;
                }
            }
        }



        /// <summary>
        ///  <para>__CurLen - read only</para>
        /// </summary>
        public int __CurLen
        {
            get
            {
                /// Vulcan Documentation: Cursor length within the control
                return SelectionLength;
            }
        }

        /// <summary>
        /// <para>DefaultProcessEnter property</para>
        /// </summary>
        public static KeyHandling DefaultProcessEnter
        {
            get { return DefaultEnterHandling; }
            set
            {
                KeyHandling eHandle = value;
                // Auto is never stored here, because the Effective properties fall back to this
                // value and would otherwise stay unresolved.
                if (value == KeyHandling.Auto)
                {
                    eHandle = KeyHandling.Process;
                }
                DefaultEnterHandling = eHandle;
            }
        }

        /// <summary>
        /// <para>DefaultProcessArrow property</para>
        /// </summary>
        public static KeyHandling DefaultProcessArrow
        {
            get { return DefaultArrowHandling; }
            set
            {

                KeyHandling eHandle = value;
                // Same rule as DefaultProcessEnter: Auto becomes Process.
                if (value == KeyHandling.Auto)
                {
                    eHandle = KeyHandling.Process;
                }
                DefaultArrowHandling = eHandle;
            }
        }

        /// <summary>
        /// <para>DefaultOverwrite property - work in progress; </para>
        /// </summary>
        public static overwriteBehavior DefaultOverwrite
        {

            get { return DefaultOverWriteBehavior; }
            set
            {
                overwriteBehavior pbChar = value;
                // Auto becomes Never.
                if (value == overwriteBehavior.Auto)
                {
                    pbChar = overwriteBehavior.Never;
                }


                DefaultOverWriteBehavior = pbChar;
            }
        }

        /// <summary>
        /// <para>DefaultScrlMode property</para>
        /// </summary>
        public static scrlModeBehavior DefaultScrlMode
        {

            get { return DefaultScrlModeBehavior; }
            set
            {
                scrlModeBehavior pbChar = value;
                // Auto becomes Full.
                if (value == scrlModeBehavior.Auto)
                {
                    pbChar = scrlModeBehavior.Full;
                }
                DefaultScrlModeBehavior = pbChar;
            }
        }

        /// <summary>
        /// <para>DefaultSelectionOnFocus property</para>
        /// </summary>
        public static focusBehavior DefaultSelectionOnFocus
        {
            get { return DefaultFocusBehavior; }
            set
            {

                focusBehavior pbChar = value;

                if (value == focusBehavior.Auto)
                {
                    pbChar = focusBehavior.Trimmed;
                }

                DefaultFocusBehavior = pbChar;
            }
        }




        /// <summary>
        /// <para>DefaultUseInternalBitmaps property</para>
        /// </summary>
        public static ImageHandling DefaultUseInternalBitmaps
        {

            get { return DefaultBitmapHandling; }
            set
            {
                ImageHandling pbChar = value;
                // Auto becomes InternalBitMap.
                if (value == ImageHandling.Auto)
                {
                    pbChar = ImageHandling.InternalBitMap;
                }


                DefaultBitmapHandling = pbChar;
            }
        }



        /// <summary>
        /// <para>EffectiveBitmapHandling property</para>
        /// </summary>
        public ImageHandling EffectiveBitmapHandling
        {
            get
            {
                ImageHandling eEffectiveHandling;
                if (bitmapHandling == ImageHandling.Auto)
                {
                    eEffectiveHandling = DefaultBitmapHandling;
                }
                else
                {
                    eEffectiveHandling = bitmapHandling;
                }

                return eEffectiveHandling;
            }
        }

        /// <summary>
        /// <para>EffectiveProcessEnter property</para>
        /// </summary>
        public KeyHandling EffectiveProcessEnter
        {
            get
            {
                KeyHandling eEffectiveHandling;
                if (EnterHandling == KeyHandling.Auto)
                {
                    eEffectiveHandling = DefaultEnterHandling;
                }
                else
                {
                    eEffectiveHandling = EnterHandling;
                }

                return eEffectiveHandling;
            }
        }

        /// <summary>
        /// <para>EffectiveProcessArrow property</para>
        /// </summary>
        public KeyHandling EffectiveProcessArrow
        {
            get
            {
                KeyHandling eEffectiveHandling;
                if (ArrowHandling == KeyHandling.Auto)
                {
                    eEffectiveHandling = DefaultArrowHandling;
                }
                else
                {
                    eEffectiveHandling = ArrowHandling;
                }

                return eEffectiveHandling;
            }
        }


        /// <summary>
        /// <para>EffectiveOverwrite property</para>
        /// </summary>
        public overwriteBehavior EffectiveOverwrite
        {
            get
            {
                overwriteBehavior eEffectiveHandling;
                if (overwriteHandling == overwriteBehavior.Auto)
                {
                    eEffectiveHandling = DefaultOverWriteBehavior;
                }
                else
                {
                    eEffectiveHandling = overwriteHandling;
                }

                return eEffectiveHandling;
            }
        }

        /// <summary>
        /// <para>EffectiveScrlMode property</para>
        /// </summary>
        public scrlModeBehavior EffectiveScrlMode
        {
            get
            {


                scrlModeBehavior eEffectiveHandling;
                if (scrlModeHandling == scrlModeBehavior.Auto)
                {
                    eEffectiveHandling = DefaultScrlModeBehavior;
                }
                else
                {
                    eEffectiveHandling = scrlModeHandling;
                }

                return eEffectiveHandling;

            }
        }

        /// <summary>
        /// <para>EffectiveSelectionOnFocus property</para>
        /// </summary>
        public focusBehavior EffectiveSelectionOnFocus
        {
            get
            {
                focusBehavior eEffectiveHandling;
                if (focusHandling == focusBehavior.Auto)
                {
                    eEffectiveHandling = DefaultFocusBehavior;
                }
                else
                {
                    eEffectiveHandling = focusHandling;
                }

                return eEffectiveHandling;

            }
        }

        /// <summary>
        /// <para>FieldSpec property - work in progress; </para>
        /// </summary>
        public string FieldSpec
        {

            get
            {



                if (oFieldSpec == null)
                {
                    return null;
                }
                else
                {
                    return oFieldSpec.Name;
                }


            }
            set
            {


                // Null removes the edit mask and the spec.
                if (value == null)
                {

                    oEditString = null;
                    oFieldSpec = null;

                }
                else
                {           // Inherit from PictureSpec

                    // The spec object is created from its class name, and the cast throws if that
                    // class is not a PictureSpec. The name is stored so the getter can return it.
                    var o = rightSLE_WPF.Functions.CreateClass(value);

                    oFieldSpec = (PictureSpec)o;

                    oFieldSpec.Name = value;


                    ProcessFS();


                }


            }
        }



        /// <summary>
        /// <para>Picture property - work in progress; </para>
        /// </summary>
        public string Picture
        {
            get
            {

                if (oEditString == null)
                {
                    return null;
                }
                else
                {
                    return oEditString.Picture;
                }


            }
            set
            {
                var cPicture = value;
                // Empty pictures count as null. With no mask, a new one is built using the stored
                // SLEType. Null with no field spec drops the mask, and null while a field spec
                // exists leaves the current mask untouched.
                if (XSharp.RT.Functions.Empty(cPicture))   //VO: If (empty(cPicture))
                {

                    cPicture = null;
                }

                if ((oEditString == null) && (cPicture != null))
                {

                    CreateFormattedString(cPicture, nSLEType, null);


                }
                else if ((cPicture == null) && (oFieldSpec == null))
                {

                    oEditString = null;
                }
                else if ((cPicture != null))
                {
                    // Text is read before the picture changes and then fed back, so the existing
                    // value is re-formatted under the new picture.
                    var cTxt = Text;

                    oEditString.Picture = cPicture;


                    oEditString.Text = cTxt;



                }

            }

        }


        /// <summary>
        /// <para>__SavedCurPos property - read only</para>
        /// </summary>

        public int __SavedCurPos
        {
            get
            {
                // Vulcan Documentation: Saved cursor position
                return nSelectionStart + 1;    //VO: return SLE{Self}:SelStart() + 1
            }

        }


        /// <summary>
        /// <para>__SavedCurLen property - read only</para>
        /// </summary>
        public int __SavedCurLen
        {


            get
            {
                // Vulcan Documentation: Saved cursor length
                return nSelectionLength;   //VO: return SLE{Self}:SelLength()

            }
        }

        /// <summary>
        /// <para>Value property</para>
        /// </summary>
        public Object Value
        {
            // As in the Windows Forms SLE: a field spec reads the text back as its type (a number
            // through the field's own picture, which may hold @E), a picture alone unformats it as
            // characters, and with neither Value is the text.
            get
            {
                if (oFieldSpec != null)
                {
                    return XSharp.__Usual.ToObject(oFieldSpec.Type == SLEType.Numeric ? XSharp.RT.Functions.Unformat(Text, Picture, "N") : oFieldSpec.Val(Text));
                }
                return Picture == null ? Text : XSharp.__Usual.ToObject(XSharp.RT.Functions.Unformat(Text, Picture, "C"));
            }
            set
            {
                var u = value;

                // A null value throws, because ToString is called on it. Through a mask, assigning
                // also clears Modified; without one, the text is written directly and Modified is
                // left alone.
                if (oEditString != null)
                {
                    oEditString.Text = u.ToString();
                    Modified = false;
                }
                else
                {
                    Text = u.ToString();
                }


            }
        }

        /// <summary>
        /// <para>ReadOnly property - work in progress; </para>
        /// </summary>
        public bool ReadOnly
        {
            get { return IsReadOnly; }
            set { IsReadOnly = value; }
        }


        /// <summary>
        /// <para>Modified property - work in progress; </para>
        /// </summary>
        public bool Modified
        {
            get { return lModified; }
            set { lModified = value; }
        }





        public SLE()
        {
        }




        /// <summary>
        /// <para>OnTextInput protected Sub</para>
        /// </summary>
        protected override void OnTextInput(TextCompositionEventArgs e)
        {
            int u;

            string s = e.Text;

            // AscW takes the code of the first character of the composed text, and that code goes
            // to the mask.
            u = (int)XSharp.Core.Functions.AscW(s);


            if (!lKeyHandled)
            {

                if (oEditString != null)
                {

                    if (!ReadOnly)
                    {

                        // At the start of the field, the mask runs TestFirstChar before the
                        // keystroke itself; a control character leaves the caret and the
                        // selection alone.
                        if (SelectionStart == 0 && !char.IsControl((char)u))
                        {
                            oEditString.TestFirstChar();
                        }
                        // Marking the event handled keeps the TextBox from inserting the character
                        // as well, so the mask's text stands. Without a mask, input passes through
                        // unchanged. Control characters (Enter, Esc, Ctrl+letter) are not put into
                        // the text.
                        if (!char.IsControl((char)u) && oEditString.ProcessKeyEvent(u, false))
                        {

                            e.Handled = true;
                        }
                    }
                    else
                    {

                        e.Handled = true;
                    }

                }

            }
            else
            {

                e.Handled = true;

            }


            base.OnTextInput(e);




        }



        /// <summary>
        /// <para>OnPreviewKeyDown protected Sub - work in progress; </para>
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {



            var k = e.Key; 

            // Snapshot taken before the key acts, reported by __SavedCurPos and __SavedCurLen.
            nSelectionStart = SelectionStart;
            nSelectionLength = SelectionLength;

            if (!ReadOnly)
            {

                if (oEditString != null)
                {

                    // Only a caret at position zero is moved; a selection (e.g. for Ctrl+C) stays.
                    if (SelectionStart == 0 && SelectionLength == 0)
                    {
                        oEditString.TestFirstChar();
                    }
                    // Only these keys reach the mask here, and Delete and Back raise no TextInput.
                    // The mask receives the WPF Key value, not a character code as in OnTextInput.
                    // The period keys are commands only in numeric fields, as in the Windows Forms
                    // SLE; elsewhere "." is typed as a character.
                    switch ((int)k)
                    {
                        case (int)Key.OemPeriod:
                        case (int)Key.Decimal:
                            if (oEditString.TYPE != SLEType.Numeric)
                            {
                                break;
                            }
                            goto case (int)Key.Delete;
                        case (int)Key.Delete:
                        case (int)Key.Back:
                            if (oEditString.ProcessKeyEvent((int)k, true))
                            {
                                e.Handled = true;
                            }
                            break;
                        case (int)Key.Space:
                            // TextBox types a space through its own command, which raises no
                            // TextInput, so the space goes to the mask here as a character.
                            if (oEditString.ProcessKeyEvent(' ', false))
                            {
                                e.Handled = true;
                            }
                            break;
                    }
                }
            }

            else
            {


                // Read-only, so every key, navigation included, is marked handled.
                e.Handled = true;


            }

            base.OnPreviewKeyDown(e);

        }

        /// <summary>
        /// <para>CreateFormattedString Method - work in progress; </para>
        /// </summary>
        public virtual void CreateFormattedString(string cPicture, SLEType Type, string DefaultTemplate)
        {

            // Overwrite and scroll mode are resolved now and handed to the mask. Later changes to
            // those settings or their defaults do not reach an existing mask.
            oEditString = new EditMask(this, cPicture, Type, EffectiveOverwrite, DefaultTemplate, EffectiveScrlMode);
        }


        /// <summary>
        /// <para>GetSetFieldSpec Method - work in progress; </para>
        /// <para>Returns the oFieldSpec</para>
        /// </summary>
        public PictureSpec GetSetFieldSpec(PictureSpec oFS)
        {

            // Null makes this a plain getter.
            if (oFS != null)
            {
                oFieldSpec = oFS;
                ProcessFS();
            }

            return oFieldSpec;

        }



        /// <summary>
        /// <para>ProcessFS Method - work in progress; </para>
        /// </summary>
        public void ProcessFS()
        {

            string cPicture = null;

            SLEType Type = oFieldSpec.Type;

            string cDefaultTemplate = null;

            if (Type == SLEType.Character)
            {

                cDefaultTemplate = XSharp.Core.Functions.Replicate("X", (uint)XSharp.RT.Functions.Min(oFieldSpec.Length, 4096));
            }
            else if (Type == SLEType.Logic)
            {

                cDefaultTemplate = "L";
            }
            else if (Type == SLEType.Numeric)
            {

                cDefaultTemplate = XSharp.Core.Functions.Replicate("#", (uint)XSharp.RT.Functions.Min(oFieldSpec.Length, 4096));


                if (oFieldSpec.Decimals > 0)
                {

                    int nIntLen = oFieldSpec.Length - oFieldSpec.Decimals;
                    cDefaultTemplate = XSharp.Core.Functions.Left(cDefaultTemplate, (uint)(nIntLen - 1)) + "." + XSharp.Core.Functions.Replicate("#", (uint)oFieldSpec.Decimals);

                }
            }



            // Picture precedence is the current mask's picture, then the spec's own, then "@D" for
            // dates, then the template built above for character and numeric specs. If none
            // applies (a logic spec), no new mask is built and any existing one is kept.
            if (this.Picture != null)
            {
                cPicture = this.Picture;       // set in the Picture PROPERTY

            }
            else if (oFieldSpec.Picture != null)
            {

                cPicture = oFieldSpec.Picture;
            }
            else if (Type == SLEType.Date)
            {

                cPicture = "@D";
            }
            else if (Type == SLEType.Character || Type == SLEType.Numeric)
            {
                cPicture = cDefaultTemplate;
            }


            if (cPicture != null)
            {

                CreateFormattedString(cPicture, Type, cDefaultTemplate);
            }

            // Starting values go through Value, so with a mask they are formatted by it, and
            // Modified is cleared afterwards. Date fields get no starting value. Numeric specs
            // with decimals start from a double 0, others from an int 0.
            if (Type == SLEType.Character)
            {

                Value = "";

            }
            else if (Type == SLEType.Logic)
            {

                Value = false;

            }
            else if (Type == SLEType.Numeric)
            {

                if (oFieldSpec.Decimals > 0)
                {

                    Value = (double)0;
                }
                else
                {

                    Value = 0;
                }
            }
            Modified = false;

        }

        /// <summary>
        /// <para>updateFieldspec Method</para>
        /// </summary>
        public void updateFieldspec(PictureSpec OFS)    // VO: Type is PictureSpec
        {
            var cText = Text;

            // oFieldSpec must be null before Picture is cleared. The Picture setter drops the mask
            // only when there is no field spec. Otherwise ProcessFS would reuse the old mask's
            // picture ahead of the new spec's picture.
            oFieldSpec = null;
            Picture = null;

            oFieldSpec = OFS;

            ProcessFS();

            // The text saved above is restored through Value: through the new mask, or as the text
            // when the new spec builds none (a logic spec without a picture).
            Value = cText;
        }






    }
}
