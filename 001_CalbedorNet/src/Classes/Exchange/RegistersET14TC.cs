/*
 * Register addresses for ET14TC, backed by UInt16. EXT_ADC_N_TRUE_REG (1252) and EXT_ADC_N_AVR_REG
 * (1264) sit 12 apart here, compared with 1247 and 1254 in ET14.
 */
using System;

namespace Calbedor.Net.Classes.Exchange
{
    internal enum RegistersET14TC : UInt16
    {
        EXT_ADC_N_MAX_REG = 1240,
        EXT_ADC_N_TRUE_REG = 1252,
        EXT_ADC_N_AVR_REG = 1264,
        TEMP_CHANELS = 2300,
        MV_CHANELS = 2350,
        CHANEL_TYPE = 2400,
        START_CALIB_REG = 2500,
        CALIB_PERCENT_REG = 2501,
        POINT_0_REG = 2502,
        POINT_1_REG = 2503,
        TEMP_REG = 2504
    }
}
