/*
 * Turns one operator token from an expression into virtual-machine instruction bytes while
 * tracking operand types on four parallel stacks. Add_LogicalOperation reads the operator's first
 * character and pops the right operand's entries, then the left operand's, from the Type,
 * FullType, Size and SignedFlag stacks; '!' pops one operand. It checks that the operand types
 * agree and appends a command byte and an operator byte at bufferOffset, plus two operand-size
 * bytes for integer comparison and arithmetic. It then pushes one entry describing the result, and
 * some cases go on to CheckSigned, which compares the operands' signedness. The caller must push
 * the left operand before the right one, keep the four stacks at the same depth, and pass
 * bufferOffset and bytesUsed by ref so both advance with each byte written.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection.Metadata;
using System.Windows.Forms;

namespace Calbedor.Net.Classes.Compilers
{
    public partial class Compiler
    {
        /// <summary>
        /// Returns 0 on success and -1 on failure. Errors are recorded through
        /// CompilerError.AddError, except for an unrecognised operator, which returns -1 without
        /// recording anything. After an integer '+', bufferOffset and bytesUsed are each 4 higher
        /// than on entry; after any logical operator or float operation they are 2 higher. An empty
        /// stack makes Pop throw, so every binary case needs at least two entries on each of the
        /// four stacks.
        /// </summary>
        private int Add_LogicalOperation(ref Stack<int> Size, ref Stack<int> Type, ref Stack<int> FullType, ref Stack<bool> SignedFlag, ref byte[] buf, ref int bytesUsed, ref int bufferOffset, ref string parts, ref Function ParentFunction, int line, string FilePath)
        {
            // Only compareString[0] picks the case, so anything after the operator symbol is
            // ignored. An empty string throws IndexOutOfRangeException here, and null throws on
            // ToLower. Every case label is a symbol, so lowering case never changes which case
            // matches.
            string compareString = parts.ToLower();

            // Every case that can reach the check after the switch assigns both flags, which the
            // compiler's definite-assignment rule needs for the CheckSigned call.
            bool signedLeft;
            bool signedRight;
            // This is never changed below, so the final CheckSigned always runs with Error
            // severity and a sign mismatch there always makes the method return -1.
            CompilerError.ErrorSeverity errorSeverity = CompilerError.ErrorSeverity.Error;
            // Cleared only in the float branches of the comparison cases and of '+', '-', '*', '/'
            // and '^'. When it is false, the method returns 0 after the switch without comparing
            // signedness.
            bool SignedCheckFlag = true;


            // Each case either returns directly or breaks to the signedness check that follows the
            // switch.
            switch (compareString[0])
            {
                // Bitwise OR over two integer operands of the same type.
                case '|': // ИЛИ
                    // The right operand is on top of each stack, so it is popped first; for "a |
                    // b" the stacks hold a's entries below b's. Type, FullType and Size are popped
                    // in the same order so their entries stay aligned.
                    int rightTypeVar11 = Type.Pop();
                    int rightFullType11 = FullType.Pop();
                    // Logical operators write no size bytes, but the entry still has to be removed
                    // to keep the four stacks the same depth.
                    Size.Pop();
                    int leftTypeVar11 = Type.Pop();
                    int leftFullType11 = FullType.Pop();
                    Size.Pop();
                    // SignedFlag is popped after the other stacks, still right operand first. Each
                    // stack is independent, so this order keeps it aligned with the others.
                    signedRight = SignedFlag.Pop();
                    signedLeft = SignedFlag.Pop();

                    // Types must already be equal, because no conversion is emitted here. On a
                    // mismatch both operands have already been popped and nothing is pushed back,
                    // so the stacks end up one entry shorter than a successful call would leave
                    // them.
                    if (rightTypeVar11 != leftTypeVar11)
                    {
                        CompilerError.AddError(new CompilerError()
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

                    // Checking only the left type is enough, because the previous test made both
                    // types equal. Floats are refused for logical operators.
                    if (leftTypeVar11 == (int)FunctionVarTypes.TypeFloat)
                    {
                        CompilerError.AddError(new CompilerError()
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

                    // Logical operators take two bytes, the command and then the operator, with no
                    // size bytes, unlike integer comparison and arithmetic.
                    CopyToByteArray(ref buf, bufferOffset, (byte)VM_Commands.cLogic);
                    // bufferOffset is where the next byte goes and bytesUsed counts the bytes
                    // emitted, so both move together after every byte.
                    bufferOffset++;
                    bytesUsed++;

                    CopyToByteArray(ref buf, bufferOffset, (byte)VM_Operators.oOr);
                    bufferOffset++;
                    bytesUsed++;

                    // The result entry gets Size4, the left operand's full type and the left
                    // operand's sign, whatever the right operand carried.
                    push_stack(ref Size, ref Type, ref FullType, ref SignedFlag, FunctionVarTypes.Size4, (FunctionVarTypes)leftFullType11, signedLeft, false);
                    // When the right FullType equals Size4 and the left is signed, this returns 0
                    // and skips CheckSigned, so a sign mismatch goes unreported. Otherwise it
                    // breaks to the check, where differing signs give -1 after the bytes and the
                    // result entry are already in place.
                    if ((rightFullType11 == (int)FunctionVarTypes.Size4) && (signedLeft)) return 0;
                    else break;

                // AND goes through the same pops, checks and two-byte encoding as OR, with oAnd as
                // the operator byte.
                case '&': // И
                    int rightTypeVar10 = Type.Pop();
                    int rightFullType10 = FullType.Pop();
                    Size.Pop();
                    int leftTypeVar10 = Type.Pop();
                    int leftFullType10 = FullType.Pop();
                    Size.Pop();
                    signedRight = SignedFlag.Pop();
                    signedLeft = SignedFlag.Pop();

                    if (rightTypeVar10 != leftTypeVar10)
                    {
                        CompilerError.AddError(new CompilerError()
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

                    if (leftTypeVar10 == (int)FunctionVarTypes.TypeFloat)
                    {
                        CompilerError.AddError(new CompilerError()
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

                    CopyToByteArray(ref buf, bufferOffset, (byte)VM_Commands.cLogic);
                    bufferOffset++;
                    bytesUsed++;

                    CopyToByteArray(ref buf, bufferOffset, (byte)VM_Operators.oAnd);
                    bufferOffset++;
                    bytesUsed++;

                    push_stack(ref Size, ref Type, ref FullType, ref SignedFlag, FunctionVarTypes.Size4, (FunctionVarTypes)leftFullType10, signedLeft, false);
                    // Unlike OR, this shortcut also accepts a right FullType of Size2, so a signed
                    // AND with a Size2 right operand also skips the sign check.
                    if (((rightFullType10 == (int)FunctionVarTypes.Size4) || (rightFullType10 == (int)FunctionVarTypes.Size2)) && (signedLeft)) return 0;
                    else break;

                // Greater-than comparison. Unlike the logical cases, the operand sizes are kept
                // because the integer encoding writes them.
                case '>': // Больше
                    int rightTypeVar98 = Type.Pop();
                    int rightFullType98 = FullType.Pop();
                    int rightSize98 = Size.Pop();
                    int leftTypeVar98 = Type.Pop();
                    int leftFullType98 = FullType.Pop();
                    int leftSize98 = Size.Pop();
                    signedRight = SignedFlag.Pop();
                    signedLeft = SignedFlag.Pop();

                    if (rightTypeVar98 != leftTypeVar98)
                    {
                        CompilerError.AddError(new CompilerError()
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

                    // Integer operands get four bytes: cCmpI when the left operand is signed,
                    // otherwise cCmpU, then oG, then the left size and the right size. Only the
                    // left operand's sign picks the command.
                    if (leftTypeVar98 == (int)FunctionVarTypes.TypeInt)
                    {
                        if (signedLeft) CopyToByteArray(ref buf, bufferOffset, (byte)VM_Commands.cCmpI);
                        else CopyToByteArray(ref buf, bufferOffset, (byte)VM_Commands.cCmpU);
                        bufferOffset++;
                        bytesUsed++;

                        CopyToByteArray(ref buf, bufferOffset, (byte)VM_Operators.oG);
                        bufferOffset++;
                        bytesUsed++;

                        // Each size is cast to one byte and written, left before right. For
                        // example, a left size of 4 and a right size of 2 append the bytes 4 and 2
                        // after the operator byte.
                        CopyToByteArray(ref buf, bufferOffset, (byte)leftSize98);
                        bufferOffset++;
                        bytesUsed++;

                        CopyToByteArray(ref buf, bufferOffset, (byte)rightSize98);
                        bufferOffset++;
                        bytesUsed++;
                    }
                    else
                    {
                        // Any non-integer type lands here, since both types are already equal.
                        // Float comparisons write only cCmpF and oG, without size bytes.
                        CopyToByteArray(ref buf, bufferOffset, (byte)VM_Commands.cCmpF);
                        bufferOffset++;
                        bytesUsed++;

                        CopyToByteArray(ref buf, bufferOffset, (byte)VM_Operators.oG);
                        bufferOffset++;
                        bytesUsed++;
                        // Clearing the flag exempts float comparisons from the signedness check
                        // after the switch.
                        SignedCheckFlag = false;
                        // A float comparison pushes Size4 with FullType NA and unsigned, then
                        // breaks. With the flag cleared, the method then returns 0.
                        push_stack(ref Size, ref Type, ref FullType, ref SignedFlag, FunctionVarTypes.Size4, FunctionVarTypes.NA, false, false);
                        break;
                    }

                    // An integer comparison result is pushed as unsigned with the left operand's
                    // full type, regardless of the operands' signs.
                    push_stack(ref Size, ref Type, ref FullType, ref SignedFlag, FunctionVarTypes.Size4, (FunctionVarTypes)leftFullType98, false, false);
                    // SignedCheckFlag is still true on this path. A signed left and unsigned right
                    // with right FullType Size4 return 0 here with no message. The same operands
                    // with any other right FullType break to CheckSigned and return -1.
                    if ((SignedCheckFlag) && (rightFullType98 == (int)FunctionVarTypes.Size4) && (signedLeft)) return 0;
                    else break;

                // Less-than is identical to '>' except that the operator byte is oL.
                case '<': // Меньше
                    int rightTypeVar99 = Type.Pop();
                    int rightFullType99 = FullType.Pop();
                    int rightSize99 = Size.Pop();
                    int leftTypeVar99 = Type.Pop();
                    int leftFullType99 = FullType.Pop();
                    int leftSize99 = Size.Pop();
                    signedRight = SignedFlag.Pop();
                    signedLeft = SignedFlag.Pop();

                    if (rightTypeVar99 != leftTypeVar99)
                    {
                        CompilerError.AddError(new CompilerError()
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

                    if (leftTypeVar99 == (int)FunctionVarTypes.TypeInt)
                    {
                        if (signedLeft) CopyToByteArray(ref buf, bufferOffset, (byte)VM_Commands.cCmpI);
                        else CopyToByteArray(ref buf, bufferOffset, (byte)VM_Commands.cCmpU);
                        bufferOffset++;
                        bytesUsed++;

                        CopyToByteArray(ref buf, bufferOffset, (byte)VM_Operators.oL);
                        bufferOffset++;
                        bytesUsed++;

                        CopyToByteArray(ref buf, bufferOffset, (byte)leftSize99);
                        bufferOffset++;
                        bytesUsed++;

                        CopyToByteArray(ref buf, bufferOffset, (byte)rightSize99);
                        bufferOffset++;
                        bytesUsed++;
                    }
                    else
                    {
                        CopyToByteArray(ref buf, bufferOffset, (byte)VM_Commands.cCmpF);
                        bufferOffset++;
                        bytesUsed++;

                        CopyToByteArray(ref buf, bufferOffset, (byte)VM_Operators.oL);
                        bufferOffset++;
                        bytesUsed++;

                        SignedCheckFlag = false;
                        push_stack(ref Size, ref Type, ref FullType, ref SignedFlag, FunctionVarTypes.Size4, FunctionVarTypes.NA, false, false);
                        break;
                    }

                    push_stack(ref Size, ref Type, ref FullType, ref SignedFlag, FunctionVarTypes.Size4, (FunctionVarTypes)leftFullType99, false, false);
                    if ((SignedCheckFlag) && (rightFullType99 == (int)FunctionVarTypes.Size4) && (signedLeft)) return 0;
                    else break;

                // Built exactly like the comparisons, using the compare commands with oSl as the
                // operator byte. A shift is therefore encoded as a cCmpI, cCmpU or cCmpF
                // instruction.
                case '~': // Лев двигать
                    int rightTypeVar97 = Type.Pop();
                    int rightFullType97 = FullType.Pop();
                    int rightSize97 = Size.Pop();
                    int leftTypeVar97 = Type.Pop();
                    int leftFullType97 = FullType.Pop();
                    int leftSize97 = Size.Pop();
                    signedRight = SignedFlag.Pop();
                    signedLeft = SignedFlag.Pop();

                    if (rightTypeVar97 != leftTypeVar97)
                    {
                        CompilerError.AddError(new CompilerError()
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

                    if (leftTypeVar97 == (int)FunctionVarTypes.TypeInt)
                    {
                        if (signedLeft) CopyToByteArray(ref buf, bufferOffset, (byte)VM_Commands.cCmpI);
                        else CopyToByteArray(ref buf, bufferOffset, (byte)VM_Commands.cCmpU);
                        bufferOffset++;
                        bytesUsed++;

                        CopyToByteArray(ref buf, bufferOffset, (byte)VM_Operators.oSl);
                        bufferOffset++;
                        bytesUsed++;

                        CopyToByteArray(ref buf, bufferOffset, (byte)leftSize97);
                        bufferOffset++;
                        bytesUsed++;

                        CopyToByteArray(ref buf, bufferOffset, (byte)rightSize97);
                        bufferOffset++;
                        bytesUsed++;
                    }
                    else
                    {
                        CopyToByteArray(ref buf, bufferOffset, (byte)VM_Commands.cCmpF);
                        bufferOffset++;
                        bytesUsed++;

                        CopyToByteArray(ref buf, bufferOffset, (byte)VM_Operators.oSl);
                        bufferOffset++;
                        bytesUsed++;

                        SignedCheckFlag = false;
                        push_stack(ref Size, ref Type, ref FullType, ref SignedFlag, FunctionVarTypes.Size4, FunctionVarTypes.NA, false, false);
                        break;
                    }

                    // The last argument tests for float, which is always false on this
                    // integer-only path.
                    push_stack(ref Size, ref Type, ref FullType, ref SignedFlag, FunctionVarTypes.Size4, (FunctionVarTypes)leftFullType97, false, (leftTypeVar97 == (int)FunctionVarTypes.TypeFloat));
                    if ((SignedCheckFlag) && (rightFullType97 == (int)FunctionVarTypes.Size4) && (signedLeft)) return 0;
                    else break;

                // Equality is built like '>' and '<', with oE as the operator byte.
                case '=': // Равно
                    int rightTypeVar100 = Type.Pop();
                    int rightFullType100 = FullType.Pop();
                    int rightSize100 = Size.Pop();
                    int leftTypeVar100 = Type.Pop();
                    int leftFullType100 = FullType.Pop();
                    int leftSize100 = Size.Pop();
                    signedRight = SignedFlag.Pop();
                    signedLeft = SignedFlag.Pop();

                    if (rightTypeVar100 != leftTypeVar100)
                    {
                        CompilerError.AddError(new CompilerError()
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

                    // This tests the right operand's type where the other comparisons test the
                    // left; after the equality check above, both give the same answer.
                    if (rightTypeVar100 == (int)FunctionVarTypes.TypeInt)
                    {
                        if (signedLeft) CopyToByteArray(ref buf, bufferOffset, (byte)VM_Commands.cCmpI);
                        else CopyToByteArray(ref buf, bufferOffset, (byte)VM_Commands.cCmpU);
                        bufferOffset++;
                        bytesUsed++;

                        CopyToByteArray(ref buf, bufferOffset, (byte)VM_Operators.oE);
                        bufferOffset++;
                        bytesUsed++;

                        CopyToByteArray(ref buf, bufferOffset, (byte)leftSize100);
                        bufferOffset++;
                        bytesUsed++;

                        CopyToByteArray(ref buf, bufferOffset, (byte)rightSize100);
                        bufferOffset++;
                        bytesUsed++;
                    }
                    else
                    {
                        CopyToByteArray(ref buf, bufferOffset, (byte)VM_Commands.cCmpF);
                        bufferOffset++;
                        bytesUsed++;

                        CopyToByteArray(ref buf, bufferOffset, (byte)VM_Operators.oE);
                        bufferOffset++;
                        bytesUsed++;

                        SignedCheckFlag = false;
                        push_stack(ref Size, ref Type, ref FullType, ref SignedFlag, FunctionVarTypes.Size4, FunctionVarTypes.NA, false, false);
                        break;
                    }

                    // As in '~', the float test in the last argument is always false here.
                    push_stack(ref Size, ref Type, ref FullType, ref SignedFlag, FunctionVarTypes.Size4, (FunctionVarTypes)leftFullType100, false, (rightTypeVar100 == (int)FunctionVarTypes.TypeFloat));
                    if ((SignedCheckFlag) && (rightFullType100 == (int)FunctionVarTypes.Size4) && (signedLeft)) return 0;
                    else break;

                // Addition uses the same command choice as the comparisons: four bytes for
                // integers and two for floats, with oAdd. The operator byte decides the operation;
                // the command byte only selects signed, unsigned or float handling.
                case '+': // Сумма
                    int rightTypeVar = Type.Pop();
                    int rightFullType = FullType.Pop();
                    int rightSize = Size.Pop();
                    int leftTypeVar = Type.Pop();
                    int leftFullType = FullType.Pop();
                    int leftSize = Size.Pop();
                    signedRight = SignedFlag.Pop();
                    signedLeft = SignedFlag.Pop();

                    if (rightTypeVar != leftTypeVar)
                    {
                        CompilerError.AddError(new CompilerError()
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

                    // For integers, only the left operand's sign chooses between cCmpI and cCmpU,
                    // as in the comparisons.
                    if (leftTypeVar == (int)FunctionVarTypes.TypeInt)
                    {
                        if (signedLeft) CopyToByteArray(ref buf, bufferOffset, (byte)VM_Commands.cCmpI);
                        else CopyToByteArray(ref buf, bufferOffset, (byte)VM_Commands.cCmpU);
                        bufferOffset++;
                        bytesUsed++;

                        CopyToByteArray(ref buf, bufferOffset, (byte)VM_Operators.oAdd);
                        bufferOffset++;
                        bytesUsed++;

                        CopyToByteArray(ref buf, bufferOffset, (byte)leftSize);
                        bufferOffset++;
                        bytesUsed++;

                        CopyToByteArray(ref buf, bufferOffset, (byte)rightSize);
                        bufferOffset++;
                        bytesUsed++;
                    }
                    else
                    {
                        // Unlike the comparisons, this float branch does not break, so it
                        // continues to the shared push below.
                        CopyToByteArray(ref buf, bufferOffset, (byte)VM_Commands.cCmpF);
                        bufferOffset++;
                        bytesUsed++;

                        CopyToByteArray(ref buf, bufferOffset, (byte)VM_Operators.oAdd);
                        bufferOffset++;
                        bytesUsed++;
                        SignedCheckFlag = false;
                    }

                    // The result keeps the left operand's full type and sign, and its last flag is
                    // true for float operands. For floats this is the only push.
                    push_stack(ref Size, ref Type, ref FullType, ref SignedFlag, FunctionVarTypes.Size4, (FunctionVarTypes)leftFullType, signedLeft, (leftTypeVar == (int)FunctionVarTypes.TypeFloat));
                    // For floats, SignedCheckFlag is false, so this breaks and the method returns
                    // 0. For integers it is the same shortcut as in the comparisons.
                    if ((SignedCheckFlag) && (rightFullType == (int)FunctionVarTypes.Size4) && (signedLeft)) return 0;
                    else break;

                // Subtraction is the same as '+' with oSub as the operator byte.
                case '-': // Разница
                    int rightTypeVar2 = Type.Pop();
                    int rightFullType2 = FullType.Pop();
                    int rightSize2 = Size.Pop();
                    int leftTypeVar2 = Type.Pop();
                    int leftFullType2 = FullType.Pop();
                    int leftSize2 = Size.Pop();
                    signedRight = SignedFlag.Pop();
                    signedLeft = SignedFlag.Pop();

                    if (rightTypeVar2 != leftTypeVar2)
                    {
                        CompilerError.AddError(new CompilerError()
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
                    // This type test uses the left operand, which equals the right operand after
                    // the mismatch check.
                    if (leftTypeVar2 == (int)FunctionVarTypes.TypeInt)
                    {
                        if (signedLeft) CopyToByteArray(ref buf, bufferOffset, (byte)VM_Commands.cCmpI);
                        else CopyToByteArray(ref buf, bufferOffset, (byte)VM_Commands.cCmpU);
                        bufferOffset++;
                        bytesUsed++;

                        CopyToByteArray(ref buf, bufferOffset, (byte)VM_Operators.oSub);
                        bufferOffset++;
                        bytesUsed++;

                        CopyToByteArray(ref buf, bufferOffset, (byte)leftSize2);
                        bufferOffset++;
                        bytesUsed++;

                        CopyToByteArray(ref buf, bufferOffset, (byte)rightSize2);
                        bufferOffset++;
                        bytesUsed++;
                    }
                    else
                    {
                        CopyToByteArray(ref buf, bufferOffset, (byte)VM_Commands.cCmpF);
                        bufferOffset++;
                        bytesUsed++;

                        CopyToByteArray(ref buf, bufferOffset, (byte)VM_Operators.oSub);
                        bufferOffset++;
                        bytesUsed++;
                        SignedCheckFlag = false;
                    }

                    push_stack(ref Size, ref Type, ref FullType, ref SignedFlag, FunctionVarTypes.Size4, (FunctionVarTypes)leftFullType2, signedLeft, (leftTypeVar2 == (int)FunctionVarTypes.TypeFloat));
                    if ((SignedCheckFlag) && (rightFullType2 == (int)FunctionVarTypes.Size4) && (signedLeft)) return 0;
                    else break;

                // Remainder is the same as '+' with oMod, except that its float branch does not
                // clear SignedCheckFlag.
                case '%': // Остаток
                    int rightTypeVar5 = Type.Pop();
                    int rightFullType5 = FullType.Pop();
                    int rightSize5 = Size.Pop();
                    int leftTypeVar5 = Type.Pop();
                    int leftFullType5 = FullType.Pop();
                    int leftSize5 = Size.Pop();
                    signedRight = SignedFlag.Pop();
                    signedLeft = SignedFlag.Pop();


                    if (rightTypeVar5 != leftTypeVar5)
                    {
                        CompilerError.AddError(new CompilerError()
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

                    if (leftTypeVar5 == (int)FunctionVarTypes.TypeInt)
                    {
                        if (signedLeft) CopyToByteArray(ref buf, bufferOffset, (byte)VM_Commands.cCmpI);
                        else CopyToByteArray(ref buf, bufferOffset, (byte)VM_Commands.cCmpU);
                        bufferOffset++;
                        bytesUsed++;

                        CopyToByteArray(ref buf, bufferOffset, (byte)VM_Operators.oMod);
                        bufferOffset++;
                        bytesUsed++;

                        CopyToByteArray(ref buf, bufferOffset, (byte)leftSize5);
                        bufferOffset++;
                        bytesUsed++;

                        CopyToByteArray(ref buf, bufferOffset, (byte)rightSize5);
                        bufferOffset++;
                        bytesUsed++;
                    }
                    else
                    {
                        // Because SignedCheckFlag stays true, a float remainder still reaches
                        // CheckSigned after the switch. Differing SignedFlag entries therefore
                        // give -1 here, unlike float '+', '-', '*', '/' and '^'.
                        CopyToByteArray(ref buf, bufferOffset, (byte)VM_Commands.cCmpF);
                        bufferOffset++;
                        bytesUsed++;

                        CopyToByteArray(ref buf, bufferOffset, (byte)VM_Operators.oMod);
                        bufferOffset++;
                        bytesUsed++;
                    }

                    push_stack(ref Size, ref Type, ref FullType, ref SignedFlag, FunctionVarTypes.Size4, (FunctionVarTypes)leftFullType5, signedLeft, (leftTypeVar5 == (int)FunctionVarTypes.TypeFloat));
                    // For a float remainder this condition can still be true, returning 0 before
                    // CheckSigned when the right FullType is Size4 and the left is signed.
                    if ((SignedCheckFlag) && (rightFullType5 == (int)FunctionVarTypes.Size4) && (signedLeft)) return 0;
                    else break;

                // Multiplication is the same as '+' with oMul as the operator byte.
                case '*': // Умножить
                    int rightTypeVar7 = Type.Pop();
                    int rightFullType7 = FullType.Pop();
                    int rightSize7 = Size.Pop();
                    int leftTypeVar7 = Type.Pop();
                    int leftFullType7 = FullType.Pop();
                    int leftSize7 = Size.Pop();
                    signedRight = SignedFlag.Pop();
                    signedLeft = SignedFlag.Pop();

                    if (rightTypeVar7 != leftTypeVar7)
                    {
                        CompilerError.AddError(new CompilerError()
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

                    if (leftTypeVar7 == (int)FunctionVarTypes.TypeInt)
                    {
                        if (signedLeft) CopyToByteArray(ref buf, bufferOffset, (byte)VM_Commands.cCmpI);
                        else CopyToByteArray(ref buf, bufferOffset, (byte)VM_Commands.cCmpU);
                        bufferOffset++;
                        bytesUsed++;

                        CopyToByteArray(ref buf, bufferOffset, (byte)VM_Operators.oMul);
                        bufferOffset++;
                        bytesUsed++;

                        CopyToByteArray(ref buf, bufferOffset, (byte)leftSize7);
                        bufferOffset++;
                        bytesUsed++;

                        CopyToByteArray(ref buf, bufferOffset, (byte)rightSize7);
                        bufferOffset++;
                        bytesUsed++;
                    }
                    else
                    {
                        CopyToByteArray(ref buf, bufferOffset, (byte)VM_Commands.cCmpF);
                        bufferOffset++;
                        bytesUsed++;

                        CopyToByteArray(ref buf, bufferOffset, (byte)VM_Operators.oMul);
                        bufferOffset++;
                        bytesUsed++;
                        SignedCheckFlag = false;
                    }

                    // The float test reads the right operand's type, which equals the left's after
                    // the check above.
                    push_stack(ref Size, ref Type, ref FullType, ref SignedFlag, FunctionVarTypes.Size4, (FunctionVarTypes)leftFullType7, signedLeft, (rightTypeVar7 == (int)FunctionVarTypes.TypeFloat));
                    if ((SignedCheckFlag) && (rightFullType7 == (int)FunctionVarTypes.Size4) && (signedLeft)) return 0;
                    else break;

                // Division is the same as '*' with oDiv as the operator byte.
                case '/': // Поделить
                    int rightTypeVar8 = Type.Pop();
                    int rightFullType8 = FullType.Pop();
                    int rightSize8 = Size.Pop();
                    int leftTypeVar8 = Type.Pop();
                    int leftFullType8 = FullType.Pop();
                    int leftSize8 = Size.Pop();
                    signedRight = SignedFlag.Pop();
                    signedLeft = SignedFlag.Pop();


                    if (rightTypeVar8 != leftTypeVar8)
                    {
                        CompilerError.AddError(new CompilerError()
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

                    if (leftTypeVar8 == (int)FunctionVarTypes.TypeInt)
                    {
                        if (signedLeft) CopyToByteArray(ref buf, bufferOffset, (byte)VM_Commands.cCmpI);
                        else CopyToByteArray(ref buf, bufferOffset, (byte)VM_Commands.cCmpU);
                        bufferOffset++;
                        bytesUsed++;

                        CopyToByteArray(ref buf, bufferOffset, (byte)VM_Operators.oDiv);
                        bufferOffset++;
                        bytesUsed++;

                        CopyToByteArray(ref buf, bufferOffset, (byte)leftSize8);
                        bufferOffset++;
                        bytesUsed++;

                        CopyToByteArray(ref buf, bufferOffset, (byte)rightSize8);
                        bufferOffset++;
                        bytesUsed++;
                    }
                    else
                    {
                        CopyToByteArray(ref buf, bufferOffset, (byte)VM_Commands.cCmpF);
                        bufferOffset++;
                        bytesUsed++;

                        CopyToByteArray(ref buf, bufferOffset, (byte)VM_Operators.oDiv);
                        bufferOffset++;
                        bytesUsed++;
                        SignedCheckFlag = false;
                    }
                    push_stack(ref Size, ref Type, ref FullType, ref SignedFlag, FunctionVarTypes.Size4, (FunctionVarTypes)leftFullType8, signedLeft, (rightTypeVar8 == (int)FunctionVarTypes.TypeFloat));
                    if ((SignedCheckFlag) && (rightFullType8 == (int)FunctionVarTypes.Size4) && (signedLeft)) return 0;
                    else break;

                // Power is the same as '+' with oPow as the operator byte.
                case '^': // Возвести в степень
                    int rightTypeVar9 = Type.Pop();
                    int rightFullType9 = FullType.Pop();
                    int rightSize9 = Size.Pop();
                    int leftTypeVar9 = Type.Pop();
                    int leftFullType9 = FullType.Pop();
                    int leftSize9 = Size.Pop();
                    signedRight = SignedFlag.Pop();
                    signedLeft = SignedFlag.Pop();

                    if (rightTypeVar9 != leftTypeVar9)
                    {
                        CompilerError.AddError(new CompilerError()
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

                    if (leftTypeVar9 == (int)FunctionVarTypes.TypeInt)
                    {
                        if (signedLeft) CopyToByteArray(ref buf, bufferOffset, (byte)VM_Commands.cCmpI);
                        else CopyToByteArray(ref buf, bufferOffset, (byte)VM_Commands.cCmpU);
                        bufferOffset++;
                        bytesUsed++;

                        CopyToByteArray(ref buf, bufferOffset, (byte)VM_Operators.oPow);
                        bufferOffset++;
                        bytesUsed++;

                        CopyToByteArray(ref buf, bufferOffset, (byte)leftSize9);
                        bufferOffset++;
                        bytesUsed++;

                        CopyToByteArray(ref buf, bufferOffset, (byte)rightSize9);
                        bufferOffset++;
                        bytesUsed++;
                    }
                    else
                    {
                        CopyToByteArray(ref buf, bufferOffset, (byte)VM_Commands.cCmpF);
                        bufferOffset++;
                        bytesUsed++;

                        CopyToByteArray(ref buf, bufferOffset, (byte)VM_Operators.oPow);
                        bufferOffset++;
                        bytesUsed++;
                        SignedCheckFlag = false;
                    }
                    push_stack(ref Size, ref Type, ref FullType, ref SignedFlag, FunctionVarTypes.Size4, (FunctionVarTypes)leftFullType9, signedLeft, (leftTypeVar9 == (int)FunctionVarTypes.TypeFloat));
                    if ((SignedCheckFlag) && (rightFullType9 == (int)FunctionVarTypes.Size4) && (signedLeft)) return 0;
                    else break;

                // Unary inversion pops one entry from each stack, so it needs only one operand on
                // them.
                case '!': // Отрицание
                    int rightTypeVar12 = Type.Pop();
                    int rightFullType12 = FullType.Pop();
                    // The size is not encoded, but it must still be popped to keep the stacks
                    // aligned.
                    Size.Pop();
                    signedRight = SignedFlag.Pop();

                    // Only integers are accepted. Any other type records an error and returns -1,
                    // with the operand already popped.
                    if (rightTypeVar12 == (int)FunctionVarTypes.TypeInt)
                    {
                        // Two bytes are written: cNot, then oNo.
                        CopyToByteArray(ref buf, bufferOffset, (byte)VM_Commands.cNot);
                        bufferOffset++;
                        bytesUsed++;

                        CopyToByteArray(ref buf, bufferOffset, (byte)VM_Operators.oNo);
                        bufferOffset++;
                        bytesUsed++;

                        // The result keeps the operand's full type and sign, with size Size4.
                        push_stack(ref Size, ref Type, ref FullType, ref SignedFlag, FunctionVarTypes.Size4, (FunctionVarTypes)rightFullType12, signedRight, false);
                    }
                    else
                    {
                        CompilerError.AddError(new CompilerError()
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
                    // Returns directly, so a single operand never goes through the signedness
                    // comparison.
                    return 0;
                // An unrecognised first character returns -1 before any pop or write, so the
                // stacks and the buffer are left untouched.
                default:
                    return -1;
            }

            // This is reached only through a break. A false flag here means a float case cleared
            // it, and the method returns 0.
            if (SignedCheckFlag)
            {
                // With Error severity, CheckSigned fails on differing signs, turning the call into
                // -1 even though the instruction bytes and the result entry were already written.
                if (CheckSigned(signedRight, signedLeft, line, FilePath, errorSeverity))
                    return 0;
                else
                    return -1;
            }
            else
                return 0;
        }

        /// <summary>
        /// Returns true when both flags match. On a mismatch it records a message, and whether it
        /// returns true or false depends on the severity passed. Add_LogicalOperation always passes
        /// Error.
        /// </summary>
        private bool CheckSigned(bool signedRight, bool signedLeft, int line, string FilePath, CompilerError.ErrorSeverity errorSeverity = CompilerError.ErrorSeverity.Error)
        {
            if (signedRight != signedLeft)
            {
                // With Warning, the mismatch is recorded at warning severity and the check still
                // passes, so mixed signs are let through with a note.
                if(errorSeverity == CompilerError.ErrorSeverity.Warning)
                {
                    CompilerError.AddError(new CompilerError()
                    {
                        Location = CompilerError.ErrorLocation.Logic,
                        Type = CompilerError.ErrorType.CompilerError,
                        Severity = errorSeverity,
                        Line = line,
                        FilePath = FilePath,
                        Message = "Использование знакового и беззнакового типов переменных в одном выражении."
                    });
                    return true;
                }
                // Any severity other than Warning records the message as Error, whatever value was
                // passed, and the check fails.
                CompilerError.AddError(new CompilerError()
                {
                    Location = CompilerError.ErrorLocation.Logic,
                    Type = CompilerError.ErrorType.CompilerError,
                    Severity = CompilerError.ErrorSeverity.Error,
                    Line = line,
                    FilePath = FilePath,
                    Message = "Использование знакового и беззнакового типов переменных в одном выражении."
                });
                return false;
            }
            else
                return true;
        }
    }
}
