/*
 * System renderer for tool strips that draws no border around them.
 */
using System.Windows.Forms;

namespace Calbedor.Net.Classes.Controls
{
    public class StripRenderer : ToolStripSystemRenderer
    {
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
        }
    }
}
