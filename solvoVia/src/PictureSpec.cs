/*
 * Describes how a field's value is typed and shown: a data type, a length, a number of decimals
 * and an optional picture. Constructors take the type as a one-letter code through SetDataType or
 * as an SLEType, and each one that sets a type refuses Numeric or Character without a non-zero
 * length. Transform turns a value into display text, by the picture when one is set, otherwise by
 * a run of 9s built from the length and decimals. Val turns display text back into a typed value
 * with Unformat. The small subclasses at the end are presets of type, length, decimals and
 * picture.
 */
using System;
using XSharp;
using Core = XSharp.Core;
using XSharp.RT;
using VO = XSharp.RT.Functions;

namespace solvoVia {
	public class PictureSpec {
		protected SLEType nSLEType;
		protected int nLength;
		protected int nDecimals;
		protected string cName = "PictureSpec";
		protected string cPicture;
		public int Decimals {
			get {
				//Returns the Decimals of the Data held by PictureSpec.
				return(nDecimals);
			}
			// Only a Numeric spec takes decimals; any other type throws, so set Type before
			// Decimals.
			set {
				//Sets the Decimals for the data.
				if (nSLEType == SLEType.Numeric) {
					nDecimals = value;
				} else {
					 throw new System.ApplicationException("Decimals not valid for a non numeric SLE");
				}
			}
		}
		public int Length {
			get {
				return(nLength);
			}
			set {
				// The check reads the current type, so a length set before Type is not checked;
				// types other than Numeric and Character accept zero.
				if ((nSLEType == SLEType.Numeric || nSLEType == SLEType.Character) && value == 0) {
					 throw new System.ApplicationException("Error - Length > 0 Required");
				} else {
					nLength = value;
				}
			}
		}
		public string Name {
			get { return(cName); }
			set {
				//Set SLE Name.
				cName = value;
			}
		}
		public string Picture {
			get { return cPicture; }
			set {
				cPicture = value;
			}
		}
		public SLEType Type {
			set {
				nSLEType = value;
			}
			get {
				return nSLEType;
			}
		}
		public PictureSpec() {
		}
		/// <summary>
		/// Without a length, only Logic and Date are accepted; an unknown code has already thrown
		/// in SetDataType.
		/// </summary>
		public PictureSpec(string cDataType) {
			SetDataType(cDataType);
			if (nSLEType == SLEType.Numeric || nSLEType == SLEType.Character) {
				 throw new System.ApplicationException("Error - Length Required");
			}
		}
		public PictureSpec(string cDataType, int nDataLength) {
			//Set Formatspec for SLE Class.
			this.SetDataType(cDataType);
			nLength = nDataLength;
			if ((nSLEType == SLEType.Numeric || nSLEType == SLEType.Character) && nLength == 0) {
				 throw new System.ApplicationException("Error - Length > 0 Required");
			}
			nDecimals = 0;
		}
		public PictureSpec(string cDataType, int nDataLength, int nDecimalLength) {
			//Set Formatspec for SLE Class.
			this.SetDataType(cDataType);
			nLength = nDataLength;
			if ((nSLEType == SLEType.Numeric || nSLEType == SLEType.Character) && nLength == 0) {
				 throw new System.ApplicationException("Error - Length > 0 Required");
			}
			nDecimals = nDecimalLength;
		}
		public PictureSpec(SLEType nDataType) {
			//Set Formatspec for SLE Class.
			nSLEType = nDataType;
			if (nSLEType == SLEType.Numeric || nSLEType == SLEType.Character) {
				 throw new System.ApplicationException("Error - Length Required");
			}
		}
		public PictureSpec(SLEType nDataType, int nDataLength) {
			//Set Formatspec for SLE Class.
			nSLEType = nDataType;
			nLength = nDataLength;
			if ((nSLEType == SLEType.Numeric || nSLEType == SLEType.Character) && nLength == 0) {
				 throw new System.ApplicationException("Error - Length > 0 Required");
			}
			nDecimals = 0;
		}
		public PictureSpec(SLEType nDataType, int nDataLength, int nDecimalLength) {
			//Set Formatspec for SLE Class.
			nSLEType = nDataType;
			nLength = nDataLength;
			if ((nSLEType == SLEType.Numeric || nSLEType == SLEType.Character) && nLength == 0) {
				 throw new System.ApplicationException("Error - Length > 0 Required");
			}
			nDecimals = nDecimalLength;
		}
		/// <summary>
		/// Codes are upper-cased first: "C" and "M" give Character, "N" and "F" Numeric, "L" Logic
		/// and "D" Date. Any other code throws and leaves the type as it was.
		/// </summary>
		public void SetDataType(string cDataType) {
			string cType = Core.Functions.Upper(cDataType);
			if (cType == "C" || cType == "M") {
				nSLEType = SLEType.Character;
			} else if (cType == "N" || cType == "F") {
				nSLEType = SLEType.Numeric;
			}	else if (cType == "L") {
				nSLEType = SLEType.Logic;
			} else if (cType == "D") {
				nSLEType = SLEType.Date;
			} else {
				throw new System.ApplicationException("Error - Invalid datatype passed");
			}
		}
		public string Transform(string cValue) {
			//Formats passed data to type
			string cRetVal;

			if (cPicture == null) {
				if (nSLEType == SLEType.Numeric) {
					if (nDecimals == 0) {
						// With no decimals the picture is all 9s, one per length unit: length 10
						// gives "9999999999".
						cRetVal = rightSLElib.Functions.Transform((double)VO.Val(cValue), Core.Functions.Replicate("9", (uint)(nLength)));
					} else {
						// The point takes one position, so length 12 with 2 decimals gives nine
						// 9s, ".", then "99", 12 characters in all.
						cRetVal = rightSLElib.Functions.Transform((double)VO.Val(cValue), Core.Functions.Replicate("9", (uint)(nLength - nDecimals - 1)) + "." + Core.Functions.Replicate("9", (uint)(nDecimals)));
					}
					// Formatted text that starts with "*" is replaced by the raw value when that
					// fits in nLength, trimmed first if it is longer. A value that is still too
					// long after trimming keeps the "*" text.
					if (Core.Functions.SubStr3(cRetVal, 1, 1) == "*") {
						bool lSetting = Core.Functions.SetScience(true);
						string cTempValue = cValue.ToString();
						Core.Functions.SetScience(lSetting);
						if (cTempValue.Length > nLength) {
							cTempValue = cTempValue.Trim();
							if (cTempValue.Length <= nLength) {
								cRetVal = Core.Functions.Left(cTempValue, (uint)(nLength));
							}
  	          } else {
							cRetVal = cTempValue;
  	          }
					}
				} else if (cValue == null) {
  	        cRetVal = "";
				} else {
					cRetVal = cValue.ToString();
				}
			} else if (nSLEType == SLEType.Numeric) {
				// A numeric value is formatted as a number, not as text.
				cRetVal = rightSLElib.Functions.Transform((double)VO.Val(cValue), cPicture);
			} else {
				// Non-numeric values are formatted as text by the picture.
				cRetVal = rightSLElib.Functions.Transform(cValue, cPicture);
			}
			return(cRetVal);
		}
		/// <summary>
		/// Each of the four types is unformatted with its own type letter and the picture. A null
		/// string gives an empty string, and any other SLEType returns the default __Usual.
		/// </summary>
		public __Usual Val(string cString) {
			__Usual xRetVal = default(__Usual);
			if (cString != null) {
				string cDataType;
				if (nSLEType == SLEType.Numeric) {
					cDataType = "N";
					xRetVal = VO.Unformat(cString, cPicture, cDataType);
				} else if (nSLEType == SLEType.Date) {
					cDataType = "D";
					xRetVal = VO.Unformat(cString, cPicture, cDataType);
				} else if (nSLEType == SLEType.Logic) {
					cDataType = "L";
					xRetVal = VO.Unformat(cString, cPicture, cDataType);
				} else if (nSLEType == SLEType.Character) {
					cDataType = "C";
					xRetVal = VO.Unformat(cString, cPicture, cDataType);
				}
			} else {
				xRetVal = ("");
			}
      return(xRetVal);
		}
		public string TypeasString {
			get {
				string cDataType;
				try {
					if (nSLEType == SLEType.Numeric) {
  	        cDataType = "N";
					} else if (nSLEType == SLEType.Character) {
						cDataType = "C";
					} else if (nSLEType == SLEType.Date) {
  	        cDataType = "D";
					} else if (nSLEType == SLEType.Logic) {
  	        cDataType = "L";
					} else {
						// Any type outside the four is reported as "C".
						cDataType = "C";
					}
				} catch (NullReferenceException) {
					cDataType = "U";
				}
				return cDataType;
			}
		}
	}
	public class DateFS : PictureSpec {
		public DateFS() : base("D") {
			Name = "DateFS";
		}
  }
	public class IntegerFS : PictureSpec {
		public IntegerFS() : base("N", 10, 0) {
			Name = "IntegerFS";
			// The picture is 10 characters, the same as the length, and two of them are group
			// separators.
			Picture = "99,999,999";
		}
	}
	public class LogicFS : PictureSpec {
		public LogicFS() : base("L", 1) {
			Name = "LogicFS";
		}
	}
	public class MoneyFS : PictureSpec {
		public MoneyFS(int nLength, int nDec) : base("N", nLength, nDec) {
			Name = "MoneyFS";
		}
  }
	public class NumberFS : PictureSpec {
		public NumberFS() : base("N", 12, 2) {
			Name = "NumberFS";
			// The picture is 12 characters, which matches the length of 12 with 2 decimals.
			Picture = "9,999,999.99";
		}
  }
	public class StringFS : PictureSpec {
		public StringFS(int nLength) : base("C", nLength) {
			Name = "StringFS";
  	}
  }
}
