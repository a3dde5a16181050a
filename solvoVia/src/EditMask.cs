using XSharp;
using System;
using System.Globalization;
using System.Windows.Forms;
using System.Text;
using rightSLElib;
namespace solvoVia
{
	/// <summary>
	/// The EditMask class.
	/// </summary>
	public class EditMask
	{
	protected SLE oEditOwner;   // SLE object instance
	protected string sPicture;   // Picture string
	protected string sTemplate;   // Template value clipped from Picture
	protected string sValue;   // Current value of the SLE control
	protected string cDecSep;   // decimal separator used
	protected string cThousSep;   // thousands separator used
	protected string cCurSymbol;   // currency symbol used
	protected string cTemplateChar;   // Reserved template characters for formatting
	protected string sTemplateChar;   // Standard template characters
	protected SLEType nType;   // Control Type
	protected overwriteBehavior wOverWrite;   // overwrite mode
	protected scrlModeBehavior wScrMode;   // scrolling behavior
	protected int iTemplLen;   // template length
	protected int iCurrencyPos;   // position of the currency symbol as specified in system
	protected int iDelStart;   // delete start
	protected int iDelEnd;   // delete end

	protected PictureFuncFlags oPictureFuncflags;   // class for the picture function status (flags)

	protected bool lTurnNegative;

	private const uint WM_NEXTDLGCTL = 0x0028;
	/// <summary>
	/// The Template property.
	/// </summary>
	public string Template { get {return sTemplate;} }
	/// <summary>
	/// The TemplateLength property.
	/// </summary>
	public int TemplateLength { get {return iTemplLen;} }
	/// <summary>
	/// Gets or sets the TYPE property.
	/// </summary>
	public SLEType TYPE
	{
		get
		{
			return nType;
		}
		set
		{
			nType = value;
			UpdateEditOwner(1);
		}
	}
	/// <summary>
	/// Sets the overwrite mode, for a change made after the mask was built.
	/// </summary>
	public overwriteBehavior Overwrite { set {wOverWrite = value;} }
	/// <summary>
	/// Sets the scrolling behavior, for a change made after the mask was built.
	/// </summary>
	public scrlModeBehavior ScrlMode { set {wScrMode = value;} }
	/// <summary>
	/// The DecimalPos property.
	/// </summary>
	public int DecimalPos { get {return sTemplate.IndexOf(".") + 1;} }
	/// <summary>
	/// Whether the picture left-justifies a number (@B).
	/// </summary>
	public bool LeftJustified { get { return oPictureFuncflags.funcArray[1] && nType == SLEType.Numeric; } }
	/// <summary>
	/// The IsEmpty property.
	/// </summary>
	public bool IsEmpty { get { return sValue == EmptyValue; } }
	/// <summary>
	/// Gets or sets the Picture property.
	/// </summary>
	public string Picture
	{
		get
		{
			return sPicture;
		}
		set
		{
			// define local variables
			int i;
			int iLimit = 0;
			int j;
			string bPictureFunc;
			string cTemp2;
			string cChar;

			sPicture = value;
			// check the picture for starting picture functions
			if (sPicture.Length > 0 && sPicture.Substring(0, 1) == "@")   // start character of the picture functions signal
			{
				// iLimit is 1-based here and used later as a 0-based Substring start, so the
				// template begins just after the blank. With "@R 999" iLimit is 3 and the template
				// is "999".
				iLimit = sPicture.IndexOf(" ") + 1;   // blank separator signals beginning of template
				if (iLimit == 0)   // no picture template used
				{
					iLimit = sPicture.Length + 1;
				}
				i = 2;
				while (i <= (iLimit - 1))   // inspect defined flags
				{
					bPictureFunc = TemplatePos(sPicture, i);
					// search character in a table
					j = "BCDERXZ(!A".IndexOf(bPictureFunc) + 1;
					if (j > 0)
					{
						oPictureFuncflags.funcArray[j] = true;
					}
					++i;
				}
				// @E shows the number the European way, as Transform does: "," marks the decimals
				// and "." the groups.
				if (oPictureFuncflags.funcArray[4] && nType == SLEType.Numeric)
				{
					cDecSep = ",";
					cThousSep = ".";
					cTemplateChar = cThousSep + cCurSymbol + "()$ ";
				}
				// With no blank, iLimit was set to Length+1, which would be past the end for
				// Substring. Stepping back one makes the template an empty string.
				if (iLimit > sPicture.Length)   // needed when no template is present
				{
					--iLimit;
				}
			}

			// define template as described inside the editbox
			if (nType == SLEType.Numeric)
			{
				// Only digits, "#" and the current culture's separators and currency symbol are
				// kept. Other literals are dropped, so iTemplLen counts only these kept characters.
				sTemplate = sPicture.Substring(iLimit);

				cTemp2 = "";
				iLimit = sTemplate.Length;
				for (i = 0; i <= (iLimit - 1); i++)
				{
					cChar = sTemplate.Substring(i, 1);
					if (char.IsDigit(cChar, 0) || cChar == "#" || cChar == cDecSep || cChar == cThousSep || cChar == cCurSymbol)
					{
						cTemp2 = cTemp2 + cChar;
					}
				}
				sTemplate = cTemp2;

				iTemplLen = sTemplate.Length;
			}
			else   // non numeric only
			{
				sTemplate = sPicture.Substring(iLimit);
				iTemplLen = sTemplate.Length;
			}

			// date, simply define a date picture when called
			if ((nType == SLEType.Date || nType == SLEType.Character) && oPictureFuncflags.funcArray[3])
			{
				// The date template follows the runtime date format, with every D, M and Y turned
				// into "9". iTemplLen is taken before the replace, but the length does not change.
				sTemplate = XSharp.Core.Functions.GetDateFormat().ToUpper();
				iTemplLen = sTemplate.Length;
				sTemplate = sTemplate.Replace('D', '9');
				sTemplate = sTemplate.Replace('M', '9');
				sTemplate = sTemplate.Replace('Y', '9');
			}

			// primitive default action: when nothing has been defined
			if (iTemplLen == 0)
			{
				int iDefaultSize = Convert.ToInt32(TemplateInfo.DEFAULT_STRING_TEMPL_SIZE);
				if (oPictureFuncflags.funcArray[10])
				{
					sTemplate = XSharp.Core.Functions.Replicate("A", (uint)Math.Min(Math.Min(iDefaultSize, oEditOwner.MaxLength), iDefaultSize));
				}
				else if (oPictureFuncflags.funcArray[9])   // !
				{
					sTemplate = XSharp.Core.Functions.Replicate("!", (uint)Math.Min(Math.Min(iDefaultSize, oEditOwner.MaxLength), iDefaultSize));
				}
				iTemplLen = sTemplate.Length;
			}
		}
	}

