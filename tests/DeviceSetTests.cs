using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AT42X_Software;
using Xunit;

public class DeviceSetTests
{
    private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
    /// <summary>
    /// Compared exactly as Run reports them, caption and text, including the full-width exclamation
    /// mark.
    /// </summary>
    private const string Illegal = "80X Software: Data is illegal, please enter again！";
    /// <summary>
    /// Opening this as a serial port fails, so DeviceSet reports an error instead of sending.
    /// </summary>
    private const string NoMeter = "/nonexistent/meter"; // a port that cannot be opened
    private const string OutOfRange = "80X Software: Data is out of range！";

    /// <summary>
    /// Reads private designer fields by name, so renaming a control breaks these tests.
    /// </summary>
    private static T Get<T>(object form, string name) => (T)form.GetType().GetField(name, Private).GetValue(form);

    private static void Call(object form, string handler, EventArgs e = null) =>
        form.GetType().GetMethod(handler, Private).Invoke(form, new object[] { form, e ?? EventArgs.Empty });

    private static string[] Settings(frmMain main) =>
        new[] { main.ATModel, main.ATBeep, main.ATTemp, main.ATAper, main.ATUp, main.ATDown };

    private static readonly string[] Defaults = { "tc-k", "OFF", "unit-c", "med", "1800.0", "-200" };
    private static readonly string[] Boxes = { "cmbModel", "cmbBeep", "cmbTemp", "cmbAper", "txtUp", "txtDown" };

    // Runs start; while it blocks, a timer closes each message box ("caption: text" is returned) and
    // hands the modal settings dialog, once it is open, to inDialog, outside the tick so that the timer
    // goes on closing the boxes that inDialog opens. A dialog that a failed test left open is not modal.
    private static List<string> Run(Action start, Action<frmDeviceSet> inDialog = null)
    {
        var messages = new List<string>();
        // A Windows Forms timer ticks on the UI thread, and only while a message loop runs, which
        // is while start blocks in ShowDialog or a message box.
        var timer = new Timer { Interval = 100 };
        timer.Tick += (s, e) =>
        {
            foreach (var form in Application.OpenForms.Cast<Form>().ToList())
            {
                // A form with a private msgbox_text field counts as a message box.
                var text = form.GetType().GetField("msgbox_text", Private);
                if (text != null)
                {
                    messages.Add(form.Text + ": " + text.GetValue(form));
                    form.Close();
                }
                else if (form is frmDeviceSet dialog && dialog.Modal && inDialog != null)
                {
                    // BeginInvoke lets this tick return before inDialog runs, and clearing
                    // inDialog hands the dialog over only once.
                    dialog.BeginInvoke(inDialog, dialog);
                    inDialog = null;
                }
            }
        };
        timer.Start();
        try { start(); }
        finally { timer.Dispose(); }
        return messages;
    }

    private static frmDeviceSet Shown(frmMain main)
    {
        var dialog = new frmDeviceSet(main);
        dialog.Show();
        return dialog;
    }

    /// <summary>
    /// A null value leaves its box as it is; values follow the order of Boxes.
    /// </summary>
    private static void Fill(frmDeviceSet dialog, params string[] values)
    {
        for (var i = 0; i < Boxes.Length; i++)
            if (values[i] != null)
                Get<Control>(dialog, Boxes[i]).Text = values[i];
    }

    [Fact]
    public void OpeningTheDialogFromTheMainWindowShowsItsSettings()
    {
        var main = new frmMain(NoMeter);
        string[] shown = null;
        Run(() => Call(main, "btnDeviceSet_Click"), dialog =>
        {
            shown = Boxes.Select(name => Get<Control>(dialog, name).Text).ToArray();
            Call(dialog, "btnCancel_Click");
        });
        Assert.Equal(Defaults, shown);
    }

    [Fact]
    public void KeyFilterPassesDigitsMinusBackspaceAndOneDecimalPoint()
    {
        var dialog = Shown(new frmMain(NoMeter));
        foreach (var box in new[] { "txtUp", "txtDown" })
        {
            // A decimal point is refused on an empty box and when one is already there, but is
            // accepted after a lone minus.
            foreach (var (text, key, refused) in new[]
                     {
                         ("", 'a', true), ("", '5', false), ("", '-', false), ("1", '\b', false),
                         ("", '.', true), ("1.5", '.', true), ("-", '.', false), ("1", '.', false)
                     })
            {
                Get<TextBox>(dialog, box).Text = text;
                var e = new KeyPressEventArgs(key);
                Call(dialog, box + "_KeyPress", e);
                Assert.True(refused == e.Handled, box + " \"" + text + "\" + '" + key + "'");
            }
        }
        dialog.Close();
    }

