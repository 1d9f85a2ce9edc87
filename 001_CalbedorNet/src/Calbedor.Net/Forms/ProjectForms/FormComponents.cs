using System.Windows.Forms;
using Newtonsoft.Json;
using Calbedor.Net.Classes.StructControllers;

namespace Calbedor.Net.Forms.ProjectForms
{
    public enum ProjectType
    {
        SingleFile,
        Multifile,
    }
}
