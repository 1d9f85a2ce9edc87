/*
 * Edits a UFile's text in a dockable window built on FastColoredTextBox. The constructor first
 * searches the main form's editorWindows list; if a matching editor exists, it shows that one and
 * abandons the new instance. Otherwise it builds the controls, registers itself and loads the file
 * text. Each text change marks the window unsaved, sets the main form's flags and, for "lgc"
 * files, restyles the changed range. Ctrl+S and Save write back through SetText, and closing saves
 * and then unregisters. F12 and F11 navigate from the word at the caret using MainForm.Compiler.
 */
using System.Text.RegularExpressions;
using FastColoredTextBoxNS;
using Calbedor.Net.Classes.Compilers;
using Calbedor.Net.Classes.FileSystem;
using Calbedor.Net.Classes.Utils;
using Calbedor.Net.Common;
using Calbedor.Net.Forms.Dock;
using Calbedor.Net.Forms.InputForms;

namespace Calbedor.Net.Forms
{
    public class TextEditorWindow : ToolWindow, IEditorWindow
    {
        /// <summary>
        /// The edited file. ToString reads it, so it must be set before the duplicate search in the
        /// constructor.
        /// </summary>
        UFile File;
        public bool IsSaved
        {
            get
            {
                return isSaved;
            }
            set
            {
                isSaved = value;
            }
        }

        /// <summary>
        /// Null when File is null. Used with ToString to match duplicate windows, and in F11 to
        /// match reference blocks against this file.
        /// </summary>
        public string Path
        {
            get
            {
                return File?.GetPath();
            }
        }

        bool isSaved = true;
        readonly MainForm _parent;
        /// <summary>
        /// "Logic-&gt;Foo" is one match: the lazy separator is first skipped, \w+ then fails at
        /// "-", and the engine backtracks to take "-&gt;". With ECMAScript, \w covers only ASCII
        /// letters, digits and underscore.
        /// </summary>
        readonly Regex wordRegex = new(@"\b(\w*(?:->|\.)??\w+)\b", RegexOptions.ECMAScript | RegexOptions.Compiled);// Определение регулярного выражения для поиска слова под курсором
        /// <summary>
        /// Group 1 takes everything after "Logic-&gt;" or "logic-&gt;", e.g. "Foo" from
        /// "Logic-&gt;Foo". It is unanchored, so extra characters before that prefix still match.
        /// </summary>
        readonly Regex functionRegex = new(@"[L|l]ogic->(.+)", RegexOptions.ECMAScript | RegexOptions.Compiled);
        
        AutoCompleteForm autoCompleteForm;

        private System.ComponentModel.IContainer components;
        public FastColoredTextBox TextBox;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem копироватьToolStripMenuItem;
        private ToolStripMenuItem вставитьToolStripMenuItem;

        public TextEditorWindow(UFile internalFile)
        {
            _parent = Program.MainForm;

            File = internalFile;
            // Windows match when their ToString text ("TextEditor (" plus the file name) is equal.
            // A TextEditorWindow must also have the same Path; other editor types match on the
            // text alone.
            var existingWindow = _parent.editorWindows.FirstOrDefault(x => x.ToString() == ToString() && (x is not TextEditorWindow w || w.Path == Path));
            if (existingWindow != null)
            {
                // This instance returns before InitializeComponent, so it never gets a TextBox or
                // event handlers and is never added to editorWindows.
                base.Close();
                if (existingWindow is TextEditorWindow win)
                {
                    // Only a hidden window is pointed at the passed file and reloaded; a visible
                    // one keeps its current file and text.
                    if (!win.Visible)
                    {
                        win.File = internalFile;
                        win.Reload();
                    }
                }
                existingWindow.Show();
                return;
            }
            autoCompleteForm = new(this);

            InitializeComponent();
            FormClosing += TextEditorWindow_FormClosing;
            Load += TextEditorWindow_Load;
            TextBox.WordWrap = true;
            TextBox.ShowCaretWhenInactive = true;

            // Once registered, later constructions for the same file find and reuse this window.
            _parent.editorWindows.Add(this);
            Reload();


            VisibleChanged += TextEditorWindow_VisibleChanged;
        }

