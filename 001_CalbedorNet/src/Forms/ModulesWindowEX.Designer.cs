namespace Calbedor.Net.Forms
{
    partial class ModulesWindowEX
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModulesWindowEX));
            this.treeColumnUart = new Aga.Controls.Tree.TreeColumn();
            this.treeColumnAddress = new Aga.Controls.Tree.TreeColumn();
            this.treeColumnInputs = new Aga.Controls.Tree.TreeColumn();
            this.treeColumnOutputs = new Aga.Controls.Tree.TreeColumn();
            this.treeColumnRange = new Aga.Controls.Tree.TreeColumn();
            this.nodeAddress = new Aga.Controls.Tree.NodeControls.NodeIntegerTextBox();
            this.nodeInputs = new Aga.Controls.Tree.NodeControls.NodeIntegerTextBox();
            this.nodeOutputs = new Aga.Controls.Tree.NodeControls.NodeIntegerTextBox();
            this.nodeRange = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.treeViewModulesEX = new Aga.Controls.Tree.TreeViewAdv();
            this.Number = new Aga.Controls.Tree.TreeColumn();
            this.MNumber = new Aga.Controls.Tree.TreeColumn();
            this.treeColumnModule_Name = new Aga.Controls.Tree.TreeColumn();
            this.treeAddress_R = new Aga.Controls.Tree.TreeColumn();
            this.treeColumnAreaR = new Aga.Controls.Tree.TreeColumn();
            this.treeColumnSizeRead = new Aga.Controls.Tree.TreeColumn();
            this.treeColumnAreaW = new Aga.Controls.Tree.TreeColumn();
            this.treeColumnSizeWrite = new Aga.Controls.Tree.TreeColumn();
            this.nodeNumber = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeMNumber = new Aga.Controls.Tree.NodeControls.NodeIntegerTextBox();
            this.nodeModule_Name = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeComboUart = new Aga.Controls.Tree.NodeControls.NodeComboBox();
            this.nodeTextAddress_R = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeArea_R = new Aga.Controls.Tree.NodeControls.NodeComboBox();
            this.nodeSizeread = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeArea_W = new Aga.Controls.Tree.NodeControls.NodeComboBox();
            this.nodeSizeWrite = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.L_Library = new System.Windows.Forms.Label();
            this.List_Modules = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.BT_Remove = new System.Windows.Forms.Button();
            this.BT_Clear = new System.Windows.Forms.Button();
            this.BT_Add_Module = new System.Windows.Forms.Button();
            this.btnSort = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // treeColumnUart
            // 
            this.treeColumnUart.Header = "Uart";
            this.treeColumnUart.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnUart.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.treeColumnUart.TooltipText = null;
            this.treeColumnUart.Width = 40;
            // 
            // treeColumnAddress
            // 
            this.treeColumnAddress.Header = "Адрес";
            this.treeColumnAddress.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnAddress.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.treeColumnAddress.TooltipText = null;
            this.treeColumnAddress.Width = 55;
            // 
            // treeColumnInputs
            // 
            this.treeColumnInputs.Header = "Входы";
            this.treeColumnInputs.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnInputs.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.treeColumnInputs.TooltipText = null;
            this.treeColumnInputs.Width = 70;
            // 
            // treeColumnOutputs
            // 
            this.treeColumnOutputs.Header = "Выходы";
            this.treeColumnOutputs.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnOutputs.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.treeColumnOutputs.TooltipText = null;
            this.treeColumnOutputs.Width = 70;
            // 
            // treeColumnRange
            // 
            this.treeColumnRange.Header = "Диапазон";
            this.treeColumnRange.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnRange.TooltipText = null;
            this.treeColumnRange.Width = 300;
            // 
            // nodeAddress
            // 
            this.nodeAddress.DataPropertyName = "Address";
            this.nodeAddress.EditEnabled = true;
            this.nodeAddress.IncrementalSearchEnabled = true;
            this.nodeAddress.LeftMargin = 3;
            this.nodeAddress.ParentColumn = this.treeColumnAddress;
            this.nodeAddress.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // nodeInputs
            // 
            this.nodeInputs.DataPropertyName = "Inputs";
            this.nodeInputs.EditEnabled = true;
            this.nodeInputs.EditOnClick = true;
            this.nodeInputs.IncrementalSearchEnabled = true;
            this.nodeInputs.LeftMargin = 3;
            this.nodeInputs.ParentColumn = this.treeColumnInputs;
            this.nodeInputs.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // nodeOutputs
            // 
            this.nodeOutputs.DataPropertyName = "Outputs";
            this.nodeOutputs.EditEnabled = true;
            this.nodeOutputs.EditOnClick = true;
            this.nodeOutputs.IncrementalSearchEnabled = true;
            this.nodeOutputs.LeftMargin = 3;
            this.nodeOutputs.ParentColumn = this.treeColumnOutputs;
            this.nodeOutputs.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // nodeRange
            // 
            this.nodeRange.DataPropertyName = "Range";
            this.nodeRange.IncrementalSearchEnabled = true;
            this.nodeRange.LeftMargin = 3;
            this.nodeRange.ParentColumn = this.treeColumnRange;
            // 
            // treeViewModulesEX
            // 
            this.treeViewModulesEX.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeViewModulesEX.BackColor = System.Drawing.SystemColors.Window;
            this.treeViewModulesEX.BottomEdgeSensivity = 0F;
            this.treeViewModulesEX.Columns.Add(this.Number);
            this.treeViewModulesEX.Columns.Add(this.MNumber);
            this.treeViewModulesEX.Columns.Add(this.treeColumnModule_Name);
            this.treeViewModulesEX.Columns.Add(this.treeColumnUart);
            this.treeViewModulesEX.Columns.Add(this.treeAddress_R);
            this.treeViewModulesEX.Columns.Add(this.treeColumnAddress);
            this.treeViewModulesEX.Columns.Add(this.treeColumnInputs);
            this.treeViewModulesEX.Columns.Add(this.treeColumnAreaR);
            this.treeViewModulesEX.Columns.Add(this.treeColumnSizeRead);
            this.treeViewModulesEX.Columns.Add(this.treeColumnOutputs);
            this.treeViewModulesEX.Columns.Add(this.treeColumnAreaW);
            this.treeViewModulesEX.Columns.Add(this.treeColumnSizeWrite);
            this.treeViewModulesEX.Columns.Add(this.treeColumnRange);
            this.treeViewModulesEX.DefaultToolTipProvider = null;
            this.treeViewModulesEX.DragDropMarkColor = System.Drawing.Color.Black;
            this.treeViewModulesEX.Font = new System.Drawing.Font("Tahoma", 11.25F);
            this.treeViewModulesEX.GridLineStyle = Aga.Controls.Tree.GridLineStyle.HorizontalAndVertical;
            this.treeViewModulesEX.HideSelection = true;
            this.treeViewModulesEX.LineColor = System.Drawing.SystemColors.ControlDark;
            this.treeViewModulesEX.Location = new System.Drawing.Point(273, 32);
            this.treeViewModulesEX.Model = null;
            this.treeViewModulesEX.Name = "treeViewModulesEX";
            this.treeViewModulesEX.NodeControls.Add(this.nodeNumber);
            this.treeViewModulesEX.NodeControls.Add(this.nodeMNumber);
            this.treeViewModulesEX.NodeControls.Add(this.nodeModule_Name);
            this.treeViewModulesEX.NodeControls.Add(this.nodeComboUart);
            this.treeViewModulesEX.NodeControls.Add(this.nodeTextAddress_R);
            this.treeViewModulesEX.NodeControls.Add(this.nodeAddress);
            this.treeViewModulesEX.NodeControls.Add(this.nodeArea_R);
            this.treeViewModulesEX.NodeControls.Add(this.nodeSizeread);
            this.treeViewModulesEX.NodeControls.Add(this.nodeInputs);
            this.treeViewModulesEX.NodeControls.Add(this.nodeArea_W);
            this.treeViewModulesEX.NodeControls.Add(this.nodeSizeWrite);
            this.treeViewModulesEX.NodeControls.Add(this.nodeOutputs);
            this.treeViewModulesEX.NodeControls.Add(this.nodeRange);
            this.treeViewModulesEX.SelectedNode = null;
            this.treeViewModulesEX.Size = new System.Drawing.Size(960, 210);
            this.treeViewModulesEX.TabIndex = 15;
            this.treeViewModulesEX.Text = "Модули UniSend";
            this.treeViewModulesEX.TopEdgeSensivity = 0F;
            this.treeViewModulesEX.UnloadCollapsedOnReload = true;
            this.treeViewModulesEX.UseColumns = true;
            this.treeViewModulesEX.NodeMouseClick += new System.EventHandler<Aga.Controls.Tree.TreeNodeAdvMouseEventArgs>(this.treeViewModules_NodeMouseClick);
            this.treeViewModulesEX.DoubleClick += new System.EventHandler(this.treeViewModulesEX_DoubleClick);
            // 
            // Number
            // 
            this.Number.Header = "Индекс";
            this.Number.SortOrder = System.Windows.Forms.SortOrder.None;
            this.Number.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Number.TooltipText = null;
            this.Number.Width = 60;
            // 
            // MNumber
            // 
            this.MNumber.Header = "№";
            this.MNumber.SortOrder = System.Windows.Forms.SortOrder.None;
            this.MNumber.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.MNumber.TooltipText = null;
            // 
            // treeColumnModule_Name
            // 
            this.treeColumnModule_Name.Header = "Модуль";
            this.treeColumnModule_Name.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnModule_Name.TooltipText = null;
            this.treeColumnModule_Name.Width = 100;
            // 
            // treeAddress_R
            // 
            this.treeAddress_R.Header = "*";
            this.treeAddress_R.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeAddress_R.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.treeAddress_R.TooltipText = null;
            this.treeAddress_R.Width = 20;
            // 
            // treeColumnAreaR
            // 
            this.treeColumnAreaR.Header = "Область";
            this.treeColumnAreaR.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnAreaR.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.treeColumnAreaR.TooltipText = null;
            this.treeColumnAreaR.Width = 150;
            // 
            // treeColumnSizeRead
            // 
            this.treeColumnSizeRead.Header = "Размер Чтение";
            this.treeColumnSizeRead.IsVisible = false;
            this.treeColumnSizeRead.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnSizeRead.TooltipText = null;
            this.treeColumnSizeRead.Width = 120;
            // 
            // treeColumnAreaW
            // 
            this.treeColumnAreaW.Header = "Область";
            this.treeColumnAreaW.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnAreaW.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.treeColumnAreaW.TooltipText = null;
            this.treeColumnAreaW.Width = 150;
            // 
            // treeColumnSizeWrite
            // 
            this.treeColumnSizeWrite.Header = "Размер Запись";
            this.treeColumnSizeWrite.IsVisible = false;
            this.treeColumnSizeWrite.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnSizeWrite.TooltipText = null;
            this.treeColumnSizeWrite.Width = 120;
            // 
            // nodeNumber
            // 
            this.nodeNumber.DataPropertyName = "Number_Val";
            this.nodeNumber.IncrementalSearchEnabled = true;
            this.nodeNumber.LeftMargin = 3;
            this.nodeNumber.ParentColumn = this.Number;
            // 
            // nodeMNumber
            // 
            this.nodeMNumber.DataPropertyName = "MNumber_Val";
            this.nodeMNumber.EditEnabled = true;
            this.nodeMNumber.EditOnClick = true;
            this.nodeMNumber.IncrementalSearchEnabled = true;
            this.nodeMNumber.LeftMargin = 3;
            this.nodeMNumber.ParentColumn = this.MNumber;
            this.nodeMNumber.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // nodeModule_Name
            // 
            this.nodeModule_Name.DataPropertyName = "Text";
            this.nodeModule_Name.IncrementalSearchEnabled = true;
            this.nodeModule_Name.LeftMargin = 3;
            this.nodeModule_Name.ParentColumn = this.treeColumnModule_Name;
            // 
            // nodeComboUart
            // 
            this.nodeComboUart.DataPropertyName = "Uart";
            ((System.Collections.Generic.List<object>)(this.nodeComboUart.DropDownItems)).Add("0");
            ((System.Collections.Generic.List<object>)(this.nodeComboUart.DropDownItems)).Add("1");
            ((System.Collections.Generic.List<object>)(this.nodeComboUart.DropDownItems)).Add("2");
            ((System.Collections.Generic.List<object>)(this.nodeComboUart.DropDownItems)).Add("3");
            ((System.Collections.Generic.List<object>)(this.nodeComboUart.DropDownItems)).Add("4");
            this.nodeComboUart.EditEnabled = true;
            this.nodeComboUart.EditOnClick = true;
            this.nodeComboUart.IncrementalSearchEnabled = true;
            this.nodeComboUart.LeftMargin = 3;
            this.nodeComboUart.ParentColumn = this.treeColumnUart;
            this.nodeComboUart.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // nodeTextAddress_R
            // 
            this.nodeTextAddress_R.DataPropertyName = "Addres_Repeat";
            this.nodeTextAddress_R.IncrementalSearchEnabled = true;
            this.nodeTextAddress_R.LeftMargin = 3;
            this.nodeTextAddress_R.ParentColumn = this.treeAddress_R;
            // 
            // nodeArea_R
            // 
            this.nodeArea_R.DataPropertyName = "Region_R";
            ((System.Collections.Generic.List<object>)(this.nodeArea_R.DropDownItems)).Add("---");
            ((System.Collections.Generic.List<object>)(this.nodeArea_R.DropDownItems)).Add("R");
            ((System.Collections.Generic.List<object>)(this.nodeArea_R.DropDownItems)).Add("P");
            ((System.Collections.Generic.List<object>)(this.nodeArea_R.DropDownItems)).Add("F");
            ((System.Collections.Generic.List<object>)(this.nodeArea_R.DropDownItems)).Add("SL");
            ((System.Collections.Generic.List<object>)(this.nodeArea_R.DropDownItems)).Add("V");
            ((System.Collections.Generic.List<object>)(this.nodeArea_R.DropDownItems)).Add("S");
            this.nodeArea_R.IncrementalSearchEnabled = true;
            this.nodeArea_R.LeftMargin = 3;
            this.nodeArea_R.ParentColumn = this.treeColumnAreaR;
            this.nodeArea_R.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // nodeSizeread
            // 
            this.nodeSizeread.IncrementalSearchEnabled = true;
            this.nodeSizeread.LeftMargin = 3;
            this.nodeSizeread.ParentColumn = this.treeColumnSizeRead;
            // 
            // nodeArea_W
            // 
            this.nodeArea_W.DataPropertyName = "Region_W";
            ((System.Collections.Generic.List<object>)(this.nodeArea_W.DropDownItems)).Add("---");
            ((System.Collections.Generic.List<object>)(this.nodeArea_W.DropDownItems)).Add("R");
            ((System.Collections.Generic.List<object>)(this.nodeArea_W.DropDownItems)).Add("P");
            ((System.Collections.Generic.List<object>)(this.nodeArea_W.DropDownItems)).Add("F");
            ((System.Collections.Generic.List<object>)(this.nodeArea_W.DropDownItems)).Add("SL");
            ((System.Collections.Generic.List<object>)(this.nodeArea_W.DropDownItems)).Add("V");
            ((System.Collections.Generic.List<object>)(this.nodeArea_W.DropDownItems)).Add("S");
            this.nodeArea_W.IncrementalSearchEnabled = true;
            this.nodeArea_W.LeftMargin = 3;
            this.nodeArea_W.ParentColumn = this.treeColumnAreaW;
            this.nodeArea_W.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // nodeSizeWrite
            // 
            this.nodeSizeWrite.IncrementalSearchEnabled = true;
            this.nodeSizeWrite.LeftMargin = 3;
            this.nodeSizeWrite.ParentColumn = this.treeColumnSizeWrite;
            // 
            // L_Library
            // 
            this.L_Library.AutoSize = true;
            this.L_Library.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold);
            this.L_Library.Location = new System.Drawing.Point(12, 12);
            this.L_Library.Name = "L_Library";
            this.L_Library.Size = new System.Drawing.Size(168, 18);
            this.L_Library.TabIndex = 91;
            this.L_Library.Text = "Модули в проекте";
            // 
            // List_Modules
            // 
            this.List_Modules.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.List_Modules.FormattingEnabled = true;
            this.List_Modules.ItemHeight = 15;
            this.List_Modules.Location = new System.Drawing.Point(12, 32);
            this.List_Modules.Name = "List_Modules";
            this.List_Modules.Size = new System.Drawing.Size(189, 199);
            this.List_Modules.TabIndex = 90;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(270, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(148, 18);
            this.label1.TabIndex = 92;
            this.label1.Text = "Таблица опроса";
            // 
            // BT_Remove
            // 
            this.BT_Remove.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.BT_Remove.Location = new System.Drawing.Point(216, 67);
            this.BT_Remove.Name = "BT_Remove";
            this.BT_Remove.Size = new System.Drawing.Size(41, 29);
            this.BT_Remove.TabIndex = 96;
            this.BT_Remove.Text = "x";
            this.BT_Remove.UseVisualStyleBackColor = true;
            this.BT_Remove.Click += new System.EventHandler(this.BT_Remove_Click);
            // 
            // BT_Clear
            // 
            this.BT_Clear.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.BT_Clear.Location = new System.Drawing.Point(216, 105);
            this.BT_Clear.Name = "BT_Clear";
            this.BT_Clear.Size = new System.Drawing.Size(41, 29);
            this.BT_Clear.TabIndex = 95;
            this.BT_Clear.Text = " <>";
            this.BT_Clear.UseVisualStyleBackColor = true;
            this.BT_Clear.Click += new System.EventHandler(this.BT_Clear_Click);
            // 
            // BT_Add_Module
            // 
            this.BT_Add_Module.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.BT_Add_Module.Location = new System.Drawing.Point(216, 32);
            this.BT_Add_Module.Name = "BT_Add_Module";
            this.BT_Add_Module.Size = new System.Drawing.Size(41, 29);
            this.BT_Add_Module.TabIndex = 93;
            this.BT_Add_Module.Text = ">";
            this.BT_Add_Module.UseVisualStyleBackColor = true;
            this.BT_Add_Module.Click += new System.EventHandler(this.BT_Add_Module_Click);
            // 
            // btnSort
            // 
            this.btnSort.Location = new System.Drawing.Point(1137, 6);
            this.btnSort.Name = "btnSort";
            this.btnSort.Size = new System.Drawing.Size(86, 23);
            this.btnSort.TabIndex = 97;
            this.btnSort.Text = "Сортировать";
            this.btnSort.UseVisualStyleBackColor = true;
            this.btnSort.Click += new System.EventHandler(this.btnSort_Click);
            // 
            // ModulesWindowEX
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1235, 249);
            this.Controls.Add(this.btnSort);
            this.Controls.Add(this.BT_Remove);
            this.Controls.Add(this.BT_Clear);
            this.Controls.Add(this.BT_Add_Module);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.L_Library);
            this.Controls.Add(this.List_Modules);
            this.Controls.Add(this.treeViewModulesEX);
            this.DockAreas = ((WeifenLuo.WinFormsUI.Docking.DockAreas)((WeifenLuo.WinFormsUI.Docking.DockAreas.Float | WeifenLuo.WinFormsUI.Docking.DockAreas.Document)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ModulesWindowEX";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.TabText = "Модули UniSend";
            this.Text = "Модули UniSend";
            this.Load += new System.EventHandler(this.ModulesWindowEX_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public Aga.Controls.Tree.TreeViewAdv treeViewModulesEX;
        private Aga.Controls.Tree.TreeColumn treeColumnUart;
        private Aga.Controls.Tree.TreeColumn treeColumnAddress;
        private Aga.Controls.Tree.TreeColumn treeColumnInputs;
        private Aga.Controls.Tree.TreeColumn treeColumnOutputs;
        private Aga.Controls.Tree.TreeColumn treeColumnRange;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeRange;
        private Aga.Controls.Tree.NodeControls.NodeIntegerTextBox nodeAddress;
        private Aga.Controls.Tree.NodeControls.NodeIntegerTextBox nodeInputs;
        private Aga.Controls.Tree.NodeControls.NodeIntegerTextBox nodeOutputs;
        private Aga.Controls.Tree.TreeColumn treeColumnModule_Name;
        private Aga.Controls.Tree.TreeColumn treeColumnSizeRead;
        private Aga.Controls.Tree.TreeColumn treeColumnSizeWrite;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeModule_Name;
        private Aga.Controls.Tree.TreeColumn treeColumnAreaR;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeSizeread;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeSizeWrite;
        public System.Windows.Forms.Label L_Library;
        private System.Windows.Forms.ListBox List_Modules;
        public System.Windows.Forms.Label label1;
        public System.Windows.Forms.Button BT_Remove;
        public System.Windows.Forms.Button BT_Clear;
        public System.Windows.Forms.Button BT_Add_Module;
        private Aga.Controls.Tree.TreeColumn treeColumnAreaW;
        private Aga.Controls.Tree.NodeControls.NodeComboBox nodeArea_W;
        private Aga.Controls.Tree.NodeControls.NodeComboBox nodeArea_R;
        private Aga.Controls.Tree.NodeControls.NodeComboBox nodeComboUart;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTextAddress_R;
        private Aga.Controls.Tree.TreeColumn treeAddress_R;
        private System.Windows.Forms.Button btnSort;
        private Aga.Controls.Tree.TreeColumn Number;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeNumber;
        private Aga.Controls.Tree.NodeControls.NodeIntegerTextBox nodeMNumber;
        private Aga.Controls.Tree.TreeColumn MNumber;
    }
}
