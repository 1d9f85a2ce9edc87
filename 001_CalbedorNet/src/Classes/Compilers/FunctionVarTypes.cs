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

        // Тип на стеке выражения (push_stack: 0 - целое, 1 - дробное); Bit сравнивается там же
        Bit = 0,
        TypeInt = 0,
        TypeFloat = 1,

        // Области глобальной памяти: равны байтам typeDictionary ("char".."double", "fr_char".."fr_double")
        CharMemPart = 16, UCharMemPart, ShortMemPart, UShortMemPart, IntMemPart, UIntMemPart, LongMemPart, ULongMemPart, FloatMemPart, DoubleMemPart,
        /// <summary>
        /// Each E area is its plain area plus 16: ECharMemPart is 32, EDoubleMemPart is 41.
        /// </summary>
        ECharMemPart = 32, EUCharMemPart, EShortMemPart, EUShortMemPart, EIntMemPart, EUIntMemPart, ELongMemPart, EULongMemPart, EFloatMemPart, EDoubleMemPart,
    }

    [Flags]
    public enum FunctionVarModifiers
    {
        Empty = 0,
        /// <summary>
        /// The flags take the top three bits of a byte, leaving 0x00..0x1F free.
        /// </summary>
        Unsigned = 0x20,
        Pointer = 0x40,
        Static = 0x80,
    }
}
