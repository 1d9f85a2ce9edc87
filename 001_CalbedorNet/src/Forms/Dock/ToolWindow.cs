using WeifenLuo.WinFormsUI.Docking;

namespace Calbedor.Net.Forms.Dock
{
    // The base of the program's dock windows: each sets its own DockAreas, ShowHint and HideOnClose.
    public class ToolWindow : DockContent
    {
    }
}
