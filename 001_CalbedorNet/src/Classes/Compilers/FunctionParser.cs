/*
 * Splits preprocessed source into Function objects in one pass over its lines, tracking brace
 * depth. A line that matches the header pattern at depth 0 becomes the pending definition. When an
 * opening brace is seen at depth 0, that header is parsed into name, return type, block and
 * interrupt flags and arguments. When depth drops back to 0, the lines from the header through the
 * closing brace become the function's Text. #filestart and #fileend markers keep a stack of file
 * paths and line bases, so each function records its own file and a line number relative to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Calbedor.Net.Classes.Utils;

namespace Calbedor.Net.Classes.Compilers;

public class FunctionsParser
{
    /// <summary>
    /// Парсит функции из препроцессированного исходного кода.
    /// </summary>
    /// <param name="PreprocessedLogic">Препроцессированный исходный код без объявлений param, enum и без комментариев.</param>
    /// <returns>Найденные в исходном коде функции и их исходный код.</returns>
    public static List<Function> ParseFunctions(string[] PreprocessedLogic)
    {
        var FunctionList = new List<Function>();

        // Group 1 is the words before the name (the type with any block or interrupt prefix),
        // group 2 is the name and group 3 is the raw text inside the first pair of parentheses.
        // Example: 'block int f(int a, pointer char p)' gives 'block int', 'f' and 'int a, pointer
        // char p'.
        var FunctionRE = new Regex(@"([\w| ]+)\s+?(\w+?)\s*?\((.*?)\)", RegexOptions.Compiled | RegexOptions.ECMAScript);
        var FileStartRE = new Regex(@"#filestart @ \<(.+?)\>", RegexOptions.Compiled | RegexOptions.ECMAScript);
        var FileEndRE = new Regex(@"#fileend", RegexOptions.Compiled | RegexOptions.ECMAScript);

        Function? _supposedFunc = null;
        string _potentialDefinition = "";
        int _potentialDefinitionStart = 0;

        var filepathStack = new Stack<string>();
        var startlineStack = new Stack<int>();

        // The base entry stands for the outermost text, with path '/' and line base 0.
        filepathStack.Push("/");
        startlineStack.Push(0);

        int _func_scope = 0;

        for (int line = 0; line < PreprocessedLogic.Length; line++)
        {
            var txt = PreprocessedLogic[line].Trim();

            var fstm = FileStartRE.Match(txt);

            if (fstm.Success)
            {
                startlineStack.Push(startlineStack.Pop() - 1);
                filepathStack.Push(fstm.Groups[1].Value);
                startlineStack.Push(line + 1);
            }

            var fenm = FileEndRE.Match(txt);

            if (fenm.Success)
            {
                // On leaving a file its path and base are popped, and the enclosing base grows by
                // the lines the file took plus 2. Example: base 11 and #fileend at index 20 add 11
                // to the outer base, so later outer lines map back to their own numbering.
                filepathStack.Pop();
                var tmpLine = startlineStack.Pop();
                startlineStack.Push(startlineStack.Pop() + (line - tmpLine + 2));
            }

            // Marker lines and comments start with '#', so after this cut they leave nothing that
            // can match a header or count as a brace.
            var idx = txt.IndexOf('#');
            if (idx != -1)
                txt = txt.Substring(0, idx);

            var fm = FunctionRE.Match(txt);
            // At depth 0 any matching line is a candidate header. Inside a function only a match
            // whose prefix is exactly a type name qualifies, which keeps calls such as 'x(1)' out;
            // that case is reported as a nested definition but still replaces the pending header.
            if (fm.Success && (_func_scope == 0 || Classes.Compilers.Type.types.Contains(fm.Groups[1].Value)))
            {
                _potentialDefinition = txt;
                _potentialDefinitionStart = line;

                if (_func_scope > 0)
                {
                    CompilerError.AddError(new CompilerError
                    {
                        Location = CompilerError.ErrorLocation.Logic,
                        Type = CompilerError.ErrorType.SyntaxError,
                        Severity = CompilerError.ErrorSeverity.Error,
                        Line = -1,
                        Message = $"Объявление функции ({fm.Groups[2]}) внутри функции."
                    });
                }
            }

            int _localScoped = txt.Count(c => c == '{');
            int _localScoper = txt.Count(c => c == '}');

            // if we're enterting function body:
            if (_localScoped > 0)
            {
                // The header is parsed only when the first '{' arrives at depth 0, so a header and
                // its brace may sit on different lines; the last candidate line before the brace
                // is the one used.
                if (_func_scope == 0 && !string.IsNullOrWhiteSpace(_potentialDefinition))
                {
                    var fm2 = FunctionRE.Match(_potentialDefinition);
                    if (fm2.Success)
                    {
                        var ttype = fm2.Groups[1].Value;
                        var fname = fm2.Groups[2].Value;
                        var fargs = fm2.Groups[3].Value;

                        bool _isBlock = false;
                        // 'block ' is stripped before the Function is built and 'interrupt '
                        // after; each prefix is recognised only when followed by a space.
                        if (ttype.Contains("block "))
                        {
                            ttype = ttype.Replace("block ", "");
                            _isBlock = true;
                        }

                        // The start line is relative to the current file: the header's index minus
                        // that file's base, plus one.
                        _supposedFunc = new Function(filepathStack.Peek(), _potentialDefinitionStart - startlineStack.Peek() + 1);
                        _supposedFunc.IsBlock = _isBlock;
                        _supposedFunc.Name = fname;

                        if (ttype.Contains("interrupt "))
                        {
                            ttype = ttype.Replace("interrupt ", "");
                            _supposedFunc.IsInterruptFunction = true;
                        }

                        // An unknown return type is reported, but the text is still stored as
                        // Type.
                        if (!Classes.Compilers.Type.types.Contains(ttype))
                        {
                            CompilerError.AddError(new CompilerError
                            {
                                Location = CompilerError.ErrorLocation.Logic,
                                Type = CompilerError.ErrorType.SyntaxError,
                                Severity = CompilerError.ErrorSeverity.Error,
                                Line = line - startlineStack.Peek() + 1,
                                FilePath = filepathStack.Peek(),
                                Message = $"Неправильный тип функции. ({fname})"
                            });
                        }

                        _supposedFunc.Type = ttype;

                        var farr = new List<FunctionVariable>();

                        if (!string.IsNullOrWhiteSpace(fargs))
                        {
                            var argsplit = fargs.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);

                            for (int i = 0; i < argsplit.Length; i++)
                            {
                                var arg = argsplit[i].Split(new[] { " " }, StringSplitOptions.RemoveEmptyEntries);

                                string argType = "";
                                string argName = "";
                                string argModifier = "";

                                // An argument is either 'type name' or 'pointer type name'. Any
                                // other word count leaves type and name empty, so the type reaches
                                // the default branch and is reported.
                                if (arg.Length == 3 && arg[0] == "pointer")
                                {
                                    argType = arg[1];
                                    argName = arg[2];
                                    argModifier = arg[0];
                                }
                                else if (arg.Length == 2)
                                {
                                    argType = arg[0];
                                    argName = arg[1];
                                    argModifier = "";
                                }

                                FunctionVariable funcArgument = new FunctionVariable();

                                funcArgument.Name = argName;
                                funcArgument.IsArgument = true;
                                funcArgument.Modifiers = 0;
                                funcArgument.Index = farr.Count;
                                funcArgument.ParentFunc = _supposedFunc;

                                // double shares Float with float, and long shares Int with int;
                                // the u-prefixed names also set the Unsigned flag.
                                switch (argType.ToLower())
                                {
                                    case "double":
                                        funcArgument.Type = FunctionVarTypes.Float;
                                        break;
                                    case "float":
                                        funcArgument.Type = FunctionVarTypes.Float;
                                        break;
                                    case "char":
                                        funcArgument.Type = FunctionVarTypes.Char;
                                        break;
                                    case "short":
                                        funcArgument.Type = FunctionVarTypes.Short;
                                        break;
                                    case "int":
                                        funcArgument.Type = FunctionVarTypes.Int;
                                        break;
                                    case "long":
                                        funcArgument.Type = FunctionVarTypes.Int;
                                        break;
                                    case "uchar":
                                        funcArgument.Modifiers |= FunctionVarModifiers.Unsigned;
                                        funcArgument.Type = FunctionVarTypes.Char;
                                        break;
                                    case "ushort":
                                        funcArgument.Modifiers |= FunctionVarModifiers.Unsigned;
                                        funcArgument.Type = FunctionVarTypes.Short;
                                        break;
                                    case "uint":
                                        funcArgument.Modifiers |= FunctionVarModifiers.Unsigned;
                                        funcArgument.Type = FunctionVarTypes.Int;
                                        break;
                                    case "ulong":
                                        funcArgument.Modifiers |= FunctionVarModifiers.Unsigned;
                                        funcArgument.Type = FunctionVarTypes.Int;
                                        break;

                                    // A struct type expands into one argument per member, named
                                    // struct::Type::arg.member, each taking the next index.
                                    // Example: argument p of a struct P with members x and y gives
                                    // struct::P::p.x and struct::P::p.y. The continue skips the
                                    // modifier switch and the add of funcArgument for the struct
                                    // argument itself.
                                    default:
                                        // here if argType is something unbeliveable
                                        // we might need to take from namespace's global structures
                                        var structNs = Namespace.GetGlobalStructureDefinitions();
                                        if (structNs.Any(s => s.Name == argType))
                                        {
                                            var structDef = structNs.First(s => s.Name == argType);

                                            foreach (var globalVar in structDef.Variables)
                                            {

                                                var funcArg = new FunctionVariable()
                                                {
                                                    Name = $"struct::{structDef.Name}::{argName}.{globalVar.Name}",
                                                    IsArgument = true,
                                                    Index = farr.Count,
                                                    ParentFunc = _supposedFunc,
                                                    Type = GlobalVariable.ConvertToFunctionVarType(globalVar),
                                                    Modifiers = GlobalVariable.ConvertToFunctionVarModifier(globalVar)
                                                };

                                                farr.Add(funcArg);
                                            }
                                            continue;
                                        }

                                        CompilerError.AddError(new CompilerError
                                        {
                                            Location = CompilerError.ErrorLocation.Logic,
                                            Type = CompilerError.ErrorType.CompilerError,
                                            Severity = CompilerError.ErrorSeverity.Error,
                                            Line = line - startlineStack.Peek() + 1,
                                            FilePath = filepathStack.Peek(),
                                            Message = $"Неизвестный тип аргумента функции: {argName}"
                                        });
                                        break;
                                }


                                // Only 'pointer' or no modifier passes; since the three-word form
                                // is only taken when the first word is 'pointer', the default
                                // branch is reached only through other code paths.
                                switch (argModifier.ToLower())
                                {
                                    case "pointer":
                                        funcArgument.Modifiers |= FunctionVarModifiers.Pointer;
                                        break;
                                    case "":
                                        break;
                                    default:
                                        CompilerError.AddError(new CompilerError
                                        {
                                            Location = CompilerError.ErrorLocation.Logic,
                                            Type = CompilerError.ErrorType.CompilerError,
                                            Severity = CompilerError.ErrorSeverity.Error,
                                            Line = line - startlineStack.Peek() + 1,
                                            FilePath = filepathStack.Peek(),
                                            Message = $"Неизвестный модификатор аргумента функции: {argName}"
                                        });
                                        break;
                                }

                                farr.Add(funcArgument);
                            }
                        }

                        _supposedFunc.Arguments = farr;

                        // Each slot counts 4 bytes, so a struct argument with three members adds
                        // 12 to both sizes.
                        _supposedFunc.ArgumentSize = farr.Count * 4;
                        _supposedFunc.ArgumentOverallSize = farr.Count * 4;
                    }
                    else
                    {
                        CompilerError.AddError(new CompilerError
                        {
                            Location = CompilerError.ErrorLocation.Logic,
                            Type = CompilerError.ErrorType.SyntaxError,
                            Severity = CompilerError.ErrorSeverity.Error,
                            Line = line - startlineStack.Peek() + 1,
                            FilePath = filepathStack.Peek(),
                            Message = $"Ошибка определения метаданных функции ({_potentialDefinition})"
                        });
                    }
                }
            }

            // Depth is updated after the header handling, so the line holding the opening brace is
            // still treated as depth 0 above.
            _func_scope += _localScoped;

            _func_scope -= _localScoper;

            // When depth returns to 0 with a function pending, the lines from the header through
            // this line are copied as its Text; a header, body and closing brace on one line give
            // a one-line Text.
            if (_func_scope == 0 && _supposedFunc != null)
            {
                _supposedFunc.Text = new string[line - _potentialDefinitionStart + 1];

                for (int i = _potentialDefinitionStart; i <= line; i++)
                {
                    _supposedFunc.Text[i - _potentialDefinitionStart] = PreprocessedLogic[i];
                }


                // A repeated name is reported, yet the function is still added, so the returned
                // list can hold two functions with the same name.
                if (FunctionList.FirstOrDefault(f => f.Name == _supposedFunc.Name) != null)
                {
                    CompilerError.AddError(new CompilerError
                    {
                        Location = CompilerError.ErrorLocation.Logic,
                        Type = CompilerError.ErrorType.CompilerError,
                        Severity = CompilerError.ErrorSeverity.Error,
                        Line = -1,
                        Message = $"Повторное определение функции с именем: {_supposedFunc.Name}"
                    });
                }

                FunctionList.Add(_supposedFunc);
                // The pending state is cleared, so the next header at depth 0 starts a new
                // function.
                _supposedFunc = null;
                _potentialDefinition = "";
                _potentialDefinitionStart = 0;
            }
        }

        return FunctionList;
    }
}
