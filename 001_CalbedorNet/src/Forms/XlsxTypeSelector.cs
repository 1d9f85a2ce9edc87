/*
 * Device-type picker for xlsx import: each radio button is enabled only when the import object has
 * data for that type, the first enabled one is preselected, and OK stays disabled when no type is
 * available.
 */
using System.Linq;
using System.Windows.Forms;
using Calbedor.Net.Classes;

namespace Calbedor.Net.Forms
{
    /// <summary>Choice among the device types that the xlsx file's system sheet defines.</summary>
    public partial class XlsxTypeSelector : Form
    {
        /// <summary>
        /// Returns None when no radio button is checked, which happens when none is enabled.
        /// </summary>
        public XlsxType SelectedType =>
            rbET02.Checked ? XlsxType.ET02 :
            rbET08.Checked ? XlsxType.ET08 :
            rbET13.Checked ? XlsxType.ET13 :
            rbSinaps.Checked ? XlsxType.Sinaps : XlsxType.None;

        public XlsxTypeSelector(XlsxImport xlsxImport)
        {
            InitializeComponent();
            rbET02.Enabled = xlsxImport.ET02 != null;
            rbET08.Enabled = xlsxImport.ET08 != null;
            rbET13.Enabled = xlsxImport.ET13 != null;
            rbSinaps.Enabled = xlsxImport.Sinaps != null;
            var first = new[] { rbET02, rbET08, rbET13, rbSinaps }.FirstOrDefault(x => x.Enabled);
            if (first != null)
                first.Checked = true;
            btnOK.Enabled = first != null;
        }
    }
}
