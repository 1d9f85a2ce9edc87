using System;

namespace Calbedor.Net.Classes.Compilers
{
    public enum FunctionVarTypes
    {
        Void,
        Int,
        Float,
        Char,
        Byte,
        Short,

        Register,
        Double,

        // Constant values
        Size4,
        Size2,
        Size1,

        ConstInt,
        ConstFloat,

        NA,


    }

    [Flags]
    public enum FunctionVarModifiers
    {
        Unsigned = 0x20,
        Pointer = 0x40,
        Static = 0x80,
    }
}
