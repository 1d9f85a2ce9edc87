/*
 * Compiles a call to a C block into bytecode. Complie lowercases and splits the comma-separated
 * arguments, and checks their count and each one against the block's declared parameter types
 * through IsArgValid. It registers the block's dummy function once in the function list and tree,
 * and on later calls copies its tree node under the calling function. It then reserves 4 bytes per
 * block variable in the parent's static frame. Finally it writes an 8-byte header and one address
 * per argument from CompileArgument, which appends constants to Compiler.ConstantsMemory. It
 * returns the number of bytes written, or -1 after logging a compiler error.
 */
using System.Linq;
using System.Globalization;
using Calbedor.Net.Classes.Compilers.StandardBlocks;

namespace Calbedor.Net.Classes.Compilers.StandardBlocks
{
    internal class BlockCompiler
    {
        public static int Complie(CBlock block, string funcArgs, ref byte[] buf, int bufOffset, int line, string filePath, Function parentFunction)
        {
            // Start offset, kept so the byte count can be returned at the end as bufOffset -
            // Count.
            int Count = bufOffset;

            // Null or whitespace means zero arguments. Tokens are lowercased but not trimmed, so
            // "1, r0" yields "1" and " r0".
            string[] funcArgsArray = string.IsNullOrWhiteSpace(funcArgs) ? new string[0] : funcArgs.ToLower().Split(',');

            // A count mismatch is logged with Warning severity, yet the call still fails with -1
            // and nothing is written to buf.
            if (funcArgsArray.Length != block.Arguments.Count)
            {
                CompilerError.AddError(new CompilerError()
                {
                    Location = CompilerError.ErrorLocation.Logic,
                    Type = CompilerError.ErrorType.SyntaxError,
                    Severity = CompilerError.ErrorSeverity.Warning,
                    Line = line,
                    FilePath = filePath,
                    Message = $"Ожидалось {block.Arguments.Count} агрумента к вызову блока (получено {funcArgsArray.Length})"
                });

                return -1;
            }

            // Arguments are validated in order and the first invalid one aborts compilation, so
            // buf is only written once every argument passes.
            for (int i = 0; i < funcArgsArray.Length; i++)
            {
                bool argValid = IsArgValid(block.Arguments[i].Type, funcArgsArray[i], parentFunction);

                if (!argValid)
                {
                    CompilerError.AddError(new CompilerError()
                    {
                        Location = CompilerError.ErrorLocation.Logic,
                        Type = CompilerError.ErrorType.SyntaxError,
                        Severity = CompilerError.ErrorSeverity.Error,
                        Line = line,
                        FilePath = filePath,
                        Message = $"Ошибка обработки аргумента #{i + 1}: {block.Arguments[i].Name} = {funcArgsArray[i]}"
                    });

                    return -1;
                }
            }

            // Each C-block variable takes 4 bytes, e.g. 3 variables give 12 bytes of static space.
            int cVarCount = block.Variables.Count;

            // Добавляем виртуальную функцию
            if (block.DummyFunction == null)
            {
                // Only the first compiled call of a block creates its Function, so every call site
                // of the same CBlock shares one dummy function entry.
                block.DummyFunction = new Function(filePath, line)
                {
                    StaticOverallSize = cVarCount * 4,
                    StaticSize = cVarCount * 4,
                    Name = $"C Block: {block.Name}",
                };
                MainForm.Compiler._Functions.Add(block.DummyFunction);
                var newTreeNode = parentFunction.AssignedTreeNode.Add(block.DummyFunction);
                block.DummyFunction.AssignedTreeNode = newTreeNode;
            }
            else
            {
                // On repeated calls the existing tree node is copied and re-parented, so the block
                // shows under every caller while _Functions keeps one entry.
                var copy = block.DummyFunction.AssignedTreeNode.Copy();
                copy.Parent = parentFunction.AssignedTreeNode;
                parentFunction.AssignedTreeNode.Nodes.Add(copy);
            }

            // Добавляем размер C-переменных к стеку вызова родительской функции
            // И вычисляем свмещение C-переменных
            
            int _Add = parentFunction.StaticOverallSize;

            // The register offset is the parent's static size before growth. A parent at 12 bytes
            // with 3 C variables gives offset 12 and grows to 24.
            parentFunction.StaticOverallSize += cVarCount * 4;

            int arguments = parentFunction.ArgumentOverallSize;
            parentFunction.ArgumentOverallSize = parentFunction.ArgumentOverallSize;


            // Header layout: opcode (1 byte), block id (2), argument byte count (1), register
            // offset (4), 8 bytes before the argument addresses.
            Compiler.CopyToByteArray(ref buf, bufOffset, (byte)0xE0); // Опкод c-блока
            bufOffset++;

            // The block id is written as 16 bits.
            Compiler.CopyToByteArray(ref buf, bufOffset, (ushort)block.Id); // ID блока
            bufOffset += 2;

            // Two arguments give 4 + 8 = 12. The field is one byte, so it can hold counts up to 62
            // arguments (252).
            Compiler.CopyToByteArray(ref buf, bufOffset, (byte)(4 + (4 * funcArgsArray.Length))); // Кол-во байт, заполняемых под аргументы +4 байта (OFFSET REGISTER)
            bufOffset++;

            Compiler.CopyToByteArray(ref buf, bufOffset, _Add); // Смещение регистров
            bufOffset += 4;

            // Arguments are emitted in call order, each as the bytes returned by CompileArgument.
            for (int i = 0; i < funcArgsArray.Length; i++)
            {
                byte[] arg = CompileArgument(funcArgsArray[i], parentFunction);
                Compiler.CopyToByteArray<byte>(ref buf, bufOffset, arg, arg.Length);
                bufOffset += arg.Length;
            }

            int SuccessCompiled = bufOffset - Count;

            return SuccessCompiled;
        }

