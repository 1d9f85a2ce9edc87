/*
 * Builds a two-column table of labelled controls and writes every change into the main form's
 * m_CSetting through one shared handler. The handler finds which control fired and stores its
 * value into the matching byte or word field. Only when a field really changes does it mark the
 * last compilation as stale and the project as unsaved. Indexed controls map by array position
 * onto the settings arrays or bits: five UART speeds and timeouts, four IP bytes and four
 * interrupt check boxes.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Calbedor.Net.Classes.Compilers;
using WeifenLuo.WinFormsUI.Docking;

namespace Calbedor.Net.Forms
{
    // The controller's own system menu (Compiler.System_Menu_t): MainForm.Update_FCsettings fills the controls from m_CSetting,
    // each control writes its own value back; the settings reach the controller with the compiled program and are kept in the project.
    public class ControllerSettings : Dock.ToolWindow
    {
        public MainForm Parent_form;
        private IContainer components;
        public ComboBox cbPort_ET_04, cbPort_PC, cbSpeed_1, cbSpeed_2, cbSpeed_3, cbSpeed_4, cbSpeed_5;
        public ComboBox cb_ET_Version, et_04_REG_Count, doz_pause_en, ManualCalcSwitch, ADC_ON;
        public NumericUpDown nUD_Addr, nUP_Uart_T_1, nUP_Uart_T_2, nUP_Uart_T_3, nUP_Uart_T_4, nUP_Uart_T_5;
        public NumericUpDown nUP_TCP_T, nUP_Exchange_ST_Addr, nUP_TimeOutInput, nUP_Main_Period;
        public TextBox tbB1, tbB2, tbB3, tbB4;
        public CheckBox CH_1A, CH_1B, CH_2A, CH_2B, AutoN_Off;
        private TableLayoutPanel table;

        /// <summary>
        /// Port and speed combos store the selected index, not the text. Choosing "115200", for
        /// example, stores 5. The first five port names also label the UART rows.
        /// </summary>
        private static readonly string[] Ports = { "UART 0", "UART 1", "UART 2", "UART 3", "UART 4" };
        private static readonly string[] Speeds = { "1200", "9600", "19200", "38400", "57600", "115200", "230400", "460800", "921600" };
        private static readonly string[] OffOn = { "Выкл", "Вкл" };

        public ControllerSettings()
        {
            this.InitializeComponent();
        }

        private void Setting_Changed(object sender, EventArgs e)
        {
            Compiler.System_Menu_t s = this.Parent_form?.m_CSetting;
            // Without a parent form or a settings object the change is ignored.
            if (s == null)
                return;
            bool changed = false;
            // Values outside 0..255 are skipped, so a combo with nothing selected (-1) or an IP
            // box that does not parse leaves its field as it was. An unchanged value is not
            // counted as a change.
            void Put(ref byte field, int value)
            {
                if (value >= 0 && value <= byte.MaxValue && field != value)
                {
                    field = (byte)value;
                    changed = true;
                }
            }
            // There is no range check here: the 0..65535 limits of the NumericUpDown controls that
            // feed this keep the cast to ushort in range.
            void PutWord(ref ushort field, decimal value)
            {
                if (field != value)
                {
                    field = (ushort)value;
                    changed = true;
                }
            }

            // Position in each array is the index into the matching settings array, and for
            // interrupts the bit number.
            ComboBox[] speeds = { this.cbSpeed_1, this.cbSpeed_2, this.cbSpeed_3, this.cbSpeed_4, this.cbSpeed_5 };
            NumericUpDown[] timeouts = { this.nUP_Uart_T_1, this.nUP_Uart_T_2, this.nUP_Uart_T_3, this.nUP_Uart_T_4, this.nUP_Uart_T_5 };
            TextBox[] ip = { this.tbB1, this.tbB2, this.tbB3, this.tbB4 };
            CheckBox[] interrupts = { this.CH_1A, this.CH_1B, this.CH_2A, this.CH_2B };
            int i;
            // Array.IndexOf compares references, so a sender that is none of the indexed controls
            // falls through to the single-field checks below.
            if ((i = Array.IndexOf(speeds, sender)) >= 0)
                Put(ref s.Controller_UartSpeed[i], speeds[i].SelectedIndex);
            else if ((i = Array.IndexOf(timeouts, sender)) >= 0)
                Put(ref s.Controller_Uart_TimeOut[i], (int)timeouts[i].Value);
            else if ((i = Array.IndexOf(ip, sender)) >= 0)
                Put(ref s.Controller_IP[i], byte.TryParse(ip[i].Text, out byte b) ? b : -1);
            else if ((i = Array.IndexOf(interrupts, sender)) >= 0)
                Put(ref s.interupts_en, interrupts[i].Checked ? s.interupts_en | (1 << i) : s.interupts_en & ~(1 << i));
            else if (sender == this.cbPort_ET_04)
                Put(ref s.Controller_ET_Port, this.cbPort_ET_04.SelectedIndex);
            else if (sender == this.cbPort_PC)
                Put(ref s.Controller_Uart_Port, this.cbPort_PC.SelectedIndex);
            else if (sender == this.nUD_Addr)
                Put(ref s.Controller_Address, (int)this.nUD_Addr.Value);
            else if (sender == this.nUP_TCP_T)
                PutWord(ref s.Controller_TCP_TimeOut, this.nUP_TCP_T.Value);
            else if (sender == this.cb_ET_Version)
                Put(ref s.ET_81Version, this.cb_ET_Version.SelectedIndex);
            else if (sender == this.et_04_REG_Count)
                Put(ref s.et_04_REG_Count, this.et_04_REG_Count.SelectedIndex);
            else if (sender == this.doz_pause_en)
                Put(ref s.doz_pause_en, this.doz_pause_en.SelectedIndex);
            else if (sender == this.nUP_Main_Period)
                Put(ref s.Main_Period, (int)this.nUP_Main_Period.Value);
            else if (sender == this.nUP_Exchange_ST_Addr)
                PutWord(ref s.exchange_st_addr, this.nUP_Exchange_ST_Addr.Value);
            else if (sender == this.nUP_TimeOutInput)
                Put(ref s.TimeOutInput, (int)this.nUP_TimeOutInput.Value);
            else if (sender == this.AutoN_Off)
                Put(ref s.AUTO_NEGOTIATION_OFF, this.AutoN_Off.Checked ? 1 : 0);
            else if (sender == this.ManualCalcSwitch)
                Put(ref s.Manual_Calc_ON, this.ManualCalcSwitch.SelectedIndex);
            else if (sender == this.ADC_ON)
                Put(ref s.ADC_ON, this.ADC_ON.SelectedIndex);

            if (changed)
            {
                // A changed setting invalidates the last compile status.
                MainForm.Compiler.Compile_Status = false;
                this.Parent_form.TextNotSaved = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// DropDownList allows only the listed items, so SelectedIndex is always -1 or a valid
        /// position.
        /// </summary>
        private ComboBox Combo(string name, string[] items)
        {
            ComboBox box = new ComboBox() { Name = name, DropDownStyle = ComboBoxStyle.DropDownList, Width = 130 };
            box.Items.AddRange(items);
            box.SelectedIndexChanged += this.Setting_Changed;
            return box;
        }

        private NumericUpDown Number(string name, int min, int max)
        {
            // Minimum and Maximum are set in the initializer before the handler is attached, so
            // building the control never calls Setting_Changed.
            NumericUpDown number = new NumericUpDown() { Name = name, Minimum = min, Maximum = max, Width = 130 };
            number.ValueChanged += this.Setting_Changed;
            return number;
        }

        private TextBox IpByte(string name)
        {
            // Three characters at most. The handler still rejects text that is not a number from 0
            // to 255.
            TextBox box = new TextBox() { Name = name, MaxLength = 3, Width = 40 };
            box.TextChanged += this.Setting_Changed;
            return box;
        }

        private CheckBox Check(string name, string text)
        {
            CheckBox box = new CheckBox() { Name = name, Text = text, AutoSize = true };
            box.CheckedChanged += this.Setting_Changed;
            return box;
        }

        /// <summary>
        /// Puts a label in column 0 and the control in column 1 of the next row, then bumps
        /// RowCount, which both Add calls use as the row index. Several controls share one cell
        /// inside a non-wrapping FlowLayoutPanel. At least one control must be passed.
        /// </summary>
        private void Row(string caption, params Control[] controls)
        {
            Control value = controls[0];
            if (controls.Length > 1)
            {
                FlowLayoutPanel flow = new FlowLayoutPanel() { AutoSize = true, WrapContents = false, Margin = Padding.Empty };
                flow.Controls.AddRange(controls);
                value = flow;
            }
            this.table.Controls.Add(new Label() { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left }, 0, this.table.RowCount);
            this.table.Controls.Add(value, 1, this.table.RowCount);
            this.table.RowCount++;
        }

        /// <summary>
        /// The UART rows take their labels from Ports[i] for each of the five speed combos, so
        /// Ports needs at least five entries.
        /// </summary>
        private void InitializeComponent()
        {
            this.table = new TableLayoutPanel() { Name = "table", AutoScroll = true, ColumnCount = 2, Dock = DockStyle.Fill, Padding = new Padding(6) };
            this.SuspendLayout();
            this.table.SuspendLayout();
            this.nUD_Addr = this.Number("nUD_Addr", 0, 255);
            this.cbPort_ET_04 = this.Combo("cbPort_ET_04", Ports);
            this.cbPort_PC = this.Combo("cbPort_PC", Ports);
            this.cbSpeed_1 = this.Combo("cbSpeed_1", Speeds);
            this.cbSpeed_2 = this.Combo("cbSpeed_2", Speeds);
            this.cbSpeed_3 = this.Combo("cbSpeed_3", Speeds);
            this.cbSpeed_4 = this.Combo("cbSpeed_4", Speeds);
            this.cbSpeed_5 = this.Combo("cbSpeed_5", Speeds);
            this.nUP_Uart_T_1 = this.Number("nUP_Uart_T_1", 0, 255);
            this.nUP_Uart_T_2 = this.Number("nUP_Uart_T_2", 0, 255);
            this.nUP_Uart_T_3 = this.Number("nUP_Uart_T_3", 0, 255);
            this.nUP_Uart_T_4 = this.Number("nUP_Uart_T_4", 0, 255);
            this.nUP_Uart_T_5 = this.Number("nUP_Uart_T_5", 0, 255);
            this.tbB1 = this.IpByte("tbB1");
            this.tbB2 = this.IpByte("tbB2");
            this.tbB3 = this.IpByte("tbB3");
            this.tbB4 = this.IpByte("tbB4");
            this.nUP_TCP_T = this.Number("nUP_TCP_T", 0, 65535);
            this.AutoN_Off = this.Check("AutoN_Off", "Выкл.");
            this.cb_ET_Version = this.Combo("cb_ET_Version", new[] { "ET-81", "ET-81M" });
            this.et_04_REG_Count = this.Combo("et_04_REG_Count", new[] { "Стандартное", "Расширенное" });
            this.doz_pause_en = this.Combo("doz_pause_en", OffOn);
            this.nUP_Main_Period = this.Number("nUP_Main_Period", 5, 200);
            this.nUP_Exchange_ST_Addr = this.Number("nUP_Exchange_ST_Addr", 0, 65535);
            this.nUP_TimeOutInput = this.Number("nUP_TimeOutInput", 0, 255);
            this.CH_1A = this.Check("CH_1A", "1A");
            this.CH_1B = this.Check("CH_1B", "1B");
            this.CH_2A = this.Check("CH_2A", "2A");
            this.CH_2B = this.Check("CH_2B", "2B");
            this.ManualCalcSwitch = this.Combo("ManualCalcSwitch", OffOn);
            this.ADC_ON = this.Combo("ADC_ON", OffOn);

            this.Row("Адрес контроллера", this.nUD_Addr);
            this.Row("Порт ET-04", this.cbPort_ET_04);
            this.Row("Порт связи с ПК", this.cbPort_PC);
            ComboBox[] speeds = { this.cbSpeed_1, this.cbSpeed_2, this.cbSpeed_3, this.cbSpeed_4, this.cbSpeed_5 };
            NumericUpDown[] timeouts = { this.nUP_Uart_T_1, this.nUP_Uart_T_2, this.nUP_Uart_T_3, this.nUP_Uart_T_4, this.nUP_Uart_T_5 };
            for (int i = 0; i < speeds.Length; i++)
            {
                timeouts[i].Width = 60;
                this.Row(Ports[i] + ": скорость, тайм-аут", speeds[i], timeouts[i]);
            }
            this.Row("IP адрес", this.tbB1, this.tbB2, this.tbB3, this.tbB4);
            this.Row("Тайм-аут TCP", this.nUP_TCP_T);
            this.Row("Автосогласование Ethernet", this.AutoN_Off);
            this.Row("Версия ET-81", this.cb_ET_Version);
            this.Row("Количество регистров ET-04", this.et_04_REG_Count);
            this.Row("Пауза дозирования", this.doz_pause_en);
            this.Row("Период основного цикла, мс", this.nUP_Main_Period);
            this.Row("Начальный адрес обмена", this.nUP_Exchange_ST_Addr);
            this.Row("Тайм-аут входов", this.nUP_TimeOutInput);
            this.Row("Прерывания", this.CH_1A, this.CH_1B, this.CH_2A, this.CH_2B);
            this.Row("Ручной расчёт", this.ManualCalcSwitch);
            this.Row("АЦП", this.ADC_ON);

            this.ClientSize = new Size(420, 560);
            this.Controls.Add(this.table);
            this.DockAreas = DockAreas.Float | DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom;
            this.HideOnClose = true;
            this.Name = nameof(ControllerSettings);
            this.ShowHint = DockState.DockRight;
            this.TabText = "Настройки контроллера";
            this.Text = "Настройки контроллера";
            this.table.ResumeLayout(false);
            this.table.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
