/*
 * Contract for anything that can report both a literal name and a plain name.
 */
namespace Calbedor.Net.Classes.Compilers
{
    public interface IVariable
    {
        string GetLiteralName();
        string GetName();
    }
}
