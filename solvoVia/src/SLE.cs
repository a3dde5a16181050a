using System;
using System.Windows.Forms;
using XSharp;
using static XSharp.RT.Functions;
using static XSharp.Core.Functions;

namespace solvoVia
{
	/// <summary>
	/// <para>The SLE class is a masked edit line. </para>
	/// <para>Use this custom control style to display a box in which users type a fixed number of characters. </para>
	/// <para>For example, you create a Social Security Number box using two masked edit lines with input masks (or pictures) XXX-XX-NNNN and NNNNP, which permit a social security number with hyphens </para>
	/// <para>(for example, 123-45-6789) and with no spaces (for example, 123456789). You can add a picture, set the overwrite mode, and set the selection behavior.</para>
	/// </summary>
	public class SLE : System.Windows.Forms.TextBox
	{
		protected string _FieldSpec;
		protected string _Picture;
		protected SLEType nSLEType;
		protected bool lAutoFocusChange;
		protected EditMask oEditString;
		protected PictureSpec oFieldSpec;
		protected KeyHandling EnterHandling = KeyHandling.Auto;
		protected KeyHandling ArrowHandling = KeyHandling.Auto;
		protected focusBehavior focusHandling = focusBehavior.Auto;
		protected overwriteBehavior overwriteHandling = overwriteBehavior.Auto;
		protected int nSelectionStart;
		protected int nSelectionLength;
		protected scrlModeBehavior scrlModeHandling = scrlModeBehavior.Full;
		protected bool lKeyHandled;
		protected ImageHandling bitmapHandling = ImageHandling.Auto;
		protected bool lFSAddedByClass;