	/// <summary>
	/// Sets the value of the Text property.
	/// </summary>
	public string Text {
		set
		{
			if (String.IsNullOrEmpty(value))
			{
				sValue = EmptyValue;
				lTurnNegative = false;
			}
			else
			{
				string cValue;
				// Character values shorter than the template are padded with blanks first, so
				// Transform yields a full-width value and every edit position exists in sValue.
				if (nType == SLEType.Character && iTemplLen > value.Length)
				{
					cValue = value + XSharp.Core.Functions.Space((uint)(iTemplLen - value.Length));
					sValue = rightSLElib.Functions.Transform(cValue, sPicture);
				}
				else if (nType == SLEType.Numeric)
				{
					// The sign is passed separately as the multiplier to SetField, while the text
					// itself is parsed with formatting removed; later updates keep the sign.
					lTurnNegative = XSharp.RT.Functions.Val(value) < 0;
					if (lTurnNegative)
					{
						cValue = SetField(value, -1);
					}
					else
					{
						cValue = SetField(value, 1);
					}
					sValue = cValue;
				}
				else
				{
					sValue = rightSLElib.Functions.Transform(value, sPicture);
				}
			}

			oEditOwner.SetText(sValue);

			if (nType == SLEType.Numeric)
			{
				// After a numeric value is set, the caret is parked at the decimal point
				// (1-based). It is 0 when the template has no ".".
				oEditOwner.__CurPos = DecimalPos;
			}
		}
	}
	/// <summary>
	/// The EmptyValue property.
	/// </summary>
	public string EmptyValue { get {
		string cValue = "";
		string cChar;
		string sZeroTemplate;

		// A "$" picture is rebuilt as an @R picture with the culture currency symbol placed by
		// CurrencyPositivePattern. The patterns are 0 = prefix, 1 = suffix, 2 = prefix plus blank,
		// 3 = suffix plus blank. This getter therefore changes Picture, sTemplate and iTemplLen as
		// a side effect.
		if (sPicture.IndexOf("$") > -1)
		{
			sZeroTemplate = sPicture.Substring(sPicture.IndexOf("$") + 1);
			if (!XSharp.RT.Functions.Empty(cCurSymbol))
			{
				if (iCurrencyPos == 0)
				{
					sZeroTemplate = "@R " + cCurSymbol + sZeroTemplate;
				}
				else if (iCurrencyPos == 2)
				{
					sZeroTemplate = "@R " + cCurSymbol + " " + sZeroTemplate;
				}
				else if (iCurrencyPos == 1)
				{
					sZeroTemplate = "@R " + sZeroTemplate + cCurSymbol;
				}
				else if (iCurrencyPos == 3)
				{
					sZeroTemplate = "@R " + sZeroTemplate + " " + cCurSymbol;
				}
				else
				{
					sZeroTemplate = "@R " + cCurSymbol + sZeroTemplate;
				}
				Picture = sZeroTemplate;
			}
		}

		// Each edit character becomes a blank and each literal is copied through. In numeric
		// fields "." and "," are mapped to the culture separators, so "999.99" gives "   .  " with
		// the local decimal separator.
		for (int iPos = 1; iPos <= iTemplLen; iPos++)
		{
			cChar = TemplatePos(sTemplate, iPos);
			if (IsEditTemplChar(cChar))
			{
				if (cValue == null)
				{
					cValue = XSharp.Core.Functions.Space(1);
				}
				else
				{
					cValue += " ";
				}
			}
			else
			{
				if (cChar == "." && nType == SLEType.Numeric)
				{
					cValue += cDecSep;
				}
				else if (cChar == "," && nType == SLEType.Numeric)
				{
					cValue += cThousSep;
				}
				else
				{
					cValue += cChar;
				}
			}
		}

		return cValue; } }
	//
	//---------------------- CLASS-Method CTOR -------------------
	/// <summary>
	/// The EditMask constructor.
	/// </summary>
	/// <param name="owner">The owner parameter.</param>
	/// <param name="PicString">The PicString parameter.</param>
	/// <param name="Type">The Type parameter.</param>
	/// <param name="Overwrite">The Overwrite parameter.</param>
	/// <param name="DefaultTemplate">The DefaultTemplate parameter.</param>
	/// <param name="ScrlMode">The ScrlMode parameter.</param>
	public EditMask(object owner, string PicString, SLEType Type, overwriteBehavior Overwrite, string DefaultTemplate, scrlModeBehavior ScrlMode)
	{
		// Auto is treated as Character for all editing, while TypeasString still reports Auto as
		// "C".
		if (Type == SLEType.Auto)
		{
			nType = SLEType.Character;
		}
		else
		{
			nType = Type;
		}
		oEditOwner = (SLE)owner;
		oPictureFuncflags = new PictureFuncFlags();

		// Separators and the currency symbol are captured once from the current culture. Later
		// culture changes do not affect this instance.
		NumberFormatInfo oNumberFormat = NumberFormatInfo.CurrentInfo;
		cDecSep = oNumberFormat.NumberDecimalSeparator;
		cThousSep = oNumberFormat.NumberGroupSeparator;
		cCurSymbol = oNumberFormat.CurrencySymbol;
		iCurrencyPos = oNumberFormat.CurrencyPositivePattern;

		wOverWrite = Overwrite;
		wScrMode = ScrlMode;
		// These are the formatting characters stripped by RemoveFormatting. sTemplateChar lists
		// the positions the user may type into.
		cTemplateChar = cThousSep + cCurSymbol + "()$ ";
		sTemplateChar = "ANX9!YL#";

		// Picture must be assigned after the separators and type are set, because the setter
		// filters numeric templates against them.
		Picture = PicString;
		// DefaultTemplate is used only when the picture yields no template, and it is appended to
		// the picture so Transform sees it.
		if (!XSharp.RT.Functions.Empty(DefaultTemplate) && XSharp.RT.Functions.Empty(sTemplate))
		{
			sTemplate = DefaultTemplate;
			sPicture = sPicture + " " + DefaultTemplate;
			iTemplLen = sTemplate.Length;
		}

		sValue = EmptyValue;
		UpdateEditOwner(1);
	}
	/// <summary>
	/// The EditMask.SetText method.
	/// </summary>
	/// <param name="cValue">The cValue parameter.</param>
	//---------------------- CLASS-Method SetText ----------------
	public void SetText(string cValue)
	{
		if (cValue == null)
		{
			sValue = EmptyValue;
		}
		else
		{
			string cNewValue;
			if (nType == SLEType.Character && iTemplLen > cValue.Length)
			{
				cNewValue = cValue + XSharp.Core.Functions.Space((uint)(iTemplLen - cValue.Length));
				sValue = rightSLElib.Functions.Transform(cNewValue, sPicture);
			}
			else if (nType == SLEType.Numeric)
			{
				cNewValue = SetField(cValue, 1);
				sValue = cNewValue;
			}
			else
			{
				sValue = rightSLElib.Functions.Transform(cValue, sPicture);
			}
		}

		oEditOwner.SetText(sValue);

		if (nType == SLEType.Numeric)
		{
			oEditOwner.__CurPos = DecimalPos;
		}
	}

