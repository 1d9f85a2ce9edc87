/*
 * Static checks that look for free room in controller memory, in input/output bytes and among
 * device bus addresses before a polled device is set up. Each check builds an occupancy map from
 * the poll table of the shared Parent_form (m_ModulesWindowEX.Poll_Table_EX), and the address
 * check also uses MainForm.doserDatas. It then accepts the requested value or searches forward,
 * then backward, for the next free spot. Parent_form must be assigned before the address check
 * runs. The I/O and address checks only act when MainForm.ControllerKey is ETXX and otherwise
 * return their input. Negative results are error codes rather than positions.
 */
using System;
using System.Linq;
using Calbedor.Net.Classes.Compilers;
using System.IO.Ports;

namespace Calbedor.Net.Classes.Controls
{
    public class ChecksEX
    {
        /// <summary>
        /// Form whose modules window supplies the poll table read by the Check_ methods; it is
        /// static, so all callers share it.
        /// </summary>
        public static MainForm Parent_form;
        /// <summary>
        /// Function to Check all  RAM and NVRAM collisions...
        /// </summary>
        public static int Check_Memory(int adr, UInt16 Region, UInt16 Range, UInt16 size, UInt16 uart_index,  bool Write_NRead)
        {
            // Returns the index where a block of size variables can start in Region. That is Range
            // itself when that window is free, else the first free run after Range, else one
            // before it. -2 means the region has no variables, and -1 means there is no room or an
            // exception was caught, such as an index past the end of the map.
            int result = 0;

            try
            {
                int variableCount = 0;

                // Type codes up to 10 are counted with the second argument false, higher codes
                // with it true.
                if (Region <= 10)
                    variableCount = Namespace.GetVariableCount((GlobalVarType)Region, false);
                else
                    variableCount = Namespace.GetVariableCount((GlobalVarType)Region, true);

                // A region without variables has nothing to place into, so the search is skipped.
                if (variableCount == 0)
                {
                     result = -2;
                     goto Exit_;
                }

                // One flag per variable of the region; true marks a slot already taken by some
                // poll table entry.
                bool[] memory= Enumerable.Repeat<bool>(false, variableCount)
                    .ToArray();

                int start_index = Range;
                int end_index = Range + size - 1;

                for (int i=0; i < (Parent_form?.m_ModulesWindowEX?.Poll_Table_EX?.Count ?? 0); i++)
                {
                    // Read-side mappings in this region are marked as occupied. The entry with the
                    // same UART and device address is treated differently while a read range is
                    // being checked: it is marked only if its Nmr_R is 0, and otherwise its range
                    // stays unmarked.
                    if (Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.Region_R == Region)
                    {
                        // Number of slots the entry spans is its byte count Nmrb_R divided by the
                        // size of its data type; for example, 8 bytes of a 2-byte type marks 4
                        // slots starting at start_reg_in.
                        UInt16 data_size = Parent_form.m_ModulesWindowEX.Data_T_Size[Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.Data_Type_R];
                        data_size = (ushort)(Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.Nmrb_R / data_size);

                        if (Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.Uart_Index == uart_index &
                            Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.Address == adr &
                            Write_NRead == false)
                        {
                            if (Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.Nmr_R == 0)
                                for (int j = 0; j < data_size; j++)
                                    memory[Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.start_reg_in + j] = true;
                        }
                        else {
                            for (int j = 0; j < data_size; j++)
                                memory[Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.start_reg_in + j] = true;
                        }
                    }

                    // Same marking for the write side, using Data_Type_W, Nmrb_W and
                    // start_reg_out, with the same-device exemption applying when a write range is
                    // checked.
                    if (Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.Region_W == Region)
                    {
                        UInt16 data_size = Parent_form.m_ModulesWindowEX.Data_T_Size[Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.Data_Type_W];
                        data_size = (ushort)(Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.Nmrb_W / data_size);

                        if (Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.Uart_Index == uart_index &
                            Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.Address == adr &
                            Write_NRead == true)
                        {
                            if (Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.Nmr_W == 0)
                                for (int j = 0; j < data_size; j++)
                                    memory[Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.start_reg_out + j] = true;
                        }
                        else
                        {
                            for (int j = 0; j < data_size; j++)
                                memory[Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.start_reg_out + j] = true;
                        }
                    }
                }


                bool memory_empty = true;

                //Пытаемся угадать
                for (int i = start_index; i <= end_index; i++)
                {
                    if (memory[i])
                    {
                        memory_empty = false;
                        break;
                    }
                }

                if (memory_empty)
                {
                    result = Range;
                    goto Exit_;
                }

                // The forward search starts one past Range and returns the first i whose size
                // slots are all free; the bound keeps i+size-1 inside the map. Example: 20
                // variables, Range 4, size 3, with slots 5 and 6 taken. i=5 and i=6 fail, then i=7
                // finds 7..9 free and 7 is returned.
                for (int i = start_index + 1; i < variableCount + 1 - size; i++)
                {


                    bool free = true;

                    for (int j = 0; j < size; j++)
                    {
                        if (memory[i + j])
                        {
                            free = false;
                            break;
                        }
                    }

                    if (free)
                    {
                        result = i;
                        goto Exit_;
                    }
                }

                // With nothing before Range there is nowhere left to search.
                if (start_index == 0)
                {
                    result = -1;
                    goto Exit_;
                }

                // The backward search runs from index 0 up to Range-2, and here each candidate
                // needs size+1 consecutive free slots.
                for (int i = 0; i < start_index - 1; i++)
                {
                    bool free = true;

                    for (int j = 0; j < size + 1; j++)
                    {
                        if (memory[i + j])
                        {
                            free = false;
                            break;
                        }
                    }

                    if (free)
                    {
                        result = i;
                        goto Exit_;
                    }
                }

                result = -1;
            }

            catch
            {
                // Any exception during marking or searching, for example a start_reg_in past the
                // map, is reported as no room.
                result = -1;
            }

        Exit_:
            return result;
        }

