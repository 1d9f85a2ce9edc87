/*
 * Fills a five-column list view (severity, code, message, file, line) from compiler errors, doing
 * the update on the UI thread through InvokeIfRequired. Each row keeps its CompilerError in Tag.
 * The double-click handler reads that Tag back and picks the main form's opener by the error's
 * location. The tab title carries the number of errors shown.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Calbedor.Net.Classes.Compilers;
using Calbedor.Net.Classes.Utils;
using WeifenLuo.WinFormsUI.Docking;

namespace Calbedor.Net.Forms
{
    // The errors of the last compilation; a double click opens the error's line in the Calbedor or Logic text or in the project's file.
    public class CompileErrorWindow : Dock.ToolWindow
    {
        public MainForm Parent_form;
        private IContainer components;
        private ListView lvErrors;

        public CompileErrorWindow()
        {
            this.InitializeComponent();
        }

        /// <summary>Показать ошибки (список копируется сразу: компилятор очищает его после вызова)</summary>
        public void DrawErrors(IReadOnlyList<CompilerError> errors)
        {
            List<CompilerError> list = errors.ToList();
            this.InvokeIfRequired(() =>
            {
                this.lvErrors.BeginUpdate();
                this.lvErrors.Items.Clear();
                foreach (CompilerError error in list)
                {
                    // Any severity other than Warning or Notification shows as an error. Because
                    // && binds tighter than ||, the file column shows the location name for every
                    // Calbedor error and for Logic errors whose path is "/"; all others show
                    // FilePath. A negative line leaves the line cell blank.
                    ListViewItem item = new ListViewItem(new[]
                    {
                        error.Severity switch
                        {
                            CompilerError.ErrorSeverity.Warning => "Предупреждение",
                            CompilerError.ErrorSeverity.Notification => "Сообщение",
                            _ => "Ошибка",
                        },
                        error.GetCode(),
                        error.Message,
                        error.Location == CompilerError.ErrorLocation.Calbedor || error.Location == CompilerError.ErrorLocation.Logic && error.FilePath == "/"
                            ? error.Location.ToString()
                            : error.FilePath,
                        error.Line >= 0 ? error.Line.ToString() : "",
                    })
                    { Tag = error };
                    this.lvErrors.Items.Add(item);
                }
                this.lvErrors.EndUpdate();
                // For example, three errors give "Ошибки компиляции (3)"; an empty list gives the
                // plain title.
                this.TabText = this.Text = list.Count > 0 ? $"Ошибки компиляции ({list.Count})" : "Ошибки компиляции";
            });
        }

        private void lvErrors_DoubleClick(object sender, EventArgs e)
        {
            // Rows without an error in Tag, and errors with a negative line (no position), are
            // ignored. Locations other than Calbedor, Logic and File do nothing.
            if (this.lvErrors.SelectedItems.Count == 0 || !(this.lvErrors.SelectedItems[0].Tag is CompilerError error) || error.Line < 0)
                return;
            // Falls back to Program.MainForm when Parent_form has not been set.
            MainForm mainForm = this.Parent_form ?? Program.MainForm;
            if (error.Location == CompilerError.ErrorLocation.Calbedor)
                mainForm.OpenCalbedorLine(error.Line);
            else if (error.Location == CompilerError.ErrorLocation.Logic || error.Location == CompilerError.ErrorLocation.File)
                mainForm.OpenLogicLine(error.Line, error.FilePath);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lvErrors = new ListView();
            this.SuspendLayout();
            this.lvErrors.Columns.Add("Тип", 110);
            this.lvErrors.Columns.Add("Код", 70);
            this.lvErrors.Columns.Add("Сообщение", 420);
            this.lvErrors.Columns.Add("Файл", 160);
            this.lvErrors.Columns.Add("Строка", 60);
            this.lvErrors.Dock = DockStyle.Fill;
            this.lvErrors.FullRowSelect = true;
            this.lvErrors.GridLines = true;
            this.lvErrors.HideSelection = false;
            this.lvErrors.MultiSelect = false;
            this.lvErrors.Name = "lvErrors";
            this.lvErrors.TabIndex = 0;
            this.lvErrors.View = View.Details;
            this.lvErrors.DoubleClick += this.lvErrors_DoubleClick;
            this.ClientSize = new Size(840, 200);
            this.Controls.Add(this.lvErrors);
            this.DockAreas = DockAreas.Float | DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom;
            this.HideOnClose = true;
            this.Name = nameof(CompileErrorWindow);
            this.ShowHint = DockState.DockBottom;
            this.TabText = "Ошибки компиляции";
            this.Text = "Ошибки компиляции";
            this.ResumeLayout(false);
        }
    }
}
