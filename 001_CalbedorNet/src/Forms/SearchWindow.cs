/*
 * Each button press, or Enter in the text box, turns the dialog's settings into a
 * USearchEventArgs, and GetRegex later turns those settings into one Regex. A new search is
 * checked first: an empty query does nothing, and an invalid pattern in regex mode shows the
 * parser's message instead of raising the event. Previous and Next skip these checks.
 */
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace Calbedor.Net.Forms
{
    /// <summary>Запрос поиска: что искать, где и как; Type - новый поиск или переход к следующему/предыдущему результату</summary>
    public class USearchEventArgs : EventArgs
    {
        public SearchType Type { get; set; }
        public string Text { get; set; }
        public bool MatchCase { get; set; }
        public bool WholeWord { get; set; }
        public bool UseRegex { get; set; }
        public bool InCalbedor { get; set; }
        public bool InLogic { get; set; }
        public bool InFiles { get; set; }

        /// <summary>Регулярное выражение запроса</summary>
        public Regex GetRegex()
        {
            // Without regex mode the text is escaped, so "a.b" matches only that literal and not
            // "axb".
            string pattern = this.UseRegex ? this.Text : Regex.Escape(this.Text);
            // The group keeps an alternation whole: "a|b" becomes \b(?:a|b)\b. \b only marks edges
            // beside word characters, so a query that starts with a symbol such as "(" matches
            // only where a word character precedes it.
            if (this.WholeWord)
                pattern = @"\b(?:" + pattern + @")\b";
            return new Regex(pattern, this.MatchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
        }
    }

    // The search dialog: it raises OnSearch, MainForm hands the query to SearchResultsWindow.
    public class SearchWindow : Dock.ToolWindow
    {
        public MainForm Parent_form;
        public event EventHandler<USearchEventArgs> OnSearch;
        private IContainer components;
        private TextBox tbText;
        private CheckBox cbMatchCase;
        private CheckBox cbWholeWord;
        private CheckBox cbRegex;
        private CheckBox cbCalbedor;
        private CheckBox cbLogic;
        private CheckBox cbFiles;
        private Button btSearch;
        private Button btPrevious;
        private Button btNext;

        public SearchWindow()
        {
            this.InitializeComponent();
        }

        private void Raise(SearchType type)
        {
            if (type == SearchType.Search)
            {
                // An empty query is ignored only for a new search; Previous and Next still pass
                // through.
                if (this.tbText.Text.Length == 0)
                    return;
                if (this.cbRegex.Checked)
                {
                    try
                    {
                        // The pattern is compiled only to test it, because Regex throws an
                        // ArgumentException for bad syntax.
                        _ = new Regex(this.tbText.Text);
                    }
                    catch (ArgumentException ex)
                    {
                        MessageBox.Show(ex.Message, "Неверное регулярное выражение");
                        return;
                    }
                }
            }
            // With no subscriber, the query is dropped.
            this.OnSearch?.Invoke(this, new USearchEventArgs
            {
                Type = type,
                Text = this.tbText.Text,
                MatchCase = this.cbMatchCase.Checked,
                WholeWord = this.cbWholeWord.Checked,
                UseRegex = this.cbRegex.Checked,
                InCalbedor = this.cbCalbedor.Checked,
                InLogic = this.cbLogic.Checked,
                InFiles = this.cbFiles.Checked,
            });
        }

        private void tbText_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Keeps the Enter key from being passed on to the text box once it has started the
                // search.
                e.SuppressKeyPress = true;
                this.Raise(SearchType.Search);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private CheckBox AddCheck(string text, int x, int y, bool check)
        {
            CheckBox box = new CheckBox() { Text = text, Location = new Point(x, y), AutoSize = true, Checked = check };
            this.Controls.Add(box);
            return box;
        }

        /// <summary>
        /// Every button sits on one row at y = 130, and the lambda captures type, so each button
        /// raises its own SearchType.
        /// </summary>
        private Button AddButton(string text, int x, SearchType type)
        {
            Button button = new Button() { Text = text, Location = new Point(x, 130), Size = new Size(110, 26) };
            button.Click += (s, e) => this.Raise(type);
            this.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// Only Float is allowed, so the dialog always floats. The default ticks search all three
        /// sources, ignore case and match parts of words.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.tbText = new TextBox() { Name = "tbText", Location = new Point(10, 10), Size = new Size(350, 22), TabIndex = 0 };
            this.tbText.KeyDown += this.tbText_KeyDown;
            this.Controls.Add(this.tbText);
            this.cbMatchCase = this.AddCheck("Учитывать регистр", 10, 42, false);
            this.cbWholeWord = this.AddCheck("Слово целиком", 10, 67, false);
            this.cbRegex = this.AddCheck("Регулярное выражение", 10, 92, false);
            this.cbCalbedor = this.AddCheck("Calbedor", 200, 42, true);
            this.cbLogic = this.AddCheck("Логика", 200, 67, true);
            this.cbFiles = this.AddCheck("Файлы проекта", 200, 92, true);
            this.btSearch = this.AddButton("Найти", 10, SearchType.Search);
            this.btPrevious = this.AddButton("Предыдущий", 130, SearchType.Previous);
            this.btNext = this.AddButton("Следующий", 250, SearchType.Next);
            this.ClientSize = new Size(370, 166);
            this.DockAreas = DockAreas.Float;
            this.HideOnClose = true;
            this.Name = nameof(SearchWindow);
            this.ShowHint = DockState.Float;
            this.TabText = "Поиск";
            this.Text = "Поиск";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
