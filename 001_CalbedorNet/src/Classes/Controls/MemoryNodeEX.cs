/*
 * Tree node for one memory region in the project properties window. It holds the region's variable
 * type and count, works out its size in bytes and the register range it takes, and writes the
 * count back to the project's Memory_EX list. Nodes are laid out end to end: each node's start
 * register is the previous node's end register plus one, read from Parent_form.MemoryTreeModelEX,
 * so addresses depend on node order. Setting Region_Size does the full recalculation, while
 * RegionAddress and Diapazon refresh the start from the previous node on every read.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO.Ports;
using Aga.Controls.Tree;
using Calbedor.Net.Classes.Compilers;

namespace Calbedor.Net.Classes.Controls
{
    public class MemoryNodeEX: Aga.Controls.Tree.Node
    {
        public Forms.ProjectForms.ProjectPropertiesWindow Parent_form;

        private List<string> Regions_Types_Ram = new List<string>(new[] { "Char","Uchar",
                                                  "Short", "Ushort", "Int", "Uint", "Long", "Ulong", "Float", "Double", "Register"});
        private List<string> Regions_Types_FRam = new List<string>(new[] { "FChar",
                                     "FUchar", "FShort", "FUshort", "FInt", "FUint", "FLong", "FUlong", "FFloat", "FDouble"});
        /// <summary>
        /// Bytes per variable, indexed in the order of Regions_Types_Ram; the F types reuse the
        /// same index after subtracting 11.
        /// </summary>
        private List<byte> Memory_Size = new List<byte> { 1,1,2,2,4,4,4,4,4,8,1 };

        /// <summary>
        /// Type codes 0..10 name RAM types, and codes from 11 name the F types with an offset of
        /// 11.
        /// </summary>
        private byte? _Region_Type = 0;
        private Int32? _Region_Size = 0;
        private Int32? _MemorySize = 0;

        public int Index_Node;


        public string Region_Type
        {
            get
            {
                // Codes above 21 are reduced by 10 in the stored field itself before the F name is
                // looked up.
                if (this._Region_Type <= 10)
                    return Regions_Types_Ram[(int)this._Region_Type];
                else if (this._Region_Type > 21)
                    this._Region_Type -= 10;

                return Regions_Types_FRam[(int)this._Region_Type-11];
            }

            // Parses a numeric string into the type code and marks the project as changed.
            set { this._Region_Type = Convert.ToByte(value); 
                Program.MainForm.TextNotSaved = true; }
        }

        public Int32 Region_Size
        {
            get { return (Int32)this._Region_Size; }
            set
            {
            // Clamps the count to the number of variables the region type allows, derives the byte
            // size and the register range, then stores the count in the project's Memory_EX entry
            // at Index_Node.
            if(base.Index >=0) this.Index_Node = base.Index;

                this._Region_Size = value;
                int region_type_l = 0;
                UInt16 variable_count =0;

                if (this._Region_Type <= 10)
                {
                    region_type_l = (this._Region_Type.Value);
                    variable_count = (UInt16)Namespace.GetVariableCount((Compilers.GlobalVarType)region_type_l,false);

                }
                else 
                {
                    region_type_l = (this._Region_Type.Value) -11;
                    variable_count = (UInt16)Namespace.GetVariableCount((Compilers.GlobalVarType)region_type_l,true);
                }

                if (variable_count < _Region_Size)
                {
                    _Region_Size = (int)variable_count;
                }

                // Example: 5 Short values take 2*5 = 10 bytes, and starting at register 0 the end
                // register is 0 + 9/2 = 4.
                this._MemorySize = (UInt16)(this.Memory_Size[region_type_l % 11] * this._Region_Size);

                if (base.Index >= 0) this.Index_Node = base.Index;

              // The first node keeps whatever StartAddrMemory already holds.
              if(Index_Node > 0)
                {
                    MemoryNodeEX previous = (Parent_form.MemoryTreeModelEX.Nodes[this.Index_Node-1] as MemoryNodeEX);

                    StartAddrMemory = (UInt16)(previous.EndAddrMemory + 1);
                }    

                this.EndAddrMemory = (UInt16)(StartAddrMemory + (this._MemorySize - 1) / 2);

                Parent_form._projectHandler.Memory_EX[Index_Node].Region_Size = (UInt16)this._Region_Size;
            }
        }

        public int RegionAddress
        {
            get 
            {
                if (base.Index >= 0) this.Index_Node = base.Index;

                if (this.Index_Node > 0)
                {
                    MemoryNodeEX previous = (Parent_form.MemoryTreeModelEX.Nodes[this.Index_Node - 1] as MemoryNodeEX);

                    StartAddrMemory = (UInt16)(previous.EndAddrMemory + 1);
                }

                // The displayed address is 40000 plus the start register.
                return 40000 + StartAddrMemory; 
            
            }
        }

        public Int32 MemorySize
        {
            get { return (Int32)this._MemorySize; }
        }

        public string Diapazon
        {
            get
            {
                if (base.Index >= 0) this.Index_Node = base.Index;

                if (this.Index_Node > 0)
                {
                    MemoryNodeEX previous = (Parent_form.MemoryTreeModelEX.Nodes[this.Index_Node - 1] as MemoryNodeEX);

                    StartAddrMemory = (UInt16)(previous.EndAddrMemory + 1);

                    // Here the end is computed as start + bytes/2 - 1, and only for nodes after
                    // the first; the text shows both ends with 40000 added.
                    this.EndAddrMemory = (UInt16)(StartAddrMemory + (this._MemorySize / 2) - 1);
                }

                return Convert.ToString(40000 + StartAddrMemory) + " - " + Convert.ToString(40000 + EndAddrMemory);
            }
        }

        public UInt16 StartAddrMemory;
        private UInt16 EndAddrMemory;


        public MemoryNodeEX(ushort Ram_Type, int address,int index, Forms.ProjectForms.ProjectPropertiesWindow parent_form)
        {
            this.Parent_form = parent_form;
            this.Index_Node = index;

            Program.MainForm.TextNotSaved = true;

            // The type must be set before Region_Size, because its setter reads the type together
            // with Parent_form and Index_Node; the address argument becomes the region's variable
            // count.
            this._Region_Type = (byte)Ram_Type;

            this.Region_Size = (ushort)address;
        }
    }
}
