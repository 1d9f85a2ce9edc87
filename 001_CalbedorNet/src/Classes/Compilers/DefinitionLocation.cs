/*
 * Lists where a definition can come from: CALBEDOR, Logic or Linked, with Undefined for none of
 * these.
 */
namespace Calbedor.Net.Classes.Compilers
{
    public enum DefinitionLocation
    {
        CALBEDOR,
        Logic,
        Undefined,
        Linked
    }
}
