namespace Calbedor.Net.Forms
{
    partial class XlsxTypeSelector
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
            lblPrompt = new System.Windows.Forms.Label();
            rbET02 = new System.Windows.Forms.RadioButton();
            rbET08 = new System.Windows.Forms.RadioButton();
            rbET13 = new System.Windows.Forms.RadioButton();
            rbSinaps = new System.Windows.Forms.RadioButton();
            btnOK = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // lblPrompt
            // 
            lblPrompt.AutoSize = true;
            lblPrompt.Location = new System.Drawing.Point(12, 12);
            lblPrompt.Name = "lblPrompt";
            lblPrompt.TabIndex = 0;
            lblPrompt.Text = "Тип устройства для импорта:";
            // 
            // rbET02
            // 
            rbET02.AutoSize = true;
            rbET02.Enabled = false;
            rbET02.Location = new System.Drawing.Point(24, 38);
            rbET02.Name = "rbET02";
            rbET02.TabIndex = 1;
            rbET02.Text = "ET-02";
            rbET02.UseVisualStyleBackColor = true;
            // 
            // rbET08
            // 
            rbET08.AutoSize = true;
            rbET08.Enabled = false;
            rbET08.Location = new System.Drawing.Point(24, 64);
            rbET08.Name = "rbET08";
            rbET08.TabIndex = 2;
            rbET08.Text = "ET-08";
            rbET08.UseVisualStyleBackColor = true;
            // 
            // rbET13
            // 
            rbET13.AutoSize = true;
            rbET13.Enabled = false;
            rbET13.Location = new System.Drawing.Point(24, 90);
            rbET13.Name = "rbET13";
            rbET13.TabIndex = 3;
            rbET13.Text = "ET-13";
            rbET13.UseVisualStyleBackColor = true;
            // 
            // rbSinaps
            // 
            rbSinaps.AutoSize = true;
            rbSinaps.Enabled = false;
            rbSinaps.Location = new System.Drawing.Point(24, 116);
            rbSinaps.Name = "rbSinaps";
            rbSinaps.TabIndex = 4;
            rbSinaps.Text = "Sinaps";
            rbSinaps.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(60, 148);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(90, 27);
            btnOK.TabIndex = 5;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(156, 148);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(90, 27);
            btnCancel.TabIndex = 6;
            btnCancel.Text = "Отмена";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // XlsxTypeSelector
            // 
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(258, 187);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Импорт xlsx";
            Controls.Add(lblPrompt);
            Controls.Add(rbET02);
            Controls.Add(rbET08);
            Controls.Add(rbET13);
            Controls.Add(rbSinaps);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            Name = "XlsxTypeSelector";
            ResumeLayout(false);
            PerformLayout();
        }

        private System.Windows.Forms.Label lblPrompt;
        private System.Windows.Forms.RadioButton rbET02;
        private System.Windows.Forms.RadioButton rbET08;
        private System.Windows.Forms.RadioButton rbET13;
        private System.Windows.Forms.RadioButton rbSinaps;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
