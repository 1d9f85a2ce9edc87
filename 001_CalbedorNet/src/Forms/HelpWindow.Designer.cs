using System;
using Aga.Controls.Tree;
using WeifenLuo.WinFormsUI.Docking;

namespace Calbedor.Net.Forms
{
    public class HelpWindow : Dock.ToolWindow
    {
        #region Windows Features.Designer generated code        
        public MainForm Parent_form;

        private System.ComponentModel.IContainer components;
        private TreeColumn treeColumnModule;
        private TreeColumn treeColumnUart;
        private TreeColumn treeColumnAddress;
        private TreeColumn treeColumnInputs;
        private TreeColumn treeColumnOutputs;
        private TreeColumn treeColumnRange;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeModule;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeRange;
        private Aga.Controls.Tree.NodeControls.NodeIntegerTextBox nodeTB_Uart;
        private Aga.Controls.Tree.NodeControls.NodeIntegerTextBox nodeAddress;
        private Aga.Controls.Tree.NodeControls.NodeIntegerTextBox nodeInputs;
        private Aga.Controls.Tree.NodeControls.NodeIntegerTextBox nodeOutputs;
        public FastColoredTextBoxNS.FastColoredTextBox LogicCodeTextBox;
        
        #endregion
        public HelpWindow()
        {
            InitializeComponent();
        }

        private void treeViewModules_NodeMouseClick(object sender, Aga.Controls.Tree.TreeNodeAdvMouseEventArgs e)
        {
            Parent_form.treeViewModulesNodeMouseClick(sender, e);
        }

        private void ModulesWindow_Load(object sender, EventArgs e)
        {

        }

        private void textBox1_TextChanged(object sender, EventArgs e)
        {

        }

