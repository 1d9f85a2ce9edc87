/*
 * Lays out two grids side by side in a split container, messages on the left and statuses on the
 * right. Nothing here fills them, so both grids are populated through the public fields.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace Calbedor.Net.Forms
{
    public class MessagesWindow : Dock.ToolWindow
    {
        public MainForm Parent_form;
        private IContainer components;
        public DataGridView dgvMessages;
        public DataGridView dgvStatuses;
        private SplitContainer splitContainer1;

        public MessagesWindow()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.splitContainer1 = new SplitContainer();
            this.dgvMessages = new DataGridView();
            this.dgvStatuses = new DataGridView();
            ((ISupportInitialize)this.dgvMessages).BeginInit();
            ((ISupportInitialize)this.dgvStatuses).BeginInit();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.dgvMessages);
            this.splitContainer1.Panel2.Controls.Add(this.dgvStatuses);
            this.dgvMessages.AllowUserToOrderColumns = true;
            this.dgvMessages.Dock = DockStyle.Fill;
            this.dgvMessages.Name = "dgvMessages";
            this.dgvMessages.ScrollBars = ScrollBars.Vertical;
            this.dgvMessages.TabIndex = 0;
            this.dgvStatuses.AllowUserToOrderColumns = true;
            this.dgvStatuses.Dock = DockStyle.Fill;
            this.dgvStatuses.Name = "dgvStatuses";
            this.dgvStatuses.ScrollBars = ScrollBars.Vertical;
            this.dgvStatuses.TabIndex = 1;
            this.ClientSize = new Size(660, 320);
            this.Controls.Add(this.splitContainer1);
            this.DockAreas = DockAreas.Float | DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom | DockAreas.Document;
            this.HideOnClose = true;
            this.Name = nameof(MessagesWindow);
            this.ShowHint = DockState.Document;
            this.TabText = "Сообщения и статусы";
            this.Text = "Сообщения и статусы";
            ((ISupportInitialize)this.dgvMessages).EndInit();
            ((ISupportInitialize)this.dgvStatuses).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
