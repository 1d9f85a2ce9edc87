/*
 * Drives the application's main window through its toolbar buttons, menu items and private fields
 * against a controller simulator, and checks each result in the window's status texts and in the
 * simulator's registers. Each test first calls Connect, which saves settings pointing at the
 * simulator and waits for the link. Dispose then releases the port and restores the settings file
 * and controller key captured when the instance was built. UI work goes through the app fixture's
 * Ui helper, and waits poll through its WaitFor. Direct register checks go through Read and Write,
 * which use the program's own Modbus master on the exchange's port, so they only work while that
 * link is up.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Calbedor.Net.Classes;
using Calbedor.Net.Forms;
using FastColoredTextBoxNS;
using Xunit;
using Link = Calbedor.Net.Classes.Exchange.Exchange;
using ModbusMaster = Calbedor.Net.Classes.Modbus;

namespace Calbedor.Net.Tests
{
    /// <summary>The controller exchange jobs, each over Modbus TCP and over Modbus RTU on the simulator's pty.</summary>
    [Collection("App")]
    public class ExchangeTests : IClassFixture<SimulatorFixture>, IDisposable
    {
        /// <summary>
        /// Lets reflection reach both public and non-public instance members, which the tests need
        /// for the form's private controls and handlers.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        private readonly AppFixture app;
        private readonly SimulatorFixture sim;
        /// <summary>
        /// xUnit builds a new instance for each test, so this snapshot of the settings file, and
        /// the controller key below, are taken before each test and written back in Dispose.
        /// </summary>
        private readonly string settings = File.ReadAllText(SettingsReader.FilePath);
        private readonly Controllers key = MainForm.ControllerKey;

        public ExchangeTests(AppFixture app, SimulatorFixture sim)
        {
            this.app = app;
            this.sim = sim;
        }

        private static T Field<T>(object owner, string name) => ProjectTests.Field<T>(owner, name);

        /// <summary>
        /// Looks up a MainForm field by name. A wrong name makes GetField return null, so the test
        /// fails with a NullReferenceException rather than an assertion message.
        /// </summary>
        private T Get<T>(string name) => (T)typeof(MainForm).GetField(name, Any).GetValue(app.Main);

        /// <summary>
        /// The click runs on the UI thread, so the handler it starts runs there as it would for a
        /// user.
        /// </summary>
        private void Click(string item) => app.Ui(() => Get<ToolStripItem>(item).PerformClick());

        /// <summary>Clicks an item whose handler asks Yes/No first, answers Yes, and picks the file in an open-file dialog if one comes.</summary>
        private void ClickYes(string item, string file = null)
        {
            // Answer stays Yes only for this click. The finally below puts it back to No even if
            // the click throws, so later prompts are not answered Yes.
            app.Answer = DialogResult.Yes;
            try
            {
                // The timer fires first after 200 ms and then every 200 ms, and posts to the UI
                // thread with BeginInvoke. The open-file dialog is shown while Click is still
                // running, so it is found by its form type name and filled in through its private
                // fields. Disposing the timer when Click returns stops further polls.
                using (new System.Threading.Timer(_ => app.Main.BeginInvoke((Action)(() =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "DialogForm").ToList())
                    {
                        object dialog = Field<object>(form, "owner");
                        Field<ComboBox>(dialog, "fileNameComboBox").Text = file;
                        Field<Button>(dialog, "openSaveButton").PerformClick();
                    }
                })), null, 200, 200))
                    Click(item);
            }
            finally
            {
                app.Answer = DialogResult.No;
            }
        }

        /// <summary>
        /// Read on the UI thread; used as the failure message of the status assertions.
        /// </summary>
        private string Status => app.Ui(() => Get<ToolStripStatusLabel>("ProgramStatusLabel").Text);

        /// <summary>
        /// Polls the label for up to the given number of seconds (20 by default) and returns false
        /// if it never shows the text.
        /// </summary>
        private bool StatusIs(string text, int seconds = 20) => app.WaitFor(() => Get<ToolStripStatusLabel>("ProgramStatusLabel").Text == text, seconds);

        private Link Exchange => app.Main.Exchange_Inst;

        /// <summary>Points the settings at the simulator through the settings window's own path (Save_settings) and waits for the link.</summary>
        private void Connect(bool tcp)
        {
            // Goes through Save_settings as the settings window would: controller ETXX at net
            // address 1, 57600 baud on the simulator's PC-side port, and the simulator's IP. The
            // tcp flag chooses between the two links.
            app.Ui(() => app.Main.Save_settings(new CONSettings
            {
                Controller_Key = (int)Controllers.ETXX, TCP_ON = tcp, PortName = sim.PcPort, Baudrate = 57600, NetAddress = 1,
                IP_Address = SimulatorFixture.Ip, Exchange_period_reg = 250, Unisend_Modbus = true,
            }));
            // The TCP link counts as up when the first client status is set; the RTU link counts
            // as up when the serial port is open.
            Assert.True(app.WaitFor(() => tcp ? Link.client_status[0] : Exchange.SerialPort.IsOpen));
            // Clears the status so later StatusIs waits cannot match a text left over from
            // connecting or from an earlier test.
            app.Ui(() => Get<ToolStripStatusLabel>("ProgramStatusLabel").Text = "");
        }

        public void Dispose()
        {
            // Releasing first, then waiting for the exchange thread to stop and the port to close,
            // keeps the next test from starting on a live link.
            app.Ui(() => app.Main.buttonReleasePort_Click(null, null));
            Assert.True(app.WaitFor(() => !Link.Thread_Run && !(Exchange.SerialPort?.IsOpen ?? false)));
            // Writing the file back and then calling Load keeps the in-memory settings in step
            // with the restored file.
            File.WriteAllText(SettingsReader.FilePath, settings);
            SettingsReader.Load();
            MainForm.ControllerKey = key;
        }

        /// <summary>Reads count words from register start on, in the simulator (through the program's Modbus master).</summary>
        private ushort[] Read(ushort start, int count)
        {
            // Reads go in blocks of at most 100 words. For count 250 they request 100 words at
            // start, 100 at start + 100 and 50 at start + 200, each copied to its offset. Count 0
            // returns an empty array without any request.
            ushort[] all = new ushort[count];
            for (int i = 0; i < count; i += 100)
            {
                Assert.Equal(1, ModbusMaster.GetRegister(Exchange.SerialPort, 1, out ushort[] words, (ushort)(start + i), Math.Min(100, count - i)));
                words.CopyTo(all, i);
            }
            return all;
        }

        /// <summary>
        /// Writes all given words from start on in one request, and fails the test unless the
        /// master returns 1.
        /// </summary>
        private void Write(ushort start, params ushort[] words) =>
            Assert.Equal(1, ModbusMaster.SetRegister(Exchange.SerialPort, 1, ref words, 0, start, (ushort)words.Length, true));

        /// <summary>
        /// Each case runs once over TCP (true) and once over RTU (false).
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ConnectCheckAndRelease(bool tcp)
        {
            Connect(tcp);
            Label label = Get<Label>(tcp ? "L_NetworkStatus" : "labelPortState");
            // The connected label text depends on the link: the IP for TCP, the port and speed for
            // RTU.
            string open = tcp ? "Соединение установлено IP - адрес " + SimulatorFixture.Ip : sim.PcPort + " успешно открыт на скорости 57600";
            Assert.True(app.WaitFor(() => label.Text == open), app.Ui(() => label.Text));
            Click("TStripButton_CheckController");
            Assert.True(StatusIs("Успешно!"), Status);

            // After the release, the same check button must report failure, which shows the check
            // really goes over the link.
            Click("TStripButton_ReleasePort");
            Assert.True(app.WaitFor(() => label.Text == (tcp ? "Нет соединения IP - адрес " + SimulatorFixture.Ip : "COM-порт закрыт")), app.Ui(() => label.Text));
            Click("TStripButton_CheckController");
            Assert.True(StatusIs("Ошибка проверки!"), Status);
        }

        [Theory]
        [InlineData(true, false)]
        [InlineData(false, true)]
        public void WriteSwitchPageAndEraseProgram(bool tcp, bool alwaysWriteText)
        {
            Connect(tcp);
            // toggle is true when the menu item's check state differs from the wanted one. One
            // click flips it, and the second click near the end restores the user's setting.
            bool toggle = app.Ui(() => Get<ToolStripMenuItem>("записыватьТекстToolStripMenuItem").Checked) != alwaysWriteText;
            if (toggle)
                Click("записыватьТекстToolStripMenuItem");
            // The click must reach the saved settings, not only the menu check.
            Assert.Equal(alwaysWriteText, SettingsReader.Settings.AlwaysWriteText);
            Click("TStripButton_Compile");
            Assert.True(StatusIs("Программа успешно откомпилирована"), Status);

            Click("TStripButton_WriteProgram");
            // the last progress report ("Запись УПАК 100.00%") can come after "Запись успешно завершена."
            string[] done = alwaysWriteText ? new[] { "Программа запущена" } : new[] { "Запись успешно завершена.", "Запись УПАК 100.00%" };
            // Waits up to 60 seconds for both the write button to be enabled again and a final
            // status. With text writing on, the job ends by starting the program instead.
            Assert.True(app.WaitFor(() => Get<ToolStripItem>("TStripButton_WriteProgram").Enabled && done.Contains(Status), 60), Status);
            // For TCP, the reads below need the client link up again; for RTU the check passes at
            // once.
            Assert.True(app.WaitFor(() => !tcp || Link.client_status[0]));
            // Integer division drops a trailing odd byte: an offset of 101 gives 50 words, so 100
            // bytes are compared.
            int words = MainForm.Compiler.UploadBufferOffset / 2;
            byte[] image = new byte[words * 2];
            // BlockCopy lays the read words out in memory order, so the bytes are compared in the
            // same order as the buffer that was sent.
            Buffer.BlockCopy(Read(10000, words), 0, image, 0, image.Length);
            Assert.Equal(MainForm.Compiler.UploadBuffer.Take(image.Length), image);
            if (alwaysWriteText)
            {
                // With text writing on, the controller must also hold the project text. Only the
                // first byte_to_send.Length bytes are compared, since the read buffer may be
                // longer.
                Assert.Equal(1, Exchange.LoadProgram_ETXX(out byte[] text));
                Assert.Equal(app.Main.ProjectHandler.byte_to_send, text.Take(app.Main.ProjectHandler.byte_to_send.Length));
            }
            if (toggle)
                Click("записыватьТекстToolStripMenuItem");

            // The second tuple value is ignored. After the switch, the status must name the other
            // page: 1 for page 0, and 0 for page 1.
            int page = Exchange.GetIValue_ET13(9).Item1;
            Click("TStripButton_WriteProgramSR");
            Assert.True(StatusIs("Страница памяти изменена на " + (1 - page), 40), Status);

            // The clean command asks for confirmation, so ClickYes answers it.
            ClickYes("TStripButton_CleanProg");
            Assert.True(StatusIs("Программа стерта"), Status);
            Assert.True(app.WaitFor(() => !tcp || Link.client_status[0]));
            // Every word of the former image area must now be zero.
            Assert.All(Read(10000, words), w => Assert.Equal(0, w));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void WriteReadAndEraseText(bool tcp)
        {
            Connect(tcp);
            FastColoredTextBox editor = app.Main.CalbedorCodeTextBox;
            string[] before = app.Ui(() => new[] { editor.Text, app.Main.LogicCodeTextBox.Text });
            // A fresh temporary directory per run keeps the project file from clashing with
            // earlier runs.
            string file = ProjectTests.OpenNew(app, Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ex-" + Guid.NewGuid().ToString("N"))).FullName, ProjectTests.FsDump());
            // The tcp flag goes into the text, so each theory case writes a text the other case
            // cannot have left behind.
            app.Ui(() => editor.Text = "# текст\n# в контроллере " + tcp);
            Click("tsBt_WriteText");
            Assert.True(app.WaitFor(() => Get<ToolStripItem>("tsBt_WriteText").Enabled && Status == "Программа успешно запущена", 30), Status);
            Assert.Equal(new ushort[] { 2003, 1 }, Read(5153, 2));
            // the open project stays the project: «Сохранить» writes its file
            Assert.Equal("a.xml", app.Main.ProjectHandler.ProjectName);
            // Saving must write the edited text to the project file, which is polled until it
            // contains the tcp-specific line.
            ProjectTests.Click(app, "TStripButton_Save");
            Assert.True(app.WaitFor(() => File.ReadAllText(file).Contains("в контроллере " + tcp)));

            // Emptying the editor first means the comparison below can only pass on text read back
            // from the controller.
            app.Ui(() => editor.Text = "");
            Click("TStripButton_ReadText");
            Assert.True(app.WaitFor(() => editor.Text == "# текст\n# в контроллере " + tcp && Status == "Программа успешно запущена", 30), Status);
            // Reading the text replaces the project name, unlike writing it.
            Assert.Equal("Loaded From Memory", app.Main.ProjectHandler.ProjectName);

            ClickYes("TStripButton_EraseProgram");
            Assert.True(StatusIs("Очистка успешно завершена."), Status);
            Click("TStripButton_ReadText");
            // The two statuses must come in this order: the missing-text message first, then the
            // program-start message.
            Assert.True(StatusIs("Текст программы отсутвует в контроллере"), Status);
            Assert.True(StatusIs("Программа успешно запущена"), Status);
            // Puts both editors back as they were before the test, on the UI thread.
            app.Ui(() => (editor.Text, app.Main.LogicCodeTextBox.Text) = (before[0], before[1]));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ClearFramSwitchDebugModeAndReadSetup(bool tcp)
        {
            Connect(tcp);
            // Nonzero words are written first, so the zero check after clearing shows the clear
            // took effect.
            Write(8030, 42, 0);
            ClickYes("tsB_Ram_Clean");
            Assert.True(StatusIs("Fram очищена!"), Status);
            Assert.Equal(new ushort[2], Read(8030, 2));

            // Index 1 of the mode box is set here, and the wait lasts until the exchange reports a
            // good status.
            app.Ui(() => app.Main.tsWMode.SelectedIndex = 1);
            Assert.True(app.WaitFor(() => app.Main.Exchange_Status_ok));
            // Clicking twice turns debugging on, then off, so the test leaves it off. Each pass
            // checks the button text and three words from 5203.
            foreach (bool on in new[] { true, false })
            {
                Click("tsBT_EnableDebugMode");
                Assert.Equal(on ? "Выкл. отладку" : "Вкл. отладку", app.Ui(() => Get<ToolStripItem>("tsBT_EnableDebugMode").Text));
                // 79135 is split into low and high words: 79135 & 0xFFFF is 13599, and 79135 >> 16
                // is 1. The third word is the debug flag.
                Assert.Equal(new ushort[] { 79135 & 0xFFFF, 79135 >> 16, (ushort)(on ? 1 : 0) }, Read(5203, 3));
            }
            // Back to index 0, so the setup read runs with the mode as it was.
            app.Ui(() => app.Main.tsWMode.SelectedIndex = 0);

            // i * 257 gives a word whose two bytes both equal i. Adding 1 for TCP or 2 for RTU
            // makes each case's data differ: i = 3 over TCP gives 772, bytes 4 and 3, low byte
            // first.
            ushort[] setup = Enumerable.Range(0, 50).Select(i => (ushort)(i * 257 + (tcp ? 1 : 2))).ToArray();
            // A zero word goes at 5014, ahead of the 50 setup words.
            Write(5014, new ushort[] { 0 }.Concat(setup).ToArray());
            byte[] read = null;
            Assert.Equal(1, app.Ui(() => app.Main.load_system_setup(out read)));
            // GetBytes gives each word in machine byte order, the order compared against the bytes
            // load_system_setup returns.
            Assert.Equal(setup.SelectMany(BitConverter.GetBytes), read);
            Assert.Equal("Настройки загруженны", Status);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void DiagnosticsWindowReadsAndWritesTheIdentity(bool tcp)
        {
            Connect(tcp);
            Click("диагностикаУстройствToolStripMenuItem");
            ExchangeWindow window = app.Main.DiagsExchangeWindow;
            // Cell reads column 1 of one row of the info grid, and gives null for a value that is
            // not a string.
            string Cell(int row) => app.Ui(() => Field<DataGridView>(window, "dgvInfo").Rows[row].Cells[1].Value as string);
            // Press clicks on the UI thread and waits for the status label, reporting its last
            // text if it never matches.
            void Press(string button, string status)
            {
                app.Ui(() => Field<Button>(window, button).PerformClick());
                Assert.True(app.WaitFor(() => Field<Label>(window, "lStatus").Text == status), app.Ui(() => Field<Label>(window, "lStatus").Text));
            }
            try
            {
                Press("btRead", "Опрос завершён");
                // The first five rows must hold the identity the simulator reports.
                Assert.Equal(new[] { "есть", "88", "1", "0", "Jan 01 2025 00:00:00" }, Enumerable.Range(0, 5).Select(Cell));
                // A different serial number per link shows which run wrote it.
                app.Ui(() => Field<TextBox>(window, "tbSerialNumber").Text = tcp ? "TCP-7" : "RTU-7");
                Press("btWriteSerial", "Серийный номер: записано");
                app.Ui(() => Field<TextBox>(window, "tbDatePR").Text = "311224");
                Press("btWriteDate", "Дата производства: записано");
                // A second read shows that both writes reached the device; rows 5 and 6 hold the
                // serial number and the production date.
                Press("btRead", "Опрос завершён");
                Assert.Equal(new[] { tcp ? "TCP-7" : "RTU-7", "311224" }, new[] { Cell(5), Cell(6) });
            }
            finally
            {
                // Closing in finally keeps the window from staying open for later tests when an
                // assertion fails.
                app.Ui(() => window.Close());
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ExchangeSwitchHighlightsActiveRegisters(bool tcp)
        {
            Connect(tcp);
            FastColoredTextBox editor = app.Main.CalbedorCodeTextBox;
            string before = app.Ui(() => editor.Text);
            // In "?96=97", char 1 is the first digit of 96 and char 4 is the first digit of 97;
            // these are the positions Styled checks below.
            app.Ui(() => editor.Text = "?96=97");
            // Coil 96 is set before the exchange starts, so its first poll should see 96 on and 97
            // off.
            Assert.Equal(1, ModbusMaster.ForceSingleCoil(Exchange.SerialPort, 1, 96, true));
            Click("TStripButton_Exchange");
            try
            {
                Assert.True(app.Main.Exchange_Enabled);
                // The check box and the editor style must follow the coil together.
                Assert.True(app.WaitFor(() => app.Main.CalbedorRegsChecksBox.GetItemChecked(96) && Styled(editor, 1, app.Main.DebugRegActive)));
                Assert.True(app.Ui(() => !app.Main.CalbedorRegsChecksBox.GetItemChecked(97) && Styled(editor, 4, app.Main.DebugRegInactive)));
                // Clearing the coil while the exchange runs must flip both back.
                Assert.Equal(1, ModbusMaster.ForceSingleCoil(Exchange.SerialPort, 1, 96, false));
                Assert.True(app.WaitFor(() => !app.Main.CalbedorRegsChecksBox.GetItemChecked(96) && Styled(editor, 1, app.Main.DebugRegInactive)));
            }
            finally
            {
                // The second click turns the exchange off again, and the editor text is restored
                // even when an assertion failed.
                Click("TStripButton_Exchange");
                app.Ui(() => editor.Text = before);
            }
            Assert.False(app.Main.Exchange_Enabled);
        }

        [Fact]
        public void RegisterPollingCheckBoxTurnsPollingOnAndOff()
        {
            Connect(true);
            // Sets coil 98 over the link before polling starts.
            Assert.Equal(1, ModbusMaster.ForceSingleCoil(Exchange.SerialPort, 1, 98, true));
            CheckBox box = Get<CheckBox>("checkRegReading");
            app.Ui(() => box.Checked = true);
            try
            {
                Assert.True(app.WaitFor(() => app.Main.CalbedorRegsChecksBox.GetItemChecked(98)), "the registers are polled");
            }
            finally
            {
                // Unchecking in finally stops polling even when the wait fails; the exchange must
                // then be off.
                app.Ui(() => box.Checked = false);
            }
            Assert.False(app.Main.Exchange_Enabled);
        }

        /// <summary>Whether the char at (0, ch) of the editor carries the style (the stand-in keeps a style mask per char).</summary>
        private static bool Styled(FastColoredTextBox editor, int ch, Style style)
        {
            // The bit for a style is its index in the editor's styles array: a style at index 2 is
            // tested with mask 4. A style missing from the array gives index -1, which C#
            // shift-count masking turns into 1 << 31, a bit no ushort value has, so the result is
            // false.
            var styles = Field<Style[]>(editor, "styles");
            object line = Field<IList>(editor, "lines")[0];
            return (Field<ushort[]>(line, "Styles")[ch] & 1 << Array.IndexOf(styles, style)) != 0;
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void DoserLogRecordsALoadedDoser(bool tcp)
        {
            Connect(tcp);
            // Deleting the log first makes the File.Exists check below show that a new log was
            // written during this test.
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs", "GetWeight.txt");
            File.Delete(log);
            Write(1192, 1 << 9, 0);                                  // doser 2 loaded
            // 12.5f is split into two words from its bytes, low word first, so that the program
            // reads back 12.5.
            Write(1310, BitConverter.ToUInt16(BitConverter.GetBytes(12.5f), 0), BitConverter.ToUInt16(BitConverter.GetBytes(12.5f), 2));
            // Setting coil 3329 while the doser bit is set produces the load the log must record.
            Assert.Equal(1, ModbusMaster.ForceSingleCoil(Exchange.SerialPort, 1, 3329, true));
            // The first click starts logging; the click in finally stops it again.
            app.Ui(() => Get<Button>("Log_Bt").PerformClick());
            try
            {
                Assert.True(app.WaitFor(() => File.Exists(log)));
            }
            finally
            {
                app.Ui(() => Get<Button>("Log_Bt").PerformClick());
                // Clears the doser word, so later tests start without it.
                Write(1192, 0, 0);
            }
            Assert.Contains("Загрузка дозатора 2, Вес=12.5 ", File.ReadAllText(log));
            // The mask 0x202 keeps only bits 1 and 9; the expected 512 means bit 9 set and bit 1
            // clear.
            Assert.Equal(1 << 9, Read(6208, 1)[0] & 0x202);              // coil 3337 set, coil 3329 cleared
        }

        [Theory]
        [InlineData(true, "i3", "-7")]
        [InlineData(false, "r5", "1")]
        public void WatchWindowWritesAValue(bool tcp, string name, string value)
        {
            Connect(tcp);
            Click("окно1ToolStripMenuItem");
            var window = Get<WatchWindow>("m_WatchWindow_1");
            // Mono's grid shows a row put into its table once the next one comes: a second (empty) row follows
            app.Ui(() => MainForm.dgvParamWatchTable_1.Rows.Add(name, value, "", ""));
            app.Ui(() => MainForm.dgvParamWatchTable_1.Rows.Add());
            // Calls the private CellEndEdit handler directly for column 1, the value cell, of the
            // row whose first cell holds the name, as if the user had finished editing it.
            app.Ui(() => typeof(WatchWindow).GetMethod("DgvParamWatch_CellEndEdit", Any).Invoke(window, new object[]
            {
                window.dgvParamWatch, new DataGridViewCellEventArgs(1, window.dgvParamWatch.Rows.Cast<DataGridViewRow>().Single(r => name.Equals(r.Cells[0].Value)).Index)
            }));
            try
            {
                // r5 is checked as a raw register value, and i3 through GetIValue_ET13 as the
                // tuple (-7, true).
                Assert.True(app.WaitFor(() => name == "r5" ? Exchange.GetRegRaw(5) == 1 : Exchange.GetIValue_ET13(3) == (-7, true)));
            }
            finally
            {
                // Clearing the shared static table keeps these rows out of later tests.
                app.Ui(() => MainForm.dgvParamWatchTable_1.Rows.Clear());
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void TestTimerCyclesThePort(bool tcp)
        {
            Connect(tcp);
            Label label = Get<Label>(tcp ? "L_NetworkStatus" : "labelPortState");
            string open = tcp ? "Соединение установлено IP - адрес " + SimulatorFixture.Ip : sim.PcPort + " успешно открыт на скорости 57600";
            string closed = tcp ? "Нет соединения IP - адрес " + SimulatorFixture.Ip : "COM-порт закрыт";
            Assert.True(app.WaitFor(() => label.Text == open));
            // Enabling Test_Timer must make the link drop and come back: the label first shows the
            // closed text, then the open one.
            var timer = Get<System.Windows.Forms.Timer>("Test_Timer");
            app.Ui(() => timer.Enabled = true);
            try
            {
                Assert.True(app.WaitFor(() => label.Text == closed));
                Assert.True(app.WaitFor(() => label.Text == open));
            }
            finally
            {
                // Turned off in finally, so it does not keep cycling the link after the test.
                app.Ui(() => timer.Enabled = false);
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void FirmwareUpdateOverModbus(bool tcp)
        {
            Connect(tcp);
            Write(5021, 1);                                           // a GDCM4 processor: the Modbus route
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FirmWareUpdate", "test.bin");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // The file holds an address line followed by hex byte lines: 8 bytes for TCP, 6 for
            // RTU.
            File.WriteAllText(file, tcp ? "@08000000\n01 02 03 04\n05 06 07 08\n" : "@08000000\nA1 B2 C3 D4 E5 F6\n");
            try
            {
                // Passing the path lets the open-file dialog helper pick this file.
                ClickYes("TStripButton_Firmware_Update", file);
                Assert.True(StatusIs("Прошивка успешно загружена", 60), Status);
                // Over TCP, the link must drop within 5 seconds after flashing and then come back
                // before reading; over RTU both waits pass at once.
                Assert.True(app.WaitFor(() => !tcp || !Link.client_status[0], 5));
                Assert.True(app.WaitFor(() => !tcp || Link.client_status[0]));
                Write(5018, 0, 0);                                     // the simulator's firmware window, from its start
                // Bytes pair into little-endian words, so 01 02 gives 0x0201. The RTU file's 6
                // bytes fill three words, and the fourth reads 0.
                Assert.Equal(tcp ? new ushort[] { 0x0201, 0x0403, 0x0605, 0x0807 } : new ushort[] { 0xB2A1, 0xD4C3, 0xF6E5, 0 }, Read(5018, 4));
                Assert.Equal(new ushort[] { 8150, 79135 & 0xFFFF, 79135 >> 16 }, Read(5015, 3));
                Assert.Equal(new ushort[] { 8150, 8150 }, new[] { Read(5016, 1)[0], Read(5019, 1)[0] });
            }
            finally
            {
                // 5021 is set back to 0 whether the update passed or not.
                Write(5021, 0);
            }
        }

        [Theory]
        [InlineData(5020, 80, "Версия контроллера не поддерживается!")]
        [InlineData(5021, 1, "Измените тип процессора в настройках")]
        public void WriteProgramRefusesAnUnfitController(ushort register, ushort value, string status)
        {
            Connect(false);
            Click("TStripButton_Compile");
            Assert.True(StatusIs("Программа успешно откомпилирована"), Status);
            // The old value is kept so the finally below can restore it.
            ushort before = Read(register, 1)[0];
            Write(register, value);
            try
            {
                Click("TStripButton_WriteProgram");
                // Each unfit value must stop the write with its own status.
                Assert.True(StatusIs(status), Status);
            }
            finally
            {
                Write(register, before);
            }
        }

        [Fact]
        public void ModbusMasterTellsNoLinkNoAnswerAndRefusal()
        {
            ushort[] words = { 1 };
            // Runs before Connect, so the exchange's port is not open yet.
            Assert.Equal(0, ModbusMaster.SetRegister(Exchange.SerialPort, 1, ref words, 0, 5002, 1, true));   // port closed
            Connect(false);
            Assert.Equal(2, ModbusMaster.GetRegister(Exchange.SerialPort, 9, out _, 1000, 1));               // no device 9
            Assert.Equal(4, ModbusMaster.SetRegister(Exchange.SerialPort, 1, ref words, 0, 5002, 1, true));   // erase without 8150
            // A read from device 1 at the same register succeeds, so the code 2 above comes from
            // the device address, not from the link.
            Assert.Equal(1, ModbusMaster.GetRegister(Exchange.SerialPort, 1, out _, 1000, 1));
        }

        [Fact]
        public void FirmwareUpdateThroughTheFlashingProgram()
        {
            Connect(true);                                            // a TICM4 processor (0): flashed by BSL-Scripter over Ethernet
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FirmWareUpdate");
            string file = Path.Combine(dir, "et02_MSP_EXP432E401Y_tirtos_ccs_test.txt");
            // 4096 'F' characters make up the firmware file that the flashing step is given.
            File.WriteAllText(file, new string('F', 4096));
            ClickYes("TStripButton_Firmware_Update", file);
            Assert.StartsWith("Прошивка загружена ", Status);
            // The generated script must end with a line naming this file, followed by a blank
            // line.
            Assert.EndsWith("RX_DATA_BLOCK_32 " + file + "\n\n", File.ReadAllText(Path.Combine(dir, "ETXX_script.txt")));
            // The port is opened again, and the TCP link awaited, before the registers are read.
            Click("TStripButton_OpenPort");
            Assert.True(app.WaitFor(() => Link.client_status[0]));
            // Three words from 5015 and one from 5016 are joined and compared as four.
            Assert.Equal(new ushort[] { 8150, 79135 & 0xFFFF, 79135 >> 16, 8150 }, Read(5015, 3).Concat(Read(5016, 1)));
        }
    }
}
