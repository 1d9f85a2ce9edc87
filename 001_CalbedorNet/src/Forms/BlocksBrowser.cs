/*
 * Dockable tool window that lists the compiler's functions, shows their call tree and the
 * arguments and variables of the chosen function, and lets the user build the poll table
 * `Parent_M.WP_Memory_Table`, which `List_Blocks` displays as text lines. A finished compile fires
 * `FillBlocks`, which rebuilds the function list, the poll table lines and the tree. Picking a
 * function in the list, or a node in the tree, sets the shared `Selected*` properties and then
 * calls `FillVariables`, which draws the grid from them. `BT_Add_Block_Click` reads the same
 * properties to add an entry. `Parent_M` must be assigned before `FillBlocks` or any poll table
 * button runs, because those paths dereference it without a check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Calbedor.Net.Classes;
using Calbedor.Net.Classes.Compilers;
using Calbedor.Net.Classes.Utils;
using ValneZo;
using Function = Calbedor.Net.Classes.Compilers.Function;

namespace Calbedor.Net.Forms
{
    public class BlocksBrowser : Dock.ToolWindow
    {
        /// <summary>
        /// Longest name among functions that have arguments or variables. It is only ever raised,
        /// never reset, and it sets the padding width of the poll table lines.
        /// </summary>
        int Max_Name_Lenght;
        public MainForm Parent_M;

        private System.ComponentModel.IContainer components = null;
        private ValneZo.ActualListView actualListView1;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Label labelFrontCover;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.DataGridViewTextBoxColumn VarName;
        private System.Windows.Forms.DataGridViewCheckBoxColumn VarStatic;
        private System.Windows.Forms.DataGridViewTextBoxColumn VarValue;
        private System.Windows.Forms.DataGridViewTextBoxColumn VarType;
        public System.Windows.Forms.Button BT_Remove;
        public System.Windows.Forms.Label label1;
        public System.Windows.Forms.Button BT_Clear;
        public System.Windows.Forms.Button BT_Add_All;
        private System.Windows.Forms.ListBox List_Blocks;
        public System.Windows.Forms.Button BT_Add_Block;
        public System.Windows.Forms.Label label2;
        private System.Windows.Forms.TreeView referencesTreeView;

        /// <summary>
        /// Function whose details the grid shows. It is set both by the list view and by tree
        /// selection.
        /// </summary>
        public Function? SelectedFunction { get; set; }
        /// <summary>
        /// Zero-based occurrence of the selected function among same-named nodes in the tree. -1
        /// means no tree block is chosen, so the grid shows address "0" and "&lt;Select block&gt;"
        /// for statics.
        /// </summary>
        public int SelectedBlock { get; set; }
        /// <summary>
        /// Sum of `StaticSize` over the function tree entries that precede the selected node, shown
        /// in hex in the grid header.
        /// </summary>
        public int SelectedBlockStaticAddress { get; set; }
        /// <summary>
        /// Zero-based position of the selected node among the counted tree entries. Together with
        /// the function index, it identifies a poll table entry.
        /// </summary>
        public int SelectedBlockCallIndex { get; set; }

        public BlocksBrowser()
        {
            // `TabText` must be copied after `InitializeComponent` sets `Text`, otherwise the dock
            // tab would show an empty caption.
            InitializeComponent();
            TabText = Text;
            labelFrontCover.Dock = DockStyle.Fill;
            // The tree panel starts hidden. `FillBlocks` and the list selection handler uncollapse
            // it.
            splitContainer2.Panel1Collapsed = true;

            // The compile event may arrive off the UI thread, so `FillBlocks` checks
            // `InvokeRequired` and marshals itself before touching controls.
            MainForm.Compiler.OnCompileFinished += (s, e) => FillBlocks();
            actualListView1.SelectedIndexChanged += ActualListView1_SelectedIndexChanged;
            referencesTreeView.AfterSelect += ReferencesTreeView_AfterSelect;
        }

        /// <summary>
        /// Finds the first function whose `ToString()` equals the tree node text, since tree nodes
        /// are labelled with that same `ToString()`. It then selects the list item at the same
        /// position, because `FillBlocks` adds items in the order of `Functions`. When there is no
        /// match, the list selection is left unchanged.
        /// </summary>
        private void Select_Function(string Name)
        {
            int Val = 0;
            bool bFound = false;
            foreach (Function f in MainForm.Compiler!.Functions!)
            {
                if (f.ToString() == Name)
                {
                    SelectedFunction = f;
                    bFound = true;
                    break;
                }
                Val++;
            }
            if (bFound)
                actualListView1.SelectedItem = actualListView1.Items[Val];
        }
        /// <summary>
        /// Turns the selected tree node into `SelectedBlock`, `SelectedBlockCallIndex` and
        /// `SelectedBlockStaticAddress` by walking the flattened tree alongside `_FunctionsTree`.
        /// When called with null, the function name stays empty and nothing changes.
        /// </summary>
        private void ReferencesTreeView_AfterSelect(object? sender, TreeViewEventArgs? e)
        {
            string function_name = "";
            if (e != null)
                function_name = e.Node.Text;
            if (function_name != "")
            {
                // Preorder flattening whose element 0 is the root label node, so tree node `i`
                // pairs with function tree entry `i - 1`.
                var secondTier = BlocksBrowser.GetNodes(referencesTreeView.Nodes[0]);
                int val = 0;
                int refIndex = 0;

                SelectedBlockStaticAddress = 0;
                var functions = MainForm.Compiler!._FunctionsTree.ToList();
                // Example with preorder nodes [root, A, B, A], sizes 8, 4, 8, and the second A
                // selected. At i=1: refIndex=1, val=1, addr=8. At i=2: refIndex=2, addr=12. At
                // i=3: refIndex=3, val=2, then break. Result: block 1, call index 2, address 0xC.
                for (int i = 1; i < secondTier.Count; i++)
                {
                    try
                    {
                        // Entries with `FunctionIndex == -1` are not counted and add no static
                        // size. The empty catch means an index past the end of `functions` does
                        // not stop the walk here.
                        if (functions[i - 1].FunctionIndex == -1)
                            continue;
                    }
                    catch { }

                    refIndex++;

                    // `val` counts nodes with the selected node's text, up to and including that
                    // node, giving its occurrence number among same-named nodes.
                    if (secondTier[i].Text == e!.Node.Text && e.Node.Text == function_name)
                        ++val;
                    // The break comes before the size is added, so the selected node's own
                    // `StaticSize` is left out of its address.
                    if (secondTier[i] == e.Node)
                        break;

                    SelectedBlockStaticAddress += functions[i - 1].StaticSize;
                }
                SelectedBlock = val - 1;
                SelectedBlockCallIndex = refIndex - 1;

                // Order matters here: the `Selected*` values are set first, so `FillVariables`
                // reads them after `Select_Function` has picked the function.
                Select_Function(function_name);
                FillVariables();
            }
        }
        /// <summary>
        /// Recursive depth-first preorder list that includes `Node` itself, followed by all of its
        /// descendants.
        /// </summary>
        public static List<TreeNode> GetNodes(TreeNode Node)
        {
            List<TreeNode> nodes = new List<TreeNode>() { Node };
            foreach (TreeNode item in Node.Nodes)
                nodes.AddRange(GetNodes(item));

            return nodes;
        }

        private void ActualListView1_SelectedIndexChanged(object? sender, EventArgs? e)
        {
            // The list view index is used directly as an index into `Functions`, which matches
            // because `FillBlocks` fills the list in that order.
            Function? f = MainForm.Compiler!.Functions?[actualListView1.SelectedIndex];
            SelectedFunction = f;

            if (f != null)
            {
                // Both branches uncollapse the tree panel the same way. Only a function with
                // references causes the tree to be rebuilt.
                if (f.RefCount> 0)
                {
                    splitContainer2.Panel1Collapsed = false;
                    splitContainer2.SplitterWidth = 4;
                    splitContainer2.SplitterDistance = 300;
                    splitContainer2.IsSplitterFixed = false;

                    FilterBlocks(f);
                }
                else
                {
                    splitContainer2.Panel1Collapsed = false;
                    splitContainer2.SplitterWidth = 4;
                    splitContainer2.SplitterDistance = 300;
                    splitContainer2.IsSplitterFixed = false;
                }
                // A new list selection forgets any tree block, so the grid shows address "0" and
                // "<Select block>" for static variables.
                SelectedBlock = -1;
                FillVariables();
            }
        }

        /// <summary>
        /// Rebuilds the whole call tree from `_FunctionsTree`, regardless of the argument. The
        /// layout is suspended during the rebuild, and the `finally` resumes it even if building
        /// the tree throws.
        /// </summary>
        private void FilterBlocks(Function? selectedFunction)
        {
            referencesTreeView.SuspendLayout();
            try
            {
                referencesTreeView.Nodes.Clear();
                // The root text is compared literally in `referencesTreeView_KeyUp` to tell
                // top-level nodes from nested ones, so both places must change together.
                TreeNode rootNode = referencesTreeView.Nodes.Add("Дерево функций");

                var functionsTree = MainForm.Compiler!._FunctionsTree;
                AddNodesToNode(rootNode, functionsTree.Root);

                rootNode.ExpandAll();
            }
            finally
            {
                referencesTreeView.ResumeLayout();
            }
        }

        /// <summary>
        /// Mirrors each child of the function tree node as a display node labelled with
        /// `Function.ToString()`, recursing depth first.
        /// </summary>
        void AddNodesToNode(TreeNode displayingNode, Calbedor.Net.Classes.Utils.TreeNode<Function> functionalNode)
        {
            foreach (var fNode in functionalNode.Nodes)
            {
                TreeNode childNode = displayingNode.Nodes.Add(fNode.Value.ToString());
                AddNodesToNode(childNode, fNode);
            }
        }

        /// <summary>
        /// Full refresh after compilation or load. It rebuilds the numbered function list, sizes
        /// the left pane, rebuilds the poll table lines, and reopens and refills the call tree.
        /// </summary>
        public void FillBlocks()
        {
            ushort stringLen = 0;
            int Qty = 0;
            if (InvokeRequired)
            {
                Invoke(new Action(() => FillBlocks()));
                return;
            }

            // The cover label is shown only when there are no functions. The constructor docks it
            // to fill the window.
            labelFrontCover.Visible = MainForm.Compiler!.Functions == null || MainForm.Compiler!.Functions!.Count == 0;
            if (!(MainForm.Compiler!.Functions == null || MainForm.Compiler!.Functions!.Count == 0))
            {
                actualListView1.SuspendLayout();
                actualListView1.Items.Clear();
                foreach (Function item in MainForm.Compiler!.Functions!)
                {
                    // Only functions with arguments or variables widen the padding width used for
                    // poll table lines.
                    if (item.Arguments.Count > 0 || item.Variables.Count > 0)
                        if (Max_Name_Lenght < item.Name.Length)
                            Max_Name_Lenght = item.Name.Length;
                    // `stringLen` tracks the longest name of any function and feeds the splitter
                    // width below.
                    if (stringLen < item.Name.Length)
                        stringLen = (ushort)item.Name.Length;

                    // Clearing `Items` first removes the designer's sample items. Labels are
                    // zero-based, for example "0. Name".
                    actualListView1.Items.Add(new ActualListViewItem() { Text = Qty.ToString() + ". " + item.Name });
                    ++Qty;
                }
                actualListView1.ResumeLayout();
                // When the list view reports no width, the name length is scaled by 11 instead.
                // For example, a 10-character longest name gives a splitter distance of 0 + 20 +
                // 110 = 130.
                if (actualListView1.DesiredWidth == 0)
                    stringLen *= 11;

                splitContainer1.SplitterDistance = actualListView1.DesiredWidth + 20 + stringLen;
            }

            ReloadBlocks_List();

            ReferencesTreeView_AfterSelect(null, null);

            splitContainer2.Panel1Collapsed = false;
            splitContainer2.SplitterWidth = 4;
            splitContainer2.SplitterDistance = 300;
            splitContainer2.IsSplitterFixed = false;
            FilterBlocks(null);
        }

        /// <summary>
        /// Rebuilds the grid for `SelectedFunction`. It writes a header row with the block address,
        /// then the arguments, then the static variables, then the other variables. Numbering
        /// starts at 1 for arguments and again for variables, and it continues from the static
        /// variables into the non-static ones. Nothing happens when no function is selected or its
        /// `Variables` is null.
        /// </summary>
        private void FillVariables()
        {
            if (SelectedFunction != null)
            {
                if (SelectedFunction.Variables != null)
                {
                    dataGridView1.SuspendLayout();
                    dataGridView1.Rows.Clear();
                    string staticAddress;
                    // Example: with a block selected and address 12, the header reads "Блок - A
                    // (0xC)". With no block selected, the address part is "0".
                    if (SelectedBlock >= 0)
                        staticAddress = $"0x{SelectedBlockStaticAddress:X}";
                    else staticAddress = "0";

                    dataGridView1.Rows.Add(new object[]
                    {
                        "Блок - "+SelectedFunction.Name+" (" +
                            staticAddress +")" ,false,"",""
                    });
                    if (SelectedFunction.Arguments.Count > 0)
                        dataGridView1.Rows.Add(new object[]
                        {
                            "    Аргументы" ,false,"",""
                        });

                    uint c = 1;
                    foreach (FunctionVariable item in SelectedFunction.Arguments)
                    {
                        string value = "";
                        value = "<Unknown>";

                        dataGridView1.Rows.Add(new object[]
                        {
                            "                "+c.ToString()+". "+item.Name , false,value,item.Type
                        });
                        ++c;
                    }

                    if (SelectedFunction.Variables.Count > 0)
                        dataGridView1.Rows.Add(new object[]
                        {
                            "    Переменные",false,"","",
                        });

                    c = 1;
                    // Static variables are listed first. In this loop only the first two branches
                    // can apply, so the value is "<Select block>" without a block and "<Unknown>"
                    // with one.
                    foreach (FunctionVariable item in SelectedFunction.Variables.Where(x => x.Modifiers.HasFlag(FunctionVarModifiers.Static)))
                    {
                        string value = "";
                        if ((SelectedBlock < 0) && item.Modifiers.HasFlag(FunctionVarModifiers.Static))
                            value = "<Select block>";
                        else if ((SelectedBlock >= 0) && item.Modifiers.HasFlag(FunctionVarModifiers.Static))
                            value = "<Unknown>";
                        else if (!SelectedFunction.IsBlock && item.Modifiers.HasFlag(FunctionVarModifiers.Static))
                            value = "<Unknown>";
                        else if (!item.Modifiers.HasFlag(FunctionVarModifiers.Static))
                            value = "<Not in breakpoint>";

                        // `staticAddress` is reused here as the type column text: optional "Static
                        // " and "Ponter " prefixes followed by the type.
                        staticAddress = item.Modifiers.HasFlag(FunctionVarModifiers.Static) ? "Static " : "";
                        staticAddress += item.Modifiers.HasFlag(FunctionVarModifiers.Pointer) ? "Ponter " : "";
                        staticAddress += item.Type;


                        dataGridView1.Rows.Add(new object[]
                        {
                            "                "+c.ToString()+". "+item.Name,item.Modifiers.HasFlag(FunctionVarModifiers.Static),value,staticAddress
                        });
                        ++c;
                    }

                    // Every variable in this loop lacks the Static flag, so the first three
                    // branches fail and each value becomes "<Not in breakpoint>".
                    foreach (FunctionVariable item in SelectedFunction.Variables.Where(x => !x.Modifiers.HasFlag(FunctionVarModifiers.Static)))
                    {
                        string value = "";
                        if ((SelectedBlock < 0) && item.Modifiers.HasFlag(FunctionVarModifiers.Static))
                            value = "<Select block>";
                        else if ((SelectedBlock >= 0) && item.Modifiers.HasFlag(FunctionVarModifiers.Static))
                            value = "<Unknown>";
                        else if (!SelectedFunction.IsBlock && item.Modifiers.HasFlag(FunctionVarModifiers.Static))
                            value = "<Unknown>";
                        else if (!item.Modifiers.HasFlag(FunctionVarModifiers.Static))
                            value = "<Not in breakpoint>";

                        staticAddress = item.Modifiers.HasFlag(FunctionVarModifiers.Static) ? "Static " : "";
                        staticAddress += item.Modifiers.HasFlag(FunctionVarModifiers.Pointer) ? "Ponter " : "";
                        staticAddress += item.Type;


                        dataGridView1.Rows.Add(new object[]
                        {
                            "                "+c.ToString()+". "+item.Name,item.Modifiers.HasFlag(FunctionVarModifiers.Static),value,staticAddress
                        });
                        ++c;
                    }
                    dataGridView1.ResumeLayout();
                }
            }
        }

        public void BlocksBrowser_Load(object sender, EventArgs e)
        {
            FillBlocks();
        }

        /// <summary>
        /// Rebuilds the text lines of `List_Blocks` from `Parent_M.WP_Memory_Table`, then asks the
        /// blocks viewer to reload. Table entries whose function has no arguments or variables get
        /// no line.
        /// </summary>
        public void ReloadBlocks_List()
        {
            int TempLoop = 0;
            List_Blocks.Items.Clear();
            if ((MainForm.Compiler!.Functions?.Count ?? 0) == 0)
                return;
            foreach (Function item in MainForm.Compiler!.Functions!)
            {
                if (item.Arguments.Count > 0 || item.Variables.Count > 0)
                    if (Max_Name_Lenght < item.Name.Length)
                        Max_Name_Lenght = item.Name.Length;
            }

            TempLoop = 0;
            while (TempLoop < Parent_M!.WP_Memory_Table.Count)
            {
                // Any entry pointing past the current function list discards the whole poll table
                // and all its lines before returning.
                if (Parent_M.WP_Memory_Table[TempLoop].function_index >= MainForm.Compiler.Functions.Count)
                {
                    List_Blocks.Items.Clear();
                    Parent_M.WP_Memory_Table.Clear();
                    return;
                }
                try
                {
                    // Other failures while formatting one entry, such as a negative index, only
                    // show a message naming that entry's index, and the loop continues with the
                    // next entry.
                    Function item = MainForm.Compiler!.Functions![Parent_M.WP_Memory_Table[TempLoop].function_index];
                    if (item.Arguments.Count > 0 || item.Variables.Count > 0)
                    {
                        string? OutputTable = "";
                        string Pad = "";
                        string Pad1 = "";
                        int Pad2 = 0;
                        int DataSize = 0;
                        // Four bytes are counted per argument or variable. For example, 2
                        // arguments and 8 variables give 40.
                        DataSize = (item.Arguments.Count + item.Variables.Count) * 4;

                        // Right-aligns sizes below 100 to three characters. For example, 8 becomes
                        // "  8" and 40 becomes " 40".
                        if (DataSize < 10)
                            Pad1 = "  ";
                        else if (DataSize < 100)
                            Pad1 = " ";

                        Pad2 = item.Name.Length;
                        // Pads the name to `Max_Name_Lenght`. For example, with a width of 6,
                        // "Pump" gets two spaces, plus one more when `SelectedBlock` is 9 or less.
                        while (Pad2 < Max_Name_Lenght)
                        {
                            Pad += " ";
                            ++Pad2;
                        }
                        if (SelectedBlock <= 9)
                            Pad += " ";

                        OutputTable = item.Name + Pad + "(" +
                             Parent_M.WP_Memory_Table[TempLoop].function_call_index.ToString() + ")" +
                            "  Размер: " + Pad1 + Convert.ToString(DataSize) + " байт";
                        List_Blocks.Items.Add(OutputTable);
                    }
                }
                catch
                {
                    MessageBox.Show("Пропущена функция с индексом - " + Convert.ToString(Parent_M!.WP_Memory_Table[TempLoop].function_index));
                }
                TempLoop++;
            }
            Parent_M.m_BlocksViewer.reload_blocks();
        }

        /// <summary>
        /// Adds the selected function at `SelectedBlockCallIndex` to the poll table and to the
        /// list, using the same line format as `ReloadBlocks_List`. An existing pair of function
        /// index and call index is refused with a message.
        /// </summary>
        private void BT_Add_Block_Click(object sender, EventArgs e)
        {
            if (SelectedFunction == null || SelectedFunction.Variables == null) return;
            for (int i = 0; i < Parent_M!.WP_Memory_Table.Count; i++)
            {
                if (Parent_M.WP_Memory_Table[i].function_index == SelectedFunction.FunctionIndex &&
                    Parent_M.WP_Memory_Table[i].function_call_index == SelectedBlockCallIndex)
                {
                    MessageBox.Show("Блок уже есть, в таблице опроса!");
                    return;
                }
            }

            // Only functions with arguments or variables, and at least one reference, can be
            // added. Every other case falls through to the error message.
            if ((SelectedFunction.Arguments.Count > 0 || SelectedFunction.Variables.Count > 0))
            {
                if (SelectedFunction.References.Count > 0)
                {
                    string? OutputTable = "";
                    string Pad = "";
                    string Pad1 = "";
                    int Pad2 = 0;
                    int DataSize = 0;
                    DataSize = (SelectedFunction.Arguments.Count + SelectedFunction.Variables.Count) * 4;

                    if (DataSize < 10)
                        Pad1 = "  ";
                    else if (DataSize < 100)
                        Pad1 = " ";
                    Pad2 = SelectedFunction.Name.Length;
                    while (Pad2 < Max_Name_Lenght)
                    {
                        Pad += " ";
                        ++Pad2;
                    }
                    if (SelectedBlock <= 9)
                        Pad += " ";

                    OutputTable = SelectedFunction.Name + Pad + "(" + SelectedBlockCallIndex.ToString() + ")" +
                        "  Размер: " + Pad1 + Convert.ToString(DataSize) + " байт";
                    MainForm.WP_Memory_Table_C m = new MainForm.WP_Memory_Table_C();
                    // Both indices are stored as `short`, so values outside the `short` range
                    // would not be kept as they are.
                    m.function_index = (short)SelectedFunction.FunctionIndex;
                    m.function_call_index = (short)SelectedBlockCallIndex;
                    Parent_M.WP_Memory_Table.Add(m);
                    List_Blocks.Items.Add(OutputTable);
                    Parent_M.m_BlocksViewer.reload_blocks();
                    return;
                }
            }
            MessageBox.Show("Не возможно добавить этот блок!!!");
        }

        /// <summary>
        /// Removes the same position from the table and from the list. The table is updated first,
        /// while `SelectedIndex` still points at the item to remove.
        /// </summary>
        private void BT_Remove_Click(object sender, EventArgs e)
        {
            if (List_Blocks.SelectedIndex >= 0)
            {
                Parent_M!.WP_Memory_Table.RemoveAt(List_Blocks.SelectedIndex);
                List_Blocks.Items.RemoveAt(List_Blocks.SelectedIndex);
                Parent_M.m_BlocksViewer.reload_blocks();
            }
        }

        /// <summary>
        /// F12 opens the source of the selected tree node. A top-level node opens its function's
        /// own line. A nested node opens the matching call site inside its parent function. The
        /// root itself has no parent, so it does nothing.
        /// </summary>
        private void referencesTreeView_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F12)
            {
                if (sender == null) return;
                TreeView tree = (TreeView)sender;

                TreeNode? node = tree.SelectedNode;
                TreeNode? parent = node?.Parent;

                if (parent == null) return;
                if (parent.Text == "Дерево функций")
                {
                    // The function name is taken from the second space-separated token of the node
                    // text, with that token's last two characters dropped.
                    string[] args = node!.Text.Split(' ');
                    var fname = args[1].Substring(0, args[1].Length - 2);
                    var findex = Convert.ToInt32(args[2].Substring(4));

                    var func = MainForm.Compiler!.Functions!.FirstOrDefault(x => x.Name == fname);
                    if (func != null)
                    {
                        Program.MainForm.OpenLogicLine(func.FileLine, func.FilePath);
                    }
                }
                else
                {
                    string[] prs = parent.Text.Split(' ');

                    var pfname = prs[1].Substring(0, prs[1].Length - 2);
                    var pfindex = Convert.ToInt32(prs[2].Substring(4));
                    var pfunc = MainForm.Compiler!.Functions!.FirstOrDefault(x => x.Name == pfname);

                    string[] args = node!.Text.Split(' ');

                    string fname = "";
                    string findex_str = "";

                    // When the second token is "C", the name spans three tokens, and the index
                    // token moves one place to the right.
                    if (args[1] == "C")
                    {
                        fname = args[1] + " " + args[2] + " " + args[3].Substring(0, args[3].Length - 2);
                        findex_str = args[4];
                    }
                    else
                    {
                        fname = args[1].Substring(0, args[1].Length - 2);
                        findex_str = args[2];
                    }


                    var findex = Convert.ToInt32(findex_str.Substring(4));
                    var func = MainForm.Compiler!.Functions!.FirstOrDefault(x => x.Name == fname);

                    // Counts earlier siblings with identical text, so the Nth duplicate node is
                    // mapped to the Nth reference from `pfunc` to `func`.
                    var nodeIndex = parent.Nodes.Cast<TreeNode>().Count(x => x.Text == node.Text && x.Index < node.Index);


                    if (func != null && pfunc != null)
                    {
                        // `ReferencesBlocks` entries are read as Item1 file path, Item2 line and
                        // Item3 target function.
                        var refer = pfunc.ReferencesBlocks.Where(x => x.Item3 == func).Skip(nodeIndex).First();
                        Program.MainForm.OpenLogicLine(refer.Item2, refer.Item1);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the list and the poll table together, and notifies the blocks viewer only when
        /// there was something to clear.
        /// </summary>
        private void BT_Clear_Click(object sender, EventArgs e)
        {
            if (List_Blocks.Items.Count > 0)
            {
                List_Blocks.Items.Clear();
                Parent_M!.WP_Memory_Table.Clear();
                Parent_M.m_BlocksViewer.reload_blocks();
            }
        }

        /// <summary>
        /// Selects the child at `childIndex` under the first node in the flattened tree whose text
        /// is `parentText`. Setting `SelectedNode` raises `AfterSelect`, which recomputes the block
        /// selection and the grid.
        /// </summary>
        public void ShowFirstChildren(string parentText, int childIndex)
        {
            var parent = referencesTreeView.FlattenTree().FirstOrDefault(x => x.Text == parentText);
            referencesTreeView.SelectedNode = parent!.Nodes[childIndex];
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The four numbered list items are placeholders that `FillBlocks` clears.
        /// The static and value grid columns are hidden. The "&gt;&gt;" button is hidden, disabled
        /// and has no click handler. The front cover label is created with zero size and only
        /// becomes visible through the constructor's `Dock.Fill`.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BlocksBrowser));
            ValneZo.ActualListViewItem actualListViewItem5 = new ValneZo.ActualListViewItem();
            ValneZo.ActualListViewItem actualListViewItem6 = new ValneZo.ActualListViewItem();
            ValneZo.ActualListViewItem actualListViewItem7 = new ValneZo.ActualListViewItem();
            ValneZo.ActualListViewItem actualListViewItem8 = new ValneZo.ActualListViewItem();
            dataGridView1 = new System.Windows.Forms.DataGridView();
            VarName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            VarStatic = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            VarValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            VarType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            splitContainer1 = new System.Windows.Forms.SplitContainer();
            actualListView1 = new ValneZo.ActualListView();
            splitContainer2 = new System.Windows.Forms.SplitContainer();
            referencesTreeView = new System.Windows.Forms.TreeView();
            label2 = new System.Windows.Forms.Label();
            BT_Remove = new System.Windows.Forms.Button();
            label1 = new System.Windows.Forms.Label();
            BT_Clear = new System.Windows.Forms.Button();
            BT_Add_All = new System.Windows.Forms.Button();
            List_Blocks = new System.Windows.Forms.ListBox();
            BT_Add_Block = new System.Windows.Forms.Button();
            labelFrontCover = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)dataGridView1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)splitContainer1).BeginInit();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)splitContainer2).BeginInit();
            splitContainer2.Panel1.SuspendLayout();
            splitContainer2.Panel2.SuspendLayout();
            splitContainer2.SuspendLayout();
            SuspendLayout();
            // 
            // dataGridView1
            // 
            dataGridView1.AllowUserToAddRows = false;
            dataGridView1.AllowUserToDeleteRows = false;
            dataGridView1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { VarName, VarStatic, VarValue, VarType });
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            dataGridView1.DefaultCellStyle = dataGridViewCellStyle2;
            dataGridView1.Location = new System.Drawing.Point(2, 23);
            dataGridView1.Name = "dataGridView1";
            dataGridView1.RowHeadersVisible = false;
            dataGridView1.RowTemplate.Height = 32;
            dataGridView1.Size = new System.Drawing.Size(332, 498);
            dataGridView1.TabIndex = 1;
            // 
            // VarName
            // 
            VarName.FillWeight = 30F;
            VarName.HeaderText = "Имя";
            VarName.Name = "VarName";
            VarName.ReadOnly = true;
            VarName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // VarStatic
            // 
            VarStatic.FillWeight = 12F;
            VarStatic.HeaderText = "Статик";
            VarStatic.Name = "VarStatic";
            VarStatic.ReadOnly = true;
            VarStatic.Visible = false;
            // 
            // VarValue
            // 
            VarValue.FillWeight = 40F;
            VarValue.HeaderText = "Значение";
            VarValue.Name = "VarValue";
            VarValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            VarValue.Visible = false;
            // 
            // VarType
            // 
            VarType.FillWeight = 20F;
            VarType.HeaderText = "Тип";
            VarType.Name = "VarType";
            VarType.ReadOnly = true;
            VarType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // splitContainer1
            // 
            splitContainer1.BackColor = System.Drawing.SystemColors.Control;
            splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            splitContainer1.Location = new System.Drawing.Point(0, 0);
            splitContainer1.Name = "splitContainer1";
            splitContainer1.Panel1.Controls.Add(actualListView1);
            splitContainer1.Panel2.Controls.Add(splitContainer2);
            splitContainer1.Size = new System.Drawing.Size(1469, 521);
            splitContainer1.SplitterDistance = 313;
            splitContainer1.TabIndex = 2;
            // 
            // actualListView1
            // 
            actualListView1.AutoScroll = true;
            actualListView1.AutoScrollMinSize = new System.Drawing.Size(0, 168);
            actualListView1.DisplayedIndex = 0;
            actualListView1.Dock = System.Windows.Forms.DockStyle.Fill;
            actualListView1.Groups = (System.Collections.Generic.List<string>)resources.GetObject("actualListView1.Groups");
            actualListView1.IsSuspended = false;
            actualListView1.ItemPadding = new System.Windows.Forms.Padding(5, 6, 4, 2);
            actualListViewItem5.AdditionalInformation = null;
            actualListViewItem5.BackColor = System.Drawing.Color.Gainsboro;
            actualListViewItem5.Description = "";
            actualListViewItem5.Font = new System.Drawing.Font("Verdana", 10F);
            actualListViewItem5.ForeColor = System.Drawing.Color.Black;
            actualListViewItem5.GroupKeys = (System.Collections.Generic.List<string>)resources.GetObject("actualListViewItem5.GroupKeys");
            actualListViewItem5.HoverBackColor = System.Drawing.Color.FromArgb(85, 173, 216, 230);
            actualListViewItem5.Icon = null;
            actualListViewItem5.SelectedBackColor = System.Drawing.Color.FromArgb(200, 173, 216, 230);
            actualListViewItem5.SelectedForeColor = System.Drawing.Color.Black;
            actualListViewItem5.Text = "1";
            actualListViewItem5.Tip = "";
            actualListViewItem5.Type = "";
            actualListViewItem6.AdditionalInformation = null;
            actualListViewItem6.BackColor = System.Drawing.Color.Gainsboro;
            actualListViewItem6.Description = "";
            actualListViewItem6.Font = new System.Drawing.Font("Verdana", 10F);
            actualListViewItem6.ForeColor = System.Drawing.Color.Black;
            actualListViewItem6.GroupKeys = (System.Collections.Generic.List<string>)resources.GetObject("actualListViewItem6.GroupKeys");
            actualListViewItem6.HoverBackColor = System.Drawing.Color.FromArgb(85, 173, 216, 230);
            actualListViewItem6.Icon = null;
            actualListViewItem6.SelectedBackColor = System.Drawing.Color.FromArgb(200, 173, 216, 230);
            actualListViewItem6.SelectedForeColor = System.Drawing.Color.Black;
            actualListViewItem6.Text = "2";
            actualListViewItem6.Tip = "";
            actualListViewItem6.Type = "";
            actualListViewItem7.AdditionalInformation = null;
            actualListViewItem7.BackColor = System.Drawing.Color.Gainsboro;
            actualListViewItem7.Description = "";
            actualListViewItem7.Font = new System.Drawing.Font("Verdana", 10F);
            actualListViewItem7.ForeColor = System.Drawing.Color.Black;
            actualListViewItem7.GroupKeys = (System.Collections.Generic.List<string>)resources.GetObject("actualListViewItem7.GroupKeys");
            actualListViewItem7.HoverBackColor = System.Drawing.Color.FromArgb(85, 173, 216, 230);
            actualListViewItem7.Icon = null;
            actualListViewItem7.SelectedBackColor = System.Drawing.Color.FromArgb(200, 173, 216, 230);
            actualListViewItem7.SelectedForeColor = System.Drawing.Color.Black;
            actualListViewItem7.Text = "3";
            actualListViewItem7.Tip = "";
            actualListViewItem7.Type = "";
            actualListViewItem8.AdditionalInformation = null;
            actualListViewItem8.BackColor = System.Drawing.Color.Gainsboro;
            actualListViewItem8.Description = "";
            actualListViewItem8.Font = new System.Drawing.Font("Verdana", 10F);
            actualListViewItem8.ForeColor = System.Drawing.Color.Black;
            actualListViewItem8.GroupKeys = (System.Collections.Generic.List<string>)resources.GetObject("actualListViewItem8.GroupKeys");
            actualListViewItem8.HoverBackColor = System.Drawing.Color.FromArgb(85, 173, 216, 230);
            actualListViewItem8.Icon = null;
            actualListViewItem8.SelectedBackColor = System.Drawing.Color.FromArgb(200, 173, 216, 230);
            actualListViewItem8.SelectedForeColor = System.Drawing.Color.Black;
            actualListViewItem8.Text = "4";
            actualListViewItem8.Tip = "";
            actualListViewItem8.Type = "";
            actualListView1.Items.Add(actualListViewItem5);
            actualListView1.Items.Add(actualListViewItem6);
            actualListView1.Items.Add(actualListViewItem7);
            actualListView1.Items.Add(actualListViewItem8);
            actualListView1.Location = new System.Drawing.Point(0, 0);
            actualListView1.Name = "actualListView1";
            actualListView1.SearchQuery = "";
            actualListView1.SelectedGroups = (System.Collections.Generic.List<string>)resources.GetObject("actualListView1.SelectedGroups");
            actualListView1.SelectedIndex = -1;
            actualListView1.SelectedItem = null;
            actualListView1.Size = new System.Drawing.Size(313, 521);
            actualListView1.TabIndex = 0;
            actualListView1.Text = "actualListView1";
            // 
            // splitContainer2
            // 
            splitContainer2.BackColor = System.Drawing.SystemColors.ControlLight;
            splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            splitContainer2.Location = new System.Drawing.Point(0, 0);
            splitContainer2.Name = "splitContainer2";
            splitContainer2.Panel1.Controls.Add(referencesTreeView);
            splitContainer2.Panel2.Controls.Add(label2);
            splitContainer2.Panel2.Controls.Add(BT_Remove);
            splitContainer2.Panel2.Controls.Add(label1);
            splitContainer2.Panel2.Controls.Add(BT_Clear);
            splitContainer2.Panel2.Controls.Add(BT_Add_All);
            splitContainer2.Panel2.Controls.Add(List_Blocks);
            splitContainer2.Panel2.Controls.Add(BT_Add_Block);
            splitContainer2.Panel2.Controls.Add(dataGridView1);
            splitContainer2.Size = new System.Drawing.Size(1152, 521);
            splitContainer2.SplitterDistance = 380;
            splitContainer2.TabIndex = 2;
            // 
            // referencesTreeView
            // 
            referencesTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            referencesTreeView.Font = new System.Drawing.Font("Consolas", 12F);
            referencesTreeView.Location = new System.Drawing.Point(0, 0);
            referencesTreeView.Name = "referencesTreeView";
            referencesTreeView.Size = new System.Drawing.Size(380, 521);
            referencesTreeView.TabIndex = 0;
            referencesTreeView.KeyUp += new System.Windows.Forms.KeyEventHandler(referencesTreeView_KeyUp);
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            label2.Location = new System.Drawing.Point(2, 3);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(183, 16);
            label2.TabIndex = 97;
            label2.Text = "Описание Блока/Функции";
            // 
            // BT_Remove
            // 
            BT_Remove.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            BT_Remove.Location = new System.Drawing.Point(352, 170);
            BT_Remove.Name = "BT_Remove";
            BT_Remove.Size = new System.Drawing.Size(41, 29);
            BT_Remove.TabIndex = 96;
            BT_Remove.Text = "x";
            BT_Remove.UseVisualStyleBackColor = true;
            BT_Remove.Click += new System.EventHandler(BT_Remove_Click);
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            label1.Location = new System.Drawing.Point(411, 3);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(119, 16);
            label1.TabIndex = 95;
            label1.Text = "Таблица опроса";
            // 
            // BT_Clear
            // 
            BT_Clear.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            BT_Clear.Location = new System.Drawing.Point(352, 206);
            BT_Clear.Name = "BT_Clear";
            BT_Clear.Size = new System.Drawing.Size(41, 29);
            BT_Clear.TabIndex = 94;
            BT_Clear.Text = "<>";
            BT_Clear.UseVisualStyleBackColor = true;
            BT_Clear.Click += new System.EventHandler(BT_Clear_Click);
            // 
            // BT_Add_All
            // 
            BT_Add_All.Enabled = false;
            BT_Add_All.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            BT_Add_All.Location = new System.Drawing.Point(352, 296);
            BT_Add_All.Name = "BT_Add_All";
            BT_Add_All.Size = new System.Drawing.Size(41, 29);
            BT_Add_All.TabIndex = 93;
            BT_Add_All.Text = ">>";
            BT_Add_All.UseVisualStyleBackColor = true;
            BT_Add_All.Visible = false;
            // 
            // List_Blocks
            // 
            List_Blocks.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            List_Blocks.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            List_Blocks.FormattingEnabled = true;
            List_Blocks.ItemHeight = 14;
            List_Blocks.Location = new System.Drawing.Point(414, 23);
            List_Blocks.Name = "List_Blocks";
            List_Blocks.Size = new System.Drawing.Size(343, 494);
            List_Blocks.TabIndex = 92;
            // 
            // BT_Add_Block
            // 
            BT_Add_Block.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            BT_Add_Block.Location = new System.Drawing.Point(352, 134);
            BT_Add_Block.Name = "BT_Add_Block";
            BT_Add_Block.Size = new System.Drawing.Size(41, 29);
            BT_Add_Block.TabIndex = 91;
            BT_Add_Block.Text = ">";
            BT_Add_Block.UseVisualStyleBackColor = true;
            BT_Add_Block.Click += new System.EventHandler(BT_Add_Block_Click);
            // 
            // labelFrontCover
            // 
            labelFrontCover.Location = new System.Drawing.Point(120, 237);
            labelFrontCover.Name = "labelFrontCover";
            labelFrontCover.Size = new System.Drawing.Size(0, 0);
            labelFrontCover.TabIndex = 0;
            labelFrontCover.Text = "Нет блоков/функций для отображения, добавьте блоки и/или скомпилируйте программу";
            labelFrontCover.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // BlocksBrowser
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1469, 521);
            Controls.Add(labelFrontCover);
            Controls.Add(splitContainer1);
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Name = "BlocksBrowser";
            Text = "Обозреватель блоков";
            Load += new System.EventHandler(BlocksBrowser_Load);
            ((System.ComponentModel.ISupportInitialize)dataGridView1).EndInit();
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainer1).EndInit();
            splitContainer1.ResumeLayout(false);
            splitContainer2.Panel1.ResumeLayout(false);
            splitContainer2.Panel2.ResumeLayout(false);
            splitContainer2.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)splitContainer2).EndInit();
            splitContainer2.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
