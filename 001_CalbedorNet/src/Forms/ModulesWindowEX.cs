/*
 * Keeps the project's extended poll table, a list of module entries picked from the main form's
 * module library, alongside matching nodes in the main form's ModulesTreeModelEX. Adding,
 * removing, clearing, sorting and loading from XML all change Poll_Table_EX and the tree nodes
 * together, so entry i and node i describe the same module; the button handlers index one
 * collection by the other's position. Save_Modules_To_File and Load_Modules_From_File move the
 * table to and from XML. pack_table_for_upload flattens it into a ushort array of 22-byte records,
 * first raising Namespace variable counts wherever an entry reaches past them. Parent_form must be
 * assigned before the form loads.
 */
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using ValneZo;
using Calbedor.Net.Classes.Utils;
using Calbedor.Net.Classes.Controls;
using Calbedor.Net.Classes.Compilers;
using System.Xml;

namespace Calbedor.Net.Forms
{
    public partial class ModulesWindowEX : Dock.ToolWindow
    {
        
        /// <summary>
        /// Library entries keep M_Command as an index into this table, not as the stored value:
        /// index 0 stores 1 and index 6 stores 15. An index of 9 or more throws inside Add_Module,
        /// which then returns false.
        /// </summary>
        private static readonly byte[] Modbus_Command = new byte[9]
    {
      (byte) 1,
      (byte) 2,
      (byte) 3,
      (byte) 4,
      (byte) 5,
      (byte) 6,
      (byte) 15,
      (byte) 16,
      (byte) 23
    };

        /// <summary>
        /// One packed poll record. Device_Config_ToByteArray writes the fourteen byte fields to
        /// bytes 0–13 and the four ushorts to bytes 14–21, both in declaration order, so reordering
        /// fields here changes the upload layout.
        /// </summary>
        [Serializable]
        public class Device_Config_C
        {
            public byte Address;
            public byte Uart_Index;
            public byte M_Command;
            /// <summary>
            /// A Regions_Memory value used to index Data_T_Size, or Region_NotUsed (255) when the
            /// module has no read side.
            /// </summary>
            public byte Region_R;
            public byte Data_Type_R;
            public byte Region_W;
            public byte Data_Type_W;
            /// <summary>
            /// In pack_table_for_upload, Nmrb_R is divided by the region's Data_T_Size entry to get
            /// how many elements the read reaches past start_reg_in.
            /// </summary>
            public byte Nmr_R;
            public byte Nmrb_R;
            public byte No_Swap_R;
            
            public byte Nmr_W;
            public byte Nmrb_W;
            public byte No_Swap_W;
            public byte Not_Used;
            /// <summary>
            /// Stored raw; when the matching region is Region_DIO, the tree shows this value
            /// multiplied by 8.
            /// </summary>
            public ushort start_reg_in;
            public ushort start_reg_out;
            public ushort Addr_R;
            public ushort Addr_W;

            public Device_Config_C()
            {
                
            }
        }


        /// <summary>
        /// One row of the poll table: File_Name and Module_Name are copied from the library entry,
        /// and MNumber is the 1-based position given when the row is added.
        /// </summary>
        public class Poll_Table_EX_C
        {
            public string File_Name;
            public string Module_Name;
            public byte MNumber;
            public Device_Config_C Device_Config;

            public Poll_Table_EX_C()
            {
                
            }
        }

        private enum Data_types
        {
            n_Data_t,     //0
            uChar_t,      //1
            Char_t,       //2
            uShort_t,     //3
            Short_t,      //4
            uLong_t,      //5
            Long_t,       //6
            Float_t,      //7

        };

        private enum Modbus_Standart_Regs
        {
            ET01_INPUTS_REG = 1000,
            ET01_OUTPUTS_REG = 1100,
            ET05_OUTPUTS_REG = 1100,
            ET07_INPUTS_REG = 1000,
            ET04S_INPUTS_REG = 1220,
            ET84_INPUTS_REG = 1220,
            ET10_OUTPUTS_REG = 1000,
            ET81_OUTPUTS_REG = 1100,
            ET81_INPUTS_REG = 1220
        }

        //Список опроса Модулей
        public List<Poll_Table_EX_C> Poll_Table_EX = new();

