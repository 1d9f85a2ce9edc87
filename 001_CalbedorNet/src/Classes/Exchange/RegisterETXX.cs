/*
 * Names the ETXX register addresses. They run from the ping register at 0, through program, file,
 * firmware, terminal and debug control registers, to data blocks and load commands at 10000 and
 * 40000.
 */
using System.IO.Ports;
using System.Windows.Forms;
using Calbedor.Net.Classes;

namespace Calbedor.Net.Classes.Exchange
{
    /// <summary>
    /// Backed by ushort because EXCH_MEMORY_REG at 40000 is above 32767, the Int16 limit used by
    /// the ET02 and ET13 tables.
    /// </summary>
    internal enum RegistersETXX : ushort
    {
        PING_REG = 0,
        REVISION_BOARD = 1,
        FRAM_CLEAR_REG = 900,
        MENU_REG = 1000,
        DoserData = 3900,
        MENU_SIZE_REG = 5000,
        ERASE_PROGRAM_REG = 5002,
        CLEAR_REGS_REG = 5003,
        CALBEDOR_SIZE_REG = 5004,
        SINGLE_REG_REG = 5006,
        FILE_START_REG = 5007,
        FILE_END_REG = 5008,
        FILE_CHECK_REG = 5009,
        Calbedor_Counter_REG = 5011,
        FILE_REG = 5012,
        SYSTEM_SETUP = 5014,
        FIRMWARE_PREP_UPDATE = 5015,
        FIRMWARE_UPDATE = 5016,
        FIRMWARE_ERASE_REG = 5017,
        FIRMWARE_PROG_REG = 5018,
        FIRMWARE_END_REG = 5019,
        REVISION_REG = 5020,
        PROCESSOR_TYPE_REG = 5021,

        // Terminal
        LCD_BUF_REGS = 5100,
        /// <summary>
        /// Follows LCD_BUF_REGS at 5100, so that block can span at most 50 addresses.
        /// </summary>
        KEY_REGS = 5150,

        SER_NUM_REG = 5151,
        DATE_PR_REG = 5152,
        STOP_PROGRAM_REG = 5153,
        CALBEDOR_SIZE_REG_V2 = 5171,
        CALBEDOR_REG_V2 = 5172,
        CALBEDOR_REG_V1 = 5200,
        WATCH_TABLE_REG = 5201,
        WATCH_MEMORY_REG = 5202,
        DEBUG_REG = 5203,
        SET_MEM_EX_POINTERVAR_REG = 5204,
        GET_VAR_FROM_MEM_REG = 5205,
        SET_VAR_TO_MEM_REG = 5207,
        SET_SINGLE_CHAR_REG = 5208,
        GET_DATE_Size = 5209,
        GET_DATE_Compile = 5210,

        /// <summary>
        /// The data blocks are spaced 1000, 512, 512, 128 and 128 apart, from REGS_REG at 6000 up
        /// to V_REG at 8280.
        /// </summary>
        REGS_REG = 6000,
        SIGNAL_REG = 7000,

        PARAM_REG = 7512,
        I_VAR_REG = 8024,
        F_VAR_REG = 8152,
        V_REG = 8280,

        // Команды загрузки
        CALBEDOR_REG = 10000,
        EXCH_MEMORY_REG = 40000

    }
}
