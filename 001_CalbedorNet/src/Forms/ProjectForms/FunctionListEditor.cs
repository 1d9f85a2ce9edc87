/*
 * Builds a checklist of functions for an event from the last compilation's functions, followed by
 * previously chosen ones that compilation lacks, with earlier choices pre-checked; Functions
 * returns the checked entries.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Calbedor.Net.Classes.Compilers;

namespace Calbedor.Net.Forms.ProjectForms
{
    /// <summary>Chooses the functions that an event calls, among the functions of the last compilation.</summary>
    public partial class FunctionListEditor : Form
    {
        private readonly List<Function> _functions = new List<Function>();

        /// <summary>
        /// Works only because list items were added in the same order as _functions, so index i
        /// matches in both.
        /// </summary>
        public List<Function> Functions =>
            _functions.Where((f, i) => clbFunctions.GetItemChecked(i)).ToList();

        public FunctionListEditor(List<Function> functions)
        {
            InitializeComponent();
            functions ??= new List<Function>();
            var compiled = MainForm.Compiler?.Functions ?? new List<Function>();
            _functions.AddRange(compiled);
            // Matching is by Name only, so earlier selections the compiler no longer lists stay
            // visible and checked.
            _functions.AddRange(functions.Where(x => compiled.All(y => y.Name != x.Name)));
            foreach (var f in _functions)
                clbFunctions.Items.Add($"{f.Type} {f.Name}(...)", functions.Any(x => x.Name == f.Name));
        }
    }
}
