/*
 * Register addresses for ET13, stored as Int16, so every value must stay at or below 32767. Names
 * shared with ETXX have the same values, except DEBUG_REG (5005 here) and FILE_REG (18000 here).
 */
using System;

namespace Calbedor.Net.Classes.Exchange
{
    internal enum RegistersET13 : Int16
    {
        PING_REG = 0,
        MENU_REG = 1000,
        MENU_SIZE_REG = 5000,
        ERASE_PROGRAM_REG = 5002,
        CLEAR_REGS_REG = 5003,
        CALBEDOR_SIZE_REG = 5004,
        DEBUG_REG = 5005,
        SINGLE_REG_REG = 5006,
        FILE_START_REG = 5007,
        FILE_END_REG = 5008,
        FILE_CHECK_REG = 5009,
        
        REGS_REG = 6000,
        SIGNAL_REG = 7000,

        PARAM_REG = 7512,
        I_VAR_REG = 8024,
        F_VAR_REG = 8152,
        V_REG = 8280,

        // Команды загрузки
        CALBEDOR_REG = 10000,
        FILE_REG = 18000
    }
}
