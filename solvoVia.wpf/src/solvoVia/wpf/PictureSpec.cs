/*
 * Describes an edit field's data type, width, decimals and optional picture, and converts between
 * raw text and display text. The type comes from a constructor, either as a letter through
 * SetDataType or as an SLEType. The constructors and the Length setter demand a nonzero length for
 * numeric and character types. Transform renders text through rightSLE_WPF.Functions.Transform,
 * building a picture of 9s from length and decimals when none is set, and Val reverses it through
 * Unformat.
 */
using System;

namespace solvoVia.wpf
{

public class PictureSpec 
{
// Fields
    protected SLEType nSLEType;
    /// <summary>
    /// Width in characters; with decimals it includes the point.
    /// </summary>
    protected int nLength;
    protected int nDecimals;
    protected string cPicture;
// Properties
		/// <summary> 
		/// The Decimals property
		/// </summary>		 
		public int Decimals
		{
			get
			{
				return nDecimals;
			}
			set
			{
				// Only a numeric spec may hold decimals; any other type throws, even for zero.
				if (nSLEType == SLEType.Numeric)
					nDecimals = value;
				else
					throw new ApplicationException("Decimals not valid for a non numeric SLE");
			}
		}
		/// <summary> 
		/// The Length property
		/// </summary>		 
		public int Length
		{
			get
			{
				return nLength;
			}
			set
			{
				// Only zero is rejected, and only for numeric and character types, judged by the
				// current type.
				if (((nSLEType == SLEType.Numeric || nSLEType == SLEType.Character) && (value == 0))) {
					throw new ApplicationException("Error - Length > 0 Required");
				}
				nLength = value;
			}
		}
		/// <summary> 
		/// The Name property
		/// </summary>		 
		public string Name
		{
			get
			{
				return cName;
			}
			set
			{
				cName = value;
			}
		}
		/// <summary> 
		/// The Picture property
		/// </summary>		 
		public string Picture
		{
			get
			{
				return cPicture;
			}
			set
			{
				cPicture = value;
			}
		}
		/// <summary> 
		/// The Type property
		/// </summary>		 
		public SLEType Type
		{
			get
			{
				return nSLEType;
			}
			set
			{
				nSLEType = value;
			}
		}

	protected string cName = "PictureSpec";

// Methods
	public PictureSpec()
	{
	}

	/// <summary>
	/// Succeeds only for types that need no length, "L" and "D"; "C", "M", "N" and "F" throw. For
	/// the types that succeed, length and decimals stay zero.
	/// </summary>
	public PictureSpec(string cDataType)
	{
		SetDataType(cDataType);
		if (nSLEType == SLEType.Numeric || nSLEType == SLEType.Character)
			throw new ApplicationException("Error - Length Required");
	}

	public PictureSpec(string cDataType, int nDataLength)
	{
		SetDataType(cDataType);
		nLength = nDataLength;
		if ((nSLEType == SLEType.Numeric || nSLEType == SLEType.Character) && (nLength == 0))
			throw new ApplicationException("Error - Length > 0 Required");
		nDecimals = 0;
	}

	public PictureSpec(string cDataType, int nDataLength, int nDecimalLength)
	{
		SetDataType(cDataType);
		nLength = nDataLength;
		if ((nSLEType == SLEType.Numeric || nSLEType == SLEType.Character) && (nLength == 0))
			throw new ApplicationException("Error - Length > 0 Required");
		nDecimals = nDecimalLength;
	}

	public PictureSpec(SLEType nDataType)
	{
		nSLEType = nDataType;
		if (nSLEType == SLEType.Numeric || nSLEType == SLEType.Character)
			throw new ApplicationException("Error - Length Required");
	}

	public PictureSpec(SLEType nDataType, int nDataLength)
	{
		nSLEType = nDataType;
		nLength = nDataLength;
		if ((nSLEType == SLEType.Numeric || nSLEType == SLEType.Character) && (nLength == 0))
			throw new ApplicationException("Error - Length > 0 Required");
		nDecimals = 0;
	}