	/// <summary>
	/// The EditMask.AsString method.
	/// </summary>
	//---------------------- CLASS-Method AsString ---------------
	public string AsString()
	{
		return sValue;
	}
	/// <summary>
	/// The EditMask.TestFirstChar method.
	/// </summary>
	//---------------------- CLASS-Method TestFirstChar ----------
	public void TestFirstChar()
	{
		int iPos;
		iPos = 0;

		// Position 0 is never an edit position, so this always moves to the first editable slot.
		// SelectionStart is 0-based while edit positions are 1-based.
		if (!IsEditPos(iPos))
		{
			iPos = NextEditPos(iPos);
			if (iPos > 0)
			{
				oEditOwner.SelectionStart = iPos - 1;
			}
			else
			{
				oEditOwner.SelectionStart = iPos;
			}
			oEditOwner.SelectionLength = 0;
		}
	}
	/// <summary>
	/// The EditMask.IsEditTemplChar method.
	/// </summary>
	/// <param name="CharToTest">The CharToTest parameter.</param>
	//---------------------- CLASS-Method IsEditTemplChar --------
	public bool IsEditTemplChar(string CharToTest)
	{
		if (CharToTest == null)
		{
			return false;
		}
		else if (CharToTest.Length == 0)
		{
			return false;
		}

		return sTemplateChar.IndexOf(CharToTest) + 1 > 0;
	}
	/// <summary>
	/// The EditMask.IsEditPos method.
	/// </summary>
	/// <param name="iPos">The iPos parameter.</param>
	//---------------------- CLASS-Method IsEditPos --------------
	public bool IsEditPos(int iPos)
	{
		bool lIsEditPos;

		lIsEditPos = true;

		if (iPos == 0)
		{
			lIsEditPos = false;
		}
		else
		{
			// Past the end of the template, numeric fields test the last template character
			// instead, because right-aligned numbers can grow beyond it. Other types reject the
			// position.
			if (!(iPos - 1 < sTemplate.Length))
			{
				if (nType == SLEType.Numeric)
				{
					iPos = sTemplate.Length;
				}
				else
				{
					lIsEditPos = false;
				}
			}
			if (lIsEditPos)
			{
				lIsEditPos = IsEditTemplChar(sTemplate.Substring(iPos - 1, 1));
			}
		}
		return lIsEditPos;
	}

	/// <summary>
	/// The EditMask.DeleteChar method.
	/// </summary>
	/// <param name="iPos">The iPos parameter.</param>
	/// <param name="lInvert">The lInvert parameter.</param>
	/// <param name="lUpdateOwner">The lUpdateOwner parameter.</param>
	//---------------------- CLASS-Method DeleteChar -------------
	public void DeleteChar(int iPos, bool lInvert, bool lUpdateOwner)
	{
		int iCurPos;
		int iIncrPos;
		int iNextPos;
		string cCurChar;
		string cPrevChar;

		iCurPos = iPos;

		iIncrPos = iCurPos;

		// Deleting left of the decimal in a numeric field shifts digits from the left (lInvert). A
		// non-edit position other than the decimal separator is skipped by one extra place.
		if (nType == SLEType.Numeric && lInvert)
		{
			iIncrPos++;
			if (!(IsEditPos(iCurPos)))
			{
				cCurChar = TemplatePos(sValue, iIncrPos);
				if (cCurChar != cDecSep)
				{
					iIncrPos++;
					iCurPos++;
				}
			}
		}

		if (!IsEditPos(iCurPos))
		{
			// A non-edit position beeps unless it holds the literal ".", which is silently
			// ignored.
			if (TemplatePos(sValue, iCurPos) != ".")
			{
				InvalidAction();
			}
		}
		else
		{
			if (!lInvert)
			{
				iNextPos = NextEditPos(iCurPos + 1);
			}
			else
			{
				iNextPos = PrevEditPos(iCurPos - 1);
			}

			// Remaining characters are pulled toward the deleted slot. Part mode stops at the
			// first gap in edit positions, while Full mode skips over literals.
			if (wScrMode != scrlModeBehavior.No)
			{
				while (iCurPos > 0 && iNextPos > 0)
				{
					if (wScrMode != scrlModeBehavior.Full && Math.Abs(iNextPos - iCurPos) != 1)
					{
						break;
					}

					cPrevChar = TemplatePos(sValue, iNextPos);
					// Characters inside the current selection range are moved even if they fail
					// the template test, because they are about to be blanked anyway.
					if ((iNextPos >= iDelStart && iNextPos <= iDelEnd) || IsValidChar(cPrevChar, iCurPos, true))
					{
						if (IsEditPos(iNextPos))
						{
							PutChar(cPrevChar, iCurPos);
							PutChar(" ", iNextPos);
						}
						else
						{
							PutChar(" ", iCurPos);
						}
					}
					else
					{
						break;
					}

					iCurPos = iNextPos;
					if (!lInvert)
					{
						iNextPos = NextEditPos(iCurPos + 1);
					}
					else
					{
						iNextPos = PrevEditPos(iCurPos - 1);
					}
				}
			}

			// The last slot vacated by the shift is cleared.
			if (IsEditPos(iCurPos))
			{
				PutChar(" ", iCurPos);
			}

			if (lUpdateOwner)
			{
				UpdateEditOwner(iIncrPos);
			}
		}
	}

