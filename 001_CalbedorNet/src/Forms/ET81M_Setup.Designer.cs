namespace Calbedor.Net.Forms
{
    partial class ET81M_Setup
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

        private System.Windows.Forms.CheckBox[] Bits(System.Windows.Forms.GroupBox group, bool enabled)
        {
            var boxes = new System.Windows.Forms.CheckBox[16];
            for (int i = 0; i < boxes.Length; i++)
            {
                boxes[i] = new System.Windows.Forms.CheckBox();
                boxes[i].AutoSize = true;
                boxes[i].Enabled = enabled;
                boxes[i].Location = new System.Drawing.Point(10 + (i % 8) * 50, 22 + (i / 8) * 26);
                boxes[i].Text = (i + 1).ToString();
                group.Controls.Add(boxes[i]);
            }
            return boxes;
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.nUD_Address = new System.Windows.Forms.NumericUpDown();
            this.gbInputs = new System.Windows.Forms.GroupBox();
            this.gbOutputs = new System.Windows.Forms.GroupBox();
            this.Bt_Read = new System.Windows.Forms.Button();
            this.Bt_Write = new System.Windows.Forms.Button();
            this.Log_Window = new System.Windows.Forms.ListBox();
            ((System.ComponentModel.ISupportInitialize)(this.nUD_Address)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 14);
            this.label1.Name = "label1";
            this.label1.Text = "Адрес модуля";
            // 
            // nUD_Address
            // 
            this.nUD_Address.Location = new System.Drawing.Point(120, 12);
            this.nUD_Address.Maximum = new decimal(new int[] { 247, 0, 0, 0 });
            this.nUD_Address.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nUD_Address.Name = "nUD_Address";
            this.nUD_Address.Size = new System.Drawing.Size(60, 20);
            this.nUD_Address.TabIndex = 0;
            this.nUD_Address.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // gbInputs
            // 
            this.gbInputs.Location = new System.Drawing.Point(12, 42);
            this.gbInputs.Name = "gbInputs";
            this.gbInputs.Size = new System.Drawing.Size(420, 80);
            this.gbInputs.Text = "Входы";
            this.Inputs = this.Bits(this.gbInputs, false);
            // 
            // gbOutputs
            // 
            this.gbOutputs.Location = new System.Drawing.Point(12, 128);
            this.gbOutputs.Name = "gbOutputs";
            this.gbOutputs.Size = new System.Drawing.Size(420, 80);
            this.gbOutputs.Text = "Выходы";
            this.Outputs = this.Bits(this.gbOutputs, true);
            // 
            // Bt_Read
            // 
            this.Bt_Read.Location = new System.Drawing.Point(12, 216);
            this.Bt_Read.Name = "Bt_Read";
            this.Bt_Read.Size = new System.Drawing.Size(130, 26);
            this.Bt_Read.TabIndex = 1;
            this.Bt_Read.Text = "Прочитать";
            this.Bt_Read.Click += new System.EventHandler(this.Bt_Read_Click);
            // 
            // Bt_Write
            // 
            this.Bt_Write.Location = new System.Drawing.Point(150, 216);
            this.Bt_Write.Name = "Bt_Write";
            this.Bt_Write.Size = new System.Drawing.Size(130, 26);
            this.Bt_Write.TabIndex = 2;
            this.Bt_Write.Text = "Записать выходы";
            this.Bt_Write.Click += new System.EventHandler(this.Bt_Write_Click);
            // 
            // Log_Window
            // 
            this.Log_Window.Location = new System.Drawing.Point(12, 250);
            this.Log_Window.Name = "Log_Window";
            this.Log_Window.Size = new System.Drawing.Size(420, 108);
            this.Log_Window.TabIndex = 3;
            // 
            // ET81M_Setup
            // 
            this.ClientSize = new System.Drawing.Size(444, 368);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.nUD_Address);
            this.Controls.Add(this.gbInputs);
            this.Controls.Add(this.gbOutputs);
            this.Controls.Add(this.Bt_Read);
            this.Controls.Add(this.Bt_Write);
            this.Controls.Add(this.Log_Window);
            this.DockAreas = WeifenLuo.WinFormsUI.Docking.DockAreas.Float | WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight;
            this.Name = "ET81M_Setup";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.Float;
            this.TabText = "ET-81M";
            this.Text = "ET-81M";
            ((System.ComponentModel.ISupportInitialize)(this.nUD_Address)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown nUD_Address;
        private System.Windows.Forms.GroupBox gbInputs;
        private System.Windows.Forms.GroupBox gbOutputs;
        private System.Windows.Forms.CheckBox[] Inputs;
        private System.Windows.Forms.CheckBox[] Outputs;
        private System.Windows.Forms.Button Bt_Read;
        private System.Windows.Forms.Button Bt_Write;
        private System.Windows.Forms.ListBox Log_Window;
    }
}
