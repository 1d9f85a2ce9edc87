/*
 * Holds only CALBEDOR_SIZE_REG for ET02, at 5004, backed by Int16.
 */
using System;

namespace Calbedor.Net.Classes.Exchange
{
    internal enum RegistersET02 : Int16
    {
        CALBEDOR_SIZE_REG = 5004,
    }
}
