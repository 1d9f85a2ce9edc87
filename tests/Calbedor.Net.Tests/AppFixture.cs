using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Calbedor.Net;
using Calbedor.Net.Classes;
using Xunit;

namespace Calbedor.Net.Tests
{
    /// <summary>
    /// Starts the program the way it starts itself (Program.Main on its own UI thread, under Xvfb), with settings
    /// that point it at this machine, and closes the message boxes it shows, keeping their texts.
    /// </summary>
    public sealed class AppFixture : IDisposable
    {
        /// <summary>
        /// The program runs on this thread for the whole run, and the tests reach it only through
        /// Invoke and BeginInvoke on Main.
        /// </summary>
        private readonly Thread ui;
        private readonly System.Threading.Timer closer;

        public MainForm Main => Program.MainForm;
        /// <summary>Where each standard window stood just after start ("-" when not shown), by its type name.</summary>
        public Dictionary<string, string> StartLayout { get; }
        public string StartLogicText { get; }
        /// <summary>The controller type the program took at start (ET13 is saved before it starts) and whether it had unsaved data.</summary>
        public Controllers StartController { get; }
        public bool StartUnsaved { get; }
        public List<string> Messages { get; } = new List<string>();
        /// <summary>The button a message box is answered with (Yes/No/Cancel prompts); OK otherwise.</summary>
        public DialogResult Answer { get; set; } = DialogResult.No;

        public AppFixture()
        {
            // These are saved before Program.Main runs because the program reads its settings at
            // start.
            SettingsReader.Load();
            SettingsReader.Settings.AddressIP = "127.0.0.1";
            SettingsReader.Settings.EnableTCP = false;
            SettingsReader.Settings.COMPort = "/tmp/calbedor-no-port";
            SettingsReader.Settings.Last_Project_Path = Path.GetTempPath();
            SettingsReader.Settings.Controllerkey = (int)Controllers.ET13;
            SettingsReader.Save();
            // The program reads its window layout beside its exe, which under the test runner is the runner's.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Main_DockPanel.config"),
                Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Main_DockPanel.config"), true);

            // Both visibilities are searched, so this works whether Main is private or public.
            MethodInfo main = typeof(Program).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            // As a background thread, a UI loop that never ends cannot keep the test process
            // alive.
            ui = new Thread(() => main.Invoke(null, null)) { IsBackground = true };
            // Windows Forms needs a single-threaded apartment on its UI thread.
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            // This waits at least 60 s for Main to set MainForm. If it never does, the next lines
            // fail with a NullReferenceException.
            for (int i = 0; i < 60000 && Program.MainForm == null; i++)
                Thread.Sleep(1);
            // Program.Main sets MainForm just before Application.Run shows it: Shown comes after MainForm_Load.
            var shown = new ManualResetEventSlim();
            Program.MainForm.Shown += (s, e) => shown.Set();
            Assert.True(shown.Wait(60000), "the main window did not start");
            // Other tests change the layout: the start test reads it as it was right after start.
            StartLayout = Ui(() => new[] { Main.CalbedorCodeTextBox.FindForm(), Main.LogicCodeTextBox.FindForm(), Main.browser }
                .OfType<WeifenLuo.WinFormsUI.Docking.DockContent>()
                .ToDictionary(w => w.GetType().Name, w => w.DockPanel == Main.Main_DockPanel && !w.IsHidden ? w.DockState.ToString() : "-"));
            StartLogicText = Ui(() => Main.LogicCodeTextBox.Text);
            StartUnsaved = Ui(() => Main.TextNotSaved);
            // The start type is read before it is overwritten on the next line.
            StartController = MainForm.ControllerKey;
            MainForm.ControllerKey = Controllers.ET02; // the tests start from the default type, as before
            // Starts after 200 ms and runs every 200 ms until Dispose. A message box stays open
            // for up to about that long.
            closer = new System.Threading.Timer(_ => CloseMessageBoxes(), null, 200, 200);
        }

        public void Ui(Action action) => Main.Invoke(action);

        /// <summary>
        /// Invoke returns object, so the result is cast back to T.
        /// </summary>
        public T Ui<T>(Func<T> func) => (T)Main.Invoke(func);

        /// <summary>Waits, without holding the UI thread, until the condition (checked on it) holds.</summary>
        public bool WaitFor(Func<bool> condition, int seconds = 20)
        {
            // Checks seconds × 10 times, 100 ms apart: the default 20 s gives 200 checks. The
            // sleep runs on the calling thread so the UI keeps pumping.
            for (int i = 0; i < seconds * 10; i++)
            {
                if (Ui(condition))
                    return true;
                Thread.Sleep(100);
            }
            return false;
        }

        private void CloseMessageBoxes()
        {
            try
            {
                // BeginInvoke keeps the timer thread from blocking on the UI. The modal box's own
                // loop still runs the queued action.
                Main.BeginInvoke((Action)(() =>
                {
                    // ToList takes a snapshot because setting DialogResult closes the box and
                    // changes OpenForms during the loop.
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        // If the private field is missing, the caption is kept instead.
                        string text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(form) as string;
                        // Locked because the timer adds from the UI thread while tests read the
                        // list from theirs.
                        lock (Messages)
                            Messages.Add(text ?? form.Text);
                        object buttons = form.GetType().GetField("msgbox_buttons", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(form);
                        bool yesNo = buttons is MessageBoxButtons mb && (mb == MessageBoxButtons.YesNo || mb == MessageBoxButtons.YesNoCancel);
                        // Setting DialogResult on a modal form closes it with that result.
                        form.DialogResult = yesNo ? Answer : DialogResult.OK;
                    }
                }));
            }
            catch (InvalidOperationException)
            {
            }
        }

        public void Dispose()
        {
            closer.Dispose();
            Answer = DialogResult.No;
            try
            {
                // Exit is queued rather than invoked, and the join gives up after 10 s.
                Main.BeginInvoke((Action)(() => Application.Exit()));
                ui.Join(10000);
            }
            catch (InvalidOperationException)
            {
            }
        }
    }

    /// <summary>
    /// Test classes in the "App" collection share one running program, and xUnit runs them one
    /// after another.
    /// </summary>
    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }
}
