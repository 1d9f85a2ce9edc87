/*
 * Sets up and drives the main editor window. The load handler builds the DataTables behind the
 * timer, counter, watch, message, status and label grids. It connects Exchange_Inst to the serial
 * port (or TCP) from SettingsReader and subscribes to its events. Those events repaint register
 * highlighting in the code view, the port status label and the write progress bar, and the handler
 * then restores the saved dock layout. The helpers below send a named register or parameter to the
 * controller by its prefix and resolve names to register numbers for the current ControllerKey.
 * They also keep a line-number box scrolled with its editor, lay out the module grids from the
 * project's poll tables, size the label grids and total the declared variable sizes. Shared state
 * such as isLoaded, ControllerKey and the static pLastLine links these calls, so their order
 * matters.
 */
namespace Calbedor.Net;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.Contracts;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;
using Aga.Controls.Tree;
using FastColoredTextBoxNS;
using OfficeOpenXml;
using Calbedor.Net.Classes;
using Calbedor.Net.Classes.Compilers;
using Calbedor.Net.Classes.Exchange;
using Calbedor.Net.Classes.Utils;
using WeifenLuo.WinFormsUI.Docking;
using DockState = WeifenLuo.WinFormsUI.Docking.DockState;
using Font = System.Drawing.Font;
using Point = System.Drawing.Point;
using Process = System.Diagnostics.Process;
using ToolStripMenuItem = System.Windows.Forms.ToolStripMenuItem;

public partial class MainForm : Form
{