        /// <summary>
        /// Runs each time the window becomes visible, and replaces the ReadOnly value that Reload
        /// chose from the path. For a protected file, cancelling the prompt or giving a different
        /// password hides the window again. That hide returns at the first check.
        /// </summary>
        private void TextEditorWindow_VisibleChanged(object sender, EventArgs e)
        {
            if (!Visible)
            {
                return;
            }

            TextBox.ReadOnly = File.HasFlag(FileFlags.ReadOnly);

            if (File.HasFlag(FileFlags.PasswordProtected))
            {
                var inputPass = new InputTextForm(null, 0, 0, true)
                {
                    Text = "Введите пароль"
                };
                if (inputPass.ShowDialog() != DialogResult.OK)
                {
                    Hide();
                    return;
                }
                if (File.GetPassword() != inputPass.InputValue)
                {
                    Hide();
                    return;
                }
            }
        }

        public void UpdateTextBox(string text)
        {
            var invokeAction = () => { TextBox.Text = text; };
            this.InvokeIfRequired(invokeAction);
        }

        /// <summary>
        /// Overwrites the editor content with the file's text without saving, so unsaved edits are
        /// lost. Paths starting with "/_const/" open read-only and all others open editable.
        /// </summary>
        public void Reload()
        {
            if (File.GetPath().StartsWith("/_const/"))
            {
                TextBox.ReadOnly = true;
            }
            else
            {
                TextBox.ReadOnly = false;
            }
            TextBox.Text = File.GetText();
            TabText = File.GetName();
            ToolTipText = File.GetPath();
        }

        /// <summary>
        /// For "lgc" files only. It registers five main-form styles and then forces a change and
        /// highlight pass over the whole text, so existing content is coloured on first show. It
        /// also sets {} and () as the bracket pairs.
        /// </summary>
        private void TextEditorWindow_Load(object sender, EventArgs e)
        {
            if (File?.GetExtension() == "lgc")
            {
                TextBox.ClearStylesBuffer();
                TextBox.Range.ClearStyle(StyleIndex.All);
                TextBox.AddStyle(_parent.LogicKeywordStyle);
                TextBox.AddStyle(_parent.LogicOperationsStyle);
                TextBox.AddStyle(_parent.LogicOperatorsStyle);
                TextBox.AddStyle(_parent.LogicCommentsStyle);
                TextBox.AddStyle(_parent.LogicConstantsStyle);

                TextBox.OnTextChanged();
                TextBox.OnSyntaxHighlight(new TextChangedEventArgs(TextBox.Range));

                TextBox.LeftBracket = '{';
                TextBox.LeftBracket2 = '(';
                TextBox.RightBracket = '}';
                TextBox.RightBracket2 = ')';
                TextBox.BracketsHighlightStrategy = BracketsHighlightStrategy.Strategy1;
            }
        }

        /// <summary>
        /// Once removed from editorWindows, a later open for the same file builds a new window
        /// instead of reusing this one.
        /// </summary>
        private void TextEditorWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            Save();
            _parent.editorWindows.Remove(this);
        }
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // If undo would leave the editor empty, the text from before the undo is put back. The
            // key is marked handled either way.
            if (e.KeyCode == Keys.Z && e.Modifiers == Keys.Control) // Check for Ctrl+Z
            {
                var curText = TextBox.Text;
                TextBox.Undo();
                if (TextBox.Text == "")
                {
                    TextBox.Text = curText;

                }
                    e.Handled = true; // Block further handling of this key as we've handled it
            }

            // Writes through SetText whatever IsSaved says, and drops the "*" from the tab. The
            // main form's TextNotSaved flag is left unchanged.
            if (e.KeyCode == Keys.S && e.Modifiers == Keys.Control) // Check for Ctrl+S
            {
                File.SetText(TextBox.Text);
                e.Handled = true; // Block further handling of this key as we've handled it
                IsSaved = true;
                TabText = File?.GetName() ?? "";
            }

