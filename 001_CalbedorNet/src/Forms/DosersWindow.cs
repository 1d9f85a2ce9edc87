/*
 * Shows doser settings as a two-column tree: parameter names on the left and, on the right, one
 * editor chosen per row by the text in that row's Tag. The tree model is assigned from outside (it
 * is null at setup). Each IsVisibleValueNeeded handler accepts only the rows whose Tag matches its
 * own text, so each value cell shows the one editor that matches its tag. The expand and collapse
 * handlers record each node's state in arrays on Parent_form, and the doser-count visibility check
 * reapplies those states as rows are drawn. SaveSelectedNodePosition and Recovery_Selected_Node
 * are a pair that puts the selection back by index after the tree is rebuilt.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Calbedor.Net.Forms.Dock;
using Calbedor.Net.Properties;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;
using WeifenLuo.WinFormsUI.Docking;

namespace Calbedor.Net.Forms
{
    public class DosersWindow : ToolWindow
    {
        /// <summary>
        /// Owner form whose *_Node_State arrays hold the expansion flags; the handlers check it for
        /// null before touching those arrays.
        /// </summary>
        public MainForm Parent_form;

        /// <summary>
        /// Non-null only between a save and a successful restore. Recovery reads it only as a flag;
        /// the position itself comes from the two indices below.
        /// </summary>
        public TreePath path_node;

        /// <summary>
        /// Index of the selected node's parent among its siblings, used as the first step of the
        /// restore lookup.
        /// </summary>
        private int root_node_index;
        private int select_node_index;

        private System.ComponentModel.IContainer components;
        public TreeViewAdv treeViewDosers;
        public TreeColumn treeColumnParam;
        public NodeTextBox nodeParam;
        private NodeComboBox nodeCBDoserType;
        private NodeComboBox nodeCBComponentCount;
        private NodeComboBox nodeCB_DoserCount;
        private NodeComboBox nodeCB_CH_Address_ET_04;
        public TreeColumn treeColumnValue;
        private NodeNumericUpDown nodeCBAddress_ET_04;
        private NodeTextBox nodeRegValue;
        private NodeComboBox nodeCB_WeigPointCount;
        private NodeNumericUpDown nodeWPValue;
        private NodeNumericUpDown nodeGistValue;
        private System.Windows.Forms.Button Expand_Bt;
        private System.Windows.Forms.Button Colapse_Bt;

        public DosersWindow()
        {
            InitializeComponent();

            // These hooks are attached after InitializeComponent, because the node controls must
            // already exist.
            nodeCB_DoserCount.IsVisibleValueNeeded += new EventHandler<NodeControlValueEventArgs>(CheckVisibleDoserCount);
            nodeCBDoserType.IsVisibleValueNeeded += new EventHandler<NodeControlValueEventArgs>(CheckVisibleDoserType);
            nodeCBComponentCount.IsVisibleValueNeeded += new EventHandler<NodeControlValueEventArgs>(CheckVisibleComponentCount);
            nodeCBAddress_ET_04.IsVisibleValueNeeded += new EventHandler<NodeControlValueEventArgs>(CheckVisibleAdd_ET_04);
            nodeCB_CH_Address_ET_04.IsVisibleValueNeeded += new EventHandler<NodeControlValueEventArgs>(CheckVisibleCHAdd_ET_04);
            nodeRegValue.IsVisibleValueNeeded += new EventHandler<NodeControlValueEventArgs>(CheckVisibleRegs);
            nodeCB_WeigPointCount.IsVisibleValueNeeded += new EventHandler<NodeControlValueEventArgs>(CheckVisibleWeigPoint);
            nodeWPValue.IsVisibleValueNeeded += new EventHandler<NodeControlValueEventArgs>(CheckVisibleWeigPointValue);
            nodeGistValue.IsVisibleValueNeeded += new EventHandler<NodeControlValueEventArgs>(CheckVisibleWeigPointGistValue);
        }

        /// <summary>
        /// Reads the selected node and its parent, recording the path plus both sibling indices for
        /// a later Recovery_Selected_Node.
        /// </summary>
        public void SaveSelectedNodePosition()
        {
            path_node = treeViewDosers.GetPath(treeViewDosers.SelectedNode);
            root_node_index = treeViewDosers.SelectedNode.Parent.Index;
            select_node_index = treeViewDosers.SelectedNode.Index;
        }

        /// <summary>
        /// Walks by index from the first node in the tree: child root_node_index, then that node's
        /// child select_node_index. ElementAtOrDefault yields null when an index is past the end,
        /// so a shrunken tree leaves nothing selected.
        /// </summary>
        public void Recovery_Selected_Node()
        {
            if (path_node != null)
            {
                TreeNodeAdv root_node = treeViewDosers.AllNodes.First().Children.ElementAtOrDefault(root_node_index);

                root_node = root_node != null ? root_node.Children.ElementAtOrDefault(select_node_index) : null;
                if (root_node != null)
                {
                    root_node.IsSelected = true;
                    treeViewDosers.SelectedNode = root_node;
                    treeViewDosers.ScrollTo(root_node);
                    // Cleared only on success. If the lookup fails, the saved position stays and a
                    // later call can try again.
                    path_node = null;
                }
            }
        }

        /// <summary>
        /// Runs for every drawn row, so it also serves as the point where expansion state is pushed
        /// back onto rows. This makes the view follow Parent_form's arrays rather than the tree's
        /// own memory.
        /// </summary>
        private void CheckVisibleDoserCount(object sender, NodeControlValueEventArgs e)
        {
            if (e.Node.Tag.ToString() == "Количество дозаторов")
            {
                e.Value = true;
                // The doser-count row is forced open whenever it is evaluated.
                e.Node.IsExpanded = true;
            }
            else
            {
                e.Value = false;
            }

            // Exact tag matches are tested before the prefix matches. Per-doser arrays are indexed
            // by the parent's position (or by the node's own position, for a doser row).
            if (e.Node.Tag != null && Parent_form != null)
            {
                if (e.Node.Tag.ToString() == "Количество весовых точек" && Parent_form != null)
                {
                    e.Node.IsExpanded = Parent_form.WPs_Node_State[e.Node.Parent.Index];
                }
                else if (e.Node.Tag.ToString() == "Флаги")
                {
                    e.Node.IsExpanded = Parent_form.Flags_Node_State[e.Node.Parent.Index];
                }
                else if (e.Node.Tag.ToString() == "Скорости")
                {
                    e.Node.IsExpanded = Parent_form.Speeds_Node_State[e.Node.Parent.Index];
                }
                else if (e.Node.Tag.ToString().Length > 7 && e.Node.Tag.ToString().Substring(0, 7) == "Дозатор")
                {
                    e.Node.IsExpanded = Parent_form.Dosers_Node_State[e.Node.Index];
                }
                else if (e.Node.Tag.ToString().Length > 5 && e.Node.Tag.ToString().Substring(0, 6) == "Точка " && Parent_form != null)
                {
                    // Point rows sit two levels under a doser. For example, the third point under
                    // doser 1 reads WP_Node_State[1, 2], where 1 is the grandparent's index and 2
                    // is the node's own index.
                    e.Node.IsExpanded = Parent_form.WP_Node_State[e.Node.Parent.Parent.Index, e.Node.Index];
                    // An open point also opens its parent row, so that a remembered open point is
                    // not hidden under a closed parent.
                    if (e.Node.IsExpanded) e.Node.Parent.IsExpanded = true;
                }
                else if (e.Node.Tag.ToString().Length > 9 && e.Node.Tag.ToString().Substring(0, 10) == "Компонент " && Parent_form != null)
                {
                    // Component rows use the same two-level indexing, on Comp_Node_State.
                    e.Node.IsExpanded = Parent_form.Comp_Node_State[e.Node.Parent.Parent.Index, e.Node.Index];
                    if (e.Node.IsExpanded) e.Node.Parent.IsExpanded = true;
                }
            }
        }

        private void CheckVisibleDoserType(object sender, NodeControlValueEventArgs e)
        {
            if (e.Node.Tag.ToString() == "Тип Дозатора")
            {
                e.Value = true;
            }
            else
            {
                e.Value = false;
            }
        }

        private void CheckVisibleComponentCount(object sender, NodeControlValueEventArgs e)
        {
            if (e.Node.Tag.ToString() == "Количество компонентов")
            {
                e.Value = true;
            }
            else
            {
                e.Value = false;
            }
        }

        /// <summary>
        /// The text editor is shown for both speed rows and for any row whose tag starts with
        /// "Doz".
        /// </summary>
        private void CheckVisibleRegs(object sender, NodeControlValueEventArgs e)
        {
            if (e.Node.Tag.ToString() == "1-ая скорость" || e.Node.Tag.ToString() == "2-ая скорость" || e.Node.Tag.ToString().Substring(0, 3) == "Doz")
            {
                e.Value = true;
            }
            else
            {
                e.Value = false;
            }
        }

        private void CheckVisibleAdd_ET_04(object sender, NodeControlValueEventArgs e)
        {
            if (e.Node.Tag.ToString() == "Адрес ЕТ-04 / ET-14")
            {
                e.Value = true;
            }
            else
            {
                e.Value = false;
            }
        }

        private void CheckVisibleCHAdd_ET_04(object sender, NodeControlValueEventArgs e)
        {
            if (e.Node.Tag.ToString() == "Канал ЕТ-04 / ET-14")
            {
                e.Value = true;
            }
            else
            {
                e.Value = false;
            }
        }

        private void CheckVisibleWeigPoint(object sender, NodeControlValueEventArgs e)
        {
            if (e.Node.Tag.ToString() == "Количество весовых точек")
            {
                e.Value = true;
            }
            else
            {
                e.Value = false;
            }
        }

        private void CheckVisibleWeigPointValue(object sender, NodeControlValueEventArgs e)
        {
            if (e.Node.Tag.ToString() == "Вес")
            {
                e.Value = true;
            }
            else
            {
                e.Value = false;
            }
        }

        private void CheckVisibleWeigPointGistValue(object sender, NodeControlValueEventArgs e)
        {
            if (e.Node.Tag.ToString() == "Гистерезис (%)")
            {
                e.Value = true;
            }
            else
            {
                e.Value = false;
            }
        }

        /// <summary>
        /// Mirror of treeViewDosers_Collapsed: it sets to true the same array slot that
        /// CheckVisibleDoserCount reads. The two handlers and that check must keep the same tag
        /// tests and indexing, or states land in the wrong slot.
        /// </summary>
        private void treeViewDosers_Expanded(object sender, TreeViewAdvEventArgs e)
        {
            if (e.Node.Tag != null)
            {
                if (e.Node.Tag.ToString() == "Количество весовых точек" && Parent_form != null)
                {
                    Parent_form.WPs_Node_State[e.Node.Parent.Index] = true;
                }
                else if (e.Node.Tag.ToString() == "Флаги" && Parent_form != null)
                {
                    Parent_form.Flags_Node_State[e.Node.Parent.Index] = true;
                }
                else if (e.Node.Tag.ToString() == "Скорости" && Parent_form != null)
                {
                    Parent_form.Speeds_Node_State[e.Node.Parent.Index] = true;
                }
                else if (e.Node.Tag.ToString().Length > 7 && e.Node.Tag.ToString().Substring(0, 7) == "Дозатор" && Parent_form != null)
                {
                    Parent_form.Dosers_Node_State[e.Node.Index] = true;
                }
                else if (e.Node.Tag.ToString().Length > 9 && e.Node.Tag.ToString().Substring(0, 10) == "Компонент " && Parent_form != null)
                {
                    // The "Компонент " and "Точка " prefixes cannot both match, so the order of
                    // these two branches does not affect the result.
                    Parent_form.Comp_Node_State[e.Node.Parent.Parent.Index, e.Node.Index] = true;
                }
                else if (e.Node.Tag.ToString().Length > 5 && e.Node.Tag.ToString().Substring(0, 6) == "Точка " && Parent_form != null)
                {
                    Parent_form.WP_Node_State[e.Node.Parent.Parent.Index, e.Node.Index] = true;
                }
            }
        }

        /// <summary>
        /// Writes false into the slot that treeViewDosers_Expanded sets to true, so that the next
        /// visibility pass keeps the node closed.
        /// </summary>
        private void treeViewDosers_Collapsed(object sender, TreeViewAdvEventArgs e)
        {
            if (e.Node.Tag != null)
            {
                if (e.Node.Tag.ToString() == "Количество весовых точек" && Parent_form != null)
                {
                    Parent_form.WPs_Node_State[e.Node.Parent.Index] = false;
                }
                else if (e.Node.Tag.ToString() == "Флаги" && Parent_form != null)
                {
                    Parent_form.Flags_Node_State[e.Node.Parent.Index] = false;
                }
                else if (e.Node.Tag.ToString() == "Скорости" && Parent_form != null)
                {
                    Parent_form.Speeds_Node_State[e.Node.Parent.Index] = false;
                }
                else if (e.Node.Tag.ToString().Length > 7 && e.Node.Tag.ToString().Substring(0, 7) == "Дозатор" && Parent_form != null)
                {
                    Parent_form.Dosers_Node_State[e.Node.Index] = false;
                }
                else if (e.Node.Tag.ToString().Length > 9 && e.Node.Tag.ToString().Substring(0, 10) == "Компонент " && Parent_form != null)
                {
                    Parent_form.Comp_Node_State[e.Node.Parent.Parent.Index, e.Node.Index] = false;
                }
                else if (e.Node.Tag.ToString().Length > 5 && e.Node.Tag.ToString().Substring(0, 6) == "Точка " && Parent_form != null)
                {
                    Parent_form.WP_Node_State[e.Node.Parent.Parent.Index, e.Node.Index] = false;
                }
            }
        }

        /// <summary>
        /// Expands the selected node's whole subtree, or the whole tree when nothing is selected.
        /// </summary>
        private void Expand_Bt_Click(object sender, EventArgs e)
        {
            if (treeViewDosers.SelectedNode != null)
                treeViewDosers.SelectedNode.ExpandAll();
            else treeViewDosers.ExpandAll();
        }

        /// <summary>
        /// Collapses the selected node's whole subtree, or the whole tree when nothing is selected.
        /// Each collapse raises Collapsed and so clears the matching state slots.
        /// </summary>
        private void Colapse_Bt_Click(object sender, EventArgs e)
        {
            if (treeViewDosers.SelectedNode != null)
                treeViewDosers.SelectedNode.CollapseAll();
            else treeViewDosers.CollapseAll();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
             base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the tree, its columns and editors, and the two buttons. The first column uses a
        /// text editor bound to each node's Text. Every other editor sits in the value column and
        /// binds by DataPropertyName to a string or number property on the node. Ranges: address 0
        /// to 100; weight 0 to 10000; hysteresis 0 to 77. Weight and hysteresis use one decimal
        /// place. Their increment decimal {1,0,0,65536} carries scale 1 in bits 16 to 23, so each
        /// step is 0.1. The dropdowns offer counts from 0 or 1 up to their listed maximum.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DosersWindow));
            this.treeColumnParam = new Aga.Controls.Tree.TreeColumn();
            this.treeColumnValue = new Aga.Controls.Tree.TreeColumn();
            this.nodeParam = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.treeViewDosers = new Aga.Controls.Tree.TreeViewAdv();
            this.nodeCB_DoserCount = new Aga.Controls.Tree.NodeControls.NodeComboBox();
            this.nodeCBDoserType = new Aga.Controls.Tree.NodeControls.NodeComboBox();
            this.nodeCBComponentCount = new Aga.Controls.Tree.NodeControls.NodeComboBox();
            this.nodeCBAddress_ET_04 = new Aga.Controls.Tree.NodeControls.NodeNumericUpDown();
            this.nodeCB_CH_Address_ET_04 = new Aga.Controls.Tree.NodeControls.NodeComboBox();
            this.nodeRegValue = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeCB_WeigPointCount = new Aga.Controls.Tree.NodeControls.NodeComboBox();
            this.nodeWPValue = new Aga.Controls.Tree.NodeControls.NodeNumericUpDown();
            this.nodeGistValue = new Aga.Controls.Tree.NodeControls.NodeNumericUpDown();
            this.Expand_Bt = new System.Windows.Forms.Button();
            this.Colapse_Bt = new System.Windows.Forms.Button();
            SuspendLayout();

            this.treeColumnParam.Header = "Параметр";
            this.treeColumnParam.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnParam.TooltipText = null;
            this.treeColumnParam.Width = 300;
            this.treeColumnValue.Header = "Значение";
            this.treeColumnValue.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnValue.TooltipText = null;
            this.treeColumnValue.Width = 200;
            this.nodeParam.DataPropertyName = "Text";
            this.nodeParam.IncrementalSearchEnabled = true;
            this.nodeParam.LeftMargin = 3;
            this.nodeParam.ParentColumn = this.treeColumnParam;
            this.treeViewDosers.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.treeViewDosers.AutoRowHeight = true;
            this.treeViewDosers.BackColor = System.Drawing.SystemColors.Window;
            this.treeViewDosers.Columns.Add(this.treeColumnParam);
            this.treeViewDosers.Columns.Add(this.treeColumnValue);
            this.treeViewDosers.DefaultToolTipProvider = null;
            this.treeViewDosers.DragDropMarkColor = System.Drawing.Color.Black;
            this.treeViewDosers.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.treeViewDosers.GridLineStyle = Aga.Controls.Tree.GridLineStyle.Horizontal | Aga.Controls.Tree.GridLineStyle.Vertical;
            this.treeViewDosers.HideSelection = true;
            this.treeViewDosers.LineColor = System.Drawing.SystemColors.ControlDark;
            this.treeViewDosers.Location = new System.Drawing.Point(0, 28);
            this.treeViewDosers.Model = null;
            this.treeViewDosers.Name = "treeViewDosers";
            this.treeViewDosers.NodeControls.Add(this.nodeParam);
            this.treeViewDosers.NodeControls.Add(this.nodeCB_DoserCount);
            this.treeViewDosers.NodeControls.Add(this.nodeCBDoserType);
            this.treeViewDosers.NodeControls.Add(this.nodeCBComponentCount);
            this.treeViewDosers.NodeControls.Add(this.nodeCBAddress_ET_04);
            this.treeViewDosers.NodeControls.Add(this.nodeCB_CH_Address_ET_04);
            this.treeViewDosers.NodeControls.Add(this.nodeRegValue);
            this.treeViewDosers.NodeControls.Add(this.nodeCB_WeigPointCount);
            this.treeViewDosers.NodeControls.Add(this.nodeWPValue);
            this.treeViewDosers.NodeControls.Add(this.nodeGistValue);
            this.treeViewDosers.SelectedNode = null;
            this.treeViewDosers.Size = new System.Drawing.Size(1075, 183);
            this.treeViewDosers.TabIndex = 15;
            this.treeViewDosers.Text = "Дозаторы";
            this.treeViewDosers.UnloadCollapsedOnReload = true;
            this.treeViewDosers.UseColumns = true;
            this.treeViewDosers.Collapsed += new EventHandler<TreeViewAdvEventArgs>(this.treeViewDosers_Collapsed);
            this.treeViewDosers.Expanded += new System.EventHandler<TreeViewAdvEventArgs>(this.treeViewDosers_Expanded);
            this.nodeCB_DoserCount.DataPropertyName = "DoserCountStr";
            this.nodeCB_DoserCount.DropDownItems.Add("0");
            this.nodeCB_DoserCount.DropDownItems.Add("1");
            this.nodeCB_DoserCount.DropDownItems.Add("2");
            this.nodeCB_DoserCount.DropDownItems.Add("3");
            this.nodeCB_DoserCount.DropDownItems.Add("4");
            this.nodeCB_DoserCount.DropDownItems.Add("5");
            this.nodeCB_DoserCount.DropDownItems.Add("6");
            this.nodeCB_DoserCount.DropDownItems.Add("7");
            this.nodeCB_DoserCount.DropDownItems.Add("8");
            this.nodeCB_DoserCount.DropDownItems.Add("9");
            this.nodeCB_DoserCount.DropDownItems.Add("10");
            this.nodeCB_DoserCount.EditEnabled = true;
            this.nodeCB_DoserCount.EditOnClick = true;
            this.nodeCB_DoserCount.IncrementalSearchEnabled = true;
            this.nodeCB_DoserCount.LeftMargin = 3;
            this.nodeCB_DoserCount.ParentColumn = this.treeColumnValue;
            this.nodeCBDoserType.DataPropertyName = "DoserTypeStr";
            this.nodeCBDoserType.DropDownItems.Add("Весовой");
            this.nodeCBDoserType.DropDownItems.Add("Весовой ПВ");
            this.nodeCBDoserType.DropDownItems.Add("Вычитающий");
            this.nodeCBDoserType.DropDownItems.Add("Импульсный");
            this.nodeCBDoserType.DropDownItems.Add("Виртуальный");
            this.nodeCBDoserType.EditEnabled = true;
            this.nodeCBDoserType.EditOnClick = true;
            this.nodeCBDoserType.IncrementalSearchEnabled = true;
            this.nodeCBDoserType.LeftMargin = 0;
            this.nodeCBDoserType.ParentColumn = this.treeColumnValue;
            this.nodeCBComponentCount.DataPropertyName = "ComponentCountStr";
            this.nodeCBComponentCount.DropDownItems.Add("1");
            this.nodeCBComponentCount.DropDownItems.Add("2");
            this.nodeCBComponentCount.DropDownItems.Add("3");
            this.nodeCBComponentCount.DropDownItems.Add("4");
            this.nodeCBComponentCount.DropDownItems.Add("5");
            this.nodeCBComponentCount.DropDownItems.Add("6");
            this.nodeCBComponentCount.DropDownItems.Add("7");
            this.nodeCBComponentCount.DropDownItems.Add("8");
            this.nodeCBComponentCount.DropDownItems.Add("9");
            this.nodeCBComponentCount.DropDownItems.Add("10");
            this.nodeCBComponentCount.EditEnabled = true;
            this.nodeCBComponentCount.EditOnClick = true;
            this.nodeCBComponentCount.IncrementalSearchEnabled = true;
            this.nodeCBComponentCount.LeftMargin = 3;
            this.nodeCBComponentCount.ParentColumn = this.treeColumnValue;
            this.nodeCBAddress_ET_04.DataPropertyName = "Address_ET_04";
            this.nodeCBAddress_ET_04.EditEnabled = true;
            this.nodeCBAddress_ET_04.EditOnClick = true;
            this.nodeCBAddress_ET_04.Increment = new decimal(new int[] {1, 0, 0, 0});
            this.nodeCBAddress_ET_04.IncrementalSearchEnabled = true;
            this.nodeCBAddress_ET_04.LeftMargin = 3;
            this.nodeCBAddress_ET_04.Maximum = new decimal(new int[] {100, 0, 0, 0});
            this.nodeCBAddress_ET_04.Minimum = new decimal(new int[] {0, 0, 0, 0});
            this.nodeCBAddress_ET_04.ParentColumn = this.treeColumnValue;
            this.nodeCB_CH_Address_ET_04.DataPropertyName = "CH_Address_ET_04_Str";
            this.nodeCB_CH_Address_ET_04.DropDownItems.Add("0");
            this.nodeCB_CH_Address_ET_04.DropDownItems.Add("1");
            this.nodeCB_CH_Address_ET_04.DropDownItems.Add("2");
            this.nodeCB_CH_Address_ET_04.DropDownItems.Add("3");
            this.nodeCB_CH_Address_ET_04.DropDownItems.Add("4");
            this.nodeCB_CH_Address_ET_04.DropDownItems.Add("5");
            this.nodeCB_CH_Address_ET_04.DropDownItems.Add("6");
            this.nodeCB_CH_Address_ET_04.DropDownItems.Add("7");
            this.nodeCB_CH_Address_ET_04.DropDownItems.Add("8");
            this.nodeCB_CH_Address_ET_04.DropDownItems.Add("9");
            this.nodeCB_CH_Address_ET_04.EditEnabled = true;
            this.nodeCB_CH_Address_ET_04.EditOnClick = true;
            this.nodeCB_CH_Address_ET_04.IncrementalSearchEnabled = true;
            this.nodeCB_CH_Address_ET_04.LeftMargin = 3;
            this.nodeCB_CH_Address_ET_04.ParentColumn = this.treeColumnValue;
            this.nodeRegValue.DataPropertyName = "RegValueStr";
            this.nodeRegValue.EditEnabled = true;
            this.nodeRegValue.EditOnClick = true;
            this.nodeRegValue.IncrementalSearchEnabled = true;
            this.nodeRegValue.LeftMargin = 3;
            this.nodeRegValue.ParentColumn = this.treeColumnValue;
            this.nodeCB_WeigPointCount.DataPropertyName = "WeigPointCountStr";
            this.nodeCB_WeigPointCount.DropDownItems.Add("0");
            this.nodeCB_WeigPointCount.DropDownItems.Add("1");
            this.nodeCB_WeigPointCount.DropDownItems.Add("2");
            this.nodeCB_WeigPointCount.DropDownItems.Add("3");
            this.nodeCB_WeigPointCount.DropDownItems.Add("4");
            this.nodeCB_WeigPointCount.EditEnabled = true;
            this.nodeCB_WeigPointCount.EditOnClick = true;
            this.nodeCB_WeigPointCount.IncrementalSearchEnabled = true;
            this.nodeCB_WeigPointCount.LeftMargin = 3;
            this.nodeCB_WeigPointCount.ParentColumn = this.treeColumnValue;
            this.nodeWPValue.DataPropertyName = "WPValue";
            this.nodeWPValue.DecimalPlaces = 1;
            this.nodeWPValue.EditEnabled = true;
            this.nodeWPValue.EditOnClick = true;
            this.nodeWPValue.Increment = new decimal(new int[] {1, 0, 0, 65536});
            this.nodeWPValue.IncrementalSearchEnabled = true;
            this.nodeWPValue.LeftMargin = 3;
            this.nodeWPValue.Maximum = new decimal(new int[] {10000, 0, 0, 0});
            this.nodeWPValue.Minimum = new decimal(new int[] {0, 0, 0, 0});
            this.nodeWPValue.ParentColumn = this.treeColumnValue;
            this.nodeGistValue.DataPropertyName = "GistValue";
            this.nodeGistValue.DecimalPlaces = 1;
            this.nodeGistValue.EditEnabled = true;
            this.nodeGistValue.EditOnClick = true;
            this.nodeGistValue.Increment = new decimal(new int[] {1, 0, 0, 65536});
            this.nodeGistValue.IncrementalSearchEnabled = true;
            this.nodeGistValue.LeftMargin = 3;
            this.nodeGistValue.Maximum = new decimal(new int[] {77, 0, 0, 0});
            this.nodeGistValue.Minimum = new decimal(new int[] {0, 0, 0, 0});
            this.nodeGistValue.ParentColumn = this.treeColumnValue;
            this.Expand_Bt.Image = ((System.Drawing.Image)(resources.GetObject("Expand_Bt.Image")));
            this.Expand_Bt.Location = new System.Drawing.Point(4, 2);
            this.Expand_Bt.Name = "Expand_Bt";
            this.Expand_Bt.Size = new System.Drawing.Size(23, 25);
            this.Expand_Bt.TabIndex = 156;
            this.Expand_Bt.UseVisualStyleBackColor = true;
            this.Expand_Bt.Click += new EventHandler(this.Expand_Bt_Click);
            this.Colapse_Bt.Image = Calbedor.Net.Properties.Resources.Collapse;
            this.Colapse_Bt.Location = new System.Drawing.Point(33, 2);
            this.Colapse_Bt.Name = "Colapse_Bt";
            this.Colapse_Bt.Size = new System.Drawing.Size(23, 25);
            this.Colapse_Bt.TabIndex = 157;
            this.Colapse_Bt.UseVisualStyleBackColor = true;
            this.Colapse_Bt.Click += new EventHandler(this.Colapse_Bt_Click);
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1075, 211);
            Controls.Add(this.Colapse_Bt);
            Controls.Add(this.Expand_Bt);
            Controls.Add(this.treeViewDosers);
            DockAreas = ((WeifenLuo.WinFormsUI.Docking.DockAreas)((((WeifenLuo.WinFormsUI.Docking.DockAreas.Float | WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft) | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight) | WeifenLuo.WinFormsUI.Docking.DockAreas.DockTop) | WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom));
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DosersWindow";
            ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockLeftAutoHide;
            TabText = "Дозаторы";
            Text = "Дозаторы";
            ResumeLayout(false);
        }
    }
}
