namespace Calbedor.Net.Forms
{
    partial class CONSettings
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CONSettings));
            this.cbPorts = new System.Windows.Forms.ComboBox();
            this.labelPort = new System.Windows.Forms.Label();
            this.labelAddress = new System.Windows.Forms.Label();
            this.nUD_Addr = new System.Windows.Forms.NumericUpDown();
            this.labelSpeed = new System.Windows.Forms.Label();
            this.cbSpeed = new System.Windows.Forms.ComboBox();
            this.bt_OK = new System.Windows.Forms.Button();
            this.labelIP = new System.Windows.Forms.Label();
            this.tbB1 = new System.Windows.Forms.TextBox();
            this.tbB2 = new System.Windows.Forms.TextBox();
            this.tbB3 = new System.Windows.Forms.TextBox();
            this.tbB4 = new System.Windows.Forms.TextBox();
            this.L_TCP_ON = new System.Windows.Forms.Label();
            this.chb_TCP_ON = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.ControllersComboBox = new System.Windows.Forms.ComboBox();
            this.chBWriteText = new System.Windows.Forms.CheckBox();
            this.lWriteText = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.chB_UnisendEnable = new System.Windows.Forms.CheckBox();
            this.L_US = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.nUD_Exchange_period_reg = new System.Windows.Forms.NumericUpDown();
            this.L_Processor_Type = new System.Windows.Forms.Label();
            this.cb_PT = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.nUD_Addr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nUD_Exchange_period_reg)).BeginInit();
            this.SuspendLayout();
            // 
            // cbPorts
            // 
            this.cbPorts.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.cbPorts.FormattingEnabled = true;
            this.cbPorts.Location = new System.Drawing.Point(137, 78);
            this.cbPorts.Name = "cbPorts";
            this.cbPorts.Size = new System.Drawing.Size(101, 26);
            this.cbPorts.TabIndex = 0;
            // 
            // labelPort
            // 
            this.labelPort.AutoSize = true;
            this.labelPort.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.labelPort.Location = new System.Drawing.Point(12, 86);
            this.labelPort.Name = "labelPort";
            this.labelPort.Size = new System.Drawing.Size(48, 18);
            this.labelPort.TabIndex = 1;
            this.labelPort.Text = "Порт";
            // 
            // labelAddress
            // 
            this.labelAddress.AutoSize = true;
            this.labelAddress.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.labelAddress.Location = new System.Drawing.Point(12, 52);
            this.labelAddress.Name = "labelAddress";
            this.labelAddress.Size = new System.Drawing.Size(58, 18);
            this.labelAddress.TabIndex = 2;
            this.labelAddress.Text = "Адрес";
            // 
            // nUD_Addr
            // 
            this.nUD_Addr.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.nUD_Addr.Location = new System.Drawing.Point(137, 48);
            this.nUD_Addr.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.nUD_Addr.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nUD_Addr.Name = "nUD_Addr";
            this.nUD_Addr.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.nUD_Addr.Size = new System.Drawing.Size(45, 24);
            this.nUD_Addr.TabIndex = 4;
            this.nUD_Addr.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nUD_Addr.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // labelSpeed
            // 
            this.labelSpeed.AutoSize = true;
            this.labelSpeed.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.labelSpeed.Location = new System.Drawing.Point(12, 113);
            this.labelSpeed.Name = "labelSpeed";
            this.labelSpeed.Size = new System.Drawing.Size(88, 18);
            this.labelSpeed.TabIndex = 5;
            this.labelSpeed.Text = "Скорость";
            // 
            // cbSpeed
            // 
            this.cbSpeed.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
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
            this.cbSpeed.Location = new System.Drawing.Point(137, 110);
            this.cbSpeed.Name = "cbSpeed";
            this.cbSpeed.Size = new System.Drawing.Size(101, 26);
            this.cbSpeed.TabIndex = 6;
            // 
            // bt_OK
            // 
            this.bt_OK.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.bt_OK.Location = new System.Drawing.Point(116, 332);
            this.bt_OK.Name = "bt_OK";
            this.bt_OK.Size = new System.Drawing.Size(106, 29);
            this.bt_OK.TabIndex = 11;
            this.bt_OK.Text = "Сохранить";
            this.bt_OK.UseVisualStyleBackColor = true;
            this.bt_OK.Click += new System.EventHandler(this.bt_OK_Click);
            // 
            // labelIP
            // 
            this.labelIP.AutoSize = true;
            this.labelIP.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.labelIP.Location = new System.Drawing.Point(12, 146);
            this.labelIP.Name = "labelIP";
            this.labelIP.Size = new System.Drawing.Size(88, 18);
            this.labelIP.TabIndex = 14;
            this.labelIP.Text = "IP-адрес";
            // 
            // tbB1
            // 
            this.tbB1.Enabled = false;
            this.tbB1.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.tbB1.Location = new System.Drawing.Point(137, 142);
            this.tbB1.Name = "tbB1";
            this.tbB1.Size = new System.Drawing.Size(36, 26);
            this.tbB1.TabIndex = 17;
            this.tbB1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tbB1.TextChanged += new System.EventHandler(this.tbB1_TextChanged);
            this.tbB1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbB1_KeyPress);
            // 
            // tbB2
            // 
            this.tbB2.Enabled = false;
            this.tbB2.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.tbB2.Location = new System.Drawing.Point(186, 142);
            this.tbB2.Name = "tbB2";
            this.tbB2.Size = new System.Drawing.Size(36, 26);
            this.tbB2.TabIndex = 18;
            this.tbB2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tbB2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbB1_KeyPress);
            // 
            // tbB3
            // 
            this.tbB3.Enabled = false;
            this.tbB3.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.tbB3.Location = new System.Drawing.Point(233, 142);
            this.tbB3.Name = "tbB3";
            this.tbB3.Size = new System.Drawing.Size(36, 26);
            this.tbB3.TabIndex = 19;
            this.tbB3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tbB3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbB1_KeyPress);
            // 
            // tbB4
            // 
            this.tbB4.Enabled = false;
            this.tbB4.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.tbB4.Location = new System.Drawing.Point(280, 142);
            this.tbB4.Name = "tbB4";
            this.tbB4.Size = new System.Drawing.Size(36, 26);
            this.tbB4.TabIndex = 20;
            this.tbB4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tbB4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbB1_KeyPress);
            // 
            // L_TCP_ON
            // 
            this.L_TCP_ON.AutoSize = true;
            this.L_TCP_ON.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.L_TCP_ON.Location = new System.Drawing.Point(12, 178);
            this.L_TCP_ON.Name = "L_TCP_ON";
            this.L_TCP_ON.Size = new System.Drawing.Size(88, 18);
            this.L_TCP_ON.TabIndex = 21;
            this.L_TCP_ON.Text = "Вкл. TCP";
            // 
            // chb_TCP_ON
            // 
            this.chb_TCP_ON.AutoSize = true;
            this.chb_TCP_ON.Enabled = false;
            this.chb_TCP_ON.Location = new System.Drawing.Point(244, 180);
            this.chb_TCP_ON.Name = "chb_TCP_ON";
            this.chb_TCP_ON.Size = new System.Drawing.Size(15, 14);
            this.chb_TCP_ON.TabIndex = 22;
            this.chb_TCP_ON.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.label1.Location = new System.Drawing.Point(171, 146);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(18, 18);
            this.label1.TabIndex = 23;
            this.label1.Text = "-";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.label2.Location = new System.Drawing.Point(219, 146);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(18, 18);
            this.label2.TabIndex = 24;
            this.label2.Text = "-";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.label3.Location = new System.Drawing.Point(266, 146);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(18, 18);
            this.label3.TabIndex = 25;
            this.label3.Text = "-";
            // 
            // ControllersComboBox
            // 
            this.ControllersComboBox.DisplayMember = "Controllers";
            this.ControllersComboBox.Enabled = false;
            this.ControllersComboBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.ControllersComboBox.FormattingEnabled = true;
            this.ControllersComboBox.Items.AddRange(new object[] {
            "ET-02",
            "ET-13",
            "ET-XX"});
            this.ControllersComboBox.Location = new System.Drawing.Point(137, 14);
            this.ControllersComboBox.Name = "ControllersComboBox";
            this.ControllersComboBox.Size = new System.Drawing.Size(101, 28);
            this.ControllersComboBox.TabIndex = 27;
            this.ControllersComboBox.ValueMember = "Controllers";
            this.ControllersComboBox.SelectedValueChanged += new System.EventHandler(this.ControllersComboBox_SelectedValueChanged);
            // 
            // chBWriteText
            // 
            this.chBWriteText.AutoSize = true;
            this.chBWriteText.Location = new System.Drawing.Point(244, 208);
            this.chBWriteText.Name = "chBWriteText";
            this.chBWriteText.Size = new System.Drawing.Size(15, 14);
            this.chBWriteText.TabIndex = 29;
            this.chBWriteText.UseVisualStyleBackColor = true;
            // 
            // lWriteText
            // 
            this.lWriteText.AutoSize = true;
            this.lWriteText.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lWriteText.Location = new System.Drawing.Point(12, 206);
            this.lWriteText.Name = "lWriteText";
            this.lWriteText.Size = new System.Drawing.Size(108, 18);
            this.lWriteText.TabIndex = 28;
            this.lWriteText.Text = "Зап. текст";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.label6.Location = new System.Drawing.Point(12, 19);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(108, 18);
            this.label6.TabIndex = 30;
            this.label6.Text = "Контроллер";
            // 
            // chB_UnisendEnable
            // 
            this.chB_UnisendEnable.AutoSize = true;
            this.chB_UnisendEnable.Enabled = false;
            this.chB_UnisendEnable.Location = new System.Drawing.Point(244, 235);
            this.chB_UnisendEnable.Name = "chB_UnisendEnable";
            this.chB_UnisendEnable.Size = new System.Drawing.Size(15, 14);
            this.chB_UnisendEnable.TabIndex = 32;
            this.chB_UnisendEnable.UseVisualStyleBackColor = true;
            // 
            // L_US
            // 
            this.L_US.AutoSize = true;
            this.L_US.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.L_US.Location = new System.Drawing.Point(12, 233);
            this.L_US.Name = "L_US";
            this.L_US.Size = new System.Drawing.Size(188, 18);
            this.L_US.TabIndex = 31;
            this.L_US.Text = "Вкл. UnisendModbus";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.label4.Location = new System.Drawing.Point(12, 268);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(178, 18);
            this.label4.TabIndex = 34;
            this.label4.Text = "Период опроса, мс";
            // 
            // nUD_Exchange_period_reg
            // 
            this.nUD_Exchange_period_reg.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.nUD_Exchange_period_reg.Increment = new decimal(new int[] { 50, 0, 0, 0 });
            this.nUD_Exchange_period_reg.Location = new System.Drawing.Point(244, 264);
            this.nUD_Exchange_period_reg.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nUD_Exchange_period_reg.Minimum = new decimal(new int[] { 250, 0, 0, 0 });
            this.nUD_Exchange_period_reg.Name = "nUD_Exchange_period_reg";
            this.nUD_Exchange_period_reg.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.nUD_Exchange_period_reg.Size = new System.Drawing.Size(63, 24);
            this.nUD_Exchange_period_reg.TabIndex = 35;
            this.nUD_Exchange_period_reg.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nUD_Exchange_period_reg.Value = new decimal(new int[] { 250, 0, 0, 0 });
            // 
            // L_Processor_Type
            // 
            this.L_Processor_Type.AutoSize = true;
            this.L_Processor_Type.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.L_Processor_Type.Location = new System.Drawing.Point(12, 303);
            this.L_Processor_Type.Name = "L_Processor_Type";
            this.L_Processor_Type.Size = new System.Drawing.Size(98, 18);
            this.L_Processor_Type.TabIndex = 36;
            this.L_Processor_Type.Text = "Процессор";
            // 
            // cb_PT
            // 
            this.cb_PT.DisplayMember = "Controllers";
            this.cb_PT.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.cb_PT.FormattingEnabled = true;
            this.cb_PT.Items.AddRange(new object[] {
            "TICM4",
            "GDCM4"});
            this.cb_PT.Location = new System.Drawing.Point(137, 297);
            this.cb_PT.Name = "cb_PT";
            this.cb_PT.Size = new System.Drawing.Size(101, 26);
            this.cb_PT.TabIndex = 37;
            this.cb_PT.ValueMember = "Controllers";
            // 
            // CONSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(319, 371);
            this.Controls.Add(this.cb_PT);
            this.Controls.Add(this.L_Processor_Type);
            this.Controls.Add(this.nUD_Exchange_period_reg);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.chB_UnisendEnable);
            this.Controls.Add(this.L_US);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.chBWriteText);
            this.Controls.Add(this.lWriteText);
            this.Controls.Add(this.ControllersComboBox);
            this.Controls.Add(this.chb_TCP_ON);
            this.Controls.Add(this.L_TCP_ON);
            this.Controls.Add(this.tbB4);
            this.Controls.Add(this.tbB3);
            this.Controls.Add(this.tbB2);
            this.Controls.Add(this.tbB1);
            this.Controls.Add(this.labelIP);
            this.Controls.Add(this.bt_OK);
            this.Controls.Add(this.cbSpeed);
            this.Controls.Add(this.labelSpeed);
            this.Controls.Add(this.nUD_Addr);
            this.Controls.Add(this.labelAddress);
            this.Controls.Add(this.labelPort);
            this.Controls.Add(this.cbPorts);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.DockAreas = ((WeifenLuo.WinFormsUI.Docking.DockAreas)(((WeifenLuo.WinFormsUI.Docking.DockAreas.Float | WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft)
            | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CONSettings";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockLeftAutoHide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.TabText = "Настройки соединения";
            this.Text = "Настройки соединения";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.CONSettings_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nUD_Addr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nUD_Exchange_period_reg)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ComboBox cbPorts;
        private System.Windows.Forms.Label labelPort;
        private System.Windows.Forms.Label labelAddress;
        private System.Windows.Forms.NumericUpDown nUD_Addr;
        private System.Windows.Forms.Label labelSpeed;
        private System.Windows.Forms.ComboBox cbSpeed;
        private System.Windows.Forms.Button bt_OK;
        private System.Windows.Forms.Label labelIP;
        private System.Windows.Forms.TextBox tbB1;
        private System.Windows.Forms.TextBox tbB2;
        private System.Windows.Forms.TextBox tbB3;
        private System.Windows.Forms.TextBox tbB4;
        private System.Windows.Forms.Label L_TCP_ON;
        private System.Windows.Forms.CheckBox chb_TCP_ON;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        public System.Windows.Forms.ComboBox ControllersComboBox;
        private System.Windows.Forms.CheckBox chBWriteText;
        private System.Windows.Forms.Label lWriteText;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox chB_UnisendEnable;
        private System.Windows.Forms.Label L_US;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown nUD_Exchange_period_reg;
        private System.Windows.Forms.Label L_Processor_Type;
        public System.Windows.Forms.ComboBox cb_PT;
    }
}
