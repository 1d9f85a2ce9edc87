/*
 * Whether a project consists of a single file or of several files.
 */
using System.Windows.Forms;
using Newtonsoft.Json;

namespace Calbedor.Net.Forms.ProjectForms
{
    public enum ProjectType
    {
        SingleFile,
        Multifile,
    }
}
