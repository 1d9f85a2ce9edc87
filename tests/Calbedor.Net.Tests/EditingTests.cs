using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Calbedor.Net.Classes.Compilers;
using Calbedor.Net.Classes.FileSystem;
using Calbedor.Net.Forms;
using FastColoredTextBoxNS;
using Xunit;

namespace Calbedor.Net.Tests
{
    [Collection("App")]
    public class EditingTests : IDisposable
    {
        private readonly AppFixture app;
        private readonly string calbedor, logic;
        private readonly Controllers controller = MainForm.ControllerKey;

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
                app.Main.TextNotSaved = false;
            });
        }

        internal static void Click(Form form, string name) =>
            form.Controls.OfType<ToolStrip>().SelectMany(s => Items(s.Items)).First(i => i.Name == name).PerformClick();

        private static System.Collections.Generic.IEnumerable<ToolStripItem> Items(ToolStripItemCollection items) =>
            items.Cast<ToolStripItem>().SelectMany(i => new[] { i }.Concat(i is ToolStripMenuItem m ? Items(m.DropDownItems) : Enumerable.Empty<ToolStripItem>()));

        internal static void Key(Control control, Keys keys) =>
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { new KeyEventArgs(keys) });

        internal static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);

        /// <summary>The colour the editor shows at a char of a line.</summary>
        internal static Color ColorAt(FastColoredTextBox tb, int line, int ch)
        {
            RichTextBox box = tb.Controls.OfType<RichTextBox>().First();
            box.Select(box.GetFirstCharIndexFromLine(line) + ch, 1);
            return box.SelectionColor;
        }

        [Fact]
        public void CalbedorEditHighlightsDefinesAndMarksTextUnsavedAndNotCompiled()
        {
            app.Ui(() =>
            {
                app.Main.TextNotSaved = false;
                app.Main.TextNotCompiled = false;
                Click(app.Main, "TSMI_Calbedor");
                app.Main.CalbedorCodeTextBox.Text = "# note\n#?100=PUMP\nPUMP=1";
            });
            Assert.True(app.Ui(() => app.Main.CalbedorCodeTextBox.FindForm() is CalbedorDoc doc && doc.Visible));
            Assert.True(app.Ui(() => app.Main.TextNotSaved && app.Main.TextNotCompiled));
            Assert.Equal(Color.Green.ToArgb(), app.Ui(() => ColorAt(app.Main.CalbedorCodeTextBox, 0, 2)).ToArgb());
            Assert.Equal(Color.Coral.ToArgb(), app.Ui(() => ColorAt(app.Main.CalbedorCodeTextBox, 1, 0)).ToArgb());
        }

        [Fact]
        public void LogicEditHighlightsKeywordsAndComments()
        {
            app.Ui(() =>
            {
                Click(app.Main, "TSMI_logic");
                app.Main.LogicCodeTextBox.Text = "void main(){ } # c";
            });
            Assert.Equal(Color.Orange.ToArgb(), app.Ui(() => ColorAt(app.Main.LogicCodeTextBox, 0, 0)).ToArgb());
            Assert.Equal(Color.ForestGreen.ToArgb(), app.Ui(() => ColorAt(app.Main.LogicCodeTextBox, 0, 17)).ToArgb());
            Assert.True(app.Ui(() => app.Main.TextNotSaved));
        }

        [Fact]
        public void GoToDefinitionSelectsTheDefineLineOfTheSelectedName()
        {
            string selected = app.Ui(() =>
            {
                FastColoredTextBox tb = app.Main.CalbedorCodeTextBox;
                tb.Text = "#?100=PUMP\n#?101=FAN\nPUMP=FAN";
                tb.Selection = new FastColoredTextBoxNS.Range(tb, 5, 2, 8, 2);
                tb.ContextMenuStrip.Items[0].PerformClick();
                return tb.SelectedText;
            });
            Assert.Equal("#?101=FAN", selected);
        }

        [Theory]
        [InlineData(Controllers.ET02)]
        [InlineData(Controllers.ETXX)]
        public void ToTextAndToNumbersConvertRegistersByTheDefines(Controllers key)
        {
            MainForm.ControllerKey = key;
            string text = app.Ui(() =>
            {
                app.Main.CalbedorCodeTextBox.Text = "#?100=PUMP\n101=100+1";
                Click(app.Main, "TStripButton_ToText");
                return app.Main.CalbedorCodeTextBox.Text;
            });
            Assert.Equal("#?100=PUMP\n101=PUMP+1", text.Replace("\r", ""));
            text = app.Ui(() =>
            {
                Click(app.Main, "TStripButton_ToNumbers");
                return app.Main.CalbedorCodeTextBox.Text;
            });
            Assert.Equal("#?100=PUMP\n101=100+1", text.Replace("\r", ""));
        }

        [Fact]
        public void LogicRefactorsReplaceRegistersWithNamesAndBack()
        {
            string text = app.Ui(() =>
            {
                app.Main.CalbedorCodeTextBox.Text = "#?100=PUMP";
                app.Main.LogicCodeTextBox.Text = "void main(){\nr100 = 1;\n}";
                Click(app.Main, "TStripButton_ConvertToName");
                return app.Main.LogicCodeTextBox.Text;
            });
            Assert.Equal("void main(){\nPUMP = 1;\n}", text.Replace("\r", ""));
            text = app.Ui(() =>
            {
                Click(app.Main, "TStripButton_ConvertToSymb");
                return app.Main.LogicCodeTextBox.Text;
            });
            Assert.Equal("void main(){\nr100 = 1;\n}", text.Replace("\r", ""));
        }

        [Fact]
        public void FixTabIndentsTheActiveLogicDocument()
        {
            string text = app.Ui(() =>
            {
                app.Main.LogicCodeTextBox.Text = "void main(){a=1;if(a){b=2;}}";
                Click(app.Main, "TSMI_logic");
                Click(app.Main, "TStripButton_FixTab");
                return app.Main.LogicCodeTextBox.Text;
            });
            Assert.Equal("void main()\n{\n    a=1;if(a)\n    {\n        b=2;\n    }\n}", text.Replace("\r", "").TrimEnd('\n'));
        }
    
        [Fact]
        public void FileEditorTabMarksEditsAndSavesThemWithCtrlS()
        {
            UFile file = MainForm.FileSystem.CreateFile("/b3/x.lgc");
            file.SetText("a=1;");
            try
            {
                TextEditorWindow w = app.Ui(() =>
                {
                    app.Main.OpenLogicLine(1, "/b3/x.lgc");
                    return app.Main.editorWindows.OfType<TextEditorWindow>().Single(x => x.Path == "/b3/x.lgc");
                });
                Assert.Equal("x.lgc*", app.Ui(() =>
                {
                    w.TextBox.Selection = new FastColoredTextBoxNS.Range(w.TextBox, 4, 0, 4, 0);
                    w.TextBox.InsertText("b=2;");
                    return w.TabText;
                }));
                Assert.Equal("a=1;", file.GetText());
                app.Ui(() => Key(w.TextBox, Keys.Control | Keys.S));
                Assert.Equal("a=1;b=2;", file.GetText());
                Assert.Equal("x.lgc", app.Ui(() => w.TabText));
                app.Ui(() => w.Close());
                Assert.DoesNotContain(w, app.Main.editorWindows);
            }
            finally
            {
                MainForm.FileSystem.GetRoot().DeleteDirectory("b3");
            }
        }

        [Fact]
        public void SearchListsMatchesAndGoesToThem()
        {
            app.Ui(() =>
            {
                app.Main.CalbedorCodeTextBox.Text = "#?100=PUMP\n1=PUMP";
                app.Main.LogicCodeTextBox.Text = "void main(){\npump = 1;\n}";
                Click(app.Main, "TStripButton_Find");
                Form search = app.Main.m_SearchWindow;
                search.Controls.Find("tbText", true)[0].Text = "pump";
                search.Controls.OfType<Button>().First(b => b.Text == "Найти").PerformClick();
            });
            SearchResultsWindow results = Field<SearchResultsWindow>(app.Main, "m_SearchResultsWindow");
            Assert.StartsWith("Результаты поиска \"pump\": 3", app.Ui(() => results.Text));
            Assert.Equal((0, 6, "PUMP"), app.Ui(() => (app.Main.CalbedorCodeTextBox.Selection.Start.iLine, app.Main.CalbedorCodeTextBox.Selection.Start.iChar, app.Main.CalbedorCodeTextBox.SelectedText)));
            app.Ui(() =>
            {
                app.Main.m_SearchWindow.Controls.OfType<Button>().First(b => b.Text == "Предыдущий").PerformClick();
                app.Main.m_SearchWindow.Hide();
            });
            Assert.Equal((1, "pump"), app.Ui(() => (app.Main.LogicCodeTextBox.Selection.Start.iLine, app.Main.LogicCodeTextBox.SelectedText)));
        }

        [Fact]
        public void IncludeFromTheProjectExplorerPrependsTheFileToLogic()
        {
            MainForm.FileSystem.CreateFile("/b12/x.lgc");
            try
            {
                string text = app.Ui(() =>
                {
                    app.Main.LogicCodeTextBox.Text = "void main(){}";
                    app.Main.browser.UpdateFS();
                    TreeView tree = (TreeView)app.Main.browser.Controls.Find("treeView1", true)[0];
                    tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == "b12").Nodes[0];
                    Field<ContextMenuStrip>(app.Main.browser, "_fileMenu").Items.Cast<ToolStripItem>().First(i => i.Text == "Добавить ссылку в код").PerformClick();
                    return app.Main.LogicCodeTextBox.Text;
                });
                Assert.Equal("#include </b12/x.lgc>\nvoid main(){}", text.Replace("\r", ""));
            }
            finally
            {
                MainForm.FileSystem.GetRoot().DeleteDirectory("b12");
                app.Ui(() => app.Main.browser.UpdateFS());
            }
        }
    
        private FastColoredTextBox Editor(string path)
        {
            app.Main.OpenLogicLine(1, path);
            return app.Main.editorWindows.OfType<TextEditorWindow>().Single(x => x.Path == path).TextBox;
        }

        [Fact]
        public void F12OnALogicCallOrAGlobalOpensItsDefinition()
        {
            MainForm.FileSystem.CreateFile("/b5/f.lgc").SetText("void foo()\n{\n}");
            MainForm.FileSystem.CreateFile("/b5/g.lgc").SetText("void bar()\n{\n    logic->foo();\n    cnt = 1;\n}");
            try
            {
                // the editors are open before the compile: loading a file into one marks the text not compiled
                FastColoredTextBox f = app.Ui(() => Editor("/b5/f.lgc")), g = app.Ui(() => Editor("/b5/g.lgc"));
                CompileTests.Compile(app, Controllers.ETXX, "", "#include </b5/f.lgc>\n#include </b5/g.lgc>\nreg int cnt = &100;\nvoid start()\n{\n}\nvoid main()\n{\n    logic->bar();\n}");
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
                    return (app.Main.LogicCodeTextBox.Selection.Start.iLine, app.Main.LogicCodeTextBox.SelectedText);
                }));
            }
            finally
            {
                app.Ui(() => app.Main.editorWindows.OfType<TextEditorWindow>().Where(x => x.Path.StartsWith("/b5/")).ToList().ForEach(x => x.Close()));
                MainForm.FileSystem.GetRoot().DeleteDirectory("b5");
            }
        }
    }
}
