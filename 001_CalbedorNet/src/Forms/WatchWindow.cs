/*
 * A dockable watch window lists controller values by name in a grid, reads them periodically and
 * writes edited values back through the main form's exchange object. A UI timer ticks at the
 * period set in the numeric box. Each tick checks the parent form's exchange flags and the Run,
 * Refresh and busy state, then starts one background task that walks the rows, resolves each name
 * as a register token or a global variable, reads it and marshals the text back to the grid.
 * Editing the value column goes the other way: the name is resolved the same way and the value is
 * packed into a register buffer and sent asynchronously. The flags Timer_in_use, Force_Update and
 * Record_ON are shared by the button handlers, the timer and the background task, and Parent_form
 * must be assigned before the first tick because every tick reads it.
 */
using System;
using System.Drawing;
using Calbedor.Net.Classes;
using Calbedor.Net.Classes.Utils;
using WeifenLuo.WinFormsUI.Docking;
using System.Text.RegularExpressions;
using System.Text;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;
using Calbedor.Net.Classes.Compilers;
using System.Windows.Forms;

namespace Calbedor.Net.Forms
{
    /// <summary>
    /// Derives from the docking tool window so it can float or dock on any side. In the grid, cell
    /// 0 of a row holds the name and cell 1 the value, and the reader also fills the pwType column
    /// by name.
    /// </summary>
    public class WatchWindow : Dock.ToolWindow
    {
        /// <summary>
        /// Owner form that supplies the exchange object, the status flags checked on each tick and
        /// the name mapping. Both the tick and the edit handler dereference it without a null
        /// check, and the timer is enabled from construction, so the creator must set it before the
        /// message loop delivers a tick.
        /// </summary>
        public MainForm Parent_form;

        /// <summary>
        /// Set by the tick on the UI thread just before it starts the background reader, and
        /// cleared by that reader after its last row. A tick that arrives while a pass is still
        /// running returns at once instead of starting a second, overlapping pass.
        /// </summary>
        private bool Timer_in_use;
        /// <summary>
        /// Set by Refresh to ask for one pass even while stopped. The tick clears it only once a
        /// pass actually starts, so a request made while the exchange reports an error or the grid
        /// is empty waits until a later tick gets through every guard.
        /// </summary>
        private bool Force_Update;
        /// <summary>
        /// Toggled by the Record button. While it is true, the reader appends one timestamped line
        /// per row to a log file before reading that row.
        /// </summary>
        private bool Record_ON;

        /// <summary>
        /// Container that owns the timer, so Dispose(true) disposes the timer along with the form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        public DataGridView dgvParamWatch;
        private NumericUpDown nUD_Update_period;
        private Label label1;
        /// <summary>
        /// Runs on the UI thread. Its interval follows the numeric box, from 5 to 10000 ms, and
        /// starts at 250.
        /// </summary>
        private System.Windows.Forms.Timer Exchange_Timer;
        /// <summary>
        /// Disabled text box used only as a coloured lamp: grey while idle, and alternating grey
        /// and green on ticks that start a pass.
        /// </summary>
        private TextBox Exhange_State;
        private Button bt_Run;
        private Button bt_Stop;
        private Button bt_Refresh;
        private Button BT_Record;

        /// <summary>
        /// Builds the controls only. Parent_form is still unset at this point and has to be
        /// assigned by whoever creates the window.
        /// </summary>
        public WatchWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The docking library stores this string when it saves a layout and uses it to recreate
        /// the window. It joins the runtime type name and the caption with a comma.
        /// </summary>
        protected override string GetPersistString()
        {
            return GetType().ToString() + "," + Text;
        }

        /// <summary>
        /// With any handler attached, the grid does not show its default error dialog. Setting
        /// Cancel rejects the value that failed to convert, so bad input never reaches the cell or
        /// the edit handler's write path.
        /// </summary>
        private void dgvParamWatch_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// The decimal from the box becomes the timer period in milliseconds. The box limits keep
        /// it between 5 and 10000, so the int cast cannot overflow.
        /// </summary>
        private void nUD_Update_period_ValueChanged(object sender, EventArgs e)
        {
            Exchange_Timer.Interval = (int)nUD_Update_period.Value;
        }

