namespace Calbedor.Net.Forms
{
    partial class SyntaxHighlighterSettings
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
            lbStyles = new System.Windows.Forms.ListBox();
            btnColor = new System.Windows.Forms.Button();
            colorDialog1 = new System.Windows.Forms.ColorDialog();
            btnOK = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // lbStyles
            // 
            lbStyles.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            lbStyles.IntegralHeight = false;
            lbStyles.ItemHeight = 22;
            lbStyles.Location = new System.Drawing.Point(12, 12);
            lbStyles.Name = "lbStyles";
            lbStyles.Size = new System.Drawing.Size(300, 290);
            lbStyles.TabIndex = 0;
            lbStyles.DrawItem += lbStyles_DrawItem;
            lbStyles.DoubleClick += btnColor_Click;
            // 
            // btnColor
            // 
            btnColor.Location = new System.Drawing.Point(324, 12);
            btnColor.Name = "btnColor";
            btnColor.Size = new System.Drawing.Size(110, 27);
            btnColor.TabIndex = 1;
            btnColor.Text = "Цвет...";
            btnColor.UseVisualStyleBackColor = true;
            btnColor.Click += btnColor_Click;
            // 
            // colorDialog1
            // 
            colorDialog1.FullOpen = true;
            // 
            // btnOK
            // 
            btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(150, 314);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(90, 27);
            btnOK.TabIndex = 2;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(246, 314);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(90, 27);
            btnCancel.TabIndex = 3;
            btnCancel.Text = "Отмена";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // SyntaxHighlighterSettings
            // 
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(446, 353);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Цветовая схема";
            Controls.Add(lbStyles);
            Controls.Add(btnColor);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            Name = "SyntaxHighlighterSettings";
            ResumeLayout(false);
            PerformLayout();
        }

        private System.Windows.Forms.ListBox lbStyles;
        private System.Windows.Forms.Button btnColor;
        private System.Windows.Forms.ColorDialog colorDialog1;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