	/// <summary>
	/// The EditMask.DeleteSelection method.
	/// </summary>
	/// <param name="iStart">The iStart parameter.</param>
	/// <param name="iEnd">The iEnd parameter.</param>
	//---------------------- CLASS-Method DeleteSelection --------
	public void DeleteSelection(int iStart, int iEnd)
	{
		int i;
		int iCurDelLen;
		bool lInvert;
		int iIncrPos;
		int iDecSepPos;

		// iEnd arrives exclusive and is made inclusive. An empty range deletes just iStart.
		if (iEnd <= iStart)
		{
			iEnd = iStart;
		}
		else
		{
			--iEnd;
		}
		iDelStart = iStart;
		iDelEnd = iEnd;

		// A selection spanning the decimal separator is split into two deletes, so the integer
		// part shifts right-aligned and the fraction shifts left-aligned independently.
		if (nType == SLEType.Numeric && (iDecSepPos = sValue.IndexOf(cDecSep) + 1) > iStart && iDecSepPos < iEnd)
		{
			DeleteSelection(iStart, iDecSepPos);
			DeleteSelection(iDecSepPos + 1, iEnd + 1);
			oEditOwner.__CurPos = DecimalPos;
		}
		else
		{
			// A selection left of the decimal separator deletes backwards with inverted shifting,
			// which keeps numbers right-aligned.
			lInvert = nType == SLEType.Numeric && sValue.IndexOf(cDecSep, iEnd) + 1 > 0;

			if (!lInvert)
			{
				iCurDelLen = iStart;
				for (i = iStart; i <= iEnd; i++)
				{
					if (IsEditPos(iCurDelLen))
					{
						DeleteChar(iCurDelLen, lInvert, false);
						// Each shift moves characters into the selection, so the end of the
						// protected range shrinks with each delete.
						iDelEnd--;
					}
					else
					{
						if (wScrMode == scrlModeBehavior.Part)
						{
							iCurDelLen = i + 1;
						}
						else
						{
							iCurDelLen = i + 1;
						}
					}
				}
			}
			else
			{
				if (nType == SLEType.Numeric)
				{
					// Clearing integer digits also drops a displayed minus sign.
					iIncrPos = sValue.IndexOf("-") + 1;
					if (iIncrPos > 0)
					{
						PutChar(" ", iIncrPos);
					}
				}

				for (i = iEnd; i >= iStart; i--)
				{
					iCurDelLen = iEnd;
					if (IsEditPos(i))
					{
						DeleteChar(iCurDelLen, lInvert, false);
						iDelStart++;
					}
					else
					{
						iCurDelLen = i - 1;
					}
				}
			}

			UpdateEditOwner(iEnd);

			if (lInvert || wScrMode == scrlModeBehavior.No)
			{
				oEditOwner.__CurPos = PrevEditPos(iEnd + 1);
			}
		}

		// The delete range is only meaningful during this call. Resetting it stops later single
		// deletes from treating stale positions as selected.
		iDelStart = iDelEnd = 0;
	}

	/// <summary>
	/// The EditMask.UpdateEditOwner method.
	/// </summary>
	/// <param name="iCurPos">The iCurPos parameter.</param>
	//---------------------- CLASS-Method UpdateEditOwner --------
	public void UpdateEditOwner(int iCurPos)
	{
		string cNewString;
		int iNewCurPos;

		if (nType == SLEType.Numeric)
		{
			// Numeric values are reformatted through Transform on every update, with lTurnNegative
			// deciding the sign. Non-numeric values are shown as is, and the caret stays where the
			// control had it.
			if (lTurnNegative)
			{
				cNewString = SetField(sValue, -1);
			}
			else
			{
				cNewString = SetField(sValue, 1);
			}
			iNewCurPos = iCurPos;
		}
		else
		{
			cNewString = sValue;
			iNewCurPos = oEditOwner.SelectionStart;
		}

		oEditOwner.SetText(cNewString);
		oEditOwner.Modified = true;

		oEditOwner.SelectionStart = iNewCurPos;

		if (nType == SLEType.Numeric)
		{
			oEditOwner.__CurPos = iNewCurPos;
		}

		oEditOwner.SelectionLength = 0;
		sValue = cNewString;
	}

