/*
 * Builds its whole layout in code: a top strip of five labelled counters, four captioned grids
 * stacked in a single-column table, and a read-only text box at the bottom. The window fills none
 * of them; they are filled and read through the public fields.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace Calbedor.Net.Forms
{
    // The map of the legacy expansion modules: their counts and the grids of their inputs and outputs.
    public class ModulesMapWindow : Dock.ToolWindow
    {
        public MainForm Parent_form;
        private IContainer components;
        public DataGridView ET01Inputs;
        public DataGridView ET01Outputs;
        public DataGridView ET05Outputs;
        public DataGridView ET07Inputs;
        public NumericUpDown numericUpDown1;
        public NumericUpDown numericUpDown2;
        public NumericUpDown numericUpDown3;
        public NumericUpDown numericUpDown4;
        public NumericUpDown numericUpDown5;
        public TextBox textBox1;
        private FlowLayoutPanel countsPanel;
        private TableLayoutPanel gridsPanel;

        public ModulesMapWindow()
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
        /// Adds the caption and then the counter, so each label sits just left of its counter.
        /// Counters run from the default Minimum of 0 up to 64.
        /// </summary>
        private NumericUpDown AddCount(string caption, string name)
        {
            NumericUpDown count = new NumericUpDown() { Name = name, Maximum = 64, Width = 50 };
            this.countsPanel.Controls.Add(new Label() { Text = caption, AutoSize = true, Margin = new Padding(3, 6, 0, 0) });
            this.countsPanel.Controls.Add(count);
            return count;
        }

        /// <summary>
        /// Each grid takes two table rows: its caption goes in row 2*row and the grid in row
        /// 2*row+1, so row 3 uses rows 6 and 7. The eight rows fit exactly four grids.
        /// </summary>
        private DataGridView AddGrid(string caption, string name, int row)
        {
            DataGridView grid = new DataGridView() { Name = name, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Horizontal, AllowUserToAddRows = false };
            this.gridsPanel.Controls.Add(new Label() { Text = caption, AutoSize = true }, 0, row * 2);
            this.gridsPanel.Controls.Add(grid, 0, row * 2 + 1);
            return grid;
        }

        /// <summary>
        /// Caption rows size to their text, and grid rows take 25% each, so the four grids share
        /// the remaining height equally. The fill panel is added first because docking serves the
        /// last-added control first, letting the bottom box and top strip take their edges before
        /// the grids fill the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.countsPanel = new FlowLayoutPanel() { Dock = DockStyle.Top, Height = 32 };
            this.gridsPanel = new TableLayoutPanel() { Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 8 };
            this.SuspendLayout();
            this.numericUpDown1 = this.AddCount("ET-01", "numericUpDown1");
            this.numericUpDown2 = this.AddCount("ET-05", "numericUpDown2");
            this.numericUpDown3 = this.AddCount("ET-07", "numericUpDown3");
            this.numericUpDown4 = this.AddCount("ET-10", "numericUpDown4");
            this.numericUpDown5 = this.AddCount("ET-04", "numericUpDown5");
            for (int i = 0; i < 8; i++)
                this.gridsPanel.RowStyles.Add(i % 2 == 0 ? new RowStyle(SizeType.AutoSize) : new RowStyle(SizeType.Percent, 25F));
            this.ET01Inputs = this.AddGrid("Входы ET-01", "ET01Inputs", 0);
            this.ET01Outputs = this.AddGrid("Выходы ET-01", "ET01Outputs", 1);
            this.ET05Outputs = this.AddGrid("Выходы ET-05", "ET05Outputs", 2);
            this.ET07Inputs = this.AddGrid("Входы ET-07", "ET07Inputs", 3);
            this.textBox1 = new TextBox() { Name = "textBox1", Dock = DockStyle.Bottom, ReadOnly = true };
            this.ClientSize = new Size(700, 520);
            this.Controls.Add(this.gridsPanel);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.countsPanel);
            this.DockAreas = DockAreas.Float | DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom | DockAreas.Document;
            this.HideOnClose = true;
            this.Name = nameof(ModulesMapWindow);
            this.ShowHint = DockState.Document;
            this.TabText = "Карта модулей";
            this.Text = "Карта модулей";
            this.ResumeLayout(false);
        }
    }
}
