/*
 * Reads and writes device registers for a two-ADC settings and calibration window, through the
 * GetRegister and SetRegister helpers of the Modbus class, over the parent form's serial port;
 * when the TCP setting is on, the link check asks Exchange.client_status[0] instead. Each handler
 * first checks the link and reads what it needs from the controls on the UI thread. Most handlers
 * then run their exchange on a Task that disables the matching button and re-enables it in
 * finally, and that reports back only through add_log and the other InvokeIfRequired helpers. A 25
 * ms timer polls frequency, raw and filtered codes and weight for each ADC whose Run button is
 * disabled, plus the filtered code of the calibration channel while manual range mode is on. Each
 * exchange sits in a retry loop that treats a return of 1 as success and gives up once its attempt
 * counter passes 10.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using System.Data.Common;

using Calbedor.Net.Classes;
using Aga.Controls.Tree;
using System.Text.Json;
using Newtonsoft.Json;
using System.Net.Sockets;
using System.Net.WebSockets;
using Newtonsoft.Json.Linq;
using System.Numerics;
using Calbedor.Net.Classes.Utils;
using Calbedor.Net.Classes.Exchange;
using System.Dynamic;

using System.Net.Http;

using OfficeOpenXml;
using System.Data;
using System.Drawing.Design;

using System.Drawing.Text;

namespace Calbedor.Net.Forms
{
    public partial class ET14_SE : Dock.ToolWindow
    {
        /// <summary>
        /// Type codes numbered from 1: R_Type = 1, S_Type = 2, up to M_Type = 13. TermTypeText
        /// lists the labels in the same order, so a member's label is at index value − 1. For
        /// example, K_Type = 7 gives TermTypeText[6] = "K".
        /// </summary>
        private enum TermType
        {
            R_Type = 1,
            S_Type,
            B_Type,
            J_Type,
            T_Type,
            E_Type,
            K_Type,
            N_Type,
            A1_Type,
            A2_Type,
            A3_Type,
            L_Type,
            M_Type
        };

        /// <summary>
        /// Owner form whose Exchange_Inst.SerialPort is passed to every register call and whose
        /// IsOpen state gates serial mode. It starts null, so it must be assigned before the timer
        /// ticks or a handler reaches the serial branch.
        /// </summary>
        public MainForm Parent_form = null;

        public string TX_String = "";

        /// <summary>
        /// Weight per ADC code, which Send_Ves_Click uses to turn a weight into a code. It stays
        /// 1.0 until BT_MCalib_Click sets it to diapazon_mc / 65535 after the range write succeeds.
        /// </summary>
        public float adc_div = 1.0f;

        /// <summary>
        /// Full-scale range last written by BT_MCalib_Click. In manual mode the timer scales the
        /// 16-bit filtered code by it, so code 65535 reads as exactly this value.
        /// </summary>
        public float diapazon_mc;
        private byte[] bytes;

        private bool Timer_In_Use;

        /// <summary>
        /// Set by the Continue button and polled by the calibration task through Check_Continue to
        /// end the pause between the zero and range steps.
        /// </summary>
        private bool continue_bt_press;

        /// <summary>
        /// Chooses what the next &gt;&gt; click does: true clears all six channel boxes, false
        /// checks them. It starts true because CH1–CH4 start checked.
        /// </summary>
        private bool Check_All = true;

        public ET14_SE()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Renumbers TabIndex of the direct children of parent in reading order, starting at 0.
        /// Controls nested in panels are not visited because only parent.Controls is walked.
        /// </summary>
        static void SetTabIndexes(Control parent)
        {
            var all = new List<Control>(parent.Controls.Count);
            foreach (Control control in parent.Controls)
                all.Add(control);

            // Sorting uses ControlSorter. Speed_Read (Top 3, Left 504) comes before Speed_Write
            // (Top 3, Left 533), and both come before nUD_Address at Top 4.
            all.Sort(new ControlSorter());

            var index = 0;
            foreach (var control in all)
            {
                control.TabIndex = index;
                index += 1;
            }
        }

        private List<string> TermTypeText = new List<string>()
        {
            "R",
            "S",
            "B",
            "J",
            "T",
            "E",
            "K",
            "N",
            "A1",
            "A2",
            "A3",
            "L",
            "M"
        };



        /// <summary>
        /// Orders controls top to bottom and, when Top is equal, left to right. A negative result
        /// puts x first.
        /// </summary>
        internal class ControlSorter : IComparer<Control>
        {
            public int Compare(Control x, Control y)
            {
                int ret = x.Top.CompareTo(y.Top);
                if (ret == 0) ret = x.Left.CompareTo(y.Left);
                return ret;
            }
        }
        //-----------------------------------------------------------------------------------------

        //================================================================================================
        private void cbxDesign_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Shared owner-draw routine. It paints the background, then the item's text centred
            // both ways in e.Bounds. The text uses the combo's ForeColor, or the system
            // highlight-text brush when the item is drawn selected.
            ComboBox combo = sender as ComboBox;
            if (combo != null)
            {
                e.DrawBackground();

                // e.Index is -1 when there is no item to draw, so then only the background is
                // painted.
                if (e.Index >= 0)
                {
                    // Define a string format for better text presentation
                    StringFormat stringFormat = new StringFormat();
                    stringFormat.LineAlignment = StringAlignment.Center; // Center text vertically
                    stringFormat.Alignment = StringAlignment.Center;    // Center text horizontally

                    Brush action_color = new SolidBrush(combo.ForeColor);

                    // Highlight the selected item
                    if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                    {
                        action_color = SystemBrushes.HighlightText;
                    }

                    e.Graphics.DrawString(combo.Items[e.Index].ToString(), combo.Font, action_color, e.Bounds, stringFormat);
                }

                // Sets a list-only style on every draw, so after the first owner-drawn paint the
                // text can no longer be typed.
                combo.DropDownStyle = ComboBoxStyle.DropDownList;
            }
        }

        //--------------------------
        //================================================================================================
        //================================================================================================
        private void Check_ALL_Click(object sender, EventArgs e)
        {
            // When Check_All is true, this click clears all six boxes and flips the flag; the next
            // click checks all six. CH5 and CH6 are hidden but still toggled. Only CH1–CH4 feed
            // the channel masks of the filter handlers.
            if (Check_All)
            {
                Check_All = false;

                CH1.Checked = false;
                CH2.Checked = false;
                CH3.Checked = false;
                CH4.Checked = false;
                CH5.Checked = false;
                CH6.Checked = false;

                return;
            }

            Check_All = true;

            CH1.Checked = true;
            CH2.Checked = true;
            CH3.Checked = true;
            CH4.Checked = true;
            CH5.Checked = true;
            CH6.Checked = true;
        }

        public void add_log(string Text)
        {
            // Appends through InvokeIfRequired so worker tasks can log directly. Entries build up
            // until bt_Clear is pressed.
            this.InvokeIfRequired(new System.Action(() => Log_Window.Items.Add(Text)));
        }

        private void bt_Clear_Click(object sender, EventArgs e)
        {
            Log_Window.Items.Clear();
        }

        /// <summary>
        /// Lets the load task grey out its own button at the start and restore it in finally.
        /// </summary>
        public void switch_state_BTLF(bool state)
        {
            this.InvokeIfRequired(new System.Action(() =>
            {
                bt_Load_Filter.Enabled = state;
            }));
        }

        /// <summary>
        /// Same pattern for the UART speed read button, driven by Speed_Read_Click's task.
        /// </summary>
        public void switch_state_Speed_Read(bool state)
        {
            this.InvokeIfRequired(new System.Action(() =>
            {
                Speed_Read.Enabled = state;
            }));
        }

        /// <summary>
        /// Same pattern for the UART speed write button, driven by Speed_Write_Click's task.
        /// </summary>
        public void switch_state_Speed_Write(bool state)
        {
            this.InvokeIfRequired(new System.Action(() =>
            {
                Speed_Write.Enabled = state;
            }));
        }
        //-----------------------------------------------------------------
        public void switch_state_rds(bool state, int index)
        {
            // Index 0 is the first ADC panel and 1 is the second; any other index changes nothing.
            if (index == 0)
            {
                this.InvokeIfRequired(new System.Action(() =>
                {
                    ReadSettings_1.Enabled = state;
                }));
            }
            else if (index == 1)
            {
                this.InvokeIfRequired(new System.Action(() =>
                {
                    ReadSettings_2.Enabled = state;
                }));
            }
        }
        //-----------------------------------------------------------------
        public void switch_state_wds(bool state, int index)
        {
            // Same index rule as switch_state_rds, applied to the write buttons of the two ADC
            // panels.
            if (index == 0)
            {
                this.InvokeIfRequired(new System.Action(() =>
                {
                    WriteSettings_1.Enabled = state;
                }));
            }
            else if (index == 1)
            {
                this.InvokeIfRequired(new System.Action(() =>
                {
                    WriteSettings_2.Enabled = state;
                }));
            }
        }
        //------------------------
        public void update_cb(int index, short p1, short p2, short p3, short Max, short Min)
        {
            // Controls are found by composed names, so index 0 targets P_ADC_1 and its
            // CH_Number_1, KU_1, Freq_1, Max_Count_1 and Min_Count_1. The panel lookup runs on the
            // calling thread; only the property writes are marshalled.
            Panel Panel_intr = base.Controls["P_ADC_" + (index + 1).ToString()] as Panel;

            this.InvokeIfRequired(new System.Action(() =>
            {
                (Panel_intr.Controls["CH_Number_" + (index + 1).ToString()] as ComboBox).SelectedIndex = p1;
                (Panel_intr.Controls["KU_" + (index + 1).ToString()] as ComboBox).SelectedIndex = p2;
                (Panel_intr.Controls["Freq_" + (index + 1).ToString()] as ComboBox).SelectedIndex = p3;
                //--------------------------
                if (Max == 0)
                    Max = 1;

                (Panel_intr.Controls["Max_Count_" + (index + 1).ToString()] as NumericUpDown).Value = Max;

                // A zero from the device is raised to 1 because both spin boxes have a minimum of
                // 1. Max gets the same treatment just above.
                if (Min == 0)
                    Min = 1;

                (Panel_intr.Controls["Min_Count_" + (index + 1).ToString()] as NumericUpDown).Value = Min;
            }));
        }
        //------------------------
        public void update_adc_param(int index, UInt16 Freq, UInt16 ADC, UInt16 ADCF, float Ves)
        {
            // Fills the frequency, raw code, filtered code and weight boxes of one ADC panel. The
            // weight box is named VES_n but looked up as "Ves_n"; the ControlCollection string
            // indexer ignores case, so the lookup still finds it.
            Panel Panel_intr = base.Controls["P_ADC_" + (index + 1).ToString()] as Panel;

            this.InvokeIfRequired(new System.Action(() =>
            {
                (Panel_intr.Controls["Real_Freq_" + (index + 1).ToString()] as TextBox).Text = Freq.ToString();
                (Panel_intr.Controls["ADC_" + (index + 1).ToString()] as TextBox).Text = (ADC).ToString();
                (Panel_intr.Controls["ADCF_" + (index + 1).ToString()] as TextBox).Text = (ADCF).ToString();
                (Panel_intr.Controls["Ves_" + (index + 1).ToString()] as TextBox).Text = Ves.ToString();
            }));
        }
        //-------------------------
        public void update_exchange(int index)
        {
            // Flips the panel's status box between gray and green on each call. The timer calls it
            // after each successful frequency, raw-code and filtered-code read. A full pass
            // therefore makes three flips, leaving the colour opposite to where it began, so the
            // box blinks once per pass and stays fixed when reads fail.
            Panel Panel_intr = base.Controls["P_ADC_" + (index + 1).ToString()] as Panel;

            TextBox Exhange_State = Panel_intr.Controls["Exhange_State_" + (index + 1).ToString()] as TextBox;

            this.InvokeIfRequired(new System.Action(() =>
            {
                if (Exhange_State.BackColor == Color.Gray)
                {
                    Exhange_State.BackColor = Color.Green;
                }
                else
                {
                    Exhange_State.BackColor = Color.Gray;
                }
            }));
        }
        //-------------------------
        public void update_ves_manualcalib(float ves)
        {
            // Shows the weight that the timer computed from the calibration channel's filtered
            // code in manual range mode.
            this.InvokeIfRequired(new System.Action(() =>
            {
                Ves_Izm.Text = ves.ToString();
            }));
        }
        //-------------------------
        public bool check_adc_run(int index)
        {
            // ADC_Run_1_Click disables the Run button while an ADC is running, so the method
            // returns the negation of that button's Enabled state: true means the timer should
            // poll this ADC.
            bool state = true;

            Panel Panel_intr = base.Controls["P_ADC_" + (index + 1).ToString()] as Panel;

            this.InvokeIfRequired(new System.Action(() =>
            {
                state = (Panel_intr.Controls["ADC_Run_" + (index + 1).ToString()] as Button).Enabled;
            }));

            return !state;
        }
        //-------------------------
        public bool check_Manual_Calibrate()
        {

            // The Manual_Calibrate picture is visible exactly while manual range mode is on.
            // BT_MCalib_Click shows it on entry; Send_Ves_Click or a second BT_MCalib click hides
            // it. The timer task checks this to decide whether to read the calibration channel.
            bool state = true;

            this.InvokeIfRequired(new System.Action(() =>
            {
                state = Manual_Calibrate.Visible;
            }));

            return state;
        }
        //-------------------------
        public UInt16 chanel_sel(int index)
        {
            // Returns the zero-based input channel picked in the panel's CH_n combo (0–2 for the
            // items "1" to "3"). ET14_Load selects index 0 in both combos; an empty selection (-1)
            // would become 65535 through the UInt16 cast.
            UInt16 ch = 0;

            Panel Panel_intr = base.Controls["P_ADC_" + (index + 1).ToString()] as Panel;

            this.InvokeIfRequired(new System.Action(() =>
            {
                ch = (UInt16)(Panel_intr.Controls["CH_" + (index + 1).ToString()] as ComboBox).SelectedIndex;
            }));

            return ch;
        }

        public void update_Speed(UInt32 speed)
        {
            this.InvokeIfRequired(new System.Action(() =>
            {
                // Maps a baud rate to its position in cbSpeed.Items, from 1200 at index 0 to
                // 921600 at index 8; 115200 selects index 5. Any other value leaves the selection
                // unchanged.
                switch (speed)
                {
                    case 1200:
                        cbSpeed.SelectedIndex = 0;
                        break;
                    case 9600:
                        cbSpeed.SelectedIndex = 1;
                        break;
                    case 19200:
                        cbSpeed.SelectedIndex = 2;
                        break;
                    case 38400:
                        cbSpeed.SelectedIndex = 3;
                        break;
                    case 57600:
                        cbSpeed.SelectedIndex = 4;
                        break;
                    case 115200:
                        cbSpeed.SelectedIndex = 5;
                        break;
                    case 230400:
                        cbSpeed.SelectedIndex = 6;
                        break;
                    case 460800:
                        cbSpeed.SelectedIndex = 7;
                        break;
                    case 921600:
                        cbSpeed.SelectedIndex = 8;
                        break;
                }
            }));
        }
        //==================================================================================================================
        private void bt_Load_Filter_Click(object sender, EventArgs e)
        {
            // For each checked channel among CH1–CH4, reads four filter parameters and only logs
            // them; the spin boxes are not updated. Each register is a fixed base plus the
            // zero-based channel i: measurement count 1402+i, window size 1240+i, valid-point
            // count 1247+i, averaging 1254+i.
            int ret;
            ushort[] result = new ushort[1];
            Int16 SWSCH;
            Int16 N;
            Int16 Nv;
            Int16 Ns;

            int attempt = 0;

            // The spin range 1–255 fits a byte. The value is read here on the UI thread so the
            // task never touches the control.
            byte DeviceAddr = (byte)nUD_Address.Value;

            UInt16 Chanels = 0;
            UInt16 Chanels_sch = 0;

            // Returns silently when there is no link. With TCP enabled the first client must
            // report connected; otherwise the parent's serial port must be open.
            if (SettingsReader.Settings.EnableTCP)
            {
                if (!Exchange.client_status[0])
                {
                    return;
                }
            }
            else
            {
                if (!Parent_form.Exchange_Inst.SerialPort.IsOpen)
                {
                    return;
                }
            }


            // Builds a mask of the checked channels, with bit 0 for CH1 through bit 3 for CH4.
            // With CH1 and CH3 checked the mask is 0x05.
            if (CH1.Checked)
            {
                Chanels |= (UInt16)0x01;
            }
            if (CH2.Checked)
            {
                Chanels |= (UInt16)0x02;
            }
            if (CH3.Checked)
            {
                Chanels |= (UInt16)0x04;
            }
            if (CH4.Checked)
            {
                Chanels |= (UInt16)0x08;
            }


            Task.Factory.StartNew(() =>
            {
                try
                {
                    switch_state_BTLF(false);

                    // Chanels_sch advances on both branches, so it always equals i and the shift
                    // tests the bit for channel i+1. With mask 0x05, i = 0 reads
                    // 1402/1240/1247/1254 and i = 2 reads 1404/1242/1249/1256; i = 1 and i = 3 are
                    // skipped.
                    for (int i = 0; i < 4; i++)
                    {
                        if (((Chanels >> Chanels_sch) & 0x01) != 1)
                        {
                            Chanels_sch++;
                            continue;
                        }
                        else
                        {
                            attempt = 0;

                            do
                            {
                                // Only a return of 1 counts as success. The attempt++ > 10 test
                                // compares before incrementing, so a loop that starts from 0 gives
                                // up on its twelfth failure, when attempt is 11.
                                ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, out result, (ushort)(1402 + i), 1, false, true);

                                if (ret == 1)
                                {
                                    attempt = 0;
                                    SWSCH = (short)result[0];
                                    break;

                                }
                                else if (attempt++ > 10)
                                {

                                    add_log("Ошибка чтения ADC_SWSCH");

                                    // -1 marks a failed read in the log line below; the handler
                                    // still goes on to the next parameter.
                                    SWSCH = -1;

                                    break;

                                }
                            } while (true);

                            attempt = 0;

                            do
                            {
                                ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, out result, (ushort)(1240 + i), 1, false, true);

                                if (ret == 1)
                                {
                                    attempt = 0;
                                    N = (short)result[0];
                                    break;

                                }
                                else if (attempt++ > 10)
                                {

                                    add_log("Ошибка чтения параметров фильтра");

                                    N = -1;

                                    break;
                                }
                            } while (true);



                            attempt = 0;

                            do
                            {
                                ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, out result, (ushort)(1247 + i), 1, false, true);

                                if (ret == 1)
                                {
                                    attempt = 0;
                                    Nv = (short)result[0];
                                    break;

                                }
                                else if (attempt++ > 10)
                                {

                                    add_log("Ошибка чтения параметров фильтра");

                                    Nv = -1;


                                    break;
                                }
                            } while (true);

                            do
                            {
                                ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, out result, (ushort)(1254 + i), 1, false, true);

                                if (ret == 1)
                                {
                                    attempt = 0;
                                    Ns = (short)result[0];
                                    break;

                                }
                                else if (attempt++ > 10)
                                {

                                    add_log("Ошибка чтения параметров фильтра");

                                    Ns = -1;

                                    break;
                                }
                            } while (true);

                            // Logs the channel one-based, followed by the four values; any value
                            // that could not be read shows as -1.
                            add_log("Канал - " + (i + 1).ToString());

                            add_log("Кол-во изм. - " + SWSCH.ToString() + " Размер окна - " + N.ToString() + " N верных - " + Nv.ToString() + " Усреднение - " + Ns.ToString());

                            Chanels_sch++;
                        }
                    }
                }

                catch
                {
                    // Any exception ends the loop quietly, and finally still re-enables the load
                    // button.
                    return;
                }

                finally
                {
                    switch_state_BTLF(true);
                }
            });
        }
        //=======================================================
        public void switch_state_BTSF(bool state)
        {
            this.InvokeIfRequired(new System.Action(() =>
            {
                Bt_Save_Filter.Enabled = state;
            }));
        }


        private void Bt_Save_Filter_Click(object sender, EventArgs e)
        {
            // Writes the four spin-box filter values to every checked channel among CH1–CH4. It
            // uses the same register bases as bt_Load_Filter_Click, offset by Chanels_sch. The
            // values are read on the UI thread below and captured by the task.
            int ret;
            ushort[] DataTosend = new ushort[2];

            int attempt = 0;

            byte DeviceAddr = (byte)nUD_Address.Value;

            UInt16 Chanels = 0;
            UInt16 Chanels_sch = 0;

            // The controls limit the ranges: window size and valid points 2–32, averaging 2–500,
            // and measurement count from 2 up to the NumericUpDown default maximum of 100.
            UInt16 N = (UInt16)Window_Size.Value;
            UInt16 Nv = (UInt16)TruePoint.Value;
            UInt16 Ns = (UInt16)SummPoint.Value;
            UInt16 SWSCH = (UInt16)ADC_SWITCH.Value;


            if (SettingsReader.Settings.EnableTCP)
            {
                if (!Exchange.client_status[0])
                {
                    return;
                }
            }
            else
            {
                if (!Parent_form.Exchange_Inst.SerialPort.IsOpen)
                {
                    return;
                }
            }


            if (CH1.Checked)
            {
                Chanels |= (UInt16)0x01;
            }
            if (CH2.Checked)
            {
                Chanels |= (UInt16)0x02;
            }
            if (CH3.Checked)
            {
                Chanels |= (UInt16)0x04;
            }
            if (CH4.Checked)
            {
                Chanels |= (UInt16)0x08;
            }

            // The save button is disabled here on the UI thread before the task starts, while the
            // load path disables its button inside its task.
            switch_state_BTSF(false);

            Task.Factory.StartNew(() =>
            {
                try
                {
                    do
                    {
                        // continue inside a do-while jumps to the while test, so bit positions 0
                        // through 11 are all visited. Only bits 0–3 can be set, so positions 4–11
                        // are skipped. With mask 0x08 only channel 4 is written, to registers
                        // 1405, 1243, 1250 and 1257.
                        if (((Chanels >> Chanels_sch) & 0x01) != 1)
                        {
                            Chanels_sch++;
                            continue;
                        }
                        else
                        {
                            attempt = 0;

                            do
                            {
                                DataTosend[0] = (ushort)SWSCH;

                                ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, ref DataTosend, 0, (ushort)(1402 + Chanels_sch), 1, true);

                                if (ret == 1)
                                {
                                    attempt = 0;

                                    add_log("Канал - " + (Chanels_sch + 1).ToString() + " Количество измерений отправлено");

                                    break;

                                }
                                else if (attempt++ > 10)
                                {

                                    add_log("Ошибка отправки количества измерений");

                                    switch_state_BTSF(true);

                                    break;

                                }
                            } while (true);

                            attempt = 0;

                            do
                            {
                                DataTosend[0] = (ushort)N;

                                ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, ref DataTosend, 0, (ushort)(1240 + Chanels_sch), 1, true);

                                if (ret == 1)
                                {
                                    attempt = 0;

                                    add_log("Канал - " + (Chanels_sch + 1).ToString() + " Размер окна отправлен");

                                    break;

                                }
                                else if (attempt++ > 10)
                                {

                                    add_log("Ошибка отправки размера окна");

                                    break;
                                }
                            } while (true);

                            attempt = 0;

                            do
                            {
                                DataTosend[0] = (ushort)Nv;

                                ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, ref DataTosend, 0, (ushort)(1247 + Chanels_sch), 1, true);

                                if (ret == 1)
                                {
                                    attempt = 0;

                                    add_log("Канал - " + (Chanels_sch + 1).ToString() + " Количество верных точек отправлено");

                                    break;

                                }
                                else if (attempt++ > 10)
                                {

                                    add_log("Ошибка отправки количество верных точек");

                                    break;
                                }
                            } while (true);

                            do
                            {
                                DataTosend[0] = (ushort)Ns;

                                ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, ref DataTosend, 0, (ushort)(1254 + Chanels_sch), 1, true);

                                if (ret == 1)
                                {
                                    attempt = 0;

                                    add_log("Канал - " + (Chanels_sch + 1).ToString() + " Количество точек усреднения отправлено");

                                    break;

                                }
                                else if (attempt++ > 10)
                                {

                                    add_log("Ошибка отправки количества точек усреднения");

                                    break;
                                }
                            } while (true);

                            Chanels_sch++;
                        }

                    } while (Chanels_sch != 12);

                    // Logged once after the channel loop even if some writes failed; those
                    // failures appear only as their own log lines.
                    add_log("Настройки каналов отправлены");

                    switch_state_BTSF(true);

                    return;


                }
                catch(Exception ex)
                {

                    // Unlike the load path, an exception here is logged in full before finally
                    // re-enables the button.
                    add_log("Ошибка - " + ex.ToString());

                    return;
                }

                finally
                {
                    switch_state_BTSF(true);
                }
            });
        }
        //===========================================================
        private void sw_timer_state(bool state)
        {
            // Lets the poll task, which runs off the UI thread, stop and restart the timer by
            // marshalling the Enabled change.
            this.InvokeIfRequired(new System.Action(() =>
            {
                Timer_Serial.Enabled = state;
            }));
        }

        private void Timer_Serial_Tick(object sender, EventArgs e)
        {
            // Runs every 25 ms while the timer is enabled. It captures the device address and the
            // CHCALIB channel on the UI thread, checks the link, then hands all reads to a task.
            int ret;
            int attempt = 0;

            ushort[] result = new ushort[24];

            byte DeviceAddr = (byte)nUD_Address.Value;

            UInt16 Freq = 0;
            UInt16 ADC = 0;
            UInt16 ADCF = 0;
            float Ves = 0;

            UInt16 ch_sel = 0;
            // Zero-based calibration channel (0–5), used only for the manual range read.
            UInt16 ch_sel_2 = (UInt16)CHCALIB.SelectedIndex;

            if (SettingsReader.Settings.EnableTCP)
            {
                if (!Exchange.client_status[0])
                {
                    return;
                }
            }
            else
            {
                if (!Parent_form.Exchange_Inst.SerialPort.IsOpen)
                {
                    return;
                }
            }

            Task.Factory.StartNew(() =>
            {
                try
                {
                    // Stops the timer for the length of the poll; finally restarts it, so ticks do
                    // not pile up behind a slow exchange.
                    sw_timer_state(false);

                    // In manual range mode, reads the filtered code at 1220 + calibration channel
                    // and scales it as diapazon_mc / 65535 × code. With a range of 500 and code
                    // 32768 the display shows about 250.004.
                    if (check_Manual_Calibrate())
                    {
                        attempt = 0;

                        do
                        {
                            ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, out result, (ushort)(1220 + ch_sel_2), 1, false, true);

                            if (ret == 1)
                            {
                                attempt = 0;
                                ADCF = result[0];

                                float ves_tek = (float)(diapazon_mc / 65535.0) * ADCF;

                                update_ves_manualcalib(ves_tek);

                                break;
                            }
                            else if (attempt++ > 10)
                            {
                                // After the last failure the task pauses 100 ms, logs the channel
                                // one-based, and goes on with the rest of the poll.
                                Thread.Sleep(100);

                                add_log("Ошибка запроса кода АЦПФ канал - " + (ch_sel_2 + 1).ToString());
                                break;
                            }
                        } while (true);
                    }

                    // Reads only the ADCs whose Run button was pressed. For each one it fetches
                    // frequency, raw code, filtered code and weight in that order, then shows them
                    // together at the end.
                    for (int i = 0; i < 2; i++)
                    {
                        if (check_adc_run(i))
                        {
                            attempt = 0;

                            do
                            {
                                // The measured frequency is at 1400 for the first ADC and 1401 for
                                // the second.
                                ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, out result, (ushort)(1400 + i), 1, false, true);

                                if (ret == 1)
                                {
                                    attempt = 0;
                                    Freq = result[0];

                                    update_exchange(i);

                                    break;
                                }
                                else if (attempt++ > 10)
                                {
                                    Thread.Sleep(100);

                                    add_log("Ошибка запроса частоты - " + (i + 1).ToString());
                                    break;
                                }
                            } while (true);

                            // The input channel is read from the panel on every pass, so a change
                            // in CH_n takes effect on the next poll.
                            ch_sel = chanel_sel(i);

                            attempt = 0;

                            do
                            {
                                // The raw code address is 1265 + channel + 3 × ADC index, i.e.
                                // three channel slots per ADC. ADC 2, channel 3 gives 1265 + 2 + 3
                                // = 1270.
                                ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, out result, (ushort)((ushort)(1265 + ch_sel) + (ushort)(i * 3)), 1, false, true);

                                if (ret == 1)
                                {
                                    attempt = 0;
                                    ADC = result[0];

                                    update_exchange(i);

                                    break;
                                }
                                else if (attempt++ > 10)
                                {
                                    Thread.Sleep(100);

                                    add_log("Ошибка запроса кода АЦП - " + (i + 1).ToString());
                                    break;
                                }
                            } while (true);

                            attempt = 0;

                            do
                            {
                                // The filtered code uses the same layout from base 1220, so ADC 2,
                                // channel 3 gives 1225. The manual read above uses 1220 + CHCALIB
                                // index, so calibration channels 4–6 (1223–1225) hit the same
                                // addresses this loop uses for the second ADC.
                                ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, out result, (ushort)((ushort)(1220 + ch_sel) + (ushort)(i * 3)), 1, false, true);

                                if (ret == 1)
                                {
                                    attempt = 0;
                                    ADCF = result[0];

                                    update_exchange(i);

                                    break;
                                }
                                else if (attempt++ > 10)
                                {
                                    Thread.Sleep(100);

                                    add_log("Ошибка запроса кода АЦПФ - " + (i + 1).ToString());
                                    break;
                                }
                            } while (true);

                            attempt = 0;

                            do
                            {
                                // The weight is a 32-bit float in two registers at 1000 + 4 ×
                                // channel + 12 × ADC index. ADC 2, channel 3 gives 1000 + 8 + 12 =
                                // 1020.
                                ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, out result, (ushort)(1000 + ch_sel * 4 + i * 12), 2, false, true);

                                if (ret == 1)
                                {
                                    attempt = 0;

                                    byte[] bytes = new byte[4];

                                    // Copies the two words in array order into four bytes and
                                    // decodes them in host byte order, so result[0] supplies the
                                    // first two bytes. Bt_Calib_Click and BT_MCalib_Click encode
                                    // floats the same way.
                                    Buffer.BlockCopy(result, 0, bytes, 0, 4);

                                    Ves = BitConverter.ToSingle(bytes, 0);
                                    break;

                                }
                                else if (attempt++ > 10)
                                {
                                    Thread.Sleep(100);

                                    add_log("Ошибка запроса Веса - " + (i + 1).ToString());
                                    break;
                                }
                            } while (true);

                            // A failed read leaves its variable as it was. The panel then shows 0,
                            // or a value left over from the first ADC earlier in the same pass.
                            update_adc_param(i, Freq, ADC, ADCF, Ves);
                        }
                    }
                }      
                catch
                {
                    // Exceptions end the poll silently; finally restarts the timer so polling
                    // resumes.
                    return;
                }

                finally
                {
                    sw_timer_state(true);
                }
            });
        }
        //================================================================
        private void Freq_1_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Both DrawItem handlers forward to the shared owner-draw routine.
            cbxDesign_DrawItem(sender, e);
        }

        private void KU_1_DrawItem(object sender, DrawItemEventArgs e)
        {
            cbxDesign_DrawItem(sender, e);
        }

        private void ET14_Load(object sender, EventArgs e)
        {
            // Renumbers the tab order of the form's direct children on a separate task.
            Task.Factory.StartNew(() =>
            {
                SetTabIndexes(this);
            });

            // Default selections: Freq index 3 ("123 Гц") and gain index 7 ("7 - 19.53 мВ") with
            // one channel on both ADCs, 115200 baud at index 5, input channel 1 on both ADCs, and
            // calibration channel 1.
            Freq_1.SelectedIndex = 3;
            KU_1.SelectedIndex = 7;
            CH_Number_1.SelectedIndex = 0;


            Freq_2.SelectedIndex = 3;
            KU_2.SelectedIndex = 7;
            CH_Number_2.SelectedIndex = 0;

            cbSpeed.SelectedIndex = 5;

            CH_1.SelectedIndex = 0;
            CH_2.SelectedIndex = 0;

            CHCALIB.SelectedIndex = 0;
        }

        private void cbSpeed_1_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
        //===================================================
        private void ReadSettings_1_Click(object sender, EventArgs e)
        {
            // Reads the channel count, gain code and data-rate code from 1207–1209 plus 1000 per
            // ADC, so ADC 2 uses 2207–2209. It also reads the max and min counts from 3000 + 2i
            // and 3001 + 2i, so ADC 2 uses 3002 and 3003. The results go to the panel and the log.
            int i;

            int ret;
            ushort[] result = new ushort[1];
            Int16 CH_NUM;
            Int16 ADC_Gain;
            Int16 ADC_Freq;
            Int16 Max_Point;
            Int16 Min_Point;

            int attempt = 0;

            byte DeviceAddr = (byte)nUD_Address.Value;

            if (SettingsReader.Settings.EnableTCP)
            {
                if (!Exchange.client_status[0])
                {
                    return;
                }
            }
            else
            {
                if (!Parent_form.Exchange_Inst.SerialPort.IsOpen)
                {
                    return;
                }
            }


            // Both read buttons share this handler. The sender's Name picks ADC index i (0 or 1);
            // any other sender returns without reading.
            if ((sender as Button).Name == "ReadSettings_1")
                i = 0;
            else if ((sender as Button).Name == "ReadSettings_2")
                i = 1;
            else
                return;


            Task.Factory.StartNew(() =>
            {
                try
                {
                    switch_state_rds(false, i);

                    attempt = 0;

                    do
                    {
                        ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, out result, (ushort)(1207 + (ushort)(i * 1000)), 1, false, true);

                        if (ret == 1)
                        {
                            attempt = 0;
                            CH_NUM = (short)result[0];
                            break;

                        }
                        else if (attempt++ > 10)
                        {

                            add_log("Ошибка чтения параметров АЦП " + (i + 1).ToString());

                            CH_NUM = -1;

                            break;
                        }
                    } while (true);

                    attempt = 0;

                    do
                    {
                        ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, out result, (ushort)(1208 + (ushort)(i * 1000)), 1, false, true);

                        if (ret == 1)
                        {
                            attempt = 0;
                            ADC_Gain = (short)result[0];
                            break;

                        }
                        else if (attempt++ > 10)
                        {
                            add_log("Ошибка чтения параметров АЦП " + (i + 1).ToString());
                            ADC_Gain = -1;

                            break;
                        }
                    } while (true);

                    do
                    {
                        ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, out result, (ushort)(1209 + (ushort)(i * 1000)), 1, false, true);

                        if (ret == 1)
                        {
                            attempt = 0;

                            ADC_Freq = (short)result[0];
                            break;

                        }
                        else if (attempt++ > 10)
                        {
                            add_log("Ошибка чтения параметров АЦП " + (i + 1).ToString());
                            ADC_Freq = -1;

                            break;
                        }
                    } while (true);

                    do
                    {
                        ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, out result, (ushort)(3000 + (ushort)(i * 2)), 1, false, true);

                        if (ret == 1)
                        {
                            attempt = 0;

                            Max_Point = (short)result[0];
                            break;

                        }
                        else if (attempt++ > 10)
                        {
                            add_log("Ошибка чтения параметров АЦП " + (i + 1).ToString());
                            Max_Point = -1;

                            break;
                        }
                    } while (true);
                    do
                    {
                        ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, out result, (ushort)(3001 + (ushort)(i * 2)), 1, false, true);

                        if (ret == 1)
                        {
                            attempt = 0;

                            Min_Point = (short)result[0];
                            break;

                        }
                        else if (attempt++ > 10)
                        {
                            add_log("Ошибка чтения параметров АЦП " + (i + 1).ToString());
                            Min_Point = -1;

                            break;
                        }
                    } while (true);

                    // The device holds the channel count one-based while CH_Number_n is indexed
                    // from 0, so 1 is subtracted; WriteSettings_1_Click adds it back. A count of 1
                    // selects the only item, index 0.
                    update_cb(i, (short)(CH_NUM - 1), ADC_Gain, ADC_Freq, Max_Point, Min_Point);

                    add_log("АЦП - " + (i + 1).ToString() + " Количество каналов - " + CH_NUM.ToString() + " Коэфф. Ус. - " + ADC_Gain.ToString() + " Частота - " + ADC_Freq.ToString() + " Max - " + Max_Point.ToString() + " Min - " + Min_Point.ToString());
                }

                catch
                {
                    return;
                }

                finally
                {
                    switch_state_rds(true, i);
                }

            });
        }
        //------------------------
        private void WriteSettings_1_Click(object sender, EventArgs e)
        {
            // Mirror of ReadSettings_1_Click: the same sender test picks the ADC and the same
            // registers are written. The order is max count, min count, channel count, gain, then
            // data rate, with a 100 ms pause between writes.
            int i;

            int ret;
            ushort[] DataTosend = new ushort[2];

            int attempt = 0;

            byte DeviceAddr = (byte)nUD_Address.Value;

            if (SettingsReader.Settings.EnableTCP)
            {
                if (!Exchange.client_status[0])
                {
                    return;
                }
            }
            else
            {
                if (!Parent_form.Exchange_Inst.SerialPort.IsOpen)
                {
                    return;
                }
            }

            if ((sender as Button).Name == "WriteSettings_1")
                i = 0;
            else if ((sender as Button).Name == "WriteSettings_2")
                i = 1;
            else
                return;


            // All control values are read here on the UI thread and captured by the task, which
            // touches the form only through the InvokeIfRequired helpers.
            Panel Panel_intr = base.Controls["P_ADC_" + (i + 1).ToString()] as Panel;

            // Adding 1 turns the zero-based combo index back into the device's one-based channel
            // count.
            Int16 CH_NUM = (Int16)((Panel_intr.Controls["CH_Number_" + (i + 1).ToString()] as ComboBox).SelectedIndex + 1);
            // Gain and data rate are sent as list positions: KU index 0 is the "2.5 В" entry
            // through index 7 for "19.53 мВ", and Freq indexes 0–15 follow the order of the Freq_n
            // list.
            Int16 ADC_Gain = (Int16)((Panel_intr.Controls["KU_" + (i + 1).ToString()] as ComboBox).SelectedIndex);
            Int16 ADC_Freq = (Int16)((Panel_intr.Controls["Freq_" + (i + 1).ToString()] as ComboBox).SelectedIndex);
            //-----------------------------------------------------------------------------
            Int16 Max_Point = (Int16)((Panel_intr.Controls["Max_Count_" + (i + 1).ToString()] as NumericUpDown).Value);
            // The spin boxes keep both counts within 1–32, so the Int16 casts keep the full value.
            Int16 Min_Point = (Int16)((Panel_intr.Controls["Min_Count_" + (i + 1).ToString()] as NumericUpDown).Value);
            //-----------------------------------------------------------------------------


            Task.Factory.StartNew(() =>
            {
                try
                {
                    switch_state_wds(false, i);

                    do
                    {
                        DataTosend[0] = (ushort)Max_Point;
                        ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, ref DataTosend, 0, (ushort)(3000 + (ushort)(i * 2)), 1, true);

                        if (ret == 1)
                        {
                            attempt = 0;

                            add_log("АЦП - " + (i + 1).ToString() + " Max_Count отправлено");

                            break;

                        }
                        else if (attempt++ > 10)
                        {

                            add_log("Нет ответа от контроллера");

                            break;

                        }
                    } while (true);


                    Thread.Sleep(100);

                    do
                    {
                        DataTosend[0] = (ushort)Min_Point;
                        ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, ref DataTosend, 0, (ushort)(3001 + (ushort)(i * 2)), 1, true);

                        if (ret == 1)
                        {
                            attempt = 0;

                            add_log("АЦП - " + (i + 1).ToString() + " Min_Count отправлено");

                            break;

                        }
                        else if (attempt++ > 10)
                        {

                            add_log("Нет ответа от контроллера");

                            break;
                        }
                    } while (true);

                    //---------------------------------

                    Thread.Sleep(100);

                    do
                    {
                        DataTosend[0] = (ushort)CH_NUM;
                        ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, ref DataTosend, 0, (ushort)(1207 + (ushort)(i * 1000)), 1, true);

                        if (ret == 1)
                        {
                            attempt = 0;

                            add_log("АЦП - " + (i + 1).ToString() + " Количество каналов отправлено");

                            break;

                        }
                        else if (attempt++ > 10)
                        {

                            add_log("Нет ответа от контроллера");

                            break;
                        }
                    } while (true);

                    Thread.Sleep(100);

                    do
                    {
                        DataTosend[0] = (ushort)ADC_Gain;
                        ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, ref DataTosend, 0, (ushort)(1208 + (ushort)(i * 1000)), 1, true);

                        if (ret == 1)
                        {
                            attempt = 0;

                            add_log("АЦП - " + (i + 1).ToString() + " Коэффициент усиления отправлен");

                            break;

                        }
                        else if (attempt++ > 10)
                        {

                            add_log("Нет ответа от контроллера");

                            break;
                        }
                    } while (true);

                    Thread.Sleep(100);

                    do
                    {
                        DataTosend[0] = (ushort)ADC_Freq;
                        ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, ref DataTosend, 0, (ushort)(1209 + (ushort)(i * 1000)), 1, true);

                        if (ret == 1)
                        {
                            attempt = 0;

                            add_log("АЦП - " + (i + 1).ToString() + " Частота опроса отправлена");

                            break;

                        }
                        else if (attempt++ > 10)
                        {

                            add_log("Нет ответа от контроллера");

                            break;
                        }
                    } while (true);
                    // Logged after all five writes, whatever their individual outcome.
                    add_log("Настройки АЦП отправлены");

                }

                catch (Exception ex)
                {
                    
                    add_log("Ошибка - " + ex.ToString());

                    return;
                }

                finally
                {
                    switch_state_wds(true, i);
                }
            });
        }
        //=========================================================================
        private void Speed_Read_Click(object sender, EventArgs e)
        {
            // Reads the UART baud rate as a 32-bit value from the two registers starting at 1202
            // and selects it in cbSpeed.
            int ret;
            int attempt = 0;

            ushort[] result = new ushort[2];
            byte DeviceAddr = (byte)nUD_Address.Value;

            UInt32 Speed = 0;

            if (SettingsReader.Settings.EnableTCP)
            {
                if (!Exchange.client_status[0])
                {
                    return;
                }
            }
            else
            {
                if (!Parent_form.Exchange_Inst.SerialPort.IsOpen)
                {
                    return;
                }
            }

            Task.Factory.StartNew(() =>
            {
                try
                {
                    switch_state_Speed_Read(false);

                    attempt = 0;

                    do
                    {
                        ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, out result, 1202, 2, false, true);

                        if (ret == 1)
                        {
                            attempt = 0;

                            // The low word comes first. 115200 = 0x0001C200 arrives as result[0] =
                            // 0xC200 and result[1] = 0x0001, and (1 << 16) + 0xC200 gives 115200
                            // again.
                            Speed = ((UInt32)result[1] << 16) + result[0];

                            update_Speed(Speed);

                            break;

                        }
                        else if (attempt++ > 10)
                        {

                            add_log("Ошибка чтения скорости Uart");

                            break;

                        }
                    } while (true);

                    // Logged after the loop, so a failed read logs Speed's initial value of 0.
                    add_log("Скорость Uart - " + Speed.ToString());
                }

                catch
                {
                    return;
                }

                finally
                {
                    switch_state_Speed_Read(true);
                }

            });
        }

        private void Speed_Write_Click(object sender, EventArgs e)
        {
            int ret;
            ushort[] DataTosend = new ushort[2];

            int attempt = 0;

            byte DeviceAddr = (byte)nUD_Address.Value;

            UInt32 speed_val = 0;

            if (SettingsReader.Settings.EnableTCP)
            {
                if (!Exchange.client_status[0])
                {
                    return;
                }
            }
            else
            {
                if (!Parent_form.Exchange_Inst.SerialPort.IsOpen)
                {
                    return;
                }
            }

            // Converted on the UI thread; the task uses only the captured number.
            speed_val = Convert.ToUInt32(cbSpeed.Text);

            Task.Factory.StartNew(() =>
            {
                try
                {
                    switch_state_Speed_Write(false);

                    do
                    {
                        // Split into low and high words in the order Speed_Read_Click expects:
                        // 921600 = 0x000E1000 gives DataTosend[0] = 0x1000 and DataTosend[1] =
                        // 0x000E.
                        DataTosend[0] = (ushort)(speed_val & 0xffff);
                        DataTosend[1] = (ushort)((speed_val >> 16) & 0xffff);

                        ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, ref DataTosend, 0, 1202, 2, true);

                        if (ret == 1)
                        {
                            attempt = 0;
                            add_log("Скорость Uart - " + speed_val.ToString());

                            Thread.Sleep(100);
                            break;

                        }
                        else if (attempt++ > 10)
                        {

                            add_log("Нет ответа от контроллера");

                            break;

                        }
                    } while (true);

                    add_log("Настройки Uart отправлены");

                }

                catch (Exception ex)
                {
                    add_log("Ошибка - " + ex.ToString());
                    return;
                }

                finally
                {
                    switch_state_Speed_Write(true);
                }
            });
        }

        private void ADC_Run_1_Click(object sender, EventArgs e)
        {
            // Starting an ADC only swaps its buttons. The disabled Run button is the flag that
            // check_adc_run reads, so the timer begins polling that ADC on its next pass. Both Run
            // buttons share this handler and are told apart by Name.
            if ((sender as Button).Name == "ADC_Run_1")
            {
                ADC_Run_1.Enabled = false;
                ADC_Stop_1.Enabled = true;
                return;
            }

            if ((sender as Button).Name == "ADC_Run_2")
            {
                ADC_Run_2.Enabled = false;
                ADC_Stop_2.Enabled = true;
                return;
            }
        }

        private void ADC_Stop_1_Click(object sender, EventArgs e)
        {
            // Re-enabling Run stops the timer from polling that ADC, and Stop is disabled until
            // the next start.
            if ((sender as Button).Name == "ADC_Stop_1")
            {
                ADC_Run_1.Enabled = true;
                ADC_Stop_1.Enabled = false;
                return;
            }

            if ((sender as Button).Name == "ADC_Stop_2")
            {
                ADC_Run_2.Enabled = true;
                ADC_Stop_2.Enabled = false;
                return;
            }
        }

        private void P_ADC_2_Paint(object sender, PaintEventArgs e)
        {

        }
        //========================================================
        public void switch_state_calib_bt(bool state)
        {
            this.InvokeIfRequired(new System.Action(() =>
            {
                Bt_Calib.Enabled = state;
            }));
        }
        //--------------------------------
        public void switch_state_continur_bt(bool state)
        {
            // Continue is enabled and shown together, and hidden together, so it can be pressed
            // only during the wait after zero calibration.
            this.InvokeIfRequired(new System.Action(() =>
            {
                bt_Continue.Enabled = state;
                bt_Continue.Visible = state;
            }));
        }
        //--------------------------------
        public void update_progress_bar(UInt16 value)
        {


            // The value comes straight from register 1210; the bar keeps its default 0–100 range.
            this.InvokeIfRequired(new System.Action(() =>
            {
                Progress.Value = (int)value;
            }));
        }
        //--------------------------------
        public bool Check_Continue()
        {
            // Polled every 100 ms by the calibration task; bt_Continue_Click sets the flag on the
            // UI thread.
            return continue_bt_press;
        }

        private void Bt_Calib_Click(object sender, EventArgs e)
        {
            // Runs the two-point calibration of the CHCALIB channel on a task. The steps are:
            // select the channel (1211), start zero calibration (1212), poll progress (1210) up to
            // 100, send the load weight as a float to the two registers from 1214, wait for
            // Continue, start range calibration (1213), then poll progress again. state_calib
            // turns false at the first failed step, and each later step checks it and is skipped.
            int ret;
            ushort[] DataTosend = new ushort[2];

            int attempt = 0;

            ushort[] result = new ushort[2];

            byte DeviceAddr = (byte)nUD_Address.Value;

            UInt16 ch = (UInt16)CHCALIB.SelectedIndex;

            bool state_calib = true;

            UInt16 progress = 0;

            float Ves;

            // The weight is parsed before the link check. Text that does not parse puts focus back
            // on Ves_G and nothing is sent.
            bool state = float.TryParse(Ves_G.Text, out Ves);

            // Cleared first so a Continue press from an earlier run cannot end this run's wait.
            continue_bt_press = false;

            if (state == false)
            {
                Ves_G.Select();
                return;
            }

            if (SettingsReader.Settings.EnableTCP)
            {
                if (!Exchange.client_status[0])
                {
                    return;
                }
            }
            else
            {
                if (!Parent_form.Exchange_Inst.SerialPort.IsOpen)
                {
                    return;
                }
            }

            UInt32 speed_val = Convert.ToUInt32(cbSpeed.Text);

            Task.Factory.StartNew(() =>
            {
                try
                {
                    switch_state_calib_bt(false);

                    // Calibrate channel

                    if (state_calib)
                    {
                        do
                        {
                            DataTosend[0] = ch;

                            // Writes the zero-based channel index; the log shows it one-based.
                            ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, ref DataTosend, 0, 1211, 1, true);

                            if (ret == 1)
                            {
                                attempt = 0;
                                add_log("Номер канала калибровки - " + (ch + 1).ToString());

                                Thread.Sleep(100);
                                break;

                            }
                            else if (attempt++ > 10)
                            {

                                add_log("Нет ответа от контроллера");
                                state_calib = false;

                                break;

                            }
                            // Reached only on a failure that has not yet used up the attempts, so
                            // each retry of this write adds a no-answer line to the log.
                            add_log("Нет ответа от контроллера");
                        } while (true);
                    }

                    //================================================
                    //Calibration begin
                    attempt = 0;
                    if (state_calib)
                    {
                        do
                        {
                            // Writing 0xffff to 1212 starts zero calibration; 1213 later gets the
                            // same value to start range calibration.
                            DataTosend[0] = 0xffff;
                            ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, ref DataTosend, 0, 1212, 1, true);

                            if (ret == 1)
                            {
                                attempt = 0;

                                add_log("Калибровка нуля");
                                Thread.Sleep(100);
                                break;

                            }
                            else if (attempt++ > 10)
                            {

                                add_log("Нет ответа от контроллера");
                                state_calib = false;
                                break;

                            }
                        } while (true);
                    }

                    //Waiting for the end of calibration
                    attempt = 0;
                    if (state_calib)
                    {
                        do
                        {
                            // Polls with no delay between reads; continue goes straight to another
                            // read until the progress register reports 100 or more. At that point
                            // Continue is offered.
                            ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, out result, 1210, 1, false, true);

                            if (ret == 1)
                            {
                                attempt = 0;

                                progress = result[0];

                                update_progress_bar(progress);

                                if (progress >= 100)
                                {
                                    switch_state_continur_bt(true);

                                    break;
                                }

                                continue;

                            }
                            else if (attempt++ > 10)
                            {

                                add_log("Ошибка чтения статуса калибровки");

                                state_calib = false;
                                break;

                            }
                        } while (true);

                    }
                    attempt = 0;
                    //================================
                    if (state_calib)
                    {
                        // The float's four bytes from BitConverter, in host order, are copied into
                        // the two words, so DataTosend[0] carries the first two bytes. This
                        // matches how the timer decodes weights.
                        byte[] bytes = new byte[4];
                        bytes = BitConverter.GetBytes(Ves);

                        Buffer.BlockCopy(bytes, 0, DataTosend, 0, 4);

                        do
                        {
                            ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, ref DataTosend, 0, 1214, 2, true);

                            if (ret == 1)
                            {
                                attempt = 0;
                                add_log("Вес отправлен");

                                Thread.Sleep(100);
                                break;

                            }
                            else if (attempt++ > 10)
                            {

                                add_log("Нет ответа от контроллера");
                                state_calib = false;
                                break;

                            }
                        } while (true);
                    }


                    // Waits for the operator's Continue press. The wait is skipped at once if any
                    // earlier step failed; the 100 ms sleep keeps it from spinning.
                    while (state_calib && !Check_Continue())
                    { Thread.Sleep(100); }

                    // Hides Continue again whether the wait ended by a press or by an earlier
                    // failure.
                    switch_state_continur_bt(false);
                    //==================================

                    if (state_calib)
                    {
                        do
                        {
                            DataTosend[0] = 0xffff;
                            ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, ref DataTosend, 0, 1213, 1, true);

                            if (ret == 1)
                            {
                                attempt = 0;
                                add_log("Калибровка Диапзаона");
                                Thread.Sleep(100);
                                break;

                            }
                            else if (attempt++ > 10)
                            {

                                add_log("Нет ответа от контроллера");
                                state_calib = false;
                                break;

                            }
                        } while (true);
                    }

                    //Waiting for the end of calibration
                    attempt = 0;
                    if (state_calib)
                    {
                        do
                        {
                            ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, out result, 1210, 1, false, true);

                            if (ret == 1)
                            {
                                attempt = 0;

                                progress = result[0];

                                update_progress_bar(progress);

                                // Same progress wait as after the zero step; it ends once the
                                // register reaches 100.
                                if (progress < 100)
                                {
                                    continue;

                                }

                                break;

                            }
                            else if (attempt++ > 10)
                            {

                                add_log("Ошибка чтения статуса калибровки");

                                state_calib = false;
                                break;

                            }
                        } while (true);

                    }

                    //========================
                    if (state_calib)
                    {
                        // Only a run in which every step succeeded logs completion.
                        add_log("Калибровка окончена");
                    }
                }

                catch (Exception ex)
                {


                    add_log("Ошибка - " + ex.ToString());
                    return;
                }

                finally
                {
                    switch_state_calib_bt(true);
                }
            });
        }

        private void bt_Continue_Click(object sender, EventArgs e)
        {
            // Only sets the flag; the calibration task sees it within one 100 ms sleep.
            continue_bt_press = true;
        }

        private void BT_MCalib_Click(object sender, EventArgs e)
        {
            // Toggles manual range mode. Leaving the mode needs no device exchange. Entering it
            // writes the range as a float to two registers at 1320 + channel and, on success,
            // stores it for the timer's weight display and for Send_Ves_Click. The exchange runs
            // on the UI thread rather than a task, so the window waits for the reply and the 100
            // ms pause.
            float Diapazon_TK;
            ushort[] DataTosend = new ushort[2];

            int attempt = 0;

            byte DeviceAddr = (byte)nUD_Address.Value;
            bool state_dia = float.TryParse(Diapazon.Text, out Diapazon_TK);

            UInt16 ch = (UInt16)CHCALIB.SelectedIndex;

            // A visible icon means the mode is on, so this click leaves it and unlocks the channel
            // combo.
            if (Manual_Calibrate.Visible)
            {
                Manual_Calibrate.Visible = false;
                Send_Ves.Visible = false;
                CHCALIB.Enabled = true;
                return;
            }

            // The range must parse and be positive; otherwise focus returns to the range box.
            if ((state_dia == false) || (Diapazon_TK <= 0))
            {
                Diapazon.Select();
                return;
            }

            if (SettingsReader.Settings.EnableTCP)
            {
                if (!Exchange.client_status[0])
                {
                    return;
                }
            }
            else
            {
                if (!Parent_form.Exchange_Inst.SerialPort.IsOpen)
                {
                    return;
                }
            }
            attempt = 0;

            byte[] bytes = new byte[4];
            // Encoded like the calibration weight: host-order float bytes, with the first two in
            // DataTosend[0].
            bytes = BitConverter.GetBytes(Diapazon_TK);

            Buffer.BlockCopy(bytes, 0, DataTosend, 0, 4);

            do
            {
                // Channel 2 (CHCALIB index 1) writes to the registers starting at 1321.
                if (Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, ref DataTosend, 0, (ushort)(1320 + ch), 2, true) == 1)
                {
                    attempt = 0;
                    add_log("Диапазон отправлен");

                    diapazon_mc = Diapazon_TK;

                    // Weight per code: a range of 500 gives 500 / 65535 ≈ 0.00763.
                    adc_div = (float)(diapazon_mc / 65535.0);

                    Thread.Sleep(100);
                    break;

                }
                else if (attempt++ > 10)
                {

                    add_log("Нет ответа от контроллера");

                    // Gives up without entering the mode, so diapazon_mc and adc_div keep their
                    // previous values.
                    return;

                }
            } while (true);

            // With the combo locked, the timer keeps reading the channel whose range was just
            // written, and Send_Ves_Click writes to that same channel.
            CHCALIB.Enabled = false;

            Manual_Calibrate.Visible = true;
            Send_Ves.Visible = true;

            // Pre-fills the weight box with 0. Send_Ves_Click rejects 0 as not positive, so a
            // weight must be typed before sending.
            Ves_Zad.Text = 0.ToString();
        }

        private void Send_Ves_Click(object sender, EventArgs e)
        {
            // Turns a known weight into an ADC code with adc_div and writes it to 1380 + channel,
            // then leaves manual range mode. It acts only while the mode is on, which also means
            // BT_MCalib_Click has already replaced adc_div's default of 1.0.
            float Ves_TK;
            ushort[] DataTosend = new ushort[2];

            int attempt = 0;

            byte DeviceAddr = (byte)nUD_Address.Value;

            bool state = float.TryParse(Ves_Zad.Text, out Ves_TK);

            UInt16 ch = (UInt16)CHCALIB.SelectedIndex;

            if (Manual_Calibrate.Visible == false)
            {
                return;
            }


            if ((state == false) || (Ves_TK <= 0))
            {
                Ves_Zad.Select();
                return;
            }

            if (SettingsReader.Settings.EnableTCP)
            {
                if (!Exchange.client_status[0])
                {
                    return;
                }
            }
            else
            {
                if (!Parent_form.Exchange_Inst.SerialPort.IsOpen)
                {
                    return;
                }
            }

            attempt = 0;


            // Weight to code: with a range of 500, a weight of 250 gives 250 / (500 / 65535) ≈
            // 32767.5, which the ushort cast truncates to 32767.
            Ves_TK /= adc_div;

            DataTosend[0] = (ushort)Ves_TK;

            do
            {
                // Channel 3 (CHCALIB index 2) writes to 1382.
                if (Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, ref DataTosend, 0, (ushort)(1380 + ch), 1, true) == 1)
                {
                    attempt = 0;
                    add_log("Вес 0 отправлен");

                    Thread.Sleep(100);
                    break;

                }
                else if (attempt++ > 10)
                {

                    // On failure the mode stays on, so the operator can correct the weight and
                    // send again.
                    add_log("Нет ответа от контроллера");

                    return;

                }
            } while (true);

            // Success ends manual mode: hides the icon and send button, clears the weight text and
            // unlocks the channel combo.
            Manual_Calibrate.Visible = false;
            Send_Ves.Visible = false;
            Ves_Zad.Text = null;

            CHCALIB.Enabled = true;

        }
    }
}
