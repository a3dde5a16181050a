/*
 * Date entry field built on rightSLE. A context-menu item, a left double-click and the field's
 * button all end in ShowCalendar. ShowCalendar either writes today's date or opens the modal
 * dlgPECalendar, depending on the effective calendar mode. The field only stores the holiday list,
 * date range and first day of the week; the dialog's SetupDlg reads them from it. pbDateSLE adds
 * the button image and, when it has no oEditString, the DateFS field spec that OnParentChanged
 * finishes setting up.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using static XSharp.RT.Functions;
using XSharp;

namespace solvoVia {
	public class dateSLE : rightSLE {
		private CalendarDoubleClickBehavior CalendarModeHandling;
		protected Boolean lAlignCalendarLeft;
		protected ArrayList aCalendarHoliday ;
		protected wmDateRange oDateRange ;
		protected UInt32 nFirstDayOfTheWeek = 1 ;   // Sunday, the Calendar's own default
		public dateSLE() {
			this.AddMenuItems(dateSLEMenuClick, rightSLEStrings.Today, rightSLEStrings.Calendar);
			this.MouseDoubleClick += HandleMouseDoubleClick;
		}


        protected override void OnParentChanged(EventArgs e)   {
            // A field spec added by the class (pbDateSLE's DateFS) is set up once the field is
            // placed, unless a FieldSpec assignment already did it.
            if (this.lFSAddedByClass) {
                this.FieldSpec = null;
            }
            base.OnParentChanged(e) ;
            return;
        }



		public static CalendarDoubleClickBehavior DefaultCalendarMode {
			get { return dateSLE.DefaultCalendarDoubleClickHandling; }
			// Auto is stored as Calendar, so the default is never Auto and EffectiveCalendarMode
			// resolves in one step.
			set { dateSLE.DefaultCalendarDoubleClickHandling = (value == CalendarDoubleClickBehavior.Auto) ? CalendarDoubleClickBehavior.Calendar : value; }
		}
		private static CalendarDoubleClickBehavior DefaultCalendarDoubleClickHandling = CalendarDoubleClickBehavior.Calendar;
		/// <summary>
		/// Both texts are upper-cased, so the match ignores case. Any exception is swallowed,
		/// including one from a sender that is not a MenuItem.
		/// </summary>
		public void dateSLEMenuClick(Object o, EventArgs e) {
			try {
				MenuItem oMenu = (MenuItem)o;
				String cText = oMenu.Text.ToUpper();
				if (cText == rightSLEStrings.Today.ToUpper()) {
					// When oEditString is set, today's date goes through its Text rather than the
					// control's own.
					if (oEditString != null) {
						oEditString.Text = System.DateTime.Today.ToString("d");
					} else {
						this.Text = System.DateTime.Today.ToString("d");
					}
					this.Modified = true;  // as the Today mode: a change, so PostValidate gets called
				} else {
					if (cText == rightSLEStrings.Calendar.ToUpper()) {
						this.HandleButton();
					}
				}
			} catch {
			}
		}
		public override void HandleButton() {
			ShowCalendar();
		}
		public void HandleMouseDoubleClick(Object o, MouseEventArgs e) {
			// Only a left-button double-click opens the calendar.
			if (e.Button == MouseButtons.Left) {
				HandleButton();
			}
		}
		public virtual void ShowCalendar() { 
   dlgPECalendar dlgCalendar = null; 
			try { 
				// Today mode takes effect only when oPB is non-null; otherwise the dialog opens
				// even in Today mode.
				if (oPB != null && this.EffectiveCalendarMode == CalendarDoubleClickBehavior.Today) { 
					this.Text = System.DateTime.Today.ToString("d"); 
					this.Modified = true;  // indicates changes and PostValidate gets called
					return;
					
				} 
				String cText = Text;
				Boolean lModified = this.Modified;
				DateTime dtParse = new DateTime();
				// Unparsable text is replaced by today so the dialog can start from a valid date;
				// cText and lModified keep the old state for restoring.
				Boolean lTodayFill = ! System.DateTime.TryParse(this.Text,out dtParse);
				if (lTodayFill)  { 
				this.Text = System.DateTime.Today.ToString("d"); 
				Modified = true;
				} 

				// The dialog's constructor calls SetupDlg, which reads this.Text at once, so the
				// today fill has to come first.
				dlgCalendar = new dlgPECalendar(this.Owner, this);
				this.SetOrigin(dlgCalendar);
				dlgCalendar.ShowDialog();
				// A dialog closed with Esc or with no pick leaves dSelected at its default,
				// DateTime.MinValue, which this check rejects.
				if (!Empty(dlgCalendar.dSelected) && (dlgCalendar.dSelected != DateTime.MinValue))  {
					this.Text = dlgCalendar.dSelected.ToString("d");
					// Text whose first character sorts after a blank counts as modified. A short
					// date begins with a digit, so a pick is normally flagged.
					if (string.Compare(this.Text.Substring(0,1)," ") > 0) {
						this.Modified = true;
					} else {
						this.Modified = false;
					}
				} else {
					// With no pick, only the today fallback above is undone.
					if (lTodayFill) {
						this.Text = cText;
						this.Modified = lModified;
					}
				}
				// A form shown with ShowDialog is not disposed when it closes, so it is disposed
				// here.
				dlgCalendar.Dispose();
				this.Focus();
				} catch
			{}
		}
		public Boolean AlignCalendarLeft {
			get {
				return (this.lAlignCalendarLeft);
			}
			set {
				this.lAlignCalendarLeft = value;
			}
		}
		public CalendarDoubleClickBehavior CalendarMode {
			get {
				return (this.CalendarModeHandling);
			}
			set {
				this.CalendarModeHandling = value;
			}
		}
		[Browsable(false)]
		public CalendarDoubleClickBehavior EffectiveCalendarMode {
			get {
				// Auto falls through to the static DefaultCalendarMode.
				return (this.CalendarModeHandling==CalendarDoubleClickBehavior.Auto)?dateSLE.DefaultCalendarMode:this.CalendarModeHandling;
			}
		}
		[Browsable(false)]
		public ArrayList Holiday {
			get {
				return (this.aCalendarHoliday);
			}
			set {
				this.aCalendarHoliday = value;
			}
		}
		[Browsable(false)]
		public wmDateRange DateRange {
			get {
				return (this.oDateRange);
			}
			set {
				this.oDateRange = value;
			}
		}
		[Browsable(false)]
		public UInt32 FirstDayoftheWeek {
			get {
				return (this.nFirstDayOfTheWeek);
			}
			set {
				this.nFirstDayOfTheWeek = value;
			}
		}
	}
	public class pbDateSLE : dateSLE {
		public pbDateSLE() {
			// The calendar image is assigned only when not in design mode.
			if (!(this.DesignMode)) {
				this.AssignImage("rsle_CALUP");
			}
			// The spec name is written to _FieldSpec and flagged, so OnParentChanged completes it
			// later.
			if (this.oEditString == null) {
				this.lFSAddedByClass = true;
				this._FieldSpec = "DateFS";
			}
		}
	}
}
