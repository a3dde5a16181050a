using System;
using System.Windows.Forms;
using rightSLE.Internal;

#pragma warning disable 1591
namespace solvoVia
{
    /// <summary> Values for the <see cref="RSLE.ScrlMode" /> property.
    /// </summary>
    public enum scrlModeBehavior
    {
        /// <summary> Use the default for this task (Full).
        /// </summary>
        Auto,
        /// <summary> Show the full list of months or days when scrolling.
        /// </summary>
        Full,
        /// <summary> Show only one day or month when scrolling.
        /// </summary>
        Part,
        /// <summary> Do no scrolling.  The control will beep and ignore the scroll key pressed.
        /// </summary>
        No,
    };

    /// <summary> Values for the <see cref="RSLE.Overwrite" /> property.
    /// </summary>
    public enum overwriteBehavior
    {
        /// <summary>  
        /// Uses the global setting rather then setting this property explicitly.
        /// </summary>
        Auto,
        /// <summary> Overwrite of Right SLE Text is always active.
        /// </summary>
        Always,
        /// <summary> Overwrite of Right SLE Text is never active.
        /// </summary>
        Never,
        /// <summary> Overwrite of Right SLE Text is initialy off, you can toggle between overwrite and 
        /// string insert mode by pressing Shift+Ins, the INS-Key changes to "EDIT" in the status bar 
        /// when in overwrite mode.
        /// </summary>
        Onkey,
    };

    /// <summary> Values for the <see cref="RSLE.Behavior" /> property.
    /// </summary>
    public enum focusBehavior
    {
        /// <summary> Use default for the type of control (Home typ).
        /// </summary>
        Auto,
        /// <summary> Focus goes into the control starting from the left (Home).
        /// </summary>
        Home,
        /// <summary> Focus goes into the control starting from the right (End).
        /// </summary>
        End,
        /// <summary> The entire window around the control is highlighted.
        /// </summary>
        All,
        /// <summary> Focus goes into the control removing the template (Trimmed).
        /// </summary>
        Trimmed,
        /// <summary> Focus goes into the control as numeric value (Numeric).
        /// </summary>
        Numeric,
        /// <summary> Focus goes into the control where the last input was made (RememberLast). 
        /// </summary>
        RememberLast,
    };

    /// <summary>
    /// Per-key handling choice. Auto is member 0, so an unset field reads as Auto, which its
    /// summary resolves to Process. IgnoreAndSendOn differs from Ignore only in that the control
    /// also handles the key after the form gets it.
    /// </summary>
    public enum KeyHandling
    {
        /// <summary> Use the default for this task (Process).</summary>
        Auto,
        /// <summary> Have the SLE control handle this key. For it to work the control must have the focus and
        /// a special keyboard translation is performed internaly [Default for all keys].</summary>
        Process,
        /// <summary> Send the key code to the form. Internal handling of the key in the SLE control is skipped.</summary>
        Ignore,
        /// <summary> Send the key code to the form and have it handled in the SLE control.</summary>
        IgnoreAndSendOn,
    };

    /// <summary> Controls the behavior of the embedded calendar when a double click is performed on the control.
    /// 
    /// </summary>
	public enum CalendarDoubleClickBehavior
	{
        /// <summary> Default/Original behaviour.  
        /// Select a date displays the calendar and exit with DblClick and Esc exits with no action. 
        /// If no date is selected (EMPTYDATE) todays date is displayed, it toggles between both on each double click.</summary>
		Auto,
        /// <summary> Always display todays date.</summary>
		Today, 
        /// <summary> Always display the calendar for either the selected day or if nothing is selected for the current date. 
        /// This allows to open the calendar without outside code to move the focus over.</summary>
		Calendar		
	  }

    /// <summary> Values for the <see cref="RSLE.RightImageDisplayProperty" /> and <see cref="RSLE.LeftImageDisplayProperty" />  properties.
    /// </summary>
    public enum ImageHandling
    {
        /// <summary> Internal bitmaps with the same name as the event name.</summary>
        Auto,
        /// <summary> Provided by the DataServer as a resource.</summary>
        InternalBitMap,
        /// <summary> Use a external bitmap file.</summary>
        CustomBitmap
    };

    /// <summary> Values for the <see cref="RSLE.RSLEType" /> property.
    /// </summary>
    public enum TemplateInfo
    {
        /// <summary>
        /// Members are numbered from 1, so 0, the value of an uninitialized field, names no member.
        /// The values run 1 to 10 in sequence rather than as powers of two. They cannot be combined
        /// with a bitwise OR, and each value stands for a single option.
        /// </summary>
        LeftJust = 1,
        DispCR = 2,
        SetDate = 3,
        BritDate = 4,
        InsNonTemp = 5,
        DispDB = 6,
        ZeroBlank = 7,
        /// <summary>
        /// The numbering is not shared with TransformFunc. Casting this member there yields British
        /// (8), not a parenthesis flag, so convert by member rather than by cast.
        /// </summary>
        NegInParen = 8,
        ConvUpper = 9,
        AlphaOnly = 10, // Accepts only Alpha Characters (no numbers or special chars)
        /// <summary>
        /// This is a size of 128, not a template option. It still counts as a member, so
        /// Enum.GetValues lists it and Enum.IsDefined(typeof(TemplateInfo), 128) returns true.
        /// </summary>
        DEFAULT_STRING_TEMPL_SIZE = 128
    };

    /// <summary> Values for the <see cref="RSLE.RSLEType" /> property.
    /// </summary>
    public enum SLEType
    {
        /// <summary> Use the default for this task (String).
        /// </summary>
        Auto,
        /// <summary> All characters are accepted.
        /// </summary>
        Character,
        /// <summary> Only digits, commas, periods, +- signs, and opening and closing parentheses are accepted.
        /// </summary>
        Numeric,
        /// <summary> Only Dates in the format "DD-MMM-YYYY" or "MMM-DD-YYYY" are accepted.
        /// </summary>
        Date,
        /// <summary> Only the characters T, Y, N, F or blank are accepted. Any other character sets the field to false. 
        /// The control also displays T, N or blank based upon input.
        /// </summary>
        Logic,
        /// <summary> Leaves the type of an existing mask as it is.
        /// </summary>
        Unknown,
    };

    /// <summary> Values for the <see cref="RSLE.FileDialogType" /> property.
    /// </summary>
    public enum FileType
    {
        /// <summary> Uses the global setting rather then setting this property explicitly.
        /// </summary>
        Auto,
        /// <summary> Open existing file, fails if the file does not exist.
        /// </summary>
        OpenDialog,
        /// <summary> Open or Create file, with overwrite prompt.
        /// </summary>
        SaveDialog
    }
}
#pragma warning restore 1591
