/*
 * Keeps a list of watched variables, packs it into bytes for the controller and reads the watch
 * memory back. Add_Var_To_Mem and Delete_Var_From_Mem manage the 100 slots of Mem_Config along
 * with the counters Memory_Var_Count and Memory_Used. Each add re-packs the byte offsets of all
 * used slots, so the variables lie end to end in slot order. Pack_Memory_Config turns the used
 * slots into bytes, and Get_Watch_Memory fills the 1024-byte Watch_Memory over Modbus in
 * fixed-size chunks.
 */
using System;
using System.Linq;

using Calbedor.Net.Classes.Compilers;
using System.IO.Ports;
using System.Buffers;

namespace Calbedor.Net.Classes.Exchange
{
    public class Watch_Processor
    {
        /// <summary>
        /// One watch slot: a type code, two identifiers sent to the controller, a byte offset and
        /// size inside Watch_Memory, and whether the slot is taken.
        /// </summary>
        public class mem_config_c
        {
            public byte Type;
            public ushort Index_1;
            public ushort Index_2;
            public ushort Memory_Pointer;
            public ushort Memory_Size;
            public bool Used;
        };

        /// <summary>
        /// Type codes 0..10 are the D_ types and 20..29 the DFR_ types, followed by BLOCK and
        /// FUNCTION.
        /// </summary>
        public enum Mem_Types
        {
            D_CHAR = 0,
            D_UCHAR = 1,
            D_SHORT = 2,
            D_USHORT = 3,
            D_INT = 4,
            D_UINT = 5,
            D_LONG = 6,
            D_ULONG = 7,
            D_FLOAT = 8,
            D_DOUBLE = 9,
            D_REGISTER = 10,
            DFR_CHAR = 20,
            DFR_UCHAR = 21,
            DFR_SHORT = 22,
            DFR_USHORT = 23,
            DFR_INT = 24,
            DFR_UINT = 25,
            DFR_LONG = 26,
            DFR_ULONG = 27,
            DFR_FLOAT = 28,
            DFR_DOUBLE = 29,

            BLOCK = 100,
            FUNCTION = 101
        };


        public MainForm Parent_form;

        public mem_config_c[] Mem_Config = new mem_config_c[100];
        public byte[] Watch_Memory = new byte[1024];
        public ushort Memory_Var_Count;
        public ushort Memory_Used;
        public bool Memory_Actual;

        public bool Debug_Mode;
        /// <summary>
        ///  Get Watch memory from contrioller with Modbus registers request 
        /// </summary>
        public void Get_Watch_Memory()
        {
            // Registers per request: 32, or 64 when TCP is enabled, giving 16 or 8 requests of 64
            // or 128 bytes to fill the 1024-byte buffer.
            int max_num_regs = 32;
            int result;

            if(SettingsReader.Settings.EnableTCP){
                max_num_regs = 64;
            }

            for (int i = 0; i < Watch_Memory.Length / (max_num_regs*2) ; i++)
            {
                ushort[] readings = new ushort[max_num_regs];
                ushort[] writings = new ushort[1] { (ushort)i };

                // Each request passes the chunk number i as the one value to write and asks for
                // max_num_regs registers, both at register 5202.
                result = Modbus.SetGetRegister(Parent_form.Exchange_Inst.SerialPort, SettingsReader.Settings.COMAddress,
                                             ref writings, 1, 5202, out readings, (short)max_num_regs, 5202, false, true);


                try
                {
                    // Only a result of 1 copies the chunk; otherwise that part of Watch_Memory
                    // keeps its earlier bytes. BlockCopy copies the registers' raw memory, so the
                    // byte order within each register follows the host.
                    if (result == 1)
                    {
                        Buffer.BlockCopy(readings, 0, Watch_Memory, i * max_num_regs * sizeof(ushort), readings.Length * sizeof(ushort));
                    }
                }
                catch (Exception) {

                    
                }


               
            }
        }

        public Watch_Processor()
        {
            // Every slot is created up front, so the loops below can read Used without null
            // checks.
            for (int i = 0; i < Mem_Config.Length; i++)
                Mem_Config[i] = new mem_config_c();
        }

        public void Extract_Var_From_Memory()
        {

        }

