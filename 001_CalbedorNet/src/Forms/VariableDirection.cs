/*
 * Whether a variable is an input or an output.
 */
namespace Calbedor.Net.Forms
{
    public enum VariableDirection
    {
        Input,
        Output
    }
}
