/*
 * Compiles one operator token from a bitwise group into bytecode for the Compiler. It reads
 * operand descriptions from four parallel stacks (Size, Type, FullType and SignedFlag), which hold
 * one entry per operand and must stay level with each other. The first character of the lowercased
 * token picks the case. Binary cases pop two entries from every stack and require matching base
 * types. They then append an opcode byte and a selector byte to buf, plus two size bytes for Bit
 * operands under '>', '<', '~' and '=', and push one result entry through push_stack. The result
 * is 0 on success, or -1 once an error has been recorded through CompilerError.AddError.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms.VisualStyles;
using System.Xml.XPath;

namespace Calbedor.Net.Classes.Compilers
{
    public partial class Compiler
    {
        /// <summary>
        /// Every emitted byte is written at bufferOffset, and both bufferOffset and bytesUsed grow
        /// by one per byte, so they advance together. Callers must check for -1. After a type
        /// mismatch, a rejected Float or a non-Bit '!', the popped operand entries are gone and no
        /// result is pushed. An unsupported operator character leaves the stacks untouched.
        /// </summary>
        private int Add_BitLogicalOperation(ref Stack<int> Size, ref Stack<int> Type, ref Stack<int> FullType, ref Stack<bool> SignedFlag, ref Byte[] buf, ref int bytesUsed, ref int bufferOffset, ref string parts, ref Function ParentFunction, int line, string FilePath)
        {
            // Only the first character is examined, so a token such as '<=' is compiled as '<'.
            // Lowercasing does not change any symbol matched here. An empty parts string throws
            // IndexOutOfRangeException at the indexer.
            switch (parts.ToLower()[0])
            {
                // '+' and '|' share the OR path, which the file's own comment marks; both produce
                // opcode 210 with selector 0.
                case '+': //или
                case '|':
                    {
                        // Pops the top operand's Type, FullType and Size, then those of the
                        // operand beneath. Only the two Types and the lower FullType are kept.
                        // Each stack needs at least two entries, or Stack.Pop throws
                        // InvalidOperationException.
                        int temp = Type.Pop();
                        FullType.Pop();
                        Size.Pop();
                        int temp1 = Type.Pop();
                        int temp2 = FullType.Pop();
                        Size.Pop();
                        // Both signedness flags are dropped unread. Popping them keeps SignedFlag
                        // level with the other three stacks, and the OR bytecode does not depend
                        // on sign.
                        SignedFlag.Pop();
                        SignedFlag.Pop();
                        //проверка типов переменных
                        if (temp != temp1)
                        {
                            // Different Type values are reported here rather than converted, and
                            // the method returns -1 with both operands already popped.
                            CompilerError.AddError(new CompilerError
                            {
                                Location = CompilerError.ErrorLocation.Logic,
                                Type = CompilerError.ErrorType.CompilerError,
                                Severity = CompilerError.ErrorSeverity.Error,
                                Line = line,
                                FilePath = FilePath,
                                Message = "Типы операндов не совпадают. Необходимо преобразование."
                            });
                            return -1;
                        }
                        // Testing temp1 alone is enough because temp equals temp1 once the check
                        // above has passed. Float operands are rejected for bitwise logic.
                        if (temp1 == (int)FunctionVarTypes.Float)
                        {
                            CompilerError.AddError(new CompilerError
                            {
                                Location = CompilerError.ErrorLocation.Logic,
                                Type = CompilerError.ErrorType.CompilerError,
                                Severity = CompilerError.ErrorSeverity.Error,
                                Line = line,
                                FilePath = FilePath,
                                Message = "Логические операции можно проводить только над целочисленными типами"
                            });
                            return -1;
                        }
                        //byte code для логических битовых операций
                        CopyToByteArray(ref buf, bufferOffset, (byte)210);
                        // Each byte moves the write position by one. This path writes two bytes,
                        // so a bufferOffset of 10 ends at 12 and bytesUsed grows by 2.
                        bufferOffset += sizeof(byte);
                        bytesUsed += sizeof(byte);
                        // Selector 0 picks OR under opcode 210; the AND path writes 1 after the
                        // same opcode.
                        CopyToByteArray(ref buf, bufferOffset, (byte)0);
                        bufferOffset += sizeof(byte);
                        bytesUsed += sizeof(byte);
                        // The result entry carries Size4 and the lower operand's FullType. Two
                        // entries are popped and one is pushed, so each stack ends one entry
                        // shorter.
                        push_stack(ref Size, ref Type, ref FullType, ref SignedFlag,
                FunctionVarTypes.Size4, (FunctionVarTypes)temp2, false, false);
                    }
                    return 0;
                case '&': //и
                // '&' and '*' share the AND path, which matches the OR path step for step except
                // for its selector byte.
                case '*':
                    {
                        // Same pop order as the OR path: Type, FullType and Size for the top
                        // entry, then for the one beneath, then both flags.
                        int temp = Type.Pop();
                        FullType.Pop();
                        Size.Pop();
                        int temp1 = Type.Pop();
                        int temp2 = FullType.Pop();
                        Size.Pop();
                        SignedFlag.Pop();
                        SignedFlag.Pop();
                        //проверка типов переменных
                        if (temp != temp1)
                        {
                            CompilerError.AddError(new CompilerError
                            {
                                Location = CompilerError.ErrorLocation.Logic,
                                Type = CompilerError.ErrorType.CompilerError,
                                Severity = CompilerError.ErrorSeverity.Error,
                                Line = line,
                                FilePath = FilePath,
                                Message = "Типы операндов не совпадают. Необходимо преобразование."
                            });
                            return -1;
                        }
                        // Same Float rejection as the OR path. temp1 stands for both operands once
                        // their Types match.
                        if (temp1 == (int)FunctionVarTypes.Float)
                        {
                            CompilerError.AddError(new CompilerError
                            {
                                Location = CompilerError.ErrorLocation.Logic,
                                Type = CompilerError.ErrorType.CompilerError,
                                Severity = CompilerError.ErrorSeverity.Error,
                                Line = line,
                                FilePath = FilePath,
                                Message = "Логические операции можно проводить только над целочисленными типами"
                            });
                            return -1;
                        }
                        //byte code для логических битовых операций
                        CopyToByteArray(ref buf, bufferOffset, (byte)210);
                        bufferOffset += sizeof(byte);
                        bytesUsed += sizeof(byte);
                        // Selector 1 separates AND from OR under the shared opcode 210.
                        CopyToByteArray(ref buf, bufferOffset, (byte)1);
                        bufferOffset += sizeof(byte);
                        bytesUsed += sizeof(byte);
                        push_stack(ref Size, ref Type, ref FullType, ref SignedFlag,
                FunctionVarTypes.Size4, (FunctionVarTypes)temp2, false, false);
                    }
                    return 0;
                // The '>', '<', '~' and '=' cases share one layout and differ only in the selector
                // byte: 2 here, then 3, 4 and 5.
                case '>':
                    {
                        // The top entry is named dst and the one beneath it src. Both sizes are
                        // kept because the Bit encoding writes them.
                        int dst = Type.Pop();
                        FullType.Pop();
                        int dstsize = Size.Pop();
                        int src = Type.Pop();
                        int srcfull = FullType.Pop();
                        int srcsize = Size.Pop();
                        SignedFlag.Pop();
                        // The first flag popped belongs to dst and is discarded. The flag kept
                        // belongs to src and picks the opcode for Bit operands.
                        bool sflag = SignedFlag.Pop();
                        //проверка типов переменных
                        if (dst != src)
                        {
                            CompilerError.AddError(new CompilerError
                            {
                                Location = CompilerError.ErrorLocation.Logic,
                                Type = CompilerError.ErrorType.CompilerError,
                                Severity = CompilerError.ErrorSeverity.Error,
                                Line = line,
                                FilePath = FilePath,
                                Message = "Типы операндов не совпадают. Необходимо преобразование."
                            });
                            return -1;
                        }
                        // Bit operands get a four-byte instruction: opcode, selector, src size,
                        // dst size. Every other matching Type, checked no further here, gets only
                        // opcode 209 and the selector.
                        if (src == (int)FunctionVarTypes.Bit)
                        {
                            // A signed src selects opcode 208 and an unsigned one 212. For
                            // example, a signed src of size 4 against a dst of size 2 emits 208,
                            // 2, 4, 2.
                            if (sflag)
                            {
                                CopyToByteArray(ref buf, bufferOffset, (byte)208);
                            }
                            else
                            {
                                CopyToByteArray(ref buf, bufferOffset, (byte)212);
                            }
                            bufferOffset += sizeof(byte);
                            bytesUsed += sizeof(byte);
                            CopyToByteArray(ref buf, bufferOffset, (byte)2);
                            bufferOffset += sizeof(byte);
                            bytesUsed += sizeof(byte);
                            // The byte cast truncates: a size of 4 is written as 4, while 256
                            // would wrap to 0.
                            CopyToByteArray(ref buf, bufferOffset, (byte)srcsize);
                            bufferOffset += sizeof(byte);
                            bytesUsed += sizeof(byte);
                            CopyToByteArray(ref buf, bufferOffset, (byte)dstsize);
                            bufferOffset += sizeof(byte);
                            bytesUsed += sizeof(byte);
                        }
                        else
                        {
                            // The non-Bit form is two bytes, so the offset advances by 2 instead
                            // of the 4 written on the Bit branch.
                            CopyToByteArray(ref buf, bufferOffset, (byte)209);
                            bufferOffset += sizeof(byte);
                            bytesUsed += sizeof(byte);
                            CopyToByteArray(ref buf, bufferOffset, (byte)2);
                            bufferOffset += sizeof(byte);
                            bytesUsed += sizeof(byte);
                        }
                        // Whichever branch ran, the result is pushed as Size4 with src's FullType,
                        // leaving each stack one entry shorter.
                        push_stack(ref Size, ref Type, ref FullType, ref SignedFlag, FunctionVarTypes.Size4, (FunctionVarTypes)srcfull, false, false);
                    }
                    return 0;
                // '<' repeats the '>' layout with selector 3.
                case '<':
                    {
                        int dst = Type.Pop();
                        FullType.Pop();
                        int dstsize = Size.Pop();
                        int src = Type.Pop();
                        int srcfull = FullType.Pop();
                        int srcsize = Size.Pop();
                        SignedFlag.Pop();
                        bool sflag = SignedFlag.Pop();
                        //проверка типов переменных
                        if (dst != src)
                        {
                            CompilerError.AddError(new CompilerError
                            {
                                Location = CompilerError.ErrorLocation.Logic,
                                Type = CompilerError.ErrorType.CompilerError,
                                Severity = CompilerError.ErrorSeverity.Error,
                                Line = line,
                                FilePath = FilePath,
                                Message = "Типы операндов не совпадают. Необходимо преобразование."
                            });
                            return -1;
                        }
                        if (src == (int)FunctionVarTypes.Bit)
                        {
                            // Signedness again comes from src alone: 208 if signed, 212 if not.
                            if (sflag)
                            {
                                CopyToByteArray(ref buf, bufferOffset, (byte)208);
                            }
                            else
                            {
                                CopyToByteArray(ref buf, bufferOffset, (byte)212);
                            }
                            bufferOffset += sizeof(byte);
                            bytesUsed += sizeof(byte);
                            CopyToByteArray(ref buf, bufferOffset, (byte)3);
                            bufferOffset += sizeof(byte);
                            bytesUsed += sizeof(byte);
                            CopyToByteArray(ref buf, bufferOffset, (byte)srcsize);
                            bufferOffset += sizeof(byte);
                            bytesUsed += sizeof(byte);
                            CopyToByteArray(ref buf, bufferOffset, (byte)dstsize);
                            bufferOffset += sizeof(byte);
                            bytesUsed += sizeof(byte);
                        }
                        else
                        {
                            CopyToByteArray(ref buf, bufferOffset, (byte)209);
                            bufferOffset += sizeof(byte);
                            bytesUsed += sizeof(byte);
                            CopyToByteArray(ref buf, bufferOffset, (byte)3);
                            bufferOffset += sizeof(byte);
                            bytesUsed += sizeof(byte);
                        }
                        push_stack(ref Size, ref Type, ref FullType, ref SignedFlag, FunctionVarTypes.Size4, (FunctionVarTypes)srcfull, false, false);
                    }
                    return 0;
                // '~' repeats the '>' layout with selector 4. An unsigned Bit src of size 1
                // against a dst of size 1 emits 212, 4, 1, 1.
                case '~':
                    {
                        int dst = Type.Pop();
                        FullType.Pop();
                        int dstsize = Size.Pop();
                        int src = Type.Pop();
                        int srcfull = FullType.Pop();
                        int srcsize = Size.Pop();
                        SignedFlag.Pop();
                        bool sflag = SignedFlag.Pop();
                        //проверка типов переменных
                        if (dst != src)
                        {
                            CompilerError.AddError(new CompilerError
                            {
                                Location = CompilerError.ErrorLocation.Logic,
                                Type = CompilerError.ErrorType.CompilerError,
                                Severity = CompilerError.ErrorSeverity.Error,
                                Line = line,
                                FilePath = FilePath,
                                Message = "Типы операндов не совпадают. Необходимо преобразование."
                            });
                            return -1;
                        }
                        if (src == (int)FunctionVarTypes.Bit)
                        {
                            if (sflag)
                            {
                                CopyToByteArray(ref buf, bufferOffset, (byte)208);
                            }
                            else
                            {
                                CopyToByteArray(ref buf, bufferOffset, (byte)212);
                            }
                            bufferOffset += sizeof(byte);
                            bytesUsed += sizeof(byte);
                            CopyToByteArray(ref buf, bufferOffset, (byte)4);
                            bufferOffset += sizeof(byte);
                            bytesUsed += sizeof(byte);
                            CopyToByteArray(ref buf, bufferOffset, (byte)srcsize);
                            bufferOffset += sizeof(byte);
                            bytesUsed += sizeof(byte);
                            CopyToByteArray(ref buf, bufferOffset, (byte)dstsize);
                            bufferOffset += sizeof(byte);
                            bytesUsed += sizeof(byte);
                        }
                        else
                        {
                            CopyToByteArray(ref buf, bufferOffset, (byte)209);
                            bufferOffset += sizeof(byte);
                            bytesUsed += sizeof(byte);
                            CopyToByteArray(ref buf, bufferOffset, (byte)4);
                            bufferOffset += sizeof(byte);
                            bytesUsed += sizeof(byte);
                        }
                        push_stack(ref Size, ref Type, ref FullType, ref SignedFlag, FunctionVarTypes.Size4, (FunctionVarTypes)srcfull, false, false);
                    }
                    return 0;
                // '=' repeats the '>' layout with selector 5. For a non-Bit pair the output is
                // just 209, 5.
                case '=':
                    {
                        int dst = Type.Pop();
                        FullType.Pop();
                        int dstsize = Size.Pop();
                        int src = Type.Pop();
                        int srcfull = FullType.Pop();
                        int srcsize = Size.Pop();
                        SignedFlag.Pop();
                        bool sflag = SignedFlag.Pop();
                        //проверка типов переменных
                        if (dst != src)
                        {
                            CompilerError.AddError(new CompilerError
                            {
                                Location = CompilerError.ErrorLocation.Logic,
                                Type = CompilerError.ErrorType.CompilerError,
                                Severity = CompilerError.ErrorSeverity.Error,
                                Line = line,
                                FilePath = FilePath,
                                Message = "Типы операндов не совпадают. Необходимо преобразование."
                            });
                            return -1;
                        }
                        if (src == (int)FunctionVarTypes.Bit)
                        {
                            if (sflag)
                            {
                                CopyToByteArray(ref buf, bufferOffset, (byte)208);
                            }
                            else
                            {
                                CopyToByteArray(ref buf, bufferOffset, (byte)212);
                            }
                            bufferOffset += sizeof(byte);
                            bytesUsed += sizeof(byte);
                            CopyToByteArray(ref buf, bufferOffset, (byte)5);
                            bufferOffset += sizeof(byte);
                            bytesUsed += sizeof(byte);
                            // src size first, then dst size, the same order as in the other three
                            // cases.
                            CopyToByteArray(ref buf, bufferOffset, (byte)srcsize );
                            bufferOffset += sizeof(byte);
                            bytesUsed += sizeof(byte);
                            CopyToByteArray(ref buf, bufferOffset, (byte)dstsize);
                            bufferOffset += sizeof(byte);
                            bytesUsed += sizeof(byte);
                        }
                        else
                        {
                            CopyToByteArray(ref buf, bufferOffset, (byte)209);
                            bufferOffset += sizeof(byte);
                            bytesUsed += sizeof(byte);
                            CopyToByteArray(ref buf, bufferOffset, (byte)5);
                            bufferOffset += sizeof(byte);
                            bytesUsed += sizeof(byte);
                        }
                        push_stack(ref Size, ref Type, ref FullType, ref SignedFlag, FunctionVarTypes.Size4, (FunctionVarTypes)srcfull, false, false);
                    }
                    return 0;
                // '!' is unary and pops one entry from each stack. Here Size is popped before
                // FullType, which changes nothing because the stacks are independent.
                case '!':
                    {
                        int src = Type.Pop();
                        Size.Pop();
                        int srcfull = FullType.Pop();
                        SignedFlag.Pop();
                        // Only Bit operands are accepted. They emit opcode 211 with selector 0 and
                        // push a Size4 result with the operand's FullType, so stack depth is
                        // unchanged.
                        if (src == (int)FunctionVarTypes.Bit)
                        {
                            CopyToByteArray(ref buf, bufferOffset, (byte)211);
                            bufferOffset += sizeof(byte);
                            bytesUsed += sizeof(byte);
                            CopyToByteArray(ref buf, bufferOffset, (byte)0);
                            bufferOffset += sizeof(byte);
                            bytesUsed += sizeof(byte);
                            push_stack(ref Size, ref Type, ref FullType, ref SignedFlag, FunctionVarTypes.Size4, (FunctionVarTypes)srcfull, false, false);
                        }
                        else
                        {
                            // Any non-Bit operand is reported and -1 is returned, with its entries
                            // already popped.
                            CompilerError.AddError(new CompilerError
                            {
                                Location = CompilerError.ErrorLocation.Logic,
                                Type = CompilerError.ErrorType.CompilerError,
                                Severity = CompilerError.ErrorSeverity.Error,
                                Line = line,
                                FilePath = FilePath,
                                Message = "Логическую инверсию можно проводить только над целочисленными типами"
                            });
                            return -1;
                        }
                    }
                    return 0;
                // Unlisted characters end here. Where a default label sits among the cases does
                // not affect matching in C#, and no entries are popped on this path.
                default:
                    CompilerError.AddError(new CompilerError
                    {
                        Location = CompilerError.ErrorLocation.Logic,
                        Type = CompilerError.ErrorType.CompilerError,
                        Severity = CompilerError.ErrorSeverity.Error,
                        Line = line,
                        FilePath = FilePath,
                        Message = $"Операция '{parts.ToLower()[0]}' не подерживатеся для битовых переменных."
                    });
                    return -1;
                // '%', '-', '/' and '^' are named explicitly but report the same message as
                // default, also without touching the stacks.
                case '%': //остаток от деления
                case '-':
                case '/':
                case '^':
                    CompilerError.AddError(new CompilerError
                    {
                        Location = CompilerError.ErrorLocation.Logic,
                        Type = CompilerError.ErrorType.CompilerError,
                        Severity = CompilerError.ErrorSeverity.Error,
                        Line = line,
                        FilePath = FilePath,
                        Message = $"Операция '{parts.ToLower()[0]}' не подерживатеся для битовых переменных."
                    });
                    return -1;
            }
        }
    }
}