        /// <summary>
        /// Supplies the module library, the tree model and the properties window;
        /// ModulesWindowEX_Load dereferences it, so it must be set before the form is shown.
        /// </summary>
        public MainForm Parent_form;

        /// <summary>
        /// Byte size per region, 21 entries matching the 21 Regions_Memory members, indexed by
        /// region value: region 3 gives 2, region 9 gives 8, region 10 gives 1.
        /// </summary>
        public readonly byte[] Data_T_Size = [1, 1, 2, 2, 4, 4, 4, 4, 4, 8, 1, 1, 1, 2, 2, 4, 4, 4, 4, 4, 8];

        /// <summary>
        /// Bytes in one packed record: 14 single bytes plus four ushorts, which is 11 ushorts in
        /// the upload array.
        /// </summary>
        private const ushort ExPollTable_Size = 22;

        /// <summary>
        /// Marks a side with no region; pack_table_for_upload skips that side when sizing
        /// variables.
        /// </summary>
        private const byte Region_NotUsed = 255;

        /// <summary>
        /// Entries in this region (10) get default start registers 190 for reading and 165 for
        /// writing, and the tree displays their registers times 8.
        /// </summary>
        private const byte Region_DIO = (byte)Regions_Memory.Memory_DIO;



        public enum Regions_Memory
        {
            Memory_RChar,     //0
            Memory_RUChar,    //1
            Memory_RShort,    //2
            Memory_RUShort,   //3
            Memory_RInt,      //4
            Memory_RUInt,     //5
            Memory_RLong,     //6
            Memory_RULong,    //7
            Memory_RFloat,    //8
            Memory_RDouble,   //9
            Memory_DIO,       //10
            Memory_FRChar,    //11
            Memory_FRUChar,   //12
            Memory_FRShort,   //13
            Memory_FRUShort,  //14
            Memory_FRInt,     //15
            Memory_FRUInt,    //16
            Memory_FRLong,    //17
            Memory_FRULong,    //18
            Memory_FRFloat,    //19
            Memory_FRDouble, //20
        }

        public ModulesWindowEX()
        {
            InitializeComponent();
        }

        private void treeViewModules_NodeMouseClick(object sender, TreeNodeAdvMouseEventArgs e)
        {
        }

        /// <summary>
        /// Refills the list in library order, so a ListBox index equals the library index later
        /// passed to Add_Module; unlike the Load handler it also marks the project unsaved.
        /// </summary>
        public void update_modules()
        {
            List_Modules.Items.Clear();
            Program.MainForm.TextNotSaved = true;
            for (short index = 0; index < Parent_form.m_LibraryModules.Library_Modules.Count; ++index)
                List_Modules.Items.Add(Parent_form.m_LibraryModules.Library_Modules[index].Module_Name);
        }

        /// <summary>
        /// Fills the module list from the library and hands Parent_form to ChecksEX through its
        /// static field.
        /// </summary>
        public void ModulesWindowEX_Load(object sender, EventArgs e)
        {
            List_Modules.Items.Clear();
            for (int index = 0; index < Parent_form.m_LibraryModules.Library_Modules.Count; ++index)
                List_Modules.Items.Add(Parent_form.m_LibraryModules.Library_Modules[index].Module_Name);
            Classes.Controls.ChecksEX.Parent_form = Parent_form;
        }