        /// <summary>
        /// Returns whether one lowercased argument token may be passed to a block parameter of the
        /// given type. Register names, typed globals and numeric constants can pass. Anything else
        /// is rejected.
        /// </summary>
        private static bool IsArgValid(FunctionVarTypes type, string arg, Function parentFunction)
        {
            // Проверки на регистры функций пользователя

            if (System.Text.RegularExpressions.Regex.IsMatch(arg, @"^var\d+?$"))
            {
                return false;
            }

            if (System.Text.RegularExpressions.Regex.IsMatch(arg, @"^arg\d+?$"))
            {
                return false;
            }

            // Проверка системных регистров (Глобальные переменные): r0, r4
            if (System.Text.RegularExpressions.Regex.IsMatch(arg, @"^[i|r]\d+?$"))
            {
                char preffix = arg[0];
                int argIdx = Convert.ToInt32(arg[1..]);

                switch (preffix)
                {
                    case 's':
                    case 'i':
                    case 'f':
                    case 'v':
                    case 'p':
                    case 'r': // s i f v p r
                        return true;
                }

                return false;
            }

            // Проверка глобальных переменных: global->varg15

            System.Text.RegularExpressions.Match globalVarMatch = System.Text.RegularExpressions.Regex.Match(arg, @"global->(\w+?)(\d+?)$");

            if (globalVarMatch != null && globalVarMatch.Success)
            {
                string globalType = globalVarMatch.Groups[1].Value; // int, float...
                string globalId = globalVarMatch.Groups[2].Value; // 15

                // Floating globals cannot feed integer parameters (Char, Byte, Short, Int).
                if (globalType == "float" || globalType == "double" || globalType == "fr_float" || globalType == "fr_double")
                {
                    if (type == FunctionVarTypes.Char || type == FunctionVarTypes.Byte || type == FunctionVarTypes.Short || type == FunctionVarTypes.Int)
                    {
                        return false;
                    }
                }

                // Integer type names are matched by substring, so any name containing "int",
                // "char", "short" or "long" is refused for a Float parameter.
                if (globalType.Contains("char") || globalType.Contains("short") || globalType.Contains("int") || globalType.Contains("long"))
                {
                    if (type == FunctionVarTypes.Float)
                    {
                        return false;
                    }
                }

                // Parameter types not listed keep size 0, and then pass only if the global's type
                // size is also 0.
                int blockArgSize = 0;
                switch (type)
                {
                    case FunctionVarTypes.Int:
                    case FunctionVarTypes.Float:
                        blockArgSize = 4;
                        break;
                    case FunctionVarTypes.Char:
                    case FunctionVarTypes.Byte:
                        blockArgSize = 1;
                        break;
                    case FunctionVarTypes.Short:
                        blockArgSize = 2;
                        break;
                }

                byte globalVarType = 0;

                // An unknown type name fails here, which also protects the dictionary indexer used
                // later in CompileArgument.
                if (Compiler.typeDictionary.ContainsKey(globalType))
                    globalVarType = Compiler.typeDictionary[globalType];
                else
                    return false;

                if (!int.TryParse(globalId, out int _))
                    return false;

                // Sizes must match exactly. An int global (4 bytes) can fill an Int or Float
                // parameter but not a Short.
                if (blockArgSize != Compiler.typeSizes[globalVarType])
                    return false;
            }
            
            // Константные значения
            else
            {
                // int is tried first, so "10" counts as an integer even though it also parses as
                // float.
                bool intConvert = int.TryParse(arg, out int _);
                bool floatConvert = float.TryParse(arg, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out float _);

                if (intConvert || floatConvert)
                {
                    // Integer constants suit Int, Char, Byte or Short. Passing "10" to a Float
                    // parameter falls to default and fails, while "1.5" reaches the float branch.
                    if (intConvert)
                    {
                        switch (type)
                        {
                            // все ок
                            case FunctionVarTypes.Int:
                                break;
                            case FunctionVarTypes.Char:
                                break;
                            case FunctionVarTypes.Byte:
                                break;
                            case FunctionVarTypes.Short:
                                break;
                            default:
                                return false;
                        }
                    }
                    else if (floatConvert)
                    {
                        if (type != FunctionVarTypes.Float)
                        {
                            return false;
                        }
                    }
                }
                
                // Проверка C-переменных
                else
                {
                    // Non-numeric tokens, dotted or not, are rejected at this point.
                    if (arg.Contains("."))
                    {
                        _ = parentFunction.ReferencesBlocks.Count(x => arg.Contains(x.Item4.ToLower()));
                        return false;
                    }

                    return false;
                }
            }

            return true;
        }
        
