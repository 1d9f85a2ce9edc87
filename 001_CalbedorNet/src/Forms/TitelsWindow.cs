/*
 * Builds a dockable tool window with five captioned, editable grids: main-screen captions, channel
 * names, control buttons, parameter names and lamps. The grids are public so other code can fill
 * and read them.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Calbedor.Net.Forms
{
    public class TitelsWindow : Dock.ToolWindow
    {
        public MainForm Parent_form;
        private IContainer components;
        public DataGridView dgvFixedParams;
        private Label label12;
        private Label label11;
        public DataGridView dgvChannels;
        public DataGridView dgvButtons;
        private Label label10;
        public DataGridView dgvParams;
        private Label label9;
        private Label label8;
        public DataGridView dgvLamps;

        public TitelsWindow()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// HideOnClose hides the window when it is closed, so the same instance and its grid
        /// contents can be shown again.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Calbedor.Net.Forms.TitelsWindow));
            this.dgvFixedParams = new DataGridView();
            this.label12 = new Label();
            this.label11 = new Label();
            this.dgvChannels = new DataGridView();
            this.dgvButtons = new DataGridView();
            this.label10 = new Label();
            this.dgvParams = new DataGridView();
            this.label9 = new Label();
            this.label8 = new Label();
            this.dgvLamps = new DataGridView();
            ((ISupportInitialize)this.dgvFixedParams).BeginInit();
            ((ISupportInitialize)this.dgvChannels).BeginInit();
            ((ISupportInitialize)this.dgvButtons).BeginInit();
            ((ISupportInitialize)this.dgvParams).BeginInit();
            ((ISupportInitialize)this.dgvLamps).BeginInit();
            this.SuspendLayout();
            this.dgvFixedParams.AllowUserToOrderColumns = true;
            this.dgvFixedParams.Location = new Point(19, 25);
            this.dgvFixedParams.Name = "dgvFixedParams";
            this.dgvFixedParams.ScrollBars = ScrollBars.Vertical;
            this.dgvFixedParams.Size = new Size(314, 264);
            this.dgvFixedParams.TabIndex = 19;
            this.label12.AutoSize = true;
            this.label12.Location = new Point(16, 4);
            this.label12.Name = "label12";
            this.label12.Size = new Size(139, 13);
            this.label12.TabIndex = 18;
            this.label12.Text = "Надписи главного экрана";
            this.label11.AutoSize = true;
            this.label11.Location = new Point(336, 4);
            this.label11.Name = "label11";
            this.label11.Size = new Size(86, 13);
            this.label11.TabIndex = 17;
            this.label11.Text = "Имена каналов";
            this.dgvChannels.AllowUserToOrderColumns = true;
            this.dgvChannels.Location = new Point(339, 25);
            this.dgvChannels.Name = "dgvChannels";
            this.dgvChannels.ScrollBars = ScrollBars.Vertical;
            this.dgvChannels.Size = new Size(300, 264);
            this.dgvChannels.TabIndex = 16;
            this.dgvButtons.AllowUserToOrderColumns = true;
            this.dgvButtons.Location = new Point(19, 313);
            this.dgvButtons.Name = "dgvButtons";
            this.dgvButtons.ScrollBars = ScrollBars.Vertical;
            this.dgvButtons.Size = new Size(620, 273);
            this.dgvButtons.TabIndex = 15;
            this.label10.AutoSize = true;
            this.label10.Location = new Point(16, 292);
            this.label10.Name = "label10";
            this.label10.Size = new Size(119, 13);
            this.label10.TabIndex = 14;
            this.label10.Text = "Управляющие кнопки";
            this.dgvParams.AllowUserToOrderColumns = true;
            this.dgvParams.Location = new Point(645, 25);
            this.dgvParams.Name = "dgvParams";
            this.dgvParams.ScrollBars = ScrollBars.Vertical;
            this.dgvParams.Size = new Size(460, 264);
            this.dgvParams.TabIndex = 13;
            this.label9.AutoSize = true;
            this.label9.Location = new Point(642, 4);
            this.label9.Name = "label9";
            this.label9.Size = new Size(121, 13);
            this.label9.TabIndex = 12;
            this.label9.Text = "Названия параметров";
            this.label8.AutoSize = true;
            this.label8.Location = new Point(642, 292);
            this.label8.Name = "label8";
            this.label8.Size = new Size(58, 13);
            this.label8.TabIndex = 11;
            this.label8.Text = "Лампочки";
            this.dgvLamps.AllowUserToOrderColumns = true;
            this.dgvLamps.Location = new Point(645, 313);
            this.dgvLamps.Name = "dgvLamps";
            this.dgvLamps.ScrollBars = ScrollBars.Vertical;
            this.dgvLamps.Size = new Size(460, 273);
            this.dgvLamps.TabIndex = 10;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1128, 599);
            this.Controls.Add((Control)this.dgvFixedParams);
            this.Controls.Add((Control)this.label12);
            this.Controls.Add((Control)this.label11);
            this.Controls.Add((Control)this.dgvChannels);
            this.Controls.Add((Control)this.dgvButtons);
            this.Controls.Add((Control)this.label10);
            this.Controls.Add((Control)this.dgvParams);
            this.Controls.Add((Control)this.label9);
            this.Controls.Add((Control)this.label8);
            this.Controls.Add((Control)this.dgvLamps);
            this.DockAreas = WeifenLuo.WinFormsUI.Docking.DockAreas.Float | WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight | WeifenLuo.WinFormsUI.Docking.DockAreas.DockTop | WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom;
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.HideOnClose = true;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = nameof(TitelsWindow);
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockLeftAutoHide;
            this.StartPosition = FormStartPosition.CenterParent;
            this.TabText = "Надписи";
            this.Text = "Надписи";
            this.TopMost = true;
            ((ISupportInitialize)this.dgvFixedParams).EndInit();
            ((ISupportInitialize)this.dgvChannels).EndInit();
            ((ISupportInitialize)this.dgvButtons).EndInit();
            ((ISupportInitialize)this.dgvParams).EndInit();
            ((ISupportInitialize)this.dgvLamps).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
