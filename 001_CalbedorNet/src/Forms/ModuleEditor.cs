/*
 * On Load, one module's Device_Config from the parent window's Poll_Table_EX is copied into the
 * controls. On OK, the controls are written back, the module's node in MainForm's
 * ModulesTreeModelEX is replaced, and the project is marked unsaved. Parent_Form and
 * SelectedModuleIndex are init-only and must be set when the form is created, since both handlers
 * index the table with them. Cancel closes without writing anything.
 */
using System;
using System.Windows.Forms;
using Calbedor.Net.Classes.Controls;

namespace Calbedor.Net.Forms
{
    /// <summary>Edits the poll settings (Device_Config) of one module of ModulesWindowEX's table.</summary>
    public partial class ModuleEditor : Form
    {
        /// <summary>
        /// Maps the command combo's item order to stored codes: item i stands for Commands[i]. The
        /// combo's items must stay in this order.
        /// </summary>
        private static readonly byte[] Commands = { 1, 2, 3, 4, 5, 6, 15, 16, 23 };
        private const byte NotUsed = 255;

        public ModulesWindowEX Parent_Form { get; init; }
        public short SelectedModuleIndex { get; init; }

        public ModuleEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clamps the value into the control's range, because NumericUpDown.Value throws for
        /// out-of-range values; for example, 300 with a Maximum of 100 shows 100.
        /// </summary>
        private static void SetValue(NumericUpDown num, decimal value) =>
            num.Value = Math.Max(num.Minimum, Math.Min(num.Maximum, value));

        // The combo boxes start with "---" (255, not used), then the values 0, 1, ...
        private static void SetIndex(ComboBox combo, byte value) =>
            combo.SelectedIndex = value == NotUsed ? 0 : Math.Min(value + 1, combo.Items.Count - 1);

        /// <summary>
        /// Reverses SetIndex: item 0, or no selection (-1), gives 255, and item 3 gives value 2.
        /// SetIndex puts any value past the last item on the last item.
        /// </summary>
        private static byte GetIndex(ComboBox combo) =>
            combo.SelectedIndex <= 0 ? NotUsed : (byte)(combo.SelectedIndex - 1);

        private void ModuleEditor_Load(object sender, EventArgs e)
        {
            var module = Parent_Form.Poll_Table_EX[SelectedModuleIndex];
            var dc = module.Device_Config;
            lblModuleName.Text = $"M{module.MNumber}  {module.Module_Name}";
            SetValue(numAddress, dc.Address);
            SetValue(numUart, dc.Uart_Index);
            // A stored command that is not in Commands gives -1, which leaves the combo
            // unselected; OK then keeps the old command.
            cbCommand.SelectedIndex = Array.IndexOf(Commands, dc.M_Command);

            SetIndex(cbRegionR, dc.Region_R);
            SetIndex(cbDataTypeR, dc.Data_Type_R);
            SetValue(numAddrR, dc.Addr_R);
            SetValue(numNmrR, dc.Nmr_R);
            SetValue(numNmrbR, dc.Nmrb_R);
            SetValue(numStartIn, dc.start_reg_in);
            // Any nonzero byte counts as ticked, and OK writes back only 0 or 1.
            chkNoSwapR.Checked = dc.No_Swap_R != 0;

            SetIndex(cbRegionW, dc.Region_W);
            SetIndex(cbDataTypeW, dc.Data_Type_W);
            SetValue(numAddrW, dc.Addr_W);
            SetValue(numNmrW, dc.Nmr_W);
            SetValue(numNmrbW, dc.Nmrb_W);
            SetValue(numStartOut, dc.start_reg_out);
            chkNoSwapW.Checked = dc.No_Swap_W != 0;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            var module = Parent_Form.Poll_Table_EX[SelectedModuleIndex];
            var dc = module.Device_Config;
            dc.Address = (byte)numAddress.Value;
            dc.Uart_Index = (byte)numUart.Value;
            // Skips the write when the combo was left at -1 by an unknown command.
            if (cbCommand.SelectedIndex >= 0)
                dc.M_Command = Commands[cbCommand.SelectedIndex];

            dc.Region_R = GetIndex(cbRegionR);
            dc.Data_Type_R = GetIndex(cbDataTypeR);
            dc.Addr_R = (ushort)numAddrR.Value;
            dc.Nmr_R = (byte)numNmrR.Value;
            dc.Nmrb_R = (byte)numNmrbR.Value;
            dc.start_reg_in = (ushort)numStartIn.Value;
            dc.No_Swap_R = (byte)(chkNoSwapR.Checked ? 1 : 0);

            dc.Region_W = GetIndex(cbRegionW);
            dc.Data_Type_W = GetIndex(cbDataTypeW);
            dc.Addr_W = (ushort)numAddrW.Value;
            dc.Nmr_W = (byte)numNmrW.Value;
            dc.Nmrb_W = (byte)numNmrbW.Value;
            dc.start_reg_out = (ushort)numStartOut.Value;
            dc.No_Swap_W = (byte)(chkNoSwapW.Checked ? 1 : 0);

            var mainForm = Parent_Form.Parent_form;
            // The node is rebuilt from the values just written, so the tree shows the new address,
            // registers, regions and UART. It replaces the node at the same index, so the table
            // and tree indexes must match.
            mainForm.ModulesTreeModelEX.Nodes[SelectedModuleIndex] = new ModuleTreeNodeEX(module.Module_Name, dc.Address,
                dc.start_reg_out, dc.start_reg_in, dc.Region_R, dc.Region_W, mainForm, SelectedModuleIndex, module.MNumber, dc.Uart_Index);
            Program.MainForm.TextNotSaved = true;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e) => Close();
    }
}
