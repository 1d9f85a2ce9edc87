/*
 * Data shapes for a standard block. CBlock holds a block's name, id and return type, plus two
 * lists: BlockArgument entries, each marked Input or Output, and BlockVariable entries. Both entry
 * types work out their byte size from Type alone, so modifiers such as Pointer or Unsigned never
 * change it.
 */
using Calbedor.Net.Classes.Compilers.StandardBlocks;
using System;
using System.Collections.Generic;

namespace Calbedor.Net.Classes.Compilers.StandardBlocks
{
    public class CBlock
    {

        public string Name { get; set; }
        public int Id { get; set; }
        public FunctionVarTypes ReturnType { get; set; }
        public bool ReturnSigned { get; set; }
        /// <summary>
        /// Both lists start empty rather than null, so a block with no arguments or variables can
        /// be iterated without a check.
        /// </summary>
        public List<BlockArgument> Arguments { get; set; } = new List<BlockArgument>();
        public List<BlockVariable> Variables { get; set; } = new List<BlockVariable>();
        public Function DummyFunction;

    }

    public class BlockArgument
    {
        public string Name { get; set; }
        public FunctionVarTypes Type { get; set; }
        public FunctionVarModifiers Modifiers { get; set; }
        public string Description { get; set; }
        public BlockArgumentType MType { get; set; }

        /// <summary>
        /// Maps Type to a byte count: Short gives 2, Int and Float give 4, and Char, Byte and Void
        /// give 1. Anything else, such as Double or Register, gives -1, meaning no size is defined.
        /// Bit and TypeInt share Void's value 0, and TypeFloat shares Int's value 1, so those
        /// members give 1 and 4.
        /// </summary>
        public int Size
        {
            get
            {
                switch (Type)
                {
                    case FunctionVarTypes.Short:
                        {
                            return 2;
                        }
                    case FunctionVarTypes.Void:
                        {
                            return 1;
                        }
                    case FunctionVarTypes.Int:
                        {
                            return 4;
                        }
                    case FunctionVarTypes.Float:
                        {
                            return 4;
                        }
                    case FunctionVarTypes.Char:
                        {
                            return 1;
                        }
                    case FunctionVarTypes.Byte:
                        {
                            return 1;
                        }
                    default:
                        {
                            return -1;
                        }
                }
            }
        }
    }

    public class BlockVariable
    {
        public string Name { get; set; }
        public FunctionVarTypes Type { get; set; }
        public FunctionVarModifiers Modifiers { get; set; }
        /// <summary>
        /// Uses the same mapping as BlockArgument.Size, including -1 for unlisted types; editing
        /// one table does not change the other.
        /// </summary>
        public int Size
        {
            get
            {
                switch (Type)
                {
                    case FunctionVarTypes.Short:
                        {
                            return 2;
                        }
                    case FunctionVarTypes.Void:
                        {
                            return 1;
                        }
                    case FunctionVarTypes.Int:
                        {
                            return 4;
                        }
                    case FunctionVarTypes.Float:
                        {
                            return 4;
                        }
                    case FunctionVarTypes.Char:
                        {
                            return 1;
                        }
                    case FunctionVarTypes.Byte:
                        {
                            return 1;
                        }
                    default:
                        {
                            return -1;
                        }
                }
            }
        }
    }
}
