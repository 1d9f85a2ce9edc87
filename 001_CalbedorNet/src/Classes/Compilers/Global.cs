/*
 * Enums for a global variable's storage type (Char through Double, plus Register and Undefined)
 * and for its modifier, such as Analog, Signal or NVM.
 */
using System;

namespace Calbedor.Net.Classes.Compilers
{
    public enum GlobalVarType
    {
        Char,
        UChar,
        Short,
        UShort,
        Int,
        UInt,
        Long,
        ULong,
        Float,
        Double,
        Register,
        Undefined
    }

    public enum GlobalModifiers
    {
        Empty,
        Analog,
        Signal,
        Parameter,
        Setting,
        NVM
    }
}
