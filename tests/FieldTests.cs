/*
 * Tests typing, focus, keys and field specs in rightSLE fields on a form the test builds itself.
 * Each test sets pictures, types or spec names before showing the form. It then drives keys and
 * property sets inside Ui.Show and records Text, Value and selection. Expected values are often
 * untrimmed, so they also check the padding and alignment that each picture produces.
 */
using System;
using System.Windows.Forms;
using solvoVia;
using Xunit;

/// <summary>L1-L3: masked entry, focus and keys, field specs by class name, on a form of the test's own.</summary>
public class FieldTests
{
    [Fact]
    public void L1_typing_keys_insert_and_overwrite()
    {
        var name = new solvoVia.rightSLE { Picture = "!!!!!!!!!!" };
        // Overwrite Always makes each typed character replace the one at the caret instead of
        // being inserted.
        var over = new solvoVia.rightSLE { Picture = "XXXXXXXX", Overwrite = overwriteBehavior.Always };
        var alpha = new solvoVia.rightSLE { Picture = "@A" };
        var initials = new solvoVia.rightSLE { Picture = "XXXXXX" };
        // The "!" slot upper-cases only the third character, so "abcdefgh" becomes abCdefgh.
        var code = new solvoVia.rightSLE { Picture = "@R XX!XXXXX" };
        string edited = null, overwritten = null, letters = null, dotted = null, coded = null;
        bool emptyBefore = false, emptyAfter = true;
        Ui.Show(Ui.FormWith(name, over, alpha, initials, code), form =>
        {
            emptyBefore = Ui.Get(name, () => name.Empty);
            Ui.Type(name, "{Home}robin{Home}{Right}{Delete}{End}{BackSpace}{Left}x");
            edited = Ui.Get(name, () => name.Text);
            emptyAfter = Ui.Get(name, () => name.Empty);
            Ui.Do(over, () => over.Text = "abcdef");
            // From the second position, X and Y replace b and c, giving aXYdef.
            Ui.Type(over, "{Home}{Right}XY");
            overwritten = Ui.Get(over, () => over.Text);
            // "@A" accepts letters only, so the final 1 is dropped.
            Ui.Type(alpha, "{Home}abcd1");
            letters = Ui.Get(alpha, () => alpha.Text);
            // Each X slot accepts the dots, and the expected J.R. shows that Escape keeps the
            // typed text.
            Ui.Type(initials, "{Home}J.R.{Escape}");
            dotted = Ui.Get(initials, () => initials.Text);
            Ui.Type(code, "{Home}abcdefgh");
            coded = Ui.Get(code, () => code.Text);
        });
        Assert.Equal("RBXI", edited.Trim());
        Assert.True(emptyBefore);
        Assert.False(emptyAfter);
        Assert.Equal("aXYdef", overwritten.Trim());
        Assert.Equal("abcd", letters.Trim());
        Assert.Equal("J.R.", dotted.Trim());
        Assert.Equal("abCdefgh", coded);
    }

    [Fact]
    public void L1_numeric_entry_Value_and_helpers()
    {
        var amount = new solvoVia.rightSLE { Type = SLEType.Numeric, Picture = "###,###.##" };
        var number = new solvoVia.rightSLE { FieldSpec = "NumberFS" };
        var zeroBlank = new solvoVia.rightSLE { Type = SLEType.Numeric, Picture = "@Z 9,999.99" };
        string typed = null, zeroPad = null, setField = null, negative = null, fraction = null;
        object value = null, negativeValue = null;
        Ui.Show(Ui.FormWith(amount, number, zeroBlank), form =>
        {
            Ui.Type(amount, "1234.5");
            typed = Ui.Get(amount, () => amount.Text);
            // For a numeric field with no field spec, Value gives the formatted string, while the
            // NumberFS field below gives a number.
            value = Ui.Get(amount, () => amount.Value);
            // ZeroPad fills the picture's ten positions with leading zeros and drops the comma.
            zeroPad = Ui.Get(amount, () => amount.ZeroPad);
            // SetField with 100 is expected to turn 1,234.50 into 123,450.00, a factor of 100.
            setField = Ui.Get(amount, () => amount.SetField(amount.Text, 100));
            Ui.Do(number, () => number.Value = -12.5);
            negative = Ui.Get(number, () => number.Text);
            Ui.Type(number, "{End}");
            negativeValue = Ui.Get(number, () => number.Value);
            // "@Z" blanks the zero integer part, leaving only .50.
            Ui.Type(zeroBlank, "0.5");
            fraction = Ui.Get(zeroBlank, () => zeroBlank.Text);
        });
        Assert.Equal("1,234.50", typed.Trim());
        Assert.Equal("1,234.50", ((string)value).Trim());
        Assert.Equal("0001234.50", zeroPad);
        Assert.Equal("123,450.00", setField.Trim());
        Assert.Equal("-12.50", negative.Trim());
        Assert.Equal(-12.5, Convert.ToDouble(negativeValue));
        Assert.Equal(".50", fraction.Trim());
    }

