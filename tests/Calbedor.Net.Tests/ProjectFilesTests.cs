/*
 * Drives the project explorer of the shared main window through its tree and context menus. The
 * constructor opens a fresh single-file project from a temp folder, holding one file
 * /lib/Memory.lgc, and Dispose closes the editor tabs and restores the controller key and editor
 * texts. Node walks the tree by path. Menu and DoubleClick raise the tree's protected mouse
 * handlers by reflection. The dialogs a menu item opens are answered afterwards with Type,
 * FileDialog or Dialog, because the click itself is posted to the UI thread and does not block the
 * test.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Calbedor.Net.Classes.FileSystem;
using Calbedor.Net.Forms;
using Calbedor.Net.Forms.InputForms;
using Xunit;
using static Calbedor.Net.Tests.ProjectTests;

namespace Calbedor.Net.Tests
{
    /// <summary>The project explorer: the project's file system shown as a tree, its context menus and editor tabs.</summary>
    [Collection("App")]
    public class ProjectFilesTests : IDisposable
    {
        private readonly AppFixture app;
        /// <summary>
        /// Read when the instance is built, before OpenNew switches the key to ETXX, so Restore
        /// puts back the key the previous test left.
        /// </summary>
        private readonly Controllers controller = MainForm.ControllerKey;
        /// <summary>
        /// One temp folder per test instance, named from the first eight hex characters of a new
        /// GUID, so tests never share project files.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "pf-" + Guid.NewGuid().ToString("N").Substring(0, 8));
        /// <summary>
        /// Captured before OpenNew replaces the editors' texts with those of the opened project.
        /// </summary>
        private readonly (string, string) texts;

        public ProjectFilesTests(AppFixture app)
        {
            this.app = app;
            // The folder must exist before OpenNew writes a.xml into it.
            Directory.CreateDirectory(dir);
            texts = Texts(app);
            // Every test starts from the same project, whose file system holds only
            // /lib/Memory.lgc with the text "#define X 1".
            OpenNew(app, dir, FsDump(("/lib/Memory.lgc", "#define X 1")));
        }

        public void Dispose()
        {
            // Editors opened by a test are closed so that the next test finds at most one editor
            // per path; Editor uses SingleOrDefault, which throws on two.
            app.Ui(() => app.Main.CloseEditors());
            Restore(app, controller, texts);
        }

        /// <summary>
        /// The explorer's tree is a non-public field of the browser, read through
        /// ProjectTests.Field.
        /// </summary>
        private TreeView Tree => Field<TreeView>(app.Main.browser, "treeView1");

        private TreeNode Node(string path) => app.Ui(() =>
        {
            // The walk starts at the project's root node. For "/" there are no segments left after
            // RemoveEmptyEntries, so the root itself is returned.
            TreeNode node = Tree.Nodes[0];
            // Each segment picks the child with exactly that text. For example, "/lib/Memory.lgc"
            // goes root, then "lib", then "Memory.lgc", and Single throws if a name is missing or
            // appears twice.
            foreach (string name in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                node = node.Nodes.Cast<TreeNode>().Single(n => n.Text == name);
            return node;
        });

        /// <summary>Clicks the node of the path, then the item of the context menu the explorer shows for it.</summary>
        private void Menu(string path, params string[] items)
        {
            TreeNode node = Node(path);
            app.Ui(() =>
            {
                // The click reaches the explorer through the tree's protected OnNodeMouseClick, as
                // a user's click on the node would.
                Raise(Tree, "OnNodeMouseClick", new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));
                // The node's Tag selects the context menu: 1 gives the file menu, 0 the folder
                // menu, and any other value the project menu. The root reached through "/" falls
                // into that last case.
                string menu = (int)node.Tag == 1 ? "_fileMenu" : (int)node.Tag == 0 ? "_folderMenu" : "_projectMenu";
                ToolStripItem item = null;
                // The first text is looked up in the context menu and each further text among the
                // drop-down items of the item found before it. For example, "Добавить" then
                // "Исходный файл (Logic)"; First throws if a text is missing.
                foreach (string text in items)
                    item = (item is ToolStripMenuItem m ? m.DropDownItems : Field<ContextMenuStrip>(app.Main.browser, menu).Items).Cast<ToolStripItem>().First(i => i.Text == text);
                // Posted with BeginInvoke, so a modal dialog opened by the item does not block
                // this call, and the test can answer it afterwards.
                app.Main.BeginInvoke((Action)item.PerformClick);
            });
        }

        /// <summary>
        /// Calls a protected On… method of the control by reflection, so the control raises its
        /// event and the program's handlers run.
        /// </summary>
        private static void Raise(Control control, string method, EventArgs e) =>
            control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });

        /// <summary>
        /// Fills the text box of the program's input dialog, as a user typing a name or password,
        /// and closes it with OK.
        /// </summary>
        private static void Type(AppFixture app, string text) => Dialog<InputTextForm>(app, f =>
        {
            Field<TextBox>(f, "tbValue").Text = text;
            return DialogResult.OK;
        });

        /// <summary>
        /// Returns null when no editor of that path is open, and throws if more than one is.
        /// </summary>
        private TextEditorWindow Editor(string path) => app.Ui(() => app.Main.editorWindows.OfType<TextEditorWindow>().SingleOrDefault(w => w.Path == path));

        private void DoubleClick(string path)
        {
            TreeNode node = Node(path);
            app.Ui(() =>
            {
                // A single click comes first and then the double click with a click count of 2,
                // the order a real double click produces.
                Raise(Tree, "OnNodeMouseClick", new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));
                Raise(Tree, "OnNodeMouseDoubleClick", new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 2, 0, 0));
            });
        }

        [Fact]
        public void ExplorerShowsTheProjectFileSystem()
        {
            Click(app, "TSMI_ProjectExploler");
            Assert.True(app.WaitFor(() => app.Main.browser.Visible));
            // The root node's text carries the name of the opened project file.
            Assert.Equal("Проект - a.xml", app.Ui(() => Tree.Nodes[0].Text));
            // Tag 1 marks a file node; Menu relies on the same value to choose the file menu.
            Assert.Equal(1, (int)Node("/lib/Memory.lgc").Tag);
        }

        [Fact]
        public void DoubleClickOpensTheFileInAnEditorTab()
        {
            DoubleClick("/lib/Memory.lgc");
            TextEditorWindow editor = Editor("/lib/Memory.lgc");
            // The editor must be shown inside the main window's dock panel, not in a floating
            // window.
            Assert.True(app.Ui(() => editor.Visible && editor.DockPanel == app.Main.Main_DockPanel));
            Assert.StartsWith("Memory.lgc", app.Ui(() => editor.TabText));
            Assert.Equal("#define X 1", app.Ui(() => editor.TextBox.Text));
        }

        [Fact]
        public void NewLogicFileIsCreatedInTheFolderWithItsEditor()
        {
            Menu("/lib", "Добавить", "Исходный файл (Logic)");
            Type(app, "blk");
            // The name is typed without an extension; the Logic file is created with .lgc added.
            Assert.Contains("/lib/blk.lgc", MainForm.FileSystem.ListEverything());
            Assert.Equal("blk.lgc", app.Ui(() => Editor("/lib/blk.lgc").TabText));
            Assert.Equal(1, (int)Node("/lib/blk.lgc").Tag);
        }

        [Fact]
        public void FileIsRenamedAndAFolderWithFilesDeletedAfterConfirmation()
        {
            Menu("/lib/Memory.lgc", "Переименовать");
            Type(app, "x.lgc");
            // ListEverything lists folders with a trailing slash, and after the rename only the
            // folder and the renamed file remain.
            Assert.Equal(new[] { "/lib/", "/lib/x.lgc" }, MainForm.FileSystem.ListEverything());

            // The confirmation that Удалить asks for a non-empty folder is answered Yes.
            app.Answer = DialogResult.Yes;
            Menu("/lib", "Удалить");
            // Waited for, because the delete runs in the posted click and not in this call.
            Assert.True(app.WaitFor(() => MainForm.FileSystem.ListEverything().Count == 0));
            Assert.StartsWith("Папка не пуста. Все файлы будут удалены.", app.Messages.Last());
            // The deleted folder's node is gone from the tree, leaving the root without children.
            Assert.Empty(app.Ui(() => Tree.Nodes[0].Nodes.Cast<TreeNode>().ToList()));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ReadOnlyFlagOfAMultiFileProjectMakesItsEditorReadOnly(bool multi)
        {
            // The project type is switched directly on the handler before the menu is used.
            app.Main.ProjectHandler.IsMultifileProject = multi;
            Menu("/lib/Memory.lgc", "Флаги");
            // Only the multi-file case answers FileFlagsSettings. In a single-file project the
            // flag is expected to stay unset, as the assert below checks.
            if (multi)
                Dialog<FileFlagsSettings>(app, f =>
                {
                    var flags = Field<CheckedListBox>(f, "clbFlags");
                    // The ReadOnly entry is found by its flag value rather than by position in the
                    // list.
                    flags.SetItemChecked(flags.Items.Cast<DisplayFileFlag>().ToList().FindIndex(x => x.Value == FileFlags.ReadOnly), true);
                    Field<Button>(f, "btnOK").PerformClick();
                    return f.DialogResult;
                });
            app.Ui(() => { });
            Assert.Equal(multi, MainForm.FileSystem.OpenFile("/lib/Memory.lgc").HasFlag(FileFlags.ReadOnly));
            DoubleClick("/lib/Memory.lgc");
            Assert.Equal(multi, app.Ui(() => Editor("/lib/Memory.lgc").TextBox.ReadOnly));
        }

        [Fact]
        public void FileIsExportedToDisk()
        {
            string target = Path.Combine(dir, "out.lgc");
            Menu("/lib/Memory.lgc", "Выгрузить на диск");
            // The save dialog opened by Выгрузить на диск is answered with the path inside the
            // test folder.
            FileDialog(app, target);
            Assert.Equal("#define X 1", File.ReadAllText(target));
        }

        [Fact]
        public void DiskFileIsImportedIntoTheProject()
        {
            string source = Path.Combine(dir, "a.txt");
            File.WriteAllText(source, "x");
            // "/" is the root node, so Menu opens the project menu.
            Menu("/", "Добавить", "Существующий файл");
            FileDialog(app, source);
            Assert.Equal("x", MainForm.FileSystem.OpenFile("/a.txt").GetText());
            Assert.Equal("x", app.Ui(() => Editor("/a.txt").TextBox.Text));
        }
    }
}