        /// <summary>
        /// Turns an argument already accepted by IsArgValid into address bytes. Registers and
        /// globals resolve through Compiler.GetGlobalVariableAddress, and numeric constants are
        /// stored in the constant pool.
        /// </summary>
        private static byte[] CompileArgument(string arg, Function parentFunction)
        {
            List<byte> buf = new List<byte>();

            if (System.Text.RegularExpressions.Regex.IsMatch(arg, @"^[i|r]\d+?$"))
            {
                char preffix = arg[0];
                int argIdx = Convert.ToInt32(arg[1..]);

                // Prefix maps to a global-variable type code, and unknown prefixes give 0xFF.
                byte type = preffix switch
                {
                    's' => 1,
                    'i' => GlobalVarsTypes.Int,
                    'f' => 3,
                    'v' => 4,
                    'p' => 5,
                    'r' => GlobalVarsTypes.Float,
                    _ => 0xFF
                };

                var addr = Compiler.GetGlobalVariableAddress(type, argIdx);
                buf.AddRange(BitConverter.GetBytes(addr));
            }
            else
            {
                System.Text.RegularExpressions.Match globalVarMatch = System.Text.RegularExpressions.Regex.Match(arg, @"global->(\w+?)(\d+?)$");

                if (globalVarMatch != null && globalVarMatch.Success)
                {
                    string globalType = globalVarMatch.Groups[1].Value; // int, float...
                    int globalId = Convert.ToInt32(globalVarMatch.Groups[2].Value); // 15

                    // The indexer relies on IsArgValid having confirmed the type name exists in
                    // typeDictionary.
                    uint addr = Compiler.GetGlobalVariableAddress(Compiler.typeDictionary[globalType], globalId);
                    buf.AddRange(BitConverter.GetBytes(addr));
                }
                else
                {
                    bool intConvert = int.TryParse(arg, out int intValue);
                    bool floatConvert = float.TryParse(arg, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out float _);

                    if (intConvert || floatConvert)
                    {
                        // The address is taken from the pool's current length before appending, so
                        // it points at the new constant's first byte. With 8 bytes already stored,
                        // the constant lands at pool offset 8.
                        uint addr = Compiler.GetConstantAddress(Compiler.ConstantsMemory.Count);

                        if (intConvert)
                        {
                            // Integers are stored as their 4 little- or big-endian bytes per
                            // platform via the uint cast. For example, -1 becomes FF FF FF FF on
                            // the usual little-endian hosts.
                            Compiler.ConstantsMemory.AddRange(BitConverter.GetBytes((uint)intValue));
                        }
                        else if (floatConvert)
                        {
                            // The value is reparsed with the invariant culture so "1.5" always
                            // uses a dot separator, and 4 single-precision bytes are stored.
                            var bytes = BitConverter.GetBytes(Convert.ToSingle(arg, CultureInfo.InvariantCulture));
                            Compiler.ConstantsMemory.AddRange(bytes);
                        }

                        // Every constant argument appends a new pool entry, even if an equal value
                        // is already stored.
                        buf.AddRange(BitConverter.GetBytes(addr));
                    }
                }
            }

            // A token matching none of the branches produces an empty array, adding no bytes to
            // the instruction.
            return buf.ToArray();
        }
    }
}