	public PictureSpec(SLEType nDataType, int nDataLength, int nDecimalLength)
	{
		nSLEType = nDataType;
		nLength = nDataLength;
		if ((nSLEType == SLEType.Numeric || nSLEType == SLEType.Character) && (nLength == 0))
			throw new ApplicationException("Error - Length > 0 Required");
		nDecimals = nDecimalLength;
	}

	public void SetDataType(string cDataType)
	{
		string cType;

		// The letter is upper-cased first, so "n" and "N" both give Numeric.
		cType = XSharp.Core.Functions.Upper(cDataType);
		if (cType == "C" || cType == "M")
			nSLEType = SLEType.Character;
		else if (cType == "N" || cType == "F")
			nSLEType = SLEType.Numeric;
		else if (cType == "L")
			nSLEType = SLEType.Logic;
		else if (cType == "D")
			nSLEType = SLEType.Date;
		else
			throw new ApplicationException("Error - Invalid datatype passed");
	}

	public XSharp.__Usual Transform(string cValue)
	{
		string cTemp;
		string cTempOld;
		bool lScience;

		if (cPicture == null)
		{
			if (nSLEType == SLEType.Numeric)
			{
				// Length 10 with no decimals gives ten 9s. Length 12 with 2 decimals gives nine
				// 9s, a point and two 9s, since the point takes a place.
				if (nDecimals == 0)
					cTemp = rightSLE_WPF.Functions.Transform((double)XSharp.RT.Functions.Val(cValue), XSharp.Core.Functions.Replicate("9", (uint)nLength));
				else
					cTemp = rightSLE_WPF.Functions.Transform((double)XSharp.RT.Functions.Val(cValue), XSharp.Core.Functions.Replicate("9", (uint)(nLength - nDecimals - 1)) + "." + XSharp.Core.Functions.Replicate("9", (uint)nDecimals));
				// A leading '*' marks overflow, and the raw input replaces it when it fits
				// nLength. Length 5 with "123456" overflows and the input is six characters long,
				// so "*****" is returned.
				if (XSharp.Core.Functions.SubStr3(cTemp, 1, 1) == "*")
				{
					lScience = XSharp.Core.Functions.SetScience(true);
					cTempOld = cValue.ToString();
					XSharp.Core.Functions.SetScience(lScience);

					// If the number doesn't fit, try stripping leading blanks out
					if (cTempOld.Length > nLength)
					{
						cTempOld = cTempOld.Trim();

						// If it still doesn't fit we have overflow and the asterisks stay
						if (cTempOld.Length <= nLength)
							cTemp = XSharp.Core.Functions.Left(cTempOld, (uint)nLength);
					}
					else
						cTemp = cTempOld;
				}
				cValue = cTemp;
			}
			else if (cValue == null)		// Nulled out.
				cValue = "";
			else
				cValue = cValue.ToString();
		}
		else if (nSLEType == SLEType.Numeric)
			cValue = rightSLE_WPF.Functions.Transform((double)XSharp.RT.Functions.Val(cValue), cPicture);	// as a number, not as text
		else
			cValue = rightSLE_WPF.Functions.Transform(cValue, cPicture);
		// With a picture set, date and logic specs reach here through the string overload, so
		// their text is masked, not read as a date or logical.
		return cValue;
	}

	/// <summary>
	/// Unformat gets the text, the picture and the letter for the spec's type. Null text gives an
	/// empty string, and a type outside the four leaves the default __Usual.
	/// </summary>
	public XSharp.__Usual Val(string cString)
	{
		XSharp.__Usual xResult = default(XSharp.__Usual);
		string cType;

		if (cString != null)
		{
			if (nSLEType == SLEType.Numeric)
			{
				cType	= "N";
				xResult = XSharp.RT.Functions.Unformat(cString, cPicture, cType);
			}
			else if (nSLEType == SLEType.Date)
			{
				cType	= "D";
				xResult = XSharp.RT.Functions.Unformat(cString, cPicture, cType);
			}
			else if (nSLEType == SLEType.Logic)
			{
				cType	= "L";
				xResult = XSharp.RT.Functions.Unformat(cString, cPicture, cType);
			}
			else if (nSLEType == SLEType.Character)
			{
				cType	= "C";
				xResult = XSharp.RT.Functions.Unformat(cString, cPicture, cType);
			}
		}
		else
			xResult = "";
		return xResult;
	}
}
}
