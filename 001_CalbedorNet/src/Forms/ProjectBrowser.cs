/*
 * Shows the project's virtual file system as a tree and routes context-menu and double-click
 * actions to it. FileSystemBrowser_Load rebuilds the tree from
 * MainForm.FileSystem.ListEverything() through MakeTreeFromPaths and restores the previously
 * expanded nodes. Each node's Tag selects its role: -1 for the project root, 0 for a directory and
 * 1 for a file. A right-click picks one of three context menus by that Tag. Every action turns the
 * selected node's FullPath into a file-system path by dropping the root node's text. Most actions
 * then call UpdateFS to rebuild the tree on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml.Linq;
using Calbedor.Net.Classes;
using Calbedor.Net.Classes.FileSystem;
using Calbedor.Net.Common;
using Calbedor.Net.Forms.ProjectForms;
using Calbedor.Net.Forms.InputForms;
using static System.Net.WebRequestMethods;
using Calbedor.Net.Properties;

namespace Calbedor.Net.Forms
{
    public partial class ProjectBrowser : Dock.ToolWindow
    {
        /// <summary>
        /// Main form taken from the handler in the constructor; its dock panel hosts the editor
        /// windows opened from here, and its editorWindows list is searched for an already open
        /// file.
        /// </summary>
        public MainForm ParentForm;
        /// <summary>
        /// Text of the root node. UpdateRootNodeText sets it, FileSystemBrowser_Load replaces it
        /// with "Проект - " plus the handler's ProjectName when that name is not blank, and "Пустой
        /// проект" is used when it is null.
        /// </summary>
        string _projectName;
        /// <summary>
        /// Created in the constructor and shown again by the project menu's properties item, which
        /// recreates it if it was set to null.
        /// </summary>
        public ProjectPropertiesWindow propertiesWindow;

        /// <summary>
        /// Menu for the root node (Tag -1). Its hidden first item only records the Tag it belongs
        /// to.
        /// </summary>
        ContextMenuStrip _projectMenu;
        /// <summary>
        /// Menu for directory nodes (Tag 0). It offers the same add actions as the project menu,
        /// plus rename and delete for the selected directory.
        /// </summary>
        ContextMenuStrip _folderMenu;
        /// <summary>
        /// Menu for file nodes (Tag 1).
        /// </summary>
        ContextMenuStrip _fileMenu;

        /// <summary>
        /// Project handler passed in by the caller; used for the properties window and for the
        /// multi-file check on the flags item.
        /// </summary>
        ProjectHandler _handler;

        /// <summary>
        /// Builds the three context menus in code rather than in the designer. The add actions in
        /// the project and folder menus call the same methods, and those methods use
        /// treeView1.SelectedNode as the target directory. That works because a right-click selects
        /// the node before the menu opens.
        /// </summary>
        public ProjectBrowser(ProjectHandler handler)
        {
            InitializeComponent();

            TabText = "Обозреватель проекта";

            _projectMenu = new ContextMenuStrip();
            // Invisible, disabled item whose text only records the node Tag (-1) this menu is for;
            // it does not react to clicks.
            _projectMenu.Items.Add(new ToolStripMenuItem { Text = $"Tag: {-1}", Enabled=false, Visible= false });

            var proj_compile = new ToolStripMenuItem() { Text = "Собрать" };
            proj_compile.Click += _compileItem_Click;

            ToolStripMenuItem proj_addfile = new ToolStripMenuItem() { Text = "Добавить" }; 
            
            ToolStripMenuItem proj_properties = new ToolStripMenuItem() { Text = "Свойства", Image = Resources.property };
            proj_properties.Click += _projPropertiesItem_Click;

            var addfile = new ToolStripMenuItem() { Text = "Новый файл" };
            var i_addfile = new ToolStripMenuItem() { Text = "Существующий файл" };
            var addfolder = new ToolStripMenuItem() { Text = "Новая папка" };
            var i_addfolder = new ToolStripMenuItem() { Text = "Существующая папка" };
            var addlgcfile = new ToolStripMenuItem() { Text = "Исходный файл (Logic)" };
            var adduserfile = new ToolStripMenuItem() { Text = "Исходный файл (CALBEDOR)" };

            // The lambdas drop the sender and event arguments because the target location comes
            // from the selected tree node, not from the menu item.
            addfile.Click += (s, _e) => CreateFile();
            addfolder.Click += (s, _e) => CreateFolder();
            i_addfile.Click += (s, _e) => AddFile();
            i_addfolder.Click += (s, _e) => AddFolder();
            addlgcfile.Click += (s, _e) => CreateLogicFile();
            adduserfile.Click += (s, _e) => CreateCalbedorFile();

            proj_addfile.DropDownItems.Add(addfile);
            proj_addfile.DropDownItems.Add(i_addfile);
            proj_addfile.DropDownItems.Add(addfolder);
            proj_addfile.DropDownItems.Add(i_addfolder);
            proj_addfile.DropDownItems.Add("-");
            proj_addfile.DropDownItems.Add(addlgcfile);
            proj_addfile.DropDownItems.Add(adduserfile);

            _projectMenu.Items.Add(proj_compile);
            _projectMenu.Items.Add("-");
            _projectMenu.Items.Add(proj_addfile);
            _projectMenu.Items.Add("-");
            _projectMenu.Items.Add(proj_properties);



            _folderMenu = new ContextMenuStrip();
            _folderMenu.Items.Add(new ToolStripMenuItem { Text = $"Tag: {0}", Enabled = false, Visible = false });

            ToolStripMenuItem _addfile = new ToolStripMenuItem() { Text = "Добавить" };
            var addfile1 = new ToolStripMenuItem() { Text = "Новый файл" };
            var addfile2 = new ToolStripMenuItem() { Text = "Существующий файл" };
            var addfolder1 = new ToolStripMenuItem() { Text = "Новая папка" };
            var addfolder2 = new ToolStripMenuItem() { Text = "Существующая папка" };
            var addlgcfile1 = new ToolStripMenuItem() { Text = "Исходный файл (Logic)" };
            var adduserfile1 = new ToolStripMenuItem() { Text = "Исходный файл (CALBEDOR)" };

            addfile1.Click += (s, _e) => CreateFile();
            addfile2.Click += (s, _e) => AddFile();
            addfolder1.Click += (s, _e) => CreateFolder();
            addfolder2.Click += (s, _e) => AddFolder();
            addlgcfile1.Click += (s, _e) => CreateLogicFile();
            adduserfile1.Click += (s, _e) => CreateCalbedorFile();

            _addfile.DropDownItems.Add(addfile1);
            _addfile.DropDownItems.Add(addfile2);
            _addfile.DropDownItems.Add(addfolder1);
            _addfile.DropDownItems.Add(addfolder2);
            _addfile.DropDownItems.Add("-");
            _addfile.DropDownItems.Add(addlgcfile1);
            _addfile.DropDownItems.Add(adduserfile1);

            ToolStripMenuItem _renamedir = new ToolStripMenuItem() { Text = "Переименовать" };
            _renamedir.Click += (s, _e) => RenameDirectory();
            ToolStripMenuItem _deletedir = new ToolStripMenuItem() { Text="Удалить"};
            _deletedir.Click += (s, _e) => DeleteDirectory();


            _folderMenu.Items.Add(_addfile);
            _folderMenu.Items.Add(_renamedir);
            _folderMenu.Items.Add(_deletedir);


            _fileMenu = new ContextMenuStrip(); // FILE CONTEXT MENU
            _fileMenu.Items.Add(      new ToolStripMenuItem { Text = $"Tag: {1}", Enabled = false, Visible = false });

            ToolStripMenuItem opn         = new ToolStripMenuItem() { Text = "Открыть" }       ;
            ToolStripMenuItem opnWith     = new ToolStripMenuItem() { Text = "Открыть с помощью" };
            ToolStripMenuItem delItem     = new ToolStripMenuItem() { Text = "Удалить" }       ;
            ToolStripMenuItem include     = new ToolStripMenuItem() { Text = "Добавить ссылку в код" };
            ToolStripMenuItem exportItem  = new ToolStripMenuItem() { Text = "Выгрузить на диск" };
            ToolStripMenuItem renameItem  = new ToolStripMenuItem() { Text = "Переименовать" };
            ToolStripMenuItem flags       = new ToolStripMenuItem() { Text = "Флаги" };

            opn.Click += _opnItem_Click;
            opnWith.Click += _opnWithItem_Click;
            include.Click += _includeItem_Click;
            exportItem.Click += _exportItem_Click;
            delItem.Click += _dltItem_Click;
            renameItem.Click += _renameItem_Click;
            flags.Click += _flagsItem_Click;

            _fileMenu.Items.Add(opn         );
            _fileMenu.Items.Add(opnWith     );
            _fileMenu.Items.Add(include     );
            _fileMenu.Items.Add(exportItem  );
            _fileMenu.Items.Add(delItem     );
            _fileMenu.Items.Add(renameItem  );
            _fileMenu.Items.Add(flags);



            // Both fields are set after the menus are built. The handler has to be assigned before
            // the properties window is created from it below.
            _handler = handler;
            ParentForm = handler.Parent_M;

            propertiesWindow = new ProjectPropertiesWindow(_handler);
        }

        /// <summary>
        /// Opens the flags dialog for the selected file, but only in a multi-file project, and
        /// rebuilds the tree after OK.
        /// </summary>
        private void _flagsItem_Click(object? sender, EventArgs e)
        {
            if (treeView1.SelectedNode == null)
                return;

            if (!_handler.IsMultifileProject)
                return;



            // Unlike the other handlers, this one also removes the leading slash. For example,
            // "Проект - A\dir\f.txt" becomes "Проект - A/dir/f.txt", then "/dir/f.txt", then
            // "dir/f.txt" before it reaches OpenFile.
            var fpath = treeView1.SelectedNode.FullPath.Replace("\\", "/");
            fpath = fpath.Substring(fpath.IndexOf("/"));
            fpath = fpath.Remove(0, 1);
            var fs = MainForm.FileSystem.OpenFile(fpath);
            if (fs == null)
                return;

            FileFlagsSettings prop = new FileFlagsSettings(fs);
            if (prop.ShowDialog() != DialogResult.OK)
                return;

            UpdateFS();
        }

        /// <summary>
        /// Deletes the selected directory together with its files. It asks for confirmation only
        /// when GetFiles returns at least one file.
        /// </summary>
        private void DeleteDirectory()
        {
            if (treeView1.SelectedNode == null)
                return;

            var fpath = treeView1.SelectedNode.FullPath.Replace("\\", "/");
            // A "/" is appended before the cut so that the root node resolves too. "Проект - A"
            // becomes "Проект - A/" and then "/", while a folder node "Проект - A/src" becomes
            // "/src/". Without the appended slash, IndexOf on the root text would return -1.
            fpath = $"{fpath}/".Substring($"{fpath}/".IndexOf("/"));
            var dir = MainForm.FileSystem.GetRoot().GetDirectory(fpath);
            if (dir == null)
                return;

            if (dir.GetFiles().Count() != 0)
                if (MessageBox.Show("Папка не пуста. Все файлы будут удалены.\n" +
                    "Это действие нельзя будет отменить. Продолжить?", "Внимание", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;

            // ToList takes a snapshot first, so deleting files does not change the sequence while
            // it is being enumerated. The directory itself is removed only after its files.
            foreach (var file in dir.GetFiles().ToList())
                dir.DeleteFile(file.GetName());
            dir.Delete();

            UpdateFS();
        }

        /// <summary>
        /// Asks for a new name, starting from the node's current text, and renames the directory
        /// found at the derived path. If that lookup returns null, nothing is renamed but the tree
        /// is still rebuilt.
        /// </summary>
        private void RenameDirectory()
        {
            if (treeView1.SelectedNode == null)
                return;

            var fpath = treeView1.SelectedNode.FullPath.Replace("\\", "/");
            fpath = $"{fpath}/".Substring($"{fpath}/".IndexOf("/"));
            var dir = treeView1.SelectedNode.Text;

            // Passes 0 and the full length of the current name together with the name itself.
            InputTextForm renamedir = new InputTextForm(dir, 0, dir.Length, false);
            if (renamedir.ShowDialog() != DialogResult.OK)
                return;
            var newname = renamedir.InputValue;

            MainForm.FileSystem.GetRoot().GetDirectory(fpath)?.Rename(newname);

            UpdateFS();
        }

        /// <summary>
        /// Renames the selected file. The part after the last slash is the file name; for
        /// "/src/main.lgc" that is "main.lgc", and the dialog receives 0 and 4, the index of its
        /// first dot. A name with no dot gives -1 here.
        /// </summary>
        private void _renameItem_Click(object? sender, EventArgs e)
        {
            if (treeView1.SelectedNode == null)
                return;

            var fpath = treeView1.SelectedNode.FullPath.Replace("\\", "/");
            fpath = fpath.Substring(fpath.IndexOf("/"));
            var fname = fpath.Remove(0, fpath.LastIndexOf('/') + 1);

            InputTextForm renamefile = new InputTextForm(fname, 0, fname.IndexOf('.'), false);
            if (renamefile.ShowDialog() != DialogResult.OK)
                return;
            var newname = renamefile.InputValue;

            var file = MainForm.FileSystem.OpenFile(fpath);
            file?.Rename(newname);

            UpdateFS();
        }

        /// <summary>
        /// Deletes the file at the selected node's path, if OpenFile finds one, and then rebuilds
        /// the tree.
        /// </summary>
        private void _dltItem_Click(object? sender, EventArgs e)
        {
            if(treeView1.SelectedNode != null)
            {
                var fpath = treeView1.SelectedNode.FullPath.Replace("\\", "/");
                fpath = fpath.Substring(fpath.IndexOf("/"));
                var file = MainForm.FileSystem.OpenFile(fpath);
                file?.Delete();

                UpdateFS();
            }
        }

        private void _opnWithItem_Click(object? sender, EventArgs e)
        {
        }

        /// <summary>
        /// Builds through the main form's compile handler, so it does the same as that form's
        /// compile button.
        /// </summary>
        private void _compileItem_Click(object? sender, EventArgs e)
        {
            Program.MainForm.buttonCompile_Click(this, null);
        }

        /// <summary>
        /// Writes the selected project file's text to a disk file picked in a save dialog, using
        /// the project file's name as the default.
        /// </summary>
        private void _exportItem_Click(object? sender, EventArgs e)
        {
            var fpath = treeView1.SelectedNode.FullPath.Replace("\\", "/");
            fpath = fpath.Substring(fpath.IndexOf("/"));

            var file = MainForm.FileSystem.OpenFile(fpath);
            if (file == null)
                return;

            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.FileName = file.GetName();

            if (saveFileDialog.ShowDialog() != DialogResult.OK)
                return;

            System.IO.File.WriteAllText(saveFileDialog.FileName, file.GetText());
        }

        /// <summary>
        /// Adds an include line to the logic source, using the path with its leading slash; a file
        /// under src gives "#include &lt;/src/util.lgc&gt;".
        /// </summary>
        private void _includeItem_Click(object? sender, EventArgs e)
        {
            var fpath = treeView1.SelectedNode.FullPath.Replace("\\", "/");
            fpath = fpath.Substring(fpath.IndexOf("/"));

            Program.MainForm.PrependLineToLogic($"#include <{fpath}>");
        }

        /// <summary>
        /// Refreshes the properties window with update_WP and then docks it into this window's
        /// DockPanel.
        /// </summary>
        private void _projPropertiesItem_Click(object? sender, EventArgs e)
        {
            if (propertiesWindow == null)
                propertiesWindow = new ProjectPropertiesWindow(_handler);

            propertiesWindow.update_WP();
            propertiesWindow.Show(DockPanel);
        }

        /// <summary>
        /// Stores the new root text and writes it to the first tree node on the UI thread. Any
        /// exception is swallowed, including the case where the tree has no nodes yet.
        /// </summary>
        public void UpdateRootNodeText(string text)
        {
            try
            {
                _projectName = text;
                Invoke(() =>
                {
                    treeView1.Nodes[0].Text = text;
                });
            }
            catch { }
        }

        /// <summary>
        /// Rebuilds the whole tree through Invoke, so it can be called from any thread. Errors are
        /// ignored and leave the tree as it was at that point.
        /// </summary>
        public void UpdateFS()
        {
            try
            {
                Invoke(() => FileSystemBrowser_Load(null, null));
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Constructs directory tree from list of paths
        /// </summary>
        /// <param name="paths">Files paths. Directories must end with the separator</param>
        private TreeNode MakeTreeFromPaths(List<string> paths, string rootNodeName = "", char separator = '\\')
        {
            // The root node always gets Tag -1, which selects the project menu on right-click.
            TreeNode rootNode = new TreeNode(rootNodeName);
            rootNode.Tag = -1;
            foreach (var x in paths.Where(x => !string.IsNullOrEmpty(x.Trim())))
            {
                bool isDir = false;
                // A trailing separator marks an entry as a directory: "/src/" gives Tag 0 and
                // "/src/a.lgc" gives Tag 1. Only the last segment of each path receives a Tag.
                if (x.EndsWith($"{separator}"))
                    isDir = true;
                TreeNode lastNode = rootNode;
                string[] subPathAgg = x.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                // The level counts '/' characters whatever the separator parameter is, and it is
                // computed once per path. "/readme.txt" gives 0, so its new nodes are named
                // "root". "/src/" and "/src/a.lgc" give 1, so their new nodes are named after
                // their own text.
                int level = x.Count(c => c == '/') - 1;
                for (int j = 0; j < subPathAgg.Length; j++)
                {
                    string item = subPathAgg[j];
                    // An existing child with the same text is reused and the freshly built node is
                    // dropped. Because of that, a directory listed before its files keeps the Tag
                    // it got first.
                    var isContain = from n in lastNode.Nodes.Cast<TreeNode>() where n.Text.Equals(item) select n;
                    var node = new TreeNode(item);
                    if (j == subPathAgg.Length - 1 && isDir)
                        node.Tag = 0;
                    if (j == subPathAgg.Length - 1 && !isDir)
                        node.Tag = 1;
                    if (isContain.Count() > 0)
                    {
                        lastNode = isContain.Single();
                    }
                    else
                    {
                        if (level == 0) // root nodes
                            node.Name = "root";
                        else
                            node.Name = node.Text;
                        lastNode.Nodes.Add(node);
                        lastNode = node;
                    }
                }
            }
            return rootNode;
        }

        /// <summary>
        /// Walks the tree depth-first and returns the Name of every expanded node.
        /// FileSystemBrowser_Load uses the list to restore the expansion state after a rebuild.
        /// </summary>
        private List<string> CollectExpandedNodes(TreeNodeCollection Nodes)
        {
            List<string> expanded = new List<string>();
            foreach (TreeNode tn in Nodes)
            {
                if (tn.IsExpanded)
                    expanded.Add(tn.Name);
                if (tn.Nodes.Count > 0)
                    expanded.AddRange(CollectExpandedNodes(tn.Nodes));
            }

            return expanded;
        }

        /// <summary>
        /// Depth-first search that returns the first node whose Name matches, or null. Nodes
        /// sharing a name, such as every top-level file named "root" or equally named folders in
        /// different places, all resolve to the first one found.
        /// </summary>
        private TreeNode FindNodeByName(TreeNodeCollection NodesCollection, string Name)
        {
            TreeNode result = null;
            foreach (TreeNode tn in NodesCollection)
            {
                if (tn.Name == Name)
                    result = tn;
                else if (tn.Nodes.Count > 0)
                    result = FindNodeByName(tn.Nodes, Name);
                
                if (result != null)
                    return result;
            }

            return result;
        }

        /// <summary>
        /// Expands the node and then each of its ancestors up to level 0, so a restored node
        /// becomes visible even if its parents had been collapsed.
        /// </summary>
        private void ExpandNodePath(TreeNode node)
        {
            if (node == null)
                return;

            if(node.Level != 0)
            {
                node.Expand();
                ExpandNodePath(node.Parent);
            }
            else
            {
                node.Expand();
            }
            return;
        }

        /// <summary>
        /// Designer Load handler that UpdateFS and the refresh menu also call directly with null
        /// arguments. It records the expanded node names before Clear drops the nodes, rebuilds the
        /// tree from the file system's full path list, and re-expands those names. Any exception is
        /// swallowed, which can leave the tree empty.
        /// </summary>
        private void FileSystemBrowser_Load(object sender, EventArgs e)
        {
            List<string> expandedNodes = new List<string>();

            expandedNodes = CollectExpandedNodes(treeView1.Nodes);

            treeView1.Nodes.Clear();

            try
            {
                List<string> files = MainForm.FileSystem.ListEverything();

                if(!String.IsNullOrWhiteSpace(Program.MainForm.ProjectHandler.ProjectName))
                {
                    _projectName = "Проект - " + Program.MainForm.ProjectHandler.ProjectName;
                }

                treeView1.Nodes.Add(MakeTreeFromPaths(files, _projectName ?? "Пустой проект", '/'));

                if (expandedNodes.Count > 0)
                {
                    for (int i=0; i < expandedNodes.Count; i++)
                    {
                        TreeNode nodeToExpand = FindNodeByName(treeView1.Nodes, expandedNodes[i]);
                        ExpandNodePath(nodeToExpand);
                                               
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Rebuilds the tree and then always expands the root. Nodes[0] exists only if the rebuild
        /// succeeded.
        /// </summary>
        private void обновитьToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FileSystemBrowser_Load(null, null);
            treeView1.Nodes[0].Expand();
        }

        /// <summary>
        /// Selects the clicked node on every button first, because the menu actions read
        /// treeView1.SelectedNode rather than the clicked node. A right-click then opens the menu
        /// that matches the node's Tag.
        /// </summary>
        private void treeView1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {      
            treeView1.SelectedNode = e.Node;

            if (e.Button == MouseButtons.Right)
            {
                if ((int)e.Node.Tag == 1)
                {
                    _fileMenu.Show(treeView1, e.Location);
                }
                if ((int)e.Node.Tag == 0)
                {
                    _folderMenu.Show(treeView1, e.Location);
                }
                if ((int)e.Node.Tag == -1)
                {
                    _projectMenu.Show(treeView1, e.Location);
                }
            }
        }

        /// <summary>
        /// Opening on double-click applies only to file nodes (Tag 1). It relies on the preceding
        /// click having already selected the node.
        /// </summary>
        private void treeView1_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if ((int)e.Node.Tag == 1) // unknown files type
            {
                _opnItem_Click(this, null);
            }
        }

        /// <summary>
        /// Reuses an open editor whose Path equals the selected file's path. Otherwise it creates a
        /// TextEditorWindow for the file, docked into the main panel, and shows it. Failures, such
        /// as a missing selection, are swallowed.
        /// </summary>
        private void _opnItem_Click(object sender, EventArgs e)
        {
            try
            {
                var fpath = treeView1.SelectedNode.FullPath.Replace("\\", "/");
                fpath = fpath.Substring(fpath.IndexOf("/"));

                IEditorWindow editorWindow = ParentForm.editorWindows.FirstOrDefault(x => x.Path == fpath);

                if (editorWindow == null)
                    editorWindow = new TextEditorWindow(MainForm.FileSystem.OpenFile(fpath)) { DockPanel = ParentForm.Main_DockPanel };

                editorWindow.Show();
            }
            catch (Exception ex)
            {
                
            }
        }

        private void раскрытьВсёToolStripMenuItem_Click(object sender, EventArgs e)
        {
            treeView1.ExpandAll();
        }

        /// <summary>
        /// Creates a file named through CreateSourceItemForm inside the selected node's directory;
        /// the root node maps to "/". It opens the new file in an editor docked into the main panel
        /// and rebuilds the tree only when creation returned a file.
        /// </summary>
        private void CreateFile()
        {
            CreateSourceItemForm itemForm = new CreateSourceItemForm();
            if (itemForm.ShowDialog() != DialogResult.OK)
                return;

            string name = itemForm.Filename;
            if (name == "")
                return;

            var fpath = treeView1.SelectedNode.FullPath.Replace("\\", "/");
            fpath = $"{fpath}/".Substring($"{fpath}/".IndexOf("/"));
            var createdfile = MainForm.FileSystem.CreateFile(fpath + name);
            if (createdfile != null)
            {
                var editor = new TextEditorWindow(createdfile);
                try
                {
                    editor.DockPanel = ParentForm.Main_DockPanel;
                }
                catch { }
                UpdateFS();
            }
        }

        /// <summary>
        /// Creates a directory under the selected node. Instead of rebuilding the tree, it appends
        /// a node with Tag 0 directly, and that node has no Name, so its expansion is not carried
        /// over by later rebuilds.
        /// </summary>
        private void CreateFolder()
        {
            string dname = RequestTextDialog.ShowDialog("Введите имя каталога.");

            if (dname == "")
                return;

            var fpath = treeView1.SelectedNode.FullPath.Replace("\\", "/");
            fpath = $"{fpath}/".Substring($"{fpath}/".IndexOf("/"));

            var createddir = MainForm.FileSystem.GetRoot().CreateDirectory(fpath + dname);
            if (createddir != null)
            {
                treeView1.SelectedNode.Nodes.Add(new TreeNode(dname) { Tag = 0 });
            }
        }

        /// <summary>
        /// Copies a file from disk into the selected directory: the project file takes the chosen
        /// file's name and that file's text. The new node is added directly, and the file is opened
        /// in a docked editor.
        /// </summary>
        private void AddFile()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.InitialDirectory = Directory.GetCurrentDirectory();
            openFileDialog.RestoreDirectory = true;
            if (openFileDialog.ShowDialog() != DialogResult.OK)
                return;

            var fpath = treeView1.SelectedNode.FullPath.Replace("\\", "/");
            fpath = $"{fpath}/".Substring($"{fpath}/".IndexOf("/"));
            var name = openFileDialog.SafeFileName;
            var file = MainForm.FileSystem.CreateFile(fpath + name);
            if (file != null)
            {
                treeView1.SelectedNode.Nodes.Add(new TreeNode(name) { Tag = 1 });
                file.SetText(System.IO.File.ReadAllText(openFileDialog.FileName));
                var texteditor = new TextEditorWindow(file);
                try
                {
                    texteditor.DockPanel = ParentForm.Main_DockPanel;
                }
                catch { }
            }

        }

        private void AddFolder()
        {

        }

        /// <summary>
        /// Asks for a name and appends ".lgc", so "main" becomes "main.lgc". The node is added
        /// directly, and the file is opened in a docked editor.
        /// </summary>
        private void CreateLogicFile()
        {
            string name = RequestTextDialog.ShowDialog("Введите имя файла.");

            if (name == "")
                return;

            var fpath = treeView1.SelectedNode.FullPath.Replace("\\", "/");
            fpath = $"{fpath}/".Substring($"{fpath}/".IndexOf("/"));
            var file = MainForm.FileSystem.CreateFile(fpath + name + ".lgc");
            if (file != null)
            {
                treeView1.SelectedNode.Nodes.Add(new TreeNode(name + ".lgc") { Tag = 1 });

                var texteditor = new TextEditorWindow(file);
                try
                {
                    texteditor.DockPanel = ParentForm.Main_DockPanel;
                }
                catch { }
            }

        }

        /// <summary>
        /// Like CreateLogicFile, but appends ".upk" and does not open an editor.
        /// </summary>
        private void CreateCalbedorFile()
        {
            string name = RequestTextDialog.ShowDialog("Введите имя файла.");

            if (name == "")
                return;

            var fpath = treeView1.SelectedNode.FullPath.Replace("\\", "/");
            fpath = $"{fpath}/".Substring($"{fpath}/".IndexOf("/"));
            if (MainForm.FileSystem.CreateFile(fpath + name + ".upk") != null)
            {
                treeView1.SelectedNode.Nodes.Add(new TreeNode(name + ".upk") { Tag = 1 });
            }

        }
    }
}
