/*
 * Exercises the tool windows of the main window. Windows are opened through menu items found by
 * name and edited on the UI thread, and results are checked in the project's tables and files.
 * Where a window talks to the controller, the results are checked in the simulator's Modbus
 * registers. SaveAndReopen is the common round trip: it saves into a fresh temp folder, lets the
 * test wipe the state, and opens the file again, so later asserts prove the state came from disk.
 * Connect and Disconnect bracket the tests that use the controller, and each test undoes its
 * window state in finally.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Calbedor.Net.Classes;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace Calbedor.Net.Tests
{
    /// <summary>The tool windows of the Вид menu: each edit is saved with the project and opened again;
    /// what a window reads from the controller comes from the simulator.</summary>
    [Collection("App")]
    public class ToolWindowTests : IClassFixture<SimulatorFixture>, IDisposable
    {
        private readonly AppFixture app;
        /// <summary>
        /// Temp folders made by SaveAndReopen, deleted with their contents by Dispose.
        /// </summary>
        private readonly List<string> dirs = new List<string>();

        public ToolWindowTests(AppFixture app) => this.app = app;

        public void Dispose()
        {
            // Resets what SaveAndReopen and the tests change: the controller key, the loaded flag
            // and the recorded messages.
            MainForm.ControllerKey = Controllers.ETXX;
            app.Main.ProjectHandler.ProjectLoaded = false;
            app.Messages.Clear();
            foreach (string dir in dirs)
                Directory.Delete(dir, true);
        }

        /// <summary>
        /// Looks two levels below each top menu, at its items and their sub-items; First throws for
        /// a name found at neither level.
        /// </summary>
        private ToolStripMenuItem Menu(string name) => app.Main.MainMenuStrip.Items.OfType<ToolStripMenuItem>()
            .SelectMany(m => m.DropDownItems.OfType<ToolStripMenuItem>().SelectMany(i => new[] { i }.Concat(i.DropDownItems.OfType<ToolStripMenuItem>())))
            .First(i => i.Name == name);

        /// <summary>
        /// Static members are included, and GetValue ignores the instance for them, so static
        /// fields of MainForm can be read the same way.
        /// </summary>
        private T Field<T>(string name) => (T)typeof(MainForm).GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(app.Main);

        /// <summary>Runs the action, answers the file dialog it opens with the file, and waits until the action ends.</summary>
        private void WithFileDialog(Action open, string file)
        {
            bool done = false;
            // The action runs posted, so a modal file dialog it opens does not block the test.
            // done is set in finally, so the wait below also ends if the action throws.
            app.Ui(() => app.Main.BeginInvoke((Action)(() => { try { open(); } finally { done = true; } })));
            Form dialog = null;
            // Mono shows the file dialog as a form of type DialogForm.
            Assert.True(app.WaitFor(() => (dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "DialogForm")) != null));
            app.Ui(() =>
            {
                // as a user types the name and presses Открыть/Сохранить
                var owner = (FileDialog)dialog.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
                ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner)).Text = file;
                // Invokes the dialog's Open/Save handler after the name is set, as the button
                // would.
                typeof(FileDialog).GetMethod("OnClickOpenSaveButton", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, new object[] { null, EventArgs.Empty });
            });
            // The action has returned only after its dialog closed and its work after the dialog
            // finished.
            Assert.True(app.WaitFor(() => done));
        }

        /// <summary>Saves the project through Файл → Сохранить and opens it again through Файл → Открыть.</summary>
        private string SaveAndReopen(Action afterSave, Controllers controller = Controllers.ETXX)
        {
            // A short unique folder per call, registered so Dispose deletes it.
            string dir = Path.Combine(Path.GetTempPath(), "tw-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(dir);
            dirs.Add(dir);
            // ETXX projects are single XML files; other controllers get a project name without
            // extension and are saved as name.upj inside the folder.
            string name = controller == Controllers.ETXX ? "tw.xml" : "tw";
            // The key stays switched through the reopen and is set back to ETXX only afterwards.
            MainForm.ControllerKey = controller;
            app.Ui(() =>
            {
                // Path, name and the loaded flag are set directly, so Сохранить has its target
                // without a dialog; the file's existence is asserted right after.
                app.Main.ProjectHandler.ProjectPath = dir;
                app.Main.ProjectHandler.ProjectName = name;
                app.Main.ProjectHandler.ProjectLoaded = true;
                Menu("сохранитьToolStripMenuItem").PerformClick();
            });
            string file = Path.Combine(dir, controller == Controllers.ETXX ? name : name + ".upj");
            Assert.True(File.Exists(file));
            // Runs on the UI thread between save and open, to wipe the state the reopen must
            // restore.
            app.Ui(afterSave);
            WithFileDialog(() => Menu("открытьToolStripMenuItem").PerformClick(), file);
            MainForm.ControllerKey = Controllers.ETXX;
            return file;
        }

        /// <summary>
        /// Unlike ProjectTests.Field, looks only at the runtime type of the owner and not at its
        /// base types.
        /// </summary>
        private static T Get<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);

        /// <summary>Clicks an enabled button of a window, also when another tab hides the window.</summary>
        private static void Click(Control owner, string button)
        {
            Button b = Get<Button>(owner, button);
            // Asserted first, because OnClick below would run the handler even on a disabled
            // button.
            Assert.True(b.Enabled, button);
            // The protected OnClick raises Click directly; Button.PerformClick does nothing when
            // the button cannot be selected, as with a window hidden behind another tab.
            typeof(Button).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(b, new object[] { EventArgs.Empty });
        }

        private void Connect()
        {
            MainForm.ControllerKey = Controllers.ETXX;
            // Switches the saved settings to ETXX over TCP at the simulator's address.
            SettingsReader.Settings.Controllerkey = (int)Controllers.ETXX;
            SettingsReader.Settings.EnableTCP = true;
            SettingsReader.Settings.AddressIP = SimulatorFixture.Ip;
            // The serial port comes from the COM port in the settings, and TCP goes to the
            // simulator.
            app.Ui(() => app.Main.Exchange_Inst.Init_ETXX(new System.IO.Ports.SerialPort(SettingsReader.Settings.COMPort), 1, SimulatorFixture.Ip, true));
            // Waits until the exchange reports a working link.
            Assert.True(app.WaitFor(() => app.Main.Exchange_Status_ok));
        }

        private void Disconnect()
        {
            app.Ui(() => app.Main.Exchange_Inst.Close_ETXX());
            SettingsReader.Settings.EnableTCP = false;
            // Put back to the loopback default after the TCP test.
            SettingsReader.Settings.AddressIP = "127.0.0.1";
            Assert.True(app.WaitFor(() => !app.Main.Exchange_Status_ok));
        }

        private void Write(ushort reg, params ushort[] words)
        {
            // The buffer starts with the register number, followed by the words. For example,
            // Write(8024, 1234, 0) gives { 8024, 1234, 0 } with a count of 2.
            ushort[] buf = new[] { reg }.Concat(words).ToArray();
            // SendRegisterSynhr returns 1 when the write succeeded.
            Assert.Equal(1, app.Main.Exchange_Inst.SendRegisterSynhr(ref buf, (ushort)words.Length));
        }

        private ushort Read(ushort reg)
        {
            // Reads one register from the device at the address in the settings. GetRegister
            // returns 1 on success, and the word is then data[0].
            Assert.Equal(1, Calbedor.Net.Classes.Modbus.GetRegister(app.Main.Exchange_Inst.SerialPort, SettingsReader.Settings.COMAddress, out ushort[] data, reg, 1));
            return data[0];
        }

        [Fact]
        public void WatchWindowsPollRecordAndKeepTheirRows()
        {
            // All three watch tables start empty, so each holds only the row this test adds.
            app.Ui(() => { MainForm.dgvParamWatchTable_1.Rows.Clear(); MainForm.dgvParamWatchTable_2.Rows.Clear(); MainForm.dgvParamWatchTable_3.Rows.Clear(); });
            Connect();
            try
            {
                // These are the values the watch rows read back below: i0 shows 1234, and r5 shows
                // 1 once bit 5 of 6000 is set.
                Write(8024, 1234, 0);
                Write(6000, 1 << 5);
                string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs", "regTimeLog.txt");
                // Deleted first, so the wait below can only succeed on a record written during
                // this test.
                File.Delete(log);
                app.Ui(() =>
                {
                    MainForm.dgvParamWatchTable_1.Rows.Add("i0");
                    MainForm.dgvParamWatchTable_2.Rows.Add("r5");
                    // "foo" is a name the watch window does not know; its value is expected to
                    // read "Ошибка имени".
                    MainForm.dgvParamWatchTable_3.Rows.Add("foo");
                    foreach (string item in new[] { "окно1ToolStripMenuItem", "окно2ToolStripMenuItem", "окно3ToolStripMenuItem" })
                        Menu(item).PerformClick();
                    for (int i = 1; i <= 3; i++)
                        Click(Field<Form>("m_WatchWindow_" + i), "bt_Run");
                    // Recording of window 1 writes lines into logs/regTimeLog.txt.
                    Click(Field<Form>("m_WatchWindow_1"), "BT_Record");
                });
                // A record line holds the name, the value and the type between semicolons.
                Assert.True(app.WaitFor(() => File.Exists(log) && File.ReadAllText(log).Contains(";i0;1234;int")));
                Assert.True(app.WaitFor(() => MainForm.dgvParamWatchTable_2.Rows[0]["pwValue"] as string == "1"
                    && MainForm.dgvParamWatchTable_3.Rows[0]["pwValue"] as string == "Ошибка имени"));
                // Polling stops, so the new value 99 can reach the table only through the single
                // read of Refresh.
                app.Ui(() => { for (int i = 1; i <= 3; i++) Click(Field<Form>("m_WatchWindow_" + i), "bt_Stop"); });
                Write(8024, 99, 0);
                app.Ui(() => Click(Field<Form>("m_WatchWindow_1"), "bt_Refresh"));
                Assert.True(app.WaitFor(() => MainForm.dgvParamWatchTable_1.Rows[0]["pwValue"] as string == "99"));
                // Only the first table is wiped before reopening; the names of all three tables
                // must come back from the saved project.
                SaveAndReopen(() => MainForm.dgvParamWatchTable_1.Rows.Clear());
                app.Ui(() =>
                {
                    Assert.Equal("i0", MainForm.dgvParamWatchTable_1.Rows.Cast<DataRow>().Single()["pwName"]);
                    Assert.Equal("r5", MainForm.dgvParamWatchTable_2.Rows.Cast<DataRow>().Single()["pwName"]);
                    Assert.Equal("foo", MainForm.dgvParamWatchTable_3.Rows.Cast<DataRow>().Single()["pwName"]);
                });
            }
            finally
            {
                // In finally, so a failed assert still ends the connection that the other tests
                // reuse.
                Disconnect();
            }
        }

        /// <summary>
        /// The library window keeps its .trg files in this folder beside the test binaries, where
        /// the tests create and delete them.
        /// </summary>
        private static readonly string TargetFiles = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TargetFiles");

        /// <summary>Fills the library window's fields as a user does after Создать and presses Сохранить.</summary>
        private void CreateTrg(Form library, string name, int command, string address, int type, int region, string registers)
        {
            // Создать clears the form before the fields are filled; the combo boxes take the given
            // indexes.
            Click(library, "B_Create");
            Get<TextBox>(library, "TB_FileName").Text = name;
            Get<TextBox>(library, "TB_C_Name").Text = name;
            Get<ComboBox>(library, "cb_Command").SelectedIndex = command;
            Get<TextBox>(library, "tb_AddressR").Text = address;
            Get<ComboBox>(library, "cmB_DataTypeR").SelectedIndex = type;
            Get<ComboBox>(library, "cbB_RegionR").SelectedIndex = region;
            Get<TextBox>(library, "TB_NR_R").Text = registers;
            // Сохранить writes TargetFiles/name.trg.
            Click(library, "Bt_Save");
        }

        [Fact]
        public void LibraryWindowCreatesAndEditsTrgFiles()
        {
            string trg = Path.Combine(TargetFiles, "twAI8.trg");
            try
            {
                app.Ui(() =>
                {
                    Menu("TSMI_LibraryModules").PerformClick();
                    Form library = app.Main.m_LibraryModules;
                    // Name twAI8, command index 2, address 0, data type index 3, region index 3,
                    // and 8 registers.
                    CreateTrg(library, "twAI8", 2, "0", 3, 3, "8");
                    Assert.Contains("twAI8.trg", Get<ListBox>(library, "List_Files").Items.Cast<string>());
                    var xml = System.Xml.Linq.XElement.Load(trg).Element("settings");
                    // Each field is written to its element under settings. nrb_r is not typed in;
                    // it is written as 16 for the 8 registers.
                    Assert.Equal(new[] { "twAI8", "2", "0", "3", "3", "8", "16" }, new[] { "controller_name", "command", "addres_r", "data_type_r", "region_r", "nr_r", "nrb_r" }.Select(n => (string)xml.Element(n)));
                    // Редактировать: the fields come back from the file; Сохранить asks before it overwrites it
                    Get<ListBox>(library, "List_Files").SelectedItem = "twAI8.trg";
                    Click(library, "BT_Edit");
                    Assert.Equal("8", Get<TextBox>(library, "TB_NR_R").Text);
                    Get<TextBox>(library, "tb_AddressR").Text = "100";
                    // The overwrite prompt on saving over the same file is answered Yes.
                    app.Answer = DialogResult.Yes;
                    Click(library, "Bt_Save");
                });
                Assert.Contains("Файл уже существует. Перезаписать?", app.Messages);
                // The overwritten file now holds the new address.
                Assert.Equal("100", (string)System.Xml.Linq.XElement.Load(trg).Element("settings").Element("addres_r"));
            }
            finally
            {
                // Reset and deleted in finally, so the next test finds no prompt answer and no
                // leftover file.
                app.Answer = DialogResult.No;
                File.Delete(trg);
            }
        }

        [Fact]
        public void LibraryModulesReachTheProjectAndItsPollTable()
        {
            string trg = Path.Combine(TargetFiles, "twDIO.trg");
            Form library = app.Main.m_LibraryModules;
            Calbedor.Net.Forms.ModulesWindowEX modules = app.Main.m_ModulesWindowEX;
            try
            {
                app.Ui(() =>
                {
                    Menu("TSMI_LibraryModules").PerformClick();
                    Menu("TSMI_ModulesEX").PerformClick();
                    // Both windows' lists are cleared first, so the project holds only this test's
                    // module.
                    Click(library, "BT_Clear");
                    Click(modules, "BT_Clear");
                    CreateTrg(library, "twDIO", 2, "0", 11, 11, "2");
                    Get<ListBox>(library, "List_Files").SelectedItem = "twDIO.trg";
                    // Added twice on purpose. The second add only produces the "already in the
                    // project" message, so the list keeps one entry.
                    Click(library, "BT_Add_Project");
                    Click(library, "BT_Add_Project");
                    Assert.Equal(new[] { "twDIO.trg" }, Get<ListBox>(library, "List_Modules").Items.Cast<string>());
                    Get<ListBox>(modules, "List_Modules").SelectedItem = "twDIO";
                    // The module is placed into the modules tree from its library entry.
                    Click(modules, "BT_Add_Module");
                    Assert.Equal(1520, ((Calbedor.Net.Classes.Controls.ModuleTreeNodeEX)app.Main.ModulesTreeModelEX.Nodes.Single()).Inputs);
                    Get<ListBox>(library, "List_Modules").SelectedIndex = 0;
                    // Removing the library entry is refused while the module is in use, as the
                    // message checked below shows.
                    Click(library, "BT_Remove");
                });
                Assert.Contains("Файл - twDIO.trg уже есть в проекте!", app.Messages);
                Assert.Contains("Модуль используется в проекте!!!", app.Messages);
                // Made to exist before saving; the compile below fills this file with the module's
                // variables.
                if (MainForm.FileSystem.OpenFile("/lib/Modules.lgc") == null)
                    MainForm.FileSystem.CreateFile("/lib/Modules.lgc");
                // Both windows are cleared after the save, so the library entry and the poll table
                // can only come back from the saved project.
                SaveAndReopen(() => { Click(app.Main.m_ModulesWindowEX, "BT_Clear"); Click(app.Main.m_LibraryModules, "BT_Clear"); });
                app.Ui(() =>
                {
                    Assert.Equal("twDIO.trg", app.Main.m_LibraryModules.Library_Modules.Single().File_Name);
                    // After the reopen the poll table holds one device whose input registers start
                    // at 190.
                    Assert.Equal(190, modules.Poll_Table_EX.Single().Device_Config.start_reg_in);
                    Assert.Equal(1520, ((Calbedor.Net.Classes.Controls.ModuleTreeNodeEX)app.Main.ModulesTreeModelEX.Nodes.Single()).Inputs);
                    // the library file changes, and Обновить carries it into the poll table
                    var doc = System.Xml.Linq.XDocument.Load(trg);
                    doc.Root.Element("settings").Element("addres_r").Value = "50";
                    doc.Save(trg);
                    Get<ListBox>(library, "List_Files").SelectedItem = "twDIO.trg";
                    app.Answer = DialogResult.Yes;
                    Click(library, "Update_BT");
                    Assert.Equal(50, modules.Poll_Table_EX.Single().Device_Config.Addr_R);
                });
                // The message text is checked exactly as the program writes it.
                Assert.Contains("Оновлено  1 записей в таблице обмена", app.Messages);
                // the project's editor of /lib/Modules.lgc gets the module's variables when the program compiles
                Connect();
                CompileConnected(CompileTests.EmptyLogic);
                string variables = MainForm.FileSystem.OpenFile("/lib/Modules.lgc").GetText();
                Assert.StartsWith("# M", variables);
                // The variable of the module's first digital input points at 1520, the module's
                // Inputs value asserted above.
                Assert.Contains(" reg int  M1_DIN_1 = &1520;\n", variables);
            }
            finally
            {
                app.Answer = DialogResult.No;
                // Clears both windows and removes the project file and the .trg, so later tests
                // start without the module.
                app.Ui(() => { Click(modules, "BT_Clear"); Click(library, "BT_Clear"); });
                MainForm.FileSystem.OpenFile("/lib/Modules.lgc")?.Delete();
                File.Delete(trg);
                Disconnect();
            }
        }

        [Fact]
        public void LibraryImportsTrgFiles()
        {
            string source = Path.Combine(Path.GetTempPath(), "twImp.trg"), trg = Path.Combine(TargetFiles, "twImp.trg");
            // A minimal .trg with only a name and a command, written outside TargetFiles so the
            // import has to copy it in.
            File.WriteAllText(source, "<TRG_FILE><settings><controller_name>twImp</controller_name><command>2</command></settings></TRG_FILE>");
            try
            {
                app.Ui(() => Menu("TSMI_LibraryModules").PerformClick());
                // Импорт opens a file dialog; the file lands in TargetFiles under the same name
                // and shows in the file list.
                WithFileDialog(() => Click(app.Main.m_LibraryModules, "BT_Import"), source);
                Assert.True(File.Exists(trg));
                Assert.Contains("twImp.trg", app.Ui(() => Get<ListBox>(app.Main.m_LibraryModules, "List_Files").Items.Cast<string>().ToList()));
            }
            finally
            {
                File.Delete(source);
                File.Delete(trg);
            }
        }

        [Fact]
        public void ModuleMapTakesMultiplesOf8AndItsCountsReachTheProject()
        {
            string file = null;
            app.Ui(() =>
            {
                Menu("TSMI_ModuleMap").PerformClick();
                // Sets one ET-05 module; the saved Modules.json below reports ET05Count 1.
                Field<NumericUpDown>("numericUpDown2").Value = 1;
                DataGridView et05 = Field<DataGridView>("ET05Outputs");
                // 16 is a multiple of 8 and is taken; 12 is refused with a message, so the cell
                // keeps 16.
                foreach (string value in new[] { "16", "12" })
                {
                    et05.CurrentCell = et05.Rows[0].Cells[0];
                    // Goes through the grid's editing control, as typing does, so the grid's
                    // validation runs.
                    et05.BeginEdit(false);
                    et05.EditingControl.Text = value;
                    et05.EndEdit();
                }
                Assert.Equal("16", et05.Rows[0].Cells[0].Value.ToString());
            });
            Assert.Contains("Допустимы только числа кратные 8", app.Messages);
            try
            {
                // Saved as an ET13 project so the counts go to Res/Modules.json; the count is
                // zeroed before the reopen, so the reopen must restore 1.
                file = SaveAndReopen(() => app.Main.ProjectHandler.ET05ModulesCount = 0, Controllers.ET13);
                Assert.Equal(1, (int)Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(Path.Combine(Path.GetDirectoryName(file), "Res", "Modules.json")))["ET05Count"]);
                Assert.Equal(1, app.Main.ProjectHandler.ET05ModulesCount);
            }
            finally
            {
                // The ET-05 count goes back to 0 for the other tests.
                app.Ui(() => Field<NumericUpDown>("numericUpDown2").Value = 0);
            }
        }

        [Theory]
        [InlineData(Controllers.ET13)]
        [InlineData(Controllers.ET02)]
        public void ModuleMapKeepsCountsAddressesAndRegistersOfTheProject(Controllers controller)
        {
            // Module counts set to 2, 1 and 1 below, matching the 2, 2, 1 and 1 columns that Shown
            // reads from the four grids.
            string[] counts = { "numericUpDown1", "numericUpDown2", "numericUpDown3" };
            DataGridView[] grids = new[] { "ET01Inputs", "ET01Outputs", "ET05Outputs", "ET07Inputs" }.Select(Field<DataGridView>).ToArray();
            // the grids' text: "#address:registers" of each module
            string Shown() => string.Join(" | ", grids.Zip(new[] { 2, 2, 1, 1 }, (g, n) => string.Join(" ", Enumerable.Range(0, n).Select(i => $"{g.Columns[i].HeaderCell.Value}:{g.Rows[0].Cells[i].Value}"))));
            app.Ui(() =>
            {
                Menu("TSMI_ModuleMap").PerformClick();
                foreach (var (name, count) in counts.Zip(new[] { 2, 1, 1 }, (n, c) => (n, c)))
                    Field<NumericUpDown>(name).Value = count;
                // Triples of grid index, column and register value typed into the first row.
                foreach (var (grid, column, value) in new[] { (0, 0, "16"), (0, 1, "8"), (1, 0, "8"), (1, 1, "8"), (2, 0, "24"), (3, 0, "32") })
                    grids[grid].Rows[0].Cells[column].Value = value;
            });
            // each module's address through its column header's dialog
            foreach (var (grid, column, address) in new[] { (0, 0, 3), (1, 1, 4), (2, 0, 5), (3, 0, 7) })
            {
                // A left click on the column header, with row -1, opens the address dialog. It is
                // posted so the modal dialog does not block the test.
                app.Main.BeginInvoke((Action)(() => typeof(DataGridView).GetMethod("OnColumnHeaderMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(grids[grid], new object[] { new DataGridViewCellMouseEventArgs(column, -1, 5, 5, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)) })));
                Form dialog = null;
                Assert.True(app.WaitFor(() => (dialog = Application.OpenForms.OfType<Calbedor.Net.Forms.ModbusAddressEdit>().FirstOrDefault()) != null));
                // Sets the address and confirms, as a user would.
                app.Ui(() => { ((NumericUpDown)dialog.Controls["numAddress"]).Value = address; ((Button)dialog.Controls["btnOK"]).PerformClick(); });
                Assert.True(app.WaitFor(() => !dialog.Visible));
            }
            // The ET-01 grids share addresses: column 0 of the inputs grid set to 3 also shows #3
            // in the outputs grid, and column 1 of the outputs grid set to 4 shows #4 in the
            // inputs grid too.
            string expected = "#3:16 #4:8 | #3:8 #4:8 | #5:24 | #7:32";
            Assert.Equal(expected, app.Ui(Shown));
            try
            {
                // Run for ET13 and ET02; the counts are zeroed before the reopen, so both counts
                // and grids must come from the saved project.
                SaveAndReopen(() => { foreach (string name in counts) Field<NumericUpDown>(name).Value = 0; }, controller);
                app.Ui(() =>
                {
                    Assert.Equal("2 1 1", string.Join(" ", counts.Select(n => Field<NumericUpDown>(n).Value)));
                    Assert.Equal(expected, Shown());
                    // With two ET-01 modules only the first two columns are editable.
                    Assert.True(grids[0].Columns[2].ReadOnly && !grids[0].Columns[1].ReadOnly, "ET-01 has 2 columns in use");
                });
            }
            finally
            {
                // Counts go back to 0 in finally, so later tests see an empty module map.
                app.Ui(() => { foreach (string name in counts) Field<NumericUpDown>(name).Value = 0; });
            }
        }

        [Fact]
        public void TitlesAndMessagesReachTheEt13Project()
        {
            app.Ui(() =>
            {
                Menu("TSMI_Titels").PerformClick();
                Menu("TSMI_Messages").PerformClick();
                // The message and status tables come with 20 rows each.
                Assert.Equal(20, MainForm.Messages.Rows.Count);
                Assert.Equal(20, MainForm.Statuses.Rows.Count);
                MainForm.Buttons.Rows.Clear();
                MainForm.Buttons.Rows.Add("Пуск", "100");
                MainForm.Messages.Rows[0]["Reg"] = "200";
                MainForm.Messages.Rows[0]["Msg"] = "Авария";
                MainForm.Statuses.Rows[0]["Reg"] = "201";
                MainForm.Statuses.Rows[0]["Stat"] = "Работа";
            });
            // Saved as ET13; buttons, the first message text and the first status text are wiped
            // before the reopen.
            string file = SaveAndReopen(() => { MainForm.Buttons.Rows.Clear(); MainForm.Messages.Rows[0]["Msg"] = ""; MainForm.Statuses.Rows[0]["Stat"] = ""; }, Controllers.ET13);
            string res = Path.Combine(Path.GetDirectoryName(file), "Res");
            // The buttons are saved to Res/Lines.json.
            Assert.Contains("\"Name\": \"Пуск\"", File.ReadAllText(Path.Combine(res, "Lines.json")));
            app.Ui(() =>
            {
                Assert.Equal(new object[] { "Пуск", "100" }, MainForm.Buttons.Rows.Cast<DataRow>().Single().ItemArray);
                Assert.Equal(new object[] { "200", "Авария" }, MainForm.Messages.Rows[0].ItemArray);
                Assert.Equal(new object[] { "201", "Работа" }, MainForm.Statuses.Rows[0].ItemArray);
            });
        }

        [Fact]
        public void DosersTreeSetsTheDosersOfTheProject()
        {
            var root = (Calbedor.Net.Classes.Controls.DosersTreesNodes.DoserTreeNode)app.Main.ParentDoserNode;
            try
            {
                app.Ui(() =>
                {
                    Menu("TSMI_Dosers").PerformClick();
                    // Setting the count as text on the root node creates that many dosers.
                    root.DoserCountStr = "2";
                    Assert.Equal(2, MainForm.doserDatas.Count);
                    Assert.Equal(710, app.Main.Get_Flags(1, 0));
                    Assert.Equal(1124, app.Main.Get_Dosers_WP_Reg(1, 0));
                    // The first child of the second doser node is its type node. Choosing
                    // Вычитающий makes Get_Doser_Type(1) return 2 after the reopen.
                    var type = (Calbedor.Net.Classes.Controls.DosersTreesNodes.DoserTreeNode)app.Main.ParentDoserNode.Nodes[1].Nodes[0];
                    type.DoserTypeStr = "Вычитающий";
                });
                // The count is lowered to 1 before the reopen, so the 2 asserted afterwards comes
                // from the saved project.
                SaveAndReopen(() => ((Calbedor.Net.Classes.Controls.DosersTreesNodes.DoserTreeNode)app.Main.ParentDoserNode).DoserCountStr = "1");
                app.Ui(() =>
                {
                    Assert.Equal(2, MainForm.doserDatas.Count);
                    Assert.Equal(2, app.Main.Get_Doser_Type(1));
                    Assert.Equal(2, app.Main.ParentDoserNode.Nodes.Count);
                });
            }
            finally
            {
                // The dosers are removed in finally.
                app.Ui(() => ((Calbedor.Net.Classes.Controls.DosersTreesNodes.DoserTreeNode)app.Main.ParentDoserNode).DoserCountStr = "0");
            }
        }

        [Fact]
        public void HelpWithoutItsFileSaysSo()
        {
            // Справка is a top-level menu item, so it is clicked directly instead of through Menu.
            app.Ui(() => app.Main.MainMenuStrip.Items.Cast<ToolStripItem>().First(i => i.Name == "TSMI_Help").PerformClick());
            Assert.Contains("Не найден файл Справки!!!", app.Messages);
        }

        /// <summary>
        /// A block cnt with a static int n and a static float f, called from main through
        /// logic-&gt;cnt(); the blocks tests pick and watch it.
        /// </summary>
        private const string BlockProgram = "input int in_start;\nblock void cnt()\n{\n    static int n;\n    static float f;\n    n = in_start;\n}\nvoid start()\n{\n}\nvoid main()\n{\n    logic->cnt();\n}";

        /// <summary>Compiles the Logic text with the toolbar's Компиляция, connected to the simulator, with room for 4 ints.</summary>
        private void CompileConnected(string logic)
        {
            // Set before every compile of these tests.
            app.Main.ProjectHandler.RAMIntCount = 4;
            CompileTests.Compile(app, Controllers.ETXX, "", logic);
            // On failure the assert shows the status bar text, which holds the compile's message.
            Assert.False(app.Main.TextNotCompiled, app.Ui(() => Field<ToolStripStatusLabel>("ProgramStatusLabel").Text));
        }

        [Fact]
        public void ProjectPropertiesSetTheMemoryAndVersionOfTheProject()
        {
            var properties = app.Ui(() =>
            {
                // Свойства of the project's context menu shows the properties window, which the
                // browser exposes afterwards.
                var menu = Get<ContextMenuStrip>(app.Main.browser, "_projectMenu");
                menu.Items.OfType<ToolStripMenuItem>().First(i => i.Text == "Свойства").PerformClick();
                return app.Main.browser.propertiesWindow;
            });
            Connect();
            try
            {
                app.Ui(() =>
                {
                    // Set to 8 and then 6, but 8 is expected afterwards in the handler, the
                    // numeric field and the first zone of the RAM bar.
                    Get<NumericUpDown>(properties, "numCharCount").Value = 8;
                    Get<NumericUpDown>(properties, "numCharCount").Value = 6;
                    Get<NumericUpDown>(properties, "prMajorVer").Value = 2;
                    Assert.Equal(8, app.Main.ProjectHandler.RAMCharCount);
                    Assert.Equal(8, Get<NumericUpDown>(properties, "numCharCount").Value);
                    Assert.Equal(8, Get<ValneZo.DataSegmentBar>(properties, "dsbRam").Zones[0]);
                    // A major version of 2 shows as a version string starting "v2.0.0.".
                    Assert.StartsWith("v2.0.0.", app.Main.ProjectHandler.Version);
                });
                CompileConnected(CompileTests.EmptyLogic);
                string memory = MainForm.FileSystem.OpenFile("/lib/Memory.lgc").GetText();
                // The compile writes the memory layout into /lib/Memory.lgc, with both the char
                // count and the uchar offset at 8.
                Assert.Contains("#define RAM_CHAR_COUNT 8\n", memory);
                Assert.Contains("#define RAM_UCHAR_OFFSET 8\n", memory);
                // The count and major version are wiped before the reopen, so the values asserted
                // after it come from the saved project.
                SaveAndReopen(() => { app.Main.ProjectHandler.RAMCharCount = 0; app.Main.ProjectHandler.MajorVer = "0"; });
                app.Ui(() =>
                {
                    Assert.Equal(8, app.Main.ProjectHandler.RAMCharCount);
                    Assert.Equal("2", app.Main.ProjectHandler.MajorVer);
                    Assert.Equal(8, Get<NumericUpDown>(properties, "numCharCount").Value);
                });
            }
            finally
            {
                // Both fields go back to 0 in finally.
                app.Ui(() => { Get<NumericUpDown>(properties, "numCharCount").Value = 0; Get<NumericUpDown>(properties, "prMajorVer").Value = 0; });
                Disconnect();
            }
        }

        [Fact]
        public void VariableMapShowsTheGlobalsOfTheLastCompile()
        {
            Connect();
            try
            {
                // A compile with one input variable fills the variable map with that single
                // global.
                CompileConnected("input int in_start;\n" + CompileTests.EmptyLogic);
                app.Ui(() => Menu("картаПеременныхToolStripMenuItem").PerformClick());
                var map = Field<Form>("variableMap");
                Func<string[]> names = () => app.Ui(() => Get<DataGridView>(map, "dgvVariables").Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value).ToArray());
                Assert.Equal(new[] { "in_start" }, names());
                // A second compile with an added output updates the same map window to both names,
                // in declaration order.
                CompileConnected("input int in_start;\noutput int out_x;\n" + CompileTests.EmptyLogic);
                Assert.Equal(new[] { "in_start", "out_x" }, names());
            }
            finally
            {
                Disconnect();
            }
        }

        /// <summary>Compiles the block program and adds the block cnt to the watch table with the blocks browser.</summary>
        private void PickBlock(Calbedor.Net.Forms.BlocksBrowser browser)
        {
            CompileConnected(BlockProgram);
            app.Ui(() =>
            {
                // The toolbar button shows the blocks browser, which is then cleared of blocks
                // from earlier tests.
                Field<ToolStripButton>("tsBlocksBrowser").PerformClick();
                Click(browser, "BT_Clear");
                var functions = Get<ValneZo.ActualListView>(browser, "actualListView1");
                // The function list is selected by the index cnt has in the compiler's function
                // list.
                functions.SelectedIndex = MainForm.Compiler.Functions.ToList().FindIndex(f => f.Name == "cnt");
                var tree = Get<TreeView>(browser, "referencesTreeView");
                // The reference is searched two levels under the tree's root for a node whose text
                // contains " cnt()".
                tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(n.Nodes.Cast<TreeNode>())).First(n => n.Text.Contains(" cnt()"));
                Click(browser, "BT_Add_Block");
            });
        }

        [Fact]
        public void BlocksBrowserPicksTheBlocksThatTheViewerShowsLive()
        {
            var browser = Field<Calbedor.Net.Forms.BlocksBrowser>("m_blocksBrowser");
            var viewer = Field<Calbedor.Net.Forms.BlocksViewer>("m_BlocksViewer");
            Connect();
            try
            {
                PickBlock(browser);
                app.Ui(() =>
                {
                    // A second add of the same block only yields a message; the list keeps one
                    // entry.
                    Click(browser, "BT_Add_Block");
                    Assert.StartsWith("cnt", Get<ListBox>(browser, "List_Blocks").Items.Cast<string>().Single());
                });
                Assert.Contains("Блок уже есть, в таблице опроса!", app.Messages);
                // The picked block is the single entry of the watch memory table; its indexes are
                // checked in the controller below.
                var entry = app.Main.WP_Memory_Table.Single();
                // the controller's watch memory holds the block's variable n; the viewer sends the table to 5201 and reads 5202
                Write(5202, 0, 7, 0);
                app.Ui(() => { Field<ToolStripButton>("ts_ViewBlocks").PerformClick(); Click(viewer, "bt_Refresh"); });
                Func<string> value = () => app.Ui(() => Get<DataGridView>(viewer, "dataGridBlocks").Rows.Cast<DataGridViewRow>().First(r => ((string)r.Cells["VarName"].Value).Trim() == "n").Cells["VarValue"].Value as string);
                Assert.True(app.WaitFor(() => value() == "7"), value());
                // The first word at 5201 is zeroed. The four words read there must then hold the
                // entry's function index and call index, followed by two 0xFFFF words.
                Write(5201, 0);
                ushort[] table = null;
                Assert.Equal(1, Calbedor.Net.Classes.Modbus.GetRegister(app.Main.Exchange_Inst.SerialPort, 1, out table, 5201, 4));
                Assert.Equal(new[] { (ushort)entry.function_index, (ushort)entry.function_call_index, (ushort)0xFFFF, (ushort)0xFFFF }, table);
                // The watch memory table is cleared before the reopen and must come back with the
                // same call index.
                SaveAndReopen(() => app.Main.WP_Memory_Table.Clear());
                Assert.Equal(entry.function_call_index, app.Main.WP_Memory_Table.Single().function_call_index);
            }
            finally
            {
                app.Ui(() => Click(browser, "BT_Clear"));
                Disconnect();
            }
        }

        [Fact]
        public void BlocksViewerRunShowsTheVariablesOfTheBlockWithTheirValues()
        {
            var browser = Field<Calbedor.Net.Forms.BlocksBrowser>("m_blocksBrowser");
            var viewer = Field<Calbedor.Net.Forms.BlocksViewer>("m_BlocksViewer");
            var grid = Get<DataGridView>(viewer, "dataGridBlocks");
            Connect();
            try
            {
                PickBlock(browser);
                // n holds 1234 (bytes D2 04 00 00), f holds 2.5 (00 00 20 40): each is read with the size of its type
                Write(5202, 0, 1234, 0, 0, 0x4020);
                app.Ui(() => { Field<ToolStripButton>("ts_ViewBlocks").PerformClick(); Click(viewer, "bt_Run"); });
                DataGridViewRow row = null;
                // The row of n is found by its value 1234, and the row after it is expected to be
                // f.
                Assert.True(app.WaitFor(() => (row = grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.Cells["VarValue"].Value as string == "1234")) != null));
                Assert.Equal(("n", "Static Int"), (((string)row.Cells["VarName"].Value).Trim(), row.Cells["VarType"].Value));
                Assert.Equal("2.5", app.Ui(() => grid.Rows[row.Index + 1].Cells["VarValue"].Value));
                // the grid draws the text of the row's name, value and type (dark pixels in each cell)
                app.Ui(() =>
                {
                    // The grid is drawn to a bitmap; a pixel darker than 0.3 in a cell counts as
                    // text drawn there.
                    using (var bitmap = new Bitmap(grid.Width, grid.Height))
                    {
                        grid.DrawToBitmap(bitmap, new Rectangle(Point.Empty, grid.Size));
                        foreach (string column in new[] { "VarName", "VarValue", "VarType" })
                        {
                            Rectangle cell = grid.GetCellDisplayRectangle(grid.Columns[column].Index, row.Index, true);
                            Assert.True(Enumerable.Range(cell.Left, cell.Width).Any(x => Enumerable.Range(cell.Top, cell.Height).Any(y => bitmap.GetPixel(x, y).GetBrightness() < 0.3f)), column);
                        }
                    }
                });
            }
            finally
            {
                // Stops the viewer and clears the browser, so no polling goes on after the test.
                app.Ui(() => { Click(viewer, "bt_Stop"); Click(browser, "BT_Clear"); });
                Disconnect();
            }
        }

        /// <summary>Closes a dock window as a user does: a middle click on its tab, or the × of its floating window.</summary>
        private static void CloseTab(DockContent window)
        {
            // A window without a pane is floating, and its float window is closed instead.
            var pane = Get<DockPane>(window, "Pane");
            if (pane == null)
            {
                Get<Form>(window, "FloatWindow").Close();
                return;
            }
            var tabs = Get<TabControl>(pane, "tabs");
            Rectangle tab = tabs.GetTabRect(tabs.TabPages.IndexOf(Get<TabPage>(window, "Page")));
            // A middle-button release 2 pixels inside the tab's rectangle closes the tab, as a
            // user's middle click does.
            typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tabs, new object[] { new MouseEventArgs(MouseButtons.Middle, 1, tab.X + 2, tab.Y + 2, 0) });
        }

        [Fact]
        public void EveryWindowOfTheViewMenuClosesAndComesBackFromItsItem()
        {
            // each item of Вид (and the tool bar's «Блоки») and the field of its window
            string[] windows = ("TSMI_ProjectExploler browser TSMI_Calbedor m_CalbedorDoc TSMI_logic m_LogicDoc окно1ToolStripMenuItem m_WatchWindow_1 " +
                "окно2ToolStripMenuItem m_WatchWindow_2 окно3ToolStripMenuItem m_WatchWindow_3 TSMI_Register m_RegistersWindow TSMI_Timers m_TimersWindow " +
                "TSMI_TimersMs m_TimersMsWindow TSMI_Counters m_CountersWindow TSMI_ModulesEX m_ModulesWindowEX TSMI_LibraryModules m_LibraryModules " +
                "TSMI_ModuleMap m_ModulesMapWindow TSMI_ConfigIO m_InputsOutputsWindow TSMI_Dosers m_DosersWindow TSMI_DoserSettings m_DoserSettingsWindow " +
                "TSMI_Titels m_TitelsWindow TSMI_Messages m_MessagesWindow TSMI_Errors m_ErrorsWindow просмотрБлоковToolStripMenuItem m_blocksBrowser " +
                "картаПеременныхToolStripMenuItem variableMap ts_ViewBlocks m_BlocksViewer").Split(' ');
            // The windows shown before the test, read from the dock panel's private list, so each
            // one is left as it was found.
            var shown = app.Ui(() => Get<List<DockContent>>(app.Main.Main_DockPanel, "contents").Where(w => !w.IsHidden).ToList());
            // The names come in pairs: menu item name, then the MainForm field of its window.
            for (int n = 0; n < windows.Length; n += 2)
            {
                // The last pair is the toolbar button Блоки, not a menu item.
                ToolStripItem item = n == windows.Length - 2 ? Field<ToolStripButton>(windows[n]) : Menu(windows[n]);
                string field = windows[n + 1];
                // The field is read after the click, which returns the window the item showed.
                Func<DockContent> show = () => app.Ui(() => { item.PerformClick(); return Field<DockContent>(field); });
                DockContent window = show();
                bool wasShown = shown.Contains(window);
                // Closed and shown twice, so a window shown again after a close must also close
                // and come back.
                for (int i = 0; i < 2; i++)
                {
                    app.Ui(() => CloseTab(window));
                    Assert.True(app.WaitFor(() => window.IsHidden), item.Text);
                    window = show();
                    Assert.True(app.Ui(() => window.Visible), item.Text);
                }
                if (!wasShown)
                    app.Ui(() => CloseTab(window)); // as it was before
            }
        }

        [Fact]
        public void ProtectedFileAsksItsPasswordOnceAndOpensOnlyOnTheRightOne()
        {
            // The file is created directly in the project's file system with a password; UpdateFS
            // then puts it into the tree.
            var file = MainForm.FileSystem.CreateFile("/pw/p.lgc");
            file.SetText("x = 1;");
            file.SetPassword("123");
            var tree = Get<TreeView>(app.Main.browser, "treeView1");
            try
            {
                // A wrong password first, then the right one; each double click must ask exactly
                // once.
                foreach (string password in new[] { "1", "123" })
                {
                    // a double click on the file in the explorer
                    app.Ui(() => app.Main.BeginInvoke((Action)(() =>
                    {
                        app.Main.browser.UpdateFS();
                        // The file is the only child of the pw folder node.
                        tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "pw").Nodes[0];
                        typeof(TreeView).GetMethod("OnNodeMouseDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tree, new object[] { new TreeNodeMouseClickEventArgs(tree.SelectedNode, MouseButtons.Left, 2, 0, 0) });
                    })));
                    ProjectTests.Dialog<Calbedor.Net.Forms.InputForms.InputTextForm>(app, f => { Get<TextBox>(f, "tbValue").Text = password; return DialogResult.OK; });
                    Assert.False(app.Ui(() => Application.OpenForms.OfType<Calbedor.Net.Forms.InputForms.InputTextForm>().Any(f => f.Visible)), "asked again");
                    var editor = app.Ui(() => app.Main.editorWindows.OfType<Calbedor.Net.Forms.TextEditorWindow>().Single(w => w.Path == "/pw/p.lgc"));
                    // After "1" the editor window exists but is not shown; after "123" it is
                    // shown. Its text holds the file's content in both cases.
                    Assert.Equal((password == "123", "x = 1;"), app.Ui(() => (editor.Visible, editor.TextBox.Text)));
                }
            }
            finally
            {
                app.Ui(() => app.Main.editorWindows.OfType<Calbedor.Net.Forms.TextEditorWindow>().Where(w => w.Path == "/pw/p.lgc").ToList().ForEach(w => w.Close()));
                // The folder and the file are removed in finally.
                MainForm.FileSystem.GetRoot().DeleteDirectory("pw");
            }
        }

        [Fact]
        public void GridWindowsShowTheHeadersAndHiddenColumnsThatMainFormLoadSets()
        {
            // The timers grid and the first watch grid, with the dock windows that host them.
            var grids = new[] { "TimersGrid", "dgvParamWatch_1" }.Select(Field<DataGridView>).ToArray();
            var windows = grids.Select(g => (DockContent)g.FindForm()).ToArray();
            // Windows hidden before the test are closed again at the end.
            var hidden = windows.Where(w => w.IsHidden).ToList();
            Func<string> open = () => app.Ui(() =>
            {
                Menu("TSMI_Timers").PerformClick();
                Menu("окно1ToolStripMenuItem").PerformClick();
                return string.Join(" | ", grids.Select(g => string.Join(" ",
                    g.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).Select(c => c.HeaderText))));
            });
            // The visible column headers in display order; the hidden columns must not appear.
            const string expected = "Вход Выход Уставка Описание | Имя Значение Тип";
            Assert.Equal(expected, open());
            // closed and opened again: the windows are hosted anew
            app.Ui(() => Array.ForEach(windows, CloseTab));
            Assert.True(app.WaitFor(() => windows.All(w => w.IsHidden)));
            Assert.Equal(expected, open());
            app.Ui(() => hidden.ForEach(CloseTab));
        }

        [Fact]
        public void RegistersWindowShowsTheControllersRegisterBits()
        {
            Connect();
            // The Обмен toolbar toggle starts polling the controller's registers.
            var exchange = Field<ToolStripButton>("TStripButton_Exchange");
            try
            {
                // With bit 5 of 6002 set, item 37 of the registers list is expected to be checked,
                // and unchecked once the register is 0.
                Write(6002, 1 << 5);
                app.Ui(() => { Menu("TSMI_Register").PerformClick(); exchange.PerformClick(); });
                Assert.True(app.WaitFor(() => app.Main.CalbedorRegsChecksBox.GetItemChecked(37)));
                Write(6002, 0);
                Assert.True(app.WaitFor(() => !app.Main.CalbedorRegsChecksBox.GetItemChecked(37)));
            }
            finally
            {
                // Toggled back only if it is still on, so the exchange stops before Disconnect.
                app.Ui(() => { if (exchange.Checked) exchange.PerformClick(); });
                Disconnect();
            }
        }

        [Fact]
        public void DoserSettingsAreWrittenToAndReadFromTheController()
        {
            var root = (Calbedor.Net.Classes.Controls.DosersTreesNodes.DoserTreeNode)app.Main.ParentDoserNode;
            Form window = Field<Form>("m_DoserSettingsWindow");
            // Settings nodes are looked up by text under the first child of the root's first child
            // of the settings tree.
            Func<string, Calbedor.Net.Forms.DoserSettingsTreeNode> node = text => app.Ui(() =>
                ((Aga.Controls.Tree.TreeModel)Get<Aga.Controls.Tree.TreeViewAdv>(window, "treeViewAdv1").Model).Nodes[0].Nodes[0].Nodes
                .OfType<Calbedor.Net.Forms.DoserSettingsTreeNode>().First(n => n.Text == text));
            Connect();
            try
            {
                // One doser, so the settings window has a doser to show.
                app.Ui(() => { root.DoserCountStr = "1"; Menu("TSMI_DoserSettings").PerformClick(); });
                // "2 знака" and a 5-second pause are written to the controller, where registers
                // 3901 and 3911 must read 2 and 5.
                app.Ui(() => { node("Положение точки").LcdDot = "2 знака"; node("Пауза загрузки, сек").PauIn = 5; Click(window, "Write_Bt"); });
                Assert.True(app.WaitFor(() => Read(3901) == 2 && Read(3911) == 5));
                // A value set in the controller's 3912 must show as the node's zero drift after
                // Читать.
                Write(3912, 7);
                app.Ui(() => Click(window, "Read_BT"));
                Assert.True(app.WaitFor(() => node("Уход нуля, %").Zero == 7));
                // The dot setting is changed after the save, so its value after the reopen must
                // come from the project.
                SaveAndReopen(() => node("Положение точки").LcdDot = "целое");
                Assert.Equal("2 знака", node("Положение точки").LcdDot);
            }
            finally
            {
                // The dosers are removed in finally.
                app.Ui(() => root.DoserCountStr = "0");
                Disconnect();
            }
        }

        [Fact]
        public void IoConfigurationJoinsProgramInputsToModuleVariables()
        {
            string blocks = "/lib/Blocks.lgc";
            var window = Field<Form>("m_InputsOutputsWindow");
            var grid = Get<DataGridView>(window, "dataGridView1");
            // The program argument in_start is the row tagged "argument" whose first cell holds
            // its name.
            Func<DataGridViewRow> row = () => grid.Rows.Cast<DataGridViewRow>().First(r => r.Tag as string == "argument" && (string)r.Cells[0].Value == "in_start");
            Connect();
            try
            {
                CompileConnected("input int in_start;\n" + CompileTests.EmptyLogic);
                app.Ui(() =>
                {
                    (MainForm.FileSystem.OpenFile("/lib/Modules.lgc") ?? MainForm.FileSystem.CreateFile("/lib/Modules.lgc")).SetText("# M1 twDIO\nreg int  M1_DIN_1 = &1520;\n");
                    Menu("TSMI_ConfigIO").PerformClick();
                    Click(window, "btnRefresh");
                    // With column 3 checked, the line written below is expected to carry a !
                    // before the module variable.
                    row().Cells[3].Value = true;
                    // Выбрать: the selection window opens; pick the module's input
                    app.Main.BeginInvoke((Action)(() =>
                    {
                        var select = Application.OpenForms.OfType<Calbedor.Net.Forms.InputForms.VarSelectionWindow>().Single();
                        var list = Get<ListView>(select, "lvVariables");
                        list.Items.Cast<ListViewItem>().First(i => i.Text == "M1_DIN_1").Selected = true;
                        Click(select, "btnOK");
                    }));
                    // A click in column 4 of the row opens the variable selection window.
                    typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { new DataGridViewCellEventArgs(4, row().Index) });
                });
                string text = MainForm.FileSystem.OpenFile(blocks).GetText();
                // The joined input is written into /lib/Blocks.lgc as an assignment in the program
                // text.
                Assert.Contains("    in_start = !M1_DIN_1;\n", text);
                // the window reads its choice back from /lib/Blocks.lgc, which the project keeps
                app.Ui(() =>
                {
                    // Обновить must read the choice back from /lib/Blocks.lgc into the row.
                    Click(window, "btnRefresh");
                    Assert.Equal("M1_DIN_1", row().Cells[4].Value);
                    Assert.Equal(true, row().Cells[3].Value);
                });
                // The file is emptied before the reopen, so its text must come back from the saved
                // project.
                SaveAndReopen(() => MainForm.FileSystem.OpenFile(blocks).SetText(""));
                Assert.Equal(text, MainForm.FileSystem.OpenFile(blocks).GetText());
            }
            finally
            {
                // Both files are deleted in finally, so later compiles do not see them.
                MainForm.FileSystem.OpenFile(blocks)?.Delete();
                MainForm.FileSystem.OpenFile("/lib/Modules.lgc")?.Delete();
                Disconnect();
            }
        }

        [Fact]
        public void TimersMsTimersAndCountersTablesReachTheProject()
        {
            app.Ui(() =>
            {
                Menu("TSMI_Timers").PerformClick();
                Menu("TSMI_TimersMs").PerformClick();
                Menu("TSMI_Counters").PerformClick();
                MainForm.TimersTable.Rows.Clear();
                // Numbers added to the tables come back as strings after the reopen.
                MainForm.TimersTable.Rows.Add(100, 101, 25, "t");
                MainForm.TimersMsTable.Rows.Clear();
                MainForm.TimersMsTable.Rows.Add(200, 201, 500, "ms");
                MainForm.CountersTable.Rows.Clear();
                MainForm.CountersTable.Rows.Add(1, 2, 3, 5, "c");
            });
            SaveAndReopen(() => { MainForm.TimersTable.Rows.Clear(); MainForm.TimersMsTable.Rows.Clear(); MainForm.CountersTable.Rows.Clear(); });
            app.Ui(() =>
            {
                Assert.Equal(new object[] { "100", "101", "25", "t" }, MainForm.TimersTable.Rows.Cast<DataRow>().Single().ItemArray);
                Assert.Equal(new object[] { "200", "201", "500", "ms" }, MainForm.TimersMsTable.Rows.Cast<DataRow>().Single().ItemArray);
                Assert.Equal(new object[] { "1", "2", "3", "5", "c" }, MainForm.CountersTable.Rows.Cast<DataRow>().Single().ItemArray);
            });
        }
    }
}
