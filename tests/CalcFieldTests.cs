/*
 * Tests the popup calculator and the inline calculator fields on a live form. Each test builds its
 * fields, runs keys, clicks and menu picks inside the Ui.Show callback, and copies the texts it
 * needs into locals. The assertions run only after Ui.Show returns. Popup is the shared route into
 * the popup dialog: the field's SLEButton opens it, the named keys are clicked, and then the
 * display is read.
 */
using System.Linq;
using System.Windows.Forms;
using solvoVia;
using Xunit;

/// <summary>L7 and L8: the popup calculator field and the inline calculator field on a form.</summary>
public class CalcFieldTests
{
    /// <summary>
    /// Opens the popup from the field's button, clicks the named keys and returns the display; a popup
    /// still open then is left with Quit.
    /// </summary>
    static string Popup(Form form, params string[] buttons)
    {
        // Single requires exactly one SLEButton on the form, so this helper only works on a form
        // that holds one button-bearing field.
        Ui.Click(Ui.Get(form, () => form.Controls.OfType<SLEButton>().Single()));
        var dlg = Ui.Dialog<dlgPopupCalc>(form, d => true);
        foreach (string name in buttons)
        {
            Ui.Click(Ui.Get(dlg, () => dlg.Controls.Find(name, true).Single()));
        }
        // The display reads as null once the clicked keys have closed the dialog, for example
        // through SaveExitButton or QuitButton. Quit is clicked only while the dialog is still
        // visible, so the next Popup call never finds a popup left open.
        string display = Ui.Get(form, () => !dlg.Visible ? null : dlg.Controls.Find("txtCalcSLE", true).Single().Text);
        if (display != null) Ui.Click(Ui.Get(dlg, () => dlg.Controls.Find("QuitButton", true).Single()));
        return display;
    }

    [Fact]
    public void L7_popup_Save_puts_the_result_in_the_field_and_Quit_leaves_it()
    {
        var calc = new pbCalcSLE { Type = SLEType.Numeric, Picture = "999,999.99" };
        string saved = null, quit = null, divided = null, signed = null;
        Ui.Show(Ui.FormWith(calc), form =>
        {
            // The keys compute 5 + 3 = 8, and Save writes it back through the field's picture, so
            // the field shows 8.00. The text is padded to the picture's width, which is why the
            // assertions trim it.
            Popup(form, "B5", "BPlus", "B3", "BEquals", "SaveExitButton");
            saved = Ui.Get(calc, () => calc.Text);
            // The 9 is typed but then abandoned with Quit, so the field must still hold the
            // earlier 8.00.
            Popup(form, "B9", "QuitButton");
            quit = Ui.Get(calc, () => calc.Text);
            // Division by zero leaves "Error" in the display. Popup then closes the dialog with
            // Quit, so the field is untouched.
            divided = Popup(form, "B5", "Bdivide", "B0", "BEquals");
            // BClear starts from a clean state. The sign key turns the 3 into -3, and M+ runs
            // before "=" without losing the pending addition, so the display shows 5 + (-3) =
            // "2.".
            signed = Popup(form, "BClear", "B5", "BPlus", "B3", "BPlusMinus", "BMemPlus", "BEquals");
        });
        Assert.Equal("8.00", saved.Trim());
        Assert.Equal("8.00", quit.Trim());
        Assert.Equal("Error", divided);
        Assert.Equal("2.", signed);
    }

