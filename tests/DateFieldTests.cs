/*
 * Tests the pbDateSLE date field, its dlgPECalendar popup and the Calendar control itself. The
 * field is tested through its context menu, double click, Escape and removal from the form. The
 * popup is tested through its keys, month menu and year spinner, and through callbacks that the
 * calendar calls by name on the owning form. Two checks point the process at a generated locale
 * through environment variables, read the first day of the week, and then clear those variables
 * again.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using solvoVia;
using Xunit;

/// <summary>L5: the date field and its calendar popup.</summary>
public class DateFieldTests
{
    [Fact]
    public void L5_menu_Today_and_Calendar_and_the_double_click()
    {
        var date = new pbDateSLE();
        // With CalendarMode Today, a double click fills in today's date and does not open the
        // calendar.
        var today = new pbDateSLE { Top = 40, CalendarMode = CalendarDoubleClickBehavior.Today };
        string[] captions = null;
        string menuToday = null, clickToday = null, escaped = null;
        bool byMenu = false, byDoubleClick = false, menuModified = false;
        int buttonsLeft = 0;
        Ui.Show(Ui.FormWith(date, today), form =>
        {
            // The date items follow the four clipboard items in the field's context menu.
            captions = Ui.Get(date, () => date.ContextMenu.MenuItems.Cast<MenuItem>().Select(m => m.Text).ToArray());
            Ui.Menu(date, "Today");
            menuToday = Ui.Get(date, () => date.Text);
            // A date set from the menu counts as an edit, so Modified is true.
            menuModified = Ui.Get(date, () => date.Modified);
            byMenu = Ui.Opens<dlgPECalendar>(form, () => Ui.Menu(date, "Calendar"));
            byDoubleClick = Ui.Opens<dlgPECalendar>(form, () => Ui.Click(date, new System.Drawing.Point(10, 5), 2));
            Ui.Click(today, new System.Drawing.Point(10, 5), 2);
            clickToday = Ui.Get(today, () => today.Text);
            // Esc leaves the calendar with no pick: the typed date and its Modified stay.
            Ui.Type(date, "{Home}05012028");
            // This double click opens the calendar, which the next lines catch and close with
            // Escape.
            Ui.Click(date, new System.Drawing.Point(10, 5), 2);
            var dialog = Ui.Dialog<dlgPECalendar>(form, d => true);
            Ui.Type(Ui.Get(dialog, () => dialog.Calendar), "{Escape}");
            Ui.WaitFor(form, () => !dialog.Visible);
            // The three values are joined into one string. The expected "False 05/01/2028 True"
            // means the dialog hid, and that the typed digits show with slashes after the second
            // and fourth digit.
            escaped = Ui.Get(date, () => dialog.Visible + " " + date.Text + " " + date.Modified);
            // A field taken off the form takes its button with it.
            Ui.Do(form, () => form.Controls.Remove(date));
            buttonsLeft = Ui.Get(form, () => form.Controls.OfType<SLEButton>().Count());
        });
        Assert.Equal(new[] { "Cut", "Copy", "Paste", "Undo", "Today", "Calendar" }, captions);
        // The expected text is DateTime.Today in the current culture's short format.
        Assert.Equal(DateTime.Today.ToString("d"), menuToday);
        Assert.True(menuModified);
        Assert.Equal("False 05/01/2028 True", escaped);
        Assert.True(byMenu);
        Assert.True(byDoubleClick);
        Assert.Equal(DateTime.Today.ToString("d"), clickToday);
        // The one button left belongs to the second field.
        Assert.Equal(1, buttonsLeft);
    }

    [Fact]
    public void L6_Tab_from_the_year_spinner_and_a_week_from_Saturday()
    {
        var calendar = new Calendar { Width = 260, Height = 180 };
        var next = new TextBox { Top = 200 };
        var form = new Form { Width = 400, Height = 300 };
        form.Controls.AddRange(new Control[] { calendar, next });
        string afterTab = null;
        Ui.Show(form, f =>
        {
            // EditYear opens the oYearSle spinner. The value set there takes effect when Tab
            // leaves the spinner, and focus moves on to the next TextBox.
            Ui.Do(calendar, () => calendar.EditYear());
            Ui.Do(calendar, () => calendar.oYearSle.Value = 2030);
            Ui.Type(calendar.oYearSle, "{Tab}");
            afterTab = Ui.Get(form, () => calendar.CurrentDate.Year + " " + next.Focused);
        });
        Assert.Equal("2030 True", afterTab);
        // A locale whose week starts on Saturday gives the calendar's Saturday (7).
        string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "solvoVia-locale");
        System.IO.Directory.CreateDirectory(dir);
        // localedef builds the fa_IR locale into the temp folder. LOCPATH and LC_ALL then point
        // this process at it, and both are cleared again straight after the single read so that
        // later code does not inherit them.
        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("localedef", "-i fa_IR -f UTF-8 " + dir + "/fa_IR.UTF-8") { UseShellExecute = false }).WaitForExit();
        Environment.SetEnvironmentVariable("LOCPATH", dir);
        Environment.SetEnvironmentVariable("LC_ALL", "fa_IR.UTF-8");
        // A FirstDayoftheweek of 99 is expected to give the locale's own first day, here 7. The
        // same setting gives 1 in the other test.
        uint saturday = new Calendar { FirstDayoftheweek = 99 }.FirstDayOfWeek;
        Environment.SetEnvironmentVariable("LOCPATH", null);
        Environment.SetEnvironmentVariable("LC_ALL", null);
        Assert.Equal(7u, saturday);
    }

    /// <summary>A form with the callbacks the calendar calls by name.</summary>
    public class CallbackForm : Form
    {
        /// <summary>
        /// Each callback logs a tagged line with the date's month and day, which the assertions
        /// search for by exact text.
        /// </summary>
        public readonly System.Collections.Generic.List<string> Calls = new System.Collections.Generic.List<string>();
        public System.Collections.ArrayList onMonthYearMove(DateTime date) { Calls.Add("month " + date.ToString("MM/dd")); return null; }
        public System.Collections.ArrayList onDayMove(DateTime date) { Calls.Add("day " + date.ToString("MM/dd")); return null; }
        public void onHolidayDateRightClick(object dialog, DateTime date) { Calls.Add("holiday " + date.Month + "/" + date.Day); }
    }

    [Fact]
    public void L6_calendar_keys_range_holidays_menu_year_and_callbacks()
    {
        // The field carries one holiday on 2026-12-24, a range from 2026-11-01 to 2027-12-31, and
        // a first weekday of 2.
        var date = new pbDateSLE
        {
            Holiday = new System.Collections.ArrayList { new Days(new DateTime(2026, 12, 24), "Eve", "255, 0, 0") },
            DateRange = new wmDateRange(new DateTime(2026, 11, 1), new DateTime(2027, 12, 31)),
            FirstDayoftheWeek = 2,
        };
        var form = new CallbackForm { Name = "CallbackForm", Width = 400, Height = 300 };
        form.Controls.Add(date);
        date.zSetButton = KeyHandling.Auto;
        var moves = new System.Collections.Generic.List<string>();
        string picked = null;
        uint firstDay = 0, localeFirstDay = 0;
        Ui.Show(form, f =>
        {
            Ui.Do(date, () => date.Text = "12/10/2026");
            Ui.Click(Ui.Get(form, () => form.Controls.OfType<SLEButton>().Single()));
            var dialog = Ui.Dialog<dlgPECalendar>(form, d => true);
            var calendar = Ui.Get(dialog, () => dialog.Calendar);
            Func<string> current = () => Ui.Get(calendar, () => calendar.CurrentDate.ToString("yyyy/MM/dd"));
            // Starting from 2026/12/10: Right moves to 12/11 and Prior to 11/11. A second Prior
            // stays at 11/11, because October lies before the range start. Next returns to 12/11,
            // End gives 12/31, Home gives 12/01, and Down moves a week to 12/08.
            foreach (string key in new[] { "{Right}", "{Prior}", "{Prior}", "{Next}", "{End}", "{Home}", "{Down}" })
            {
                Ui.Type(calendar, key);
                moves.Add(current());
            }
            firstDay = Ui.Get(calendar, () => calendar.FirstDayOfWeek);
            var menu = new ContextMenu(Enumerable.Range(1, 12).Select(m => new MenuItem(m.ToString())).ToArray());
            // The January item is expected to leave the date at 2026/12/08, while the eleventh
            // item moves it to 2026/11/08. Return in the year spinner then gives 2027/11/08.
            Ui.Do(calendar, () => calendar.MonthMenuClick(menu.MenuItems[0], EventArgs.Empty));
            moves.Add(current());
            Ui.Do(calendar, () => calendar.MonthMenuClick(menu.MenuItems[10], EventArgs.Empty));
            moves.Add(current());
            Ui.Do(calendar, () => calendar.EditYear());
            Ui.Do(calendar, () => calendar.oYearSle.Value = 2027);
            Ui.Type(calendar.oYearSle, "{Return}");
            moves.Add(current());
            Ui.Do(calendar, () => calendar.CurrentDate = new DateTime(2026, 12, 1));
            // The whole 6 by 7 grid is scanned for 12/24, and Single requires that date to appear
            // in exactly one cell.
            var eve = Ui.Get(calendar, () => (from r in Enumerable.Range(1, 6) from c in Enumerable.Range(1, 7)
                                               where calendar.CastRowCol2Date(r, c) == new DateTime(2026, 12, 24) select Ui.DayCell(calendar, r, c)).Single());
            // The right click reports the date itself, whatever the culture's date format.
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = new System.Globalization.CultureInfo("de-DE");
            Ui.Click(calendar, eve, 1, 3);
            Ui.WaitFor(form, () => form.Calls.Any(c => c.StartsWith("holiday")));
            // The culture is reset only once the holiday callback has been logged, so the right
            // click ran under de-DE.
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = null;
            // Double-clicking the holiday picks it, closes the dialog and writes 12/24 into the
            // field.
            Ui.Click(calendar, eve, 2);
            Ui.WaitFor(form, () => !Application.OpenForms.OfType<dlgPECalendar>().Any());
            picked = Ui.Get(date, () => date.Text);
            localeFirstDay = Ui.Get(form, () => new Calendar { FirstDayoftheweek = 99 }.FirstDayOfWeek);
        });
        Assert.Equal(new[] { "2026/12/11", "2026/11/11", "2026/11/11", "2026/12/11", "2026/12/31", "2026/12/01", "2026/12/08",
                             "2026/12/08", "2026/11/08", "2027/11/08" }, moves);
        Assert.Equal(2u, firstDay);
        Assert.Equal(1u, localeFirstDay);
        // The logged moves are the first Right (12/11) and the first Prior (11/11), plus the right
        // click on 12/24.
        Assert.Contains("day 12/11", form.Calls);
        Assert.Contains("month 11/11", form.Calls);
        Assert.Contains("holiday 12/24", form.Calls);
        Assert.Equal(new DateTime(2026, 12, 24).ToString("d"), picked);
    }
}
