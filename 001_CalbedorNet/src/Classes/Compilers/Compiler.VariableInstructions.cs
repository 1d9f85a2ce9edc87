/*
 * Translates single operand tokens of a source line into bytecode for a stack-based instruction
 * format. Add_VarToStack handles one operand token, using the token kind chosen by the caller
 * through Type_Var. It writes load or convert instructions into buf and records the operand's
 * size, type, full type and signedness on four parallel stacks through push_stack.
 * Add_Instruction_Assigment classifies the destination token of an assignment with regular
 * expressions and passes it, with the result's type data, to Add_Assigment. Every write into buf
 * is followed by advancing bufferOffset and bytesUsed together, so both counters stay in step
 * across calls. Numeric literals are appended to ConstantsMemory, and their address is taken from
 * its count before the bytes are added. Failure is reported as -1, sometimes with a CompilerError
 * entry.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Calbedor.Net.Classes.Utils;
using static Calbedor.Net.Classes.Compilers.CompilerInstructions;

namespace Calbedor.Net.Classes.Compilers
{
    public partial class Compiler
    {
        /// <summary>
        /// Emits the instructions that load one operand and pushes that operand's type data onto
        /// the four stacks. Type_Var selects the token form: 0 a letter i or r plus a number, 1 a
        /// local varN, 2 an argument argN, 3 to 5 global forms read from newGlobalVarMatch, 6 a
        /// numeric literal, 7 an indexed var or arg, 8 a dotted reference, 9 a cast. It returns 0
        /// on success and -1 on a parse failure or any exception, in which case buf may already
        /// hold some of the bytes written before the failure.
        /// </summary>
        private int Add_VarToStack
            (
            ref Stack<int> Size,
            ref Stack<int> Type,
            ref Stack<int> partFullTypes,
            ref Stack<bool> SignedFlag,
            ref byte[] buf, ref int bytesUsed,
            ref int bufferOffset, ref string parts,
            ref Function ParentFunction,
            int line, string FilePath, int Type_Var, Match newGlobalVarMatch = null
            )
        {
            string funcName;
            string varName;
            string d_1;
            string arr_var_num;
            string arr_index;
            string index_type_str;
            string index_num_str;
            string arr_var_name;
            // A lowercased copy is used for all prefix and literal checks, so "VAR3" and "var3"
            // are treated the same; the ref string itself is left as passed.
            var lower_parts = parts.ToLower();
            // type and index are the inputs to GetGlobalVariableAddress in the register and global
            // cases. They are declared here because several switch cases share them.
            byte type = 0;
            int index = 0;
            string type_str;
            string num_str;


            // The outer try converts any exception into -1. This covers an empty token, an index
            // past the end of Variables or Arguments, a null newGlobalVarMatch when one of the
            // match-based cases is called without a match, and a pop from an empty stack.
            try
            {
                switch (Type_Var)
                {
                    // Case 0: the first character picks the kind and the rest is its number, so
                    // "i5" gives Int with index 5. Any other first letter returns -1 before
                    // anything is written.
                    case 0:
                        switch (lower_parts[0])
                        {
                            case 'i':
                                {
                                    type = (byte)FunctionVarTypes.Int;
                                    // Int is recorded in both type slots with the signed flag
                                    // true. The register branch below passes false for the signed
                                    // flag.
                                    push_stack(ref Size, ref Type, ref partFullTypes, ref SignedFlag, FunctionVarTypes.Int, FunctionVarTypes.Int, true, false);
                                    break;
                                }
                            case 'r':
                                {
                                    type = (byte)FunctionVarTypes.Register;
                                    push_stack(ref Size, ref Type, ref partFullTypes, ref SignedFlag, FunctionVarTypes.Register, FunctionVarTypes.Register, false, false);
                                    break;

                                }
                            default:
                                {
                                    return -1;

                                }
                        }

                        // Only the digits after the letter are parsed. A bare "i" leaves an empty
                        // string, Convert.ToInt32 throws, and the method returns -1 with nothing
                        // emitted yet.
                        try
                        { index = Convert.ToInt32(lower_parts.Substring(1)); }
                        catch
                        {
                            return -1;
                        }

                        // The instruction is the OP_LOAD_ADDRESS_16 opcode byte followed by a
                        // 4-byte address, 5 bytes in all. The offset and the used count move after
                        // each piece so that the next piece lands directly behind it.
                        CopyToByteArray<byte>(ref buf, bufferOffset, (byte)OperationCodes.OP_LOAD_ADDRESS_16);
                        bufferOffset += sizeof(byte);
                        bytesUsed += sizeof(byte);
                        CopyToByteArray<uint>(ref buf, bufferOffset, GetGlobalVariableAddress(type, index));
                        bufferOffset += sizeof(uint);
                        bytesUsed += sizeof(uint);

                        break;
                    // Case 1: a local "varN". Substring(3) drops the "var" prefix, so "var2"
                    // selects ParentFunction.Variables[2].
                    case 1:
                        int var_local;
                        try { var_local = Convert.ToInt32(lower_parts.Substring(3)); }
                        catch
                        {
                            return -1;
                        }
                        CopyToByteArray<byte>(ref buf, bufferOffset, (byte)OperationCodes.OP_LOAD_FROM_STACK_INDIRECT_I);
                        bufferOffset += sizeof(byte);
                        bytesUsed += sizeof(byte);

                        // Static locals are addressed in the Local_Static area by their static
                        // index, and other locals in the Local area by their dynamic index. Either
                        // way the layout is opcode, area byte and ushort index, 4 bytes.
                        if (ParentFunction.Variables[var_local].Modifiers.HasFlag(FunctionVarModifiers.Static))
                        {
                            CopyToByteArray<byte>(ref buf, bufferOffset, (byte)FunctionMemoryArea.Local_Static);
                            bufferOffset += sizeof(byte);
                            bytesUsed += sizeof(byte);
                            CopyToByteArray<ushort>(ref buf, bufferOffset,
                                (ushort)GetVariableLocalStaticIndex(ParentFunction, var_local));
                            bufferOffset += sizeof(ushort);
                            bytesUsed += sizeof(ushort);
                        }
                        else
                        {
                            CopyToByteArray<byte>(ref buf, bufferOffset, (byte)FunctionMemoryArea.Local);
                            bufferOffset += sizeof(byte);
                            bytesUsed += sizeof(byte);
                            CopyToByteArray<ushort>(ref buf, bufferOffset,
                                (ushort)GetVariableLocalDynamicIndex(ParentFunction, var_local));
                            bufferOffset += sizeof(ushort);
                            bytesUsed += sizeof(ushort);
                        }
                        // Float locals are the only ones pushed with true as the last push_stack
                        // argument. Both branches record Size4 and take the signed flag as the
                        // inverse of the Unsigned modifier.
                        if (ParentFunction.Variables[var_local].Type == FunctionVarTypes.Float)
                        {

                            push_stack(ref Size, ref Type, ref partFullTypes, ref SignedFlag, FunctionVarTypes.Size4, ParentFunction.Variables[var_local].Type, !ParentFunction.Variables[var_local].Modifiers.HasFlag(FunctionVarModifiers.Unsigned), true);
                        }
                        else
                        {
                            push_stack(ref Size, ref Type, ref partFullTypes, ref SignedFlag, FunctionVarTypes.Size4, ParentFunction.Variables[var_local].Type, !ParentFunction.Variables[var_local].Modifiers.HasFlag(FunctionVarModifiers.Unsigned), false);

                        }
                        break;
                    // Case 2: an argument "argN" is emitted as the opcode plus a ushort argument
                    // number, 3 bytes. The whole case sits in its own try, so a bad number or an
                    // out-of-range argument returns -1.
                    case 2:
                        try
                        {
                            int var_argum = Convert.ToInt32(lower_parts.Substring(3));
                            CopyToByteArray<byte>(ref buf, bufferOffset, (byte)OperationCodes.OP_LOAD_ADDRESS_INDIRECT_STACK_2);
                            bufferOffset += sizeof(byte);
                            bytesUsed += sizeof(byte);
                            CopyToByteArray<ushort>(ref buf, bufferOffset, (ushort)var_argum);
                            bufferOffset += sizeof(ushort);
                            bytesUsed += sizeof(ushort);

                            GetSizeByType(ParentFunction.Arguments[var_argum].Type);

                            // The argument's declared type fills both type slots, and signedness
                            // is again the inverse of the Unsigned modifier.
                            push_stack(ref Size, ref Type, ref partFullTypes, ref SignedFlag, ParentFunction.Arguments[var_argum].Type, ParentFunction.Arguments[var_argum].Type, !ParentFunction.Arguments[var_argum].Modifiers.HasFlag(FunctionVarModifiers.Unsigned), false);

                        }
                        catch (Exception)
                        {
                            return -1;
                        }
                        break;
                    // Case 3: group 1 is the type name and group 2 the variable number. An unknown
                    // type name or a non-numeric number returns -1 before any byte is written.
                    case 3:
                        //GLOBAL SINGLE GENERIC TYPE
                        type_str = newGlobalVarMatch.Groups[1].Value;
                        num_str = newGlobalVarMatch.Groups[2].Value;

                        if (typeDictionary.ContainsKey(type_str))
                        {
                            type = typeDictionary[type_str];
                        }
                        else
                        {
                            return -1;
                        }

                        if (!int.TryParse(num_str, out index))
                        {
                            return -1;
                        }

                        try
                        {
                            CopyToByteArray<byte>(ref buf, bufferOffset, (byte)OperationCodes.OP_LOAD_ADDRESS_16);
                            bufferOffset += sizeof(byte);
                            bytesUsed += sizeof(byte);
                            CopyToByteArray<uint>(ref buf, bufferOffset, GetGlobalVariableAddress(type, index));
                            bufferOffset += sizeof(uint);
                            bytesUsed += sizeof(uint);

                            // The signedness and pushed types come from dictionaries keyed by the
                            // same type name. A missing key throws and returns -1, but only after
                            // the 5 load bytes are already in buf.
                            push_stack(ref Size, ref Type, ref partFullTypes, ref SignedFlag, FunctionVarTypesDictionary[type_str], FunctionVarTypesDictionary[type_str], FunctionVarTypesSignedFlagDictionary[type_str], false);
                        }
                        catch
                        {
                            return -1;
                        }

                        break;
                    // Case 4: a global element indexed by another global. Groups 1 and 2 name the
                    // base variable, and groups 3 and 4 name the index variable.
                    case 4:
                        //GLOBAL SINGLE TO ARRAY GENERIC TYPE
                        type_str = newGlobalVarMatch.Groups[1].Value;
                        num_str = newGlobalVarMatch.Groups[2].Value;

                        if (typeDictionary.ContainsKey(type_str))
                        {
                            type = typeDictionary[type_str];
                        }
                        else
                        {
                            return -1;
                        }

                        if (!int.TryParse(num_str, out index))
                        {
                            return -1;
                        }

                        //Array Type
                        index_type_str = newGlobalVarMatch.Groups[3].Value; //array type Generi
                        index_num_str = newGlobalVarMatch.Groups[4].Value; //array Type Array Generic

                        // Only "ushort" or "var" are accepted as the index variable's type name,
                        // and that name must also be present in typeDictionary.
                        if (index_type_str != "ushort" && index_type_str != "var")
                        {
                            return -1;
                        }

                        byte type_arra;
                        if (typeDictionary.ContainsKey(index_type_str))
                        {
                            type_arra = typeDictionary[index_type_str];
                        }
                        else
                        {
                            return -1;
                        }

                        int index_arra;
                        if (!int.TryParse(index_num_str, out index_arra))
                        {
                            return -1;
                        }


                        try
                        {
                            // The layout is the opcode, the uint base address, one byte holding
                            // the element size from typeSizes[type], and the uint address of the
                            // index variable, 10 bytes in all.
                            CopyToByteArray<byte>(ref buf, bufferOffset, (byte)OperationCodes.OP_LOAD_VALUE_FROM_GLOBAL_ADDRESS_WITH_NEGY_ARRAY_OFFSET);
                            bufferOffset += sizeof(byte);
                            bytesUsed += sizeof(byte);

                            CopyToByteArray<uint>(ref buf, bufferOffset, GetGlobalVariableAddress(type, index));
                            bufferOffset += sizeof(uint);
                            bytesUsed += sizeof(uint);

                            CopyToByteArray<byte>(ref buf, bufferOffset, (byte)typeSizes[type]);
                            bufferOffset += sizeof(byte);
                            bytesUsed += sizeof(byte);

                            CopyToByteArray<uint>(ref buf, bufferOffset, GetGlobalVariableAddress(type_arra, index_arra));
                            bufferOffset += sizeof(uint);
                            bytesUsed += sizeof(uint);

                            push_stack(ref Size, ref Type, ref partFullTypes, ref SignedFlag, FunctionVarTypesDictionary[type_str], FunctionVarTypesDictionary[type_str], FunctionVarTypesSignedFlagDictionary[type_str], false);

                        }
                        catch
                        {
                            return -1;
                        }
                        break;
                    // Case 5: a global with a constant index. The index is added to the variable
                    // number, so for groups "int", "3", "2" the address is taken for global int
                    // number 5.
                    case 5:
                        //GLOBAL ARRAY GENERIC TYPE
                        type_str = newGlobalVarMatch.Groups[1].Value;
                        num_str = newGlobalVarMatch.Groups[2].Value;
                        d_1 = newGlobalVarMatch.Groups[3].Value;

                        if (typeDictionary.ContainsKey(type_str))
                        {
                            type = typeDictionary[type_str];
                        }
                        else
                        {
                            return -1;
                        }

                        if (!int.TryParse(num_str, out index))
                        {
                            return -1;
                        }

                        if (typeDictionary.ContainsKey(type_str))
                        {
                            type = typeDictionary[type_str];
                        }
                        else
                        {
                            return -1;
                        }

                        if (!int.TryParse(num_str, out index))
                        {
                            return -1;
                        }

                        int array;
                        if (!int.TryParse(d_1, out array))
                        {
                            return -1;
                        }
                        // The element is resolved at compile time as a plain global, so the same
                        // 5-byte OP_LOAD_ADDRESS_16 form as case 3 is emitted.
                        index += array;

                        try
                        {
                            CopyToByteArray<byte>(ref buf, bufferOffset, (byte)OperationCodes.OP_LOAD_ADDRESS_16);
                            bufferOffset += sizeof(byte);
                            bytesUsed += sizeof(byte);
                            CopyToByteArray<uint>(ref buf, bufferOffset, GetGlobalVariableAddress(type, index));
                            bufferOffset += sizeof(uint);
                            bytesUsed += sizeof(uint);

                            push_stack(ref Size, ref Type, ref partFullTypes, ref SignedFlag, FunctionVarTypesDictionary[type_str], FunctionVarTypesDictionary[type_str], FunctionVarTypesSignedFlagDictionary[type_str], false);
                        }
                        catch
                        {
                            return -1;
                        }


                        break;
                    // Case 6: a numeric literal. Integer parsing is tried first, and float parsing
                    // only when that fails, so "7" becomes ConstInt and "1.5" becomes ConstFloat.
                    case 6:
                        int int_const;
                        if (int.TryParse(lower_parts, out int_const))
                        {
                            CopyToByteArray<byte>(ref buf, bufferOffset, (byte)OperationCodes.OP_LOAD_ADDRESS_16);
                            bufferOffset += sizeof(byte);
                            bytesUsed += sizeof(byte);
                            // The address is computed from ConstantsMemory.Count before the
                            // literal is appended, so it points at the literal's first byte. For
                            // example, with Count at 8 the address refers to offset 8, and the 4
                            // bytes then occupy 8 to 11.
                            CopyToByteArray<uint>(ref buf, bufferOffset, GetConstantAddress(ConstantsMemory.Count));
                            bufferOffset += sizeof(uint);
                            bytesUsed += sizeof(uint);

                            ConstantsMemory.AddRange(BitConverter.GetBytes(int_const));
                            // Negative integer literals are marked signed and non-negative ones
                            // unsigned. This flag later steers which convert opcode case 9
                            // chooses.
                            if (int_const < 0)
                            {
                                push_stack(ref Size, ref Type, ref partFullTypes, ref SignedFlag, FunctionVarTypes.ConstInt,
                                FunctionVarTypes.ConstInt, true, false);
                            }
                            else
                            {
                                push_stack(ref Size, ref Type, ref partFullTypes, ref SignedFlag, FunctionVarTypes.ConstInt,
                                    FunctionVarTypes.ConstInt, false, false);

                            }
                        }
                        else
                        {
                            float float_const;
                            // Parsing uses the invariant culture with thousands separators
                            // allowed, so "1,000.5" reads as 1000.5 whatever the machine's locale.
                            // When neither parse succeeds, nothing is emitted or pushed.
                            if (float.TryParse(lower_parts, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out float_const))
                            {
                                CopyToByteArray<byte>(ref buf, bufferOffset, (byte)OperationCodes.OP_LOAD_ADDRESS_16);
                                bufferOffset += sizeof(byte);
                                bytesUsed += sizeof(byte);
                                CopyToByteArray<uint>(ref buf, bufferOffset, GetConstantAddress(ConstantsMemory.Count));
                                bufferOffset += sizeof(uint);
                                bytesUsed += sizeof(uint);

                                ConstantsMemory.AddRange(BitConverter.GetBytes(float_const));

                                // A float literal is recorded as ConstFloat with NA as its full
                                // type and the signed flag false.
                                push_stack(ref Size, ref Type, ref partFullTypes, ref SignedFlag, FunctionVarTypes.ConstFloat,
                                    FunctionVarTypes.NA, false, false);
                            }
                        }
                        break;
                    // Case 7: an indexed pointer. The first three characters pick a local or an
                    // argument base, group 1 is the base number, and group 2 is the index token,
                    // which may be varN, argN or an integer constant.
                    case 7:
                        //ARRAY WITH SINGLE OFFSET
                        arr_var_name = lower_parts.Substring(0, 3);
                        arr_var_num = newGlobalVarMatch.Groups[1].Value;
                        arr_index = newGlobalVarMatch.Groups[2].Value;

                        if (arr_var_name == "var")
                        {
                            // The base local is loaded with the opcode and its ushort number
                            // directly, with no area byte, unlike the plain local load in case 1.
                            CopyToByteArray<byte>(ref buf, bufferOffset, (byte)OperationCodes.OP_LOAD_FROM_STACK_INDIRECT_I);
                            bufferOffset += sizeof(byte);
                            bytesUsed += sizeof(byte);

                            CopyToByteArray<ushort>(ref buf, bufferOffset, Convert.ToUInt16(arr_var_num));
                            bufferOffset += sizeof(ushort);
                            bytesUsed += sizeof(ushort);

                            // For a local index, the "var" prefix is removed, then the opcode and
                            // the Variable area byte are written, followed by a second area byte
                            // and the ushort index.
                            if (arr_index.StartsWith("var"))
                            {
                                arr_index = arr_index.Substring(3);

                                CopyToByteArray<byte>(ref buf, bufferOffset, (byte)OperationCodes.OP_LOAD_FROM_STACK_TO_STACK_INT);
                                bufferOffset += sizeof(byte);
                                bytesUsed += sizeof(byte);

                                CopyToByteArray<byte>(ref buf, bufferOffset, (byte)FunctionMemoryArea.Variable);
                                bufferOffset += sizeof(byte);
                                bytesUsed += sizeof(byte);

                                ushort index_array_var = Convert.ToUInt16(arr_index);

                                // A float index is rejected with the error "a pointer cannot be
                                // indexed with a fractional value" and returns -1. The bytes
                                // written up to this point remain in buf.
                                if (ParentFunction.Variables[index_array_var].Type == FunctionVarTypes.Float)
                                {
                                    CompilerError.AddError(new CompilerError { Location = CompilerError.ErrorLocation.Logic, Type = CompilerError.ErrorType.CompilerError, Severity = CompilerError.ErrorSeverity.Error, Line = line, FilePath = FilePath, Message = "Указатель нельзя индексировать дробным значением" });
                                    return -1;
                                }


                                // The second area byte follows the same static-or-dynamic rule as
                                // a plain local load.
                                if (ParentFunction.Variables[index_array_var].Modifiers.HasFlag(FunctionVarModifiers.Static))
                                {
                                    CopyToByteArray<byte>(ref buf, bufferOffset, (byte)FunctionMemoryArea.Local_Static);
                                    bufferOffset += sizeof(byte);
                                    bytesUsed += sizeof(byte);
                                }
                                else
                                {
                                    CopyToByteArray<byte>(ref buf, bufferOffset, (byte)FunctionMemoryArea.Local);
                                    bufferOffset += sizeof(byte);
                                    bytesUsed += sizeof(byte);
                                }

                                CopyToByteArray<ushort>(ref buf, bufferOffset, index_array_var);
                                bufferOffset += 3;
                                bytesUsed += 3;


                            } else if (arr_index.StartsWith("arg"))
                            {
                                // For an argument index, the area byte depends on the argument's
                                // type: Char and Byte use Args_Byte, Short uses Args_Short, Int
                                // uses Args_Int, and Float is rejected with the same error.
                                arr_index = arr_index.Substring(3);

                                CopyToByteArray<byte>(ref buf, bufferOffset, (byte)OperationCodes.OP_LOAD_FROM_STACK_TO_STACK_INT);
                                bufferOffset += sizeof(byte);
                                bytesUsed += sizeof(byte);


                                ushort index_array_var = Convert.ToUInt16(arr_index);

                                switch (ParentFunction.Arguments[index_array_var].Type)
                                {
                                    case FunctionVarTypes.Char:
                                    case FunctionVarTypes.Byte:
                                        CopyToByteArray<byte>(ref buf, bufferOffset, (byte)FunctionMemoryArea.Args_Byte);
                                        break;
                                    case FunctionVarTypes.Short:
                                        CopyToByteArray<byte>(ref buf, bufferOffset, (byte)FunctionMemoryArea.Args_Short);
                                        break;
                                    case FunctionVarTypes.Int:
                                        CopyToByteArray<byte>(ref buf, bufferOffset, (byte)FunctionMemoryArea.Args_Int);
                                        break;
                                    case FunctionVarTypes.Float:
                                        CompilerError.AddError(new CompilerError { Location = CompilerError.ErrorLocation.Logic, Type = CompilerError.ErrorType.CompilerError, Severity = CompilerError.ErrorSeverity.Error, Line = line, FilePath = FilePath, Message = "Указатель нельзя индексировать дробным значением" });
                                        return -1;
                                }
                                bufferOffset += sizeof(byte);
                                bytesUsed += sizeof(byte);

                                CopyToByteArray<ushort>(ref buf, bufferOffset, index_array_var);
                                bufferOffset += 4;
                                bytesUsed += 4;

                            }
                            else
                            {
                                // Индекс - константа
                                if (int.TryParse(arr_index, out int buf_ind))
                                {
                                    // A constant index is stored in ConstantsMemory exactly as in
                                    // case 6 and is referenced through the Constant area byte and
                                    // its uint address. For example, "var1[4]" appends the 4 bytes
                                    // of the integer 4.
                                    CopyToByteArray<byte>(ref buf, bufferOffset, (byte)OperationCodes.OP_LOAD_FROM_STACK_TO_STACK_INT);
                                    bufferOffset += sizeof(byte);
                                    bytesUsed += sizeof(byte);

                                    CopyToByteArray<byte>(ref buf, bufferOffset, (byte)FunctionMemoryArea.Constant);
                                    bufferOffset += sizeof(byte);
                                    bytesUsed += sizeof(byte);

                                    CopyToByteArray<uint>(ref buf, bufferOffset, GetConstantAddress(ConstantsMemory.Count));
                                    bufferOffset += sizeof(uint);
                                    bytesUsed += sizeof(uint);

                                    ConstantsMemory.AddRange(BitConverter.GetBytes(buf_ind));
                                }

                                else
                                {
                                    // An index that is neither var, arg nor an integer returns -1.
                                    return -1;
                                }
                            }



                            // The result is pushed with the base local's type and the signed flag
                            // true.
                            push_stack(ref Size, ref Type, ref partFullTypes, ref SignedFlag, ParentFunction.Variables[Convert.ToUInt16(arr_var_num)].Type,
                                ParentFunction.Variables[Convert.ToUInt16(arr_var_num)].Type, true,
                                false);
                        }
                        // The argument-based pointer uses the indirect-stack load plus its ushort
                        // number and then the same three index encodings as the local branch.
                        // Because this test is not chained to the var test, a name that is neither
                        // var nor arg emits nothing and falls through to return 0.
                        if (arr_var_name == "arg")
                        {
                            CopyToByteArray<byte>(ref buf, bufferOffset, (byte)OperationCodes.OP_LOAD_ADDRESS_INDIRECT_STACK_2);
                            bufferOffset += sizeof(byte);
                            bytesUsed += sizeof(byte);

                            CopyToByteArray<ushort>(ref buf, bufferOffset, Convert.ToUInt16(arr_var_num));
                            bufferOffset += sizeof(ushort);
                            bytesUsed += sizeof(ushort);

                            if (arr_index.StartsWith("var"))
                            {
                                arr_index = arr_index.Substring(3);

                                CopyToByteArray<byte>(ref buf, bufferOffset, (byte)OperationCodes.OP_LOAD_FROM_STACK_TO_STACK_INT);
                                bufferOffset += sizeof(byte);
                                bytesUsed += sizeof(byte);

                                CopyToByteArray<byte>(ref buf, bufferOffset, (byte)FunctionMemoryArea.Variable);
                                bufferOffset += sizeof(byte);
                                bytesUsed += sizeof(byte);

                                ushort index_array_var = Convert.ToUInt16(arr_index);

                                if (ParentFunction.Variables[index_array_var].Type == FunctionVarTypes.Float)
                                {
                                    CompilerError.AddError(new CompilerError { Location = CompilerError.ErrorLocation.Logic, Type = CompilerError.ErrorType.CompilerError, Severity = CompilerError.ErrorSeverity.Error, Line = line, FilePath = FilePath, Message = "Указатель нельзя индексировать дробным значением" });
                                    return -1;
                                }



                                if (ParentFunction.Variables[index_array_var].Modifiers.HasFlag(FunctionVarModifiers.Static))
                                {
                                    CopyToByteArray<byte>(ref buf, bufferOffset, (byte)FunctionMemoryArea.Local_Static);
                                    bufferOffset += sizeof(byte);
                                    bytesUsed += sizeof(byte);
                                }
                                else
                                {
                                    CopyToByteArray<byte>(ref buf, bufferOffset, (byte)FunctionMemoryArea.Local);
                                    bufferOffset += sizeof(byte);
                                    bytesUsed += sizeof(byte);

                                }

                                CopyToByteArray<ushort>(ref buf, bufferOffset, index_array_var);
                                bufferOffset += 3;
                                bytesUsed += 3;


                            }
                            else if (arr_index.StartsWith("arg"))
                            {
                                arr_index = arr_index.Substring(3);

                                CopyToByteArray<byte>(ref buf, bufferOffset, (byte)OperationCodes.OP_LOAD_FROM_STACK_TO_STACK_INT);
                                bufferOffset += sizeof(byte);
                                bytesUsed += sizeof(byte);


                                ushort index_array_var = Convert.ToUInt16(arr_index);

                                switch (ParentFunction.Arguments[index_array_var].Type)
                                {
                                    case FunctionVarTypes.Char:
                                    case FunctionVarTypes.Byte:
                                        CopyToByteArray<byte>(ref buf, bufferOffset, (byte)FunctionMemoryArea.Args_Byte);
                                        break;
                                    case FunctionVarTypes.Short:
                                        CopyToByteArray<byte>(ref buf, bufferOffset, (byte)FunctionMemoryArea.Args_Short);
                                        break;
                                    case FunctionVarTypes.Int:
                                        CopyToByteArray<byte>(ref buf, bufferOffset, (byte)FunctionMemoryArea.Args_Int);
                                        break;
                                    case FunctionVarTypes.Float:
                                        CompilerError.AddError(new CompilerError { Location = CompilerError.ErrorLocation.Logic, Type = CompilerError.ErrorType.CompilerError, Severity = CompilerError.ErrorSeverity.Error, Line = line, FilePath = FilePath, Message = "Указатель нельзя индексировать дробным значением" });
                                        return -1;
                                }
                                bufferOffset += sizeof(byte);
                                bytesUsed += sizeof(byte);

                                CopyToByteArray<ushort>(ref buf, bufferOffset, index_array_var);
                                bufferOffset += 4;
                                bytesUsed += 4;

                            }
                            else
                            {
                                // Индекс - константа
                                if (int.TryParse(arr_index, out int buf_ind))
                                {
                                    CopyToByteArray<byte>(ref buf, bufferOffset, (byte)OperationCodes.OP_LOAD_FROM_STACK_TO_STACK_INT);
                                    bufferOffset += sizeof(byte);
                                    bytesUsed += sizeof(byte);

                                    CopyToByteArray<byte>(ref buf, bufferOffset, (byte)FunctionMemoryArea.Constant);
                                    bufferOffset += sizeof(byte);
                                    bytesUsed += sizeof(byte);

                                    CopyToByteArray<uint>(ref buf, bufferOffset, GetConstantAddress(ConstantsMemory.Count));
                                    bufferOffset += sizeof(uint);
                                    bytesUsed += sizeof(uint);
                                    ConstantsMemory.AddRange(BitConverter.GetBytes(buf_ind));
                                }
                                else
                                {
                                    return -1;
                                }
                            }

                            // The result is pushed with the base argument's type and the signed
                            // flag true.
                            push_stack(ref Size, ref Type, ref partFullTypes, ref SignedFlag, ParentFunction.Arguments[Convert.ToUInt16(arr_var_num)].Type,
                                ParentFunction.Arguments[Convert.ToUInt16(arr_var_num)].Type, true,
                                false);


                        }
                        break;
                    // Case 8: a "block.name" reference. The part before the dot is matched,
                    // case-insensitively, against Item4 of the function's ReferencesBlocks. With
                    // no dot, Split yields one element and indexing [1] throws, which returns -1.
                    case 8:
                        //REFERENCE TYPE -- REF1.VAR

                        funcName = lower_parts.Split(".")[0];
                        varName = lower_parts.Split(".")[1];


                        (string, int, Function, string, int, int) buf_ref = ParentFunction.ReferencesBlocks.FirstOrDefault(x => x.Item4.ToLower() == funcName);

                        // When no block matches, FirstOrDefault yields a default tuple whose
                        // function is null. Reading its Variables then throws, and the outer catch
                        // returns -1.
                        Function referencedFunction = buf_ref.Item3;

                        // Only static variables of the referenced function can be reached this
                        // way. The name comparison ignores case because both sides are lowercased.
                        if (referencedFunction.Variables.Count(v => v.Modifiers.HasFlag(FunctionVarModifiers.Static) && v.Name.ToLower() == varName) > 0)
                        {
                            var buf_var = referencedFunction.Variables.FirstOrDefault(v => v.Modifiers.HasFlag(FunctionVarModifiers.Static) && v.Name.ToLower() == varName);

                            // The layout is the opcode, a ushort FunctionIndex, a ushort taken
                            // from Item6 of the reference block, and a ushort variable index, 7
                            // bytes.
                            CopyToByteArray<byte>(ref buf, bufferOffset, (byte)OperationCodes.OP_LOAD_ARRAY_ADDRESS_GLOBAL);
                            bufferOffset += sizeof(byte);
                            bytesUsed += sizeof(byte);

                            CopyToByteArray<ushort>(ref buf, bufferOffset, Convert.ToUInt16(referencedFunction.FunctionIndex));
                            bufferOffset += sizeof(ushort);
                            bytesUsed += sizeof(ushort);

                            bool debug_mode = false;

                            Parent_Form.InvokeIfRequired(() =>
                            {
                                if (Parent_Form.tsWMode.SelectedIndex == 0)
                                {
                                    debug_mode = true;
                                    return;
                                }
                                debug_mode = false;
                            });

                            CopyToByteArray<ushort>(ref buf, bufferOffset, Convert.ToUInt16(buf_ref.Item6));
                            bufferOffset += sizeof(ushort);
                            bytesUsed += sizeof(ushort);

                            CopyToByteArray<ushort>(ref buf, bufferOffset, (ushort)buf_var.Index);
                            bufferOffset += sizeof(ushort);
                            bytesUsed += sizeof(ushort);

                            // The referenced variable's type fills both type slots, with
                            // signedness as the inverse of its Unsigned modifier.
                            push_stack(ref Size, ref Type, ref partFullTypes, ref SignedFlag, buf_var.Type, buf_var.Type, !buf_var.Modifiers.HasFlag(FunctionVarModifiers.Unsigned), false);

                            return 0;
                        }
                        else
                        {
                            // Reports "<name> does not exist" and returns -1 without writing any
                            // bytes.
                            CompilerError.AddError(new CompilerError { Location = CompilerError.ErrorLocation.Logic, Type = CompilerError.ErrorType.CompilerError, Severity = CompilerError.ErrorSeverity.Error, Line = line, FilePath = FilePath, Message = varName + " не существует" });
                            return -1;
                        }
                    // Case 9: a cast applied to the operand already on the stacks. The top entry
                    // is popped from all four stacks so that the converted result can replace it.
                    // An empty stack throws and returns -1.
                    case 9:
                        int type_conv = Type.Pop();
                        int size_conv = Size.Pop();

                        partFullTypes.Pop();

                        bool sign_conv = SignedFlag.Pop();

                        // For "(float)", an integer source (type 0) uses OP_CONVERT_IMd_F when
                        // signed and OP_CONVERT_IMu_F when unsigned. Each is followed by a size
                        // byte from the popped Size entry, and the result is pushed as Float with
                        // NA.
                        if (lower_parts == "(float)")
                        {
                            //Immideate
                            if (type_conv == 0 && sign_conv != false)
                            {
                                CopyToByteArray<byte>(ref buf, bufferOffset, (byte)OperationCodes.OP_CONVERT_IMd_F);
                                bufferOffset += sizeof(byte);
                                bytesUsed += sizeof(byte);
                                CopyToByteArray<byte>(ref buf, bufferOffset, (byte)size_conv);
                                bufferOffset += sizeof(byte);
                                bytesUsed += sizeof(byte);

                                push_stack(ref Size, ref Type, ref partFullTypes, ref SignedFlag, FunctionVarTypes.Float,
                                    FunctionVarTypes.NA, false, false);
                            }
                            else if (type_conv == 0 && sign_conv == false)
                            {
                                CopyToByteArray<byte>(ref buf, bufferOffset, (byte)OperationCodes.OP_CONVERT_IMu_F);
                                bufferOffset += sizeof(byte);
                                bytesUsed += sizeof(byte);
                                CopyToByteArray<byte>(ref buf, bufferOffset, (byte)size_conv);
                                bufferOffset += sizeof(byte);
                                bytesUsed += sizeof(byte);

                                push_stack(ref Size, ref Type, ref partFullTypes, ref SignedFlag, FunctionVarTypes.Float,
                                    FunctionVarTypes.NA, false, false);
                            }
                            else
                            {
                                // Any other source type records the error "type conversion could
                                // not be performed".
                                CompilerError.AddError(new CompilerError { Location = CompilerError.ErrorLocation.Logic, Type = CompilerError.ErrorType.CompilerError, Severity = CompilerError.ErrorSeverity.Error, Line = line, FilePath = FilePath, Message = "Неудалось произвести преобразование типов" });
                            }
                        }
                        else if (lower_parts == "(int)")
                        {
                            // For "(int)", a type-1 source uses OP_CONVERT_FI. A signed integer
                            // records the error "no type conversion is needed". An unsigned
                            // integer uses OP_CONVERT_IMu_I plus a size byte, and the result is
                            // pushed as a signed Int.
                            if (type_conv == 1)
                            {
                                CopyToByteArray<byte>(ref buf, bufferOffset, (byte)OperationCodes.OP_CONVERT_FI);
                                bufferOffset += sizeof(byte);
                                bytesUsed += sizeof(byte);

                                push_stack(ref Size, ref Type, ref partFullTypes, ref SignedFlag, FunctionVarTypes.Int,
                                    FunctionVarTypes.Int, true, false);
                            }
                            else if (type_conv == 0 && sign_conv == true)
                            {
                                CompilerError.AddError(new CompilerError { Location = CompilerError.ErrorLocation.Logic, Type = CompilerError.ErrorType.CompilerError, Severity = CompilerError.ErrorSeverity.Error, Line = line, FilePath = FilePath, Message = "Ошибка, преобразования типов не требуется" });
                            }
                            else if (type_conv == 0 && sign_conv == false)
                            {
                                CopyToByteArray<byte>(ref buf, bufferOffset, (byte)OperationCodes.OP_CONVERT_IMu_I);
                                bufferOffset += sizeof(byte);
                                bytesUsed += sizeof(byte);
                                CopyToByteArray<byte>(ref buf, bufferOffset, (byte)size_conv);
                                bufferOffset += sizeof(byte);
                                bytesUsed += sizeof(byte);


                                push_stack(ref Size, ref Type, ref partFullTypes, ref SignedFlag, FunctionVarTypes.Int,
                                    FunctionVarTypes.Int, true, false);
                            }
                        }
                        else if (lower_parts == "(uint)")
                        {
                            // "(uint)" mirrors "(int)": a type-1 source uses OP_CONVERT_FU, an
                            // unsigned integer needs no conversion, and a signed integer uses
                            // OP_CONVERT_IMs_U plus a size byte. The result is pushed as an
                            // unsigned Int.
                            if (type_conv == 1)
                            {
                                CopyToByteArray<byte>(ref buf, bufferOffset, (byte)OperationCodes.OP_CONVERT_FU);
                                bufferOffset += sizeof(byte);
                                bytesUsed += sizeof(byte);

                                push_stack(ref Size, ref Type, ref partFullTypes, ref SignedFlag, FunctionVarTypes.Int,
                                    FunctionVarTypes.Int, false, false);
                            }
                            else if (type_conv == 0 && sign_conv == false)
                            {
                                CompilerError.AddError(new CompilerError { Location = CompilerError.ErrorLocation.Logic, Type = CompilerError.ErrorType.CompilerError, Severity = CompilerError.ErrorSeverity.Error, Line = line, FilePath = FilePath, Message = "Ошибка, преобразования типов не требуется" });
                            }
                            else if (type_conv == 0 && sign_conv == true)
                            {
                                CopyToByteArray<byte>(ref buf, bufferOffset, (byte)OperationCodes.OP_CONVERT_IMs_U);
                                bufferOffset += sizeof(byte);
                                bytesUsed += sizeof(byte);
                                CopyToByteArray<byte>(ref buf, bufferOffset, (byte)size_conv);
                                bufferOffset += sizeof(byte);
                                bytesUsed += sizeof(byte);

                                push_stack(ref Size, ref Type, ref partFullTypes, ref SignedFlag, FunctionVarTypes.Int,
                                    FunctionVarTypes.Int, false, false);
                            }
                        }

                        break;
                }
                // This is reached by every case that breaks out of the switch, including a
                // Type_Var outside 0 to 9, which writes nothing.
                return 0;
            }
            catch
            {
                return -1;
            }
        }
        /// <summary>
        /// Classifies the destination token parts[0] of an assignment and calls Add_Assigment with
        /// a kind code: 1 for varN, 2 for argN, 0 for i or r plus a number, 3 to 5 for the global
        /// forms, and 7 for an indexed var or arg. The result type, full type, signedness and size
        /// are passed through unchanged. It returns -1 when Add_Assigment fails or the token is
        /// unknown, and 0 otherwise.
        /// </summary>
        private int Add_Instruction_Assigment
            (
            ref byte[] buf, ref int bytesUsed,
            ref int bufferOffset, ref string[] parts,
            ref Function ParentFunction, int resultType,
            int resultFullType, bool resultSigned, int resultSize, int line, string FilePath)
        {
            // The lowercased copy is what gets passed on, and it is passed by ref because
            // Add_Assigment takes a ref string.
            var lower_part_0 = parts[0].ToLower();
            // The $ anchor forces the lazy \d+? to consume every digit, so "var12" matches while a
            // bare "var" does not.
            if (Regex.IsMatch(parts[0].ToLower(), @"^var\d+?$"))
            {
                int Type_Var = 1;
                if (Add_Assigment(ref buf, ref bytesUsed, ref bufferOffset, ref lower_part_0, ref ParentFunction, resultType, resultFullType, resultSigned, resultSize, line, FilePath, Type_Var) != 0)
                {
                    return -1;
                }
            }
            else if (Regex.IsMatch(parts[0].ToLower(), @"^arg\d+?$"))
            {
                int Type_Var = 2;
                if (Add_Assigment(ref buf, ref bytesUsed, ref bufferOffset, ref lower_part_0, ref ParentFunction, resultType, resultFullType, resultSigned, resultSize, line, FilePath, Type_Var) != 0)
                {
                    return -1;
                }
            }
            else if (Regex.IsMatch(parts[0], @"^[i|r]\d+?$"))
            {
                int Type_Var = 0;
                if (Add_Assigment(ref buf, ref bytesUsed, ref bufferOffset, ref lower_part_0, ref ParentFunction, resultType, resultFullType, resultSigned, resultSize, line, FilePath, Type_Var) != 0)
                {
                    return -1;
                }
            }
            else
            {
                // The single-global form is tried first. "global->int3" matches with groups "int"
                // and "3", while "global->int3[2]" ends in "]" and falls through to the bracketed
                // patterns below.
                Match newVarMatch = Regex.Match(parts[0], @"global->(\w+?)(\d+?)$");

                if (newVarMatch != null && newVarMatch.Success)
                {
                    // GLOBAL->globalVar4 and other single global var generic
                    int Type_Var = 3; // GLOBAL SINGLE GENERIC TYPE
                    if (Add_Assigment(ref buf, ref bytesUsed, ref bufferOffset, ref lower_part_0, ref ParentFunction, resultType, resultFullType, resultSigned, resultSize, line, FilePath, Type_Var, newVarMatch) != 0)
                    {
                        return -1;
                    }
                }
                else if ((newVarMatch = Regex.Match(parts[0], @"global->(\w+?)(\d+?)?\[(?:global->)?(\w+?)(\d+?)\]$")) != null && newVarMatch.Success)
                {
                    //GLOBAL SINGLE TO ARRAY GENERIC TYPE
                    int Type_Var = 4;
                    // An example that matches here is "global->int3[global->ushort1]", giving
                    // groups "int", "3", "ushort", "1". The inner "global->" prefix is optional.
                    if (Add_Assigment(ref buf, ref bytesUsed, ref bufferOffset, ref lower_part_0, ref ParentFunction, resultType, resultFullType, resultSigned, resultSize, line, FilePath, Type_Var, newVarMatch) != 0)
                    {
                        return -1;
                    }
                }
                else if ((newVarMatch = Regex.Match(parts[0], @"global->(\w+?)(\d+?)?\[(\d+?)\]$")) != null && newVarMatch.Success)
                {
                    //GLOBAL ARRAY GENERIC TYPE
                    int Type_Var = 5;
                    // A pure number index such as "global->int3[2]" cannot satisfy the previous
                    // pattern, which needs a name plus a digit inside the brackets, so it reaches
                    // this case with groups "int", "3", "2".
                    if (Add_Assigment(ref buf, ref bytesUsed, ref bufferOffset, ref lower_part_0, ref ParentFunction, resultType, resultFullType, resultSigned, resultSize, line, FilePath, Type_Var, newVarMatch) != 0)
                    {
                        return -1;
                    }
                }
                else if ((newVarMatch = Regex.Match(parts[0].ToLower(), @"^(?:arg|var)(\d+)?\[(\w+?)\]$")) != null && newVarMatch.Success)
                {
                    int Type_Var = 7;
                    if (Add_Assigment(ref buf, ref bytesUsed, ref bufferOffset, ref lower_part_0, ref ParentFunction, resultType, resultFullType, resultSigned, resultSize, line, FilePath, Type_Var, newVarMatch) != 0)
                    {
                        return -1;
                    }
                }
                else
                {
                    // Any other token records the error "unknown token" followed by the token, and
                    // returns -1.
                    CompilerError.AddError(new CompilerError { Location = CompilerError.ErrorLocation.Logic, Type = CompilerError.ErrorType.CompilerError, Severity = CompilerError.ErrorSeverity.Error, Line = line, FilePath = FilePath, Message = "Неизвестный токен " + parts[0] });
                    return -1;
                }
            }

            return 0;
        }
    }
}
