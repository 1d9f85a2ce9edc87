/*
 * Holds a Function, a name, and a reference file path and line.
 */
namespace Calbedor.Net.Classes.Compilers
{
    class Block
    {
        public Function Function { get; set; }

        public string ReferenceFilePath { get; set; }

        public string ReferenceFileLine { get; set; }

        public string Name { get; set; }
    }
}
