/*
 * A dock window whose only content is CountersGrid, which fills it. The window opens auto-hidden
 * on the left by default and hides instead of closing.
 */
using Calbedor.Net.Forms.Dock;
using WeifenLuo.WinFormsUI.Docking;

namespace Calbedor.Net.Forms
{
    public class CountersWindow : ToolWindow
    {
        public MainForm Parent_form;
        private System.ComponentModel.IContainer components;
        public DataGridView CountersGrid;

        public CountersWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// On load, every column present then becomes non-sortable, so header clicks never reorder
        /// the rows. Columns added later keep their own sort mode.
        /// </summary>
        private void CountersWindow_Load(object sender, EventArgs e)
        {
            foreach (DataGridViewColumn column in CountersGrid.Columns)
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
            CountersGrid = new DataGridView();
            ((System.ComponentModel.ISupportInitialize)CountersGrid).BeginInit();
            SuspendLayout();

            CountersGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            CountersGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            CountersGrid.Dock = DockStyle.Fill;
            CountersGrid.Name = "CountersGrid";
            CountersGrid.RowHeadersWidth = 62;
            CountersGrid.TabIndex = 1;

            ClientSize = new Size(400, 284);
            Controls.Add(CountersGrid);
            DockAreas = DockAreas.Float | DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom;
            HideOnClose = true;
            Name = "CountersWindow";
            ShowHint = DockState.DockLeftAutoHide;
            TabText = "Счётчики";
            Text = "Счётчики";
            Load += CountersWindow_Load;
            ((System.ComponentModel.ISupportInitialize)CountersGrid).EndInit();
            ResumeLayout(false);
        }
    }
}
