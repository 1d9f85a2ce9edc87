/*
 * Five kinds, values 0–4, each carrying a Russian Description attribute with its display text:
 * weighing, weighing ПВ, subtracting, pulse and virtual.
 */
using System.Windows.Forms;

namespace Calbedor.Net.Forms
{
    public enum DozType
    {
        [System.ComponentModel.Description("Весовой")]
        Ves,
        [System.ComponentModel.Description("Весовой ПВ")]
        VesPv,
        [System.ComponentModel.Description("Вычитающий")]
        Deduct,
        [System.ComponentModel.Description("Импульсный")]
        Pulse,
        [System.ComponentModel.Description("Виртуальный")]
        Virtual,
    }

}
