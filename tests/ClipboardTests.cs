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
            Ui.Type(to, "{Ctrl+x}");
            cut = Ui.Get(to, () => to.Text);
            Ui.Type(to, "{Ctrl+z}");
            undone = Ui.Get(to, () => to.Text);
            Ui.Do(to, () => { to.Text = "ann"; to.SelectAll(); });
            Ui.Menu(to, "Cut");
            menuCut = Ui.Get(to, () => to.Text);
            Ui.Menu(from, "Paste");
            menuPasted = Ui.Get(from, () => from.Text);
            captions = Ui.Get(to, () => to.ContextMenu.MenuItems.Cast<MenuItem>().Select(m => m.Text).ToArray());
        });
        Assert.Equal("ROBIN", pasted.Trim());
        Assert.Equal("", cut.Trim());
        Assert.Equal("ROBIN", undone.Trim());
        Assert.Equal("", menuCut.Trim());
        Assert.Equal("ANN", menuPasted.Trim());
        Assert.Equal(new[] { "Cut", "Copy", "Paste", "Undo" }, captions);
    }
}
