/*
 * Register addresses for ET14 ADC setup and calibration, backed by UInt16. Members are not in
 * numeric order; for example, EXT_ADC_CH_NUM_REG at 1207 comes after 1254.
 */
using System;

namespace Calbedor.Net.Classes.Exchange
{
    internal enum RegistersET14 : UInt16
    {
        MAIN_SIGNALS_REGS = 1000,
        BAUDRATE_REGS = 1202,
        /// <summary>
        /// N_MAX, N_TRUE and N_AVR are 7 apart here (1240, 1247, 1254).
        /// </summary>
        EXT_ADC_N_MAX_REG = 1240,
        EXT_ADC_N_TRUE_REG = 1247,
        EXT_ADC_N_AVR_REG = 1254,
        EXT_ADC_CH_NUM_REG = 1207,
        EXT_ADC_GAIN_REG = 1208,
        EXT_ADC_FREQ_REG = 1209,
        CALIB_COMPLETE_CHECK_REG = 1210,
        CALIB_CHANNEL_REG = 1211,
        START_ZERO_CALIB_REG = 1212,
        START_WEIGHT_CALIB_REG = 1213,
        CALIB_WEIGHT_REGS = 1214,
        ADC_CODE_REGS = 1220,
        ADC_CODE_REGS_NF = 1265,
        CALIB_RANGE_REGS = 1320,
        HEND_CALIB_ZERO_ADC_REGS = 1380,

        ADC_FREQ_1 = 1400,
        ADC_FREQ_2 = 1401,
        ADC_SWSCH = 1402,

        /// <summary>
        /// Each EXT_ADC1 register sits exactly 1000 above its EXT_ADC counterpart (1207–1209 become
        /// 2207–2209).
        /// </summary>
        EXT_ADC1_CH_NUM_REG = 2207,
        EXT_ADC1_GAIN_REG = 2208,
        EXT_ADC1_FREQ_REG = 2209,
        EX_ADC_DMDT_POLL_SIZE = 2210,
        DMDT_PERIOD_EXT_ADC_REG = 2220,
    }
}