		protected object uValue;
		private bool lFromText;
		public SLE() : base()
		{
			return;
		}
		/// <summary>
		/// Key presses reach this after OnKeyDown; a key that OnKeyDown already consumed is
		/// swallowed here once and the flag is cleared, so it can't be applied twice.
		/// </summary>
		protected override void OnKeyPress(System.Windows.Forms.KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			// The character code is handed to the edit mask, which decides whether the default
			// text box insertion is suppressed.
			int nKeyChar = (int) AscW(e.KeyChar.ToString());
			if (! this.lKeyHandled)
			{
				if (this.oEditString != null)
				{
					if (! this.ReadOnly)
					{
						// With the caret at position zero the mask gets to check the first
						// character before the key is applied; a control character leaves the
						// caret and the selection alone.
						if (this.SelectionStart == 0 && ! char.IsControl(e.KeyChar))
						{
							this.oEditString.TestFirstChar();
						}
						// Control characters (Enter, Esc, Ctrl+letter) are not put into the text;
						// they are left to the text box, which never inserts them either.
						if (! char.IsControl(e.KeyChar) && this.oEditString.ProcessKeyEvent(nKeyChar, false))
						{
							e.Handled = true;
						}
					}
					else
					{
						// A read-only control with a mask swallows every typed character.
						e.Handled = true;
					}
				}
			}
			else
			{
				e.Handled = true;
				this.lKeyHandled = false;
			}
		}
		protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
		{
			base.OnKeyDown(e);
			int nKeyValue = (int) e.KeyCode;
			// The selection is saved before the mask runs, so __SavedCurPos and __SavedCurLen
			// report the state from before the key was applied.
			this.nSelectionStart = this.SelectionStart;
			this.nSelectionLength = this.SelectionLength;
			if (! this.ReadOnly)
			{
				if (this.oEditString != null)
				{
					// Only a caret at position zero is moved; a selection (e.g. for Ctrl+C) stays.
					if (this.SelectionStart == 0 && this.SelectionLength == 0)
					{
						this.oEditString.TestFirstChar();
					}
					// Delete, period and numpad decimal (numeric fields) and backspace go through
					// the mask here because they change the text without passing through the mask
					// as plain characters; elsewhere "." is typed as a character.
					if (((nKeyValue == 46) || (((nKeyValue == 190) || (nKeyValue == 110)) && this.oEditString.TYPE == SLEType.Numeric)) || (nKeyValue == 8))
					{
						// decimal point for separate numpad entry, period for main keyboard
						// del key
						if (this.oEditString.ProcessKeyEvent(nKeyValue, true))
						{
							// backspace and decimal point keys
							if ((nKeyValue == 8) || (nKeyValue == 190) || (nKeyValue == 110))
							{
								// Backspace and the decimal keys also raise a key press, so this
								// flag makes OnKeyPress swallow that follow-up character.
								this.lKeyHandled = true;
							}
							e.Handled = true;
						}
						else
						{
							// If the mask declines the key, the flag is cleared so the next key
							// press is handled normally.
							this.lKeyHandled = false;
						}
					}
				}
			}
			else
			{
				e.Handled = true;
			}
		}
		public virtual void CreateFormattedString(string cPicture, SLEType Type, string DefaultTemplate)
		{
			this.oEditString = new EditMask(this, cPicture, Type, this.EffectiveOverwrite, DefaultTemplate, this.EffectiveScrlMode);
		}
		public PictureSpec GetSetFieldSpec(PictureSpec oFS)
		{
			if (oFS!= null)
			{
				this.oFieldSpec = oFS;
				this.ProcessFS();
			}
			return this.oFieldSpec;
		}
		public void ProcessFS()
		{
			string cPicture = null, cFmt = null;
			SLEType nFSType = this.oFieldSpec.Type;
			if (nFSType == SLEType.Character)
			{
				// A character field is masked as one X per position, capped at 4096.
				cFmt = Replicate("X",(uint) Min((__Usual) this.oFieldSpec.Length, (__Usual) 4096));
			}
			else if (nFSType == SLEType.Logic)
			{
				cFmt = "L";
			}
			else if (nFSType == SLEType.Numeric)
			{
				cFmt = Replicate("#",(uint) Min((__Usual) this.oFieldSpec.Length, (__Usual) 4096));
				if (this.oFieldSpec.Decimals > 0)
				{
					int nWholeLength = this.oFieldSpec.Length - this.oFieldSpec.Decimals;
					// The whole part keeps Length minus Decimals minus one positions, leaving room
					// for the point. For example, Length 8 and Decimals 2 give "#####.##".
					cFmt = XSharp.Core.Functions.Left(cFmt,(uint) (nWholeLength - 1)) + "." + Replicate("#",(uint)this.oFieldSpec.Decimals);
				}
			}
			// An explicit picture wins over the field spec's picture, and dates with neither fall
			// back to "@D". Character and numeric specs with neither are masked by the template
			// built above from their length and decimals. A logic spec with no picture gets no mask.
			if (this.Picture != null)
			{
				cPicture = this.Picture;
			}
			else if (this.oFieldSpec.Picture != null)
			{
				cPicture = this.oFieldSpec.Picture;
			}
			else if (nFSType == SLEType.Date)
			{
				cPicture = "@D";
			}
			else if (nFSType == SLEType.Character || nFSType == SLEType.Numeric)
			{
				cPicture = cFmt;
			}
			if (cPicture != null)
			{
				this.CreateFormattedString(cPicture, nFSType, cFmt);
			}
			// Value is reset to an empty value of the spec's type, and Modified is cleared so the
			// reset doesn't count as a user edit.
			if (nFSType == SLEType.Character)
			{
				this.Value = "";
			}
			else if (nFSType == SLEType.Logic)
			{
				this.Value = false;
			}
			else if (nFSType == SLEType.Numeric)
			{
				if (this.oFieldSpec.Decimals > 0)
				{
					this.Value = 0.0;
				}
				else
				{
					this.Value = 0;
				}
			}
			this.Modified = false;
		}
		public void updateFieldspec(PictureSpec OFS)
		{
			// this creates a class based on the passed fieldspec, overwriting any class passed when the object was created
			// this only works if the class is designed to work this way and probably is not a useful function.
			string OldText;
			// The current text is kept so it can be reapplied after ProcessFS rebuilds the mask. The
			// Text setter goes through the mask, or writes the text when the new spec has none.
			OldText = this.Text;
			this.oFieldSpec = null;
			// Picture is cleared first so ProcessFS takes the picture from the new spec instead of
			// the old mask.
			this.Picture = null;
			this.oFieldSpec = OFS;
			this.ProcessFS();
			this.Text = OldText;
			return;
		}
		/// <summary>
		/// Writes the raw text, bypassing the mask, and then derives Value from it. Numeric values
		/// are unformatted, stripped of spaces and parsed with Val.
		/// </summary>
		public void SetText(string cText)
		{
			base.Text = cText;
			object uEntry = null;
			if (this.Picture != null)
			{
				if (this.oFieldSpec != null)
				{
					if (this.oFieldSpec.Type == SLEType.Numeric)
					{
						string cEntry;
						if (this.oEditString != null)
						{
							cEntry = this.oEditString.RemoveFormatting(cText);
						}
						else
						{
							cEntry = cText;
						}
						cEntry = StrTran((__Usual) cEntry, (__Usual) " ", (__Usual) "");
						// RemoveFormatting drops the minus sign, so it is restored from the text.
						if (Val(cText) < 0) cEntry = "-" + cEntry;
						uEntry = __Usual.ToObject(Val(cEntry));
					}
					else
					{
						string cFieldSpecType = this.oFieldSpec.TypeasString;
						uEntry = __Usual.ToObject(Unformat(cText, this.Picture, cFieldSpecType));
					}
				}
				else
				{
					uEntry = __Usual.ToObject(Unformat(cText, this.Picture, "C"));
				}
			}
			else
			{
				// With no picture, Value holds the plain text string.
				uEntry = this.Text;
			}
			this.uValue = uEntry;

		}
		public bool AutoFocusChange
		{
			get
			{
				return this.lAutoFocusChange;
			}
			set
			{
				this.lAutoFocusChange = value ;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public int __CurPos
		{
			get
			{
				// The position is 1-based: SelectionStart 0 gives 1.
				return this.SelectionStart + 1;
			}

			set
			{
				int nLength = this.Text.Length;
				// A position of zero or below selects the whole text instead of placing the caret.
				if (value > 0)
				{
					this.SelectionStart = value - 1;
					this.SelectionLength = 0;
				}
				else
				{
					this.SelectionStart = 0;
					this.SelectionLength = nLength;
				}
			}
		}
		[System.ComponentModel.Browsable(false)]
		public int __CurLen
		{
			get
			{
				return this.SelectionLength;
			}
		}
		private static KeyHandling DefaultEnterHandling = KeyHandling.Process;
		public static KeyHandling DefaultProcessEnter
		{
			get
			{
				return SLE.DefaultEnterHandling;
			}

			set
			{
				// Auto is never stored as a default, so the Effective properties, which fall back
				// to these defaults, always return a concrete setting.
				if (value == KeyHandling.Auto)
				{
					value = KeyHandling.Process;
				}
				SLE.DefaultEnterHandling = value;
			}
		}
		private static KeyHandling DefaultArrowHandling  = KeyHandling.Process;
		public static KeyHandling DefaultProcessArrow
		{
			get
			{
				return SLE.DefaultArrowHandling;
			}

			set
			{
				if (value == KeyHandling.Auto)
				{
					value = KeyHandling.Process;
				}
				SLE.DefaultArrowHandling = value;
			}
		}
		private static focusBehavior DefaultFocusBehavior = focusBehavior.All;
		public static overwriteBehavior DefaultOverwrite
		{
			get
			{
				return SLE.DefaultOverWriteBehavior;
			}

			set
			{
				if (value == overwriteBehavior.Auto)
				{
					value = overwriteBehavior.Never;
				}
				SLE.DefaultOverWriteBehavior = value;
			}
		}
		/// <summary>
		/// Unlike the other defaults, this one starts as Auto until the setter is used, so
		/// EffectiveOverwrite can return Auto.
		/// </summary>
		private static overwriteBehavior DefaultOverWriteBehavior = overwriteBehavior.Auto;
		private static scrlModeBehavior DefaultScrlModeBehavior = scrlModeBehavior.Full;
		public static scrlModeBehavior DefaultScrlMode
		{
			get
			{
				return SLE.DefaultScrlModeBehavior;
			}

			set
			{
				if (value == scrlModeBehavior.Auto)
				{
					value = scrlModeBehavior.Full;
				}
				SLE.DefaultScrlModeBehavior = value;
			}
		}
		public static focusBehavior DefaultSelectionOnFocus
		{
			get
			{
				return SLE.DefaultFocusBehavior;
			}

			set
			{
				if (value == focusBehavior.Auto)
				{
					value = focusBehavior.Trimmed;
				}
				SLE.DefaultFocusBehavior = value;
			}
		}
		private static ImageHandling DefaultBitmapHandling = ImageHandling.Auto;
		public static ImageHandling DefaultUseInternalBitmaps
		{
			get
			{
				return SLE.DefaultBitmapHandling;
			}

			set
			{
				if (value == ImageHandling.Auto)
				{
					value = ImageHandling.InternalBitMap;
				}
				SLE.DefaultBitmapHandling = value;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public ImageHandling EffectiveBitmapHandling
		{
			get
			{
				ImageHandling ReturnValue;
				if (this.bitmapHandling == ImageHandling.Auto)
				{
					ReturnValue = SLE.DefaultBitmapHandling;
				}
				else
				{
					ReturnValue = this.bitmapHandling;
				}
				return ReturnValue;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public KeyHandling EffectiveProcessEnter
		{
			get
			{
				KeyHandling ReturnValue;
				if (this.EnterHandling == KeyHandling.Auto)
				{
					ReturnValue = SLE.DefaultEnterHandling;
				}
				else
				{
					ReturnValue = this.EnterHandling;
				}
				return ReturnValue;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public KeyHandling EffectiveProcessArrow
		{
			get
			{
				KeyHandling ReturnValue;
				if (this.ArrowHandling == KeyHandling.Auto)
				{
					ReturnValue = SLE.DefaultArrowHandling;
				}
				else
				{
					ReturnValue = this.ArrowHandling;
				}
				return ReturnValue;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public overwriteBehavior EffectiveOverwrite  
		{
			get
			{
				overwriteBehavior ReturnValue;
				if (this.overwriteHandling == overwriteBehavior.Auto)
				{
					ReturnValue = SLE.DefaultOverWriteBehavior;
				}
				else
				{
					ReturnValue = this.overwriteHandling;
				}
				return ReturnValue;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public scrlModeBehavior EffectiveScrlMode
		{
			get
			{
				scrlModeBehavior ReturnValue;
				if (this.scrlModeHandling == scrlModeBehavior.Auto)
				{
					ReturnValue = SLE.DefaultScrlModeBehavior;
				}
				else
				{
					ReturnValue = this.scrlModeHandling;
				}
				return ReturnValue;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public focusBehavior EffectiveSelectionOnFocus
		{
			get
			{
				focusBehavior ReturnValue;
				if (this.focusHandling == focusBehavior.Auto)
				{
					ReturnValue = SLE.DefaultFocusBehavior;
				}
				else
				{
					ReturnValue = this.focusHandling;
				}
				return ReturnValue;
			}
		}
		[System.ComponentModel.Description("The fieldspec contains the name of a PictureSpec class that will be invoked to handle the picture and type of the textbox")]
		public string FieldSpec
		{
			get
			{
				string ReturnValue = null;
				if (this.DesignMode)
				{
					ReturnValue = this._FieldSpec;
				}
				else
				{
					// At run time the name comes from the live spec object. Before one exists, the
					// stored name is only reported when it was added by the class.
					if (this.oFieldSpec == null)
					{
						if (this.lFSAddedByClass)
						{
							ReturnValue = this._FieldSpec;
						}
						else
						{
							ReturnValue = null;
						}
					}
					else
					{
						ReturnValue = this.oFieldSpec.Name;
					}
				}
				return ReturnValue;
			}
			set
			{
				object oFS;
				string cFS = value;
				if (this.DesignMode)
				{
					this._FieldSpec = cFS ;
				}
				else
				{
					// An empty name clears the mask and the spec unless the spec was set up at class
					// level, in which case the stored name is used again.
					if (string.IsNullOrEmpty(cFS) && (! this.lFSAddedByClass))
					{
						this.oEditString = null;
						this.oFieldSpec = null;
					}
					else
					{
						// jump through some hoops, seems to work though!
						// if it is added at the class level we want to set that up first
						if (this.lFSAddedByClass)
						{
							this.lFSAddedByClass = false;
							// if it is a design time add don't bother with the class instantiation it will fail
							if (this.DesignMode)
							{
								this._FieldSpec = cFS ;
							}
							else
							{
								if (string.IsNullOrEmpty(cFS))
								{
									cFS = this._FieldSpec;
								}
								this._FieldSpec = cFS;
								// The spec class is created by name and cast to PictureSpec, so
								// the name must resolve to a PictureSpec type.
								oFS = rightSLElib.Functions.CreateClass(cFS);
								this.oFieldSpec = (PictureSpec) oFS;
								this.oFieldSpec.Name = cFS;
								this.ProcessFS();
							}
						}
						else
						{
							if (string.IsNullOrEmpty(cFS))
							{
								cFS = this._FieldSpec;
							}
							this._FieldSpec = cFS;
							oFS = rightSLElib.Functions.CreateClass(cFS);
							this.oFieldSpec = (PictureSpec) oFS;
							this.oFieldSpec.Name = cFS;
							this.ProcessFS();
						}
					}
				}
			}
		}
		public string Picture
		{
			get
			{
				string ReturnValue = null;
				if (this.DesignMode)
				{
					ReturnValue = this._Picture;
				}
				else if (this.oEditString == null)
				{
					ReturnValue = null;
				}
				else
				{
					ReturnValue = this.oEditString.Picture;
				}
				return ReturnValue;
			}
			set
			{
				string cPicture = value;
				string cText;
				if (this.DesignMode)
				{
					this._Picture = cPicture;
				}
				else
				{
					// Empty pictures are treated as null.
					if (Empty(cPicture))
					{
						cPicture = null;
					}
					if (this.oEditString == null && cPicture != null)
					{
						this.CreateFormattedString(cPicture, this.nSLEType, null);
					}
					else if (cPicture == null && this.oFieldSpec == null)
					{
						this.oEditString = null;
					}
					else if (cPicture != null)
					{
						// The text is read before the picture changes so it can be re-entered
						// through the new mask.
						cText = this.Text;
						this.oEditString.Picture = cPicture;
						this.oEditString.Text = cText;
					}
				}
			}
		}
		[System.ComponentModel.Browsable(false)]
		public int __SavedCurPos
		{
			get
			{
				return this.nSelectionStart + 1;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public int __SavedCurLen
		{
			get
			{
				return this.nSelectionLength;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public object Value
		{
			get
			{
				return this.uValue;
			}

			set
			{
				object xValue = value;
				if (! (xValue == null))
				{
					if (this.oEditString != null)
					{
						// With a mask, the mask's Text setter is responsible for updating the
						// stored value. Null values are ignored.
						this.oEditString.Text = xValue.ToString();
						this.Modified = false;
					}
					else
					{
						// When called from the Text setter, the text has already been written, so
						// it is not set again here, which avoids recursion.
						if (! this.lFromText)
						{
							this.Text = xValue.ToString();
						}
						// Without a mask, Value always becomes a string.
						this.uValue = xValue.ToString();
					}
				}
			}
		}
		public override string Text
		{
			get
			{
				return base.Text;
			}

			// At run time, text goes through the mask when there is one so the displayed
			// formatting stays intact. Null or empty input clears both the text and Value.
			set
			{
				EditMask oEditMask;

				// using this for the textbox will prevent it from changing the displayed mask,
				// this saves a lot of grief but something will have to be done if someone wants to use the .text method
				// to set the textbox.  Might also want to check for the case where the slestring doesn't exist but there
				// is a fieldspec.

				if (this.DesignMode)
				{
					base.Text = value ;
				}
				else
				{
					// This flag tells the Value setter not to write the text back while this
					// setter is running.
					this.lFromText = true;

					if (! string.IsNullOrEmpty(value))
					{
						// This branch always holds, because empty input was already routed to the
						// else branch.
						if (value.Length > 0)
						{
							oEditMask = this.oEditString;
							if (oEditMask != null)
							{
								oEditMask.Text = value.ToString();
								this.Modified = false;
							}
							else
							{
								base.Text = value.ToString();
								this.Value = value.ToString();
							}
						}
						else
						{
							oEditMask = this.oEditString;
							if (oEditMask != null)
							{
								oEditMask.Text = string.Empty;
								this.Modified = false;
							}
							else
							{
								base.Text = string.Empty;
								this.Value = string.Empty;
							}
						}
					}
					else
					{
						base.Text = string.Empty;
						this.Value = string.Empty;
					}

					this.lFromText = false;
				}
			}
		}
	}

}
