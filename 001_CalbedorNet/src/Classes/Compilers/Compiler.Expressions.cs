/*
 * Supplies the compiler's shared type tables and size limits, turns one space-separated postfix
 * token string into emitted bytes, and writes values and fixed-layout headers into byte arrays.
 * CompileNewStr splits the string and sorts each token by its text form. It hands each token to
 * Add_VarToStack, Add_LogicalOperation or Add_BitLogicalOperation, and all of these share four
 * stacks, the output buffer and a running byte count passed by ref. In assignment mode the single
 * entry left on the stacks then goes to Add_Instruction_Assigment together with the target token.
 * The static fields are shared by every Compiler instance, while compare_flag, an instance field,
 * decides which of the two modes CompileNewStr runs in.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace Calbedor.Net.Classes.Compilers
{
    public partial class Compiler
    {
        /// <summary>
        /// Plain data holder of public byte, ushort and array fields with no behavior of its own.
        /// The arrays are created with fixed lengths (4, 4, 5, 5 and 33 elements), so code that
        /// fills them by index must stay within those lengths or assign a new array.
        /// </summary>
        public class System_Menu_t
        {
            public byte Controller_Mode;

            public byte Controller_Address;

            public byte Controller_Uart_Port;

            public byte Controller_ET_Port;

            public ushort Controller_TCP_TimeOut;

            /// <summary>
            /// Four elements are allocated up front; writing index 4 or higher throws
            /// IndexOutOfRangeException, and nothing here checks the length of an array assigned in
            /// its place.
            /// </summary>
            public byte[] Controller_IP = new byte[4];

            public byte[] Controller_Mask = new byte[4];

            /// <summary>
            /// Five elements, the same length as Controller_Uart_TimeOut below.
            /// </summary>
            public byte[] Controller_UartSpeed = new byte[5];

            public byte[] Controller_Uart_TimeOut = new byte[5];

            public byte ET_81Version;

            public byte et_04_REG_Count;

            public byte doz_pause_en;

            public byte Main_Period;

            public ushort exchange_st_addr;

            public byte interupts_en;

            public byte AUTO_NEGOTIATION_OFF;

            public byte Manual_Calc_ON;

            public byte ADC_ON;

            public ushort HendDozeAddres;

            public byte HendDozeCompNumber;

            public byte TimeOutInput;

            /// <summary>
            /// 33 elements of two bytes each, 66 bytes in total.
            /// </summary>
            public ushort[] Unused_Memory = new ushort[33];
        }

        /// <summary>
        /// One process-wide instance created when the Compiler type is initialized and shared by
        /// every Compiler; a change made through it is seen by all code that reads CSetting.
        /// </summary>
        public static System_Menu_t CSetting = new Compiler.System_Menu_t();

        /// <summary>
        /// Static, so one list is shared by all Compiler instances and its entries live as long as
        /// the process unless other code removes them.
        /// </summary>
        public static List<PollTable> pollTableList = new List<PollTable>();

        /// <summary>
        /// Public static and not readonly, so any code may reassign it at run time; 8192 is 2^13.
        /// </summary>
        public static int NUM_OF_REGISTERS = 8192;

        /// <summary>
        /// 65536 - 7 = 65529. These limits are plain static fields and can be reassigned; V3 and V4
        /// below share the value 262144 - 11 = 262133.
        /// </summary>
        public static int CALBEDOR_MAX_SIZE = 65536 - 7;

        /// <summary>
        /// 65536 - 9 = 65527, which still fits the ushort Size field of CalbedorStructure_V2.
        /// </summary>
        public static int CALBEDOR_MAX_SIZE_V2 = 65536 - 9;

        /// <summary>
        /// 32768 is 2^15.
        /// </summary>
        public static int ENVAR_MAX_SIZE = 32768;

        /// <summary>
        /// 262133 is larger than a ushort can hold, and CalbedorStructure_V3 stores Size as a
        /// four-byte uint.
        /// </summary>
        public static int CALBEDOR_MAX_SIZE_V3 = 262144 - 11;

        /// <summary>
        /// 65536 - 1 = 65535, the largest ushort value, so a size up to this limit fits the ushort
        /// Size_envar of CalbedorStructure_V3.
        /// </summary>
        public static int ENVAR_MAX_SIZE_V3 = 65536 - 1;

        public static int CALBEDOR_MAX_SIZE_V4 = 262144 - 11;

        /// <summary>
        /// 131071 is 2^17 - 1 and no longer fits a ushort; CalbedorStructure_V4 stores Size_envar
        /// as a four-byte uint.
        /// </summary>
        public static int ENVAR_MAX_SIZE_V4 = 131071;

        /// <summary>
        /// Allocated with ten slots, so valid indices run from 0 to 9 and anything outside throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static Compiler.DoserData[] doserData = new Compiler.DoserData[10];

        /// <summary>
        /// Maps each of the twenty type names to a signed flag, read entry by entry, e.g. "uint"
        /// gives false and "float" gives true. Keys are lowercase and the default comparer is
        /// case-sensitive, so "Int" is not found; the indexer then throws KeyNotFoundException,
        /// while TryGetValue returns false.
        /// </summary>
        public static Dictionary<string, bool> FunctionVarTypesSignedFlagDictionary = new Dictionary<string, bool>()
    {
      {
        "char",
        true
      },
      {
        "uchar",
        false
      },
      {
        "short",
        true
      },
      {
        "ushort",
        false
      },
      {
        "int",
        true
      },
      {
        "uint",
        false
      },
      {
        "long",
        true
      },
      {
        "ulong",
        false
      },
      {
        "float",
        true
      },
      {
        "double",
        false
      },
      {
        "fr_char",
        true
      },
      {
        "fr_uchar",
        false
      },
      {
        "fr_short",
        true
      },
      {
        "fr_ushort",
        false
      },
      {
        "fr_int",
        true
      },
      {
        "fr_uint",
        false
      },
      {
        "fr_long",
        true
      },
      {
        "fr_ulong",
        false
      },
      {
        "fr_float",
        true
      },
      {
        "fr_double",
        true
      }
    };
        /// <summary>
        /// Collapses the twenty names into coarser FunctionVarTypes categories, dropping
        /// signedness. long and ulong fall into Int together with int and uint, so "ulong" and
        /// "fr_ulong" both give FunctionVarTypes.Int; pair a lookup here with
        /// FunctionVarTypesSignedFlagDictionary when signedness matters.
        /// </summary>
        public static Dictionary<string, FunctionVarTypes> FunctionVarTypesDictionary = new Dictionary<string, FunctionVarTypes>()
    {
      {
        "char",
        FunctionVarTypes.Char
      },
      {
        "uchar",
        FunctionVarTypes.Char
      },
      {
        "short",
        FunctionVarTypes.Short
      },
      {
        "ushort",
        FunctionVarTypes.Short
      },
      {
        "int",
        FunctionVarTypes.Int
      },
      {
        "uint",
        FunctionVarTypes.Int
      },
      {
        "long",
        FunctionVarTypes.Int
      },
      {
        "ulong",
        FunctionVarTypes.Int
      },
      {
        "float",
        FunctionVarTypes.Float
      },
      {
        "double",
        FunctionVarTypes.Double
      },
      {
        "fr_char",
        FunctionVarTypes.Char
      },
      {
        "fr_uchar",
        FunctionVarTypes.Char
      },
      {
        "fr_short",
        FunctionVarTypes.Short
      },
      {
        "fr_ushort",
        FunctionVarTypes.Short
      },
      {
        "fr_int",
        FunctionVarTypes.Int
      },
      {
        "fr_uint",
        FunctionVarTypes.Int
      },
      {
        "fr_long",
        FunctionVarTypes.Int
      },
      {
        "fr_ulong",
        FunctionVarTypes.Int
      },
      {
        "fr_float",
        FunctionVarTypes.Float
      },
      {
        "fr_double",
        FunctionVarTypes.Double
      }
    };
        /// <summary>
        /// Gives each type name a one-byte code: plain names use 16 to 25 and fr_ names use 32 to
        /// 41. Each fr_ code is the plain code plus 16, e.g. int is 20 and fr_int is 36. typeSizes
        /// and typeFloatFlags are keyed by exactly these twenty codes, so any code obtained here
        /// can be looked up in both.
        /// </summary>
        public static Dictionary<string, byte> typeDictionary = new Dictionary<string, byte>()
    {
      {
        "char",
        (byte) 16
      },
      {
        "uchar",
        (byte) 17
      },
      {
        "short",
        (byte) 18
      },
      {
        "ushort",
        (byte) 19
      },
      {
        "int",
        (byte) 20
      },
      {
        "uint",
        (byte) 21
      },
      {
        "long",
        (byte) 22
      },
      {
        "ulong",
        (byte) 23
      },
      {
        "float",
        (byte) 24
      },
      {
        "double",
        (byte) 25
      },
      {
        "fr_char",
        (byte) 32
      },
      {
        "fr_uchar",
        (byte) 33
      },
      {
        "fr_short",
        (byte) 34
      },
      {
        "fr_ushort",
        (byte) 35
      },
      {
        "fr_int",
        (byte) 36
      },
      {
        "fr_uint",
        (byte) 37
      },
      {
        "fr_long",
        (byte) 38
      },
      {
        "fr_ulong",
        (byte) 39
      },
      {
        "fr_float",
        (byte) 40
      },
      {
        "fr_double",
        (byte) 41
      }
    };
        /// <summary>
        /// Byte width for each type code: 1 for the char kinds, 2 for the short kinds, 4 for the
        /// int, long and float kinds, and 8 for the double kinds. Traced: "fr_long" maps to 38 in
        /// typeDictionary, and 38 maps to 4 here, so long takes the same four bytes as int.
        /// </summary>
        public static Dictionary<byte, int> typeSizes = new Dictionary<byte, int>()
    {
      {
        (byte) 16,
        1
      },
      {
        (byte) 17,
        1
      },
      {
        (byte) 18,
        2
      },
      {
        (byte) 19,
        2
      },
      {
        (byte) 20,
        4
      },
      {
        (byte) 21,
        4
      },
      {
        (byte) 22,
        4
      },
      {
        (byte) 23,
        4
      },
      {
        (byte) 24,
        4
      },
      {
        (byte) 25,
        8
      },
      {
        (byte) 32,
        1
      },
      {
        (byte) 33,
        1
      },
      {
        (byte) 34,
        2
      },
      {
        (byte) 35,
        2
      },
      {
        (byte) 36,
        4
      },
      {
        (byte) 37,
        4
      },
      {
        (byte) 38,
        4
      },
      {
        (byte) 39,
        4
      },
      {
        (byte) 40,
        4
      },
      {
        (byte) 41,
        8
      }
    };
        /// <summary>
        /// 1 marks codes 24, 25, 40 and 41 (float, double, fr_float, fr_double), and 0 marks the
        /// other sixteen codes. This flag separates floating-point codes from integer codes of the
        /// same width, for instance 24 (float) from 20 (int), both four bytes in typeSizes.
        /// </summary>
        public static Dictionary<byte, int> typeFloatFlags = new Dictionary<byte, int>()
    {
      {
        (byte) 16,
        0
      },
      {
        (byte) 17,
        0
      },
      {
        (byte) 18,
        0
      },
      {
        (byte) 19,
        0
      },
      {
        (byte) 20,
        0
      },
      {
        (byte) 21,
        0
      },
      {
        (byte) 22,
        0
      },
      {
        (byte) 23,
        0
      },
      {
        (byte) 24,
        1
      },
      {
        (byte) 25,
        1
      },
      {
        (byte) 32,
        0
      },
      {
        (byte) 33,
        0
      },
      {
        (byte) 34,
        0
      },
      {
        (byte) 35,
        0
      },
      {
        (byte) 36,
        0
      },
      {
        (byte) 37,
        0
      },
      {
        (byte) 38,
        0
      },
      {
        (byte) 39,
        0
      },
      {
        (byte) 40,
        1
      },
      {
        (byte) 41,
        1
      }
    };

        /// <summary>
        /// Growable byte list shared by all instances; appended bytes stay until other code clears
        /// the list.
        /// </summary>
        public static List<byte> ConstantsMemory = new List<byte>();
        /// <summary>
        /// Two-level lookup: an outer string key selects an inner map from int to int, so a new
        /// outer key needs its inner dictionary created before any pair can be added under it.
        /// </summary>
        public static Dictionary<string, Dictionary<int, int>> filelineToAddress = new Dictionary<string, Dictionary<int, int>>();
        /// <summary>
        /// Two entries; MainMemoryAddress_ below repeats element 0.
        /// </summary>
        private static readonly uint[] MainMemoryAddress = new uint[2]
    {
      537067520U,
      268435456U
    };
        /// <summary>
        /// Two entries; HardFlashMemoryAddress_ below repeats element 0.
        /// </summary>
        private static readonly uint[] HardFlashMemoryAddress = new uint[2]
    {
      196608U,
      136839168U
    };
        /// <summary>
        /// Same value as MainMemoryAddress[0]; if one is changed the other must follow, or the
        /// array and scalar forms disagree.
        /// </summary>
        private static readonly uint MainMemoryAddress_ = 537067520U;
        /// <summary>
        /// Same value as HardFlashMemoryAddress[0]; keep the two in step.
        /// </summary>
        private static readonly uint HardFlashMemoryAddress_ = 196608U;
        /// <summary>
        /// Fixed values set once at type initialization; readonly stops later reassignment, and the
        /// numbers are used exactly as written.
        /// </summary>
        private static readonly uint GlobalVariablesOffset = 0U;
        private static readonly uint GlobalJunkSize = 256U;
        private static readonly uint StaticVariablesSize = 4096U;
        private static readonly uint BitBandingAddress = 570425344U;
        private static readonly uint RegsAddress = 537066496U;
        private static readonly uint RegsBitBandingAddress = 576684032U;

        /// <summary>
        /// Compiles one space-separated postfix token string into bytes at bufferOffset in buf and
        /// returns the number of bytes emitted, or -1 on failure. Each token is classified by its
        /// text and passed either to Add_VarToStack with a kind number from 0 to 9 or to one of the
        /// two operation helpers. In comparison mode the leftover entry must describe a 4-byte int;
        /// in assignment mode it goes with Temp[0] to Add_Instruction_Assigment. Several failures
        /// record a CompilerError with line and FilePath; the register limit, the missing '=' and a
        /// failed regs write return -1 without recording one.
        /// </summary>
        private int CompileNewStr(ref byte[] buf, int bufferOffset, string PolandStr, Function ParentFunction, int line = 0, string FilePath = "")
        {
            // Empty entries are dropped, so repeated spaces make no empty tokens; an empty or
            // all-space string gives an empty Temp, and in assignment mode Temp.Last() then throws
            // InvalidOperationException.
            string[] Temp = PolandStr.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string PolandPart = "";
            // B1 ends true only when the pre-scan sees register tokens (r followed by digits) and
            // single-character operators, with at least one register. Any other token sets it
            // false and ends the scan; B1 later decides whether operators go to
            // Add_BitLogicalOperation or Add_LogicalOperation.
            bool B1 = false;

            for (int I = 0; I < Temp.Length; I++)
            {
                PolandPart = Temp[I].ToLower();
                // Tokens are lowercased first, so R12 and r12 are treated alike; the lazy \d+?
                // still has to reach the $ anchor, so the whole digit run is taken.
                if (Regex.IsMatch(PolandPart, @"^[r]\d+?$"))
                {
                    // Trim('r') strips the r and leaves the digits. For example, r9000 gives 9000
                    // > 8096, and the method returns -1 at once, before any byte is written and
                    // with no CompilerError, while r8096 passes. A digit run too long for int
                    // makes int.Parse throw OverflowException.
                    if (int.Parse(PolandPart.Trim('r')) > 8096)
                    {
                        return -1;
                    }

                    B1 = true;
                    continue;
                }

                // A token that is neither a register nor a single-character operator stops the
                // pre-scan with B1 false, so one variable or literal anywhere sends the whole
                // expression down the ordinary logical path.
                if (PolandPart.Length != 1 || !is_operation_v2(PolandPart[0]))
                {
                    B1 = false;
                    break;
                }
            }

            // Created empty for each call and passed by ref to every helper, so entries pushed
            // while handling one token are still there when the next token is handled; after the
            // loop, stack2 must hold exactly one entry.
            Stack<int> stack1 = new Stack<int>();
            Stack<int> stack2 = new Stack<int>();
            Stack<int> stack3 = new Stack<int>();
            Stack<bool> boolStack1 = new Stack<bool>();

            // Byte counter: the helpers add to it through ref, the regs branch increments it by
            // hand, and it is the success return value.
            int num1 = 0;

            // A nonzero compare_flag compiles every token as a condition with no target. Zero
            // compiles an assignment whose first token is the target and whose last token is '='.
            if ((int)compare_flag != 0)
            {
                // Every token is compiled here because a condition has no target or '=' to skip.
                // The tests run in a fixed order and the first form that matches wins: bare var,
                // arg and register names come first, then global forms, numbers, indexed names,
                // reference blocks, struct members, casts and operators.
                for (int I = 0; I < Temp.Length; I++)
                {
                    PolandPart = Temp[I].ToLower();
                    if (Regex.IsMatch(PolandPart, @"^var\d+?$"))
                    {
                        // Kind 1: a bare var followed by digits, such as var3.
                        if (this.Add_VarToStack(ref stack1,
                                                ref stack2,
                                                ref stack3,
                                                ref boolStack1,
                                                ref buf,
                                                ref num1,
                                                ref bufferOffset,
                                                ref PolandPart,
                                                ref ParentFunction,
                                                line,
                                                FilePath,
                                                1) != 0)
                        {
                            return -1;
                        }
                    }
                    else if (Regex.IsMatch(PolandPart, @"^arg\d+?$"))
                    {
                        // Kind 2: a bare arg followed by digits, such as arg0; struct members
                        // rewritten to ARGn further down also reach this branch once lowercased.
                        if (this.Add_VarToStack(ref stack1,
                                                ref stack2,
                                                ref stack3,
                                                ref boolStack1,
                                                ref buf,
                                                ref num1,
                                                ref bufferOffset,
                                                ref PolandPart,
                                                ref ParentFunction,
                                                line,
                                                FilePath,
                                                2) != 0)
                        {
                            return -1;
                        }
                    }
                    else if (Regex.IsMatch(PolandPart, @"^[i|r]\d+?$"))
                    {
                        // Kind 0: a register-style token such as i4 or r12; r tokens above the
                        // limit were already rejected by the pre-scan.
                        if (this.Add_VarToStack(ref stack1,
                                                ref stack2,
                                                ref stack3,
                                                ref boolStack1,
                                                ref buf,
                                                ref num1,
                                                ref bufferOffset,
                                                ref PolandPart,
                                                ref ParentFunction,
                                                line,
                                                FilePath,
                                                0) != 0)
                        {
                            return -1;
                        }
                    }
                    else
                    {
                        // The pattern ends in digits and $, so a token ending in ']' never matches
                        // here. The match is passed on so Add_VarToStack can read the name and
                        // number groups; this is kind 3, e.g. global->speed2.
                        Match match1 = Regex.Match(PolandPart, @"global->(\w+?)(\d+?)$");
                        if (match1 != null && match1.Success)
                        {
                            if (this.Add_VarToStack(ref stack1,
                                                    ref stack2,
                                                    ref stack3,
                                                    ref boolStack1,
                                                    ref buf,
                                                    ref num1,
                                                    ref bufferOffset,
                                                    ref PolandPart,
                                                    ref ParentFunction,
                                                    line,
                                                    FilePath,
                                                    3,
                                                    match1) != 0)
                            {
                                return -1;
                            }
                        }
                        else
                        {
                            // Kind 4: a global indexed by another name ending in digits, with or
                            // without its own global-> prefix, e.g. global->buf1[global->idx2] or
                            // global->buf1[idx2].
                            Match match2 = Regex.Match(PolandPart, @"global->(\w+?)(\d+?)?\[(?:global->)?(\w+?)(\d+?)\]$");
                            if (match2 != null && match2.Success)
                            {
                                if (this.Add_VarToStack(ref stack1,
                                                        ref stack2,
                                                        ref stack3,
                                                        ref boolStack1,
                                                        ref buf,
                                                        ref num1,
                                                        ref bufferOffset,
                                                        ref PolandPart,
                                                        ref ParentFunction,
                                                        line,
                                                        FilePath,
                                                        4,
                                                        match2) != 0)
                                {
                                    return -1;
                                }
                            }
                            else
                            {
                                // Kind 5: a global indexed by a digit literal, e.g.
                                // global->buf1[7]; a single digit cannot satisfy the
                                // name-plus-digits group above, so it falls through to this test.
                                Match match3 = Regex.Match(PolandPart, @"global->(\w+?)(\d+?)?\[(\d+?)\]$");
                                if (match3 != null && match3.Success)
                                {
                                    if (this.Add_VarToStack(ref stack1,
                                                            ref stack2,
                                                            ref stack3,
                                                            ref boolStack1,
                                                            ref buf,
                                                            ref num1,
                                                            ref bufferOffset,
                                                            ref PolandPart,
                                                            ref ParentFunction,
                                                            line,
                                                            FilePath,
                                                            5,
                                                            match3) != 0)
                                    {
                                        return -1;
                                    }
                                }
                                else if (int.TryParse(PolandPart, out _) || float.TryParse(PolandPart, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out _))
                                {
                                    // Kind 6: a numeric literal. int.TryParse uses the current
                                    // culture, while the float test uses the invariant culture
                                    // with exponents and thousands separators allowed, so "42",
                                    // "-3", "2.5" and "1e3" all land here. The parsed value is not
                                    // passed on, so the helper works from PolandPart.
                                    if (this.Add_VarToStack(ref stack1,
                                                            ref stack2,
                                                            ref stack3,
                                                            ref boolStack1,
                                                            ref buf,
                                                            ref num1,
                                                            ref bufferOffset,
                                                            ref PolandPart,
                                                            ref ParentFunction,
                                                            line,
                                                            FilePath,
                                                            6) != 0)
                                    {
                                        return -1;
                                    }
                                }
                                else
                                {
                                    // Kind 7: arg or var with an optional number and a bracketed
                                    // index word, e.g. var2[i] or arg[3].
                                    Match match4 = Regex.Match(PolandPart, @"^(?:arg|var)(\d+)?\[(\w+?)\]$");
                                    if (match4 != null && match4.Success)
                                    {
                                        if (this.Add_VarToStack(ref stack1,
                                                                ref stack2,
                                                                ref stack3,
                                                                ref boolStack1,
                                                                ref buf,
                                                                ref num1,
                                                                ref bufferOffset,
                                                                ref PolandPart,
                                                                ref ParentFunction,
                                                                line,
                                                                FilePath,
                                                                7) != 0)
                                        {
                                            return -1;
                                        }
                                    }
                                    else
                                    {
                                        // Kind 8: a dotted token that contains the lowercased
                                        // Item4 of at least one entry in
                                        // ParentFunction.ReferencesBlocks. This is a substring
                                        // test, so with an Item4 of "Cfg" the token "cfg.speed"
                                        // qualifies.
                                        if (PolandPart.Contains(".") && ParentFunction.ReferencesBlocks.Count(x => PolandPart.Contains(x.Item4.ToLower())) > 0)
                                        {
                                            if (this.Add_VarToStack(ref stack1,
                                                                    ref stack2,
                                                                    ref stack3,
                                                                    ref boolStack1,
                                                                    ref buf,
                                                                    ref num1,
                                                                    ref bufferOffset,
                                                                    ref PolandPart,
                                                                    ref ParentFunction,
                                                                    line,
                                                                    FilePath,
                                                                    8) != 0)
                                            {
                                                return -1;
                                            }
                                        }
                                        else
                                        {
                                            // A bare name is looked up among arguments whose names
                                            // start with struct:: and whose lowercased name
                                            // contains '::' plus the token; the first such
                                            // argument supplies its Index. For an argument named
                                            // struct::Pt::x with Index 2, the token x becomes
                                            // ARG2.
                                            if (ParentFunction.Arguments.Any(x => x.Name.StartsWith("struct::") && x.Name.ToLower().Contains("::" + PolandPart)))
                                            {
                                                var found = ParentFunction.Arguments.First(x => x.Name.StartsWith("struct::") && x.Name.ToLower().Contains("::" + PolandPart));
                                                // I-- paired with the loop's I++ revisits the same
                                                // slot, so the rewritten ARG2 is lowercased to arg2
                                                // and compiled by the kind 2 branch on the next
                                                // pass.
                                                Temp[I--] = $"ARG{found.Index}";
                                            }
                                            else if (PolandPart == "(float)" || PolandPart == "(int)" || PolandPart == "(uint)")
                                            {
                                                // Kind 9: one of the three supported casts, matched
                                                // against the whole lowercased token.
                                                if (this.Add_VarToStack(ref stack1,
                                                                        ref stack2,
                                                                        ref stack3,
                                                                        ref boolStack1,
                                                                        ref buf,
                                                                        ref num1,
                                                                        ref bufferOffset,
                                                                        ref PolandPart,
                                                                        ref ParentFunction,
                                                                        line,
                                                                        FilePath,
                                                                        9) != 0)
                                                {
                                                    return -1;
                                                }
                                            }
                                            else
                                            {
                                                // In comparison mode, tokens starting with new, base
                                                // or regs are all rejected with the same
                                                // not-supported error; regs is compiled only in the
                                                // assignment branch.
                                                if (Regex.IsMatch(PolandPart, @"^new"))
                                                {
                                                    CompilerError.AddError((CompilerError)new CompilerError()
                                                    {
                                                        Location = CompilerError.ErrorLocation.Logic,
                                                        Type = CompilerError.ErrorType.CompilerError,
                                                        Severity = CompilerError.ErrorSeverity.Error,
                                                        Line = line,
                                                        FilePath = FilePath,
                                                        Message = "Операция не поддерживается"
                                                    });
                                                    return -1;
                                                }
                                                else if (Regex.IsMatch(PolandPart, @"^base"))
                                                {
                                                    CompilerError.AddError((CompilerError)new CompilerError()
                                                    {
                                                        Location = CompilerError.ErrorLocation.Logic,
                                                        Type = CompilerError.ErrorType.CompilerError,
                                                        Severity = CompilerError.ErrorSeverity.Error,
                                                        Line = line,
                                                        FilePath = FilePath,
                                                        Message = "Операция не поддерживается"
                                                    });
                                                    return -1;
                                                }
                                                else if (Regex.IsMatch(PolandPart, @"^regs"))
                                                {
                                                    CompilerError.AddError((CompilerError)new CompilerError()
                                                    {
                                                        Location = CompilerError.ErrorLocation.Logic,
                                                        Type = CompilerError.ErrorType.CompilerError,
                                                        Severity = CompilerError.ErrorSeverity.Error,
                                                        Line = line,
                                                        FilePath = FilePath,
                                                        Message = "Операция не поддерживается"
                                                    });
                                                    return -1;
                                                }
                                                else if (PolandPart.Length == 1 && is_operation_v2(PolandPart[0]))
                                                {
                                                    // B1 from the pre-scan routes every operator of this
                                                    // string the same way: register-only expressions use
                                                    // Add_BitLogicalOperation, and all others use
                                                    // Add_LogicalOperation.
                                                    if (B1)
                                                    {
                                                        if (this.Add_BitLogicalOperation(ref stack1,
                                                                                         ref stack2,
                                                                                         ref stack3,
                                                                                         ref boolStack1,
                                                                                         ref buf,
                                                                                         ref num1,
                                                                                         ref bufferOffset,
                                                                                         ref PolandPart,
                                                                                         ref ParentFunction,
                                                                                         line,
                                                                                         FilePath) != 0)
                                                        {
                                                            return -1;
                                                        }
                                                    }
                                                    else if (this.Add_LogicalOperation(ref stack1,
                                                                                       ref stack2,
                                                                                       ref stack3,
                                                                                       ref boolStack1,
                                                                                       ref buf,
                                                                                       ref num1,
                                                                                       ref bufferOffset,
                                                                                       ref PolandPart,
                                                                                       ref ParentFunction,
                                                                                       line,
                                                                                       FilePath) != 0)
                                                    {
                                                        return -1;
                                                    }
                                                }
                                                else
                                                {
                                                    // Anything left over, such as an unmatched name or
                                                    // multi-character operator text, is reported as an
                                                    // unknown token, with the token text in the message.
                                                    CompilerError.AddError((CompilerError)new CompilerError()
                                                    {
                                                        Location = CompilerError.ErrorLocation.Logic,
                                                        Type = CompilerError.ErrorType.CompilerError,
                                                        Severity = CompilerError.ErrorSeverity.Error,
                                                        Line = line,
                                                        FilePath = FilePath,
                                                        Message = "Неизвестный токен " + PolandPart
                                                    });
                                                    return -1;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // A finished expression must leave exactly one entry on stack2; zero or several
                // entries are reported as a formula stack error.
                if (stack2.Count != 1)
                {
                    CompilerError.AddError((CompilerError)new CompilerError()
                    {
                        Location = CompilerError.ErrorLocation.Logic,
                        Type = CompilerError.ErrorType.CompilerError,
                        Severity = CompilerError.ErrorSeverity.Error,
                        Line = line,
                        FilePath = FilePath,
                        Message = "Ошибка стека записи формулы"
                    });
                    return -1;
                }

                // Only stack2 and stack1 are popped here; stack3 and boolStack1 are dropped with
                // the rest of the stacks when the method returns.
                int num2 = stack2.Pop();
                int num3 = stack1.Pop();

                // The final entry must have 0 on stack2 and 4 on stack1, a pairing the message
                // calls an int of size 4; any other pairing fails the comparison.
                if (num2 != 0 || num3 != 4)
                {
                    CompilerError.AddError((CompilerError)new CompilerError()
                    {
                        Location = CompilerError.ErrorLocation.Logic,
                        Type = CompilerError.ErrorType.CompilerError,
                        Severity = CompilerError.ErrorSeverity.Error,
                        Line = line,
                        FilePath = FilePath,
                        Message = "Результатом сравнения должно быть целое число размером 4 (int)"
                    });
                    return -1;
                }
            }
            else
            {
                // The assignment form must end with '=', or -1 is returned with no CompilerError.
                // For "var1 var2 3 + =", Temp[0] = var1 is the target, Temp[4] is '=', and tokens
                // 1 to 3 form the expression.
                if (Temp.Last<string>() != "=")
                {
                    return -1;
                }

                // The loop skips Temp[0] and the final '=', so only the right-hand side is pushed;
                // with just two tokens, e.g. "var1 =", the body never runs and stack2 stays empty.
                for (int index = 1; index < Temp.Length - 1; ++index)
                {
                    PolandPart = Temp[index].ToLower();
                    // The same token forms as in comparison mode, tested in the same order, except
                    // that regs is compiled further down instead of being rejected.
                    if (Regex.IsMatch(PolandPart, @"^var\d+?$"))
                    {
                        if (this.Add_VarToStack(ref stack1,
                                                ref stack2,
                                                ref stack3,
                                                ref boolStack1,
                                                ref buf,
                                                ref num1,
                                                ref bufferOffset,
                                                ref PolandPart,
                                                ref ParentFunction,
                                                line,
                                                FilePath,
                                                1) != 0)
                        {
                            return -1;
                        }
                    }
                    else if (Regex.IsMatch(PolandPart, @"^arg\d+?$"))
                    {
                        if (this.Add_VarToStack(ref stack1,
                                                ref stack2,
                                                ref stack3,
                                                ref boolStack1,
                                                ref buf,
                                                ref num1,
                                                ref bufferOffset,
                                                ref PolandPart,
                                                ref ParentFunction,
                                                line,
                                                FilePath,
                                                2) != 0)
                        {
                            return -1;
                        }
                    }
                    else if (Regex.IsMatch(PolandPart, @"^[i|r]\d+?$"))
                    {
                        if (this.Add_VarToStack(ref stack1,
                                                ref stack2,
                                                ref stack3,
                                                ref boolStack1,
                                                ref buf,
                                                ref num1,
                                                ref bufferOffset,
                                                ref PolandPart,
                                                ref ParentFunction,
                                                line,
                                                FilePath,
                                                0) != 0)
                        {
                            return -1;
                        }
                    }
                    else
                    {
                        Match match1 = Regex.Match(PolandPart, @"global->(\w+?)(\d+?)$");
                        if (match1 != null && match1.Success)
                        {
                            if (this.Add_VarToStack(ref stack1,
                                                    ref stack2,
                                                    ref stack3,
                                                    ref boolStack1,
                                                    ref buf,
                                                    ref num1,
                                                    ref bufferOffset,
                                                    ref PolandPart,
                                                    ref ParentFunction,
                                                    line,
                                                    FilePath,
                                                    3,
                                                    match1) != 0)
                            {
                                return -1;
                            }
                        }
                        else
                        {
                            Match match2 = Regex.Match(PolandPart, @"global->(\w+?)(\d+?)?\[(?:global->)?(\w+?)(\d+?)\]$");
                            if (match2 != null && match2.Success)
                            {
                                if (this.Add_VarToStack(ref stack1,
                                                        ref stack2,
                                                        ref stack3,
                                                        ref boolStack1,
                                                        ref buf,
                                                        ref num1,
                                                        ref bufferOffset,
                                                        ref PolandPart,
                                                        ref ParentFunction,
                                                        line,
                                                        FilePath,
                                                        4,
                                                        match2) != 0)
                                {
                                    return -1;
                                }
                            }
                            else
                            {
                                Match match3 = Regex.Match(PolandPart, @"global->(\w+?)(\d+?)?\[(\d+?)\]$");
                                if (match3 != null && match3.Success)
                                {
                                    if (this.Add_VarToStack(ref stack1,
                                                            ref stack2,
                                                            ref stack3,
                                                            ref boolStack1,
                                                            ref buf,
                                                            ref num1,
                                                            ref bufferOffset,
                                                            ref PolandPart,
                                                            ref ParentFunction,
                                                            line,
                                                            FilePath,
                                                            5,
                                                            match3) != 0)
                                    {
                                        return -1;
                                    }
                                }
                                else if (int.TryParse(PolandPart, out _) || float.TryParse(PolandPart, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out _))
                                {
                                    if (this.Add_VarToStack(ref stack1,
                                                            ref stack2,
                                                            ref stack3,
                                                            ref boolStack1,
                                                            ref buf,
                                                            ref num1,
                                                            ref bufferOffset,
                                                            ref PolandPart,
                                                            ref ParentFunction,
                                                            line,
                                                            FilePath,
                                                            6) != 0)
                                    {
                                        return -1;
                                    }
                                }
                                else
                                {
                                    Match match4 = Regex.Match(PolandPart, @"^(?:arg|var)(\d+)?\[(\w+?)\]$");
                                    if (match4 != null && match4.Success)
                                    {
                                        // Here the match4 result goes along with kind 7, so the
                                        // helper receives the captured number and index word.
                                        if (this.Add_VarToStack(ref stack1,
                                                                ref stack2,
                                                                ref stack3,
                                                                ref boolStack1,
                                                                ref buf,
                                                                ref num1,
                                                                ref bufferOffset,
                                                                ref PolandPart,
                                                                ref ParentFunction,
                                                                line,
                                                                FilePath,
                                                                7,
                                                                match4) != 0)
                                        {
                                            return -1;
                                        }
                                    }
                                    else
                                    {
                                        // Kind 8, with the same substring test against
                                        // ReferencesBlocks as in comparison mode.
                                        if (PolandPart.Contains(".") && ParentFunction.ReferencesBlocks.Count(x => PolandPart.Contains(x.Item4.ToLower())) > 0)
                                        {
                                            if (this.Add_VarToStack(ref stack1,
                                                                    ref stack2,
                                                                    ref stack3,
                                                                    ref boolStack1,
                                                                    ref buf,
                                                                    ref num1,
                                                                    ref bufferOffset,
                                                                    ref PolandPart,
                                                                    ref ParentFunction,
                                                                    line,
                                                                    FilePath,
                                                                    8) != 0)
                                            {
                                                return -1;
                                            }
                                        }
                                        else
                                        {
                                            if (ParentFunction.Arguments.Any(x => x.Name.StartsWith("struct::") && x.Name.ToLower().Contains("::" + PolandPart)))
                                            {
                                                var found = ParentFunction.Arguments.First(x => x.Name.StartsWith("struct::") && x.Name.ToLower().Contains("::" + PolandPart));
                                                // Same revisit step as in comparison mode: index--
                                                // cancels the coming ++index, so the ARGn text is
                                                // compiled as an arg token.
                                                Temp[index--] = $"ARG{found.Index}";
                                            }
                                            else
                                            {
                                                if (Regex.IsMatch(PolandPart, @"^new"))
                                                {
                                                    CompilerError.AddError((CompilerError)new CompilerError()
                                                    {
                                                        Location = CompilerError.ErrorLocation.Logic,
                                                        Type = CompilerError.ErrorType.CompilerError,
                                                        Severity = CompilerError.ErrorSeverity.Error,
                                                        Line = line,
                                                        FilePath = FilePath,
                                                        Message = "Операция не поддерживается"
                                                    });
                                                    return -1;
                                                }
                                                else if (Regex.IsMatch(PolandPart, @"^base"))
                                                {
                                                    CompilerError.AddError((CompilerError)new CompilerError()
                                                    {
                                                        Location = CompilerError.ErrorLocation.Logic,
                                                        Type = CompilerError.ErrorType.CompilerError,
                                                        Severity = CompilerError.ErrorSeverity.Error,
                                                        Line = line,
                                                        FilePath = FilePath,
                                                        Message = "Операция не поддерживается"
                                                    });
                                                    return -1;
                                                }
                                                else if (Regex.IsMatch(PolandPart, @"^regs"))
                                                {
                                                    // A regs-prefixed token is compiled in place: two
                                                    // bytes, 0xB8 then 1, are written directly, and
                                                    // bufferOffset and num1 each advance by one for each
                                                    // byte.
                                                    try
                                                    {
                                                        CopyToByteArray<byte>(ref buf, bufferOffset, (byte)0xB8);
                                                        ++bufferOffset;
                                                        ++num1;

                                                        CopyToByteArray<byte>(ref buf, bufferOffset, (byte)1);
                                                        ++bufferOffset;
                                                        ++num1;

                                                        // Only stack1 and stack2 get entries, 4 and 0, the
                                                        // same pair the comparison check accepts; stack3 and
                                                        // boolStack1 get nothing for this token.
                                                        stack1.Push(4);
                                                        stack2.Push(0);
                                                    }
                                                    catch
                                                    {
                                                        // Any exception thrown while writing these bytes
                                                        // becomes -1 without a CompilerError.
                                                        return -1;
                                                    }
                                                }
                                                else if (PolandPart == "(float)" || PolandPart == "(int)" || PolandPart == "(uint)")
                                                {
                                                    if (this.Add_VarToStack(ref stack1,
                                                                        ref stack2,
                                                                        ref stack3,
                                                                        ref boolStack1,
                                                                        ref buf,
                                                                        ref num1,
                                                                        ref bufferOffset,
                                                                        ref PolandPart,
                                                                        ref ParentFunction,
                                                                        line,
                                                                        FilePath,
                                                                        9) != 0)
                                                    {
                                                        return -1;
                                                    }
                                                }
                                                else if (PolandPart.Length == 1 && is_operation_v2(PolandPart[0]))
                                                {
                                                    // Operators are routed by B1 exactly as in
                                                    // comparison mode.
                                                    if (B1)
                                                    {
                                                        if (this.Add_BitLogicalOperation(ref stack1,
                                                                                         ref stack2,
                                                                                         ref stack3,
                                                                                         ref boolStack1,
                                                                                         ref buf,
                                                                                         ref num1,
                                                                                         ref bufferOffset,
                                                                                         ref PolandPart,
                                                                                         ref ParentFunction,
                                                                                         line,
                                                                                         FilePath) != 0)
                                                        {
                                                            return -1;
                                                        }
                                                    }
                                                    else if (this.Add_LogicalOperation(ref stack1,
                                                                                       ref stack2,
                                                                                       ref stack3,
                                                                                       ref boolStack1,
                                                                                       ref buf,
                                                                                       ref num1,
                                                                                       ref bufferOffset,
                                                                                       ref PolandPart,
                                                                                       ref ParentFunction,
                                                                                       line,
                                                                                       FilePath) != 0)
                                                    {
                                                        return -1;
                                                    }
                                                }
                                                else
                                                {
                                                    CompilerError.AddError((CompilerError)new CompilerError()
                                                    {
                                                        Location = CompilerError.ErrorLocation.Logic,
                                                        Type = CompilerError.ErrorType.CompilerError,
                                                        Severity = CompilerError.ErrorSeverity.Error,
                                                        Line = line,
                                                        FilePath = FilePath,
                                                        Message = "Неизвестный токен " + PolandPart
                                                    });
                                                    return -1;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Same single-entry rule as in comparison mode.
                if (stack2.Count != 1)
                {
                    CompilerError.AddError((CompilerError)new CompilerError()
                    {
                        Location = CompilerError.ErrorLocation.Logic,
                        Type = CompilerError.ErrorType.CompilerError,
                        Severity = CompilerError.ErrorSeverity.Error,
                        Line = line,
                        FilePath = FilePath,
                        Message = "Ошибка стека записи формулы"
                    });
                    return -1;
                }

                // All four stacks are popped for the final entry: stack2 gives the expression
                // value, stack3 the calculation type, stack1 the type and boolStack1 the address
                // flag. Each stack must hold at least one entry here, or Pop throws
                // InvalidOperationException.
                var expression = stack2.Pop();
                var calcType = stack3.Pop();
                var type = stack1.Pop();
                bool isAddress = boolStack1.Pop();

                // The target gets the same struct-member rewrite as the operands. A target x that
                // matches argument struct::Pt::x with Index 2 becomes ARG2 before the assignment
                // is emitted; Temp[0] is lowercased inline here because it was not lowercased
                // earlier.
                if (ParentFunction.Arguments.Any(x => x.Name.StartsWith("struct::") && x.Name.ToLower().Contains("::" + Temp[0].ToLower())))
                {
                    var found = ParentFunction.Arguments.First(x => x.Name.StartsWith("struct::") && x.Name.ToLower().Contains("::" + Temp[0].ToLower()));
                    Temp[0] = $"ARG{found.Index}";
                }

                // Temp goes by ref with the possibly rewritten Temp[0]; any nonzero result fails
                // the whole line.
                if (this.Add_Instruction_Assigment(ref buf,
                                                   ref num1,
                                                   ref bufferOffset,
                                                   ref Temp,
                                                   ref ParentFunction,
                                                   expression,
                                                   calcType,
                                                   isAddress,
                                                   type,
                                                   line,
                                                   FilePath) != 0)
                {
                    return -1;
                }
            }

            // bufferOffset is a value parameter, so its advances stay local to this call; the
            // caller learns where the emitted bytes end only by adding this count to its own
            // offset.
            return num1;
        }

        /// <summary>
        /// Writes the raw in-memory bytes of one value at bufferOffset and returns 0, or -1 when
        /// the write would run past the end of buffer. An enum value is first converted to its
        /// underlying integer type and written through the same method, so a byte-based enum writes
        /// one byte.
        /// </summary>
        public static int CopyToByteArray<T>(ref byte[] buffer, int bufferOffset, T data)
        {
            // (object)data boxes the value, so the is Enum test catches any enum type T.
            if ((object)data is Enum)
            {
                System.Type underlyingType = Enum.GetUnderlyingType(typeof(T));
                object value = Convert.ChangeType((object)data, underlyingType);
                // Reflection finds the three-parameter overload (the array overload takes four)
                // and closes it over the underlying type. It is invoked with buffer inside an
                // object array; the array's contents are changed in place, so the bytes still
                // reach the caller's buffer.
                typeof(Compiler).GetMethods().First(x => x.Name == "CopyToByteArray" && x.GetParameters().Length == 3).MakeGenericMethod(underlyingType).Invoke((object)null, new object[3]
                {
          (object) buffer,
          (object) bufferOffset,
          value
                });
            }
            else
            {
                // cb is the marshaled size of T, e.g. 2 for ushort, 4 for int or float, and 8 for
                // double.
                int cb = Marshal.SizeOf(typeof(T));
                // Bounds check before copying: with a 16-byte buffer, an int at offset 12 ends at
                // 16 and fits, but at offset 13 it would end at 17, so -1 is returned and nothing
                // is written.
                if (bufferOffset + cb > buffer.Length)
                {
                    return -1;
                }

                // The boxed value is pinned so its address stays fixed during Marshal.Copy; the
                // bytes come out in the machine's byte order, and the handle is released right
                // after.
                GCHandle gcHandle = GCHandle.Alloc((object)data, GCHandleType.Pinned);
                Marshal.Copy(gcHandle.AddrOfPinnedObject(), buffer, bufferOffset, cb);
                gcHandle.Free();
            }
            return 0;
        }

        /// <summary>
        /// size is a byte count, not an element count: copying three ushort values needs size 6.
        /// The array is pinned and size bytes are copied from its start; only the end of buffer is
        /// checked, so size must not exceed the byte length of data.
        /// </summary>
        public static int CopyToByteArray<T>(ref byte[] buffer, int bufferOffset, T[] data, int size)
        {
            // With a 100-byte buffer, offset 96 and size 6 give 102 > 100, so -1 is returned and
            // nothing is copied.
            if (bufferOffset + size > buffer.Length)
            {
                return -1;
            }

            GCHandle gcHandle = GCHandle.Alloc((object)data, GCHandleType.Pinned);
            Marshal.Copy(gcHandle.AddrOfPinnedObject(), buffer, bufferOffset, size);
            gcHandle.Free();
            return 0;
        }

        /// <summary>
        /// Serializes to a 6-byte block: Signature at bytes 0-1, Size at 2-3 and Crc16 at 4-5.
        /// </summary>
        public class CalbedorStructure
        {
            public ushort Signature;

            public ushort Size;

            /// <summary>
            /// ConvertToByteArray copies two bytes from this array, so it must keep at least two
            /// elements or BlockCopy throws; the bytes are copied as stored, with no reordering.
            /// </summary>
            public byte[] Crc16 = new byte[2];

            public byte[] ConvertToByteArray()
            {
                byte[] array = new byte[6];
                // BitConverter follows the machine's byte order, so on a little-endian host a
                // Signature of 0x1234 is written as 0x34 then 0x12.
                Buffer.BlockCopy((Array)BitConverter.GetBytes(this.Signature), 0, (Array)array, 0, 2);
                Buffer.BlockCopy((Array)BitConverter.GetBytes(this.Size), 0, (Array)array, 2, 2);
                Buffer.BlockCopy((Array)this.Crc16, 0, (Array)array, 4, 2);
                return array;
            }
        }

        /// <summary>
        /// 8-byte layout: Signature at 0-1, Size at 2-3, Size_envar at 4-5 and Crc16 at 6-7; both
        /// sizes are ushort, so each holds at most 65535.
        /// </summary>
        public class CalbedorStructure_V2
        {
            public ushort Signature;

            public ushort Size;

            public ushort Size_envar;

            public byte[] Crc16 = new byte[2];

            public byte[] ConvertToByteArray()
            {
                byte[] array = new byte[8];
                Buffer.BlockCopy((Array)BitConverter.GetBytes(this.Signature), 0, (Array)array, 0, 2);
                Buffer.BlockCopy((Array)BitConverter.GetBytes(this.Size), 0, (Array)array, 2, 2);
                Buffer.BlockCopy((Array)BitConverter.GetBytes(this.Size_envar), 0, (Array)array, 4, 2);
                Buffer.BlockCopy((Array)this.Crc16, 0, (Array)array, 6, 2);
                return array;
            }
        }

        /// <summary>
        /// 10-byte layout: Signature at 0-1, Size_envar at 2-3, Size at 4-7 as a four-byte uint,
        /// and Crc16 at 8-9. Unlike V2, Size_envar comes before Size.
        /// </summary>
        public class CalbedorStructure_V3
        {
            public ushort Signature;

            public ushort Size_envar;

            public uint Size;

            public byte[] Crc16 = new byte[2];

            public byte[] ConvertToByteArray()
            {
                byte[] array = new byte[10];
                Buffer.BlockCopy((Array)BitConverter.GetBytes(this.Signature), 0, (Array)array, 0, 2);
                Buffer.BlockCopy((Array)BitConverter.GetBytes(this.Size_envar), 0, (Array)array, 2, 2);
                Buffer.BlockCopy((Array)BitConverter.GetBytes(this.Size), 0, (Array)array, 4, 4);
                Buffer.BlockCopy((Array)this.Crc16, 0, (Array)array, 8, 2);
                return array;
            }
        }

        /// <summary>
        /// 12-byte layout: Signature at 0-1, Size_envar at 2-5 and Size at 6-9, both as uints, and
        /// Crc16 at 10-11. Every offset after Signature differs from V3, so a reader must pick the
        /// layout that matches the version.
        /// </summary>
        public class CalbedorStructure_V4
        {

            public ushort Signature;

            public uint Size_envar;

            public uint Size;

            public byte[] Crc16 = new byte[2];

            public byte[] ConvertToByteArray()
            {
                byte[] array = new byte[12];
                Buffer.BlockCopy((Array)BitConverter.GetBytes(this.Signature), 0, (Array)array, 0, 2);
                Buffer.BlockCopy((Array)BitConverter.GetBytes(this.Size_envar), 0, (Array)array, 2, 4);
                Buffer.BlockCopy((Array)BitConverter.GetBytes(this.Size), 0, (Array)array, 6, 4);
                Buffer.BlockCopy((Array)this.Crc16, 0, (Array)array, 10, 2);
                return array;
            }
        }

        public partial class Flags
        {
            /// <summary>
            /// Eleven ushort fields, all compared one by one in Equals below together with
            /// Speed_12.
            /// </summary>
            internal ushort Doz_Error;
            internal ushort Doz_Error_Zerro;
            internal ushort Doz_Wait_Weigher;
            internal ushort Doz_Zerro_Ignore;
            internal ushort DozAllow;
            internal ushort DozOpen;
            internal ushort DozEnd;
            internal ushort DozEmpty;
            internal ushort DozPause;
            internal ushort DozReset;
            internal ushort DozLoadAllow;
            /// <summary>
            /// Two Flags are equal when obj is a Flags, Speed_12 matches in rank, in the length of
            /// every dimension and element by element, and all eleven ushort fields match; null or
            /// another type gives false.
            /// </summary>
            public override bool Equals(object obj)
            {
                Compiler.Flags flags = obj as Compiler.Flags;
                // The checks run left to right with short-circuit &&, so a shape mismatch stops
                // before any element is read. Cast<ushort> walks a multidimensional array in
                // row-major order, so two 2x3 arrays are equal only if all six values sit at the
                // same positions. Speed_12 must be non-null on both objects, or a
                // NullReferenceException is thrown.
                return flags != null && (int)this.Speed_12.Rank == (int)flags.Speed_12.Rank && Enumerable.Range(0, (int)this.Speed_12.Rank).All<int>((Func<int, bool>)(dimension => this.Speed_12.GetLength(dimension) == flags.Speed_12.GetLength(dimension))) && ((IEnumerable<ushort>)this.Speed_12.Cast<ushort>()).SequenceEqual<ushort>(flags.Speed_12.Cast<ushort>()) && (int)this.Doz_Error == (int)flags.Doz_Error && (int)this.Doz_Error_Zerro == (int)flags.Doz_Error_Zerro && (int)this.Doz_Wait_Weigher == (int)flags.Doz_Wait_Weigher && (int)this.Doz_Zerro_Ignore == (int)flags.Doz_Zerro_Ignore && (int)this.DozAllow == (int)flags.DozAllow && (int)this.DozOpen == (int)flags.DozOpen && (int)this.DozEnd == (int)flags.DozEnd && (int)this.DozEmpty == (int)flags.DozEmpty && (int)this.DozPause == (int)flags.DozPause && (int)this.DozReset == (int)flags.DozReset && (int)this.DozLoadAllow == (int)flags.DozLoadAllow;
            }
        }
    }
}
