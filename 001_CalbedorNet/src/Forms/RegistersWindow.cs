/*
 * Builds a multi-column checked list with 60-pixel columns. CheckOnClick is off, so a single click
 * selects an item without ticking it. The window docks right by default and cannot become a
 * document tab.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace Calbedor.Net.Forms
{
    // The Calbedor register bits: MainForm fills the list with the register numbers and ticks those set in the controller.
    public class RegistersWindow : Dock.ToolWindow
    {
        public MainForm Parent_form;
        private IContainer components;
        public CheckedListBox CalbedorRegsChecksBox;

        public RegistersWindow()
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
            this.CalbedorRegsChecksBox = new CheckedListBox();
            this.SuspendLayout();
            this.CalbedorRegsChecksBox.CheckOnClick = false;
            this.CalbedorRegsChecksBox.Dock = DockStyle.Fill;
            this.CalbedorRegsChecksBox.MultiColumn = true;
            this.CalbedorRegsChecksBox.ColumnWidth = 60;
            this.CalbedorRegsChecksBox.Name = "CalbedorRegsChecksBox";
            this.CalbedorRegsChecksBox.TabIndex = 0;
            this.ClientSize = new Size(320, 400);
            this.Controls.Add(this.CalbedorRegsChecksBox);
            this.DockAreas = DockAreas.Float | DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom;
            this.HideOnClose = true;
            this.Name = nameof(RegistersWindow);
            this.ShowHint = DockState.DockRight;
            this.TabText = "Регистры";
            this.Text = "Регистры";
            this.ResumeLayout(false);
        }
    }
}