        private void LogicCodeTextBox_Load(object sender, EventArgs e)
        {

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HelpWindow));
            this.treeColumnModule = new Aga.Controls.Tree.TreeColumn();
            this.treeColumnUart = new Aga.Controls.Tree.TreeColumn();
            this.treeColumnAddress = new Aga.Controls.Tree.TreeColumn();
            this.treeColumnInputs = new Aga.Controls.Tree.TreeColumn();
            this.treeColumnOutputs = new Aga.Controls.Tree.TreeColumn();
            this.treeColumnRange = new Aga.Controls.Tree.TreeColumn();
            this.nodeModule = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTB_Uart = new Aga.Controls.Tree.NodeControls.NodeIntegerTextBox();
            this.nodeAddress = new Aga.Controls.Tree.NodeControls.NodeIntegerTextBox();
            this.nodeInputs = new Aga.Controls.Tree.NodeControls.NodeIntegerTextBox();
            this.nodeOutputs = new Aga.Controls.Tree.NodeControls.NodeIntegerTextBox();
            this.nodeRange = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.LogicCodeTextBox = new FastColoredTextBoxNS.FastColoredTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.LogicCodeTextBox)).BeginInit();
            this.SuspendLayout();
            // 
            // treeColumnModule
            // 
            this.treeColumnModule.Header = "Тип";
            this.treeColumnModule.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnModule.TooltipText = null;
            // 
            // treeColumnUart
            // 
            this.treeColumnUart.Header = "Uart";
            this.treeColumnUart.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnUart.TooltipText = null;
            // 
            // treeColumnAddress
            // 
            this.treeColumnAddress.Header = "Адрес";
            this.treeColumnAddress.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnAddress.TooltipText = null;
            // 
            // treeColumnInputs
            // 
            this.treeColumnInputs.Header = "Входы";
            this.treeColumnInputs.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnInputs.TooltipText = null;
            // 
            // treeColumnOutputs
            // 
            this.treeColumnOutputs.Header = "Выходы";
            this.treeColumnOutputs.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnOutputs.TooltipText = null;
            // 
            // treeColumnRange
            // 
            this.treeColumnRange.Header = "Дипазон";
            this.treeColumnRange.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnRange.TooltipText = null;
            // 
            // nodeModule
            // 
            this.nodeModule.DataPropertyName = "Text";
            this.nodeModule.IncrementalSearchEnabled = true;
            this.nodeModule.LeftMargin = 3;
            this.nodeModule.ParentColumn = this.treeColumnModule;
            // 
            // nodeTB_Uart
            // 
            this.nodeTB_Uart.DataPropertyName = "Uart";
            this.nodeTB_Uart.IncrementalSearchEnabled = true;
            this.nodeTB_Uart.LeftMargin = 3;
            this.nodeTB_Uart.ParentColumn = this.treeColumnUart;
            // 
            // nodeAddress
            // 
            this.nodeAddress.DataPropertyName = "Address";
            this.nodeAddress.IncrementalSearchEnabled = true;
            this.nodeAddress.LeftMargin = 3;
            this.nodeAddress.ParentColumn = this.treeColumnAddress;
            // 
            // nodeInputs
            // 
            this.nodeInputs.DataPropertyName = "Inputs";
            this.nodeInputs.IncrementalSearchEnabled = true;
            this.nodeInputs.LeftMargin = 3;
            this.nodeInputs.ParentColumn = this.treeColumnInputs;
            // 
            // nodeOutputs
            // 
            this.nodeOutputs.DataPropertyName = "Outputs";
            this.nodeOutputs.IncrementalSearchEnabled = true;
            this.nodeOutputs.LeftMargin = 3;
            this.nodeOutputs.ParentColumn = this.treeColumnOutputs;
            // 
            // nodeRange
            // 
            this.nodeRange.DataPropertyName = "Range";
            this.nodeRange.IncrementalSearchEnabled = true;
            this.nodeRange.LeftMargin = 3;
            this.nodeRange.ParentColumn = this.treeColumnRange;
            // 
            // LogicCodeTextBox
            // 
            this.LogicCodeTextBox.AllowMacroRecording = false;
            this.LogicCodeTextBox.AutoCompleteBracketsList = new char[] {
        '(',
        ')',
        '{',
        '}',
        '[',
        ']',
        '\"',
        '\"',
        '\'',
        '\''};
            this.LogicCodeTextBox.AutoIndent = false;
            this.LogicCodeTextBox.AutoIndentChars = false;
            this.LogicCodeTextBox.AutoIndentCharsPatterns = "^\\s*[\\w\\.]+(\\s\\w+)?\\s*(?<range>=)\\s*(?<range>[^;=]+);\r\n^\\s*(case|default)\\s*[^:]*(?<range>:)\\s*(?<range>[^;]+);";
            this.LogicCodeTextBox.AutoScrollMinSize = new System.Drawing.Size(947, 3878);
            this.LogicCodeTextBox.BackBrush = null;
            this.LogicCodeTextBox.CharHeight = 14;
            this.LogicCodeTextBox.CharWidth = 8;
            this.LogicCodeTextBox.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.LogicCodeTextBox.DefaultMarkerSize = 8;
            this.LogicCodeTextBox.DisabledColor = System.Drawing.Color.FromArgb(100, 180, 180, 180);
            this.LogicCodeTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LogicCodeTextBox.Font = new System.Drawing.Font("Courier New", 9.75F);
            this.LogicCodeTextBox.IsReplaceMode = false;
            this.LogicCodeTextBox.Location = new System.Drawing.Point(0, 0);
            this.LogicCodeTextBox.Name = "LogicCodeTextBox";
            this.LogicCodeTextBox.Paddings = new System.Windows.Forms.Padding(0);
            this.LogicCodeTextBox.SelectionColor = System.Drawing.Color.FromArgb(60, 0, 0, 255);
            this.LogicCodeTextBox.ServiceColors = ((FastColoredTextBoxNS.ServiceColors)(resources.GetObject("LogicCodeTextBox.ServiceColors")));
            this.LogicCodeTextBox.Size = new System.Drawing.Size(1003, 447);
            this.LogicCodeTextBox.TabIndex = 6;
            this.LogicCodeTextBox.Text = resources.GetString("LogicCodeTextBox.Text");
            this.LogicCodeTextBox.Zoom = 100;
            this.LogicCodeTextBox.Load += new System.EventHandler(this.LogicCodeTextBox_Load);
            // 
            // HelpWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1003, 447);
            this.Controls.Add(this.LogicCodeTextBox);
            this.DockAreas = ((WeifenLuo.WinFormsUI.Docking.DockAreas)((((WeifenLuo.WinFormsUI.Docking.DockAreas.Float | WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft) 
            | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight) 
            | WeifenLuo.WinFormsUI.Docking.DockAreas.DockTop) 
            | WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HelpWindow";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockLeftAutoHide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.TabText = "Справка";
            this.Text = "Справка";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.ModulesWindow_Load);
            ((System.ComponentModel.ISupportInitialize)(this.LogicCodeTextBox)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
