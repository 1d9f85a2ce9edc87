/*
 * Compiles the editor text for the selected controller type, converts code between its two display
 * forms, writes compiled code (and optionally the project text) to the controller, reads the
 * project text back, and saves or opens projects. Compiling for ET02 and ETXX runs on a worker
 * task and hands results back through BeginInvoke; ET13 compiles on the calling thread after
 * copying the form's grid tables into Compiler. A successful compile clears TextNotCompiled and
 * sets Compiler.Compile_Status, and writing the program checks both before doing anything. The
 * write then runs as an ordered chain on a worker task: processor type, firmware revision,
 * static-area size, buffer preparation, ping, upload, optional reconnection and optional text
 * upload. Progress handlers are attached to Compiler or Exchange_Inst events for the length of an
 * operation and detached afterwards. switch_state_BTC and switch_state_BTWRP disable the compile
 * and write buttons while work is in progress.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.IO.Ports;
using WeifenLuo.WinFormsUI.Docking;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Media;
using System.Drawing;
using System.Linq.Expressions;

using Calbedor.Net.Classes;
using Calbedor.Net.Classes.Compilers;
using Calbedor.Net.Classes.Exchange;
using Calbedor.Net.Classes.Utils;
using Calbedor.Net.Forms;
using Calbedor.Net.Common;
using ValneZo;
using System.Reflection.Emit;
using System.Collections.Immutable;

namespace Calbedor.Net
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Chooses a compile path from ControllerKey and disables the compile button first. Each of
        /// the three `if` blocks tests a different key, so at most one of them runs. Each path
        /// re-enables the button once its result has been shown.
        /// </summary>
        public void buttonCompile_Click(object sender, EventArgs e)
        {
            // 0 means success, 1 means success with a pump-poll warning, and 2 means failure. The
            // lambdas capture this local, so the value set in the UI callback is the one the
            // switch reads.
            int CompileState = 0;
            switch_state_BTC(false);

            if (ControllerKey == Controllers.ET02)
            {

                // The lines are copied into an array on the UI thread before the task starts, so
                // the worker compiles a fixed snapshot and never reads the control.
                var lines = CalbedorCodeTextBox.Lines.ToArray();
                Task.Factory.StartNew(() =>
                {
                    bool ret;

                    // An empty editor counts as a failed compile without calling the compiler, so
                    // the case 2 message is built from whatever Compiler.lastError and
                    // LastCompiledLine already hold.
                    if (lines.Length == 0)
                        ret = false;
                    else
                        ret = Compiler.Compile_ET02_ET14_ET04(lines, ControllerKey);



                    // On success "!02!" is put at the top of the logic editor. Both BeginInvoke
                    // calls come from the same worker and are queued in order, so the prepend runs
                    // before the status update.
                    BeginInvoke(new Action(() => { if (ret) PrependLineToLogic("!02!"); }));

                    BeginInvoke(new Action(() =>
                    {
                        if (ret)
                        {
                            TextNotCompiled = false;
                            Compiler.Compile_Status = true;
                            // A successful compile that used pump polling still sets
                            // Compile_Status, but it shows a warning asking for the pump module
                            // settings instead of the plain success text.
                            if (Compiler.Used_NASOS)
                                CompileState = 1;
                        }
                        else
                        {
                            Compiler.Compile_Status = false;
                            CompileState = 2;
                        }

                        switch (CompileState)
                        {
                            case 0:
                                ProgramStatusLabel.Text = "Программа успешно откомпилирована";
                                break;

                            case 1:
                                ProgramStatusLabel.Text = "В кадре PID присутствует опрос насоса. Необходимо учсановить настройки модуля насоса.";
                                break;

                            case 2:
                                // LastCompiledLine.line is used as a zero-based editor line index,
                                // so one is added for display. For example, index 4 is shown as
                                // "стр. 5".
                                ProgramStatusLabel.Text = Compiler.lastError + " - стр. " + (Compiler.LastCompiledLine.line + 1);
                                // An empty range at column 0 of the failing line places the caret
                                // there without selecting text.
                                FastColoredTextBoxNS.Place s = new FastColoredTextBoxNS.Place(0, Compiler.LastCompiledLine.line);
                                CalbedorCodeTextBox.Selection = new FastColoredTextBoxNS.Range(CalbedorCodeTextBox, s, s);

                                break;
                        }
                        switch_state_BTC(true);

                    }));
                });
            }

            if (ControllerKey == Controllers.ET13)
            {

                // From here on the ET13 path runs synchronously on the UI thread. Compiler's
                // fields are filled in a fixed order before Compile() runs: the code text, then
                // rules from that text, then the logic text, tables and module counts.
                Compiler.CalbedorCode = CalbedorCodeTextBox.Lines.ToArray();

                Compiler.ClearRules();

                // A rule-update failure only shows its error. The compile below still runs and may
                // overwrite that message.
                if (!Compiler.UpdateRules(Compiler.CalbedorCode))
                {
                    ProgramStatusLabel.Text = Compiler.lastError;
                }

                Compiler.LogicCode = LogicCodeTextBox.Lines.ToArray();

                // Each grid is converted with AsTable so the compiler works on table data rather
                // than on the controls. TimersTable is a static field shared with the conversion
                // buttons.
                Compiler.TimersTable = MainForm.TimersTable;
                Compiler.Messages = dgvMessages.AsTable();
                Compiler.Statuses = dgvStatuses.AsTable();
                Compiler.Params = dgvParams.AsTable();
                Compiler.Channels = dgvChannels.AsTable();
                Compiler.Labels = dgvFixedParams.AsTable();
                Compiler.Buttons = dgvButtons.AsTable();
                Compiler.Lamps = dgvLamps.AsTable();

                // The numeric inputs hold decimals, and the cast to int truncates them to whole
                // module counts.
                Compiler.ET01Count = (int)numericUpDown1.Value;
                Compiler.ET04Count = (int)numericUpDown5.Value;
                Compiler.ET05Count = (int)numericUpDown2.Value;
                Compiler.ET07Count = (int)numericUpDown3.Value;
                Compiler.ET10Count = (int)numericUpDown4.Value;

                // The progress handler is attached only for this compile and detached after the
                // error window is drawn. Removing a new delegate instance works because delegates
                // with the same target and method compare equal.
                Compiler.OnCompileProgress += new ProgressDelegate(ET13Compiler_OnCompileProgress);

                if (Compiler.Compile())
                {
                    TextNotCompiled = false;
                    Compiler.Compile_Status = true;
                    BeginInvoke(new Action(() => ProgramStatusLabel.Text = "Программа успешно откомпилирована"));

                    //обновить таблицы с регистрами
                    foreach (var table in GetAll(this, typeof(ValneZo.RegNameTextBox)))
                    {
                        // GetAll is filtered by type, and the pattern match gives a typed
                        // reference. After a successful compile every register-name box calls
                        // UpdateText so it shows the new names.
                        if (table is ValneZo.RegNameTextBox tab)
                        {
                            tab.UpdateText();
                        }
                    }
                }
                else
                {
                    // The failure message is queued with BeginInvoke even though this code is
                    // already on the UI thread. It therefore runs after this handler returns,
                    // which is after the error window is drawn and the buttons are re-enabled.
                    BeginInvoke(new Action(() =>
                    {
                        ProgramStatusLabel.Text = Compiler.lastError + " - стр. " + (Compiler.LastCompiledLine.line + 1);

                        // isLogic tells which editor holds the failing line. For logic code the
                        // range runs from column 0 of that line to column 0 of the next, which
                        // selects the whole line.
                        if (!Compiler.LastCompiledLine.isLogic)
                        {
                            FastColoredTextBoxNS.Place s = new FastColoredTextBoxNS.Place(0, Compiler.LastCompiledLine.line);
                            CalbedorCodeTextBox.Selection = new FastColoredTextBoxNS.Range(CalbedorCodeTextBox, s, s);
                        }
                        else
                        {
                            LogicCodeTextBox.Selection = new FastColoredTextBoxNS.Range(LogicCodeTextBox, 0, Compiler.LastCompiledLine.line, 0, Compiler.LastCompiledLine.line + 1);
                        }
                    }));
                }

                // Errors collected during the compile are drawn and then cleared, so the next
                // compile starts with an empty list. Any exception from drawing is swallowed and
                // does not change the compile result.
                try
                {
                    m_ErrorsWindow.DrawErrors(CompilerError.Errors);
                    CompilerError.ClearErrors();
                }
                catch
                {
                }

                Compiler.OnCompileProgress -= new ProgressDelegate(ET13Compiler_OnCompileProgress);
                switch_state_BTC(true);
            }


            if (ControllerKey == Controllers.ETXX)
            {
                // The ETXX path compiles on a worker task and posts all UI changes back with
                // BeginInvoke.
                Task.Factory.StartNew(() =>
                {
                    var CalbedorCodeLines = CalbedorCodeTextBox.Lines.ToArray();
                    var LogicCodeLines = LogicCodeTextBox.Lines.ToArray();

                    Compiler.OnCompileProgress += ETXXCompiler_OnCompileProgress;

                    // Both arrays are passed by ref, so the compiler may replace them. The result
                    // is 1 for success and 2 for a failure that also asks for a new project
                    // folder. Any other value shows the error only.
                    var compile_return = Compiler.Compile_ETXX(Calbedor_Code_: ref CalbedorCodeLines, LogicCode_: ref LogicCodeLines);

                    Compiler.OnCompileProgress -= ETXXCompiler_OnCompileProgress;

                    BeginInvoke(new Action(() =>
                    {
                        // The button is re-enabled before the result is checked, so it comes back
                        // on both success and failure.
                        switch_state_BTC(true);
                        if (compile_return == 1)
                        {
                            TextNotCompiled = false;
                            Compiler.Compile_Status = true;
                            ProgramStatusLabel.Text = "Программа успешно откомпилирована";
                            return;
                        }

                        // This path builds the error text from LastErrorLine, not from lastError
                        // as the ET02 and ET13 paths do.
                        ProgramStatusLabel.Text = Compiler.LastErrorLine + " - стр. " + (Compiler.LastCompiledLine.line + 1);

                        // LastErrorArea chooses how to highlight the error. For CalbedorCode,
                        // ErorStrNum is treated as one-based, so a value of 3 puts the caret on
                        // index 2. For LogicCode, the error line's text is searched for in the
                        // editor. For LogicCode_BlinkLine, ErorStrNum is used directly as an
                        // index, so a value of 3 selects index 3 from column 0 to the end of that
                        // line.
                        switch (Compiler.LastErrorArea)
                        {
                            case CompilerArea.CalbedorCode:
                                FastColoredTextBoxNS.Place s = new FastColoredTextBoxNS.Place(0, Compiler.ErorStrNum - 1);
                                CalbedorCodeTextBox.Selection = new FastColoredTextBoxNS.Range(CalbedorCodeTextBox, s, s);
                                break;

                            case CompilerArea.LogicCode:
                                // The first element returned by FindALlPosition for the error text
                                // becomes the selection start, and the selection length is the
                                // length of that text.
                                LogicCodeTextBox.SelectionStart = LogicCodeTextBox.Lines.ToList().FindALlPosition(Compiler.LastErrorLine)[0];
                                LogicCodeTextBox.SelectionLength = Compiler.LastErrorLine.Length;
                                break;

                            case CompilerArea.LogicCode_BlinkLine:

                                FastColoredTextBoxNS.Place st = new FastColoredTextBoxNS.Place();
                                st.iChar = 0;
                                st.iLine = Compiler.ErorStrNum;

                                string param_line = LogicCodeTextBox.Lines.ToArray()[Compiler.ErorStrNum];
                                FastColoredTextBoxNS.Place e = new FastColoredTextBoxNS.Place(param_line.Length, Compiler.ErorStrNum);

                                LogicCodeTextBox.Selection = new FastColoredTextBoxNS.Range(LogicCodeTextBox, st, e);
                                break;
                        }

                        // When the result is 2 the error is shown first, and then Save As opens to
                        // ask for a new folder name.
                        if (compile_return == 2)
                            SaveProjectAs(); //Запросит новое название папки
                    }));
                });
            }
        }

        /// <summary>
        /// The compiler raises this from the worker task, so the UI update is posted with
        /// BeginInvoke. The cast truncates for the bar while the label keeps one decimal: 57.8
        /// gives a bar value of 57 and the text "Компиляция 57.8%". The try only covers posting the
        /// update, not the update itself.
        /// </summary>
        private void ETXXCompiler_OnCompileProgress(float Progress)
        {
            try
            {
                BeginInvoke(new Action(() =>
                {
                    // Update repaints the status strip at once, so each progress step is drawn
                    // immediately.
                    ProgramStatusProgressBar.Value = (int)Progress;
                    ProgramStatusLabel.Text = $"Компиляция {Progress:0.0}%";
                    statusStrip1.Update();
                }));
            }
            catch
            {
            }
        }

        /// <summary>
        /// This is the ET13 counterpart of the handler above. It formats the label with two
        /// decimals, so 57.8 is shown as "57.80%".
        /// </summary>
        private void ET13Compiler_OnCompileProgress(float Progress)
        {
            try
            {
                this.BeginInvoke(new Action(() =>
                {
                    ProgramStatusProgressBar.Value = (int)Progress;
                    ProgramStatusLabel.Text = $"Компиляция {Progress:0.00}%";
                    statusStrip1.Update();
                }
                ));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Refreshes Namespace variables from both editors, then runs StaticConvertNumAndChars with
        /// mode 0 over a copy of the code lines and writes the result back joined with "\n".
        /// TimersTable is passed by ref, so the converter can replace the shared table. ET04 and
        /// ET14 make no change.
        /// </summary>
        private void buttonToText_Click(object sender, EventArgs e)
        {

            Namespace.UpdateVariables(Get_Logic_Code(), Get_Calbedor_Code(), null);

            switch (ControllerKey)
            {
                case Controllers.ET02:
                    {
                        var lines = CalbedorCodeTextBox.Lines.Clone().ToArray();
                        Compiler.StaticConvertNumAndChars(ref lines, ref MainForm.TimersTable,0);
                        CalbedorCodeTextBox.Text = string.Join("\n", lines);
                        break;
                    }
                // For ET13 the logic lines are copied as well, but only the code editor is
                // rewritten.
                case Controllers.ET13:
                    {
                        var CalbedorCode = CalbedorCodeTextBox.Lines.Clone().ToArray();
                        var LogicCode = LogicCodeTextBox.Lines.Clone().ToArray();
                        Compiler.StaticConvertNumAndChars(ref CalbedorCode, ref MainForm.TimersTable,0);

                        CalbedorCodeTextBox.Text = string.Join("\n", CalbedorCode);


                        break;
                    }
                case Controllers.ETXX:
                    {
                        var CalbedorCode = CalbedorCodeTextBox.Lines.Clone().ToArray();

                        Compiler.StaticConvertNumAndChars(ref CalbedorCode, ref MainForm.TimersTable,0);
                        CalbedorCodeTextBox.Text = string.Join("\n", CalbedorCode);
                        break;
                    }
                case Controllers.ET04:
                    {
                        break;
                    }
                case Controllers.ET14:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Mirrors the text conversion above with mode 1. The same Namespace refresh runs first,
        /// and again ET04 and ET14 make no change.
        /// </summary>
        private void buttonToNumbers_Click(object sender, EventArgs e)
        {

            Namespace.UpdateVariables(Get_Logic_Code(), Get_Calbedor_Code(), null);

            switch (ControllerKey)
            {
                case Controllers.ET02:
                    {
                        var lines = CalbedorCodeTextBox.Lines.Clone().ToArray();
                        Compiler.StaticConvertNumAndChars(ref lines, ref MainForm.TimersTable,1);
                        CalbedorCodeTextBox.Text = string.Join("\n", lines);
                        break;
                    }
                case Controllers.ET13:
                    {
                        var CalbedorCode = CalbedorCodeTextBox.Lines.Clone().ToArray();
                        var LogicCode = LogicCodeTextBox.Lines.Clone().ToArray();
                        Compiler.StaticConvertNumAndChars(ref CalbedorCode, ref MainForm.TimersTable,1);

                        CalbedorCodeTextBox.Text = string.Join("\n", CalbedorCode);
                        break;
                    }

                case Controllers.ETXX:
                    {
                        var CalbedorCode = CalbedorCodeTextBox.Lines.Clone().ToArray();
                        Compiler.StaticConvertNumAndChars(ref CalbedorCode, ref MainForm.TimersTable,1);
                        CalbedorCodeTextBox.Text = string.Join("\n", CalbedorCode);
                        break;
                    }
                case Controllers.ET04:
                    {
                        break;
                    }
                case Controllers.ET14:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Builds an unnamed column for each visible grid column, then copies each row's visible
        /// cells in order. For example, with columns A (visible), B (hidden) and C (visible), the
        /// table gets two columns filled from A and C.
        /// </summary>
        private DataTable GetDataTableFromDGV(DataGridView dgv)
        {
            var dt = new DataTable();
            foreach (DataGridViewColumn column in dgv.Columns)
            {
                if (column.Visible)
                {
                    dt.Columns.Add();
                }
            }
            // One value array is reused for every row. Rows.Add copies the values into a new
            // DataRow, so the next row's writes do not change earlier rows.
            object[] cellValues = new object[dt.Columns.Count];
            foreach (DataGridViewRow row in dgv.Rows)
            {
                // i walks every grid cell and j only advances on visible ones, so hidden cells are
                // skipped without leaving gaps.
                for (int i = 0, j = 0; i < row.Cells.Count; i++)
                {
                    if (dgv.Columns[i].Visible)
                        cellValues[j++] = row.Cells[i].Value;
                }
                dt.Rows.Add(cellValues);
            }
            return dt;
        }
        /// <summary>
        /// Rewrites the whole logic text with the new line first and a "\n" separator. On an empty
        /// editor the result is the line followed by "\n".
        /// </summary>
        public void PrependLineToLogic(string line) => LogicCodeTextBox.Text = line + "\n" + LogicCodeTextBox.Text;

        #region Event Handlers

        //Resize
        private void MainForm_Resize(object sender, EventArgs e)
        {
        }

        //Set itemCount
        private void numericUpDown1_ValueChanged(object sender, EventArgs e)
        {
            // Each change to the first module-count input rebuilds the module list through
            // PopulateModules(false).
            PopulateModules(false);
        }

        private void splitContainer2_SplitterMoved(object sender, SplitterEventArgs e)
        {
            // Only acts once isLoaded is set. It then forces a resize by setting forceResize and
            // calling the resize handler directly.
            if (isLoaded)
            {
                forceResize = true;
                MainForm_Resize(this, null);
            }
        }



        #endregion

        /// <summary>
        /// Enables or disables both write buttons together. InvokeIfRequired lets the upload task
        /// call this from off the UI thread.
        /// </summary>
        public void switch_state_BTWRP(bool state)
        {
            Calbedor.Net.Classes.Utils.Extensions.InvokeIfRequired(this, () => { TStripButton_WriteProgram.Enabled = state; TStripButton_WriteProgramSR.Enabled = state; });
        }

        /// <summary>
        /// Both write buttons share this handler, and a sender named "TStripButton_WriteProgramSR"
        /// selects SR mode. The compile check and IP prompt run on the UI thread, and the
        /// controller exchange runs on a worker task.
        /// </summary>
        private void buttonWriteProgram_Click(object sender, EventArgs e)
        {
            // Holds the memory page read before an SR upload, so it can be compared with the page
            // read afterwards.
            int Loaded_Page = 0;
            ProgramStatusProgressBar.Value = 0;
            ProgramStatusLabel.Text = "";
            bool Change_IP = false;
            switch_state_BTWRP(false);
            // Stops before any controller traffic if the text changed since the last compile.
            if (TextNotCompiled) // Если текст был изменён и не был откомпилирован
            {
                ProgramStatusLabel.Text = "Необходима компиляция!";
                SystemSounds.Exclamation.Play();
                switch_state_BTWRP(true);
                return;
            }

            // Joins the four Controller_IP octets with dots into the address the controller will
            // use after the write.
            string ip_address_c = "";
            ip_address_c += m_CSetting.Controller_IP[0].ToString() + ".";
            ip_address_c += m_CSetting.Controller_IP[1].ToString() + ".";
            ip_address_c += m_CSetting.Controller_IP[2].ToString() + ".";
            ip_address_c += m_CSetting.Controller_IP[3].ToString();

            // A different address means the write changes the controller's IP. SR mode refuses to
            // continue. Otherwise Yes marks the settings for update after reconnecting, No
            // continues without updating them, and Cancel aborts.
            if (SettingsReader.Settings.AddressIP != ip_address_c)
            {
                if ((sender as ToolStripButton)?.Name == "TStripButton_WriteProgramSR")
                {
                    ProgramStatusLabel.Text = "Изменен IP запись в режиме SR не возможна";
                    switch_state_BTWRP(true);
                    return;
                }
                DialogResult dialogResult = MessageBox.Show("IP адрес контроллера будет измен на: " + ip_address_c + " ." + Environment.NewLine + "Сменить IP в настройках после записи?", this.Text, MessageBoxButtons.YesNoCancel);
                if (dialogResult == System.Windows.Forms.DialogResult.Yes)
                {
                    Change_IP = true;
                }
                if (dialogResult == System.Windows.Forms.DialogResult.Cancel)
                {
                    SystemSounds.Exclamation.Play();
                    switch_state_BTWRP(true);
                    return;
                }
            }

            Task.Factory.StartNew(() =>
            {
                try
                {
                    // Compile_Status is checked again on the worker because the processor-type
                    // check below clears it.
                    if (!Compiler.Compile_Status)
                    {
                        set_status_text("Код программы не откомпилирован");
                        switch_state_BTWRP(true);
                        return; // Если текст не был откомпилирован
                    }

                    // A negative result means the type could not be read. A type that differs from
                    // the settings also clears Compile_Status, which forces a recompile before the
                    // next write.
                    int ptype = Exchange_Inst.Get_ProcessorType();
                    if (ptype < 0)
                    {
                        set_status_text("Не удалось получить тип процессора");
                        switch_state_BTWRP(true);
                        return;
                    }

                    if (SettingsReader.Settings.Processor_Type != ptype)
                    {
                        Compiler.Compile_Status = false;
                        set_status_text("Измените тип процессора в настройках");
                        switch_state_BTWRP(true);
                        return;
                    }

                    // Revision is stored on the form. A negative value means the read failed, and
                    // revisions below 85 are rejected.
                    Revision = Exchange_Inst.Get_Revision();
                    if (Revision < 0)
                    {
                        set_status_text("Не удалось прочитать версию прошивки.");
                        switch_state_BTWRP(true);
                        return; // если не удалось получить версию
                    }

                    if (Revision < 85)
                    {
                        set_status_text("Версия контроллера не поддерживается!");
                        switch_state_BTWRP(true);
                        return;
                    }


                    // Compiled static variables must fit within 8192 bytes. The overflow is
                    // reported in bytes, so a StaticOffset of 8500 gives "на 308 байт".
                    if (Revision >= 81 && Compiler.StaticOffset > 8192)
                    {
                        set_status_text("Превышен размер стека статических переменных на " + (Compiler.StaticOffset - 8192).ToString() + " байт");
                        switch_state_BTWRP(true);
                        return;
                    }

                    if (Revision == 80 && Compiler.StaticOffset > 4096)
                    {
                        set_status_text("Превышен размер стека статических переменных на " + (Compiler.StaticOffset - 4096).ToString() + " байт");
                        switch_state_BTWRP(true);
                        return;
                    }

                    // Called with the controller type and revision before the ping. The upload
                    // below then sends Compiler.UploadBuffer together with UploadBufferOffset.
                    Compiler.Upload_V2(ControllerKey, Revision);

                    if (!Exchange_Inst.Ping())
                    {
                        set_status_text("Контроллер не отвечает.");
                        switch_state_BTWRP(true);
                        return;
                    }

                    // Write progress goes to the status bar until this handler is detached after
                    // the optional SR page check.
                    Exchange_Inst.OnUploadCode += Exchange_OnUploadCode;

                    set_status_text("Очистка флэш");


                    int retccode;

                    // In SR mode, ET13 value 9 is read up to 11 times until Item2 reports success.
                    // The value is kept as Loaded_Page, and the upload is called with the extra
                    // true argument.
                    if ((sender as ToolStripButton)?.Name == "TStripButton_WriteProgramSR")
                    {
                        var sb8 = Exchange_Inst.GetIValue_ET13(9);

                        for (ushort tr = 0; ((tr < 10) && !sb8.Item2); tr++)
                            sb8 = Exchange_Inst.GetIValue_ET13(9);

                        if (sb8.Item2)
                            Loaded_Page = sb8.Item1;


                        retccode = Exchange_Inst.UploadCalbedorCode_ETXX_V2((ushort)Revision, ref Compiler.UploadBuffer, Compiler.UploadBufferOffset, true);
                    }
                    else
                        retccode = Exchange_Inst.UploadCalbedorCode_ETXX_V2((ushort)Revision, ref Compiler.UploadBuffer, Compiler.UploadBufferOffset);

                    // Return code 0 means success and 7 means the flash erase failed. Any other
                    // code is shown as a number.
                    if (retccode == 0)
                    {
                        set_status_text("Запись успешно завершена.");
                    }
                    else if (retccode == 7)
                    {
                        set_status_text("Ошибка очистки флэш");
                        switch_state_BTWRP(true);
                        return;
                    }
                    else
                    {
                        set_status_text($"Запись не завершена. Ошибка ({retccode})");
                        switch_state_BTWRP(true);
                        return;
                    }

                    //Выкл режима отладки !!!
                    this.Invoke(new Action(() =>
                    {
                        // Invoke is synchronous, so when selector index 1 is active the debug
                        // flags and the debug button are reset to the off state before the worker
                        // continues.
                        if (tsWMode.SelectedIndex == 1)
                        {
                            debug_release = false;
                            Debug_Mode_ON = false;
                            tsBT_EnableDebugMode.Text = "Вкл. отладку";
                            tsBT_EnableDebugMode.Image = Calbedor.Net.Properties.Resources.Debug_off_16;
                        }
                    }));

                    // With TCP enabled and a normal write, the link is closed, the code waits 10
                    // seconds, stores the new IP if the user chose Yes, and reconnects. The new
                    // connection uses the serial settings and the possibly updated address.
                    if (SettingsReader.Settings?.EnableTCP ?? false)
                    {
                        if ((sender as ToolStripButton)?.Name != "TStripButton_WriteProgramSR")
                        {
                            Exchange_Inst.Close_ETXX();
                            System.Threading.Thread.Sleep(10000);

                            if (Change_IP)
                            {
                                SettingsReader.Settings.AddressIP = ip_address_c;
                                SettingsReader.Save();
                            }

                            Exchange_Inst.Init_ETXX(new SerialPort(SettingsReader.Settings.COMPort, SettingsReader.Settings.COMBaudRate), SettingsReader.Settings.COMAddress, SettingsReader.Settings.AddressIP, SettingsReader.Settings?.EnableTCP ?? false);

                        }
                    }

                    // After 2 seconds the SR page is read again with the same retry loop. A
                    // changed page is reported as the new page, and an unchanged page as a switch
                    // error. If the read never succeeds, no message is shown.
                    if ((sender as ToolStripButton)?.Name == "TStripButton_WriteProgramSR")
                    {
                        System.Threading.Thread.Sleep(2000);
                        var RetPage = Exchange_Inst.GetIValue_ET13(9);

                        for (ushort tr = 0; ((tr < 10) && !RetPage.Item2); tr++)
                            RetPage = Exchange_Inst.GetIValue_ET13(9);

                        if (RetPage.Item2)
                        {
                            if (Loaded_Page != RetPage.Item1)
                                set_status_text($"Страница памяти изменена на " + RetPage.Item1.ToString());
                            else
                                set_status_text($"Ошибка переключения страницы памяти");

                        }
                    }


                    Exchange_Inst.OnUploadCode -= Exchange_OnUploadCode;

                    // With AlwaysWriteText set, the project text is also written. The program is
                    // stopped, the project is saved as "TMP" into ProjectHandler.byte_to_send, the
                    // bytes are uploaded and the program is started again. Fixed pauses separate
                    // these steps.
                    if (SettingsReader.Settings.AlwaysWriteText)
                    {
                        Exchange_Inst.OnUploadCode += Exchange_OnUploadProgramText;
                        PollTableList = Compiler.pollTableList;
                        ProjectHandler.l_CSetting = m_CSetting;

                        this.Invoke(new Action(() =>
                        {
                            ProgramStatusProgressBar.Value = 0;
                            ProgramStatusLabel.Text = "Остановка программы";
                        }));

                        System.Threading.Thread.Sleep(7000);
                        // Program_Start_Stop reports success with 1. If the stop fails, the text
                        // write is skipped and the program is not restarted, but the finally block
                        // still re-enables the buttons.
                        int ret = Exchange_Inst.Program_Start_Stop(false);
                        if (ret != 1)
                        {
                            this.Invoke(new Action(() =>
                            {
                                ProgramStatusProgressBar.Value = 0;
                                ProgramStatusLabel.Text = "Не удалось остановить программу";
                            }));
                            return;
                        }

                        System.Threading.Thread.Sleep(2000);

                        this.Invoke(new Action(() =>
                        {
                            // The save must finish before the upload reads byte_to_send. Invoke
                            // blocks the worker until the save is done.
                            ProjectHandler.SaveProject_ETXX("TMP", true);
                            ProgramStatusProgressBar.Value = 0;
                            ProgramStatusLabel.Text = "Программа остановлена. Запись текста программы";
                        }));

                        ret = Exchange_Inst.UploadProgram_ETXX(ref ProjectHandler.byte_to_send, ProjectHandler.byte_to_send.Length);
                        this.Invoke(new Action(() =>
                        {
                            if (ret == 1)
                            {
                                // Integer division reports whole kilobytes, so 5000 bytes is shown
                                // as 4 kB.
                                ProgramStatusLabel.Text = $"Запись текста успешно завершена {ProjectHandler.byte_to_send.Length / 1024} kB";
                                ProgramStatusProgressBar.Value = 0;
                            }
                            else
                            {
                                ProgramStatusLabel.Text = $"Запись не завершена. Ошибка ({ret})";
                                ProgramStatusProgressBar.Value = 0;
                            }

                        }));
                        System.Threading.Thread.Sleep(2000);

                        this.Invoke(new Action(() =>
                        {
                            ProgramStatusLabel.Text = "Запуск программы";
                        }));

                        // The start is attempted whether or not the text upload succeeded.
                        ret = Exchange_Inst.Program_Start_Stop(true);
                        System.Threading.Thread.Sleep(1000);

                        if (ret != 1)
                        {
                            this.Invoke(new Action(() =>
                            {
                                ProgramStatusProgressBar.Value = 0;
                                ProgramStatusLabel.Text = "Не удалось запустить программу";
                            }));
                        }
                        else
                        {
                            this.Invoke(new Action(() =>
                            {
                                ProgramStatusProgressBar.Value = 0;
                                ProgramStatusLabel.Text = "Программа запущена";
                            }));
                        }

                        Exchange_Inst.OnUploadCode -= Exchange_OnUploadProgramText;
                    }

                    switch_state_BTWRP(true);
                    return;
                }
                catch (Exception ex)
                {
                    // The exception is logged to the console and rethrown, which ends the task. On
                    // every path, including the early returns, the finally block re-enables the
                    // write buttons.
                    Console.WriteLine(ex);
                    throw;
                }
                finally
                {
                    switch_state_BTWRP(true);
                }
            });
        }

        #region Menu Buttons


        /// <summary>
        /// Reads the controller's system setup into a new 100-byte buffer. Return value 1 copies
        /// the data and reports success. Any other value leaves the buffer all zeros and reports an
        /// error. The label is set directly, so callers must be on the UI thread.
        /// </summary>
        public int load_system_setup(out byte[] buffer)
        {
            buffer = new byte[100];
            byte[] s_setup = new byte[100];
            int retval = Exchange_Inst.LoadSystemSetup_ETXX(out s_setup);
            if (retval == 1)
            {
                Buffer.BlockCopy(s_setup, 0, buffer, 0, s_setup.Length);
                ProgramStatusLabel.Text = "Настройки загруженны";
                return retval;
            }
            else
            {
                ProgramStatusLabel.Text = "Ошибка загрузки настроек контроллера";
                return retval;
            }
        }

        /// <summary>
        /// Stops the program on the UI thread, then reads the project text on a worker task and
        /// restarts the program. If the stop fails, it returns before the read and the restart.
        /// </summary>
        private void TStripButton_ReadText_Click(object sender, EventArgs e)
        {
            Exchange_Inst.OnUploadCode += Exchange_OnDownloadProgramText;
            set_status_text("Остановка программы");
            int ret = Exchange_Inst.Program_Start_Stop(false);
            if (ret != 1)
            {
                set_status_text("Не удалось остановить программу");
                return;
            }
            ProgramStatusProgressBar.Value = 0;
            Task.Factory.StartNew(() =>
            {
                System.Threading.Thread.Sleep(2000);
                set_status_text("Программа остановлена. Чтение текста программы");

                System.Threading.Thread.Sleep(1000);
                // The captured ret is reused for the load result and later for the restart result.
                ret = Exchange_Inst.LoadProgram_ETXX(out ProjectHandler.byte_to_send);
                if (ret == 1)
                {
                    BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            ProgramStatusLabel.Text = $"Программа загружена {ProjectHandler.byte_to_send.Length / 1024} kB";

                            // The form's tables, doser data and settings are handed to
                            // ProjectHandler before LoadETXXProject("", true). Afterwards the
                            // editors, doser tree, poll lists and module counts are taken from
                            // ProjectHandler. Any exception is swallowed, which can leave the form
                            // partly updated.
                            ProjectHandler.TimersTable = MainForm.TimersTable;
                            ProjectHandler.TimersMsTable = MainForm.TimersMsTable;
                            ProjectHandler.CountersTable = MainForm.CountersTable;
                            ProjectHandler.dgvParamWatchTable_1 = MainForm.dgvParamWatchTable_1;
                            ProjectHandler.dgvParamWatchTable_2 = MainForm.dgvParamWatchTable_2;
                            ProjectHandler.dgvParamWatchTable_3 = MainForm.dgvParamWatchTable_3;
                            ProjectHandler.DoserDatas = doserDatas;
                            ProjectHandler.l_CSetting = this.m_CSetting;
                            ProjectHandler.LoadETXXProject("", true);

                            Compiler.Clear_Functions();
                            browser.UpdateFS();
                            browser.UpdateRootNodeText("Проект - " + ProjectHandler.ProjectName);

                            this.CalbedorCodeTextBox.Text = (ProjectHandler.CalbedorText);
                            this.LogicCodeTextBox.Text = (ProjectHandler.LogicText);
                            doserDatas = ProjectHandler.DoserDatas;
                            UpdateTreeViewDoser();
                            m_DoserSettingsWindow.UpdateTreeView();
                            // The compiler and the form are given the same poll-list reference.
                            Compiler.pollTableList = ProjectHandler.PollTableDatas_ETXX;
                            PollTableList = ProjectHandler.PollTableDatas_ETXX;


                            Update_FCsettings();
                            // Setting a different value raises ValueChanged, and for the first
                            // input that repopulates the modules.
                            numericUpDown1.Value = ProjectHandler.ET01ModulesCount;
                            numericUpDown2.Value = ProjectHandler.ET05ModulesCount;
                            numericUpDown3.Value = ProjectHandler.ET07ModulesCount;
                        }
                        catch (Exception)
                        {

                        }
                    }));
                }
                else
                {
                    this.Invoke(new Action(() =>
                    {
                    // Only codes 0, 2, 3 and 7 have messages. Any other failure code leaves the
                    // label unchanged.
                    switch (ret)
                    {
                        case 0:
                            ProgramStatusLabel.Text = "Не известная ошибка";
                            break;
                        case 2:
                            ProgramStatusLabel.Text = "Не удалось считать размер файла";
                            break;
                        case 3:
                            ProgramStatusLabel.Text = "Ошибка чтения текста программы";
                            break;
                        case 7:
                            ProgramStatusLabel.Text = "Текст программы отсутвует в контроллере";
                            break;
                    }
                    }));
                }

                // The restart runs whether or not the read succeeded, and the progress handler is
                // detached at the end.
                System.Threading.Thread.Sleep(1000);
                set_status_text("Запуск программы");
                System.Threading.Thread.Sleep(1000);
                ret = Exchange_Inst.Program_Start_Stop(true);
                if (ret != 1)
                {
                    set_status_text("Не удалось запустить программу");
                }
                else
                {
                    set_status_text("Программа успешно запущена");
                }
                System.Threading.Thread.Sleep(2000);
                BeginInvoke(new Action(() => ProgramStatusProgressBar.Value = 0));
                Exchange_Inst.OnUploadCode -= Exchange_OnDownloadProgramText;
            });
        }
        #endregion
        /// <summary>
        /// This and the three handlers below report progress for the code upload, firmware update,
        /// text upload and text download. They differ only in their label text, and each posts to
        /// the UI thread because the exchange raises them off it.
        /// </summary>
        private void Exchange_OnUploadCode(float Progress)
        {
            BeginInvoke(new Action(() =>
            {
                ProgramStatusProgressBar.Value = (int)Progress;
                ProgramStatusLabel.Text = $"Запись УПАК {Progress:0.00}%";
            }));
        }

        private void Exchange_OnUploadFirmware(float Progress)
        {
            BeginInvoke(new Action(() =>
            {
                ProgramStatusProgressBar.Value = (int)Progress;
                ProgramStatusLabel.Text = $"Обновление прошивки {Progress:0.00}%";
            }));
        }

        private void Exchange_OnUploadProgramText(float Progress)
        {
            BeginInvoke(new Action(() =>
            {
                ProgramStatusProgressBar.Value = (int)Progress;
                ProgramStatusLabel.Text = $"Запись Текста программы {Progress:0.00}%";
            }));
        }

        private void Exchange_OnDownloadProgramText(float Progress)
        {
            BeginInvoke(new Action(() =>
            {
                ProgramStatusProgressBar.Value = (int)Progress;
                ProgramStatusLabel.Text = $"Загрузка Текста программы {Progress:0.00}%";
            }));
        }

        //Project save and load
        public void buttonSaveProject_Click(object sender, EventArgs e)
        {
            // Every open editor is saved first. Projects that are loaded and not named "Loaded
            // From Memory" are saved in place, and all others go through Save As.
            foreach (var l in editorWindows)
            {
                l.Save();
            }

            ProjectHandler.l_CSetting = this.m_CSetting;
            if (ProjectHandler.ProjectLoaded && ProjectHandler.ProjectName != "Loaded From Memory")
                SaveProject();
            else
                SaveProjectAs();
        }

        //=====================================================================
        //COMMON METHODS

        public void EnsureFilesSaved()
        {
            foreach (var l in editorWindows)
            {
                l.Save();
            }
        }
        /// <summary>
        /// Closes editors from the end of the list, which keeps the indexes valid if closing
        /// removes a window from editorWindows.
        /// </summary>
        public void CloseEditors()
        {
            for (int i = editorWindows.Count - 1; i >= 0; i--)
            {
                editorWindows[i].Close();
            }
        }

        #region Official Project Open/Save Buttons

        /// <summary>
        /// The toolbar button and the menu item below both open a project through OpenProjectFile.
        /// </summary>
        private void buttonOpenProject_Click(object sender, EventArgs e)
        {
            OpenProjectFile();
        }

        private void открытьToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenProjectFile();
        }
        #endregion
    }
}
