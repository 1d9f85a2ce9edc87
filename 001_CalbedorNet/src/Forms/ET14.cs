/*
 * Implements a docking tool window that reads and writes settings of a Modbus device at the
 * address chosen in nUD_Address. Button handlers first check the link: the TCP client status when
 * Settings.EnableTCP is on, otherwise whether the serial port is open. They capture UI values on
 * the UI thread, then run blocking register reads or writes on a thread-pool task, retrying failed
 * calls and reporting through add_log and small helpers that marshal back to the UI. A timer polls
 * live frequency, ADC codes and weight for each ADC panel whose Run button is pressed, and polls
 * the calibration channel while manual calibration is active. Two calibration paths share the
 * CHCALIB channel: an automatic zero-then-span sequence paced by a Continue button, and a manual
 * mode that stores the range for the timer and Send_Ves.
 */
using System;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Calbedor.Net.Classes.Utils;


namespace Calbedor.Net.Forms
{
  public partial class ET14 : Dock.ToolWindow
  {
    /// <summary>
    /// Owner form whose Exchange_Inst.SerialPort is passed to every Modbus call, even in TCP mode;
    /// the serial-mode link checks dereference it, so it has to be assigned before the timer or any
    /// button reaches those checks.
    /// </summary>
    public MainForm Parent_form;
    public string TX_String = "";
    private byte[] bytes;
    /// <summary>
    /// Scale factor of weight units per raw code (range / 65535), set by BT_MCalib_Click and used
    /// by Send_Ves_Click; the initial 1 leaves a weight unscaled if manual calibration never ran.
    /// </summary>
    public float adc_div = 1;
    /// <summary>
    /// Range last sent in manual calibration; Timer_Serial_Tick turns a raw ADCF code into a weight
    /// as diapazon_mc / 65535 * code.
    /// </summary>
    public float diapazon_mc;
    /// <summary>
    /// Starts true to match the six channel boxes, which are checked at design time;
    /// Check_ALL_Click flips it on each press.
    /// </summary>
    private bool Check_All = true;
    /// <summary>
    /// Order matches TermType offset by one: TermType.R_Type is 1 and "R" sits at index 0, so a
    /// type value v maps to TermTypeText[v - 1].
    /// </summary>
    private System.Collections.Generic.List<string> TermTypeText = new System.Collections.Generic.List<string>() { "R", "S", "B", "J", "T", "E", "K", "N", "A1", "A2", "A3", "L", "M" };
    public ET14()
    {
      InitializeComponent();
    }
    /// <summary>
    /// Numbering starts at 1, so no member has the value 0.
    /// </summary>
    enum TermType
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
    /// Renumbers TabIndex of the direct children of parent in reading order, top row first and left
    /// to right within a row, starting at 0; nested controls inside panels keep their own indexes.
    /// </summary>
    private static void SetTabIndexes(Control parent)
    {
      var index = 0;
      // Copies the children into a list because ControlCollection cannot be sorted in place.
      var controls = new System.Collections.Generic.List<Control>(parent.Controls.Count);


      foreach (Control control in parent.Controls)
      {
        controls.Add(control);
      }


      // After sorting, the list position becomes the tab index, so two controls with equal Top and
      // Left still get distinct, consecutive indexes.
      controls.Sort(new ControlSorter());
      foreach (var control in controls)
      {
        control.TabIndex = index;
        index++;

      }

    }


    /// <summary>
    /// Orders controls by Top, then by Left when Top is equal.
    /// </summary>
    internal class ControlSorter : System.Collections.Generic.IComparer<Control>
    {
      public int Compare(Control x, Control y)
      {
        // Example: Speed_Read at (Top 3, Left 504) and Speed_Write at (Top 3, Left 533) tie on
        // Top, so Left decides and Speed_Read sorts first.
        var result = x.Top.CompareTo(y.Top);
        if (result == 0)
        {
          result = x.Left.CompareTo(y.Left);
        }


        return result;
      }

    }

    /// <summary>
    /// Owner-draw routine for combo boxes that paints each item centred horizontally and vertically
    /// in its bounds, with the highlight text colour when selected.
    /// </summary>
    private void cbxDesign_DrawItem(object sender, DrawItemEventArgs e)
    {
      var comboBox = sender as ComboBox;
      if (comboBox != null)
      {
        e.DrawBackground();

        // Index is -1 when the box draws with no item, such as an empty edit area; only the
        // background is painted then.
        if (e.Index >= 0)
        {
          var format = new StringFormat();
          format.LineAlignment = StringAlignment.Center;
          format.Alignment = StringAlignment.Center;
          Brush color = new SolidBrush(comboBox.ForeColor);
          // A selected item is drawn with SystemBrushes.HighlightText so it stays readable on the
          // highlight background painted by DrawBackground.
          if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
          {
            color = SystemBrushes.HighlightText;
          }

          e.Graphics.DrawString(comboBox.Items[e.Index].ToString(), comboBox.Font, color, e.Bounds, format);
        }

        // Sets the style on every draw, which keeps the box as a non-editable list whose text can
        // only come from Items.
        comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
      }

    }


    /// <summary>
    /// Toggles all six channel checkboxes together; the flag, not the current boxes, decides the
    /// direction, so after manual changes one press may set boxes that were already in that state.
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
    /// Appends one line to the log list; InvokeIfRequired lets the background tasks call it from
    /// pool threads.
    /// </summary>
    public void add_log(string Text)
    {
      this.InvokeIfRequired(() => { Log_Window.Items.Add(Text); });
    }
    /// <summary>
    /// Only empties the on-screen list; nothing else is reset.
    /// </summary>
    private void bt_Clear_Click(object sender, EventArgs e)
    {
      Log_Window.Items.Clear();
    }

    /// <summary>
    /// The switch_state_* helpers below enable or disable a single button through InvokeIfRequired,
    /// so tasks can lock a button for the length of an exchange and unlock it in their finally
    /// block.
    /// </summary>
    public void switch_state_BTLF(bool state)
    {
      this.InvokeIfRequired(() => { bt_Load_Filter.Enabled = state; });
    }
    public void switch_state_Speed_Read(bool state)
    {
      this.InvokeIfRequired(() => { Speed_Read.Enabled = state; });
    }
    public void switch_state_Speed_Write(bool state)
    {
      this.InvokeIfRequired(() => { Speed_Write.Enabled = state; });
    }

