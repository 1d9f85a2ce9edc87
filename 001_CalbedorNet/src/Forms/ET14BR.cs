/*
 * Configures and monitors a multi-channel ADC device over Modbus through a docking tool window,
 * and logs every step to Log_Window. Each device action follows one pattern. It checks the
 * connection: the first TCP client status in TCP mode, otherwise the open serial port. It captures
 * control values on the UI thread, then runs the exchange on a Task that locks its button, retries
 * each register access until success or a twelfth failure, logs the outcome, and unlocks the
 * button in finally. Timer_Serial polls live readings while acquisition is marked as running,
 * pausing itself during each pass. ADC_Sel caches the ADC number last written to register 1205, so
 * reads, writes and polling re-send it only when ADC_SEL_CB changes. adc_div and diapazon_mc, set
 * by the manual range step, feed Send_Ves_Click and the timer's weight display, and
 * continue_bt_press links bt_Continue to the calibration task.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Calbedor.Net.Classes;
using Calbedor.Net.Classes.Exchange;
using Calbedor.Net.Classes.Utils;
using Calbedor.Net.Properties;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Calbedor.Net.Forms
{
    public partial class ET14BR : Dock.ToolWindow
    {
        public string TX_String = string.Empty;
        /// <summary>
        /// Supplies Exchange_Inst.SerialPort, which every Modbus call in this form passes, even in
        /// TCP mode. In serial mode it must be assigned before the timer's first tick, because the
        /// tick reads Parent_form.Exchange_Inst.SerialPort!.IsOpen straight away.
        /// </summary>
        public MainForm Parent_form;
        /// <summary>
        /// Weight units per 16-bit ADC count, set to diapazon / 65535 by BT_MCalib_Click once the
        /// range write succeeds; Send_Ves_Click divides by it. The initial 1 never reaches a send,
        /// because Send_Ves_Click requires the Manual_Calibrate marker, which becomes visible only
        /// after this field is set.
        /// </summary>
        public float adc_div = 1;
        /// <summary>
        /// Range accepted for manual calibration, stored together with adc_div. Timer_Serial_Tick
        /// multiplies the filtered code by diapazon_mc / 65535 to show the live weight in Ves_Izm.
        /// </summary>
        public float diapazon_mc = 0;
        private byte[] bytes;
        /// <summary>
        /// Position of the ADC last written to register 1205 by set_adc_number. The value -1 means
        /// nothing has been sent, so the next comparison with get_adc_number (0..3 once Load
        /// selects index 0) differs and forces a write. ReadSettings_1_Click and ADC_Run_1_Click
        /// reset it to -1 for that reason.
        /// </summary>
        public int ADC_Sel = -1;
        private bool Timer_In_Use = false;
        /// <summary>
        /// True while the channel boxes are treated as all checked. Check_ALL_Click inverts it and
        /// applies the new value to the boxes. It starts true because the designer creates every
        /// box checked.
        /// </summary>
        private bool Check_All = true;
        private List<string> TermTypeText = new List<string>{
            "R", "S", "B", "J", "T", "E", "K", "N", "A1", "A2", "A3", "L", "M"
        };

        /// <summary>
        /// InitializeComponent also creates Timer_Serial enabled with a 25 ms interval, so polling
        /// ticks begin without any further call.
        /// </summary>
        public ET14BR()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Renumbers the tab order of parent's direct children by position, top edge first and then
        /// left edge, assigning 0, 1, 2 and so on in sorted order. Controls inside nested panels
        /// keep their designer indexes, because only parent.Controls is visited. On this form
        /// Log_Window (top 1) gets 0. The top-3 row follows, ordered by left edge: cbSpeed 386,
        /// Speed_Read 504, Speed_Write 533, bt_Clear 562. nUD_Address at top 4 comes next.
        /// </summary>
        private static void SetTabIndexes(Control parent)
        {
            // Copied into a list because the control collection itself offers no sort.
            var controlsWithProximity = new List<Control>(parent.Controls.Count);
            foreach (Control ctrl in parent.Controls)
            {
                controlsWithProximity.Add(ctrl);
            }

            // List.Sort is not stable, so two controls at exactly the same Top and Left may end up
            // in either order.
            controlsWithProximity.Sort(new ControlSorter());

            int index = 0;
            foreach (Control ctrl in controlsWithProximity)
            {
                ctrl.TabIndex = index;
                ++index;
            }
        }

        /// <summary>
        /// Owner-draw handler that centres each item's text both horizontally and vertically within
        /// its bounds. It returns at once when the sender is not a ComboBox.
        /// </summary>
        private void cbxDesign_DrawItem(object sender, DrawItemEventArgs e)
        {
            ComboBox? combo = sender as ComboBox;

            if (combo == null)
                return;

            e.DrawBackground();

            // e.Index is -1 when there is no item to draw, so only the background is painted in
            // that case.
            if (e.Index >= 0)
            {
                StringFormat sf = new StringFormat();
                sf.LineAlignment = StringAlignment.Center;
                sf.Alignment = StringAlignment.Center;

                // Text uses the combo's ForeColor, switched to the system highlight text brush for
                // the selected item, so it stays readable on the highlight background that
                // DrawBackground painted.
                Brush brush = new SolidBrush(combo.ForeColor);

                if (((e.State & DrawItemState.Selected) == DrawItemState.Selected))
                    brush = SystemBrushes.HighlightText;

                e.Graphics.DrawString(combo.Items[e.Index].ToString(), combo.Font, brush, e.Bounds, sf);
            }
            // Sets the drop-down list style on every draw, so once this handler has run the box
            // accepts no typed text.
            combo.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        /// <summary>
        /// Sets CH1 through CH6 together to the inverse of Check_All and stores that inverse back
        /// into Check_All.
        /// </summary>
        private void Check_ALL_Click(object sender, EventArgs e)
        {
            if (Check_All)
            {
                Check_All = false;
                CH1.Checked = false;
                CH2.Checked = false;
                CH3.Checked = false;
                CH4.Checked = false;
                CH5.Checked = false;
                CH6.Checked = false;
            }
            else
            {
                Check_All = true;
                CH1.Checked = true;
                CH2.Checked = true;
                CH3.Checked = true;
                CH4.Checked = true;
                CH5.Checked = true;
                CH6.Checked = true;
            }
        }

        /// <summary>
        /// Worker tasks call this, which is why the Add runs inside InvokeIfRequired instead of
        /// touching Log_Window directly.
        /// </summary>
        public void add_log(string Text)
        {
            this.InvokeIfRequired(() =>
            {
                this.Log_Window.Items.Add(Text);
            });
        }

        /// <summary>
        /// Clears only the on-screen log; the device is not contacted.
        /// </summary>
        private void bt_Clear_Click(object sender, EventArgs e)
        {
            Log_Window.Items.Clear();
        }

        /// <summary>
        /// The switch_state_* helpers enable or disable a single button through InvokeIfRequired.
        /// Background tasks use them to lock a button while its exchange runs and to unlock it in
        /// their finally block.
        /// </summary>
        public void switch_state_BTLF(bool state)
        {
            this.InvokeIfRequired(() =>
            {
                this.bt_Load_Filter.Enabled = state;
            });
        }

        public void switch_state_Speed_Read(bool state)
        {
            this.InvokeIfRequired(() =>
            {
                this.Speed_Read.Enabled = state;
            });
        }

        public void switch_state_Speed_Write(bool state)
        {
            this.InvokeIfRequired(() =>
            {
                this.Speed_Write.Enabled = state;
            });
        }

        /// <summary>
        /// index is accepted, but the only button affected is ReadSettings_1.
        /// </summary>
        public void switch_state_rds(bool state, int index)
        {
            this.InvokeIfRequired(() =>
            {
                this.ReadSettings_1.Enabled = state;
            });
        }

        /// <summary>
        /// As with switch_state_rds, index is accepted and only WriteSettings_1 changes.
        /// </summary>
        public void switch_state_wds(bool state, int index)
        {
            this.InvokeIfRequired(() =>
            {
                this.WriteSettings_1.Enabled = state;
            });
        }

        /// <summary>
        /// Selects positions in the CH_Number, KU and Freq combos of the panel named
        /// P_ADC_&lt;index+1&gt;, so index 0 targets P_ADC_1 and its _1 controls. The arguments are
        /// list positions, so a channel count must already be turned into a position;
        /// ReadSettings_1_Click subtracts 1 for that.
        /// </summary>
        public void update_cb(int index, short p1, short p2, short p3)
        {
            // The panel is found by name on the calling thread; the combos inside it are looked up
            // when the lambda runs.
            Panel? Panel_intr = (this.Controls["P_ADC_" + (index + 1).ToString()] as Panel);

            this.InvokeIfRequired(() =>
            {
                ((ComboBox?)((Panel?)Panel_intr)?.Controls["CH_Number_" + (index + 1).ToString()]).SelectedIndex = p1;
                ((ComboBox?)((Panel?)Panel_intr)?.Controls["KU_" + (index + 1).ToString()]).SelectedIndex = p2;
                ((ComboBox?)((Panel?)Panel_intr)?.Controls["Freq_" + (index + 1).ToString()]).SelectedIndex = p3;
            });
        }

        /// <summary>
        /// Writes the four live readings into the text boxes of panel P_ADC_&lt;index+1&gt;. The
        /// key "Ves_1" finds the control named VES_1 because Control.ControlCollection matches keys
        /// without regard to case.
        /// </summary>
        public void update_adc_param(int index, UInt16 Freq, UInt16 ADC, UInt16 ADCF, float Ves)
        {
            Panel? Panel_intr = (this.Controls["P_ADC_" + (index + 1).ToString()] as Panel);

            this.InvokeIfRequired(() =>
            {
                ((TextBox?)((Panel?)Panel_intr)?.Controls["Real_Freq_" + (index + 1).ToString()])!.Text = Freq.ToString();
                ((TextBox?)((Panel?)Panel_intr)?.Controls["ADC_" + (index + 1).ToString()])!.Text = ADC.ToString();
                ((TextBox?)((Panel?)Panel_intr)?.Controls["ADCF_" + (index + 1).ToString()])!.Text = ADCF.ToString();
                ((TextBox?)((Panel?)Panel_intr)?.Controls["Ves_" + (index + 1).ToString()])!.Text = Ves.ToString();
            });
        }

        /// <summary>
        /// Flips the Exhange_State box between gray and green. Timer_Serial_Tick calls it after
        /// each successful frequency, raw-code and filtered-code read, so the box blinks while
        /// answers arrive and stays still when they stop. Three successes in a pass leave it in the
        /// opposite colour from where the pass began.
        /// </summary>
        public void update_exchange(int index)
        {
            Panel? Panel_intr = (this.Controls["P_ADC_" + (index + 1).ToString()] as Panel);
            TextBox? Exhange_State = ((TextBox?)((Panel?)Panel_intr)?.Controls["Exhange_State_" + (index + 1).ToString()]);

            this.InvokeIfRequired(() =>
            {
                if (Exhange_State.BackColor == Color.Gray)
                {
                    Exhange_State.BackColor = Color.Green;
                }
                else
                {
                    Exhange_State.BackColor = Color.Gray;
                }
            });
        }

        /// <summary>
        /// Shows the weight that the timer computes from the filtered code during manual
        /// calibration.
        /// </summary>
        public void update_ves_manualcalib(float ves)
        {
            this.InvokeIfRequired(() =>
            {
                this.Ves_Izm.Text = ves.ToString();
            });
        }

        /// <summary>
        /// Returns true while acquisition is marked as running, which this form represents as
        /// ADC_Run_1 being disabled. ADC_Run_1_Click disables that button and ADC_Stop_1_Click
        /// re-enables it. Enabled is read inside the lambda and negated after InvokeIfRequired.
        /// </summary>
        public bool check_adc_run()
        {
            bool state = true;
            Panel? Panel_intr = (this.Controls["P_ADC_" + (1).ToString()] as Panel);

            this.InvokeIfRequired(() =>
            {
                state = ((Button?)((Panel?)Panel_intr)?.Controls["ADC_Run_" + (1).ToString()]).Enabled;
            });
            
            return !state;
        }

        /// <summary>
        /// Returns the 0-based position selected in ADC_SEL_CB (0..3 for its four items, or -1 when
        /// nothing is selected). Callers compare it with ADC_Sel and pass it to set_adc_number,
        /// which logs it plus one.
        /// </summary>
        public int get_adc_number()
        {
            int ADC_SEL = 0;

            this.InvokeIfRequired(() =>
            {
                ADC_SEL = this.ADC_SEL_CB!.SelectedIndex;
            });

            return ADC_SEL;
        }

        /// <summary>
        /// Writes Number to register 1205 of the device at nUD_Address, treating a SetRegister
        /// return of 1 as success and retrying anything else at once. The check is attempt++ &gt;
        /// 10, so failures at attempt 0..10 retry and the twelfth failure logs no response and
        /// stops. The call therefore gives up after 12 tries without throwing. The 100 ms sleep
        /// after success runs before the caller's next register access.
        /// </summary>
        public void set_adc_number(UInt16 Number)
        {
            UInt16[] DataTosend = new UInt16[2];
            int attempt = 0;
            // The designer limits nUD_Address to 1..255, so the byte cast keeps the value.
            byte DeviceAddr = (byte)this.nUD_Address.Value;

            do
            {
                DataTosend[0] = Number;
                var res = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort!, DeviceAddr, ref DataTosend, 0, 1205, 1, true);
                if (res == 1)
                {
                    attempt = 0;
                    add_log("Выбран АЦП - " + (Number + 1).ToString());
                    Thread.Sleep(100);
                    break;
                }
                else
                {
                    if (attempt++ > 10)
                    {
                        add_log("Нет ответа от контроллера");
                        break;
                    }
                }
            } while (true);
        }

        /// <summary>
        /// The visibility of the Manual_Calibrate picture is the flag for manual calibration mode.
        /// BT_MCalib_Click shows it once the range is accepted and hides it on the next click, and
        /// Send_Ves_Click hides it after a send. Timer_Serial_Tick asks this before each pass to
        /// decide whether to read the calibration channel.
        /// </summary>
        public bool check_Manual_Calibrate()
        {
            bool state = true;
            var Manual_Calibrate_intr = this.Manual_Calibrate;

            this.InvokeIfRequired(() =>
            {
                state = Manual_Calibrate_intr.Visible;
            });

            return state;
        }

        /// <summary>
        /// Returns the position selected in CH_&lt;index+1&gt; (0 for the item "1", 1 for "2").
        /// Timer_Serial_Tick adds it to register addresses to pick the channel within an ADC. Load
        /// selects position 0, so the value starts at 0.
        /// </summary>
        public UInt16 chanel_sel(int index)
        {
            UInt16 ch = 0;
            Panel? Panel_intr = (this.Controls["P_ADC_" + (index + 1).ToString()] as Panel);

            this.InvokeIfRequired(() =>
            {
                ch = (UInt16)((ComboBox?)((Panel?)Panel_intr)?.Controls["CH_" + (index + 1).ToString()]).SelectedIndex;
            });

            return ch;
        }

        /// <summary>
        /// Maps a baud rate read from the device to its position in cbSpeed, in the same order as
        /// the designer's items: 1200 at 0 up to 921600 at 8. Any other value leaves the current
        /// selection unchanged, although Speed_Read_Click still logs the raw number.
        /// </summary>
        public void update_Speed(UInt32 speed)
        {
            this.InvokeIfRequired(() =>
            {
                switch (speed)
                {
                    case 1200:
                        this.cbSpeed.SelectedIndex = 0;
                        break;
                    case 9600:
                        this.cbSpeed.SelectedIndex = 1;
                        break;
                    case 19200:
                        this.cbSpeed.SelectedIndex = 2;
                        break;
                    case 38400:
                        this.cbSpeed.SelectedIndex = 3;
                        break;
                    case 57600:
                        this.cbSpeed.SelectedIndex = 4;
                        break;
                    case 115200:
                        this.cbSpeed.SelectedIndex = 5;
                        break;
                    case 230400:
                        this.cbSpeed.SelectedIndex = 6;
                        break;
                    case 460800:
                        this.cbSpeed.SelectedIndex = 7;
                        break;
                    case 921600:
                        this.cbSpeed.SelectedIndex = 8;
                        break;
                    default:
                        break;
                }
            });
        }

        /// <summary>
        /// Reads the filter settings of every checked channel and reports them only in the log; the
        /// numeric inputs in panel1 are not changed. The channel mask is built on the UI thread. A
        /// task then walks indices 0..11 and, for each set bit, reads six single registers that use
        /// the channel index as offset. A read that fails 12 times logs an error and reports -1 for
        /// that value, and the sequence continues with the next register.
        /// </summary>
        private void bt_Load_Filter_Click(object sender, EventArgs e)
        {
            int ret;
            Int16 N, Nv, Ns;
            int attempt = 0;
            UInt16[] result = new UInt16[1];
            byte DeviceAddr = (byte)this.nUD_Address.Value;
            UInt16 Chanels = 0;
            UInt16 Chanels_sch = 0;

            // Connection check shared by every device action. In TCP mode the first client must
            // report connected, otherwise the serial port must be open; if not, the click does
            // nothing and writes no log line.
            if (SettingsReader.Settings.EnableTCP)
            {
                if (!Exchange.client_status[0]) return;
            }
            else
            {
                if (!Parent_form.Exchange_Inst.SerialPort!.IsOpen) return;
            }

            // Bit k of Chanels stands for channel k+1; for example, CH1 and CH3 checked give 0x05.
            if (this.CH1.Checked) Chanels |= 0x01;
            if (this.CH2.Checked) Chanels |= 0x02;
            if (this.CH3.Checked) Chanels |= 0x04;
            if (this.CH4.Checked) Chanels |= 0x08;
            if (this.CH5.Checked) Chanels |= 0x10;
            if (this.CH6.Checked) Chanels |= 0x20;
            if (this.CH7.Checked) Chanels |= 0x40;
            if (this.CH8.Checked) Chanels |= 0x80;

            Task.Factory.StartNew(() =>
            {
                try
                {
                    // Locked inside the task; the finally block unlocks it even when an exception
                    // ends the task.
                    switch_state_BTLF(false);
                    Int16 SWSCH, dmdtsumm, dmdttime;

                    // i runs to 11 but only the low eight mask bits can be set, so for i = 8..11
                    // the shift yields 0 and those indices are skipped. Chanels_sch advances once
                    // per i on both branches, so it always equals i.
                    for (int i = 0; i < 12; i++)
                    {
                        if (((Chanels >> Chanels_sch) & 0x01) == 1)
                        {
                            attempt = 0;
                            do
                            {
                                // Each address is a base plus the channel index. For the third
                                // channel (i = 2) the six reads hit 1404, 2212, 2222, 1242, 1249
                                // and 1256.
                                ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr,
                                    out result, (ushort)(1402 + (UInt16)i), 1, false, true);
                                if (ret == 1)
                                {
                                    attempt = 0;
                                    SWSCH = (Int16)result[0];
                                    break;
                                }
                                else
                                {
                                    if (attempt++ > 10)
                                    {
                                        add_log("Ошибка чтения ADC_SWSCH");
                                        SWSCH = -1;
                                        break;
                                    }
                                }
                            } while (true);

                            attempt = 0;
                            do
                            {
                                ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr,
out result, (ushort)(2210 + (UInt16)i), 1, false, true);
                                if (ret == 1)
                                {
                                    attempt = 0;
                                    dmdtsumm = (Int16)result[0];
                                    break;
                                }
                                else
                                {
                                    if (attempt++ > 10)
                                    {
                                        add_log("Ошибка чтения ADC_DMDT_POLL_SIZE");
                                        dmdtsumm = -1;
                                        break;
                                    }
                                }
                            } while (true);

                            attempt = 0;
                            do
                            {
                                ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr,
                                    out result, (ushort)(2220 + (UInt16)i), 1, false, true);
                                if (ret == 1)
                                {
                                    attempt = 0;
                                    dmdttime = (Int16)result[0];
                                    break;
                                }
                                else
                                {
                                    if (attempt++ > 10)
                                    {
                                        add_log("Ошибка чтения DMDT_PERIOD");
                                        dmdttime = -1;
                                        break;
                                    }
                                }
                            } while (true);

                            attempt = 0;
                            do
                            {
                                ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr,
                                    out result, (ushort)(1240 + (UInt16)i), 1, false, true);
                                if (ret == 1)
                                {
                                    attempt = 0;
                                    N = (Int16)result[0];
                                    break;
                                }
                                else
                                {
                                    if (attempt++ > 10)
                                    {
                                        add_log("Ошибка чтения параметров фильтра");
                                        N = -1;
                                        break;
                                    }
                                }
                            } while (true);

                            attempt = 0;
                            do
                            {
                                ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr,
                                    out result, (ushort)(1247 + (UInt16)i), 1, false, true);
                                if (ret == 1)
                                {
                                    attempt = 0;
                                    Nv = (Int16)result[0];
                                    break;
                                }
                                else
                                {
                                    if (attempt++ > 10)
                                    {
                                        add_log("Ошибка чтения параметров фильтра");
                                        Nv = -1;
                                        break;
                                    }
                                }
                            } while (true);


                            do
                            {
                                ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr,
                                    out result, (ushort)(1254 + (UInt16)i), 1, false, true);
                                if (ret == 1)
                                {
                                    attempt = 0;
                                    Ns = (Int16)result[0];
                                    break;
                                }
                                else
                                {
                                    if (attempt++ > 10)
                                    {
                                        add_log("Ошибка чтения параметров фильтра");
                                        Ns = -1;
                                        break;
                                    }
                                }
                            } while (true);
                            // A value of -1 in the following line marks a read that gave up after
                            // 12 failures.
                            add_log("Канал - " + (i + 1));
                            add_log("Кол-во изм. - " + SWSCH + " Размер окна - " + N + " N верных - " + Nv + " Усреднение - " + Ns +
                            " dmdt Усреднение - " + dmdtsumm + " dmdt Период - " + dmdttime);
                            Chanels_sch++;
                        }
                        else
                        {
                            Chanels_sch++;
                        }
                    }
                }
                catch
                {
                    // Any exception ends the task without a log line; finally still re-enables the
                    // load button.
                    return;
                }
                finally
                {
                    switch_state_BTLF(true);
                }
            });
        }

        public void switch_state_BTSF(bool state)
        {
            this.InvokeIfRequired(() =>
            {
                this.Bt_Save_Filter.Enabled = state;
            });
        }

        /// <summary>
        /// Writes the six filter values from panel1 to every checked channel, using the same
        /// register bases as the load path (1402, 1240, 1247, 1254, 2210, 2220, each plus the
        /// channel index). The values and mask are taken on the UI thread. The save button is
        /// disabled before the task starts and re-enabled in finally. Each successful write is
        /// logged and followed by 100 ms; a write that fails 12 times is logged and the sequence
        /// moves on.
        /// </summary>
        private void Bt_Save_Filter_Click(object sender, EventArgs e)
        {
            int ret;
            UInt16 Chanels = 0;
            UInt16 Chanels_sch = 0;
            UInt16[] DataTosend = new UInt16[2];
            int attempt = 0;
            UInt16[] result = new UInt16[2];
            byte DeviceAddr = (byte)this.nUD_Address.Value;
            // The designer's ranges bound these: window and true-point counts 2..32, averaging
            // counts 2..500, dmdt period 50..1000, and measurement count from 2 up to the default
            // maximum 100. The UInt16 casts therefore keep each value.
            UInt16 N = (UInt16)this.Window_Size.Value;
            UInt16 Nv = (UInt16)this.TruePoint.Value;
            UInt16 Ns = (UInt16)this.SummPoint.Value;
            UInt16 SWSCH = (UInt16)this.ADC_SWITCH.Value;
            UInt16 dmdtsumm = (UInt16)this.SumPointDmDt.Value;
            UInt16 dmdttime = (UInt16)this.dmdt_time.Value;

            if (SettingsReader.Settings.EnableTCP)
            {
                if (!Exchange.client_status[0]) return;
            }
            else
            {
                if (!Parent_form.Exchange_Inst.SerialPort!.IsOpen) return;
            }

            if (CH1.Checked) Chanels |= 0x01;
            if (CH2.Checked) Chanels |= 0x02;
            if (CH3.Checked) Chanels |= 0x04;
            if (CH4.Checked) Chanels |= 0x08;
            if (CH5.Checked) Chanels |= 0x10;
            if (CH6.Checked) Chanels |= 0x20;
            if (CH7.Checked) Chanels |= 0x40;
            if (CH8.Checked) Chanels |= 0x80;

            // Disabled here, before the task is queued, so a second click cannot start a parallel
            // save.
            switch_state_BTSF(false);
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // Runs until Chanels_sch reaches 12, advancing it once per pass on either
                    // branch. Mask bits 8..11 are always zero, so the last four passes write
                    // nothing.
                    do
                    {
                        if (((Chanels >> Chanels_sch) & 0x01) == 1)
                        {
                            attempt = 0;
                            do
                            {
                                DataTosend[0] = SWSCH;
                                // DataTosend holds two words but only word 0 is sent, because the
                                // count is 1.
                                ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort!, DeviceAddr, ref DataTosend, 0, (ushort)(1402 + Chanels_sch), 1, true);
                                if (ret == 1)
                                {
                                    attempt = 0;
                                    add_log("Канал - " + (Chanels_sch + 1) + " Количество измерений отправлено");
                                    Thread.Sleep(100);
                                    break;
                                }
                                else
                                {
                                    if (attempt++ > 10)
                                    {
                                        add_log("Ошибка отправки количества измерений");
                                        switch_state_BTSF(true);
                                        break;
                                    }
                                }
                            } while (true);

                            attempt = 0;
                            do
                            {
                                DataTosend[0] = N;
                                ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort!, DeviceAddr,
                                    ref DataTosend, 0, (ushort)(1240 + Chanels_sch), 1, true);
                                if (ret == 1)
                                {
                                    attempt = 0;
                                    add_log("Канал - " + (Chanels_sch + 1) + " Размер окна отправлен");
                                    Thread.Sleep(100);
                                    break;
                                }
                                else
                                {
                                    if (attempt++ > 10)
                                    {
                                        add_log("Ошибка отправки размера окна");
                                        break;
                                    }
                                }
                            } while (true);

                            attempt = 0;
                            do
                            {
                                DataTosend[0] = Nv;
                                ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort!, DeviceAddr, ref DataTosend,
                                        0, (ushort)(1247 + Chanels_sch), 1, true);
                                if (ret == 1)
                                {
                                    attempt = 0;
                                    add_log("Канал - " + (Chanels_sch + 1) + " Количество верных точек отправлено");
                                    Thread.Sleep(100);
                                    break;
                                }
                                else
                                {
                                    if (attempt++ > 10)
                                    {
                                        add_log("Ошибка отправки количество верных точек");
                                        break;
                                    }
                                }
                            } while (true);

                            do
                            {
                                DataTosend[0] = Ns;
                                ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort!, DeviceAddr,
                                    ref DataTosend, 0, (ushort)(1254 + Chanels_sch), 1, true);
                                if (ret == 1)
                                {
                                    attempt = 0;
                                    add_log("Канал - " + (Chanels_sch + 1) + " Количество точек усреднения отправлено");
                                    Thread.Sleep(100);
                                    break;
                                }
                                else
                                {
                                    if (attempt++ > 10)
                                    {
                                        add_log("Ошибка отправки количества точек усреднения");
                                        break;
                                    }
                                }
                            } while (true);

                            attempt = 0;
                            do
                            {
                                DataTosend[0] = dmdtsumm;
                                ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort!, DeviceAddr, ref DataTosend,
                                                                    0, (ushort)(2210 + Chanels_sch), 1, true);
                                if (ret == 1)
                                {
                                    attempt = 0;
                                    add_log("Канал - " + (Chanels_sch + 1) + " Количество точек усреднения dmdt отправлено");
                                    Thread.Sleep(100);
                                    break;
                                }
                                else
                                {
                                    if (attempt++ > 10)
                                    {
                                        add_log("Ошибка отправки количества точек усреднения dmdt");
                                        break;
                                    }
                                }
                            } while (true);

                            attempt = 0;
                            do
                            {
                                DataTosend[0] = dmdttime;
                                ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort!, DeviceAddr, ref DataTosend,
                                                                    0, (ushort)(2220 + Chanels_sch), 1, true);
                                if (ret == 1)
                                {
                                    attempt = 0;
                                    add_log("Канал - " + (Chanels_sch + 1) + " Период расчета dmdt отправлен");
                                    Thread.Sleep(100);
                                    break;
                                }
                                else
                                {
                                    if (attempt++ > 10)
                                    {
                                        add_log("Ошибка отправки периода расчета dmdt");
                                        break;
                                    }
                                }
                            } while (true);
                            Chanels_sch++;
                        }
                        else
                        {
                            Chanels_sch++;
                        }
                    } while (Chanels_sch != 12);
                    // Reached after all 12 indices even when some writes gave up; the per-register
                    // error lines show which ones did.
                    add_log("Настройки каналов отправлены");
                    switch_state_BTSF(true);
                }
                catch (Exception ex)
                {
                    // Unlike the load path, exceptions here are logged in full before finally
                    // re-enables the button.
                    add_log("Ошибка - " + ex.ToString());
                }
                finally
                {
                    switch_state_BTSF(true);
                }
            });
        }

        /// <summary>
        /// Starts or stops Timer_Serial from a worker task. The tick task uses it to stop new ticks
        /// while its exchange runs and to restart them afterwards.
        /// </summary>
        private void sw_timer_state(bool state)
        {
            this.InvokeIfRequired(() =>
            {
                this.Timer_Serial.Enabled = state;
            });
        }

        /// <summary>
        /// On each tick, if connected, starts a task that stops the timer first. In manual
        /// calibration mode the task reads the calibration channel. Then, while acquisition is
        /// marked as running, it reads frequency, raw code, filtered code and weight for each of
        /// four passes and shows them. The timer is restarted in finally, so polling resumes even
        /// after an exception.
        /// </summary>
        private void Timer_Serial_Tick(object sender, EventArgs e)
        {
            int ret;
            int attempt = 0;
            UInt16[] result = new UInt16[24];
            byte DeviceAddr = (byte)this.nUD_Address.Value;
            UInt16 Freq = 0, ADC = 0, ADCF = 0;
            float Ves = 0;
            UInt16 ch_sel = 0;
            // Read on the UI thread here, so the task works from a captured value.
            UInt16 ch_sel_2 = (UInt16)this.CHCALIB.SelectedIndex;


            if (SettingsReader.Settings.EnableTCP)
            {
                if (!Exchange.client_status[0]) return;
            }
            else
            {
                if (!Parent_form.Exchange_Inst.SerialPort!.IsOpen) return;
            }

            Task.Factory.StartNew(() =>
            {
                try
                {
                    sw_timer_state(false);
                    // In manual calibration mode, reads the filtered code of the chosen channel at
                    // 1220 + channel and scales it by diapazon_mc / 65535. With a range of 1000
                    // and a code of 32768 the shown weight is about 500.008.
                    if (check_Manual_Calibrate())
                    {
                        attempt = 0;
                        do
                        {
                            ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr,
                                        out result, (ushort)(1220 + ch_sel_2), 1, false, true);
                            if (ret == 1)
                            {
                                attempt = 0;
                                ADCF = result[0];
                                float f = (float)(diapazon_mc / 65535.0d) * ADCF;
                                update_ves_manualcalib(f);
                                break;
                            }
                            else
                            {
                                if (attempt++ > 10)
                                {
                                    Thread.Sleep(100);
                                    add_log("Ошибка запроса кода АЦПФ канал - " + (ch_sel_2 + 1));
                                    break;
                                }
                            }
                        } while (true);
                    }

                    // Four passes, one per position i; the code addresses below step by 3 per i
                    // and the weight address by 12 per i.
                    for (int i = 0; i < 4; i++)
                    {
                        if (check_adc_run())
                        {
                            // The selected ADC is re-sent to register 1205 only when ADC_SEL_CB
                            // differs from the cached ADC_Sel, so a steady selection costs no
                            // extra write per pass.
                            if (ADC_Sel != get_adc_number())
                            {
                                ADC_Sel = (int)get_adc_number();
                                set_adc_number((ushort)ADC_Sel);
                            }
                            attempt = 0;
                            do
                            {
                                // Register 1400 is read with no offset, so every pass reads the
                                // same frequency address.
                                ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr,
                                    out result, 1400, 1, false, true);
                                if (ret == 1)
                                {
                                    attempt = 0;
                                    Freq = result[0];
                                    update_exchange(i);
                                    break;
                                }
                                else
                                {
                                    if (attempt++ > 10)
                                    {
                                        Thread.Sleep(100);
                                        add_log("Ошибка запроса частоты - " + (i + 1));
                                        break;
                                    }
                                }
                            } while (true);

                            // Fetched on every pass through chanel_sel, so a change to CH_1 takes
                            // effect on the next pass.
                            ch_sel = chanel_sel(i);
                            attempt = 0;
                            do
                            {
                                // Address = 1265 + channel + 3·i; with channel 1 and i = 1 this is
                                // 1269. The filtered-code read below uses 1220 + channel + 3·i,
                                // which gives 1224 for the same case.
                                ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr,
                                                        out result, (ushort)(1265 + ch_sel + (UInt16)(i * 3)), 1, false, true);
                                if (ret == 1)
                                {
                                    attempt = 0;
                                    ADC = result[0];
                                    update_exchange(i);
                                    break;
                                }
                                else
                                {
                                    if (attempt++ > 10)
                                    {
                                        Thread.Sleep(100);
                                        add_log("Ошибка запроса кода АЦП - " + (i + 1));
                                        break;
                                    }
                                }
                            } while (true);

                            attempt = 0;
                            do
                            {
                                ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr,
                                                            out result, (ushort)(1220 + ch_sel + (UInt16)(i * 3)), 1, false, true);
                                if (ret == 1)
                                {
                                    attempt = 0;
                                    ADCF = result[0];
                                    update_exchange(i);
                                    break;
                                }
                                else
                                {
                                    if (attempt++ > 10)
                                    {
                                        Thread.Sleep(100);
                                        add_log("Ошибка запроса кода АЦПФ - " + (i + 1));
                                        break;
                                    }
                                }
                            } while (true);

                            attempt = 0;
                            do
                            {
                                // Two registers from 1000 + 4·channel + 12·i (1016 for channel 1,
                                // i = 1) hold a float. The register at the lower address supplies
                                // the first two bytes given to BitConverter.ToSingle, which uses
                                // the machine's byte order.
                                ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr,
                                    out result, (ushort)(1000 + ((ch_sel * 4)) + (UInt16)(i * 12)), 2, false, true);
                                if (ret == 1)
                                {
                                    attempt = 0;
                                    byte[] data_tmp_val = new byte[4];

                                    Buffer.BlockCopy(result, 0, data_tmp_val, 0, 4);
                                    Ves = BitConverter.ToSingle(data_tmp_val, 0);
                                    break;
                                }
                                else
                                {
                                    if (attempt++ > 10)
                                    {
                                        Thread.Sleep(100);
                                        add_log("Ошибка запроса Веса - " + (i + 1));
                                        break;
                                    }
                                }
                            } while (true);
                            // Shown even when some reads gave up; those values then keep what an
                            // earlier read in this task stored, or their starting 0.
                            update_adc_param(i, Freq, ADC, ADCF, Ves);
                        }
                    }
                }
                catch
                {
                    // Exceptions end the pass without a log line; finally restarts the timer so
                    // polling continues.
                    return;
                }
                finally
                {
                    sw_timer_state(true);
                }
            });
        }

        /// <summary>
        /// Tab order is recomputed on a background task. The default selections are the 200 Hz rate
        /// (Freq_1 position 3), the last gain entry (KU_1 position 7), two channels (CH_Number_1
        /// position 1), 115200 baud (cbSpeed position 5), and position 0 for CH_1, CHCALIB and
        /// ADC_SEL_CB.
        /// </summary>
        private void ET14_Load(object sender, EventArgs e)
        {
            Task.Factory.StartNew(() =>
            {
                SetTabIndexes(this);
            });
            this.Freq_1.SelectedIndex = 3;
            this.KU_1.SelectedIndex = 7;
            this.CH_Number_1.SelectedIndex = 1;
            this.cbSpeed.SelectedIndex = 5;
            this.CH_1.SelectedIndex = 0;
            this.CHCALIB.SelectedIndex = 0;
            this.ADC_SEL_CB.SelectedIndex = 0;
        }

        /// <summary>
        /// Selects the ADC chosen in ADC_SEL_CB, then reads its channel count, gain and rate from
        /// 1207, 1208 and 1209 and shows them in panel 1. Failed reads log an error and report -1.
        /// </summary>
        private void ReadSettings_1_Click(object sender, EventArgs e)
        {
            int ret;
            Int16 CH_NUM, ADC_Gain, ADC_Freq;
            int attempt = 0;
            UInt16[] result = new UInt16[1];
            byte DeviceAddr = (byte)this.nUD_Address.Value;
            int i = 0;
            if (SettingsReader.Settings.EnableTCP)
            {
                if (!Exchange.client_status[0]) return;
            }
            else
            {
                if (!Parent_form.Exchange_Inst.SerialPort!.IsOpen) return;
            }
            // Reset so the comparison inside the task always differs, and the selection write to
            // 1205 always precedes these reads.
            ADC_Sel = -1;

            Task.Factory.StartNew(() =>
            {
                try
                {
                    switch_state_rds(false, i);
                    if (ADC_Sel != get_adc_number())
                    {
                        ADC_Sel = (int)get_adc_number();
                        set_adc_number((ushort)ADC_Sel);
                    }
                    attempt = 0;
                    do
                    {
                        ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr,
                        out result, 1207, 1, false, true);
                        if (ret == 1)
                        {
                            attempt = 0;
                            CH_NUM = (Int16)result[0];
                            break;
                        }
                        else
                        {
                            if (attempt++ > 10)
                            {
                                add_log("Ошибка чтения параметров АЦП " + (int)(ADC_Sel + 1));
                                CH_NUM = -1;
                                break;
                            }
                        }
                    } while (true);

                    attempt = 0;
                    do
                    {
                        ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr,
                        out result, 1208, 1, false, true);
                        if (ret == 1)
                        {
                            attempt = 0;
                            ADC_Gain = (Int16)result[0];
                            break;
                        }
                        else
                        {
                            if (attempt++ > 10)
                            {
                                add_log("Ошибка чтения параметров АЦП " + (int)(ADC_Sel + 1));
                                ADC_Gain = -1;
                                break;
                            }
                        }
                    } while (true);


                    do
                    {
                        ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr,
                        out result, 1209, 1, false, true);
                        if (ret == 1)
                        {
                            attempt = 0;
                            ADC_Freq = (Int16)result[0];
                            break;
                        }
                        else
                        {
                            if (attempt++ > 10)
                            {
                                add_log("Ошибка чтения параметров АЦП " + (int)(ADC_Sel + 1));
                                ADC_Freq = -1;
                                break;
                            }
                        }
                    } while (true);
                    // The device count starts at 1, while CH_Number_1 lists "1" at position 0,
                    // hence the minus one. Gain and rate are used directly as positions in KU_1
                    // and Freq_1.
                    update_cb(i, (short)(CH_NUM - 1), (short)ADC_Gain, (short)ADC_Freq);
                    add_log("АЦП - " + (int)(ADC_Sel + 1) + " Количество каналов - " + CH_NUM + " Коэфф. Ус. - " + ADC_Gain + " Частота - " + ADC_Freq);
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

        /// <summary>
        /// Takes channel count, gain and rate from panel 1 and writes them to 1207, 1208 and 1209
        /// after making sure the chosen ADC is selected. A failed write pauses before its retry
        /// (100 ms, 200 ms for the gain) and gives up after the twelfth failure. After a successful
        /// gain write the task waits 400 ms.
        /// </summary>
        private void WriteSettings_1_Click(object sender, EventArgs e)
        {
            int ret;
            UInt16[] DataTosend = new UInt16[2];
            int attempt = 0;
            UInt16[] result = new UInt16[2];
            byte DeviceAddr = (byte)this.nUD_Address.Value;
            int i = 0;
            if (SettingsReader.Settings.EnableTCP)
            {
                if (!Exchange.client_status[0]) return;
            }
            else
            {
                if (!Parent_form.Exchange_Inst.SerialPort!.IsOpen) return;
            }
            Panel? Panel_intr = (this.Controls["P_ADC_" + (i + 1).ToString()] as Panel);
            // The count sent is position + 1, so the item "2" at position 1 sends 2. All three
            // selections are read here on the UI thread, so the task works from fixed values.
            Int16 CH_NUM = (Int16)(((ComboBox)((Panel?)Panel_intr)?.Controls["CH_Number_" + (i + 1).ToString()]).SelectedIndex + 1);
            Int16 ADC_Gain = (Int16)(((ComboBox?)((Panel?)Panel_intr)?.Controls["KU_" + (i + 1).ToString()]).SelectedIndex);
            Int16 ADC_Freq = (Int16)(((ComboBox?)((Panel?)Panel_intr)?.Controls["Freq_" + (i + 1).ToString()]).SelectedIndex);

            Task.Factory.StartNew(() =>
            {
                try
                {
                    switch_state_wds(false, i);
                    // Unlike ReadSettings_1_Click, ADC_Sel is not reset first, so the selection is
                    // re-sent only when ADC_SEL_CB changed since the last send.
                    if (ADC_Sel != get_adc_number())
                    {
                        ADC_Sel = (int)get_adc_number();
                        set_adc_number((ushort)ADC_Sel);
                    }
                    do
                    {
                        DataTosend[0] = (ushort)CH_NUM;
                        ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort!, DeviceAddr, ref DataTosend,
                                                            0, 1207, 1, true);
                        if (ret == 1)
                        {
                            attempt = 0;
                            add_log("АЦП - " + (ADC_Sel + 1) + " Количество каналов отправлено");
                            Thread.Sleep(100);
                            break;
                        }
                        else
                        {
                            Thread.Sleep(100);
                            if (attempt++ > 10)
                            {
                                add_log("Нет ответа от контроллера");
                                break;
                            }
                        }
                    } while (true);

                    do
                    {
                        DataTosend[0] = (ushort)ADC_Gain;
                        ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort!, DeviceAddr, ref DataTosend,
                                                                    0, 1208, 1, true);
                        if (ret == 1)
                        {
                            attempt = 0;
                            add_log("АЦП - " + (ADC_Sel + 1) + " Коэффициент усиления отправлен");
                            Thread.Sleep(400);
                            break;
                        }
                        else
                        {
                            Thread.Sleep(200);
                            if (attempt++ > 10)
                            {
                                add_log("Нет ответа от контроллера");
                                break;
                            }
                        }
                    } while (true);

                    do
                    {
                        DataTosend[0] = (ushort)ADC_Freq;
                        ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort!, DeviceAddr, ref DataTosend,
                            0, 1209, 1, true);
                        if (ret == 1)
                        {
                            attempt = 0;
                            add_log("АЦП - " + (ADC_Sel + 1) + " Частота опроса отправлена");
                            break;
                        }
                        else
                        {
                            Thread.Sleep(100);
                            if (attempt++ > 10)
                            {
                                add_log("Нет ответа от контроллера");
                                break;
                            }
                        }
                    } while (true);
                    add_log("Настройки АЦП отправлены");
                }
                catch (Exception ex)
                {
                    add_log("Ошибка - " + ex.ToString());
                }
                finally
                {
                    switch_state_wds(true, i);
                }
            });
        }

        /// <summary>
        /// Reads the 32-bit baud rate from two registers starting at 1202, low word first. For
        /// example, 0xC200 (49664) followed by 0x0001 gives 115200. The rate is then shown in
        /// cbSpeed and logged.
        /// </summary>
        private void Speed_Read_Click(object sender, EventArgs e)
        {
            int ret;
            int attempt = 0;
            UInt16[] result = new UInt16[2];
            byte DeviceAddr = (byte)this.nUD_Address.Value;
            UInt32 Speed = 0;
            if (SettingsReader.Settings.EnableTCP)
            {
                if (!Exchange.client_status[0]) return;
            }
            else
            {
                if (!Parent_form.Exchange_Inst.SerialPort!.IsOpen) return;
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
                            Speed = (uint)(result[0] + (result[1] << 16));
                            update_Speed(Speed);
                            break;
                        }
                        else
                        {
                            if (attempt++ > 10)
                            {
                                add_log("Ошибка чтения скорости Uart");
                                break;
                            }
                        }
                    } while (true);
                    // Logs 0 when every read failed, since Speed keeps its initial value.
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

        /// <summary>
        /// Parses cbSpeed's text on the UI thread and writes it as two words at 1202, low word
        /// first. This is the same layout Speed_Read_Click decodes.
        /// </summary>
        private void Speed_Write_Click(object sender, EventArgs e)
        {
            int ret;
            UInt16[] DataTosend = new UInt16[2];
            int attempt = 0;
            UInt16[] result = new UInt16[2];
            byte DeviceAddr = (byte)this.nUD_Address.Value;
            UInt32 speed_val = 0;
            if (SettingsReader.Settings.EnableTCP)
            {
                if (!Exchange.client_status[0]) return;
            }
            else
            {
                if (!Parent_form.Exchange_Inst.SerialPort!.IsOpen) return;
            }
            speed_val = Convert.ToUInt32(this.cbSpeed.Text);

            Task.Factory.StartNew(() =>
            {
                try
                {
                    switch_state_Speed_Write(false);
                    do
                    {
                        // For 921600 = 0x000E1000 the words are 0x1000 and 0x000E.
                        DataTosend[0] = (UInt16)(speed_val & 0xFFFF);
                        DataTosend[1] = (UInt16)((speed_val >> 16) & 0xFFFF);
                        ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort!, DeviceAddr,
                            ref DataTosend, 0, 1202, 2, true);
                        if (ret == 1)
                        {
                            attempt = 0;
                            add_log("Скорость Uart - " + speed_val.ToString());
                            Thread.Sleep(100);
                            break;
                        }
                        else
                        {
                            if (attempt++ > 10)
                            {
                                add_log("Нет ответа от контроллера");
                                break;
                            }
                        }
                    } while (true);
                    add_log("Настройки Uart отправлены");
                }
                catch (Exception ex)
                {
                    add_log("Ошибка - " + ex.ToString());
                }
                finally
                {
                    switch_state_Speed_Write(true);
                }
            });
        }

        /// <summary>
        /// Marks acquisition as running: disabling ADC_Run_1 is what check_adc_run reads. ADC_Sel =
        /// -1 makes the next tick re-send the ADC selection. The sender name check limits the
        /// handler to ADC_Run_1.
        /// </summary>
        private void ADC_Run_1_Click(object sender, EventArgs e)
        {
            if ((sender as Button)!.Name == "ADC_Run_1")
            {
                this.ADC_Sel = -1;
                this.ADC_Run_1.Enabled = false;
                this.ADC_Stop_1.Enabled = true;
            }
        }

        /// <summary>
        /// Re-enabling ADC_Run_1 makes check_adc_run false, so ticks stop reading live values. No
        /// command is sent to the device.
        /// </summary>
        private void ADC_Stop_1_Click(object sender, EventArgs e)
        {
            if ((sender as Button)!.Name == "ADC_Stop_1")
            {
                this.ADC_Run_1.Enabled = true;
                this.ADC_Stop_1.Enabled = false;
            }
        }

        public void switch_state_calib_bt(bool state)
        {
            this.InvokeIfRequired(() =>
            {
                this.Bt_Calib.Enabled = state;
            });
        }

        /// <summary>
        /// Shows and enables bt_Continue together, or hides and disables it. The calibration task
        /// shows it when the first phase reaches 100 and hides it once the wait for continuation
        /// ends.
        /// </summary>
        public void switch_state_continur_bt(bool state)
        {
            this.InvokeIfRequired(() =>
            {
                this.bt_Continue.Enabled = state;
                this.bt_Continue.Visible = state;
            });
        }

        /// <summary>
        /// Progress keeps its default 0..100 range; the value comes from the device's register
        /// 1210.
        /// </summary>
        public void update_progress_bar(UInt16 value)
        {
            this.InvokeIfRequired(() =>
            {
                this.Progress.Value = value;
            });
        }

        /// <summary>
        /// Polled by the calibration task. bt_Continue_Click sets the flag, and each Bt_Calib_Click
        /// clears it at the start.
        /// </summary>
        public bool Check_Continue()
        {
            return continue_bt_press;
        }
        private bool continue_bt_press = false;

        /// <summary>
        /// Runs a two-phase calibration of the CHCALIB channel with the reference weight from
        /// Ves_G. It writes the channel to 1211, writes 65535 to 1212, and polls 1210 until it
        /// reports 100 or more, then shows bt_Continue. It then writes the weight as a float to
        /// 1214–1215 and waits for the continue press. Finally it writes 65535 to 1213 and polls
        /// 1210 to 100 again. A step that fails 12 times sets state_calib false, which skips every
        /// later step and the wait.
        /// </summary>
        private void Bt_Calib_Click(object sender, EventArgs e)
        {
            int ret;
            float Ves;
            UInt16[] DataTosend = new UInt16[2];
            int attempt = 0;
            UInt16[] result = new UInt16[2];
            byte DeviceAddr = (byte)this.nUD_Address.Value;
            UInt16 ch = (UInt16)this.CHCALIB.SelectedIndex;
            bool state_calib = true;
            UInt16 progress = 0;
            // A weight that does not parse puts focus on Ves_G and returns before any exchange.
            bool vesResult = Single.TryParse(this.Ves_G.Text, out Ves);
            // Cleared before validation, so a press left over from an earlier run cannot skip this
            // run's wait.
            continue_bt_press = false;

            if (!vesResult)
            {
                this.Ves_G.Select();
                return;
            }

            if (SettingsReader.Settings.EnableTCP)
            {
                if (!Exchange.client_status[0]) return;
            }
            else
            {
                if (!Parent_form.Exchange_Inst.SerialPort!.IsOpen) return;
            }


            UInt32 speed_val = Convert.ToUInt32(this.cbSpeed.Text);

            Task.Factory.StartNew(() =>
            {
                try
                {
                    switch_state_calib_bt(false);
                    if (state_calib)
                    {
                        do
                        {
                            DataTosend[0] = (UInt16)ch;
                            ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr,
                                ref DataTosend, 0, 1211, 1, true);
                            if (ret == 1)
                            {
                                attempt = 0;
                                add_log("Номер канала калибровки - " + (ch + 1));
                                Thread.Sleep(100);
                                break;
                            }
                            else
                            {
                                // Unlike the other steps, every failed try here also logs, so a
                                // full failure writes 12 lines.
                                if (attempt++ > 10)
                                {
                                    add_log("Нет ответа от контроллера");
                                    state_calib = false; ;
                                    break;
                                }
                                else
                                {
                                    add_log("Нет ответа от контроллера");
                                }
                            }
                        } while (true);
                    }

                    attempt = 0;
                    if (state_calib)
                    {
                        do
                        {
                            DataTosend[0] = (UInt16)65535;
                            ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr,
                                ref DataTosend, 0, 1212, 1, true);
                            if (ret == 1)
                            {
                                attempt = 0;
                                add_log("Калибровка нуля");
                                Thread.Sleep(100);
                                break;
                            }
                            else
                            {
                                if (attempt++ > 10)
                                {
                                    add_log("Нет ответа от контроллера");
                                    state_calib = false;
                                    break;
                                }
                            }
                        } while (true);
                    }

                    attempt = 0;
                    if (state_calib)
                    {
                        do
                        {
                            // A successful read below 100 loops straight back to another read with
                            // no pause. Only failures count toward the limit, and each success
                            // resets it.
                            ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr,
                                out result, 1210, 1, false, true);
                            if (ret == 1)
                            {
                                attempt = 0;
                                progress = result[0];
                                update_progress_bar(progress);
                                // Reaching 100 shows bt_Continue and ends this poll; the reference
                                // weight is written next.
                                if (progress >= 100)
                                {
                                    switch_state_continur_bt(true);
                                    break;
                                }
                            }
                            else
                            {
                                if (attempt++ > 10)
                                {
                                    add_log("Ошибка чтения статуса калибровки");
                                    state_calib = false;
                                    break;
                                }
                            }
                        } while (true);
                    }

                    attempt = 0;
                    if (state_calib)
                    {
                        // The float's four bytes fill both words of DataTosend, so two registers
                        // are written starting at 1214.
                        byte[] data_tmp_val = new byte[4];
                        data_tmp_val = BitConverter.GetBytes(Ves);
                        Buffer.BlockCopy(data_tmp_val, 0, DataTosend, 0, 4);

                        do
                        {
                            ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr,
                                ref DataTosend, 0, 1214, 2, true);
                            if (ret == 1)
                            {
                                attempt = 0;
                                add_log("Вес отправлен");
                                Thread.Sleep(100);
                                break;
                            }
                            else
                            {
                                if (attempt++ > 10)
                                {
                                    add_log("Нет ответа от контроллера");
                                    state_calib = false;
                                    break;
                                }
                            }
                        } while (true);
                    }

                    // Sleeps in 100 ms steps until bt_Continue_Click sets the flag. When an
                    // earlier step failed, state_calib is false and the wait is skipped.
                    while (state_calib && !Check_Continue())
                    {
                        Thread.Sleep(100);
                    }
                    // Hides the continue button on every path, including failure.
                    switch_state_continur_bt(false);
                    if (state_calib)
                    {
                        do
                        {
                            DataTosend[0] = (UInt16)65535;
                            ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr,
                                ref DataTosend, 0, 1213, 1, true);
                            if (ret == 1)
                            {
                                attempt = 0;
                                add_log("Калибровка Диапзаона");
                                Thread.Sleep(100);
                                break;
                            }
                            else
                            {
                                if (attempt++ > 10)
                                {
                                    add_log("Нет ответа от контроллера");
                                    state_calib = false;
                                    break;
                                }
                            }
                        } while (true);
                    }

                    attempt = 0;
                    if (state_calib)
                    {
                        do
                        {
                            ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr,
                                out result, 1210, 1, false, true);
                            if (ret == 1)
                            {
                                attempt = 0;
                                progress = result[0];
                                update_progress_bar(progress);
                                if (progress >= 100)
                                {
                                    break;
                                }
                            }
                            else
                            {
                                if (attempt++ > 10)
                                {
                                    add_log("Ошибка чтения статуса калибровки");
                                    state_calib = false;
                                    break;
                                }
                            }
                        } while (true);
                    }

                    if (state_calib)
                    {
                        add_log("Калибровка окончена");
                    }
                }
                catch (Exception ex)
                {
                    add_log("Ошибка - " + ex.ToString());
                }
                finally
                {
                    // Re-enables Bt_Calib however the task ends.
                    switch_state_calib_bt(true);
                }
            });
        }
        /// <summary>
        /// Releases the wait loop in the calibration task.
        /// </summary>
        private void bt_Continue_Click(object sender, EventArgs e)
        {
            continue_bt_press = true;
        }

        /// <summary>
        /// Toggles manual calibration mode. Leaving the mode only hides the marker and Send_Ves and
        /// re-enables CHCALIB. Entering needs a positive range in Diapazon, which is written as a
        /// float to the two registers at 1320 + channel. On success it stores diapazon_mc and
        /// adc_div and shows the marker, which turns on the timer's live weight and the Send_Ves
        /// button. This exchange runs on the UI thread, so the form waits during retries.
        /// </summary>
        private void BT_MCalib_Click(object sender, EventArgs e)
        {
            float diapazon = 0;
            UInt16[] DataTosend = new UInt16[2];
            int attempt = 0;
            byte DeviceAddr = (byte)this.nUD_Address.Value;
            bool diaResult = Single.TryParse(this.Diapazon.Text, out diapazon);
            UInt16 ch = (UInt16)this.CHCALIB.SelectedIndex;

            if (this.Manual_Calibrate.Visible)
            {
                this.Manual_Calibrate.Visible = false;
                this.Send_Ves.Visible = false;
                this.CHCALIB.Enabled = true;
            }
            else
            {
                if (!diaResult || diapazon <= 0)
                {
                    this.Diapazon.Select();
                    return;
                }

                if (SettingsReader.Settings.EnableTCP)
                {
                    if (!Exchange.client_status[0]) return;
                }
                else
                {
                    if (!Parent_form.Exchange_Inst.SerialPort!.IsOpen) return;
                }
                attempt = 0;
                byte[] data_tmp_val = new byte[4];
                data_tmp_val = BitConverter.GetBytes(diapazon);
                Buffer.BlockCopy(data_tmp_val, 0, DataTosend, 0, 4);

                do
                {
                    if (Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr,
                       ref DataTosend, 0, (ushort)(1320 + ch), 2, true) == 1)
                    {
                        attempt = 0;
                        add_log("Диапазон отправлен");
                        diapazon_mc = diapazon;
                        // adc_div converts a weight into a 16-bit code; a range of 1000 gives
                        // about 0.015259 per count.
                        adc_div = (float)(diapazon / 65535.0d);
                        Thread.Sleep(100);
                        break;
                    }
                    else
                    {
                        if (attempt++ > 10)
                        {
                            add_log("Нет ответа от контроллера");
                            // On failure the mode stays off, CHCALIB stays enabled, and adc_div
                            // and diapazon_mc keep their earlier values.
                            return;
                        }
                    }
                } while (true);
                // CHCALIB is locked while in the mode, so the channel used for 1320 + ch is also
                // the one the timer reads and Send_Ves_Click writes.
                this.CHCALIB.Enabled = false;
                this.Manual_Calibrate.Visible = true;
                this.Send_Ves.Visible = true;
                this.Ves_Zad.Text = 0.ToString();
            }
        }

        /// <summary>
        /// Turns the weight in Ves_Zad into a code by dividing by adc_div, writes it to register
        /// 1380 + channel, then leaves manual calibration mode. It does nothing outside the mode
        /// and refuses weights that do not parse or are not positive. The exchange runs on the UI
        /// thread.
        /// </summary>
        private void Send_Ves_Click(object sender, EventArgs e)
        {
            float ves = 0;
            UInt16[] DataTosend = new UInt16[2];
            int attempt = 0;
            byte DeviceAddr = (byte)this.nUD_Address.Value;
            bool diaResult = Single.TryParse(this.Ves_Zad.Text, out ves);
            UInt16 ch = (UInt16)this.CHCALIB.SelectedIndex;

            if (!this.Manual_Calibrate.Visible)
                return;


            if (!diaResult || ves <= 0)
            {
                this.Ves_Zad.Select();
                return;
            }

            if (SettingsReader.Settings.EnableTCP)
            {
                if (!Exchange.client_status[0]) return;
            }
            else
            {
                if (!Parent_form.Exchange_Inst.SerialPort!.IsOpen) return;
            }
            attempt = 0;
            // With a range of 1000, a weight of 500 becomes 500 / 0.015259 ≈ 32767.5, and the
            // UInt16 cast drops the fraction, giving 32767.
            ves = ves / adc_div;
            DataTosend[0] = (UInt16)(ves);

            do
            {
                if (Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr,
                   ref DataTosend, 0, (ushort)(1380 + ch), 1, true) == 1)
                {
                    attempt = 0;
                    add_log("Вес 0 отправлен");
                    Thread.Sleep(100);
                    break;
                }
                else
                {
                    if (attempt++ > 10)
                    {
                        add_log("Нет ответа от контроллера");
                        // On failure the mode stays on, so the user can correct the weight and
                        // send again.
                        return;
                    }
                }
            } while (true);

            // Leaves the mode the same way as the exit branch of BT_MCalib_Click, and also clears
            // Ves_Zad.
            this.Manual_Calibrate.Visible = false;
            this.Send_Ves.Visible = false;
            this.Ves_Zad.Text = null;
            this.CHCALIB.Enabled = true;
        }

        /// <summary>
        /// Orders controls row by row: smaller Top first, and for equal Top, smaller Left first.
        /// Controls with equal Top and Left compare as equal.
        /// </summary>
        internal class ControlSorter : IComparer<Control>
        {
            public int Compare(Control x, Control y)
            {
                int result = x.Top.CompareTo(y.Top);
                if (result == 0)
                {
                    result = x.Left.CompareTo(y.Left);
                }
                return result;
            }
        }
    }
}
