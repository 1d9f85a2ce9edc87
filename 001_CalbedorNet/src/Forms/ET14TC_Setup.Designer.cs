namespace Calbedor.Net.Forms
{
    partial class ET14TC_Setup
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ET14TC_Setup));
            this.Log_Window = new System.Windows.Forms.ListBox();
            this.nUD_Address = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.Timer_Serial = new System.Windows.Forms.Timer(this.components);
            this.Каналы = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.Bt_Save_Filter = new System.Windows.Forms.Button();
            this.bt_Load_Filter = new System.Windows.Forms.Button();
            this.SummPoint = new System.Windows.Forms.NumericUpDown();
            this.TruePoint = new System.Windows.Forms.NumericUpDown();
            this.Window_Size = new System.Windows.Forms.NumericUpDown();
            this.label22 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.bt_Continue = new System.Windows.Forms.Button();
            this.Bt_Calib = new System.Windows.Forms.Button();
            this.LB_Status = new System.Windows.Forms.Label();
            this.Progress = new System.Windows.Forms.ProgressBar();
            this.label26 = new System.Windows.Forms.Label();
            this.Point_1 = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.Point_0 = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.bt_Clear = new System.Windows.Forms.Button();
            this.panel3 = new System.Windows.Forms.Panel();
            this.BT_Read_Type = new System.Windows.Forms.Button();
            this.BT_Write_Type = new System.Windows.Forms.Button();
            this.Term_Type = new System.Windows.Forms.ComboBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.BT_Check_All = new System.Windows.Forms.Button();
            this.label13 = new System.Windows.Forms.Label();
            this.CH12 = new System.Windows.Forms.CheckBox();
            this.label14 = new System.Windows.Forms.Label();
            this.CH11 = new System.Windows.Forms.CheckBox();
            this.label15 = new System.Windows.Forms.Label();
            this.CH10 = new System.Windows.Forms.CheckBox();
            this.label16 = new System.Windows.Forms.Label();
            this.CH9 = new System.Windows.Forms.CheckBox();
            this.label17 = new System.Windows.Forms.Label();
            this.CH8 = new System.Windows.Forms.CheckBox();
            this.label18 = new System.Windows.Forms.Label();
            this.CH7 = new System.Windows.Forms.CheckBox();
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
            this.bt_Run = new System.Windows.Forms.Button();
            this.bt_Stop = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.Temp_Point = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.nUD_Address)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SummPoint)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TruePoint)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Window_Size)).BeginInit();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // Log_Window
            // 
            this.Log_Window.FormattingEnabled = true;
            this.Log_Window.HorizontalScrollbar = true;
            this.Log_Window.Location = new System.Drawing.Point(422, 8);
            this.Log_Window.Name = "Log_Window";
            this.Log_Window.Size = new System.Drawing.Size(505, 628);
            this.Log_Window.TabIndex = 1;
            // 
            // nUD_Address
            // 
            this.nUD_Address.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.nUD_Address.Location = new System.Drawing.Point(193, 19);
            this.nUD_Address.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nUD_Address.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nUD_Address.Name = "nUD_Address";
            this.nUD_Address.Size = new System.Drawing.Size(43, 26);
            this.nUD_Address.TabIndex = 2;
            this.nUD_Address.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nUD_Address.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label1.Location = new System.Drawing.Point(21, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(158, 18);
            this.label1.TabIndex = 66;
            this.label1.Text = "Адрес Устрой-ва";
            // 
            // Timer_Serial
            // 
            this.Timer_Serial.Enabled = true;
            this.Timer_Serial.Interval = 1000;
            this.Timer_Serial.Tick += new System.EventHandler(this.Timer_Serial_Tick);
            // 
            // Каналы
            // 
            this.Каналы.AutoSize = true;
            this.Каналы.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Каналы.Location = new System.Drawing.Point(21, 52);
            this.Каналы.Name = "Каналы";
            this.Каналы.Size = new System.Drawing.Size(68, 18);
            this.Каналы.TabIndex = 113;
            this.Каналы.Text = "Каналы";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label19.Location = new System.Drawing.Point(21, 166);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(138, 18);
            this.label19.TabIndex = 115;
            this.label19.Text = "Тип термопары";
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.Bt_Save_Filter);
            this.panel1.Controls.Add(this.bt_Load_Filter);
            this.panel1.Controls.Add(this.SummPoint);
            this.panel1.Controls.Add(this.TruePoint);
            this.panel1.Controls.Add(this.Window_Size);
            this.panel1.Controls.Add(this.label22);
            this.panel1.Controls.Add(this.label21);
            this.panel1.Controls.Add(this.label20);
            this.panel1.Location = new System.Drawing.Point(21, 268);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(386, 115);
            this.panel1.TabIndex = 125;
            // 
            // Bt_Save_Filter
            // 
            this.Bt_Save_Filter.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.Bt_Save_Filter.Location = new System.Drawing.Point(268, 65);
            this.Bt_Save_Filter.Name = "Bt_Save_Filter";
            this.Bt_Save_Filter.Size = new System.Drawing.Size(103, 26);
            this.Bt_Save_Filter.TabIndex = 132;
            this.Bt_Save_Filter.Text = "Записать";
            this.Bt_Save_Filter.UseVisualStyleBackColor = true;
            this.Bt_Save_Filter.Click += new System.EventHandler(this.Bt_Save_Filter_Click);
            // 
            // bt_Load_Filter
            // 
            this.bt_Load_Filter.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.bt_Load_Filter.Location = new System.Drawing.Point(268, 21);
            this.bt_Load_Filter.Name = "bt_Load_Filter";
            this.bt_Load_Filter.Size = new System.Drawing.Size(103, 26);
            this.bt_Load_Filter.TabIndex = 131;
            this.bt_Load_Filter.Text = "Прочитать";
            this.bt_Load_Filter.UseVisualStyleBackColor = true;
            this.bt_Load_Filter.Click += new System.EventHandler(this.bt_Load_Filter_Click);
            // 
            // SummPoint
            // 
            this.SummPoint.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.SummPoint.Location = new System.Drawing.Point(170, 81);
            this.SummPoint.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.SummPoint.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.SummPoint.Name = "SummPoint";
            this.SummPoint.Size = new System.Drawing.Size(52, 26);
            this.SummPoint.TabIndex = 130;
            this.SummPoint.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.SummPoint.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // TruePoint
            // 
            this.TruePoint.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.TruePoint.Location = new System.Drawing.Point(171, 44);
            this.TruePoint.Maximum = new decimal(new int[] {
            32,
            0,
            0,
            0});
            this.TruePoint.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.TruePoint.Name = "TruePoint";
            this.TruePoint.Size = new System.Drawing.Size(51, 26);
            this.TruePoint.TabIndex = 129;
            this.TruePoint.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TruePoint.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // Window_Size
            // 
            this.Window_Size.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Window_Size.Location = new System.Drawing.Point(171, 7);
            this.Window_Size.Maximum = new decimal(new int[] {
            32,
            0,
            0,
            0});
            this.Window_Size.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.Window_Size.Name = "Window_Size";
            this.Window_Size.Size = new System.Drawing.Size(51, 26);
            this.Window_Size.TabIndex = 128;
            this.Window_Size.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Window_Size.Value = new decimal(new int[] {
            32,
            0,
            0,
            0});
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label22.Location = new System.Drawing.Point(9, 86);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(108, 18);
            this.label22.TabIndex = 127;
            this.label22.Text = "Усреднение";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label21.Location = new System.Drawing.Point(9, 49);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(88, 18);
            this.label21.TabIndex = 126;
            this.label21.Text = "N верных";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label20.Location = new System.Drawing.Point(9, 12);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(118, 18);
            this.label20.TabIndex = 125;
            this.label20.Text = "Размер окна";
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label23.Location = new System.Drawing.Point(21, 247);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(68, 18);
            this.label23.TabIndex = 126;
            this.label23.Text = "Фильтр";
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.Temp_Point);
            this.panel2.Controls.Add(this.label2);
            this.panel2.Controls.Add(this.bt_Continue);
            this.panel2.Controls.Add(this.Bt_Calib);
            this.panel2.Controls.Add(this.LB_Status);
            this.panel2.Controls.Add(this.Progress);
            this.panel2.Controls.Add(this.label26);
            this.panel2.Controls.Add(this.Point_1);
            this.panel2.Controls.Add(this.label25);
            this.panel2.Controls.Add(this.Point_0);
            this.panel2.Location = new System.Drawing.Point(21, 417);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(386, 219);
            this.panel2.TabIndex = 127;
            // 
            // bt_Continue
            // 
            this.bt_Continue.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.bt_Continue.Location = new System.Drawing.Point(257, 88);
            this.bt_Continue.Name = "bt_Continue";
            this.bt_Continue.Size = new System.Drawing.Size(112, 26);
            this.bt_Continue.TabIndex = 134;
            this.bt_Continue.Text = "Продолжить";
            this.bt_Continue.UseVisualStyleBackColor = true;
            this.bt_Continue.Visible = false;
            this.bt_Continue.Click += new System.EventHandler(this.bt_Continue_Click);
            // 
            // Bt_Calib
            // 
            this.Bt_Calib.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.Bt_Calib.Location = new System.Drawing.Point(257, 55);
            this.Bt_Calib.Name = "Bt_Calib";
            this.Bt_Calib.Size = new System.Drawing.Size(112, 26);
            this.Bt_Calib.TabIndex = 133;
            this.Bt_Calib.Text = "Калибровать";
            this.Bt_Calib.UseVisualStyleBackColor = true;
            this.Bt_Calib.Click += new System.EventHandler(this.Bt_Calib_Click);
            // 
            // LB_Status
            // 
            this.LB_Status.AutoSize = true;
            this.LB_Status.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.LB_Status.Location = new System.Drawing.Point(14, 145);
            this.LB_Status.Name = "LB_Status";
            this.LB_Status.Size = new System.Drawing.Size(78, 18);
            this.LB_Status.TabIndex = 83;
            this.LB_Status.Text = "Прогрес";
            // 
            // Progress
            // 
            this.Progress.Location = new System.Drawing.Point(17, 166);
            this.Progress.Name = "Progress";
            this.Progress.Size = new System.Drawing.Size(360, 23);
            this.Progress.TabIndex = 82;
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label26.Location = new System.Drawing.Point(14, 107);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(118, 18);
            this.label26.TabIndex = 80;
            this.label26.Text = "Точка 2, мВ";
            // 
            // Point_1
            // 
            this.Point_1.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Point_1.Location = new System.Drawing.Point(168, 104);
            this.Point_1.Name = "Point_1";
            this.Point_1.Size = new System.Drawing.Size(58, 26);
            this.Point_1.TabIndex = 81;
            this.Point_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label25.Location = new System.Drawing.Point(14, 63);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(118, 18);
            this.label25.TabIndex = 78;
            this.label25.Text = "Точка 1, мВ";
            // 
            // Point_0
            // 
            this.Point_0.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Point_0.Location = new System.Drawing.Point(168, 60);
            this.Point_0.Name = "Point_0";
            this.Point_0.Size = new System.Drawing.Size(58, 26);
            this.Point_0.TabIndex = 79;
            this.Point_0.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label24.Location = new System.Drawing.Point(21, 391);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(108, 18);
            this.label24.TabIndex = 128;
            this.label24.Text = "Калибровка";
            // 
            // bt_Clear
            // 
            this.bt_Clear.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.bt_Clear.Location = new System.Drawing.Point(373, 11);
            this.bt_Clear.Name = "bt_Clear";
            this.bt_Clear.Size = new System.Drawing.Size(34, 26);
            this.bt_Clear.TabIndex = 129;
            this.bt_Clear.Text = "<>";
            this.bt_Clear.UseVisualStyleBackColor = true;
            this.bt_Clear.Click += new System.EventHandler(this.bt_Clear_Click);
            // 
            // panel3
            // 
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.BT_Read_Type);
            this.panel3.Controls.Add(this.BT_Write_Type);
            this.panel3.Controls.Add(this.Term_Type);
            this.panel3.Location = new System.Drawing.Point(24, 187);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(383, 44);
            this.panel3.TabIndex = 130;
            // 
            // BT_Read_Type
            // 
            this.BT_Read_Type.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.BT_Read_Type.Location = new System.Drawing.Point(140, 8);
            this.BT_Read_Type.Name = "BT_Read_Type";
            this.BT_Read_Type.Size = new System.Drawing.Size(103, 26);
            this.BT_Read_Type.TabIndex = 119;
            this.BT_Read_Type.Text = "Прочитать";
            this.BT_Read_Type.UseVisualStyleBackColor = true;
            this.BT_Read_Type.Click += new System.EventHandler(this.BT_Read_Type_Click);
            // 
            // BT_Write_Type
            // 
            this.BT_Write_Type.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.BT_Write_Type.Location = new System.Drawing.Point(265, 9);
            this.BT_Write_Type.Name = "BT_Write_Type";
            this.BT_Write_Type.Size = new System.Drawing.Size(103, 26);
            this.BT_Write_Type.TabIndex = 118;
            this.BT_Write_Type.Text = "Записать";
            this.BT_Write_Type.UseVisualStyleBackColor = true;
            this.BT_Write_Type.Click += new System.EventHandler(this.BT_Write_Type_Click);
            // 
            // Term_Type
            // 
            this.Term_Type.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Term_Type.FormattingEnabled = true;
            this.Term_Type.Items.AddRange(new object[] {
            "R",
            "S",
            "B",
            "J",
            "T",
            "E",
            "K",
            "Nt",
            "A1",
            "A2",
            "A3",
            "L",
            "M"});
            this.Term_Type.Location = new System.Drawing.Point(34, 8);
            this.Term_Type.Name = "Term_Type";
            this.Term_Type.Size = new System.Drawing.Size(61, 26);
            this.Term_Type.TabIndex = 117;
            // 
            // panel4
            // 
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel4.Controls.Add(this.BT_Check_All);
            this.panel4.Controls.Add(this.label13);
            this.panel4.Controls.Add(this.CH12);
            this.panel4.Controls.Add(this.label14);
            this.panel4.Controls.Add(this.CH11);
            this.panel4.Controls.Add(this.label15);
            this.panel4.Controls.Add(this.CH10);
            this.panel4.Controls.Add(this.label16);
            this.panel4.Controls.Add(this.CH9);
            this.panel4.Controls.Add(this.label17);
            this.panel4.Controls.Add(this.CH8);
            this.panel4.Controls.Add(this.label18);
            this.panel4.Controls.Add(this.CH7);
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
            this.panel4.Location = new System.Drawing.Point(24, 73);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(383, 90);
            this.panel4.TabIndex = 132;
            // 
            // BT_Check_All
            // 
            this.BT_Check_All.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.BT_Check_All.Location = new System.Drawing.Point(332, 40);
            this.BT_Check_All.Name = "BT_Check_All";
            this.BT_Check_All.Size = new System.Drawing.Size(34, 26);
            this.BT_Check_All.TabIndex = 156;
            this.BT_Check_All.Text = ">>";
            this.BT_Check_All.UseVisualStyleBackColor = true;
            this.BT_Check_All.Click += new System.EventHandler(this.Check_ALL_Click);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label13.Location = new System.Drawing.Point(271, 48);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(48, 18);
            this.label13.TabIndex = 155;
            this.label13.Text = "CH12";
            // 
            // CH12
            // 
            this.CH12.AutoSize = true;
            this.CH12.Checked = true;
            this.CH12.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CH12.Location = new System.Drawing.Point(282, 69);
            this.CH12.Name = "CH12";
            this.CH12.Size = new System.Drawing.Size(15, 14);
            this.CH12.TabIndex = 154;
            this.CH12.UseVisualStyleBackColor = true;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label14.Location = new System.Drawing.Point(218, 48);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(48, 18);
            this.label14.TabIndex = 153;
            this.label14.Text = "CH11";
            // 
            // CH11
            // 
            this.CH11.AutoSize = true;
            this.CH11.Checked = true;
            this.CH11.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CH11.Location = new System.Drawing.Point(229, 69);
            this.CH11.Name = "CH11";
            this.CH11.Size = new System.Drawing.Size(15, 14);
            this.CH11.TabIndex = 152;
            this.CH11.UseVisualStyleBackColor = true;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label15.Location = new System.Drawing.Point(165, 48);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(48, 18);
            this.label15.TabIndex = 151;
            this.label15.Text = "CH10";
            // 
            // CH10
            // 
            this.CH10.AutoSize = true;
            this.CH10.Checked = true;
            this.CH10.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CH10.Location = new System.Drawing.Point(176, 69);
            this.CH10.Name = "CH10";
            this.CH10.Size = new System.Drawing.Size(15, 14);
            this.CH10.TabIndex = 150;
            this.CH10.UseVisualStyleBackColor = true;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label16.Location = new System.Drawing.Point(112, 48);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(38, 18);
            this.label16.TabIndex = 149;
            this.label16.Text = "CH9";
            // 
            // CH9
            // 
            this.CH9.AutoSize = true;
            this.CH9.Checked = true;
            this.CH9.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CH9.Location = new System.Drawing.Point(123, 69);
            this.CH9.Name = "CH9";
            this.CH9.Size = new System.Drawing.Size(15, 14);
            this.CH9.TabIndex = 148;
            this.CH9.UseVisualStyleBackColor = true;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label17.Location = new System.Drawing.Point(59, 48);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(38, 18);
            this.label17.TabIndex = 147;
            this.label17.Text = "CH8";
            // 
            // CH8
            // 
            this.CH8.AutoSize = true;
            this.CH8.Checked = true;
            this.CH8.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CH8.Location = new System.Drawing.Point(70, 69);
            this.CH8.Name = "CH8";
            this.CH8.Size = new System.Drawing.Size(15, 14);
            this.CH8.TabIndex = 146;
            this.CH8.UseVisualStyleBackColor = true;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label18.Location = new System.Drawing.Point(6, 48);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(38, 18);
            this.label18.TabIndex = 145;
            this.label18.Text = "CH7";
            // 
            // CH7
            // 
            this.CH7.AutoSize = true;
            this.CH7.Checked = true;
            this.CH7.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CH7.Location = new System.Drawing.Point(17, 69);
            this.CH7.Name = "CH7";
            this.CH7.Size = new System.Drawing.Size(15, 14);
            this.CH7.TabIndex = 144;
            this.CH7.UseVisualStyleBackColor = true;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label11.Location = new System.Drawing.Point(271, 7);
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
            this.CH6.Location = new System.Drawing.Point(282, 28);
            this.CH6.Name = "CH6";
            this.CH6.Size = new System.Drawing.Size(15, 14);
            this.CH6.TabIndex = 142;
            this.CH6.UseVisualStyleBackColor = true;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label12.Location = new System.Drawing.Point(218, 7);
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
            this.CH5.Location = new System.Drawing.Point(229, 28);
            this.CH5.Name = "CH5";
            this.CH5.Size = new System.Drawing.Size(15, 14);
            this.CH5.TabIndex = 140;
            this.CH5.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label9.Location = new System.Drawing.Point(165, 7);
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
            this.CH4.Location = new System.Drawing.Point(176, 28);
            this.CH4.Name = "CH4";
            this.CH4.Size = new System.Drawing.Size(15, 14);
            this.CH4.TabIndex = 138;
            this.CH4.UseVisualStyleBackColor = true;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label10.Location = new System.Drawing.Point(112, 7);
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
            this.CH3.Location = new System.Drawing.Point(123, 28);
            this.CH3.Name = "CH3";
            this.CH3.Size = new System.Drawing.Size(15, 14);
            this.CH3.TabIndex = 136;
            this.CH3.UseVisualStyleBackColor = true;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label8.Location = new System.Drawing.Point(59, 7);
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
            this.CH2.Location = new System.Drawing.Point(70, 28);
            this.CH2.Name = "CH2";
            this.CH2.Size = new System.Drawing.Size(15, 14);
            this.CH2.TabIndex = 134;
            this.CH2.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label7.Location = new System.Drawing.Point(6, 7);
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
            this.CH1.Location = new System.Drawing.Point(17, 28);
            this.CH1.Name = "CH1";
            this.CH1.Size = new System.Drawing.Size(15, 14);
            this.CH1.TabIndex = 132;
            this.CH1.UseVisualStyleBackColor = true;
            // 
            // bt_Run
            // 
            this.bt_Run.Image = global::Calbedor.Net.Properties.Resources.Play_Button_32;
            this.bt_Run.Location = new System.Drawing.Point(315, 11);
            this.bt_Run.Name = "bt_Run";
            this.bt_Run.Size = new System.Drawing.Size(23, 25);
            this.bt_Run.TabIndex = 134;
            this.bt_Run.UseVisualStyleBackColor = true;
            this.bt_Run.Click += new System.EventHandler(this.bt_Run_Click);
            // 
            // bt_Stop
            // 
            this.bt_Stop.Enabled = false;
            this.bt_Stop.Image = global::Calbedor.Net.Properties.Resources.Stop_Button_32;
            this.bt_Stop.Location = new System.Drawing.Point(344, 11);
            this.bt_Stop.Name = "bt_Stop";
            this.bt_Stop.Size = new System.Drawing.Size(23, 25);
            this.bt_Stop.TabIndex = 133;
            this.bt_Stop.UseVisualStyleBackColor = true;
            this.bt_Stop.Click += new System.EventHandler(this.bt_Stop_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label2.Location = new System.Drawing.Point(14, 19);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(148, 18);
            this.label2.TabIndex = 135;
            this.label2.Text = "Температура °С";
            // 
            // Temp_Point
            // 
            this.Temp_Point.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Temp_Point.Location = new System.Drawing.Point(168, 16);
            this.Temp_Point.Name = "Temp_Point";
            this.Temp_Point.Size = new System.Drawing.Size(58, 26);
            this.Temp_Point.TabIndex = 136;
            this.Temp_Point.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // ET14TC_Setup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(939, 648);
            this.Controls.Add(this.bt_Run);
            this.Controls.Add(this.bt_Stop);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.bt_Clear);
            this.Controls.Add(this.label24);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.label23);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label19);
            this.Controls.Add(this.Каналы);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.nUD_Address);
            this.Controls.Add(this.Log_Window);
            this.DockAreas = ((WeifenLuo.WinFormsUI.Docking.DockAreas)(((((WeifenLuo.WinFormsUI.Docking.DockAreas.Float | WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft) 
            | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight) 
            | WeifenLuo.WinFormsUI.Docking.DockAreas.DockTop) 
            | WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ET14TC_Setup";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.Float;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.TabText = "Настройка ЕТ-14TC";
            this.Text = "Настройка ЕТ-14TC";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.ET14TC_Setup_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nUD_Address)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SummPoint)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TruePoint)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Window_Size)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListBox Log_Window;
        private System.Windows.Forms.NumericUpDown nUD_Address;
        public System.Windows.Forms.Label label1;
        private System.Windows.Forms.Timer Timer_Serial;
        public System.Windows.Forms.Label Каналы;
        public System.Windows.Forms.Label label19;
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
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.ProgressBar Progress;
        public System.Windows.Forms.Label label26;
        public System.Windows.Forms.TextBox Point_1;
        public System.Windows.Forms.Label label25;
        public System.Windows.Forms.TextBox Point_0;
        public System.Windows.Forms.Label label24;
        public System.Windows.Forms.Button Bt_Calib;
        public System.Windows.Forms.Label LB_Status;
        public System.Windows.Forms.Button bt_Clear;
        private System.Windows.Forms.Panel panel3;
        public System.Windows.Forms.Button BT_Write_Type;
        public System.Windows.Forms.ComboBox Term_Type;
        public System.Windows.Forms.Button BT_Read_Type;
        private System.Windows.Forms.Panel panel4;
        public System.Windows.Forms.Button BT_Check_All;
        public System.Windows.Forms.Label label13;
        private System.Windows.Forms.CheckBox CH12;
        public System.Windows.Forms.Label label14;
        private System.Windows.Forms.CheckBox CH11;
        public System.Windows.Forms.Label label15;
        private System.Windows.Forms.CheckBox CH10;
        public System.Windows.Forms.Label label16;
        private System.Windows.Forms.CheckBox CH9;
        public System.Windows.Forms.Label label17;
        private System.Windows.Forms.CheckBox CH8;
        public System.Windows.Forms.Label label18;
        private System.Windows.Forms.CheckBox CH7;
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
        private System.Windows.Forms.Button bt_Run;
        private System.Windows.Forms.Button bt_Stop;
        public System.Windows.Forms.Button bt_Continue;
        public System.Windows.Forms.TextBox Temp_Point;
        public System.Windows.Forms.Label label2;
    }
}
