using System.Collections.Generic;

namespace Calbedor.Net.Forms
{
    /// <summary>A program or module input/output that InputsOutputsWindow can connect.</summary>
    public class Variable
    {
        public string Name { get; set; }
        public string Type { get; set; }
        public string Description { get; set; }
        public VariableSource Source { get; set; }
        public VariableDirection Direction { get; set; }
        public SignalType SignalType { get; set; }
    }

    /// <summary>One line "Left = [!]Right;" of /lib/Blocks.lgc, with the comment above it.</summary>
    public class VarConfig
    {
        public string Comment { get; set; }
        public string Left { get; set; }
        public bool Invert { get; set; }
        /// <summary>
        /// Holds the right-hand name; a leading '!' is carried by Invert.
        /// </summary>
        public string Right { get; set; }
    }

    /// <summary>Tag of a "Выбрать" button cell: the variables it may take and the one chosen.</summary>
    public class SelectButtonTag
    {
        /// <summary>
        /// Starts as an empty list, never null.
        /// </summary>
        public List<Variable> Assignable { get; set; } = new List<Variable>();
        public Variable Selected { get; set; }
    }
}