    [Fact]
    public void L7_popup_typed_keys_percent_and_memory_recall()
    {
        var calc = new pbCalcSLE { Type = SLEType.Numeric, Picture = "999,999.99" };
        string typed = null, percent = null, saved = null;
        Ui.Show(Ui.FormWith(calc), form =>
        {
            Ui.Click(Ui.Get(form, () => form.Controls.OfType<SLEButton>().Single()));
            var dlg = Ui.Dialog<dlgPopupCalc>(form, d => true);
            var entry = Ui.Get(dlg, () => dlg.Controls.Find("txtCalcSLE", true).Single());
            // Keys typed into the display entry act like the buttons: "7+2=" leaves "9.".
            Ui.Type(entry, "7+2=");
            typed = Ui.Get(entry, () => entry.Text);
            // The percent key takes 10 percent of 200 and adds it to the pending 200, giving
            // "220.".
            Ui.Type(entry, "200+10%");
            percent = Ui.Get(entry, () => entry.Text);
            Ui.Type(entry, "87");
            Ui.Click(Ui.Get(dlg, () => dlg.Controls.Find("BMemPlus", true).Single()));
            Ui.Click(Ui.Get(dlg, () => dlg.Controls.Find("BMemRecall", true).Single()));
            // After MR recalls 87, typing 3 starts a new number instead of appending to 87. Return
            // then saves 3 into the field, which shows 3.00.
            Ui.Type(entry, "3{Return}");
            // The field is read only after the dialog has hidden, so the saved value is already in
            // place.
            Ui.WaitFor(form, () => !dlg.Visible);
            saved = Ui.Get(calc, () => calc.Text);
        });
        Assert.Equal("9.", typed);
        Assert.Equal("220.", percent);
        Assert.Equal("3.00", saved.Trim());
    }

    [Fact]
    public void L7_L8_menu_Calculator_and_the_double_click_open_the_popup()
    {
        var calc = new calcSLE();
        var inline = new InlineCalcSLE { Top = 40 };
        var form = new Form { Name = "CalcForm" };
        form.Controls.AddRange(new Control[] { calc, inline });
        bool[] opened = null;
        // Each entry records whether the action opened a dlgPopupCalc. The order is the menu item,
        // then a double click, first for calcSLE and then for InlineCalcSLE.
        Ui.Show(form, f => opened = new[]
        {
            Ui.Opens<dlgPopupCalc>(form, () => Ui.Menu(calc, "Calculator")),
            Ui.Opens<dlgPopupCalc>(form, () => Ui.Click(calc, new System.Drawing.Point(10, 5), 2)),
            Ui.Opens<dlgPopupCalc>(form, () => Ui.Menu(inline, "Calculator")),
            Ui.Opens<dlgPopupCalc>(form, () => Ui.Click(inline, new System.Drawing.Point(10, 5), 2)),
        });
        Assert.Equal(new[] { true, true, true, true }, opened);
    }

    [Fact]
    public void L8_inline_calculation_in_the_field()
    {
        var calc = new pbInlineCalcSLE { Type = SLEType.Numeric, Picture = "999,999.99" };
        var plain = new InlineCalcSLE();
        string sum = null, product = null, deleted = null, signed = null, error = null, plainSum = null, plainBack = null;
        Ui.Show(Ui.FormWith(calc, plain), form =>
        {
            // The pbInlineCalcSLE calculates inside the field itself. Return commits the 15 and
            // formats it through the picture as 15.00.
            Ui.Type(calc, "12+3={Return}");
            sum = Ui.Get(calc, () => calc.Text);
            Ui.Type(calc, "7*6{Return}");
            product = Ui.Get(calc, () => calc.Text);
            // The caret goes just before the 4 of "42.00", so Delete leaves 2.00.
            Ui.Do(calc, () => calc.SelectionStart = calc.Text.IndexOf("4"));
            Ui.Type(calc, "{Delete}");
            deleted = Ui.Get(calc, () => calc.Text);
            // 9 - 12 = gives -3. The next digit after "=" starts a fresh sum, so 5 + 1 = gives
            // 6.00 and does not build on the -3.
            Ui.Type(calc, "9-12=5+1=");
            signed = Ui.Get(calc, () => calc.Text);
            Ui.Type(calc, "5/0=");
            error = Ui.Get(calc, () => calc.Text);
            // A plain InlineCalcSLE has no picture and shows the calculator's raw "15.". BackSpace
            // then removes only the trailing point, leaving "15".
            Ui.Type(plain, "12+3=");
            plainSum = Ui.Get(plain, () => plain.Text);
            Ui.Type(plain, "{BackSpace}");
            plainBack = Ui.Get(plain, () => plain.Text);
        });
        Assert.Equal("15.00", sum.Trim());
        Assert.Equal("42.00", product.Trim());
        Assert.Equal("2.00", deleted.Trim());
        Assert.Equal("6.00", signed.Trim());
        Assert.Equal("Error", error);
        Assert.Equal("15.", plainSum);
        Assert.Equal("15", plainBack);
    }
}
