/*
 * Edits the connection settings in a dockable tool window. The caller sets the public properties
 * and shows the window, and the Load handler copies them into the controls. Choosing a controller
 * enables the IP octet boxes and the TCP checkbox only for ETXX. The save button copies the
 * controls back into the properties, corrects an invalid IP, passes the window to the parent
 * form's Save_settings, and releases the port if the IP changed.
 */
using Dock = WeifenLuo.WinFormsUI.Docking;
using System;
using System.Windows.Forms;
using System.IO.Ports;
using System.Net;
using Color = System.Drawing.Color;
using System.Drawing;

namespace Calbedor.Net.Forms
{
    public partial class CONSettings : Dock.ToolWindow
    {
        /// <summary>
        /// May be null; every call through it uses ?., so saving and releasing the port are then
        /// skipped.
        /// </summary>
        public MainForm Parent_form;
        public int PortIndex { get; set; }
        public string PortName{ get; set; }
        public int NetAddress{ get; set; }
        public int Baudrate { get; set; }
        public string IP_Address { get; set; }
        public bool TCP_ON { get; set; }
        public int Controller_Key { get; set; }
        public bool Save_Text { get; set; }
        public bool Unisend_Modbus { get; set; }
        public int Exchange_period_reg { get; set; }
        public int Processor_Type { get; set; }

        public CONSettings()
        {
            InitializeComponent();
        }

        private void CONSettings_Load(object sender, EventArgs e)
        {
            string[] ports = SerialPort.GetPortNames();
            // The array starts as {"COM1"} and num stays 0, so the first COM port found overwrites
            // COM1. With ports {COM3, COM5} the array becomes {COM3, COM5}; with none it stays
            // {COM1}.
            string[] array = new string[1];
            int num = 0;
            Array.Resize(ref array, num + 1);
            array[0] = "COM1";
            string[] ip_addr=new string[1];
            try
            {
                // A null IP_Address makes Split throw, the empty catch swallows it, and the four
                // boxes stay blank.
                ip_addr = IP_Address.Split('.');
                if (ip_addr.Length != 4)
                { IP_Address = "192.168.80.80"; ip_addr = IP_Address.Split('.'); }
                tbB1.Text = ip_addr[0];
                tbB2.Text = ip_addr[1];
                tbB3.Text = ip_addr[2];
                tbB4.Text = ip_addr[3];
            }
            catch { }

            cbPorts.Items.Clear();

            // Indexes follow the item order ET-02, ET-13, ET-XX. Setting SelectedIndex raises
            // SelectedValueChanged, which sets the enabled state of the IP boxes. A key matching
            // no case leaves nothing selected.
            switch (Controller_Key)
            {
                case (int)Controllers.ETXX:
                    ControllersComboBox.SelectedIndex = 2;
                    break;
                case (int)Controllers.ET02:
                    ControllersComboBox.SelectedIndex = 0;
                    break;
                case (int)Controllers.ET13:
                    ControllersComboBox.SelectedIndex = 1;
                    break;
            }

            // The index is the processor code: 0 is TICM4 and 1 is GDCM4.
            cb_PT.SelectedIndex = Processor_Type;

            // Walks COM1 to COM23 by number, so COM10 is listed after COM9 rather than in string
            // order.
            for (int i = 1; i < 24; i++)
                for (int j = 0; j < ports.Length; j++)
                    if (("COM" + Convert.ToString(i)) == ports[j])
                    {
                        Array.Resize(ref array, num + 1);
                        array[num] = ports[j];
                        num++;
                        break;
                    }

            if (Controller_Key == (int)Controllers.ETXX)
            {
                tbB1.Enabled = true; tbB2.Enabled = true; tbB3.Enabled = true; tbB4.Enabled = true;
                chb_TCP_ON.Checked = TCP_ON; chb_TCP_ON.Enabled = true;
            }
            else
            {
                chb_TCP_ON.Checked = false;
            }

            // Names already in the array are skipped, so nothing appears twice. A saved COM name
            // that is not currently present is not added, and the selection then falls back to the
            // first item.
            foreach (string port in ports.Append(PortName))
                if ((port?.StartsWith("/") == true || Array.IndexOf(ports, port) >= 0) && Array.IndexOf(array, port) < 0)
                {   // Linux: порты /dev/tty* и сохранённый путь порта; прочие системные порты, не вошедшие в список
                    Array.Resize(ref array, array.Length + 1);
                    array[array.Length - 1] = port;
                }
            cbPorts.Items.AddRange(array);
            cbPorts.SelectedItem = PortName;
            if (cbPorts.SelectedItem == null)
                cbPorts.SelectedIndex = 0;
            // The rate is matched as text; if it is not in the list, index 7 selects "460800".
            cbSpeed.SelectedItem = Baudrate.ToString();
            if (cbSpeed.SelectedItem == null)
                cbSpeed.SelectedIndex = 7;
            chBWriteText.Checked = Save_Text;
            chB_UnisendEnable.Checked = Unisend_Modbus;
            // Only the control's minimum of 250 is enforced here; its maximum is 10000.
            if (Exchange_period_reg < 250) Exchange_period_reg = 250;
            nUD_Exchange_period_reg.Value=Exchange_period_reg;
            nUD_Addr.Value = NetAddress;
            nUD_Addr.Focus();
        }

