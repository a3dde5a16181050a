using System;
using System.Linq;
using System.Windows.Forms;
using solvoVia;
using Xunit;

/// <summary>L5: the date field and its calendar popup.</summary>
public class DateFieldTests
{
    static Form FormWith(params Control[] fields)
    {
        var form = new Form { Name = "DateForm", Width = 400, Height = 300 };
        form.Controls.AddRange(fields);
        foreach (var field in fields.OfType<solvoVia.rightSLE>()) field.zSetButton = KeyHandling.Auto;
        return form;
    }

    [Fact]
    public void L5_menu_Today_and_Calendar_and_the_double_click()
    {
        var date = new pbDateSLE();
        var today = new pbDateSLE { Top = 40, CalendarMode = CalendarDoubleClickBehavior.Today };
        string[] captions = null;
        string menuToday = null, clickToday = null;
        bool byMenu = false, byDoubleClick = false;
        Ui.Show(FormWith(date, today), form =>
        {
            captions = Ui.Get(date, () => date.ContextMenu.MenuItems.Cast<MenuItem>().Select(m => m.Text).ToArray());
            Ui.Menu(date, "Today");
            menuToday = Ui.Get(date, () => date.Text);
            byMenu = Ui.Opens<dlgPECalendar>(form, () => Ui.Menu(date, "Calendar"));
            byDoubleClick = Ui.Opens<dlgPECalendar>(form, () => Ui.Click(date, new System.Drawing.Point(10, 5), 2));
            Ui.Click(today, new System.Drawing.Point(10, 5), 2);
            clickToday = Ui.Get(today, () => today.Text);
        });
        Assert.Equal(new[] { "Cut", "Copy", "Paste", "Undo", "Today", "Calendar" }, captions);
        Assert.Equal(DateTime.Today.ToString("d"), menuToday);
        Assert.True(byMenu);
        Assert.True(byDoubleClick);
        Assert.Equal(DateTime.Today.ToString("d"), clickToday);
    }
}
