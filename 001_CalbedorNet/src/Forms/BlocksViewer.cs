/*
 * Shows the live memory of compiled function blocks in a docked grid and polls it from a connected
 * device. reload_blocks lists each entry of the parent form's WP_Memory_Table as a header row
 * followed by its arguments and variables, giving each one a running 4-byte slot index and a
 * numeric type code. Before any values can be read, send_wp_table uploads the table as register
 * pairs. Update_Timer_Tick_1 then reads the slots into Parent_M.WP_Memory on a worker task, and
 * update_var decodes them into the grid on the UI thread. Boolean fields shared by the UI thread
 * and these tasks set the order: a read starts only once WP_Table_Send is true, and an upload
 * waits while WP_Memory_Updating is set.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace Calbedor.Net.Forms
{
    /// <summary>
    /// The grid columns are addressed both by name and by position, so the column order set in
    /// InitializeComponent must match the positional values that reload_blocks passes to Rows.Add.
    /// </summary>
    public class BlocksViewer : Dock.ToolWindow
    {
        /// <summary>
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// Colour the indicator shows after a successful read; each completed read swaps it between
        /// LimeGreen and LightBlue, so repeated reads make the indicator blink.
        /// </summary>
        public System.Drawing.Color Ind_Color = System.Drawing.Color.LimeGreen;
        public BlocksViewer()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Maps a compiler token type to the type code Get_Var_From_Memory decodes by. INT gives 0
        /// or 1, FLOAT 2 or 3 and BOOL 4 or 5, with the unsigned flag adding one. DOUBLE gives 8
        /// whatever the flag, and any other token type gives 0. For example, an unsigned BOOL
        /// yields 5, which is decoded as a 32-bit unsigned value.
        /// </summary>
        public byte Get_Var_type(ushort var_type, bool unsigned_f = false)
        {
            byte unsigned;
            unsigned = unsigned_f ? (byte)1 : (byte)0;
            switch (var_type)
            {
                case (ushort)Classes.Compilers.Tokenizer.TokenType.INT:
                    {
                        return (byte)(0 + unsigned); //byte(0 in hexcolumn +1) int8, uint8
                    }
                case (ushort)Classes.Compilers.Tokenizer.TokenType.BOOL:
                    {
                        return (byte)(4 + unsigned);
                    }
                case (ushort)Classes.Compilers.Tokenizer.TokenType.DOUBLE:
                    {
                        return (byte)(8);
                    }
                case (ushort)Classes.Compilers.Tokenizer.TokenType.FLOAT:
                    {
                        return (byte)(2 + unsigned);
                    }
                default:
                    {
                        return 0;
                    }
            }
        }

        /// <summary>
        /// True once the block table has been fully uploaded; reload_blocks, bt_Stop_Click and the
        /// start of send_wp_table clear it, and no memory read starts while it is false.
        /// </summary>
        public bool WP_Table_Send = false;
        /// <summary>
        /// The caller sets this before send_wp_table, and its task clears it on success or failure;
        /// while it is true, bt_Refresh_Click starts no second upload.
        /// </summary>
        public bool WP_Table_Sending = false;
        /// <summary>
        /// Set after the first completed memory read and cleared only by bt_Stop_Click; it switches
        /// the indicator to Ind_Color.
        /// </summary>
        public bool WP_Memory_Update = false;
        /// <summary>
        /// True while the worker task of Update_Timer_Tick_1 is reading memory; an upload requested
        /// in the meantime waits for it to clear.
        /// </summary>
        public bool WP_Memory_Updating = false;
        /// <summary>
        /// Keeps Update_Timer ticks from starting a second read while one is running; the read task
        /// clears it on every exit path.
        /// </summary>
        public bool Update_Timer_InUse = false;
        /// <summary>
        /// Requests one read even when polling is stopped; the tick clears it and disables
        /// Update_Timer as that read begins.
        /// </summary>
        public bool force_update = false;


        /// <summary>
        /// Owner form that supplies WP_Memory_Table, the WP_Memory byte buffer, Exchange_Inst and
        /// the exchange status flags. It is dereferenced without a null check, so it must be
        /// assigned before reload_blocks runs or any button is used.
        /// </summary>
        public MainForm Parent_M;

        /// <summary>
        /// Every argument and variable row takes the next value of address_offset, which is never
        /// reset between blocks. Slots therefore run on across all blocks in table order:
        /// arguments, then static variables, then the rest. For example, a first block with two
        /// arguments and one variable takes slots 0, 1 and 2, and the next block's first argument
        /// takes slot 3. Header rows leave the slot cell empty.
        /// </summary>
        public void reload_blocks()
        {
            if (dataGridBlocks.IsDisposed)
                return;
            int i = 0;
            UInt16 address_offset = 0;
            String var_type = "";

            dataGridBlocks.Rows.Clear();
            dataGridBlocks.Columns["VarValue"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridBlocks.RowTemplate.Height = Math.Max(15, dataGridBlocks.Font.Height + 5); // Mono рисует текст ячейки, только если его строка помещается целиком
            if ((MainForm.Compiler.Functions?.Count ?? 0) == 0)
                return;

            // One style object is assigned to the header cells of every block, so a change made
            // through any of those cells' Style applies to all header rows.
            DataGridViewCellStyle cell_blue = new DataGridViewCellStyle();
            cell_blue.BackColor = System.Drawing.Color.Gray;

            for (i = 0; i < Parent_M.WP_Memory_Table.Count; i++)
            {
                String block_header = "";
                Classes.Compilers.Function tmp_f = MainForm.Compiler.Functions?[Parent_M.WP_Memory_Table[i].function_index];
                // A function with references shows its name and call index; one without gets a
                // placeholder header built from zeros.
                if (tmp_f.References.Count > 0)
                    block_header = tmp_f.Name + " CallIndex: " + Parent_M.WP_Memory_Table[i].function_call_index.ToString();
                else
                    block_header = String.Format("  ::{0} @ {0}:{0}", 0);

                // Values are positional in column order. The first two go into the hidden
                // block_address_offset and FunctionIndex columns and the fifth into the visible
                // name column; header and argument rows leave the Pointer column unset.
                dataGridBlocks.Rows.Add(
                	Parent_M.WP_Memory_Table[i].function_index.ToString(), //function_index
                    Parent_M.WP_Memory_Table[i].function_call_index.ToString(), //function_call_index
                    "", //var_index
                    "", //var_type
                    "Блок - " + block_header,
                    false, //Static
                    "", //VarValue
                    ""); //VarType
                // RowCount - 1 is the row just added; cells 4 to 7 are the name, static, value and
                // type columns.
                int gr_ind = dataGridBlocks.RowCount;
                dataGridBlocks.Rows[gr_ind - 1].Cells[4].Style = cell_blue;
                dataGridBlocks.Rows[gr_ind - 1].Cells[4].Style.ForeColor = System.Drawing.Color.White;
                dataGridBlocks.Rows[gr_ind - 1].Cells[5].Style = cell_blue;
                dataGridBlocks.Rows[gr_ind - 1].Cells[6].Style = cell_blue;
                dataGridBlocks.Rows[gr_ind - 1].Cells[7].Style = cell_blue;

                if (tmp_f.Arguments.Count > 0)
                {
                    dataGridBlocks.Rows.Add(
                        Parent_M.WP_Memory_Table[i].function_index.ToString(), //function_index
                    	Parent_M.WP_Memory_Table[i].function_call_index.ToString(), //function_call_index
                        "", //var_index
                    	"", //var_type
                        "    Аргументы",
                        false, //Static
                        "", //VarValue
                        ""); //VarType
                }
                // The count is read again whether or not a subheader was added, so for a function
                // without arguments the bold font goes to the name cell of the row before.
                gr_ind = dataGridBlocks.RowCount;
                dataGridBlocks.Rows[gr_ind - 1].Cells[4].Style.Font = new System.Drawing.Font(dataGridBlocks.Font, System.Drawing.FontStyle.Bold);
                foreach (var item in tmp_f.Arguments)
                {
                    string var_value = "";
                    // value
                    var_value = "N/A";
                    // Argument rows keep the numeric type code in the hidden Var_type_index column
                    // and the raw token type in the visible type column; their value shows N/A
                    // until update_var fills it.
                    var_type = Get_Var_type((ushort)item.Type, unsigned_f: item.Modifiers.HasFlag(Classes.Compilers.FunctionVarModifiers.Unsigned)).ToString();
                    dataGridBlocks.Rows.Add(
                        Parent_M.WP_Memory_Table[i].function_index.ToString(),
                    	Parent_M.WP_Memory_Table[i].function_call_index.ToString(),
                        address_offset.ToString(),
                        var_type,
                        "                " + item.Name,
                        false,
                        var_value,
                        item.Type);
                    address_offset++;
                }

                if (tmp_f.Variables.Count > 0)
                {
                    dataGridBlocks.Rows.Add(
                        Parent_M.WP_Memory_Table[i].function_index.ToString(), //function_index
                    	Parent_M.WP_Memory_Table[i].function_call_index.ToString(), //function_call_index
                        "", //var_index
                    	"", //var_type
                        "    Переменные",
                        false, //Static
                        "", //VarValue
                        ""); //VarType
                }
                // As above, a function without variables gets the bold font on its last argument
                // or header row.
                gr_ind = dataGridBlocks.RowCount;
                dataGridBlocks.Rows[gr_ind - 1].Cells[4].Style.Font = new System.Drawing.Font(dataGridBlocks.Font, System.Drawing.FontStyle.Bold);
                // Static variables are listed, and take their slots, before the non-static ones,
                // so changing this order shifts every later slot index.
                foreach (var item in tmp_f.Variables.Where(x => x.Modifiers.HasFlag(Classes.Compilers.FunctionVarModifiers.Static)))
                {
                    string var_value = "";
                    // value
                    var_value = "N/A";
                    string type_f = "";
                    // Because of the filter, the static prefix is always added here and never in
                    // the next loop.
                    type_f = item.Modifiers.HasFlag(Classes.Compilers.FunctionVarModifiers.Static) ? "Static " : "";
                    type_f += item.Modifiers.HasFlag(Classes.Compilers.FunctionVarModifiers.Pointer) ? "Pointer " : "";
                    type_f += item.Type;
                    var_type = Get_Var_type((ushort)item.Type, unsigned_f: item.Modifiers.HasFlag(Classes.Compilers.FunctionVarModifiers.Unsigned)).ToString();
                    // The ninth value fills the hidden Pointer column, which makes update_var
                    // decode this slot as an unsigned 32-bit value whatever its type code.
                    dataGridBlocks.Rows.Add(
                        Parent_M.WP_Memory_Table[i].function_index.ToString(), //function_index
                        Parent_M.WP_Memory_Table[i].function_call_index.ToString(), //function_call_index
                        address_offset.ToString(), //address
                    	var_type,
                        "                " + item.Name,
                        item.Modifiers.HasFlag(Classes.Compilers.FunctionVarModifiers.Static),
                        var_value,
                        type_f,
                        item.Modifiers.HasFlag(Classes.Compilers.FunctionVarModifiers.Pointer));
                    address_offset++;
                }
                foreach (var item in tmp_f.Variables.Where(x => !x.Modifiers.HasFlag(Classes.Compilers.FunctionVarModifiers.Static)))
                {
                    string var_value = "";
                    // value
                    var_value = "N/A";
                    string type_f = "";
                    type_f = item.Modifiers.HasFlag(Classes.Compilers.FunctionVarModifiers.Static) ? "Static " : "";
                    type_f += item.Modifiers.HasFlag(Classes.Compilers.FunctionVarModifiers.Pointer) ? "Pointer " : "";
                    type_f += item.Type;
                    var_type = Get_Var_type((ushort)item.Type, unsigned_f: item.Modifiers.HasFlag(Classes.Compilers.FunctionVarModifiers.Unsigned)).ToString();
                    dataGridBlocks.Rows.Add(
                        Parent_M.WP_Memory_Table[i].function_index.ToString(), //function_index
                     	Parent_M.WP_Memory_Table[i].function_call_index.ToString(), //function_call_index
                        address_offset.ToString(),
                    	var_type,
                        "                " + item.Name,
                        item.Modifiers.HasFlag(Classes.Compilers.FunctionVarModifiers.Static),
                        var_value,
                        type_f,
                        item.Modifiers.HasFlag(Classes.Compilers.FunctionVarModifiers.Pointer));
                    address_offset++;
                }
            }
            // The device may now hold a different layout, so the table is marked as not sent; the
            // next tick or run uploads it again before reading.
            WP_Table_Send = false;
        }

        /// <summary>
        /// Decodes slot var_index of Parent_M.WP_Memory, 4 bytes per slot, in BitConverter's
        /// machine byte order. Slot 3 starts at byte 12, and slot 256 would start at 1024, past the
        /// 1020 limit, so it returns N/A. Type 9 reads 8 bytes and spans the next slot. Unknown
        /// codes, and any exception such as a read past the end of the buffer, also give N/A.
        /// </summary>
        public string Get_Var_From_Memory(UInt16 var_index, UInt16 var_type)
        {
            UInt16 mem_offset = (UInt16)(var_index * 4);
            if (mem_offset > 1020)
                return "N/A";
            try
            {
                switch (var_type)
                {
                    case 0: // int8
                        {
                            // The 8-bit types read only the first byte of the slot.
                            sbyte ret = (sbyte)Parent_M.WP_Memory[mem_offset];
                            return ret.ToString();
                        }
                    case 1: // uint8
                        {
                            byte ret = (byte)Parent_M.WP_Memory[mem_offset];
                            return ret.ToString();
                        }
                    case 2: // int16
                        {
                            Int16 ret = BitConverter.ToInt16(Parent_M.WP_Memory, mem_offset);
                            return ret.ToString();
                        }
                    case 3: // uint16
                        {
                            UInt16 ret = BitConverter.ToUInt16(Parent_M.WP_Memory, mem_offset);
                            return ret.ToString();
                        }
                    // Get_Var_type never produces 6 or 7; update_var passes 7 for rows marked as
                    // pointers.
                    case 4: // int32
                    case 6: // pointer
                        {
                            Int32 ret = BitConverter.ToInt32(Parent_M.WP_Memory, mem_offset);
                            return ret.ToString();
                        }
                    case 5: // uint32
                    case 7: // unsigned pointer
                        {
                            UInt32 ret = BitConverter.ToUInt32(Parent_M.WP_Memory, mem_offset);
                            return ret.ToString();
                        }
                    // Code 8, which Get_Var_type gives for DOUBLE, is read as a 4-byte single.
                    case 8: // real
                        {
                            Single ret = BitConverter.ToSingle(Parent_M.WP_Memory, mem_offset);
                            return ret.ToString();
                        }
                    case 9: // double
                        {
                            Double ret = BitConverter.ToDouble(Parent_M.WP_Memory, mem_offset);
                            return ret.ToString();
                        }
                    default:
                        {
                            break;
                        }
                }
            }
            catch { }
            
            return "N/A";
        }

        /// <summary>
        /// Refreshes the value cell of every slot row from Parent_M.WP_Memory, skipping header rows
        /// by their empty slot cell. It writes grid cells, so the read task calls it through
        /// Invoke.
        /// </summary>
        public void update_var()
        {
            UInt16 var_index_ = 0;
            UInt16 var_type_ = 0;


            for (int i = 0; i < dataGridBlocks.RowCount; i++)
            {
                if (dataGridBlocks.Rows[i].Cells["Var_index"].Value.ToString() != "")
                {
                    var_index_ = Convert.ToUInt16(dataGridBlocks.Rows[i].Cells["Var_index"].Value);
                    var_type_ = Convert.ToUInt16(dataGridBlocks.Rows[i].Cells["Var_type_index"].Value);
                    // Argument rows leave the Pointer cell null, which the null-coalescing
                    // operator turns into false.
                    if (Convert.ToBoolean(dataGridBlocks.Rows[i].Cells["Pointer"]?.Value ?? false))
                    {
                        dataGridBlocks.Rows[i].Cells["VarValue"].Value = Get_Var_From_Memory(var_index_, 7);
                    }
                    else
                    {
                        dataGridBlocks.Rows[i].Cells["VarValue"].Value = Get_Var_From_Memory(var_index_,(UInt16)var_type_ ); 
                    }
                    
                }
            }
        }

        /// <summary>
        /// Uploads the packed table on a worker task in chunks of at most 32 registers and returns
        /// at once; completion shows only through WP_Table_Sending and WP_Table_Send. Each chunk
        /// carries two header words, the command 0x1451 and the chunk's position, followed by the
        /// payload.
        /// </summary>
        public void send_wp_table()
        {
            UInt16[] send_buff;
            UInt16[] bytes_ = new UInt16[4];
            UInt16 size_to_send = 0;
            WP_Table_Send = false;
            UInt16 max_registers = 32;
            pack_wp_table_for_upload(out send_buff);


            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                // size_to_send counts bytes, and the loop halves it again to work in registers.
                size_to_send = (UInt16)(send_buff.Length * 2);
                int send_ind = 0;
                int err_counter = 0;

                while (send_ind < size_to_send / 2)
                {
                    // For example, 20 entries plus the terminator pack into 42 registers, which go
                    // out as 32 registers at position 0 and then 10 registers at position 16.
                    UInt16 send_size = (UInt16)(((size_to_send / 2) - send_ind) < max_registers ? (size_to_send / 2) - send_ind : max_registers);
                    UInt16[] send = new UInt16[send_size + 2];
                    // send_ind counts registers, and chunks hold an even 32 of them, so send_ind /
                    // 2 is the index of the chunk's first table entry.
                    bytes_ = new UInt16[] { 0x1451, (UInt16)(send_ind / 2) };
                    Buffer.BlockCopy(bytes_, 0, send, 0, 4);
                    Buffer.BlockCopy(send_buff, send_ind * 2, send, 4, send_size * 2);
                    err_counter = 0;
                    // The chunk is retried until SendRegisterSynhr returns 1. The twelfth failure
                    // abandons the upload with WP_Table_Send still false, so a later tick starts a
                    // new upload.
                    while (Parent_M.Exchange_Inst.SendRegisterSynhr(ref send, (ushort)(send_size + 1)) != 1)
                    {
                        if (err_counter++ > 10)
                        {
                            WP_Table_Sending = false;
                            return;
                        }
                    }
                    send_ind += send_size;
                }
                WP_Table_Sending = false;
                WP_Table_Send = true;

                return;
            });
        }

        /// <summary>
        /// Packs the table as (function index, call index) register pairs followed by a 0xFFFF,
        /// 0xFFFF terminator pair, so two entries give six registers; an empty table gives only the
        /// terminator.
        /// </summary>
        public void pack_wp_table_for_upload(out UInt16[] mas_to_send)
        {
            int z = 0;
            mas_to_send = new UInt16[Parent_M.WP_Memory_Table.Count * 2 + 2];

            for (z = 0; z < Parent_M.WP_Memory_Table.Count; z++)
            {
                mas_to_send[z * 2] = (UInt16)Parent_M.WP_Memory_Table[z].function_index;
                mas_to_send[z * 2 + 1] = (UInt16)Parent_M.WP_Memory_Table[z].function_call_index;
            }
            mas_to_send[z * 2] = 0xFFFF;
            mas_to_send[z * 2 + 1] = 0xFFFF;
        }
        

        /// <summary>
        /// Uploads the table unless an upload is already running, then forces one memory read
        /// through force_update and Update_Timer. Update_Timer_Tick_1 and bt_Run_Click also call
        /// it, with null arguments. It does nothing on an empty grid or when the exchange status is
        /// not ok.
        /// </summary>
        private void bt_Refresh_Click(object sender, EventArgs e)
        {
            if (dataGridBlocks.Rows.Count == 0)
                return;

            if (Parent_M.Exchange_Status_ok)
            {
                if (!WP_Table_Sending)
                {
                    // A memory read is still using the exchange, so a worker checks the flag up to
                    // 100000 times and uploads once it clears; if it never clears, the upload is
                    // dropped and WP_Table_Sending is reset.
                    if (WP_Memory_Updating)
                    {
                        System.Threading.Tasks.Task.Factory.StartNew(() =>
                        {
                            int max_w8 = 0;
                            do
                            {
                                max_w8++;
                                if (!WP_Memory_Updating)
                                {
                                    WP_Table_Sending = true;
                                    if (Parent_M.WP_Memory_Table.Count > 0)
                                        send_wp_table();
                                    else
                                        WP_Table_Sending = false;
                                    return;
                                }
                            } while (max_w8 < 100000);
                            WP_Table_Sending = false;
                            return;
                        });
                    }
                    else
                    {
                        // The flag is set before send_wp_table so that a click or tick arriving in
                        // the meantime starts no second upload; with an empty table nothing is
                        // sent and the flag is cleared at once.
                        WP_Table_Sending = true;
                        if (Parent_M.WP_Memory_Table.Count > 0)
                            send_wp_table();
                        else
                            WP_Table_Sending = false;
                    }
                }
                // This runs even while an upload is in progress; the forced read still waits for
                // WP_Table_Send in Update_Timer_Tick_1.
                force_update = true;
                Update_Timer.Enabled = true;
            }
        }

        /// <summary>
        /// Each read runs on a worker task, and Update_Timer_InUse keeps ticks from overlapping it.
        /// When the table is not yet sent, the tick asks bt_Refresh_Click to upload it instead, so
        /// the read comes on a later tick.
        /// </summary>
        private void Update_Timer_Tick_1(object sender, EventArgs e)
        {
            if (Update_Timer_InUse)//если еще не закончило обновление
                return;

            // An exchange error or a lost connection stops polling the same way as the Stop
            // button, which also marks the table as not sent.
            if (Parent_M.Exchange_Error | !Parent_M.Exchange_Status_ok)
            {
                bt_Stop_Click(null, null);
                return;
            }
            if (WP_Table_Send)//если отправлена таблица
            {
                // bt_Run is disabled exactly while polling runs, so a read happens on every tick
                // while running and once after a refresh otherwise.
                if (!bt_Run.Enabled | force_update) //если добавлено обновление таблицы вручную
                {
                    // When polling is stopped, a forced read is one-shot: the flag and the timer
                    // are switched off as the read begins.
                    if (force_update)
                        if (bt_Run.Enabled)
                        {
                            force_update = false;
                            Update_Timer.Enabled = false;
                        }

                    Update_Timer_InUse = true;
                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                        {
                            int m_retries = 0;
                            WP_Memory_Updating = true;
                            int max_registers = 34;
                            // The number of bytes to read is (highest slot index + 1) * 4, so
                            // slots 0 to 9 give 40 bytes. A grid with no slot rows gives 0, in
                            // which case no request is sent but the grid and flags are still
                            // updated.
                            UInt16 WP_Memory_Size = (UInt16)((dataGridBlocks.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Var_index"].Value?.ToString() ?? "").Where(s => s != "").Select(s => (int)Convert.ToUInt16(s)).DefaultIfEmpty(-1).Max() + 1) * 4);
                            // Responses carry up to 64 registers over TCP and 34 otherwise.
                            if (Classes.SettingsReader.Settings.EnableTCP)
                                max_registers = 64;
                            int wp_mem_offset = 0;
                            ushort[] send, responce;
                            while (wp_mem_offset < WP_Memory_Size)
                            {
                                send = new ushort[2];
                                // Each chunk first sends command 0x1452 with the byte offset to
                                // read from, then fetches the data. Both steps are retried until
                                // they return 1, and the twelfth failure ends the read without
                                // updating the grid.
                                Buffer.BlockCopy(new ushort[] { 0x1452, (UInt16)(wp_mem_offset) }, 0, send, 0, 4);
                                m_retries = 0;
                                while (Parent_M.Exchange_Inst.SendRegisterSynhr(ref send, 1) != 1)
                                {
                                    if (m_retries++ > 10)
                                    {
                                        WP_Memory_Updating = false;
                                        Update_Timer_InUse = false;
                                        return;
                                    }
                                }
                                // rec_size is in registers: with 200 bytes and 34 registers per
                                // chunk, reads of 34, 34 and 32 registers land at byte offsets 0,
                                // 68 and 136.
                                UInt16 rec_size = (UInt16)(((WP_Memory_Size - wp_mem_offset) / 2) < max_registers ? ((WP_Memory_Size - wp_mem_offset) / 2) : max_registers);
                                responce = new UInt16[rec_size];
                                m_retries = 0;
                                try
                                {
                                    while (Parent_M.Exchange_Inst.GetRegisterFrom_WP_Memory(out responce, rec_size) != 1)
                                    {
                                        if (m_retries++ > 10)
                                        {
                                            WP_Memory_Updating = false;
                                            Update_Timer_InUse = false;
                                            return;
                                        }
                                    }

                                    // The response is copied at the byte offset reached so far.
                                    // Any exception here, such as a copy past the end of
                                    // WP_Memory, abandons the read and releases both flags.
                                    Buffer.BlockCopy(responce, 0, Parent_M.WP_Memory, wp_mem_offset, responce.Length * 2);
                                    wp_mem_offset += rec_size * 2;
                                }
                                catch (Exception)
                                {
                                    WP_Memory_Updating = false;
                                    Update_Timer_InUse = false;
                                    return;
                                }
                            }


                            // Grid cells are updated on the UI thread, and the indicator colour
                            // then flips so that each completed read is visible.
                            dataGridBlocks.Invoke((MethodInvoker)update_var);
                            if (Ind_Color == System.Drawing.Color.LimeGreen)
                                Ind_Color = System.Drawing.Color.LightBlue;
                            else
                                Ind_Color = System.Drawing.Color.LimeGreen;
                            // The flags are cleared last, so a waiting upload or the next tick
                            // starts only after the grid has been updated.
                            WP_Memory_Update = true;
                            WP_Memory_Updating = false;
                            Update_Timer_InUse = false;
                        });
                }
            }
            // Reached after reload_blocks or a failed upload; bt_Refresh_Click ignores the request
            // while an upload is still running.
            if (!WP_Table_Send)
                bt_Refresh_Click(null, null);
        }

        /// <summary>
        /// Starts continuous polling at the interval set in nupD_Timer_Interval, first requesting
        /// an upload if none has completed. The button states serve as the running flag that
        /// Update_Timer_Tick_1 checks.
        /// </summary>
        private void bt_Run_Click(object sender, EventArgs e)
        {
            if (Parent_M.Exchange_Error)
                return;

            if (!Parent_M.Exchange_Status_ok)
                return;
            if (dataGridBlocks.Rows.Count == 0)
                return;

            if (WP_Table_Send)
            {
                Update_Timer.Enabled = true;
                Update_Timer.Interval = (int)nupD_Timer_Interval.Value;
                bt_Run.Enabled = false;
                bt_Stop.Enabled = true;
            }
            else
            {
                bt_Refresh_Click(null, null);
                Update_Timer.Enabled = true;
                Update_Timer.Interval = (int)nupD_Timer_Interval.Value;
                bt_Run.Enabled = false;
                bt_Stop.Enabled = true;
            }
        }

        /// <summary>
        /// Main_Timer handler that colours Exhange_State every 50 ms. It shows gray until the table
        /// is sent, then Ind_Color once any read has completed, blue while the first read runs, and
        /// orange otherwise.
        /// </summary>
        private void Update_Timer_Tick(object sender, EventArgs e)
        {
            if (!WP_Table_Send)
            {
                Exhange_State.BackColor = System.Drawing.Color.Gray;
                return;
            }

            if (WP_Memory_Update)
                Exhange_State.BackColor = Ind_Color;
            else if (WP_Memory_Updating)
                Exhange_State.BackColor = System.Drawing.Color.Blue;
            else
                Exhange_State.BackColor = System.Drawing.Color.Orange;
        }

        /// <summary>
        /// Clearing these two flags makes the next run upload the table again and turns the
        /// indicator gray; a read task already started still finishes.
        /// </summary>
        private void bt_Stop_Click(object sender, EventArgs e)
        {
            Update_Timer.Enabled = false;
            bt_Run.Enabled = true;
            bt_Stop.Enabled = false;
            WP_Memory_Update = false;
            WP_Table_Send = false;
        }

        /// <summary>
        /// The designer limits the interval to 500 to 500000 ms in steps of 500; a change applies
        /// at once, even while polling.
        /// </summary>
        private void nupD_Timer_Interval_ValueChanged(object sender, EventArgs e)
        {
            Update_Timer.Interval = (int)nupD_Timer_Interval.Value;
        }

        /// <summary>
        /// Main_Timer runs from creation and drives the indicator; Update_Timer drives reads and is
        /// enabled only by the buttons. The order of columns added to dataGridBlocks fixes the
        /// positions used by Rows.Add and by Cells[4] to Cells[7]. Only the name, value and type
        /// columns are visible.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BlocksViewer));
            Main_Timer = new System.Windows.Forms.Timer(components);
            Update_Timer = new System.Windows.Forms.Timer(components);
            SC_BlocksViwer = new System.Windows.Forms.SplitContainer();
            label2 = new System.Windows.Forms.Label();
            Exhange_State = new System.Windows.Forms.TextBox();
            label1 = new System.Windows.Forms.Label();
            nupD_Timer_Interval = new System.Windows.Forms.NumericUpDown();
            bt_Run = new System.Windows.Forms.Button();
            bt_Stop = new System.Windows.Forms.Button();
            bt_Refresh = new System.Windows.Forms.Button();
            dataGridBlocks = new System.Windows.Forms.DataGridView();
            block_address_offset = new System.Windows.Forms.DataGridViewTextBoxColumn();
            FunctionIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            Var_index = new System.Windows.Forms.DataGridViewTextBoxColumn();
            Var_type_index = new System.Windows.Forms.DataGridViewTextBoxColumn();
            VarName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            VarStatic = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            VarValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            VarType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            Pointer = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            ((System.ComponentModel.ISupportInitialize)SC_BlocksViwer).BeginInit();
            SC_BlocksViwer.Panel1.SuspendLayout();
            SC_BlocksViwer.Panel2.SuspendLayout();
            SC_BlocksViwer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nupD_Timer_Interval).BeginInit();
            ((System.ComponentModel.ISupportInitialize)dataGridBlocks).BeginInit();
            SuspendLayout();
            // 
            // Main_Timer
            // 
            Main_Timer.Enabled = true;
            Main_Timer.Interval = 50;
            Main_Timer.Tick += Update_Timer_Tick;
            // 
            // Update_Timer
            // 
            Update_Timer.Tick += Update_Timer_Tick_1;
            // 
            // SC_BlocksViwer
            // 
            SC_BlocksViwer.Dock = System.Windows.Forms.DockStyle.Fill;
            SC_BlocksViwer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            SC_BlocksViwer.Location = new System.Drawing.Point(0, 0);
            SC_BlocksViwer.Name = "SC_BlocksViwer";
            SC_BlocksViwer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // SC_BlocksViwer.Panel1
            // 
            SC_BlocksViwer.Panel1.Controls.Add(label2);
            SC_BlocksViwer.Panel1.Controls.Add(Exhange_State);
            SC_BlocksViwer.Panel1.Controls.Add(label1);
            SC_BlocksViwer.Panel1.Controls.Add(nupD_Timer_Interval);
            SC_BlocksViwer.Panel1.Controls.Add(bt_Run);
            SC_BlocksViwer.Panel1.Controls.Add(bt_Stop);
            SC_BlocksViwer.Panel1.Controls.Add(bt_Refresh);
            // 
            // SC_BlocksViwer.Panel2
            // 
            SC_BlocksViwer.Panel2.Controls.Add(dataGridBlocks);
            SC_BlocksViwer.Size = new System.Drawing.Size(458, 450);
            SC_BlocksViwer.SplitterDistance = 54;
            SC_BlocksViwer.TabIndex = 24;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            label2.Location = new System.Drawing.Point(3, 24);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(156, 16);
            label2.TabIndex = 30;
            label2.Text = "Период обновления";
            // 
            // Exhange_State
            // 
            Exhange_State.BackColor = System.Drawing.Color.Gray;
            Exhange_State.Enabled = false;
            Exhange_State.ForeColor = System.Drawing.Color.Gray;
            Exhange_State.Location = new System.Drawing.Point(294, 23);
            Exhange_State.Name = "Exhange_State";
            Exhange_State.Size = new System.Drawing.Size(29, 20);
            Exhange_State.TabIndex = 29;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            label1.Location = new System.Drawing.Point(251, 24);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(25, 16);
            label1.TabIndex = 28;
            label1.Text = "мс";
            // 
            // nupD_Timer_Interval
            // 
            nupD_Timer_Interval.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            nupD_Timer_Interval.Increment = new decimal(new int[] { 500, 0, 0, 0 });
            nupD_Timer_Interval.Location = new System.Drawing.Point(173, 16);
            nupD_Timer_Interval.Maximum = new decimal(new int[] { 500000, 0, 0, 0 });
            nupD_Timer_Interval.Minimum = new decimal(new int[] { 500, 0, 0, 0 });
            nupD_Timer_Interval.Name = "nupD_Timer_Interval";
            nupD_Timer_Interval.Size = new System.Drawing.Size(72, 31);
            nupD_Timer_Interval.TabIndex = 27;
            nupD_Timer_Interval.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            nupD_Timer_Interval.Value = new decimal(new int[] { 500, 0, 0, 0 });
            nupD_Timer_Interval.ValueChanged += nupD_Timer_Interval_ValueChanged;
            // 
            // bt_Run
            // 
            bt_Run.Image = Properties.Resources.Play_Button_32;
            bt_Run.Location = new System.Drawing.Point(367, 16);
            bt_Run.Name = "bt_Run";
            bt_Run.Size = new System.Drawing.Size(32, 32);
            bt_Run.TabIndex = 26;
            bt_Run.UseVisualStyleBackColor = true;
            bt_Run.Click += bt_Run_Click;
            // 
            // bt_Stop
            // 
            bt_Stop.Enabled = false;
            bt_Stop.Image = Properties.Resources.Stop_Button_32;
            bt_Stop.Location = new System.Drawing.Point(405, 16);
            bt_Stop.Name = "bt_Stop";
            bt_Stop.Size = new System.Drawing.Size(32, 32);
            bt_Stop.TabIndex = 25;
            bt_Stop.UseVisualStyleBackColor = true;
            bt_Stop.Click += bt_Stop_Click;
            // 
            // bt_Refresh
            // 
            bt_Refresh.Image = Properties.Resources.Refresh_BT_16;
            bt_Refresh.Location = new System.Drawing.Point(329, 16);
            bt_Refresh.Name = "bt_Refresh";
            bt_Refresh.Size = new System.Drawing.Size(32, 32);
            bt_Refresh.TabIndex = 24;
            bt_Refresh.UseVisualStyleBackColor = true;
            bt_Refresh.Click += bt_Refresh_Click;
            // 
            // dataGridBlocks
            // 
            dataGridBlocks.AllowUserToAddRows = false;
            dataGridBlocks.AllowUserToDeleteRows = false;
            dataGridBlocks.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            dataGridBlocks.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dataGridBlocks.ColumnHeadersHeight = 20;
            dataGridBlocks.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridBlocks.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { block_address_offset, FunctionIndex, Var_index, Var_type_index, VarName, VarStatic, VarValue, VarType, Pointer });
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            dataGridBlocks.DefaultCellStyle = dataGridViewCellStyle2;
            dataGridBlocks.Dock = System.Windows.Forms.DockStyle.Fill;
            dataGridBlocks.Location = new System.Drawing.Point(0, 0);
            dataGridBlocks.MultiSelect = false;
            dataGridBlocks.Name = "dataGridBlocks";
            dataGridBlocks.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            dataGridBlocks.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            dataGridBlocks.RowHeadersVisible = false;
            dataGridBlocks.RowHeadersWidth = 15;
            dataGridBlocks.RowTemplate.Height = 32;
            dataGridBlocks.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            dataGridBlocks.Size = new System.Drawing.Size(458, 392);
            dataGridBlocks.TabIndex = 3;
            // 
            // block_address_offset
            // 
            block_address_offset.FillWeight = 8.255929F;
            block_address_offset.HeaderText = "BlockIndex";
            block_address_offset.Name = "block_address_offset";
            block_address_offset.ReadOnly = true;
            block_address_offset.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            block_address_offset.Visible = false;
            // 
            // FunctionIndex
            // 
            FunctionIndex.FillWeight = 7.668324F;
            FunctionIndex.HeaderText = "FunctionIndex";
            FunctionIndex.Name = "FunctionIndex";
            FunctionIndex.ReadOnly = true;
            FunctionIndex.Visible = false;
            // 
            // Var_index
            // 
            Var_index.FillWeight = 8.828616F;
            Var_index.HeaderText = "Var_index";
            Var_index.Name = "Var_index";
            Var_index.ReadOnly = true;
            Var_index.Visible = false;
            // 
            // Var_type_index
            // 
            Var_type_index.FillWeight = 7.868021F;
            Var_type_index.HeaderText = "Var_Type";
            Var_type_index.Name = "Var_type_index";
            Var_type_index.ReadOnly = true;
            Var_type_index.Visible = false;
            // 
            // VarName
            // 
            VarName.FillWeight = 147.1513F;
            VarName.HeaderText = "Имя";
            VarName.Name = "VarName";
            VarName.ReadOnly = true;
            VarName.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            VarName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // VarStatic
            // 
            VarStatic.FillWeight = 12F;
            VarStatic.HeaderText = "Статик";
            VarStatic.Name = "VarStatic";
            VarStatic.ReadOnly = true;
            VarStatic.Visible = false;
            // 
            // VarValue
            // 
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            VarValue.DefaultCellStyle = dataGridViewCellStyle4;
            VarValue.FillWeight = 59.82708F;
            VarValue.HeaderText = "Значение";
            VarValue.Name = "VarValue";
            VarValue.ReadOnly = true;
            VarValue.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            VarValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // VarType
            // 
            VarType.FillWeight = 70.40079F;
            VarType.HeaderText = "Тип";
            VarType.Name = "VarType";
            VarType.ReadOnly = true;
            VarType.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            VarType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Pointer
            // 
            Pointer.HeaderText = "Pointer";
            Pointer.Name = "Pointer";
            Pointer.ReadOnly = true;
            Pointer.Visible = false;
            // 
            // BlocksViewer
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(458, 450);
            Controls.Add(SC_BlocksViwer);
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Name = "BlocksViewer";
            TabText = "Просмотр Блоков";
            Text = "Просмотр Блоков";
            SC_BlocksViwer.Panel1.ResumeLayout(false);
            SC_BlocksViwer.Panel1.PerformLayout();
            SC_BlocksViwer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)SC_BlocksViwer).EndInit();
            SC_BlocksViwer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)nupD_Timer_Interval).EndInit();
            ((System.ComponentModel.ISupportInitialize)dataGridBlocks).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds both timers, so disposing it stops them along with the window.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.Windows.Forms.Timer Main_Timer;
        /// <summary>
        /// Read-polling timer whose interval follows nupD_Timer_Interval.
        /// </summary>
        private System.Windows.Forms.Timer Update_Timer;
        private System.Windows.Forms.SplitContainer SC_BlocksViwer;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Disabled text box used only as a coloured status indicator.
        /// </summary>
        private System.Windows.Forms.TextBox Exhange_State;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown nupD_Timer_Interval;
        private System.Windows.Forms.Button bt_Run;
        private System.Windows.Forms.Button bt_Stop;
        private System.Windows.Forms.Button bt_Refresh;
        private System.Windows.Forms.DataGridView dataGridBlocks;
        private System.Windows.Forms.DataGridViewTextBoxColumn block_address_offset;
        private System.Windows.Forms.DataGridViewTextBoxColumn FunctionIndex;
        /// <summary>
        /// Hidden slot index column; it is empty on header rows.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn Var_index;
        /// <summary>
        /// Hidden type code from Get_Var_type, passed to Get_Var_From_Memory.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn Var_type_index;
        private System.Windows.Forms.DataGridViewTextBoxColumn VarName;
        private System.Windows.Forms.DataGridViewCheckBoxColumn VarStatic;
        private System.Windows.Forms.DataGridViewTextBoxColumn VarValue;
        private System.Windows.Forms.DataGridViewTextBoxColumn VarType;
        /// <summary>
        /// Hidden flag that makes update_var read the slot as unsigned 32-bit.
        /// </summary>
        private System.Windows.Forms.DataGridViewCheckBoxColumn Pointer;
    }
}
