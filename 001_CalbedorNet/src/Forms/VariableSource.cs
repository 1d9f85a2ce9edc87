/*
 * Whether a variable comes from the program or from a module.
 */
namespace Calbedor.Net.Forms
{
    public enum VariableSource
    {
        Program,
        Module
    }
}