    private void MainForm_Load(object sender, EventArgs e)
    {
        Cursor.Current = Cursors.WaitCursor;
        tsWMode.SelectedIndex = 0;
        Debug_Mode_ON = true;
        tsWMode_Update();
        tsBT_EnableDebugMode.Visible = false;
        // ExcelPackage.LicenseContext = LicenseContext.Commercial; (только EPPlus 5+, здесь EPPlus 4.5.3.3 LGPL)

        Exchange_Inst.Init_ETXX(
            new SerialPort(SettingsReader.Settings.COMPort, SettingsReader.Settings.COMBaudRate),
            SettingsReader.Settings.COMAddress,
            SettingsReader.Settings.AddressIP,
            SettingsReader.Settings?.EnableTCP ?? false
            );

        // If reading or assigning the configured exchange period throws, the work timer falls back
        // to a fixed 250 ms period.
        try
        {
            Exchange_Inst.WorkTimer.Interval = SettingsReader.Settings.Exchange_period_reg;
        }
        catch
        {
            Exchange_Inst.WorkTimer.Interval = 250;
        }

        Exchange_Inst.Parent_Form = this;
        Compiler.Parent_Form = this;

        // Таблица таймеров секунды
        _ = TimersTable.Columns.Add("In");
        _ = TimersTable.Columns.Add("Out");
        _ = TimersTable.Columns.Add("Value");
        _ = TimersTable.Columns.Add("Desc");
        TimersGrid.DataSource = TimersTable;
        _ = dgvMessages.DetailedCompare(TimersGrid);
        TimersGrid.Columns[0].HeaderText = "Вход";
        TimersGrid.Columns[1].HeaderText = "Выход";
        TimersGrid.Columns[2].HeaderText = "Уставка";
        TimersGrid.Columns[3].HeaderText = "Описание";

        // Each new row the user starts in the seconds timer grid is prefilled: input 100, output
        // 101, setpoint 10 and an empty description.
        TimersGrid.DefaultValuesNeeded += (s, ee) =>
        {
            ee.Row.Cells["In"].Value = 100;
            ee.Row.Cells["Out"].Value = 101;
            ee.Row.Cells["Value"].Value = 10;
            ee.Row.Cells["Desc"].Value = string.Empty;
        };

        // Таблица просмотра параметров
        _ = dgvParamWatchTable_1.Columns.Add("pwName");
        _ = dgvParamWatchTable_1.Columns.Add("pwValue");
        _ = dgvParamWatchTable_1.Columns.Add("pwType");
        _ = dgvParamWatchTable_1.Columns.Add("pwIndex");
        dgvParamWatch_1.DataSource = dgvParamWatchTable_1;

        // pwIndex stays in the table so code can keep each watched row's index, but it is hidden
        // from the user.
        dgvParamWatch_1.Columns["pwIndex"].Visible = false;

        // Заголовки колонок
        dgvParamWatch_1.Columns[0].HeaderText = "Имя";
        dgvParamWatch_1.Columns[1].HeaderText = "Значение";
        dgvParamWatch_1.Columns[2].HeaderText = "Тип";

        dgvParamWatch_1.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;
        dgvParamWatch_1.Columns[1].SortMode = DataGridViewColumnSortMode.NotSortable;
        dgvParamWatch_1.Columns[2].SortMode = DataGridViewColumnSortMode.NotSortable;

        dgvParamWatch_1.AllowUserToDeleteRows = true;

        _ = dgvParamWatchTable_2.Columns.Add("pwName");
        _ = dgvParamWatchTable_2.Columns.Add("pwValue");
        _ = dgvParamWatchTable_2.Columns.Add("pwType");
        _ = dgvParamWatchTable_2.Columns.Add("pwIndex");
        dgvParamWatch_2.DataSource = dgvParamWatchTable_2;

        dgvParamWatch_2.Columns["pwIndex"].Visible = false;

        // Заголовки колонок
        dgvParamWatch_2.Columns[0].HeaderText = "Имя";
        dgvParamWatch_2.Columns[1].HeaderText = "Значение";
        dgvParamWatch_2.Columns[2].HeaderText = "Тип";

        dgvParamWatch_2.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;
        dgvParamWatch_2.Columns[1].SortMode = DataGridViewColumnSortMode.NotSortable;
        dgvParamWatch_2.Columns[2].SortMode = DataGridViewColumnSortMode.NotSortable;

        dgvParamWatch_2.AllowUserToDeleteRows = true;


        _ = dgvParamWatchTable_3.Columns.Add("pwName");
        _ = dgvParamWatchTable_3.Columns.Add("pwValue");
        _ = dgvParamWatchTable_3.Columns.Add("pwType");
        _ = dgvParamWatchTable_3.Columns.Add("pwIndex");
        dgvParamWatch_3.DataSource = dgvParamWatchTable_3;

        dgvParamWatch_3.Columns["pwIndex"].Visible = false;

        // Заголовки колонок
        dgvParamWatch_3.Columns[0].HeaderText = "Имя";
        dgvParamWatch_3.Columns[1].HeaderText = "Значение";
        dgvParamWatch_3.Columns[2].HeaderText = "Тип";

        dgvParamWatch_3.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;
        dgvParamWatch_3.Columns[1].SortMode = DataGridViewColumnSortMode.NotSortable;
        dgvParamWatch_3.Columns[2].SortMode = DataGridViewColumnSortMode.NotSortable;

        dgvParamWatch_1.AllowUserToDeleteRows = true;

        // Таблица таймеров миллисекунды
        _ = TimersMsTable.Columns.Add("In");
        _ = TimersMsTable.Columns.Add("Out");
        _ = TimersMsTable.Columns.Add("Value");
        _ = TimersMsTable.Columns.Add("Desc");
        TimersMsGrid.DataSource = TimersMsTable;
        _ = dgvMessages.DetailedCompare(TimersMsGrid);
        TimersMsGrid.Columns[0].HeaderText = "Вход";
        TimersMsGrid.Columns[1].HeaderText = "Выход";
        TimersMsGrid.Columns[2].HeaderText = "Уставка";
        TimersMsGrid.Columns[3].HeaderText = "Описание";

        // The millisecond timer grid prefills new rows with the same defaults as the seconds grid
        // (100, 101, 10, empty).
        TimersMsGrid.DefaultValuesNeeded += (s, ee) =>
        {
            ee.Row.Cells["In"].Value = 100;
            ee.Row.Cells["Out"].Value = 101;
            ee.Row.Cells["Value"].Value = 10;
            ee.Row.Cells["Desc"].Value = string.Empty;
        };


        // Таблица счетчиков
        _ = CountersTable.Columns.Add("Clock");
        _ = CountersTable.Columns.Add("Reset");
        _ = CountersTable.Columns.Add("Out");
        _ = CountersTable.Columns.Add("Value");
        _ = CountersTable.Columns.Add("Comment");
        CountersGrid.DataSource = CountersTable;
        _ = dgvMessages.DetailedCompare(CountersGrid);
        CountersGrid.Columns[0].HeaderText = "Вход такт.";
        CountersGrid.Columns[1].HeaderText = "Вход сброс";
        CountersGrid.Columns[2].HeaderText = "Выход";
        CountersGrid.Columns[3].HeaderText = "Уставка";
        CountersGrid.Columns[4].HeaderText = "Описание";

        // вывод регистров для просмотра
        int[] dataSource = Enumerable.Range(0, Compiler.NUM_OF_REGISTERS).Cast<int>().ToArray();
        CalbedorRegsChecksBox.Items.AddRange(dataSource.Cast<object>().ToArray());

        // Each module grid starts with 16 columns 30 px wide, headed #1 to #16; PopulateModules
        // later relabels them and may add more.
        for (int i = 0; i < 16; i++)
        {
            _ = ET01Inputs.Columns.Add(i.ToString(), $"#{i + 1}");
            ET01Inputs.Columns[i].Width = 30;
            _ = ET01Outputs.Columns.Add(i.ToString(), $"#{i + 1}");
            ET01Outputs.Columns[i].Width = 30;
            _ = ET05Outputs.Columns.Add(i.ToString(), $"#{i + 1}");
            ET05Outputs.Columns[i].Width = 30;
            _ = ET07Inputs.Columns.Add(i.ToString(), $"#{i + 1}");
            ET07Inputs.Columns[i].Width = 30;
        }


        // Таблица сообщений
        _ = Messages.Columns.Add("Reg");
        _ = Messages.Columns.Add("Msg");
        dgvMessages.DataSource = Messages;
        // Twenty rows are added up front, and PopulateMessages numbers their headers 1 to 20.
        _ = Messages.AddRows(20);
        dgvMessages.Columns[0].HeaderText = "Регистр";
        dgvMessages.Columns[1].HeaderText = "Сообщение";

        // Таблица статусов
        _ = Statuses.Columns.Add("Reg");
        _ = Statuses.Columns.Add("Stat");
        dgvStatuses.DataSource = Statuses;
        _ = Statuses.AddRows(20);
        dgvStatuses.Columns[0].HeaderText = "Регистр";
        dgvStatuses.Columns[1].HeaderText = "Статус";

        // Таблица постоянных меток
        _ = Labels.Columns.Add("Name");
        dgvFixedParams.DataSource = Labels;
        dgvFixedParams.Columns[0].HeaderText = "Имя параметра";

        // Таблица каналов
        _ = Channels.Columns.Add("Name");
        dgvChannels.DataSource = Channels;
        dgvChannels.Columns[0].HeaderText = "Имя канала";

        // Настройка таблицы
        _ = Params.Columns.Add("Name");
        _ = Params.Columns.Add("Value");
        dgvParams.DataSource = Params;
        dgvParams.Columns[0].HeaderText = "Имя параметра";
        dgvParams.Columns[1].HeaderText = "Значение";

        // Таблица кнопок
        _ = Buttons.Columns.Add("Name");
        _ = Buttons.Columns.Add("Reg");
        dgvButtons.DataSource = Buttons;
        dgvButtons.Columns[0].HeaderText = "Имя кнопки";
        dgvButtons.Columns[1].HeaderText = "Регистр";

        // Таблица ламп
        _ = Lamps.Columns.Add("Name");
        _ = Lamps.Columns.Add("Reg");
        dgvLamps.DataSource = Lamps;
        dgvLamps.Columns[0].HeaderText = "Имя лампы";
        dgvLamps.Columns[1].HeaderText = "Регистр";

        // Подписка на событие изменения таблицы меток
        Lamps.TableNewRow += this.dgvParams_RowsAdded!;
        Buttons.TableNewRow += this.dgvParams_RowsAdded!;
        Params.TableNewRow += this.dgvParams_RowsAdded!;
        Channels.TableNewRow += this.dgvParams_RowsAdded!;
        Labels.TableNewRow += this.dgvParams_RowsAdded!;

        // Включаем двойную буферизацию
        _ = CalbedorCodeTextBox.DoubleBuffered(true);
        _ = LogicCodeTextBox.DoubleBuffered(true);
        _ = ET01Inputs.DoubleBuffered(true);
        _ = ET01Outputs.DoubleBuffered(true);
        _ = ET05Outputs.DoubleBuffered(true);
        _ = ET07Inputs.DoubleBuffered(true);
        _ = dgvMessages.DoubleBuffered(true);
        _ = dgvStatuses.DoubleBuffered(true);
        _ = dgvChannels.DoubleBuffered(true);
        _ = dgvButtons.DoubleBuffered(true);
        _ = dgvFixedParams.DoubleBuffered(true);
        _ = dgvLamps.DoubleBuffered(true);
        _ = dgvParams.DoubleBuffered(true);

        LogicCodeTextBox.ShowFoldingLines = true;
        LogicCodeTextBox.LeftBracket = '{';
        LogicCodeTextBox.RightBracket = '}';
        // This call needs the grid columns created above, because it writes cells and headers by
        // column index and creates row 0, which later calls without clear rely on.
        this.PopulateModules(true);

        this.PopulateMessages();
        this.PopulateLabels();

        // Repaints register references in the code view while exchange is active; when the
        // exchange button is unchecked, highlighting is left as it is.
        OnRegStatesChanged += (regs) =>
        {
            if (!TStripButton_Exchange.Checked)
            {
                return;
            }

            // Visits every word token (Latin, Cyrillic, digits, underscore) in the code document.
            foreach (FastColoredTextBoxNS.Range r in m_CalbedorDoc.GetRanges("\\b[A-Za-zА-Яа-яЁё0-9_]+\\b"))
            {
                // A '#' that is not followed by START, STOP, BREAK, ? or * starts a comment, so
                // every token on such a line is skipped, including tokens before the '#'.
                if (Regex.IsMatch(CalbedorCodeTextBox.GetLine(r.Start.iLine).Text, @"#(?!START|STOP|BREAK|\?|\*).*?$"))
                {
                    continue;
                }

                int reg;
                // A token that parses as a ushort is taken as a register number directly, so "15"
                // means register 15. Any other token is resolved through GetRegDependsController,
                // and a negative result means the name is unknown and the token is skipped.
                if (!ushort.TryParse(r.Text, out ushort reg1))
                {
                    reg = GetRegDependsController(r.Text);
                    if (reg < 0)
                    {
                        continue;
                    }

                    reg1 = (ushort)reg;
                }

                // A set register is painted with DebugRegActive and a clear one with
                // DebugRegInactive; ClearStyle first removes any earlier style so the two never
                // stack.
                if (Exchange_Inst.GetReg(Exchange_Inst.Regs, reg1))
                {
                    r.ClearStyle(StyleIndex.All);
                    r.SetStyle(DebugRegActive);
                }
                else
                {
                    r.ClearStyle(StyleIndex.All);
                    r.SetStyle(DebugRegInactive);
                }
            }
        };

        Exchange_Inst.OnPortStateChanged += (bool isOpen) =>
        {
            if (isOpen)
            {
                // Invoke moves the label update onto the UI thread, because the port event may be
                // raised from the exchange's own thread.
                this.Invoke(new Action(() =>
                {
                    labelPortState.Text = Exchange_Inst.SerialPort.PortName + " успешно открыт на скорости " + Exchange_Inst.SerialPort.BaudRate;
                    labelPortState.ForeColor = Color.Green;
                }));
            }
            else
            {
                this.Invoke(new Action(() =>
                {
                    labelPortState.Text = "COM-порт закрыт";
                    labelPortState.ForeColor = Color.Maroon;
                }));
            }
        };

        Exchange_Inst.OnFileWritingProgressChanged += (int current, int max) =>
        {
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new Action(() =>
                    {
                        // The percentage is integer math and the label is 1-based. For example,
                        // current 4 of max 10 gives 40% and "5/10". A max of 0 throws inside
                        // Invoke, and the catch below writes it to the console.
                        ProgramStatusProgressBar.Value = (current * 100) / max;
                        ProgramStatusLabel.Text = $"Записывается: Упак ({current + 1}/{max})";
                    }));
                }
                else
                {
                    ProgramStatusProgressBar.Value = (current * 100) / max;
                    ProgramStatusLabel.Text = $"Записывается: Упак ({current + 1}/{max})";
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
            }
        };

        записыватьТекстToolStripMenuItem.Checked = SettingsReader.Settings.AlwaysWriteText;

        // isLoaded is set only after every table and handler above exists; the
        // controller-selection handler clears it again while its dialog is open.
        isLoaded = true;
        SetCSettingDef();
        Update_FCsettings();
        Cursor.Current = Cursors.Default;

        // Example for loading content from xml.
        SetSchema();
        // The dock layout is read from Main_DockPanel.config next to the executable. A missing or
        // unreadable file leaves the layout built in the designer.
        string configFile = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Main_DockPanel.config");
        if (File.Exists(configFile))
        {
            try
            {
                Main_DockPanel.LoadFromXml(configFile, this.m_deserializeDockContent);
            }
            catch (Exception)
            {
                // ignored
            }
        }

        this.Main_DockPanel.ResumeLayout(true, true);

        // A fresh project starts with empty start() and main() functions. TextNotSaved is reset
        // afterwards so this template does not count as an unsaved edit.
        LogicCodeTextBox.Text = "# стартовая функция, выполняющаяся один раз на старте контроллера\r\nvoid start()\r\n{\r\n\r\n}\r\n\r\n# основная функция, выполняющаяся в цикле\r\nvoid main()\r\n{\r\n\r\n}\r\n";
        TextNotSaved = false;
    }

    public void SendRegisterOrParam(string name, object value)
    {
        try
        {
            // The first letter picks the register kind and the digits that follow give the index,
            // so "p12" sends parameter 12. Only the prefix has to match, and any text after the
            // digits is ignored.
            Match reg = Regex.Match(name, "^([i|f|p|v|s|r])(\\d+)");
            // The index is converted before Success is checked. For a name that does not match,
            // group 2 is empty, the conversion throws and the catch ends the call with nothing
            // sent.
            int index = Convert.ToInt32(reg.Groups[2].Value);
            if (reg.Success)
            {
                // r and i values are sent as Int32, while p, f, s and v values are sent as Single.
                if (reg.Groups[1].Value == "r")
                {
                    Exchange_Inst.SendRAsync(index, Convert.ToInt32(value));
                }

                if (reg.Groups[1].Value == "p")
                {
                    Exchange_Inst.SendPAsync(index, Convert.ToSingle(value));
                }

                if (reg.Groups[1].Value == "i")
                {
                    Exchange_Inst.SendIAsync(index, Convert.ToInt32(value));
                }

                if (reg.Groups[1].Value == "f")
                {
                    Exchange_Inst.SendFAsync(index, Convert.ToSingle(value));
                }

                if (reg.Groups[1].Value == "s")
                {
                    Exchange_Inst.SendSAsync(index, Convert.ToSingle(value));
                }

                if (reg.Groups[1].Value == "v")
                {
                    Exchange_Inst.SendVAsync(index, Convert.ToSingle(value));
                }

            }
        }
        catch
        {
            // ignored
        }
    }

    /// <summary>
    /// Maps a symbolic name to a register number for the selected controller. -1 means no mapping,
    /// and callers such as the highlighting handler skip negative results.
    /// </summary>
    public int GetRegDependsController(string name)
    {
        switch (ControllerKey)
        {
            case Controllers.ET02:
                // For ET02 the result of Compiler.GetReg goes through its string form and
                // int.TryParse; if parsing fails the method returns -1.
                if (!int.TryParse(Compiler.GetReg(name).ToString(), out int et02_reg))
                {
                    return -1;
                }

                return et02_reg;
            case Controllers.ET13:
                return Compiler.GetReg(name);
            case Controllers.ETXX:
                return Compiler.GetReg(name);
            default:
                return -1;
        }
    }

    public void SetStatusText(string text)
    {
        ProgramStatusLabel.Text = text;
    }

    /// <summary>
    /// Keeps a RichTextBox line-number gutter matched to its editor: it sets the gutter's text,
    /// width and zoom, places the editor to its right and copies the vertical scroll position
    /// across.
    /// </summary>
    public static void PopulateAndSyncLines(TabPage page, RichTextBox TextBox, RichTextBox LinesBox, CheckedListBox RegsBox = null)
    {
        // An empty editor still counts as one line, so the gutter always shows at least "1".
        int line = TextBox.Lines.Length == 0 ? 1 : TextBox.Lines.Length;
        LinesBox.SelectionAlignment = HorizontalAlignment.Center;
        // pLastLine is one static value shared by every editor that calls this method. The gutter
        // text and width are rebuilt only when the line count differs from the previous call for
        // any editor.
        if (pLastLine != line || line == 0)
        {
            LinesBox.Text = string.Empty;
            LinesBox.Text = string.Join("\n", Enumerable.Range(1, line));
            // The gutter is as wide as that many 'X' characters plus 10 px. For example, 120 lines
            // measures "XXX".
            LinesBox.Width = (int)TextBox.CreateGraphics().MeasureString(new string('X', line.ToString().Length), LinesBox.Font).Width + 10;
            pLastLine = line;
        }

        LinesBox.ZoomFactor = TextBox.ZoomFactor;
        TextBox.Left = LinesBox.Width + 10;
        // The editor fills the page except for the gutter plus a 10 px gap and, when a register
        // list is given, that list's width plus 10 px.
        TextBox.Width = page.Width - (LinesBox.Width + 10) - (RegsBox != null ? RegsBox.Width + 10 : 0);

        // синхронизируем позицию прокрутки строк с исходным кодом
        int nPos = GetScrollPos(TextBox.Handle, 1 /*SB_VERT*/);
        // WM_VSCROLL expects the thumb position in the high word and SB_THUMBPOSITION in the low
        // word. For example, position 5 becomes (5 << 16) | SB_THUMBPOSITION.
        nPos <<= 16;
        uint wParam = (uint)(SB_THUMBPOSITION | nPos);
        _ = SendMessage(LinesBox.Handle, WM_VSCROLL, new UIntPtr(wParam), UIntPtr.Zero);
    }

    private void выборКонтроллераToolStripMenuItem_Click(object sender, EventArgs e)
    {

        isLoaded = false;

        // Cancelling leaves ControllerKey unchanged. The selected item has its hyphens removed
        // before parsing, so "ET-02" becomes Controllers.ET02.
        if (ControllerDialog.ShowDialog() == DialogResult.OK)
        {
            ControllerKey = (Controllers)Enum.Parse(typeof(Controllers), ControllerDialog.ControllersComboBox.SelectedItem.ToString().Replace("-", ""));
        }

        isLoaded = true;
    }

    private void ChangeTabLayout()
    {
    }

    public void treeViewModulesNodeMouseClick(object sender, TreeNodeAdvMouseEventArgs e)
    {
    }

    /// <summary>
    /// With clear set, the grids are reset and filled from ProjectHandler; without it, only the
    /// editable column range is updated. That path needs row 0 to exist already.
    /// </summary>
    private void PopulateModules(bool clear = false)
    {
        // The order of the grids here matches the order of the counts array below.
        DataGridView[] grids = { ET01Inputs, ET01Outputs, ET05Outputs, ET07Inputs };

        if (clear)
        {
            // Одна строка - число регистров модуля, в заголовке столбца - его адрес Modbus; затем модули проекта
            foreach (DataGridView grid in grids)
            {
                grid.Rows.Clear();
                _ = grid.Rows.Add();
                for (int i = 0; i < grid.Columns.Count; i++)
                {
                    grid.Columns[i].HeaderCell.Value = $"#{i + 1}";
                    grid.Rows[0].Cells[i].Value = 0;
                }
            }

            numericUpDown1.Value = ProjectHandler.ET01ModulesCount;
            numericUpDown2.Value = ProjectHandler.ET05ModulesCount;
            numericUpDown3.Value = ProjectHandler.ET07ModulesCount;
            numericUpDown4.Value = ProjectHandler.ET10ModulesCount;
            numericUpDown5.Value = ProjectHandler.ET04ModulesCount;

            // Each poll-table type has its own column counter: type 0 is ET01 inputs (and
            // outputs), type 1 is ET05 outputs and anything else is ET07 inputs.
            int[] index = new int[3];
            foreach (Compiler.PollTable pt in ProjectHandler.PollTableDatas ?? new List<Compiler.PollTable>())
            {
                int i = index[pt.Type]++;
                DataGridView grid = pt.Type == 0 ? ET01Inputs : pt.Type == 1 ? ET05Outputs : ET07Inputs;
                grid.Columns[i].HeaderCell.Value = '#' + pt.Adr.ToString();
                // Each cell holds the module's register count times 8. For example, the second
                // type-0 entry with Adr 3, RegsIn 2 and RegsOut 1 puts "#3" on column 1, 16 in
                // ET01Inputs and 8 in ET01Outputs.
                grid.Rows[0].Cells[i].Value = (pt.Type == 1 ? pt.RegsOut : pt.RegsIn) * 8;
                if (pt.Type == 0)
                {
                    ET01Outputs.Columns[i].HeaderCell.Value = '#' + pt.Adr.ToString();
                    ET01Outputs.Rows[0].Cells[i].Value = pt.RegsOut * 8;
                }
            }
        }

        // Столбцы модулей сверх заданного количества недоступны
        int[] counts = { (int)numericUpDown1.Value, (int)numericUpDown1.Value, (int)numericUpDown2.Value, (int)numericUpDown3.Value };
        for (int g = 0; g < grids.Length; g++)
        {
            // Columns are added when a count exceeds the current width. For example, a count of 20
            // on a 16-column grid adds columns 16 to 19, each starting at 0.
            for (int i = grids[g].Columns.Count; i < counts[g]; i++)
            {
                _ = grids[g].Columns.Add(i.ToString(), $"#{i + 1}");
                grids[g].Columns[i].Width = 30;
                grids[g].Rows[0].Cells[i].Value = 0;
            }

            for (int i = 0; i < grids[g].Columns.Count; i++)
            {
                // For example, a count of 3 leaves columns 0 to 2 white and editable and turns the
                // rest gray and read-only.
                grids[g].Columns[i].ReadOnly = i >= counts[g];
                grids[g].Columns[i].DefaultCellStyle.BackColor = i < counts[g] ? Color.White : Color.LightGray;
            }

            grids[g].Invalidate();
        }
    }

    private void SyncModulesTreeView()
    {
    }

    /// <summary>
    /// Sizes the message and status grids by fixed fractions of their width and numbers the row
    /// headers from 1.
    /// </summary>
    private void PopulateMessages()
    {
        dgvMessages.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
        dgvStatuses.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;

        dgvMessages.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
        dgvStatuses.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;

        // If the rows are taller than the grid, a vertical scrollbar takes space, so the text
        // column gets a smaller share of the width (.565 instead of .598).
        bool scrollBarMessages = dgvMessages.Height < dgvMessages.Rows.GetRowsHeight(DataGridViewElementStates.Visible);
        bool scrollBarStatuses = dgvStatuses.Height < dgvStatuses.Rows.GetRowsHeight(DataGridViewElementStates.Visible);
        dgvMessages.ScrollBars = ScrollBars.Vertical;
        dgvStatuses.ScrollBars = ScrollBars.Vertical;
        dgvMessages.RowHeadersWidth = (int)(dgvMessages.Width * .1);
        dgvMessages.Columns[0].Width = (int)(dgvMessages.Width * .3);
        dgvMessages.Columns[1].Width = (int)(dgvMessages.Width * (scrollBarMessages ? .565 : .598));
        // Status grid widths are computed from dgvMessages.Width, not from dgvStatuses.Width.
        dgvStatuses.RowHeadersWidth = (int)(dgvMessages.Width * .1);
        dgvStatuses.Columns[0].Width = (int)(dgvMessages.Width * .3);
        dgvStatuses.Columns[1].Width = (int)(dgvMessages.Width * (scrollBarStatuses ? .56 : .59));

        for (int i = 0; i < dgvMessages.Rows.Count; i++)
        {
            dgvMessages.Rows[i].HeaderCell.Value = (i + 1).ToString();
        }

        for (int i = 0; i < dgvStatuses.Rows.Count; i++)
        {
            dgvStatuses.Rows[i].HeaderCell.Value = (i + 1).ToString();
        }
    }

    private void PopulateLabels()
    {
        // These overflow checks run before the rows are set to 30 px below, so they use the row
        // heights as they were on entry.
        bool scrollBarFixedParams = dgvFixedParams.Height < dgvFixedParams.Rows.GetRowsHeight(DataGridViewElementStates.Visible);
        bool scrollBarButtonsParams = dgvButtons.Height < dgvButtons.Rows.GetRowsHeight(DataGridViewElementStates.Visible);
        bool scrollBarChannelsParams = dgvChannels.Height < dgvChannels.Rows.GetRowsHeight(DataGridViewElementStates.Visible);
        bool scrollBarLampsParams = dgvLamps.Height < dgvLamps.Rows.GetRowsHeight(DataGridViewElementStates.Visible);
        bool scrollBarParams = dgvParams.Height < dgvParams.Rows.GetRowsHeight(DataGridViewElementStates.Visible);

        dgvFixedParams.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
        dgvButtons.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
        dgvLamps.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
        dgvChannels.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
        dgvParams.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;

        dgvFixedParams.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
        dgvButtons.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
        dgvLamps.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
        dgvChannels.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
        dgvParams.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;

        // Row header, name and value widths are fixed shares of each grid's width, and the value
        // column shrinks when a scrollbar is expected.
        dgvParams.RowHeadersWidth = (int)(dgvParams.Width * .15);
        dgvParams.Columns[0].Width = (int)(dgvParams.Width * .3);
        dgvParams.Columns[1].Width = (int)(dgvParams.Width * (scrollBarParams ? .51 : .54));

        dgvButtons.RowHeadersWidth = (int)(dgvButtons.Width * .1);
        dgvButtons.Columns[0].Width = (int)(dgvButtons.Width * .3);
        dgvButtons.Columns[1].Width = (int)(dgvButtons.Width * (scrollBarButtonsParams ? .56 : .59));

        dgvLamps.RowHeadersWidth = (int)(dgvLamps.Width * .15);
        dgvLamps.Columns[0].Width = (int)(dgvLamps.Width * .3);
        dgvLamps.Columns[1].Width = (int)(dgvLamps.Width * (scrollBarLampsParams ? .51 : .54));

        dgvFixedParams.RowHeadersWidth = (int)(dgvFixedParams.Width * .2);
        dgvFixedParams.Columns[0].Width = (int)(dgvFixedParams.Width * (scrollBarFixedParams ? .76 : .78)) - 5;

        dgvChannels.RowHeadersWidth = (int)(dgvChannels.Width * .2);
        dgvChannels.Columns[0].Width = (int)(dgvChannels.Width * (scrollBarChannelsParams ? .76 : .78));

        dgvParams.ColumnHeadersHeight = 30;
        dgvButtons.ColumnHeadersHeight = 30;
        dgvLamps.ColumnHeadersHeight = 30;
        dgvFixedParams.ColumnHeadersHeight = 30;
        dgvChannels.ColumnHeadersHeight = 30;

        for (int i = 0; i < dgvFixedParams.Rows.Count; i++)
        {
            dgvFixedParams.Rows[i].HeaderCell.Value = (i + 1).ToString();
            dgvFixedParams.Rows[i].Height = 30;
        }

        for (int i = 0; i < dgvButtons.Rows.Count; i++)
        {
            dgvButtons.Rows[i].HeaderCell.Value = (i + 1).ToString();
            dgvButtons.Rows[i].Height = 30;
        }

        for (int i = 0; i < dgvLamps.Rows.Count; i++)
        {
            dgvLamps.Rows[i].HeaderCell.Value = (i + 1).ToString();
            dgvLamps.Rows[i].Height = 30;
        }

        for (int i = 0; i < dgvChannels.Rows.Count; i++)
        {
            dgvChannels.Rows[i].HeaderCell.Value = (i + 1).ToString();
            dgvChannels.Rows[i].Height = 30;
        }

        for (int i = 0; i < dgvParams.Rows.Count; i++)
        {
            dgvParams.Rows[i].HeaderCell.Value = (i + 1).ToString();
            dgvParams.Rows[i].Height = 30;
        }
    }


    private void TStripButton_LCompile_Click(object sender, EventArgs e)
    {
        _ = ControllerKey;
    }

    public void switch_state_BTC(Boolean state)
    {
        this.InvokeIfRequired(() =>
        {
            TStripButton_Compile.Enabled = state;
        }
        );
    }

    /// <summary>
    /// Returns RAM use in bytes from the project's declared variable counts: 1 byte per char, 2 per
    /// short and 4 per int, long and float, signed or unsigned. For example, 3 ints, 2 shorts and 5
    /// chars give 12 + 4 + 5 = 21.
    /// </summary>
    public int GetMemoryUsageRam()
    {
        return ProjectHandler.RAMCharCount      * 1 +
                ProjectHandler.RAMUCharCount    * 1 +
                ProjectHandler.RAMShortCount    * 2 +
                ProjectHandler.RAMUShortCount   * 2 +
                ProjectHandler.RAMIntCount      * 4 +
                ProjectHandler.RAMUIntCount     * 4 +
                ProjectHandler.RAMLongCount     * 4 +
                ProjectHandler.RAMULongCount    * 4 +
                ProjectHandler.RAMFloatCount    * 4;
    }

    /// <summary>
    /// Uses the same byte sizes as GetMemoryUsageRam, applied to the FRAM variable counts.
    /// </summary>
    public int GetMemoryUsageFRam()
    {
        return ProjectHandler.FRAMCharCount     * 1 +
                ProjectHandler.FRAMUCharCount   * 1 +
                ProjectHandler.FRAMShortCount   * 2 +
                ProjectHandler.FRAMUShortCount  * 2 +
                ProjectHandler.FRAMIntCount     * 4 +
                ProjectHandler.FRAMUIntCount    * 4 +
                ProjectHandler.FRAMLongCount    * 4 +
                ProjectHandler.FRAMULongCount   * 4 +
                ProjectHandler.FRAMFloatCount   * 4;
    }
}
