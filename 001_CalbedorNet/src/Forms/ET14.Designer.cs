namespace Calbedor.Net.Forms
{
    partial class ET14
    {
        /// <summary>
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        /// <summary>
        /// Обязательный метод для поддержки конструктора - не изменяйте
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ET14));
            Log_Window = new System.Windows.Forms.ListBox();
            nUD_Address = new System.Windows.Forms.NumericUpDown();
            label1 = new System.Windows.Forms.Label();
            Timer_Serial = new System.Windows.Forms.Timer(components);
            Каналы = new System.Windows.Forms.Label();
            panel1 = new System.Windows.Forms.Panel();
            dmdt_time = new System.Windows.Forms.NumericUpDown();
            label13 = new System.Windows.Forms.Label();
            SumPointDmDt = new System.Windows.Forms.NumericUpDown();
            label6 = new System.Windows.Forms.Label();
            ADC_SWITCH = new System.Windows.Forms.NumericUpDown();
            label5 = new System.Windows.Forms.Label();
            Bt_Save_Filter = new System.Windows.Forms.Button();
            bt_Load_Filter = new System.Windows.Forms.Button();
            SummPoint = new System.Windows.Forms.NumericUpDown();
            TruePoint = new System.Windows.Forms.NumericUpDown();
            Window_Size = new System.Windows.Forms.NumericUpDown();
            label22 = new System.Windows.Forms.Label();
            label21 = new System.Windows.Forms.Label();
            label20 = new System.Windows.Forms.Label();
            label23 = new System.Windows.Forms.Label();
            bt_Clear = new System.Windows.Forms.Button();
            panel4 = new System.Windows.Forms.Panel();
            BT_Check_All = new System.Windows.Forms.Button();
            label11 = new System.Windows.Forms.Label();
            CH6 = new System.Windows.Forms.CheckBox();
            label12 = new System.Windows.Forms.Label();
            CH5 = new System.Windows.Forms.CheckBox();
            label9 = new System.Windows.Forms.Label();
            CH4 = new System.Windows.Forms.CheckBox();
            label10 = new System.Windows.Forms.Label();
            CH3 = new System.Windows.Forms.CheckBox();
            label8 = new System.Windows.Forms.Label();
            CH2 = new System.Windows.Forms.CheckBox();
            label7 = new System.Windows.Forms.Label();
            CH1 = new System.Windows.Forms.CheckBox();
            L_ADC_1 = new System.Windows.Forms.Label();
            L_Freq_1 = new System.Windows.Forms.Label();
            L_ADC_2 = new System.Windows.Forms.Label();
            L_KU = new System.Windows.Forms.Label();
            L_CH_Number = new System.Windows.Forms.Label();
            Spped = new System.Windows.Forms.Label();
            cbSpeed = new System.Windows.Forms.ComboBox();
            P_ADC_1 = new System.Windows.Forms.Panel();
            Exhange_State_1 = new System.Windows.Forms.TextBox();
            CH_1 = new System.Windows.Forms.ComboBox();
            ReadSettings_1 = new System.Windows.Forms.Button();
            WriteSettings_1 = new System.Windows.Forms.Button();
            ADC_Run_1 = new System.Windows.Forms.Button();
            ADC_Stop_1 = new System.Windows.Forms.Button();
            VES_1 = new System.Windows.Forms.TextBox();
            ADCF_1 = new System.Windows.Forms.TextBox();
            ADC_1 = new System.Windows.Forms.TextBox();
            Real_Freq_1 = new System.Windows.Forms.TextBox();
            CH_Number_1 = new System.Windows.Forms.ComboBox();
            KU_1 = new System.Windows.Forms.ComboBox();
            Freq_1 = new System.Windows.Forms.ComboBox();
            label2 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            P_ADC_2 = new System.Windows.Forms.Panel();
            Exhange_State_2 = new System.Windows.Forms.TextBox();
            CH_2 = new System.Windows.Forms.ComboBox();
            ReadSettings_2 = new System.Windows.Forms.Button();
            WriteSettings_2 = new System.Windows.Forms.Button();
            ADC_Run_2 = new System.Windows.Forms.Button();
            ADC_Stop_2 = new System.Windows.Forms.Button();
            VES_2 = new System.Windows.Forms.TextBox();
            ADCF_2 = new System.Windows.Forms.TextBox();
            ADC_2 = new System.Windows.Forms.TextBox();
            Real_Freq_2 = new System.Windows.Forms.TextBox();
            CH_Number_2 = new System.Windows.Forms.ComboBox();
            KU_2 = new System.Windows.Forms.ComboBox();
            Freq_2 = new System.Windows.Forms.ComboBox();
            Panel_Calib = new System.Windows.Forms.Panel();
            Manual_Calibrate = new System.Windows.Forms.PictureBox();
            Diapazon = new System.Windows.Forms.TextBox();
            label18 = new System.Windows.Forms.Label();
            Send_Ves = new System.Windows.Forms.Button();
            Ves_Zad = new System.Windows.Forms.TextBox();
            label17 = new System.Windows.Forms.Label();
            Ves_Izm = new System.Windows.Forms.TextBox();
            label16 = new System.Windows.Forms.Label();
            BT_MCalib = new System.Windows.Forms.Button();
            bt_Continue = new System.Windows.Forms.Button();
            Bt_Calib = new System.Windows.Forms.Button();
            Progress = new System.Windows.Forms.ProgressBar();
            Ves_G = new System.Windows.Forms.TextBox();
            label15 = new System.Windows.Forms.Label();
            CHCALIB = new System.Windows.Forms.ComboBox();
            label14 = new System.Windows.Forms.Label();
            Speed_Read = new System.Windows.Forms.Button();
            Speed_Write = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)nUD_Address).BeginInit();
            panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dmdt_time).BeginInit();
            ((System.ComponentModel.ISupportInitialize)SumPointDmDt).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ADC_SWITCH).BeginInit();
            ((System.ComponentModel.ISupportInitialize)SummPoint).BeginInit();
            ((System.ComponentModel.ISupportInitialize)TruePoint).BeginInit();
            ((System.ComponentModel.ISupportInitialize)Window_Size).BeginInit();
            panel4.SuspendLayout();
            P_ADC_1.SuspendLayout();
            P_ADC_2.SuspendLayout();
            Panel_Calib.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)Manual_Calibrate).BeginInit();
            SuspendLayout();
            // 
            // Log_Window
            // 
            Log_Window.FormattingEnabled = true;
            Log_Window.HorizontalScrollbar = true;
            Log_Window.Location = new System.Drawing.Point(600, 1);
            Log_Window.Name = "Log_Window";
            Log_Window.Size = new System.Drawing.Size(605, 524);
            Log_Window.TabIndex = 1;
            // 
            // nUD_Address
            // 
            nUD_Address.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            nUD_Address.Location = new System.Drawing.Point(193, 4);
            nUD_Address.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            nUD_Address.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            nUD_Address.Name = "nUD_Address";
            nUD_Address.Size = new System.Drawing.Size(43, 26);
            nUD_Address.TabIndex = 1;
            nUD_Address.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            nUD_Address.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            label1.Location = new System.Drawing.Point(21, 9);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(158, 18);
            label1.TabIndex = 66;
            label1.Text = "Адрес Устрой-ва";
            // 
            // Timer_Serial
            // 
            Timer_Serial.Enabled = true;
            Timer_Serial.Interval = 25;
            Timer_Serial.Tick += Timer_Serial_Tick;
            // 
            // Каналы
            // 
            Каналы.AutoSize = true;
            Каналы.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            Каналы.Location = new System.Drawing.Point(23, 254);
            Каналы.Name = "Каналы";
            Каналы.Size = new System.Drawing.Size(68, 18);
            Каналы.TabIndex = 113;
            Каналы.Text = "Каналы";
            // 
            // panel1
            // 
            panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            panel1.Controls.Add(dmdt_time);
            panel1.Controls.Add(label13);
            panel1.Controls.Add(SumPointDmDt);
            panel1.Controls.Add(label6);
            panel1.Controls.Add(ADC_SWITCH);
            panel1.Controls.Add(label5);
            panel1.Controls.Add(Bt_Save_Filter);
            panel1.Controls.Add(bt_Load_Filter);
            panel1.Controls.Add(SummPoint);
            panel1.Controls.Add(TruePoint);
            panel1.Controls.Add(Window_Size);
            panel1.Controls.Add(label22);
            panel1.Controls.Add(label21);
            panel1.Controls.Add(label20);
            panel1.Location = new System.Drawing.Point(147, 276);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(219, 249);
            panel1.TabIndex = 125;
            // 
            // dmdt_time
            // 
            dmdt_time.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            dmdt_time.Location = new System.Drawing.Point(150, 196);
            dmdt_time.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            dmdt_time.Minimum = new decimal(new int[] { 50, 0, 0, 0 });
            dmdt_time.Name = "dmdt_time";
            dmdt_time.Size = new System.Drawing.Size(52, 26);
            dmdt_time.TabIndex = 138;
            dmdt_time.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            dmdt_time.Value = new decimal(new int[] { 50, 0, 0, 0 });
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            label13.Location = new System.Drawing.Point(3, 200);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(148, 18);
            label13.TabIndex = 137;
            label13.Text = "Период dmdt,мс";
            // 
            // SumPointDmDt
            // 
            SumPointDmDt.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            SumPointDmDt.Location = new System.Drawing.Point(150, 164);
            SumPointDmDt.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
            SumPointDmDt.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            SumPointDmDt.Name = "SumPointDmDt";
            SumPointDmDt.Size = new System.Drawing.Size(52, 26);
            SumPointDmDt.TabIndex = 136;
            SumPointDmDt.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            SumPointDmDt.Value = new decimal(new int[] { 10, 0, 0, 0 });
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            label6.Location = new System.Drawing.Point(3, 168);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(128, 18);
            label6.TabIndex = 135;
            label6.Text = "Уср-ние dmdt";
            // 
            // ADC_SWITCH
            // 
            ADC_SWITCH.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            ADC_SWITCH.Location = new System.Drawing.Point(151, 32);
            ADC_SWITCH.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            ADC_SWITCH.Name = "ADC_SWITCH";
            ADC_SWITCH.Size = new System.Drawing.Size(51, 26);
            ADC_SWITCH.TabIndex = 134;
            ADC_SWITCH.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            ADC_SWITCH.Value = new decimal(new int[] { 2, 0, 0, 0 });
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            label5.Location = new System.Drawing.Point(3, 36);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(118, 18);
            label5.TabIndex = 133;
            label5.Text = "Кол-во изм.";
            // 
            // Bt_Save_Filter
            // 
            Bt_Save_Filter.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            Bt_Save_Filter.Image = Properties.Resources.upload_text_16;
            Bt_Save_Filter.Location = new System.Drawing.Point(31, 3);
            Bt_Save_Filter.Name = "Bt_Save_Filter";
            Bt_Save_Filter.Size = new System.Drawing.Size(23, 26);
            Bt_Save_Filter.TabIndex = 132;
            Bt_Save_Filter.UseVisualStyleBackColor = true;
            Bt_Save_Filter.Click += Bt_Save_Filter_Click;
            // 
            // bt_Load_Filter
            // 
            bt_Load_Filter.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            bt_Load_Filter.Image = Properties.Resources.Download_16;
            bt_Load_Filter.Location = new System.Drawing.Point(2, 3);
            bt_Load_Filter.Name = "bt_Load_Filter";
            bt_Load_Filter.Size = new System.Drawing.Size(23, 26);
            bt_Load_Filter.TabIndex = 131;
            bt_Load_Filter.UseVisualStyleBackColor = true;
            bt_Load_Filter.Click += bt_Load_Filter_Click;
            // 
            // SummPoint
            // 
            SummPoint.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            SummPoint.Location = new System.Drawing.Point(150, 132);
            SummPoint.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
            SummPoint.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            SummPoint.Name = "SummPoint";
            SummPoint.Size = new System.Drawing.Size(52, 26);
            SummPoint.TabIndex = 130;
            SummPoint.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            SummPoint.Value = new decimal(new int[] { 10, 0, 0, 0 });
            // 
            // TruePoint
            // 
            TruePoint.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            TruePoint.Location = new System.Drawing.Point(151, 99);
            TruePoint.Maximum = new decimal(new int[] { 32, 0, 0, 0 });
            TruePoint.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            TruePoint.Name = "TruePoint";
            TruePoint.Size = new System.Drawing.Size(51, 26);
            TruePoint.TabIndex = 129;
            TruePoint.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            TruePoint.Value = new decimal(new int[] { 10, 0, 0, 0 });
            // 
            // Window_Size
            // 
            Window_Size.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            Window_Size.Location = new System.Drawing.Point(151, 65);
            Window_Size.Maximum = new decimal(new int[] { 32, 0, 0, 0 });
            Window_Size.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            Window_Size.Name = "Window_Size";
            Window_Size.Size = new System.Drawing.Size(51, 26);
            Window_Size.TabIndex = 128;
            Window_Size.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            Window_Size.Value = new decimal(new int[] { 32, 0, 0, 0 });
            // 
            // label22
            // 
            label22.AutoSize = true;
            label22.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            label22.Location = new System.Drawing.Point(3, 136);
            label22.Name = "label22";
            label22.Size = new System.Drawing.Size(148, 18);
            label22.TabIndex = 127;
            label22.Text = "Уср-ние Сигнал";
            // 
            // label21
            // 
            label21.AutoSize = true;
            label21.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            label21.Location = new System.Drawing.Point(3, 103);
            label21.Name = "label21";
            label21.Size = new System.Drawing.Size(88, 18);
            label21.TabIndex = 126;
            label21.Text = "N верных";
            // 
            // label20
            // 
            label20.AutoSize = true;
            label20.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            label20.Location = new System.Drawing.Point(3, 69);
            label20.Name = "label20";
            label20.Size = new System.Drawing.Size(118, 18);
            label20.TabIndex = 125;
            label20.Text = "Размер окна";
            // 
            // label23
            // 
            label23.AutoSize = true;
            label23.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            label23.Location = new System.Drawing.Point(144, 254);
            label23.Name = "label23";
            label23.Size = new System.Drawing.Size(168, 18);
            label23.TabIndex = 126;
            label23.Text = "Настройки канала";
            // 
            // bt_Clear
            // 
            bt_Clear.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            bt_Clear.Location = new System.Drawing.Point(562, 3);
            bt_Clear.Name = "bt_Clear";
            bt_Clear.Size = new System.Drawing.Size(34, 26);
            bt_Clear.TabIndex = 129;
            bt_Clear.Text = "<>";
            bt_Clear.UseVisualStyleBackColor = true;
            bt_Clear.Click += bt_Clear_Click;
            // 
            // panel4
            // 
            panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            panel4.Controls.Add(BT_Check_All);
            panel4.Controls.Add(label11);
            panel4.Controls.Add(CH6);
            panel4.Controls.Add(label12);
            panel4.Controls.Add(CH5);
            panel4.Controls.Add(label9);
            panel4.Controls.Add(CH4);
            panel4.Controls.Add(label10);
            panel4.Controls.Add(CH3);
            panel4.Controls.Add(label8);
            panel4.Controls.Add(CH2);
            panel4.Controls.Add(label7);
            panel4.Controls.Add(CH1);
            panel4.Location = new System.Drawing.Point(26, 275);
            panel4.Name = "panel4";
            panel4.Size = new System.Drawing.Size(115, 250);
            panel4.TabIndex = 132;
            // 
            // BT_Check_All
            // 
            BT_Check_All.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            BT_Check_All.Location = new System.Drawing.Point(49, 3);
            BT_Check_All.Name = "BT_Check_All";
            BT_Check_All.Size = new System.Drawing.Size(34, 26);
            BT_Check_All.TabIndex = 156;
            BT_Check_All.Text = ">>";
            BT_Check_All.UseVisualStyleBackColor = true;
            BT_Check_All.Click += Check_ALL_Click;
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            label11.Location = new System.Drawing.Point(6, 202);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(38, 18);
            label11.TabIndex = 143;
            label11.Text = "CH6";
            // 
            // CH6
            // 
            CH6.AutoSize = true;
            CH6.Checked = true;
            CH6.CheckState = System.Windows.Forms.CheckState.Checked;
            CH6.Location = new System.Drawing.Point(17, 223);
            CH6.Name = "CH6";
            CH6.Size = new System.Drawing.Size(15, 14);
            CH6.TabIndex = 142;
            CH6.UseVisualStyleBackColor = true;
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            label12.Location = new System.Drawing.Point(6, 164);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(38, 18);
            label12.TabIndex = 141;
            label12.Text = "CH5";
            // 
            // CH5
            // 
            CH5.AutoSize = true;
            CH5.Checked = true;
            CH5.CheckState = System.Windows.Forms.CheckState.Checked;
            CH5.Location = new System.Drawing.Point(17, 185);
            CH5.Name = "CH5";
            CH5.Size = new System.Drawing.Size(15, 14);
            CH5.TabIndex = 140;
            CH5.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            label9.Location = new System.Drawing.Point(6, 126);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(38, 18);
            label9.TabIndex = 139;
            label9.Text = "CH4";
            // 
            // CH4
            // 
            CH4.AutoSize = true;
            CH4.Checked = true;
            CH4.CheckState = System.Windows.Forms.CheckState.Checked;
            CH4.Location = new System.Drawing.Point(17, 147);
            CH4.Name = "CH4";
            CH4.Size = new System.Drawing.Size(15, 14);
            CH4.TabIndex = 138;
            CH4.UseVisualStyleBackColor = true;
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            label10.Location = new System.Drawing.Point(6, 86);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(38, 18);
            label10.TabIndex = 137;
            label10.Text = "CH3";
            // 
            // CH3
            // 
            CH3.AutoSize = true;
            CH3.Checked = true;
            CH3.CheckState = System.Windows.Forms.CheckState.Checked;
            CH3.Location = new System.Drawing.Point(17, 107);
            CH3.Name = "CH3";
            CH3.Size = new System.Drawing.Size(15, 14);
            CH3.TabIndex = 136;
            CH3.UseVisualStyleBackColor = true;
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            label8.Location = new System.Drawing.Point(6, 48);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(38, 18);
            label8.TabIndex = 135;
            label8.Text = "CH2";
            // 
            // CH2
            // 
            CH2.AutoSize = true;
            CH2.Checked = true;
            CH2.CheckState = System.Windows.Forms.CheckState.Checked;
            CH2.Location = new System.Drawing.Point(17, 69);
            CH2.Name = "CH2";
            CH2.Size = new System.Drawing.Size(15, 14);
            CH2.TabIndex = 134;
            CH2.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            label7.Location = new System.Drawing.Point(6, 7);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(38, 18);
            label7.TabIndex = 133;
            label7.Text = "CH1";
            // 
            // CH1
            // 
            CH1.AutoSize = true;
            CH1.Checked = true;
            CH1.CheckState = System.Windows.Forms.CheckState.Checked;
            CH1.Location = new System.Drawing.Point(17, 28);
            CH1.Name = "CH1";
            CH1.Size = new System.Drawing.Size(15, 14);
            CH1.TabIndex = 132;
            CH1.UseVisualStyleBackColor = true;
            // 
            // L_ADC_1
            // 
            L_ADC_1.AutoSize = true;
            L_ADC_1.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            L_ADC_1.Location = new System.Drawing.Point(147, 42);
            L_ADC_1.Name = "L_ADC_1";
            L_ADC_1.Size = new System.Drawing.Size(58, 18);
            L_ADC_1.TabIndex = 135;
            L_ADC_1.Text = "АЦП 1";
            // 
            // L_Freq_1
            // 
            L_Freq_1.AutoSize = true;
            L_Freq_1.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            L_Freq_1.Location = new System.Drawing.Point(23, 144);
            L_Freq_1.Name = "L_Freq_1";
            L_Freq_1.Size = new System.Drawing.Size(78, 18);
            L_Freq_1.TabIndex = 137;
            L_Freq_1.Text = "Частота";
            // 
            // L_ADC_2
            // 
            L_ADC_2.AutoSize = true;
            L_ADC_2.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            L_ADC_2.Location = new System.Drawing.Point(372, 42);
            L_ADC_2.Name = "L_ADC_2";
            L_ADC_2.Size = new System.Drawing.Size(58, 18);
            L_ADC_2.TabIndex = 139;
            L_ADC_2.Text = "АЦП 2";
            // 
            // L_KU
            // 
            L_KU.AutoSize = true;
            L_KU.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            L_KU.Location = new System.Drawing.Point(22, 117);
            L_KU.Name = "L_KU";
            L_KU.Size = new System.Drawing.Size(108, 18);
            L_KU.TabIndex = 141;
            L_KU.Text = "Коэф. Ус-я";
            // 
            // L_CH_Number
            // 
            L_CH_Number.AutoSize = true;
            L_CH_Number.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            L_CH_Number.Location = new System.Drawing.Point(23, 89);
            L_CH_Number.Name = "L_CH_Number";
            L_CH_Number.Size = new System.Drawing.Size(128, 18);
            L_CH_Number.TabIndex = 143;
            L_CH_Number.Text = "Кол. каналов";
            // 
            // Spped
            // 
            Spped.AutoSize = true;
            Spped.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            Spped.Location = new System.Drawing.Point(242, 9);
            Spped.Name = "Spped";
            Spped.Size = new System.Drawing.Size(138, 18);
            Spped.TabIndex = 145;
            Spped.Text = "Скорость Uart";
            // 
            // cbSpeed
            // 
            cbSpeed.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            cbSpeed.FormattingEnabled = true;
            cbSpeed.Items.AddRange(new object[] { "1200", "9600", "19200", "38400", "57600", "115200", "230400", "460800", "921600" });
            cbSpeed.Location = new System.Drawing.Point(386, 3);
            cbSpeed.Name = "cbSpeed";
            cbSpeed.Size = new System.Drawing.Size(113, 26);
            cbSpeed.TabIndex = 2;
            // 
            // P_ADC_1
            // 
            P_ADC_1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            P_ADC_1.Controls.Add(Exhange_State_1);
            P_ADC_1.Controls.Add(CH_1);
            P_ADC_1.Controls.Add(ReadSettings_1);
            P_ADC_1.Controls.Add(WriteSettings_1);
            P_ADC_1.Controls.Add(ADC_Run_1);
            P_ADC_1.Controls.Add(ADC_Stop_1);
            P_ADC_1.Controls.Add(VES_1);
            P_ADC_1.Controls.Add(ADCF_1);
            P_ADC_1.Controls.Add(ADC_1);
            P_ADC_1.Controls.Add(Real_Freq_1);
            P_ADC_1.Controls.Add(CH_Number_1);
            P_ADC_1.Controls.Add(KU_1);
            P_ADC_1.Controls.Add(Freq_1);
            P_ADC_1.Location = new System.Drawing.Point(149, 58);
            P_ADC_1.Name = "P_ADC_1";
            P_ADC_1.Size = new System.Drawing.Size(217, 194);
            P_ADC_1.TabIndex = 146;
            // 
            // Exhange_State_1
            // 
            Exhange_State_1.BackColor = System.Drawing.Color.Gray;
            Exhange_State_1.Enabled = false;
            Exhange_State_1.ForeColor = System.Drawing.Color.Gray;
            Exhange_State_1.Location = new System.Drawing.Point(3, 6);
            Exhange_State_1.Name = "Exhange_State_1";
            Exhange_State_1.Size = new System.Drawing.Size(20, 20);
            Exhange_State_1.TabIndex = 27;
            // 
            // CH_1
            // 
            CH_1.FormattingEnabled = true;
            CH_1.Items.AddRange(new object[] { "1", "2", "3" });
            CH_1.Location = new System.Drawing.Point(81, 4);
            CH_1.Name = "CH_1";
            CH_1.Size = new System.Drawing.Size(32, 21);
            CH_1.TabIndex = 15;
            // 
            // ReadSettings_1
            // 
            ReadSettings_1.Image = Properties.Resources.Download_16;
            ReadSettings_1.Location = new System.Drawing.Point(153, 3);
            ReadSettings_1.Name = "ReadSettings_1";
            ReadSettings_1.Size = new System.Drawing.Size(23, 25);
            ReadSettings_1.TabIndex = 5;
            ReadSettings_1.UseVisualStyleBackColor = true;
            ReadSettings_1.Click += ReadSettings_1_Click;
            // 
            // WriteSettings_1
            // 
            WriteSettings_1.Image = Properties.Resources.upload_text_16;
            WriteSettings_1.Location = new System.Drawing.Point(182, 3);
            WriteSettings_1.Name = "WriteSettings_1";
            WriteSettings_1.Size = new System.Drawing.Size(23, 25);
            WriteSettings_1.TabIndex = 6;
            WriteSettings_1.UseVisualStyleBackColor = true;
            WriteSettings_1.Click += WriteSettings_1_Click;
            // 
            // ADC_Run_1
            // 
            ADC_Run_1.Image = Properties.Resources.Play_Button_32;
            ADC_Run_1.Location = new System.Drawing.Point(27, 3);
            ADC_Run_1.Name = "ADC_Run_1";
            ADC_Run_1.Size = new System.Drawing.Size(23, 25);
            ADC_Run_1.TabIndex = 3;
            ADC_Run_1.UseVisualStyleBackColor = true;
            ADC_Run_1.Click += ADC_Run_1_Click;
            // 
            // ADC_Stop_1
            // 
            ADC_Stop_1.Enabled = false;
            ADC_Stop_1.Image = Properties.Resources.Stop_Button_32;
            ADC_Stop_1.Location = new System.Drawing.Point(54, 3);
            ADC_Stop_1.Name = "ADC_Stop_1";
            ADC_Stop_1.Size = new System.Drawing.Size(23, 25);
            ADC_Stop_1.TabIndex = 4;
            ADC_Stop_1.UseVisualStyleBackColor = true;
            ADC_Stop_1.Click += ADC_Stop_1_Click;
            // 
            // VES_1
            // 
            VES_1.Location = new System.Drawing.Point(3, 160);
            VES_1.Name = "VES_1";
            VES_1.Size = new System.Drawing.Size(97, 20);
            VES_1.TabIndex = 14;
            VES_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // ADCF_1
            // 
            ADCF_1.Location = new System.Drawing.Point(3, 134);
            ADCF_1.Name = "ADCF_1";
            ADCF_1.Size = new System.Drawing.Size(97, 20);
            ADCF_1.TabIndex = 13;
            ADCF_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // ADC_1
            // 
            ADC_1.Location = new System.Drawing.Point(3, 108);
            ADC_1.Name = "ADC_1";
            ADC_1.Size = new System.Drawing.Size(97, 20);
            ADC_1.TabIndex = 12;
            ADC_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // Real_Freq_1
            // 
            Real_Freq_1.Location = new System.Drawing.Point(3, 82);
            Real_Freq_1.Name = "Real_Freq_1";
            Real_Freq_1.Size = new System.Drawing.Size(97, 20);
            Real_Freq_1.TabIndex = 11;
            Real_Freq_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // CH_Number_1
            // 
            CH_Number_1.FormattingEnabled = true;
            CH_Number_1.Items.AddRange(new object[] { "1", "2", "3" });
            CH_Number_1.Location = new System.Drawing.Point(115, 30);
            CH_Number_1.Name = "CH_Number_1";
            CH_Number_1.Size = new System.Drawing.Size(90, 21);
            CH_Number_1.TabIndex = 7;
            // 
            // KU_1
            // 
            KU_1.FormattingEnabled = true;
            KU_1.Items.AddRange(new object[] { "0 - 2.5 В", "1 - 1.25 В", "2 - 625 мВ", "3 - 312.5 мВ", "4 - 156.2 мВ", "5 - 78.125 мВ", "6 - 39.06 мВ", "7 - 19.53 мВ" });
            KU_1.Location = new System.Drawing.Point(115, 55);
            KU_1.Name = "KU_1";
            KU_1.Size = new System.Drawing.Size(90, 21);
            KU_1.TabIndex = 8;
            // 
            // Freq_1
            // 
            Freq_1.FormattingEnabled = true;
            Freq_1.Items.AddRange(new object[] { "0 Гц", "470 Гц", "242 Гц", "123 Гц", "62 Гц", "50 Гц", "39 Гц", "33 Гц", "19 Гц", "16 Гц", "16 Гц", "12 Гц", "10 Гц", "8 Гц", "6 Гц", "4 Гц" });
            Freq_1.Location = new System.Drawing.Point(115, 81);
            Freq_1.Name = "Freq_1";
            Freq_1.Size = new System.Drawing.Size(90, 21);
            Freq_1.TabIndex = 10;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            label2.Location = new System.Drawing.Point(22, 171);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(78, 18);
            label2.TabIndex = 147;
            label2.Text = "Код АЦП";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            label3.Location = new System.Drawing.Point(22, 198);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(88, 18);
            label3.TabIndex = 148;
            label3.Text = "Код АЦПФ";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            label4.Location = new System.Drawing.Point(23, 222);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(38, 18);
            label4.TabIndex = 149;
            label4.Text = "Вес";
            // 
            // P_ADC_2
            // 
            P_ADC_2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            P_ADC_2.Controls.Add(Exhange_State_2);
            P_ADC_2.Controls.Add(CH_2);
            P_ADC_2.Controls.Add(ReadSettings_2);
            P_ADC_2.Controls.Add(WriteSettings_2);
            P_ADC_2.Controls.Add(ADC_Run_2);
            P_ADC_2.Controls.Add(ADC_Stop_2);
            P_ADC_2.Controls.Add(VES_2);
            P_ADC_2.Controls.Add(ADCF_2);
            P_ADC_2.Controls.Add(ADC_2);
            P_ADC_2.Controls.Add(Real_Freq_2);
            P_ADC_2.Controls.Add(CH_Number_2);
            P_ADC_2.Controls.Add(KU_2);
            P_ADC_2.Controls.Add(Freq_2);
            P_ADC_2.Location = new System.Drawing.Point(375, 58);
            P_ADC_2.Name = "P_ADC_2";
            P_ADC_2.Size = new System.Drawing.Size(217, 194);
            P_ADC_2.TabIndex = 150;
            P_ADC_2.Paint += P_ADC_2_Paint;
            // 
            // Exhange_State_2
            // 
            Exhange_State_2.BackColor = System.Drawing.Color.Gray;
            Exhange_State_2.Enabled = false;
            Exhange_State_2.ForeColor = System.Drawing.Color.Gray;
            Exhange_State_2.Location = new System.Drawing.Point(5, 6);
            Exhange_State_2.Name = "Exhange_State_2";
            Exhange_State_2.Size = new System.Drawing.Size(20, 20);
            Exhange_State_2.TabIndex = 28;
            // 
            // CH_2
            // 
            CH_2.FormattingEnabled = true;
            CH_2.Items.AddRange(new object[] { "1", "2", "3" });
            CH_2.Location = new System.Drawing.Point(81, 5);
            CH_2.Name = "CH_2";
            CH_2.Size = new System.Drawing.Size(32, 21);
            CH_2.TabIndex = 16;
            // 
            // ReadSettings_2
            // 
            ReadSettings_2.Image = Properties.Resources.Download_16;
            ReadSettings_2.Location = new System.Drawing.Point(153, 3);
            ReadSettings_2.Name = "ReadSettings_2";
            ReadSettings_2.Size = new System.Drawing.Size(23, 25);
            ReadSettings_2.TabIndex = 5;
            ReadSettings_2.UseVisualStyleBackColor = true;
            ReadSettings_2.Click += ReadSettings_1_Click;
            // 
            // WriteSettings_2
            // 
            WriteSettings_2.Image = Properties.Resources.upload_text_16;
            WriteSettings_2.Location = new System.Drawing.Point(182, 3);
            WriteSettings_2.Name = "WriteSettings_2";
            WriteSettings_2.Size = new System.Drawing.Size(23, 25);
            WriteSettings_2.TabIndex = 6;
            WriteSettings_2.UseVisualStyleBackColor = true;
            WriteSettings_2.Click += WriteSettings_1_Click;
            // 
            // ADC_Run_2
            // 
            ADC_Run_2.Image = Properties.Resources.Play_Button_32;
            ADC_Run_2.Location = new System.Drawing.Point(28, 3);
            ADC_Run_2.Name = "ADC_Run_2";
            ADC_Run_2.Size = new System.Drawing.Size(23, 25);
            ADC_Run_2.TabIndex = 3;
            ADC_Run_2.UseVisualStyleBackColor = true;
            ADC_Run_2.Click += ADC_Run_1_Click;
            // 
            // ADC_Stop_2
            // 
            ADC_Stop_2.Enabled = false;
            ADC_Stop_2.Image = Properties.Resources.Stop_Button_32;
            ADC_Stop_2.Location = new System.Drawing.Point(54, 3);
            ADC_Stop_2.Name = "ADC_Stop_2";
            ADC_Stop_2.Size = new System.Drawing.Size(23, 25);
            ADC_Stop_2.TabIndex = 4;
            ADC_Stop_2.UseVisualStyleBackColor = true;
            ADC_Stop_2.Click += ADC_Stop_1_Click;
            // 
            // VES_2
            // 
            VES_2.Location = new System.Drawing.Point(3, 160);
            VES_2.Name = "VES_2";
            VES_2.Size = new System.Drawing.Size(97, 20);
            VES_2.TabIndex = 14;
            VES_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // ADCF_2
            // 
            ADCF_2.Location = new System.Drawing.Point(3, 134);
            ADCF_2.Name = "ADCF_2";
            ADCF_2.Size = new System.Drawing.Size(97, 20);
            ADCF_2.TabIndex = 13;
            ADCF_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // ADC_2
            // 
            ADC_2.Location = new System.Drawing.Point(3, 108);
            ADC_2.Name = "ADC_2";
            ADC_2.Size = new System.Drawing.Size(97, 20);
            ADC_2.TabIndex = 12;
            ADC_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // Real_Freq_2
            // 
            Real_Freq_2.Location = new System.Drawing.Point(3, 82);
            Real_Freq_2.Name = "Real_Freq_2";
            Real_Freq_2.Size = new System.Drawing.Size(97, 20);
            Real_Freq_2.TabIndex = 11;
            Real_Freq_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // CH_Number_2
            // 
            CH_Number_2.FormattingEnabled = true;
            CH_Number_2.Items.AddRange(new object[] { "1", "2", "3" });
            CH_Number_2.Location = new System.Drawing.Point(118, 30);
            CH_Number_2.Name = "CH_Number_2";
            CH_Number_2.Size = new System.Drawing.Size(87, 21);
            CH_Number_2.TabIndex = 7;
            // 
            // KU_2
            // 
            KU_2.FormattingEnabled = true;
            KU_2.Items.AddRange(new object[] { "0 - 2.5 В", "1 - 1.25 В", "2 - 625 мВ", "3 - 312.5 мВ", "4 - 156.2 мВ", "5 - 78.125 мВ", "6 - 39.06 мВ", "7 - 19.53 мВ" });
            KU_2.Location = new System.Drawing.Point(118, 55);
            KU_2.Name = "KU_2";
            KU_2.Size = new System.Drawing.Size(87, 21);
            KU_2.TabIndex = 8;
            // 
            // Freq_2
            // 
            Freq_2.FormattingEnabled = true;
            Freq_2.Items.AddRange(new object[] { "0 Гц", "470 Гц", "242 Гц", "123 Гц", "62 Гц", "50 Гц", "39 Гц", "33 Гц", "19 Гц", "16 Гц", "16 Гц", "12 Гц", "10 Гц", "8 Гц", "6 Гц", "4 Гц" });
            Freq_2.Location = new System.Drawing.Point(118, 81);
            Freq_2.Name = "Freq_2";
            Freq_2.Size = new System.Drawing.Size(87, 21);
            Freq_2.TabIndex = 10;
            // 
            // Panel_Calib
            // 
            Panel_Calib.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            Panel_Calib.Controls.Add(Manual_Calibrate);
            Panel_Calib.Controls.Add(Diapazon);
            Panel_Calib.Controls.Add(label18);
            Panel_Calib.Controls.Add(Send_Ves);
            Panel_Calib.Controls.Add(Ves_Zad);
            Panel_Calib.Controls.Add(label17);
            Panel_Calib.Controls.Add(Ves_Izm);
            Panel_Calib.Controls.Add(label16);
            Panel_Calib.Controls.Add(BT_MCalib);
            Panel_Calib.Controls.Add(bt_Continue);
            Panel_Calib.Controls.Add(Bt_Calib);
            Panel_Calib.Controls.Add(Progress);
            Panel_Calib.Controls.Add(Ves_G);
            Panel_Calib.Controls.Add(label15);
            Panel_Calib.Controls.Add(CHCALIB);
            Panel_Calib.Location = new System.Drawing.Point(375, 275);
            Panel_Calib.Name = "Panel_Calib";
            Panel_Calib.Size = new System.Drawing.Size(217, 250);
            Panel_Calib.TabIndex = 153;
            // 
            // Manual_Calibrate
            // 
            Manual_Calibrate.Image = Properties.Resources.Weight_Kg;
            Manual_Calibrate.Location = new System.Drawing.Point(169, 120);
            Manual_Calibrate.Name = "Manual_Calibrate";
            Manual_Calibrate.Size = new System.Drawing.Size(20, 20);
            Manual_Calibrate.TabIndex = 163;
            Manual_Calibrate.TabStop = false;
            Manual_Calibrate.Visible = false;
            // 
            // Diapazon
            // 
            Diapazon.Location = new System.Drawing.Point(121, 150);
            Diapazon.Name = "Diapazon";
            Diapazon.Size = new System.Drawing.Size(84, 20);
            Diapazon.TabIndex = 161;
            Diapazon.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label18
            // 
            label18.AutoSize = true;
            label18.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            label18.Location = new System.Drawing.Point(5, 151);
            label18.Name = "label18";
            label18.Size = new System.Drawing.Size(88, 18);
            label18.TabIndex = 162;
            label18.Text = "Диапазон";
            // 
            // Send_Ves
            // 
            Send_Ves.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            Send_Ves.Image = Properties.Resources.upload_text_16;
            Send_Ves.Location = new System.Drawing.Point(92, 205);
            Send_Ves.Name = "Send_Ves";
            Send_Ves.Size = new System.Drawing.Size(23, 23);
            Send_Ves.TabIndex = 160;
            Send_Ves.UseVisualStyleBackColor = true;
            Send_Ves.Visible = false;
            Send_Ves.Click += Send_Ves_Click;
            // 
            // Ves_Zad
            // 
            Ves_Zad.Location = new System.Drawing.Point(121, 206);
            Ves_Zad.Name = "Ves_Zad";
            Ves_Zad.Size = new System.Drawing.Size(84, 20);
            Ves_Zad.TabIndex = 158;
            Ves_Zad.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label17
            // 
            label17.AutoSize = true;
            label17.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            label17.Location = new System.Drawing.Point(5, 207);
            label17.Name = "label17";
            label17.Size = new System.Drawing.Size(38, 18);
            label17.TabIndex = 159;
            label17.Text = "Вес";
            // 
            // Ves_Izm
            // 
            Ves_Izm.Location = new System.Drawing.Point(121, 179);
            Ves_Izm.Name = "Ves_Izm";
            Ves_Izm.Size = new System.Drawing.Size(84, 20);
            Ves_Izm.TabIndex = 156;
            Ves_Izm.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label16
            // 
            label16.AutoSize = true;
            label16.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            label16.Location = new System.Drawing.Point(5, 180);
            label16.Name = "label16";
            label16.Size = new System.Drawing.Size(98, 18);
            label16.TabIndex = 157;
            label16.Text = "Вес, Изм.";
            // 
            // BT_MCalib
            // 
            BT_MCalib.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            BT_MCalib.Location = new System.Drawing.Point(5, 117);
            BT_MCalib.Name = "BT_MCalib";
            BT_MCalib.Size = new System.Drawing.Size(146, 26);
            BT_MCalib.TabIndex = 155;
            BT_MCalib.Text = "Руч. Калибровка";
            BT_MCalib.UseVisualStyleBackColor = true;
            BT_MCalib.Click += BT_MCalib_Click;
            // 
            // bt_Continue
            // 
            bt_Continue.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            bt_Continue.Location = new System.Drawing.Point(156, 86);
            bt_Continue.Name = "bt_Continue";
            bt_Continue.Size = new System.Drawing.Size(49, 26);
            bt_Continue.TabIndex = 154;
            bt_Continue.Text = ">>";
            bt_Continue.UseVisualStyleBackColor = true;
            bt_Continue.Visible = false;
            bt_Continue.Click += bt_Continue_Click;
            // 
            // Bt_Calib
            // 
            Bt_Calib.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            Bt_Calib.Location = new System.Drawing.Point(5, 86);
            Bt_Calib.Name = "Bt_Calib";
            Bt_Calib.Size = new System.Drawing.Size(117, 26);
            Bt_Calib.TabIndex = 153;
            Bt_Calib.Text = "Калибровать";
            Bt_Calib.UseVisualStyleBackColor = true;
            Bt_Calib.Click += Bt_Calib_Click;
            // 
            // Progress
            // 
            Progress.Location = new System.Drawing.Point(5, 56);
            Progress.Name = "Progress";
            Progress.Size = new System.Drawing.Size(200, 23);
            Progress.TabIndex = 152;
            // 
            // Ves_G
            // 
            Ves_G.Location = new System.Drawing.Point(121, 30);
            Ves_G.Name = "Ves_G";
            Ves_G.Size = new System.Drawing.Size(84, 20);
            Ves_G.TabIndex = 150;
            Ves_G.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label15
            // 
            label15.AutoSize = true;
            label15.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            label15.Location = new System.Drawing.Point(5, 31);
            label15.Name = "label15";
            label15.Size = new System.Drawing.Size(108, 18);
            label15.TabIndex = 151;
            label15.Text = "Вес, груза";
            // 
            // CHCALIB
            // 
            CHCALIB.FormattingEnabled = true;
            CHCALIB.Items.AddRange(new object[] { "1", "2", "3", "4", "5", "6" });
            CHCALIB.Location = new System.Drawing.Point(5, 7);
            CHCALIB.Name = "CHCALIB";
            CHCALIB.Size = new System.Drawing.Size(32, 21);
            CHCALIB.TabIndex = 16;
            // 
            // label14
            // 
            label14.AutoSize = true;
            label14.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            label14.Location = new System.Drawing.Point(372, 255);
            label14.Name = "label14";
            label14.Size = new System.Drawing.Size(108, 18);
            label14.TabIndex = 154;
            label14.Text = "Калибровка";
            // 
            // Speed_Read
            // 
            Speed_Read.Image = Properties.Resources.Download_16;
            Speed_Read.Location = new System.Drawing.Point(504, 3);
            Speed_Read.Name = "Speed_Read";
            Speed_Read.Size = new System.Drawing.Size(23, 25);
            Speed_Read.TabIndex = 151;
            Speed_Read.UseVisualStyleBackColor = true;
            Speed_Read.Click += Speed_Read_Click;
            // 
            // Speed_Write
            // 
            Speed_Write.Image = Properties.Resources.upload_text_16;
            Speed_Write.Location = new System.Drawing.Point(533, 3);
            Speed_Write.Name = "Speed_Write";
            Speed_Write.Size = new System.Drawing.Size(23, 25);
            Speed_Write.TabIndex = 152;
            Speed_Write.UseVisualStyleBackColor = true;
            Speed_Write.Click += Speed_Write_Click;
            // 
            // ET14
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1217, 600);
            Controls.Add(label14);
            Controls.Add(Panel_Calib);
            Controls.Add(Speed_Read);
            Controls.Add(Speed_Write);
            Controls.Add(P_ADC_2);
            Controls.Add(label4);
            Controls.Add(label3);
            Controls.Add(label2);
            Controls.Add(P_ADC_1);
            Controls.Add(Spped);
            Controls.Add(cbSpeed);
            Controls.Add(L_CH_Number);
            Controls.Add(L_KU);
            Controls.Add(L_ADC_2);
            Controls.Add(L_Freq_1);
            Controls.Add(L_ADC_1);
            Controls.Add(panel4);
            Controls.Add(bt_Clear);
            Controls.Add(label23);
            Controls.Add(panel1);
            Controls.Add(Каналы);
            Controls.Add(label1);
            Controls.Add(nUD_Address);
            Controls.Add(Log_Window);
            DockAreas = WeifenLuo.WinFormsUI.Docking.DockAreas.Float | WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight | WeifenLuo.WinFormsUI.Docking.DockAreas.DockTop | WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom;
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ET14";
            ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.Float;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            TabText = "Настройка ЕТ-14";
            Text = "Настройка ЕТ-14";
            TopMost = true;
            Load += ET14_Load;
            ((System.ComponentModel.ISupportInitialize)nUD_Address).EndInit();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)dmdt_time).EndInit();
            ((System.ComponentModel.ISupportInitialize)SumPointDmDt).EndInit();
            ((System.ComponentModel.ISupportInitialize)ADC_SWITCH).EndInit();
            ((System.ComponentModel.ISupportInitialize)SummPoint).EndInit();
            ((System.ComponentModel.ISupportInitialize)TruePoint).EndInit();
            ((System.ComponentModel.ISupportInitialize)Window_Size).EndInit();
            panel4.ResumeLayout(false);
            panel4.PerformLayout();
            P_ADC_1.ResumeLayout(false);
            P_ADC_1.PerformLayout();
            P_ADC_2.ResumeLayout(false);
            P_ADC_2.PerformLayout();
            Panel_Calib.ResumeLayout(false);
            Panel_Calib.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)Manual_Calibrate).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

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
        public System.Windows.Forms.Label L_ADC_1;
        public System.Windows.Forms.Label L_Freq_1;
        public System.Windows.Forms.Label L_ADC_2;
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
        private System.Windows.Forms.Panel P_ADC_2;
        private System.Windows.Forms.Button ReadSettings_2;
        private System.Windows.Forms.Button WriteSettings_2;
        private System.Windows.Forms.Button ADC_Run_2;
        private System.Windows.Forms.Button ADC_Stop_2;
        private System.Windows.Forms.TextBox VES_2;
        private System.Windows.Forms.TextBox ADCF_2;
        private System.Windows.Forms.TextBox ADC_2;
        private System.Windows.Forms.TextBox Real_Freq_2;
        public System.Windows.Forms.ComboBox CH_Number_2;
        public System.Windows.Forms.ComboBox KU_2;
        public System.Windows.Forms.ComboBox Freq_2;
        private System.Windows.Forms.Button Speed_Read;
        private System.Windows.Forms.Button Speed_Write;
        public System.Windows.Forms.ComboBox CH_1;
        public System.Windows.Forms.ComboBox CH_2;
        private System.Windows.Forms.TextBox Exhange_State_1;
        private System.Windows.Forms.TextBox Exhange_State_2;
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
    }
}
