/*
 * Keeps the main form's link to the controller current and drives the controller commands started
 * from the form. A UI timer tick updates the TCP or serial status labels and the window title.
 * While register exchange is enabled, it sets Exchange_Inst.RegsRequest, and later ticks skip
 * polling while that flag stays true. It copies each register bit into the register checklist and
 * raises OnRegStatesChanged once per tick with every index that changed. The same register bits
 * colour words in the code editor, the Excel import prepends "#?number=name" define lines there,
 * and a second one-shot timer logs readings for each flagged unit.
 */
namespace Calbedor.Net
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.IO.Ports;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using Aga.Controls.Tree;
    using Aga.Controls.Tree.NodeControls;
    using FastColoredTextBoxNS;
    using Calbedor.Net.Classes;
    using Calbedor.Net.Classes.Compilers;
    using Calbedor.Net.Classes.Compilers;
    using Calbedor.Net.Classes.Exchange;
    using Calbedor.Net.Classes.Utils;
    using Calbedor.Net.Forms;
    using WeifenLuo.WinFormsUI.Docking;
    public partial class MainForm : Form
    {
        /// <summary>
        /// Called from the release button and from Test_Timer_Tick with null arguments, so it must
        /// not use sender or e. It closes the link the way the current controller kind needs, then
        /// waits for Modbus.Exchange_In_Use to drop.
        /// </summary>
        public void buttonReleasePort_Click(object sender, EventArgs e)
        {
            int counter = 0;

            if (ControllerKey == Controllers.ETXX)
            {
                this.Exchange_Inst.Close_ETXX();
            }
            else
            {
                this.Exchange_Inst.Close();
            }

            // The wait is bounded to 300 calls of Wait_MSec(1). If the flag is still set after
            // that, the next line clears it anyway, so later exchanges are not blocked for good.
            while (Calbedor.Net.Classes.Modbus.Exchange_In_Use && counter < 300)
            {
                Calbedor.Net.Classes.Modbus.Wait_MSec(1);
                counter++;
            }
            Calbedor.Net.Classes.Modbus.Exchange_In_Use = false;
        }


        private void MainTimer_Tick(object sender, EventArgs e)
        {
            // The busy flag makes a tick return at once while an earlier one is still running. The
            // finally block clears it on every exit path, including the early returns below.
            if (MainTimer_Tick_Busy)
            {
                return;
            }
            try
            {
                MainTimer_Tick_Busy = true;


                // The network status pair is shown only when TCP is enabled and the controller key
                // is 4. Every other combination shows the serial port label, even with TCP
                // enabled.
                if (SettingsReader.Settings.EnableTCP && SettingsReader.Settings.Controllerkey == 4)
                {
                    this.L_NetworkStatus.Visible = true;
                    this.NetworkStatus.Visible = true;
                    this.labelPortState.Visible = false;

                    // A connection attempt in progress (client_connect[0]) takes priority, so the
                    // orange "connecting" state shows even if client_status[0] is already true.
                    if (Exchange.client_connect[0])
                    {
                        Exchange_Status_ok = false;
                        this.L_NetworkStatus.Text = "Попытка соединения IP - адрес " + SettingsReader.Settings.AddressIP;
                        this.NetworkStatus.BackColor = Color.Orange;
                    }
                    else
                    {
                        if (Exchange.client_status[0])
                        {
                            Exchange_Status_ok = true;
                            this.L_NetworkStatus.Text = "Соединение установлено IP - адрес " + SettingsReader.Settings.AddressIP;
                            this.NetworkStatus.BackColor = Color.LimeGreen;
                        }
                        else
                        {
                            Exchange_Status_ok = false;
                            this.L_NetworkStatus.Text = "Нет соединения IP - адрес " + SettingsReader.Settings.AddressIP;
                            this.NetworkStatus.BackColor = Color.Red;
                        }
                    }

                }

                else
                {
                    this.L_NetworkStatus.Visible = false;
                    this.NetworkStatus.Visible = false;
                    this.labelPortState.Visible = true;

                    // In the serial case, Exchange_Status_ok simply mirrors whether the port is
                    // open. The label names the port and its baud rate.
                    if (!this.Exchange_Inst.SerialPort.IsOpen)
                    {
                        Exchange_Status_ok = false;
                        this.labelPortState.Text = "COM-порт закрыт";
                        this.labelPortState.ForeColor = Color.Maroon;
                    }
                    else
                    {
                        Exchange_Status_ok = true;
                        this.labelPortState.Text = this.Exchange_Inst.SerialPort.PortName + " успешно открыт на скорости " + Exchange_Inst.SerialPort.BaudRate.ToString();
                        this.labelPortState.ForeColor = Color.Green;
                    }
                }

                // The title shows the project name, the controller key and whether the project is
                // multi-file or single-file. It falls back to the bare product name when no
                // project is loaded.
                if (this.ProjectHandler.ProjectLoaded)
                    this.Text = $"Calbedor.Net -- {ProjectHandler.ProjectName} ({ControllerKey.ToString()}) [{(this.ProjectHandler.IsMultifileProject ? "MultiFile" : "SingleFile")}]";
                else
                    this.Text = "Calbedor.Net";

                // From here on the code deals only with register polling. The status labels above
                // have already been refreshed when any of these early exits is taken.
                if (DisableRegistersHighlighting)
                {
                    MainTimer_Tick_Busy = false;
                    return;
                }
                // With exchange switched off, any pending request flag is cleared, so that polling
                // starts fresh when exchange is switched back on.
                if (!Exchange_Enabled)
                {
                    Exchange_Inst.RegsRequest = false;
                    MainTimer_Tick_Busy = false;
                    return;
                }
                // A request is still outstanding, so this tick does nothing further. Ticks keep
                // skipping for as long as RegsRequest stays true.
                if (Exchange_Inst.RegsRequest)
                {
                    MainTimer_Tick_Busy = false;
                    return;
                }

                // Exchange_Enabled is known to be true at this point, so this always raises the
                // request flag.
                if (Exchange_Enabled)
                    Exchange_Inst.RegsRequest = true;

                // The error flag comes from the transport actually in use. With TCP it follows
                // client_status[0]. With serial, a null SerialPort makes "?.IsOpen == false"
                // evaluate to false, so a missing port counts as no error.
                if (SettingsReader.Settings.EnableTCP)
                {
                    if (Exchange.client_status[0] == false)
                    {
                        Exchange_Error = true;
                    }
                    else
                    {
                        Exchange_Error = false;
                    }
                }
                else
                {
                    if (Exchange_Inst.SerialPort?.IsOpen == false)
                    {
                        Exchange_Error = true;
                    }
                    else
                    {
                        Exchange_Error = false;
                    }
                }

                // GetExchangeStatus has the final say on the label colour and the toolbar icon,
                // overriding the colour set earlier in the same tick.
                if (!Modbus.GetExchangeStatus(Exchange_Inst.SerialPort, SettingsReader.Settings.EnableTCP, 0))
                {
                    labelPortState.ForeColor = Color.OrangeRed;
                    TStripButton_Exchange.Image = Calbedor.Net.Properties.Resources.exchange_error;
                }
                else
                {
                    labelPortState.ForeColor = Color.Green;
                    TStripButton_Exchange.Image = Calbedor.Net.Properties.Resources.exchange_on;
                }

                // Each index from 0 to Regs.Length - 1 is compared with the checklist item at the
                // same position, and only items whose state differs are rewritten. The checklist
                // therefore needs at least that many items; an out-of-range index throws and is
                // swallowed by the empty catch, which ends the tick.
                List<int> changed_regs = new List<int>();
                
                for (int reg = 0; reg < this.Exchange_Inst.Regs.Length; reg++)
                {
                    bool plc_state = Exchange_Inst.GetReg(Exchange_Inst.Regs, (ushort)reg);

                    if ((this.CalbedorRegsChecksBox.GetItemCheckState(reg) == CheckState.Checked) != plc_state)
                    {
                        changed_regs.Add(reg);
                        this.CalbedorRegsChecksBox.SetItemChecked(reg, plc_state);
                    }
                }
                // Listeners get one call carrying every changed index, and no call at all when
                // nothing changed.
                if (changed_regs.Count > 0)
                {
                    OnRegStatesChanged?.Invoke(changed_regs);
                }
            }

            catch { }
            finally
            {
                MainTimer_Tick_Busy = false;
            }
            MainTimer_Tick_Busy = false;
        }
        /// <summary>
        /// Gets the primitive name of a variable and prefixes a purely numeric result with "r", so
        /// "15" becomes "r15" while a name like "Pump" is returned unchanged. Because int.TryParse
        /// also accepts a sign, "-3" becomes "r-3".
        /// </summary>
        public string GetUnderstanableNameForVariable(string VarName)
        {
            var temp = Namespace.GetNameAsPrimitive(VarName);
            if (int.TryParse(temp, out _)) temp = "r" + temp;
            return temp;
        }
        /// <summary>
        /// Any edit marks the text as neither compiled nor saved. The changed range is split into
        /// single lines so that each line is restyled on its own.
        /// </summary>
        public void CalbedorCodeTextBox_TextChanged(object sender, FastColoredTextBoxNS.TextChangedEventArgs e)
        {
            TextNotCompiled = true;
            TextNotSaved = true;
            foreach (var range in e.ChangedRange.GetRangesByLines("^.*?$", RegexOptions.None))
                UpdateStyleToRange(range);
        }
        /// <summary>
        /// Every style is removed from the range before any is reapplied. Syntax styles and
        /// register highlighting are applied only while the exchange toolbar button is unchecked;
        /// folding markers are rebuilt in both cases.
        /// </summary>
        private void UpdateStyleToRange(FastColoredTextBoxNS.Range range)
        {
            if (range == null)
                return;

            range.ClearStyle(StyleIndex.All);


            if (!this.TStripButton_Exchange.Checked)
            {
                // A "#" starts a comment unless it is followed by START, STOP, BREAK, "?" or "*".
                // "#?" lines are defines and "#*" lines are conditions. A number of 1 to 4 digits
                // that follows ?, +, *, (, ~ or = is styled as a register number; in "#?12=Pump",
                // for example, 12 gets RegNumStyle.
                range.SetStyle(CommentStyle, @"#(?!START|STOP|BREAK|\?|\*).*?$", RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.ECMAScript);
                range.SetStyle(DefineStyle, @"#\?[^\n]*", RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.ECMAScript);
                range.SetStyle(RegNumStyle, @"(?<=\?|\+|\*|\(|\~|\=)[0-9]{1,4}", RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.ECMAScript);
                range.SetStyle(ConditionStyle, @"#\*[^\n]*", RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.ECMAScript);

                // Every word token, Cyrillic included, is a candidate for live register
                // highlighting.
                foreach (var res in range.GetRanges(@"\b[A-Za-zА-Яа-яЁё0-9_]+\b"))
                {
                    // The test runs on the whole line, not on the token, so a line such as "+5 #
                    // note" that carries a comment anywhere gets no register highlighting at all.
                    if (Regex.IsMatch(this.CalbedorCodeTextBox.GetLine(res.Start.iLine).Text, @"#(?!START|STOP|BREAK|\?|\*).*?$"))
                        continue;

                    ushort plc_regnum;
                    // A token that parses as a ushort is used directly as the register number.
                    // Anything else, including numbers above 65535 such as "70000", is resolved
                    // through GetRegDependsController, and a negative result means the word is not
                    // a register.
                    if (!ushort.TryParse(res.Text, out plc_regnum))
                    {
                        int res_indexOf = GetRegDependsController(res.Text);
                        if (res_indexOf < 0)
                            continue;
                        plc_regnum = (ushort)res_indexOf;
                    }

                    // The word is shown as active or inactive according to the current bit of that
                    // register in Exchange_Inst.Regs.
                    if (this.Exchange_Inst.GetReg(this.Exchange_Inst.Regs, plc_regnum))
                    {
                        res.ClearStyle(DebugRegActive);
                        res.SetStyle(DebugRegActive);
                    }
                    else
                    {
                        res.ClearStyle(DebugRegInactive);
                        res.SetStyle(DebugRegInactive);
                    }
                }
            }

            range.ClearFoldingMarkers();
            range.SetFoldingMarkers(@"#region\b", @"#endregion\b");
        }
        /// <summary>
        /// Scans the "#?" define lines and jumps to the first one whose text after the first "="
        /// exactly equals the selected text. For example, with "Pump" selected, the line
        /// "#?12=Pump" is selected. The comparison is case-sensitive, the selection is not trimmed,
        /// and anything after a second "=" is dropped before comparing.
        /// </summary>
        void GoToDefinition()
        {
            var lines = this.CalbedorCodeTextBox.FindLines(@"#\?[^\n]*", RegexOptions.Compiled);
            foreach (var line in lines)
            {
                if (this.CalbedorCodeTextBox.GetLineText(line).Trim().Split('=').ElementAtOrDefault(1) == this.CalbedorCodeTextBox.SelectedText)
                {
                    this.CalbedorCodeTextBox.SetSelectedLine(line);
                    this.CalbedorCodeTextBox.Selection = new FastColoredTextBoxNS.Range(this.CalbedorCodeTextBox, line);
                    break;
                }
            }
        }
        private void перейтиКОпределениюToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GoToDefinition();
        }
        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            GoToDefinition();
        }
        /// <summary>
        /// Exchange_Enabled, which MainTimer_Tick reads, is written both by this checkbox and by
        /// the exchange toolbar button. Whichever was changed last wins.
        /// </summary>
        private void checkRegReading_CheckedChanged(object sender, EventArgs e)
        {
            Exchange_Enabled = checkRegReading.Checked;
        }
        private void опросРегистровИПараметровToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Flipping the checkbox fires its CheckedChanged handler, so the menu and the checkbox
            // stay in step.
            checkRegReading.Checked = !checkRegReading.Checked;
        }
        private void TStripButton_Exchange_Click(object sender, EventArgs e)
        {
            // The same button state also decides whether UpdateStyleToRange applies styles, so
            // toggling it changes what the editor highlights on later edits.
            Exchange_Enabled = TStripButton_Exchange.Checked;
        }

        /// <summary>
        /// Marshals the label update onto the UI thread. Invoke blocks the calling worker thread
        /// until the text has been set, so callers may run on background threads.
        /// </summary>
        public void Set_Status_Text(string text)
        {
            this.Invoke(() => { this.ProgramStatusLabel.Text = text; });
        }
        /// <summary>
        /// After confirmation, a worker task starts. It runs the erase inside Invoke, so the erase
        /// itself runs on the UI thread while the worker waits. For TCP only, the worker then
        /// reconnects.
        /// </summary>
        private void buttonCleanProg_Click(object sender, EventArgs e)
        {
            bool erase_state = false;

            if (MessageBox.Show("Стререть программу?", "Предупреждение", MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                return;
            }

            Task.Factory.StartNew(() =>
                {
                    this.Invoke(() =>
                    {
                        this.ProgramStatusProgressBar.Value = 0;
                        this.ProgramStatusLabel.Text = "Удаление программы";
                        // erase_state is captured by the lambda. Since Invoke is synchronous, the
                        // value is already set when the worker checks it below.
                        erase_state = this.Exchange_Inst.EraseCALBEDOR();
                        if (erase_state == true)
                        {
                            this.ProgramStatusLabel.Text = "Программа стерта";
                        }
                        else
                        {
                            this.ProgramStatusLabel.Text = "Ошибка удаления программы";
                        }
                    });

                    if (erase_state == false)
                        return;

                    // For TCP, the link is closed and, after a 5000 ms pause on the worker thread,
                    // reopened from the saved settings. The pause does not freeze the form.
                    if (SettingsReader.Settings?.EnableTCP ?? false)
                    {
                        this.Exchange_Inst.Close_ETXX();
                        Thread.Sleep(5000);
                        this.Exchange_Inst.Init_ETXX(new SerialPort(SettingsReader.Settings.COMPort, SettingsReader.Settings.COMBaudRate),
                        SettingsReader.Settings.COMAddress, SettingsReader.Settings.AddressIP, SettingsReader.Settings?.EnableTCP ?? false);
                    }
                }
            );
        }
        private void buttonReadText_Click(object sender, EventArgs e)
        {

        }
        private void записыватьТекстToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The flag is saved to disk as soon as the menu item changes.
            SettingsReader.Settings.AlwaysWriteText = записыватьТекстToolStripMenuItem.Checked;
            SettingsReader.Save();
        }
        private void buttonCheckController_Click(object sender, EventArgs e)
        {
            // Ping runs on a worker thread so the form stays responsive while the controller is
            // silent. Each status message is marshalled through InvokeIfRequired on the status
            // strip.
            Task.Factory.StartNew(() =>
                {
                    this.statusStrip1.InvokeIfRequired(() =>
                    {
                        this.ProgramStatusLabel.Text = "Ожидаем ответа контроллера";
                        
                    });
                    if (this.Exchange_Inst.Ping())
                    {
                        this.statusStrip1.InvokeIfRequired(() =>
                        {
                            this.ProgramStatusLabel.Text = "Успешно!";
                        });
                    }
                    else
                    {
                        this.statusStrip1.InvokeIfRequired(() =>
                        {
                            this.ProgramStatusLabel.Text = "Ошибка проверки!";
                        });

                    }

                });
        }
        private void записатьТолькоТекстToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// After confirmation, a worker first pings the controller and stops with a status message
        /// if there is no reply. Only then does it call UploadProgram_ETXX on the UI thread.
        /// </summary>
        private void buttonCleanText_Click(object sender, EventArgs e)
        {
            int state;

            if (MessageBox.Show("Стререть текст программы в контроллере?", "Предупреждение", MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                return;
            }

            Task.Factory.StartNew(
                    () =>
                    {
                        if (!Exchange_Inst.Ping())
                        {
                            Set_Status_Text("Контроллер не отвечает.");
                            return;
                        }

                        this.Invoke(() =>
                        {
                            this.ProgramStatusProgressBar.Value = 0;
                            this.ProgramStatusLabel.Text = "Очистка текста программы";

                            // A return value of 1 means success. Any other value is shown in the
                            // status text, for example "(3)", and the progress bar is reset in
                            // both cases.
                            state = this.Exchange_Inst.UploadProgram_ETXX(ref ProjectHandler.byte_to_send, 0, true);
                            if (state == 1)
                            {
                                this.ProgramStatusLabel.Text = "Очистка успешно завершена.";
                                this.ProgramStatusProgressBar.Value = 0;
                            }
                            else
                            {
                                this.ProgramStatusLabel.Text = $"Очистка не завершена. Ошибка ({state})";
                                this.ProgramStatusProgressBar.Value = 0;
                            }
                        });
                    }
                );
        }
        private void ChangeModulesCount(uint type, int count)
        {

        }
        /// <summary>
        /// Loads register definitions from an .xlsx file. The file must have a system sheet; if it
        /// is missing, the user may have one created but must fill it and run the import again.
        /// </summary>
        private void импортExcelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "Excel Files (*.xlsx)|*.xlsx";

            if (dialog.ShowDialog() == DialogResult.Cancel)
                return;

            this.XlsxImport = new XlsxImport(dialog.FileName);
            if (!XlsxImport.SystemSheetExists())
            {
                if (MessageBox.Show("Ошибка чтения Excel-файла. Не найден системный лист. Создать?", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
                {
                    XlsxImport.CreateSystemSheet();
                    MessageBox.Show("Системный лист успешно создан. Пожалуйста, заполните его и повторите операцию.", this.Text);
                }
                return;
            }
            XlsxImport.LoadSystemSheet();
            XlsxType deviceType = XlsxType.None;
            // Without a loaded project, the user must confirm and then choose the device type. At
            // least one of the ET02, ET08, ET13 or Sinaps definitions must exist in the file.
            if (!this.ProjectHandler.ProjectLoaded)
            {
                if (MessageBox.Show("Проект не загружен. Хотите ли вы всё равно выполнить импорт?", this.Text, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    if (XlsxImport.ET02 == null && XlsxImport.ET08 == null && XlsxImport.ET13 == null && XlsxImport.Sinaps == null)
                    {
                        MessageBox.Show("В документе не найдено определений ни для одного из поддерживаемых типов. Проверьте правильность заполения системного листа и повторите попытку.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    XlsxTypeSelector selector = new XlsxTypeSelector(this.XlsxImport);
                    if (selector.ShowDialog() == DialogResult.Cancel)
                        return;
                    deviceType = selector.SelectedType;
                }
                else
                {
                    return;
                }
            }
            else
            {
                // With a project loaded, the type follows the project's controller. Only ET02 and
                // ET13 are accepted here; every other controller aborts with an error.
                switch (ProjectHandler.ControllerType)
                {
                    case Controllers.ET02:
                        deviceType = XlsxType.ET02;
                        break;
                    case Controllers.ET13:
                        deviceType = XlsxType.ET13;
                        break;
                    default:
                        MessageBox.Show("Выбранный контроллер не поддерживается.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                }
            }
            // This also catches a selector that closed without a choice other than None.
            if (deviceType == XlsxType.None)
                return;
            Dictionary<int, string> data = XlsxImport.ReadRegisters(deviceType);
            // Each entry becomes a define line inside a region block placed before the existing
            // text, so {5: "Pump"} yields "#region Импорт xlsx\n#?5=Pump\n#endregion\n\n" followed
            // by the old code. Lines follow the dictionary's enumeration order.
            CalbedorCodeTextBox.Text = "#region Импорт xlsx\n" + string.Join("\n", data.Select(x => $"#?{x.Key}={x.Value}")) + "\n#endregion\n\n" + CalbedorCodeTextBox.Text;
        }
        /// <summary>
        /// Works as a one-shot timer. It disables itself on entry and re-arms at the end only while
        /// logging is still switched on, so slow Modbus reads never overlap. Every read and write
        /// is tried up to 10 times until the call returns 1.
        /// </summary>
        private void Serial_Timer_Tick(object sender, EventArgs e)
        {
            ushort[] ushrt_databuf, ushrt_databuf1, ushrt_databuf2;
            byte count = 0, state = 0;
            float w_weight = 0f, w_flow = 0f, w_err = 0f, w_vesOff = 0f, w_time = 0f, w_flowState = 0f;
            int _x, _y;
            bool _status1 = false, _status2 = false;

            byte[] buff = new byte[4];
            Serial_Timer.Enabled = false;

            do
            {
                count++;
                // Two registers are read starting at address 1192, and their bits select which of
                // the 10 units are handled below.
                state = Calbedor.Net.Classes.Modbus.GetRegister(this.Exchange_Inst.SerialPort, SettingsReader.Settings.COMAddress, out ushrt_databuf, 1192, 2, false, true);
            }
            while (state != 1 && count < 10);

            for (int i = 0; i < 10; i++)
            {
                count = 0;
                // Unit i uses bit i + 8 of the two-word buffer. Word index _x = j / 16 and bit _y
                // = j % 16, so i = 0 tests word 0, bit 8, and i = 9 gives j = 17, which tests word
                // 1, bit 1.
                int j = i + 8;
                _x = j / 16;
                _y = j - (_x * 16);

                if ((ushrt_databuf[_x] & (1 << _y)) != 0)
                {
                    count = 0;
                    _status1 = false;
                    _status2 = false;
                    do
                    {
                        count++;
                        // Each unit has a block of 10 registers at 1300 + 10 * i, so unit i = 2
                        // reads from 1320.
                        state = Calbedor.Net.Classes.Modbus.GetRegister(this.Exchange_Inst.SerialPort, SettingsReader.Settings.COMAddress, out ushrt_databuf1, (ushort)(1300 + (10 * i)), 10, false, true);
                    }
                    while (((state != 1) && (count < 10)));

                    if ((state == 1))
                    {
                        _status1 = true;
                    }

                    count = 0;
                    do
                    {
                        count++;
                        // A second block of 6 registers sits at 3930 + 40 * i, so unit i = 2 reads
                        // from 4010.
                        state = Calbedor.Net.Classes.Modbus.GetRegister(this.Exchange_Inst.SerialPort, SettingsReader.Settings.COMAddress, out ushrt_databuf2, (ushort)(3930 + (40 * i)), 6, false, true);
                    }
                    while (((state != 1) && (count < 10)));

                    if ((state == 1))
                    {
                        _status2 = true;
                    }
                    // Each float is built from two consecutive registers copied in array order and
                    // in the machine's byte order. Bytes 0-3 give weight, bytes 4-7 give flow, and
                    // bytes 12-15 (registers 6 and 7) give the error value.
                    if (_status1)
                    {
                        Buffer.BlockCopy(ushrt_databuf1, 0, buff, 0, 4);
                        w_weight = BitConverter.ToSingle(buff, 0);

                        Buffer.BlockCopy(ushrt_databuf1, 4, buff, 0, 4);
                        w_flow = BitConverter.ToSingle(buff, 0);

                        Buffer.BlockCopy(ushrt_databuf1, 12, buff, 0, 4);
                        w_err = BitConverter.ToSingle(buff, 0);
                    }
                    if (_status2)
                    {
                        // From the second block, registers 0-1 give vesOff, registers 3-4 (bytes
                        // 6-9) give the flow state, and register 5 is taken directly as the time.
                        Buffer.BlockCopy(ushrt_databuf2, 0, buff, 0, 4);
                        w_vesOff = BitConverter.ToSingle(buff, 0);

                        Buffer.BlockCopy(ushrt_databuf2, 6, buff, 0, 4);
                        w_flowState = BitConverter.ToSingle(buff, 0);

                        w_time = ushrt_databuf2[5];
                    }
                    // Coils are written only when both reads succeeded. Coil 3336 + i is set true
                    // first, then coil 3328 + i is set false.
                    if ((_status1 && _status2))
                    {
                        count = 0;
                        do
                        {
                            count++;
                            state = Calbedor.Net.Classes.Modbus.ForceSingleCoil(this.Exchange_Inst.SerialPort, SettingsReader.Settings.COMAddress, (ushort)(3336 + i), true);
                        }
                        while (!(state == 1) && (count < 10));

                        if ((state == 1))
                        {
                            // count is not reset before this loop, so it shares the retry budget
                            // with the previous one. If the first coil needed 3 tries, this coil
                            // gets at most 7.
                            do
                            {
                                count++;
                                state = Calbedor.Net.Classes.Modbus.ForceSingleCoil(this.Exchange_Inst.SerialPort, SettingsReader.Settings.COMAddress, (ushort)(3328 + i), false);
                            }
                            while (((state != 1)
                                        && (count < 10)));

                            if ((state == 1))
                            {
                                // A line is logged only when both reads and both coil writes
                                // succeeded. The unit is numbered i + 1 and the flow state is
                                // formatted with four decimals.
                                Loggin.LogText(($"Загрузка дозатора {i + 1}, Вес={w_weight} Ошибка={w_err} DmDv={w_flow} VesOff={w_vesOff} Время ={w_time}" + " СкоростьФ = " + w_flowState.ToString("F4")), "GetWeight");
                            }
                        }
                    }
                }
            }

            // The flat style of Log_Bt is the logging on/off state. Switching logging off during a
            // tick therefore stops the timer once the tick ends.
            if (Log_Bt.FlatStyle == FlatStyle.Flat)
            {
                Serial_Timer.Enabled = true;
            }
        }

        private void Log_Bt_Click(object sender, EventArgs e)
        {
            // The button toggles between flat (logging on, indicator visible, timer running) and
            // standard (all off).
            if (Log_Bt.FlatStyle != FlatStyle.Flat)
            {
                Log_Bt.FlatStyle = FlatStyle.Flat;
                Log_Ind.Visible = true;
                Serial_Timer.Enabled = true;

            }
            else
            {
                Log_Bt.FlatStyle = FlatStyle.Standard;
                Log_Ind.Visible = false;
                Serial_Timer.Enabled = false;

            }
        }

        private void splitContainer5_SplitterMoved(object sender, SplitterEventArgs e)
        {
            // Moving the splitter reruns the form's resize layout.
            MainForm_Resize(sender, e);
        }

        private void dgvParamWatch_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {

        }

        private void dgvParamWatch_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {

        }

        private void treeViewModulesValidated(object sender, EventArgs e)
        {

        }


        /// <summary>
        /// The settings dialog is pre-filled one field at a time. Each field has its own try, so a
        /// value that fails falls back to its default without affecting the others.
        /// </summary>
        private void toolStripExhangeSetup_Click(object sender, EventArgs e)
        {
            var settingsForm = new CONSettings();

            // The port number is parsed from the text after its first three characters, so "COM7"
            // gives 7. A shorter or non-numeric name throws, and the index falls back to 1.
            try { settingsForm.PortIndex = int.Parse(SettingsReader.Settings.COMPort.Substring(3)); } catch { settingsForm.PortIndex = 1; }
            try { settingsForm.PortName = SettingsReader.Settings.COMPort; } catch { settingsForm.PortName = "COM1"; }
            try { settingsForm.Baudrate = SettingsReader.Settings.COMBaudRate; } catch { settingsForm.Baudrate = 57600; }
            try { settingsForm.NetAddress = (int)SettingsReader.Settings.COMAddress; } catch { settingsForm.NetAddress = 1; }
            try { settingsForm.IP_Address = SettingsReader.Settings.AddressIP; } catch { settingsForm.IP_Address = "192.168.80.80"; }
            try { settingsForm.TCP_ON = SettingsReader.Settings.EnableTCP; } catch { settingsForm.TCP_ON = false; }
            try { settingsForm.Save_Text = SettingsReader.Settings.AlwaysWriteText; } catch { settingsForm.Save_Text = false; }
            try { settingsForm.Unisend_Modbus = SettingsReader.Settings.Unisend_Modbus_EN; } catch { settingsForm.Unisend_Modbus = false; }
            try { settingsForm.Controller_Key = SettingsReader.Settings.Controllerkey; } catch { settingsForm.Controller_Key = 0; }
            try { settingsForm.Exchange_period_reg = SettingsReader.Settings.Exchange_period_reg; } catch { settingsForm.Exchange_period_reg = 250; }
            try { settingsForm.Processor_Type = SettingsReader.Settings.Processor_Type; } catch { settingsForm.Processor_Type = 0; }

            // On OK, the controller key and every setting are copied back and saved. The exchange
            // is then reinitialised on a new SerialPort with the new values, whether or not TCP is
            // enabled.
            if (settingsForm.ShowDialog() == DialogResult.OK)
            {

                ControllerKey = (Controllers)settingsForm.Controller_Key;

                SettingsReader.Settings.COMPort = settingsForm.PortName;
                SettingsReader.Settings.COMBaudRate = settingsForm.Baudrate;
                SettingsReader.Settings.COMAddress = (byte)settingsForm.NetAddress;
                SettingsReader.Settings.AddressIP = settingsForm.IP_Address;
                SettingsReader.Settings.EnableTCP = settingsForm.TCP_ON;
                SettingsReader.Settings.Controllerkey = settingsForm.Controller_Key;
                SettingsReader.Settings.AlwaysWriteText = settingsForm.Save_Text;
                SettingsReader.Settings.Unisend_Modbus_EN = settingsForm.Unisend_Modbus;
                SettingsReader.Settings.Exchange_period_reg = settingsForm.Exchange_period_reg;
                SettingsReader.Settings.Processor_Type = settingsForm.Processor_Type;
                SettingsReader.Save();
                this.Exchange_Inst.Init_ETXX(new SerialPort(settingsForm.PortName, settingsForm.Baudrate), (byte)settingsForm.NetAddress, SettingsReader.Settings.AddressIP, SettingsReader.Settings?.EnableTCP ?? false);
            }
        }
        private void testToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void TStripButton_SaveAs_Click(object sender, EventArgs e)
        {
            SaveProjectAs();
        }
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            CalbedorCodeTextBox.Text = "afasdfga";
        }
        /// <summary>
        /// Each tick alternates between releasing and opening the port. The connected field records
        /// which of the two happens next.
        /// </summary>
        private void Test_Timer_Tick(object sender, EventArgs e)
        {
            if (connected)
            {
                buttonReleasePort_Click(null, null);
                connected = false;
            }
            else
            {
                buttonOpenPort_Click(null, null);
                connected = true;
            }
        }
        private void TSMI_Errors_Click(object sender, EventArgs e)
        {
            // The errors window is shown docked in the main dock panel, but only if it has been
            // created.
            if (m_ErrorsWindow != null)
                m_ErrorsWindow.Show(this.Main_DockPanel);
        }
        /// <summary>
        /// Copies both editors into Compiler's shared static fields and runs UpdateVariables before
        /// any line is rewritten. Logic lines that UpdateVariables reports as commented are left as
        /// they are; every other line has its variables replaced by names. The result is joined
        /// with Environment.NewLine and written back.
        /// </summary>
        private void заменитьПеременныеИменамиlogicToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Compiler.LogicCode = this.LogicCodeTextBox.Lines.ToArray();
            Compiler.CalbedorCode = this.CalbedorCodeTextBox.Lines.ToArray();
            (List<int> commented, List<int> haveErrors) = Namespace.UpdateVariables(Compiler.LogicCode, Compiler.CalbedorCode);
            for (int i = 0; i < Compiler.LogicCode.Length; i++)
            {
                var line = Compiler.LogicCode[i];
                if (commented.Contains(i)) continue;
                Compiler.LogicCode[i] = Compiler.ReplaceVariablesWithNames(line);
            }
            this.LogicCodeTextBox.Text = string.Join(Environment.NewLine, Compiler.LogicCode);
        }
        /// <summary>
        /// The reverse of the previous handler, using the same steps and the same shared Compiler
        /// fields: logic lines other than commented ones have their names replaced by variables.
        /// </summary>
        private void заменитьИменаПеременнымиlogicToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Compiler.LogicCode = this.LogicCodeTextBox.Lines.ToArray();
            Compiler.CalbedorCode = this.CalbedorCodeTextBox.Lines.ToArray();
            (List<int> commented, List<int> haveErrors) = Namespace.UpdateVariables(Compiler.LogicCode, Compiler.CalbedorCode);
            for (int i = 0; i < Compiler.LogicCode.Length; i++)
            {
                var line = Compiler.LogicCode[i];
                if (commented.Contains(i)) continue;
                Compiler.LogicCode[i] = Compiler.ReplaceNamesWithVariables(line);
            }
            this.LogicCodeTextBox.Text = string.Join(Environment.NewLine, Compiler.LogicCode);
        }

        private void ProgramStatusProgressBar_Click(object sender, EventArgs e)
        {

        }
    }
}
