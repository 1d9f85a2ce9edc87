/*
 * Max and min points for EX_ADC1 and EX_ADC2 at consecutive UInt16 addresses 3000–3003.
 */
using System;

namespace Calbedor.Net.Classes.Exchange
{
    internal enum RegistersET14_SE : UInt16
    {
        EX_ADC1_MAX_POINT = 3000,
        EX_ADC1_MIN_POINT = 3001,
        EX_ADC2_MAX_POINT = 3002,
        EX_ADC2_MIN_POINT = 3003,
    }
}
