/*
 * Hosts file, folder, search and timer fields on plain forms built in the test, then drives their
 * buttons, dialogs and timers. Each test checks the text or the recorded call that results.
 * zSetButton is set to KeyHandling.Auto only after a field has been added to its form.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using solvoVia;
using Xunit;

/// <summary>L10-L13: file, folder, search and timer fields.</summary>
public class ServiceFieldTests
{
    /// <summary>
    /// Gives the search fields public methods they can find on their form. sleSearch records the
    /// calling field's Name together with its text, and findIt records a fixed tag, so each assert
    /// shows which method ran and what text it received.
    /// </summary>
    public class SearchForm : Form
    {
        public string Found;
        public void sleSearch(object field, string text) { Found = ((Control)field).Name + ":" + text; }
        public void findIt(object field, string text) { Found = "findIt:" + text; }
    }

    [Fact]
    public void L10_L11_file_and_folder_dialogs_put_the_choice_in_the_field()
    {
        // A fresh temp folder holding one .txt file gives the file dialog a known file to accept
        // and the folder dialog a known starting folder.
        string dir = Path.Combine(Path.GetTempPath(), "solvoVia-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "notes.txt"), "x");
        var file = new pbFileSLE { Title = "Pick a file", Filter = "Text files (*.txt)|*.txt", InitialDirectory = dir };
        var folder = new pbFolderSLE { Title = "Pick a folder", InitialDirectory = dir, Top = 40 };
        var form = new Form { Name = "DialogForm", Width = 400, Height = 200 };
        form.Controls.AddRange(new Control[] { file, folder });
        file.zSetButton = KeyHandling.Auto;
        folder.zSetButton = KeyHandling.Auto;
        string fileTitle = null, chosenFile = null, chosenFolder = null;
        Ui.Show(form, f =>
        {
            // BeginInvoke queues HandleButton, so this call returns before the modal dialog blocks
            // the form's thread. The file dialog is then found by the Title set on the field.
            Ui.Do(form, () => form.BeginInvoke((Action)file.HandleButton));
            Form fileDialog = Ui.Dialog<Form>(form, d => d.Text == "Pick a file");
            fileTitle = Ui.Get(fileDialog, () => fileDialog.Text);
            Ui.Type(fileDialog, "notes.txt{Return}");
            Ui.WaitFor(form, () => !fileDialog.Visible);
            chosenFile = Ui.Get(file, () => file.Text);
            Ui.Do(form, () => form.BeginInvoke((Action)folder.HandleButton));
            // The folder dialog is matched as any visible form other than the host. Pressing
            // Return accepts the starting folder, so the field's text must equal dir.
            Form folderDialog = Ui.Dialog<Form>(form, d => d != form && d.Visible);
            Ui.Type(folderDialog, "{Return}");
            Ui.WaitFor(form, () => !folderDialog.Visible);
            chosenFolder = Ui.Get(folder, () => folder.Text);
        });
        Assert.Equal("Pick a file", fileTitle);
        Assert.Equal(Path.Combine(dir, "notes.txt"), chosenFile);
        Assert.Equal(dir, chosenFolder);
    }

    [Fact]
    public void L12_search_button_calls_the_forms_method()
    {
        // The pbSearchSLE has no SearchMethod set and reached sleSearch through its button. The
        // SearchSLE names findIt and gets no button, so a double click inside it at (10, 5) is
        // what triggers its search.
        var search = new pbSearchSLE { Name = "who", Text = "ann" };
        var other = new SearchSLE { Top = 40, SearchMethod = "findIt", Text = "bob" };
        var form = new SearchForm { Name = "SearchForm" };
        form.Controls.AddRange(new Control[] { search, other });
        search.zSetButton = KeyHandling.Auto;
        string byButton = null, byMethod = null;
        Ui.Show(form, f =>
        {
            Ui.Click(Ui.Get(form, () => form.Controls.OfType<SLEButton>().Single()));
            byButton = form.Found;
            Ui.Click(other, new System.Drawing.Point(10, 5), 2);
            byMethod = form.Found;
        });
        Assert.Equal("who:ann", byButton);
        Assert.Equal("findIt:bob", byMethod);
    }

    [Fact]
    public void L13_timer_shows_clock_or_elapsed_count_by_Style()
    {
        // All three timers tick every 100 ms. After 1.3 s the Style 1 field shows a whole count of
        // 1. Style 0 shows a clock time. The Style 3 pattern fits elapsed minutes to two decimals:
        // 1.3 s / 60 ≈ 0.022, and 0.03 is allowed for timing slack.
        var seconds = new timerSLE { Style = 1, Interval = 100 };
        var clock = new timerSLE { Style = 0, Interval = 100, Top = 40 };
        var minutes = new timerSLE { Style = 3, Interval = 100, Top = 80 };
        var form = new Form { Name = "TimerForm" };
        form.Controls.AddRange(new Control[] { seconds, clock, minutes });
        string counted = null, stopped = null, time = null, decimals = null;
        Ui.Show(form, f =>
        {
            Ui.Do(form, () => { seconds.Start(); clock.Start(); minutes.Start(); });
            System.Threading.Thread.Sleep(1300);
            counted = Ui.Get(seconds, () => seconds.Text);
            time = Ui.Get(clock, () => clock.Text);
            decimals = Ui.Get(minutes, () => minutes.Text);
            Ui.Do(form, () => seconds.Stop());
            // A further 1.2 s would push a running count to 2, so an unchanged "1" shows that Stop
            // halted it.
            System.Threading.Thread.Sleep(1200);
            stopped = Ui.Get(seconds, () => seconds.Text);
        });
        Assert.Equal("1", counted);
        Assert.Equal("1", stopped);
        Assert.Matches(@"^\d\d:\d\d:\d\d$", time);
        Assert.Matches(@"^0\.0[23]$", decimals);
    }
}