        /// <summary>
        /// Byte size of a watched variable by type. BLOCK, FUNCTION and unknown codes give 0, which
        /// Add_Var_To_Mem rejects; address and index are not used.
        /// </summary>
        public ushort Get_Var_Size(ushort type, ushort address, ushort index)
        {
            switch (type)
            {
                case (ushort)Mem_Types.D_CHAR:
                case (ushort)Mem_Types.D_UCHAR:
                case (ushort)Mem_Types.DFR_CHAR:
                case (ushort)Mem_Types.DFR_UCHAR:
                    return 1;

                case (ushort)Mem_Types.D_SHORT:
                case (ushort)Mem_Types.D_USHORT:
                case (ushort)Mem_Types.DFR_SHORT:
                case (ushort)Mem_Types.DFR_USHORT:
                    return 2;

                case (ushort)Mem_Types.D_INT:
                case (ushort)Mem_Types.D_UINT:
                case (ushort)Mem_Types.DFR_INT:
                case (ushort)Mem_Types.DFR_UINT:
                    return 4;

                case (ushort)Mem_Types.D_LONG:
                case (ushort)Mem_Types.D_ULONG:
                case (ushort)Mem_Types.DFR_LONG:
                case (ushort)Mem_Types.DFR_ULONG:
                    return 4;

                case (ushort)Mem_Types.D_FLOAT:
                case (ushort)Mem_Types.DFR_FLOAT:
                    return 4;

                case (ushort)Mem_Types.D_DOUBLE:
                case (ushort)Mem_Types.DFR_DOUBLE:
                    return 4;

                case (ushort)Mem_Types.BLOCK:
                    return 0;

                case (ushort)Mem_Types.FUNCTION:
                    return 0;

            }

            return 0;
        }
        public short Add_Var_To_Mem(ushort type, ushort address, ushort index)
        {
            ushort size = 0;

            if (Memory_Var_Count >= Mem_Config.Length)
                return -1;

            size = this.Get_Var_Size(type, address, index);

            if (size == 0)
                return -1;

            // The new total must stay below 1024, so at most 1023 bytes can be used.
            if (Memory_Used + size >= Watch_Memory.Length)
                return -1;

            // Takes the first free slot, then gives every used slot consecutive offsets in slot
            // order. Example: slot 0 holds 4 bytes, slot 1 is freed, and slot 2 holds 2 bytes at
            // offset 6. Adding a 1-byte variable puts it in slot 1 and re-packs the offsets to 0,
            // 4 and 5.
            for(short i = 0  ; i < Mem_Config.Length;i++)
            {
                if (Mem_Config[i].Used == false)
                {
                    Mem_Config[i].Type = (byte)type;
                    Mem_Config[i].Index_1 = address;
                    Mem_Config[i].Index_2 = index;
                    Mem_Config[i].Memory_Pointer = Memory_Used;
                    Mem_Config[i].Used = true;
                    Memory_Used += size;
                    Mem_Config[i].Memory_Size = size;
                    ushort pointer = 0;
                    for (short j = 0; j < Mem_Config.Length; j++)
                    {
                        if (Mem_Config[j].Used == true)
                        {
                            Mem_Config[j].Memory_Pointer = pointer;
                            pointer = (ushort)(pointer + Mem_Config[j].Memory_Size);
                        }
                    }
                    Memory_Var_Count++;
                    // Cleared whenever the layout changes.
                    Memory_Actual = false;

                    // Returns the slot index; the earlier exits return -1 when there is no free
                    // slot, no valid size or no room.
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Frees the slot and its bytes, and the other slots' offsets are re-packed only on the
        /// next add. Returns -1 in every case.
        /// </summary>
        public short Delete_Var_From_Mem(ushort index)
        {
            Memory_Var_Count--;
            Memory_Used -= Mem_Config[index].Memory_Size;
            Mem_Config[index].Type = 0;
            Mem_Config[index].Index_1 = 0;
            Mem_Config[index].Index_2 = 0;
            Mem_Config[index].Memory_Pointer = 0;
            Mem_Config[index].Memory_Size = 0;
            Mem_Config[index].Used = false;

            return -1;
        }

        /// <summary>
        /// Writes five bytes per used slot in slot order: the type, then Index_1 and Index_2, each
        /// low byte first; offsets and sizes are not included. Example: type 4, Index_1 0x0102,
        /// Index_2 3 gives 04 02 01 03 00.
        /// </summary>
        public void Pack_Memory_Config(out byte[] mem_config_array)
        {
            int packet_index = 0;
            // Sized from Memory_Var_Count, which has to match the number of used slots for the
            // writes below to fit.
            mem_config_array = new byte[Memory_Var_Count * 5];

            for (ushort i = 0; i < Mem_Config.Length; i++)
            {
                if (Mem_Config[i].Used == true)
                {
                    mem_config_array[packet_index] = Mem_Config[i].Type;
                    packet_index++;

                    mem_config_array[packet_index] = (byte)(Mem_Config[i].Index_1 & 0xff);
                    packet_index++;

                    mem_config_array[packet_index] = (byte)((Mem_Config[i].Index_1 >> 8) & 0xff);
                    packet_index++;

                    mem_config_array[packet_index] = (byte)(Mem_Config[i].Index_2 & 0xff);
                    packet_index++;

                    mem_config_array[packet_index] = (byte)((Mem_Config[i].Index_2 >> 8) & 0xff);
                    packet_index++;
                }
            }
        }

    }
}
