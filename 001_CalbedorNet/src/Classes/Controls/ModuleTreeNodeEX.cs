/*
 * A tree node for one polled module, bound to the Poll_Table_EX entry at index_node in the main
 * form's modules window. Property setters validate edits through ChecksEX (Check_Address,
 * Check_Inputs_Outputs_R, Check_Memory), which may adjust the value. The result is then written
 * into that entry's Device_Config, and Program.MainForm.TextNotSaved is set. Before touching the
 * table, most members refresh index_node from the node's tree Index, so the constructor's index is
 * used only until the node has a position. Region code 255 means no region, and code 10 (RAM
 * Register in Regions) is handled in groups of 8, with start registers stored divided by 8.
 */
using Aga.Controls.Tree;
using System;
using Calbedor.Net.Classes.Compilers;

namespace Calbedor.Net.Classes.Controls
{
    public class ModuleTreeNodeEX : Node
    {
        /// <summary>
        /// Must be set before any table access, including inside the constructor.
        /// </summary>
        public MainForm Parent_form;
        /// <summary>
        /// Номер относительно всего списка
        /// </summary> 
        private string _number;
        /// <summary>
        /// Row of this module in Poll_Table_EX. It starts as the constructor's index and is
        /// refreshed from Index when that is non-negative.
        /// </summary>
        public int index_node;
        public static ushort ET_04_Count = 0;
        private int _mnumber;
        /// <summary>
        /// Set when Check_Address returned a non-positive result other than -3; Addres_Repeat then
        /// shows "*".
        /// </summary>
        public bool not_check_address = false;
        private int _et04count;
        /// <summary>
        /// Linear search over Regions by display name; an unknown name gives 0, the first entry.
        /// </summary>
        public byte Get_Region(string region_name)
        {
            for (byte i = 0; i < Regions.Count; i++)
            {
                if (Regions[i] == region_name)
                {
                    return i;
                }
            }
            return 0;
        }

        /// <summary>
        /// Номер относительно всего списка
        /// </summary> 
        public string Number_Val
        {
            get
            {
                if (Index >= 0)
                {
                    // The row position is offset by the ET04 count from ChecksEX. For example,
                    // Index 2 with a count of 3 gives "5"; a negative Index gives an empty string.
                    _number = Convert.ToString(Index + ChecksEX.Get_ET04_Count());
                    return Convert.ToString(Index + ChecksEX.Get_ET04_Count());
                }
                else
                    return "";
            }
        }

