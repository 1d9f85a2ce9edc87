/*
 * Each text change marks the parent MainForm's text as not compiled and not saved, and makes
 * MainForm refresh its Logic styles. It then repaints only the changed range of text, using the
 * style and regex pairs that MainForm holds. The parent is taken in the constructor and kept for
 * these calls, so the editor cannot be built without a MainForm.
 */
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using FastColoredTextBoxNS;
using WeifenLuo.WinFormsUI.Docking;

namespace Calbedor.Net.Forms
{
    // The editor of the project's Logic text, highlighted with MainForm's Logic styles (as TextEditorWindow does for .lgc files).
    public class LogicDoc : Dock.ToolWindow
    {
        /// <summary>
        /// Receives the not-compiled and not-saved flags, and supplies every style and regex used
        /// for highlighting.
        /// </summary>
        private readonly MainForm _parent;
        private IContainer components;
        public FastColoredTextBox LogicCodeTextBox;

        public LogicDoc(MainForm parent)
        {
            this._parent = parent;
            this.InitializeComponent();
        }

        private void LogicCodeTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            this._parent.TextNotCompiled = true;
            this._parent.TextNotSaved = true;

            // A null keyword regex is taken to mean the Logic styles were never built, so the full
            // set is built then; every later edit rebuilds only the structure styles.
            if (this._parent.LogicKeywordStyleRegex == null)
                this._parent.UpdateLogicStyles();
            else
                this._parent.UpdateStructuresStyles();

            // Old styles are cleared first, so text that no longer matches loses its colour; for
            // example, a keyword edited into a plain name stops being coloured as a keyword.
            e.ChangedRange.ClearStyle(StyleIndex.All);
            (TextStyle, Regex)[] styles =
            {
                (this._parent.LogicCommentsStyle, this._parent.LogicCommentsStyleRegex),
                (this._parent.LogicKeywordStyle, this._parent.LogicKeywordStyleRegex),
                (this._parent.LogicOperationsStyle, this._parent.LogicOperationsStyleRegex),
                (this._parent.LogicOperatorsStyle, this._parent.LogicOperatorsStyleRegex),
                (this._parent.LogicConstantsStyle, this._parent.LogicConstantsStyleRegex),
                (this._parent.LogicBracketsStyle, this._parent.LogicBracketsStyleRegex),
                (this._parent.LogicNamesStyle, this._parent.LogicNamesStyleRegex),
                (this._parent.LogicStructuresStyle, this._parent.LogicStructuresStyleRegex),
            };
            foreach (var (style, regex) in styles)
            {
                // Any style whose regex MainForm has not built yet is skipped rather than applied
                // with a null pattern.
                if (regex != null)
                    e.ChangedRange.SetStyle(style, regex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the editor in code. It sets the bracket pairs for auto-completion, {} and () as
        /// the two highlighted pairs, and the TextChanged hook that drives the highlighting above.
        /// HideOnClose hides the window instead of disposing it.
        /// </summary>
        private void InitializeComponent()
        {
            this.LogicCodeTextBox = new FastColoredTextBox();
            ((ISupportInitialize)this.LogicCodeTextBox).BeginInit();
            this.SuspendLayout();
            this.LogicCodeTextBox.AutoCompleteBracketsList = new char[] { '(', ')', '{', '}', '[', ']', '"', '"', '\'', '\'' };
            this.LogicCodeTextBox.AutoScrollMinSize = new Size(27, 14);
            this.LogicCodeTextBox.BackBrush = null;
            this.LogicCodeTextBox.CharHeight = 14;
            this.LogicCodeTextBox.CharWidth = 8;
            this.LogicCodeTextBox.Cursor = Cursors.IBeam;
            this.LogicCodeTextBox.DisabledColor = Color.FromArgb(100, 180, 180, 180);
            this.LogicCodeTextBox.Dock = DockStyle.Fill;
            this.LogicCodeTextBox.Font = new Font("Courier New", 9.75F);
            this.LogicCodeTextBox.IsReplaceMode = false;
            this.LogicCodeTextBox.LeftBracket = '{';
            this.LogicCodeTextBox.LeftBracket2 = '(';
            this.LogicCodeTextBox.RightBracket = '}';
            this.LogicCodeTextBox.RightBracket2 = ')';
            this.LogicCodeTextBox.BracketsHighlightStrategy = BracketsHighlightStrategy.Strategy1;
            this.LogicCodeTextBox.Name = "LogicCodeTextBox";
            this.LogicCodeTextBox.Paddings = new Padding(0);
            this.LogicCodeTextBox.SelectionColor = Color.FromArgb(60, 0, 0, 255);
            this.LogicCodeTextBox.ShowCaretWhenInactive = true;
            this.LogicCodeTextBox.TabIndex = 0;
            this.LogicCodeTextBox.Zoom = 100;
            this.LogicCodeTextBox.TextChanged += this.LogicCodeTextBox_TextChanged;
            this.ClientSize = new Size(800, 450);
            this.Controls.Add(this.LogicCodeTextBox);
            this.DockAreas = DockAreas.Float | DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom | DockAreas.Document;
            this.HideOnClose = true;
            this.Name = nameof(LogicDoc);
            this.ShowHint = DockState.Document;
            this.TabText = "Логика";
            this.Text = "Логика";
            ((ISupportInitialize)this.LogicCodeTextBox).EndInit();
            this.ResumeLayout(false);
        }
    }
}
