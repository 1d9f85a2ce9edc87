/*
 * Lets the user recolour the syntax highlighting styles that the main form owns. The constructor
 * pairs each display name with one of the main form's TextStyle objects. It copies each style's
 * solid foreground colour into _colors, and the list and colour dialog edit only that array. The
 * OK handler writes _colors back as new brushes and makes the open text editor windows and both
 * code boxes redraw. Cancel leaves the styles as they were.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FastColoredTextBoxNS;

namespace Calbedor.Net.Forms
{
    /// <summary>Text colours of the editors' syntax highlighting (MainForm's TextStyles).</summary>
    public partial class SyntaxHighlighterSettings : Form
    {
        private readonly MainForm _mainForm;
        /// <summary>
        /// _styles and _colors are parallel arrays indexed the same way as the list box items.
        /// </summary>
        private readonly (string Name, TextStyle Style)[] _styles;
        private readonly Color[] _colors;

        public SyntaxHighlighterSettings(MainForm mainForm)
        {
            InitializeComponent();
            _mainForm = mainForm;
            _styles = new[]
            {
                ("Номер регистра", mainForm.RegNumStyle),
                ("Имя регистра", mainForm.RegNameStyle),
                ("Макрос", mainForm.DefineStyle),
                ("Условный код", mainForm.ConditionStyle),
                ("Комментарий", mainForm.CommentStyle),
                ("Регистр отладки (видимый)", mainForm.DebugRegActive),
                ("Регистр отладки (невидимый)", mainForm.DebugRegInactive),
                ("Логика: ключевые слова", mainForm.LogicKeywordStyle),
                ("Логика: операторы", mainForm.LogicOperationsStyle),
                ("Логика: операции", mainForm.LogicOperatorsStyle),
                ("Логика: скобки", mainForm.LogicBracketsStyle),
                ("Логика: комментарии", mainForm.LogicCommentsStyle),
                ("Логика: константы", mainForm.LogicConstantsStyle),
                ("Логика: имена регистров", mainForm.LogicNamesStyle),
                ("Логика: структуры", mainForm.LogicStructuresStyle),
            };
            // A style whose ForeBrush is not a SolidBrush, or is null, starts as black and
            // receives a solid black brush on OK.
            _colors = _styles.Select(x => (x.Style.ForeBrush as SolidBrush)?.Color ?? Color.Black).ToArray();
            lbStyles.Items.AddRange(_styles.Select(x => (object)x.Name).ToArray());
            // Preselecting the first item lets the colour button work without a prior click in the
            // list.
            if (lbStyles.Items.Count > 0)
                lbStyles.SelectedIndex = 0;
        }

        private void lbStyles_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Index is -1 when the list draws with no item, and then nothing is painted.
            if (e.Index < 0) return;
            e.DrawBackground();
            // The swatch is 30 pixels wide and inset 3 pixels, so with ItemHeight 22 it measures
            // 30 by 16; the name is drawn 6 pixels to its right.
            var swatch = new Rectangle(e.Bounds.X + 3, e.Bounds.Y + 3, 30, e.Bounds.Height - 6);
            using (var brush = new SolidBrush(_colors[e.Index]))
                e.Graphics.FillRectangle(brush, swatch);
            e.Graphics.DrawRectangle(Pens.Black, swatch);
            TextRenderer.DrawText(e.Graphics, _styles[e.Index].Name, e.Font,
                new Rectangle(swatch.Right + 6, e.Bounds.Y, e.Bounds.Width - swatch.Right - 6, e.Bounds.Height),
                e.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
            e.DrawFocusRectangle();
        }

        /// <summary>
        /// Also runs on a double-click in the list, through the designer's wiring.
        /// </summary>
        private void btnColor_Click(object sender, EventArgs e)
        {
            int index = lbStyles.SelectedIndex;
            if (index < 0) return;
            colorDialog1.Color = _colors[index];
            if (colorDialog1.ShowDialog(this) != DialogResult.OK) return;
            _colors[index] = colorDialog1.Color;
            // Repaints the list so the changed swatch shows at once.
            lbStyles.Invalidate();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Each style gets a new brush and the TextStyle objects themselves are kept. The form
            // then closes because btnOK's DialogResult is OK.
            for (int i = 0; i < _styles.Length; i++)
                _styles[i].Style.ForeBrush = new SolidBrush(_colors[i]);

            // Editor windows that are not TextEditorWindow are skipped.
            foreach (var window in _mainForm.editorWindows.OfType<TextEditorWindow>())
                window.UpdateStyles();
            _mainForm.CalbedorCodeTextBox?.Invalidate();
            _mainForm.LogicCodeTextBox?.Invalidate();
        }
    }
}
