/*
 * NewSearch gathers each nonempty regex match, line by line, from the chosen sources, shows them
 * in the list view and selects the first. ApplyAction steps through the same list with wraparound.
 * SelectResult, reached from both and from a click, finds or opens the editor holding the match,
 * builds a Range for it and raises LineSelected. List items and results share indexes because
 * NewSearch rebuilds both together.
 */
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Calbedor.Net.Classes.FileSystem;
using FastColoredTextBoxNS;
using Range = FastColoredTextBoxNS.Range;
using WeifenLuo.WinFormsUI.Docking;

namespace Calbedor.Net.Forms
{
    /// <summary>Найденное место: "Calbedor", "Logic" или путь файла проекта, строка (с 1) и участок текста в редакторе</summary>
    public class SearchResult : EventArgs
    {
        public string FilePath { get; set; }
        public int Line { get; set; }
        public int Start { get; set; }
        public int Length { get; set; }
        /// <summary>
        /// Holds the line as it was at search time. The list shows it trimmed, but Start stays an
        /// offset into the untrimmed line.
        /// </summary>
        public string LineText { get; set; }
        /// <summary>
        /// Left null by Find; SelectResult sets it from the editor's current text just before
        /// raising LineSelected.
        /// </summary>
        public Range Range { get; set; }
    }

    // The results of a search over the Calbedor text, the Logic text and the project's files; selecting one raises LineSelected.
    public class SearchResultsWindow : Dock.ToolWindow
    {
        public event EventHandler<SearchResult> LineSelected;
        private IContainer components;
        private ListView lvResults;
        private readonly List<SearchResult> results = new List<SearchResult>();
        /// <summary>
        /// Is -1 when nothing is selected, so Next goes to the first result and Previous to the
        /// last.
        /// </summary>
        private int current = -1;

        public SearchResultsWindow()
        {
            this.InitializeComponent();
        }

        /// <summary>Новый поиск по запросу; переход к первому найденному</summary>
        public void NewSearch(USearchEventArgs e)
        {
            MainForm mainForm = Program.MainForm;
            Regex regex = e.GetRegex();
            this.results.Clear();
            this.current = -1;
            if (e.InCalbedor)
                this.Find(regex, "Calbedor", mainForm.CalbedorCodeTextBox.Lines);
            if (e.InLogic)
                this.Find(regex, "Logic", mainForm.LogicCodeTextBox.Lines);
            if (e.InFiles)
            {
                foreach (string path in MainForm.FileSystem.ListEverything())
                {
                    UFile file = MainForm.FileSystem.OpenFile(path);
                    // Files that cannot be opened, or that are password-protected, are left out of
                    // the search.
                    if (file == null || file.HasFlag(FileFlags.PasswordProtected))
                        continue;
                    // An open editor's lines are searched so unsaved edits are found and line
                    // numbers match what SelectResult highlights. Otherwise the stored text is
                    // split on CRLF, CR or LF, and null text is treated as empty.
                    TextEditorWindow editor = mainForm.editorWindows.OfType<TextEditorWindow>().FirstOrDefault(x => x.Path == path);
                    this.Find(regex, path, editor != null ? editor.TextBox.Lines : Regex.Split(file.GetText() ?? "", "\r\n|\r|\n"));
                }
            }

            this.lvResults.BeginUpdate();
            this.lvResults.Items.Clear();
            foreach (SearchResult result in this.results)
                this.lvResults.Items.Add(new ListViewItem(new[] { result.FilePath, result.Line.ToString(), result.LineText.Trim() }));
            this.lvResults.EndUpdate();
            this.TabText = this.Text = $"Результаты поиска \"{e.Text}\": {this.results.Count}";
            // With no results nothing is selected and current stays -1.
            if (this.results.Count > 0)
                this.SelectResult(0);
        }

