namespace Calbedor.Net.Forms
{
    partial class ModbusAddressEdit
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
            lblAddress = new System.Windows.Forms.Label();
            numAddress = new System.Windows.Forms.NumericUpDown();
            btnOK = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)numAddress).BeginInit();
            SuspendLayout();
            // 
            // lblAddress
            // 
            lblAddress.AutoSize = true;
            lblAddress.Location = new System.Drawing.Point(12, 16);
            lblAddress.Name = "lblAddress";
            lblAddress.TabIndex = 0;
            lblAddress.Text = "Адрес Modbus:";
            // 
            // numAddress
            // 
            numAddress.Location = new System.Drawing.Point(120, 12);
            numAddress.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            numAddress.Name = "numAddress";
            numAddress.Size = new System.Drawing.Size(150, 23);
            numAddress.TabIndex = 1;
            // 
            // btnOK
            // 
            btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(88, 52);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(90, 27);
            btnOK.TabIndex = 2;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(184, 52);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(90, 27);
            btnCancel.TabIndex = 3;
            btnCancel.Text = "Отмена";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // ModbusAddressEdit
            // 
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(286, 91);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Адрес модуля";
            Controls.Add(lblAddress);
            Controls.Add(numAddress);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            Name = "ModbusAddressEdit";
            ((System.ComponentModel.ISupportInitialize)numAddress).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        private System.Windows.Forms.Label lblAddress;
        private System.Windows.Forms.NumericUpDown numAddress;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
