/*
 * Hosts a FastColoredTextBox and forwards its TextChanged events to the main form's handler, with
 * two flags gating the forwarding. While blocked is set, edits are dropped. When Loading_Project
 * is set, the next change clears both flags, forwards the whole text as the changed range and
 * leaves the text marked as saved. Changes that arrive before Program.MainForm is set go nowhere,
 * and both flags keep their values.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FastColoredTextBoxNS;
using Range = FastColoredTextBoxNS.Range;
using WeifenLuo.WinFormsUI.Docking;

namespace Calbedor.Net.Forms
{
    // The editor of the project's Calbedor text: MainForm works on CalbedorCodeTextBox, the window passes its changes to MainForm.
    public class CalbedorDoc : Dock.ToolWindow
    {
        private IContainer components;
        public FastColoredTextBox CalbedorCodeTextBox;

        /// <summary>Текст заменяется загружаемым проектом: следующее изменение - загрузка, а не правка</summary>
        public bool Loading_Project;

        /// <summary>Изменения текста не передаются главному окну (пока не придёт текст загружаемого проекта)</summary>
        public bool blocked;

        public CalbedorDoc()
        {
            this.InitializeComponent();
        }

        /// <summary>Участки текста, совпадающие с регулярным выражением</summary>
        public IEnumerable<Range> GetRanges(string regex)
        {
            return this.CalbedorCodeTextBox.Range.GetRanges(regex);
        }

        private void CalbedorCodeTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            MainForm mainForm = Program.MainForm;
            if (mainForm == null)
                return;
            if (this.Loading_Project)
            {
                this.Loading_Project = false;
                this.blocked = false;
                // The whole text range is passed instead of e's range, so the main form processes
                // everything that was loaded, not just the last edit.
                mainForm.CalbedorCodeTextBox_TextChanged(sender, new TextChangedEventArgs(this.CalbedorCodeTextBox.Range));
                // Set after the forward so that a load never counts as an unsaved edit, whatever
                // the handler did to the flag.
                mainForm.TextNotSaved = false;
                return;
            }
            if (!this.blocked)
                mainForm.CalbedorCodeTextBox_TextChanged(sender, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.CalbedorCodeTextBox = new FastColoredTextBox();
            ((ISupportInitialize)this.CalbedorCodeTextBox).BeginInit();
            this.SuspendLayout();
            this.CalbedorCodeTextBox.AutoScrollMinSize = new Size(27, 14);
            this.CalbedorCodeTextBox.BackBrush = null;
            this.CalbedorCodeTextBox.CharHeight = 14;
            this.CalbedorCodeTextBox.CharWidth = 8;
            this.CalbedorCodeTextBox.Cursor = Cursors.IBeam;
            this.CalbedorCodeTextBox.DisabledColor = Color.FromArgb(100, 180, 180, 180);
            this.CalbedorCodeTextBox.Dock = DockStyle.Fill;
            this.CalbedorCodeTextBox.Font = new Font("Courier New", 9.75F);
            this.CalbedorCodeTextBox.IsReplaceMode = false;
            this.CalbedorCodeTextBox.Name = "CalbedorCodeTextBox";
            this.CalbedorCodeTextBox.Paddings = new Padding(0);
            this.CalbedorCodeTextBox.SelectionColor = Color.FromArgb(60, 0, 0, 255);
            this.CalbedorCodeTextBox.ShowCaretWhenInactive = true;
            this.CalbedorCodeTextBox.TabIndex = 0;
            this.CalbedorCodeTextBox.Zoom = 100;
            this.CalbedorCodeTextBox.TextChanged += this.CalbedorCodeTextBox_TextChanged;
            this.ClientSize = new Size(800, 450);
            this.Controls.Add(this.CalbedorCodeTextBox);
            this.DockAreas = DockAreas.Float | DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom | DockAreas.Document;
            this.HideOnClose = true;
            this.Name = nameof(CalbedorDoc);
            this.ShowHint = DockState.Document;
            this.TabText = "Calbedor";
            this.Text = "Calbedor";
            ((ISupportInitialize)this.CalbedorCodeTextBox).EndInit();
            this.ResumeLayout(false);
        }
    }
}