    [Fact]
    public void OkWithAMisplacedMinusOrNoNumberIsIllegalAndSendsNothing()
    {
        var main = new frmMain(NoMeter);
        var dialog = Shown(main);
        foreach (var (up, down) in new[]
                     { ("100", "5-"), ("100", "--5"), ("1-0", "-5"), ("--1", "-5"), ("", "-5"), ("100", "-") })
        {
            Fill(dialog, null, null, null, null, up, down);
            // Each pair gives exactly one message; afterwards the settings are unchanged and the
            // dialog is still open.
            Assert.Equal(new[] { Illegal }, Run(() => Call(dialog, "btnOK_Click")));
        }
        Assert.Equal(Defaults, Settings(main));
        Assert.False(dialog.IsDisposed);
        dialog.Close();
    }

    [Theory]
    [InlineData("unit-c", "1800.5", "-200", "txtUp", "1800.0")]
    [InlineData("unit-f", "3272", "-328.5", "txtDown", "-328.0")]
    [InlineData("unit-k", "2073.2", "100", "txtUp", "2073.15")]
    public void OkOutOfRangeResetsTheBoxToItsBound(string unit, string up, string down, string box, string bound)
    {
        var main = new frmMain(NoMeter);
        var dialog = Shown(main);
        Fill(dialog, null, null, unit, null, up, down);
        Assert.Equal(new[] { OutOfRange }, Run(() => Call(dialog, "btnOK_Click")));
        Assert.Equal(bound, Get<TextBox>(dialog, box).Text);
        Assert.Equal(Defaults, Settings(main));
        dialog.Close();
    }

    [Fact]
    public void OkSendsTheSettingsToTheMeter()
    {
        var port = Path.Combine(Path.GetTempPath(), "at42x-test-meter");
        // Four levels up from the test output folder; the script's standard output is read below
        // as the lines the meter received.
        var script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/meter.sh");
        var meter = Process.Start(new ProcessStartInfo("sh", "\"" + script + "\" " + port)
        { RedirectStandardOutput = true, UseShellExecute = false });
        try
        {
            // Waits up to 5 s (50 × 100 ms) for the script to create the port.
            for (var i = 0; i < 50 && !File.Exists(port); i++)
                System.Threading.Thread.Sleep(100);
            var main = new frmMain(port);
            frmDeviceSet shown = null;
            var messages = Run(() => Call(main, "btnDeviceSet_Click"), dialog =>
            {
                shown = dialog;
                Fill(dialog, "tc-j", "ON", "unit-f", "fast", "500", "-20");
                Call(dialog, "btnOK_Click");
            });
            Assert.Empty(messages);
            Assert.Equal(new[] { "tc-j", "ON", "unit-f", "fast", "500", "-20" }, Settings(main));
            Assert.False(shown.Visible);
            string[] received = null;
            // Read on a separate thread so that a meter that got fewer than six lines fails the
            // test after 5 s instead of blocking ReadLine.
            var reader = new System.Threading.Thread(() =>
                received = Enumerable.Range(0, 6).Select(_ => meter.StandardOutput.ReadLine()).ToArray());
            reader.Start();
            Assert.True(reader.Join(5000), "the meter received fewer than six lines");
            Assert.Equal(new[] { "MODEL tc-j", "BEEP ON", "UNIT unit-f", "RATE fast", "HIGH 500", "LOW -20" },
                received);
        }
        finally
        {
            // Stops the script even when an assertion fails.
            meter.Kill();
        }
    }

    [Fact]
    public void CancelClosesTheDialogAndKeepsTheSettings()
    {
        var main = new frmMain(NoMeter);
        frmDeviceSet shown = null;
        Run(() => Call(main, "btnDeviceSet_Click"), dialog =>
        {
            shown = dialog;
            Fill(dialog, "tc-j", "ON", "unit-f", "fast", "500", "-20");
            Call(dialog, "btnCancel_Click");
        });
        Assert.False(shown.Visible);
        Assert.Equal(Defaults, Settings(main));
    }

    [Fact]
    public void DeviceSetWithAPortThatCannotBeOpenedShowsTheReason()
    {
        var main = new frmMain(NoMeter);
        var messages = Run(main.DeviceSet);
        // The text is the exception's message, which can differ, so only the caption and a
        // non-empty text are checked.
        Assert.Single(messages);
        Assert.StartsWith("80X Software: ", messages[0]);
        Assert.True(messages[0].Length > "80X Software: ".Length);
    }
}
