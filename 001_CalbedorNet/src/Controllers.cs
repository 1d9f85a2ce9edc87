/*
 * Known controller models, ET02 through ETXX, plus UNKNOWN for any other.
 */
using System.Reflection.Emit;

namespace Calbedor.Net
{
    public enum Controllers
    {
        ET02,
        ET04,
        ET13,
        ET14,
        ETXX,
        UNKNOWN
    }
}
