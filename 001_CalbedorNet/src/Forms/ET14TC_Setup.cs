/*
 * Drives a setup tool window for a twelve-channel device reached over Modbus: it reads and writes
 * per-channel thermocouple type codes, reads and writes three filter parameters per channel, runs
 * a two-point calibration and, while polling is switched on, logs twelve temperatures and twelve
 * more float values on each timer tick. Every device action first checks the link, collects its
 * inputs from the controls on the UI thread, disables its own button and then runs the Modbus
 * exchange on a thread-pool task. The tasks reach the form only through add_log, Progress_Update,
 * Continue_BT and the switch_state_* helpers, which wrap control access in InvokeIfRequired. Each
 * register access gets up to twelve tries before the operation logs an error and stops.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Calbedor.Net;
using Calbedor.Net.Classes;
using Calbedor.Net.Classes.Exchange;
using Calbedor.Net.Classes.Utils;

namespace Calbedor.Net.Forms
{
    public partial class ET14TC_Setup : Dock.ToolWindow
    {
        /// <summary>
        /// Owner form whose Exchange_Inst.SerialPort is passed to every Modbus call and, in serial
        /// mode, checked with IsOpen. The timer tick dereferences it whenever TCP is off, so it
        /// must be assigned before the first tick, about one second after the form loads.
        /// </summary>
        public MainForm Parent_form;
        public string TX_String = "";

        private byte[] bytes;
        private bool Timer_In_Use;
              
        /// <summary>
        /// Tells the &gt;&gt; button what its next click does: true means the next click clears all
        /// twelve channel boxes. It starts true because the designer checks every box. Only that
        /// button's clicks change it, so toggling boxes by hand does not update it.
        /// </summary>
        private bool Check_All = true;
        /// <summary>
        /// Set to true by the Continue button on the UI thread and polled once a second by the
        /// calibration task between its two stages. The task sets it back to false after the wait,
        /// so a later calibration run stops at the same point again.
        /// </summary>
        private bool Stage_2;

        /// <summary>
        /// Обозначения типов термопар
        /// </summary>
        private List<string> TermTypeText = new List<string>() { "R", "S", "B", "J", "T", "E", "K", "N", "A1", "A2", "A3", "L", "M" };

        /// <summary>
        /// Тип термопары
        /// </summary>
        private enum TermType
        {
            /// <summary>
            /// Device codes start at 1, so each code equals the TermTypeText index plus one, and
            /// also the Term_Type SelectedIndex plus one. For example, K is at index 6 and has code
            /// 7.
            /// </summary>
            R_Type = 1,
            S_Type = 2,
            B_Type =3,
            J_Type = 4,
            T_Type = 5,
            E_Type = 6,
            K_Type = 7,
            N_Type = 8,
            A1_Type = 9,
            A2_Type = 10,
            A3_Type = 11,
            L_Type = 12,
            M_Type = 13
        }

        public ET14TC_Setup()
        {
            InitializeComponent();
        }
        //Выбрать все каналы
        private void Check_ALL_Click(object sender, EventArgs e)
        {
            // On a fresh form the first click unchecks CH1–CH12 and sets the flag to false. The
            // second click checks them all again and sets the flag back to true.
            if (Check_All)
            {
                Check_All = false;
                CH1.Checked = false;
                CH2.Checked = false;
                CH3.Checked = false;
                CH4.Checked = false;
                CH5.Checked = false;
                CH6.Checked = false;
                CH7.Checked = false;
                CH8.Checked = false;
                CH9.Checked = false;
                CH10.Checked = false;
                CH11.Checked = false;
                CH12.Checked = false;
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
                CH7.Checked = true;
                CH8.Checked = true;
                CH9.Checked = true;
                CH10.Checked = true;
                CH11.Checked = true;
                CH12.Checked = true;
            }
        }

        //запрет неактивных кнопок интерфейса
        public void switch_state_BTCALIB(bool state)
        {
            //задача в том, что бы управлять интерфейсом и логовым окном из потока
            this.InvokeIfRequired(new Action(() =>
            {
                // Calibration, type-write and filter-load tasks all call this from worker threads,
                // some of them on their failure paths, so the change goes through
                // InvokeIfRequired.
                Bt_Calib.Enabled = state;
            }));
        }
        //запись в лог информации
        public void add_log(string Text)
        {
            this.InvokeIfRequired(new Action(() =>
            {
                // Entries are only ever appended here and only the <> button clears them. While
                // polling runs, the log grows by 24 lines on each successful poll.
                Log_Window.Items.Add(Text);
            }));
        }
        /// <summary>
        /// Takes a value that the calibration task has already scaled: a device percent p becomes
        /// p/2 in stage 1 and 50 + p/2 in stage 2. A device percent from 0 to 100 therefore fits
        /// the bar's default 0–100 range.
        /// </summary>
        public void Progress_Update(int value)
        {
            this.InvokeIfRequired(new Action(() =>
            {
                Progress.Value = value;
            }));
        }

        //изменения состояния кнопки Продолжить
        public void Continue_BT(bool state)
        {
            // Shows the Continue button while the calibration task waits between its two points,
            // and hides it again once that wait ends.
            this.InvokeIfRequired(new Action(() =>
            {
                bt_Continue.Visible = state;
            }));
        }
        //Нажатие кнопки продолжить
        private void bt_Continue_Click(object sender, EventArgs e)
        {
            // Releases the calibration task from its wait loop. The task sleeps 1000 ms between
            // checks, so it notices within about a second. Hiding the button here prevents a
            // second press before the task hides it itself.
            Stage_2 = true;
            bt_Continue.Visible = false;
        }

        private void Bt_Calib_Click(object sender, EventArgs e)
        {
            
            // All three values are parsed on the UI thread before the task starts, so editing the
            // boxes during a run has no effect on that run.
            float Int_Temp;
            float Point0;
            float Point1;

            //какие каналы калибровать
            ushort Chanels = 0;
            //пакеты  и регистры для отправки
            ushort[] DataTosend = new ushort[2];

            // attempt, result and DataTosend are captured by the task lambda below and reused by
            // every step of the sequence.
            Int32 attempt = 0;
            ushort[] result = new ushort[2];
            //Определения адреса устройства
            byte DeviceAddr = (byte)this.nUD_Address.Value;

            // Connection gate shared by every device action. In TCP mode only the flag of client
            // slot 0 is checked; otherwise the serial port must be open. When the gate fails, the
            // handler returns without logging anything.
            if (SettingsReader.Settings.EnableTCP)
            {
                //проверям соединение с клиентом
                if (!Exchange.client_status[0])
                {
                    //если не подключенно выходим из функции
                    return;
                }
            }
            else
            {
                //проверям соединение с портом
                if (!Parent_form.Exchange_Inst.SerialPort.IsOpen)
                {
                    //если не подключенно выходим из функции
                    return;
                }
            }

            //проверям какие каналы чекнуты переводим в биты
            if (CH1.Checked) Chanels = (ushort)(Chanels | 0b0000_0000_0000_0001);
            // Each CHn box sets bit n−1 of the mask, so CH1 plus CH3 gives 0b101 = 5 and all
            // twelve boxes give 0x0FFF. The calibration start writes this mask as a single
            // register to 2500.
            if (CH2.Checked) Chanels = (ushort)(Chanels | 0b0000_0000_0000_0010);
            if (CH3.Checked) Chanels = (ushort)(Chanels | 0b0000_0000_0000_0100);
            if (CH4.Checked) Chanels = (ushort)(Chanels | 0b0000_0000_0000_1000);
            if (CH5.Checked) Chanels = (ushort)(Chanels | 0b0000_0000_0001_0000);
            if (CH6.Checked) Chanels = (ushort)(Chanels | 0b0000_0000_0010_0000);
            if (CH7.Checked) Chanels = (ushort)(Chanels | 0b0000_0000_0100_0000);
            if (CH8.Checked) Chanels = (ushort)(Chanels | 0b0000_0000_1000_0000);
            if (CH9.Checked) Chanels = (ushort)(Chanels | 0b0000_0001_0000_0000);
            if (CH10.Checked) Chanels = (ushort)(Chanels | 0b0000_0010_0000_0000);
            if (CH11.Checked) Chanels = (ushort)(Chanels | 0b0000_0100_0000_0000);
            if (CH12.Checked) Chanels = (ushort)(Chanels | 0b0000_1000_0000_0000);

            //Проверка чисел для калибровки
            if (!float.TryParse(Point_0.Text, out Point0))
            {
                // If float.TryParse rejects the text under the current culture, the value falls
                // back to 10 for point 1, 20 for point 2 and 20 for the temperature. The default
                // is written back to the box so the user sees what will be sent.
                Point0 = 10;
                Point_0.Text = Point0.ToString();
            }
            if (!float.TryParse(Point_1.Text, out Point1))
            {
                Point1 = 20;
                Point_1.Text = Point1.ToString();
            }
            if (!float.TryParse(Temp_Point.Text, out Int_Temp))
            {
                Int_Temp = 20;
                Temp_Point.Text = Int_Temp.ToString();
            }

            // Disabled before the task starts so a second click cannot launch a parallel sequence.
            // The task's finally block re-enables it whichever way the task ends.
            switch_state_BTCALIB(false);

            //поток для чтения, как бы ни хотелось, но с формой не объеденить
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
               
                // Device sequence: write the channel mask to 2500, the temperature to 2504, point
                // 1 to 2502, poll the percent at 2501 until it reaches 100, wait for Continue,
                // write point 2 to 2503, then poll 2501 to 100 again. Each step must succeed
                // before the next one is sent.
                try
                {
                    //включить калибровку
                    DataTosend[0] = Chanels;
                    // Each do/while retry allows 12 tries. attempt goes through the test as 0 to
                    // 11, and only after the 12th failure does the post-increment leave it at 12.
                    // So attempt > 11 means every try failed, while a success breaks out with
                    // attempt at 11 or less.
                    attempt = 0;
                    do
                    {
                        //отправить ответ
                        if (Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, ref DataTosend, 0, 2500, 1, true) == 1)
                        {
                            add_log("Старт Калибровки");
                            break;
                        }
                    } while (attempt++ <= 10);
                    if (attempt > 11)
                    {
                        add_log("Нет ответа на Старт Калибровки");
                        switch_state_BTCALIB(true);
                        return;
                    }

                    //Задаем температуру
                    Buffer.BlockCopy(BitConverter.GetBytes(Int_Temp), 0, DataTosend, 0, 4);
                    // The BlockCopy just above copies the float's four bytes, in the host's byte
                    // order, over DataTosend[0] and DataTosend[1], replacing the channel mask. The
                    // value is then written as two registers (count 2).
                    attempt = 0;
                    do
                    {
                        //отправить ответ
                        if (Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, ref DataTosend, 0, 2504, 2, false) == 1)
                        {
                            add_log("Калибровка DS1620 окончена");
                            break;
                        }
                    } while (attempt++ <= 10);
                    if (attempt > 11)
                    {
                        add_log("Нет ответа на калибровку DS1620");
                        switch_state_BTCALIB(true);
                        return;
                    }

                    //Задаем точку 0
                    Buffer.BlockCopy(BitConverter.GetBytes(Point0), 0, DataTosend, 0, 4);
                    attempt = 0;
                    do
                    {
                        //отправить ответ
                        if (Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, ref DataTosend, 0, 2502, 2, false) == 1)
                        {
                            add_log("Калибровка Этап 1");
                            break;
                        }
                    } while (attempt++ <= 10);
                    if (attempt > 11)
                    {
                        add_log("Нет ответа на Старт Калибровки Этап 1");
                        switch_state_BTCALIB(true);
                        return;
                    }

                    //Читаем процент калибровки Этап 1
                    attempt = 0;
                    // Reads 2501 repeatedly, with no pause after successful reads, until it
                    // returns exactly 100. A successful read resets attempt, so only 12
                    // consecutive failures end the loop: at attempt 11 the test passes, attempt
                    // becomes 12, and the check below reports the error. A value that never
                    // reaches exactly 100 keeps the loop running.
                    while (true)
                    {
                        if (Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, out result, 2501, 1, false, true) == 1)
                        {
                            attempt = 0;
                            // Stage 1 fills the first half of the bar. For example, a device value
                            // of 60 shows as 30, and integer division turns 99 into 49.
                            Progress_Update(result[0]/2);
                            if (result[0] == 100)
                            {
                                add_log("Калибровка Этап 1 окончена");
                                break;
                            }
                            continue;
                        }
                        if (attempt++ > 10) break;
                    }
                    // After a break on 100, attempt is 0, so this check fires only when the
                    // failure counter ran out.
                    if (attempt > 11)
                    {
                        add_log("Ошибка чтения прогресса");
                        switch_state_BTCALIB(true);
                        return;
                    }

                    //Подождать Нажатия кнопки продолжить
                    add_log("Установите значение для Точки 2. Нажмите Продолжить");
                    Continue_BT(true);
                    // Blocks the worker thread, not the UI, until Continue sets Stage_2. There is
                    // no timeout, so the task waits for as long as the button is not pressed.
                    while (!Stage_2)
                    {
                        System.Threading.Thread.Sleep(1000);
                    }
                    Continue_BT(false);
                    Stage_2 = false;

                    //Задаем точку 1
                    Buffer.BlockCopy(BitConverter.GetBytes(Point1), 0, DataTosend, 0, 4);
                    attempt = 0;
                    do
                    {
                        //отправить ответ
                        if (Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, ref DataTosend, 0, 2503, 2, false) == 1)
                        {
                            add_log("Калибровка Этап 2");
                            break;
                        }
                    } while (attempt++ <= 10);
                    if (attempt > 11)
                    {
                        add_log("Нет ответа на Старт Калибровки Этап 2");
                        switch_state_BTCALIB(true);
                        return;
                    }

                    //Читаем процент калибровки Этап 2
                    attempt = 0;
                    while (true)
                    {
                        if (Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, out result, 2501, 1, false, true) == 1)
                        {
                            attempt = 0;
                            // Stage 2 fills the second half of the bar: a device value of 60 shows
                            // as 50 + 30 = 80, and 100 shows as 100.
                            Progress_Update(50 + result[0] / 2);
                            if (result[0] == 100)
                            {
                                add_log("Калибровка Этап 2 окончена");
                                break;
                            }
                            continue;
                        }
                        if (attempt++ > 10) break;
                    }
                    if (attempt > 11)
                    {
                        add_log("Ошибка чтения прогресса");
                        switch_state_BTCALIB(true);
                        return;
                    }
                    switch_state_BTCALIB(true);

                }
                catch(Exception ex)
                {
                    // Exceptions from the Modbus calls or from control access are logged with
                    // their full text instead of leaving the task.
                    add_log("Ошибка - " + ex.ToString());
                }
                finally
                {
                    // Runs after success, after an early return and after an exception, so the
                    // Calibrate button always comes back. On the paths that already re-enabled it,
                    // the same change is simply made twice.
                    switch_state_BTCALIB(true);
                }
            });
        }

        private void bt_Clear_Click(object sender, EventArgs e)
        {
            Log_Window.Items.Clear();
        }

        private void ET14TC_Setup_Load(object sender, EventArgs e)
        {
            // Preselects index 6, "K", so a Write click without touching the list sends code 7.
            // The temperature box starts at 22, which Bt_Calib_Click sends unless the user edits
            // it.
            Term_Type.SelectedIndex = 6;
            Temp_Point.Text = "22";
        }
        public void switch_state_BTRT(bool state)
        {
            //задача в том, что бы управлять интерфейсом и логовым окном из потока
            this.InvokeIfRequired(new Action(() =>
            {
                // Same pattern as switch_state_BTCALIB, applied to the read-type button.
                BT_Read_Type.Enabled = state;
            }));
        }
        private void BT_Read_Type_Click(object sender, EventArgs e)
        {
            
            Int32 attempt = 0;
            // GetRegister's out argument replaces this array with the 12 words read from registers
            // 2400–2411, one type code per channel.
            ushort[] result = new ushort[12];
            
            //Определения адреса устройства
            byte DeviceAddr = (byte)this.nUD_Address.Value;

            if (SettingsReader.Settings.EnableTCP)
            {
                //проверям соединение с клиентом
                if (!Exchange.client_status[0])
                {
                    //если не подключенно выходим из функции
                    return;
                }
            }
            else
            {
                //проверям соединение с портом
                if (!Parent_form.Exchange_Inst.SerialPort.IsOpen)
                {
                    //если не подключенно выходим из функции
                    return;
                }
            }

            //поток для чтения, как бы ни хотелось, но с формой не объеденить
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                
                try
                {
                    //Читаем тип термопар по каналам
                    attempt = 0;
                    do
                    {
                        // The button is disabled from the worker on every try. The finally block
                        // below turns it back on whichever way the task ends.
                        switch_state_BTRT(false);
                        // Reads the type of all twelve channels in one request, whatever the check
                        // boxes say.
                        if (Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, out result, 2400, 12, false, true) == 1)
                        {
                            attempt = 0;
                            for (int i = 0; i < 12; i++)
                            {
                                // Channels are logged zero-based (0–11), while the boxes are
                                // labelled CH1–CH12. The code is turned into text through index
                                // code−1, so code 7 prints K. A code of 0 or above 13 throws, and
                                // the bare catch below then ends the task without a log entry.
                                add_log("Канал - " + i.ToString() + " Тип Термопары - " + TermTypeText[result[i] - 1]);

                            }
                            switch_state_BTRT(true);
                            break;
                        }
                    } while (attempt++ <= 10);
                    if (attempt > 11)
                    {
                        add_log("Ошибка чтения типа термопар");
                        // This failure path re-enables the Calibrate button; the read button
                        // itself comes back through finally.
                        switch_state_BTCALIB(true);
                        return;
                    }

                }
                catch
                {
                    return;
                }
                finally
                {
                    switch_state_BTRT(true);
                }
            });
        }
        public void switch_state_BTWT(bool state)
        {
            //задача в том, что бы управлять интерфейсом и логовым окном из потока
            this.InvokeIfRequired(new Action(() =>
            {
                BT_Write_Type.Enabled = state;
            }));
        }

        private void BT_Write_Type_Click(object sender, EventArgs e)
        {
            int ret;
           

            //какие каналы калибровать
            ushort Chanels = 0;
            // Loop counter below. It also serves as the bit index into Chanels and as the offset
            // from register 2400.
            ushort Chanels_sch = 0;
            //пакеты  и регистры для отправки
            ushort[] DataTosend = new ushort[2];

            Int32 attempt = 0;
            ushort[] result = new ushort[2];
            //Определения адреса устройства
            byte DeviceAddr = (byte)this.nUD_Address.Value;

            if (SettingsReader.Settings.EnableTCP)
            {
                //проверям соединение с клиентом
                if (!Exchange.client_status[0])
                {
                    //если не подключенно выходим из функции
                    return;
                }
            }
            else
            {
                //проверям соединение с портом
                if (!Parent_form.Exchange_Inst.SerialPort.IsOpen)
                {
                    //если не подключенно выходим из функции
                    return;
                }
            }

            //проверям какие каналы чекнуты переводим в биты
            if (CH1.Checked) Chanels = (ushort)(Chanels | 0b0000_0000_0000_0001);
            if (CH2.Checked) Chanels = (ushort)(Chanels | 0b0000_0000_0000_0010);
            if (CH3.Checked) Chanels = (ushort)(Chanels | 0b0000_0000_0000_0100);
            if (CH4.Checked) Chanels = (ushort)(Chanels | 0b0000_0000_0000_1000);
            if (CH5.Checked) Chanels = (ushort)(Chanels | 0b0000_0000_0001_0000);
            if (CH6.Checked) Chanels = (ushort)(Chanels | 0b0000_0000_0010_0000);
            if (CH7.Checked) Chanels = (ushort)(Chanels | 0b0000_0000_0100_0000);
            if (CH8.Checked) Chanels = (ushort)(Chanels | 0b0000_0000_1000_0000);
            if (CH9.Checked) Chanels = (ushort)(Chanels | 0b0000_0001_0000_0000);
            if (CH10.Checked) Chanels = (ushort)(Chanels | 0b0000_0010_0000_0000);
            if (CH11.Checked) Chanels = (ushort)(Chanels | 0b0000_0100_0000_0000);
            if (CH12.Checked) Chanels = (ushort)(Chanels | 0b0000_1000_0000_0000);

            

            // Disabled on the UI thread before the task starts; finally inside the task re-enables
            // it.
            switch_state_BTWT(false);

            // SelectedIndex is read here on the UI thread, and the code sent is index + 1; for
            // example "Nt" at index 7 sends 8. With no selection the index is −1, so 0 is sent.
            // The same code goes to every checked channel.
            DataTosend[0] = (ushort)(Term_Type.SelectedIndex + 1);

            //поток для записи, как бы ни хотелось, но с формой не объеденить
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                
                //отправляем нужный тип термопары
                try
                {      
                    do
                    {
                        // The post-increment tests the old value, so the body runs 13 times, for
                        // Chanels_sch = 0 to 12. Bit 12 is never set in the mask, so the 13th pass
                        // writes nothing. Channel n's type goes to register 2400+n, so CH4 (bit 3)
                        // writes 2403.
                        if (((Chanels >> Chanels_sch) & 1) == 1)
                        {
                            attempt = 0;
                            do
                            {
                                // Sends one register (count 1) taken from DataTosend[0].
                                ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, ref DataTosend, 0, (ushort)(2400 + Chanels_sch), 1, true);
                                if (ret == 1)
                                {
                                    attempt = 0;
                                    add_log("Канал - " + Chanels_sch.ToString() + " Настройка типа термопары отправлена");
                                    break;
                                }
                            } while (attempt++ <= 10);
                            if (attempt > 11)
                            {
                                add_log("Нет ответа от контроллера");
                                // A channel that fails all 12 tries stops the loop, so later
                                // channels are not written. Channels already written keep their
                                // new type. This path, like the success path, re-enables the
                                // Calibrate button, and the write button returns through finally.
                                switch_state_BTCALIB(true);
                                return;
                            }
                        }
                        
                    } while (Chanels_sch++ != 12);
                    // Reached only when every checked channel acknowledged its write. With no
                    // channel checked, nothing is sent and this message still appears.
                    add_log("Тип термопар отправлен");
                    switch_state_BTCALIB(true);
                }
                catch (Exception ex)
                {
                    add_log("Ошибка - " + ex.ToString());
                }
                finally
                {
                    switch_state_BTWT(true);
                }
            });
        }
        public void switch_state_BTLF(bool state)
        {
            //задача в том, что бы управлять интерфейсом и логовым окном из потока
            this.InvokeIfRequired(new Action(() =>
            {
                bt_Load_Filter.Enabled = state;
            }));
        }

        private void bt_Load_Filter_Click(object sender, EventArgs e)
        {
            int ret;

            // Last values read for one channel. They are reused across the 12 iterations and
            // overwritten before each log line.
            ushort N = 0;
            ushort Nv = 0;
            ushort Ns = 0;
            Int32 attempt = 0;
            ushort[] result = new ushort[1];
            //Определения адреса устройства
            byte DeviceAddr = (byte)this.nUD_Address.Value;

            if (SettingsReader.Settings.EnableTCP)
            {
                //проверям соединение с клиентом
                if (!Exchange.client_status[0])
                {
                    //если не подключенно выходим из функции
                    return;
                }
            }
            else
            {
                //проверям соединение с портом
                if (!Parent_form.Exchange_Inst.SerialPort.IsOpen)
                {
                    //если не подключенно выходим из функции
                    return;
                }
            }

            

            //поток для чтения, как бы ни хотелось, но с формой не объеденить
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {

                try
                {
                    // Disabled from inside the task, so the button stays clickable until the task
                    // actually starts.
                    switch_state_BTLF(false);
                    // The registers form three blocks of 12: window size at 1240+i, valid count at
                    // 1252+i and averaging at 1264+i. For example, i = 3 reads 1243, 1255 and
                    // 1267. All twelve channels are read regardless of the check boxes, one
                    // register per request.
                    for (Int16 i = 0; i < 12; i++)
                    {
                        attempt = 0;
                        do
                        {
                            //прочитать параметр
                            ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, out result, (ushort)(1240 + i), 1, false, true);
                            if (ret == 1)
                            {
                                attempt = 0;
                                N = result[0];
                                break;
                            }
                        } while (attempt++ <= 10);


                        // A failure on any of the three reads ends the whole listing, after
                        // re-enabling the Calibrate button. Channels already logged stay in the
                        // log.
                        if (attempt > 11)
                        {
                            add_log("Ошибка чтения параметров фильтра");
                            switch_state_BTCALIB(true);
                            return;
                        }

                        attempt = 0;
                        do
                        {
                            //прочитать параметр
                            ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, out result, (ushort)(1252 + i), 1, false, true);
                            if (ret == 1)
                            {
                                attempt = 0;
                                Nv = result[0];
                                break;
                            }
                        } while (attempt++ <= 10);
                        if (attempt > 11)
                        {
                            add_log("Ошибка чтения параметров фильтра");
                            switch_state_BTCALIB(true);
                            return;
                        }

                        attempt = 0;
                        do
                        {
                            //прочитать параметр
                            ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, out result, (ushort)(1264 + i), 1, false, true);
                            if (ret == 1)
                            {
                                attempt = 0;
                                Ns = result[0];
                                break;
                            }
                        } while (attempt++ <= 10);
                        if (attempt > 11)
                        {
                            add_log("Ошибка чтения параметров фильтра");
                            switch_state_BTCALIB(true);
                            return;
                        }
                        add_log("Канал - " + i.ToString() + " Размер окна - " + N.ToString() + " N верных - " + Nv.ToString() + " Усреднение - " + Ns.ToString());
                    }
                }
                catch
                {
                    // Exceptions end the task without a log entry; finally still re-enables the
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
            //задача в том, что бы управлять интерфейсом и логовым окном из потока
            this.InvokeIfRequired(new Action(() =>
            {
                Bt_Save_Filter.Enabled = state;
            }));
        }
        

        private void Bt_Save_Filter_Click(object sender, EventArgs e)
        {
            int ret;

            ushort Chanels = 0;
            ushort Chanels_sch = 0;
            //пакеты  и регистры для отправки
            ushort[] DataTosend = new ushort[2];

            Int32 attempt = 0;
            ushort[] result = new ushort[2];
            //Определения адреса устройства
            byte DeviceAddr = (byte)this.nUD_Address.Value;

            // Read on the UI thread before the task starts. The designer limits window size and
            // valid count to 2–32 and averaging to 2–500, so all three values fit in a ushort.
            ushort N = (ushort)Window_Size.Value;
            ushort Nv = (ushort)TruePoint.Value;
            ushort Ns = (ushort)SummPoint.Value;

            if (SettingsReader.Settings.EnableTCP)
            {
                //проверям соединение с клиентом
                if (!Exchange.client_status[0])
                {
                    //если не подключенно выходим из функции
                    return;
                }
            }
            else
            {
                //проверям соединение с портом
                if (!Parent_form.Exchange_Inst.SerialPort.IsOpen)
                {
                    //если не подключенно выходим из функции
                    return;
                }
            }

            //проверям какие каналы чекнуты переводим в биты
            if (CH1.Checked) Chanels = (ushort)(Chanels | 0b0000_0000_0000_0001);
            if (CH2.Checked) Chanels = (ushort)(Chanels | 0b0000_0000_0000_0010);
            if (CH3.Checked) Chanels = (ushort)(Chanels | 0b0000_0000_0000_0100);
            if (CH4.Checked) Chanels = (ushort)(Chanels | 0b0000_0000_0000_1000);
            if (CH5.Checked) Chanels = (ushort)(Chanels | 0b0000_0000_0001_0000);
            if (CH6.Checked) Chanels = (ushort)(Chanels | 0b0000_0000_0010_0000);
            if (CH7.Checked) Chanels = (ushort)(Chanels | 0b0000_0000_0100_0000);
            if (CH8.Checked) Chanels = (ushort)(Chanels | 0b0000_0000_1000_0000);
            if (CH9.Checked) Chanels = (ushort)(Chanels | 0b0000_0001_0000_0000);
            if (CH10.Checked) Chanels = (ushort)(Chanels | 0b0000_0010_0000_0000);
            if (CH11.Checked) Chanels = (ushort)(Chanels | 0b0000_0100_0000_0000);
            if (CH12.Checked) Chanels = (ushort)(Chanels | 0b0000_1000_0000_0000);

            

            switch_state_BTSF(false);

            //поток для записи, как бы ни хотелось, но с формой не объеденить
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {

                //отправляем нужные параметры
                try
                {
                    // Walks channels 0–11 and ends when the counter reaches 12. Unlike the type
                    // writer, the counter advances in only two places: after the third write for a
                    // checked channel succeeds, or in the else branch for an unchecked channel.
                    // For a checked channel n, the values go to 1240+n, 1252+n and 1264+n, the
                    // same blocks that bt_Load_Filter_Click reads.
                    do
                    {
                        if (((Chanels >> Chanels_sch) & 1) == 1)
                        {
                            attempt = 0;
                            do
                            {
                                // Only word 0 is sent (count 1); word 1 of DataTosend is not used
                                // by these writes.
                                DataTosend[0] = N;
                                ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, ref DataTosend, 0, (ushort)(1240 + Chanels_sch), 1, true);
                                if (ret == 1)
                                {
                                    attempt = 0;
                                    add_log("Канал - " + Chanels_sch.ToString() + " Размер окна отправлен");
                                    break;
                                }
                            } while (attempt++ <= 10);
                            // Failure of any of the three writes ends the run. Earlier channels
                            // keep their new settings, and the current channel may be only partly
                            // updated.
                            if (attempt > 11)
                            {
                                add_log("Нет ответа от контроллера");
                                switch_state_BTSF(true);
                                return;
                            }

                            attempt = 0;
                            do
                            {
                                DataTosend[0] = Nv;
                                ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, ref DataTosend, 0, (ushort)(1252 + Chanels_sch), 1, true);
                                if (ret == 1)
                                {
                                    attempt = 0;
                                    add_log("Канал - " + Chanels_sch.ToString() + " Количество верных точек отправлено");
                                    break;
                                }
                            } while (attempt++ <= 10);
                            if (attempt > 11)
                            {
                                add_log("Нет ответа от контроллера");
                                switch_state_BTSF(true);
                                return;
                            }

                            attempt = 0;
                            do
                            {
                                DataTosend[0] = Ns;
                                ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, ref DataTosend, 0, (ushort)(1264 + Chanels_sch), 1, true);
                                if (ret == 1)
                                {
                                    attempt = 0;
                                    add_log("Канал - " + Chanels_sch.ToString() + " Количество точек усреднения отправлено");
                                    // Advancing here is what moves a checked channel forward. If
                                    // this third write never succeeds, the task returns before the
                                    // counter changes.
                                    Chanels_sch++;
                                    break;
                                }
                            } while (attempt++ <= 10);
                            if (attempt > 11)
                            {
                                add_log("Нет ответа от контроллера");
                                switch_state_BTSF(true);
                                return;
                            }
                        }
                        else
                        {
                            Chanels_sch++;
                        }
                        
                    } while (Chanels_sch != 12);
                    // Reached only after every checked channel accepted all three values. With no
                    // channel checked, it is logged without any write.
                    add_log("Настройки фильтра отправлены");
                    switch_state_BTSF(true);
                }
                catch (Exception ex)
                {
                    add_log("Ошибка - " + ex.ToString());
                }
                finally
                {
                    switch_state_BTSF(true);
                }
            });
        }

        private void bt_Run_Click(object sender, EventArgs e)
        {
            // Disabling Run is what turns polling on: the timer task reads bt_Run.Enabled and
            // polls only while it is false.
            bt_Run.Enabled = false;
            bt_Stop.Enabled = true;
        }

        private void bt_Stop_Click(object sender, EventArgs e)
        {
            // Re-enabling Run stops polling from the next tick on; a poll already in progress
            // finishes its reads.
            bt_Run.Enabled = true;
            bt_Stop.Enabled = false;
        }

        /// <summary>
        /// Fires every 1000 ms, because the designer enables the timer from the start. When the
        /// link is down, it returns without stopping the timer, so ticks keep coming and polling
        /// resumes once the link is back and Run is disabled.
        /// </summary>
        private void Timer_Serial_Tick(object sender, EventArgs e)
        {
           
            Int32 attempt = 0;
            // Placeholder; GetRegister's out argument replaces it with the 24 words read.
            ushort[] result = new ushort[24];

            byte DeviceAddr = (byte)this.nUD_Address.Value;
            string temp_str = "";
            float temp_float = 0;

            if (SettingsReader.Settings.EnableTCP)
            {
                //проверям соединение с клиентом
                if (!Exchange.client_status[0])
                {
                    //если не подключенно выходим из функции
                    return;
                }
            }
            else
            {
                //проверям соединение с портом
                if (!Parent_form.Exchange_Inst.SerialPort.IsOpen)
                {
                    //если не подключенно выходим из функции
                    return;
                }
            }

            //выключаем таймер
            Timer_Serial.Enabled = false;
            // The timer was stopped just before this so ticks cannot overlap a slow poll. finally
            // restarts it, so the next poll starts about one interval after this one ends.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
            try
            {
                //пока светится Pause
                if (!bt_Run.Enabled)
                {
                    //Запрос температур 
                    //получить данные
                    attempt = 0;
                    do
                    {
                        // The 24 registers from 2300 hold 12 four-byte floats, logged as T1–T12.
                        if (Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, out result, 2300, 24, false, true) == 1)
                        {
                            attempt = 0;
                            
                            for (int i = 0; i < 12; i++)
                            {
                                byte[] bytes = new byte[4];
                                // BlockCopy offsets are in bytes, so 4*i selects words 2i and 2i+1
                                // of result. For example, i = 2 takes result[4] and result[5],
                                // which are registers 2304–2305. The bytes are rebuilt into a
                                // float in the host's byte order, the same way the calibration
                                // floats were packed.
                                Buffer.BlockCopy(result, 4 * i, bytes, 0, 4);
                                temp_float = BitConverter.ToSingle(bytes, 0);
                                temp_str = "T" + Convert.ToString(i + 1) + "=" + temp_float.ToString() + " ";
                                add_log(temp_str);
                            }
                            temp_str = "";
                            break;
                        }
                        // The 100 ms pause happens only after a failed read, because a successful
                        // read has already broken out of the loop.
                        System.Threading.Thread.Sleep(100);
                    } while (attempt++ <= 10);
                    if (attempt > 11)
                    {
                        add_log("Контроллер не отвечает");
                        this.InvokeIfRequired(new Action(() => { Timer_Serial.Enabled = true; }));
                        return;
                    }

                    //следующие 12 регистров для температур цпу
                    //Запрос AD значений 
                    //получить данные
                    attempt = 0;
                    do
                    {
                        // Same layout at 2350: 24 registers give 12 floats, logged as U1–U12.
                        // Unlike the first read, these retries follow each other with no pause,
                        // and the 100 ms sleep happens once, after all 12 tries fail.
                        if (Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, out result, 2350, 24, false, true) == 1)
                        {
                            attempt = 0;
                            for (int i = 0; i < 12; i++)
                            {
                                byte[] bytes = new byte[4];
                                Buffer.BlockCopy(result, 4 * i, bytes, 0, 4);
                                temp_float = BitConverter.ToSingle(bytes, 0);
                                temp_str = "U" + Convert.ToString( i + 1) + "=" + temp_float.ToString() + " ";
                                add_log(temp_str);
                            }
                            temp_str = "";
                            break;
                        }
                    } while (attempt++ <= 10);
                    if (attempt > 11)
                    {
                        System.Threading.Thread.Sleep(100);
                        add_log("Контроллер не отвечает");
                        this.InvokeIfRequired(new Action(() => { Timer_Serial.Enabled = true; }));
                        return;
                    }
                }

            }catch
            {
                return;
            }
            finally
            {
                // Restarts the timer after every outcome, including the case where Run is enabled
                // and nothing was read. It goes through InvokeIfRequired because this code runs on
                // the worker.
                this.InvokeIfRequired(new Action(() => { Timer_Serial.Enabled = true; }));
            }
            });
        }
    }
}
