/*
 * Named structure instance that pairs a definition with its own list of global variables.
 */
using System.Collections.Generic;

namespace Calbedor.Net.Classes.Compilers
{
    public class GlobalStructure
    {
        public GlobalStructureDefinition Definition { get; set; }
        public string Name { get; set; }
        public List<GlobalVariable> Globals { get; set; } = new List<GlobalVariable>();
    }
}
