/*
 * Shows the global variables from Namespace.GetGlobalVariables in a read-only grid inside a
 * dockable tool window, sorted by address. The constructor builds the grid and fills it once.
 * FillNames can be called again later to rebuild every row, and it wraps the grid update in
 * InvokeIfRequired.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Calbedor.Net.Classes.Compilers;
using Calbedor.Net.Classes.Utils;
using WeifenLuo.WinFormsUI.Docking;

namespace Calbedor.Net.Forms
{
    // The map of the program's global variables (from the last compilation): name, primitive, type, modifier, address, definition.
    public class VariableMap : Dock.ToolWindow
    {
        private IContainer components;
        private DataGridView dgvVariables;

        public VariableMap()
        {
            this.InitializeComponent();
            this.FillNames();
        }

        /// <summary>Заполнить карту глобальными переменными последней компиляции</summary>
        public void FillNames()
        {
            // A refresh that arrives after the window is disposed does nothing.
            if (this.IsDisposed)
                return;
            List<GlobalVariable> variables = Namespace.GetGlobalVariables().OrderBy(x => x.Address).ToList();
            this.InvokeIfRequired(() =>
            {
                // Rows are cleared first, so each call replaces the grid rather than appending to
                // it.
                this.dgvVariables.Rows.Clear();
                foreach (GlobalVariable v in variables)
                {
                    this.dgvVariables.Rows.Add(v.Name, v.LiteralName, v.Type, v.Modifiers, v.Address,
                        v.DefinitionFilePath == null ? "" : v.DefinitionFilePath + ":" + v.DefinitionFileLine, v.Description);
                }
            });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.dgvVariables = new DataGridView();
            ((ISupportInitialize)this.dgvVariables).BeginInit();
            this.SuspendLayout();
            this.dgvVariables.AllowUserToAddRows = false;
            this.dgvVariables.AllowUserToDeleteRows = false;
            this.dgvVariables.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvVariables.ColumnCount = 7;
            string[] headers = { "Имя", "Переменная", "Тип", "Модификатор", "Адрес", "Определение", "Описание" };
            for (int i = 0; i < headers.Length; i++)
                this.dgvVariables.Columns[i].HeaderText = headers[i];
            this.dgvVariables.Dock = DockStyle.Fill;
            this.dgvVariables.Name = "dgvVariables";
            this.dgvVariables.ReadOnly = true;
            this.dgvVariables.RowHeadersVisible = false;
            this.dgvVariables.TabIndex = 0;
            this.ClientSize = new Size(800, 400);
            this.Controls.Add(this.dgvVariables);
            this.DockAreas = DockAreas.Float | DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom | DockAreas.Document;
            this.Name = nameof(VariableMap);
            this.ShowHint = DockState.Document;
            this.TabText = "Карта переменных";
            this.Text = "Карта переменных";
            ((ISupportInitialize)this.dgvVariables).EndInit();
            this.ResumeLayout(false);
        }
    }
}
