namespace Calbedor.Net.Forms
{
    partial class ET14BR
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ET14BR));
            this.Log_Window = new System.Windows.Forms.ListBox();
            this.nUD_Address = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.Timer_Serial = new System.Windows.Forms.Timer(this.components);
            this.Каналы = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.dmdt_time = new System.Windows.Forms.NumericUpDown();
            this.label13 = new System.Windows.Forms.Label();
            this.SumPointDmDt = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.ADC_SWITCH = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.Bt_Save_Filter = new System.Windows.Forms.Button();
            this.bt_Load_Filter = new System.Windows.Forms.Button();
            this.SummPoint = new System.Windows.Forms.NumericUpDown();
            this.TruePoint = new System.Windows.Forms.NumericUpDown();
            this.Window_Size = new System.Windows.Forms.NumericUpDown();
            this.label22 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.bt_Clear = new System.Windows.Forms.Button();
            this.panel4 = new System.Windows.Forms.Panel();
            this.label19 = new System.Windows.Forms.Label();
            this.CH8 = new System.Windows.Forms.CheckBox();
            this.label24 = new System.Windows.Forms.Label();
            this.CH7 = new System.Windows.Forms.CheckBox();
            this.BT_Check_All = new System.Windows.Forms.Button();
            this.label11 = new System.Windows.Forms.Label();
            this.CH6 = new System.Windows.Forms.CheckBox();
            this.label12 = new System.Windows.Forms.Label();
            this.CH5 = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.CH4 = new System.Windows.Forms.CheckBox();
            this.label10 = new System.Windows.Forms.Label();
            this.CH3 = new System.Windows.Forms.CheckBox();
            this.label8 = new System.Windows.Forms.Label();
            this.CH2 = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.CH1 = new System.Windows.Forms.CheckBox();
            this.L_Freq_1 = new System.Windows.Forms.Label();
            this.L_KU = new System.Windows.Forms.Label();
            this.L_CH_Number = new System.Windows.Forms.Label();
            this.Spped = new System.Windows.Forms.Label();
            this.cbSpeed = new System.Windows.Forms.ComboBox();
            this.P_ADC_1 = new System.Windows.Forms.Panel();
            this.Exhange_State_1 = new System.Windows.Forms.TextBox();
            this.CH_1 = new System.Windows.Forms.ComboBox();
            this.ReadSettings_1 = new System.Windows.Forms.Button();
            this.WriteSettings_1 = new System.Windows.Forms.Button();
            this.ADC_Run_1 = new System.Windows.Forms.Button();
            this.ADC_Stop_1 = new System.Windows.Forms.Button();
            this.VES_1 = new System.Windows.Forms.TextBox();
            this.ADCF_1 = new System.Windows.Forms.TextBox();
            this.ADC_1 = new System.Windows.Forms.TextBox();
            this.Real_Freq_1 = new System.Windows.Forms.TextBox();
            this.CH_Number_1 = new System.Windows.Forms.ComboBox();
            this.KU_1 = new System.Windows.Forms.ComboBox();
            this.Freq_1 = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.Panel_Calib = new System.Windows.Forms.Panel();
            this.Manual_Calibrate = new System.Windows.Forms.PictureBox();
            this.Diapazon = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.Send_Ves = new System.Windows.Forms.Button();
            this.Ves_Zad = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.Ves_Izm = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.BT_MCalib = new System.Windows.Forms.Button();
            this.bt_Continue = new System.Windows.Forms.Button();
            this.Bt_Calib = new System.Windows.Forms.Button();
            this.Progress = new System.Windows.Forms.ProgressBar();
            this.Ves_G = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.CHCALIB = new System.Windows.Forms.ComboBox();
            this.label14 = new System.Windows.Forms.Label();
            this.Speed_Read = new System.Windows.Forms.Button();
            this.Speed_Write = new System.Windows.Forms.Button();
            this.L_ADC = new System.Windows.Forms.Label();
            this.ADC_SEL_CB = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.nUD_Address)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dmdt_time)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SumPointDmDt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ADC_SWITCH)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SummPoint)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TruePoint)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Window_Size)).BeginInit();
            this.panel4.SuspendLayout();
            this.P_ADC_1.SuspendLayout();
            this.Panel_Calib.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Manual_Calibrate)).BeginInit();
            this.SuspendLayout();
            // 
            // Log_Window
            // 
            this.Log_Window.FormattingEnabled = true;
            this.Log_Window.HorizontalScrollbar = true;
            this.Log_Window.ItemHeight = 15;
            this.Log_Window.Location = new System.Drawing.Point(600, 1);
            this.Log_Window.Name = "Log_Window";
            this.Log_Window.Size = new System.Drawing.Size(605, 529);
            this.Log_Window.TabIndex = 1;
            // 
            // nUD_Address
            // 
            this.nUD_Address.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.nUD_Address.Location = new System.Drawing.Point(193, 4);
            this.nUD_Address.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.nUD_Address.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nUD_Address.Name = "nUD_Address";
            this.nUD_Address.Size = new System.Drawing.Size(43, 26);
            this.nUD_Address.TabIndex = 1;
            this.nUD_Address.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nUD_Address.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(21, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(158, 18);
            this.label1.TabIndex = 66;
            this.label1.Text = "Адрес Устрой-ва";
            // 
            // Timer_Serial
            // 
            this.Timer_Serial.Enabled = true;
            this.Timer_Serial.Interval = 25;
            this.Timer_Serial.Tick += new System.EventHandler(this.Timer_Serial_Tick);
            // 
            // Каналы
            // 
            this.Каналы.AutoSize = true;
            this.Каналы.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold);
            this.Каналы.Location = new System.Drawing.Point(23, 254);
            this.Каналы.Name = "Каналы";
            this.Каналы.Size = new System.Drawing.Size(68, 18);
            this.Каналы.TabIndex = 113;
            this.Каналы.Text = "Каналы";
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.dmdt_time);
            this.panel1.Controls.Add(this.label13);
            this.panel1.Controls.Add(this.SumPointDmDt);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.ADC_SWITCH);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.Bt_Save_Filter);
            this.panel1.Controls.Add(this.bt_Load_Filter);
            this.panel1.Controls.Add(this.SummPoint);
            this.panel1.Controls.Add(this.TruePoint);
            this.panel1.Controls.Add(this.Window_Size);
            this.panel1.Controls.Add(this.label22);
            this.panel1.Controls.Add(this.label21);
            this.panel1.Controls.Add(this.label20);
            this.panel1.Location = new System.Drawing.Point(147, 276);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(219, 249);
            this.panel1.TabIndex = 125;
            // 
            // dmdt_time
            // 
            this.dmdt_time.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.dmdt_time.Location = new System.Drawing.Point(150, 196);
            this.dmdt_time.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.dmdt_time.Minimum = new decimal(new int[] { 50, 0, 0, 0 });
            this.dmdt_time.Name = "dmdt_time";
            this.dmdt_time.Size = new System.Drawing.Size(52, 26);
            this.dmdt_time.TabIndex = 138;
            this.dmdt_time.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.dmdt_time.Value = new decimal(new int[] { 50, 0, 0, 0 });
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold);
            this.label13.Location = new System.Drawing.Point(3, 200);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(148, 18);
            this.label13.TabIndex = 137;
            this.label13.Text = "Период dmdt,мс";
            // 
            // SumPointDmDt
            // 
            this.SumPointDmDt.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.SumPointDmDt.Location = new System.Drawing.Point(150, 164);
            this.SumPointDmDt.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
            this.SumPointDmDt.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            this.SumPointDmDt.Name = "SumPointDmDt";
            this.SumPointDmDt.Size = new System.Drawing.Size(52, 26);
            this.SumPointDmDt.TabIndex = 136;
            this.SumPointDmDt.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.SumPointDmDt.Value = new decimal(new int[] { 10, 0, 0, 0 });
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold);
            this.label6.Location = new System.Drawing.Point(3, 168);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(128, 18);
            this.label6.TabIndex = 135;
            this.label6.Text = "Уср-ние dmdt";
            // 
            // ADC_SWITCH
            // 
            this.ADC_SWITCH.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.ADC_SWITCH.Location = new System.Drawing.Point(151, 32);
            this.ADC_SWITCH.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            this.ADC_SWITCH.Name = "ADC_SWITCH";
            this.ADC_SWITCH.Size = new System.Drawing.Size(51, 26);
            this.ADC_SWITCH.TabIndex = 134;
            this.ADC_SWITCH.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ADC_SWITCH.Value = new decimal(new int[] { 2, 0, 0, 0 });
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold);
            this.label5.Location = new System.Drawing.Point(3, 36);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(118, 18);
            this.label5.TabIndex = 133;
            this.label5.Text = "Кол-во изм.";
            // 
            // Bt_Save_Filter
            // 
            this.Bt_Save_Filter.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.Bt_Save_Filter.Image = global::Calbedor.Net.Properties.Resources.upload_text_16;
            this.Bt_Save_Filter.Location = new System.Drawing.Point(31, 3);
            this.Bt_Save_Filter.Name = "Bt_Save_Filter";
            this.Bt_Save_Filter.Size = new System.Drawing.Size(23, 26);
            this.Bt_Save_Filter.TabIndex = 132;
            this.Bt_Save_Filter.UseVisualStyleBackColor = true;
            this.Bt_Save_Filter.Click += new System.EventHandler(this.Bt_Save_Filter_Click);
            // 
            // bt_Load_Filter
            // 
            this.bt_Load_Filter.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.bt_Load_Filter.Image = global::Calbedor.Net.Properties.Resources.Download_16;
            this.bt_Load_Filter.Location = new System.Drawing.Point(2, 3);
            this.bt_Load_Filter.Name = "bt_Load_Filter";
            this.bt_Load_Filter.Size = new System.Drawing.Size(23, 26);
            this.bt_Load_Filter.TabIndex = 131;
            this.bt_Load_Filter.UseVisualStyleBackColor = true;
            this.bt_Load_Filter.Click += new System.EventHandler(this.bt_Load_Filter_Click);
            // 
            // SummPoint
            // 
            this.SummPoint.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.SummPoint.Location = new System.Drawing.Point(150, 132);
            this.SummPoint.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
            this.SummPoint.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            this.SummPoint.Name = "SummPoint";
            this.SummPoint.Size = new System.Drawing.Size(52, 26);
            this.SummPoint.TabIndex = 130;
            this.SummPoint.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.SummPoint.Value = new decimal(new int[] { 10, 0, 0, 0 });
            // 
            // TruePoint
            // 
            this.TruePoint.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.TruePoint.Location = new System.Drawing.Point(151, 99);
            this.TruePoint.Maximum = new decimal(new int[] { 32, 0, 0, 0 });
            this.TruePoint.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            this.TruePoint.Name = "TruePoint";
            this.TruePoint.Size = new System.Drawing.Size(51, 26);
            this.TruePoint.TabIndex = 129;
            this.TruePoint.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TruePoint.Value = new decimal(new int[] { 10, 0, 0, 0 });
            // 
            // Window_Size
            // 
            this.Window_Size.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.Window_Size.Location = new System.Drawing.Point(151, 65);
            this.Window_Size.Maximum = new decimal(new int[] { 32, 0, 0, 0 });
            this.Window_Size.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            this.Window_Size.Name = "Window_Size";
            this.Window_Size.Size = new System.Drawing.Size(51, 26);
            this.Window_Size.TabIndex = 128;
            this.Window_Size.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Window_Size.Value = new decimal(new int[] { 32, 0, 0, 0 });
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold);
            this.label22.Location = new System.Drawing.Point(3, 136);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(148, 18);
            this.label22.TabIndex = 127;
            this.label22.Text = "Уср-ние Сигнал";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold);
            this.label21.Location = new System.Drawing.Point(3, 103);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(88, 18);
            this.label21.TabIndex = 126;
            this.label21.Text = "N верных";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold);
            this.label20.Location = new System.Drawing.Point(3, 69);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(118, 18);
            this.label20.TabIndex = 125;
            this.label20.Text = "Размер окна";
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold);
            this.label23.Location = new System.Drawing.Point(144, 254);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(168, 18);
            this.label23.TabIndex = 126;
            this.label23.Text = "Настройки канала";
            // 
            // bt_Clear
            // 
            this.bt_Clear.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.bt_Clear.Location = new System.Drawing.Point(562, 3);
            this.bt_Clear.Name = "bt_Clear";
            this.bt_Clear.Size = new System.Drawing.Size(34, 26);
            this.bt_Clear.TabIndex = 129;
            this.bt_Clear.Text = "<>";
            this.bt_Clear.UseVisualStyleBackColor = true;
            this.bt_Clear.Click += new System.EventHandler(this.bt_Clear_Click);
            // 
            // panel4
            // 
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel4.Controls.Add(this.label19);
            this.panel4.Controls.Add(this.CH8);
            this.panel4.Controls.Add(this.label24);
            this.panel4.Controls.Add(this.CH7);
            this.panel4.Controls.Add(this.BT_Check_All);
            this.panel4.Controls.Add(this.label11);
            this.panel4.Controls.Add(this.CH6);
            this.panel4.Controls.Add(this.label12);
            this.panel4.Controls.Add(this.CH5);
            this.panel4.Controls.Add(this.label9);
            this.panel4.Controls.Add(this.CH4);
            this.panel4.Controls.Add(this.label10);
            this.panel4.Controls.Add(this.CH3);
            this.panel4.Controls.Add(this.label8);
            this.panel4.Controls.Add(this.CH2);
            this.panel4.Controls.Add(this.label7);
            this.panel4.Controls.Add(this.CH1);
            this.panel4.Location = new System.Drawing.Point(26, 275);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(115, 250);
            this.panel4.TabIndex = 132;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold);
            this.label19.Location = new System.Drawing.Point(57, 179);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(38, 18);
            this.label19.TabIndex = 160;
            this.label19.Text = "CH8";
            // 
            // CH8
            // 
            this.CH8.AutoSize = true;
            this.CH8.Checked = true;
            this.CH8.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CH8.Location = new System.Drawing.Point(68, 200);
            this.CH8.Name = "CH8";
            this.CH8.Size = new System.Drawing.Size(15, 14);
            this.CH8.TabIndex = 159;
            this.CH8.UseVisualStyleBackColor = true;
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold);
            this.label24.Location = new System.Drawing.Point(6, 179);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(38, 18);
            this.label24.TabIndex = 158;
            this.label24.Text = "CH7";
            // 
            // CH7
            // 
            this.CH7.AutoSize = true;
            this.CH7.Checked = true;
            this.CH7.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CH7.Location = new System.Drawing.Point(17, 200);
            this.CH7.Name = "CH7";
            this.CH7.Size = new System.Drawing.Size(15, 14);
            this.CH7.TabIndex = 157;
            this.CH7.UseVisualStyleBackColor = true;
            // 
            // BT_Check_All
            // 
            this.BT_Check_All.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.BT_Check_All.Location = new System.Drawing.Point(49, 3);
            this.BT_Check_All.Name = "BT_Check_All";
            this.BT_Check_All.Size = new System.Drawing.Size(34, 26);
            this.BT_Check_All.TabIndex = 156;
            this.BT_Check_All.Text = ">>";
            this.BT_Check_All.UseVisualStyleBackColor = true;
            this.BT_Check_All.Click += new System.EventHandler(this.Check_ALL_Click);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold);
            this.label11.Location = new System.Drawing.Point(57, 132);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(38, 18);
            this.label11.TabIndex = 143;
            this.label11.Text = "CH6";
            // 
            // CH6
            // 
            this.CH6.AutoSize = true;
            this.CH6.Checked = true;
            this.CH6.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CH6.Location = new System.Drawing.Point(68, 153);
            this.CH6.Name = "CH6";
            this.CH6.Size = new System.Drawing.Size(15, 14);
            this.CH6.TabIndex = 142;
            this.CH6.UseVisualStyleBackColor = true;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold);
            this.label12.Location = new System.Drawing.Point(6, 132);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(38, 18);
            this.label12.TabIndex = 141;
            this.label12.Text = "CH5";
            // 
            // CH5
            // 
            this.CH5.AutoSize = true;
            this.CH5.Checked = true;
            this.CH5.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CH5.Location = new System.Drawing.Point(17, 153);
            this.CH5.Name = "CH5";
            this.CH5.Size = new System.Drawing.Size(15, 14);
            this.CH5.TabIndex = 140;
            this.CH5.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold);
            this.label9.Location = new System.Drawing.Point(57, 86);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(38, 18);
            this.label9.TabIndex = 139;
            this.label9.Text = "CH4";
            // 
            // CH4
            // 
            this.CH4.AutoSize = true;
            this.CH4.Checked = true;
            this.CH4.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CH4.Location = new System.Drawing.Point(68, 107);
            this.CH4.Name = "CH4";
            this.CH4.Size = new System.Drawing.Size(15, 14);
            this.CH4.TabIndex = 138;
            this.CH4.UseVisualStyleBackColor = true;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold);
            this.label10.Location = new System.Drawing.Point(6, 86);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(38, 18);
            this.label10.TabIndex = 137;
            this.label10.Text = "CH3";
            // 
            // CH3
            // 
            this.CH3.AutoSize = true;
            this.CH3.Checked = true;
            this.CH3.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CH3.Location = new System.Drawing.Point(17, 107);
            this.CH3.Name = "CH3";
            this.CH3.Size = new System.Drawing.Size(15, 14);
            this.CH3.TabIndex = 136;
            this.CH3.UseVisualStyleBackColor = true;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold);
            this.label8.Location = new System.Drawing.Point(57, 35);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(38, 18);
            this.label8.TabIndex = 135;
            this.label8.Text = "CH2";
            // 
            // CH2
            // 
            this.CH2.AutoSize = true;
            this.CH2.Checked = true;
            this.CH2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CH2.Location = new System.Drawing.Point(68, 56);
            this.CH2.Name = "CH2";
            this.CH2.Size = new System.Drawing.Size(15, 14);
            this.CH2.TabIndex = 134;
            this.CH2.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold);
            this.label7.Location = new System.Drawing.Point(6, 35);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(38, 18);
            this.label7.TabIndex = 133;
            this.label7.Text = "CH1";
            // 
            // CH1
            // 
            this.CH1.AutoSize = true;
            this.CH1.Checked = true;
            this.CH1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CH1.Location = new System.Drawing.Point(17, 56);
            this.CH1.Name = "CH1";
            this.CH1.Size = new System.Drawing.Size(15, 14);
            this.CH1.TabIndex = 132;
            this.CH1.UseVisualStyleBackColor = true;
            // 
            // L_Freq_1
            // 
            this.L_Freq_1.AutoSize = true;
            this.L_Freq_1.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold);
            this.L_Freq_1.Location = new System.Drawing.Point(23, 144);
            this.L_Freq_1.Name = "L_Freq_1";
            this.L_Freq_1.Size = new System.Drawing.Size(78, 18);
            this.L_Freq_1.TabIndex = 137;
            this.L_Freq_1.Text = "Частота";
            // 
            // L_KU
            // 
            this.L_KU.AutoSize = true;
            this.L_KU.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold);
            this.L_KU.Location = new System.Drawing.Point(22, 117);
            this.L_KU.Name = "L_KU";
            this.L_KU.Size = new System.Drawing.Size(108, 18);
            this.L_KU.TabIndex = 141;
            this.L_KU.Text = "Коэф. Ус-я";
            // 
            // L_CH_Number
            // 
            this.L_CH_Number.AutoSize = true;
            this.L_CH_Number.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold);
            this.L_CH_Number.Location = new System.Drawing.Point(23, 89);
            this.L_CH_Number.Name = "L_CH_Number";
            this.L_CH_Number.Size = new System.Drawing.Size(128, 18);
            this.L_CH_Number.TabIndex = 143;
            this.L_CH_Number.Text = "Кол. каналов";
            // 
            // Spped
            // 
            this.Spped.AutoSize = true;
            this.Spped.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold);
            this.Spped.Location = new System.Drawing.Point(242, 9);
            this.Spped.Name = "Spped";
            this.Spped.Size = new System.Drawing.Size(138, 18);
            this.Spped.TabIndex = 145;
            this.Spped.Text = "Скорость Uart";
            // 
            // cbSpeed
            // 
            this.cbSpeed.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold);
            this.cbSpeed.FormattingEnabled = true;
            this.cbSpeed.Items.AddRange(new object[] {
            "1200",
            "9600",
            "19200",
            "38400",
            "57600",
            "115200",
            "230400",
            "460800",
            "921600"});
            this.cbSpeed.Location = new System.Drawing.Point(386, 3);
            this.cbSpeed.Name = "cbSpeed";
            this.cbSpeed.Size = new System.Drawing.Size(113, 26);
            this.cbSpeed.TabIndex = 2;
            // 
            // P_ADC_1
            // 
            this.P_ADC_1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.P_ADC_1.Controls.Add(this.Exhange_State_1);
            this.P_ADC_1.Controls.Add(this.CH_1);
            this.P_ADC_1.Controls.Add(this.ReadSettings_1);
            this.P_ADC_1.Controls.Add(this.WriteSettings_1);
            this.P_ADC_1.Controls.Add(this.ADC_Run_1);
            this.P_ADC_1.Controls.Add(this.ADC_Stop_1);
            this.P_ADC_1.Controls.Add(this.VES_1);
            this.P_ADC_1.Controls.Add(this.ADCF_1);
            this.P_ADC_1.Controls.Add(this.ADC_1);
            this.P_ADC_1.Controls.Add(this.Real_Freq_1);
            this.P_ADC_1.Controls.Add(this.CH_Number_1);
            this.P_ADC_1.Controls.Add(this.KU_1);
            this.P_ADC_1.Controls.Add(this.Freq_1);
            this.P_ADC_1.Location = new System.Drawing.Point(149, 58);
            this.P_ADC_1.Name = "P_ADC_1";
            this.P_ADC_1.Size = new System.Drawing.Size(217, 194);
            this.P_ADC_1.TabIndex = 146;
            // 
            // Exhange_State_1
            // 
            this.Exhange_State_1.BackColor = System.Drawing.Color.Gray;
            this.Exhange_State_1.Enabled = false;
            this.Exhange_State_1.ForeColor = System.Drawing.Color.Gray;
            this.Exhange_State_1.Location = new System.Drawing.Point(3, 3);
            this.Exhange_State_1.Name = "Exhange_State_1";
            this.Exhange_State_1.Size = new System.Drawing.Size(20, 23);
            this.Exhange_State_1.TabIndex = 27;
            // 
            // CH_1
            // 
            this.CH_1.FormattingEnabled = true;
            this.CH_1.Items.AddRange(new object[] {
            "1",
            "2"});
            this.CH_1.Location = new System.Drawing.Point(81, 3);
            this.CH_1.Name = "CH_1";
            this.CH_1.Size = new System.Drawing.Size(32, 23);
            this.CH_1.TabIndex = 15;
            // 
            // ReadSettings_1
            // 
            this.ReadSettings_1.Image = global::Calbedor.Net.Properties.Resources.Download_16;
            this.ReadSettings_1.Location = new System.Drawing.Point(153, 2);
            this.ReadSettings_1.Name = "ReadSettings_1";
            this.ReadSettings_1.Size = new System.Drawing.Size(23, 25);
            this.ReadSettings_1.TabIndex = 5;
            this.ReadSettings_1.UseVisualStyleBackColor = true;
            this.ReadSettings_1.Click += new System.EventHandler(this.ReadSettings_1_Click);
            // 
            // WriteSettings_1
            // 
            this.WriteSettings_1.Image = global::Calbedor.Net.Properties.Resources.upload_text_16;
            this.WriteSettings_1.Location = new System.Drawing.Point(182, 2);
            this.WriteSettings_1.Name = "WriteSettings_1";
            this.WriteSettings_1.Size = new System.Drawing.Size(23, 25);
            this.WriteSettings_1.TabIndex = 6;
            this.WriteSettings_1.UseVisualStyleBackColor = true;
            this.WriteSettings_1.Click += new System.EventHandler(this.WriteSettings_1_Click);
            // 
            // ADC_Run_1
            // 
            this.ADC_Run_1.Image = global::Calbedor.Net.Properties.Resources.Play_Button_32;
            this.ADC_Run_1.Location = new System.Drawing.Point(27, 2);
            this.ADC_Run_1.Name = "ADC_Run_1";
            this.ADC_Run_1.Size = new System.Drawing.Size(23, 25);
            this.ADC_Run_1.TabIndex = 3;
            this.ADC_Run_1.UseVisualStyleBackColor = true;
            this.ADC_Run_1.Click += new System.EventHandler(this.ADC_Run_1_Click);
            // 
            // ADC_Stop_1
            // 
            this.ADC_Stop_1.Enabled = false;
            this.ADC_Stop_1.Image = global::Calbedor.Net.Properties.Resources.Stop_Button_32;
            this.ADC_Stop_1.Location = new System.Drawing.Point(54, 2);
            this.ADC_Stop_1.Name = "ADC_Stop_1";
            this.ADC_Stop_1.Size = new System.Drawing.Size(23, 25);
            this.ADC_Stop_1.TabIndex = 4;
            this.ADC_Stop_1.UseVisualStyleBackColor = true;
            this.ADC_Stop_1.Click += new System.EventHandler(this.ADC_Stop_1_Click);
            // 
            // VES_1
            // 
            this.VES_1.Location = new System.Drawing.Point(3, 160);
            this.VES_1.Name = "VES_1";
            this.VES_1.Size = new System.Drawing.Size(97, 23);
            this.VES_1.TabIndex = 14;
            this.VES_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // ADCF_1
            // 
            this.ADCF_1.Location = new System.Drawing.Point(3, 134);
            this.ADCF_1.Name = "ADCF_1";
            this.ADCF_1.Size = new System.Drawing.Size(97, 23);
            this.ADCF_1.TabIndex = 13;
            this.ADCF_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // ADC_1
            // 
            this.ADC_1.Location = new System.Drawing.Point(3, 108);
            this.ADC_1.Name = "ADC_1";
            this.ADC_1.Size = new System.Drawing.Size(97, 23);
            this.ADC_1.TabIndex = 12;
            this.ADC_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // Real_Freq_1
            // 
            this.Real_Freq_1.Location = new System.Drawing.Point(3, 82);
            this.Real_Freq_1.Name = "Real_Freq_1";
            this.Real_Freq_1.Size = new System.Drawing.Size(97, 23);
            this.Real_Freq_1.TabIndex = 11;
            this.Real_Freq_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // CH_Number_1
            // 
            this.CH_Number_1.FormattingEnabled = true;
            this.CH_Number_1.Items.AddRange(new object[] {
            "1",
            "2"});
            this.CH_Number_1.Location = new System.Drawing.Point(115, 30);
            this.CH_Number_1.Name = "CH_Number_1";
            this.CH_Number_1.Size = new System.Drawing.Size(90, 23);
            this.CH_Number_1.TabIndex = 7;
            // 
            // KU_1
            // 
            this.KU_1.FormattingEnabled = true;
            this.KU_1.Items.AddRange(new object[] {
            "0 - 2.5 В",
            "1 - 1.25 В",
            "2 - 625 мВ",
            "3 - 312.5 мВ",
            "4 - 156.2 мВ",
            "5 - 78.125 мВ",
            "6 - 39.06 мВ",
            "7 - 19.53 мВ"});
            this.KU_1.Location = new System.Drawing.Point(115, 55);
            this.KU_1.Name = "KU_1";
            this.KU_1.Size = new System.Drawing.Size(90, 23);
            this.KU_1.TabIndex = 8;
            // 
            // Freq_1
            // 
            this.Freq_1.FormattingEnabled = true;
            this.Freq_1.Items.AddRange(new object[] {
            "20 Гц",
            "25 Гц",
            "100 Гц",
            "200 Гц"});
            this.Freq_1.Location = new System.Drawing.Point(115, 81);
            this.Freq_1.Name = "Freq_1";
            this.Freq_1.Size = new System.Drawing.Size(90, 23);
            this.Freq_1.TabIndex = 10;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold);
            this.label2.Location = new System.Drawing.Point(22, 171);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(78, 18);
            this.label2.TabIndex = 147;
            this.label2.Text = "Код АЦП";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold);
            this.label3.Location = new System.Drawing.Point(22, 198);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(88, 18);
            this.label3.TabIndex = 148;
            this.label3.Text = "Код АЦПФ";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold);
            this.label4.Location = new System.Drawing.Point(23, 222);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(38, 18);
            this.label4.TabIndex = 149;
            this.label4.Text = "Вес";
            // 
            // Panel_Calib
            // 
            this.Panel_Calib.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Panel_Calib.Controls.Add(this.Manual_Calibrate);
            this.Panel_Calib.Controls.Add(this.Diapazon);
            this.Panel_Calib.Controls.Add(this.label18);
            this.Panel_Calib.Controls.Add(this.Send_Ves);
            this.Panel_Calib.Controls.Add(this.Ves_Zad);
            this.Panel_Calib.Controls.Add(this.label17);
            this.Panel_Calib.Controls.Add(this.Ves_Izm);
            this.Panel_Calib.Controls.Add(this.label16);
            this.Panel_Calib.Controls.Add(this.BT_MCalib);
            this.Panel_Calib.Controls.Add(this.bt_Continue);
            this.Panel_Calib.Controls.Add(this.Bt_Calib);
            this.Panel_Calib.Controls.Add(this.Progress);
            this.Panel_Calib.Controls.Add(this.Ves_G);
            this.Panel_Calib.Controls.Add(this.label15);
            this.Panel_Calib.Controls.Add(this.CHCALIB);
            this.Panel_Calib.Location = new System.Drawing.Point(375, 275);
            this.Panel_Calib.Name = "Panel_Calib";
            this.Panel_Calib.Size = new System.Drawing.Size(217, 250);
            this.Panel_Calib.TabIndex = 153;
            // 
            // Manual_Calibrate
            // 
            this.Manual_Calibrate.Image = global::Calbedor.Net.Properties.Resources.Weight_Kg;
            this.Manual_Calibrate.Location = new System.Drawing.Point(169, 120);
            this.Manual_Calibrate.Name = "Manual_Calibrate";
            this.Manual_Calibrate.Size = new System.Drawing.Size(20, 20);
            this.Manual_Calibrate.TabIndex = 163;
            this.Manual_Calibrate.TabStop = false;
            this.Manual_Calibrate.Visible = false;
            // 
            // Diapazon
            // 
            this.Diapazon.Location = new System.Drawing.Point(121, 150);
            this.Diapazon.Name = "Diapazon";
            this.Diapazon.Size = new System.Drawing.Size(84, 23);
            this.Diapazon.TabIndex = 161;
            this.Diapazon.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold);
            this.label18.Location = new System.Drawing.Point(5, 151);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(88, 18);
            this.label18.TabIndex = 162;
            this.label18.Text = "Диапазон";
            // 
            // Send_Ves
            // 
            this.Send_Ves.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.Send_Ves.Image = global::Calbedor.Net.Properties.Resources.upload_text_16;
            this.Send_Ves.Location = new System.Drawing.Point(92, 205);
            this.Send_Ves.Name = "Send_Ves";
            this.Send_Ves.Size = new System.Drawing.Size(23, 23);
            this.Send_Ves.TabIndex = 160;
            this.Send_Ves.UseVisualStyleBackColor = true;
            this.Send_Ves.Visible = false;
            this.Send_Ves.Click += new System.EventHandler(this.Send_Ves_Click);
            // 
            // Ves_Zad
            // 
            this.Ves_Zad.Location = new System.Drawing.Point(121, 206);
            this.Ves_Zad.Name = "Ves_Zad";
            this.Ves_Zad.Size = new System.Drawing.Size(84, 23);
            this.Ves_Zad.TabIndex = 158;
            this.Ves_Zad.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold);
            this.label17.Location = new System.Drawing.Point(5, 207);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(38, 18);
            this.label17.TabIndex = 159;
            this.label17.Text = "Вес";
            // 
            // Ves_Izm
            // 
            this.Ves_Izm.Location = new System.Drawing.Point(121, 179);
            this.Ves_Izm.Name = "Ves_Izm";
            this.Ves_Izm.Size = new System.Drawing.Size(84, 23);
            this.Ves_Izm.TabIndex = 156;
            this.Ves_Izm.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold);
            this.label16.Location = new System.Drawing.Point(5, 180);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(98, 18);
            this.label16.TabIndex = 157;
            this.label16.Text = "Вес, Изм.";
            // 
            // BT_MCalib
            // 
            this.BT_MCalib.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.BT_MCalib.Location = new System.Drawing.Point(5, 117);
            this.BT_MCalib.Name = "BT_MCalib";
            this.BT_MCalib.Size = new System.Drawing.Size(146, 26);
            this.BT_MCalib.TabIndex = 155;
            this.BT_MCalib.Text = "Руч. Калибровка";
            this.BT_MCalib.UseVisualStyleBackColor = true;
            this.BT_MCalib.Click += new System.EventHandler(this.BT_MCalib_Click);
            // 
            // bt_Continue
            // 
            this.bt_Continue.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.bt_Continue.Location = new System.Drawing.Point(156, 86);
            this.bt_Continue.Name = "bt_Continue";
            this.bt_Continue.Size = new System.Drawing.Size(49, 26);
            this.bt_Continue.TabIndex = 154;
            this.bt_Continue.Text = ">>";
            this.bt_Continue.UseVisualStyleBackColor = true;
            this.bt_Continue.Visible = false;
            this.bt_Continue.Click += new System.EventHandler(this.bt_Continue_Click);
            // 
            // Bt_Calib
            // 
            this.Bt_Calib.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.Bt_Calib.Location = new System.Drawing.Point(5, 86);
            this.Bt_Calib.Name = "Bt_Calib";
            this.Bt_Calib.Size = new System.Drawing.Size(117, 26);
            this.Bt_Calib.TabIndex = 153;
            this.Bt_Calib.Text = "Калибровать";
            this.Bt_Calib.UseVisualStyleBackColor = true;
            this.Bt_Calib.Click += new System.EventHandler(this.Bt_Calib_Click);
            // 
            // Progress
            // 
            this.Progress.Location = new System.Drawing.Point(5, 56);
            this.Progress.Name = "Progress";
            this.Progress.Size = new System.Drawing.Size(200, 23);
            this.Progress.TabIndex = 152;
            // 
            // Ves_G
            // 
            this.Ves_G.Location = new System.Drawing.Point(121, 30);
            this.Ves_G.Name = "Ves_G";
            this.Ves_G.Size = new System.Drawing.Size(84, 23);
            this.Ves_G.TabIndex = 150;
            this.Ves_G.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold);
            this.label15.Location = new System.Drawing.Point(5, 31);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(108, 18);
            this.label15.TabIndex = 151;
            this.label15.Text = "Вес, груза";
            // 
            // CHCALIB
            // 
            this.CHCALIB.FormattingEnabled = true;
            this.CHCALIB.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8"});
            this.CHCALIB.Location = new System.Drawing.Point(5, 7);
            this.CHCALIB.Name = "CHCALIB";
            this.CHCALIB.Size = new System.Drawing.Size(32, 23);
            this.CHCALIB.TabIndex = 16;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold);
            this.label14.Location = new System.Drawing.Point(372, 255);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(108, 18);
            this.label14.TabIndex = 154;
            this.label14.Text = "Калибровка";
            // 
            // Speed_Read
            // 
            this.Speed_Read.Image = global::Calbedor.Net.Properties.Resources.Download_16;
            this.Speed_Read.Location = new System.Drawing.Point(504, 3);
            this.Speed_Read.Name = "Speed_Read";
            this.Speed_Read.Size = new System.Drawing.Size(23, 25);
            this.Speed_Read.TabIndex = 151;
            this.Speed_Read.UseVisualStyleBackColor = true;
            this.Speed_Read.Click += new System.EventHandler(this.Speed_Read_Click);
            // 
            // Speed_Write
            // 
            this.Speed_Write.Image = global::Calbedor.Net.Properties.Resources.upload_text_16;
            this.Speed_Write.Location = new System.Drawing.Point(533, 3);
            this.Speed_Write.Name = "Speed_Write";
            this.Speed_Write.Size = new System.Drawing.Size(23, 25);
            this.Speed_Write.TabIndex = 152;
            this.Speed_Write.UseVisualStyleBackColor = true;
            this.Speed_Write.Click += new System.EventHandler(this.Speed_Write_Click);
            // 
            // L_ADC
            // 
            this.L_ADC.AutoSize = true;
            this.L_ADC.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold);
            this.L_ADC.Location = new System.Drawing.Point(26, 63);
            this.L_ADC.Name = "L_ADC";
            this.L_ADC.Size = new System.Drawing.Size(38, 18);
            this.L_ADC.TabIndex = 135;
            this.L_ADC.Text = "АЦП";
            // 
            // ADC_SEL_CB
            // 
            this.ADC_SEL_CB.FormattingEnabled = true;
            this.ADC_SEL_CB.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4"});
            this.ADC_SEL_CB.Location = new System.Drawing.Point(109, 61);
            this.ADC_SEL_CB.Name = "ADC_SEL_CB";
            this.ADC_SEL_CB.Size = new System.Drawing.Size(32, 23);
            this.ADC_SEL_CB.TabIndex = 155;
            // 
            // ET14BR
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1217, 534);
            this.Controls.Add(this.ADC_SEL_CB);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.Panel_Calib);
            this.Controls.Add(this.Speed_Read);
            this.Controls.Add(this.Speed_Write);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.P_ADC_1);
            this.Controls.Add(this.Spped);
            this.Controls.Add(this.cbSpeed);
            this.Controls.Add(this.L_CH_Number);
            this.Controls.Add(this.L_KU);
            this.Controls.Add(this.L_Freq_1);
            this.Controls.Add(this.L_ADC);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.bt_Clear);
            this.Controls.Add(this.label23);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.Каналы);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.nUD_Address);
            this.Controls.Add(this.Log_Window);
            this.DockAreas = ((global::WeifenLuo.WinFormsUI.Docking.DockAreas)(((((global::WeifenLuo.WinFormsUI.Docking.DockAreas.Float | global::WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft)
            | global::WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight)
            | global::WeifenLuo.WinFormsUI.Docking.DockAreas.DockTop)
            | global::WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ET14BR";
            this.ShowHint = global::WeifenLuo.WinFormsUI.Docking.DockState.Float;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.TabText = "Настройка ЕТ-14BR";
            this.Text = "Настройка ЕТ-14BR";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.ET14_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nUD_Address)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dmdt_time)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SumPointDmDt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ADC_SWITCH)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SummPoint)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TruePoint)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Window_Size)).EndInit();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.P_ADC_1.ResumeLayout(false);
            this.P_ADC_1.PerformLayout();
            this.Panel_Calib.ResumeLayout(false);
            this.Panel_Calib.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Manual_Calibrate)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ListBox Log_Window;
        private System.Windows.Forms.NumericUpDown nUD_Address;
        public System.Windows.Forms.Label label1;
        private System.Windows.Forms.Timer Timer_Serial;
        public System.Windows.Forms.Label Каналы;
        private System.Windows.Forms.Panel panel1;
        public System.Windows.Forms.Button Bt_Save_Filter;
        public System.Windows.Forms.Button bt_Load_Filter;
        private System.Windows.Forms.NumericUpDown SummPoint;
        private System.Windows.Forms.NumericUpDown TruePoint;
        private System.Windows.Forms.NumericUpDown Window_Size;
        public System.Windows.Forms.Label label22;
        public System.Windows.Forms.Label label21;
        public System.Windows.Forms.Label label20;
        public System.Windows.Forms.Label label23;
        public System.Windows.Forms.Button bt_Clear;
        private System.Windows.Forms.Panel panel4;
        public System.Windows.Forms.Button BT_Check_All;
        public System.Windows.Forms.Label label11;
        private System.Windows.Forms.CheckBox CH6;
        public System.Windows.Forms.Label label12;
        private System.Windows.Forms.CheckBox CH5;
        public System.Windows.Forms.Label label9;
        private System.Windows.Forms.CheckBox CH4;
        public System.Windows.Forms.Label label10;
        private System.Windows.Forms.CheckBox CH3;
        public System.Windows.Forms.Label label8;
        private System.Windows.Forms.CheckBox CH2;
        public System.Windows.Forms.Label label7;
        private System.Windows.Forms.CheckBox CH1;
        public System.Windows.Forms.Label L_Freq_1;
        public System.Windows.Forms.Label L_KU;
        public System.Windows.Forms.Label L_CH_Number;
        public System.Windows.Forms.Label Spped;
        public System.Windows.Forms.ComboBox cbSpeed;
        private System.Windows.Forms.Panel P_ADC_1;
        private System.Windows.Forms.TextBox VES_1;
        private System.Windows.Forms.TextBox ADCF_1;
        private System.Windows.Forms.TextBox ADC_1;
        private System.Windows.Forms.TextBox Real_Freq_1;
        public System.Windows.Forms.ComboBox CH_Number_1;
        public System.Windows.Forms.ComboBox KU_1;
        public System.Windows.Forms.ComboBox Freq_1;
        public System.Windows.Forms.Label label2;
        public System.Windows.Forms.Label label3;
        public System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button ADC_Run_1;
        private System.Windows.Forms.Button ADC_Stop_1;
        private System.Windows.Forms.Button ReadSettings_1;
        private System.Windows.Forms.Button WriteSettings_1;
        private System.Windows.Forms.Button Speed_Read;
        private System.Windows.Forms.Button Speed_Write;
        public System.Windows.Forms.ComboBox CH_1;
        private System.Windows.Forms.TextBox Exhange_State_1;
        private System.Windows.Forms.NumericUpDown SumPointDmDt;
        public System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown ADC_SWITCH;
        public System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown dmdt_time;
        public System.Windows.Forms.Label label13;
        private System.Windows.Forms.Panel Panel_Calib;
        public System.Windows.Forms.ComboBox CHCALIB;
        public System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox Ves_G;
        public System.Windows.Forms.Label label15;
        private System.Windows.Forms.ProgressBar Progress;
        private System.Windows.Forms.TextBox Ves_Zad;
        public System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox Ves_Izm;
        public System.Windows.Forms.Label label16;
        public System.Windows.Forms.Button BT_MCalib;
        public System.Windows.Forms.Button bt_Continue;
        public System.Windows.Forms.Button Bt_Calib;
        public System.Windows.Forms.Button Send_Ves;
        private System.Windows.Forms.TextBox Diapazon;
        public System.Windows.Forms.Label label18;
        private System.Windows.Forms.PictureBox Manual_Calibrate;
        public System.Windows.Forms.Label label19;
        private System.Windows.Forms.CheckBox CH8;
        public System.Windows.Forms.Label label24;
        private System.Windows.Forms.CheckBox CH7;
        public System.Windows.Forms.Label L_ADC;
        public System.Windows.Forms.ComboBox ADC_SEL_CB;
    }
}