        /// <summary>
        /// Shared by all four octet boxes; only digits and backspace (0x08) get through.
        /// </summary>
        private void tbB1_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!(Char.IsDigit(e.KeyChar)) && e.KeyChar != 0x08)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Wired to tbB1 only; a parsed value above 255 is replaced by "255".
        /// </summary>
        private void tbB1_TextChanged(object sender, EventArgs e)
        {
            int str1;
            if (Int32.TryParse(((TextBox)sender).Text, out str1))
            {
                if (str1 > 255)
                    ((TextBox)sender).Text = "255";
            }
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close(); 
        }

        private void bt_OK_Click(object sender, EventArgs e)
        {
            String IP_Addr="";

            // Removes the dash so the item text matches an enum name, for example "ET-13" becomes
            // ET13.
            Controller_Key = (int)Enum.Parse(typeof(Controllers), ControllersComboBox.SelectedItem.ToString().Replace("-", ""));
            this.TCP_ON = chb_TCP_ON.Checked;
            // Takes the digits after "COM", so "COM7" gives 7. A path such as "/dev/ttyUSB0"
            // leaves "/ttyUSB0", which fails to parse and keeps the old index.
            this.PortIndex = int.TryParse(cbPorts.SelectedItem.ToString().Substring(3), out int index) ? index : PortIndex;
            this.PortName = cbPorts.SelectedItem.ToString();
            this.NetAddress = (int)nUD_Addr.Value;
            this.Baudrate = Convert.ToInt32(cbSpeed.SelectedItem);
            // The previous IP is kept so the port is released only when the address actually
            // changes.
            IP_Addr = this.IP_Address;
            this.IP_Address = tbB1.Text + "." + tbB2.Text + "." + tbB3.Text + "." + tbB4.Text;
            this.Save_Text = chBWriteText.Checked;
            this.Unisend_Modbus = chB_UnisendEnable.Checked;
            this.Exchange_period_reg = (int)nUD_Exchange_period_reg.Value;
            // Switching processor type clears the compiler's compile status.
            if(Processor_Type!= cb_PT.SelectedIndex)MainForm.Compiler.Compile_Status = false;
            Processor_Type = cb_PT.SelectedIndex;

            try
            {
                IPAddress tmp;
                // Empty octets such as "192.168..5" fail to parse, and the address falls back to
                // the default.
                if (!System.Net.IPAddress.TryParse(this.IP_Address, out tmp))	this.IP_Address = "192.168.80.80";
            }
            catch
            {
                this.IP_Address = "192.168.80.80";
            }

            Parent_form?.Save_settings(this);
            this.AutoHidePortion = .25;

            if (IP_Addr!=this.IP_Address)
            Parent_form?.buttonReleasePort_Click(null, null);
            this.DialogResult = DialogResult.OK;
        }

        private void ControllersComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            if ((Controllers)Enum.Parse(typeof(Controllers), ControllersComboBox.SelectedItem.ToString().Replace("-", "")) == Controllers.ETXX)
            {
                tbB1.Enabled = true; tbB2.Enabled = true; tbB3.Enabled = true; tbB4.Enabled = true;
                chb_TCP_ON.Checked = TCP_ON; chb_TCP_ON.Enabled = true;
            }
            else
            {
                chb_TCP_ON.Checked = false;
                tbB1.Enabled = false; tbB2.Enabled = false; tbB3.Enabled = false; tbB4.Enabled = false;
                chb_TCP_ON.Enabled = false;
            }
        }
    }
}