    [Fact]
    public void L1_entry_after_End_and_after_Ctrl_A()
    {
        var amount = new solvoVia.rightSLE { Type = SLEType.Numeric, Picture = "999,999.99" };
        var phone = new solvoVia.rightSLE { Picture = "@R (999) 999-9999" };
        string number = null, replaced = null;
        Ui.Show(Ui.FormWith(amount, phone), form =>
        {
            Ui.Type(amount, "{End}1234");
            number = Ui.Get(amount, () => amount.Text);
            Ui.Type(phone, "{Home}7{Ctrl+a}8");
            replaced = Ui.Get(phone, () => phone.Text);
        });
        // With the caret at End, 1234 fills the integer part and stays right-aligned in the
        // ten-character picture.
        Assert.Equal("  1,234.00", number);
        // Ctrl+a selects the whole text, so the 8 replaces the 7. Every literal keeps its place
        // and the other slots turn blank.
        Assert.Equal("(8  )    -    ", replaced);
    }

    [Fact]
    public void L1_European_number_with_E()
    {
        // "@E" swaps the separators: the comma is typed as the decimal point and the dot groups
        // thousands.
        var euro = new solvoVia.rightSLE { FieldSpec = "NumberFS", Picture = "@E 9,999.99" };
        string text = null;
        object value = null;
        Ui.Show(Ui.FormWith(euro), form =>
        {
            Ui.Type(euro, "1234,5");
            text = Ui.Get(euro, () => euro.Text);
            value = Ui.Get(euro, () => euro.Value);
        });
        Assert.Equal("1.234,50", text);
        Assert.Equal(1234.5, Convert.ToDouble(value));
    }

    [Fact]
    public void L1_left_justified_number_with_B()
    {
        var typed = new solvoVia.rightSLE { Type = SLEType.Numeric, Picture = "@B 9,999.99" };
        var coded = new solvoVia.rightSLE { Type = SLEType.Numeric, Picture = "@B 9,999.99" };
        string editing = null, left = null, set = null;
        Ui.Show(Ui.FormWith(typed, coded), form =>
        {
            Ui.Type(typed, "78");
            editing = Ui.Get(typed, () => typed.Text);
            Ui.Do(coded, () => coded.Value = 78);
            Ui.Type(coded, "");
            // Typing nothing into coded takes focus from typed, which then shows left-justified.
            // The same happens to coded when focus returns to typed.
            left = Ui.Get(typed, () => typed.Text);
            Ui.Type(typed, "");
            set = Ui.Get(coded, () => coded.Text);
        });
        Assert.Equal("   78.00", editing);
        Assert.Equal("78.00   ", left);
        Assert.Equal(left, set);
    }