    /// <summary>
    /// Index 0 targets the first ADC panel and 1 the second; any other index changes nothing.
    /// </summary>
    public void switch_state_rds(bool state, int index)
    {
      switch (index)
      {
        case 0:
          this.InvokeIfRequired(() => { ReadSettings_1.Enabled = state; });
          break;
        case 1:
          this.InvokeIfRequired(() => { ReadSettings_2.Enabled = state; });
          break;
      }

    }
    public void switch_state_wds(bool state, int index)
    {
      switch (index)
      {
        case 0:
          this.InvokeIfRequired(() => { WriteSettings_1.Enabled = state; });
          break;
        case 1:
          this.InvokeIfRequired(() => { WriteSettings_2.Enabled = state; });
          break;
      }
    }

    /// <summary>
    /// Shows read-back ADC settings as combo selections on panel index + 1; p1 selects the
    /// channel-count item, p2 the gain item and p3 the rate item, and a value of -1 clears the
    /// selection.
    /// </summary>
    public void update_cb(int index, short p1, short p2, short p3)
    {
      // Panels and combos are found by their designer Name strings such as "P_ADC_2" and
      // "CH_Number_2", so renaming those controls breaks this lookup.
      System.Windows.Forms.Panel Panel_intr = base.Controls["P_ADC_" + (index + 1).ToString()] as System.Windows.Forms.Panel;
      this.InvokeIfRequired(() =>
      {
        ((System.Windows.Forms.ComboBox)Panel_intr.Controls["CH_Number_" + (index + 1).ToString()]).SelectedIndex = p1;
        ((System.Windows.Forms.ComboBox)Panel_intr.Controls["KU_" + (index + 1).ToString()]).SelectedIndex = p2;
        ((System.Windows.Forms.ComboBox)Panel_intr.Controls["Freq_" + (index + 1).ToString()]).SelectedIndex = p3;
      });
    }
    /// <summary>
    /// Writes one poll result into the four text boxes of panel index + 1; the key "Ves_1" reaches
    /// VES_1 because Controls lookup by key ignores case.
    /// </summary>
    public void update_adc_param(int index, ushort Freq, ushort ADC, ushort ADCF, float Ves)
    {
      Panel Panel_intr = base.Controls["P_ADC_" + (index + 1).ToString()] as Panel;
      this.InvokeIfRequired(() =>
      {
        ((TextBox)Panel_intr.Controls["Real_Freq_" + (index + 1).ToString()]).Text = Freq.ToString();
        ((TextBox)Panel_intr.Controls["ADC_" + (index + 1).ToString()]).Text = ADC.ToString();
        ((TextBox)Panel_intr.Controls["ADCF_" + (index + 1).ToString()]).Text = ADCF.ToString();
        ((TextBox)Panel_intr.Controls["Ves_" + (index + 1).ToString()]).Text = Ves.ToString();
      });
    }
    /// <summary>
    /// Toggles the panel's status box between gray and green on every successful read, so it blinks
    /// while polling receives answers and stays put when reads fail.
    /// </summary>
    public void update_exchange(int index)
    {
      Panel Panel_intr = base.Controls["P_ADC_" + (index + 1).ToString()] as Panel;
      TextBox Exhange_State = Panel_intr.Controls["Exhange_State_" + (index + 1).ToString()] as TextBox;
      this.InvokeIfRequired(() =>
      {
        // Any colour other than gray flips back to gray, so the box alternates only between these
        // two colours.
        if (Exhange_State.BackColor == System.Drawing.Color.Gray)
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
    /// Shows the weight computed from the calibration channel while manual calibration is active.
    /// </summary>
    public void update_ves_manualcalib(float ves)
    {
      this.InvokeIfRequired(() =>
      {
        Ves_Izm.Text = ves.ToString();
      });
    }

    /// <summary>
    /// Reports whether polling is on for panel index + 1; ADC_Run_n is disabled while polling runs,
    /// so the enabled state is returned inverted.
    /// </summary>
    public bool check_adc_run(int index)
    {
      bool state = true;
      Panel Panel_intr = base.Controls["P_ADC_" + (index + 1).ToString()] as Panel;
      this.InvokeIfRequired(() =>
      {
        state = ((Button)Panel_intr.Controls["ADC_Run_" + (index + 1).ToString()]).Enabled;
      });
      // state keeps its initial true only if the delegate does not run, which would report polling
      // as off.
      return !state;
    }
    /// <summary>
    /// Manual_Calibrate visibility doubles as the manual-calibration mode flag that
    /// Timer_Serial_Tick reads.
    /// </summary>
    public bool check_Manual_Calibrate()
    {
      bool state = true;
      this.InvokeIfRequired(() =>
      {
        state = Manual_Calibrate.Visible;
      });
      return state;
    }

    /// <summary>
    /// Returns the selected index of the panel's CH_ combo, 0 to 2 for items "1" to "3", which the
    /// timer adds to register bases.
    /// </summary>
    public ushort chanel_sel(int index)
    {
      ushort ch = 0;
      Panel Panel_intr = base.Controls["P_ADC_" + (index + 1).ToString()] as Panel;
      this.InvokeIfRequired(() =>
      {
        ch = (ushort)((ComboBox)Panel_intr.Controls["CH_" + (index + 1).ToString()]).SelectedIndex;
      });
      return ch;
    }
    /// <summary>
    /// Maps a baud rate read from the device to its position in cbSpeed; a rate not in the list
    /// leaves the current selection unchanged.
    /// </summary>
    public void update_Speed(uint speed)
    {
      this.InvokeIfRequired(() =>
      {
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
      });
    }

    /// <summary>
    /// Reads the filter settings of every checked channel and writes them to the log; the controls
    /// on the form are not updated.
    /// </summary>
    private void bt_Load_Filter_Click(object sender, EventArgs e)
    {
      int attempt = 0;
      ushort[] result = new ushort[1];
      byte DeviceAddr = (byte)nUD_Address.Value;
      ushort Chanels = 0;
      ushort Chanels_sch = 0;
      int ret;
      short N, Nv, Ns, SWSCH, dmdtsumm, dmdttime;

      // In TCP mode only client_status[0] is checked; otherwise nothing is sent unless the serial
      // port is open.
      if (Classes.SettingsReader.Settings.EnableTCP)
      {
        if (!Classes.Exchange.Exchange.client_status[0]) { return; }
      }
      else
      {
        if (Parent_form.Exchange_Inst.SerialPort.IsOpen == false) { return; }
      }

      // Builds a bit mask with bit n-1 for channel CHn; for example CH1 and CH3 checked gives 1 |
      // 4 = 5.
      if (CH1.Checked) { Chanels |= 1; }
      if (CH2.Checked) { Chanels |= 2; }
      if (CH3.Checked) { Chanels |= 4; }
      if (CH4.Checked) { Chanels |= 8; }
      if (CH5.Checked) { Chanels |= 16; }
      if (CH6.Checked) { Chanels |= 32; }

      // Runs the exchange on a pool thread so the retries and waits do not freeze the window; the
      // captured locals are shared with the lambda.
      System.Threading.Tasks.Task.Factory.StartNew(() =>
      {
        try
        {
          switch_state_BTLF(false);
          // Chanels_sch advances in step with i on both branches, so bit i is tested for each i;
          // bits 6 to 11 are never set, so only channels 1 to 6 can be read.
          for (int i = 0; i < 12; i++)
          {
            // Unchecked channels are skipped without any register access.
            if (((Chanels >> Chanels_sch) & 0x01) != 1) { Chanels_sch++; continue; }
            attempt = 0;

            for (; ; )
            {
              // Each parameter sits in its own per-channel block with the channel index added to
              // the base address; for channel 3 (i = 2) this reads register 1404.
              ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, out result, (ushort)(1402 + i), 1, false, true);
              if (ret == 1)
              {
                attempt = 0;
                SWSCH = (short)result[0];
                break;
              }
              else
              {
                attempt++;
              }
              // A read is abandoned once attempt goes above 11; a return of 1 from GetRegister is
              // taken as success.
              if (attempt > 11)
              {
                add_log("Ошибка чтения ADC_SWSCH");
                // -1 marks a parameter that could not be read, and it is printed as -1 in the
                // channel summary.
                SWSCH = -1;
                break;
              }
            }
            attempt = 0;

            for (; ; )
            {
              ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, out result, (ushort)(2210 + i), 1, false, true);
              if (ret == 1)
              {
                attempt = 0;
                dmdtsumm = (short)result[0];
                break;
              }
              else
              {
                attempt++;
              }
              if (attempt > 11)
              {
                add_log("Ошибка чтения ADC_DMDT_POLL_SIZE");
                dmdtsumm = -1;
                break;
              }
            }
            attempt = 0;

            for (; ; )
            {
              ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, out result, (ushort)(2220 + i), 1, false, true);
              if (ret == 1)
              {
                attempt = 0;
                dmdttime = (short)result[0];
                break;
              }
              else
              {
                attempt++;
              }
              if (attempt > 11)
              {
                add_log("Ошибка чтения DMDT_PERIOD");
                dmdttime = -1;
                break;
              }
            }
            attempt = 0;

            for (; ; )
            {
              ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, out result, (ushort)(1240 + i), 1, false, true);
              if (ret == 1)
              {
                attempt = 0;
                N = (short)result[0];
                break;
              }
              else
              {
                attempt++;
              }
              if (attempt > 11)
              {
                add_log("Ошибка чтения параметров фильтра");
                N = -1;
                break;
              }
            }
            attempt = 0;

            for (; ; )
            {
              ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, out result, (ushort)(1247 + i), 1, false, true);
              if (ret == 1)
              {
                attempt = 0;
                Nv = (short)result[0];
                break;
              }
              else
              {
                attempt++;
              }
              if (attempt > 11)
              {
                add_log("Ошибка чтения параметров фильтра");
                Nv = -1;
                break;
              }
            }
            for (; ; )
            {
              ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, out result, (ushort)(1254 + i), 1, false, true);
              if (ret == 1)
              {
                attempt = 0;
                Ns = (short)result[0];
                break;
              }
              else
              {
                attempt++;
              }
              if (attempt > 11)
              {
                add_log("Ошибка чтения параметров фильтра");
                Ns = -1;
                break;
              }
            }
            // Logs one summary per channel even when some reads failed, with the failed values
            // shown as -1.
            add_log($"Канал - {i + 1}");
            add_log($"Кол-во изм. - {SWSCH} Размер окна - {N} N верных - {Nv} Усреднение - {Ns} dmdt Усреднение - {dmdtsumm} dmdt Период - {dmdttime}");
            Chanels_sch++;
          }
        }
        catch
        {
        }
        finally
        {
          // Re-enables the load button whether the loop finished or threw; the empty catch drops
          // the exception without logging.
          switch_state_BTLF(true);
        }


      });
    }

    public void switch_state_BTSF(bool state)
    {
      this.InvokeIfRequired(() => { Bt_Save_Filter.Enabled = state; });
    }
    /// <summary>
    /// Writes the six filter values from the spin boxes to the same per-channel registers that
    /// bt_Load_Filter_Click reads, for each checked channel in turn, logging each confirmed write.
    /// </summary>
    private void Bt_Save_Filter_Click(object sender, EventArgs e)
    {
      int attempt = 0;
      ushort[] DataTosend = new ushort[2];

      byte DeviceAddr = (byte)nUD_Address.Value;
      ushort Chanels = 0;
      ushort Chanels_sch = 0;
      int ret;
      // Values are taken from the spin boxes on the UI thread before the task starts; their
      // designer limits bound what can be sent, such as 2 to 32 for window size and 50 to 1000 for
      // the dmdt period.
      ushort N = (ushort)Window_Size.Value;
      ushort Nv = (ushort)TruePoint.Value;
      ushort Ns = (ushort)SummPoint.Value;
      ushort SWSCH = (ushort)ADC_SWITCH.Value;
      ushort dmdtsumm = (ushort)SumPointDmDt.Value;
      ushort dmdttime = (ushort)dmdt_time.Value;

      if (Classes.SettingsReader.Settings.EnableTCP)
      {
        if (!Classes.Exchange.Exchange.client_status[0]) { return; }
      }
      else
      {
        if (Parent_form.Exchange_Inst.SerialPort.IsOpen == false) { return; }
      }
      if (CH1.Checked) { Chanels |= 1; }
      if (CH2.Checked) { Chanels |= 2; }
      if (CH3.Checked) { Chanels |= 4; }
      if (CH4.Checked) { Chanels |= 8; }
      if (CH5.Checked) { Chanels |= 16; }
      if (CH6.Checked) { Chanels |= 32; }

      // The button is disabled before the task starts so a second press cannot begin an
      // overlapping write.
      switch_state_BTSF(false);
      System.Threading.Tasks.Task.Factory.StartNew(() =>
      {
        try
        {

          do
          {
            // Same bit mask as the load path: bit Chanels_sch selects channel Chanels_sch + 1.
            if (((Chanels >> Chanels_sch) & 0x01) == 1)
            {
              attempt = 0;
              do
              {
                DataTosend[0] = SWSCH;
                // SetRegister sends DataTosend[0] as a single register at base + channel index;
                // for channel 1 this is register 1402.
                ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, ref DataTosend, 0, (ushort)(1402 + Chanels_sch), 1, true);
                if (ret == 1)
                {
                  attempt = 0;
                  add_log($"Канал - {Chanels_sch + 1} Количество измерений отправлено");
                  break;
                }
                else
                {
                  attempt++;
                }
                // After 12 failures the button is also re-enabled at once, and the loop then goes
                // on to the next parameter.
                if (attempt > 11) { add_log("Ошибка отправки количества измерений"); this.InvokeIfRequired(() => { Bt_Save_Filter.Enabled = true; }); break; }
              }
              while (true);

              attempt = 0;
              do
              {
                DataTosend[0] = N;
                ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, ref DataTosend, 0, (ushort)(1240 + Chanels_sch), 1, true);
                if (ret == 1)
                {
                  attempt = 0;
                  add_log($"Канал - {Chanels_sch + 1} Размер окна отправлен");
                  break;
                }
                else
                {
                  attempt++;
                }
                if (attempt > 11) { add_log("Ошибка отправки размера окна"); break; }
              }
              while (true);

              attempt = 0;
              do
              {
                DataTosend[0] = Nv;
                ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, ref DataTosend, 0, (ushort)(1247 + Chanels_sch), 1, true);
                if (ret == 1)
                {
                  attempt = 0;
                  add_log($"Канал - {Chanels_sch + 1} Количество верных точек отправлено");
                  break;
                }
                else
                {
                  attempt++;
                }
                if (attempt > 11) { add_log("Ошибка отправки количество верных точек"); break; }
              }
              while (true);

              do
              {
                DataTosend[0] = Ns;
                ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, ref DataTosend, 0, (ushort)(1254 + Chanels_sch), 1, true);
                if (ret == 1)
                {
                  attempt = 0;
                  add_log($"Канал - {Chanels_sch + 1} Количество точек усреднения отправлено");
                  break;
                }
                else
                {
                  attempt++;
                }
                if (attempt > 11) { add_log("Ошибка отправки количества точек усреднения"); break; }
              }
              while (true);
              attempt = 0;
              do
              {
                DataTosend[0] = dmdtsumm;
                ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, ref DataTosend, 0, (ushort)(2210 + Chanels_sch), 1, true);
                if (ret == 1)
                {
                  attempt = 0;
                  add_log($"Канал - {Chanels_sch + 1} Количество точек усреднения dmdt отправлено");
                  break;
                }
                else
                {
                  attempt++;
                }
                if (attempt > 11) { add_log("Ошибка отправки количества точек усреднения dmdt"); break; }
              }
              while (true);

              attempt = 0;
              do
              {
                DataTosend[0] = dmdttime;
                ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, ref DataTosend, 0, (ushort)(2220 + Chanels_sch), 1, true);
                if (ret == 1)
                {
                  attempt = 0;
                  add_log($"Канал - {Chanels_sch + 1} Период расчета dmdt отправлен");
                  break;
                }
                else
                {
                  attempt++;
                }
                if (attempt > 11) { add_log("Ошибка отправки периода расчета dmdt"); break; }
              }
              while (true);

              Chanels_sch++;

            }
            else
            {
              Chanels_sch++;
            }
          }
          while (Chanels_sch != 12);
          // Logged once the loop covers all 12 mask positions, even when some individual writes
          // failed.
          add_log("Настройки каналов отправлены");

        }
        catch (Exception ex)
        {
          // Any exception aborts the remaining channels and its text goes to the log.
          add_log("Ошибка - " + ex.ToString());
        }
        finally
        {
          switch_state_BTSF(true);
        }
      });
    }

    /// <summary>
    /// Switches the poll timer on or off through InvokeIfRequired so the tick task can pause it
    /// from a pool thread.
    /// </summary>
    private void sw_timer_state(bool state)
    {
      this.InvokeIfRequired(() => { Timer_Serial.Enabled = state; });
    }
    /// <summary>
    /// On each tick, reads live values on a pool task while the timer is stopped, so slow Modbus
    /// replies never let two polls overlap.
    /// </summary>
    private void Timer_Serial_Tick(object sender, EventArgs e)
    {
      int attempt = 0, ret;
      ushort[] result = new ushort[24];
      byte DeviceAddr = (byte)nUD_Address.Value;
      ushort Freq = 0, ADC = 0, ADCF = 0, ch_sel = 0;
      // The calibration channel is read on the UI thread before the task starts; BT_MCalib_Click
      // disables CHCALIB while manual mode is on, so it stays fixed during that mode.
      ushort ch_sel_2 = (ushort)CHCALIB.SelectedIndex;
      float Ves = 0;
      if (Classes.SettingsReader.Settings.EnableTCP)
      {
        if (!Classes.Exchange.Exchange.client_status[0]) { return; }
      }
      else
      {
        if (Parent_form.Exchange_Inst.SerialPort.IsOpen == false) { return; }
      }

      // All reads below are blocking; the timer is restarted in finally, so polling resumes even
      // after an exception.
      System.Threading.Tasks.Task.Factory.StartNew(() =>
      {
        try
        {
          // The timer is stopped first thing inside the task; until it is off, further ticks can
          // still start tasks.
          sw_timer_state(false);
          float VES = 0;
          // In manual calibration only, the filtered code of the calibration channel is read and
          // converted to a weight.
          if (check_Manual_Calibrate() == true)
          {
            attempt = 0;
            do
            {
              ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, out result, (ushort)(1220 + ch_sel_2), 1, false, true);
              // Example: diapazon_mc 100 and code 32768 give 100 / 65535 * 32768, about 50.0008.
              if (ret == 1) { attempt = 0; ADCF = result[0]; VES = (float)(diapazon_mc / 65535.0) * ADCF; update_ves_manualcalib(VES); break; }
              else { attempt++; }
              // After 12 failures the task sleeps 100 ms before logging and moving on.
              if (attempt > 11) { System.Threading.Thread.Sleep(100); add_log("Ошибка запроса кода АЦПФ канал - " + (ch_sel_2 + 1)); break; }
            }
            while (true);
          }
          // Polls the two ADC panels in order, skipping any whose Run button has not been pressed.
          for (int i = 0; i < 2; i++)
          {
            if (check_adc_run(i) == true)
            {
              attempt = 0;
              do
              {
                // Reads the measured frequency from register 1400 + i, one register per ADC.
                ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, out result, (ushort)(1400 + i), 1, false, true);
                if (ret == 1) { attempt = 0; Freq = result[0]; update_exchange(i); break; }
                else { attempt++; }
                if (attempt > 11) { System.Threading.Thread.Sleep(100); add_log("Ошибка запроса частоты - " + (i + 1).ToString()); break; }
              }
              while (true);

              // The channel chosen in the panel's CH_ combo selects which ADC and ADCF codes and
              // weight are read below.
              ch_sel = chanel_sel(i);
              attempt = 0;
              do
              {
                // Each ADC owns 3 consecutive code registers from 1265; for ADC 2 (i = 1) and
                // channel index 2 the address is 1265 + 2 + 3 = 1270.
                ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, out result, (ushort)((ushort)(1265 + ch_sel) + (ushort)(i * 3)), 1, false, true);
                if (ret == 1) { attempt = 0; ADC = result[0]; update_exchange(i); break; }
                else { attempt++; }
                if (attempt > 11) { System.Threading.Thread.Sleep(100); add_log("Ошибка запроса кода АЦП - " + (i + 1).ToString()); break; }
              }
              while (true);

              attempt = 0;
              do
              {
                // ADCF codes use the same three-per-ADC layout starting at 1220, so ADC 2 with
                // channel index 2 reads 1225.
                ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, out result, (ushort)((ushort)(1220 + ch_sel) + (ushort)(i * 3)), 1, false, true);
                if (ret == 1) { attempt = 0; ADCF = result[0]; update_exchange(i); break; }
                else { attempt++; }
                if (attempt > 11) { System.Threading.Thread.Sleep(100); add_log("Ошибка запроса кода АЦПФ - " + (i + 1).ToString()); break; }
              }
              while (true);

              attempt = 0;
              do
              {
                // Weights take two registers each, 4 per channel and 12 per ADC from 1000; ADC 2
                // with channel index 2 reads 1000 + 8 + 12 = 1020 and 1021.
                ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, out result, (ushort)(1000 + (ushort)(ch_sel * 4 + i * 12)), 2, false, true);
                // Copies the two 16-bit registers in array order into four bytes and decodes them
                // with BitConverter.ToSingle, which uses the machine byte order.
                if (ret == 1) { attempt = 0; byte[] ByteW = new byte[4]; Buffer.BlockCopy(result, 0, ByteW, 0, 4); Ves = BitConverter.ToSingle(ByteW, 0); break; }
                else { attempt++; }
                if (attempt > 11) { System.Threading.Thread.Sleep(100); add_log("Ошибка запроса Веса - " + (i + 1).ToString()); break; }
              }
              while (true);

              // Values whose reads failed keep what they held before, which is 0 or the result of
              // an earlier successful read in this tick.
              update_adc_param(i, Freq, ADC, ADCF, Ves);
            }
          }
        }
        catch { }
        finally { sw_timer_state(true); }
      });
    }

    /// <summary>
    /// Delegates to the shared centred drawing routine.
    /// </summary>
    private void Freq_1_DrawItem(object sender, DrawItemEventArgs e)
    {
      cbxDesign_DrawItem(sender, e);
    }

    /// <summary>
    /// Same shared centred drawing as Freq_1_DrawItem.
    /// </summary>
    private void KU_1_DrawItem(object sender, DrawItemEventArgs e)
    {
      cbxDesign_DrawItem(sender, e);
    }

    /// <summary>
    /// Sets the starting selections once the form loads; the panel combos are empty until then.
    /// </summary>
    private void ET14_Load(object sender, EventArgs e)
    {
      // Tab order is recomputed on a pool task, so it may finish after the selections below are
      // set.
      System.Threading.Tasks.Task.Factory.StartNew(() =>
      {
        SetTabIndexes(this);
      });
      // Index 3 is "123 Гц", gain index 7 is the "7 - 19.53 мВ" item and channel-count index 2 is
      // "3"; both ADC panels get the same defaults.
      Freq_1.SelectedIndex = 3;
      KU_1.SelectedIndex = 7;
      CH_Number_1.SelectedIndex = 2;
      Freq_2.SelectedIndex = 3;
      KU_2.SelectedIndex = 7;
      CH_Number_2.SelectedIndex = 2;
      // Index 5 selects 115200 in the baud list.
      cbSpeed.SelectedIndex = 5;
      CH_1.SelectedIndex = 0;
      CH_2.SelectedIndex = 0;
      CHCALIB.SelectedIndex = 0;
    }

    private void cbSpeed_1_SelectedIndexChanged(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Shared by both Read buttons: reads channel count, gain and rate for the ADC picked by the
    /// sender's Name and shows them in that panel's combos.
    /// </summary>
    private void ReadSettings_1_Click(object sender, EventArgs e)
    {
      int i, ret;
      short CH_NUM, ADC_Gain, ADC_Freq;
      int attempt = 0;
      ushort[] result = new ushort[1];


      byte DeviceAddr = (byte)nUD_Address.Value;

      if (Classes.SettingsReader.Settings.EnableTCP)
      {
        if (!Classes.Exchange.Exchange.client_status[0]) { return; }
      }
      else
      {
        if (Parent_form.Exchange_Inst.SerialPort.IsOpen == false) { return; }
      }
      // Relies on the designer Name strings; a sender with any other name makes the handler return
      // without doing anything.
      if (((Button)sender).Name == "ReadSettings_1")
      {
        i = 0;
      }
      else if (((Button)sender).Name == "ReadSettings_2")
      {
        i = 1;
      }
      else { return; }


      System.Threading.Tasks.Task.Factory.StartNew(() =>
      {

        try
        {

          switch_state_rds(false, i);

          attempt = 0;
          for (; ; )
          {
            // ADC settings live 1000 registers apart: ADC 1 uses 1207 to 1209 and ADC 2 uses 2207
            // to 2209.
            ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, out result, (ushort)(1207 + i * 1000), 1, false, true);
            if (ret == 1)
            {
              attempt = 0;
              CH_NUM = (short)result[0];
              break;
            }
            else
            {
              attempt++;
            }
            if (attempt > 11)
            {
              add_log("Ошибка чтения параметров АЦП " + (i + 1).ToString());
              CH_NUM = -1;
              break;
            }
          }

          attempt = 0;
          for (; ; )
          {
            ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, out result, (ushort)(1208 + i * 1000), 1, false, true);
            if (ret == 1)
            {
              attempt = 0;
              ADC_Gain = (short)result[0];
              break;
            }
            else
            {
              attempt++;
            }
            if (attempt > 11)
            {
              add_log("Ошибка чтения параметров АЦП " + (i + 1).ToString());
              ADC_Gain = -1;
              break;
            }
          }
          for (; ; )
          {
            ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, out result, (ushort)(1209 + i * 1000), 1, false, true);
            if (ret == 1)
            {
              attempt = 0;
              ADC_Freq = (short)result[0];
              break;
            }
            else
            {
              attempt++;
            }
            if (attempt > 11)
            {
              add_log("Ошибка чтения параметров АЦП " + (i + 1).ToString());
              ADC_Freq = -1;
              break;
            }
          }


          // The device stores the channel count starting at 1, while the combo lists "1" first at
          // index 0, so 1 is subtracted; a count of 3 selects index 2.
          update_cb(i, (short)(CH_NUM - 1), ADC_Gain, ADC_Freq);
          add_log("АЦП - " + (i + 1).ToString() + " Количество каналов - " + CH_NUM.ToString() + " Коэфф. Ус. - " + ADC_Gain.ToString() + " Частота - " + ADC_Freq.ToString());


        }
        catch { }
        finally
        {
          switch_state_rds(true, i);
        }



      });
    }
    /// <summary>
    /// Shared by both Write buttons: sends the three combo selections of the chosen panel to the
    /// registers that ReadSettings_1_Click reads.
    /// </summary>
    private void WriteSettings_1_Click(object sender, EventArgs e)
    {
      int i, ret;
      ushort[] DataTosend = new ushort[2];
      int attempt = 0;

      byte DeviceAddr = (byte)nUD_Address.Value;



      if (Classes.SettingsReader.Settings.EnableTCP)
      {
        if (!Classes.Exchange.Exchange.client_status[0]) { return; }
      }
      else
      {
        if (Parent_form.Exchange_Inst.SerialPort.IsOpen == false) { return; }
      }
      if (((Button)sender).Name == "WriteSettings_1")
      {
        i = 0;
      }
      else if (((Button)sender).Name == "WriteSettings_2")
      {
        i = 1;
      }
      else { return; }

      // The combos are read here on the UI thread, before the task starts, so changes made during
      // the exchange are not sent.
      System.Windows.Forms.Panel Panel_intr = base.Controls["P_ADC_" + (i + 1).ToString()] as System.Windows.Forms.Panel;
      short CH_NUM = (short)((System.Windows.Forms.ComboBox)Panel_intr.Controls["CH_Number_" + (i + 1).ToString()]).SelectedIndex;
      // Converts the combo index back to the device's count starting at 1: index 2 ("3") is sent
      // as 3.
      CH_NUM += 1;
      // Gain and rate are sent as raw combo indexes; nothing checks for -1 when no item is
      // selected.
      short ADC_Gain = (short)((System.Windows.Forms.ComboBox)Panel_intr.Controls["KU_" + (i + 1).ToString()]).SelectedIndex;

      short ADC_Freq = (short)((System.Windows.Forms.ComboBox)Panel_intr.Controls["Freq_" + (i + 1).ToString()]).SelectedIndex;

      System.Threading.Tasks.Task.Factory.StartNew(() =>
      {
        try
        {

          switch_state_wds(false, i);
          attempt = 0;
          do
          {
            DataTosend[0] = (ushort)CH_NUM;
            ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, ref DataTosend, 0, (ushort)(1207 + i * 1000), 1, true);
            if (ret == 1)
            {
              attempt = 0;
              add_log("АЦП - " + (i + 1).ToString() + " Количество каналов отправлено");
              // After each confirmed write the task waits 100 ms before the next register.
              System.Threading.Thread.Sleep(100);
              break;
            }
            else { attempt++; }
            if (attempt > 11) { add_log("Нет ответа от контроллера"); break; }
          }
          while (true);

          do
          {
            DataTosend[0] = (ushort)ADC_Gain;
            ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, ref DataTosend, 0, (ushort)(1208 + i * 1000), 1, true);
            if (ret == 1)
            {
              attempt = 0;
              add_log("АЦП - " + (i + 1).ToString() + " Коэффициент усиления отправлен");
              System.Threading.Thread.Sleep(100);
              break;
            }
            else { attempt++; }
            if (attempt > 11) { add_log("Нет ответа от контроллера"); break; }
          }
          while (true);
          do
          {
            DataTosend[0] = (ushort)ADC_Freq;
            ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, ref DataTosend, 0, (ushort)(1209 + i * 1000), 1, true);
            if (ret == 1)
            {
              attempt = 0;
              add_log("АЦП - " + (i + 1).ToString() + " Частота опроса отправлена");
              System.Threading.Thread.Sleep(100);
              break;
            }
            else { attempt++; }
            if (attempt > 11) { add_log("Нет ответа от контроллера"); break; }
          }
          while (true);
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
    /// Reads the device's UART baud rate as a 32-bit value from registers 1202 and 1203 and selects
    /// it in cbSpeed.
    /// </summary>
    private void Speed_Read_Click(object sender, EventArgs e)
    {
      int ret;
      int attempt = 0;
      ushort[] result = new ushort[2];

      byte DeviceAddr = (byte)nUD_Address.Value;
      uint Speed = 0;
      if (Classes.SettingsReader.Settings.EnableTCP)
      {
        if (!Classes.Exchange.Exchange.client_status[0]) { return; }
      }
      else
      {
        if (Parent_form.Exchange_Inst.SerialPort.IsOpen == false) { return; }
      }
      System.Threading.Tasks.Task.Factory.StartNew(() =>
      {
        try
        {

          switch_state_Speed_Read(false);

          attempt = 0;

          for (; ; )
          {
            ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, out result, 1202, 2, false, true);
            if (ret == 1)
            {
              attempt = 0;
              // Register 1202 holds the low 16 bits and 1203 the high ones; 49664 and 1 give 49664
              // + 65536 = 115200.
              Speed = (uint)result[0] | ((uint)result[1] << 16);

              update_Speed(Speed);

              break;
            }
            else
            {
              attempt++;
            }
            if (attempt > 11)
            {
              add_log("Ошибка чтения скорости Uart");
              break;
            }
          }
          // Logged after the loop in any case, so a failed read logs a speed of 0.
          add_log("Скорость Uart - " + Speed.ToString());
        }
        catch
        {
        }
        finally
        {
          switch_state_Speed_Read(true);
        }

      });
    }
    /// <summary>
    /// Sends the baud rate typed or chosen in cbSpeed to registers 1202 and 1203, low word first,
    /// the same layout Speed_Read_Click reads.
    /// </summary>
    private void Speed_Write_Click(object sender, EventArgs e)
    {
      int ret;
      ushort[] DataTosend = new ushort[2];
      int attempt = 0;
      byte DeviceAddr = (byte)nUD_Address.Value;
      uint speed_val = 0;

      if (Classes.SettingsReader.Settings.EnableTCP)
      {
        if (!Classes.Exchange.Exchange.client_status[0]) { return; }
      }
      else
      {
        if (Parent_form.Exchange_Inst.SerialPort.IsOpen == false) { return; }
      }

      // The text is parsed on the UI thread before the task starts.
      speed_val = System.Convert.ToUInt32(cbSpeed.Text);
      System.Threading.Tasks.Task.Factory.StartNew(() =>
      {
        try
        {

          switch_state_Speed_Write(false);
          attempt = 0;
          do
          {
            // Example: 115200 is 0x1C200, so the low word is 0xC200 (49664) and the high word is
            // 1.
            DataTosend[0] = (ushort)(speed_val & 0xFFFF);
            DataTosend[1] = (ushort)((speed_val >> 16) & 0xFFFF);
            ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, ref DataTosend, 0, 1202, 2, true);
            if (ret == 1)
            {
              attempt = 0;
              add_log("Скорость Uart - " + speed_val.ToString());
              System.Threading.Thread.Sleep(100);
              break;
            }
            else { attempt++; }
            if (attempt > 11) { add_log("Нет ответа от контроллера"); break; }
          }
          while (true);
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
    /// Starts polling for panel 1 or 2: the Run button is disabled and Stop enabled, and
    /// check_adc_run reads that state on each timer tick.
    /// </summary>
    private void ADC_Run_1_Click(object sender, EventArgs e)
    {
      if (((sender as Button).Name) == "ADC_Run_1")
      {
        ADC_Run_1.Enabled = false;
        ADC_Stop_1.Enabled = true;
      }
      else if (((sender as Button).Name) == "ADC_Run_2")
      {
        ADC_Run_2.Enabled = false;
        ADC_Stop_2.Enabled = true;
      }
    }

    /// <summary>
    /// Stops polling by re-enabling Run; the tick that is already running still finishes its reads.
    /// </summary>
    private void ADC_Stop_1_Click(object sender, EventArgs e)
    {
      if (((sender as Button).Name) == "ADC_Stop_1")
      {
        ADC_Run_1.Enabled = true;
        ADC_Stop_1.Enabled = false;
      }
      else if (((sender as Button).Name) == "ADC_Stop_2")
      {
        ADC_Run_2.Enabled = true;
        ADC_Stop_2.Enabled = false;
      }
    }

    private void P_ADC_2_Paint(object sender, PaintEventArgs e)
    {

    }

    public void switch_state_calib_bt(bool state)
    {
      this.InvokeIfRequired(() => { Bt_Calib.Enabled = state; });
    }
    /// <summary>
    /// Shows and enables the Continue button together, or hides and disables it together.
    /// </summary>
    public void switch_state_continur_bt(bool state)
    {
      this.InvokeIfRequired(() => { bt_Continue.Enabled = state; bt_Continue.Visible = state; });
    }
    /// <summary>
    /// The value comes straight from register 1210; the ProgressBar keeps its default 0 to 100
    /// range.
    /// </summary>
    public void update_progress_bar(ushort value)
    {
      this.InvokeIfRequired(() => { Progress.Value = value; });
    }
    /// <summary>
    /// Polled by the calibration task on its own thread while it waits for the operator.
    /// </summary>
    public bool Check_Continue()
    {
      return continue_bt_press;
    }
    /// <summary>
    /// Set on the UI thread by bt_Continue_Click and read by the calibration task; Bt_Calib_Click
    /// clears it before starting.
    /// </summary>
    private bool continue_bt_press = false;
    /// <summary>
    /// Automatic two-point calibration of the CHCALIB channel: select the channel, run zero
    /// calibration, send the reference weight from Ves_G, wait for Continue, run span calibration,
    /// with progress read from register 1210 after each stage.
    /// </summary>
    private void Bt_Calib_Click(object sender, EventArgs e)
    {
      int attempt = 0;
      ushort[] DataTosend = new ushort[2];
      ushort[] result = new ushort[2];
      byte DeviceAddr = (byte)nUD_Address.Value;
      ushort ch = (ushort)CHCALIB.SelectedIndex;
      bool state_calib = true;
      ushort progress = 0;
      int ret;
      float VES;
      // An unparsable reference weight puts focus in Ves_G and returns before any exchange.
      bool parsed = float.TryParse(Ves_G.Text, out VES);
      // Clearing the flag here keeps a Continue press from an earlier run from skipping this run's
      // wait.
      continue_bt_press = false;
      if (!parsed) { Ves_G.Select(); return; }




      if (Classes.SettingsReader.Settings.EnableTCP)
      {
        if (!Classes.Exchange.Exchange.client_status[0]) { return; }
      }
      else
      {
        if (Parent_form.Exchange_Inst.SerialPort.IsOpen == false) { return; }
      }


      uint speed_val = System.Convert.ToUInt32(cbSpeed.Text);

      System.Threading.Tasks.Task.Factory.StartNew(() =>
      {

        try
        {

          switch_state_calib_bt(false);
          // state_calib gates every later step; once one step fails, the rest are skipped and the
          // final success message is not logged.
          if (state_calib == true)
          {
            for (; ; )
            {
              DataTosend[0] = ch;
              // The zero-based channel index goes to register 1211 before the calibration commands
              // that follow.
              ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, ref DataTosend, 0, 1211, 1, true);
              if (ret == 1)
              {
                attempt = 0;
                add_log("Номер канала калибровки - " + (ch + 1).ToString());
                System.Threading.Thread.Sleep(100);
                break;
              }
              else { attempt++; }
              if (attempt > 11) { add_log("Нет ответа от контроллера"); state_calib = false; break; }
              add_log("Нет ответа от контроллера");
            }
          }

          attempt = 0;
          if (state_calib == true)
          {
            do
            {
              // Writes 0xFFFF to register 1212, the step the log calls zero calibration.
              DataTosend[0] = 0xFFFF;
              ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, ref DataTosend, 0, 1212, 1, true);
              if (ret == 1)
              {
                attempt = 0;
                add_log("Калибровка нуля");
                System.Threading.Thread.Sleep(100);
                break;
              }
              else { attempt++; }
              if (attempt > 11) { add_log("Нет ответа от контроллера"); state_calib = false; break; }
            }
            while (true);
          }

          attempt = 0;
          if (state_calib == true)
          {
            for (; ; )
            {
              // Polls register 1210 until it reports at least 100; a successful read does not
              // count as an attempt, so only failed reads can end this loop early.
              ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, out result, 1210, 1, false, true);
              if (ret == 1)
              {
                attempt = 0;
                progress = (ushort)result[0];
                update_progress_bar(progress);
                // Completion of the zero stage reveals the Continue button; the weight is sent
                // next, before the wait.
                if (progress >= 100)
                {
                  switch_state_continur_bt(true);
                  break;
                }
              }
              else { attempt++; }
              if (attempt > 11) { add_log("Ошибка чтения статуса калибровки"); state_calib = false; break; }
            }
          }

          attempt = 0;
          if (state_calib == true)
          {
            // The reference weight is split into its 4 float bytes and sent as two registers
            // starting at 1214.
            byte[] ByteW = BitConverter.GetBytes(VES);
            Buffer.BlockCopy(ByteW, 0, DataTosend, 0, 4);
            for (; ; )
            {
              ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, ref DataTosend, 0, 1214, 2, true);
              if (ret == 1)
              {
                attempt = 0;
                add_log("Вес отправлен");
                System.Threading.Thread.Sleep(100);
                break;
              }
              else { attempt++; }
              if (attempt > 11) { add_log("Нет ответа от контроллера"); state_calib = false; break; }
            }
          }

          // Blocks the task in 100 ms steps until Continue is pressed; the wait is skipped when an
          // earlier step failed.
          while (state_calib && Check_Continue() != true)
          {
            System.Threading.Thread.Sleep(100);
          }
          // The Continue button is hidden again whether or not the wait ran.
          switch_state_continur_bt(false);
          if (state_calib == true)
          {
            do
            {
              DataTosend[0] = 0xFFFF;
              // Writes 0xFFFF to register 1213, logged as the range calibration step.
              ret = Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, ref DataTosend, 0, 1213, 1, true);
              if (ret == 1)
              {
                attempt = 0;
                add_log("Калибровка Диапзаона");
                System.Threading.Thread.Sleep(100);
                break;
              }
              else { attempt++; }
              if (attempt > 11) { add_log("Нет ответа от контроллера"); state_calib = false; break; }
            }
            while (true);
          }

          attempt = 0;
          if (state_calib == true)
          {
            for (; ; )
            {
              // Second progress poll, with the same loop as the zero stage, for the range step.
              ret = Classes.Modbus.GetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, out result, 1210, 1, false, true);
              if (ret == 1)
              {
                attempt = 0;
                progress = (ushort)result[0];
                update_progress_bar(progress);
                if (progress >= 100)
                {
                  break;
                }
              }
              else { attempt++; }
              if (attempt > 11) { add_log("Ошибка чтения статуса калибровки"); state_calib = false; break; }
            }
          }
          if (state_calib == true)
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
          // The Calibrate button is re-enabled in every outcome, including exceptions.
          switch_state_calib_bt(true);
        }
      });
    }
    /// <summary>
    /// Lets the waiting calibration task move on to the range step.
    /// </summary>
    private void bt_Continue_Click(object sender, EventArgs e)
    {
      continue_bt_press = true;
    }

    /// <summary>
    /// Toggles manual calibration for the CHCALIB channel; turning it on sends the range from
    /// Diapazon and stores the scale used by the timer and Send_Ves. It runs on the UI thread, so
    /// the window waits through the Modbus retries and the 100 ms pause.
    /// </summary>
    private void BT_MCalib_Click(object sender, EventArgs e)
    {
      int attempt = 0;
      ushort[] DataTosend = new ushort[2];
      byte DeviceAddr = (byte)nUD_Address.Value;

      float diapazon = 0;
      bool parsed = float.TryParse(Diapazon.Text, out diapazon);
      ushort ch_num = (ushort)CHCALIB.SelectedIndex;

      // A second press while the mode is active only leaves the mode; nothing is sent to the
      // device.
      if (Manual_Calibrate.Visible == true)
      {
        Manual_Calibrate.Visible = false;
        Send_Ves.Visible = false;
        CHCALIB.Enabled = true;
        return;
      }
      // The range must parse and be positive; otherwise focus moves to Diapazon and the mode stays
      // off.
      if (!parsed || diapazon <= 0) { Diapazon.Select(); return; }
      if (Classes.SettingsReader.Settings.EnableTCP)
      {
        if (!Classes.Exchange.Exchange.client_status[0]) { return; }
      }
      else
      {
        if (Parent_form.Exchange_Inst.SerialPort.IsOpen == false) { return; }
      }

      attempt = 0;
      // The range is sent as a 4-byte float in two registers starting at 1320 + channel index.
      byte[] ByteW = BitConverter.GetBytes(diapazon);
      Buffer.BlockCopy(ByteW, 0, DataTosend, 0, 4);
      do
      {
        if (Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, ref DataTosend, 0, (ushort)(1320 + ch_num), 2, true) == 1)
        {
          attempt = 0;
          add_log("Диапазон отправлен");
          this.diapazon_mc = diapazon;
          // Example: range 100 gives adc_div = 100 / 65535, about 0.0015259 per code.
          adc_div = (float)(diapazon / 65535.0);
          System.Threading.Thread.Sleep(100);
          break;
        }
        else { attempt++; }
        // After 12 failures the handler returns with the mode still off and the stored scale
        // unchanged.
        if (attempt > 11) { add_log("Нет ответа от контроллера"); return; }
      }
      while (true);

      // Turns on manual mode: the channel is locked, and the indicator becomes visible, which the
      // timer reads as the mode flag.
      CHCALIB.Enabled = false;
      Manual_Calibrate.Visible = true;
      Send_Ves.Visible = true;
      // Pre-fills the weight box with 0; Send_Ves_Click accepts only positive weights.
      Ves_Zad.Text = 0.ToString();
    }

    /// <summary>
    /// Converts the entered weight to a raw code with adc_div and sends it as one register at 1380
    /// + channel index, then leaves manual mode.
    /// </summary>
    private void Send_Ves_Click(object sender, EventArgs e)
    {
      int attempt = 0;
      ushort[] DataTosend = new ushort[2];
      byte DeviceAddr = (byte)nUD_Address.Value;

      float ves = 0;

      // Does nothing unless manual mode is active.
      if (Manual_Calibrate.Visible == false)
      {
        return;
      }

      // A weight that does not parse or is not positive returns focus to Ves_Zad and sends
      // nothing.
      if (!float.TryParse(Ves_Zad.Text, out ves) || ves <= 0) { Ves_Zad.Select(); return; }

      ushort ch_num = (ushort)CHCALIB.SelectedIndex;

      if (Classes.SettingsReader.Settings.EnableTCP)
      {
        if (!Classes.Exchange.Exchange.client_status[0]) { return; }
      }
      else
      {
        if (Parent_form.Exchange_Inst.SerialPort.IsOpen == false) { return; }
      }

      attempt = 0;

      // Example: range 100 and weight 50 give 50 / 0.0015259 = 32767.5, stored as 32767 because
      // the cast to ushort drops the fraction.
      ves = (float)(ves / adc_div);
      DataTosend[0] = (ushort)ves;

      do
      {
        // A single register is written here, unlike the two-register float used for the range.
        if (Classes.Modbus.SetRegister(Parent_form.Exchange_Inst.SerialPort, DeviceAddr, ref DataTosend, 0, (ushort)(1380 + ch_num), 1, true) == 1)
        {
          attempt = 0;
          add_log("Вес 0 отправлен");
          System.Threading.Thread.Sleep(100);
          break;
        }
        else { attempt++; }
        if (attempt > 11) { add_log("Нет ответа от контроллера"); return; }
      }
      while (true);

      // Leaves manual mode only after a confirmed write; after 12 failures the handler returns
      // earlier and the mode stays on.
      Manual_Calibrate.Visible = false;
      Send_Ves.Visible = false;
      Ves_Zad.Text = null;
      CHCALIB.Enabled = true;
    }
  }
}