	/// <summary>
	/// The EditMask.ProcessKeyEvent method.
	/// </summary>
	/// <param name="nKeyCode">The nKeyCode parameter.</param>
	/// <param name="lCmdKey">The lCmdKey parameter.</param>
	//---------------------- CLASS-Method ProcessKeyEvent --------
	public bool ProcessKeyEvent(int nKeyCode, bool lCmdKey)
	{
		int iCurPos, iSelEnd;
		string cChar;
		bool lInvert;
		bool lSuccess;

		cChar = XSharp.Core.Functions.ChrW((uint)nKeyCode);
		lSuccess = true;
		// The separator shown as the decimal point, typed or pasted, is the decimal key.
		if (!lCmdKey && nType == SLEType.Numeric && cChar == cDecSep)
		{
			nKeyCode = 110;
			lCmdKey = true;
		}

		if (lCmdKey)
		{
			if (nKeyCode == 37)   // left arrow
			{
				oEditOwner.__CurPos = PrevEditPos(-1);
			}
			else if (nKeyCode == 39)   // right arrow
			{
				oEditOwner.__CurPos = NextEditPos(-1);
			}
			else if (nKeyCode == 36)   // home key
			{
				oEditOwner.__CurPos = NextEditPos(1);
			}
			else if (nKeyCode == 35)   // end key
			{
				// End lands just after the last non-blank edit position.
				oEditOwner.__CurPos = PrevEditPos(sValue.TrimEnd().Length) + 1;
			}
			else if (nKeyCode == 46 || nKeyCode == 8)   // Delete selection, or char, or [Backspace]
			{
				// The saved position and length are taken before the key changed the control's own
				// selection.
				iCurPos = oEditOwner.__SavedCurPos;
				iSelEnd = iCurPos + oEditOwner.__SavedCurLen;
				if (iCurPos != iSelEnd && (nKeyCode == 46 || nKeyCode == 8))
				{
					DeleteSelection(iCurPos, iSelEnd);
				}
				else
				{
					if (nKeyCode == 8)
					{
						// With no edit position before the caret, Backspace is refused and the value
						// and the caret stay as they are.
						iCurPos = PrevEditPos(-1);
						if (iCurPos == 0)
						{
							InvalidAction();
							return lSuccess;
						}
						oEditOwner.__CurPos = iCurPos;
					}

					iCurPos = oEditOwner.__CurPos;
					// The caret is left of a decimal separator, or the template has none, so the
					// digits shift rightwards.
					lInvert = nType == SLEType.Numeric && ((iCurPos < sValue.Length && sValue.IndexOf(cDecSep, iCurPos) + 1 > 0) || DecimalPos == 0);
					if (iCurPos <= sValue.Length && sValue.Substring(iCurPos - 1, 1) != ".")
					{
						DeleteChar(iCurPos, lInvert, true);
					}
				}
			}
			else if ((cChar == "," || nKeyCode == 190) || nKeyCode == 110)   // Decimal key --> jump to decimal position
			{
				iCurPos = oEditOwner.__SavedCurPos;
				iSelEnd = iCurPos + oEditOwner.__SavedCurLen;
				if (!(iCurPos == iSelEnd))
				{
					DeleteSelection(iCurPos, iSelEnd);
				}
				oEditOwner.__CurPos = DecimalPos + 1;
			}
			else
			{
				iCurPos = oEditOwner.__SavedCurPos;
				iSelEnd = iCurPos + oEditOwner.__SavedCurLen;
				// A selection over an all-blank value is kept, so typing fills it in place rather
				// than shifting blanks.
				if ((iCurPos != iSelEnd) && sValue != EmptyValue)
				{
					DeleteSelection(iCurPos, iSelEnd);
				}
				lSuccess = ProcessChar(cChar);
			}
		}
		else
		{
			iCurPos = oEditOwner.__SavedCurPos;
			iSelEnd = iCurPos + oEditOwner.__SavedCurLen;
			if ((iCurPos != iSelEnd) && sValue != EmptyValue)
			{
				DeleteSelection(iCurPos, iSelEnd);
			}
			lSuccess = ProcessChar(cChar);
		}
		return lSuccess;
	}