        /// <summary>
        /// Программный номер модуля (присваиваемый контроллером), начинается с 1
        /// </summary> 
        public int MNumber_Val
        {
            get
            {
                // Computed lazily only while no number is assigned, and then written back to the
                // table as a byte.
                if (Index >= 0 && _mnumber == 0)
                {
                    _et04count = ChecksEX.Get_ET04_Count();
                    // A count of 0 is treated as 1, so numbering starts at 1. For example, Index 0
                    // gives 1, and Index 2 with a count of 3 gives 5.
                    if (_et04count == 0)
                    {
                        _et04count = 1;
                    }
                    _mnumber = Index + _et04count;
                    Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].MNumber = (byte)_mnumber;
                }
                return _mnumber;
            }
            set
            {
                // Zero is rejected with a message and the stored number is kept.
                if (value == 0)
                {
                   System.Windows.Forms.MessageBox.Show("Нумерация модулей начинается с 1");
                }
                else
                {
                    // Uniqueness check over every table row other than this node's Index; on a
                    // clash the message shows the other row's index offset by the ET04 count, and
                    // nothing changes.
                    for (int i = 0; i < Parent_form.m_ModulesWindowEX.Poll_Table_EX.Count; i++)
                    {
                        if (value == Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].MNumber && Index != i)
                        {
                          
                            System.Windows.Forms.MessageBox.Show("Номер - " + Convert.ToString(value) + " занят модулем Индекс - " + Convert.ToString(i + ChecksEX.Get_ET04_Count()));
                            return;
                        }
                    }
                    _mnumber = value;
                    Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].MNumber = (byte)_mnumber;
                }
            }
        }

        private string _text;
        /// <summary>
        /// Returns only the name stored in _text, set by the constructor or this setter.
        /// </summary>
        public override string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
            }
        }
        /// <summary>
        /// Возвращает "*", если адрес повторился
        /// </summary>
        public string Addres_Repeat
        {
            get
            {
                string ret = "";
                if (not_check_address)
                {
                    ret = "*";
                }
                return ret;
            }
        }

        private int? _address = null;
        /// <summary>
        /// Адрес модуля (в сети)
        /// </summary> 
        public int Address
        {
            get
            {
                // Throws if _address has no value; it is set in the constructor.
                return _address.Value;

            }
            set
            {
                // The raw value is stored first, so it remains even when the validation below
                // returns early or throws.
                _address = value;

                try
                {
                    if (Index >= 0)
                    {
                        index_node = Index;
                    }
                    // For these controller keys no check runs and the table's
                    // Device_Config.Address is left unchanged.
                    if (MainForm.ControllerKey == Controllers.ET13 || MainForm.ControllerKey == Controllers.UNKNOWN)
                        return;

                    // A positive result is the address to use, possibly different from the one
                    // requested; -3 is an assignment error; other non-positive results keep the
                    // value and flag it.
                    int Res = ChecksEX.Check_Address(_address.Value, (int)_uart.Value, index_node);
                    if (Res > 0)
                    {
                        _address = Res;        // Если адрес нужно было изменить, то берем его из Check_Address
                        not_check_address = false;

                    }
                    else
                    {
                        if (Res == -3)
                        {
                            System.Windows.Forms.MessageBox.Show("Ошибка назначения адреса");
                            return;
                        }
                        not_check_address = true;
                    }
                    // Narrowed to byte when stored in the module's configuration.
                    Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].Device_Config.Address = (byte)_address.Value;
                    Program.MainForm.TextNotSaved = true;
                }
                catch
                {
                    System.Windows.Forms.MessageBox.Show("Ошибка назначения адреса");
                    return;
                }
            }

        }

        /// <summary>
        /// Display name of the read region, taken from the node's own _Region_R field rather than
        /// from the table.
        /// </summary>
        public string Region_R
        {
            get
            {
                if (_Region_R == 255)
                    return "---";
                else
                    return Regions[_Region_R.Value];
            }
            set
            {
                // Stores only the list position; the table's Region_R is not updated here.
                _Region_R = Get_Region(value);
                Program.MainForm.TextNotSaved = true;
            }
        }


        /// <summary>
        /// The position in this list is the region code; position 10 is the register region, and
        /// 255 means none.
        /// </summary>
        private System.Collections.Generic.List<string> Regions = new System.Collections.Generic.List<string>{"RAM Char" ,
                "RAM UChar",
                "RAM Short",
                "RAM UShort",
                "RAM Int",
                "RAM UInt",
                "RAM Long",
                "RAM ULong",
                "RAM Float",
                "RAM Double",
                "RAM Register",
                "FRAM Char" ,
                "FRAM UChar",
                "FRAM Short",
                "FRAM UShort",
                "FRAM Int",
                "FRAM UInt",
                "FRAM Long",
                "FRAM ULong",
                "FRAM Float",
                "FRAM Double"};


        private byte? _Region_R = 0;


        private int? _inputs = 0;

        /// <summary>
        /// Start of the read range. The getter reads the region from the table: 255 gives null,
        /// register region 10 gives start_reg_in times 8, and other regions give start_reg_in as
        /// stored.
        /// </summary>
        public int? Inputs
        {
            get
            {
                if (Index >= 0)
                {
                    index_node = Index;
                }
                byte Region_R = Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].Device_Config.Region_R;

                if (Region_R == 255)
                    return null;

                else if (Region_R == 10)
                {
                    return Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].Device_Config.start_reg_in * 8;
                }
                else
                {
                    return Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].Device_Config.start_reg_in;
                }
            }
            set
            {
                if (Index >= 0)
                {
                    index_node = Index;
                }
                // Marked unsaved even when the region is 255 and nothing else changes.
                Program.MainForm.TextNotSaved = true;
                byte Region_R = Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].Device_Config.Region_R;

                ushort Size;
                int Res;
                if (Region_R != 255)
                {
                    if (Region_R == 10)
                    {
                        // Span of the read block in bits, which is 8 per Nmrb_R unit.
                        ushort Data_t_size = (ushort)(Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].Device_Config.Nmrb_R * 8);
                        // The clamps run in order: fit the block under NUM_OF_REGISTERS, raise the
                        // result to at least 24, then round down to a multiple of 8. For example,
                        // 45 with a small block becomes 40.
                        if (value + Data_t_size > Compiler.NUM_OF_REGISTERS)
                        {
                            value = Compiler.NUM_OF_REGISTERS - Data_t_size;
                        }
                        if (value < 24)
                        {
                            value = 24;
                        }
                        {
                            if (value % 8 > 0)
                            {
                                value -= value % 8;
                            }
                        }
                        // The start and read size are validated in bit units, and the result is
                        // divided by 8 before it is stored in start_reg_in.
                        Res = ChecksEX.Check_Inputs_Outputs_R(_address.Value, 7, value.Value, 0, Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].Device_Config.Nmrb_R, 0, Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].Device_Config.Uart_Index);
                        if (Res >= 0)
                        {
                            _inputs = Res / 8;
                        }
                        else
                        {
                            // On failure the previous _inputs is written back to the table.
                            System.Windows.Forms.MessageBox.Show("Ошибка добавления диапазона");
                        }
                        Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].Device_Config.start_reg_in = (ushort)_inputs;
                    }
                    else
                    {
                        // Element size for the read data type, used to turn Nmrb_R into an element
                        // count. For example, Nmrb_R 8 with size 4 gives 2.
                        Size = Parent_form.m_ModulesWindowEX.Data_T_Size[(int)Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].Device_Config.Data_Type_R];
                        Size = (ushort)(Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].Device_Config.Nmrb_R / Size);
                        // The final false marks this as a read range for Check_Memory; a
                        // non-negative result is the accepted start.
                        Res = ChecksEX.Check_Memory(_address.Value, Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].Device_Config.Region_R, (ushort)value, Size, Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].Device_Config.Uart_Index, false);
                        if (Res >= 0)
                        {
                            _inputs = Res;
                        }
                        else { System.Windows.Forms.MessageBox.Show("Ошибка добавления диапазона"); }
                        Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].Device_Config.start_reg_in = (ushort)_inputs;
                    }
                }
            }
        }


        /// <summary>
        /// Display name of the write region from _Region_W; it mirrors Region_R.
        /// </summary>
        public string Region_W
        {
            get
            {
                if (_Region_W == 255)
                    return "---";
                else
                    return Regions[_Region_W.Value];
            }
            set
            {
                _Region_W = Get_Region(value);
                Program.MainForm.TextNotSaved = true;
            }
        }


        private byte? _Region_W = 0;


        private int? _outputs = 0;

        /// <summary>
        /// Start of the write range; it mirrors Inputs but uses Region_W, start_reg_out and Nmrb_W.
        /// </summary>
        public int? Outputs
        {
            get
            {
                if (Index >= 0)
                {
                    index_node = Index;
                }
                byte Region_W = Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].Device_Config.Region_W;

                if (Region_W == 255)
                    return null;

                else if (Region_W == 10)
                {
                    return Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].Device_Config.start_reg_out * 8;
                }
                else
                {
                    return Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].Device_Config.start_reg_out;
                }
            }
            set
            {
                if (Index >= 0)
                {
                    index_node = Index;
                }

                byte Region_W = Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].Device_Config.Region_W;

                ushort Size;
                int Res;
                if (Region_W != 255)
                {
                    if (Region_W == 10)
                    {
                        ushort Data_t_size = (ushort)(Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].Device_Config.Nmrb_W * 8);
                        // Same clamping as for inputs: fit under NUM_OF_REGISTERS, at least 24,
                        // then round down to a multiple of 8.
                        if (value + Data_t_size > Compiler.NUM_OF_REGISTERS)
                        {
                            value = Compiler.NUM_OF_REGISTERS - Data_t_size;
                        }
                        if (value < 24)
                        {
                            value = 24;
                        }
                        {
                            if (value % 8 > 0)
                            {
                                value -= value % 8;
                            }
                        }
                        // Nmrb_W goes in the write-size position, where Inputs passes Nmrb_R in
                        // the read-size position.
                        Res = ChecksEX.Check_Inputs_Outputs_R(_address.Value, 7, value.Value, 0, 0, Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].Device_Config.Nmrb_W, Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].Device_Config.Uart_Index);
                        if (Res >= 0)
                        {
                            _outputs = Res / 8;
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show("Ошибка добавления диапазона");
                        }
                        Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].Device_Config.start_reg_out = (ushort)_outputs;
                    }
                    else
                    {
                        Size = Parent_form.m_ModulesWindowEX.Data_T_Size[(int)Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].Device_Config.Data_Type_W];
                        Size = (ushort)(Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].Device_Config.Nmrb_W / Size);
                        // True marks a write range for Check_Memory.
                        Res = ChecksEX.Check_Memory(_address.Value, Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].Device_Config.Region_W, (ushort)value, Size, Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].Device_Config.Uart_Index, true);
                        if (Res >= 0)
                        {
                            _outputs = Res;
                        }
                        else { System.Windows.Forms.MessageBox.Show("Ошибка добавления диапазона"); }
                        Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].Device_Config.start_reg_out = (ushort)_outputs;
                    }
                }
                // Set after the update, and also when the region is 255.
                Program.MainForm.TextNotSaved = true;
            }
        }


        /// <summary>
        /// Default 1-based UART number; the constructor replaces it.
        /// </summary>
        private int? _uart = 0;
        /// <summary>
        /// ЮАРТ, к которому подключен модуль (начинается с 1)
        /// </summary> 
        public string Uart
        {
            get
            {
                return Convert.ToString(_uart);
            }
            set
            {
                try
                {
                    // Clamped to 1 through 4, so "7" becomes 4 and "0" becomes 1. Text that is not
                    // an integer throws here and the catch leaves everything unchanged.
                    _uart = Convert.ToInt32(value);
                    if (_uart > 4)
                    {
                        _uart = 4;
                    }
                    if (_uart < 1)
                    {
                        _uart = 1;
                    }
                    value = Convert.ToString(_uart);
                    // Indexed by the tree Index directly, not by index_node.
                    Parent_form.m_ModulesWindowEX.Poll_Table_EX[Index].Device_Config.Uart_Index = (byte)_uart.Value;
                    Program.MainForm.TextNotSaved = true;
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Builds the display text for the input and output ranges; a side whose region is 255 is
        /// left out.
        /// </summary>
        public string Range
        {
            get
            {
                string Range = "";
                if (Index > 0)
                {
                    index_node = Index;
                }

                ushort Size;
                byte Region_R = Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].Device_Config.Region_R;
                if (Region_R == 10)
                {
                    // Register region shown in bits: start times 8 through (start + Nmrb_R) times
                    // 8 minus 1. For example, start 3 and Nmrb_R 2 give "24-39".
                    Range = "Входы   " + Convert.ToString(Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].Device_Config.start_reg_in * 8) + "-" + Convert.ToString((Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].Device_Config.start_reg_in + Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].Device_Config.Nmrb_R) * 8 - 1) + " ";
                }
                else if (Region_R != 255)
                {
                    Size = Parent_form.m_ModulesWindowEX.Data_T_Size[(int)Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].Device_Config.Data_Type_R];
                    Size = (ushort)(Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].Device_Config.Nmrb_R / Size);
                    // Other regions are shown in elements. For example, start 100, Nmrb_R 8 and
                    // element size 4 give "100-101".
                    Range = "Входы   " + Convert.ToString(Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].Device_Config.start_reg_in) + "-" + Convert.ToString(Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].Device_Config.start_reg_in + Size - 1) + " ";
                }

                byte Region_W = Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].Device_Config.Region_W;
                if (Region_W == 10)
                {
                    // Output range in bits, computed as for inputs from start_reg_out and Nmrb_W.
                    Range += "Выходы " + Convert.ToString(Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].Device_Config.start_reg_out * 8) + "-" + Convert.ToString((Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].Device_Config.start_reg_out + Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].Device_Config.Nmrb_W) * 8 - 1);
                }
                else if (Region_W != 255)
                {
                    Size = Parent_form.m_ModulesWindowEX.Data_T_Size[(int)Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].Device_Config.Data_Type_W];
                    Size = (ushort)(Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].Device_Config.Nmrb_W / Size);
                    Range += "Выходы " + Convert.ToString(Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].Device_Config.start_reg_out) + "-" + Convert.ToString(Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].Device_Config.start_reg_out + Size - 1) + " ";
                }
                return Range;
            }
        }


        /// <summary>
        /// The constructor requires Poll_Table_EX to already have a row at index, because it writes
        /// the module number and address there.
        /// </summary>
        public ModuleTreeNodeEX(string Module_Name, int address, int output, int input, byte region_r, byte region_w, MainForm parent_form, int index, byte mnumber, int uart = 1)
        {
            _text = Module_Name;
            _Region_R = region_r;
            _Region_W = region_w;
            _inputs = input;
            _outputs = output;
            _uart = uart;
            index_node = index;
          
            Parent_form = parent_form;
            _mnumber = mnumber;
            // A module number of 0 means unassigned; one is derived the same way as in
            // MNumber_Val.
            if (_mnumber == 0)
            {
                _et04count = ChecksEX.Get_ET04_Count();
                if (_et04count == 0)
                {
                    _et04count = 1;
                }
                _mnumber = index_node + _et04count;
                Parent_form.m_ModulesWindowEX.Poll_Table_EX[index_node].MNumber = (byte)_mnumber;
            }

            // Unlike the Address setter, this validation has no -3 branch and skips no controller
            // types; any non-positive result keeps the requested address and flags it.
            int Res = ChecksEX.Check_Address(address, uart, index);
            if (Res > 0)
            {
                _address = Res;        // Если адрес нужно было изменить, то берем его из Check_Address

            }
            else
            {
                _address = address;
                not_check_address = true;
            }
            Parent_form.m_ModulesWindowEX.Poll_Table_EX[index].Device_Config.Address = (byte)_address;
            // Building the node itself marks the document as unsaved.
            Program.MainForm.TextNotSaved = true;
        }
    }
}