        /// <summary>
        /// Builds an entry from library entry index and appends it to Poll_Table_EX. Any exception
        /// returns false, and because Add is the last step a failed build appends nothing.
        /// </summary>
        public bool Add_Module(int index)
        {
            bool ret = true;
            try
            {
                Poll_Table_EX_C Poll_table = new Poll_Table_EX_C();

                Poll_table.Device_Config = new Device_Config_C();

                Poll_table.File_Name = Parent_form.m_LibraryModules.Library_Modules[index].File_Name;
                Poll_table.Module_Name = Parent_form.m_LibraryModules.Library_Modules[index].Module_Name;

                Poll_table.Device_Config.M_Command = Modbus_Command[Parent_form.m_LibraryModules.Library_Modules[index].M_Command];

                //Если регион чтения не указан, не заполняем Addr_R,Data_Type_R,Region_R,Nmr_R,Nmrb_R,No_Swap_R
                if (Parent_form.m_LibraryModules.Library_Modules[index].Addr_R >= 0)
                {
                    // Library Data_Type_R and Region_R are one higher than the stored values, so
                    // library region 11 becomes 10, which is Region_DIO. A negative library Addr_R
                    // skips all of this and leaves the read side unused.
                    Poll_table.Device_Config.Addr_R = (ushort)Parent_form.m_LibraryModules.Library_Modules[index].Addr_R;
                    Poll_table.Device_Config.Data_Type_R = (byte)(Parent_form.m_LibraryModules.Library_Modules[index].Data_Type_R - 1);
                    Poll_table.Device_Config.Region_R = (byte)(Parent_form.m_LibraryModules.Library_Modules[index].Region_R - 1);
                    Poll_table.Device_Config.Nmr_R = (byte)Parent_form.m_LibraryModules.Library_Modules[index].Nmr_R;
                    Poll_table.Device_Config.Nmrb_R = (byte)Parent_form.m_LibraryModules.Library_Modules[index].Nmrb_R;
                    Poll_table.Device_Config.No_Swap_R = (byte)Parent_form.m_LibraryModules.Library_Modules[index].No_Swap_R;
                }
                else
                    Poll_table.Device_Config.Region_R = Region_NotUsed;

                //Если регион записи не указан, не заполняем Addr_W,Data_Type_W,Region_W,Nmr_W,Nmrb_W,No_Swap_W
                if (Parent_form.m_LibraryModules.Library_Modules[index].Addr_W >= 0)
                {
                    // Same rule for the write side: negative Addr_W leaves Region_W at
                    // Region_NotUsed, otherwise the type and region are stored one lower.
                    Poll_table.Device_Config.Addr_W = (ushort)Parent_form.m_LibraryModules.Library_Modules[index].Addr_W;
                    Poll_table.Device_Config.Data_Type_W = (byte)(Parent_form.m_LibraryModules.Library_Modules[index].Data_Type_W - 1);
                    Poll_table.Device_Config.Region_W = (byte)(Parent_form.m_LibraryModules.Library_Modules[index].Region_W - 1);
                    Poll_table.Device_Config.Nmr_W = (byte)Parent_form.m_LibraryModules.Library_Modules[index].Nmr_W;
                    Poll_table.Device_Config.Nmrb_W = (byte)Parent_form.m_LibraryModules.Library_Modules[index].Nmrb_W;
                    Poll_table.Device_Config.No_Swap_W = (byte)Parent_form.m_LibraryModules.Library_Modules[index].No_Swap_W;
                }
                else
                    Poll_table.Device_Config.Region_W = Region_NotUsed;

                // New entries start at address 0 on Uart_Index 1 until changed elsewhere.
                Poll_table.Device_Config.Address = 0;

                Poll_table.Device_Config.Uart_Index = 1;

                // Default input start register: 190 for Region_DIO, 0 for every other region
                // including unused.
                switch (Poll_table.Device_Config.Region_R)
                {
                    case Region_DIO:
                        Poll_table.Device_Config.start_reg_in = 190;
                        break;
                    case Region_NotUsed:
                        Poll_table.Device_Config.start_reg_in = 0;
                        break;
                    default:
                        Poll_table.Device_Config.start_reg_in = 0;
                        break;

                }
                // Default output start register: 165 for Region_DIO, 0 otherwise.
                switch (Poll_table.Device_Config.Region_W)
                {
                    case Region_DIO:
                        Poll_table.Device_Config.start_reg_out = 165;
                        break;
                    case Region_NotUsed:
                        Poll_table.Device_Config.start_reg_out = 0;
                        break;
                    default:
                        Poll_table.Device_Config.start_reg_out = 0;
                        break;

                }
                // Count after adding, so the first entry gets 1; the byte cast keeps the low 8
                // bits, so the 256th entry gets 0.
                Poll_table.MNumber = (byte)((Poll_Table_EX.Count + 1));
                Poll_Table_EX.Add(Poll_table);

            }
            catch
            {
                ret = false;
            }

            return ret;
        }

