/*
 * Dialog that edits one address, which is read back through ModbusAddress.
 */
using System;
using System.Windows.Forms;

namespace Calbedor.Net.Forms
{
    public partial class ModbusAddressEdit : Form
    {
        public int ModbusAddress => (int)numAddress.Value;

        public ModbusAddressEdit(int address)
        {
            InitializeComponent();
            // Setting Value outside Minimum..Maximum throws, so the given address is first clamped
            // to the nearest bound.
            numAddress.Value = Math.Max(numAddress.Minimum, Math.Min(numAddress.Maximum, address));
        }
    }
}
