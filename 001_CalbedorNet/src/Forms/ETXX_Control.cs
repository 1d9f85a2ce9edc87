/*
 * Mirrors a device's two-line, 16-character display and forwards button presses to it over Modbus
 * through the parent form's serial port. Every 250 ms LCD_Timer starts a background read of 16
 * registers from 5100, decodes the 32 bytes as code page 1251 and shows them as two lines. Each
 * button writes one key code to register 0x141E via Send_BT. Parent_form must be assigned before
 * the timer ticks, or every poll ends in the catch without updating the display.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using Calbedor.Net.Classes;

namespace Calbedor.Net.Forms
{
    public partial class ETXX_Control : Dock.ToolWindow
    {
        #region Свойства формы

        public string TX_String = "";
        public string[,] LCD_BUF = new string[2, 1];
        public MainForm Parent_form;
        private byte[] bytes;
            
        // Protections
        private bool Check_All = true;
        /// <summary>
        /// Set before a poll task starts and cleared in its finally, so ticks arriving during a
        /// slow read return at once instead of stacking serial requests.
        /// </summary>
        private bool Timer_In_Use = false;

        #endregion

        public ETXX_Control()
        {
            InitializeComponent();
        }

        private void Timer_Serial_Tick(object sender, EventArgs e)
        {

        }

        private void LCD_Timer_Tick(object sender, EventArgs e)
        {
            ushort[] buff = new ushort[16];
            byte[] bytes = new byte[32];
            string tmp_1 = "";

            if (Timer_In_Use) return;

            Timer_In_Use = true;

            Task.Factory.StartNew(()=>
            {
                try
                {
                    if (Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, SettingsReader.Settings.COMAddress, out buff, 5100, 16, false, true) == 1)
                    {
                        Buffer.BlockCopy(buff, 0, bytes, 0, 32);

                        tmp_1 = System.Text.Encoding.GetEncoding(1251).GetString(bytes);

                        // A first line of sixteen spaces counts as no data, so the previous text
                        // stays on screen.
                        if (tmp_1.Substring(0, 16) != "                ")
                        {
                            LCD_BUF[0, 0] = tmp_1.Substring(0, 16);
                            LCD_BUF[1, 0] = tmp_1.Substring(16, 16);

                            // The read runs on a pool thread, so the text boxes must be updated on
                            // the UI thread.
                            Invoke(new Action(() =>
                            {
                                LCD_0.Text = LCD_BUF[0, 0];
                                LCD_1.Text = LCD_BUF[1, 0];
                            }));
                        }

                        return;
                    }
                }
                catch (Exception) { }
                finally {Timer_In_Use = false; }
            });

        }

        private void Send_BT(ushort Key_Code)
        {
            ushort[] tmp_ = null;
            Array.Resize(ref tmp_, 1);
            tmp_[0] = Key_Code;

            Task.Factory.StartNew(()=>
            {
                // Up to 12 attempts (i = 0 to 11), stopping at the first write that returns 1.
                for (int i = 0; i <= 11; i++)
                {
                    if (Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, SettingsReader.Settings.COMAddress, ref tmp_, 0x0000, 0x141E, 1, true) == 1)
                    {
                        break;
                    }
                }
            });
        }

        /// <summary>
        /// The handlers differ only in the key code they pass to Send_BT.
        /// </summary>
        private void MENU_BT_Click(object sender, EventArgs e)
        {
            Send_BT(3);
        }

        private void EDIT_BT_Click(object sender, EventArgs e)
        {
            Send_BT(1);
        }

        private void UP_BT_Click(object sender, EventArgs e)
        {
            Send_BT(2);
        }

        private void DOWN_BT_Click(object sender, EventArgs e)
        {
            Send_BT(7);
        }

        private void Enter_BT_Click(object sender, EventArgs e)
        {
            Send_BT(8);
        }

        private void Null_BT_Click(object sender, EventArgs e)
        {
            Send_BT(6);
        }
    }
}