        /// <summary>
        /// Writes a newly edited value to the controller. Only edits of column 1 act, and the row's
        /// name decides the route. A token that matches the register pattern goes to
        /// Parent_form.SendRegisterOrParam. Any other name is looked up as a global variable, and
        /// the value is packed into a buffer of up to 7 words and sent with SendRegisterAsync.
        /// Nothing is sent for an empty name, an unknown variable or a value that fails to convert.
        /// </summary>
        private void DgvParamWatch_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 1)
            {
                // A value typed on a row that has no name yet has no target, so the edit is
                // ignored.
                if (dgvParamWatch.Rows[e.RowIndex].Cells[0].Value == null)
                {
                    return;
                }
                // A whitespace-only name marks the row for removal. The removal is posted with
                // BeginInvoke so that it runs after the grid has finished ending the edit on that
                // same row.
                if (string.IsNullOrWhiteSpace(dgvParamWatch.Rows[e.RowIndex].Cells[0].Value.ToString()))
                {
                    BeginInvoke(new Action(() => dgvParamWatch.Rows.RemoveAt(e.RowIndex)));
                    return;
                }
                // The main form first maps the typed name to its internal token. A result that
                // starts with i or r followed by digits, such as r12, is handed over as a register
                // or parameter write, and no variable lookup is done.
                string tmp_reg = Parent_form.GetUnderstanableNameForVariable(dgvParamWatch.Rows[e.RowIndex].Cells[0].Value.ToString());
                if (Regex.Match(tmp_reg, @"^([i|r])(\d+)").Success)
                {
                    Parent_form.SendRegisterOrParam(tmp_reg, dgvParamWatch.Rows[e.RowIndex].Cells[1].Value);
                    return;
                }

                // For other names, a trailing index in brackets selects an element: "arr[3]" gives
                // the name arr and index 3. A non-numeric index such as "arr[k]" still strips the
                // brackets, but it leaves the flag false and the index 0, so the base element is
                // addressed.
                string tmp_var_name = dgvParamWatch.Rows[e.RowIndex].Cells[0].Value.ToString();
                int tmp_ind = 0;
                bool tmp_is_array = false;
                Match tmp_array_mtch = Regex.Match(tmp_var_name, @"(\w+?)\[(\w+?)\]$");
                if ((tmp_array_mtch != null) && tmp_array_mtch.Success)
                {
                    tmp_var_name = tmp_array_mtch.Groups[1].Value;
                    if (!int.TryParse(tmp_array_mtch.Groups[2].Value, out tmp_ind))
                    {
                        tmp_is_array = false;
                    }
                    else
                    {
                        tmp_is_array = true;
                    }
                }
                // A name that Namespace does not know ends the handler without sending anything.
                GlobalVariable tmp_var1 = Namespace.GetGlobalVariable(tmp_var_name);
                if (tmp_var1 is null)
                {
                    return;
                }
                // Works on a copy so that adding the element index to Address does not alter the
                // object returned by the lookup. With the copy, arr[3] of a variable at address 10
                // targets element address 13.
                GlobalVariable tmp_var = new GlobalVariable();
                tmp_var.Name = tmp_var_name;
                tmp_var.Type = tmp_var1.Type;
                tmp_var.Address = tmp_var1.Address;
                tmp_var.Modifiers = tmp_var1.Modifiers;
                tmp_var.DefinitionLocation = tmp_var1.DefinitionLocation;
                tmp_var.DefinitionFileLine = tmp_var1.DefinitionFileLine;
                if ((tmp_var != null) && (tmp_is_array))
                {
                    tmp_var.Address += tmp_ind;
                }

                try
                {
                    if (tmp_var != null)
                    {
                        ushort[] reg_buffer = new ushort[10];
                        ushort reg_count = 0;
                        bool in_dynamic_memory = false;
                        ushort var_type_FRAM_or_not = 0;
                        bool FRAM = false;
                        // NVM variables send the type code plus 20 in the command words. For
                        // example, a type whose numeric value is 4 is sent as 24. Other variables
                        // send the type code unchanged.
                        if (tmp_var.Modifiers == GlobalModifiers.NVM)
                        {
                            FRAM = true;
                            var_type_FRAM_or_not = (ushort)((int)tmp_var.Type + 20);
                        }
                        else
                        {
                            var_type_FRAM_or_not = (ushort)tmp_var.Type;
                        }

                        // The memory layout for this type and storage class gives a count and an
                        // offset. An element address below the count is treated as dynamic memory
                        // and written to a computed register number. Any other address goes
                        // through an indexed command that carries the type code and the address.
                        ushort var_count_mem = (ushort)Namespace.GetVariableCountMemoryEx(tmp_var.Type, FRAM);
                        ushort var_offs_mem = (ushort)Namespace.GetVariableOffsetMemoryEx(tmp_var.Type, FRAM);
                        if (tmp_var.Address < var_count_mem)
                        {
                            in_dynamic_memory = true;
                        }
                        else
                        {
                            in_dynamic_memory = false;
                        }

                        object cell_value = dgvParamWatch.Rows[e.RowIndex].Cells[1].Value;
                        // For dynamic memory, word 0 is a register number and the value follows
                        // it. Otherwise word 0 is a fixed command code, word 1 the type code and
                        // word 2 the address scaled to words, with the value starting at word 3.
                        // reg_count tells SendRegisterAsync how many leading words of the 10-word
                        // buffer are used.
                        switch (tmp_var.Type)
                        {
                            case GlobalVarType.Char:
                            case GlobalVarType.UChar:
                                {
                                    // Char values take the indexed command whatever their address,
                                    // and only the low 8 bits are sent. For example, -1 converts
                                    // to 0xFFFF and is sent as 0x00FF.
                                    reg_buffer[0] = 5208;
                                    reg_buffer[1] = var_type_FRAM_or_not;
                                    reg_buffer[2] = (ushort)tmp_var.Address;
                                    reg_buffer[3] = (ushort)(Convert.ToInt16(cell_value) & 0xFF);
                                    reg_count = 4;
                                    Parent_form.Exchange_Inst.SendRegisterAsync(ref reg_buffer, reg_count);
                                    break;
                                }
                            case GlobalVarType.Short:
                                {
                                    if (in_dynamic_memory)
                                    {
                                        // The register number is 40000 plus the element address
                                        // plus the type's offset. With address 3 and offset 100
                                        // this gives 40103, and the value goes into a single
                                        // 16-bit word.
                                        reg_buffer[0] = (ushort)(40000 + tmp_var.Address + var_offs_mem);
                                        // Convert.ToInt16 throws for values outside -32768..32767,
                                        // and the catch below then drops the whole write.
                                        reg_buffer[1] = (ushort)Convert.ToInt16(cell_value);
                                        reg_count = 2;
                                    }
                                    else
                                    {
                                        reg_buffer[0] = 5207;
                                        reg_buffer[1] = var_type_FRAM_or_not;
                                        reg_buffer[2] = (ushort)tmp_var.Address;
                                        reg_buffer[3] = (ushort)Convert.ToInt16(cell_value);
                                        reg_count = 4;
                                    }
                                    Parent_form.Exchange_Inst.SendRegisterAsync(ref reg_buffer, reg_count);
                                    break;
                                }
                            case GlobalVarType.UShort:
                                {
                                    if (in_dynamic_memory)
                                    {
                                        reg_buffer[0] = (ushort)(40000 + tmp_var.Address + var_offs_mem);
                                        // Unsigned path: values from 0 to 65535 are accepted, and
                                        // any other value throws and is dropped by the catch.
                                        reg_buffer[1] = Convert.ToUInt16(cell_value);
                                        reg_count = 2;
                                    }
                                    else
                                    {
                                        reg_buffer[0] = 5207;
                                        reg_buffer[1] = var_type_FRAM_or_not;
                                        reg_buffer[2] = (ushort)tmp_var.Address;
                                        reg_buffer[3] = Convert.ToUInt16(cell_value);
                                        reg_count = 4;
                                    }
                                    Parent_form.Exchange_Inst.SendRegisterAsync(ref reg_buffer, reg_count);
                                    break;
                                }
                            case GlobalVarType.Int:
                            case GlobalVarType.UInt:
                            case GlobalVarType.Long:
                            case GlobalVarType.ULong:
                                {
                                    // The value is read as 64-bit and reinterpreted as 32 bits, so
                                    // -2 becomes 0xFFFFFFFE and bits above bit 31 are discarded.
                                    // Long and ULong share this 32-bit, two-word path with Int and
                                    // UInt.
                                    uint tmp_ui = unchecked((uint)Convert.ToInt64(cell_value));
                                    if (in_dynamic_memory)
                                    {
                                        // 32-bit elements take two words each, so the address is
                                        // doubled. Address 3 with offset 100 gives register 40106,
                                        // followed by the low word 0xFFFE and the high word 0xFFFF
                                        // for -2.
                                        reg_buffer[0] = (ushort)(40000 + tmp_var.Address * 2 + var_offs_mem);
                                        reg_buffer[1] = (ushort)(tmp_ui & 0xFFFF);
                                        reg_buffer[2] = (ushort)((tmp_ui >> 16) & 0xFFFF);
                                        reg_count = 3;
                                    }
                                    else
                                    {
                                        reg_buffer[0] = 5207;
                                        reg_buffer[1] = var_type_FRAM_or_not;
                                        // The indexed command carries the word address, twice the
                                        // element address, followed by the low and high words.
                                        // That makes 5 words in all.
                                        reg_buffer[2] = (ushort)(tmp_var.Address * 2);
                                        reg_buffer[3] = (ushort)(tmp_ui & 0xFFFF);
                                        reg_buffer[4] = (ushort)((tmp_ui >> 16) & 0xFFFF);
                                        reg_count = 5;
                                    }
                                    Parent_form.Exchange_Inst.SendRegisterAsync(ref reg_buffer, reg_count);
                                    break;
                                }
                            case GlobalVarType.Float:
                                {
                                    // BitConverter lays out the float in the host byte order.
                                    // BlockCopy offsets are counted in bytes, so byte offset 2
                                    // places the four bytes in words 1 and 2, and byte offset 6
                                    // places them in words 3 and 4.
                                    byte[] tmp_byte_array = BitConverter.GetBytes(Convert.ToSingle(cell_value));
                                    if (in_dynamic_memory)
                                    {
                                        reg_buffer[0] = (ushort)(40000 + tmp_var.Address * 2 + var_offs_mem);
                                        Buffer.BlockCopy(tmp_byte_array, 0, reg_buffer, 2, 4);
                                        reg_count = 3;
                                    }
                                    else
                                    {
                                        reg_buffer[0] = 5207;
                                        reg_buffer[1] = var_type_FRAM_or_not;
                                        reg_buffer[2] = (ushort)(tmp_var.Address * 2);
                                        Buffer.BlockCopy(tmp_byte_array, 0, reg_buffer, 6, 4);
                                        reg_count = 5;
                                    }
                                    Parent_form.Exchange_Inst.SendRegisterAsync(ref reg_buffer, reg_count);
                                    break;
                                }
                            case GlobalVarType.Double:
                                {
                                    // Doubles take four words, so the element address is
                                    // multiplied by 4. The eight bytes land in words 1 to 4 at
                                    // byte offset 2, giving a count of 5, or in words 3 to 6 at
                                    // byte offset 6, giving a count of 7.
                                    byte[] tmp_byte_array = BitConverter.GetBytes(Convert.ToDouble(cell_value));
                                    if (in_dynamic_memory)
                                    {
                                        reg_buffer[0] = (ushort)(40000 + tmp_var.Address * 4 + var_offs_mem);
                                        Buffer.BlockCopy(tmp_byte_array, 0, reg_buffer, 2, 8);
                                        reg_count = 5;
                                    }
                                    else
                                    {
                                        reg_buffer[0] = 5207;
                                        reg_buffer[1] = var_type_FRAM_or_not;
                                        reg_buffer[2] = (ushort)(tmp_var.Address * 4);
                                        Buffer.BlockCopy(tmp_byte_array, 0, reg_buffer, 6, 8);
                                        reg_count = 7;
                                    }
                                    Parent_form.Exchange_Inst.SendRegisterAsync(ref reg_buffer, reg_count);
                                    break;
                                }
                            // Any other type builds no buffer and sends nothing.
                            default:
                                {
                                    break;
                                }
                        }
                    }
                }
                catch
                {
                    // Any exception ends the handler silently, including a failed conversion of
                    // the cell value or an error thrown while building the buffer. The send is the
                    // last step of each case, so a conversion failure sends nothing.
                    return;
                }
            }
        }

        /// <summary>
        /// Starts at most one background polling pass per tick. The guards run in order, and the
        /// lamp changes only when every guard passes, apart from the first guard, which sets it
        /// grey.
        /// </summary>
        private void Exchange_Timer_Tick(object sender, EventArgs e)
        {
            // bt_Run.Enabled serves as the stopped state: Run disables the button and Stop enables
            // it again. A pass can therefore start only when the main exchange is on, after
            // Refresh, or while Run is active. Otherwise the lamp turns grey.
            if (!Parent_form.Exchange_Enabled && !Force_Update && bt_Run.Enabled)
            {
                Exhange_State.BackColor = Color.Gray;
                return;
            }
            if (Timer_in_use)
            {
                return;
            }
            if (dgvParamWatch.Rows.Count == 0)
            {
                return;
            }
            // The tick skips while the main form reports an exchange error or a bad status. A
            // pending Refresh stays pending through this.
            if (Parent_form.Exchange_Error)
            {
                return;
            }
            if (!Parent_form.Exchange_Status_ok)
            {
                return;
            }
            // A hidden dock state or an invisible or zero-width window shows no values, so the
            // controller is not queried.
            if (this.DockState == DockState.Hidden)
            {
                return;
            }
            if (!this.Visible || this.Width == 0)
            {
                return;
            }
            // Force_Update is consumed here, so one Refresh yields exactly one pass. Timer_in_use
            // is set on the UI thread before the task is queued, so the next tick sees it even if
            // the task has not begun yet.
            Force_Update = false;
            Timer_in_use = true;

            // The pass runs on a thread-pool task so that the exchange calls do not block the UI.
            // Cell updates are routed back through InvokeIfRequired, and each of them is wrapped
            // in its own empty catch.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
                {

                    // Stops one short of Count, which skips the last row that the grid keeps for
                    // entering a new row. Rows whose name cell is being edited are skipped so that
                    // a half-typed name is not resolved.
                    for (int i = 0; i < dgvParamWatch.Rows.Count - 1; i++)
                    {
                        DataGridViewRow Row = dgvParamWatch.Rows[i];
                        if (Row.Cells[0].IsInEditMode)
                        {
                            continue;
                        }

                        try
                        {
                            // Each log line holds the time to the millisecond, then the name,
                            // value and type, separated by semicolons, and is appended to
                            // logs/regTimeLog.txt. It is written before the row is read, so it
                            // records the value shown by the previous pass.
                            if (Record_ON)
                            {
                                Loggin.TextLog($"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff};" +
                            $"{Row.Cells["pwName"].Value};" +
                            $"{Row.Cells["pwValue"].Value};" +
                            $"{Row.Cells["pwType"].Value}", "logs/regTimeLog.txt", false, false);
                            }

                            // Names that the main form maps to a register token, such as r5 or i7,
                            // take this branch and never reach the variable lookup. Group 1 is the
                            // letter that picks the read call, and group 2 is the number passed to
                            // it.
                            Match reg_mtch = Regex.Match(Parent_form.GetUnderstanableNameForVariable(Row.Cells["pwName"].Value.ToString()), @"^([i|r])(\d+)");
                            if (reg_mtch.Success)
                            {
                                if (reg_mtch.Groups[1].Value == "r")
                                {
                                    // GetRegRaw returns the raw word. A value of 255 is skipped,
                                    // and the grid is updated only for 0 and 1, shown with type
                                    // short. Any other value leaves the cells unchanged.
                                    ushort rValue = Parent_form.Exchange_Inst.GetRegRaw(Convert.ToInt32(reg_mtch.Groups[2].Value));

                                    if (rValue != 255)
                                    {
                                        dgvParamWatch.InvokeIfRequired(() =>
                                        {
                                            try
                                            {
                                                if (rValue == 1 || rValue == 0)
                                                {
                                                    Row.Cells["pwValue"].Value = $"{rValue}";
                                                    Row.Cells["pwType"].Value = "short";
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        });
                                    }
                                }
                                // While MainForm.ControllerKey still holds its default value, the
                                // remaining token kinds are not read. r tokens above are read
                                // regardless.
                                if (MainForm.ControllerKey == default)
                                {
                                    continue;
                                }

                                // Each of these calls returns a value and a success flag. The
                                // cells are updated only when the flag is true, so a failed read
                                // keeps the last shown value and type.
                                if (reg_mtch.Groups[1].Value == "i")
                                {
                                    (int iValue, bool Ok) = Parent_form.Exchange_Inst.GetIValue_ET13(Convert.ToInt32(reg_mtch.Groups[2].Value));

                                    dgvParamWatch.InvokeIfRequired(() =>
                                    {
                                        try
                                        {
                                            if (Ok)
                                            {
                                                Row.Cells["pwValue"].Value = $"{iValue}";
                                                Row.Cells["pwType"].Value = "int";
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    });
                                }
                                // The f, p, v and s branches follow the same pattern with float
                                // results. The token letter alone selects which exchange call is
                                // made.
                                if (reg_mtch.Groups[1].Value == "f")
                                {
                                    (float fValue, bool Ok) = Parent_form.Exchange_Inst.GetFValue_ET13(Convert.ToInt32(reg_mtch.Groups[2].Value));

                                    dgvParamWatch.InvokeIfRequired(() =>
                                    {
                                        try
                                        {
                                            if (Ok)
                                            {
                                                Row.Cells["pwValue"].Value = $"{fValue}";
                                                Row.Cells["pwType"].Value = "float";
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    });
                                }
                                if (reg_mtch.Groups[1].Value == "p")
                                {
                                    (float pValue, bool Ok) = Parent_form.Exchange_Inst.GetPValue_ET13(Convert.ToInt32(reg_mtch.Groups[2].Value));

                                    dgvParamWatch.InvokeIfRequired(() =>
                                    {
                                        try
                                        {
                                            if (Ok)
                                            {
                                                Row.Cells["pwValue"].Value = $"{pValue}";
                                                Row.Cells["pwType"].Value = "float";
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    });
                                }
                                if (reg_mtch.Groups[1].Value == "v")
                                {
                                    (float vValue, bool Ok) = Parent_form.Exchange_Inst.GetVValue_ET13(Convert.ToInt32(reg_mtch.Groups[2].Value));

                                    dgvParamWatch.InvokeIfRequired(() =>
                                    {
                                        try
                                        {
                                            if (Ok)
                                            {
                                                Row.Cells["pwValue"].Value = $"{vValue}";
                                                Row.Cells["pwType"].Value = "float";
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    });
                                }
                                if (reg_mtch.Groups[1].Value == "s")
                                {
                                    (float sValue, bool Ok) = Parent_form.Exchange_Inst.GetSValue_ET13(Convert.ToInt32(reg_mtch.Groups[2].Value));

                                    dgvParamWatch.InvokeIfRequired(() =>
                                    {
                                        try
                                        {
                                            if (Ok)
                                            {
                                                Row.Cells["pwValue"].Value = $"{sValue}";
                                                Row.Cells["pwType"].Value = "float";
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    });
                                }
                                // Register tokens are finished here. Only plain and indexed
                                // variable names continue below.
                                continue;
                            }

                            // Same name and index parsing as in the edit handler: "arr[3]" reads
                            // element 3 of arr, and a non-numeric index reads the base element.
                            string var_name = Row.Cells["pwName"].Value.ToString();
                            int tmp_ind = 0;
                            bool tmp_is_array = false;
                            Match tmp_array_mtch = Regex.Match(var_name, @"(\w+?)\[(\w+?)\]$");
                            if ((tmp_array_mtch != null) && tmp_array_mtch.Success)
                            {
                                var_name = tmp_array_mtch.Groups[1].Value;
                                if (!int.TryParse(tmp_array_mtch.Groups[2].Value, out tmp_ind))
                                {
                                    tmp_is_array = false;
                                }
                                else
                                {
                                    tmp_is_array = true;
                                }
                            }

                            GlobalVariable tmp_var1 = Namespace.GetGlobalVariable(var_name);
                            GlobalVariable tmp_var = new GlobalVariable();
                            // An unknown name puts N/A* in the type cell and an error text in the
                            // value cell, then moves on to the next row.
                            if (tmp_var1 is null)
                            {
                                dgvParamWatch.InvokeIfRequired(() =>
                                {
                                    try
                                    {
                                        Row.Cells["pwType"].Value = "N/A*";
                                        Row.Cells["pwValue"].Value = "Ошибка имени";
                                    }
                                    catch
                                    {
                                    }
                                });
                                continue;
                            }

                            // Copy as in the edit handler, so the element index is added without
                            // altering the looked-up object.
                            tmp_var.Name = var_name;
                            tmp_var.Type = tmp_var1.Type;
                            tmp_var.Address = tmp_var1.Address;
                            tmp_var.Modifiers = tmp_var1.Modifiers;
                            tmp_var.DefinitionLocation = tmp_var1.DefinitionLocation;
                            tmp_var.DefinitionFileLine = tmp_var1.DefinitionFileLine;
                            if ((tmp_var != null) && (tmp_is_array))
                            {
                                tmp_var.Address += tmp_ind;
                            }

                            // Err is reset to false in each case and set when that case's read
                            // fails. The UI callback reads it after the case has finished.
                            bool Err = false;

                            if (tmp_var != null)
                            {
                                bool FRAM = false;
                                bool signed = false;
                                if (tmp_var.Modifiers == GlobalModifiers.NVM)
                                {
                                    FRAM = true;
                                }

                                // Same split as in the edit handler. Element addresses below the
                                // type's count are read from dynamic memory at offset-based
                                // register numbers. Other addresses go through GetRegister with
                                // the type code, plus 20 for NVM.
                                ushort var_count_mem = (ushort)Namespace.GetVariableCountMemoryEx(tmp_var.Type, FRAM);
                                ushort var_offs_mem = (ushort)Namespace.GetVariableOffsetMemoryEx(tmp_var.Type, FRAM);


                                string var_type_str = "";
                                // An even numeric enum value is taken as signed and an odd one as
                                // unsigned. The Short/UShort and 32-bit cases rely on this flag,
                                // while the Char case tests the type directly.
                                if ((int)tmp_var.Type % 2 == 0)
                                {
                                    signed = true;
                                }
                                else
                                {
                                    signed = false;
                                }
                                // Each case builds a display type name, prefixed with "FRAM " for
                                // NVM variables, reads the value and then posts one UI update. On
                                // failure only the type cell changes, gaining a trailing *, and
                                // the value cell keeps its old text.
                                switch ((int)tmp_var.Type)
                                {
                                    case (int)GlobalVarType.Char:
                                    case (int)GlobalVarType.UChar:
                                        {
                                            short tmp_s = 0;
                                            Err = false;
                                            if (tmp_var.Type == GlobalVarType.Char)
                                            {
                                                var_type_str = nameof(GlobalVarType.Char);
                                            }
                                            else
                                            {
                                                var_type_str = nameof(GlobalVarType.UChar);
                                            }
                                            if (FRAM)
                                            {
                                                var_type_str = "FRAM " + var_type_str;
                                            }

                                            // Chars in dynamic memory come from GetChar with the
                                            // element address and offset, and a true second result
                                            // counts as success. Char is sign-extended through
                                            // sbyte, so a stored 0xFF shows as -1 for Char and as
                                            // 255 for UChar.
                                            if (tmp_var.Address < var_count_mem)
                                            {
                                                (char tmp_char, bool Err1) = Parent_form.Exchange_Inst.GetChar((ushort)tmp_var.Address, var_offs_mem);
                                                if (Err1)
                                                {
                                                    if (tmp_var.Type == GlobalVarType.Char)
                                                    {
                                                        tmp_s = (sbyte)tmp_char;
                                                    }
                                                    else
                                                    {
                                                        tmp_s = (short)tmp_char;
                                                    }

                                                }
                                                else
                                                {
                                                    Err = true;
                                                }
                                            }
                                            else
                                            {
                                                // Outside dynamic memory, two chars share one 16-bit
                                                // register. The register is address/2, and the byte
                                                // within it is address%2, which selects bits 0-7 or
                                                // 8-15. For address 5 this requests register 2 and
                                                // shifts right by 8.
                                                int var_type_FRAM_or_not = (int)tmp_var.Type;
                                                if (FRAM)
                                                {
                                                    var_type_FRAM_or_not += 20;
                                                }

                                                int resp_reg_value_count = 1;
                                                int reg_addr_to_request = tmp_var.Address / 2;
                                                int reg_count_to_request = resp_reg_value_count;

                                                (ushort[] tmp_Reg, bool Err1) = Parent_form.Exchange_Inst.GetRegister((ushort)var_type_FRAM_or_not, (ushort)reg_addr_to_request, (ushort)reg_count_to_request);
                                                if (Err1)
                                                {
                                                    // var_offs_mem is reused here as the byte position
                                                    // inside the register, not as the memory offset.
                                                    var_offs_mem = (ushort)(tmp_var.Address % 2);
                                                    if (tmp_var.Type == GlobalVarType.Char)
                                                    {
                                                        tmp_s = (sbyte)((tmp_Reg[0] >> 8 * var_offs_mem) & 0xFF);
                                                    }
                                                    else
                                                    {
                                                        tmp_s = (short)((tmp_Reg[0] >> 8 * var_offs_mem) & 0xFF);
                                                    }
                                                }
                                                else
                                                {
                                                    Err = true;
                                                }
                                            }

                                            dgvParamWatch.InvokeIfRequired(() =>
                                            {
                                                try
                                                {
                                                    if (Err)
                                                    {
                                                        Row.Cells["pwType"].Value = var_type_str + "*";
                                                    }
                                                    else
                                                    {
                                                        Row.Cells["pwValue"].Value = tmp_s.ToString();
                                                        Row.Cells["pwType"].Value = var_type_str;
                                                    }
                                                }
                                                catch
                                                {
                                                }
                                            });

                                            break;
                                        }

                                    case (int)GlobalVarType.Short:
                                    case (int)GlobalVarType.UShort:
                                        {
                                            ushort tmp_us = 0;
                                            short tmp_s = 0;
                                            Err = false;
                                            if (signed)
                                            {
                                                var_type_str = nameof(GlobalVarType.Short);
                                            }
                                            else
                                            {
                                                var_type_str = nameof(GlobalVarType.UShort);
                                            }

                                            if (FRAM)
                                            {
                                                var_type_str = "FRAM " + var_type_str;
                                            }

                                            // Shorts take one word each, so the dynamic register
                                            // is the address plus the offset, and the indexed read
                                            // asks for one word at the element address.
                                            if (tmp_var.Address < var_count_mem)
                                            {
                                                (ushort[] tmp_Reg, bool Err1) = Parent_form.Exchange_Inst.GetRegisterFromDynamicEXMemory((ushort)(tmp_var.Address + var_offs_mem), 1);
                                                if (Err1)
                                                {
                                                    if (signed)
                                                    {
                                                        // The same word is reinterpreted by signedness:
                                                        // 0xFFFF shows as -1 for Short and as 65535 for
                                                        // UShort.
                                                        tmp_s = (short)tmp_Reg[0];
                                                    }
                                                    else
                                                    {
                                                        tmp_us = tmp_Reg[0];
                                                    }
                                                }
                                                else
                                                {
                                                    Err = true;
                                                }
                                            }
                                            else
                                            {
                                                int var_type_FRAM_or_not = (int)tmp_var.Type;
                                                if (FRAM)
                                                {
                                                    var_type_FRAM_or_not += 20;
                                                }

                                                int resp_reg_value_count = 1;
                                                int reg_addr_to_request = tmp_var.Address;
                                                int reg_count_to_request = resp_reg_value_count;

                                                (ushort[] tmp_Reg, bool Err1) = Parent_form.Exchange_Inst.GetRegister((ushort)var_type_FRAM_or_not, (ushort)reg_addr_to_request, (ushort)reg_count_to_request);
                                                if (Err1)
                                                {
                                                    if (signed)
                                                    {
                                                        tmp_s = (short)tmp_Reg[0];
                                                    }
                                                    else
                                                    {
                                                        tmp_us = tmp_Reg[0];
                                                    }
                                                }
                                                else
                                                {
                                                    Err = true;
                                                }
                                            }

                                            dgvParamWatch.InvokeIfRequired(() =>
                                            {
                                                try
                                                {
                                                    if (Err)
                                                    {
                                                        Row.Cells["pwType"].Value = var_type_str + "*";
                                                    }
                                                    else
                                                    {
                                                        if (signed)
                                                        {
                                                            Row.Cells["pwValue"].Value = tmp_s.ToString();
                                                        }
                                                        else
                                                        {
                                                            Row.Cells["pwValue"].Value = tmp_us.ToString();
                                                        }
                                                        Row.Cells["pwType"].Value = var_type_str;
                                                    }
                                                }
                                                catch
                                                {
                                                }
                                            });

                                            break;
                                        }
                                    case (int)GlobalVarType.Int:
                                    case (int)GlobalVarType.UInt:
                                    case (int)GlobalVarType.Long:
                                    case (int)GlobalVarType.ULong:
                                        {
                                            int tmp_i = 0;
                                            uint tmp_ui = 0;
                                            Err = false;
                                            // The type name is built from parts: an empty or "U"
                                            // prefix plus Int or Long, giving for example "UInt"
                                            // or "FRAM Long". Long uses the same 32-bit read and
                                            // display as Int.
                                            if (signed)
                                            {
                                                var_type_str = "";
                                            }
                                            else
                                            {
                                                var_type_str = "U";
                                            }

                                            if ((tmp_var.Type == GlobalVarType.Int) || (tmp_var.Type == GlobalVarType.UInt))
                                            {
                                                var_type_str += nameof(GlobalVarType.Int);
                                            }
                                            else
                                            {
                                                var_type_str += nameof(GlobalVarType.Long);
                                            }

                                            if (FRAM)
                                            {
                                                var_type_str = "FRAM " + var_type_str;
                                            }

                                            // Two words per element, so the address is doubled in
                                            // both paths. The words are copied in array order into
                                            // four bytes and read back in host byte order, so on a
                                            // little-endian host words 0xFFFE, 0xFFFF give -2
                                            // signed or 4294967294 unsigned.
                                            if (tmp_var.Address < var_count_mem)
                                            {
                                                (ushort[] tmp_Reg, bool Err1) = Parent_form.Exchange_Inst.GetRegisterFromDynamicEXMemory((ushort)(tmp_var.Address * 2 + var_offs_mem), 2);
                                                if (Err1)
                                                {
                                                    byte[] tmp_byte_array = new byte[4];
                                                    Buffer.BlockCopy(tmp_Reg, 0, tmp_byte_array, 0, 4);
                                                    if (signed)
                                                    {
                                                        tmp_i = BitConverter.ToInt32(tmp_byte_array, 0);
                                                    }
                                                    else
                                                    {
                                                        tmp_ui = BitConverter.ToUInt32(tmp_byte_array, 0);
                                                    }
                                                }
                                                else
                                                {
                                                    Err = true;
                                                }
                                            }
                                            else
                                            {
                                                int var_type_FRAM_or_not = (int)tmp_var.Type;
                                                if (FRAM)
                                                {
                                                    var_type_FRAM_or_not += 20;
                                                }

                                                int resp_reg_value_count = 2;
                                                int reg_addr_to_request = tmp_var.Address * 2;
                                                int reg_count_to_request = resp_reg_value_count;

                                                (ushort[] tmp_Reg, bool Err1) = Parent_form.Exchange_Inst.GetRegister((ushort)var_type_FRAM_or_not, (ushort)reg_addr_to_request, (ushort)reg_count_to_request);
                                                if (Err1)
                                                {
                                                    byte[] tmp_byte_array = new byte[4];
                                                    Buffer.BlockCopy(tmp_Reg, 0, tmp_byte_array, 0, 4);
                                                    if (signed)
                                                    {
                                                        tmp_i = BitConverter.ToInt32(tmp_byte_array, 0);
                                                    }
                                                    else
                                                    {
                                                        tmp_ui = BitConverter.ToUInt32(tmp_byte_array, 0);
                                                    }
                                                }
                                                else
                                                {
                                                    Err = true;
                                                }
                                            }

                                            dgvParamWatch.InvokeIfRequired(() =>
                                            {
                                                try
                                                {
                                                    if (Err)
                                                    {
                                                        Row.Cells["pwType"].Value = var_type_str + "*";
                                                    }
                                                    else
                                                    {
                                                        if (signed)
                                                        {
                                                            Row.Cells["pwValue"].Value = tmp_i.ToString();
                                                        }
                                                        else
                                                        {
                                                            Row.Cells["pwValue"].Value = tmp_ui.ToString();
                                                        }
                                                        Row.Cells["pwType"].Value = var_type_str;
                                                    }
                                                }
                                                catch
                                                {
                                                }
                                            });
                                            break;
                                        }
                                    // Float reads mirror the 32-bit integer path: two words at
                                    // twice the element address, reinterpreted as a single.
                                    case (int)GlobalVarType.Float:
                                        {
                                            float tmp_f = (float)0.0;
                                            Err = false;
                                            var_type_str = nameof(GlobalVarType.Float);
                                            if (FRAM)
                                            {
                                                var_type_str = "FRAM " + var_type_str;
                                            }

                                            if (tmp_var.Address < var_count_mem)
                                            {

                                                (ushort[] tmp_Reg, bool Err1) = Parent_form.Exchange_Inst.GetRegisterFromDynamicEXMemory((ushort)(tmp_var.Address * 2 + var_offs_mem), 2);
                                                if (Err1)
                                                {
                                                    byte[] tmp_byte_array = new byte[4];
                                                    Buffer.BlockCopy(tmp_Reg, 0, tmp_byte_array, 0, 4);
                                                    tmp_f = BitConverter.ToSingle(tmp_byte_array, 0);
                                                }
                                                else
                                                {
                                                    Err = true;
                                                }


                                            }
                                            else
                                            {
                                                int var_type_FRAM_or_not = (int)tmp_var.Type;
                                                if (FRAM)
                                                {
                                                    var_type_FRAM_or_not += 20;
                                                }

                                                int resp_reg_value_count = 2;
                                                int reg_addr_to_request = tmp_var.Address * 2;
                                                int reg_count_to_request = resp_reg_value_count;
                                                (ushort[] tmp_Reg, bool Err1) = Parent_form.Exchange_Inst.GetRegister((ushort)var_type_FRAM_or_not, (ushort)reg_addr_to_request, (ushort)reg_count_to_request);
                                                if (Err1)
                                                {
                                                    byte[] tmp_byte_array = new byte[4];
                                                    Buffer.BlockCopy(tmp_Reg, 0, tmp_byte_array, 0, 4);
                                                    tmp_f = BitConverter.ToSingle(tmp_byte_array, 0);
                                                }
                                                else
                                                {
                                                    Err = true;
                                                }
                                            }

                                            dgvParamWatch.InvokeIfRequired(() =>
                                            {
                                                try
                                                {
                                                    if (Err)
                                                    {
                                                        Row.Cells["pwType"].Value = var_type_str + "*";
                                                    }
                                                    else
                                                    {
                                                        Row.Cells["pwValue"].Value = tmp_f.ToString();
                                                        Row.Cells["pwType"].Value = var_type_str;
                                                    }
                                                }
                                                catch
                                                {
                                                }
                                            });
                                            break;
                                        }
                                    // Doubles use four words at four times the element address.
                                    // The words are copied into eight bytes and read as a double.
                                    case (int)GlobalVarType.Double:
                                        {
                                            double tmp_d = 0.0;
                                            Err = false;
                                            var_type_str = nameof(GlobalVarType.Double);
                                            if (FRAM)
                                            {
                                                var_type_str = "FRAM " + var_type_str;
                                            }

                                            if (tmp_var.Address < var_count_mem)
                                            {
                                                (ushort[] tmp_Reg, bool Err1) = Parent_form.Exchange_Inst.GetRegisterFromDynamicEXMemory((ushort)(tmp_var.Address * 4 + var_offs_mem), 4);
                                                if (Err1)
                                                {
                                                    byte[] tmp_byte_array = new byte[8];
                                                    Buffer.BlockCopy(tmp_Reg, 0, tmp_byte_array, 0, 8);
                                                    tmp_d = BitConverter.ToDouble(tmp_byte_array, 0);
                                                }
                                                else
                                                {
                                                    Err = true;
                                                }
                                            }
                                            else
                                            {
                                                int var_type_FRAM_or_not = (int)tmp_var.Type;
                                                if (FRAM)
                                                {
                                                    var_type_FRAM_or_not += 20;
                                                }

                                                int resp_reg_value_count = 4;
                                                int reg_addr_to_request = tmp_var.Address * 4;
                                                int reg_count_to_request = resp_reg_value_count;
                                                (ushort[] tmp_Reg, bool Err1) = Parent_form.Exchange_Inst.GetRegister((ushort)var_type_FRAM_or_not, (ushort)reg_addr_to_request, (ushort)reg_count_to_request);
                                                if (Err1)
                                                {
                                                    byte[] tmp_byte_array = new byte[8];
                                                    Buffer.BlockCopy(tmp_Reg, 0, tmp_byte_array, 0, 8);
                                                    tmp_d = BitConverter.ToDouble(tmp_byte_array, 0);
                                                }
                                                else
                                                {
                                                    Err = true;
                                                }
                                            }

                                            dgvParamWatch.InvokeIfRequired(() =>
                                            {
                                                try
                                                {
                                                    if (Err)
                                                    {
                                                        Row.Cells["pwType"].Value = var_type_str + "*";
                                                    }
                                                    else
                                                    {
                                                        Row.Cells["pwValue"].Value = tmp_d.ToString();
                                                        Row.Cells["pwType"].Value = var_type_str;
                                                    }
                                                }
                                                catch
                                                {
                                                }
                                            });
                                            break;
                                        }
                                    // Any other type leaves the row's cells untouched.
                                    default:
                                        {
                                            break;
                                        }
                                }
                            }
                            else
                            {
                                Row.Cells["pwValue"].Value = "<Name Error>";
                                Row.Cells["pwType"].Value = "<Unknown>";
                            }
                        }
                        catch (Exception ex)
                        {
                            // An exception while handling one row shows the exception's type name
                            // in the value cell, and the loop goes on with the next row. Examples
                            // are a register number too large for Convert.ToInt32 or a null name
                            // cell.
                            Row.Cells["pwValue"].Value = ex.GetType().Name ?? "";
                            Row.Cells["pwType"].Value = "<Unknown>";
                        }
                    }

                    // Cleared after the last row, which lets the next tick start a new pass.
                    Timer_in_use = false;
                });

            // The lamp flips on each tick that starts a pass, right after the task is queued
            // rather than when it finishes. A steady blink therefore shows that passes are being
            // started.
            if (Exhange_State.BackColor == Color.Gray)
            {
                Exhange_State.BackColor = Color.Green;
            }
            else
            {
                Exhange_State.BackColor = Color.Gray;
            }
        }

        /// <summary>
        /// Attached to the grid, but with an empty body, so row deletion proceeds unchanged.
        /// </summary>
        private void dgvParamWatch_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {

        }

        /// <summary>
        /// Run disables itself, which the tick reads as the running state, and enables Stop and
        /// Record.
        /// </summary>
        private void bt_Run_Click(object sender, EventArgs e)
        {
            bt_Run.Enabled = false;
            bt_Stop.Enabled = true;
            BT_Record.Enabled = true;
        }

        /// <summary>
        /// Stop first turns recording off through the Record handler, so the button image is reset
        /// as well. It then disables Record so that recording cannot be switched on while stopped.
        /// </summary>
        private void bt_Stop_Click(object sender, EventArgs e)
        {
            bt_Run.Enabled = true;
            bt_Stop.Enabled = false;
            if (Record_ON)
            {
                BT_Record_Click(null, null);
            }
            BT_Record.Enabled = false;
        }

        /// <summary>
        /// Only sets the flag. The read happens on the next tick that passes the remaining guards.
        /// </summary>
        private void bt_Refresh_Click(object sender, EventArgs e)
        {
            Force_Update = true;
        }

        /// <summary>
        /// Flips Record_ON and swaps the button image to match. Stop calls it with null arguments,
        /// and neither argument is read.
        /// </summary>
        private void BT_Record_Click(object sender, EventArgs e)
        {
            if (Record_ON)
            {
                Record_ON = false;
                BT_Record.Image = Properties.Resources.Record_BT;
            }
            else
            {
                Record_ON = true;
                BT_Record.Image = Properties.Resources.Record_BTR;
            }
        }

        /// <summary>
        /// Disposes the designer container, which owns the timer, before disposing the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// The designer sets up the following: the period box runs from 5 to 10000 in steps of 50
        /// and starts at 250, and the timer is enabled at 250 ms. Stop and Record start disabled
        /// until Run is pressed. The window floats by default, can dock on any side and stays on
        /// top.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WatchWindow));
            dgvParamWatch = new DataGridView();
            nUD_Update_period = new NumericUpDown();
            label1 = new Label();
            Exchange_Timer = new System.Windows.Forms.Timer(components);
            Exhange_State = new TextBox();
            bt_Run = new Button();
            bt_Stop = new Button();
            bt_Refresh = new Button();
            BT_Record = new Button();
            ((System.ComponentModel.ISupportInitialize)dgvParamWatch).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nUD_Update_period).BeginInit();
            SuspendLayout();
            // 
            // dgvParamWatch
            // 
            dgvParamWatch.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dgvParamWatch.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvParamWatch.BackgroundColor = SystemColors.ButtonFace;
            dgvParamWatch.BorderStyle = BorderStyle.None;
            dgvParamWatch.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvParamWatch.Location = new Point(0, 31);
            dgvParamWatch.Name = "dgvParamWatch";
            dgvParamWatch.Size = new Size(319, 253);
            dgvParamWatch.TabIndex = 2;
            dgvParamWatch.CellEndEdit += DgvParamWatch_CellEndEdit;
            dgvParamWatch.DataError += dgvParamWatch_DataError;
            dgvParamWatch.UserDeletingRow += dgvParamWatch_UserDeletingRow;
            // 
            // nUD_Update_period
            // 
            nUD_Update_period.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            nUD_Update_period.Increment = new decimal(new int[] { 50, 0, 0, 0 });
            nUD_Update_period.Location = new Point(256, 5);
            nUD_Update_period.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            nUD_Update_period.Minimum = new decimal(new int[] { 5, 0, 0, 0 });
            nUD_Update_period.Name = "nUD_Update_period";
            nUD_Update_period.Size = new Size(63, 23);
            nUD_Update_period.TabIndex = 3;
            nUD_Update_period.Value = new decimal(new int[] { 250, 0, 0, 0 });
            nUD_Update_period.ValueChanged += nUD_Update_period_ValueChanged;
            // 
            // label1
            // 
            label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label1.AutoSize = true;
            label1.Location = new Point(146, 7);
            label1.Name = "label1";
            label1.Size = new Size(113, 15);
            label1.TabIndex = 4;
            label1.Text = "Период опроса, мс";
            // 
            // Exchange_Timer
            // 
            Exchange_Timer.Enabled = true;
            Exchange_Timer.Interval = 250;
            Exchange_Timer.Tick += Exchange_Timer_Tick;
            // 
            // Exhange_State
            // 
            Exhange_State.BackColor = Color.Gray;
            Exhange_State.Enabled = false;
            Exhange_State.ForeColor = Color.Gray;
            Exhange_State.Location = new Point(8, 4);
            Exhange_State.Name = "Exhange_State";
            Exhange_State.Size = new Size(20, 23);
            Exhange_State.TabIndex = 26;
            // 
            // bt_Run
            // 
            bt_Run.Image = Properties.Resources.Play_Button_32;
            bt_Run.Location = new Point(62, 1);
            bt_Run.Name = "bt_Run";
            bt_Run.Size = new Size(25, 25);
            bt_Run.TabIndex = 25;
            bt_Run.UseVisualStyleBackColor = true;
            bt_Run.Click += bt_Run_Click;
            // 
            // bt_Stop
            // 
            bt_Stop.Enabled = false;
            bt_Stop.Image = Properties.Resources.Stop_Button_32;
            bt_Stop.Location = new Point(91, 1);
            bt_Stop.Name = "bt_Stop";
            bt_Stop.Size = new Size(25, 25);
            bt_Stop.TabIndex = 24;
            bt_Stop.UseVisualStyleBackColor = true;
            bt_Stop.Click += bt_Stop_Click;
            // 
            // bt_Refresh
            // 
            bt_Refresh.Image = Properties.Resources.Refresh_BT_16;
            bt_Refresh.Location = new Point(34, 1);
            bt_Refresh.Name = "bt_Refresh";
            bt_Refresh.Size = new Size(25, 25);
            bt_Refresh.TabIndex = 23;
            bt_Refresh.UseVisualStyleBackColor = true;
            bt_Refresh.Click += bt_Refresh_Click;
            // 
            // BT_Record
            // 
            BT_Record.Enabled = false;
            BT_Record.Image = Properties.Resources.Record_BT;
            BT_Record.Location = new Point(120, 1);
            BT_Record.Name = "BT_Record";
            BT_Record.Size = new Size(25, 25);
            BT_Record.TabIndex = 27;
            BT_Record.UseVisualStyleBackColor = true;
            BT_Record.Click += BT_Record_Click;
            // 
            // WatchWindow
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(319, 284);
            Controls.Add(BT_Record);
            Controls.Add(Exhange_State);
            Controls.Add(bt_Run);
            Controls.Add(bt_Stop);
            Controls.Add(bt_Refresh);
            Controls.Add(label1);
            Controls.Add(nUD_Update_period);
            Controls.Add(dgvParamWatch);
            DockAreas = DockAreas.Float | DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "WatchWindow";
            ShowHint = DockState.Float;
            StartPosition = FormStartPosition.CenterParent;
            TabText = "Контрольные значения";
            Text = "Контрольные значения";
            TopMost = true;
            ((System.ComponentModel.ISupportInitialize)dgvParamWatch).EndInit();
            ((System.ComponentModel.ISupportInitialize)nUD_Update_period).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