        /// <summary>Переход к следующему или предыдущему найденному</summary>
        public void ApplyAction(SearchType type)
        {
            if (this.results.Count == 0)
                return;
            int count = this.results.Count;
            // Wraps around: with 5 results and current 4, Next gives (4+1)%5 = 0, and Previous
            // from 0 or -1 gives 4. Any other type reselects the current result, or the first if
            // none is selected.
            if (type == SearchType.Next)
                this.SelectResult((this.current + 1) % count);
            else if (type == SearchType.Previous)
                this.SelectResult(this.current <= 0 ? count - 1 : this.current - 1);
            else
                this.SelectResult(Math.Max(this.current, 0));
        }

        private void Find(Regex regex, string filePath, IList<string> lines)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                foreach (Match match in regex.Matches(lines[i]))
                {
                    // Zero-length matches, as from a pattern like a*, are dropped. Several matches
                    // on one line each become a separate result.
                    if (match.Length == 0)
                        continue;
                    this.results.Add(new SearchResult { FilePath = filePath, Line = i + 1, Start = match.Index, Length = match.Length, LineText = lines[i] });
                }
            }
        }

        private void SelectResult(int index)
        {
            this.current = index;
            ListViewItem item = this.lvResults.Items[index];
            item.Selected = true;
            item.Focused = true;
            item.EnsureVisible();

            SearchResult result = this.results[index];
            FastColoredTextBox textBox = this.GetTextBox(result.FilePath);
            // If no editor is found or opened, or the line no longer exists, the item stays
            // selected but LineSelected is not raised.
            if (textBox == null || result.Line > textBox.Lines.Count)
                return;
            // Both ends are clamped to the line's current length; a match at 10 of length 5 on a
            // line now 12 long becomes 10 to 12.
            int length = textBox.GetLineText(result.Line - 1).Length;
            int start = Math.Min(result.Start, length);
            result.Range = new Range(textBox, start, result.Line - 1, Math.Min(start + result.Length, length), result.Line - 1);
            this.LineSelected?.Invoke(this, result);
        }

        /// <summary>Редактор найденного: текст Calbedor, текст логики или окно файла (открывается, если закрыто)</summary>
        private FastColoredTextBox GetTextBox(string filePath)
        {
            MainForm mainForm = Program.MainForm;
            if (filePath == "Calbedor")
                return mainForm.CalbedorCodeTextBox;
            if (filePath == "Logic")
                return mainForm.LogicCodeTextBox;
            // A file without an open editor is opened in a new TextEditorWindow in the main dock
            // panel. The lookup below then searches editorWindows again and returns null if the
            // file is not there.
            if (!mainForm.editorWindows.Any(x => x.Path == filePath))
            {
                UFile file = MainForm.FileSystem.OpenFile(filePath);
                if (file == null)
                    return null;
                _ = new TextEditorWindow(file) { DockPanel = mainForm.Main_DockPanel };
            }
            return mainForm.editorWindows.OfType<TextEditorWindow>().FirstOrDefault(x => x.Path == filePath)?.TextBox;
        }

        private void lvResults_Click(object sender, EventArgs e)
        {
            // A click on empty space leaves nothing selected, so nothing happens.
            if (this.lvResults.SelectedIndices.Count > 0)
                this.SelectResult(this.lvResults.SelectedIndices[0]);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// HideSelection is false so the chosen result stays highlighted while focus moves to the
        /// editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lvResults = new ListView();
            this.SuspendLayout();
            this.lvResults.Columns.Add("Файл", 180);
            this.lvResults.Columns.Add("Строка", 60);
            this.lvResults.Columns.Add("Текст", 560);
            this.lvResults.Dock = DockStyle.Fill;
            this.lvResults.FullRowSelect = true;
            this.lvResults.HideSelection = false;
            this.lvResults.MultiSelect = false;
            this.lvResults.Name = "lvResults";
            this.lvResults.TabIndex = 0;
            this.lvResults.View = View.Details;
            this.lvResults.Click += this.lvResults_Click;
            this.ClientSize = new Size(800, 200);
            this.Controls.Add(this.lvResults);
            this.DockAreas = DockAreas.Float | DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom;
            this.HideOnClose = true;
            this.Name = nameof(SearchResultsWindow);
            this.ShowHint = DockState.DockBottom;
            this.TabText = "Результаты поиска";
            this.Text = "Результаты поиска";
            this.ResumeLayout(false);
        }
    }
}
