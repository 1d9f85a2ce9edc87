/*
 * Marks a standard block argument as either an input or an output.
 */
namespace Calbedor.Net.Classes.Compilers.StandardBlocks
{
    public enum BlockArgumentType
    {
        Input,
        Output
    }
}
