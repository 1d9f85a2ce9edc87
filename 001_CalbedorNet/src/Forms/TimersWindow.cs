/*
 * Shows a timers grid, filled by other code through the public TimersGrid field, in a window that
 * docks auto-hidden on the left. Row headers get a drawn 1-based number, and the columns are made
 * unsortable when the window loads.
 */
using Calbedor.Net.Forms.Dock;
using WeifenLuo.WinFormsUI.Docking;

namespace Calbedor.Net.Forms
{
    public class TimersWindow : ToolWindow
    {
        public MainForm Parent_form;
        private System.ComponentModel.IContainer components;
        public DataGridView TimersGrid;

        public TimersWindow()
        {
            InitializeComponent();
            TimersGrid.RowPostPaint += TimersGrid_RowPostPaint;
        }

        /// <summary>
        /// Row index 0 draws "1" centred in a header box as wide as RowHeadersWidth.
        /// </summary>
        private void TimersGrid_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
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

        /// <summary>
        /// Called by the Load handler wired in InitializeComponent, so it runs once. Columns added
        /// after the first load keep their default sort mode.
        /// </summary>
        private void TimersWindow_Load(object sender, EventArgs e)
        {
            foreach (DataGridViewColumn column in TimersGrid.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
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
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(TimersWindow));
            TimersGrid = new DataGridView();
            ((System.ComponentModel.ISupportInitialize)TimersGrid).BeginInit();
            SuspendLayout();

            TimersGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            TimersGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            TimersGrid.Dock = DockStyle.Fill;
            TimersGrid.Location = new Point(0, 0);
            TimersGrid.Margin = new Padding(2);
            TimersGrid.Name = "TimersGrid";
            TimersGrid.RowHeadersWidth = 62;
            TimersGrid.RowTemplate.Height = 28;
            TimersGrid.Size = new Size(319, 284);
            TimersGrid.TabIndex = 1;

            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(319, 284);
            Controls.Add(TimersGrid);
            DockAreas = DockAreas.Float | DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "TimersWindow";
            ShowHint = DockState.DockLeftAutoHide;
            StartPosition = FormStartPosition.CenterParent;
            TabText = "Таймеры";
            Text = "Таймеры";
            TopMost = true;
            Load += TimersWindow_Load;
            ((System.ComponentModel.ISupportInitialize)TimersGrid).EndInit();
            ResumeLayout(false);
        }
    }
}
