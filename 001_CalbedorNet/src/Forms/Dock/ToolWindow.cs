using WeifenLuo.WinFormsUI.Docking;

namespace Calbedor.Net.Forms.Dock
{
    // The base of the program's dock windows: each sets its own DockAreas and ShowHint. Their tabs' close controls hide
    // them (HideOnClose), since the program creates each window once and shows the same one again.
    public class ToolWindow : DockContent
    {
        public ToolWindow()
        {
            HideOnClose = true;
        }

        private bool columnsKept;

        // Mono's DataGridView makes the columns of its bound table anew each time its handle is created (at the window's
        // first showing, and again when the window is hosted anew), dropping the headers and hidden columns set on them
        // (MainForm_Load): each grid of the window sets them again from the columns it dropped.
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (columnsKept)
                return;
            columnsKept = true;
            Keep(this);
        }

        private static void Keep(Control control)
        {
            foreach (Control child in control.Controls)
                Keep(child);
            if (!(control is DataGridView grid))
                return;
            var dropped = new Dictionary<string, DataGridViewColumn>();
            grid.ColumnRemoved += (s, e) => dropped[e.Column.DataPropertyName] = e.Column;
            grid.DataBindingComplete += (s, e) =>
            {
                foreach (DataGridViewColumn column in grid.Columns)
                    if (dropped.TryGetValue(column.DataPropertyName, out DataGridViewColumn old))
                    {
                        column.HeaderText = old.HeaderText;
                        column.Visible = old.Visible;
                    }
            };
        }
    }
}
