/*
 * Runs the program's own start-up and main form for each job, P1 to P5. Each test does all its
 * work inside the callback given to RunProgram and only copies values into locals there. The
 * asserts run after RunProgram returns, so a failed check still lets the form close and the next
 * test start from a fresh program.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using solvoVia;
using Xunit;

/// <summary>The program's jobs P1-P5, driven through its own Start and Form1.</summary>
public class ProgramTests
{
    /// <summary>
    /// Subset checks only that the four named controls are among the form's controls, so extra
    /// controls do not fail it. The name field's starting text is trimmed before the compare. The
    /// calendar button counts only if it is a visible SLEButton that has a background image.
    /// </summary>
    [Fact]
    public void P1_form_opens_with_its_fields_and_the_calendar_button()
    {
        string[] names = null;
        string name = null;
        bool button = false;
        Ui.RunProgram(form =>
        {
            names = Ui.Get(form, () => form.Controls.Cast<Control>().Select(c => c.Name).ToArray());
            name = Ui.Get(form, () => Ui.Find<solvoVia.rightSLE>(form, "cText").Text);
            button = Ui.Get(form, () => form.Controls.OfType<SLEButton>().Any(b => b.Visible && b.BackgroundImage != null));
        });
        Assert.Subset(names.ToHashSet(), new[] { "pbDateSLE1", "rightSLE1", "cText", "button1" }.ToHashSet());
        Assert.Equal("ROBIN", name.Trim());
        Assert.True(button);
    }

    /// <summary>
    /// Thirteen digits go into a ten-slot phone mask. The first ten fill "(999) 999-9999" and the
    /// last three are refused, so the text stays "(555) 123-4567".
    /// </summary>
    [Fact]
    public void P2_phone_digits_fill_the_slots_and_extra_digits_are_refused()
    {
        string text = null, refused = null;
        Ui.RunProgram(form =>
        {
            var phone = Ui.Find<solvoVia.rightSLE>(form, "rightSLE1");
            Ui.Type(phone, "{Home}5551234567890");
            text = Ui.Get(phone, () => phone.Text);
            // Backspace with no slot before the caret leaves the value alone.
            Ui.Type(phone, "{Home}{BackSpace}");
            refused = Ui.Get(phone, () => phone.Text + " " + phone.SelectionStart + "/" + phone.SelectionLength);
        });
        Assert.Equal("(555) 123-4567", text);
        Assert.Equal("(555) 123-4567 1/0", refused);
    }

    /// <summary>
    /// Five backspaces from End clear the starting text before the lower-case letters are typed.
    /// TrimEnd is needed because the field may keep trailing spaces. Return must move ActiveControl
    /// on to button1.
    /// </summary>
    [Fact]
    public void P3_name_is_upper_cased_and_Enter_moves_focus_on()
    {
        string text = null, focused = null;
        Ui.RunProgram(form =>
        {
            var name = Ui.Find<solvoVia.rightSLE>(form, "cText");
            Ui.Type(name, "{End}{BackSpace}{BackSpace}{BackSpace}{BackSpace}{BackSpace}ann");
            Ui.Type(name, "{Return}");
            text = Ui.Get(name, () => name.Text);
            focused = Ui.Get(form, () => form.ActiveControl.Name);
        });
        Assert.Equal("ANN", text.TrimEnd(' '));
        Assert.Equal("button1", focused);
    }

    /// <summary>
    /// The typed digits fill a month/day/year mask. The expected date is asked of the calendar
    /// itself through CastRowCol2Date, so the double-clicked cell and the checked date are the same
    /// cell. With the typed date in December 2026, cell (3, 4) gives 16 December, the Wednesday of
    /// the third week that starts on a Sunday.
    /// </summary>
    [Fact]
    public void P4_typed_date_and_a_day_double_clicked_in_the_calendar()
    {
        string typed = null, picked = null;
        DateTime expected = default(DateTime);
        Ui.RunProgram(form =>
        {
            var date = Ui.Find<pbDateSLE>(form, "pbDateSLE1");
            Ui.Type(date, "{Home}12252026");
            typed = Ui.Get(date, () => date.Text);
            Ui.Click(Ui.Get(form, () => form.Controls.OfType<SLEButton>().Single()));
            var dialog = Ui.Dialog<dlgPECalendar>(form, d => true);
            var calendar = Ui.Get(dialog, () => dialog.Calendar);
            expected = Ui.Get(calendar, () => calendar.CastRowCol2Date(3, 4));
            Ui.Click(calendar, Ui.Get(calendar, () => Ui.DayCell(calendar, 3, 4)), 2);
            // The double click must both close the dialog and write the chosen date back into the
            // field.
            Ui.WaitFor(form, () => !Application.OpenForms.OfType<dlgPECalendar>().Any());
            picked = Ui.Get(date, () => date.Text);
        });
        Assert.Equal("12/25/2026", typed);
        Assert.Equal(new DateTime(2026, 12, 16), expected);
        Assert.Equal("12/16/2026", picked);
    }

    /// <summary>
    /// A full ten-digit phone number is typed first so that Close reads a complete Value.
    /// FormClosed sets the event. Wait(5000) returns false if the form has not closed within five
    /// seconds, and that fails closedByClick. The int that RunProgram returns is the exit code
    /// checked against 0.
    /// </summary>
    [Fact]
    public void P5_Close_reads_the_phone_Value_closes_the_form_and_the_program_exits_0()
    {
        var closed = new System.Threading.ManualResetEventSlim();
        bool closedByClick = false;
        int exitCode = Ui.RunProgram(form =>
        {
            Ui.Do(form, () => form.FormClosed += (s, e) => closed.Set());
            Ui.Type(Ui.Find<solvoVia.rightSLE>(form, "rightSLE1"), "{Home}5551234567");
            Ui.Click(Ui.Find<Button>(form, "button1"));
            closedByClick = closed.Wait(5000);
        });
        Assert.True(closedByClick);
        Assert.Equal(0, exitCode);
    }
}