	/// <summary>
	/// The EditMask.ProcessChar method.
	/// </summary>
	/// <param name="cChar">The cChar parameter.</param>
	/// <returns>true if the value of the expression is true, otherwise false.</returns>
	//---------------------- CLASS-Method ProcessChar ------------
	public bool ProcessChar(string cChar)
	{
		int iCurPos, i;
		int iIncrPos;
		bool lChange = false;
		bool lSignChange = false;
		bool lOverwrite;
		string cCurChar;
		string cTemp;
		string cEmptyValue;

		iCurPos = oEditOwner.__CurPos;
		cEmptyValue = EmptyValue;

		// Integer-only numbers may have the caret one past the end. It is pulled back onto the
		// last digit.
		if (DecimalPos == 0 && nType == SLEType.Numeric && (iCurPos > sValue.Length || (iCurPos > iTemplLen && iTemplLen != sValue.Length)))
		{
			--iCurPos;
		}
		if (nType == SLEType.Numeric)
		{
			cTemp = SetField(cEmptyValue, 1);

			// In an empty numeric field the first digit goes in at the end of the integer part, or
			// at the decimal point when there is one, as on a calculator.
			if (sValue == cTemp || sValue == cEmptyValue)
			{
				// A zero shown as blanks (@Z) has lost its decimal separator, so the entry starts
				// from the empty value, which has it.
				sValue = cEmptyValue;
				if (DecimalPos == 0)
				{
					if (iTemplLen == sValue.Length)
					{
						iCurPos = sValue.Length;
					}
					else
					{
						iCurPos = iTemplLen;
					}
				}
				else
				{
					if (iCurPos < DecimalPos || iCurPos > sTemplate.Length)
					{
						// The caret moves too, so a caret left past the end is not taken back below.
						iCurPos = DecimalPos;
						oEditOwner.__CurPos = iCurPos;
					}
				}
			}
			else
			{
				if (DecimalPos == 0)
				{
					iIncrPos = NextEditPos(1);
					if (iIncrPos == iCurPos && sTemplate.Substring(0, 1) == "$")
					{
						iCurPos = DecimalPos;
					}
				}
				else
				{
					if (iCurPos > DecimalPos)
					{
						iIncrPos = NextEditPos(1);
						if (iIncrPos == iCurPos && sTemplate.Substring(0, 1) == "$")
						{
							iCurPos = DecimalPos;
						}
					}
					else
					{
						cTemp = RemoveFormatting(sValue.Substring(0, DecimalPos - 1));
						// A zero or unparsable integer part also sends typing to the decimal
						// point, so leading zeros get replaced rather than pushed.
						if (!int.TryParse(cTemp, out i))
						{
							iCurPos = DecimalPos;
						}

						if (i == 0)
						{
							iCurPos = DecimalPos;
						}
						else
						{
							iIncrPos = NextEditPos(1);
							if (iIncrPos == iCurPos && sTemplate.Substring(0, 1) == "$")
							{
								iCurPos = DecimalPos;
							}
						}
					}
				}
			}
		}

		cCurChar = TemplatePos(sTemplate, iCurPos);
		if (MatchesTemplChar(cChar, cCurChar, false))
		{
			if (cCurChar == "!")
			{
				cChar = cChar.ToUpper();
			}

			// Numeric fields also overwrite any blank slot, which fills padding without shifting.
			// Insert-key state matters only in Onkey mode.
			lOverwrite = wOverWrite == overwriteBehavior.Always
				|| (wOverWrite == overwriteBehavior.Onkey && IsOverWriteModeEnabled())
				|| (nType == SLEType.Numeric && sValue[iCurPos - 1].ToString() == " ");
			if (lOverwrite)
			{
				// "-" never lands in the text. It toggles lTurnNegative, and the sign shows
				// through SetField in UpdateEditOwner.
				if (cChar == "-" && nType == SLEType.Numeric)
				{
					if (!lTurnNegative)
					{
						lTurnNegative = true;
					}
					else
					{
						lTurnNegative = false;
						lSignChange = true;
					}
				}
				else if (cCurChar == ".")
				{
					lChange = true;
					InsertChar(cChar, iCurPos, lChange);
					if (iCurPos < oEditOwner.__CurPos)
					{
						iCurPos = oEditOwner.__CurPos;
					}
				}
				else
				{
					PutChar(cChar, iCurPos);
				}
			}
			else
			{
				if (nType == SLEType.Numeric)
				{
					// Insertion shifts leftward (lChange) when the integer part from the caret to
					// the separator is full and the first edit slot is still blank, so digits
					// enter from the right.
					if (nType == SLEType.Numeric && (i = sValue.IndexOf(cDecSep, iCurPos - 1)) > -1 && (sValue.Substring(iCurPos + 1, Math.Max(i - iCurPos, 0)).IndexOf(" ") == -1 || iCurPos == i) && sValue[Math.Max(0, NextEditPos(0) - 1)].ToString() == " ")
					{
						lChange = true;
					}

					if (cChar == "-")
					{
						if (!lTurnNegative)
						{
							lTurnNegative = true;
						}
						else
						{
							lTurnNegative = false;
							lSignChange = true;
						}
					}
					else if (DecimalPos == 0 && (iCurPos == sValue.Length || (iCurPos == iTemplLen && iTemplLen != sValue.Length)))
					{
						lChange = true;
						++iCurPos;
						if (iTemplLen == sValue.Length)
						{
							// An integer field accepts a new digit at the end only while it still
							// has leading blanks, so the value cannot grow past the template
							// width.
							if (sValue.TrimStart().Length != sTemplate.Length || iTemplLen == 1)
							{
								InsertChar(cChar, iCurPos, lChange);
								if (iCurPos < oEditOwner.__CurPos)
								{
									iCurPos = oEditOwner.__CurPos;
								}
							}
							else
							{
								InvalidAction();
							}
						}
						else
						{
							if (sValue.Substring(0, iTemplLen).TrimStart().Length != iTemplLen)
							{
								InsertChar(cChar, iCurPos, lChange);
							}
							else
							{
								InvalidAction();
							}
						}
					}
					else
					{
						InsertChar(cChar, iCurPos, lChange);
						if (iCurPos < oEditOwner.__CurPos)
						{
							iCurPos = oEditOwner.__CurPos;
						}
					}
				}
				else
				{
					InsertChar(cChar, iCurPos, lChange);
					if (iCurPos < oEditOwner.__CurPos)
					{
						iCurPos = oEditOwner.__CurPos;
					}
				}
			}

			UpdateEditOwner(iCurPos);

			// The caret advances only on a plain insert. Sign toggles and right-to-left inserts
			// leave it where it was.
			if (!lSignChange)
			{
				if (!lChange)
				{
					iCurPos = NextEditPos(-1);
				}
			}

			// Filling past the last position moves focus to the next dialog control when
			// AutoFocusChange is set.
			if ((iCurPos > iTemplLen || (!IsEditPos(iCurPos) && nType != SLEType.Numeric)) && oEditOwner.AutoFocusChange)
			{
				rightSLElib.Functions.SendMessage(oEditOwner.Parent.Handle, WM_NEXTDLGCTL, 0u, 0);
			}
			else
			{
				oEditOwner.__CurPos = iCurPos;
			}
		}
		else
		{
			if (iCurPos == 0)
			{
				iCurPos = 1;
			}

			// enable float entry on empty fields
			if (nType == SLEType.Numeric && (iCurPos < sValue.Length) && (sValue[iCurPos - 1].ToString() == cDecSep))
			{
				iCurPos++;
			}
			else
			{
				InvalidAction();
			}
		}
		return true;
	}

	/// <summary>
	/// The EditMask.PrevEditPos method.
	/// </summary>
	/// <param name="iPos">The iPos parameter.</param>
	//---------------------- CLASS-Method PrevEditPos ------------
	public int PrevEditPos(int iPos)
	{
		int i, retVal;
		string cTemp;

		retVal = 0;

		if (iPos == -1)
		{
			iPos = oEditOwner.__CurPos - 1;
		}

		for (i = iPos; i >= 1; i--)
		{
			cTemp = TemplatePos(sTemplate, i);
			if (IsEditTemplChar(cTemp))
			{
				retVal = i;
				break;
			}
			else if (nType == SLEType.Numeric && cTemp == "." && wOverWrite != overwriteBehavior.Always && (wOverWrite != overwriteBehavior.Onkey || !IsOverWriteModeEnabled()))
			{
				retVal = i;
				break;
			}
		}
		return retVal;
	}


	/// <summary>
	/// The EditMask.NextEditPos method.
	/// </summary>
	/// <param name="iPos">The iPos parameter.</param>
	//---------------------- CLASS-Method NextEditPos ------------
	public int NextEditPos(int iPos)
	{
		int i;
		int retVal;
		string cTemp;

		// -1 means "relative to the caret". If no later edit position exists, the start position
		// is returned unchanged rather than 0.
		if (iPos == -1)
		{
			iPos = oEditOwner.__CurPos + 1;
		}

		retVal = iPos;

		for (i = iPos; i <= iTemplLen; i++)
		{
			cTemp = TemplatePos(sTemplate, i);
			if (IsEditTemplChar(cTemp))
			{
				retVal = i;
				break;
			}
			else if (nType == SLEType.Numeric && cTemp == "." && wOverWrite != overwriteBehavior.Always && (wOverWrite != overwriteBehavior.Onkey || !IsOverWriteModeEnabled()))
			{
				retVal = i;
				break;
			}
		}
		return retVal;
	}