    [Fact]
    public void L2_selection_on_focus_and_Enter_and_arrows_move_focus()
    {
        Func<focusBehavior, solvoVia.rightSLE> field = f => new solvoVia.rightSLE { Picture = "@R (999) 999-9999", selectionOnFocus = f, Text = "555" };
        var home = field(focusBehavior.Home);
        var end = field(focusBehavior.End);
        var all = field(focusBehavior.All);
        var trimmed = field(focusBehavior.Trimmed);
        var numeric = new solvoVia.rightSLE { Type = SLEType.Numeric, Picture = "9999.99", selectionOnFocus = focusBehavior.Numeric };
        var remember = field(focusBehavior.RememberLast);
        var arrows = new solvoVia.rightSLE { ProcessArrow = KeyHandling.Process, ProcessEnter = KeyHandling.Process };
        var selections = new string[6];
        string homeTyped = null, afterEnter = null, afterDown = null, afterUp = null;
        // DefaultProcessEnter is static, so the value set here, and the Process value it has after
        // the run, carry over to any later test in the same process.
        SLE.DefaultProcessEnter = KeyHandling.Auto;
        Ui.Show(Ui.FormWith(home, end, all, trimmed, numeric, remember, arrows), form =>
        {
            var fields = new[] { home, end, all, trimmed, numeric };
            for (int i = 0; i < fields.Length; i++)
            {
                Ui.Type(fields[i], "");
                selections[i] = Ui.Get(fields[i], () => fields[i].SelectionStart + "/" + fields[i].SelectionLength);
            }
            // Home's caret is placed by a posted EM_SETSEL, which the host stand-in leaves alone;
            // typing still starts at the first slot.
            Ui.Type(home, "7");
            // The 7 is inserted at the first digit slot and pushes 555 along, giving (755) 5.
            homeTyped = Ui.Get(home, () => home.Text);
            Ui.Type(remember, "{Home}{Right}{Right}");
            Ui.Type(home, "");
            Ui.Type(remember, "");
            selections[5] = Ui.Get(remember, () => remember.SelectionStart + "/" + remember.SelectionLength);
            Ui.Type(arrows, "{Return}");
            // Enter and Down are both expected to land on TabIndex 0, and Up on TabIndex 5, so
            // these keys move through the tab order.
            afterEnter = Ui.Get(form, () => form.ActiveControl.TabIndex.ToString());
            Ui.Type(arrows, "{Down}");
            afterDown = Ui.Get(form, () => form.ActiveControl.TabIndex.ToString());
            Ui.Type(arrows, "{Up}");
            afterUp = Ui.Get(form, () => form.ActiveControl.TabIndex.ToString());
        });
        // The expected selections are: start, end of the 14-character text, all 14 characters, the
        // first 10, before the decimal point at 4, and the remembered caret at 3. The remembered
        // caret comes from Home and two Rights.
        Assert.Equal(new[] { "0/0", "14/0", "0/14", "0/10", "4/0", "3/0" }, selections);
        Assert.Equal("(755) 5  -", homeTyped.Trim());
        Assert.Equal(KeyHandling.Process, SLE.DefaultProcessEnter);
        Assert.Equal("0", afterEnter);
        Assert.Equal("0", afterDown);
        Assert.Equal("5", afterUp);
    }

    [Fact]
    public void L3_field_specs_by_class_name_give_mask_and_typed_Value()
    {
        // A field spec is chosen by its class name as a string.
        var integer = new solvoVia.rightSLE { FieldSpec = "IntegerFS" };
        var date = new solvoVia.rightSLE { FieldSpec = "DateFS" };
        var logic = new solvoVia.rightSLE { FieldSpec = "LogicFS" };
        var text = new solvoVia.rightSLE();
        var money = new solvoVia.rightSLE();
        object intValue = null, dateValue = null, logicValue = null;
        string picture = null, updated = null, textSpec = null, moneyText = null, cleared = null;
        Ui.Show(Ui.FormWith(integer, date, logic, text, money), form =>
        {
            // A character or numeric spec without a picture is masked by its length and decimals.
            Ui.Type(text, "abcdefg");
            // StringFS(5) cuts the text to five characters and sets one X per character as the
            // picture.
            Ui.Do(text, () => text.updateFieldspec(new StringFS(5)));
            textSpec = Ui.Get(text, () => text.Text + "|" + text.Picture);
            // MoneyFS(8, 2) gives an eight-character picture with two decimals, so 12.5 shows as "
            // 12.50".
            Ui.Do(money, () => money.GetSetFieldSpec(new MoneyFS(8, 2)));
            Ui.Type(money, "{End}12.5");
            moneyText = Ui.Get(money, () => money.Text);
            // Setting FieldSpec to null clears both the spec name and the picture.
            Ui.Do(money, () => money.FieldSpec = null);
            cleared = Ui.Get(money, () => money.FieldSpec + "|" + money.Picture);
            Ui.Type(integer, "1234");
            intValue = Ui.Get(integer, () => integer.Value);
            picture = Ui.Get(integer, () => integer.Picture);
            Ui.Type(date, "{Home}12252026");
            dateValue = Ui.Get(date, () => date.Value);
            // The logic field was never typed into, and its Value compares as the string "False".
            logicValue = Ui.Get(logic, () => logic.Value);
            // Switching to NumberFS reformats the typed 1234 as 1,234.00. Passing null to
            // GetSetFieldSpec reads back the spec whose Name is NumberFS.
            Ui.Do(integer, () => integer.updateFieldspec(new NumberFS()));
            updated = Ui.Get(integer, () => integer.FieldSpec + " " + integer.Text.Trim() + " " + integer.GetSetFieldSpec(null).Name);
        });
        Assert.Equal(1234.0, Convert.ToDouble(intValue));
        Assert.Equal("99,999,999", picture);
        Assert.Equal(new DateTime(2026, 12, 25), dateValue);
        Assert.Equal("False", logicValue);
        Assert.Equal("NumberFS 1,234.00 NumberFS", updated);
        Assert.Equal("abcde|XXXXX", textSpec);
        Assert.Equal("   12.50", moneyText);
        Assert.Equal("|", cleared);
    }
}
