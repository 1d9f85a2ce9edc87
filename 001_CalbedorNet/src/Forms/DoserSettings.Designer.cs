namespace Calbedor.Net.Forms
{
    partial class DoserSettings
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DoserSettings));
            treeViewAdv1 = new Aga.Controls.Tree.TreeViewAdv();
            treeColumnParam = new Aga.Controls.Tree.TreeColumn();
            treeColumnValue = new Aga.Controls.Tree.TreeColumn();
            nodeParam = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            nodeDozType = new Aga.Controls.Tree.NodeControls.NodeComboBox();
            nodeLcdDot = new Aga.Controls.Tree.NodeControls.NodeComboBox();
            nodeMd = new Aga.Controls.Tree.NodeControls.NodeNumericUpDown();
            nodeVd = new Aga.Controls.Tree.NodeControls.NodeNumericUpDown();
            nodePauIn = new Aga.Controls.Tree.NodeControls.NodeNumericUpDown();
            nodePauOut = new Aga.Controls.Tree.NodeControls.NodeNumericUpDown();
            nodeZero = new Aga.Controls.Tree.NodeControls.NodeNumericUpDown();
            nodeEmpty = new Aga.Controls.Tree.NodeControls.NodeNumericUpDown();
            nodeAdr04 = new Aga.Controls.Tree.NodeControls.NodeNumericUpDown();
            nodeCan04 = new Aga.Controls.Tree.NodeControls.NodeNumericUpDown();
            Read_BT = new System.Windows.Forms.Button();
            Write_Bt = new System.Windows.Forms.Button();
            Expand_Bt = new System.Windows.Forms.Button();
            Colapse_Bt = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // treeViewAdv1
            // 
            treeViewAdv1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            treeViewAdv1.BackColor = System.Drawing.SystemColors.Window;
            treeViewAdv1.Columns.Add(treeColumnParam);
            treeViewAdv1.Columns.Add(treeColumnValue);
            treeViewAdv1.DefaultToolTipProvider = null;
            treeViewAdv1.DragDropMarkColor = System.Drawing.Color.Black;
            treeViewAdv1.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            treeViewAdv1.LineColor = System.Drawing.SystemColors.ControlDark;
            treeViewAdv1.Location = new System.Drawing.Point(0, 39);
            treeViewAdv1.Model = null;
            treeViewAdv1.Name = "treeViewAdv1";
            treeViewAdv1.NodeControls.Add(nodeParam);
            treeViewAdv1.NodeControls.Add(nodeDozType);
            treeViewAdv1.NodeControls.Add(nodeLcdDot);
            treeViewAdv1.NodeControls.Add(nodeMd);
            treeViewAdv1.NodeControls.Add(nodeVd);
            treeViewAdv1.NodeControls.Add(nodePauIn);
            treeViewAdv1.NodeControls.Add(nodePauOut);
            treeViewAdv1.NodeControls.Add(nodeZero);
            treeViewAdv1.NodeControls.Add(nodeEmpty);
            treeViewAdv1.NodeControls.Add(nodeAdr04);
            treeViewAdv1.NodeControls.Add(nodeCan04);
            treeViewAdv1.SelectedNode = null;
            treeViewAdv1.Size = new System.Drawing.Size(671, 286);
            treeViewAdv1.TabIndex = 0;
            treeViewAdv1.Text = "treeViewAdv1";
            treeViewAdv1.UseColumns = true;
            // 
            // treeColumnParam
            // 
            treeColumnParam.Header = "Параметр";
            treeColumnParam.SortOrder = System.Windows.Forms.SortOrder.None;
            treeColumnParam.TooltipText = null;
            treeColumnParam.Width = 300;
            // 
            // treeColumnValue
            // 
            treeColumnValue.Header = "Значение";
            treeColumnValue.SortOrder = System.Windows.Forms.SortOrder.None;
            treeColumnValue.TooltipText = null;
            treeColumnValue.Width = 200;
            // 
            // nodeParam
            // 
            nodeParam.DataPropertyName = "Text";
            nodeParam.IncrementalSearchEnabled = true;
            nodeParam.LeftMargin = 3;
            nodeParam.ParentColumn = treeColumnParam;
            // 
            // nodeDozType
            // 
            nodeDozType.DataPropertyName = "DozType";
            nodeDozType.EditEnabled = true;
            nodeDozType.EditOnClick = true;
            nodeDozType.IncrementalSearchEnabled = true;
            nodeDozType.LeftMargin = 3;
            nodeDozType.ParentColumn = treeColumnValue;
            // 
            // nodeLcdDot
            // 
            nodeLcdDot.DataPropertyName = "LcdDot";
            nodeLcdDot.EditEnabled = true;
            nodeLcdDot.EditOnClick = true;
            nodeLcdDot.IncrementalSearchEnabled = true;
            nodeLcdDot.LeftMargin = 3;
            nodeLcdDot.ParentColumn = treeColumnValue;
            // 
            // nodeMd
            // 
            nodeMd.DataPropertyName = "Md";
            nodeMd.EditEnabled = true;
            nodeMd.EditOnClick = true;
            nodeMd.Increment = new decimal(new int[] { 1, 0, 0, 0 });
            nodeMd.IncrementalSearchEnabled = true;
            nodeMd.LeftMargin = 3;
            nodeMd.Maximum = new decimal(new int[] { 50000, 0, 0, 0 });
            nodeMd.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            nodeMd.ParentColumn = treeColumnValue;
            // 
            // nodeVd
            // 
            nodeVd.DataPropertyName = "Vd";
            nodeVd.EditEnabled = true;
            nodeVd.EditOnClick = true;
            nodeVd.Increment = new decimal(new int[] { 1, 0, 0, 0 });
            nodeVd.IncrementalSearchEnabled = true;
            nodeVd.LeftMargin = 3;
            nodeVd.Maximum = new decimal(new int[] { 50000, 0, 0, 0 });
            nodeVd.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            nodeVd.ParentColumn = treeColumnValue;
            // 
            // nodePauIn
            // 
            nodePauIn.DataPropertyName = "PauIn";
            nodePauIn.EditEnabled = true;
            nodePauIn.EditOnClick = true;
            nodePauIn.Increment = new decimal(new int[] { 1, 0, 0, 0 });
            nodePauIn.IncrementalSearchEnabled = true;
            nodePauIn.LeftMargin = 3;
            nodePauIn.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            nodePauIn.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            nodePauIn.ParentColumn = treeColumnValue;
            // 
            // nodePauOut
            // 
            nodePauOut.DataPropertyName = "PauOut";
            nodePauOut.EditEnabled = true;
            nodePauOut.EditOnClick = true;
            nodePauOut.Increment = new decimal(new int[] { 1, 0, 0, 0 });
            nodePauOut.IncrementalSearchEnabled = true;
            nodePauOut.LeftMargin = 3;
            nodePauOut.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            nodePauOut.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            nodePauOut.ParentColumn = treeColumnValue;
            // 
            // nodeZero
            // 
            nodeZero.DataPropertyName = "Zero";
            nodeZero.EditEnabled = true;
            nodeZero.EditOnClick = true;
            nodeZero.Increment = new decimal(new int[] { 1, 0, 0, 0 });
            nodeZero.IncrementalSearchEnabled = true;
            nodeZero.LeftMargin = 3;
            nodeZero.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            nodeZero.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            nodeZero.ParentColumn = treeColumnValue;
            // 
            // nodeEmpty
            // 
            nodeEmpty.DataPropertyName = "Empty";
            nodeEmpty.EditEnabled = true;
            nodeEmpty.EditOnClick = true;
            nodeEmpty.Increment = new decimal(new int[] { 1, 0, 0, 0 });
            nodeEmpty.IncrementalSearchEnabled = true;
            nodeEmpty.LeftMargin = 3;
            nodeEmpty.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            nodeEmpty.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            nodeEmpty.ParentColumn = treeColumnValue;
            // 
            // nodeAdr04
            // 
            nodeAdr04.DataPropertyName = "Adr04";
            nodeAdr04.EditEnabled = true;
            nodeAdr04.EditOnClick = true;
            nodeAdr04.Increment = new decimal(new int[] { 1, 0, 0, 0 });
            nodeAdr04.IncrementalSearchEnabled = true;
            nodeAdr04.LeftMargin = 3;
            nodeAdr04.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            nodeAdr04.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            nodeAdr04.ParentColumn = treeColumnValue;
            // 
            // nodeCan04
            // 
            nodeCan04.DataPropertyName = "Can04";
            nodeCan04.EditEnabled = true;
            nodeCan04.EditOnClick = true;
            nodeCan04.Increment = new decimal(new int[] { 1, 0, 0, 0 });
            nodeCan04.IncrementalSearchEnabled = true;
            nodeCan04.LeftMargin = 3;
            nodeCan04.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            nodeCan04.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            nodeCan04.ParentColumn = treeColumnValue;
            // 
            // Read_BT
            // 
            Read_BT.Image = Properties.Resources.Download_16;
            Read_BT.Location = new System.Drawing.Point(12, 8);
            Read_BT.Name = "Read_BT";
            Read_BT.Size = new System.Drawing.Size(23, 25);
            Read_BT.TabIndex = 153;
            Read_BT.UseVisualStyleBackColor = true;
            Read_BT.Click += Read_BT_Click;
            // 
            // Write_Bt
            // 
            Write_Bt.Image = Properties.Resources.upload_text_16;
            Write_Bt.Location = new System.Drawing.Point(41, 8);
            Write_Bt.Name = "Write_Bt";
            Write_Bt.Size = new System.Drawing.Size(23, 25);
            Write_Bt.TabIndex = 154;
            Write_Bt.UseVisualStyleBackColor = true;
            Write_Bt.Click += Write_Bt_Click;
            // 
            // Expand_Bt
            // 
            Expand_Bt.Image = (System.Drawing.Image)resources.GetObject("Expand_Bt.Image");
            Expand_Bt.Location = new System.Drawing.Point(70, 8);
            Expand_Bt.Name = "Expand_Bt";
            Expand_Bt.Size = new System.Drawing.Size(23, 25);
            Expand_Bt.TabIndex = 155;
            Expand_Bt.UseVisualStyleBackColor = true;
            Expand_Bt.Click += Expand_Bt_Click;
            // 
            // Colapse_Bt
            // 
            Colapse_Bt.Image = Properties.Resources.Collapse;
            Colapse_Bt.Location = new System.Drawing.Point(99, 8);
            Colapse_Bt.Name = "Colapse_Bt";
            Colapse_Bt.Size = new System.Drawing.Size(23, 25);
            Colapse_Bt.TabIndex = 156;
            Colapse_Bt.UseVisualStyleBackColor = true;
            Colapse_Bt.Click += Colapse_Bt_Click;
            // 
            // DoserSettings
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(671, 325);
            Controls.Add(Colapse_Bt);
            Controls.Add(Expand_Bt);
            Controls.Add(Read_BT);
            Controls.Add(Write_Bt);
            Controls.Add(treeViewAdv1);
            Name = "DoserSettings";
            TabText = "Настройка Дозаторов";
            Tag = "";
            Text = "Настройка Дозаторов";
            ResumeLayout(false);
        }

        private Aga.Controls.Tree.TreeViewAdv treeViewAdv1;
        private Aga.Controls.Tree.TreeColumn treeColumnParam;
        private Aga.Controls.Tree.TreeColumn treeColumnValue;
        private Aga.Controls.Tree.NodeControls.NodeComboBox nodeDozType;
        protected Aga.Controls.Tree.NodeControls.NodeTextBox nodeParam;
        private Aga.Controls.Tree.NodeControls.NodeComboBox nodeLcdDot;
        private Aga.Controls.Tree.NodeControls.NodeNumericUpDown nodeMd;
        private Aga.Controls.Tree.NodeControls.NodeNumericUpDown nodeVd;
        private Aga.Controls.Tree.NodeControls.NodeNumericUpDown nodePauIn;
        private Aga.Controls.Tree.NodeControls.NodeNumericUpDown nodePauOut;
        private Aga.Controls.Tree.NodeControls.NodeNumericUpDown nodeZero;
        private Aga.Controls.Tree.NodeControls.NodeNumericUpDown nodeEmpty;
        private Aga.Controls.Tree.NodeControls.NodeNumericUpDown nodeAdr04;
        private Aga.Controls.Tree.NodeControls.NodeNumericUpDown nodeCan04;
        private System.Windows.Forms.Button Read_BT;
        private System.Windows.Forms.Button Write_Bt;
        private System.Windows.Forms.Button Expand_Bt;
        private System.Windows.Forms.Button Colapse_Bt;
    }
}
