using VO = XSharp.RT.Functions;
using System;
using XSharp;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;

namespace solvoVia {
	/// <summary>
	/// Base text box. It places the caret on focus, turns Enter and arrow keys into focus moves,
	/// handles clipboard keys and can show a side button.
	/// </summary>
	public class rightSLE : SLE {
		private const uint EM_SETSEL = 177;
		private const uint SPI_GETWORKAREA = 48;
		protected SLEButton oPB;
		protected object oOwner;
		protected string cTemplateChar;
		protected int nLastPosition;
		protected string cDecSep;
		protected string cThousSep;
		protected string cCurSymbol;
		public rightSLE() {
			// Separators and the currency symbol come from the current culture, as in EditMask.
			System.Globalization.NumberFormatInfo oNumberFormat = System.Globalization.NumberFormatInfo.CurrentInfo;
			cDecSep = oNumberFormat.NumberDecimalSeparator;
			cThousSep = oNumberFormat.NumberGroupSeparator;
			cCurSymbol = oNumberFormat.CurrencySymbol;
			cTemplateChar = cThousSep + cCurSymbol + "()$ ";
			this.ContextMenu = new ContextMenu();
			this.AddMenuItems(CutCopyMenuClick, rightSLEStrings.Cut, rightSLEStrings.Copy, rightSLEStrings.Paste, rightSLEStrings.Undo);
		}
		/// <summary>
		/// Adds items with these captions to the context menu, each clicking through oHandler.
		/// </summary>
		protected void AddMenuItems(EventHandler oHandler, params string[] aCaptions) {
			foreach (string cCaption in aCaptions) {
				MenuItem oItem = new MenuItem();
				oItem.Text = cCaption;
				oItem.Click += oHandler;
				this.ContextMenu.MenuItems.Add(oItem);
			}
		}
		/// <summary>
		/// Menu captions are matched against rightSLEStrings case-insensitively.
		/// </summary>
		public void CutCopyMenuClick(Object o, EventArgs e) {
			//Handles Menu choices for Cut/Copy/Paste Generic class only
			try {
				System.Windows.Forms.MenuItem oMenu = (MenuItem)o;
				string cMenu = oMenu.Text.ToUpper();
				if (cMenu == rightSLEStrings.Cut.ToUpper()) {
					this.CutText();
				} else if (cMenu == rightSLEStrings.Copy.ToUpper()) {
					this.Copy();
				} else if (cMenu == rightSLEStrings.Paste.ToUpper()) {
					this.PasteText();
				} else if (cMenu == rightSLEStrings.Undo.ToUpper()) {
					this.UndoText();
				}
			} catch {
			}
		}
		/// <summary>
		/// With a mask, the clipboard text goes in at the caret as if it were typed, so the mask
		/// places each character in its slot and skips the literals; a selection is replaced. In
		/// numeric fields the decimal separator moves on to the decimals, as the decimal key does.
		/// </summary>
		protected void PasteText() {
			if (oEditString == null || this.ReadOnly) {
				base.Paste();
				return;
			}
			foreach (char cChar in Clipboard.GetText()) {
				// As OnKeyDown and OnKeyPress do for each key: the selection is saved, a caret at
				// the start moves to the first slot, and control characters are left out.
				this.nSelectionStart = this.SelectionStart;
				this.nSelectionLength = this.SelectionLength;
				if (this.SelectionStart == 0) {
					oEditString.TestFirstChar();
				}
				if (! char.IsControl(cChar)) {
					oEditString.ProcessKeyEvent(cChar, false);
				}
			}
		}
		/// <summary>
		/// With a mask, the selection is copied and then removed through the mask, as the Delete
		/// key removes it, so the literals stay in their places and the caret stays at the cut.
		/// </summary>
		protected void CutText() {
			if (oEditString == null || this.ReadOnly || this.SelectionLength == 0) {
				this.Cut();
				return;
			}
			this.Copy();
			this.nSelectionStart = this.SelectionStart;
			this.nSelectionLength = this.SelectionLength;
			string cOldText = this.Text;
			oEditString.ProcessKeyEvent((int)Keys.Delete, true);
			// The text box takes the new text as one replacement of the old, so that its Undo
			// gives the text from before the cut back.
			string cNewText = this.Text;
			int nCaret = this.SelectionStart;
			this.SetText(cOldText);
			this.SelectAll();
			this.Paste(cNewText);
			this.SetText(cNewText);
			this.SelectionStart = nCaret;
		}
		/// <summary>
		/// The text box gives back an earlier formatted text and the edit string is reloaded from
		/// it. The mask takes an @R value without its literals, so Unformat takes them out first.
		/// </summary>
		protected void UndoText() {
			this.Undo();
			if (oEditString != null) {
				string cNewValue = this.Text;
				if (oEditString.TYPE != SLEType.Numeric) {
					cNewValue = (string)VO.Unformat(cNewValue, oEditString.Picture, "C");
				}
				oEditString.Text = cNewValue;
			}
		}
		/// <summary>
		/// The button follows the field to its parent as a sibling so it can sit beside the field,
		/// and leaves with it when the field is removed. Design mode skips this.
		/// </summary>
		protected override void OnParentChanged(System.EventArgs e) {
			if (! this.DesignMode) {
				if (oPB != null) {
					oPB.Parent = this.Parent;
				}
			}
			base.OnParentChanged(e);
		}
		/// <summary>
		/// The side button always mirrors the field's enabled state outside design mode.
		/// </summary>
		protected override void OnEnabledChanged(System.EventArgs e) {
			if (! this.DesignMode) {
				if (oPB != null) {
					oPB.Enabled = this.Enabled;
				}
			}
			base.OnEnabledChanged(e);
		}
		protected override void OnVisibleChanged(System.EventArgs e) {
			if (! this.DesignMode) {
				if (oPB != null) {
					oPB.Visible = this.Visible;
				}
			}
			base.OnVisibleChanged(e);
		}
		/// <summary>
		/// Each branch sets the selection directly and also posts EM_SETSEL. The posted message is
		/// processed after the focus messages already queued, so its position is the one that
		/// holds.
		/// </summary>
		protected override void OnGotFocus(System.EventArgs e) {
			base.OnGotFocus(e);
			// A number that @B left-justifies is shown right-aligned while the caret is in it.
			if (oEditString != null && oEditString.LeftJustified) {
				oEditString.Text = this.Text;
			}

			focusBehavior nfocusHandling = this.EffectiveSelectionOnFocus;
			int nLength = this.Text.Length;
			int nSelect;
			switch (nfocusHandling) {
				case focusBehavior.All:
					this.SelectAll();
					rightSLElib.Functions.PostMessage(this.Handle, EM_SETSEL, 0, nLength);
					break;
				case focusBehavior.Home:
					this.SelectionStart = 0;
					// Edit positions are 1-based. The first editable position is found and reduced
					// by one to give a caret index; if position 1 is a literal and 2 is editable,
					// the caret goes to index 1.
					if (oEditString != null) {
						nSelect = 1;
						if (! oEditString.IsEditPos(nSelect)) {
							nSelect = oEditString.NextEditPos(nSelect);
						}
						nSelect = nSelect - 1;
					} else {
						nSelect = 0;
					}
					rightSLElib.Functions.PostMessage(this.Handle, EM_SETSEL, (uint)nSelect, nSelect);
					break;
				case focusBehavior.End:
					this.SelectionStart = nLength;
					rightSLElib.Functions.PostMessage(Handle, EM_SETSEL, (uint)nLength, nLength);
					break;
				case focusBehavior.Trimmed:
					nLength = this.Text.TrimEnd().Length;
					this.SelectionStart = 0;
					this.SelectionLength = nLength;
					rightSLElib.Functions.PostMessage(Handle, EM_SETSEL, 0, nLength);
					break;
				// For numeric types the caret goes to index DecimalPos - 1, just before the point.
				// With no decimal position it goes to the end of the trimmed text.
				case focusBehavior.Numeric:
					if (oEditString != null) {
						if (oEditString.TYPE == SLEType.Numeric) {
							nSelect = oEditString.DecimalPos - 1;
							if (nSelect < 0) {
								nSelect = this.Text.TrimEnd().Length;
							}
							this.SelectionStart = nSelect;
						} else {
							nSelect = 1;
							if (! oEditString.IsEditPos(nSelect)) {
								nSelect = oEditString.NextEditPos(nSelect);
							}
							nSelect = nSelect - 1;
						}
					} else {
						nSelect = 1;
					}
					rightSLElib.Functions.PostMessage(Handle, EM_SETSEL, (uint)nSelect, nSelect);
					break;
				// Restores the caret saved in OnLostFocus, moved forward to the next editable
				// position when needed.
				case focusBehavior.RememberLast:
					if (oEditString != null) {
						nSelect = nLastPosition + 1;
						if (! oEditString.IsEditPos(nSelect)) {
							nSelect = oEditString.NextEditPos(nSelect);
						}
						nSelect = nSelect - 1;
					} else {
						nSelect = this.nLastPosition;
					}
					rightSLElib.Functions.PostMessage(Handle, EM_SETSEL, (uint)nSelect, nSelect);
					break;
			}
		}
		protected override void OnLostFocus(System.EventArgs e) {
			base.OnLostFocus(e);
			// Saved for the RememberLast focus behavior.
			nLastPosition = this.SelectionStart;
			if (oEditString != null && oEditString.LeftJustified) {
				oEditString.Text = this.Text;
			}
		}
		/// <summary>
		/// For Enter, Process runs HandleEnterKey and consumes the key, IgnoreAndSendOn lets it
		/// through, and every other setting swallows it.
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e) {
			char ch = e.KeyChar;
			if (ch == '\r') {
				if (this.EffectiveProcessEnter == KeyHandling.Process) {
					this.HandleEnterKey();
					e.Handled = true;
				} else if (this.EffectiveProcessEnter == KeyHandling.IgnoreAndSendOn) {
					e.Handled = false;
				} else {
					e.Handled = true;
				}
			}
			if (! e.Handled) {
				base.OnKeyPress(e);
			}
		}
		/// <summary>
		/// Up and Down are consumed only when arrows are set to Process, and otherwise return
		/// false. Left, Right, Home and End are consumed only if the edit string handles them.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
			bool lReturn = false;
			if (keyData == Keys.Down | keyData == Keys.Up) {
				if (this.EffectiveProcessArrow == KeyHandling.Process) {
					this.HandleArrowKey(keyData);
					lReturn = true;
				}
			} else {
				switch (keyData) {
					case Keys.Left:
					case Keys.Right:
					case Keys.Home:
					case Keys.End:
						int nKey = (int)keyData;
						if (oEditString != null) {
							lReturn = oEditString.ProcessKeyEvent( nKey, true);
						} else {
							lReturn = false;
						}
						break;
					// Clipboard and undo keys are handled here so the edit string can take the
					// change through the mask, or be reloaded from the text the undo gave back.
					case Keys.C | Keys.Control:
						this.Copy();
						lReturn = true;
						break;
					case Keys.V | Keys.Control:
						this.PasteText();
						lReturn = true;
						break;
					case Keys.X | Keys.Control:
						this.CutText();
						lReturn = true;
						break;
					case Keys.Z | Keys.Control:
						this.UndoText();
						lReturn = true;
						break;
					default:
						lReturn = base.ProcessCmdKey(ref msg, keyData);
						break;
				}
			}
			return lReturn;
		}
		public virtual void HandleButton() {
		}
		/// <summary>
		/// CustomBitmap loads "&lt;name&gt;.bmp" by a relative path, so it resolves against the
		/// current directory. Otherwise the image comes from the embedded Resources. The button
		/// takes the image's size.
		/// </summary>
		protected void AssignImage(string cImage) {
			System.Resources.ResourceManager oResMgr;
			Image oImage;
			string cImageName = "";;
			try {
				if (this.EffectiveBitmapHandling == ImageHandling.CustomBitmap) {
					cImageName = cImage.TrimEnd() + ".bmp";
					oImage = System.Drawing.Image.FromFile(cImageName);
				} else {
					oResMgr = new System.Resources.ResourceManager("solvoVia.Properties.Resources", Assembly.GetExecutingAssembly());
					cImageName = cImage.TrimEnd();
					oImage = (System.Drawing.Image)oResMgr.GetObject(cImageName);
				}

				oPB = new SLEButton(this);
				oPB.BackgroundImage = oImage;
				oPB.TabStop = false;
				oPB.Width = oImage.Size.Width;
				oPB.Height = oImage.Size.Height;
			} catch (System.IO.FileNotFoundException) {
				System.Windows.Forms.MessageBox.Show("Error - " + cImageName + " was not found in the application's directory");
			}
		}
		/// <summary>
		/// Strips formatting, parses as double, multiplies and reformats with the picture.
		/// Unparsable text counts as 0; "1,234.50" with nMult 100 gives 123450, formatted.
		/// </summary>
		public string SetField(string cText, int nMult) {
			string cRetVal;
			string cEditString = this.RemoveFormatting(cText);
			double nTemp;
			if (!double.TryParse(cEditString, out nTemp)) nTemp = 0;
			if (oEditString != null) {
				cRetVal = rightSLElib.Functions.Transform((nTemp * nMult), this.oEditString.Picture);
	    } else {
				cRetVal = (nTemp * nMult).ToString();
			}
			return cRetVal;
		}
		/// <summary>
		/// Keeps only digits and the decimal separator, excluding characters in cTemplateChar. Text
		/// with no thousands separator but a ':' only loses its colons: "1,234.50" gives "1234.50",
		/// and "12:30" gives "1230".
		/// </summary>
		public string RemoveFormatting(string cText) {
			//Removes Punctuation only, returning numeric strings for other Data Types.
			string cRetVal;
			string cOldString, cNewString, c1;
			int i, iLen;
			if (cText.IndexOf(this.cThousSep) > -1) {
				cNewString = "";
				iLen = cText.Length;
				i = 0;
				while (!(i > iLen - 1)) {
					c1 = cText.Substring(i, 1);
					if (this.cTemplateChar.IndexOf(c1) < 0) {
						if (char.IsDigit(c1, 0) || c1 == this.cDecSep) {
							cNewString = cNewString + c1;
						}
					}
					i = i + 1;
				}
			} else if (cText.IndexOf(":") > -1) {
				cNewString = "";
				iLen = cText.Length;
				i = 0;
				while (!(i > iLen - 1)) {
					c1 = cText.Substring(i, 1);
					if (cText.Substring(i, 1) != ":") {
						cNewString = cNewString + c1;
					}
					i = i + 1;
				}
			} else {
				cNewString = "";
				iLen = cText.Length;
				i = 0;
				while (!(i > iLen - 1)) {
					c1 = cText.Substring(i, 1);
					if (this.cTemplateChar.IndexOf(c1) < 0) {
						if (char.IsDigit(c1, 0) || c1 == this.cDecSep) {
							cNewString = cNewString + c1;
						}
					}
					i = i + 1;
				}
			}
			cRetVal = cNewString;
			return (cRetVal);
		}
		/// <summary>
		/// Places the popup in screen coordinates: below the field, or above it when it would pass
		/// the work-area bottom. With the field top at 700 and a popup height of 200 against a
		/// bottom of 860, 698 + 200 &gt; 860, so the popup top is 498.
		/// </summary>
		public void SetOrigin(Form oDW) {
			global::rightSLE.Internal.winRect	oTRect;
  		global::rightSLE.Internal.winRect	oPRect;
			oPRect = new global::rightSLE.Internal.winRect();
			oTRect = new global::rightSLE.Internal.winRect();

			rightSLElib.Functions.GetWindowRect(this.Handle, ref oPRect);
			int nRHoriz;
			int nTHoriz = oPRect.Bottom + 2;
			nRHoriz = oPRect.Top - 2;
			int nRVert = oPRect.Left + 2;
			rightSLElib.Functions.SystemParametersInfo(SPI_GETWORKAREA, 0, ref oTRect, 0);
			int nRow, nCol;
			//        Check Vertical    				    Check Horizontal
			int nHeight = oDW.Size.Height;
			int nWidth = oDW.Size.Width;
			if ((nRHoriz + nHeight) > (oTRect.Bottom) ) {
				nCol = (oPRect.Top - 2) - nHeight;
			} else {
				nCol = (oPRect.Top + 2) + this.Size.Height;
			}
			// When the popup fits neither above nor below, it is pinned against the bottom of the
			// work area.
			if (((nRHoriz - nHeight) < oTRect.Top ) && ((nTHoriz + nHeight) > (oTRect.Bottom )) ) {
			   nCol = ((oTRect.Bottom - 2) - this.Size.Height) - nHeight;
			}

			// The popup is left-aligned with the field unless it would pass the right edge, in
			// which case its right side lines up with the field's.
			if ((nRVert + nWidth) > oTRect.Right ) {
	   		nRow = (oPRect.Right - 2) - nWidth;
		  } else {
	   		nRow = oPRect.Left + 2;
			}
			oDW.Location = new System.Drawing.Point(this.Location.X, this.Location.Y - oDW.Size.Height);
			rightSLElib.Functions.MoveWindow(oDW.Handle, nRow, nCol, nWidth, nHeight, true);
		}
		/// <summary>
		/// Enter moves focus to the next control by sending Tab. An Up arrow sends Shift+Tab.
		/// </summary>
		public virtual void HandleEnterKey() {
			System.Windows.Forms.SendKeys.Send("{TAB}");
		}
		public virtual void HandleArrowKey(Keys KeyData) {
			if (KeyData == Keys.Up) {
				System.Windows.Forms.SendKeys.Send("+{TAB}");
			} else if (KeyData == Keys.Down) {
				System.Windows.Forms.SendKeys.Send("{TAB}");
			}
		}
		/// <summary>
		/// With an edit string its IsEmpty decides. Otherwise text that is only whitespace counts
		/// as empty.
		/// </summary>
		[System.ComponentModel.Browsable ( false )]
		public bool Empty {
			get {
				bool lRetVal = false;
				if (oEditString == null) {
					lRetVal = this.Text.Trim().Length == 0;
				} else {
					lRetVal = oEditString.IsEmpty;
				}
				return (lRetVal);
			}
		}
		public ImageHandling CustomBitmapHandling  {
			get { return this.bitmapHandling; }
			set { this.bitmapHandling = value; }
		}
		public overwriteBehavior Overwrite {
			get { return this.overwriteHandling; }
			set {
				this.overwriteHandling = value;
				if (oEditString != null) {
					oEditString.Overwrite = this.EffectiveOverwrite;
				}
			}
		}
		public KeyHandling ProcessEnter  {
			get { return this.EnterHandling; }
			set { this.EnterHandling = value; }
		}
		public KeyHandling ProcessArrow  {
			get { return this.ArrowHandling; }
			set { this.ArrowHandling = value; }
		}
		public scrlModeBehavior scrlMode {
			get { return this.scrlModeHandling; }
			set {
				scrlModeHandling = value;
				if (oEditString != null) {
					oEditString.ScrlMode = this.EffectiveScrlMode;
				}
			}
		}
		public focusBehavior	selectionOnFocus {
			get { return this.focusHandling; }
			set { this.focusHandling = value; }
		}
		/// <summary>
		/// Unknown is stored but never passed to the edit string, and design mode never touches the
		/// edit string.
		/// </summary>
		public SLEType Type {
			get {
				return nSLEType;
			}
			set {
				nSLEType = value;
				if (! this.DesignMode) {
					if (oEditString != null) {
						if (value != SLEType.Unknown) {
							oEditString.TYPE = value;
						}
					}
				}
			}
		}
		[System.ComponentModel.Browsable ( false )]
		public object Owner {
			get	{
				if (! this.DesignMode) {
					oOwner = this.FindForm();
				} else {
					return (null);
				}
				return oOwner;
			}
			set {
				oOwner = value;
			}
		}
		[System.ComponentModel.Browsable ( false )]
		public KeyHandling zSetButton {
			get {
				return KeyHandling.Auto;
			}
			set {
				if (! this.DesignMode) {
					if (oPB != null) {
						int nButHeight;
						int nButWidth;
						int nLeft = this.Left;
						int nTop = this.Top;
						int nWidth = this.Width;
						int nHeight = this.Height;
					 	nButHeight = nHeight;
						nButWidth = oPB.Size.Width;
						System.Drawing.Size oButSize = new Size(nButWidth, nButHeight);
						System.Drawing.Point oButPoint = new System.Drawing.Point(nLeft + (nWidth - nButWidth), nTop);
						oPB.Size = oButSize;
						oPB.Location = oButPoint;
						this.Width = nWidth - nButWidth;
					}
				}
			}
		}
		[System.ComponentModel.Browsable ( false )]
		public string ZeroPad {
			get	{
				string cRetVal = null;
				if (! this.DesignMode) {
					string cBufferString = this.RemoveFormatting(this.Text);
					if (oEditString != null) {
						cRetVal = cBufferString.Trim().PadLeft(oEditString.TemplateLength, Convert.ToChar("0"));
					} else if (Picture != null) {
						cRetVal = cBufferString.Trim().PadLeft(Picture.Length, Convert.ToChar("0"));
					} else {
						cRetVal = Text;
					}
				}
				return (cRetVal);
			}
		}
	}
}
