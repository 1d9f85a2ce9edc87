/*
 * Draws a progress bar entirely by itself and centres a label reading "Text: percent%" over it.
 * Because UserPaint is set, WinForms calls OnPaintBackground to draw the empty track and then
 * OnPaint to draw the filled part and the label. The filled width follows Value's position between
 * Minimum and Maximum. Setting Text or Font triggers Refresh so the label updates at once.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ValneZo
{
    public class ProgressBarWithLabel : ProgressBar
    {
        /// <summary>
        /// Number of decimal places kept when the percentage is rounded for the label.
        /// </summary>
        public int Precision { get; set; } = 2;
        public ProgressBarWithLabel()
        {
            // Double Buffered
            this.SetStyle(ControlStyles.UserPaint, true);
            // UserPaint sends all drawing through the overrides below, and buffering limits
            // flicker from the Refresh calls.
            this.DoubleBuffered = true;
        }

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        public override string? Text
        {
            get => base.Text;
            set
            {
                base.Text = value;
                this.Refresh();
            }
        }

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        public override Font? Font
        {
            get => base.Font;
            set
            {
                base.Font = value;
                // Repaints only when Text contains visible characters.
                if (!string.IsNullOrWhiteSpace(this.Text))
                {
                    this.Refresh();
                }
            }
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            base.OnPaintBackground(pevent);
            if (ProgressBarRenderer.IsSupported) // под Mono стили не поддерживаются
                ProgressBarRenderer.DrawHorizontalBar(pevent.Graphics, new Rectangle(0, 0, this.Width, this.Height));
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Example: Minimum 0, Maximum 200 and Value 50 give 0.25, so the label reads "Loading:
            // 25%" and the fill is Width*0.25 wide, truncated to an int.
            double progress = ((double)Value - (double)Minimum) / ((double)Maximum - (double)Minimum);
            string text = $"{Text}: {Math.Round(progress * 100, Precision)}%";

            // Without visual styles, the fill falls back to a plain rectangle in the system
            // highlight colour.
            if (ProgressBarRenderer.IsSupported)
                ProgressBarRenderer.DrawHorizontalChunks(e.Graphics, new Rectangle(0, 0, (int)(Width * progress), Height));
            else
                e.Graphics.FillRectangle(SystemBrushes.Highlight, new Rectangle(0, 0, (int)(Width * progress), Height));

            using SolidBrush brush = new SolidBrush(ForeColor);
            SizeF size = e.Graphics.MeasureString(text, Font, new SizeF(Width, Height));
            // The text is measured within the control's bounds and then centred; a width of 200
            // with text 80 wide puts it at x=60.
            PointF location = new PointF((Width - size.Width) * 0.5f, (Height - size.Height) * 0.5f);
            e.Graphics.DrawString(text, Font, brush, new RectangleF(location, size));
        }
    }
}