	/// <summary>
	/// The EditMask.InsertChar method.
	/// </summary>
	/// <param name="cInsChar">The cInsChar parameter.</param>
	/// <param name="iPos">The iPos parameter.</param>
	/// <param name="lInvert">The lInvert parameter.</param>
	//---------------------- CLASS-Method InsertChar -------------
	public void InsertChar(string cInsChar, int iPos, bool lInvert)
	{
		int iCurPos;
		string cPrevChar;
		string cCurChar;
		int iIncrSep;

		iCurPos = iPos;

		// Typing onto the decimal separator moves to the first fraction digit. Any other literal
		// is rejected.
		if (!(IsEditPos(iCurPos)) && !(lInvert))
		{
			if (nType == SLEType.Numeric && sValue[iCurPos - 1].ToString() == cDecSep)
			{
				++iCurPos;
				oEditOwner.__CurPos = iCurPos;
			}
			else
			{
				InvalidAction();
				return;
			}
		}
		if (lInvert == false)
		{
			iIncrSep = NextEditPos(iCurPos + 1);
		}
		else
		{
			--iCurPos;
			iIncrSep = PrevEditPos(iCurPos - 1);
		}

		// The displaced character ripples into the following edit slots until a slot rejects it,
		// the decimal separator is reached, or a gap ends Part scrolling. The last character falls
		// off.
		cPrevChar = TemplatePos(sValue, iCurPos);
		PutChar(cInsChar, iCurPos);

		while (iCurPos > 0 && iIncrSep > 0)
		{
			if (wScrMode != scrlModeBehavior.Full && Math.Abs(iIncrSep - iCurPos) != 1)
			{
				break;
			}
			if (!(lInvert) && nType == SLEType.Numeric && (iCurPos < sValue.Length && sValue[iCurPos - 1].ToString() == cDecSep))
			{
				break;
			}

			if (IsValidChar(cPrevChar, iIncrSep, false))
			{
				cCurChar = TemplatePos(sValue, iIncrSep);
				if (cCurChar == cDecSep)
				{
					break;
				}
				PutChar(cPrevChar, iIncrSep);
				cPrevChar = cCurChar;
			}
			else
			{
				break;
			}

			iCurPos = iIncrSep;
			if (lInvert == false)
			{
				iIncrSep = NextEditPos(iCurPos + 1);
			}
			else
			{
				iIncrSep = PrevEditPos(iCurPos - 1);
			}
		}
	}

	/// <summary>
	/// The EditMask.PutChar method.
	/// </summary>
	/// <param name="cChar">The cChar parameter.</param>
	/// <param name="iPos">The iPos parameter.</param>
	//---------------------- CLASS-Method PutChar ----------------
	public void PutChar(string cChar, int iPos)
	{
		if (iPos <= sValue.Length)
		{
			StringBuilder sb = new StringBuilder(sValue);
			char cNewChar = cChar[0];

			// Upper-casing is applied for the @! flag or a "!" at the same index in the template.
			if (oPictureFuncflags.funcArray[9] || TemplatePos(sTemplate, iPos) == "!")
			{
				cNewChar = char.ToUpper(cNewChar);
			}
			sb[iPos - 1] = cNewChar;

			sValue = sb.ToString();
		}
	}

	/// <summary>
	/// The EditMask.InvalidAction method.
	/// </summary>
	//---------------------- CLASS-Method InvalidAction ----------
	public void InvalidAction()
	{
		rightSLElib.Functions.MessageBeep(uint.MaxValue);
	}

	/// <summary>
	/// The EditMask.IsValidChar method.
	/// </summary>
	/// <param name="cChar">The cChar parameter.</param>
	/// <param name="iPos">The iPos parameter.</param>
	/// <param name="lIgnoreBlank">The lIgnoreBlank parameter.</param>
	/// <returns>true if the method succeeds, false on failure.</returns>
	//---------------------- CLASS-Method IsValidChar ------------
	public bool IsValidChar(string cChar, int iPos, bool lIgnoreBlank)
	{
		return MatchesTemplChar(cChar, TemplatePos(sTemplate, iPos), lIgnoreBlank);
	}
	/// <summary>
	/// The EditMask.IsOverWriteModeEnabled method.
	/// </summary>
	/// <returns>true if the method succeeds, false on failure.</returns>
	//---------------------- CLASS-Method IsOverWriteModeEnabled -
	public bool IsOverWriteModeEnabled()
	{
		byte[] keyboardState;
		bool isOverwriteMode;
		keyboardState = new byte[256];

		rightSLElib.Functions.GetKeyboardState(keyboardState);

		// The Insert key's toggle bit set means insert mode, so a clear bit means overwrite.
		isOverwriteMode = (keyboardState[rightSLElib.Functions.VK_INSERT] & 0x01) == 0;

		return isOverwriteMode;
	}

