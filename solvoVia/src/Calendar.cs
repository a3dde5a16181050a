/*
 * Draws a month calendar as a user control and lets the user move the selected day with keys and
 * the mouse. OnParentChanged computes the layout once: a 25-pixel header, then a grid of seven
 * columns and rows liHeight/7 high, with the first row holding weekday names. Painting, hit
 * testing and highlighting all share that layout. Every drawing method paints through the
 * oGraphics field, so a caller must set it first: OnPaint uses the paint surface, and moves create
 * a window Graphics and dispose it afterwards. The hosting form is called back by name when it has
 * methods such as onDayMove, onMonthYearMove, onHolidayDateRightClick and dateSelected.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using rightSLElib;
using System.Collections;

namespace solvoVia
{
    /// <summary>
    /// The selection lives in dCurrent. A move inside the shown month repaints only the old and new
    /// cells, with UnHighlightDay before dCurrent changes and HighlightDay after. A move to another
    /// month invalidates the whole control. When a date range is set, key and mouse moves check
    /// against it: most drop an out-of-range move by throwing into an empty catch, while Home and
    /// End clamp to the range ends instead.
    /// </summary>
    public class Calendar : System.Windows.Forms.UserControl
    {
        #region Private Variables

        /// <summary>
        /// Shared drawing surface for all drawing methods. It is set by OnPaint, or by the move
        /// methods from the window handle just before a partial repaint.
        /// </summary>
        protected System.Drawing.Graphics oGraphics;
        protected object      Owner;
        protected System.Drawing.Pen oWhitePen;
        protected System.Drawing.Pen oGrayPen;
        /// <summary>
        /// liWidth is the control width rounded down to a multiple of 7, and liHeight is the height
        /// below the header rounded down to a multiple of 6. Columns are liWidth/7 wide and rows
        /// liHeight/7 high. Example: a width of 200 gives liWidth 196 and columns 28 wide.
        /// </summary>
        protected int liLeft,liTop,liRight,liBottom,liWidth,liHeight,liHead;
        /// <summary>
        /// Control bounds captured in OnParentChanged; x2 is also the width over which DrawDays
        /// centres the header text.
        /// </summary>
        protected int y1,y2,x1,x2;
        protected System.DateTime dCurrent;
        protected System.DateTime dNewDate;
        protected System.DateTime dFirst;
        protected System.DateTime dLast;
        /// <summary>
        /// Hit areas of the month name and the year in the header. DrawDays sets them on each
        /// paint, and OnMouseUp, EditMonth and EditYear read them.
        /// </summary>
        protected global::rightSLE.Internal.winRect MonthRect,YearRect;

        /// <summary>
        /// Year editor placed over the header text. It is not null only while open, and the next
        /// mouse-up on the control commits it through handleYearSLE.
        /// </summary>
        public PECalendarSLE oYearSle;

        /// <summary>
        /// Shown year and month, which the CurrentDate setter compares against to choose between a
        /// full repaint and a two-cell repaint.
        /// </summary>
        protected int iYear;
        protected int iMonth;
        protected wmDateRange oDateRange;
        /// <summary>
        /// Weekday shown in the first column: 1 for Sunday through 7 for Saturday, on the same
        /// scale as DoW in CastDate2Column.
        /// </summary>
        protected uint dwFirstDayoftheWeek;
        protected string[] aMonthsbyName;
        protected string cSelectedMenuMonth;
        /// <summary>
        /// Last day under the pointer. OnMouseMove records it so the tooltip changes only when the
        /// pointer enters another cell, and OnMouseDown passes it to the right-click callback.
        /// </summary>
        protected System.DateTime dMouseDate;
        /// <summary>
        /// Every reader casts the entries to Days.
        /// </summary>
        protected System.Collections.ArrayList ListHolidays;
        protected ToolTip oToolTip;
        /// <summary>
        /// OnParentChanged sets each flag to true when the form has the matching callback method;
        /// nothing here sets them back to false.
        /// </summary>
        protected bool lDayCallback, lHolidayRightclick, lMonthCallback;

        #endregion

        #region Public Variables

        /// <summary>
        /// Column 1 to 7 of dCurrent, counted from the first weekday.
        /// </summary>
        public int CurrentColumnNumber {
            get {
                return CastDate2Column(dCurrent);
            }
        }

        public int CurrentRowNumber {
            get {
                int iReturn;
                System.DateTime dFirst;
                dFirst = Functions.FirstDayofMonth(dCurrent);
                // Day number plus the column of the first, less 2, divided by 7, gives the
                // zero-based line. Example: with the first in column 3, day 5 gives 6/7+1 = 1 and
                // day 6 gives 7/7+1 = 2, the first cell of the second line.
                iReturn = (dCurrent.Day + CastDate2Column(dFirst) - 2) / 7+1;
                return iReturn;
            }
        }

        /// <summary>
        /// Sets the selection with no date range check. Update forces the paint to run before the
        /// setter returns.
        /// </summary>
        public System.DateTime InitDate {
            set {
                dCurrent = value;
                iYear = value.Year;
                iMonth = value.Month;
                this.Invalidate();
                this.Update();
            }
        }

        public System.DateTime CurrentDate {
            get {
                return dCurrent;
            }
            set {
                // Assigning the current date again draws nothing.
                if (value != (dCurrent))
                {
                    // The shown month is the month of dCurrent, which the moves keep up to date.
                    if (((value > Functions.LastDayofMonth(dCurrent)) || (value < Functions.FirstDayofMonth(dCurrent)) || (value.Year != iYear) || value.Month != iMonth))
                    {
                        dCurrent = value;
                        iYear = value.Year;
                        iMonth = value.Month;
                        this.Invalidate();
                        this.Update();
                    }
                    else
                    {
                        // No paint event is running, so the control needs its own Graphics here.
                        // UnHighlightDay must run while dCurrent still holds the old day so that
                        // it clears the old cell.
                        oGraphics = System.Drawing.Graphics.FromHwnd(this.Handle);
                        this.UnHighlightDay();
                        dCurrent = value;
                        this.HighlightDay();
                        oGraphics.Dispose();
                    }
                }
            }
        }

        public wmDateRange DateRange {
            get {
                return oDateRange;
            }
            set {
                oDateRange = value;
                // When the current date lies outside the new range, the selection jumps to Max
                // through CurrentDate, which also repaints.
                if ((this.CurrentDate < oDateRange.Min) || (this.CurrentDate > oDateRange.Max))
                {
                    this.CurrentDate = oDateRange.Max;
                }
            }
        }

        public System.Collections.ArrayList Holiday {
            set {
                // Replaces the list without repainting; the new holidays show on the next paint.
                ListHolidays = value;
            }
        }

        /// <summary>
        /// The value 99 asks the system locale for the first weekday. The locale counts from Monday
        /// ("0") to Sunday ("6"), and the calendar from Sunday (1) to Saturday (7).
        /// </summary>
        public unsafe uint FirstDayoftheweek {
            // The locale replies with an ASCII digit. '0' (48) gives 2, '6' (54) gives 1, and '1'
            // to '5' (49 to 53) give 3 to 7 by subtracting 46; for example, '3' (51) gives 5. Any
            // other reply leaves 99 stored.
            set {
                byte[] cLocale = new byte[2];
                // The two-byte buffer is pinned so its address can be passed as the output string;
                // only the first byte is read.
                fixed (byte* pLocale = &cLocale[0])
                {
                    dwFirstDayoftheWeek = value;
                    if (((int) (dwFirstDayoftheWeek)) == (99))
                    {
                        Functions.GetLocaleInfo(1024, 4108, new XSharp.__Psz((IntPtr) pLocale), 2);
                        if (cLocale[0] == (48))
                        {
                            dwFirstDayoftheWeek = 2;
                        }
                        else if (cLocale[0] == (54))
                        {
                            dwFirstDayoftheWeek = 1;
                        }
                        else if (cLocale[0] > 48 && cLocale[0] < 54)
                        {
                            dwFirstDayoftheWeek = (uint) (cLocale[0] - 46);
                        }
                    }
                }
            }
        }

        public uint FirstDayOfWeek {
            get {
                return dwFirstDayoftheWeek;
            }
        }

        #endregion

        #region Init and Overloads

        public Calendar() : base()
        {
            oWhitePen = new System.Drawing.Pen(System.Drawing.Color.White,1);
            oGrayPen = new System.Drawing.Pen(System.Drawing.Color.Gray,1);
            // Sunday sits in the first column until FirstDayoftheweek is set.
            dwFirstDayoftheWeek = 1;
            ListHolidays = new System.Collections.ArrayList();
            oToolTip = new ToolTip();
            // With no range, moves are unbounded until DateRange is set.
            oDateRange = null;
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Each key below is consumed. Up and Down step a week, PageUp and PageDown a month,
            // and Home and End go to the month's first and last days. Any other key falls through
            // to the base handler.
            e.Handled = true;
            if (e.KeyCode == Keys.Right)
            {
                MoveDays(1);
            }
            else if (e.KeyCode == Keys.Left)
            {
                MoveDays(-1);
            }
            else if (e.KeyCode == Keys.Up)
            {
                MoveDays(-7);
            }
            else if (e.KeyCode == Keys.Down)
            {
                MoveDays(7);
            }
            else if (e.KeyCode == Keys.PageUp)
            {
                MoveMonths(-1);
            }
            else if (e.KeyCode == Keys.PageDown)
            {
                MoveMonths(1);
            }
            else if (e.KeyCode == Keys.Home)
            {
                MoveFirstOfMonth();
            }
            else if (e.KeyCode == Keys.End)
            {
                MoveLastOfMonth();
            }
            else
            {
                e.Handled = false;
            }
            if (!(e.Handled))
            {
                base.OnKeyUp(e);
            }
            return;
        }

        protected override void OnParentChanged(EventArgs e)
        {
            // The hosting form becomes Owner, which every callback targets and which a double
            // click closes.
            object oForm = FindForm();
            Owner = oForm;
            int nMonth;
            aMonthsbyName = new string[12];
            for (nMonth=1; nMonth <= 12; nMonth++)
            {
                // Month names in the current culture, used by the month menu; year 1 only carries
                // the month.
                aMonthsbyName[nMonth-1] = new System.DateTime(1,nMonth,1).ToString("MMMM");
            }
            x1 = 0;
            y1 = 0;
            x2 = this.Width;
            y2 = this.Height;
            liHead = 25;
            liTop = liHead;
            liLeft = 0;
            liBottom = y2;
            liRight = x2;
            // Rounding makes the grid divide evenly. Example: a height of 205 gives (205-25)/6*6 =
            // 180 for liHeight, so rows are 25 high.
            liWidth = ((liRight - liLeft) / 7) * 7;
            liRight = liLeft + liWidth;
            liHeight = ((liBottom - liTop) / 6) * 6;
            liBottom = liTop + liHeight;
            // Reparenting resets the selection to today, so an InitDate set before the control is
            // placed is overwritten.
            dCurrent = System.DateTime.Today;
            dNewDate = System.DateTime.Today;
            iYear = System.DateTime.Today.Year;
            iMonth = System.DateTime.Today.Month;
            // Each callback is looked up once by name on the form; the flags are then tested on
            // each paint or move.
            if (Functions.CheckMethod(oForm, "onMonthYearMove"))
            {
                lMonthCallback = true;
            }
            if (Functions.CheckMethod(oForm, "onHolidayDateRightClick"))
            {
                lHolidayRightclick = true;
            }
            if (Functions.CheckMethod(oForm, "onDayMove"))
            {
                lDayCallback = true;
            }
            this.Focus();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Order matters: grid lines go before the days, and the highlight comes last so it
            // covers the selected cell.
            oGraphics = e.Graphics;
            Draw3DBox(y1,x1,liRight,(liTop - 1));
            DrawOutLine();
            DrawDays();
            DrawArrows();
            HighlightDay();
            return;
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            int nRow = 0;
            int nCol = 0;
            System.DateTime dClickDate;
            System.DateTime dStartDate;
            try
            {
                // Owner must be a Form; otherwise the cast throws and the catch ignores the double
                // click.
                System.Windows.Forms.Form oForm = (System.Windows.Forms.Form)Owner;
                dStartDate = dCurrent;
                if (this.isMouseInCalendar(e,ref nRow,ref nCol))
                {
                    dClickDate = CastRowCol2Date(nRow,nCol);
                    // An out-of-range click throws into the empty catch, so nothing is reported
                    // and the form stays open.
                    if ((oDateRange != null && ((dClickDate < oDateRange.Min) || (dClickDate > oDateRange.Max))))
                    {
                        throw new Exception();
                    }
                    // Only days of the shown month count. dCurrent is handed to dateSelected
                    // because the first click's mouse-up has already moved it to the clicked day.
                    // The form closes whether or not it has dateSelected.
                    if ((dClickDate <= Functions.LastDayofMonth(dStartDate)) && (dClickDate >= Functions.FirstDayofMonth(dStartDate)))
                    {
                        if (Functions.CheckMethod(Owner, "dateSelected"))
                        {
                            Functions.RunDynamicMethod(Owner, "dateSelected", new object[]{dCurrent});
                        }
                        oForm.Close();
                    }
                }
            }
            catch
            {
            }
            return;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            int nRow = 0;
            int nCol = 0;
            try
            {
                if (this.isMouseInCalendar(e,ref nRow,ref nCol))
                {
                    System.DateTime dClickDate;
                    dClickDate = CastRowCol2Date(nRow,nCol);
                    // A right click on a holiday cell passes the form dMouseDate, the day
                    // OnMouseMove last recorded.
                    if (e.Button == System.Windows.Forms.MouseButtons.Right)
                    {
                        if ((isInHoliday(dClickDate) >= 0))
                        {
                            if (lHolidayRightclick)
                            {
                                Functions.RunDynamicMethod(Owner, "onHolidayDateRightClick", new object[]{dMouseDate});
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures, including any from the callback, are shown to the user in a message
                // box.
                MessageBox.Show(ex.ToString());
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            int nPos;
            int nRow = 0;
            int nCol = 0;
            System.DateTime dClickDate;
            // With no holidays the tooltip is never touched.
            if (ListHolidays.Count == 0)
            {
            }
            else
            {
                if (this.isMouseInCalendar(e, ref nRow,ref nCol))
                {
                    dClickDate = CastRowCol2Date(nRow,nCol);
                    // Runs only when the pointer reaches another cell; empty text clears the
                    // tooltip over non-holiday days.
                    if ((dMouseDate != dClickDate))
                    {
                        nPos = isInHoliday(dClickDate);
                        if (nPos >= 0)
                        {
                            Days oDay;
                            oDay = ((Days)(this.ListHolidays[nPos]));
                            oToolTip.SetToolTip(this,oDay.ToolTipText);
                        }
                        else
                        {
                            oToolTip.SetToolTip(this,"");
                        }
                        dMouseDate = dClickDate;
                    }
                }
            }
            return;
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            try
            {
                int nRow,nCol;
                System.DateTime dClick,dStartDate;
                int x = e.X;
                int y = e.Y;
                dStartDate = dCurrent;
                // Row 0 is the weekday row and days start at row 1. Example: with rows 30 high, y
                // = 60 gives (60-25)/30 = 1; with columns 28 wide, x = 100 gives 100/28+1 = 4.
                nRow = (y - liHead) / (liHeight / 7);
                
                nCol = (x / (liWidth / 7))+1;
                IntPtr ldcHandle;
                global::rightSLE.Internal.winRect oMonthRect = MonthRect;
                global::rightSLE.Internal.winRect oYearRect = YearRect;
                // The header is tested first. An open year editor is committed before any header
                // action, then the 20-pixel strips at each end act as the arrows DrawArrows
                // paints.
                if (y <= liHead)
                {
                    if (oYearSle!=null)
                    {
                        handleYearSLE();
                    }
                    if ((x < 20))
                    {
                        this.MoveMonths(-1);
                    }
                    else if ((x > (liRight - 20)))
                    {
                        this.MoveMonths(1);
                    }
                    else if ((Functions.PointInSide(ref oMonthRect,x,y)))
                    {
                        EditMonth();
                    }
                    else if ((Functions.PointInSide(ref oYearRect,x,y)))
                    {
                        EditYear();
                    }
                }
                else if (((nRow > 0) && (nCol > 0)))
                {
                    // A grid click also commits an open year editor, then rereads dCurrent because
                    // the year change may have moved it.
                    if (oYearSle!=null)
                    {
                        handleYearSLE();
                        dStartDate = dCurrent;
                    }
                    dClick = CastRowCol2Date(nRow,nCol);
                    if ((oDateRange != null && ((dClick < oDateRange.Min) || (dClick > oDateRange.Max))))
                    {
                        throw new Exception();
                    }
                    // Cells showing the previous or next month are ignored; only a day of the
                    // shown month moves the highlight.
                    if ((dClick <= Functions.LastDayofMonth(dStartDate)) && (dClick >= Functions.FirstDayofMonth(dStartDate)))
                    {
                        ldcHandle = this.Handle;
                        oGraphics = System.Drawing.Graphics.FromHwnd(ldcHandle);
                        this.UnHighlightDay();
                        dCurrent = dClick;
                        this.HighlightDay();
                        oGraphics.Dispose();
                    }
                }
            }
            catch
            {
            }
            return;
        }

        #endregion

        #region Public Methods

        public int CastDate2Column(System.DateTime dDate)
        {
            int nDoW;
            int LIntCol;
            // DoW gives 1 for Sunday through 7 for Saturday. Subtracting the first weekday less
            // one and wrapping into 1 to 7 gives the column. Example: with first weekday 2, a
            // Sunday gives 1-1 = 0, which wraps to 7.
            nDoW = (int) XSharp.RT.Functions.DoW((XSharp.__Date) dDate);

            LIntCol = nDoW - ((int) (dwFirstDayoftheWeek)-1);
            if (LIntCol < 1)
            {
                LIntCol += 7;
            }
            return LIntCol;
        }

        /// <summary>
        /// Inverse of the column layout: the result is an offset in days from the first of
        /// dCurrent's month. Example: with the first in column 3, row 2 column 1 gives 7+(1-3) = 5
        /// days on, the 6th. Row 1 column 1 gives two days before the first, in the previous month.
        /// </summary>
        public System.DateTime CastRowCol2Date(int nRow,int nCol)
        {
            int n;
            System.DateTime dHold;
            System.DateTime dFirstDayMonth;
            dHold = dCurrent;
            dFirstDayMonth = new System.DateTime(dHold.Year, dHold.Month, 1);
            n = this.CastDate2Column(dFirstDayMonth);
            System.DateTime dReturn;
            dReturn = dFirstDayMonth.AddDays(((nRow-1) * 7) + (nCol-n));
            return dReturn;
        }

        /// <summary>
        /// Returns a new brush in the colour of the holiday at index nPos, which must be a valid
        /// index such as one returned by isInHoliday.
        /// </summary>
        public Brush CreateBrushFromHoliday(int nPos)
        {
            System.Drawing.Color nColor;
            System.Drawing.Brush oBrush;
            Days oDay;

            oDay = ((Days)(ListHolidays[nPos]));
            nColor = oDay.Color;

            oBrush =new System.Drawing.SolidBrush(nColor);
            return oBrush;
        }

        /// <summary>
        /// Draws two filled triangles in the header pointing outward, with tips at x = 10 and x =
        /// liRight-10. They sit inside the 20-pixel strips that OnMouseUp treats as previous month
        /// and next month.
        /// </summary>
        public void DrawArrows()
        {
            System.Drawing.Point aPoint ,bPoint ,cPoint ;
            System.Drawing.Pen oArrow;
            System.Drawing.Brush oBrush;

            oArrow = new System.Drawing.Pen(System.Drawing.Color.Black,2);
            oBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);

            aPoint = new System.Drawing.Point(10,13);
            bPoint = new System.Drawing.Point(14,9);
            cPoint = new System.Drawing.Point(14,17);

            System.Drawing.Point[] aPoly;

            aPoly = new System.Drawing.Point[]{aPoint, bPoint, cPoint};
            
            oGraphics.FillPolygon(oBrush,aPoly);
            oGraphics.DrawPolygon(oArrow,aPoly);



            aPoint = new System.Drawing.Point(liRight - 10,13);
            bPoint = new System.Drawing.Point(liRight - 14,9);
            cPoint = new System.Drawing.Point(liRight - 14,17);

            aPoly = new System.Drawing.Point[]{aPoint, bPoint, cPoint};
            
            oGraphics.FillPolygon(oBrush,aPoly);
            oGraphics.DrawPolygon(oArrow,aPoly);

        }

        /// <summary>
        /// A white top edge and a gray bottom edge give the header a raised look; the sides are not
        /// drawn.
        /// </summary>
        public void Draw3DBox(int x1, int y1, int x2, int y2)
        {
            oGraphics.DrawLine(oWhitePen,x1,y1,x2,y1);
            oGraphics.DrawLine(oGrayPen,x2,y2,x1,y2);
            return;
        }

        public void DrawDays()
        {
            try
            {
                
                    string cYearMonth;
                    Font fontSmall, FontBig;
                    Brush brush,brushRed,brushBlack;
                    StringFormat strFormat;
                    System.DateTime dNow, dLine, dFirstDayMonth, dLastDayMonth;
                    const float fontsize = 10;

                    fontSmall = new Font(SystemFonts.DefaultFont.Name, fontsize, FontStyle.Bold);
                    FontBig = SystemFonts.DefaultFont;
                    Font font = fontSmall;

                    brushRed = new System.Drawing.SolidBrush(Color.Red);
                    brushBlack = new System.Drawing.SolidBrush(Color.Black);
                    strFormat = new StringFormat();
                    strFormat.Alignment = System.Drawing.StringAlignment.Center;
                    dNow = Functions.FirstDayofMonth(dCurrent);
                    dFirstDayMonth = Functions.FirstDayofMonth(dCurrent);
                    dLastDayMonth = Functions.LastDayofMonth(dCurrent);

                   // The form hears of the shown month on every paint, not only when the month
                   // changes.
                   if (lMonthCallback)
                   {
                       Functions.RunDynamicMethod(Owner, "onMonthYearMove", new object[]{dCurrent });
                   }

                    global::rightSLE.Internal.winRect LongRect = new global::rightSLE.Internal.winRect();
                    int Width, Height;
                    LongRect.Left = x1; LongRect.Right = x2;
                    LongRect.Top = 0; LongRect.Bottom = liHead - 2;
                    string LongStr;
                    int LeftP, TopP;
                    System.Drawing.SizeF suzeSize;
                    // Month and year are centred over the control width. The measured widths of
                    // the month name with its space and of the year then give MonthRect and
                    // YearRect side by side, starting at the centred left edge, for hit testing.
                    LongStr = dNow.ToString("MMMM") + " " + dNow.Year.ToString();
                    suzeSize = oGraphics.MeasureString(LongStr, font);

                    Width = (int) suzeSize.Width;
                    Height = (int) suzeSize.Height;

                    LeftP = (LongRect.Right - LongRect.Left) / 2 - Width / 2;
                    TopP = (LongRect.Bottom - LongRect.Top) / 2 - Height / 2;
                    brush = brushBlack;
                    System.Drawing.Rectangle oRect = new System.Drawing.Rectangle(LeftP, TopP, Width + LeftP, Height + TopP);
                    oGraphics.DrawString(LongStr, font, brush, oRect);
                    LongStr = dNow.ToString("MMMM") + " ";
                    suzeSize = oGraphics.MeasureString(LongStr, font);
                    int MW = (int) suzeSize.Width;
                    MonthRect.Left = LongRect.Left + LeftP;
                    MonthRect.Top = LongRect.Top + TopP;
                    MonthRect.Right = MonthRect.Left + MW;
                    MonthRect.Bottom = LongRect.Bottom;

                    LongStr = dNow.Year.ToString();
                    suzeSize = oGraphics.MeasureString(LongStr, font);
                    int YW = (int) suzeSize.Width;
                    YearRect.Left = MonthRect.Right;
                    YearRect.Top = MonthRect.Top;
                    YearRect.Right = YearRect.Left + YW;
                    YearRect.Bottom = MonthRect.Bottom;
                    font = FontBig;
                    XSharp.__Date dStart;
                    // Weekday headers start from a fixed date shifted by the first weekday less
                    // one; each of the seven following days gives a name cut to three letters.
                    dStart = XSharp.RT.Functions.CToDAnsi("1996/10/20") + (dwFirstDayoftheWeek-1);
                    for (int i = 0; i<= 6; i++)
                    {
                        string cStr;
                        cStr = XSharp.Core.Functions.Left(XSharp.RT.Functions.CDoW(dStart + i), 3);
                        LongRect.Left = liLeft + i * (liWidth/7);
                        LongRect.Top= liTop+ 0 *(liHeight/7) + 1;
                        LongRect.Right= LongRect.Left +  (liWidth/7);
                        LongRect.Bottom= LongRect.Top +  (liHeight/7);
                        // Weekend names are red: in columns 0 and 6 when Sunday comes first, and
                        // in columns 5 and 6 for any other first weekday.
                        if (((int) (dwFirstDayoftheWeek)) == (1))
                        {
                            if ((i == 0) || (i == 6))
                            {
                                brush = brushRed;
                            }
                            else
                            {
                                brush = brushBlack;
                            }
                        }
                        else if ((i == 5) || (i == 6))
                        {
                            brush = brushRed;
                        }
                        else
                        {
                            brush = brushBlack;
                        }
                        oRect = new System.Drawing.Rectangle(LongRect.Left, LongRect.Top, LongRect.Right - LongRect.Left, LongRect.Bottom - LongRect.Top);
                        oGraphics.DrawString(cStr,font,brush,oRect,strFormat);
                    }
                    int nDays;
                    System.DateTime Date;
                    brush = brushBlack;
                    nDays = (dLastDayMonth - dFirstDayMonth).Days + 1;
                    dLine = dFirstDayMonth;
                    int HolidayIndex;
                    int LIntCol;
                    int line = 1;
                    LIntCol = this.CastDate2Column(dFirstDayMonth);
                    // cYearMonth holds year, slash, two-digit month and slash, so each day's date
                    // can be rebuilt through CToDAnsi for the holiday lookup.
                    cYearMonth = XSharp.RT.Functions.NTrim(dCurrent.Year) + "/" + XSharp.RT.Functions.StrZero(dCurrent.Month, 2) + "/";
                    int intMonthWidth = liWidth / 7;
                    int intMonthHeight = liHeight / 7;
                    for (int i = 1; i<= nDays; i++)
                    {
                        LongRect.Left = liLeft + ((LIntCol-1) * intMonthWidth);
                        LongRect.Top= liTop + (line*intMonthHeight ) + 2;
                        LongRect.Right= LongRect.Left + intMonthWidth;
                        LongRect.Bottom= LongRect.Top + intMonthHeight;
                        Date = (System.DateTime) XSharp.RT.Functions.CToDAnsi(cYearMonth + XSharp.RT.Functions.StrZero(i, 2));

                   // All three branches paint a day the same way. A holiday gets its colour
                   // filled, inset 3 pixels on the left and 2 at the bottom, with the number in
                   // red; any other day gets a black number.
                   if (oDateRange != null)
                   {
                        if ((dLine < oDateRange.Min) || (dLine > oDateRange.Max))
                        {
                            HolidayIndex = isInHoliday(Date);
                            if (HolidayIndex >= 0)
                            {
                                brush = CreateBrushFromHoliday(HolidayIndex);

                                LongRect.Bottom = LongRect.Bottom - 2; LongRect.Left = LongRect.Left + 3;
                                oGraphics.FillRectangle(brush,new System.Drawing.Rectangle(LongRect.Left, LongRect.Top, LongRect.Right - LongRect.Left, LongRect.Bottom - LongRect.Top));
                                LongRect.Bottom = LongRect.Bottom + 2; LongRect.Left = LongRect.Left - 3;
                                brush = brushRed;
                            }
                            else
                            {
                                brush = brushBlack;
                            }
                        }
                        else
                        {
                            HolidayIndex = isInHoliday(Date);
                            if (HolidayIndex >= 0)
                            {
                                brush = CreateBrushFromHoliday(HolidayIndex);

                                LongRect.Bottom = LongRect.Bottom - 2; LongRect.Left = LongRect.Left + 3;
                                oGraphics.FillRectangle(brush,new System.Drawing.Rectangle(LongRect.Left, LongRect.Top, LongRect.Right - LongRect.Left, LongRect.Bottom - LongRect.Top));
                                LongRect.Bottom = LongRect.Bottom + 2; LongRect.Left = LongRect.Left - 3;
                                brush = brushRed;
                            }
                            else
                            {
                                brush = brushBlack;
                            }
                        }
                   }
                   else
                   {
                        HolidayIndex = isInHoliday(Date);
                        if (HolidayIndex >= 0)
                        {
                            brush = CreateBrushFromHoliday(HolidayIndex);

                            LongRect.Bottom = LongRect.Bottom - 2; LongRect.Left = LongRect.Left + 3;
                            oGraphics.FillRectangle(brush,new System.Drawing.Rectangle(LongRect.Left, LongRect.Top, LongRect.Right - LongRect.Left, LongRect.Bottom - LongRect.Top));
                            LongRect.Bottom = LongRect.Bottom + 2; LongRect.Left = LongRect.Left - 3;
                            brush = brushRed;
                        }
                        else
                        {
                            brush = brushBlack;
                        }
                   }

                        LongStr = XSharp.RT.Functions.Str(i, 2, 0);
                        System.Drawing.Rectangle oLRect = new System.Drawing.Rectangle(LongRect.Left, LongRect.Top, LongRect.Right - LongRect.Left, LongRect.Bottom - LongRect.Top);
                        oGraphics.DrawString(LongStr, font, brush, oLRect, strFormat);
                        if (LIntCol == 7)
                        {
                            LIntCol = 1;
                            line = line + 1;
                        }
                        else
                        {
                            LIntCol = LIntCol + 1;
                        }
                        dLine.AddDays(1);
                    }

            }
            catch (Exception ex)
            {
                // A drawing failure is shown as a message, and OnPaint still goes on to draw the
                // arrows and the highlight.
                MessageBox.Show(ex.Message);
            }
            return;
        }

        /// <summary>
        /// Six horizontal and six vertical lines separate the seven rows and columns. Each is a
        /// white line with a gray line one pixel after it, for a grooved look; the first horizontal
        /// line sits below the weekday row.
        /// </summary>
        public void DrawOutLine()
        {
            int Line;

            for (Line=1; Line <= 6; Line++)
            {
                oGraphics.DrawLine(oWhitePen, liLeft,liTop + Line *(liHeight/7),liRight,liTop + Line *(liHeight/7));
                oGraphics.DrawLine(oGrayPen, liLeft,liTop + Line *(liHeight/7)+1,liRight,liTop + Line *(liHeight/7)+1);
            } //next line
            for (Line=1; Line <= 6; Line++)
            {
                oGraphics.DrawLine(oWhitePen,liLeft + Line *(liWidth/7),liTop,liLeft + Line *(liWidth/7),liBottom);
                oGraphics.DrawLine(oGrayPen,liLeft + Line *(liWidth/7)+1,liTop,liLeft + Line *(liWidth/7)+1,liBottom);
            } //next line
            return;
        }

        /// <summary>
        /// Item order follows aMonthsbyName, and MonthMenuClick relies on it: item index 0 is
        /// January. If OnParentChanged has not run, the array is null and the failure is shown as a
        /// message.
        /// </summary>
        public void EditMonth()
        {
            try
            {
                ContextMenu popMenu;
                System.Windows.Forms.MenuItem item;
                global::rightSLE.Internal.winPoint pt;
                int n;
                popMenu = new System.Windows.Forms.ContextMenu();
                
                for (n=0; n <= aMonthsbyName.Length - 1; n++)
                {
                    item = new System.Windows.Forms.MenuItem();
                    item.Text = aMonthsbyName[n];
                    item.Click += MonthMenuClick;
                    popMenu.MenuItems.Add(item);
                } //next n

                pt.X = MonthRect.Left;
                pt.Y = MonthRect.Bottom;
                popMenu.Show(this,new System.Drawing.Point(pt.X,pt.Y));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return;
        }

        public void MonthMenuClick(object o, EventArgs e)
        {
            try
            {
                System.Windows.Forms.MenuItem mi;
                System.DateTime dReturn;
                mi = (System.Windows.Forms.MenuItem)o;

            
                int nMonth;
                // The day is clamped to the new month's length, so the 31st with February chosen
                // gives 28 or 29.
                nMonth = mi.Index+1;
            
                dReturn = new System.DateTime(dCurrent.Year, nMonth,Math.Min(dCurrent.Day, System.DateTime.DaysInMonth(dCurrent.Year, nMonth)));

                // An out-of-range month is dropped silently through the empty catch.
                if ((oDateRange != null && ((dReturn < oDateRange.Min) || (dReturn > oDateRange.Max))))
                {
                    throw new Exception();
                }
                dCurrent = dReturn;
                iMonth = dReturn.Month;
                this.Invalidate();
                this.Update();
            }
            catch
            {
            }
        }

        /// <summary>
        /// The editor covers the year text and is a little wider. Its limits come from the years of
        /// the date range, or from a fixed span when there is none. It stays open until the next
        /// mouse-up on the control calls handleYearSLE.
        /// </summary>
        public void EditYear()
        {
            oYearSle = new PECalendarSLE(this);
            oYearSle.Location = new System.Drawing.Point(YearRect.Left+4, YearRect.Top);
            oYearSle.Size = new System.Drawing.Size(YearRect.Right - YearRect.Left + 10, YearRect.Bottom - YearRect.Top);
            if (oDateRange != null)
            {
                oYearSle.Minimum = oDateRange.Min.Year;
                oYearSle.Maximum = DateRange.Max.Year;
            }
            else
            {
                oYearSle.Minimum = 1752;
                oYearSle.Maximum = 2999;
            }
            oYearSle.Value = this.CurrentDate.Year;
            this.Controls.Add(oYearSle);
            oYearSle.Focus();
        }

        public void handleYearSLE()
        {
            if (oYearSle!=null)
            {
                int iChangeinYears;
                // Only the difference in years is applied, so MoveYears' leap-day and range rules
                // hold. An out-of-range year leaves the date unchanged but still closes the
                // editor.
                iChangeinYears = (int) (oYearSle.Value) - CurrentDate.Year;
                
                this.MoveYears(iChangeinYears);
                this.Controls.Remove(oYearSle);
                oYearSle = null;
                this.Focus();
            }
        }
        /// <summary>
        /// Fills the cell of dCurrent in the caption colour and writes its day number, red for a
        /// holiday. It raises onDayMove on each call, including on every full paint.
        /// </summary>
        public void HighlightDay()
        {
            int nRow;
            int nCol;
            System.Drawing.Brush  oBackBrush;
            System.Drawing.StringFormat strFormat;
            global::rightSLE.Internal.winRect MyRect;
            System.Drawing.Rectangle rct;
            System.Drawing.Font fontBig;
            System.DateTime dChange;
            int nPos;
            int nWidth;
            int nHeight;
            string cText;

            if (lDayCallback)
            {
                Functions.RunDynamicMethod(Owner, "onDayMove",new object[] { dCurrent });
            }

            nCol = this.CurrentColumnNumber;
            nRow = this.CurrentRowNumber;
            dChange = dCurrent;
            
            nWidth = liWidth / 7;
            nHeight = liHeight / 7;

            fontBig = SystemFonts.DefaultFont;

            MyRect =new global::rightSLE.Internal.winRect();
            // The fill starts 2 pixels right of the cell edge and 1 down, inside the grid lines;
            // the text rectangle uses the plain cell.
            MyRect.Left = (liLeft + ((nCol - 1) * nWidth) + 2);
            MyRect.Top= liTop + (nRow * nHeight) + 1;
            MyRect.Right= (MyRect.Left + nWidth) - 1;
            MyRect.Bottom= MyRect.Top + nHeight;
            oBackBrush =new System.Drawing.SolidBrush(System.Drawing.SystemColors.ActiveCaption);
            strFormat =new System.Drawing.StringFormat();
            strFormat.Alignment = System.Drawing.StringAlignment.Center;
            rct = new System.Drawing.Rectangle(MyRect.Left, MyRect.Top, MyRect.Right - MyRect.Left, MyRect.Bottom - MyRect.Top);
            oGraphics.FillRectangle(oBackBrush, rct);
            nPos = isInHoliday(dChange);
            if ((nPos >= 0))
            {
                oBackBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(255, 0, 0));
            }
            else
            {
                oBackBrush = new System.Drawing.SolidBrush(System.Drawing.SystemColors.ActiveCaptionText);
            }
            MyRect.Left = liLeft + ((nCol - 1) * nWidth);
            MyRect.Top= (liTop + (nRow * nHeight) + 2);
            MyRect.Right= (MyRect.Left + nWidth);
            MyRect.Bottom= MyRect.Top + nHeight;
            rct = new System.Drawing.Rectangle(MyRect.Left, MyRect.Top, MyRect.Right - MyRect.Left, MyRect.Bottom - MyRect.Top);
            cText = XSharp.RT.Functions.Str(dCurrent.Day, 2, 0);
            oGraphics.DrawString(cText, fontBig, oBackBrush, rct, strFormat);

            return;
        }

        /// <summary>
        /// True only for points below the weekday row. A grid too small to give a nonzero row or
        /// column size makes the division throw, and the catch then returns false.
        /// </summary>
        public bool isMouseInCalendar(MouseEventArgs oMouseEvent,ref int nRow, ref int nCol)
        {
            bool lReturn;
            lReturn = false;
            try
            {
                int x, y;
                x = oMouseEvent.X;
                y = oMouseEvent.Y;
                nRow = (y - liHead) / (liHeight / 7);
                nCol = x / (liWidth / 7) + 1;
                if ((y > liHead + (liHeight / 7)) && ((nRow > 0) && (nCol > 0)))
                {
                    lReturn = true;
                }
            }
            catch
            {
            }
            return lReturn;
        }

        /// <summary>
        /// Steps only the month. Crossing below January lands in December of the year before, and
        /// crossing above December lands in January of the year after.
        /// </summary>
        public void MoveMonths(int n)
        {
            try
            {
                System.DateTime dHold;
                int nMONTH;
                nMONTH = dCurrent.Month;
                
                if ((nMONTH + n) < 1)
                {
                    try
                    {
                        dHold = new System.DateTime(dCurrent.Year - 1, 12, dCurrent.Day);
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        dHold = new System.DateTime(dCurrent.Year - 1, 12,31);
                    }
                }
                else if ((nMONTH + n) > 12)
                {
                    try
                    {
                        dHold = new System.DateTime(dCurrent.Year + 1, 1, dCurrent.Day);
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        dHold = new System.DateTime(dCurrent.Year + 1, 1,31);
                    }
                }
                else
                {
                    try
                    {
                        // A day missing from the target month throws, and the fallback takes the
                        // day before the first of the following month, its last day. Example: 31
                        // January plus one tries 31 February, then gives the last day of February.
                        dHold = new System.DateTime(dCurrent.Year, dCurrent.Month + n, dCurrent.Day);
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        dHold = new System.DateTime(dCurrent.Year, dCurrent.Month + n+1,1).AddDays(-1);
                    }                    
                }

                // An out-of-range move is dropped because the throw reaches the empty catch before
                // dCurrent changes.
                if ((oDateRange != null && ((dHold < oDateRange.Min) || (dHold > oDateRange.Max))))
                {
                    throw new Exception();
                }
                dCurrent = dHold;
                iMonth = dHold.Month;
                this.Invalidate();
                this.Update();
            }
            catch
            {
            }
            return;
        }

        /// <summary>
        /// Unlike most moves, a first day outside the range clamps to the range minimum instead of
        /// being dropped.
        /// </summary>
        public void MoveFirstOfMonth()
        {
            try
            {
                System.DateTime dHold;
                dHold = Functions.FirstDayofMonth(dCurrent);
                if ((oDateRange != null && ((dHold < oDateRange.Min) || (dHold > oDateRange.Max))))
                {
                    dHold = oDateRange.Min;
                }
                // Only the old and new cells are repainted; the rest of the month stays as drawn.
                oGraphics = System.Drawing.Graphics.FromHwnd(this.Handle);
                this.UnHighlightDay();
                dCurrent = dHold;
                this.HighlightDay();
                oGraphics.Dispose();
            }
            catch
            {
            }
            return;
        }

        /// <summary>
        /// Clamps to the range maximum when the month's last day lies outside the range.
        /// </summary>
        public void MoveLastOfMonth()
        {
            try
            {
                System.DateTime dHold;
                dHold = Functions.LastDayofMonth(dCurrent);
                if ((oDateRange != null && ((dHold < oDateRange.Min) || (dHold > oDateRange.Max))))
                {
                    dHold = oDateRange.Max;
                }
                oGraphics = System.Drawing.Graphics.FromHwnd(this.Handle);
                this.UnHighlightDay();
                dCurrent = dHold;
                this.HighlightDay();
                oGraphics.Dispose();
            }
            catch
            {
            }
            return;
        }

        /// <summary>
        /// A move that leaves the shown month repaints the whole control; a move inside it repaints
        /// only the old and new cells.
        /// </summary>
        public void MoveDays(int n)
        {
            try
            {
                System.DateTime dHold;
                dHold = dCurrent.AddDays(n);
                if ((oDateRange != null && ((dHold < oDateRange.Min) || (dHold > oDateRange.Max))))
                {
                    throw new Exception();
                }
                if (((dHold > Functions.LastDayofMonth(dCurrent))|| (dHold < Functions.FirstDayofMonth(dCurrent))))
                {
                    dCurrent = dHold;
                    this.Invalidate();
                    this.Update();
                }
                else
                {
                    oGraphics = System.Drawing.Graphics.FromHwnd(this.Handle);
                    this.UnHighlightDay();
                    dCurrent = dHold;
                    this.HighlightDay();
                    oGraphics.Dispose();
                }
            }
            catch
            {
            }
            return;
        }

        public void MoveYears(int n)
        {
            try
            {
                bool lCorrect29;
                System.DateTime dHold;
                int nYear = dCurrent.Year;
                int nMonth = dCurrent.Month;
                int nDay = dCurrent.Day;
                // 29 February moved into a non-leap year becomes 28 February; any other day keeps
                // its month and day.
                if (nMonth == 2 && nDay == 29)
                {
                    lCorrect29 = true;
                }
                else
                {
                    lCorrect29 = false;
                }
                if (Functions.IsLeapYear(nYear + n))
                {
                    dHold = new System.DateTime(nYear + n, dCurrent.Month, dCurrent.Day);
                }
                else
                {
                    if ((!lCorrect29))
                    {
                        dHold = new System.DateTime(nYear + n, dCurrent.Month, dCurrent.Day);
                    }
                    else
                    {
                        dHold = new System.DateTime(nYear + n, dCurrent.Month, 28);
                    }
                }
                if ((oDateRange != null && ((dHold < oDateRange.Min) || (dHold > oDateRange.Max))))
                {
                    throw new Exception();
                }

                dCurrent = dHold;
                iYear = dHold.Year;
                this.Invalidate();
                this.Update();
            }
            catch
            {
            }
            return;
        }

        /// <summary>
        /// Restores the cell of dCurrent to its plain look: the holiday colour or button face
        /// behind, and a red or black number. Callers run it before changing dCurrent so the old
        /// cell is cleared.
        /// </summary>
        public void UnHighlightDay()
        {
            int nRow;
            int nCol = this.CurrentColumnNumber;
            nRow = this.CurrentRowNumber;
            System.Drawing.Brush oFrontBrush, oBackBrush, brushRed;
            System.Drawing.StringFormat strFormat;
            System.Drawing.Rectangle rct;
            System.Drawing.Font font;
            System.DateTime dChange = dCurrent;
            font = SystemFonts.DefaultFont;
            oBackBrush = new System.Drawing.SolidBrush(System.Drawing.SystemColors.ActiveCaption);
            oFrontBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
            brushRed = new System.Drawing.SolidBrush(System.Drawing.Color.Red);
            strFormat = new System.Drawing.StringFormat();
            strFormat.Alignment = System.Drawing.StringAlignment.Center;
            int nPos;
            global::rightSLE.Internal.winRect MyRect;
            MyRect = new global::rightSLE.Internal.winRect();
            MyRect.Left = liLeft + ((nCol - 1) * (liWidth / 7)) + 1;
            MyRect.Top = liTop + (nRow * (liHeight / 7)) + 1;
            MyRect.Right = (MyRect.Left + (liWidth / 7)) - 1;
            MyRect.Bottom = (MyRect.Top + (liHeight / 7)) - 1;
            nPos = isInHoliday(dChange);
            if ((nPos >= 0))
            {
                oBackBrush = CreateBrushFromHoliday(nPos);
            }
            else
            {
                oBackBrush = new System.Drawing.SolidBrush(System.Drawing.SystemColors.ButtonFace);
            }

            rct = new System.Drawing.Rectangle(MyRect.Left, MyRect.Top, MyRect.Right - MyRect.Left, MyRect.Bottom - MyRect.Top);
            oGraphics.FillRectangle(oBackBrush, rct);
            MyRect.Left = liLeft + ((nCol - 1) * (liWidth / 7));
            MyRect.Top = liTop + (nRow * (liHeight / 7)) + 2;
            MyRect.Right = (MyRect.Left + (liWidth / 7));
            MyRect.Bottom = MyRect.Top + (liHeight / 7);
            if ((nPos >= 0))
            {
                oFrontBrush = brushRed;
            }
            else
            {
                oFrontBrush = oFrontBrush;
            }
            rct = new System.Drawing.Rectangle(MyRect.Left, MyRect.Top, MyRect.Right - MyRect.Left, MyRect.Bottom - MyRect.Top);
            string cText = XSharp.RT.Functions.Str(dCurrent.Day, 2, 0);
            oGraphics.DrawString(cText, font, oFrontBrush, rct, strFormat);
            // The whole grid outline is redrawn so that lines at the edges of the repainted cell
            // come back.
            this.DrawOutLine();
            return;
        }

        /// <summary>
        /// Scans the list in order and returns the index of the first holiday whose DayToHighlight
        /// equals dThis, or -1 when none matches or the list is empty.
        /// </summary>
        public int isInHoliday(System.DateTime dThis)
        {
            int nReturn;
            int Last;
            Days Collect;
            Last = ListHolidays.Count - 1;
            nReturn = -1;
            if (Last >= 0)
            {
                for (int i = 0; i <= Last; i++)
                {
                    Collect = (Days)ListHolidays[i];
                    if (dThis == Collect.DayToHighlight)
                    {
                        nReturn = i;
                        break;
                    }
                }
            }
            return nReturn;
        }

        #endregion

    }
}
