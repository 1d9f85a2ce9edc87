/*
 * Names the two directions a conversion can take: to characters or to digits.
 */
namespace Calbedor.Net.Classes.Compilers
{
    public enum ConvertDirection
    {
        ToChars,
        ToDigits
    }
}
