namespace Calbedor.Net.Forms
{
    partial class AutoCompleteForm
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
            lbItems = new System.Windows.Forms.ListBox();
            SuspendLayout();
            // 
            // lbItems
            // 
            lbItems.Dock = System.Windows.Forms.DockStyle.Fill;
            lbItems.IntegralHeight = false;
            lbItems.Location = new System.Drawing.Point(0, 0);
            lbItems.Name = "lbItems";
            lbItems.Size = new System.Drawing.Size(260, 160);
            lbItems.TabIndex = 0;
            lbItems.KeyDown += lbItems_KeyDown;
            lbItems.KeyPress += lbItems_KeyPress;
            lbItems.DoubleClick += lbItems_DoubleClick;
            // 
            // AutoCompleteForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(260, 160);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            Text = "AutoCompleteForm";
            TopMost = true;
            Controls.Add(lbItems);
            Name = "AutoCompleteForm";
            Deactivate += AutoCompleteForm_Deactivate;
            ResumeLayout(false);
            PerformLayout();
        }

        private System.Windows.Forms.ListBox lbItems;
    }
}