        //Проверка групп входов и выходов (записываемых и читаемых)
        public static int Check_Inputs_Outputs_R(int adr, int Module_Type, int Range,
                                                    UInt16 offset = 0, UInt16 N_br = 0, UInt16 N_bw = 0, UInt16 uart_index = 1)
        {
            // Works in bytes of the I/O area: Range is a bit position divided by 8 to get a byte,
            // and a byte that is found is multiplied by 8 back into a bit position. The block
            // needed is N_br read bytes plus N_bw write bytes. Returns Range when it is free, a
            // new bit position when another spot is found, or -1 when there is none.
            int start_index = 0;
            int end_index = 0;

            bool[] memory = Enumerable.Repeat<bool>(false, Compiler.NUM_OF_REGISTERS/8)
             .ToArray();

            // Example: Range 16, N_br 1, N_bw 1 gives start_index 2, end_index 4 and a width of 2,
            // so bytes 2 and 3 are tested.
            start_index = Range / 8;
            end_index = Range / 8 + N_br + N_bw ;

            // The offset argument is overwritten here with the total byte count, so the value
            // passed in is never used.
            offset = (UInt16)(N_br + N_bw);


            if (MainForm.ControllerKey == Controllers.ETXX)
            {
                for (int i=0; i < (Parent_form?.m_ModulesWindowEX?.Poll_Table_EX?.Count ?? 0); i++)
                {
                    // Entries whose read region is 0x0A take Nmrb_R bytes from start_reg_in. For
                    // the device being checked (same UART and address), they are marked only when
                    // N_br is 0.
                    if (Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.Region_R == 0x0A) //readable inputs
                    {
                        if (Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.Uart_Index == uart_index &
                            Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.Address == adr)
                        {
                            if (N_br == 0)
                                for (int j = 0; j < Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.Nmrb_R; j++)
                                    memory[Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.start_reg_in + j] = true;
                        }
                        else
                        {
                            for (int j = 0; j < Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.Nmrb_R; j++)
                                memory[Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.start_reg_in + j] = true;
                        }
                    } 

                    // The write side works the same way, with Nmrb_W, start_reg_out and N_bw.
                    if (Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.Region_W == 0x0A) //writable outputs
                    {
                        if (Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.Uart_Index == uart_index &
                            Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.Address == adr)
                        {
                            if (N_bw == 0)
                                for (int j = 0; j < Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.Nmrb_W; j++)
                                    memory[Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.start_reg_out + j] = true;
                        }
                        else
                        {
                            for (int j = 0; j < Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.Nmrb_W; j++)
                                memory[Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.start_reg_out + j] = true;
                        }
                    }
                }

                
                bool memory_empty = true;

                //Пытаемся угадать
                for (int i = start_index; i < end_index; i++)
                {
                    if (memory[i])
                    {
                        memory_empty = false;
                        break;
                    }
                }

                if (memory_empty)
                {
                    return Range;
                }


                // The forward search starts at end_index+1 and needs offset+1 free bytes per
                // candidate, and the byte index found is returned as a bit position.
                for (int i = end_index + 1; i < Compiler.NUM_OF_REGISTERS / 8 - offset; i++)
                {
                    bool free_ = true;
                    for (int j = 0; j < offset + 1 ; j++)
                    {
                        if (memory[i + j])
                        {
                            free_ = false;
                            break;
                        }
                    }

                    if (free_)
                    {
                        return i * 8;
                    }
                }

                if (start_index == 0)
                {
                    return -1;
                }

                // The backward search covers bytes 0 to start_index-2 with the same window width.
                for (int i = 0; i < start_index - 1; i++)
                {
                    bool free_ = true;

                    for (int j = 0; j < offset + 1; j++)
                    {
                        if (memory[i + j])
                        {
                            free_ = false;
                            break;
                        }
                    }

                    if (free_)
                    {
                        return i * 8;
                    }
                }

                return -1;
            }

            // Controllers other than ETXX get Range back without any check.
            return Range;
        }


