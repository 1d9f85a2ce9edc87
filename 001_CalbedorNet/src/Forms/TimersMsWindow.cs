/*
 * Shows a grid of millisecond timers, filled by other code through the public TimersMsGrid field.
 * The window docks auto-hidden on the left and hides instead of closing because HideOnClose is
 * set.
 */
using Calbedor.Net.Forms.Dock;
using WeifenLuo.WinFormsUI.Docking;

namespace Calbedor.Net.Forms
{
    public class TimersMsWindow : ToolWindow
    {
        public MainForm Parent_form;
        private System.ComponentModel.IContainer components;
        public DataGridView TimersMsGrid;

        public TimersMsWindow()
        {
            InitializeComponent();
            TimersMsGrid.RowPostPaint += TimersMsGrid_RowPostPaint;
        }

        /// <summary>
        /// After each row paints, draws its 1-based number centred across the row header, 62 pixels
        /// wide. For example, row index 0 shows "1".
        /// </summary>
        private void TimersMsGrid_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            var grid = sender as DataGridView;
            var rowIdx = (e.RowIndex + 1).ToString();

            var centerFormat = new StringFormat()
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center
            };

            var headerBounds = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, grid.RowHeadersWidth, e.RowBounds.Height);
            e.Graphics.DrawString(rowIdx, grid.Font, SystemBrushes.ControlText, headerBounds, centerFormat);
        }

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
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(TimersMsWindow));
            TimersMsGrid = new DataGridView();
            ((System.ComponentModel.ISupportInitialize)TimersMsGrid).BeginInit();
            SuspendLayout();

            TimersMsGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            TimersMsGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            TimersMsGrid.Dock = DockStyle.Fill;
            TimersMsGrid.Location = new Point(0, 0);
            TimersMsGrid.Margin = new Padding(2);
            TimersMsGrid.Name = "TimersMsGrid";
            TimersMsGrid.RowHeadersWidth = 62;
            TimersMsGrid.RowTemplate.Height = 28;
            TimersMsGrid.Size = new Size(319, 284);
            TimersMsGrid.TabIndex = 3;

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(319, 284);
            Controls.Add(TimersMsGrid);
            DockAreas = DockAreas.Float | DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom;
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            HideOnClose = true;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "TimersMsWindow";
            ShowHint = DockState.DockLeftAutoHide;
            StartPosition = FormStartPosition.CenterParent;
            TabText = "Таймеры, мс";
            Text = "Таймеры, мс";
            TopMost = true;
            ((System.ComponentModel.ISupportInitialize)TimersMsGrid).EndInit();
            ResumeLayout(false);
        }
    }
}
