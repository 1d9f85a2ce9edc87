/*
 * Turns compiler operand text into addresses and encoded operands for the target memory map, and
 * emits the bytecode for while loops. Global addresses are computed from the processor's
 * main-memory base plus per-type region sizes taken from the project, and static and dynamic
 * locals sit in areas placed after the globals. ParsePartTo5Byte relies on the address helpers and
 * the local-index helpers to produce a 5-byte operand; non-local constants are appended to the
 * shared ConstantsMemory pool as a side effect. CompileLoop pairs each "while(...){" with its
 * closing "}" through StartLoopStack and JNELoopStack, so the two must be compiled in source
 * order. GetSizeByType and push_stack keep four parallel stacks describing an expression's operand
 * sizes, kinds and signedness.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO.Ports;
using System.Linq;
using System.Globalization;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using System.Text.RegularExpressions;
using Calbedor.Net.Classes;

namespace Calbedor.Net.Classes.Compilers {
    public partial class Compiler {

        /// <summary>
        /// Lays out the typed global regions back to back from Global_array_start: internal char,
        /// uchar, short, ushort, int, uint, long, ulong, float and double, then the external ones
        /// in the same order. Each region's start is the previous start plus that region's count
        /// times its element size. For example, with RAMCharCount 3 and RAMUCharCount 5,
        /// InternalShortArray is start+8, and short index 2 resolves to start+12. Types with no
        /// matching case return 0.
        /// </summary>
        public static uint GetGlobalVariableAddress(byte varType, int varIndex) {
            uint Global_array_start = MainMemoryAddress[SettingsReader.Settings.Processor_Type]+ GlobalVariablesOffset+GlobalJunkSize;

            uint InternalCharArray = Global_array_start;
            uint InternalUCharArray = InternalCharArray + (uint)Program.MainForm.ProjectHandler.RAMCharCount;
            uint InternalShortArray = InternalUCharArray + (uint)Program.MainForm.ProjectHandler.RAMUCharCount;
            uint InternalUShortArray = InternalShortArray + (uint)(2 * Program.MainForm.ProjectHandler.RAMShortCount);
            uint InternalIntArray = InternalUShortArray + (uint)(2 * Program.MainForm.ProjectHandler.RAMUShortCount);
            uint InternalUIntArray = InternalIntArray + (uint)(4 * Program.MainForm.ProjectHandler.RAMIntCount);
            // Long and ulong regions are sized at 4 bytes per element here, the same as int.
            uint InternalLongArray = InternalUIntArray + (uint)(4 * Program.MainForm.ProjectHandler.RAMUIntCount);
            uint InternalULongArray = InternalLongArray + (uint)(4 * Program.MainForm.ProjectHandler.RAMLongCount);
            uint InternalFloatArray = InternalULongArray + (uint)(4 * Program.MainForm.ProjectHandler.RAMULongCount);
            uint InternalDoubleArray = InternalFloatArray + (uint)(4 * Program.MainForm.ProjectHandler.RAMFloatCount);

            uint ExternalCharArray = InternalDoubleArray + (uint)(8 * Program.MainForm.ProjectHandler.RAMDoubleCount);
            uint ExternalUCharArray = ExternalCharArray + (uint)Program.MainForm.ProjectHandler.FRAMCharCount;
            uint ExternalShortArray = ExternalUCharArray + (uint)Program.MainForm.ProjectHandler.FRAMUCharCount;
            uint ExternalUShortArray = ExternalShortArray + (uint)(2 * Program.MainForm.ProjectHandler.FRAMShortCount);
            uint ExternalIntArray = ExternalUShortArray + (uint)(2 * Program.MainForm.ProjectHandler.FRAMUShortCount);
            uint ExternalUIntArray = ExternalIntArray + (uint)(4 * Program.MainForm.ProjectHandler.FRAMIntCount);
            uint ExternalLongArray = ExternalUIntArray + (uint)(4 * Program.MainForm.ProjectHandler.FRAMUIntCount);
            uint ExternalULongArray = ExternalLongArray + (uint)(4 * Program.MainForm.ProjectHandler.FRAMLongCount);
            uint ExternalFloatArray = ExternalULongArray + (uint)(4 * Program.MainForm.ProjectHandler.FRAMULongCount);
            uint ExternalDoubleArray = ExternalFloatArray + (uint)(4 * Program.MainForm.ProjectHandler.FRAMFloatCount);

            uint res = 0;

            // The address is the chosen region's start plus varIndex times the element size, with
            // no check that varIndex is within the region's count.
            switch (varType) {
                case (byte)FunctionVarTypes.Int:
                    // Plain Int globals live in the GlobalJunkSize area just before the typed
                    // regions, at 4 bytes each.
                    res = Global_array_start - GlobalJunkSize + (uint)(4 * varIndex);
                    break;
                case (byte)FunctionVarTypes.Float:
                    // Float globals are addressed in a separate area based at
                    // RegsBitBandingAddress, not in main memory.
                    res = RegsBitBandingAddress + (uint)(4 * varIndex);
                    break;
                case (byte)FunctionVarTypes.CharMemPart:
                    res = InternalCharArray + (uint)varIndex;
                    break;
                case (byte)FunctionVarTypes.UCharMemPart:
                    res = InternalUCharArray + (uint)varIndex;
                    break;
                case (byte)FunctionVarTypes.ShortMemPart:
                    res = InternalShortArray + (uint)(2 * varIndex);
                    break;
                case (byte)FunctionVarTypes.UShortMemPart:
                    res = InternalUShortArray + (uint)(2 * varIndex);
                    break;
                case (byte)FunctionVarTypes.IntMemPart:
                    res = InternalIntArray + (uint)(4 * varIndex);
                    break;
                case (byte)FunctionVarTypes.UIntMemPart:
                    res = InternalUIntArray + (uint)(4 * varIndex);
                    break;
                case (byte)FunctionVarTypes.LongMemPart:
                    res = InternalLongArray + (uint)(4 * varIndex);
                    break;
                case (byte)FunctionVarTypes.ULongMemPart:
                    res = InternalULongArray + (uint)(4 * varIndex);
                    break;
                case (byte)FunctionVarTypes.FloatMemPart:
                    res = InternalFloatArray + (uint)(4 * varIndex);
                    break;
                case (byte)FunctionVarTypes.DoubleMemPart:
                    res = InternalDoubleArray + (uint)(8 * varIndex);
                    break;
                case (byte)FunctionVarTypes.ECharMemPart:
                    res = ExternalCharArray + (uint)varIndex;
                    break;
                case (byte)FunctionVarTypes.EUCharMemPart:
                    res = ExternalUCharArray + (uint)varIndex;
                    break;
                case (byte)FunctionVarTypes.EShortMemPart:
                    res = ExternalShortArray + (uint)(2 * varIndex);
                    break;
                case (byte)FunctionVarTypes.EUShortMemPart:
                    res = ExternalUShortArray + (uint)(2 * varIndex);
                    break;
                case (byte)FunctionVarTypes.EIntMemPart:
                    res = ExternalIntArray + (uint)(4 * varIndex);
                    break;
                case (byte)FunctionVarTypes.EUIntMemPart:
                    res = ExternalUIntArray + (uint)(4 * varIndex);
                    break;
                case (byte)FunctionVarTypes.ELongMemPart:
                    res = ExternalLongArray + (uint)(4 * varIndex);
                    break;
                case (byte)FunctionVarTypes.EULongMemPart:
                    res = ExternalULongArray + (uint)(4 * varIndex);
                    break;
                case (byte)FunctionVarTypes.EFloatMemPart:
                    res = ExternalFloatArray + (uint)(4 * varIndex);
                    break;
                case (byte)FunctionVarTypes.EDoubleMemPart:
                    res = ExternalDoubleArray + (uint)(8 * varIndex);
                    break;
                default:
                    break;
            }
            return res;
        }

        /// <summary>
        /// Dynamic locals come after the junk area, all globals and the whole static area, offset
        /// by the frame's basePointer. Every slot is 4 bytes, so varIndex 3 with basePointer 16
        /// adds 16+12=28 bytes.
        /// </summary>
        static uint GetDynamicVariableAddress(int basePointer, int varIndex) {
            return MainMemoryAddress[SettingsReader.Settings.Processor_Type]+ GlobalVariablesOffset + GlobalJunkSize + GetGlobalVariablesSize() + StaticVariablesSize + (uint)basePointer + (uint)((varIndex) * 4);
        }

        /// <summary>
        /// Static locals start right after the globals, offset by staticPointer, with 4-byte slots.
        /// </summary>
        static uint GetStaticVariableAddress(int staticPointer, int varIndex) {
            return MainMemoryAddress[SettingsReader.Settings.Processor_Type]+ GlobalVariablesOffset + GlobalJunkSize+ GetGlobalVariablesSize() + (uint)staticPointer + (uint)((varIndex) * 4);
        }

        /// <summary>
        /// Constant offsets are relative to the pool in flash, which begins 4 bytes past
        /// HardFlashMemoryAddress for the current processor.
        /// </summary>
        public static uint GetConstantAddress(int constantArrayAddress) {
            return HardFlashMemoryAddress[SettingsReader.Settings.Processor_Type] + 4 + (uint)constantArrayAddress;
        }

        /// <summary>
        /// Counts the non-static variables listed before the one whose Index equals varIndex,
        /// giving its slot among dynamic locals. For variables [A dynamic, B static, C dynamic], C
        /// gets 1. If no Index matches, the total number of non-static variables is returned.
        /// </summary>
        static int GetVariableLocalDynamicIndex(Function function, int varIndex) {
            int dynIndex = 0;
            for (int i = 0; i < function.Variables.Count; i++) {
                if (function.Variables[i].Index == varIndex) {
                    return dynIndex;
                } else {
                    if (!function.Variables[i].Modifiers.HasFlag(FunctionVarModifiers.Static)) {
                        dynIndex++;
                    }
                }
            }
            return dynIndex;
        }

        /// <summary>
        /// Same scan as the dynamic version, but it counts only static variables, so in [A dynamic,
        /// B static, C static] C gets 1.
        /// </summary>
        static int GetVariableLocalStaticIndex(Function function, int varIndex) {
            int statIndex = 0;
            for (int i = 0; i < function.Variables.Count; i++) {
                if (function.Variables[i].Index == varIndex) {
                    return statIndex;
                } else {
                    if (function.Variables[i].Modifiers.HasFlag(FunctionVarModifiers.Static)) {
                        statIndex++;
                    }
                }
            }
            return statIndex;
        }

        /// <summary>
        /// Looks up the variable by its position in Variables to decide which counting scheme
        /// applies, then both helpers search by its Index field.
        /// </summary>
        static int GetVariableLocalIndex(Function function, int varIndex) {
            if (function.Variables[varIndex].Modifiers.HasFlag(FunctionVarModifiers.Static)) {
                return GetVariableLocalStaticIndex(function,varIndex);
            } else {
                return GetVariableLocalDynamicIndex(function,varIndex);
            }
        }
        
        /// <summary>
        /// Encodes one operand as 5 bytes: a tag byte followed by 4 payload bytes. Tag 1 is a local
        /// variable, tag 2 an argument, tag 3 a 4-byte address (globals and pooled constants), and
        /// tag 0 an inline constant or an empty operand. constrainFloat rejects operands that are
        /// not float-typed, and localConstant keeps numeric literals inline instead of pooling
        /// them. Parse errors, unknown tokens and out-of-range variable indexes surface as
        /// exceptions to the caller.
        /// </summary>
        public static byte[] ParsePartTo5Byte( string partString, Function function, bool localConstant = false,bool constrainFloat=false) {
            byte[] bytes = new byte[5];
            int addInd = 0;
            int sz = 0;
            if(Regex.IsMatch(partString, "^var\\d+?$")) {
                try {
                    int varIndex = Convert.ToInt32(partString.Substring(3));

                    // Under constrainFloat, a local must be declared Float.
                    if (constrainFloat && function.Variables[varIndex].Type != FunctionVarTypes.Float) {
                        throw new Exception("constrain type mismatch");
                    }
                    CopyToByteArray(ref bytes, addInd, (byte)1); addInd += 1; sz += 1;
                    // The local payload is a 2-byte static flag (1 static, 0 dynamic) followed by
                    // a 2-byte index within that class.
                    CopyToByteArray(ref bytes, addInd, (ushort)(function.Variables[varIndex].Modifiers.HasFlag(FunctionVarModifiers.Static) ? 1 : 0)); addInd += 2; sz += 2;
                    CopyToByteArray(ref bytes, addInd, (ushort)GetVariableLocalIndex(function,varIndex)); addInd += 2; sz += 2;
                }
                catch {
                    throw;
                }
            } else if(Regex.IsMatch(partString, "^arg\\d+?$")) {
                try {
                    int argIndex = Convert.ToInt32(partString.Substring(3));

                    CopyToByteArray(ref bytes, addInd, (byte)2); addInd += 1; sz += 1;
                    // The argument payload is the argument number itself as a 4-byte value, for
                    // example "arg2" gives 2.
                    CopyToByteArray(ref bytes, addInd, (uint)argIndex); addInd += 4; sz += 4;
                } catch {
                    throw;
                }
            } else if(Regex.IsMatch(partString, "^[i|r]\\d+?$")) {
                char varChar = partString[0];
                byte varType = 0;

                // For "i5" or "r5" the letter selects Int or Float, and the digits are the index
                // passed to GetGlobalVariableAddress.
                int varIndex = Convert.ToInt32(partString.Substring(1));

                switch (varChar) {
                    case 'i':
                        varType = (byte)FunctionVarTypes.Int;
                        break;
                    case 'r':
                        varType = (byte)FunctionVarTypes.Float;
                        break;
                    default:
                        throw new Exception("Global variable type mismatch");
                }
                if (constrainFloat && varType!=(byte)FunctionVarTypes.Int && varType!=(byte)FunctionVarTypes.Char && varType != (byte)FunctionVarTypes.Byte && varType != (byte)FunctionVarTypes.Short && varType != (byte)FunctionVarTypes.Float) {
                    throw new Exception("constrain type mismatch");
                }
                try {
                    CopyToByteArray(ref bytes, addInd, (byte)3); addInd += 1; sz += 1;
                    CopyToByteArray(ref bytes, addInd, GetGlobalVariableAddress(varType,varIndex)); addInd += 4; sz += 4;
                }
                catch {
                    throw;
                }
            } else {
                // The match is not anchored at the start, so any text ending in "global->" plus a
                // name and digits qualifies. The lazy groups split the trailing digits off as the
                // index, so "name12" yields type key "name" and index "12".
                var matches = Regex.Match(partString, "global->(\\w+?)(\\d+?)$");
                if (matches != null && matches.Success) {
                    string mType = matches.Groups[1].Value;
                    string mIndex = matches.Groups[2].Value;
                    byte varType;
                    // The type key must be present in typeDictionary, which maps it to a
                    // FunctionVarTypes byte used for the address lookup.
                    if (typeDictionary.ContainsKey(mType)) {
                        varType = typeDictionary[mType];
                    } else {
                        throw new Exception("Global variable type mismatch");
                    }
                    int varIndex;
                    if (!int.TryParse(mIndex, out varIndex)) {
                        throw new Exception("Global variable index parse error");
                    }
                    // Under constrainFloat, a typed global must be in the internal or external
                    // float region.
                    if (constrainFloat && varType != (byte)FunctionVarTypes.FloatMemPart && varType != (byte)FunctionVarTypes.EFloatMemPart) {
                        throw new Exception("constrain type mismatch");
                    }
                    try {
                        CopyToByteArray(ref bytes, addInd, (byte)3); addInd += 1; sz += 1;
                        CopyToByteArray(ref bytes, addInd, GetGlobalVariableAddress(varType, varIndex)); addInd += 4; sz += 4;
                    }
                    catch {
                        throw;
                    }
                } else if( int.TryParse(partString, out int constVal) || float.TryParse(partString, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out float _) ) {
                    if(int.TryParse(partString, out constVal)) {
                        if (constrainFloat) {
                            throw new Exception("constrain type mismatch");
                        }
                        // Inline constants put their 4 raw bytes right after tag 0.
                        if (localConstant) {
                            CopyToByteArray(ref bytes, addInd, (byte)0); addInd += 1;
                            CopyToByteArray(ref bytes, addInd, BitConverter.GetBytes(constVal), 4); addInd += 4;
                        } else {
                            CopyToByteArray(ref bytes, addInd, (byte)3); addInd += 1;
                            // The address is taken from the pool's current length before
                            // appending, so it points at the value added on the next line. For
                            // example, with 8 bytes already pooled, the operand gets flash
                            // base+4+8 and the constant fills pool bytes 8 to 11.
                            CopyToByteArray(ref bytes, addInd, (uint)GetConstantAddress(ConstantsMemory.Count)); addInd += 4;
                            ConstantsMemory.AddRange(BitConverter.GetBytes(constVal));
                        }
                    } else if(float.TryParse(partString, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out float constFltVal)) {
                        // The float path mirrors the int path, storing the float's 4 bytes inline
                        // or in the pool.
                        if (localConstant) {
                            CopyToByteArray(ref bytes, addInd, (byte)0); addInd += 1;
                            CopyToByteArray(ref bytes, addInd, BitConverter.GetBytes(constFltVal), 4); addInd += 4;
                        }
                        else {
                            CopyToByteArray(ref bytes, addInd, (byte)3); addInd += 1;
                            CopyToByteArray(ref bytes, addInd, (uint)GetConstantAddress(ConstantsMemory.Count)); addInd += 4;
                            ConstantsMemory.AddRange(BitConverter.GetBytes(constFltVal));
                        }
                    }
                } else if(string.IsNullOrWhiteSpace(partString)){
                    CopyToByteArray(ref bytes, addInd, (byte)0); addInd += 1; sz += 1;
                    addInd += 4;sz += 4;
                } else {
                    throw new Exception("Unknown token");
                }
            }
            return bytes;
        }

        /// <summary>
        /// Handles only "while(cond){" and a bare "}". It returns the number of bytes written at
        /// bufferOffset, or -1 when the text is neither form or the condition fails to compile.
        /// </summary>
        int CompileLoop(ref byte[] buf, int bufferOffset, string str,Function ParentFunction, int line = 0, string FilePath = "") {
            int retSz = 0;

            var m = Regex.Match(str, "while\\((.+?)\\)\\{");
            if (m.Success) {

                string s1 = m.Groups[1].Value;
                string s2 = "";
                // The loop start offset is pushed before anything is emitted, so the closing brace
                // can jump back to the opcode written below.
                StartLoopStack.Push(bufferOffset);

                // compare_flag is set while the condition is converted and compiled, and cleared
                // only after the condition compiles successfully.
                compare_flag = 1;
                int sz = ProcessStr(ref s1, ref s2);
                if (sz >= 0) {
                    // Writes opcode 185 first, then the condition produced by ProcessStr from the
                    // text inside the parentheses.
                    CopyToByteArray(ref buf, bufferOffset, (byte)185);bufferOffset++;retSz++;
                    sz = CompileNewStr(ref buf, bufferOffset, s2, ParentFunction,line,FilePath);
                    if (sz >= 0) {
                        retSz += sz;
                        bufferOffset += sz;
                        // Reserves 6 bytes after the condition and records their offset. The
                        // matching "}" fills them with the jump that leaves the loop.
                        JNELoopStack.Push(bufferOffset);
                        retSz += 6; bufferOffset += 6;
                        compare_flag = 0;
                    } else {
                        return -1;
                    }
                } else {
                    // When the condition cannot be processed, the start offset is popped again so
                    // the stacks stay paired for later loops.
                    StartLoopStack.Pop();
                    return -1;
                }
            }
            else if (str == "}") {
                // Pops the innermost open loop, so nested loops close last-opened first. A "}"
                // with no open loop makes Pop throw InvalidOperationException.
                int loopStart = StartLoopStack.Pop();
                // Emits a 6-byte back jump: opcode 188, byte 0, then the 4-byte loop start offset.
                CopyToByteArray(ref buf, bufferOffset, (byte)188); bufferOffset += 1; retSz += 1;
                CopyToByteArray(ref buf, bufferOffset, (byte)0); bufferOffset += 1; retSz += 1;
                CopyToByteArray(ref buf, bufferOffset, (uint)loopStart); bufferOffset += 4; retSz += 4;

                int tempBuffOffset = bufferOffset;
                int loopHead = JNELoopStack.Pop();
                // Fills the reserved slot with opcode 188, byte 2 and the offset just past the
                // back jump. For a loop opcode at 100 with a 10-byte condition, the slot is 111 to
                // 116; a "}" at 150 writes 150 to 155 and patches 111 to target 156. The patched
                // bytes are not added to retSz because the reservation already counted them.
                CopyToByteArray(ref buf, loopHead, (byte)188);
                CopyToByteArray(ref buf, loopHead + 1, (byte)2);
                CopyToByteArray(ref buf, loopHead + 2, (uint)tempBuffOffset);
            }
            else {
                return -1;
            }

            return retSz;
        }
        /// <summary>
        /// Gives the byte size of a scalar type: 1 for Void, Char, Byte and Size1; 2 for Short and
        /// Size2; 8 for Double; 4 for the rest listed. Any other type, including the memory-part
        /// types, gives 0.
        /// </summary>
        public int GetSizeByType(FunctionVarTypes type) {
            switch(type) {
                case FunctionVarTypes.Void:
                    return 1;
                case FunctionVarTypes.Int:
                    return 4;
                case FunctionVarTypes.Float:
                    return 4;
                case FunctionVarTypes.Char:
                    return 1;
                case FunctionVarTypes.Byte:
                    return 1;
                case FunctionVarTypes.Short:
                    return 2;
                case FunctionVarTypes.Register:
                    return 4;
                case FunctionVarTypes.Double:
                    return 8;
                case FunctionVarTypes.Size4:
                    return 4;
                case FunctionVarTypes.Size2:
                    return 2;
                case FunctionVarTypes.Size1:
                    return 1;
                case FunctionVarTypes.ConstInt:
                    return 4;
                case FunctionVarTypes.ConstFloat:
                    return 4;
                default:
                    return 0;
            }
        }
        /// <summary>
        /// Pushes one entry onto each of four parallel stacks: operand size, kind (1 float, 0 int),
        /// full type byte and signedness.
        /// </summary>
        private void push_stack(ref Stack<int> Size, ref Stack<int> Type, ref Stack<int> partFullTypes, ref Stack<bool> SignedFlag, FunctionVarTypes type, FunctionVarTypes Fulltype = FunctionVarTypes.NA, bool signed = false, bool force_float = false) {
            byte tempFullType;
            // When Fulltype is NA, the NA value itself is pushed as the full type; otherwise the
            // value of type is pushed.
            if(Fulltype == FunctionVarTypes.NA) {
                tempFullType = (byte)Fulltype;
            } else {
                tempFullType = (byte)type;
            }

            try {
                int currSize = GetSizeByType(type);
                Size.Push(currSize);
                partFullTypes.Push(tempFullType);

                // Float, ConstFloat and Double count as float, and force_float makes any other
                // type count as float as well, for example an Int being mixed into float
                // arithmetic.
                if (type == FunctionVarTypes.Float || type == FunctionVarTypes.ConstFloat || type == FunctionVarTypes.Double || force_float) {
                    Type.Push(1); //float type
                } else {
                    Type.Push(0); //int type
                }
                SignedFlag.Push(signed);
            } catch(Exception) {

            }
        }
    }
}
