/*
 * Modal calendar dialog that works for one dateSLE. SetupDlg copies the field's date, first day of
 * the week, date range and holidays into the Calendar. It then probes the owning form by name for
 * three optional callbacks and caches whether each is present. The callbacks pass month, day and
 * holiday events on to the owner, and a non-empty list returned by the owner replaces the
 * Calendar's holidays. DateSelected stores the pick in dSelected, which dateSLE.ShowCalendar reads
 * once ShowDialog returns.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace solvoVia
{
    public class dlgPECalendar : _dlgPECalendar
    {
        /// <summary>
        /// These flags are set only by SetupDlg; while they are false the matching callback does
        /// nothing.
        /// </summary>
        protected Boolean lDayCallback;
        protected Boolean lHolidayRightclick;
        protected Boolean lMonthCallback;
        protected Object oOwner;
        public System.DateTime dSelected;
        public dateSLE oDateSLE;

        public Calendar Calendar
        {
            get { return oCalendar; }
        }

/// <summary>
/// This constructor neither calls SetupDlg nor sets oOwner, so the Calendar keeps its own start
/// values and no callback is forwarded.
/// </summary>
public dlgPECalendar()  {
   
     var oDate = new dateSLE() ; 
     this.oDateSLE = oDate ;
}



/// <summary>
/// This is the only constructor that runs SetupDlg, and oDateSLE and oOwner must be assigned before
/// it runs.
/// </summary>
public dlgPECalendar(Object oOwningForm, dateSLE oDate) {
oDateSLE = oDate ;
oOwner = oOwningForm ;
SetupDlg() ;
}
 
       

        /// <summary>
        /// SetupDlg is not run here, so the Calendar is not initialised from oDate.
        /// </summary>
        public dlgPECalendar(dateSLE oDate) {
          oDateSLE = oDate ;
            
            }
        public void SetupDlg() {
            
            try {
                System.Drawing.Point oPoint;
                System.Drawing.Size oSize;
                Boolean lAlignLeft;
                // If the text does not parse, the exception goes to the catch below. The message
                // is shown and every later setup step is skipped, including the callback probes.
                System.DateTime d = Convert.ToDateTime(this.oDateSLE.Text);
                if (d == (System.DateTime)XSharp.__Date.NullDate()) {
                    d = System.DateTime.Today;
                }
                oPoint = this.oDateSLE.Location;
                oSize = this.oDateSLE.Size;
                lAlignLeft = this.oDateSLE.AlignCalendarLeft;

                if (!lAlignLeft) {
                    oPoint.X = oPoint.X + oSize.Width;
                }

                this.oCalendar.InitDate = d;
                this.oCalendar.FirstDayoftheweek = this.oDateSLE.FirstDayoftheWeek;
                // DateRange is copied only if the field exposes an access by that name and its
                // value is non-null.
                if (XSharp.RT.Functions.IsAccess(this.oDateSLE, "dateRange") && this.oDateSLE.DateRange != null) {
                    this.oCalendar.DateRange = this.oDateSLE.DateRange;
                }
                if (XSharp.RT.Functions.IsAccess(this.oDateSLE, "Holiday") && this.oDateSLE.Holiday != null && this.oDateSLE.Holiday.Count > 0) {
                    this.oCalendar.Holiday = this.oDateSLE.Holiday;
                }
                // Each callback is probed by name on the owner; a missing method, or a null owner,
                // leaves its flag false.
                if (rightSLElib.Functions.CheckMethod(this.oOwner, "onMonthYearMove")) {
                    this.lMonthCallback = true;
                }
                if (rightSLElib.Functions.CheckMethod(this.oOwner, "onHolidayDateRightClick")) {
                    this.lHolidayRightclick = true;
                }
                if (rightSLElib.Functions.CheckMethod(this.oOwner, "onDayMove")) {
                    this.lDayCallback = true;
                }
            } catch (System.Exception e) {
                MessageBox.Show(e.Message);
            }
        }
        /// <summary>
        /// Esc leaves the calendar with no pick, so the field stays as it was.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData) {
            // Closing here never calls DateSelected, so dSelected stays DateTime.MinValue.
            if (keyData == Keys.Escape) {
                this.Close();
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }
        /// <summary>
        /// Only records the pick; the field is updated by ShowCalendar after the dialog closes.
        /// </summary>
        public void DateSelected(System.DateTime dDate) {
            this.dSelected = dDate;
        }
        public void onHolidayDateRightClick(System.DateTime dMouseDate) {
            try {
                if (this.lHolidayRightclick) {
                    // The owner receives this dialog first and then the clicked date.
                    Object[] args = new Object[2];
                    args[0] = this;
                    args[1] = dMouseDate;
                    rightSLElib.Functions.RunDynamicMethod(this.oOwner, "onHolidayDateRightClick", args);
                }
            } catch (System.Exception e) {
                MessageBox.Show(e.Message);
            }
        }
        public void onMonthYearMove (DateTime dNewDate) {
            try {
                if (lMonthCallback) {
                    ArrayList aDates ;
Object[] args = new object[1]  ;
              args[0] = dNewDate ;
// A return value that is not an ArrayList throws InvalidCastException, which is shown as a
// message. A null or empty list keeps the current holidays.
aDates = (ArrayList) rightSLElib.Functions.RunDynamicMethod(oOwner,"onMonthYearMove", args) ;
if (aDates != null)  {
if (aDates.Count > 0) {
oCalendar.Holiday = aDates ;
}
              }
                }
 
            } catch (Exception e) {
            MessageBox.Show(e.Message) ;
            }
        }
        public void onDayMove (DateTime dNewDate) {
            try {
                if (lDayCallback) {
                    ArrayList aDates ;
Object[] args = new object[1]  ;
              args[0] = dNewDate ;
aDates = (ArrayList) rightSLElib.Functions.RunDynamicMethod(oOwner,"onDayMove", args) ;
// As with month moves, the holidays are replaced only when the list is non-empty.
if (aDates != null && aDates.Count > 0) {
oCalendar.Holiday = aDates ;
              }
                }

            } catch (Exception e) {
            MessageBox.Show(e.Message) ;
            }
        }
    }
}
