using System;
using System.Drawing;
using System.Windows.Forms;

namespace ValneZo
{
    // Text box for a register name; the owner supplies the text shown at its right (ReqText), e.g. after a compile.
    public class RegNameTextBox : TextBox
    {
        private readonly Label rightLabel = new Label();

        public event EventHandler<ReqTextEventArgs>? ReqText;

        public RegNameTextBox()
        {
            rightLabel.AutoSize = true;
            rightLabel.Dock = DockStyle.Right;
            rightLabel.ForeColor = SystemColors.GrayText;
            rightLabel.BackColor = BackColor;
            rightLabel.Cursor = Cursors.IBeam;
            rightLabel.Visible = false;
            Controls.Add(rightLabel);
        }

        public string? RightText
        {
            get => rightLabel.Text;
            set
            {
                rightLabel.Text = value;
                rightLabel.Visible = !string.IsNullOrEmpty(value);
            }
        }

        // Asks the owner for the text belonging to the current register name.
        public void UpdateText()
        {
            var e = new ReqTextEventArgs { CurrentText = Text };
            ReqText?.Invoke(this, e);
            RightText = e.Handled ? e.NewRightText : null;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            UpdateText();
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            rightLabel.BackColor = BackColor;
        }
    }
}
