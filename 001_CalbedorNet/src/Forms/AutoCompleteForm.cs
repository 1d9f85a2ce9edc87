/*
 * Shows candidate words at a screen point and routes the keys typed while the list has focus.
 * Enter, Tab or a double click insert the selected word through the editor's ApplyAutocomplete.
 * Escape, Backspace, Left and Right close the list without inserting. Printable characters go on
 * into the editor through AddChar. Both keyboard ways out hide the form and hand focus back
 * through the editor's ReturnFocus, while losing activation only hides it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Calbedor.Net.Forms
{
    /// <summary>Word list popped up under a TextEditorWindow's caret; typing goes on into the editor.</summary>
    public partial class AutoCompleteForm : Form
    {
        private readonly TextEditorWindow _editor;

        public AutoCompleteForm(TextEditorWindow editor)
        {
            InitializeComponent();
            _editor = editor;
        }

        /// <summary>
        /// An empty word sequence hides the form rather than showing an empty list; otherwise the
        /// first word is preselected so Enter takes it at once.
        /// </summary>
        public void ShowSuggestions(IEnumerable<string> words, Point screenLocation)
        {
            lbItems.Items.Clear();
            lbItems.Items.AddRange(words.Cast<object>().ToArray());
            if (lbItems.Items.Count == 0)
            {
                Hide();
                return;
            }
            lbItems.SelectedIndex = 0;
            Location = screenLocation;
            Show();
            // Focus moves to the list so its KeyDown and KeyPress handlers receive the keys.
            lbItems.Focus();
        }

        private void Accept()
        {
            if (lbItems.SelectedItem is string word)
                _editor.ApplyAutocomplete(word);
            CloseList();
        }

        private void CloseList()
        {
            Hide();
            _editor.ReturnFocus();
        }

        private void lbItems_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Tab)
                Accept();
            else if (e.KeyCode == Keys.Escape || e.KeyCode == Keys.Back || e.KeyCode == Keys.Left || e.KeyCode == Keys.Right)
                CloseList();
            else
                return;
            // Only the keys handled above are marked handled; others, such as Up and Down, keep
            // the list box's own handling and move the selection.
            e.Handled = true;
        }

        private void lbItems_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Control characters such as Enter, Tab, Escape and Backspace are left to KeyDown and
            // are not typed into the editor.
            if (char.IsControl(e.KeyChar)) return;
            _editor.AddChar(e.KeyChar);
            e.Handled = true;
        }

        private void lbItems_DoubleClick(object sender, EventArgs e) => Accept();

        private void AutoCompleteForm_Deactivate(object sender, EventArgs e) => Hide();
    }
}
