/*
 * Drives the compile paths through the running main window of the shared app fixture: the toolbar
 * compile button, DoCompileAsync against the simulator, Check_Compile, Compiler.Compile and
 * Upload_V2. The tests check status texts, error rows, emitted bytecode and the upload image byte
 * by byte. When each test instance is built it snapshots the settings file, controller key, poll
 * table list, timer and counter tables and both editors' texts. Dispose puts all of them back and
 * clears compile errors and captured messages, so a test may change that shared state freely.
 * CompilerRulesTests reuses Compile, Tables, EmptyLogic and Calbedor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Calbedor.Net.Classes;
using Calbedor.Net.Classes.Compilers;
using Calbedor.Net.Forms;
using Xunit;
using static Calbedor.Net.Classes.Compilers.CompilerInstructions;

namespace Calbedor.Net.Tests
{
    /// <summary>The compiling jobs: the compile button, DoCompileAsync, Check_Compile, Compile, Upload_V2.</summary>
    [Collection("App")]
    public class CompileTests : IClassFixture<SimulatorFixture>, IDisposable
    {
        /// <summary>
        /// A logic program whose start and main are empty, for tests where only the Calbedor part
        /// matters.
        /// </summary>
        public const string EmptyLogic = "void start()\n{\n}\nvoid main()\n{\n}";
        /// <summary>Register names, a conditional section and operators; its words are worked out below from add_bytecode.</summary>
        public const string Calbedor = "#?100=PUMP\n#?101=LEVEL\n#?102=MAXL\n#?103=ALARM\n#*START ALARM=0\nPUMP=LEVEL*MAXL\n#*STOP\nALARM=LEVEL+PUMP*~MAXL";
        // START 103 (skip 4 words); 100 101 102*, ops [=]; 103 101 100 102~, ops [* + =] packed 3 bits each, count in bits 12-13
        public static readonly ushort[] Words16 = { 0x4067, 4, 0x8064, 0x8065, 0xA066, 0x0005, 0x8067, 0x8065, 0x8064, 0xB066, 0x208D, 0xFFFF };
        /// <summary>
        /// Words32 holds the same words as Words16, widened: the top nibble moves from bits 12-15
        /// to bits 28-31 (0x4067 becomes 0x40000067), and the terminator becomes 0xFFFFFFFF.
        /// Upload_V2 writes the 32-bit form for revision 88 and the 16-bit form for 78.
        /// </summary>
        public static readonly uint[] Words32 = { 0x40000067, 4, 0x80000064, 0x80000065, 0xA0000066, 5, 0x80000067, 0x80000065, 0x80000064, 0xB0000066, 0x2000008D, 0xFFFFFFFF };

        private readonly AppFixture app;
        private readonly SimulatorFixture sim;
        /// <summary>
        /// Read from disk when the instance is built, before the test body runs, so Dispose can
        /// write back the exact file and reload it after tests change SettingsReader.Settings
        /// directly or through Save_settings.
        /// </summary>
        private readonly string settings = File.ReadAllText(SettingsReader.FilePath);
        private readonly Controllers key = MainForm.ControllerKey;
        private readonly string calbedor, logic;
        private readonly Tables tables = new Tables();
        /// <summary>
        /// Keeps the list object itself: a test swaps Compiler.pollTableList for a list of its own,
        /// and Dispose puts this one back.
        /// </summary>
        private readonly List<Compiler.PollTable> modules = Compiler.pollTableList;

        public CompileTests(AppFixture app, SimulatorFixture sim)
        {
            this.app = app;
            this.sim = sim;
            (calbedor, logic) = app.Ui(() => (app.Main.CalbedorCodeTextBox.Text, app.Main.LogicCodeTextBox.Text));
        }

        /// <summary>The timer and counter tables the compiler reads, emptied for a test and given back after it.</summary>
        internal sealed class Tables : IDisposable
        {
            /// <summary>
            /// The live tables that the compiler reads and tests add rows to; saved gets their
            /// copies in the constructor before they are emptied.
            /// </summary>
            private readonly DataTable[] tables = { MainForm.TimersTable, MainForm.TimersMsTable, MainForm.CountersTable }, saved;

            public Tables()
            {
                // DataTable.Copy takes both schema and rows, so the saved copies do not change
                // when the live tables are cleared.
                saved = tables.Select(t => t.Copy()).ToArray();
                foreach (DataTable t in tables)
                    t.Rows.Clear();
            }

            public void Dispose()
            {
                for (int i = 0; i < tables.Length; i++)
                {
                    // Cleared first so rows a test added are not left next to the restored ones;
                    // ImportRow then brings back each saved row with its values.
                    tables[i].Rows.Clear();
                    foreach (DataRow row in saved[i].Rows)
                        tables[i].ImportRow(row);
                }
            }
        }

        public void Dispose()
        {
            File.WriteAllText(SettingsReader.FilePath, settings);
            SettingsReader.Load();
            MainForm.ControllerKey = key;
            Compiler.pollTableList = modules;
            tables.Dispose();
            app.Ui(() => { app.Main.CalbedorCodeTextBox.Text = calbedor; app.Main.LogicCodeTextBox.Text = logic; });
            CompilerError.ClearErrors();
            app.Messages.Clear();
        }

        /// <summary>
        /// Reads a MainForm field by name through reflection, public or not; a misspelt name makes
        /// GetField return null and the call throw.
        /// </summary>
        internal static T Get<T>(AppFixture app, string name) => (T)typeof(MainForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(app.Main);

        private T Get<T>(string name) => Get<T>(app, name);

        private string Status => app.Ui(() => Get<ToolStripStatusLabel>("ProgramStatusLabel").Text);

        /// <summary>
        /// Compile jobs set the status label later, so StatusIs polls it for up to WaitFor's
        /// default 20 seconds, and Status supplies the actual text for the failure message.
        /// </summary>
        private bool StatusIs(string text) => app.WaitFor(() => Get<ToolStripStatusLabel>("ProgramStatusLabel").Text == text);

        /// <summary>The toolbar's "Компиляция" for this controller kind; it is enabled again when the compile ends.</summary>
        internal static void Compile(AppFixture app, Controllers kind, string calbedor, string logic)
        {
            MainForm.ControllerKey = kind;
            app.Ui(() =>
            {
                app.Main.CalbedorCodeTextBox.Text = calbedor;
                app.Main.LogicCodeTextBox.Text = logic;
                // Checked before the click, because PerformClick on a disabled button does nothing
                // and an earlier compile that never ended would go unnoticed.
                Assert.True(Get<ToolStripButton>(app, "TStripButton_Compile").Enabled, "the compile button was left disabled by an unfinished compile");
                Get<ToolStripButton>(app, "TStripButton_Compile").PerformClick();
            });
            // The button being enabled again is taken as the end of the compile; up to 60 seconds
            // are allowed.
            Assert.True(app.WaitFor(() => Get<ToolStripButton>(app, "TStripButton_Compile").Enabled, 60));
        }

        /// <summary>The rows of the compile errors window: message and line.</summary>
        internal static List<(string, string)> ErrorRows(AppFixture app) => app.Ui(() =>
            ((ListView)typeof(CompileErrorWindow).GetField("lvErrors", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Get<CompileErrorWindow>(app, "m_ErrorsWindow")))
            .Items.Cast<ListViewItem>().Select(i => (i.SubItems[2].Text, i.SubItems[4].Text)).ToList());

        /// <summary>Sections of an upload image (label, data start, length), walking the (label u16, length u16) headers after the file header.</summary>
        internal static List<(int Label, int At, int Length)> Sections(byte[] image, int header, int end)
        {
            var list = new List<(int, int, int)>();
            // Example: with header 12 and a first section of label 100 and length 48, bytes 12-13
            // give 100 and bytes 14-15 give 48. The data starts at 16, and the next header is at
            // 12 + 4 + 48 = 64. The walk stops once at reaches end.
            for (int at = header; at < end; at += 4 + BitConverter.ToUInt16(image, at + 2))
                list.Add((BitConverter.ToUInt16(image, at), at + 4, BitConverter.ToUInt16(image, at + 2)));
            return list;
        }

        /// <summary>
        /// Cuts a section's data into Length / size words, 16-bit when size is 2 and 32-bit
        /// otherwise, widened to ulong so both forms compare with one expected list; a tail shorter
        /// than a word is dropped.
        /// </summary>
        private static IEnumerable<ulong> Words(byte[] image, (int, int At, int Length) section, int size) =>
            Enumerable.Range(0, section.Length / size).Select(i => size == 2 ? BitConverter.ToUInt16(image, section.At + 2 * i) : (ulong)BitConverter.ToUInt32(image, section.At + 4 * i));

        [Theory]
        [InlineData(Controllers.ET02)]
        [InlineData(Controllers.ET13)]
        [InlineData(Controllers.ETXX)]
        public void CompileButtonReportsTheErrorLineThenCompiles(Controllers kind)
        {
            Compile(app, kind, "#?100=PUMP\nPUMP=LVL", EmptyLogic);
            Assert.True(StatusIs("Ошибка номера регистра (Вероятно, переменная с таким именем не объявлена) - стр. 2"), Status);
            Assert.Equal(1, app.Ui(() => app.Main.CalbedorCodeTextBox.Selection.Start.iLine));

            // With LVL declared as register 101 the same rule compiles, and Compile_Status turns
            // true.
            Compile(app, kind, "#?100=PUMP\n#?101=LVL\nPUMP=LVL", EmptyLogic);
            Assert.True(StatusIs("Программа успешно откомпилирована"), Status);
            Assert.True(MainForm.Compiler.Compile_Status);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void DoCompileAsyncBuildsTheImageForTheControllersRevision(bool tcp)
        {
            // Saving these settings switches to ETXX and opens the link to the simulator, over TCP
            // or over the simulator's serial port.
            app.Ui(() => app.Main.Save_settings(new CONSettings
            {
                Controller_Key = (int)Controllers.ETXX, TCP_ON = tcp, PortName = sim.PcPort, Baudrate = 57600, NetAddress = 1,
                IP_Address = SimulatorFixture.Ip, Exchange_period_reg = 250, Unisend_Modbus = true,
            }));
            try
            {
                // The compile starts only once the link is up: the first TCP client reports
                // connected, or the serial port is open.
                Assert.True(app.WaitFor(() => tcp ? Classes.Exchange.Exchange.client_status[0] : app.Main.Exchange_Inst.SerialPort.IsOpen));
                app.Ui(() => { app.Main.CalbedorCodeTextBox.Text = Calbedor; app.Main.LogicCodeTextBox.Text = EmptyLogic; });
                app.Main.DoCompileAsync(); // as Compile_ETXX calls it, off the UI thread
                Assert.True(StatusIs("Компиляция Успешно завершена"), Status);

                // After this compile the revision is 88, the revision whose image has the 12-byte
                // header laid out as in UploadImageHasHeaderSectionsAndCrc.
                Assert.Equal(88, MainForm.Revision);
                byte[] image = MainForm.Compiler.UploadBuffer;
                // Header: a u16 at 0, envar as a u32 at 2, size as a u32 at 6, a CRC at 10, data
                // from 12. The image ends at 12 + size + envar; with size 200 and envar 40 it ends
                // at 252.
                uint envar = BitConverter.ToUInt32(image, 2), size = BitConverter.ToUInt32(image, 6);
                Assert.Equal(0x5A5A, BitConverter.ToUInt16(image, 0));
                Assert.Equal(MainForm.Compiler.UploadBufferOffset, (int)(12 + size + envar));
                // The program bar counts the header with the program part, and the ENV bar shows
                // only envar.
                Assert.Equal((int)size + 12, app.Ui(() => Get<ProgressBar>("progressBarProgram").Value));
                Assert.Equal((int)envar, app.Ui(() => Get<ProgressBar>("progressBarENV").Value));

                // Tables emptied the timer table for this test, so these are exactly 41 rows, more
                // than the compiler accepts; the same job then ends with the timer count error.
                for (int i = 0; i < 41; i++)
                    MainForm.TimersTable.Rows.Add("0", "1", "10", "");
                app.Main.DoCompileAsync();
                Assert.True(StatusIs("Ошибка!Превышено допустимое количество таймеров."), Status);
            }
            finally
            {
                // Releases the port in finally, so later tests do not find the link still open,
                // and waits until the exchange thread has stopped and the serial port is closed.
                app.Ui(() => app.Main.buttonReleasePort_Click(null, null));
                Assert.True(app.WaitFor(() => !Classes.Exchange.Exchange.Thread_Run && !(app.Main.Exchange_Inst.SerialPort?.IsOpen ?? false)));
            }
        }

        [Fact]
        public void CheckCompileCompilesTheGivenLines()
        {
            app.Ui(() => { app.Main.LogicCodeTextBox.Text = EmptyLogic; app.Main.Check_Compile(new[] { "#?100=A", "#?100=B", "A=C" }); });
            Assert.True(app.WaitFor(() => app.Messages.Contains("Ошибка при компиляции: Регистр под номером 100 уже записан под именем A")), string.Join("|", app.Messages));
            Assert.Contains(("Ошибка номера регистра (Вероятно, переменная с таким именем не объявлена)", "3"), ErrorRows(app));
        }

        [Fact]
        public void CompileProducesTheBytecodeOfItsRules()
        {
            // Calls Compile directly on the UI thread, without the button; a single empty Calbedor
            // line leaves only the logic to compile.
            Compiler c = MainForm.Compiler;
            c.CalbedorCode = new[] { "" };
            c.LogicCode = "void start()\n{\n}\nvoid main()\n{\n\tuint k;\n\tk = 1;\n\twhile (k < 5) {\n\t\tk = k + 1;\n\t}\n}".Split('\n');
            CompilerError.ClearErrors();
            Assert.True(app.Ui(() => c.Compile()), string.Join("|", CompilerError.Errors.Select(e => e.Message)));

            // Const is one opcode byte plus the four bytes of GetConstantAddress, five bytes in
            // all; the offsets in the comments below count on that size.
            byte[] Const(int n) => new byte[] { (byte)OperationCodes.OP_LOAD_ADDRESS_16 }.Concat(BitConverter.GetBytes(Compiler.GetConstantAddress(n))).ToArray();
            byte[] loadK = { (byte)OperationCodes.OP_LOAD_FROM_STACK_INDIRECT_I, (byte)FunctionMemoryArea.Local, 0, 0 };
            byte[] storeK = { ControlCommand.OP, 2, 4, StaticVariableType.Local, 0, 0, 0, 4 };
            // Offsets: Const(0) + storeK is 5 + 8 = 13 bytes, so the loop test starts at 13. Then
            // 13 + 1 + 4 + 5 + 4 = 27 for the exit jump, and 27 + 6 = 33 for k + 1. Next, 33 + 4 +
            // 5 + 4 + 8 = 54 for the jump back, and 54 + 6 = 60 is the final 0xFF, so leaving the
            // loop lands on the end byte.
            byte[] main = Const(0).Concat(storeK)                                                   // 0:  k = 1
                .Concat(new byte[] { 185 }).Concat(loadK).Concat(Const(4))                          // 13: while: k, 5
                .Concat(new byte[] { (byte)VM_Commands.cCmpU, (byte)VM_Operators.oL, 4, 4 })         //     unsigned <
                .Concat(new byte[] { 188, 2, 60, 0, 0, 0 })                                         // 27: leave the loop to 60
                .Concat(loadK).Concat(Const(8))                                                     // 33: k + 1
                .Concat(new byte[] { (byte)VM_Commands.cCmpU, (byte)VM_Operators.oAdd, 4, 4 }).Concat(storeK)
                .Concat(new byte[] { 188, 0, 13, 0, 0, 0, 0xFF }).ToArray();                        // 54: back to 13; end
            // start has no statements, so its code is only the end byte.
            Assert.Equal(new byte[] { 0xFF }, c.Functions[0].Data);
            Assert.Equal(main, c.Functions[1].Data);
            // Constants are stored as 4-byte values in the order met, 1, 5 and 1, and the earlier
            // 1 is not reused; hence addresses 0, 4 and 8.
            Assert.Equal(new byte[] { 1, 0, 0, 0, 5, 0, 0, 0, 1, 0, 0, 0 }, Compiler.ConstantsMemory);
            // The program declares no static variables, so no static space is taken.
            Assert.Equal(0, Compiler.StaticOffset);
        }

        [Theory]
        [InlineData(true, 118)]
        [InlineData(false, 105)]
        public void UploadImageHasHeaderSectionsAndCrc(bool unisend, int modulesSection)
        {
            // This setting decides the label of the ninth section, the modules one: 118 when it is
            // on, 105 when it is off.
            SettingsReader.Settings.Unisend_Modbus_EN = unisend;
            Compiler.pollTableList = new List<Compiler.PollTable> { new Compiler.PollTable { Adr = 5, Type = 1, RegsIn = 2, RegsOut = 3 } };
            // Timer row given by register names; the image below must carry them as the numbers
            // 100 and 103 from the Calbedor declarations.
            MainForm.TimersTable.Rows.Add("PUMP", "ALARM", "30", "");
            Compile(app, Controllers.ETXX, Calbedor, EmptyLogic);
            Compiler c = MainForm.Compiler;
            Assert.True(c.Compile_Status);

            // Upload_V2 returns 0 when the image is built; revision 88 gives the 12-byte header
            // and 32-bit rule words.
            Assert.Equal(0, app.Ui(() => c.Upload_V2(Controllers.ETXX, 88)));
            byte[] image = c.UploadBuffer;
            int end = c.UploadBufferOffset;
            ushort crc = 0xFFFF;
            // CRC-16 in the Modbus form (start 0xFFFF, reflected polynomial 0xA001), taken over
            // every byte from 12 up to end and compared with the u16 stored at 10.
            for (int i = 12; i < end; i++)
            {
                crc ^= image[i];
                for (int b = 0; b < 8; b++)
                    crc = (ushort)((crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1);
            }
            Assert.Equal(crc, BitConverter.ToUInt16(image, 10));
            var sections = Sections(image, 12, end);
            Assert.Equal(new[] { 100, 101, 102, 103, 104, 126, 125, 127, modulesSection, 106, 121, 120, 122, 117, 123 }, sections.Select(x => x.Label));
            Assert.Equal(Words32.Select(w => (ulong)w), Words(image, sections[0], 4));
            Assert.Equal(new ulong[] { 100, 103, 30 }, Words(image, sections[2], 2)); // the timer, its names as register numbers
            if (!unisend)
                Assert.Equal(new ulong[] { 1, 0x1105, 0x30 }, Words(image, sections[8], 2)); // poll table: count, then 5 | 1 << 8 | 2 << 11 | 3 << 20
            // size covers the first five sections (labels 100-104) with their headers. It ends 4
            // bytes before section 5's data, counted from 12; if that data is at 216, size is 200.
            Assert.Equal(sections[5].At - 4 - 12, (int)BitConverter.ToUInt32(image, 6));
            // envar is all that follows the program part up to end.
            Assert.Equal(end - 12 - (int)BitConverter.ToUInt32(image, 6), (int)BitConverter.ToUInt32(image, 2));

            Assert.Equal(0, app.Ui(() => c.Upload_V2(Controllers.ETXX, 78)));
            // Revision 78 has an 8-byte header, so the walk starts at 8, and the rule words come
            // out in their 16-bit form.
            Assert.Equal(Words16.Select(w => (ulong)w), Words(c.UploadBuffer, Sections(c.UploadBuffer, 8, c.UploadBufferOffset)[0], 2));
        }

        [Fact]
        public void BuildModeSwitchesDebugButtons()
        {
            // The current mode is kept and restored in finally, since the window is shared with
            // every other test.
            int mode = app.Ui(() => app.Main.tsWMode.SelectedIndex);
            // Set to true first so the test can show that switching the mode clears it.
            MainForm.Compiler.Compile_Status = true;
            try
            {
                app.Ui(() => app.Main.tsWMode.SelectedIndex = 1);
                // Available, not Visible: Visible is false while the item sits in the toolbar's overflow
                Assert.True(app.Ui(() => Get<ToolStripButton>("tsBT_EnableDebugMode").Available && !Get<ToolStripButton>("ts_ViewBlocks").Enabled));
                // Switching to mode 1 clears Compile_Status, so a new compile is needed before
                // anything uses the old result.
                Assert.False(MainForm.Compiler.Compile_Status);
                app.Ui(() => app.Main.tsWMode.SelectedIndex = 0);
                Assert.True(app.Ui(() => !Get<ToolStripButton>("tsBT_EnableDebugMode").Available && Get<ToolStripButton>("ts_ViewBlocks").Enabled));
            }
            finally
            {
                app.Ui(() => app.Main.tsWMode.SelectedIndex = mode);
            }
        }

        [Fact]
        public void RegisterNamesAndNumbersAfterCompile()
        {
            Compile(app, Controllers.ET13, "#?700=DOZ_ERR\n#?701=DOZ_OK\nDOZ_ERR=DOZ_OK", EmptyLogic);
            Assert.True(StatusIs("Программа успешно откомпилирована"), Status);
            // Names and numbers come from the #? declarations of the last compile; an unknown name
            // gives -1, as checked below.
            Assert.Equal("DOZ_ERR", app.Main.Get_Reg_Name(700));
            Assert.Equal(701, app.Main.Get_Name_Reg_Number("DOZ_OK"));
            Assert.Equal(700, app.Main.GetRegDependsController("DOZ_ERR"));
            // Update_Regs_Name rebuilds the lookup from the same compile, and DOZ_ERR still maps
            // to 700.
            app.Ui(() => app.Main.Update_Regs_Name());
            Assert.Equal(700, app.Main.Get_Name_Reg_Number("DOZ_ERR"));
            Assert.Equal(-1, app.Main.Get_Name_Reg_Number("NONE"));
        }

        [Theory]
        [InlineData(Controllers.ET13)]
        [InlineData(Controllers.ETXX)]
        public void ErrorsWindowListsTheErrorAndOpensItsLine(Controllers kind)
        {
            Compile(app, kind, "", "void start()\n{\n}\nvoid main()\n{\n\tint a;\n\ta = a + 1;\n}");
            Assert.Equal(new[] { ("Использование знакового и беззнакового типов переменных в одном выражении.", "7") }, ErrorRows(app));
            Assert.True(StatusIs("Использование знакового и беззнакового типов переменных в одном выражении. - стр. 7"), Status);
            app.Ui(() =>
            {
                typeof(MainForm).GetMethod("TSMI_Errors_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(app.Main, new object[] { null, EventArgs.Empty });
                var window = Get<CompileErrorWindow>("m_ErrorsWindow");
                var list = (ListView)typeof(CompileErrorWindow).GetField("lvErrors", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(window);
                app.Main.LogicCodeTextBox.Selection = new FastColoredTextBoxNS.Range(app.Main.LogicCodeTextBox, 0);
                list.Items[0].Selected = true;
                typeof(CompileErrorWindow).GetMethod("lvErrors_DoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(window, new object[] { list, EventArgs.Empty });
                Assert.True(window.Visible);
            });
            Assert.Equal(6, app.Ui(() => app.Main.LogicCodeTextBox.Selection.Start.iLine));
        }

        [Fact]
        public void OpenedProjectCompilesWithoutUniSend()
        {
            SettingsReader.Settings.Unisend_Modbus_EN = false;
            // Opens a new project in a fresh temporary folder, from the dump that
            // ProjectTests.FsDump supplies.
            ProjectTests.OpenNew(app, Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ct-" + Guid.NewGuid().ToString("N"))).FullName, ProjectTests.FsDump());
            MainForm.TimersTable.Rows.Clear(); // its timer's registers would take names left by other tests' compiles
            Compile(app, Controllers.ETXX, Calbedor, EmptyLogic);
            Assert.True(StatusIs("Программа успешно откомпилирована"), Status);
        }

        [Fact]
        public void StatusShowsTheErrorThatStoppedTheCompile()
        {
            // A preset of 70000 does not fit in 0-65535.
            MainForm.TimersTable.Rows.Add("100", "101", "70000", "");
            Compile(app, Controllers.ETXX, Calbedor, EmptyLogic);
            Assert.True(StatusIs("Ошибка компиляции 5 - стр. 1"), Status);
            Assert.Equal(new[] { ("Уставка таймера вне диапазона 0-65535!  Таймер №", "") }, ErrorRows(app));

            // With 41 rows the status shows the count error, though the out-of-range row is still
            // in the table.
            for (int i = 0; i < 40; i++)
                MainForm.TimersTable.Rows.Add("100", "101", "10", "");
            Compile(app, Controllers.ETXX, Calbedor, EmptyLogic);
            Assert.True(StatusIs("Ошибка!Превышено допустимое количество таймеров. - стр. 1"), Status);
        }

        [Fact]
        public void BusyIndicatorRunsAndStops()
        {
            // Called from the test thread, not through Ui.
            app.Main.EN_DI_Event(true);
            // A value above 2 shows that the bar is advancing, not only visible; 5 seconds are
            // allowed.
            Assert.True(app.WaitFor(() => Get<ToolStripProgressBar>("tsProgressBur").Visible && Get<ToolStripProgressBar>("tsProgressBur").Value > 2, 5));
            app.Main.EN_DI_Event(false);
            Assert.True(app.Ui(() => !Get<ToolStripProgressBar>("tsProgressBur").Visible && Get<ToolStripProgressBar>("tsProgressBur").Value == 0));
        }
    }
}
