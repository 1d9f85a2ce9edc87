/*
 * Compiles one call expression of the Logic language into a fixed-size call instruction and
 * records what the callee needs at run time. CompileFunctionCall splits off an optional return
 * target before "=" and an optional block name after ")as". It resolves each argument into an
 * ArgumentRecord and appends the resulting CallingArgumentCollection to the shared
 * CallingArguments list. A callee that is not compiled yet is compiled on the spot, with
 * DynamicVariableAddress raised by the caller's dynamic frame and the parser state put back
 * afterwards; a callee that is already compiled gets its nested collections copied by
 * AddRecursiveArguments. The caller's static, argument and identifier totals then grow by the
 * callee's totals, and the totals from before the call are written into the instruction as
 * offsets. GetGlobalVariablesSize sums the byte size of the project's global RAM variables and
 * adds the FRAM size.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Calbedor.Net.Classes.Utils;

namespace Calbedor.Net.Classes.Compilers
{
    public partial class Compiler
    {
        /// <summary>
        /// Сколько байт займут динамические переменные в буфере.
        /// Динамические переменные - это локальные переменные, существующие только в пределах фукнции, в которой они объявлены.
        /// При вызове функции значения динамических переменных перемещаются в стек вызывающей функции, что сохраняет их значения
        /// при возврате в вызывающий контекст.
        /// При обратном перемещении значения переменных происходит следующее:
        /// 
        /// - Обновление значений: После того как к функции выдаётся команда "ret" (возврат), значения динамических переменных
        /// восстанавливаются из стека в область памяти функции. Это означает, что если
        /// функция изменила значения этих переменных, эти изменения будут отменены, и переменные
        /// будут восстановлены в свое первоначальное состояние.
        /// </summary>
        private int DynamicVariableAddress { get; set; }

        /// <summary>
        /// Сколько байт займут зарезервированные переменные.
        /// Зарезервированные переменные - это статические переменные, у них есть такой же жизненый цикл - они существуют только в пределах своей функции,
        /// НО есть ОДНА очень большая разница -> они существуют ВСЕГДА в одной единственной копии, так что их значения будут сохраняться при
        /// обратном перемещении (после ret/return).
        /// </summary>
        private int StaticVariableAddress { get; set; }

        /// <summary>
        /// Returns the number of bytes written into buf starting at bufferOffset. It returns 0 when
        /// the text is not a well-formed "Logic-&gt;" call, and -1 on any failure, sometimes
        /// without adding a CompilerError. The ParentFunction, CallingArguments, ConstantsMemory,
        /// DynamicVariableAddress and the callee are mutated before most return points, so a -1
        /// result can leave partial bookkeeping behind.
        /// </summary>
        private int CompileFunctionCall(ref byte[] buf, int bufferOffset, string poland_str, Function ParentFunction, int line = 0, string FilePath = "")
        {
            // Every successful call writes exactly 15 bytes: 1 opcode byte, a 2-byte function
            // index, a 2-byte static offset, a 6-byte return-target block, a 2-byte argument
            // offset and a 2-byte identifier count.
            int returnLength = 0;
            string StackRet = "";
            string blockName = "";
            // Only an "=" after position 0 splits the text. For example "var0=Logic->Sum(var1,5)"
            // gives StackRet "var0" and leaves "Logic->Sum(var1,5)"; a leading "=" is left in
            // place, so the prefix check below fails.
            int Pos = poland_str.IndexOf("=");
            if (Pos > 0)
            {
                // The target is lowercased so the var/arg/i/r/global patterns below match it
                // regardless of case, while the call text keeps its case for the case-sensitive
                // function-name lookup.
                StackRet = new string(poland_str.Take(Pos).ToArray()).ToLower();
                poland_str = new string(poland_str.Skip(Pos + 1).ToArray());
            }
            if (poland_str.Contains(")as"))
            {
                // For "Logic->Sum(var1,5)asblk" the block name becomes "blk" and the text is cut
                // right after the ")", so the EndsWith(")") check below still passes. The name
                // keeps its case; later lookups compare it lowercased.
                var index = poland_str.IndexOf(")as");
                blockName = poland_str.Substring(index + 3);
                poland_str = poland_str.Substring(0, index + 1);
            }
            // Text without this prefix falls through to the final return with returnLength still
            // 0, so the caller receives 0 bytes and no error.
            if (poland_str.StartsWith("Logic->") || poland_str.StartsWith("logic->"))
            {
                if (poland_str.EndsWith(")"))
                {
                    // The count is taken on the lowercased text, so "Logic->" and "logic->" are
                    // counted together. Two calls merged into one line are reported as a warning,
                    // but compilation of this line still stops with -1.
                    if (Regex.Matches(poland_str.ToLower(), "logic->").Count > 1)
                    {
                        CompilerError.AddError(new CompilerError()
                        {
                            Location = CompilerError.ErrorLocation.Logic,
                            Type = CompilerError.ErrorType.SyntaxError,
                            Severity = CompilerError.ErrorSeverity.Warning,
                            Line = line,
                            FilePath = FilePath,
                            Message = "Более одного вызова функции в функциональной строке (вероятно пропущена \";\")"
                        });
                        return -1;
                    }

                    // Both groups are lazy. The name runs to the first "(" and the arguments run
                    // to the first ")" after it, so the parentheses are not matched as nested
                    // pairs.
                    Regex exp = new Regex(@"[L|l]ogic->(.+?)\((.*?)\)", RegexOptions.Compiled | RegexOptions.ECMAScript);
                    var match = exp.Match(poland_str);
                    if (match.Success)
                    {
                        string FuncName = match.Groups[1].Value;
                        string Args = match.Groups[2].Value;

                        // The lookup compares names exactly and case-sensitively. An unknown name
                        // reaches the "no function" error at the end of this method.
                        var calling = _Functions.FirstOrDefault(f => f.Name == FuncName);
                        if (calling != null)
                        {
                            // Empty pieces are dropped, so "()" yields zero arguments and "a,,b"
                            // yields two. The list is mutable because expanding a global structure
                            // below replaces one entry with several.
                            List<string> ArgumentsList = Args.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries).ToList();

                            CallingArgumentCollection collection = new CallingArgumentCollection();
                            collection.ParentFunction = ParentFunction;
                            collection.CallingFunction = calling;

                            // i is both the position in ArgumentsList and the index of the callee
                            // parameter being matched, so calling.Arguments[i] always refers to
                            // the parameter this argument fills.
                            for (int i = 0; i < ArgumentsList.Count; i++)
                            {
                                // The argument is lowercased once; every pattern and name
                                // comparison below, including structure names, works on this
                                // lowercased form.
                                string _arg = ArgumentsList[i].ToLower();
                                Namespace.GetGlobalVariables();
                                var globalStructures = Namespace.GetGlobalStructures();

                                // A "varN" argument names the caller's local variable N. Its
                                // record stores a slot count within the dynamic or static group,
                                // not a byte address, and AddressSet stays unset.
                                if (Regex.IsMatch(_arg, @"^var\d+?$"))
                                {
                                    // Проверить, что переменная Х на вызывающей функции имеет тот же тип, что и аргумент Y вызываемой функции,
                                    // если да, то оставить как есть, если нет - выдать ошибку
                                    try
                                    {
                                        // A non-numeric suffix or an N outside Variables throws,
                                        // and the catch returns -1 without recording a
                                        // CompilerError.
                                        int idx = Convert.ToInt32(_arg.Substring(3));
                                        // When the types differ, continue leaves this argument
                                        // without a record. The count check after the loop then
                                        // also reports a mismatch and returns -1.
                                        if (ParentFunction.Variables[idx].Type != calling.Arguments[i].Type)
                                        {
                                            CompilerError.AddError(new CompilerError()
                                            {
                                                Location = CompilerError.ErrorLocation.Logic,
                                                Type = CompilerError.ErrorType.CompilerError,
                                                Severity = CompilerError.ErrorSeverity.Error,
                                                Line = line,
                                                FilePath = FilePath,
                                                Message = $"Тип переменной {ParentFunction.Variables[idx].Name} не совпадает с типом аргумента {calling.Arguments[i].Name}."
                                            });

                                            continue;
                                        }

                                        // c1 and c2 count the dynamic and static variables that
                                        // come before the first variable whose Index equals idx.
                                        // With variables [dynamic, static, dynamic, target], c1 =
                                        // 2 and c2 = 1, so a dynamic target gets Address 2.
                                        int c1 = 0;
                                        int c2 = 0;
                                        foreach (var var in ParentFunction.Variables)
                                        {
                                            if (var.Index == idx)
                                            {
                                                break;
                                            }

                                            if (var.Modifiers.HasFlag(FunctionVarModifiers.Static))
                                            {
                                                c2++;
                                            }
                                            else
                                            {
                                                c1++;
                                            }
                                        }

                                        // The group flag of the variable itself picks the
                                        // identifier and which counter becomes its address.
                                        if (!ParentFunction.Variables[idx].Modifiers.HasFlag(FunctionVarModifiers.Static))
                                        {
                                            collection.Arguments.Add(new ArgumentRecord()
                                            {
                                                Identifier = "dynamic",
                                                Address = (uint)c1,
                                                ParentCollection = collection
                                            });
                                        }
                                        else
                                        {
                                            collection.Arguments.Add(new ArgumentRecord()
                                            {
                                                Identifier = "static",
                                                Address = (uint)c2,
                                                ParentCollection = collection
                                            });
                                        }
                                    }
                                    catch
                                    {
                                        return -1;
                                    }
                                }
                                else if (Regex.IsMatch(_arg, @"^arg\d+?$"))
                                {
                                    // Назначить адрес вызывающей аргумента, имя идентификатора, но пометить его как ПЕРЕДАВАЕМЫЙ напрямую
                                    try
                                    {
                                        // An "argN" argument forwards the caller's own parameter
                                        // N. N is validated against the caller's parameters, and a
                                        // bad N throws into the catch, which returns -1.
                                        int idx = Convert.ToInt32(_arg.Substring(3));
                                        if (ParentFunction.Arguments[idx].Type != calling.Arguments[i].Type)
                                        {
                                            CompilerError.AddError(new CompilerError()
                                            {
                                                Location = CompilerError.ErrorLocation.Logic,
                                                Type = CompilerError.ErrorType.CompilerError,
                                                Severity = CompilerError.ErrorSeverity.Error,
                                                Line = line,
                                                FilePath = FilePath,
                                                Message = $"Тип аргумента {ParentFunction.Arguments[idx].Name} не совпадает с типом аргумента {calling.Arguments[i].Name}."
                                            });

                                            continue;
                                        }

                                        // The caller's most recent incoming collection, which is
                                        // the last one whose CallingFunction is ParentFunction,
                                        // holds the record the caller itself received for
                                        // parameter idx; that record is cloned. If no such
                                        // collection exists, the null access throws and the catch
                                        // returns -1.
                                        var tmp_arg = (ArgumentRecord)CallingArguments.LastOrDefault(x => x.CallingFunction == ParentFunction).Arguments[idx].Clone();

                                        // These marks let AddRecursiveArguments later replace this
                                        // clone's address and identifier with those of whichever
                                        // collection feeds the caller in a copied call chain.
                                        tmp_arg.PassThrough = true;
                                        tmp_arg.PassIndex = idx;

                                        collection.Arguments.Add(tmp_arg);
                                    }
                                    catch
                                    {
                                        return -1;
                                    }
                                }
                                else
                                {
                                    // An "iN" or "rN" argument names global slot N of type code 2
                                    // or 6. Either form is accepted only for an Int parameter.
                                    if (Regex.IsMatch(_arg, @"^[i|r]\d+?$"))
                                    {
                                        char _x = _arg[0];
                                        // The character picks the code passed to
                                        // GetGlobalVariableAddress; the 0 fallback cannot occur
                                        // here because the pattern only admits i or r.
                                        byte _type = (byte)(_x == 'i' ? 2 : _x == 'r' ? 6 : 0);
                                        int _index = Convert.ToInt32(_arg.Substring(1));

                                        if (_type == 2 || _type == 6)
                                        {
                                            // Проверить, что глобальная переменная Х имеет тот же тип, что и аргумент Y вызываемой функции,
                                            // если да, то оставить как есть, если нет - выдать ошибку
                                            if (calling.Arguments[i].Type != FunctionVarTypes.Int)
                                            {
                                                CompilerError.AddError(new CompilerError()
                                                {
                                                    Location = CompilerError.ErrorLocation.Logic,
                                                    Type = CompilerError.ErrorType.CompilerError,
                                                    Severity = CompilerError.ErrorSeverity.Error,
                                                    Line = line,
                                                    FilePath = FilePath,
                                                    Message = $"Тип глобальной переменной не совпадает с типом аргумента {calling.Arguments[i].Name}."
                                                });

                                                continue;
                                            }
                                        }

                                        // The resolved global address is stored directly and
                                        // AddressSet marks it as final, unlike the slot counts
                                        // stored for varN.
                                        switch (_x)
                                        {
                                            case 'i':
                                                {
                                                    _type = 2;
                                                    collection.Arguments.Add(new ArgumentRecord()
                                                    {
                                                        Identifier = "int",
                                                        Address = GetGlobalVariableAddress(_type, _index),
                                                        ParentCollection = collection,
                                                        AddressSet = true
                                                    });

                                                }
                                                break;
                                            case 'r':
                                                {
                                                    _type = 6;
                                                    collection.Arguments.Add(new ArgumentRecord()
                                                    {
                                                        Identifier = "register",
                                                        Address = GetGlobalVariableAddress(_type, _index),
                                                        ParentCollection = collection,
                                                        AddressSet = true
                                                    });
                                                }
                                                break;
                                            default:
                                                return -1;
                                        }
                                    }
                                    else
                                    {
                                        // For "global->int12" the lazy groups yield type "int" and
                                        // index "12", because the digits at the end are kept out
                                        // of the type group. The lowercased argument is matched,
                                        // so the type string is lowercase.
                                        var gvm = Regex.Match(_arg, @"global->(\w+?)(\d+?)$");
                                        if (gvm != null && gvm.Success)
                                        {
                                            string _type_str = gvm.Groups[1].Value;
                                            string _index_str = gvm.Groups[2].Value;

                                            // A floating global is refused for any of the four
                                            // integral parameter types.
                                            if (_type_str is "float" or "double" or "fr_float" or "fr_double")
                                            {
                                                if (calling.Arguments[i].Type is FunctionVarTypes.Char or FunctionVarTypes.Byte or FunctionVarTypes.Short or FunctionVarTypes.Int)
                                                {
                                                    CompilerError.AddError(new CompilerError()
                                                    {
                                                        Location = CompilerError.ErrorLocation.Logic,
                                                        Type = CompilerError.ErrorType.CompilerError,
                                                        Severity = CompilerError.ErrorSeverity.Error,
                                                        Line = line,
                                                        FilePath = FilePath,
                                                        Message = $"Тип переменной {_arg} не совпадает с типом аргумента {calling.Arguments[i].Name}."
                                                    });

                                                    continue;
                                                }
                                            }

                                            // Substring tests also catch the unsigned names, since
                                            // "uchar" contains "char". An integral global is
                                            // refused only for a Float parameter; byte and short
                                            // parameters pass this test and are checked by size
                                            // below.
                                            if (_type_str.Contains("char") || _type_str.Contains("short") || _type_str.Contains("int") || _type_str.Contains("long"))
                                            {
                                                if (calling.Arguments[i].Type is FunctionVarTypes.Float)
                                                {
                                                    CompilerError.AddError(new CompilerError()
                                                    {
                                                        Location = CompilerError.ErrorLocation.Logic,
                                                        Type = CompilerError.ErrorType.CompilerError,
                                                        Severity = CompilerError.ErrorSeverity.Error,
                                                        Line = line,
                                                        FilePath = FilePath,
                                                        Message = $"Тип переменной {_arg} не совпадает с типом аргумента {calling.Arguments[i].Name}."
                                                    });

                                                    continue;
                                                }
                                            }

                                            byte _type;
                                            int _index;
                                            int argSize = 0;

                                            // The byte width expected by the parameter is 4 for
                                            // Int and Float, 1 for Char and Byte, and 2 for Short.
                                            // Any other parameter type leaves 0, which no global
                                            // size matches.
                                            switch (calling.Arguments[i].Type)
                                            {
                                                case FunctionVarTypes.Int:
                                                case FunctionVarTypes.Float:
                                                    argSize = 4;
                                                    break;
                                                case FunctionVarTypes.Char:
                                                case FunctionVarTypes.Byte:
                                                    argSize = 1;
                                                    break;
                                                case FunctionVarTypes.Short:
                                                    argSize = 2;
                                                    break;
                                            }

                                            // An unknown type string returns -1 without recording
                                            // a CompilerError.
                                            if (typeDictionary.ContainsKey(_type_str))
                                            {
                                                _type = typeDictionary[_type_str];
                                            }
                                            else
                                            {
                                                return -1;
                                            }

                                            if (!int.TryParse(_index_str, out _index))
                                            {
                                                return -1;
                                            }

                                            // The widths must be equal, so a global "short" passed
                                            // to an Int parameter fails here. The error adds no
                                            // record, so the count check also fires and returns
                                            // -1.
                                            if (argSize != typeSizes[_type])
                                            {
                                                CompilerError.AddError(new CompilerError()
                                                {
                                                    Location = CompilerError.ErrorLocation.Logic,
                                                    Type = CompilerError.ErrorType.CompilerError,
                                                    Severity = CompilerError.ErrorSeverity.Error,
                                                    Line = line,
                                                    FilePath = FilePath,
                                                    Message = $"Размер переменной {_arg} не совпадает с размером аргумента {calling.Arguments[i].Name}."
                                                });
                                            }
                                            else
                                            {
                                                // Unlike the other kinds, this record carries the
                                                // global's own size, and the lowercased argument
                                                // text is its identifier.
                                                collection.Arguments.Add(new ArgumentRecord()
                                                {
                                                    Identifier = _arg,
                                                    Address = GetGlobalVariableAddress(_type, _index),
                                                    Size = (uint)typeSizes[_type],
                                                    ParentCollection = collection,
                                                    AddressSet = true
                                                });
                                            }
                                        }
                                        else
                                        {
                                            // A numeric literal becomes a constant. Integer
                                            // parsing is tried first so "5" stays an integer,
                                            // while "1.5" or "2e3" only parse as float with the
                                            // invariant culture.
                                            if (int.TryParse(_arg, out int _x) || float.TryParse(_arg, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out float _y))
                                            {
                                                if (int.TryParse(_arg, out _x))
                                                {
                                                    // An integer literal fits any integral parameter,
                                                    // but it is still stored as 4 bytes below, whatever
                                                    // the parameter's width.
                                                    if (calling.Arguments[i].Type != FunctionVarTypes.Int && calling.Arguments[i].Type != FunctionVarTypes.Char && calling.Arguments[i].Type != FunctionVarTypes.Byte && calling.Arguments[i].Type != FunctionVarTypes.Short)
                                                    {
                                                        CompilerError.AddError(new CompilerError()
                                                        {
                                                            Location = CompilerError.ErrorLocation.Logic,
                                                            Type = CompilerError.ErrorType.CompilerError,
                                                            Severity = CompilerError.ErrorSeverity.Error,
                                                            Line = line,
                                                            FilePath = FilePath,
                                                            Message = $"Тип константы не совпадает с типом аргумента {calling.Arguments[i].Name}."
                                                        });
                                                    }
                                                    else
                                                    {
                                                        // The address is computed from ConstantsMemory.Count
                                                        // before the bytes are appended, so it points at
                                                        // this constant. With 8 bytes already stored, the
                                                        // literal 5 gets the address for offset 8, and Count
                                                        // becomes 12.
                                                        collection.Arguments.Add(new ArgumentRecord()
                                                        {
                                                            Identifier = "const",
                                                            Address = GetConstantAddress(ConstantsMemory.Count),
                                                            ParentCollection = collection,
                                                            AddressSet = true
                                                        });
                                                        // The bytes are appended in BitConverter's byte
                                                        // order, as an unsigned reinterpretation, so -1 is
                                                        // stored as 0xFFFFFFFF.
                                                        ConstantsMemory.AddRange(BitConverter.GetBytes((uint)_x));
                                                    }
                                                }
                                                else if (float.TryParse(_arg, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out float _y1))
                                                {
                                                    // A fractional literal is accepted only for a Float
                                                    // parameter and is stored as 4 single-precision
                                                    // bytes.
                                                    if (calling.Arguments[i].Type != FunctionVarTypes.Float)
                                                    {
                                                        CompilerError.AddError(new CompilerError()
                                                        {
                                                            Location = CompilerError.ErrorLocation.Logic,
                                                            Type = CompilerError.ErrorType.CompilerError,
                                                            Severity = CompilerError.ErrorSeverity.Error,
                                                            Line = line,
                                                            FilePath = FilePath,
                                                            Message = $"Тип константы не совпадает с типом аргумента {calling.Arguments[i].Name}."
                                                        });
                                                    }
                                                    else
                                                    {
                                                        var data = BitConverter.GetBytes(_y1);

                                                        collection.Arguments.Add(new ArgumentRecord()
                                                        {
                                                            Identifier = "const",
                                                            Address = GetConstantAddress(ConstantsMemory.Count),
                                                            ParentCollection = collection,
                                                            AddressSet = true
                                                        });

                                                        ConstantsMemory.AddRange(data);
                                                    }
                                                }
                                            }
                                            else if (globalStructures.Any(x => x.Name == _arg)) // Определить, является ли параметр глобальной структурой
                                            {
                                                // A structure name is replaced in place by the
                                                // literal names of its globals, and the
                                                // post-decrement brings the loop back to the same
                                                // position. For a structure S with globals g1 and
                                                // g2, the list [x, s] becomes [x, g1, g2], and g1 is
                                                // processed next as parameter 1.
                                                var st = globalStructures.First(x => x.Name == _arg); // Перебрать все глобальные переменные, вовлечённые в структуру
                                                                                                      // и добавить их литералы вместо самой структуры в ArgumentsList

                                                ArgumentsList.RemoveAt(i);
                                                ArgumentsList.InsertRange(i--, st.Globals.Select(x => x.LiteralName));
                                            }
                                            else if (_arg.Contains(".") && ParentFunction.ReferencesBlocks.Count(x => _arg.Contains(x.Item4.ToLower())) > 0)
                                            {
                                                CompilerError.AddError(new CompilerError()
                                                {
                                                    Location = CompilerError.ErrorLocation.Logic,
                                                    Type = CompilerError.ErrorType.CompilerError,
                                                    Severity = CompilerError.ErrorSeverity.Error,
                                                    Line = line,
                                                    FilePath = FilePath,
                                                    Message = "Передача элемента блока напрямую в аргумент не поддерживается. Используйте промежуточную переменную."
                                                });
                                            }
                                            else
                                            {
                                                // Any other text stops compilation immediately with
                                                // a syntax error, unlike the type errors above,
                                                // which let the loop go on.
                                                CompilerError.AddError(new CompilerError()
                                                {
                                                    Location = CompilerError.ErrorLocation.Logic,
                                                    Type = CompilerError.ErrorType.SyntaxError,
                                                    Severity = CompilerError.ErrorSeverity.Error,
                                                    Line = line,
                                                    FilePath = FilePath,
                                                    Message = "Неизвестный аргумент " + _arg
                                                });

                                                return -1;
                                            }
                                        }
                                    }
                                }
                            }

                            // This single check also catches every argument that was skipped by
                            // continue or refused without a record, so one bad argument normally
                            // yields two errors.
                            if (collection.Arguments.Count != calling.Arguments.Count)
                            {
                                CompilerError.AddError(new CompilerError()
                                {
                                    Location = CompilerError.ErrorLocation.Logic,
                                    Type = CompilerError.ErrorType.CompilerError,
                                    Severity = CompilerError.ErrorSeverity.Error,
                                    Line = line,
                                    FilePath = FilePath,
                                    Message = "Несовпадение количества аргументов."
                                });

                                return -1;
                            }

                            // The collection is appended before the callee is compiled, so
                            // collections created by calls inside the callee follow it in
                            // CallingArguments. AddRecursiveArguments relies on that order.
                            CallingArguments.Add(collection);

                            // The first call of a callee compiles its body here, so callees are
                            // compiled in the order they are first reached from their callers.
                            if (!calling.IsCompiled)  // если блока с таким именем еще нет
                            {
                                // то как применяемый блок
                            
                                var new_ref = ParentFunction.AssignedTreeNode.Add(calling); // формируем дерево
                                // The callee keeps the node created under its first caller; later
                                // calls copy this node.
                                calling.AssignedTreeNode = new_ref;

                                // Compiling the callee runs the same parser on another body, which
                                // can leave current_state and waitForLoopClosing changed; they are
                                // saved here so the caller resumes where it was.
                                var save_state = current_state;
                                var save_waitFlag = waitForLoopClosing;

                                // The caller's dynamic frame is 4 bytes per non-static variable.
                                // With 3 dynamic variables and a value of 8, the callee compiles
                                // with 20, the collection records 20, and the value returns to 8
                                // afterwards.
                                DynamicVariableAddress += ParentFunction.Variables.Count(x => !x.Modifiers.HasFlag(FunctionVarModifiers.Static)) * 4;

                                collection.DynamicAddressState = (uint)DynamicVariableAddress;

                                // A callee already marked with errors is not compiled again; a
                                // failed compile marks it, which makes this call return -1 after
                                // its bytes are written.
                                if (!calling.HasErrors)
                                    if (!calling.Compile())
                                        calling.HasErrors = true;

                                // Subtracting the same amount keeps DynamicVariableAddress
                                // balanced across nested calls, so it is back to its entry value
                                // once this call is done.
                                DynamicVariableAddress -= ParentFunction.Variables.Count(x => !x.Modifiers.HasFlag(FunctionVarModifiers.Static)) * 4;

                                // Only the fields that changed are put back; the parser's other
                                // state is not saved.
                                if (save_state != current_state)
                                {
                                    current_state = save_state;
                                }

                                if (save_waitFlag != waitForLoopClosing)
                                    waitForLoopClosing = save_waitFlag;
                            }
                            else    // если блок с таким именем уже есть
                            {
                                                            // то как используемый
                            
                                // Записываем - добавляем ссылку в наше дерево
                                var node_copy = calling.AssignedTreeNode.Copy();
                                // The copy is hung under the caller's node so the tree shows the
                                // callee again at this call site.
                                node_copy.Parent = ParentFunction.AssignedTreeNode;
                                ParentFunction.AssignedTreeNode.Nodes.Add(node_copy);

                                // The frame is raised exactly as in the first-call branch, so the
                                // copied collections record dynamic states that line up with this
                                // call's depth.
                                DynamicVariableAddress += ParentFunction.Variables.Count(x => !x.Modifiers.HasFlag(FunctionVarModifiers.Static)) * 4;

                                collection.DynamicAddressState = (uint)DynamicVariableAddress;

                                // Рекурсивно копируем все CallingArguments, связянные с вызванным блоком в чтобы каждый из них имел свою записб

                                AddRecursiveArguments(calling);

                                DynamicVariableAddress -= ParentFunction.Variables.Count(x => !x.Modifiers.HasFlag(FunctionVarModifiers.Static)) * 4;
                            }

                            {
                                // Each call takes the caller's current static total as its offset
                                // and then adds the callee's total. With 12 before and a callee of
                                // 8, this call writes 12 and the next call in the same caller
                                // writes 20.
                                var lastStaticSize = ParentFunction.StaticOverallSize;
                                ParentFunction.StaticOverallSize += calling.StaticOverallSize;

                                var lastArgumentsSize = ParentFunction.ArgumentOverallSize;
                                // Argument and identifier totals grow the same way, and the totals
                                // from before the call are what is written into the instruction.
                                ParentFunction.ArgumentOverallSize += calling.ArgumentOverallSize;

                                var lastIdentifiersCount = ParentFunction.IdentifiersCount;
                                ParentFunction.IdentifiersCount += calling.IdentifiersCount;

                                // BlocksCounters gathers, for each callee, one buffer position per
                                // call site in this caller.
                                if (!ParentFunction.BlocksCounters.ContainsKey(calling))
                                    ParentFunction.BlocksCounters.Add(calling, new List<int>());

                                // The position is taken before the opcode is written. With the
                                // opcode at s, the function index occupies s+1..s+2 and the static
                                // offset s+3..s+4, so s+4 is the last byte of the static offset.
                                ParentFunction.BlocksCounters[calling].Add(bufferOffset + 4);

                                // The opcode byte 176 is followed by the callee's FunctionIndex as
                                // a 2-byte value.
                                buf[bufferOffset++] = 176;
                                CopyToByteArray(ref buf, bufferOffset, (ushort)calling.FunctionIndex);
                                bufferOffset += 2;
                                returnLength += 3;

                                bool debug_mode = false;
                                // The form's mode selector is read inside the delegate given to
                                // InvokeIfRequired; index 0 sets debug_mode.
                                Parent_Form.InvokeIfRequired(() =>
                                {
                                    if (Parent_Form.tsWMode.SelectedIndex == 0) debug_mode = true;
                                    else debug_mode = false;
                                });

                                CopyToByteArray(ref buf, bufferOffset, (ushort)lastStaticSize);
                                bufferOffset += 2;
                                returnLength += 2;

                                // Each call site is recorded with the callee's current RefCount,
                                // which also numbers this call among all calls of the callee.
                                calling.References.Add((FilePath, line, calling.RefCount));
                                // A call without a block name still adds a reference entry, with
                                // an empty name.
                                if (ParentFunction != null && String.IsNullOrWhiteSpace(blockName))
                                {
                                    ParentFunction.ReferencesBlocks.Add((FilePath, line, calling, blockName, calling.RefCount, lastStaticSize));
                                }
                                if (ParentFunction != null && blockName != "")
                                {
                                    // Names are compared lowercased. A repeated name gives a
                                    // warning and replaces the old entry, so later lookups of that
                                    // name see this call.
                                    if (ParentFunction.ReferencesBlocks.Any(x => x.Item4.ToLower() == blockName.ToLower()))
                                    {
                                        var index = ParentFunction.ReferencesBlocks.FindIndex(x => x.Item4.ToLower() == blockName.ToLower());

                                        CompilerError.AddError(new CompilerError()
                                        {
                                            Location = CompilerError.ErrorLocation.Logic,
                                            Type = CompilerError.ErrorType.SyntaxError,
                                            Severity = CompilerError.ErrorSeverity.Warning,
                                            Line = line,
                                            FilePath = FilePath,
                                            Message = $"Блок с именем {blockName} уже существует на линии {ParentFunction.ReferencesBlocks[index].Item2}. Его объект будет переопределён"
                                        });

                                        ParentFunction.ReferencesBlocks[index] = (FilePath, line, calling, blockName, calling.RefCount, lastStaticSize);
                                    }
                                    else
                                    {
                                        ParentFunction.ReferencesBlocks.Add((FilePath, line, calling, blockName, calling.RefCount, lastStaticSize));
                                    }
                                }
                                // RefCount is raised only after recording, so the first call of a
                                // callee records 0.
                                calling.RefCount++;

                                // Without a return target the return type stays Void and unsigned,
                                // and only the zero-filled block below is written.
                                var ret_type = FunctionVarTypes.Void;
                                var ret_type_signed_flag = false;

                                if (StackRet != "")
                                {
                                    // Both dictionaries are indexed by the callee's declared type
                                    // name.
                                    ret_type = FunctionVarTypesDictionary[calling.Type];
                                    ret_type_signed_flag = FunctionVarTypesSignedFlagDictionary[calling.Type];
                                }

                                // Each target branch writes 6 bytes: a kind byte, a second byte,
                                // and a 4-byte address or index.
                                if (Regex.IsMatch(StackRet, @"^var\d+?$"))
                                {
                                    // записать в стек возвращаемое значения var#
                                    try
                                    {
                                        var _index = Convert.ToInt32(StackRet.Substring(3));
                                        var ret_variable_type = ParentFunction.Variables[_index];
                                        // A local variable counts as signed unless it carries the
                                        // Unsigned modifier, and both type and signedness must
                                        // match the callee's return.
                                        var variable_signed = !ret_variable_type.Modifiers.HasFlag(FunctionVarModifiers.Unsigned);

                                        if (ret_variable_type.Type != ret_type || variable_signed != ret_type_signed_flag)
                                        {
                                            CompilerError.AddError(new CompilerError()
                                            {
                                                Location = CompilerError.ErrorLocation.Logic,
                                                Type = CompilerError.ErrorType.CompilerError,
                                                Severity = CompilerError.ErrorSeverity.Error,
                                                Line = line,
                                                FilePath = FilePath,
                                                Message = "Тип возвращаемого значения функции не совпадает с типом переменной"
                                            });

                                            return -1;
                                        }

                                        // The kind byte 2 is followed by 1 for a static variable
                                        // or 0 for a dynamic one, and then the variable's index
                                        // within that group.
                                        CopyToByteArray(ref buf, bufferOffset, (byte)2);
                                        bufferOffset++;
                                        returnLength++;

                                        if (ret_variable_type.Modifiers.HasFlag(FunctionVarModifiers.Static))
                                        {
                                            CopyToByteArray(ref buf, bufferOffset, (byte)1);
                                            bufferOffset++;
                                            returnLength++;

                                            CopyToByteArray(ref buf, bufferOffset, GetVariableLocalStaticIndex(ParentFunction, _index));
                                            bufferOffset += 4;
                                            returnLength += 4;
                                        }
                                        else
                                        {
                                            CopyToByteArray(ref buf, bufferOffset, (byte)0);
                                            bufferOffset++;
                                            returnLength++;

                                            CopyToByteArray(ref buf, bufferOffset, GetVariableLocalDynamicIndex(ParentFunction, _index));
                                            bufferOffset += 4;
                                            returnLength += 4;
                                        }
                                    }
                                    catch
                                    {
                                        return -1;
                                    }
                                }
                                else if (Regex.IsMatch(StackRet, @"^arg\d+?$"))
                                {
                                    // записать в стек возвращаемое значения arg#
                                    try
                                    {
                                        // Storing into a caller parameter is refused outright; the
                                        // try and catch only wrap the error return.
                                        CompilerError.AddError(new CompilerError()
                                        {
                                            Location = CompilerError.ErrorLocation.Logic,
                                            Type = CompilerError.ErrorType.SyntaxError,
                                            Severity = CompilerError.ErrorSeverity.Error,
                                            Line = line,
                                            FilePath = FilePath,
                                            Message = "Запись в аргументы не поддерживается"
                                        });

                                        return -1;
                                    }
                                    catch
                                    {
                                        return -1;
                                    }
                                }
                                else if (Regex.IsMatch(StackRet, @"^[i|r]\d+?$"))
                                {
                                    // записать в стек возвращаемое значения i#
                                    char _x = StackRet[0];
                                    byte _index_type = 0;
                                    int _index = 0;

                                    // The i and r targets differ only by signedness, and both
                                    // require an Int return.
                                    switch (_x)
                                    {
                                        case 'i':
                                            {
                                                // An i target requires a signed Int return.
                                                _index_type = 2;

                                                if (ret_type != FunctionVarTypes.Int || !ret_type_signed_flag)
                                                {
                                                    CompilerError.AddError(new CompilerError()
                                                    {
                                                        Location = CompilerError.ErrorLocation.Logic,
                                                        Type = CompilerError.ErrorType.CompilerError,
                                                        Severity = CompilerError.ErrorSeverity.Error,
                                                        Line = line,
                                                        FilePath = FilePath,
                                                        Message = "Тип возвращаемого значения функции не совпадает с типом переменной"
                                                    });

                                                    return -1;
                                                }
                                            }
                                            break;
                                        case 'r':
                                            {
                                                // An r target requires an unsigned Int return.
                                                _index_type = 6;

                                                if (ret_type != FunctionVarTypes.Int || ret_type_signed_flag)
                                                {
                                                    CompilerError.AddError(new CompilerError()
                                                    {
                                                        Location = CompilerError.ErrorLocation.Logic,
                                                        Type = CompilerError.ErrorType.CompilerError,
                                                        Severity = CompilerError.ErrorSeverity.Error,
                                                        Line = line,
                                                        FilePath = FilePath,
                                                        Message = "Тип возвращаемого значения функции не совпадает с типом переменной"
                                                    });

                                                    return -1;
                                                }
                                            }
                                            break;
                                        default:
                                            return -1;
                                    }

                                    try
                                    {
                                        // A suffix that is not a number throws into the catch,
                                        // which returns -1 after the type check has passed.
                                        _index = Convert.ToInt32(StackRet.Substring(1));

                                        if (_index_type == 6 || _index_type == 2)
                                        {
                                            // Global targets write 4, then the size byte, then the
                                            // global address; the i and r forms use 4 as their
                                            // size byte.
                                            CopyToByteArray(ref buf, bufferOffset, (byte)4);
                                            bufferOffset++;
                                            returnLength++;

                                            CopyToByteArray(ref buf, bufferOffset, (byte)4);
                                            bufferOffset++;
                                            returnLength++;

                                            CopyToByteArray(ref buf, bufferOffset, GetGlobalVariableAddress(_index_type, _index));
                                            bufferOffset += 4;
                                            returnLength += 4;
                                        }
                                    }
                                    catch
                                    {
                                        return -1;
                                    }
                                }
                                else
                                {
                                    var gvm = Regex.Match(StackRet, @"global->(\w+?)(\d+?)$");
                                    if (gvm != null && gvm.Success) // записать в стек возвращаемое значения global->type#
                                    {
                                        string _type_str = gvm.Groups[1].Value;
                                        string _index_str = gvm.Groups[2].Value;
                                        // The type string is read through the dictionaries before
                                        // any validity check, and these lookups are outside the
                                        // try.
                                        FunctionVarTypes _var_type = FunctionVarTypesDictionary[_type_str];

                                        byte _index_type;
                                        int _index;
                                        bool _var_type_signed = FunctionVarTypesSignedFlagDictionary[_type_str];

                                        // Type and signedness of the global must both match the
                                        // callee's return, so "global->uint3" needs an unsigned
                                        // Int return.
                                        if (_var_type != ret_type || _var_type_signed != ret_type_signed_flag)
                                        {
                                            CompilerError.AddError(new CompilerError()
                                            {
                                                Location = CompilerError.ErrorLocation.Logic,
                                                Type = CompilerError.ErrorType.CompilerError,
                                                Severity = CompilerError.ErrorSeverity.Error,
                                                Line = line,
                                                FilePath = FilePath,
                                                Message = "Тип возвращаемого значения функции не совпадает с типом переменной"
                                            });

                                            return -1;
                                        }

                                        if (typeDictionary.ContainsKey(_type_str))
                                        {
                                            _index_type = typeDictionary[_type_str];
                                        }
                                        else
                                        {
                                            return -1;
                                        }

                                        if (!int.TryParse(_index_str, out _index))
                                        {
                                            return -1;
                                        }

                                        try
                                        {
                                            // The second byte is the global's byte size from
                                            // typeSizes, so the block describes how many bytes to
                                            // store.
                                            CopyToByteArray(ref buf, bufferOffset, (byte)4);
                                            bufferOffset++;
                                            returnLength++;

                                            CopyToByteArray(ref buf, bufferOffset, (byte)typeSizes[_index_type]);
                                            bufferOffset++;
                                            returnLength++;

                                            CopyToByteArray(ref buf, bufferOffset, GetGlobalVariableAddress(_index_type, _index));
                                            bufferOffset += 4;
                                            returnLength += 4;
                                        }
                                        catch
                                        {
                                            return -1;
                                        }

                                    }
                                    else if (String.IsNullOrWhiteSpace(StackRet))
                                    {
                                        // Возвращаемое значение никуда не записывается, но поля всё равно заполняются нулями
                                        CopyToByteArray(ref buf, bufferOffset, (byte)0);
                                        bufferOffset++;
                                        returnLength++;

                                        CopyToByteArray(ref buf, bufferOffset, (byte)0);
                                        bufferOffset++;
                                        returnLength++;

                                        // The int overload writes 4 zero bytes, so even without a
                                        // target the block is 6 bytes long and the instruction
                                        // keeps its fixed layout.
                                        CopyToByteArray(ref buf, bufferOffset, 0);
                                        bufferOffset += 4;
                                        returnLength += 4;
                                    }
                                    else
                                    {
                                        // An unrecognized target is only a warning, but
                                        // compilation of this line still stops with -1.
                                        CompilerError.AddError(new CompilerError()
                                        {
                                            Location = CompilerError.ErrorLocation.Logic,
                                            Type = CompilerError.ErrorType.SyntaxError,
                                            Severity = CompilerError.ErrorSeverity.Warning,
                                            Line = line,
                                            FilePath = FilePath,
                                            Message = "Неизвестный токен возвращаемого значения функции (" + StackRet + ")"
                                        });

                                        return -1;
                                    }
                                }

                                // The argument offset is written in 4-byte units. A previous total
                                // of 16 bytes is written as 4.
                                CopyToByteArray(ref buf, bufferOffset, (ushort)(lastArgumentsSize / 4));
                                bufferOffset += 2;
                                returnLength += 2;

                                CopyToByteArray(ref buf, bufferOffset, (ushort)lastIdentifiersCount);
                                bufferOffset += 2;
                                returnLength += 2;

                                // A callee with errors still gets its full instruction written,
                                // but the call reports -1 so the caller fails as well.
                                if (calling.HasErrors)
                                {
                                    return -1;
                                }
                            }
                        }
                        else
                        {
                            CompilerError.AddError(new CompilerError()
                            {
                                Location = CompilerError.ErrorLocation.Logic,
                                Type = CompilerError.ErrorType.SyntaxError,
                                Severity = CompilerError.ErrorSeverity.Error,
                                Line = line,
                                FilePath = FilePath,
                                Message = "Нет функции с именем " + FuncName
                            });

                            return -1;
                        }
                    }
                }
            }

            // At this point returnLength is 15 after a complete call, or 0 when the text was not a
            // recognizable call.
            return returnLength;
        }

        /// <summary>
        /// Repeats the argument collections of every call nested inside calling, so that this new
        /// call site has its own records. It assumes that CallingArguments is in compile order and
        /// that the collection for the new call was just appended.
        /// </summary>
        void AddRecursiveArguments(Function calling)
        {
            // The node count of the callee's tree bounds how many collections after its first one
            // belong to its nested calls; functionCount - 1 of them are copied.
            var functionCount = calling.AssignedTreeNode.Count();
            // The first collection for the callee is the one from its original compile; its nested
            // collections directly follow it. If none exists, beg is -1 and copying starts at the
            // beginning of the list.
            int beg = CallingArguments.FindIndex(x => x.CallingFunction == calling);

            // The range is taken out into a list first, because the loop appends to
            // CallingArguments while it runs.
            foreach (var calling_ in CallingArguments.Skip(beg + 1).Take(functionCount - 1).ToList())
            {
                var copy = (CallingArgumentCollection)(calling_.Clone());
                // The most recent collection for the copy's caller is the one just appended for
                // this call chain, since copies are added in order. In a chain D calls B and B
                // calls C(arg0), the copy for C resolves arg0 against the new D-to-B collection.
                var parentCollection = CallingArguments.LastOrDefault(x => x.CallingFunction == copy.ParentFunction);

                foreach (ArgumentRecord arg in copy.Arguments)
                {
                    // Only forwarded arguments are rebound. They take the address, the AddressSet
                    // flag and the identifier of the record at PassIndex in that collection, so a
                    // value forwarded through several levels ends at the outermost caller's
                    // record.
                    if (arg.PassThrough)
                    {
                        arg.Address = parentCollection.Arguments[arg.PassIndex].Address;
                        arg.AddressSet = parentCollection.Arguments[arg.PassIndex].AddressSet;
                        arg.Identifier = parentCollection.Arguments[arg.PassIndex].Identifier;
                    }
                }

                // Each copy records the dynamic state raised by its own caller's frame on top of
                // the current value, and the value is restored after each copy.
                DynamicVariableAddress += (copy.ParentFunction.Variables.Count(x => !x.Modifiers.HasFlag(FunctionVarModifiers.Static))) * 4;

                copy.DynamicAddressState = (uint)DynamicVariableAddress;

                CallingArguments.Add(copy);

                DynamicVariableAddress -= (copy.ParentFunction.Variables.Count(x => !x.Modifiers.HasFlag(FunctionVarModifiers.Static))) * 4;
            }
        }

        /// <summary>
        /// Получить общий размер памяти для глобальных РЕГИСТРОВ переменных
        /// </summary>
        /// <returns> Общий размер памяти для глобальных регистров переменных (в байтах) </returns>
        static uint GetGlobalVariablesSize()
        {
            // Chars take 1 byte, shorts 2, ints, longs and floats 4, and doubles 8, signed and
            // unsigned alike. For 2 chars, 1 int and 1 double this gives 2 + 4 + 8 = 14 bytes.
            var _var_size = (uint)(Program.MainForm.ProjectHandler.RAMCharCount +
                                   Program.MainForm.ProjectHandler.RAMUCharCount +
                                   2 * Program.MainForm.ProjectHandler.RAMShortCount +
                                   2 * Program.MainForm.ProjectHandler.RAMUShortCount +
                                   4 * Program.MainForm.ProjectHandler.RAMIntCount +
                                   4 * Program.MainForm.ProjectHandler.RAMUIntCount +
                                   4 * Program.MainForm.ProjectHandler.RAMLongCount +
                                   4 * Program.MainForm.ProjectHandler.RAMULongCount +
                                   4 * Program.MainForm.ProjectHandler.RAMFloatCount +
                                   8 * Program.MainForm.ProjectHandler.RAMDoubleCount);

            // The FRAM size is added to the variable bytes, so the result covers both areas as one
            // total.
            return (uint)Program.MainForm.ProjectHandler.FRAM_Size + _var_size;
        }
    }
}
