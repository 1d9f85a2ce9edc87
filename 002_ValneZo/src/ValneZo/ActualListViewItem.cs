/*
 * Holds one list entry as plain data: its texts, icon and group keys, plus its colours for normal,
 * hover and selected display. ToString gives Text, or an empty string when Text is null.
 */
using System.Collections.Generic;
using System.Drawing;

namespace ValneZo
{
    public class ActualListViewItem
    {
        /// <summary>
        /// A single shared Font instance is the default for every item, so disposing it through one
        /// item would affect all the others that still use it.
        /// </summary>
        internal static readonly Font DefaultFont = new Font("Verdana", 10F);

        public string? Text { get; set; } = "";
        public string? Description { get; set; } = "";
        public string? Tip { get; set; } = "";
        public string? Type { get; set; } = "";
        public string? AdditionalInformation { get; set; }
        public Image? Icon { get; set; }
        public List<string>? GroupKeys { get; set; } = new List<string>();

        public Font? Font { get; set; } = DefaultFont;
        public Color BackColor { get; set; } = Color.Gainsboro;
        public Color ForeColor { get; set; } = Color.Black;
        public Color HoverBackColor { get; set; } = Color.FromArgb(85, 173, 216, 230);
        public Color SelectedBackColor { get; set; } = Color.FromArgb(200, 173, 216, 230);
        public Color SelectedForeColor { get; set; } = Color.Black;

        public override string ToString() => Text ?? "";
    }
}
