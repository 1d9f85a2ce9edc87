/*
 * Exercises the program's code editors through their menus and keyboard: highlighting, clipboard
 * and undo, file tabs, go-to-definition, register name conversions, indenting, search, include,
 * the colour scheme dialog and the Excel register import. The constructor keeps both editor texts
 * and the controller key, and Dispose restores them and clears the unsaved flag, so each test may
 * overwrite them. Keystrokes reach an editor by reflection, either through Control.OnKeyDown or as
 * window messages to its inner RichTextBox under Mono's X11 backend. Colours are read back from
 * that same RichTextBox. Tests that create files in the app's file system delete their directory
 * in finally.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Calbedor.Net.Classes;
using Calbedor.Net.Classes.FileSystem;
using Calbedor.Net.Forms;
using FastColoredTextBoxNS;
using OfficeOpenXml;
using Xunit;
using static Calbedor.Net.Tests.ProjectTests;

namespace Calbedor.Net.Tests
{
    /// <summary>The editing jobs, the colour scheme and the Excel import.</summary>
    [Collection("App")]
    public class EditingTests : IDisposable
    {
        private readonly AppFixture app;
        private readonly string calbedor, logic;
        private readonly Controllers controller = MainForm.ControllerKey;

        /// <summary>
        /// Reads both texts on the UI thread before the test changes them.
        /// </summary>
        public EditingTests(AppFixture app)
        {
            this.app = app;
            (calbedor, logic) = app.Ui(() => (app.Main.CalbedorCodeTextBox.Text, app.Main.LogicCodeTextBox.Text));
        }

        public void Dispose()
        {
            MainForm.ControllerKey = controller;
            app.Ui(() =>
            {
                app.Main.CalbedorCodeTextBox.Text = calbedor;
                app.Main.LogicCodeTextBox.Text = logic;
                // Setting the text marks it unsaved, as the logic highlighting test shows, so the
                // flag is cleared afterwards.
                app.Main.TextNotSaved = false;
            });
        }

        private FastColoredTextBox CalbedorBox => app.Main.CalbedorCodeTextBox;
        private FastColoredTextBox LogicBox => app.Main.LogicCodeTextBox;

        /// <summary>Sets the texts, clicks a menu item or toolbar button, and gives the text of the box after it.</summary>
        private string Press(string item, FastColoredTextBox box, string calbedor = null, string logic = null)
        {
            app.Ui(() =>
            {
                // Null leaves a box as it is, while an empty string clears it.
                if (calbedor != null) CalbedorBox.Text = calbedor;
                if (logic != null) LogicBox.Text = logic;
            });
            Click(app, item);
            return app.Ui(() => box.Text);
        }

        /// <summary>
        /// OnKeyDown is protected, so it is invoked by reflection, running the control's own key
        /// handling for these keys.
        /// </summary>
        private static void Key(Control control, Keys keys) =>
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { new KeyEventArgs(keys) });

        /// <summary>Sends a message to the editor's RichTextBox.</summary>
        private static void Send(FastColoredTextBox tb, int msg, int wParam)
        {
            RichTextBox box = tb.Controls.OfType<RichTextBox>().First();
            // WndProc is protected on RichTextBox, so reflection delivers the message straight to
            // it; reading Handle creates the window handle if it does not exist yet.
            typeof(RichTextBox).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(box, new object[] { Message.Create(box.Handle, msg, (IntPtr)wParam, IntPtr.Zero) });
        }

        /// <summary>Types the chars ('\r' is Enter) through the editor's RichTextBox as WM_CHAR messages.</summary>
        private static void Type(FastColoredTextBox tb, string chars)
        {
            foreach (char c in chars)
                Send(tb, 0x102, c);
        }

        /// <summary>Presses Ctrl+key on the editor's RichTextBox (WM_KEYDOWN) with Ctrl held in Mono's keyboard state.</summary>
        private static void CtrlKey(FastColoredTextBox tb, Keys key)
        {
            // Reaches the private key state table of Mono's X11 keyboard by reflection.
            object keyboard = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11").GetField("Keyboard", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            var state = (byte[])keyboard.GetType().GetField("key_state_table", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(keyboard);
            // 0x80, the high bit, marks ControlKey as down; finally sets it back to 0 so later
            // input is not read as Ctrl.
            state[(int)Keys.ControlKey] = 0x80;
            try
            {
                Send(tb, 0x100, (int)key);
            }
            finally
            {
                state[(int)Keys.ControlKey] = 0;
            }
        }

        /// <summary>The colour the editor shows at a char of a line.</summary>
        private static int ColorAt(FastColoredTextBox tb, int line, int ch)
        {
            RichTextBox box = tb.Controls.OfType<RichTextBox>().First();
            // Selects the one char at the line's first index plus ch.
            box.Select(box.GetFirstCharIndexFromLine(line) + ch, 1);
            return box.SelectionColor.ToArgb();
        }

        private FastColoredTextBox Editor(string path)
        {
            app.Main.OpenLogicLine(1, path);
            // Single fails unless exactly one editor window has that path.
            return app.Main.editorWindows.OfType<TextEditorWindow>().Single(x => x.Path == path).TextBox;
        }

        [Fact]
        public void CalbedorEditHighlightsCommentsAndDefinesAndMarksTheTextUnsavedAndNotCompiled()
        {
            // Empties the text and brings up the Calbedor document; the flags are then cleared, so
            // typing alone must set them again.
            Press("TSMI_Calbedor", CalbedorBox, "");
            app.Ui(() => app.Main.TextNotSaved = app.Main.TextNotCompiled = false);
            // Each '\r' acts as Enter and comes out as '\n' in Text.
            Assert.Equal("5=6\n5=6\n# note\n#?100=PUMP\nPUMP=1", app.Ui(() => { Type(CalbedorBox, "5=6\r5=6\r# note\r#?100=PUMP\rPUMP=1"); return CalbedorBox.Text; }));
            Assert.True(app.Ui(() => CalbedorBox.FindForm() is CalbedorDoc doc && doc.Visible && app.Main.TextNotSaved && app.Main.TextNotCompiled));
            Assert.Equal((Color.Green.ToArgb(), Color.Coral.ToArgb()), app.Ui(() => (ColorAt(CalbedorBox, 2, 2), ColorAt(CalbedorBox, 3, 0))));
        }

        [Fact]
        public void CtrlVPastesCopiedLinesWithTheirBreakAndCtrlZTakesThePasteBack()
        {
            Press("TSMI_Calbedor", CalbedorBox, "5=6\n7=8");
            Assert.Equal(("5=6\n5=6\n7=8", "5=6\n7=8"), app.Ui(() =>
            {
                CalbedorBox.Selection = new FastColoredTextBoxNS.Range(CalbedorBox, 0, 0, 0, 1);
                CalbedorBox.Copy();
                CalbedorBox.Selection = new FastColoredTextBoxNS.Range(CalbedorBox, 0, 1, 0, 1);
                CtrlKey(CalbedorBox, Keys.V);
                string pasted = CalbedorBox.Text;
                // A single Ctrl+Z must undo the whole paste.
                CtrlKey(CalbedorBox, Keys.Z);
                return (pasted, CalbedorBox.Text);
            }));
        }

        [Fact]
        public void LogicEditHighlightsKeywordsAndComments()
        {
            Press("TSMI_logic", LogicBox, logic: "void main(){ } # c");
            Assert.True(app.Ui(() => LogicBox.FindForm() is LogicDoc doc && doc.Visible && app.Main.TextNotSaved));
            // Char 0 starts 'void', and char 17 is the 'c' after '#'.
            Assert.Equal((Color.Orange.ToArgb(), Color.ForestGreen.ToArgb()), app.Ui(() => (ColorAt(LogicBox, 0, 0), ColorAt(LogicBox, 0, 17))));
        }

        [Fact]
        public void FileEditorTabMarksEditsAndSavesThemWithCtrlS()
        {
            UFile file = MainForm.FileSystem.CreateFile("/b3/x.lgc");
            file.SetText("a=1;");
            try
            {
                TextEditorWindow w = app.Ui(() => (TextEditorWindow)Editor("/b3/x.lgc").FindForm());
                Assert.Equal("x.lgc*", app.Ui(() =>
                {
                    w.TextBox.Selection = new FastColoredTextBoxNS.Range(w.TextBox, 4, 0, 4, 0);
                    w.TextBox.InsertText("b=2;");
                    // An edit appends '*' to the tab text, while the file keeps its old content
                    // until Ctrl+S.
                    return w.TabText;
                }));
                Assert.Equal("a=1;", file.GetText());
                app.Ui(() => Key(w.TextBox, Keys.Control | Keys.S));
                Assert.Equal(("a=1;b=2;", "x.lgc"), (file.GetText(), app.Ui(() => w.TabText)));
                app.Ui(() => w.Close());
                // Closing the window removes it from editorWindows.
                Assert.DoesNotContain(w, app.Main.editorWindows);
            }
            finally
            {
                MainForm.FileSystem.GetRoot().DeleteDirectory("b3");
            }
        }

        [Fact]
        public void GoToDefinitionSelectsTheDefineLineOfTheSelectedName()
        {
            Assert.Equal("#?101=FAN", app.Ui(() =>
            {
                CalbedorBox.Text = "#?100=PUMP\n#?101=FAN\nPUMP=FAN";
                CalbedorBox.Selection = new FastColoredTextBoxNS.Range(CalbedorBox, 5, 2, 8, 2);
                CalbedorBox.ContextMenuStrip.Items[0].PerformClick();
                return CalbedorBox.SelectedText;
            }));
        }

        [Fact]
        public void F12OnALogicCallOrAGlobalOpensItsDefinition()
        {
            MainForm.FileSystem.CreateFile("/b5/f.lgc").SetText("void foo()\n{\n}");
            MainForm.FileSystem.CreateFile("/b5/g.lgc").SetText("void bar()\n{\n    logic->foo();\n    cnt = 1;\n}");
            try
            {
                // the editors are opened before the compile: loading a file into one marks the text not compiled
                FastColoredTextBox f = app.Ui(() => Editor("/b5/f.lgc")), g = app.Ui(() => Editor("/b5/g.lgc"));
                // ET13 compiles on the UI thread (see the report on ETXX)
                CompileTests.Compile(app, Controllers.ET13, "", "#include </b5/f.lgc>\n#include </b5/g.lgc>\nreg int cnt = &100;\nvoid start()\n{\n}\nvoid main()\n{\n    logic->bar();\n}");
                app.Ui(() =>
                {
                    g.Selection = new FastColoredTextBoxNS.Range(g, 14, 2, 14, 2);
                    Key(g, Keys.F12);
                });
                Assert.Equal("void foo()", app.Ui(() => f.SelectedText));
                Assert.Equal((2, "reg int cnt = &100;"), app.Ui(() =>
                {
                    g.Selection = new FastColoredTextBoxNS.Range(g, 6, 3, 6, 3);
                    Key(g, Keys.F12);
                    return (LogicBox.Selection.Start.iLine, LogicBox.SelectedText);
                }));
            }
            finally
            {
                app.Ui(() => app.Main.editorWindows.OfType<TextEditorWindow>().Where(x => x.Path.StartsWith("/b5/")).ToList().ForEach(x => x.Close()));
                MainForm.FileSystem.GetRoot().DeleteDirectory("b5");
            }
        }

        [Theory]
        [InlineData(Controllers.ET02)]
        [InlineData(Controllers.ETXX)]
        public void ToTextAndToNumbersConvertRegistersByTheDefines(Controllers key)
        {
            MainForm.ControllerKey = key;
            // Only the 100 that has a define becomes PUMP; the 101 on the left has none and stays
            // a number.
            Assert.Equal("#?100=PUMP\n101=PUMP+1", Press("TStripButton_ToText", CalbedorBox, "#?100=PUMP\n101=100+1"));
            Assert.Equal("#?100=PUMP\n101=100+1", Press("TStripButton_ToNumbers", CalbedorBox));
        }

        [Fact]
        public void LogicRefactorsReplaceRegistersWithNamesAndBack()
        {
            // The defines come from the Calbedor text and apply to the logic code: r100 becomes
            // PUMP, and the second button turns it back.
            Assert.Equal("void main(){\nPUMP = 1;\n}", Press("TStripButton_ConvertToName", LogicBox, "#?100=PUMP", "void main(){\nr100 = 1;\n}"));
            Assert.Equal("void main(){\nr100 = 1;\n}", Press("TStripButton_ConvertToSymb", LogicBox));
        }

        [Fact]
        public void FixTabIndentsTheActiveLogicDocument()
        {
            Press("TSMI_logic", LogicBox, logic: "void main(){a=1;if(a){b=2;}}");
            // Braces move to their own lines and each level indents by 4 spaces; statements on one
            // line, such as 'a=1;if(a)', stay together.
            Assert.Equal("void main()\n{\n    a=1;if(a)\n    {\n        b=2;\n    }\n}\n", Press("TStripButton_FixTab", LogicBox));
        }

        [Fact]
        public void SearchListsMatchesAndGoesToThem()
        {
            // Opens the search window with text in both editors: PUMP twice in Calbedor and pump
            // once in the logic code.
            Press("TStripButton_Find", CalbedorBox, "#?100=PUMP\n1=PUMP", "void main(){\npump = 1;\n}");
            app.Ui(() =>
            {
                app.Main.m_SearchWindow.Controls.Find("tbText", true)[0].Text = "pump";
                app.Main.m_SearchWindow.Controls.OfType<Button>().First(b => b.Text == "Найти").PerformClick();
            });
            Assert.StartsWith("Результаты поиска \"pump\": 3", app.Ui(() => Field<SearchResultsWindow>(app.Main, "m_SearchResultsWindow").Text));
            Assert.Equal((0, 6, "PUMP"), app.Ui(() => (CalbedorBox.Selection.Start.iLine, CalbedorBox.Selection.Start.iChar, CalbedorBox.SelectedText)));
            app.Ui(() =>
            {
                // Going back from the first match wraps around to the last one, in the logic
                // editor.
                app.Main.m_SearchWindow.Controls.OfType<Button>().First(b => b.Text == "Предыдущий").PerformClick();
                app.Main.m_SearchWindow.Hide();
            });
            Assert.Equal((1, "pump"), app.Ui(() => (LogicBox.Selection.Start.iLine, LogicBox.SelectedText)));
        }

        [Fact]
        public void IncludeFromTheProjectExplorerPrependsTheFileToLogic()
        {
            MainForm.FileSystem.CreateFile("/b12/x.lgc");
            try
            {
                Assert.Equal("#include </b12/x.lgc>\nvoid main(){}", app.Ui(() =>
                {
                    LogicBox.Text = "void main(){}";
                    // The tree is refreshed so the new directory shows; Nodes[0] is the root, and
                    // b12's first child is x.lgc.
                    app.Main.browser.UpdateFS();
                    TreeView tree = (TreeView)app.Main.browser.Controls.Find("treeView1", true)[0];
                    tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == "b12").Nodes[0];
                    // This file menu item must add an #include line at the top of the logic text.
                    Field<ContextMenuStrip>(app.Main.browser, "_fileMenu").Items.Cast<ToolStripItem>().First(i => i.Text == "Добавить ссылку в код").PerformClick();
                    return LogicBox.Text;
                }));
            }
            finally
            {
                MainForm.FileSystem.GetRoot().DeleteDirectory("b12");
                app.Ui(() => app.Main.browser.UpdateFS());
            }
        }

        [Fact]
        public void ColourSchemeDialogRecoloursTheChosenStyleInTheEditors()
        {
            Press("TStripButton_ColorConfig", CalbedorBox, "# note");
            try
            {
                Form settings = null;
                Assert.True(app.WaitFor(() => (settings = Application.OpenForms.OfType<SyntaxHighlighterSettings>().FirstOrDefault(f => f.Visible)) != null));
                app.Ui(() =>
                {
                    ((ListBox)settings.Controls.Find("lbStyles", true)[0]).SelectedItem = "Комментарий";
                    // BeginInvoke, because the colour button opens a modal dialog that would block
                    // this call.
                    settings.BeginInvoke((Action)((Button)settings.Controls.Find("btnColor", true)[0]).PerformClick);
                });
                // Answers the colour dialog, the form named DialogForm: red goes into the
                // ColorDialog held in its owner field, and the result is OK.
                Dialog<Form>(app, f =>
                {
                    Field<ColorDialog>(f, "owner").Color = Color.Red;
                    return DialogResult.OK;
                }, f => f.GetType().Name == "DialogForm");
                Dialog<SyntaxHighlighterSettings>(app, f =>
                {
                    ((Button)f.Controls.Find("btnOK", true)[0]).PerformClick();
                    return DialogResult.OK;
                });
                // The chosen colour must reach both the shared CommentStyle brush and the text
                // already shown.
                Assert.Equal(Color.Red, ((SolidBrush)app.Main.CommentStyle.ForeBrush).Color);
                Assert.Equal(Color.Red.ToArgb(), app.Ui(() => ColorAt(CalbedorBox, 0, 2)));
            }
            finally
            {
                // Restores the green that the other tests expect for comments.
                app.Main.CommentStyle.ForeBrush = Brushes.Green;
            }
        }

        /// <summary>A workbook with a register sheet (a header, two registers, a row without a number, a repeated number), and the system sheet that points at it for ET13.</summary>
        private static string Xlsx(bool systemSheet)
        {
            // A fresh temp file for each call; the caller deletes it.
            string path = Path.Combine(Path.GetTempPath(), $"editing-{Guid.NewGuid():N}.xlsx");
            using (var package = new ExcelPackage(new FileInfo(path)))
            {
                var regs = package.Workbook.Worksheets.Add("Регистры");
                // Row 3 gives its number as 'r101' and a name containing a space, row 4 has no
                // number, and row 5 repeats 100.
                object[,] rows = { { "№", "Имя" }, { 100, "PUMP" }, { "r101", "Fan motor" }, { "", "NONE" }, { 100, "AGAIN" } };
                for (int r = 0; r < rows.GetLength(0); r++)
                    for (int c = 0; c < 2; c++)
                        regs.Cells[r + 1, c + 1].Value = rows[r, c];
                if (systemSheet)
                {
                    // The ET13 entry on row 2 of the system sheet, naming the register sheet.
                    object[] row = { "ET13", "Регистры", "A", "2", 2 };
                    var sheet = package.Workbook.Worksheets.Add(XlsxImport.SystemSheetName);
                    for (int c = 0; c < row.Length; c++)
                        sheet.Cells[2, c + 1].Value = row[c];
                }
                package.Save();
            }
            return path;
        }

        [Fact]
        public void ExcelImportPrependsTheRegisterNamesForTheProjectsController()
        {
            string path = Xlsx(true);
            ProjectHandler project = app.Main.ProjectHandler;
            var (loaded, type) = (project.ProjectLoaded, project.ControllerType);
            (project.ProjectLoaded, project.ControllerType) = (true, Controllers.ET13);
            try
            {
                Press("импортExcelToolStripMenuItem", CalbedorBox, "PUMP=1");
                // FileDialog answers the open dialog the menu item shows with the workbook path.
                FileDialog(app, path);
                Assert.True(app.WaitFor(() => CalbedorBox.Text.StartsWith("#region")));
                // 'r101' becomes 101 and its space an underscore, the row without a number is
                // skipped, and the repeated 100 keeps only its first name; the region and an empty
                // line go before the old text.
                Assert.Equal("#region Импорт xlsx\n#?100=PUMP\n#?101=Fan_motor\n#endregion\n\nPUMP=1", app.Ui(() => CalbedorBox.Text));
            }
            finally
            {
                (project.ProjectLoaded, project.ControllerType) = (loaded, type);
                File.Delete(path);
            }
        }

        [Fact]
        public void XlsxSystemSheetIsCreatedListingTheDeviceTypesToFillIn()
        {
            string path = Xlsx(false);
            try
            {
                var import = new XlsxImport(path);
                Assert.False(import.SystemSheetExists());
                import.CreateSystemSheet();
                import.LoadSystemSheet();
                Assert.True(import.SystemSheetExists());
                // A new system sheet holds no entry for ET13 until one is filled in.
                Assert.Null(import.ET13);
                using (var package = new ExcelPackage(new FileInfo(path)))
                    Assert.Equal("ET13", package.Workbook.Worksheets[XlsxImport.SystemSheetName].Cells[4, 1].Text);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
