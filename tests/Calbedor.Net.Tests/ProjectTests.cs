/*
 * Opens, saves and closes whole projects through the main window's menus and toolbar, checking
 * what reaches the editors and tables and what is written to disk. The class also holds the static
 * helpers other test classes import. Texts and Restore keep and put back the controller key and
 * editor texts. Field reads members by reflection. Click presses a ToolStrip item. Dialog and
 * FileDialog answer modal forms. FsDump and OpenNew build and open a project file. Every test uses
 * its own temp folder, sets the controller key it needs, and leaves the rest to Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Calbedor.Net.Classes.FileSystem;
using Calbedor.Net.Classes.FileSystem.Providers;
using Calbedor.Net.Forms;
using Calbedor.Net.Forms.ProjectForms;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace Calbedor.Net.Tests
{
    [Collection("App")]
    public class ProjectTests : IDisposable
    {
        private readonly AppFixture app;
        /// <summary>
        /// Read before the test changes MainForm.ControllerKey, so Dispose can restore it.
        /// </summary>
        private readonly Controllers controller = MainForm.ControllerKey;
        private readonly string dir = Path.Combine(Path.GetTempPath(), "pt-" + Guid.NewGuid().ToString("N").Substring(0, 8));
        private readonly (string, string) texts;

        public ProjectTests(AppFixture app)
        {
            this.app = app;
            Directory.CreateDirectory(dir);
            texts = Texts(app);
        }

        public void Dispose() => Restore(app, controller, texts);

        /// <summary>
        /// Captures the Calbedor and Logic editors' texts as a tuple, in that order, for Restore.
        /// </summary>
        internal static (string, string) Texts(AppFixture app) => app.Ui(() => (app.Main.CalbedorCodeTextBox.Text, app.Main.LogicCodeTextBox.Text));

        /// <summary>Puts back the controller type and the editors' texts the other tests start from.</summary>
        internal static void Restore(AppFixture app, Controllers controller, (string calbedor, string logic) texts)
        {
            // The key is a static of MainForm and is put back outside the UI call.
            MainForm.ControllerKey = controller;
            // Leaves app.Answer at No for the next test, whatever the test set it to.
            app.Answer = DialogResult.No;
            app.Ui(() =>
            {
                app.Main.CalbedorCodeTextBox.Text = texts.calbedor;
                app.Main.LogicCodeTextBox.Text = texts.logic;
                // Cleared after the texts are put back, so the window counts as saved for the next
                // test.
                app.Main.TextNotSaved = false;
            });
        }

        /// <summary>
        /// Climbs from the owner's type through its base types, because GetField does not return
        /// private fields declared on a base class. If no type in the chain declares the name, t
        /// becomes null and the loop throws.
        /// </summary>
        internal static T Field<T>(object owner, string name)
        {
            for (Type t = owner.GetType(); ; t = t.BaseType)
                if (t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public) is FieldInfo f)
                    return (T)f.GetValue(owner);
        }

        /// <summary>
        /// Flattens a menu tree depth first, with each drop-down item placed before its own items.
        /// For example: Файл, then Файл's items, then the next top item.
        /// </summary>
        private static IEnumerable<ToolStripItem> Items(ToolStripItemCollection items) =>
            items.Cast<ToolStripItem>().SelectMany(i => i is ToolStripDropDownItem d ? Items(d.DropDownItems).Prepend(i) : new[] { i });

        /// <summary>Clicks a menu item or toolbar button of the main window without waiting for the dialogs it shows.</summary>
        internal static void Click(AppFixture app, string name) => app.Ui(() => app.Main.BeginInvoke((Action)(() =>
            app.Main.Controls.OfType<ToolStrip>().SelectMany(s => Items(s.Items)).First(i => i.Name == name).PerformClick())));

        /// <summary>Waits for the program's modal dialog T, fills it and closes it with the result fill returns.</summary>
        internal static void Dialog<T>(AppFixture app, Func<T, DialogResult> fill, Func<T, bool> match = null) where T : Form
        {
            // Assigned inside the wait's lambda, so it holds the form that was found once the wait
            // succeeds.
            T form = null;
            // Polls the open forms for a visible T that also passes match. The failure message
            // names the type that never appeared.
            Assert.True(app.WaitFor(() => (form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (match == null || match(f)))) != null), typeof(T).Name + " not shown");
            // Setting DialogResult on a form shown with ShowDialog closes it, so the value
            // returned by fill both ends the dialog and becomes its result.
            app.Ui(() => form.DialogResult = fill(form));
            // Waits until the dialog is hidden, that is, until the modal call in the program has
            // returned.
            Assert.True(app.WaitFor(() => !form.Visible));
            app.Ui(() => { });
        }

        /// <summary>Answers a file dialog (Mono's own form) with the file name, as a user choosing it.</summary>
        internal static void FileDialog(AppFixture app, string file) => Dialog<Form>(app, f =>
        {
            // Mono's file dialog is shown as an inner form whose non-public field owner holds the
            // FileDialog object.
            var dialog = Field<FileDialog>(f, "owner");
            Field<ComboBox>(dialog, "fileNameComboBox").Text = file;
            // The file name is typed into the dialog's name combo box and the dialog's own
            // Open/Save handler is invoked, which sets the form's DialogResult returned next.
            typeof(FileDialog).GetMethod("OnClickOpenSaveButton", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { null, EventArgs.Empty });
            return f.DialogResult;
        }, f => f.GetType().Name == "DialogForm");

        internal static string FsDump(params (string path, string text)[] files)
        {
            // Builds an in-memory file system holding the given files and serialises it with
            // BririnexProvider. With no arguments the dump is of an empty file system.
            var fs = new UFileSystem();
            foreach (var (path, text) in files)
                fs.CreateFile(path).SetText(text);
            return Convert.ToBase64String(BririnexProvider.Save(fs));
        }

        /// <summary>Writes a single-file ETXX project and opens it through Файл → Открыть.</summary>
        internal static string OpenNew(AppFixture app, string dir, string fsDump)
        {
            string file = Path.Combine(dir, "a.xml");
            // A single-file project: two Calbedor lines, one Logic line, the file system dump and
            // one timer (100, 101, 10, "t"). Several tests assert these exact values after
            // opening.
            File.WriteAllText(file, "<CALBEDOR><project><property><type>IsMultifileProject</type><value>False</value></property></project>" +
                "<program_text lines=\"2\"><line>#?100=PUMP</line><line>PUMP=1</line></program_text><logic_text lines_L=\"1\"><line_L>void start(){}</line_L></logic_text>" +
                $"<fs_dump><value>{fsDump}</value></fs_dump>" +
                "<timers count=\"1\"><timer><in>100</in><out>101</out><value>10</value><comment>t</comment></timer></timers><timers_100msec count=\"0\"/><counters count=\"0\"/></CALBEDOR>");
            // ETXX is the controller whose projects these tests open and save as XML files.
            MainForm.ControllerKey = Controllers.ETXX;
            // The open is posted by Click, so FileDialog then answers the dialog it shows.
            Click(app, "открытьToolStripMenuItem");
            FileDialog(app, file);
            return file;
        }

        /// <summary>
        /// Returns null when the element is missing, which lets a test check that a multi-file save
        /// wrote no program_text.
        /// </summary>
        private string[] Lines(string file, string element) => XDocument.Load(file).Root.Element(element)?.Elements().Select(e => e.Value).ToArray();

        [Fact]
        public void OpenLoadsTheProjectIntoEditorsTablesAndFileSystem()
        {
            string file = OpenNew(app, dir, FsDump(("/lib/Memory.lgc", "#define X 1")));

            // The two line elements are joined with "\n" into the editor's text.
            Assert.Equal("#?100=PUMP\nPUMP=1", app.Ui(() => app.Main.CalbedorCodeTextBox.Text));
            Assert.StartsWith("void start(){}", app.Ui(() => app.Main.LogicCodeTextBox.Text));
            Assert.Equal(new object[] { "100", "101", "10", "t" }, MainForm.TimersTable.Rows.Cast<System.Data.DataRow>().Single().ItemArray);
            Assert.Equal("#define X 1", MainForm.FileSystem.OpenFile("/lib/Memory.lgc").GetText());
            // Opening sets the project name to the file name, remembers the folder as the last
            // project path, and leaves nothing unsaved.
            Assert.Equal(("a.xml", dir, false), (app.Main.ProjectHandler.ProjectName, Classes.SettingsReader.Settings.Last_Project_Path, app.Main.TextNotSaved));
        }

        [Fact]
        public void SaveWritesTheEditedProjectBackToItsFile()
        {
            string file = OpenNew(app, dir, FsDump());
            app.Ui(() => app.Main.CalbedorCodeTextBox.Text = "#?100=PUMP\nPUMP=0");
            Click(app, "TStripButton_Save");
            app.Ui(() => { });

            // The edited second line was written back line by line.
            Assert.Equal(new[] { "#?100=PUMP", "PUMP=0" }, Lines(file, "program_text"));
            Assert.Equal("1", XDocument.Load(file).Root.Element("timers").Attribute("count").Value);
            // The saved file also carries a c_mode element whose mode attribute is "0".
            Assert.Equal("0", XDocument.Load(file).Root.Element("c_mode").Attribute("mode").Value);
            Assert.False(app.Main.TextNotSaved);

            // opened and saved again, the texts keep their lines
            Click(app, "открытьToolStripMenuItem");
            FileDialog(app, file);
            // Open and Save are posted in that order and run on the UI thread in that order, so
            // the save sees the reopened project.
            Click(app, "TStripButton_Save");
            app.Ui(() => { });
            // The Logic line of the first file survives both round trips.
            Assert.Equal(new[] { "#?100=PUMP", "PUMP=0", "void start(){}" }, Lines(file, "program_text").Concat(Lines(file, "logic_text")));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void SaveAsWritesASingleFileOrAMultiFileProject(bool multi)
        {
            OpenNew(app, dir, FsDump(("/lib/Memory.lgc", "#define X 1")));
            string file = Path.Combine(dir, "p", "p.xml");
            // The target folder p has to exist before the save dialog is answered with a path
            // inside it.
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            Click(app, "TStripButton_SaveAs");
            // Save As first asks for the project type; the radio button decides single-file or
            // multi-file.
            Dialog<ProjectTypeSelection>(app, f => { Field<RadioButton>(f, multi ? "rbMultifile" : "rbSingleFile").Checked = true; return DialogResult.OK; });
            FileDialog(app, file);

            // A multi-file save writes no program_text and no fs_dump into the XML. It does create
            // a .upakignore folder and writes the project's files beside the XML, for example
            // lib/Memory.lgc.
            Assert.Equal(multi, Lines(file, "program_text") == null);
            Assert.Equal(multi, XDocument.Load(file).Root.Element("fs_dump") == null);
            Assert.Equal(multi, Directory.Exists(Path.Combine(dir, "p", ".upakignore")));
            Assert.Equal(multi ? "#define X 1" : null, File.Exists(Path.Combine(dir, "p", "lib", "Memory.lgc")) ? File.ReadAllText(Path.Combine(dir, "p", "lib", "Memory.lgc")) : null);
            if (!multi)
                return;
            // the multi-file project opens from its folder: calbedor.txt, logic.txt and the files beside the XML
            File.WriteAllText(Path.Combine(dir, "p", "calbedor.txt"), "#?7=X");
            File.WriteAllText(Path.Combine(dir, "p", "lib", "Memory.lgc"), "#define Y 2");
            Click(app, "открытьToolStripMenuItem");
            FileDialog(app, file);
            Assert.Equal("#?7=X", app.Ui(() => app.Main.CalbedorCodeTextBox.Text));
            Assert.Equal("#define Y 2", MainForm.FileSystem.OpenFile("/lib/Memory.lgc").GetText());
            Assert.True(app.Main.ProjectHandler.IsMultifileProject);
        }

        [Fact]
        public void MultiFileProjectKeepsFileFlagsAndPasswords()
        {
            string file = OpenNew(app, dir, FsDump(("/lib/u1.upk", "x"), ("/a.txt", "y")));
            // The project is turned multi-file directly, so the following Save writes the flags
            // and password to disk rather than into a dump.
            app.Main.ProjectHandler.IsMultifileProject = true;
            MainForm.FileSystem.OpenFile("/lib/u1.upk").SetFlags(FileFlags.ReadOnly);
            MainForm.FileSystem.OpenFile("/a.txt").SetPassword("pw");
            // Save and Open are both posted and run in that order, so the file is written before
            // it is opened again.
            Click(app, "TStripButton_Save");
            Click(app, "открытьToolStripMenuItem");
            FileDialog(app, file);
            Assert.True(app.Main.ProjectHandler.IsMultifileProject);
            Assert.Equal(FileFlags.ReadOnly, MainForm.FileSystem.OpenFile("/lib/u1.upk").GetFlags());
            // Setting a password leaves the file flagged PasswordProtected, and the password reads
            // back after the reopen.
            Assert.Equal((FileFlags.PasswordProtected, "pw"), (MainForm.FileSystem.OpenFile("/a.txt").GetFlags(), MainForm.FileSystem.OpenFile("/a.txt").GetPassword()));
        }

        [Theory]
        [InlineData(Controllers.ET13)]
        [InlineData(Controllers.ET02)]
        public void GenericProjectIsSavedAsUpjWithResFilesAndOpensAgain(Controllers key)
        {
            // ET13 and ET02 projects are saved as a folder with a .upj file and a Res folder
            // instead of an XML file.
            MainForm.ControllerKey = key;
            app.Ui(() =>
            {
                app.Main.CalbedorCodeTextBox.Text = "#?100=PUMP";
                app.Main.LogicCodeTextBox.Text = "void main(){}";
                MainForm.TimersTable.Rows.Clear();
                MainForm.TimersTable.Rows.Add("100", "101", "10", "t");
                // The first message row holds a register and a text; only ET13 is expected to keep
                // it.
                MainForm.Messages.Rows[0].ItemArray = new object[] { "5", "m" };
            });
            string project = Path.Combine(dir, "g");
            Click(app, "TStripButton_SaveAs");
            // The save dialog is answered with a folder path "g"; the project becomes g/g.upj with
            // JSON files under g/Res.
            FileDialog(app, project);
            Assert.Contains("\"TimersCount\": 1", File.ReadAllText(Path.Combine(project, "Res", "Timers.json")));

            // Everything is cleared before the reopen, so the asserts below prove the values came
            // back from the files.
            app.Ui(() =>
            {
                app.Main.CalbedorCodeTextBox.Text = app.Main.LogicCodeTextBox.Text = "";
                MainForm.TimersTable.Rows.Clear();
                MainForm.Messages.Rows[0].ItemArray = new object[] { "", "" };
            });
            Click(app, "открытьToolStripMenuItem");
            FileDialog(app, Path.Combine(project, "g.upj"));
            Assert.Equal("#?100=PUMP", app.Ui(() => app.Main.CalbedorCodeTextBox.Text));
            Assert.Equal(new object[] { "100", "101", "10", "t" }, MainForm.TimersTable.Rows.Cast<System.Data.DataRow>().Single().ItemArray);
            // For ET13 the Logic text and the message come back; for ET02 both come back empty.
            Assert.Equal(key == Controllers.ET13 ? ("void main(){}", "m") : ("", ""), (app.Ui(() => app.Main.LogicCodeTextBox.Text), MainForm.Messages.Rows[0]["Msg"]));
            // The project name is the folder's name, without the .upj extension.
            Assert.Equal(("g", key), (app.Main.ProjectHandler.ProjectName, app.Main.ProjectHandler.ControllerType));
        }

        [Fact]
        public void LegacyEt02XmlProjectOpens()
        {
            string file = Path.Combine(dir, "old.xml");
            // A file without count attributes and without a project element, with dosers and
            // modules sections.
            File.WriteAllText(file, "<CALBEDOR><program_text><line>#?100=PUMP</line></program_text><timers><timer><in>100</in><out>101</out><value>10</value>" +
                "<comment>t</comment></timer></timers><timers_100msec><timer><in>102</in><out>103</out><value>5</value><comment>m</comment></timer></timers_100msec>" +
                "<dosers count=\"0\"/><modules><modules_et01 count=\"0\"/><modules_et05 count=\"0\"/>" +
                "<modules_et07 count=\"0\"/></modules></CALBEDOR>");
            MainForm.ControllerKey = Controllers.ET02;
            Click(app, "открытьToolStripMenuItem");
            FileDialog(app, file);
            // This open leaves a trailing "\n" after the single line.
            Assert.Equal("#?100=PUMP\n", app.Ui(() => app.Main.CalbedorCodeTextBox.Text));
            Assert.Equal(new object[] { "100", "101", "10", "t" }, MainForm.TimersTable.Rows.Cast<System.Data.DataRow>().Single().ItemArray);
            // The timers_100msec section fills the millisecond timers table.
            Assert.Equal(new object[] { "102", "103", "5", "m" }, MainForm.TimersMsTable.Rows.Cast<System.Data.DataRow>().Single().ItemArray);
            Assert.Equal(Controllers.ET02, app.Main.ProjectHandler.ControllerType);
        }

        /// <summary>Closes the main window as the user would, with a handler after the program's that keeps it open.</summary>
        private void CloseKeepingOpen()
        {
            // Handlers run in the order they were added, so this one runs after the program's own
            // closing handler and cancels the close that handler allowed.
            FormClosingEventHandler keep = (s, e) => e.Cancel = true;
            app.Ui(() =>
            {
                app.Main.FormClosing += keep;
                app.Main.Close();
                // Removed at once, so later closes behave normally.
                app.Main.FormClosing -= keep;
            });
        }

        [Fact]
        public void ClosingWithUnsavedChangesAsksAndSavesOrStaysOpen()
        {
            string file = OpenNew(app, dir, FsDump());
            app.Ui(() => app.Main.CalbedorCodeTextBox.Text = "PUMP=0");
            // Cancel at the unsaved-data prompt must keep the window open and leave the file
            // untouched.
            app.Answer = DialogResult.Cancel;
            app.Ui(() => app.Main.Close());
            Assert.True(app.Ui(() => app.Main.Visible));
            Assert.Equal(new[] { "#?100=PUMP", "PUMP=1" }, Lines(file, "program_text"));
            Assert.Equal("Остались несохраненные данные. Сохранить?", app.Messages.Last());

            // Yes at the same prompt saves the edited text before the close goes on, which the
            // added handler then cancels.
            app.Answer = DialogResult.Yes;
            CloseKeepingOpen();
            Assert.Equal(new[] { "PUMP=0" }, Lines(file, "program_text"));
        }

        [Fact]
        public void ClosingSavesTheWindowLayoutThatStartUpLoads()
        {
            // The dock layout file sits beside the executable.
            string config = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Main_DockPanel.config");
            var timers = Field<DockContent>(app.Main, "m_TimersWindow");
            Click(app, "TSMI_Timers");
            // Marked saved so the close asks nothing before it writes the layout.
            app.Ui(() => app.Main.TextNotSaved = false);
            CloseKeepingOpen();
            var state = app.Ui(() => timers.DockState);
            // The layout file records the Timers window by its type name together with the dock
            // state it had when closing.
            Assert.Contains("PersistString=\"Calbedor.Net.Forms.TimersWindow\" DockState=\"" + state, File.ReadAllText(config));

            app.Ui(() => timers.Hide());
            // Loading the saved layout with the form's own deserialize callback must show the
            // hidden window again in the same state.
            app.Ui(() => app.Main.Main_DockPanel.LoadFromXml(config, Field<DeserializeDockContent>(app.Main, "m_deserializeDockContent")));
            Assert.True(app.Ui(() => timers.Visible && timers.DockState == state));
            app.Ui(() => timers.Hide());
        }

        [Fact]
        public void ControllerChoiceSetsTheControllerType()
        {
            // The settings file is kept verbatim and written back at the end, since choosing a
            // controller changes it.
            string settings = File.ReadAllText(Classes.SettingsReader.FilePath);
            int key = app.Main.m_setup.Controller_Key;
            Click(app, "выборКонтроллераToolStripMenuItem");
            Dialog<CONSettings>(app, f =>
            {
                f.ControllersComboBox.SelectedItem = "ET-13";
                // Controls.Find with true searches nested containers for the OK button.
                f.Controls.Find("bt_OK", true).OfType<Button>().Single().PerformClick();
                return f.DialogResult;
            });
            Assert.Equal(Controllers.ET13, MainForm.ControllerKey);
            // The choice reaches both the static key and the saved settings.
            Assert.Equal((int)Controllers.ET13, Classes.SettingsReader.Settings.Controllerkey);
            File.WriteAllText(Classes.SettingsReader.FilePath, settings);
            // The settings are reloaded from the restored file and the form's setup gets its old
            // key back.
            Classes.SettingsReader.Load();
            app.Main.m_setup.Controller_Key = key;
        }
    }
}
