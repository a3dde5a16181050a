using System;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

// The forms of one test at a time: WinForms tests share the display and the message loop.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives forms as a user would under Xvfb: the form runs its own message loop on the test's thread,
/// while the steps run on a second thread that sends real X key and mouse events (XTest) and reads
/// the controls through Invoke.
/// </summary>
static class Ui
{
    [DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr name);
    [DllImport("libX11.so.6")] static extern int XSetInputFocus(IntPtr display, IntPtr window, int revertTo, IntPtr time);
    [DllImport("libX11.so.6")] static extern int XFlush(IntPtr display);
    [DllImport("libX11.so.6")] static extern IntPtr XStringToKeysym(string name);
    [DllImport("libX11.so.6")] static extern byte XKeysymToKeycode(IntPtr display, IntPtr keysym);
    [DllImport("libX11.so.6")] static extern IntPtr XKeycodeToKeysym(IntPtr display, byte keycode, int index);
    [DllImport("libXtst.so.6")] static extern int XTestFakeKeyEvent(IntPtr display, uint keycode, bool press, IntPtr delay);
    [DllImport("libXtst.so.6")] static extern int XTestFakeMotionEvent(IntPtr display, int screen, int x, int y, IntPtr delay);
    [DllImport("libXtst.so.6")] static extern int XTestFakeButtonEvent(IntPtr display, uint button, bool press, IntPtr delay);
    static IntPtr display;