	/// <summary>
	/// The EditMask.MatchesTemplChar method.
	/// </summary>
	/// <param name="cTest">The cTest parameter.</param>
	/// <param name="cTemplChar">The cTemplChar parameter.</param>
	/// <param name="lIgnoreBlank">The lIgnoreBlank parameter.</param>
	/// <returns>true if the method succeeds, false on failure.</returns>
	//---------------------- CLASS-Method MatchesTemplChar -------
	public bool MatchesTemplChar(string cTest, string cTemplChar, bool lIgnoreBlank)
	{
		bool lIsDigitOrSign;
		string cSignChar = " +-";
		bool lRetVal;

		lIsDigitOrSign = nType == SLEType.Numeric;

		cTemplChar = cTemplChar.ToUpper();

		// In numeric fields only edit characters and "." accept input. Literals never do.
		if (!IsEditTemplChar(cTemplChar) && lIsDigitOrSign)
		{
			if (cTemplChar != ".")
			{
				return false;
			}
		}

		if (cTemplChar == "X")   // Any character
		{
			lRetVal = true;
		}
		else if ((cTest == " ") && lIgnoreBlank)   // allow empty chars
		{
			lRetVal = true;
		}
		else if (cTemplChar == "A")
		{
			lRetVal = !String.IsNullOrEmpty(cTest) && Char.IsLetter(cTest, 0);
		}
		else if (cTemplChar == "N")
		{
			// all alphanumeric
			lRetVal = !String.IsNullOrEmpty(cTest) && Char.IsLetterOrDigit(cTest, 0);
		}
		else if (cTemplChar == "9" || cTemplChar == ".")   // all digits
		{
			// In numeric fields "9" and "." also take blank, "+" and "-".
			lRetVal = (!String.IsNullOrEmpty(cTest) && Char.IsDigit(cTest, 0)) || (lIsDigitOrSign && (!String.IsNullOrEmpty(cTest) && cSignChar.IndexOf(cTest) > -1));
		}
		else if (cTemplChar == "#")   // any digit, blank, + or -
		{
			lRetVal = (!String.IsNullOrEmpty(cTest) && Char.IsDigit(cTest, 0)) || (!String.IsNullOrEmpty(cTest) && cSignChar.IndexOf(cTest) > -1);
		}
		else if (cTemplChar == "!")   // ANY!
		{
			lRetVal = !(String.IsNullOrEmpty(cTest));
		}
		else if (cTemplChar == "Y")
		{
			lRetVal = "YN".IndexOf(cTest.ToUpper()) > -1;
		}
		else if (cTemplChar == "L")
		{
			cTest = cTest.ToUpper();
			lRetVal = "YN".IndexOf(cTest) > -1 || cTest == "T" || cTest == "F";
		}
		else
		{
			lRetVal = false;
		}

		return lRetVal;
	}


	/// <summary>
	/// The EditMask.SetField method.
	/// </summary>
	/// <param name="cText">The cText parameter.</param>
	/// <param name="nMult">The nMult parameter.</param>
	/// <returns>A string value.</returns>
	//---------------------- CLASS-Method SetField ---------------
	public string SetField(string cText, int nMult)
	{
		string cReturn;
		string cTemp;
		double v;

		// Text that does not parse becomes 0, so an empty or garbled numeric value is shown as a
		// formatted zero.
		cTemp = RemoveFormatting(cText);
		if (!Double.TryParse(cTemp, out v))
		{
			v = 0;
		}

		cReturn = rightSLElib.Functions.Transform(v * nMult, sPicture);
		// @B left-justifies the number, but the edit positions follow the template's right-aligned
		// layout, so while the caret is in the field the number is shown right-aligned.
		if (LeftJustified && oEditOwner.Focused)
		{
			cReturn = cReturn.TrimEnd().PadLeft(cReturn.Length);
		}

		return cReturn;
	}

	/// <summary>
	/// The EditMask.RemoveFormatting method.
	/// </summary>
	/// <param name="cText">The cText parameter.</param>
	//---------------------- CLASS-Method RemoveFormatting -------
	public string RemoveFormatting(string cText)
	{
		string c;
		string cLocalRet;
		int i;
		int iMaxLen;
		string cTestchar;

		// Text containing ":" keeps everything except colons. Otherwise only digits and the
		// decimal separator survive, the latter as the culture's, so the result parses. "1,234.50"
		// gives "1234.50" in a culture with a "." decimal separator.
		if (cText.IndexOf(cThousSep) > -1)
		{
			c = "";
			iMaxLen = cText.Length;
			i = 0;
			while (i <= iMaxLen - 1)
			{
				cTestchar = cText.Substring(i, 1);
				if (cTemplateChar.IndexOf(cTestchar) < 0)
				{
					if (char.IsDigit(cTestchar, 0) || cTestchar == cDecSep)
					{
						c = c + (cTestchar == cDecSep ? NumberFormatInfo.CurrentInfo.NumberDecimalSeparator : cTestchar);
					}
				}
				i++;
			}
		}
		else if (cText.IndexOf(":") > -1)
		{
			c = "";
			iMaxLen = cText.Length;
			i = 0;
			while (i <= iMaxLen - 1)
			{
				cTestchar = cText.Substring(i, 1);
				if (cText.Substring(i, 1) != ":")
				{
					c = c + cTestchar;
				}
				i++;
			}
		}
		else
		{
			c = "";
			iMaxLen = cText.Length;
			i = 0;
			while (i <= iMaxLen - 1)
			{
				cTestchar = cText.Substring(i, 1);
				if (cTemplateChar.IndexOf(cTestchar) < 0)
				{
					if (char.IsDigit(cTestchar, 0) || cTestchar == cDecSep)
					{
						c = c + (cTestchar == cDecSep ? NumberFormatInfo.CurrentInfo.NumberDecimalSeparator : cTestchar);
					}
				}
				i++;
			}
		}

		cLocalRet = c;
		return cLocalRet;
	}
	/// <summary>
	/// The EditMask.TemplatePos method.
	/// </summary>
	/// <param name="c">The c parameter.</param>
	/// <param name="iPos">The iPos parameter.</param>
	/// <returns>A string value.</returns>
	//---------------------- CLASS-Method TemplatePos ------------
	public string TemplatePos(string c, int iPos)
	{
		string cret = "";
		// Positions are 1-based. Out-of-range positions give "" rather than throwing.
		if ((iPos > 0) && (iPos <= c.Length))
		{
			cret = c.Substring(iPos - 1, 1);
		}

		return cret;
	}


	/// <summary>
	/// The TypeasString property.
	/// </summary>
	public string TypeasString { get {
		string cRetVal = "";
		if (nType == SLEType.Numeric)
		{
			cRetVal = "N";
		}
		else if (nType == SLEType.Character)
		{
			cRetVal = "C";
		}
		else if (nType == SLEType.Date)
		{
			cRetVal = "D";
		}
		else if (nType == SLEType.Logic)
		{
			cRetVal = "L";
		}
		else   // auto
		{
			cRetVal = "C";
		}
		return cRetVal; } }
	}
}
