/*
 * A TextBox that overlays a right-aligned Label showing RightMostText just inside its right edge,
 * such as a unit suffix. UpdateText sizes and places the label from the measured text width, and
 * it runs on every text change and paint. The isCreated flag keeps UpdateText from running until
 * the constructor has created the label. BeginInit and EndInit suspend and resume layout for
 * initialization.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Calbedor.Net.Classes.Controls
{
    public class TextNumericUpDown : TextBox, ISupportInitialize
    {
        string _text;
        private bool isCreated = false;
        public IContainer components;

        public Label TextLabel { get; set; }
        
        /// <summary>
        /// The setter calls OnTextChanged(null) so the label is repositioned without changing Text.
        /// </summary>
        public string RightMostText
        {
            get { return _text; }
            set
            {
                _text = value;
                OnTextChanged(null);
            }
        }
        public event EventHandler ValueChanged;

        public decimal Maximum { get; set; }

        public decimal Minimum { get; set; }
        public decimal Value { get; set; }

        public decimal Increment { get; set; }

        public int DecimalPlaces { get; set; }

       
        public TextNumericUpDown()
            : base()
        {
            InitializeComponent();
            TextLabel = new Label();
            // The label is a child of the box and stays hidden until UpdateText sees non-empty
            // Text.
            TextLabel.Parent = this;
            TextLabel.Text = "FFFFF";
            TextLabel.TextAlign = ContentAlignment.MiddleRight;
            TextLabel.BackColor = Color.Transparent;
            TextLabel.BringToFront();
            TextLabel.Visible = false;
            isCreated = true;
        }
     
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);

            try
            {
                UpdateText();
            }
            catch
            { }
        }
      
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            try
            {
                UpdateText();
            }
            catch
            { }
        }
       
        /// <summary>
        /// Once the label is shown it is not hidden again. For example, with Width 100 and text
        /// measured 30 wide, Left becomes 58 and the label Width becomes 45; every error is
        /// swallowed.
        /// </summary>
        public void UpdateText()
        {
            if (isCreated)
            {
                try
                {
                    TextLabel.Text = _text;
                    if ( Text != "")
                    {
                        TextLabel.Visible = true;
                    }
                    TextLabel.Font = this.Font;
                    SizeF sizeF;
                    using (Graphics g = CreateGraphics())
                        sizeF = g.MeasureString(TextLabel.Text, Font);
                    TextLabel.Left = (int)(Width - 12 - sizeF.Width);
                    TextLabel.Top = (int)((Height - sizeF.Height) / 2 - 1);
                    TextLabel.Width = (int)sizeF.Width + 15;
                    TextLabel.Height = (int)sizeF.Height;
                    TextLabel.TextAlign = ContentAlignment.MiddleRight;
                    TextLabel.BackColor = Color.Transparent;
                    TextLabel.BringToFront();
                  
                }
                catch
                { }
            }

        }


        private void InitializeComponent()
        {
            components = new Container();
        }

        public void BeginInit()
        {
            SuspendLayout();
        }

        public void EndInit()
        {
            ResumeLayout();
        }

        protected  override  void Dispose(bool disposing)
        {
            // Disposes the components container created in InitializeComponent.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