    /// <summary>
    /// Starts the program through its own Start (runtime init, Form1, message loop, exit steps) and
    /// runs the steps on Form1; returns Start's exit code once the form is closed.
    /// </summary>
    public static int RunProgram(Action<Form> steps)
    {
        int exitCode = 0;
        Drive(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Name == "Form1"), steps,
            () => exitCode = TestrightSLEMini.Exe.Functions.Start());
        return exitCode;
    }

    /// <summary>Shows a form of the test's own with Application.Run and runs the steps on it.</summary>
    public static void Show(Form form, Action<Form> steps)
    {
        Drive(() => form, steps, () => Application.Run(form));
    }

    /// <summary>
    /// Runs the message loop on a new thread of its own (Mono keeps message-queue state per thread);
    /// once the form is shown, the steps start on their own thread.
    /// </summary>
    static void Drive(Func<Form> find, Action<Form> steps, Action messageLoop)
    {
        Exception failure = null;
        var ui = new Thread(() => RunLoop(find, steps, messageLoop, ex => failure = failure ?? ex));
        ui.SetApartmentState(ApartmentState.STA);
        ui.Start();
        ui.Join();
        if (failure != null) throw new Exception("step failed", failure);
    }

    static void RunLoop(Func<Form> find, Action<Form> steps, Action messageLoop, Action<Exception> fail)
    {
        Exception failure = null;
        Thread worker = null;
        var timer = new System.Windows.Forms.Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            Form form = find();
            if (form == null || !form.Visible) return;
            timer.Dispose();
            // Mono can lose the quit that ends the loop when the main form closes: once it is gone,
            // a quit is posted to a window of this thread's own until the loop ends.
            IntPtr quitWindow = new Control().Handle;
            var quit = new System.Windows.Forms.Timer { Interval = 200 };
            quit.Tick += (c, a) => PostQuit(quitWindow);
            form.Disposed += (c, a) => quit.Start();
            worker = StartSteps(form, steps, ex => failure = ex);
        };
        timer.Start();
        // A test still running after a minute is ended: its forms are closed, topmost first.
        var watchdog = new System.Windows.Forms.Timer { Interval = 60000 };
        watchdog.Tick += (s, e) =>
        {
            watchdog.Interval = 200;
            failure = failure ?? new TimeoutException("the steps did not finish within a minute");
            Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible)?.Close();
        };
        watchdog.Start();
        try { messageLoop(); }
        catch (Exception ex) { fail(ex); }
        watchdog.Dispose();
        worker?.Join(10000);
        if (failure != null) fail(failure);
    }

    /// <summary>Posts WM_QUIT to a window through Mono's own XplatUI.PostMessage; no public call does.</summary>
    static void PostQuit(IntPtr window)
    {
        const int WM_QUIT = 0x12;
        var post = typeof(Application).Assembly.GetType("System.Windows.Forms.XplatUI").GetMethods(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
            .Single(m => m.Name == "PostMessage" && m.GetParameters().Length == 4);
        post.Invoke(null, new object[] { window, Enum.ToObject(post.GetParameters()[1].ParameterType, WM_QUIT), IntPtr.Zero, IntPtr.Zero });
    }

    static Thread StartSteps(Form form, Action<Form> steps, Action<Exception> fail)
    {
        IntPtr handle = form.Handle;
        var worker = new Thread(() =>
        {
            try
            {
                if (display == IntPtr.Zero) display = XOpenDisplay(IntPtr.Zero);
                // The window gets the X input focus, as a click on it would give it.
                XSetInputFocus(display, handle, 1, IntPtr.Zero);
                XFlush(display);
                Thread.Sleep(200);
                steps(form);
            }
            catch (Exception ex) { fail(ex); }
            finally
            {
                // Whatever the steps left open is closed, the topmost (modal) form first.
                try
                {
                    for (int i = 0; i < 50 && !form.IsDisposed; i++)
                    {
                        form.Invoke((Action)(() => { if (!form.IsDisposed) (Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible) ?? form).Close(); }));
                        Thread.Sleep(100);
                    }
                }
                catch (ObjectDisposedException) { }
                catch (InvalidOperationException) { }
            }
        }) { IsBackground = true };
        worker.Start();
        return worker;
    }

    /// <summary>Reads a value on the form's thread.</summary>
    public static T Get<T>(Control control, Func<T> read) { return (T)control.Invoke(read); }

    /// <summary>Runs an action on the form's thread.</summary>
    public static void Do(Control control, Action action) { control.Invoke(action); }

    /// <summary>Waits until the condition, read on the form's thread, holds.</summary>
    public static void WaitFor(Control control, Func<bool> condition)
    {
        for (int i = 0; i < 100 && !Get(control, condition); i++) Thread.Sleep(50);
    }

    /// <summary>A form of the test's own with the fields stacked in tab order, side buttons placed.</summary>
    public static Form FormWith(params Control[] fields)
    {
        var form = new Form { Name = "TestForm", Width = 400, Height = 400 };
        for (int i = 0; i < fields.Length; i++)
        {
            fields[i].Top = 5 + 30 * i;
            fields[i].Width = 200;
            fields[i].TabIndex = i;
        }
        form.Controls.AddRange(fields);
        foreach (var field in fields.OfType<solvoVia.rightSLE>()) field.zSetButton = solvoVia.KeyHandling.Auto;
        return form;
    }

    /// <summary>Clicks the field's context-menu item with this caption, without waiting for a dialog it opens.</summary>
    public static void Menu(Control field, string caption)
    {
        field.BeginInvoke((Action)(() => field.ContextMenu.MenuItems.Cast<MenuItem>().Single(m => m.Text == caption).PerformClick()));
    }

    /// <summary>Whether the action opens a dialog of type T; the dialog is closed again.</summary>
    public static bool Opens<T>(Form form, Action open) where T : Form
    {
        open();
        WaitFor(form, () => Application.OpenForms.OfType<T>().Any());
        bool opened = Get(form, () => Application.OpenForms.OfType<T>().Any());
        Do(form, () => Application.OpenForms.OfType<T>().SingleOrDefault()?.Close());
        WaitFor(form, () => !Application.OpenForms.OfType<T>().Any());
        return opened;
    }

    /// <summary>Waits until an open form of type T matches, and returns it.</summary>
    public static T Dialog<T>(Form form, Func<T, bool> which) where T : Form
    {
        WaitFor(form, () => Application.OpenForms.OfType<T>().Any(which));
        return Get(form, () => Application.OpenForms.OfType<T>().Single(which));
    }

    public static T Find<T>(Form form, string name) where T : Control
    {
        return Get(form, () => (T)form.Controls.Find(name, true).Single());
    }

    /// <summary>
    /// Focuses the control and types: plain characters, and {Name} for an X key name such as {Home},
    /// {End}, {BackSpace}, {Delete}, {Left}, {Up}, {Return}, {Prior}; {Ctrl+c} holds Control.
    /// </summary>
    public static void Type(Control control, string keys)
    {
        Do(control, () => control.Focus());
        for (int i = 0; i < keys.Length; i++)
        {
            string name = keys[i].ToString();
            bool ctrl = false;
            if (keys[i] == '{')
            {
                int end = keys.IndexOf('}', i);
                name = keys.Substring(i + 1, end - i - 1);
                i = end;
                ctrl = name.StartsWith("Ctrl+");
                if (ctrl) name = name.Substring(5);
            }
            Key(name, ctrl);
        }
        Settle(control);
    }

    static void Key(string name, bool ctrl)
    {
        string keysym = name.Length > 1 ? name : Symbols.TryGetValue(name[0], out string s) ? s : name;
        IntPtr sym = XStringToKeysym(keysym);
        byte code = XKeysymToKeycode(display, sym);
        bool shift = XKeycodeToKeysym(display, code, 0) != sym;
        byte shiftCode = XKeysymToKeycode(display, XStringToKeysym("Shift_L"));
        byte ctrlCode = XKeysymToKeycode(display, XStringToKeysym("Control_L"));
        if (ctrl) XTestFakeKeyEvent(display, ctrlCode, true, IntPtr.Zero);
        if (shift) XTestFakeKeyEvent(display, shiftCode, true, IntPtr.Zero);
        XTestFakeKeyEvent(display, code, true, IntPtr.Zero);
        XTestFakeKeyEvent(display, code, false, IntPtr.Zero);
        if (shift) XTestFakeKeyEvent(display, shiftCode, false, IntPtr.Zero);
        if (ctrl) XTestFakeKeyEvent(display, ctrlCode, false, IntPtr.Zero);
        XFlush(display);
        Thread.Sleep(40);
    }

    static readonly System.Collections.Generic.Dictionary<char, string> Symbols = new System.Collections.Generic.Dictionary<char, string>
    {
        { ' ', "space" }, { '.', "period" }, { ',', "comma" }, { '-', "minus" }, { '+', "plus" }, { '*', "asterisk" },
        { '/', "slash" }, { '=', "equal" }, { '^', "asciicircum" }, { '%', "percent" }, { '(', "parenleft" }, { ')', "parenright" },
    };

    /// <summary>Clicks (count 2: double-clicks) a mouse button (1 left, 3 right) at a point of the control.</summary>
    public static void Click(Control control, Point at, int count = 1, uint button = 1)
    {
        Point screen = Get(control, () => control.PointToScreen(at));
        XTestFakeMotionEvent(display, -1, screen.X, screen.Y, IntPtr.Zero);
        for (int i = 0; i < count; i++)
        {
            XTestFakeButtonEvent(display, button, true, IntPtr.Zero);
            XTestFakeButtonEvent(display, button, false, IntPtr.Zero);
            XFlush(display);
            Thread.Sleep(40);
        }
        Settle(control);
    }

    public static void Click(Control control) { Click(control, Get(control, () => new Point(control.Width / 2, control.Height / 2))); }

    /// <summary>Lets the form's thread handle the events sent so far.</summary>
    static void Settle(Control control)
    {
        Thread.Sleep(150);
        try { control.BeginInvoke((Action)(() => { })); } catch (InvalidOperationException) { }
        Thread.Sleep(50);
    }

    /// <summary>The middle of a day cell of a calendar's grid (row 1 is the first week).</summary>
    public static Point DayCell(solvoVia.Calendar calendar, int row, int col)
    {
        Func<string, int> field = n => (int)typeof(solvoVia.Calendar).GetField(n, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(calendar);
        int width = field("liWidth") / 7, height = field("liHeight") / 7;
        return new Point((col - 1) * width + width / 2, field("liHead") + row * height + height / 2);
    }
}
