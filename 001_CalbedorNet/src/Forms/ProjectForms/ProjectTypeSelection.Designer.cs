namespace Calbedor.Net.Forms.ProjectForms
{
    partial class ProjectTypeSelection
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
            rbSingleFile = new System.Windows.Forms.RadioButton();
            rbMultifile = new System.Windows.Forms.RadioButton();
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
            lblPrompt.Text = "Выберите тип нового проекта:";
            // 
            // rbSingleFile
            // 
            rbSingleFile.AutoSize = true;
            rbSingleFile.Checked = true;
            rbSingleFile.Location = new System.Drawing.Point(24, 40);
            rbSingleFile.Name = "rbSingleFile";
            rbSingleFile.TabIndex = 1;
            rbSingleFile.Text = "Однофайловый (файлы хранятся внутри файла проекта)";
            rbSingleFile.UseVisualStyleBackColor = true;
            // 
            // rbMultifile
            // 
            rbMultifile.AutoSize = true;
            rbMultifile.Location = new System.Drawing.Point(24, 68);
            rbMultifile.Name = "rbMultifile";
            rbMultifile.TabIndex = 2;
            rbMultifile.Text = "Многофайловый (файлы хранятся в папке проекта)";
            rbMultifile.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(186, 108);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(90, 27);
            btnOK.TabIndex = 3;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(282, 108);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(90, 27);
            btnCancel.TabIndex = 4;
            btnCancel.Text = "Отмена";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // ProjectTypeSelection
            // 
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(384, 147);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Тип проекта";
            Controls.Add(lblPrompt);
            Controls.Add(rbSingleFile);
            Controls.Add(rbMultifile);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            Name = "ProjectTypeSelection";
            ResumeLayout(false);
            PerformLayout();
        }

        private System.Windows.Forms.Label lblPrompt;
        private System.Windows.Forms.RadioButton rbSingleFile;
        private System.Windows.Forms.RadioButton rbMultifile;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
