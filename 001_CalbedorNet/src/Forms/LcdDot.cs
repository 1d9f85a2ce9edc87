/*
 * Decimal places for a display value: Dot0 to Dot3 mean 0 to 3 digits after the point, and DotA
 * means automatic.
 */
using System.ComponentModel;

namespace Calbedor.Net.Forms
{
    public enum LcdDot
    {
        [Description("целое")]
        Dot0,
        [Description("1 знак")]
        Dot1,
        [Description("2 знака")]
        Dot2,
        [Description("3 знака")]
        Dot3,
        [Description("Автоматически")]
        DotA
    }
}
