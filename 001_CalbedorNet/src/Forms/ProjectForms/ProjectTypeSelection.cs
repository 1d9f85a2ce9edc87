/*
 * Dialog that reports the chosen project type: Multifile when its Multifile radio button is
 * checked, otherwise SingleFile.
 */
using System.Windows.Forms;

namespace Calbedor.Net.Forms.ProjectForms
{
    public partial class ProjectTypeSelection : Form
    {
        public ProjectType SelectedType => rbMultifile.Checked ? ProjectType.Multifile : ProjectType.SingleFile;

        public ProjectTypeSelection()
        {
            InitializeComponent();
        }
    }
}