            if (e.KeyCode == Keys.F12)
            {
                if (Program.MainForm.TextNotCompiled)
                {
                    return;
                }

                // Picks the match covering the character before the caret, where Index <= iChar-1
                // < Index+Length. On "Logic->Foo()" with the caret after "Foo", iChar is 10 and 9
                // falls in the match at 0 with length 10. At column 0 nothing qualifies and the
                // word stays empty.
                var curLine = TextBox.GetLineText(TextBox.Selection.FromLine);
                var matches_word = wordRegex.Matches(curLine);
                string word_name = "";
                if (matches_word.Count > 0)
                {
                    foreach (Match match in matches_word)
                    {
                        if (match.Success && match.Index <= TextBox.Selection.Start.iChar - 1 && match.Index + match.Length > TextBox.Selection.Start.iChar - 1)
                        {
                            word_name = match.Value;
                            break;
                        }
                    }
                }
                _parent.SetStatusText(word_name);

                // A "Logic->" word opens the first compiled function with the captured name. Any
                // other word, including an empty one, is looked up as a global variable.
                var funcMatch = functionRegex.Match(word_name);
                if (funcMatch.Success)
                {
                    var funcName = funcMatch.Groups[1].Value;
                    var func = MainForm.Compiler.Functions.FirstOrDefault(x => x.Name == funcName);
                    if (func != null)
                    {
                        _parent.OpenLogicLine(func.FileLine, func.FilePath);
                    }
                }
                else
                {
                    var globVar = Classes.Compilers.Namespace.GetGlobalVariable(word_name);
                    if (globVar != null)
                    {
                        _parent.OpenLogicLine(globVar.DefinitionFileLine, globVar.DefinitionFilePath);
                    }
                }
            }
            // Finds the called function, then the first function whose ReferencesBlocks holds a
            // tuple for this file, the current line made 1-based, and that same function object.
            // The object cast makes this a reference comparison. The tuple's index in the list
            // goes to the blocks browser. Only the "Logic->" form is handled.
            if (e.KeyCode == Keys.F11)
            {
                if (Program.MainForm.TextNotCompiled)
                {
                    return;
                }

                var curLine = TextBox.GetLineText(TextBox.Selection.FromLine);
                var matches_word = wordRegex.Matches(curLine);
                string word_name = "";
                if (matches_word.Count > 0)
                {
                    foreach (Match match in matches_word)
                    {
                        if (match.Success && match.Index <= TextBox.Selection.Start.iChar - 1 && match.Index + match.Length > TextBox.Selection.Start.iChar - 1)
                        {
                            word_name = match.Value;
                            break;
                        }
                    }
                }
                _parent.SetStatusText(word_name);

                var funcMatch = functionRegex.Match(word_name);
                if (funcMatch.Success)
                {
                    var funcName = funcMatch.Groups[1].Value;
                    var func = MainForm.Compiler.Functions.FirstOrDefault(x => x.Name == funcName);
                    var refFunc = MainForm.Compiler.Functions.FirstOrDefault(x => x.ReferencesBlocks.Any(y => y.Item1 == Path && y.Item2 == TextBox.Selection.FromLine + 1 && (object)y.Item3 == func));
                    if (refFunc != null)
                    {
                        var ind = refFunc.ReferencesBlocks.FindIndex(x => x.Item1 == Path && x.Item2 == TextBox.Selection.FromLine + 1 && (object)x.Item3 == func);

                        Program.MainForm.m_blocksBrowser.ShowFirstChildren(refFunc.ToString(), ind);
                        Program.MainForm.m_blocksBrowser.Show(Program.MainForm.m_blocksBrowser.DockPanel);
                    }
                }
            }
        }

        /// <summary>
        /// The empty catch lets the handler go on if setting the main form flags throws. When File
        /// is null, the tab text becomes just "*".
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            IsSaved = false;
            try
            {
                Program.MainForm.TextNotCompiled = true;
                Program.MainForm.TextNotSaved = true;
            }
            catch { }

            this.InvokeIfRequired(() => TabText = File?.GetName() + "*");
            
            if (File?.GetExtension() == "lgc")
            {
                // Clears every style on the changed range, then reapplies each style by its regex
                // in a fixed order. The structures style is refreshed by UpdateStructuresStyles
                // before it is applied.
                TextBox.ClearStylesBuffer();
                e.ChangedRange.ClearStyle(StyleIndex.All);

                e.ChangedRange.ClearStyle(new Style[] { _parent.LogicCommentsStyle });
                e.ChangedRange.SetStyle(_parent.LogicCommentsStyle, _parent.LogicCommentsStyleRegex);

                e.ChangedRange.ClearStyle(new Style[] { _parent.LogicKeywordStyle });
                e.ChangedRange.SetStyle(_parent.LogicKeywordStyle, _parent.LogicKeywordStyleRegex);

                e.ChangedRange.ClearStyle(new Style[] { _parent.LogicOperationsStyle });
                e.ChangedRange.SetStyle(_parent.LogicOperationsStyle, _parent.LogicOperationsStyleRegex);

                e.ChangedRange.ClearStyle(new Style[] { _parent.LogicOperatorsStyle });
                e.ChangedRange.SetStyle(_parent.LogicOperatorsStyle, _parent.LogicOperatorsStyleRegex);

                e.ChangedRange.ClearStyle(new Style[] { _parent.LogicConstantsStyle });
                e.ChangedRange.SetStyle(_parent.LogicConstantsStyle, _parent.LogicConstantsStyleRegex);

                e.ChangedRange.ClearStyle(new Style[] { _parent.LogicBracketsStyle });
                e.ChangedRange.SetStyle(_parent.LogicBracketsStyle, _parent.LogicBracketsStyleRegex);

                _parent.UpdateStructuresStyles();
                e.ChangedRange.ClearStyle(new Style[] { _parent.LogicStructuresStyle });
                e.ChangedRange.SetStyle(_parent.LogicStructuresStyle, _parent.LogicStructuresStyleRegex);


                // The caret-word lookup below needs a single-line, non-blank change, an existing
                // autocomplete form and a caret past column 0. Its result only reaches the status
                // bar.
                if (e.ChangedRange.FromLine != e.ChangedRange.ToLine)
                {
                    return;
                }

                if(string.IsNullOrWhiteSpace(e.ChangedRange.Text))
                {
                    return;
                }

                if (autoCompleteForm == null)
                {
                    return;
                }
                if(TextBox.Selection.Start.iChar <= 0)
                {
                    return;
                }

                var curLine = e.ChangedRange.Text;
                var matches_word = wordRegex.Matches(curLine);
                string word_name = "";
                if (matches_word.Count > 0)
                {
                    foreach (Match match in matches_word)
                    {
                        if (match.Success && match.Index <= TextBox.Selection.Start.iChar - 1 && match.Index + match.Length > TextBox.Selection.Start.iChar - 1)
                        {
                            word_name = match.Value;
                            break;
                        }
                    }
                }
                _parent.SetStatusText(word_name);
            }


        }

        /// <summary>
        /// Raises TextChanged for the whole text, so highlighting is redone everywhere instead of
        /// on one range.
        /// </summary>
        public void UpdateStyles()
        {
            TextBox.OnTextChanged(TextBox.Range);
        }

        /// <summary>
        /// BeginInvoke throws when the window has no handle. The empty catch ignores that and skips
        /// only the tab-title update.
        /// </summary>
        public void Save()
        {
            if (!IsSaved)
            {
                File.SetText(TextBox.Text);
                IsSaved = true;
                try
                {
                    BeginInvoke(() => TabText = File?.GetName() ?? "");
                }
                catch { }
            }
        }

        /// <summary>
        /// Serves as the identity key in the constructor's duplicate search, and throws if File is
        /// null.
        /// </summary>
        public override string ToString()
        {
            return "TextEditor (" + File.GetName() + ")";
        }

        /// <summary>
        /// Takes a 1-based line number, and the selection Range uses that line's 0-based index. A
        /// failure building the selection is ignored, and the window stays shown.
        /// </summary>
        public void ShowLine(int lineNumber)
        {
            Show();
            TextBox.SetSelectedLine(lineNumber);
            try
            {
                TextBox.Selection = new FastColoredTextBoxNS.Range(TextBox, lineNumber - 1);
            }
            catch { }
        }

        public void AddChar(char eKeyChar)
        {
            TextBox.InsertText(eKeyChar.ToString());
        }

        public void ReturnFocus()
        {
            TextBox.Focus();
        }

        public void ApplyAutocomplete(string result)
        {

        }

        private void копироватьToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TextBox.Copy();
        }

        private void вставитьToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TextBox.Paste();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(TextEditorWindow));
            TextBox = new FastColoredTextBox();
            contextMenuStrip1 = new ContextMenuStrip(components);
            копироватьToolStripMenuItem = new ToolStripMenuItem();
            вставитьToolStripMenuItem = new ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)TextBox).BeginInit();
            contextMenuStrip1.SuspendLayout();
            SuspendLayout();

            TextBox.AllowMacroRecording = false;
            TextBox.AutoCompleteBracketsList = new char[] { '(', ')', '{', '}', '[', ']', '"', '"', '\'', '\'' };
            TextBox.AutoIndent = false;
            TextBox.AutoIndentChars = false;
            TextBox.AutoIndentCharsPatterns = "^\\s*[\\w\\.]+(\\s\\w+)?\\s*(?<range>=)\\s*(?<range>[^;=]+);\r\n^\\s*(case|default)\\s*[^:]*(?<range>:)\\s*(?<range>[^;]+);";
            TextBox.AutoScrollMinSize = new Size(29, 18);
            TextBox.BackBrush = null;
            TextBox.CharHeight = 18;
            TextBox.CharWidth = 9;
            TextBox.ContextMenuStrip = contextMenuStrip1;
            TextBox.Cursor = Cursors.IBeam;
            TextBox.DefaultMarkerSize = 8;
            TextBox.DisabledColor = Color.FromArgb(100, 180, 180, 180);
            TextBox.Dock = DockStyle.Fill;
            TextBox.Font = new Font("Consolas", 12F);
            TextBox.IsReplaceMode = false;
            TextBox.Location = new Point(0, 0);
            TextBox.Name = "TextBox";
            TextBox.Paddings = new Padding(0);
            TextBox.SelectionColor = Color.FromArgb(60, 0, 0, 255);
            TextBox.ServiceColors = (ServiceColors)resources.GetObject("TextBox.ServiceColors");
            TextBox.Size = new Size(800, 450);
            TextBox.TabIndex = 6;
            TextBox.Zoom = 100;
            TextBox.TextChanged += TextBox_TextChanged;
            TextBox.KeyDown += TextBox_KeyDown;

            contextMenuStrip1.Items.AddRange(new ToolStripItem[] { копироватьToolStripMenuItem, вставитьToolStripMenuItem });
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.Size = new Size(140, 48);

            копироватьToolStripMenuItem.Name = "копироватьToolStripMenuItem";
            копироватьToolStripMenuItem.Size = new Size(139, 22);
            копироватьToolStripMenuItem.Text = "Копировать";
            копироватьToolStripMenuItem.Click += копироватьToolStripMenuItem_Click;

            вставитьToolStripMenuItem.Name = "вставитьToolStripMenuItem";
            вставитьToolStripMenuItem.Size = new Size(139, 22);
            вставитьToolStripMenuItem.Text = "Вставить";
            вставитьToolStripMenuItem.Click += вставитьToolStripMenuItem_Click;

            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(800, 450);
            Controls.Add(TextBox);
            Name = "TextEditorWindow";
            Text = "TextEditorWindow";
            ((System.ComponentModel.ISupportInitialize)TextBox).EndInit();
            contextMenuStrip1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
