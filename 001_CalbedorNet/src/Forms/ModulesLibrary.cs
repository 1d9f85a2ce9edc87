/*
 * Manages a library of Modbus target (.trg) XML files kept in a TargetFiles folder beside the
 * executable, and the set of those modules attached to the current project. The left side edits
 * one file at a time. Create or Edit fills the form, the cb_Command selection decides whether the
 * read panel, the write panel or both are enabled, and Save validates the form and writes the XML.
 * The right side parses library files into Library_Modules, which the List_Modules list box
 * mirrors and which the project persists through Save_LModules_To_File and
 * Load_LModules_From_File. Adding, removing and clearing modules refreshes the parent's modules
 * window, and the refresh button pushes a re-read file's settings into matching exchange-table
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;

namespace Calbedor.Net.Forms;
public class ModulesLibrary : Dock.ToolWindow
{
    /// <summary>
    /// Must be assigned by the owner before any add, remove, clear or refresh handler runs, because
    /// each of them goes through Parent_form.m_ModulesWindowEX.
    /// </summary>
    public MainForm Parent_form;
    /// <summary>
    /// True from Create or Edit until the next Save or Cancel, or until a failed Edit load; the
    /// value is passed straight to Switch_State.
    /// </summary>
    private bool Edit_Mode;
    /// <summary>
    /// Modules attached to the project, kept in step with List_Modules: every path that adds,
    /// removes, clears or loads modules touches both, so each holds the same file names. Lookups
    /// are by File_Name, and the add handlers refuse a name that is already present.
    /// </summary>
    public List<Library_Modules_C> Library_Modules = new();
    /// <summary>
    /// Library folder beside the executable. update_files_list creates it when it is absent, and
    /// every library file name shown in List_Files is joined onto it.
    /// </summary>
    private static string TargetFilesDirectory =
        Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TargetFiles");
    /// <summary>
    /// Modbus function codes in the same order as the cb_Command items, so a stored command index
    /// from 0 to 8 selects its code; for example index 7 gives 0x10.
    /// </summary>
    private static readonly byte[] Modbus_Command = { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x0F, 0x10, 0x17 };

    private System.ComponentModel.IContainer components;
    private TreeColumn treeColumnUart;
    private TreeColumn treeColumnAddress;
    private TreeColumn treeColumnInputs;
    private TreeColumn treeColumnOutputs;
    private TreeColumn treeColumnRange;
    private NodeTextBox nodeRange;
    private NodeIntegerTextBox nodeTB_Uart;
    private NodeIntegerTextBox nodeAddress;
    private NodeIntegerTextBox nodeInputs;
    private NodeIntegerTextBox nodeOutputs;
    private TreeColumn treeColumnModbusC;
    private TreeColumn treeColumnSizeRead;
    private TreeColumn treeColumnSizeWrite;
    private NodeTextBox nodeModbusC;
    private TreeColumn treeColumnArea;
    private NodeTextBox nodeArea;
    private NodeTextBox nodeSizeread;
    private NodeTextBox nodeSizeWrite;
    public TextBox TB_C_Name;
    public Label L_Name;
    public ComboBox cb_Command;
    public Label L_Cod_MB;
    public ComboBox cbB_RegionR;
    public Label L_Range;
    public TextBox TB_NR_R;
    public Label L_RS;
    public Label L_W;
    private ListBox List_Files;
    public TextBox TB_FileName;
    public Label L_FileName;
    public Label L_ListFiles;
    public Button B_Create;
    public Button Bt_Save;
    public Button BT_Import;
    private Panel Panel_R;
    public Label L_Address;
    public TextBox tb_AddressR;
    public Label label5;
    public TextBox TB_NRb_R;
    public Label L_R;
    private Panel Panel_W;
    private CheckBox chB_Li_EN_R;
    public Label L_LE_R;
    public Label L_TD;
    public ComboBox cmB_DataTypeR;
    public Label label8;
    private CheckBox chB_Li_EN_W;
    public Label label3;
    public Label label4;
    public ComboBox cmB_DataTypeW;
    public Label label6;
    public TextBox tb_AddressW;
    public ComboBox cbB_RegionW;
    public Label label7;
    public TextBox TB_NR_W;
    public Button BT_Edit;
    public Button BT_Add_Project;
    private ListBox List_Modules;
    public Button BT_Add_All;
    public Button BT_Clear;
    public Label label1;
    public Button BT_Remove;
    public Label label2;
    public TextBox TB_NRb_W;
    public Button BT_Cancel;
    public Button Update_BT;

    public ModulesLibrary()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Returns true when File_Name is not yet in Library_Modules and false when it already is, so
    /// callers treat true as permission to add. An empty list returns true at once.
    /// </summary>
    private bool Check_Module_In_Project(string File_Name)
    {
        bool ret = true;
        if (Library_Modules.Count == 0)
            return ret;

        for (int i = 0; i < Library_Modules.Count; i++)
        {
            if (Library_Modules[i].File_Name == File_Name)
            {
                return false;
            }
        }
        return ret;
    }

    /// <summary>
    /// Returns false as soon as any exchange-table row in the parent's modules window carries this
    /// file name, and true when none does; single removal is allowed only on true.
    /// </summary>
    private bool Check_Module_Usage_In_Project(string File_Name)
    {
        for (int i = 0; i < Parent_form.m_ModulesWindowEX.Poll_Table_EX.Count; i++)
        {
            if (Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].File_Name == File_Name)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Linear search by file name that returns the first matching position, or -1 when the list is
    /// empty or has no match.
    /// </summary>
    private short Get_Module_Index(string File_Name)
    {
        if (Library_Modules.Count == 0)
            return -1;

        for (short i = 0; i < Library_Modules.Count; i++)
        {
            if (Library_Modules[i].File_Name == File_Name)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Removes the module from Library_Modules only when no exchange-table row uses it. A name not
    /// found in the list still returns true, so the caller also drops it from the list box. When
    /// the module is in use, a message is shown, false is returned and both lists stay unchanged.
    /// </summary>
    private bool Delete_File_From_Project(string File_Name)
    {
        bool ret = true;
        short index = -1;
        if (Check_Module_Usage_In_Project(File_Name))
        {
            index = Get_Module_Index(File_Name);
            if (index != -1)
            {
                Library_Modules.RemoveAt(index);
            }
        }
        else
        {
            MessageBox.Show("Модуль используется в проекте!!!");
            ret = false;
        }
        return ret;
    }
    /// <summary>
    /// Adds the selected library file to the project. A duplicate name stops with a message.
    /// Otherwise Load_File, in project mode, parses the file and appends it to Library_Modules, and
    /// only a successful parse adds the name to List_Modules. The refresh at the end runs on every
    /// path except the duplicate message.
    /// </summary>
    private void BT_Add_Project_Click(object sender, EventArgs e)
    {
        if (List_Files.SelectedIndex >= 0)
        {
            if (!Check_Module_In_Project(List_Files.SelectedItem.ToString()))
            {
                MessageBox.Show("Файл - " + List_Files.SelectedItem.ToString() + " уже есть в проекте!");
                return;
            }
            string trg_FileName = Path.Combine(TargetFilesDirectory, List_Files.SelectedItem?.ToString());
            if (Load_File(trg_FileName, true))
            {
                List_Modules.Items.Add(List_Files.SelectedItem.ToString());
            }
        }
        Parent_form.m_ModulesWindowEX.update_modules();
    }

    /// <summary>
    /// Walks every library file and silently skips names already in the project, so a second press
    /// adds nothing new. Files that fail to parse are skipped as well, and a single refresh follows
    /// the loop.
    /// </summary>
    private void BT_Add_All_Click(object sender, EventArgs e)
    {
        for (int i = 0; i < List_Files.Items.Count; i++)
        {
            if (Check_Module_In_Project(List_Files.Items[i].ToString()))
            {
                string trg_FileName = Path.Combine(TargetFilesDirectory, List_Files.Items[i].ToString());
                if (Load_File(trg_FileName, true))
                {
                    List_Modules.Items.Add(List_Files.Items[i].ToString());
                }
            }
        }
        Parent_form.m_ModulesWindowEX.update_modules();
    }

    /// <summary>
    /// Empties both the list box and Library_Modules; unlike single removal, this path does not
    /// consult the exchange table first.
    /// </summary>
    private void BT_Clear_Click(object sender, EventArgs e)
    {
        List_Modules.Items.Clear();
        Library_Modules.Clear();
        Parent_form.m_ModulesWindowEX.update_modules();
    }

    /// <summary>
    /// The list-box row is removed only after Delete_File_From_Project agrees, and the parent
    /// refresh runs only in that case.
    /// </summary>
    private void BT_Remove_Click(object sender, EventArgs e)
    {
        if (List_Modules.SelectedIndex >= 0)
        {
            if (List_Modules.SelectedItem.ToString() != "")
            {
                if (Delete_File_From_Project(List_Modules.SelectedItem.ToString()) == true)
                {
                    List_Modules.Items.RemoveAt(List_Modules.SelectedIndex);
                    Parent_form.m_ModulesWindowEX.update_modules();
                }
            }
        }
    }

    public void Save_LModules_To_File(XmlTextWriter writer)
    {
        // Writes one modules_ex element whose count attribute holds the number of module_ex
        // children; a null list writes count 0 and no children. The caller owns the writer and its
        // enclosing elements, and Load_LModules_From_File reads this block back from under a
        // CALBEDOR root.
        writer.WriteStartElement("modules_ex");
        writer.WriteAttributeString("count", Convert.ToString(Library_Modules?.Count ?? 0));
        for (int i = 0; i < (Library_Modules?.Count ?? 0); i++)
        {
            writer.WriteStartElement("module_ex");
            writer.WriteElementString("file_name", Library_Modules[i].File_Name);
            writer.WriteElementString("module_name", Library_Modules[i].Module_Name);
            // Numbers are written in signed form, so a missing value stored as -1 is written as
            // "-1" and read back unchanged.
            writer.WriteElementString("m_command", Convert.ToString(Library_Modules[i].M_Command));
            writer.WriteElementString("addr_r", Convert.ToString(Library_Modules[i].Addr_R));
            writer.WriteElementString("addr_w", Convert.ToString(Library_Modules[i].Addr_W));
            // The No_Swap flags hold 0 or 1 and are written as "0" or "1"; the loader accepts "1"
            // as well as "true".
            writer.WriteElementString("no_swap_r", Convert.ToString(Library_Modules[i].No_Swap_R));
            writer.WriteElementString("no_swap_w", Convert.ToString(Library_Modules[i].No_Swap_W));
            writer.WriteElementString("region_r", Convert.ToString(Library_Modules[i].Region_R));
            writer.WriteElementString("region_w", Convert.ToString(Library_Modules[i].Region_W));
            writer.WriteElementString("data_type_r", Convert.ToString(Library_Modules[i].Data_Type_R));
            writer.WriteElementString("data_type_w", Convert.ToString(Library_Modules[i].Data_Type_W));
            writer.WriteElementString("nmr_r", Convert.ToString(Library_Modules[i].Nmr_R));
            writer.WriteElementString("nmrb_r", Convert.ToString(Library_Modules[i].Nmrb_R));
            writer.WriteElementString("nmr_w", Convert.ToString(Library_Modules[i].Nmr_W));
            writer.WriteElementString("nmrb_w", Convert.ToString(Library_Modules[i].Nmrb_W));
            writer.WriteEndElement();
        }
        writer.WriteEndElement();
    }

    /// <summary>
    /// Replaces the project module list from a saved project document. Both lists are cleared
    /// first. A missing modules_ex block, or any error swallowed by the outer catch, therefore
    /// leaves them empty or holding only the modules read before the failure.
    /// </summary>
    public void Load_LModules_From_File(XmlDocument document)
    {
        Library_Modules.Clear();
        List_Modules.Items.Clear();
        try
        {
            XmlElement node = document["CALBEDOR"]["modules_ex"];
            // The count attribute caps how many child elements are visited. With count 2 and three
            // children, the third is skipped because n reaches 3. A count of 0 reads nothing.
            int n_count = Convert.ToInt32(node.GetAttribute("count"));
            int n = 0;
            if (n_count != 0)
            {
                foreach (XmlElement s_node in node)
                {
                    n++;
                    // n is incremented for every child element, whatever its name, before the
                    // module_ex name test.
                    if (n_count < n) break;

                    if (s_node.Name == "module_ex")
                    {
                        // Values are looked up by element name, so element order does not matter.
                        // An empty element has no FirstChild and falls back to -1, or to an empty
                        // name. A missing element throws and ends the whole load.
                        Library_Modules_C Library_Modules_c = new()
                        {
                            File_Name = s_node["file_name"].FirstChild?.Value ?? "",
                            Module_Name = s_node["module_name"].FirstChild?.Value ?? "",

                            // modbus configuration
                            M_Command = Convert.ToSByte(s_node["m_command"].FirstChild?.Value ?? "-1"),
                            Addr_R = Convert.ToInt32(s_node["addr_r"].FirstChild?.Value ?? "-1"),
                            Data_Type_R = Convert.ToSByte(s_node["data_type_r"].FirstChild?.Value ?? "-1"),
                            Region_R = Convert.ToSByte(s_node["region_r"].FirstChild?.Value ?? "-1"),
                            Nmr_R = Convert.ToSByte(s_node["nmr_r"].FirstChild?.Value ?? "-1"),
                            Nmrb_R = Convert.ToSByte(s_node["nmrb_r"].FirstChild?.Value ?? "-1"),
                        };
                        // Accepts "1", as Save_LModules_To_File writes it, or "true"; anything
                        // else, including an empty element, gives 0.
                        if ((s_node["no_swap_r"].FirstChild?.Value ?? "") is "1" or "true")
                            Library_Modules_c.No_Swap_R = 1;
                        else
                            Library_Modules_c.No_Swap_R = 0;
                        

                        Library_Modules_c.Addr_W = Convert.ToInt32(s_node["addr_w"].FirstChild?.Value ?? "-1");
                        Library_Modules_c.Data_Type_W = Convert.ToSByte(s_node["data_type_w"].FirstChild?.Value ?? "-1");
                        Library_Modules_c.Region_W = Convert.ToSByte(s_node["region_w"].FirstChild?.Value ?? "-1");
                        // Only the nmrb_w read has its own catch, so a missing or out-of-range
                        // nmrb_w does not end the load. It falls back to twice Nmr_R cast to
                        // sbyte; for example, Nmr_R 4 gives 8.
                        try
                        {
                            Library_Modules_c.Nmrb_W = Convert.ToSByte(s_node["nmrb_w"].FirstChild?.Value ?? "-1");
                        }
                        catch
                        {
                            Library_Modules_c.Nmrb_W = (sbyte)(Library_Modules_c.Nmr_R * 2);
                        }
                        Library_Modules_c.Nmr_W = Convert.ToSByte(s_node["nmr_w"].FirstChild?.Value ?? "-1");
                        if ((s_node["no_swap_w"].FirstChild?.Value ?? "") is "1" or "true")
                            Library_Modules_c.No_Swap_W = 1;
                        else
                            Library_Modules_c.No_Swap_W = 0;

                        Library_Modules.Add(Library_Modules_c);
                        // The list box shows the stored file name, the same form the add handlers
                        // put there.
                        List_Modules.Items.Add(Library_Modules_c.File_Name);
                    }
                }
            }
        }
        catch { }

    }
    #region Library_Modules_C

    /// <summary>
    /// One module attached to the project, filled from a .trg file by Load_File or Load_Module, or
    /// from the project file by Load_LModules_From_File. The sbyte fields hold combo-box indices or
    /// counts, with -1 standing for an empty or missing value. The _R fields describe the read side
    /// and the _W fields the write side.
    /// </summary>
    public class Library_Modules_C
    {
        public string File_Name;
        public string Module_Name;
        // modbus configuration
        public sbyte M_Command;
        /// <summary>
        /// Index into the region combo box, where 0 is the "---" placeholder; Update_BT_Click
        /// subtracts 1 before writing it to an exchange-table row.
        /// </summary>
        public sbyte Region_R;
        public sbyte Data_Type_R;
        public sbyte Region_W;
        public sbyte Data_Type_W;
        public sbyte Nmr_R;
        public sbyte Nmrb_R;
        /// <summary>
        /// 1 when the file's little-endian box was ticked, otherwise 0.
        /// </summary>
        public sbyte No_Swap_R;
        public sbyte Nmr_W;
        public sbyte Nmrb_W;
        public sbyte No_Swap_W;
        public sbyte Not_Used;
        /// <summary>
        /// Read start address, or -1 when the field was blank; Update_BT_Click copies the read
        /// settings only when this is 0 or more.
        /// </summary>
        public int Addr_R;
        public int Addr_W;
    }
    #endregion

    /// <summary>
    /// Rebuilds List_Files from scratch with the names of .trg files found under
    /// TargetFilesDirectory, including its subfolders. The folder is created first so that GetFiles
    /// has something to search. Only the bare file name is listed, and the handlers later join it
    /// back onto TargetFilesDirectory.
    /// </summary>
    private void update_files_list()
    {
        List_Files.Items.Clear();
        if (!Directory.Exists(TargetFilesDirectory))
        {
            Directory.CreateDirectory(TargetFilesDirectory);
        }
        DirectoryInfo dr_info = new(TargetFilesDirectory);
        Array get_files = dr_info.GetFiles("*.trg", SearchOption.AllDirectories);
        // An enumeration failure stops the listing, keeping whatever names were added so far.
        try
        {
            foreach (FileInfo file in get_files)
            {
                if (Regex.IsMatch(file.Extension, "trg"))
                    List_Files.Items.Add(file.Name);
            }
        }
        catch
        {
            return;
        }
    }

    /// <summary>
    /// Runs when the window loads: it fills the library list and attaches tooltips to the four
    /// project buttons.
    /// </summary>
    private void ModulesWindowEX_Load(object sender, EventArgs e)
    {
        update_files_list();
        ToolTip toolTip = new();
        toolTip.SetToolTip(BT_Add_Project, "Добавить в проект модуль");
        toolTip.SetToolTip(BT_Add_All, "Добавить в проект все модули");
        toolTip.SetToolTip(BT_Remove, "Удалить модуль");
        toolTip.SetToolTip(BT_Clear, "Удалить все модули");
    }

    /// <summary>
    /// Toggles between browsing and editing. true enables the name and command inputs plus Save and
    /// Cancel, and disables Edit, Import and Create, so only one edit can be open at a time; false
    /// does the reverse. The read and write panels are left to cb_Command_SelectedIndexChanged.
    /// </summary>
    private void Switch_State(bool state)
    {
        TB_FileName.Enabled = state;
        TB_C_Name.Enabled = state;
        cb_Command.Enabled = state;

        BT_Edit.Enabled = !state;
        Bt_Save.Enabled = state;
        BT_Cancel.Enabled = state;
        BT_Import.Enabled = !state;
        B_Create.Enabled = !state;
    }

    /// <summary>
    /// Enables or disables the read panel together with its caption. The panel's Enabled state is
    /// what Check_fileds and Load_File test to decide whether the read fields apply.
    /// </summary>
    private void Switch_State_R(bool state)
    {
        Panel_R.Enabled = state;
        L_R.Enabled = state;
    }

    /// <summary>
    /// Write-side counterpart of Switch_State_R, with the same role for Panel_W.
    /// </summary>
    private void Switch_State_W(bool state)
    {
        Panel_W.Enabled = state;
        L_W.Enabled = state;
    }

    /// <summary>
    /// Starts a new file. The placeholder text put into both name boxes is exactly the text
    /// Check_fileds rejects, so Save fails until both are changed. The command combo keeps its
    /// current selection, and with it the current panel states.
    /// </summary>
    private void B_Create_Click(object sender, EventArgs e)
    {
        Edit_Mode = true;
        Switch_State(Edit_Mode);
        TB_FileName.Text = "Нет имени";
        TB_C_Name.Text = "Нет имени";
    }

    /// <summary>
    /// Validates the visible form, painting each bad input red and each good one white, and checks
    /// every field instead of stopping at the first failure. Read fields are checked only when
    /// Panel_R is enabled and write fields only when Panel_W is, so a read-only command such as
    /// index 0 ignores the write side. Numeric boxes only need to parse as Int32, and l_1 is
    /// discarded.
    /// </summary>
    private bool Check_fileds()
    {
        bool ret = true;
        int l_1 = 0;

        if (TB_FileName.Text == "Нет имени" || TB_FileName.Text == "")
        {
            ret = false;
            TB_FileName.BackColor = Color.Red;
        }
        else
        {
            TB_FileName.BackColor = Color.White;
        }

        if (TB_C_Name.Text == "Нет имени" || TB_C_Name.Text == "")
        {
            ret = false;
            TB_C_Name.BackColor = Color.Red;
        }
        else
        {
            TB_C_Name.BackColor = Color.White;
        }

        if (cb_Command.SelectedIndex < 0)
        {
            ret = false;
            cb_Command.BackColor = Color.Red;
        }
        else
            cb_Command.BackColor = Color.White;

        if (Panel_R.Enabled == true)
        {
            if (!Int32.TryParse(tb_AddressR.Text, out l_1))
            {
                ret = false;
                tb_AddressR.BackColor = Color.Red;
            }
            else
                tb_AddressR.BackColor = Color.White;

            if (cmB_DataTypeR.SelectedIndex < 0)
            {
                ret = false;
                cmB_DataTypeR.BackColor = Color.Red;
            }
            else
                cmB_DataTypeR.BackColor = Color.White;

            if (cbB_RegionR.SelectedIndex < 0)
            {
                ret = false;
                cbB_RegionR.BackColor = Color.Red;
            }
            else
                cbB_RegionR.BackColor = Color.White;

            if (!Int32.TryParse(TB_NR_R.Text, out l_1))
            {
                ret = false;
                TB_NR_R.BackColor = Color.Red;
            }
            else
                TB_NR_R.BackColor = Color.White;

            if (!Int32.TryParse(TB_NRb_R.Text, out l_1))
            {
                ret = false;
                TB_NRb_R.BackColor = Color.Red;
            }
            else
                TB_NRb_R.BackColor = Color.White;
        }
        if (Panel_W.Enabled == true)
        {
            if (!Int32.TryParse(tb_AddressW.Text, out l_1))
            {
                ret = false;
                tb_AddressW.BackColor = Color.Red;
            }
            else
                tb_AddressW.BackColor = Color.White;

            if (cmB_DataTypeW.SelectedIndex < 0)
            {
                ret = false;
                cmB_DataTypeW.BackColor = Color.Red;
            }
            else
                cmB_DataTypeW.BackColor = Color.White;

            if (cbB_RegionW.SelectedIndex < 0)
            {
                ret = false;
                cbB_RegionW.BackColor = Color.Red;
            }
            else
                cbB_RegionW.BackColor = Color.White;
            if (!Int32.TryParse(TB_NR_W.Text, out l_1))
            {
                ret = false;
                TB_NR_W.BackColor = Color.Red;
            }
            else
                TB_NR_W.BackColor = Color.White;
        }
        return ret;
    }

    /// <summary>
    /// Keeps the byte count at two bytes per register: typing 5 registers sets the byte box to 10.
    /// Text that does not parse, including an empty box, leaves the byte box as it was, and the
    /// byte box can still be edited by hand afterwards.
    /// </summary>
    private void TB_NR_R_TextChanged(object sender, EventArgs e)
    {
        int n;
        if (int.TryParse(TB_NR_R.Text, out n))
        {
            TB_NRb_R.Text = Convert.ToString(n * 2);
        }
    }

    /// <summary>
    /// The same doubling for the write side; for example, 3 registers give 6 bytes.
    /// </summary>
    private void TB_NR_W_TextChanged(object sender, EventArgs e)
    {
        int n;
        if (int.TryParse(TB_NR_W.Text, out n))
        {
            TB_NRb_W.Text = Convert.ToString(n * 2);
        }
    }

    /// <summary>
    /// Blanks every editor input and unticks both little-endian boxes. Setting cb_Command to -1
    /// fires its change handler only if the index actually changes, which is why callers call
    /// cb_Command_SelectedIndexChanged themselves afterwards.
    /// </summary>
    private void Clear_Fields()
    {
        TB_FileName.Text = "";
        TB_C_Name.Text = "";
        cb_Command.SelectedIndex = -1;

        tb_AddressR.Text = "";
        tb_AddressW.Text = "";

        cmB_DataTypeR.SelectedIndex = -1 ;
        cmB_DataTypeW.SelectedIndex =-1;

        cbB_RegionR.SelectedIndex = -1;
        cbB_RegionW.SelectedIndex = -1;

        TB_NR_R.Text= "";
        TB_NR_W.Text = "";

        TB_NRb_R.Text= "";
        TB_NRb_W.Text = "";

        chB_Li_EN_R.Checked = false;
        chB_Li_EN_W.Checked = false;
    }

    /// <summary>
    /// Enables the panels that match the chosen function code. Indices 0 to 3 (codes 0x01 to 0x04)
    /// enable read only, 4 to 7 (0x05, 0x06, 0x0F, 0x10) write only, 8 (0x17) both, and -1 or
    /// anything else neither. It is also called directly with null arguments to resync the panels
    /// after the fields are cleared.
    /// </summary>
    private void cb_Command_SelectedIndexChanged(object sender, EventArgs e)
    {
        switch (cb_Command.SelectedIndex)
        {
            case 0:
                Switch_State_R(true); Switch_State_W(false);
                break;
            case 1:
                Switch_State_R(true); Switch_State_W(false);
                break;
            case 2:
                Switch_State_R(true); Switch_State_W(false);
                break;
            case 3:
                Switch_State_R(true); Switch_State_W(false);
                break;
            case 4:
                Switch_State_R(false); Switch_State_W(true);
                break;
            case 5:
                Switch_State_R(false); Switch_State_W(true);
                break;
            case 6:
                Switch_State_R(false); Switch_State_W(true);
                break;
            case 7:
                Switch_State_R(false); Switch_State_W(true);
                break;
            case 8:
                Switch_State_R(true); Switch_State_W(true);
                break;
            default:
                Switch_State_R(false); Switch_State_W(false);
                break;
        }
    }

    /// <summary>
    /// Parses a .trg file into a new Library_Modules_C. With Load_To_Project true, the record is
    /// appended to Library_Modules and no control changes; otherwise the record fills the editor.
    /// Any exception is caught and gives false: a read error, a missing element, a number out of
    /// range or an invalid combo index. If that happens while the editor is being filled, some
    /// controls may already hold the file's values.
    /// </summary>
    private bool Load_File(string trg_FileName, bool Load_To_Project = false)
    {
        bool ret = true;
        Library_Modules_C library_Modules_c = new();
        XmlDocument document = new();
        try
        {
            document.LoadXml(File.ReadAllText(trg_FileName));
            // The root must be TRG_FILE with a settings child, the layout that Save_File writes;
            // the element names match Save_File's, including the addres_r and addres_w spellings.
            XmlElement node = document["TRG_FILE"]["settings"];
            library_Modules_c.File_Name = Path.GetFileName(trg_FileName);
            library_Modules_c.Module_Name = node["controller_name"].FirstChild?.Value ?? "";
            library_Modules_c.M_Command = Convert.ToSByte(node["command"].FirstChild?.Value ?? "-1");

            library_Modules_c.Addr_R = Convert.ToInt32(node["addres_r"].FirstChild?.Value ?? "-1");
            library_Modules_c.Data_Type_R = Convert.ToSByte(node["data_type_r"].FirstChild?.Value ?? "-1");
            library_Modules_c.Region_R = Convert.ToSByte(node["region_r"].FirstChild?.Value ?? "-1");
            // An empty element, which Save_File writes for a blank text box, has no FirstChild and
            // reads as -1.
            library_Modules_c.Nmr_R = Convert.ToSByte(node["nr_r"].FirstChild?.Value ?? "-1");
            // The byte count is parsed as Int32 and wrapped into sbyte, so a value above 127
            // survives. For example, 200 is stored as -56, and the editor casts it back to byte to
            // show 200 again.
            library_Modules_c.Nmrb_R = unchecked((sbyte)Convert.ToInt32(node["nrb_r"].FirstChild?.Value ?? "-1"));
            if ((node["li_en_r"].FirstChild?.Value ?? "") == "true")
                library_Modules_c.No_Swap_R = 1;
            else
                library_Modules_c.No_Swap_R = 0;

            library_Modules_c.Addr_W = Convert.ToInt32(node["addres_w"].FirstChild?.Value ?? "-1");
            library_Modules_c.Data_Type_W = Convert.ToSByte(node["data_type_w"].FirstChild?.Value ?? "-1");
            library_Modules_c.Region_W = Convert.ToSByte(node["region_w"].FirstChild?.Value ?? "-1");
            library_Modules_c.Nmr_W = Convert.ToSByte(node["nr_w"].FirstChild?.Value ?? "-1");
            // nrb_w has its own catch, so a missing element or a value above 127 gives -1 instead
            // of failing the whole load.
            try
            {
                library_Modules_c.Nmrb_W = Convert.ToSByte(node["nrb_w"].FirstChild?.Value ?? "-1");
            }
            catch
            {
                library_Modules_c.Nmrb_W = -1;
            }
            if ((node["li_en_w"].FirstChild?.Value ?? "") == "true")
                library_Modules_c.No_Swap_W = 1;
            else
                library_Modules_c.No_Swap_W = 0;

            // Appending is the last step, so a failed parse never leaves a partial record in the
            // project list.
            if (Load_To_Project == true)
            {
                Library_Modules.Add(library_Modules_c);
            }
            else
            {
                TB_FileName.Enabled = true;
                TB_C_Name.Enabled = true;
                cb_Command.Enabled = true;
                TB_C_Name.Text = library_Modules_c.Module_Name;
                TB_FileName.Text = Path.GetFileNameWithoutExtension(trg_FileName);
                // Setting the command index raises cb_Command_SelectedIndexChanged, which enables
                // the panels, and the Panel_R and Panel_W tests below depend on that having run
                // first. A stored -1 clears the selection and disables both panels, so no read or
                // write values are shown.
                cb_Command.SelectedIndex = library_Modules_c.M_Command;

                if (Panel_R.Enabled == true)
                {
                    // -1 means the address was blank in the file, so it shows as an empty box.
                    if (library_Modules_c.Addr_R >= 0)
                        tb_AddressR.Text = Convert.ToString(library_Modules_c.Addr_R);
                    else
                        tb_AddressR.Text = "";

                    cmB_DataTypeR.SelectedIndex = library_Modules_c.Data_Type_R;
                    cbB_RegionR.SelectedIndex = library_Modules_c.Region_R;

                    if (library_Modules_c.Nmr_R > 0)
                        TB_NR_R.Text = Convert.ToString(library_Modules_c.Nmr_R);
                    else
                        TB_NR_R.Text = "";

                    // Assigned after TB_NR_R, whose TextChanged handler has just overwritten this
                    // box with twice the register count, so the file's own value wins; both 0 and
                    // -1 show as empty.
                    if (library_Modules_c.Nmrb_R != 0 && library_Modules_c.Nmrb_R != -1)
                        TB_NRb_R.Text = Convert.ToString((byte)library_Modules_c.Nmrb_R);
                    else
                        TB_NRb_R.Text = "";

                    if (library_Modules_c.No_Swap_R == 1)
                        chB_Li_EN_R.Checked = true;
                    else
                        chB_Li_EN_R.Checked = false;

                }
                if (Panel_W.Enabled == true)
                {
                    if (library_Modules_c.Addr_W >= 0)
                        tb_AddressW.Text = Convert.ToString(library_Modules_c.Addr_W);
                    else
                        tb_AddressW.Text = "";

                    cmB_DataTypeW.SelectedIndex = library_Modules_c.Data_Type_W;
                    cbB_RegionW.SelectedIndex = library_Modules_c.Region_W;

                    if (library_Modules_c.Nmr_W > 0)
                        TB_NR_W.Text = Convert.ToString(library_Modules_c.Nmr_W);
                    else
                        TB_NR_W.Text = "";

                    // Write bytes are shown only when positive, since a value that could not be
                    // read became -1 above.
                    if (library_Modules_c.Nmrb_W > 0)
                        TB_NRb_W.Text = Convert.ToString(library_Modules_c.Nmrb_W);
                    else
                        TB_NRb_W.Text = "";

                    if (library_Modules_c.No_Swap_W == 1)
                        chB_Li_EN_W.Checked = true;
                    else
                        chB_Li_EN_W.Checked = false;
                }
            }
        }
        catch
        {
            ret = false;
        }
        return ret;
    }

    /// <summary>
    /// Opens the selected library file for editing. Edit mode is switched on before loading, so if
    /// Load_File fails the form is reset: fields cleared, panels resynced, the library list reread
    /// and the error shown.
    /// </summary>
    private void BT_Edit_Click(object sender, EventArgs e)
    {
        if (List_Files.SelectedIndex < 0)
        {
            return;
        }
        string trg_FileName = Path.Combine(TargetFilesDirectory, List_Files.SelectedItem?.ToString());
        Edit_Mode = true;
        Switch_State(Edit_Mode);

        if (!Load_File(trg_FileName, false))
        {
            Edit_Mode = false;
            Clear_Fields();
            cb_Command_SelectedIndexChanged(null, null);
            Switch_State(Edit_Mode);
            update_files_list();
            Switch_State(Edit_Mode);

            MessageBox.Show("Ошибка чтения файла!");
        }
    }

    /// <summary>
    /// Writes the editor's current contents as a .trg document with TRG_FILE and settings elements.
    /// Combo boxes are stored as their selected index, -1 when nothing is selected, and text boxes
    /// as typed. A blank box therefore becomes an empty element that Load_File reads back as -1.
    /// Both panels are written whether or not they are enabled.
    /// </summary>
    private void Save_File(string trg_FileName)
    {
        using (XmlTextWriter writer = new(trg_FileName, System.Text.Encoding.UTF8))
        {
            writer.Formatting = Formatting.Indented;
            writer.Indentation = 1;
            writer.IndentChar = '\t';
            writer.WriteStartDocument();
            writer.WriteStartElement("TRG_FILE");
            writer.WriteStartElement("settings");

            writer.WriteElementString("controller_name", Convert.ToString(TB_C_Name.Text));
            writer.WriteElementString("command", Convert.ToString(cb_Command.SelectedIndex));

            writer.WriteElementString("addres_r", Convert.ToString(tb_AddressR.Text));
            writer.WriteElementString("addres_w", Convert.ToString(tb_AddressW.Text));

            writer.WriteElementString("data_type_r", Convert.ToString(cmB_DataTypeR.SelectedIndex));
            writer.WriteElementString("data_type_w", Convert.ToString(cmB_DataTypeW.SelectedIndex));

            writer.WriteElementString("region_r", Convert.ToString(cbB_RegionR.SelectedIndex));
            writer.WriteElementString("region_w", Convert.ToString(cbB_RegionW.SelectedIndex));

            writer.WriteElementString("nr_r", Convert.ToString(TB_NR_R.Text));
            writer.WriteElementString("nr_w", Convert.ToString(TB_NR_W.Text));

            writer.WriteElementString("nrb_r", Convert.ToString(TB_NRb_R.Text));
            writer.WriteElementString("nrb_w", Convert.ToString(TB_NRb_W.Text));

            // The little-endian boxes are saved as "true" or "false"; Load_File treats only "true"
            // as ticked.
            if (chB_Li_EN_R.Checked)
                writer.WriteElementString("li_en_r", "true");
            else
                writer.WriteElementString("li_en_r", "false");

            if (chB_Li_EN_W.Checked)
                writer.WriteElementString("li_en_w", "true");
            else
                writer.WriteElementString("li_en_w", "false");

            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.Close();
        }
    }

    /// <summary>
    /// Validates the form, builds the path from TB_FileName plus .trg inside the library folder,
    /// and asks before replacing an existing file; answering No leaves edit mode open. After
    /// writing, the form is cleared, the panels resynced, the library list reread and edit mode
    /// ended.
    /// </summary>
    private void Bt_Save_Click(object sender, EventArgs e)
    {
        if (Check_fileds() == false)
        {
            MessageBox.Show("Проверь правильность заполнения полей!!!");
            return;
        }
        string trg_FileName = Path.Combine(TargetFilesDirectory, TB_FileName.Text + ".trg");
        if (File.Exists(trg_FileName))
        {
            if (MessageBox.Show("Файл уже существует. Перезаписать?", Text, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                File.Delete(trg_FileName);
            }
            else
                return;
        }
        Save_File(trg_FileName);
        Clear_Fields();
        cb_Command_SelectedIndexChanged(null, null);
        update_files_list();
        Edit_Mode = false;
        Switch_State(Edit_Mode);
    }

    private void BT_Cancel_Click(object sender, EventArgs e)
    {
        Clear_Fields();
        cb_Command_SelectedIndexChanged(null, null);
        Edit_Mode = false;
        Switch_State(Edit_Mode);
    }

    /// <summary>
    /// Copies a chosen .trg file into the library folder under the same name, asking before
    /// replacing an existing copy, then refreshes the library list.
    /// </summary>
    private void BT_Import_Click(object sender, EventArgs e)
    {
        OpenFileDialog MyDialog = new();
        string fileName = "";
        MyDialog.Filter = "Target File Name (*.trg)|*.trg";
        MyDialog.Title = "Импорт Target файла";
        MyDialog.InitialDirectory = AppDomain.CurrentDomain.BaseDirectory;
        if (MyDialog.ShowDialog() == DialogResult.Cancel) return;
        fileName = Path.GetFileName(MyDialog.FileName);
        string trg_FileName = Path.Combine(TargetFilesDirectory, fileName);
        // Picking the file that already is the library copy returns early. Otherwise the overwrite
        // prompt would delete it before File.Copy could read it. The full paths are compared
        // ignoring case.
        if (string.Equals(Path.GetFullPath(MyDialog.FileName), Path.GetFullPath(trg_FileName), StringComparison.OrdinalIgnoreCase)) return;
        if (File.Exists(trg_FileName))
        {
            if (MessageBox.Show("Файл уже существует. Перезаписать?", Text, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                File.Delete(trg_FileName);
            }
            else
                return;
        }
        File.Copy(MyDialog.FileName, trg_FileName, true);
        update_files_list();
    }

    /// <summary>
    /// Parses a .trg file with the same element rules as Load_File, but only returns the record and
    /// touches no controls or lists; a failure inside the try returns null.
    /// </summary>
    private Library_Modules_C Load_Module(string trg_FileName)
    {
        Library_Modules_C library_Modules_c = new();
        XmlDocument document = new();
        document.LoadXml(File.ReadAllText(trg_FileName));
        try
        {
            XmlElement node = document["TRG_FILE"]["settings"];
            library_Modules_c.File_Name = Path.GetFileName(trg_FileName);
            library_Modules_c.Module_Name = node["controller_name"].FirstChild?.Value ?? "";
            library_Modules_c.M_Command = Convert.ToSByte(node["command"].FirstChild?.Value ?? "-1");

            library_Modules_c.Addr_R = Convert.ToInt32(node["addres_r"].FirstChild?.Value ?? "-1");
            library_Modules_c.Data_Type_R = Convert.ToSByte(node["data_type_r"].FirstChild?.Value ?? "-1");
            library_Modules_c.Region_R = Convert.ToSByte(node["region_r"].FirstChild?.Value ?? "-1");
            library_Modules_c.Nmr_R = Convert.ToSByte(node["nr_r"].FirstChild?.Value ?? "-1");
            library_Modules_c.Nmrb_R = unchecked((sbyte)Convert.ToInt32(node["nrb_r"].FirstChild?.Value ?? "-1"));
            if ((node["li_en_r"].FirstChild?.Value ?? "") == "true")
                library_Modules_c.No_Swap_R = 1;
            else
                library_Modules_c.No_Swap_R = 0;

            library_Modules_c.Addr_W = Convert.ToInt32(node["addres_w"].FirstChild?.Value ?? "-1");
            library_Modules_c.Data_Type_W = Convert.ToSByte(node["data_type_w"].FirstChild?.Value ?? "-1");
            library_Modules_c.Region_W = Convert.ToSByte(node["region_w"].FirstChild?.Value ?? "-1");
            library_Modules_c.Nmr_W = Convert.ToSByte(node["nr_w"].FirstChild?.Value ?? "-1");
            try
            {
                library_Modules_c.Nmrb_W = Convert.ToSByte(node["nrb_w"].FirstChild?.Value ?? "-1");
            }
            catch
            {
                library_Modules_c.Nmrb_W = -1;
            }
            if ((node["li_en_w"].FirstChild?.Value ?? "") == "true")
                library_Modules_c.No_Swap_W = 1;
            else
                library_Modules_c.No_Swap_W = 0;

        }
        catch
        {
            return null;
        }
        return library_Modules_c;
    }

    /// <summary>
    /// Refreshes a project module from its library file and pushes the new settings into the
    /// exchange table. After a Yes answer, the file is re-read with Load_Module. The module must
    /// already be in the project, and its read must succeed; otherwise a message is shown and
    /// nothing changes.
    /// </summary>
    private void Update_BT_Click(object sender, EventArgs e)
    {
        if (List_Files.SelectedIndex >= 0)
        {
            if (MessageBox.Show("Обновить модуль - " + List_Files.SelectedItem.ToString(), Text, MessageBoxButtons.YesNo) == DialogResult.No) return;
            
            Library_Modules_C library_Modules_c;
            string trg_FileName = Path.Combine(TargetFilesDirectory, List_Files.SelectedItem?.ToString());
            library_Modules_c = Load_Module(trg_FileName);
            
            short index = Get_Module_Index(List_Files.SelectedItem.ToString());
            if (index != -1 && library_Modules_c != null)
            {
                Library_Modules[index] = library_Modules_c;
            }
            else
            {
                MessageBox.Show("Файл - " + List_Files.SelectedItem.ToString() + " отсутствует в проекте!");
                return;
            }
            // Rows are matched on both Module_Name and File_Name, using the freshly read name, so
            // rows still carrying a previous controller name are not updated. count tallies every
            // matched row, even one where neither side was copied.
            short count = 0;
            for (int i = 0; i < Parent_form.m_ModulesWindowEX.Poll_Table_EX.Count; i++)
            {
                if (Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Module_Name == Library_Modules[index].Module_Name &&
                    Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].File_Name == Library_Modules[index].File_Name)
                {
                    // Read settings are copied only when the file has a read address. Region and
                    // data type drop by 1 because index 0 in their combo boxes is the "---"
                    // placeholder: region 3 ("RAM  Short") becomes 2. The command index becomes
                    // its code through Modbus_Command; for example, index 2 gives 0x03.
                    if (Library_Modules[index].Addr_R >= 0)
                    {
                        Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.Addr_R = (UInt16)Library_Modules[index].Addr_R;
                        Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.Nmr_R = (Byte)Library_Modules[index].Nmr_R;
                        Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.Nmrb_R = (Byte)Library_Modules[index].Nmrb_R;
                        Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.Region_R = (Byte)(Library_Modules[index].Region_R - 1);
                        Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.Data_Type_R = (Byte)(Library_Modules[index].Data_Type_R - 1);
                        Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.M_Command = Modbus_Command[Library_Modules[index].M_Command];
                        Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.No_Swap_R = (Byte)Library_Modules[index].No_Swap_R;
                    }
                    // Write settings follow the same rules when there is a write address. For
                    // command index 8, both blocks run and both set the same code.
                    if (Library_Modules[index].Addr_W >= 0)
                    {
                        Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.Addr_W = (UInt16)Library_Modules[index].Addr_W;
                        Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.Nmr_W = (Byte)Library_Modules[index].Nmr_W;
                        Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.Nmrb_W = (Byte)Library_Modules[index].Nmrb_W;
                        Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.Region_W = (Byte)(Library_Modules[index].Region_W - 1);
                        Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.Data_Type_W = (Byte)(Library_Modules[index].Data_Type_W - 1);
                        Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.M_Command = Modbus_Command[Library_Modules[index].M_Command];
                        Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.No_Swap_W = (Byte)Library_Modules[index].No_Swap_W;
                    }
                    count++;
                }
            }
            MessageBox.Show("Оновлено  " + count.ToString() + " записей в таблице обмена");
        }
    }

    /// <summary>
    /// Standard form disposal: it releases the component container when disposing explicitly, then
    /// lets the base window clean up.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer-built layout. The item order in each combo box defines the stored indices:
    /// cb_Command follows Modbus_Command, and in the data-type and region lists index 0 is the
    /// "---" placeholder. The editor inputs, Save and Cancel start disabled, as Switch_State(false)
    /// would leave them. Both panels start disabled, as with no command chosen. The Load event is
    /// wired to ModulesWindowEX_Load.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModulesLibrary));
        treeColumnUart = new TreeColumn();
        treeColumnAddress = new TreeColumn();
        treeColumnInputs = new TreeColumn();
        treeColumnOutputs = new TreeColumn();
        treeColumnRange = new TreeColumn();
        nodeTB_Uart = new NodeIntegerTextBox();
        nodeAddress = new NodeIntegerTextBox();
        nodeInputs = new NodeIntegerTextBox();
        nodeOutputs = new NodeIntegerTextBox();
        nodeRange = new NodeTextBox();
        treeColumnModbusC = new TreeColumn();
        treeColumnArea = new TreeColumn();
        treeColumnSizeRead = new TreeColumn();
        treeColumnSizeWrite = new TreeColumn();
        nodeModbusC = new NodeTextBox();
        nodeArea = new NodeTextBox();
        nodeSizeread = new NodeTextBox();
        nodeSizeWrite = new NodeTextBox();
        BT_Cancel = new Button();
        BT_Remove = new Button();
        label1 = new Label();
        BT_Clear = new Button();
        BT_Add_All = new Button();
        List_Modules = new ListBox();
        BT_Add_Project = new Button();
        BT_Edit = new Button();
        Panel_W = new Panel();
        label2 = new Label();
        TB_NRb_W = new TextBox();
        label8 = new Label();
        chB_Li_EN_W = new CheckBox();
        label3 = new Label();
        label4 = new Label();
        cmB_DataTypeW = new ComboBox();
        label6 = new Label();
        tb_AddressW = new TextBox();
        cbB_RegionW = new ComboBox();
        label7 = new Label();
        TB_NR_W = new TextBox();
        L_R = new Label();
        Panel_R = new Panel();
        chB_Li_EN_R = new CheckBox();
        L_LE_R = new Label();
        L_TD = new Label();
        cmB_DataTypeR = new ComboBox();
        L_Address = new Label();
        tb_AddressR = new TextBox();
        label5 = new Label();
        TB_NRb_R = new TextBox();
        L_Range = new Label();
        cbB_RegionR = new ComboBox();
        L_RS = new Label();
        TB_NR_R = new TextBox();
        BT_Import = new Button();
        Bt_Save = new Button();
        B_Create = new Button();
        L_ListFiles = new Label();
        TB_FileName = new TextBox();
        L_FileName = new Label();
        List_Files = new ListBox();
        L_W = new Label();
        cb_Command = new ComboBox();
        L_Cod_MB = new Label();
        TB_C_Name = new TextBox();
        L_Name = new Label();
        Update_BT = new Button();
        Panel_W.SuspendLayout();
        Panel_R.SuspendLayout();
        SuspendLayout();
        // 
        // treeColumnUart
        // 
        treeColumnUart.Header = "Uart";
        treeColumnUart.SortOrder = SortOrder.None;
        treeColumnUart.TooltipText = null;
        treeColumnUart.Width = 40;
        // 
        // treeColumnAddress
        // 
        treeColumnAddress.Header = "Адрес";
        treeColumnAddress.SortOrder = SortOrder.None;
        treeColumnAddress.TooltipText = null;
        // 
        // treeColumnInputs
        // 
        treeColumnInputs.Header = "Входы";
        treeColumnInputs.SortOrder = SortOrder.None;
        treeColumnInputs.TooltipText = null;
        treeColumnInputs.Width = 150;
        // 
        // treeColumnOutputs
        // 
        treeColumnOutputs.Header = "Выходы";
        treeColumnOutputs.SortOrder = SortOrder.None;
        treeColumnOutputs.TooltipText = null;
        treeColumnOutputs.Width = 120;
        // 
        // treeColumnRange
        // 
        treeColumnRange.Header = "Диапазон";
        treeColumnRange.SortOrder = SortOrder.None;
        treeColumnRange.TooltipText = null;
        treeColumnRange.Width = 200;
        // 
        // nodeTB_Uart
        // 
        nodeTB_Uart.DataPropertyName = "Uart";
        nodeTB_Uart.IncrementalSearchEnabled = true;
        nodeTB_Uart.LeftMargin = 3;
        nodeTB_Uart.ParentColumn = treeColumnUart;
        // 
        // nodeAddress
        // 
        nodeAddress.DataPropertyName = "Address";
        nodeAddress.IncrementalSearchEnabled = true;
        nodeAddress.LeftMargin = 3;
        nodeAddress.ParentColumn = treeColumnAddress;
        // 
        // nodeInputs
        // 
        nodeInputs.DataPropertyName = "Inputs";
        nodeInputs.IncrementalSearchEnabled = true;
        nodeInputs.LeftMargin = 3;
        nodeInputs.ParentColumn = treeColumnInputs;
        // 
        // nodeOutputs
        // 
        nodeOutputs.DataPropertyName = "Outputs";
        nodeOutputs.IncrementalSearchEnabled = true;
        nodeOutputs.LeftMargin = 3;
        nodeOutputs.ParentColumn = treeColumnOutputs;
        // 
        // nodeRange
        // 
        nodeRange.DataPropertyName = "Range";
        nodeRange.IncrementalSearchEnabled = true;
        nodeRange.LeftMargin = 3;
        nodeRange.ParentColumn = treeColumnRange;
        // 
        // treeColumnModbusC
        // 
        treeColumnModbusC.Header = "Код функции";
        treeColumnModbusC.SortOrder = SortOrder.None;
        treeColumnModbusC.TooltipText = null;
        treeColumnModbusC.Width = 300;
        // 
        // treeColumnArea
        // 
        treeColumnArea.Header = "Область";
        treeColumnArea.SortOrder = SortOrder.None;
        treeColumnArea.TooltipText = null;
        treeColumnArea.Width = 70;
        // 
        // treeColumnSizeRead
        // 
        treeColumnSizeRead.Header = "Размер Чтение";
        treeColumnSizeRead.SortOrder = SortOrder.None;
        treeColumnSizeRead.TooltipText = null;
        treeColumnSizeRead.Width = 120;
        // 
        // treeColumnSizeWrite
        // 
        treeColumnSizeWrite.Header = "Размер Запись";
        treeColumnSizeWrite.SortOrder = SortOrder.None;
        treeColumnSizeWrite.TooltipText = null;
        treeColumnSizeWrite.Width = 120;
        // 
        // nodeModbusC
        // 
        nodeModbusC.DataPropertyName = "Text";
        nodeModbusC.IncrementalSearchEnabled = true;
        nodeModbusC.LeftMargin = 3;
        nodeModbusC.ParentColumn = treeColumnModbusC;
        // 
        // nodeArea
        // 
        nodeArea.IncrementalSearchEnabled = true;
        nodeArea.LeftMargin = 3;
        nodeArea.ParentColumn = treeColumnArea;
        // 
        // nodeSizeread
        // 
        nodeSizeread.IncrementalSearchEnabled = true;
        nodeSizeread.LeftMargin = 3;
        nodeSizeread.ParentColumn = treeColumnSizeRead;
        // 
        // nodeSizeWrite
        // 
        nodeSizeWrite.IncrementalSearchEnabled = true;
        nodeSizeWrite.LeftMargin = 3;
        nodeSizeWrite.ParentColumn = treeColumnSizeWrite;
        // 
        // BT_Cancel
        // 
        BT_Cancel.Enabled = false;
        BT_Cancel.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point);
        BT_Cancel.Location = new Point(342, 565);
        BT_Cancel.Name = "BT_Cancel";
        BT_Cancel.Size = new Size(106, 29);
        BT_Cancel.TabIndex = 91;
        BT_Cancel.Text = "Отменить";
        BT_Cancel.UseVisualStyleBackColor = true;
        BT_Cancel.Click += new EventHandler(BT_Cancel_Click);
        // 
        // BT_Remove
        // 
        BT_Remove.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point);
        BT_Remove.Location = new Point(936, 246);
        BT_Remove.Name = "BT_Remove";
        BT_Remove.Size = new Size(41, 29);
        BT_Remove.TabIndex = 90;
        BT_Remove.Text = "x";
        BT_Remove.UseVisualStyleBackColor = true;
        BT_Remove.Click += new EventHandler(BT_Remove_Click);
        // 
        // label1
        // 
        label1.AutoSize = true;
        label1.Font = new Font("Courier New", 12F, FontStyle.Bold, GraphicsUnit.Point);
        label1.Location = new Point(980, 19);
        label1.Name = "label1";
        label1.Size = new Size(68, 18);
        label1.TabIndex = 89;
        label1.Text = "Проект";
        // 
        // BT_Clear
        // 
        BT_Clear.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point);
        BT_Clear.Location = new Point(936, 284);
        BT_Clear.Name = "BT_Clear";
        BT_Clear.Size = new Size(41, 29);
        BT_Clear.TabIndex = 88;
        BT_Clear.Text = "<>";
        BT_Clear.UseVisualStyleBackColor = true;
        BT_Clear.Click += new EventHandler(BT_Clear_Click);
        // 
        // BT_Add_All
        // 
        BT_Add_All.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point);
        BT_Add_All.Location = new Point(936, 208);
        BT_Add_All.Name = "BT_Add_All";
        BT_Add_All.Size = new Size(41, 29);
        BT_Add_All.TabIndex = 87;
        BT_Add_All.Text = ">>";
        BT_Add_All.UseVisualStyleBackColor = true;
        BT_Add_All.Click += new EventHandler(BT_Add_All_Click);
        // 
        // List_Modules
        // 
        List_Modules.FormattingEnabled = true;
        List_Modules.ItemHeight = 15;
        List_Modules.Location = new Point(983, 46);
        List_Modules.Name = "List_Modules";
        List_Modules.Size = new Size(189, 499);
        List_Modules.TabIndex = 86;
        // 
        // BT_Add_Project
        // 
        BT_Add_Project.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point);
        BT_Add_Project.Location = new Point(936, 170);
        BT_Add_Project.Name = "BT_Add_Project";
        BT_Add_Project.Size = new Size(41, 29);
        BT_Add_Project.TabIndex = 85;
        BT_Add_Project.Text = ">";
        BT_Add_Project.UseVisualStyleBackColor = true;
        BT_Add_Project.Click += new EventHandler(BT_Add_Project_Click);
        // 
        // BT_Edit
        // 
        BT_Edit.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point);
        BT_Edit.Location = new Point(193, 565);
        BT_Edit.Name = "BT_Edit";
        BT_Edit.Size = new Size(136, 29);
        BT_Edit.TabIndex = 84;
        BT_Edit.Text = "Редактировать";
        BT_Edit.UseVisualStyleBackColor = true;
        BT_Edit.Click += new EventHandler(BT_Edit_Click);
        // 
        // Panel_W
        // 
        Panel_W.BorderStyle = BorderStyle.FixedSingle;
        Panel_W.Controls.Add(label2);
        Panel_W.Controls.Add(TB_NRb_W);
        Panel_W.Controls.Add(label8);
        Panel_W.Controls.Add(chB_Li_EN_W);
        Panel_W.Controls.Add(label3);
        Panel_W.Controls.Add(label4);
        Panel_W.Controls.Add(cmB_DataTypeW);
        Panel_W.Controls.Add(label6);
        Panel_W.Controls.Add(tb_AddressW);
        Panel_W.Controls.Add(cbB_RegionW);
        Panel_W.Controls.Add(label7);
        Panel_W.Controls.Add(TB_NR_W);
        Panel_W.Enabled = false;
        Panel_W.Location = new Point(28, 362);
        Panel_W.Name = "Panel_W";
        Panel_W.Size = new Size(688, 197);
        Panel_W.TabIndex = 83;
        // 
        // label2
        // 
        label2.AutoSize = true;
        label2.Font = new Font("Courier New", 12F, FontStyle.Bold, GraphicsUnit.Point);
        label2.Location = new Point(8, 145);
        label2.Name = "label2";
        label2.Size = new Size(98, 18);
        label2.TabIndex = 86;
        label2.Text = "Кол. байт";
        // 
        // TB_NRb_W
        // 
        TB_NRb_W.Font = new Font("Courier New", 12F, FontStyle.Bold, GraphicsUnit.Point);
        TB_NRb_W.Location = new Point(211, 140);
        TB_NRb_W.Name = "TB_NRb_W";
        TB_NRb_W.Size = new Size(47, 26);
        TB_NRb_W.TabIndex = 87;
        TB_NRb_W.TextAlign = HorizontalAlignment.Center;
        // 
        // label8
        // 
        label8.AutoSize = true;
        label8.Font = new Font("Courier New", 12F, FontStyle.Bold, GraphicsUnit.Point);
        label8.Location = new Point(8, 79);
        label8.Name = "label8";
        label8.Size = new Size(148, 18);
        label8.TabIndex = 85;
        label8.Text = "Область данных";
        // 
        // chB_Li_EN_W
        // 
        chB_Li_EN_W.AutoSize = true;
        chB_Li_EN_W.Location = new Point(211, 172);
        chB_Li_EN_W.Name = "chB_Li_EN_W";
        chB_Li_EN_W.Size = new Size(15, 14);
        chB_Li_EN_W.TabIndex = 84;
        chB_Li_EN_W.UseVisualStyleBackColor = true;
        // 
        // label3
        // 
        label3.AutoSize = true;
        label3.Font = new Font("Courier New", 12F, FontStyle.Bold, GraphicsUnit.Point);
        label3.Location = new Point(8, 173);
        label3.Name = "label3";
        label3.Size = new Size(188, 18);
        label3.TabIndex = 83;
        label3.Text = "Вкл. Little-endian";
        // 
        // label4
        // 
        label4.AutoSize = true;
        label4.Font = new Font("Courier New", 12F, FontStyle.Bold, GraphicsUnit.Point);
        label4.Location = new Point(8, 48);
        label4.Name = "label4";
        label4.Size = new Size(108, 18);
        label4.TabIndex = 81;
        label4.Text = "Тип данных";
        // 
        // cmB_DataTypeW
        // 
        cmB_DataTypeW.DropDownWidth = 450;
        cmB_DataTypeW.Font = new Font("Courier New", 12F, FontStyle.Bold, GraphicsUnit.Point);
        cmB_DataTypeW.FormattingEnabled = true;
        cmB_DataTypeW.Items.AddRange(new object[] {
            "---", "Char", "UChar", "Short", "UShort", "Int", "UInt", "Long", "ULong", "Float", "Double", "Register"});
        cmB_DataTypeW.Location = new Point(211, 40);
        cmB_DataTypeW.Name = "cmB_DataTypeW";
        cmB_DataTypeW.Size = new Size(472, 26);
        cmB_DataTypeW.TabIndex = 82;
        // 
        // label6
        // 
        label6.AutoSize = true;
        label6.Font = new Font("Courier New", 12F, FontStyle.Bold, GraphicsUnit.Point);
        label6.Location = new Point(8, 16);
        label6.Name = "label6";
        label6.Size = new Size(58, 18);
        label6.TabIndex = 79;
        label6.Text = "Адрес";
        // 
        // tb_AddressW
        // 
        tb_AddressW.Font = new Font("Courier New", 12F, FontStyle.Bold, GraphicsUnit.Point);
        tb_AddressW.Location = new Point(211, 8);
        tb_AddressW.Name = "tb_AddressW";
        tb_AddressW.Size = new Size(81, 26);
        tb_AddressW.TabIndex = 80;
        tb_AddressW.TextAlign = HorizontalAlignment.Center;
        // 
        // cbB_RegionW
        // 
        cbB_RegionW.DropDownWidth = 450;
        cbB_RegionW.Font = new Font("Courier New", 12F, FontStyle.Bold, GraphicsUnit.Point);
        cbB_RegionW.FormattingEnabled = true;
        cbB_RegionW.Items.AddRange(new object[] {
            "---", "RAM  Char", "RAM  UChar", "RAM  Short", "RAM  UShort", "RAM  Int", "RAM  UInt", "RAM  Long", "RAM  ULong", "RAM  Float", "RAM  Double", "RAM  Register",
            "FRAM  Char", "FRAM UChar", "FRAM Short", "FRAM UShort", "FRAM Int", "FRAM UInt", "FRAM Long", "FRAM ULong", "FRAM Float", "FRAM Double"});
        cbB_RegionW.Location = new Point(211, 73);
        cbB_RegionW.Name = "cbB_RegionW";
        cbB_RegionW.Size = new Size(472, 26);
        cbB_RegionW.TabIndex = 76;
        // 
        // label7
        // 
        label7.AutoSize = true;
        label7.Font = new Font("Courier New", 12F, FontStyle.Bold, GraphicsUnit.Point);
        label7.Location = new Point(8, 115);
        label7.Name = "label7";
        label7.Size = new Size(148, 18);
        label7.TabIndex = 77;
        label7.Text = "Кол. регистров";
        // 
        // TB_NR_W
        // 
        TB_NR_W.Font = new Font("Courier New", 12F, FontStyle.Bold, GraphicsUnit.Point);
        TB_NR_W.Location = new Point(211, 107);
        TB_NR_W.Name = "TB_NR_W";
        TB_NR_W.Size = new Size(47, 26);
        TB_NR_W.TabIndex = 78;
        TB_NR_W.TextAlign = HorizontalAlignment.Center;
        TB_NR_W.TextChanged += new EventHandler(TB_NR_W_TextChanged);
        // 
        // L_R
        // 
        L_R.AutoSize = true;
        L_R.Enabled = false;
        L_R.Font = new Font("Courier New", 12F, FontStyle.Bold, GraphicsUnit.Point);
        L_R.Location = new Point(25, 114);
        L_R.Name = "L_R";
        L_R.Size = new Size(68, 18);
        L_R.TabIndex = 83;
        L_R.Text = "Чтение";
        // 
        // Panel_R
        // 
        Panel_R.BorderStyle = BorderStyle.FixedSingle;
        Panel_R.Controls.Add(chB_Li_EN_R);
        Panel_R.Controls.Add(L_LE_R);
        Panel_R.Controls.Add(L_TD);
        Panel_R.Controls.Add(cmB_DataTypeR);
        Panel_R.Controls.Add(L_Address);
        Panel_R.Controls.Add(tb_AddressR);
        Panel_R.Controls.Add(label5);
        Panel_R.Controls.Add(TB_NRb_R);
        Panel_R.Controls.Add(L_Range);
        Panel_R.Controls.Add(cbB_RegionR);
        Panel_R.Controls.Add(L_RS);
        Panel_R.Controls.Add(TB_NR_R);
        Panel_R.Enabled = false;
        Panel_R.Location = new Point(28, 135);
        Panel_R.Name = "Panel_R";
        Panel_R.Size = new Size(688, 204);
        Panel_R.TabIndex = 82;
        // 
        // chB_Li_EN_R
        // 
        chB_Li_EN_R.AutoSize = true;
        chB_Li_EN_R.Location = new Point(211, 174);
        chB_Li_EN_R.Name = "chB_Li_EN_R";
        chB_Li_EN_R.Size = new Size(15, 14);
        chB_Li_EN_R.TabIndex = 75;
        chB_Li_EN_R.UseVisualStyleBackColor = true;
        // 
        // L_LE_R
        // 
        L_LE_R.AutoSize = true;
        L_LE_R.Font = new Font("Courier New", 12F, FontStyle.Bold, GraphicsUnit.Point);
        L_LE_R.Location = new Point(3, 174);
        L_LE_R.Name = "L_LE_R";
        L_LE_R.Size = new Size(188, 18);
        L_LE_R.TabIndex = 74;
        L_LE_R.Text = "Вкл. Little-endian";
        // 
        // L_TD
        // 
        L_TD.AutoSize = true;
        L_TD.Font = new Font("Courier New", 12F, FontStyle.Bold, GraphicsUnit.Point);
        L_TD.Location = new Point(3, 46);
        L_TD.Name = "L_TD";
        L_TD.Size = new Size(108, 18);
        L_TD.TabIndex = 72;
        L_TD.Text = "Тип данных";
        // 
        // cmB_DataTypeR
        // 
        cmB_DataTypeR.Font = new Font("Courier New", 12F, FontStyle.Bold, GraphicsUnit.Point);
        cmB_DataTypeR.FormattingEnabled = true;
        cmB_DataTypeR.Items.AddRange(new object[] {
            "---", "Char", "UChar", "Short", "UShort", "Int", "UInt", "Long", "ULong", "Float", "Double", "Register"});
        cmB_DataTypeR.Location = new Point(211, 38);
        cmB_DataTypeR.Name = "cmB_DataTypeR";
        cmB_DataTypeR.Size = new Size(472, 26);
        cmB_DataTypeR.TabIndex = 73;
        // 
        // L_Address
        // 
        L_Address.AutoSize = true;
        L_Address.Font = new Font("Courier New", 12F, FontStyle.Bold, GraphicsUnit.Point);
        L_Address.Location = new Point(3, 14);
        L_Address.Name = "L_Address";
        L_Address.Size = new Size(58, 18);
        L_Address.TabIndex = 70;
        L_Address.Text = "Адрес";
        // 
        // tb_AddressR
        // 
        tb_AddressR.Font = new Font("Courier New", 12F, FontStyle.Bold, GraphicsUnit.Point);
        tb_AddressR.Location = new Point(211, 6);
        tb_AddressR.Name = "tb_AddressR";
        tb_AddressR.Size = new Size(81, 26);
        tb_AddressR.TabIndex = 71;
        tb_AddressR.TextAlign = HorizontalAlignment.Center;
        // 
        // label5
        // 
        label5.AutoSize = true;
        label5.Font = new Font("Courier New", 12F, FontStyle.Bold, GraphicsUnit.Point);
        label5.Location = new Point(3, 148);
        label5.Name = "label5";
        label5.Size = new Size(98, 18);
        label5.TabIndex = 68;
        label5.Text = "Кол. байт";
        // 
        // TB_NRb_R
        // 
        TB_NRb_R.Font = new Font("Courier New", 12F, FontStyle.Bold, GraphicsUnit.Point);
        TB_NRb_R.Location = new Point(211, 137);
        TB_NRb_R.Name = "TB_NRb_R";
        TB_NRb_R.Size = new Size(47, 26);
        TB_NRb_R.TabIndex = 69;
        TB_NRb_R.TextAlign = HorizontalAlignment.Center;
        // 
        // L_Range
        // 
        L_Range.AutoSize = true;
        L_Range.Font = new Font("Courier New", 12F, FontStyle.Bold, GraphicsUnit.Point);
        L_Range.Location = new Point(3, 79);
        L_Range.Name = "L_Range";
        L_Range.Size = new Size(148, 18);
        L_Range.TabIndex = 64;
        L_Range.Text = "Область данных";
        // 
        // cbB_RegionR
        // 
        cbB_RegionR.DropDownWidth = 400;
        cbB_RegionR.Font = new Font("Courier New", 12F, FontStyle.Bold, GraphicsUnit.Point);
        cbB_RegionR.FormattingEnabled = true;
        cbB_RegionR.Items.AddRange(new object[] {
            "---", "RAM  Char", "RAM  UChar", "RAM  Short", "RAM  UShort", "RAM  Int", "RAM  UInt", "RAM  Long", "RAM  ULong", "RAM  Float", "RAM  Double", "RAM  Register",
            "FRAM  Char", "FRAM UChar", "FRAM Short", "FRAM UShort", "FRAM Int", "FRAM UInt", "FRAM Long", "FRAM ULong", "FRAM Float", "FRAM Double"});
        cbB_RegionR.Location = new Point(211, 71);
        cbB_RegionR.Name = "cbB_RegionR";
        cbB_RegionR.Size = new Size(472, 26);
        cbB_RegionR.TabIndex = 65;
        // 
        // L_RS
        // 
        L_RS.AutoSize = true;
        L_RS.Font = new Font("Courier New", 12F, FontStyle.Bold, GraphicsUnit.Point);
        L_RS.Location = new Point(3, 113);
        L_RS.Name = "L_RS";
        L_RS.Size = new Size(148, 18);
        L_RS.TabIndex = 66;
        L_RS.Text = "Кол. регистров";
        // 
        // TB_NR_R
        // 
        TB_NR_R.Font = new Font("Courier New", 12F, FontStyle.Bold, GraphicsUnit.Point);
        TB_NR_R.Location = new Point(211, 105);
        TB_NR_R.Name = "TB_NR_R";
        TB_NR_R.Size = new Size(47, 26);
        TB_NR_R.TabIndex = 67;
        TB_NR_R.TextAlign = HorizontalAlignment.Center;
        TB_NR_R.TextChanged += new EventHandler(TB_NR_R_TextChanged);
        // 
        // BT_Import
        // 
        BT_Import.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point);
        BT_Import.Location = new Point(580, 565);
        BT_Import.Name = "BT_Import";
        BT_Import.Size = new Size(136, 29);
        BT_Import.TabIndex = 81;
        BT_Import.Text = "Импортировать";
        BT_Import.UseVisualStyleBackColor = true;
        BT_Import.Click += new EventHandler(BT_Import_Click);
        // 
        // Bt_Save
        // 
        Bt_Save.Enabled = false;
        Bt_Save.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point);
        Bt_Save.Location = new Point(461, 565);
        Bt_Save.Name = "Bt_Save";
        Bt_Save.Size = new Size(106, 29);
        Bt_Save.TabIndex = 79;
        Bt_Save.Text = "Сохранить";
        Bt_Save.UseVisualStyleBackColor = true;
        Bt_Save.Click += new EventHandler(Bt_Save_Click);
        // 
        // B_Create
        // 
        B_Create.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point);
        B_Create.Location = new Point(74, 565);
        B_Create.Name = "B_Create";
        B_Create.Size = new Size(106, 29);
        B_Create.TabIndex = 78;
        B_Create.Text = "Создать";
        B_Create.UseVisualStyleBackColor = true;
        B_Create.Click += new EventHandler(B_Create_Click);
        // 
        // L_ListFiles
        // 
        L_ListFiles.AutoSize = true;
        L_ListFiles.Font = new Font("Courier New", 12F, FontStyle.Bold, GraphicsUnit.Point);
        L_ListFiles.Location = new Point(738, 19);
        L_ListFiles.Name = "L_ListFiles";
        L_ListFiles.Size = new Size(108, 18);
        L_ListFiles.TabIndex = 77;
        L_ListFiles.Text = "Библиотека";
        // 
        // TB_FileName
        // 
        TB_FileName.Enabled = false;
        TB_FileName.Font = new Font("Courier New", 12F, FontStyle.Bold, GraphicsUnit.Point);
        TB_FileName.Location = new Point(240, 19);
        TB_FileName.Name = "TB_FileName";
        TB_FileName.Size = new Size(164, 26);
        TB_FileName.TabIndex = 76;
        TB_FileName.TextAlign = HorizontalAlignment.Right;
        // 
        // L_FileName
        // 
        L_FileName.AutoSize = true;
        L_FileName.Font = new Font("Courier New", 12F, FontStyle.Bold, GraphicsUnit.Point);
        L_FileName.Location = new Point(25, 19);
        L_FileName.Name = "L_FileName";
        L_FileName.Size = new Size(98, 18);
        L_FileName.TabIndex = 75;
        L_FileName.Text = "Имя файла";
        // 
        // List_Files
        // 
        List_Files.FormattingEnabled = true;
        List_Files.ItemHeight = 15;
        List_Files.Location = new Point(741, 46);
        List_Files.Name = "List_Files";
        List_Files.Size = new Size(189, 499);
        List_Files.TabIndex = 74;
        // 
        // L_W
        // 
        L_W.AutoSize = true;
        L_W.Enabled = false;
        L_W.Font = new Font("Courier New", 12F, FontStyle.Bold, GraphicsUnit.Point);
        L_W.Location = new Point(25, 344);
        L_W.Name = "L_W";
        L_W.Size = new Size(68, 18);
        L_W.TabIndex = 73;
        L_W.Text = "Запись";
        // 
        // cb_Command
        // 
        cb_Command.Enabled = false;
        cb_Command.Font = new Font("Courier New", 12F, FontStyle.Bold, GraphicsUnit.Point);
        cb_Command.FormattingEnabled = true;
        cb_Command.Items.AddRange(new object[] {
            "0x01", "0x02", "0x03", "0x04", "0x05", "0x06", "0x0F", "0x10", "0x17"});
        cb_Command.Location = new Point(240, 83);
        cb_Command.Name = "cb_Command";
        cb_Command.Size = new Size(81, 26);
        cb_Command.TabIndex = 63;
        cb_Command.SelectedIndexChanged += new EventHandler(cb_Command_SelectedIndexChanged);
        // 
        // L_Cod_MB
        // 
        L_Cod_MB.AutoSize = true;
        L_Cod_MB.Font = new Font("Courier New", 12F, FontStyle.Bold, GraphicsUnit.Point);
        L_Cod_MB.Location = new Point(25, 85);
        L_Cod_MB.Name = "L_Cod_MB";
        L_Cod_MB.Size = new Size(78, 18);
        L_Cod_MB.TabIndex = 62;
        L_Cod_MB.Text = "Команда";
        // 
        // TB_C_Name
        // 
        TB_C_Name.Enabled = false;
        TB_C_Name.Font = new Font("Courier New", 12F, FontStyle.Bold, GraphicsUnit.Point);
        TB_C_Name.Location = new Point(240, 51);
        TB_C_Name.Name = "TB_C_Name";
        TB_C_Name.Size = new Size(164, 26);
        TB_C_Name.TabIndex = 59;
        TB_C_Name.TextAlign = HorizontalAlignment.Right;
        // 
        // L_Name
        // 
        L_Name.AutoSize = true;
        L_Name.Font = new Font("Courier New", 12F, FontStyle.Bold, GraphicsUnit.Point);
        L_Name.Location = new Point(25, 52);
        L_Name.Name = "L_Name";
        L_Name.Size = new Size(158, 18);
        L_Name.TabIndex = 56;
        L_Name.Text = "Имя Контроллера";
        // 
        // Update_BT
        // 
        Update_BT.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point);
        Update_BT.Image = Properties.Resources.Refresh_BT_32;
        Update_BT.Location = new Point(936, 319);
        Update_BT.Name = "Update_BT";
        Update_BT.Size = new Size(41, 43);
        Update_BT.TabIndex = 92;
        Update_BT.UseVisualStyleBackColor = true;
        Update_BT.Click += new EventHandler(Update_BT_Click);
        // 
        // ModulesLibrary
        // 
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(1202, 606);
        Controls.Add(Update_BT);
        Controls.Add(BT_Cancel);
        Controls.Add(BT_Remove);
        Controls.Add(label1);
        Controls.Add(BT_Clear);
        Controls.Add(BT_Add_All);
        Controls.Add(List_Modules);
        Controls.Add(BT_Add_Project);
        Controls.Add(BT_Edit);
        Controls.Add(Panel_W);
        Controls.Add(L_R);
        Controls.Add(Panel_R);
        Controls.Add(BT_Import);
        Controls.Add(Bt_Save);
        Controls.Add(B_Create);
        Controls.Add(L_ListFiles);
        Controls.Add(TB_FileName);
        Controls.Add(L_FileName);
        Controls.Add(List_Files);
        Controls.Add(L_W);
        Controls.Add(cb_Command);
        Controls.Add(L_Cod_MB);
        Controls.Add(TB_C_Name);
        Controls.Add(L_Name);
        DockAreas = WeifenLuo.WinFormsUI.Docking.DockAreas.Float | WeifenLuo.WinFormsUI.Docking.DockAreas.Document;
        FormBorderStyle = FormBorderStyle.FixedSingle;
        Icon = (Icon)resources.GetObject("$this.Icon");
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "ModulesLibrary";
        StartPosition = FormStartPosition.CenterParent;
        TabText = "Библиотека Modbus";
        Text = "Библиотека Modbus";
        Load += new EventHandler(ModulesWindowEX_Load);
        Panel_W.ResumeLayout(false);
        Panel_W.PerformLayout();
        Panel_R.ResumeLayout(false);
        Panel_R.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
}
