/*
 * Holds one day for the Calendar control to highlight, with its tooltip and its colour. Dates
 * given as text are parsed with Convert.ToDateTime in the current culture, so unparsable text
 * throws FormatException. Colours given as text go through CreateColorArray. Constructors that
 * take no colour use grey (160,160,160).
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime;
using XSharp.RT;

namespace solvoVia {
	public class Days {
		// This class serves only one purpose. It is a pass through class
		// to allow an array of dates to be highlighted in the Calendar control
		public DateTime DayToHighlight;
		public String ToolTipText;
		public Color Color;
		public Days(String cDate, String cToolTip) {
			this.DayToHighlight = Convert.ToDateTime(cDate);
			this.ToolTipText = cToolTip;
			this.Color = Color.FromArgb(160,160,160);
		}
		public Days(String cDate, String cToolTip, String cColorString) {
			this.DayToHighlight = Convert.ToDateTime(cDate);
			this.ToolTipText = cToolTip;
			ArrayList aColors = this.CreateColorArray(cColorString);
			// The list must hold at least three entries, or the ArrayList indexer throws; entries
			// after the third are ignored. Val turns each entry into a number, and Color.FromArgb
			// throws for any value outside 0 to 255.
			this.Color = Color.FromArgb((Int32)Functions.Val(aColors[0].ToString()),(Int32)Functions.Val(aColors[1].ToString()),(Int32)Functions.Val(aColors[2].ToString()));
		}
		public Days(DateTime dDate, String cToolTip) {
			this.DayToHighlight = dDate;
			this.ToolTipText = cToolTip;
			this.Color = Color.FromArgb(160,160,160);
		}
		public Days(DateTime dDate, String cToolTip, String cColorString) {
			this.DayToHighlight = dDate;
			this.ToolTipText = cToolTip;
			ArrayList aColors = this.CreateColorArray(cColorString);
			this.Color = Color.FromArgb((Int32)Functions.Val(aColors[0].ToString()),(Int32)Functions.Val(aColors[1].ToString()),(Int32)Functions.Val(aColors[2].ToString()));
		}
		public Days(DateTime dDate, String cToolTip, Color oColor) {
			this.DayToHighlight = dDate;
			this.ToolTipText = cToolTip;
			this.Color = oColor;
		}
		/// <summary>
		/// Splits cList at each comma and trims every piece, so "10, 20 ,30" gives "10", "20",
		/// "30". No entry is checked for being a number.
		/// </summary>
		public ArrayList CreateColorArray(String cList) {
			Int32 nPos;
			String cString, cNumber;

			ArrayList atNew = new ArrayList();
			cString = cList;
			// Empty text gives the same grey that the colourless constructors use.
			if (cString.Length == 0) {
				atNew.Add ("160");
				atNew.Add ("160");
				atNew.Add ("160");
				return (atNew);
			}
			nPos = cString.IndexOf(",");
			while (nPos > -1) {
				cNumber = cString.Substring(0,nPos);
				cString = cString.Substring(nPos+1);
				atNew.Add (cNumber.Trim());
				nPos = cString.IndexOf(",");
			}
			// A trailing comma leaves nothing to add here, so "1,2," gives only two entries.
			if (cString.Length > 0) {
				atNew.Add (cString.Trim());
			}
			return (atNew);
		}
	}
}
