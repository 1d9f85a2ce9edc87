/*
 * Reads and writes the module on background tasks and returns to the UI thread through
 * InvokeIfRequired for the check boxes, the read button and the log. Each action first checks the
 * link. With TCP enabled in the settings it uses the first client's status; otherwise it checks
 * that the main form's serial port exists and is open. Bit i of a register maps to check box i of
 * Inputs or Outputs.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using Calbedor.Net.Classes;
using Calbedor.Net.Classes.Exchange;
using Calbedor.Net.Classes.Utils;

namespace Calbedor.Net.Forms
{
    // ET-81M module: its discrete inputs (register 1220) and outputs (register 1100), 16 each, read and set over Modbus
    // through MainForm's Exchange_Inst, at the module address given in the window.
    public partial class ET81M_Setup : Dock.ToolWindow
    {
        public MainForm Parent_form;

        private const ushort ET81_OUTPUTS_REG = 1100;
        private const ushort ET81_INPUTS_REG = 1220;

        public ET81M_Setup()
        {
            InitializeComponent();
        }

        //запись в лог информации
        public void add_log(string Text)
        {
            this.InvokeIfRequired(new Action(() =>
            {
                Log_Window.Items.Add(Text);
                Log_Window.TopIndex = Log_Window.Items.Count - 1;
            }));
        }

        private bool Link_OK()
        {
            if (SettingsReader.Settings.EnableTCP)
                return Exchange.client_status[0];
            return Parent_form.Exchange_Inst.SerialPort != null && Parent_form.Exchange_Inst.SerialPort.IsOpen;
        }

        //чтение одного регистра модуля с повторами
        private bool Read_Reg(byte DeviceAddr, ushort reg, out ushort value)
        {
            value = 0;
            // Up to eleven attempts (0 through 10), one straight after another; a call result of 1
            // counts as success. On failure, value stays 0.
            for (int attempt = 0; attempt <= 10; attempt++)
            {
                if (Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, out ushort[] result, reg, 1, false, true) == 1)
                {
                    value = result[0];
                    return true;
                }
            }
            return false;
        }

        private static void Show_Bits(CheckBox[] boxes, ushort value)
        {
            // For example, value 0x0005 checks boxes 0 and 2 and unchecks the rest.
            for (int i = 0; i < boxes.Length; i++)
                boxes[i].Checked = (value & (1 << i)) != 0;
        }

        private void Bt_Read_Click(object sender, EventArgs e)
        {
            if (!Link_OK())
            {
                add_log("Нет связи");
                return;
            }
            // The address is read on the UI thread, before the task starts.
            byte DeviceAddr = (byte)nUD_Address.Value;
            // The button stays disabled until both reads finish, so reads cannot overlap.
            Bt_Read.Enabled = false;
            Task.Factory.StartNew(() =>
            {
                bool inputs_ok = Read_Reg(DeviceAddr, ET81_INPUTS_REG, out ushort inputs);
                bool outputs_ok = Read_Reg(DeviceAddr, ET81_OUTPUTS_REG, out ushort outputs);
                this.InvokeIfRequired(() =>
                {
                    // Each register is shown only if its own read succeeded. A failed one leaves
                    // its boxes as they were, and the log gives the values only when both reads
                    // succeeded.
                    if (inputs_ok) Show_Bits(Inputs, inputs);
                    if (outputs_ok) Show_Bits(Outputs, outputs);
                    Bt_Read.Enabled = true;
                });
                add_log(inputs_ok && outputs_ok ? $"Адрес {DeviceAddr}: входы {inputs:X4}, выходы {outputs:X4}" : $"Адрес {DeviceAddr}: модуль не отвечает");
            });
        }

        private void Bt_Write_Click(object sender, EventArgs e)
        {
            if (!Link_OK())
            {
                add_log("Нет связи");
                return;
            }
            byte DeviceAddr = (byte)nUD_Address.Value;
            // Outputs are gathered on the UI thread: box i sets bit i, so boxes 0 and 3 give
            // 0x0009.
            ushort outputs = 0;
            for (int i = 0; i < Outputs.Length; i++)
                if (Outputs[i].Checked) outputs |= (ushort)(1 << i);
            Task.Factory.StartNew(() =>
            {
                ushort[] DataTosend = { outputs };
                // Same eleven tries as Read_Reg. Only a result of 1 is logged as written.
                for (int attempt = 0; attempt <= 10; attempt++)
                {
                    if (Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, ref DataTosend, 0, ET81_OUTPUTS_REG, 1, true) == 1)
                    {
                        add_log($"Адрес {DeviceAddr}: выходы {outputs:X4} записаны");
                        return;
                    }
                }
                add_log($"Адрес {DeviceAddr}: ошибка записи выходов");
            });
        }
    }
}
