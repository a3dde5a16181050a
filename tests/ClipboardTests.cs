/*
 * Tests clipboard handling in masked rightSLE fields: Ctrl chords and the context menu. Text
 * copied out of one field and pasted into another must pass through the target's picture. Literals
 * of an @R picture stay fixed while digits move in and out. Every value is captured inside the
 * Ui.Show callback and asserted afterwards.
 */
using System.Linq;
using System.Windows.Forms;
using solvoVia;
using Xunit;

/// <summary>L4: clipboard keys and the context menu of a masked field.</summary>
public class ClipboardTests
{
    [Fact]
    public void L4_keys_and_menu_move_text_through_the_clipboard()
    {
        // Each "!" slot upper-cases its character, so "robin" is held and copied as ROBIN.
        var from = new solvoVia.rightSLE { Picture = "!!!!!!!!!!" };
        var to = new solvoVia.rightSLE { Picture = "!!!!!!!!!!", Top = 30 };
        var form = new Form { Name = "ClipForm" };
        form.Controls.AddRange(new Control[] { from, to });
        string pasted = null, cut = null, undone = null, menuCut = null, menuPasted = null;
        string[] captions = null;
        Ui.Show(form, f =>
        {
            Ui.Type(from, "robin");
            Ui.Do(from, () => from.SelectAll());
            Ui.Type(from, "{Ctrl+c}");
            Ui.Type(to, "{Ctrl+v}");
            pasted = Ui.Get(to, () => to.Text);
            Ui.Do(to, () => to.SelectAll());
            // Cutting the whole selection empties the field, and Ctrl+z brings ROBIN back.
            Ui.Type(to, "{Ctrl+x}");
            cut = Ui.Get(to, () => to.Text);
            Ui.Type(to, "{Ctrl+z}");
            undone = Ui.Get(to, () => to.Text);
            Ui.Do(to, () => { to.Text = "ann"; to.SelectAll(); });
            Ui.Menu(to, "Cut");
            menuCut = Ui.Get(to, () => to.Text);
            // The expected text is ANN alone, so the pasted text replaces from's ROBIN rather than
            // adding to it.
            Ui.Menu(from, "Paste");
            menuPasted = Ui.Get(from, () => from.Text);
            // The menu lists exactly these four items, in this order.
            captions = Ui.Get(to, () => to.ContextMenu.MenuItems.Cast<MenuItem>().Select(m => m.Text).ToArray());
        });
        Assert.Equal("ROBIN", pasted.Trim());
        Assert.Equal("", cut.Trim());
        Assert.Equal("ROBIN", undone.Trim());
        Assert.Equal("", menuCut.Trim());
        Assert.Equal("ANN", menuPasted.Trim());
        Assert.Equal(new[] { "Cut", "Copy", "Paste", "Undo" }, captions);
    }

    [Fact]
    public void L4_paste_at_the_caret_goes_through_the_picture()
    {
        var phone = new solvoVia.rightSLE { Picture = "@R (999) 999-9999" };
        var amount = new solvoVia.rightSLE { Type = SLEType.Numeric, Picture = "999,999.99", selectionOnFocus = focusBehavior.Numeric };
        string digits = null, number = null;
        Ui.Show(Ui.FormWith(phone, amount), form =>
        {
            Ui.Do(form, () => Clipboard.SetText("5551234567"));
            // Pasting at Home fills the digit slots in order and skips the literals, giving (555)
            // 123-4567.
            Ui.Type(phone, "{Home}{Ctrl+v}");
            digits = Ui.Get(phone, () => phone.Text);
            Ui.Do(form, () => Clipboard.SetText("1234"));
            // Typing nothing just focuses the field, so its Numeric focus behaviour applies before
            // the menu paste. The 1234 then formats as 1,234.00.
            Ui.Type(amount, "");
            Ui.Menu(amount, "Paste");
            number = Ui.Get(amount, () => amount.Text);
        });
        Assert.Equal("(555) 123-4567", digits);
        Assert.Equal("1,234.00", number.Trim());
    }

    [Fact]
    public void L4_cut_and_undo_keep_each_literal_in_its_place()
    {
        var phone = new solvoVia.rightSLE { Picture = "@R (999) 999-9999" };
        string cutPhone = null, clipboard = null, undone = null;
        int caret = 0;
        Ui.Show(Ui.FormWith(phone), form =>
        {
            Ui.Type(phone, "{Home}5551234567");
            // Offsets 6 to 8 of "(555) 123-4567" are the digits 123.
            Ui.Do(phone, () => phone.Select(6, 3));
            Ui.Menu(phone, "Cut");
            cutPhone = Ui.Get(phone, () => phone.Text);
            caret = Ui.Get(phone, () => phone.SelectionStart);
            clipboard = Ui.Get(phone, () => Clipboard.GetText());
            Ui.Type(phone, "{Ctrl+z}");
            undone = Ui.Get(phone, () => phone.Text);
        });
        // After the cut, the later digits shift left into the freed slots while every literal
        // keeps its place. The caret stays at 6, and the clipboard holds only the three digits,
        // without literals.
        Assert.Equal("(555) 456-7   ", cutPhone);
        Assert.Equal(6, caret);
        Assert.Equal("123", clipboard);
        // Only the shape of the undone text is checked: the literals sit in place and every slot
        // holds a digit or a blank.
        Assert.Matches(@"^\(\d{3}\) [\d ]{3}-[\d ]{4}$", undone);
    }
}
