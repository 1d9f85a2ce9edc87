/*
 * Compiles the program text from the form's editors into a controller upload image, then writes
 * that image to the controller. DoCompileAsync gives the shared static Compiler the form's tables
 * and code lines. It compiles dosers, modules, rules and logic, builds the upload buffer for the
 * controller's revision, and reports memory use and status to the UI through BeginInvoke.
 * Check_Compile is a lighter compile of given lines that touches neither the upload buffer nor
 * Compile_Status. The write-button handler runs on a worker task and writes only after
 * DoCompileAsync has set Compile_Status. It checks processor type, revision and static memory,
 * uploads the buffer, and can also stop the program, write the project text and start it again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO.Ports;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Calbedor.Net.Classes;
using Calbedor.Net.Classes.Compilers;
using Calbedor.Net.Classes.FileSystem;
using Calbedor.Net.Classes.Utils;
using ValneZo;
using static Calbedor.Net.Classes.Compilers.Compiler;

namespace Calbedor.Net
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Firmware revision of the connected controller. It is overwritten by
        /// Exchange_Inst.Get_Revision before each upload build or write, and it selects both the
        /// header layout and the static-memory limits.
        /// </summary>
        public static int Revision = 0x46;

        private static string HelpFilesDirectory = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Help");

        /// <summary>
        /// These static tables are shared by every MainForm instance. Both compile paths hand
        /// TimersTable, TimersMsTable and CountersTable to the static Compiler.
        /// </summary>
        public static DataTable dgvParamWatchTable_1 = new();
        public static DataTable dgvParamWatchTable_2 = new();
        public static DataTable dgvParamWatchTable_3 = new();
        public static Controllers ControllerKey = Controllers.ET02;
        public static Compiler Compiler = new();
        public static UFileSystem FileSystem = new();

        public static DataTable TimersTable = new();
        public static DataTable TimersMsTable = new();
        public static DataTable CountersTable = new();
        public static DataTable dtET01Inputs = new();


        public static DataTable Messages = new();
        public static DataTable Statuses = new();
        public static DataTable Params = new();
        public static DataTable Channels = new();
        public static DataTable Labels = new();
        public static DataTable Buttons = new();
        public static DataTable Lamps = new();
        public static DataTable dtET01Outputs = new();
        public static DataTable dtET05Outputs = new();
        public static DataTable dtET07Inputs = new();
        /// <summary>
        /// Passed to the compiler as doserDatas.ToArray(), so the compiler receives a new array
        /// built from the list at that moment.
        /// </summary>
        public static List<Compiler.DoserData> doserDatas = new List<Compiler.DoserData>();
        static int pLastLine = 0;

        //------------------------------------------------------------------------------
        public class WP_Memory_Table_C
        {
            public short function_index;
            public short block_address_offset;
            public short function_call_index;
        }

        //------------------------------------------------------------------------------
        public void DoCompileAsync()
        {
            // Cleared first so the write handler refuses to upload until this run finishes with
            // CompileState 0.
            Compiler.Compile_Status = false;
            this.BeginInvoke(() =>
            {
                ProgramStatusLabel.Text = "Компиляция";
                ProgramStatusProgressBar.Value = 0;
                statusStrip1.Update();
            }
            );
            // Registers recorded by an earlier compile are dropped before this one starts.
            Compiler.UsedRegs.Clear();
            Compiler.TimersTable = TimersTable;
            Compiler.TimersMsTable = TimersMsTable;
            Compiler.CountersTable = CountersTable;
            Compiler.doserData = doserDatas.ToArray();

            // A nonzero result from CompileDosers ends the method here, with no status message and
            // Compile_Status still false.
            if (Compiler.CompileDosers() != 0)
                return;

            // CompileModules runs only when CompileModules_Ex returns nonzero.
            if (Compiler.CompileModules_Ex() != 0)
                Compiler.CompileModules(); // без Unisend_Modbus_EN: таблица опроса для секции 105

            Compiler.doserData = doserDatas.ToArray();
            Compiler.CalbedorCode = CalbedorCodeTextBox.Lines.ToArray<string>();
            // Old rules are cleared before UpdateRules parses the current code, so rules from
            // earlier text do not remain. The bool it returns later gates the upload together with
            // Compile().
            Compiler.ClearRules();
            Boolean Rules_Check = Compiler.UpdateRules(Compiler.CalbedorCode);
            Compiler.LogicCode = LogicCodeTextBox.Lines.ToArray<string>();
            Compiler.TimersTable = TimersTable;
            Compiler.TimersMsTable = TimersMsTable;
            Compiler.CountersTable = CountersTable;

          
            // At most 40 timer rows are allowed, so 41 rows stop the compile here. Both limit
            // checks return before OnCompileProgress is subscribed, so no handler is left
            // attached.
            if (TimersTable.Rows.Count > 40)
            {
                switch_state_BTC(true);
                ProgramStatusLabel.Text = "Ошибка!Превышено допустимое количество таймеров."; 
                return;
            }

            if (TimersMsTable.Rows.Count > 40)
            {
                switch_state_BTC(true);
                ProgramStatusLabel.Text = "Превышено допустимое количество таймеров мс.";
                return;

            }

            // The progress handler is attached only for the duration of Compile and is removed
            // again at the end of the method.
            Compiler.OnCompileProgress += ETXXCompiler_OnCompileProgress;
           
            // Compile() is on the left of &&, so it always runs. The branch is taken only when
            // both the compile and the rule update succeeded.
            if (Compiler.Compile() && Rules_Check)
            {
                // The revision is read again from the controller so that Upload_V2 and the header
                // decoding below match the device.
                Revision = Exchange_Inst.Get_Revision();
                int CompileState = Compiler.Upload_V2(ControllerKey, Revision);
                ushort[] pom_header_info_arr = new ushort[12]; //Copy and Convert the packet to short[]                
                // Copies the first 12 bytes of UploadBuffer into pom_header_info_arr, which fills
                // words 0 to 5 in machine byte order.
                Buffer.BlockCopy(Compiler.UploadBuffer, 0, pom_header_info_arr, 0, 12);
                // Default layout: the debug size is the 32-bit value from words 3 (high) and 2
                // (low), plus 10. For example, word3=1 and word2=0x1000 give 65536+4096+10 =
                // 69642.
                int debug_Mem_Size_v = (pom_header_info_arr[3] << 16) + pom_header_info_arr[2] + 10;
                int Debug_Mem_Size_c = pom_header_info_arr[4]; //Размер области отладки
                int static_offset_res = Compiler.StaticOffset;
                int used_fram_mem = GetMemoryUsageFRam();
                int used_ram_mem = GetMemoryUsageRam();
                // Below revision 83 the sizes come from words 1 and 2 alone, and 80 is passed as
                // the revision argument. Revisions 83 to 87 use the default values computed above.
                if (Revision < 83)
                {
                    debug_Mem_Size_v = pom_header_info_arr[1];
                    Debug_Mem_Size_c = pom_header_info_arr[2];
                    Compiler_UpdateBars(debug_Mem_Size_v, used_ram_mem, used_fram_mem, static_offset_res, Debug_Mem_Size_c, 80);
                }
                else if (Revision < 88)
                {
                    Compiler_UpdateBars(debug_Mem_Size_v, used_ram_mem, used_fram_mem, static_offset_res, Debug_Mem_Size_c, (ushort)Revision);
                }
                else
                {
                    // From revision 88 the layout shifts: the debug size is words 4:3 plus 12, and
                    // the second size is the 32-bit value from words 2:1.
                    debug_Mem_Size_v = (pom_header_info_arr[4] << 16) + pom_header_info_arr[3] + 12;
                    Debug_Mem_Size_c = (pom_header_info_arr[2] << 16) + pom_header_info_arr[1];
                    static_offset_res = Compiler.StaticOffset;
                    used_fram_mem = GetMemoryUsageFRam();
                    used_ram_mem = GetMemoryUsageRam();
                    Compiler_UpdateBars(debug_Mem_Size_v, used_ram_mem, used_fram_mem, static_offset_res, Debug_Mem_Size_c, (ushort)Revision);
                }
                // Even after a successful compile, a nonzero CompileState from Upload_V2 leaves
                // Compile_Status false, which blocks writing.
                this.BeginInvoke(() =>
                {
                    if (CompileState != 0)
                    {
                        ProgramStatusLabel.Text = $"Ошибка компиляции {CompileState}";
                        TStripButton_LCompile.Enabled = true;
                        Compiler.Compile_Status = false;
                    }
                    else
                    {
                        ProgramStatusLabel.Text = "Компиляция Успешно завершена";
                        TStripButton_LCompile.Enabled = true;
                        Compiler.Compile_Status = true;
                    }
                    ProgramStatusProgressBar.Value = 0;
                    switch_state_BTC(true);
                    statusStrip1.Update();
                    TextNotCompiled = false;
                    // Restyles the whole code editor, from position (0,0) to the end of its last
                    // line, and marks the text as compiled.
                    UpdateStyleToRange(new FastColoredTextBoxNS.Range(CalbedorCodeTextBox, 0, 0, CalbedorCodeTextBox.Lines[CalbedorCodeTextBox.Lines.Count - 1].Length, CalbedorCodeTextBox.Lines.Count - 1));
                }
                );

                // Every RegNameTextBox that GetAll finds on the form is asked to refresh its text
                // after a successful compile.
                foreach (Control control in GetAll(this, typeof(ValneZo.RegNameTextBox)))
                {
                    (control as RegNameTextBox)?.UpdateText();
                }
            }
            else
            {
                ProgramStatusLabel.Text = "Ошибка компиляции";
                switch_state_BTC(true);
                this.BeginInvoke(() =>
                {
                    statusStrip1.Update();
                });
            }

            // Shows the errors window if it is not active, draws the collected errors and then
            // clears them. Any exception here is swallowed so the cleanup steps below still run.
            try
            {
                if (!m_ErrorsWindow.IsActivated && m_ErrorsWindow != null)
                {
                    this.InvokeIfRequired(() => m_ErrorsWindow.Show(Main_DockPanel));
                }
                m_ErrorsWindow.DrawErrors(CompilerError.Errors);
                CompilerError.ClearErrors();
            }
            catch
            {
            }

            // Detaches the handler attached before Compile, for both the success and the failure
            // branch.
            Compiler.OnCompileProgress -= ETXXCompiler_OnCompileProgress;

            // The variable map and blocks browser are refreshed after every compile that reaches
            // this point, whether it succeeded or failed.
            if (variableMap != null)
            {
                variableMap.FillNames();
            }

            if(m_blocksBrowser != null)
            {
                this.InvokeIfRequired(() => m_blocksBrowser.BlocksBrowser_Load(null, null));
            }

        }

        //------------------------------------------------------------------------------
        public void Check_Compile(string[] lines)
        {
            Compiler.UsedRegs.Clear();

            List<PollTable> pollTable = new List<PollTable>();

            // Module counts come from the numeric controls, and each count is the number of grid
            // columns read below.
            int ET01_count = (int)numericUpDown1.Value;//ет01-64 общее кол-во функциональных элементов каждого типа
            int ET06_count = (int)numericUpDown5.Value;
            int ET05_count = (int)numericUpDown2.Value;
            int ET07_count = (int)numericUpDown3.Value;

            // Builds one poll entry per grid column. Type is 0 for ET01, 1 for ET05 and 2 for
            // ET07.
            for (int i = 0; i < ET01_count; i++)
            {
                PollTable item = new PollTable();
                item.Type = 0;
                // The address is the column header without its first character, so a header such
                // as "A12" gives 12. A header that is not numeric after that character makes
                // uint.Parse throw.
                item.Adr = uint.Parse(ET01Inputs.Columns[i].HeaderCell.Value.ToString().Substring(1));
                // Row 0 holds a size that is divided by 8 with integer division, so 64 gives 8 and
                // 20 gives 2.
                item.RegsIn = uint.Parse(ET01Inputs.Rows[0].Cells[i].Value.ToString()) / 8;
                item.RegsOut = uint.Parse(ET01Outputs.Rows[0].Cells[i].Value.ToString()) / 8;
                pollTable.Add(item);
            }

            for (int i = 0; i < ET05_count; i++)
            {
                PollTable item = new PollTable();
                item.Type = 1;
                item.Adr = uint.Parse(ET05Outputs.Columns[i].HeaderCell.Value.ToString().Substring(1));
                item.RegsOut = uint.Parse(ET05Outputs.Rows[0].Cells[i].Value.ToString()) / 8;
                pollTable.Add(item);
            }

            for (int i = 0; i < ET07_count; i++)
            {
                PollTable item = new PollTable();
                item.Type = 2;
                item.Adr = uint.Parse(ET07Inputs.Columns[i].HeaderCell.Value.ToString().Substring(1));
                item.RegsIn = uint.Parse(ET07Inputs.Rows[0].Cells[i].Value.ToString()) / 8;
                pollTable.Add(item);
            }


            Compiler.TimersTable = TimersTable;
            Compiler.CountersTable = CountersTable;
            Compiler.doserData = doserDatas.ToArray();
            // Module counts are stored on the compiler before the rules and code are processed.
            Compiler.ET01Count = ET01_count;
            Compiler.ET05Count = ET05_count;
            Compiler.ET07Count = ET07_count;

            Compiler.CalbedorCode = lines;
            Compiler.LogicCode = LogicCodeTextBox.Lines.ToArray();
            // Rules are cleared and rebuilt from the given lines. ConvertNumAndChars(1) runs
            // before Compile, and the result of UpdateRules is not used on this path.
            Compiler.ClearRules();
            Compiler.UpdateRules(lines);
            Compiler.ConvertNumAndChars(1);
            bool result = Compiler.Compile();
            // The progress bar is reset on the UI thread whatever the outcome.
            this.BeginInvoke(() =>
            {
                ProgramStatusProgressBar.Value = ProgramStatusProgressBar.Minimum;
            });

            if (result == true)
            {
                this.BeginInvoke(() =>
                {
                    ProgramStatusLabel.Text = "Компиляция завершена.";
                    UpdateStyleToRange(CalbedorCodeTextBox.GetRanges(".+", RegexOptions.Compiled | RegexOptions.ECMAScript).FirstOrDefault());
                });

                TextNotCompiled = false;
                foreach (Control control in GetAll(this, typeof(RegNameTextBox)))
                {
                    (control as RegNameTextBox)?.UpdateText();
                }
            }
            else
            {

                this.BeginInvoke(() =>
                {
                    ProgramStatusLabel.Text = "Компиляция завершена с ошибкой.";
                    // On failure, Compiler.lastError is shown in a modal error box from the UI
                    // thread.
                    MessageBox.Show("Ошибка при компиляции: " + Compiler.lastError, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                });
            }

            // Errors are drawn and then cleared. Exceptions from the errors window are ignored.
            try
            {
                m_ErrorsWindow.DrawErrors(CompilerError.Errors);
                CompilerError.ClearErrors();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the configured IP address (an empty string if none is set), EnableTCP as 1 or 0,
        /// and false for both flag items.
        /// </summary>
        private (bool, string, int, bool) GetChangedIp()
        {
            bool change_ip = false;
            string ip_address_init = Convert.ToString(SettingsReader.Settings?.AddressIP) ?? "";
            string ip_address_c = ip_address_init;
            bool? tcp_enabled = SettingsReader.Settings?.EnableTCP;
            int enable_tcp = tcp_enabled == true ? 1 : 0;
            return (change_ip, ip_address_init, enable_tcp, change_ip);
        }

        /// <summary>
        /// async void handler. All controller work runs inside Task.Run, and the finally block
        /// re-enables the write button on every exit path, including exceptions.
        /// </summary>
        private async void TStripButton_WriteProgramSR_Click(object sender, EventArgs e)
        {
            int Loaded_Page = 0;
            (bool Change_IP, string ip_address_c, int enable_tcp, bool _) = this.GetChangedIp();

            await Task.Run(() =>
            {
                try
                {
                    // Writing needs a DoCompileAsync run that ended with CompileState 0.
                    if (Compiler.Compile_Status == false)
                    {
                        set_status_text("Код программы не откомпилирован");
                        this.switch_state_BTWRP(true);
                        return;
                    }

                    // A negative processor type means the read failed. A type different from the
                    // settings also clears Compile_Status, so a new compile is needed after the
                    // setting is changed.
                    int processorType = Exchange_Inst.Get_ProcessorType();

                    if (processorType < 0)
                    {
                        set_status_text("Не удалось получить тип процессора");
                        this.switch_state_BTWRP(true);
                        return;
                    }
                    else if (SettingsReader.Settings.Processor_Type != processorType)
                    {
                        Compiler.Compile_Status = false;
                        set_status_text("Измените тип процессора в настройках");
                        this.switch_state_BTWRP(true);
                        return;
                    }

                    // The revision is read again before writing. A negative value means the read
                    // failed, and revisions below 0x55 are rejected.
                    Revision = Exchange_Inst.Get_Revision();
                    if (Revision < 0)
                    {
                        set_status_text($"Не удалось прочитать версию прошивки.");
                        this.switch_state_BTWRP(true);
                        return;
                    }

                    if (Revision < 0x55)
                    {
                        set_status_text("Версия контроллера не поддерживается!");
                        this.switch_state_BTWRP(true);
                        return;
                    }

                    // Static variables may take at most 8192 bytes from revision 0x51. For
                    // example, StaticOffset 8300 is reported as 108 bytes over.
                    if (Revision >= 0x51 && Compiler.StaticOffset > 8192)
                    {
                        set_status_text($"Превышен размер стека статических переменных на {Compiler.StaticOffset - 8192} байт");
                        this.switch_state_BTWRP(true);
                        return;
                    }
                    else if (Revision == 0x50 && Compiler.StaticOffset > 4096)
                    {
                        set_status_text($"Превышен размер стека статических переменных на {Compiler.StaticOffset - 4096} байт");
                        this.switch_state_BTWRP(true);
                        return;
                    }

                    // The upload buffer is rebuilt for the revision just read, before the
                    // controller is pinged.
                    Compiler.Upload_V2(ControllerKey, Revision);

                    if (!Exchange_Inst.Ping())
                    {
                        set_status_text("Контроллер не отвечает.");
                        this.switch_state_BTWRP(true);
                        return;
                    }

                    // Upload progress is reported through Exchange_OnUploadCode, which is detached
                    // again after the page check.
                    Exchange_Inst.OnUploadCode += Exchange_OnUploadCode;

                    set_status_text("Очистка флэш");

                    int res_pp;

                    // The write-program button is identified by its Name. Only that button reads
                    // the current page and uploads with the final flag set to true. Any other
                    // button uploads with false.
                    if (((ToolStripButton)sender)?.Name == "TStripButton_WriteProgramSR")
                    {
                        (int Data, bool Ok) packet = Exchange_Inst.GetIValue_ET13(0x9);// находим текущую выбранную страницу
                        // Up to 11 reads in total: one first attempt, then at most 10 retries
                        // until Ok is set.
                        for (ushort i = 0; i < 10 && !packet.Ok; i++)
                            packet = Exchange_Inst.GetIValue_ET13(0x9);

                        if (packet.Ok)
                        {
                            Loaded_Page = packet.Data; // запоминаем выбранную страницу
                        }

                        res_pp = Exchange_Inst.UploadCalbedorCode_ETXX_V2((ushort)Revision, ref Compiler.UploadBuffer, Compiler.UploadBufferOffset, true);
                    }
                    else
                    {
                        res_pp = Exchange_Inst.UploadCalbedorCode_ETXX_V2((ushort)Revision, ref Compiler.UploadBuffer, Compiler.UploadBufferOffset, false);
                    }

                    // 0 means success and 7 means a flash-clear failure. Any other code is shown
                    // as is, and the handler returns.
                    if (res_pp == 0)
                    {
                        set_status_text("Запись успешно завершена.");
                    }
                    else
                    {
                        if (res_pp == 7)
                            set_status_text($"Ошибка очистки флэш");
                        else
                            set_status_text($"Запись не завершена. Ошибка ({res_pp})");

                        this.switch_state_BTWRP(true);
                        return;
                    }

                    // Invoke waits for the UI thread. In mode index 1 the debug flags are turned
                    // off and the debug button is reset to its off text and icon.
                    this.Invoke(() =>
                    {
                        if (tsWMode.SelectedIndex == 1)
                        {
                            debug_release = false;
                            Debug_Mode_ON = false;
                            tsBT_EnableDebugMode.Text = "Вкл. отладку";
                            tsBT_EnableDebugMode.Image = Properties.Resources.Debug_off_16;
                        }
                    });

                    // With TCP enabled and a button other than the write-program button, the
                    // connection is closed, the handler waits 10 s, and it reconnects using the
                    // serial port, address and IP from settings.
                    if ((SettingsReader.Settings?.EnableTCP ?? false) && ((ToolStripButton)sender)?.Name != "TStripButton_WriteProgramSR")
                    {
                        Exchange_Inst.Close_ETXX();
                        Thread.Sleep(10000);
                        if (Change_IP)
                        {
                            SettingsReader.Settings.AddressIP = ip_address_c;
                            SettingsReader.Save();
                        }
                        Exchange_Inst.Init_ETXX(new SerialPort(SettingsReader.Settings.COMPort,
                                                                SettingsReader.Settings.COMBaudRate),
                                                    SettingsReader.Settings.COMAddress,
                                                    SettingsReader.Settings.AddressIP,
                                                    SettingsReader.Settings?.EnableTCP ?? false);
                    }
                    else if (((ToolStripButton)sender)?.Name == "TStripButton_WriteProgramSR")
                    {
                        // The write-program button instead waits 2 s and reads the page again. A
                        // page different from the one read before the upload is reported as the
                        // new page, and an unchanged page is reported as a failed switch.
                        Thread.Sleep(2000);
                        (int Data, bool Ok) packet = Exchange_Inst.GetIValue_ET13(0x9); // находим текущую выбранную страницу

                        for (ushort i = 0; i < 10 && !packet.Ok; i++)
                        {
                            packet = Exchange_Inst.GetIValue_ET13(0x9);
                        }

                        if (packet.Ok)
                        {
                            if (Loaded_Page != packet.Data)
                            {
                                set_status_text($"Страница памяти изменена на {packet.Data}");
                            }
                            else
                            {
                                set_status_text("Ошибка переключения страницы памяти");
                            }
                        }
                    }

                    Exchange_Inst.OnUploadCode -= Exchange_OnUploadCode;

                    // When the settings ask for it, the program text is also written: stop the
                    // program, save the project, upload its bytes, then start the program again.
                    // Program_Start_Stop must return 1 to count as success.
                    if (SettingsReader.Settings.AlwaysWriteText)
                    {
                        Exchange_Inst.OnUploadCode += Exchange_OnUploadProgramText;
                        PollTableList = Compiler.pollTableList;
                        ProjectHandler.l_CSetting = m_CSetting;

                        this.Invoke(() =>
                        {
                            ProgramStatusProgressBar.Value = 0;
                            ProgramStatusLabel.Text = "Остановка программы";
                        });
                        Thread.Sleep(7000);

                        // If the stop fails, the handler returns before any text is written, and
                        // the finally block re-enables the button.
                        int ret = Exchange_Inst.Program_Start_Stop(false);

                        if (ret != 1)
                        {
                            Action turnOn = () =>
                            {
                                ProgramStatusProgressBar.Value = 0;
                                ProgramStatusLabel.Text = "Не удалось остановить программу";
                            };
                           

                            this.Invoke(turnOn);
                            return;
                        }

                        Thread.Sleep(2000);

                        this.Invoke(() =>
                        {
                            // Runs on the UI thread. The bytes uploaded next are read from
                            // ProjectHandler.byte_to_send.
                            ProjectHandler.SaveProject_ETXX("TMP", true);
                            ProgramStatusProgressBar.Value = 0;
                            ProgramStatusLabel.Text = "Программа остановлена. Запись текста программы";
                        });

                       
                        ret = Exchange_Inst.UploadProgram_ETXX(ref ProjectHandler.byte_to_send, ProjectHandler.byte_to_send.Length, false);

                        this.Invoke(new Action(() =>
                        {
                            if (ret == 1)
                            {
                                // The size is shown in whole kilobytes using integer division, so
                                // 5000 bytes shows as 4 kB.
                                ProgramStatusLabel.Text = $"Запись текста успешно завершена {ProjectHandler.byte_to_send.Length / 1024} kB";
                                ProgramStatusProgressBar.Value = 0;
                            }
                            else
                            {
                                ProgramStatusLabel.Text = $"Запись не завершена. Ошибка ({ret})";
                                ProgramStatusProgressBar.Value = 0;
                            }
                        }
                        ));

                        Thread.Sleep(2000);
                        this.Invoke(() =>
                        {
                            ProgramStatusLabel.Text = "Запуск программы";
                        });


                        // The program is restarted whether or not the text upload succeeded, then
                        // the text-upload progress handler is detached.
                        ret = Exchange_Inst.Program_Start_Stop(true);
                        Thread.Sleep(1000);

                        if (ret != 1)
                        {
                            this.Invoke(() =>
                            {
                                ProgramStatusProgressBar.Value = 0;
                                ProgramStatusLabel.Text = "Не удалось запустить программу";
                            });
                        }
                        else
                        {
                            this.Invoke(() =>
                            {
                                ProgramStatusProgressBar.Value = 0;
                                ProgramStatusLabel.Text = "Программа запущена";
                            });
                        }
                        Exchange_Inst.OnUploadCode -= Exchange_OnUploadProgramText;
                    }
                    this.switch_state_BTWRP(true);
                    return;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    set_status_text($"Запись не завершена. Ошибка ({ex.Message})");
                }
                finally
                {
                    this.switch_state_BTWRP(true);
                }
            });
        }
    }
}