        private void BT_Add_Module_Click(object sender, EventArgs e)
        {
            // Read before adding, this equals the index the new entry takes in Poll_Table_EX,
            // provided the tree and the list hold the same number of items.
            int Modules_Count = Parent_form.ModulesTreeModelEX.Nodes.Count;
            if (List_Modules.SelectedIndex >= 0)
            {

                // The ListBox index is used as the library index, which holds because both ListBox
                // fill routines add modules in library order.
                if (Add_Module(List_Modules.SelectedIndex))
                {


                    ushort in_value;

                    // Display value for Inputs: a DIO start register is multiplied by 8, so 190 is
                    // shown as 1520; other regions show the register unchanged.
                    if (Poll_Table_EX[Modules_Count].Device_Config.Region_R == Region_DIO)
                    {
                        in_value = (ushort)(Poll_Table_EX[Modules_Count].Device_Config.start_reg_in * 8);
                    }
                    else
                        in_value = Poll_Table_EX[Modules_Count].Device_Config.start_reg_in;


                    ushort out_value;

                    if (Poll_Table_EX[Modules_Count].Device_Config.Region_W == Region_DIO)
                    {
                        out_value = (ushort)(Poll_Table_EX[Modules_Count].Device_Config.start_reg_out * 8);
                    }
                    else
                        out_value = Poll_Table_EX[Modules_Count].Device_Config.start_reg_out;


                    // The node receives the raw output and input registers (output first), both
                    // regions, its position, MNumber and uart; Inputs and Outputs are then set to
                    // the display values computed above.
                    Node add_node = new ModuleTreeNodeEX(Poll_Table_EX[Modules_Count].Module_Name,
                        Poll_Table_EX[Modules_Count].Device_Config.Address,
                Poll_Table_EX[Modules_Count].Device_Config.start_reg_out, Poll_Table_EX[Modules_Count].Device_Config.start_reg_in,
                Poll_Table_EX[Modules_Count].Device_Config.Region_R, Poll_Table_EX[Modules_Count].Device_Config.Region_W,
                Parent_form, Modules_Count, Poll_Table_EX[Modules_Count].MNumber, Poll_Table_EX[Modules_Count].Device_Config.Uart_Index)
                    {
                        Inputs = Convert.ToInt32(in_value),
                        Outputs = Convert.ToInt32(out_value),
                    };



                    Parent_form.ModulesTreeModelEX.Nodes.Add(add_node);

                }

                // Runs whenever a library item is selected, even if Add_Module returned false.
                Program.MainForm.TextNotSaved = true;

            }
        }

        /// <summary>
        /// Uses the selected node's position for both collections; with nothing selected the index
        /// is -1 and nothing changes.
        /// </summary>
        private void BT_Remove_Click(object sender, EventArgs e)
        {
            int selectedIndex = treeViewModulesEX.SelectedNode?.Index ?? -1;

            if (selectedIndex >= 0)
            {
                Node n = Parent_form.ModulesTreeModelEX.Nodes[selectedIndex];
                Parent_form.ModulesTreeModelEX.Nodes.Remove(n);
                // Removing the same index from the list keeps entries and nodes matched position
                // by position.
                Poll_Table_EX.RemoveAt(selectedIndex);
                Program.MainForm.TextNotSaved = true;
            }
        }

        /// <summary>
        /// Empties the tree nodes and the table together; Load_Modules_From_File calls it before
        /// reading.
        /// </summary>
        public void Clear_Modules()
        {
            Parent_form.ModulesTreeModelEX.Nodes.Clear();
            Poll_Table_EX.Clear();
            Program.MainForm.TextNotSaved = true;
        }

        private void BT_Clear_Click(object sender, EventArgs e)
        {
            Clear_Modules();
        }