        /// <summary>
        /// Returns addr when no other device on UartIndex uses it and -1 when it is taken. For addr
        /// 0 it returns the first free address from 1 upward, or -3 when none is left. index is the
        /// poll table row being edited, and a match with that row is not counted as a clash. For
        /// controllers other than ETXX, addr is returned as it is.
        /// </summary>
        public static int Check_Address(int addr, int UartIndex, int index = -1)
        {
            bool[] address = new bool[256];

            int result = addr;

            // 0 and 255 are marked as taken, so they are never offered as free addresses.
            address[0] = true;
            address[255] = true;

            if (MainForm.ControllerKey == Controllers.ETXX)
            {
                // doserDatas addresses are counted only on the controller's own ET port, and an
                // entry that throws, such as a null one, is skipped.
                if (UartIndex == Parent_form.m_CSetting.Controller_ET_Port)
                {
                    for (int i = 0; i < MainForm.doserDatas.Count; i++) {

                        try {

                            if( MainForm.doserDatas[i] != null) address[MainForm.doserDatas[i].ET04Addr] = true;
                            if (addr == MainForm.doserDatas[i].ET04Addr) result = -1;
                        }
                        catch
                        { }
               
                    }
                }


                for (int i = 0; i < Parent_form.m_ModulesWindowEX.Poll_Table_EX.Count; i++)
                {
                    // Poll table devices on the same UART mark their addresses, and a match counts
                    // as a clash only for a row other than index.
                    if (Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.Uart_Index == UartIndex)
                    {
                        address[Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.Address] = true;
                        if (addr == Parent_form.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.Address && index != i)
                            result = -1;
                    }
                }

                if (addr == 0)
                    result = -2;

                // Only reached for addr 0: since 0 is marked, the scan returns the first unmarked
                // address from 1 up, and with 255 marked the highest possible result is 254.
                if (result == -2)
                {
                    if (address[addr] == false)
                    {
                        return addr;
                    }
                    for (int i = addr + 1; i < 256; i++)
                    {
                        bool free_ = true;

                        if (address[i])
                            free_ = false;

                        if (free_)
                        {
                            return i;
                        }
                    }

                    if (addr == 1)
                    {
                        return -3;
                    }

                    for (int i = 1; i < addr; i++)
                    {
                        bool free_ = true;

                        if (address[i])
                            free_ = false;


                        if (free_)
                        {
                            return i;
                        }
                    }

                    return -3;

                }
            }

            return result;
        }

        public static UInt16 Get_ET04_Count()
        {
            // Counts the distinct ET04Addr values in MainForm.doserDatas by keeping the values
            // already seen in ET04_arr and comparing each new one against them. Entries that
            // throw, such as null ones, are not counted. Example: addresses 3, 5, 3 give 2.
            UInt16[] ET04_arr = new UInt16[MainForm.doserDatas.Count];

            UInt16 ET04_count = 0;

            bool Addr_busy = false;

            for (int i=0; i < MainForm.doserDatas.Count; i++)
            {

                try {
                    Addr_busy = false;

                    for (int j = 0; j < ET04_count; j++)
                        if (MainForm.doserDatas[i].ET04Addr == ET04_arr[j])
                        { Addr_busy = true; break; }

                    if (!Addr_busy)
                    {
                        ET04_arr[ET04_count] = MainForm.doserDatas[i].ET04Addr;
                        ET04_count++;
                    }
                }
                catch
                { }
            }

            return ET04_count;
        }


    }
}