        /// <summary>
        /// Writes a table_ex element with a count attribute and one module_ex child per entry,
        /// numbers as decimal strings; a null list writes count 0 and no children. Loading looks
        /// fields up by element name, so their order inside module_ex can change freely.
        /// </summary>
        public void Save_Modules_To_File(XmlTextWriter writer)
        {
            writer.WriteStartElement("table_ex");
            writer.WriteAttributeString("count", Convert.ToString(Poll_Table_EX?.Count ?? 0));
            for (int i = 0; i < (Poll_Table_EX?.Count ?? 0); i++)
            {
                writer.WriteStartElement("module_ex");
                writer.WriteElementString("file_name", Poll_Table_EX[i].File_Name);
                writer.WriteElementString("module_name", Poll_Table_EX[i].Module_Name);
                writer.WriteElementString("module_mNumber", Convert.ToString(Poll_Table_EX[i].MNumber));

                writer.WriteElementString("address", Convert.ToString(Poll_Table_EX[i].Device_Config.Address));
                writer.WriteElementString("uart_index", Convert.ToString(Poll_Table_EX[i].Device_Config.Uart_Index));
                writer.WriteElementString("m_command", Convert.ToString(Poll_Table_EX[i].Device_Config.M_Command));

                writer.WriteElementString("addr_r", Convert.ToString(Poll_Table_EX[i].Device_Config.Addr_R));
                writer.WriteElementString("addr_w", Convert.ToString(Poll_Table_EX[i].Device_Config.Addr_W));

                writer.WriteElementString("no_swap_r", Convert.ToString(Poll_Table_EX[i].Device_Config.No_Swap_R));
                writer.WriteElementString("no_swap_w", Convert.ToString(Poll_Table_EX[i].Device_Config.No_Swap_W));

                

                writer.WriteElementString("region_r", Convert.ToString(Poll_Table_EX[i].Device_Config.Region_R));
                writer.WriteElementString("region_w", Convert.ToString(Poll_Table_EX[i].Device_Config.Region_W));
               

                writer.WriteElementString("data_type_r", Convert.ToString(Poll_Table_EX[i].Device_Config.Data_Type_R));
                writer.WriteElementString("data_type_w", Convert.ToString(Poll_Table_EX[i].Device_Config.Data_Type_W));

                writer.WriteElementString("nmr_r", Convert.ToString(Poll_Table_EX[i].Device_Config.Nmr_R));
                writer.WriteElementString("nmrb_r", Convert.ToString(Poll_Table_EX[i].Device_Config.Nmrb_R));

                writer.WriteElementString("nmr_w", Convert.ToString(Poll_Table_EX[i].Device_Config.Nmr_W));
                writer.WriteElementString("nmrb_w", Convert.ToString(Poll_Table_EX[i].Device_Config.Nmrb_W));

                writer.WriteElementString("reg_in", Convert.ToString(Poll_Table_EX[i].Device_Config.start_reg_in));
                writer.WriteElementString("reg_out", Convert.ToString(Poll_Table_EX[i].Device_Config.start_reg_out));

                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }


        /// <summary>
        /// Replaces the table with entries read from CALBEDOR/table_ex. Any exception ends reading
        /// silently and keeps the entries already added; a file without table_ex leaves the table
        /// empty.
        /// </summary>
        public void Load_Modules_From_File(XmlDocument document)
        {
            Clear_Modules();

            try
            {
                XmlElement Tab_Ex = document["CALBEDOR"]["table_ex"];
                // The count attribute caps how many child elements are visited, and every child
                // counts, module_ex or not: count 2 with children module_ex, other, module_ex
                // loads only the first.
                int ModuleEXCount = Convert.ToInt32(Tab_Ex.GetAttribute("count"));
                int ModulesCount = 0;
                int i = 0;
                if (ModuleEXCount != 0)
                {
                    foreach (XmlElement module in Tab_Ex)
                    {
                        ++i;
                        if (ModuleEXCount < i) break;
                        if (module.Name == "module_ex")
                        {

                            Poll_Table_EX_C new_module = new Poll_Table_EX_C();
                            new_module.Device_Config = new Device_Config_C();

                            // An element with no text gives an empty name instead of null.
                            new_module.File_Name = module["file_name"].FirstChild?.Value ?? "";

                            new_module.Module_Name = module["module_name"].FirstChild?.Value ?? "";

                            // MNumber falls back to 0 when the element is missing or its text is
                            // not a byte.
                            try
                            { new_module.MNumber = Convert.ToByte(module["module_mNumber"].FirstChild?.Value); }
                            catch
                            { new_module.MNumber = 0; };

                            // Convert.ToByte with a null string returns 0, so an element with no
                            // text reads as 0, while a missing element throws and ends the load.
                            new_module.Device_Config.Address = Convert.ToByte(module["address"].FirstChild?.Value);
                            // Uart_Index falls back to 1 only when the element exists but has no
                            // text.
                            new_module.Device_Config.Uart_Index = Convert.ToByte(module["uart_index"].FirstChild?.Value ?? "1");

                            new_module.Device_Config.M_Command = Convert.ToByte(module["m_command"].FirstChild?.Value);

                            new_module.Device_Config.Addr_R = Convert.ToUInt16(module["addr_r"].FirstChild?.Value);
                            new_module.Device_Config.Data_Type_R = Convert.ToByte(module["data_type_r"].FirstChild?.Value);
                            new_module.Device_Config.Region_R = Convert.ToByte(module["region_r"].FirstChild?.Value ?? "-1");
                            new_module.Device_Config.Nmr_R = Convert.ToByte(module["nmr_r"].FirstChild?.Value);
                            new_module.Device_Config.Nmrb_R = Convert.ToByte(module["nmrb_r"].FirstChild?.Value);
                            new_module.Device_Config.start_reg_in = Convert.ToUInt16(module["reg_in"].FirstChild?.Value);

                            new_module.Device_Config.No_Swap_R = Convert.ToByte(module["no_swap_r"].FirstChild?.Value);

                            new_module.Device_Config.Addr_W = Convert.ToUInt16(module["addr_w"].FirstChild?.Value);
                            new_module.Device_Config.Data_Type_W = Convert.ToByte(module["data_type_w"].FirstChild?.Value);
                            new_module.Device_Config.Region_W = Convert.ToByte(module["region_w"].FirstChild?.Value);
                            new_module.Device_Config.start_reg_out = Convert.ToUInt16(module["reg_out"].FirstChild?.Value);

                            // When nmrb_w is missing or unparsable, Nmrb_W becomes twice Nmr_R:
                            // Nmr_R 4 gives 8.
                            try
                            { new_module.Device_Config.Nmrb_W = Convert.ToByte(module["nmrb_w"].FirstChild?.Value); }
                            catch
                            { new_module.Device_Config.Nmrb_W = (byte)(new_module.Device_Config.Nmr_R * 2); }


                            new_module.Device_Config.Nmr_W = Convert.ToByte(module["nmr_w"].FirstChild?.Value);


                            new_module.Device_Config.No_Swap_W = Convert.ToByte(module["no_swap_w"].FirstChild?.Value);

                            // ModulesCount counts only loaded module_ex entries, so it indexes the
                            // entry just added and is the node's position.
                            Poll_Table_EX.Add(new_module);

                            ushort in_value;

                            // Same display scaling as in BT_Add_Module_Click: DIO registers times
                            // 8.
                            if (Poll_Table_EX[ModulesCount].Device_Config.Region_R == Region_DIO)
                            {
                                in_value = (ushort)(Poll_Table_EX[ModulesCount].Device_Config.start_reg_in * 8);
                            }
                            else
                                in_value = Poll_Table_EX[ModulesCount].Device_Config.start_reg_in;


                            ushort out_value;

                            if (Poll_Table_EX[ModulesCount].Device_Config.Region_W == Region_DIO)
                            {
                                out_value = (ushort)(Poll_Table_EX[ModulesCount].Device_Config.start_reg_out * 8);
                            }
                            else
                                out_value = Poll_Table_EX[ModulesCount].Device_Config.start_reg_out;




                            Node add_node = new ModuleTreeNodeEX(Poll_Table_EX[ModulesCount].Module_Name,
                            Poll_Table_EX[ModulesCount].Device_Config.Address,
                            Poll_Table_EX[ModulesCount].Device_Config.start_reg_out, Poll_Table_EX[ModulesCount].Device_Config.start_reg_in,
                            Poll_Table_EX[ModulesCount].Device_Config.Region_R, Poll_Table_EX[ModulesCount].Device_Config.Region_W,
                            Parent_form, ModulesCount, Poll_Table_EX[ModulesCount].MNumber, Poll_Table_EX[ModulesCount].Device_Config.Uart_Index)
                            {
                                Inputs = Convert.ToInt32(in_value),
                                Outputs = Convert.ToInt32(out_value),
                            };



                            Parent_form.ModulesTreeModelEX.Nodes.Add(add_node);

                            ModulesCount++;
                        }
                    }
                }
            }
            catch { }

            return;
        }

        /// <summary>
        /// Packs one record into 22 bytes: fields at bytes 0–13, then start_reg_in, start_reg_out,
        /// Addr_R and Addr_W copied by BlockCopy in host byte order to bytes 14–21. On a
        /// little-endian host start_reg_in 190 puts 190 at byte 14 and 0 at byte 15.
        /// </summary>
        private byte[] Device_Config_ToByteArray(Device_Config_C dc)
        {
            byte[] buf = new byte[ExPollTable_Size];
            ushort[] f_buf = new ushort[4];

            buf[0] = dc.Address;
            buf[1] = dc.Uart_Index;

            buf[2] = dc.M_Command;

            buf[3] = dc.Region_R;
            buf[4] = dc.Data_Type_R;
            buf[5] = dc.Region_W;
            buf[6] = dc.Data_Type_W;
            buf[7] = dc.Nmr_R;
            buf[8] = dc.Nmrb_R;
            buf[9] = dc.No_Swap_R;

            buf[10] = dc.Nmr_W;
            buf[11] = dc.Nmrb_W;
            buf[12] = dc.No_Swap_W;
            buf[13] = dc.Not_Used;

            f_buf[0] = dc.start_reg_in;
            f_buf[1] = dc.start_reg_out;

            f_buf[2] = dc.Addr_R;
            f_buf[3] = dc.Addr_W;

            Buffer.BlockCopy(f_buf, 0, buf, 14, f_buf.Length * sizeof(ushort));
            return buf;
        }

        /// <summary>
        /// Returns an array whose element 0 is the entry count, followed by 11 ushorts per entry in
        /// list order: 3 entries give 34 elements. Before packing, each entry's read and write
        /// spans may raise Namespace variable counts.
        /// </summary>
        public void pack_table_for_upload(out ushort[] mas_modules)
        {
            List<Device_Config_C> v = [];

            ushort ptr = 0;

            ushort[] count_modbus = new ushort[1];

            int i;

            for (i = 0; i < Poll_Table_EX.Count; ++i)
            {
                // Region 11 and unused regions are skipped. Otherwise pos = start_reg_in + Nmrb_R
                // / size: region 3 (size 2), Nmrb_R 8, start 10 gives pos 14, and a count of 14 or
                // less becomes 15. The flag passed is true for regions above 11.
                if (Poll_Table_EX[i].Device_Config.Region_R != 11 && Poll_Table_EX[i].Device_Config.Region_R != Region_NotUsed)
                {
                    int maxval = Namespace.GetVariableCount((GlobalVarType)Poll_Table_EX[i].Device_Config.Region_R, (Poll_Table_EX[i].Device_Config.Region_R > 11));
                    int rsize = Parent_form.m_ModulesWindowEX.Data_T_Size[Poll_Table_EX[i].Device_Config.Region_R];
                    ushort j = (ushort)(Poll_Table_EX[i].Device_Config.Nmrb_R / rsize);
                    ushort pos = (ushort)(Poll_Table_EX[i].Device_Config.start_reg_in + j);

                    if (pos >= maxval)
                    {
                        Namespace.SetVariableCount((GlobalVarType)Poll_Table_EX[i].Device_Config.Region_R, (Poll_Table_EX[i].Device_Config.Region_R > 11), (ushort)(pos + 1));
                    }


                }

                // Same sizing for the write side, using start_reg_out and Nmrb_W.
                if (Poll_Table_EX[i].Device_Config.Region_W != 11 && Poll_Table_EX[i].Device_Config.Region_W != Region_NotUsed)
                {
                    int maxval = Namespace.GetVariableCount((GlobalVarType)Poll_Table_EX[i].Device_Config.Region_W, (Poll_Table_EX[i].Device_Config.Region_W > 11));
                    int rsize = Parent_form.m_ModulesWindowEX.Data_T_Size[Poll_Table_EX[i].Device_Config.Region_W];
                    ushort j = (ushort)(Poll_Table_EX[i].Device_Config.Nmrb_W / rsize);
                    ushort pos = (ushort)(Poll_Table_EX[i].Device_Config.start_reg_out + j);

                    if (pos >= maxval)
                    {
                        Namespace.SetVariableCount((GlobalVarType)Poll_Table_EX[i].Device_Config.Region_W, (Poll_Table_EX[i].Device_Config.Region_W > 11), (ushort)(pos + 1));
                    }


                }



                // Every entry is packed, including those whose read and write sides were both
                // skipped above.
                v.Add(Poll_Table_EX[i].Device_Config);

                count_modbus[0]++;
            }

            //ExPollTable_Size/sizeof(ushort) - коэффициент получения размера Таблицы опроса
            mas_modules = new ushort[count_modbus[0] * (ExPollTable_Size / sizeof(ushort)) + 1];

            // With no entries the array has one element, left at 0, and the properties window is
            // not refreshed.
            if (count_modbus[0] == 0) return;

            // count_modbus is a one-element array so BlockCopy can copy the count into element 0.
            Buffer.BlockCopy(count_modbus, 0, mas_modules, ptr * sizeof(ushort), sizeof(ushort));

            ptr++;

            for (i = 0; i < v.Count; i++)
            {
                Device_Config_C b = v[i];




                // Each 22-byte record fills exactly 11 ushorts, which is how far ptr advances per
                // entry.
                Buffer.BlockCopy(Device_Config_ToByteArray(b), 0, mas_modules, ptr * sizeof(ushort), ExPollTable_Size);
                ptr += ExPollTable_Size / sizeof(ushort);
            }

            // After variable counts may have grown, the properties window is refreshed through
            // InvokeIfRequired.
            Parent_form.browser.propertiesWindow.InvokeIfRequired(() =>
            {
                Parent_form.browser.propertiesWindow.update_WP();
            });

        


        }

        /// <summary>
        /// Orders entries by module name, then start_reg_in, then start_reg_out, replaces the list
        /// with the sorted copy and rebuilds every node, so node i matches entry i again with its
        /// position renumbered; MNumber values stay as they were.
        /// </summary>
        private void btnSort_Click(object sender, EventArgs e)
        {
            Poll_Table_EX = Poll_Table_EX.OrderBy(x => x.Module_Name)
                .ThenBy(x => x.Device_Config.start_reg_in)
                .ThenBy(x => x.Device_Config.start_reg_out)
                .ToList();

            Parent_form.ModulesTreeModelEX.Nodes.Clear();

            for (int i = 0; i < Poll_Table_EX.Count; i++)
            {
                ushort in_value;

                if (Poll_Table_EX[i].Device_Config.Region_R == Region_DIO)
                {
                    in_value = (ushort)(Poll_Table_EX[i].Device_Config.start_reg_in * 8);
                }
                else
                    in_value = Poll_Table_EX[i].Device_Config.start_reg_in;


                ushort out_value;

                if (Poll_Table_EX[i].Device_Config.Region_W == Region_DIO)
                {
                    out_value = (ushort)(Poll_Table_EX[i].Device_Config.start_reg_out * 8);
                }
                else
                    out_value = Poll_Table_EX[i].Device_Config.start_reg_out;


                Node add_node = new ModuleTreeNodeEX(Poll_Table_EX[i].Module_Name,
                    Poll_Table_EX[i].Device_Config.Address,
            Poll_Table_EX[i].Device_Config.start_reg_out, Poll_Table_EX[i].Device_Config.start_reg_in,
            Poll_Table_EX[i].Device_Config.Region_R, Poll_Table_EX[i].Device_Config.Region_W,
            Parent_form, i, Poll_Table_EX[i].MNumber, Poll_Table_EX[i].Device_Config.Uart_Index)
                {
                    Inputs = Convert.ToInt32(in_value),
                    Outputs = Convert.ToInt32(out_value),
                };



                Parent_form.ModulesTreeModelEX.Nodes.Add(add_node);


            }
        }


        /// <summary>
        /// Opens a ModuleEditor on the selected node's position, passing this form; with no
        /// selection nothing opens.
        /// </summary>
        private void treeViewModulesEX_DoubleClick(object sender, EventArgs e)
        {
            if (((TreeViewAdv)sender).SelectedNode == null) return;

            new ModuleEditor
            {
                Parent_Form = this,
                SelectedModuleIndex = (short)Convert.ToInt16((((TreeViewAdv)sender).SelectedNode.Index))
            }.Show();
        }
    }

}
