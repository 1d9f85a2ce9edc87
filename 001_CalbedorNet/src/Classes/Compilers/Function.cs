/*
 * Holds one parsed function of the source language and turns its body text into compiled bytes.
 * FunctionsParser fills Name, Type, Text and Arguments. Compile then runs HandleVariables, which
 * scans the top-level declarations in the body, registers them as Variables through AddVariable,
 * strips the outer braces and rewrites every argument and local name to an ARGn or VARn token. The
 * rewritten lines and the indexes of the declaration lines go to MainForm.Compiler.Compile_Logic,
 * whose result sets Data and IsCompiled. Name clashes and bad declarations are reported through
 * CompilerError.AddError rather than thrown, so scanning goes on after an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calbedor.Net.Classes.Utils;

namespace Calbedor.Net.Classes.Compilers;

public class Function
{
    // strings stuff
    private string _FilePath;
    /// <summary>
    /// Line of the function header within its own source file, as computed by FunctionsParser;
    /// error lines here are built as this value plus a line offset inside Text.
    /// </summary>
    private int _FunctionStartLine;

    public string Name { get; set; }
    public string Type { get; set; } //i.e void, int..
    public string[] Text { get; set; }

    public TreeNode<Function> AssignedTreeNode { get; set; }

    public byte[] Data { get; private set; }
    public bool IsCompiled { get; private set; }
    public bool HasErrors { get; set; }
    public bool IsBlock { get; set; }
    public int RefCount { get; set; }

    // index in FunctionsTable - technical things member
    public int FunctionIndex { get; set; } = -1;
    /// <summary>
    /// Size fields below are counted in 4-byte slots by AddVariable and by FunctionsParser, one
    /// slot per variable or argument.
    /// </summary>
    public int StaticAddress { get; set; }
    /// <summary>
    /// AddVariable adds 4 here, and to StaticOverallSize, for each accepted local that carries the
    /// Static flag.
    /// </summary>
    public int StaticSize { get; set; } // size of current function's all static variables - according to compile-time know-ledge. = for {} blocks only  
    public int StaticOverallSize { get; set; } // overall size, useful when referencing blocks or something alike in other functions.
    public int DynamicAddress { get; set; }
    /// <summary>
    /// AddVariable adds 4 here for each accepted local without the Static flag.
    /// </summary>
    public int DynamicSize { get; set; } // size of current function's all dynamic variables (not static!) - according to compile-time know-ledge
    /// <summary>
    /// FunctionsParser sets this to 4 per argument slot, so a struct argument counts 4 for each of
    /// its members.
    /// </summary>
    public int ArgumentSize { get; set; } // total size of arguments (without summing previous function's args)
    public int ArgumentOverallSize { get; set; } // summed up with caller's function's args size
    public int IdentifierOffset => 1;

    public string FilePath
    {
        get { return _FilePath; }
    }

    public int FileLine
    {
        get { return _FunctionStartLine; }
    }

    /// <summary>
    /// Functions variables.
    /// </summary>
    public List<FunctionVariable> Variables { get; set; } = new List<FunctionVariable>();

    /// <summary>
    /// "Raw" length related to .text segment of this function (without arguments packing / unpacking)
    /// </summary>
    public int FunctionAddress { get; set; }

    /// <summary>
    /// Lists function references into function by address. (FuncName, varReferencecIndex, fileLine)
    /// </summary>
    public List<(string, int, int)> References { get; set; } = new List<(string, int, int)>();

    /// <summary>
    /// Lists block functions references into function by their addresses. (BlockName, varReferencecIndex, block, funcname, actualreferenceid idx, fileLine)
    /// </summary>
    public List<(string, int, Function, string, int, int)> ReferencesBlocks { get; set; } = new List<(string, int, Function, string, int, int)>();

    /// <summary>
    /// List of local function variables.
    /// </summary>
    public List<FunctionVariable> Arguments { get; set; } = new List<FunctionVariable>();

    /// <summary>
    /// Defines, if this function is interrupt handler. (__attribute__((interrupt)
    /// </summary>
    public bool IsInterruptFunction { get; set; }

    /// <summary>
    /// Count of all possible identifiers runtime can.
    /// </summary>
    public int IdentifiersCount { get; set; } = 1;

    /// <summary>
    /// List which contains number of references blocks functions will get from target function.
    /// </summary>
    public Dictionary<Function, List<int>> BlocksCounters { get; set; } = new Dictionary<Function, List<int>>();

    /// <summary>
    /// Only the file path and start line are fixed at construction; every other member is assigned
    /// later by the parser or by HandleVariables.
    /// </summary>
    public Function(string path, int StartLine)
    {
        _FilePath = path;
        _FunctionStartLine = StartLine;
    }

    /// <summary>
    /// Registers one local unless its name is already taken. The checks run in order (global name,
    /// global literal name, existing local, argument), and the first one that matches reports an
    /// error and adds nothing. Each accepted variable counts 4 bytes, the same as
    /// FunctionVariable.GetSize, in either the static or the dynamic total. Example: 'static int a,
    /// b;' adds 8 to StaticSize and 8 to StaticOverallSize.
    /// </summary>
    private void AddVariable(string name, int index, FunctionVarTypes type, FunctionVarModifiers modifier, int line)
    {
        if (Namespace.ContainsName(name))
        {
            CompilerError.AddError(new CompilerError
            {
                Location = CompilerError.ErrorLocation.Logic,
                Type = CompilerError.ErrorType.SyntaxError,
                Severity = CompilerError.ErrorSeverity.Error,
                FilePath = _FilePath,
                Line = _FunctionStartLine + line,
                Message = $"Имя {name} уже занято глобальной переменной"
            });
            return;
        }

        // The second check goes through the literal-name table, so the message shows the name
        // Namespace.GetVariableName returns for it, not the raw text.
        if (Namespace.ContainsLiteralName(name))
        {
            CompilerError.AddError(
                new CompilerError
                {
                    Location = CompilerError.ErrorLocation.Logic,
                    Type = CompilerError.ErrorType.SyntaxError,
                    Severity = CompilerError.ErrorSeverity.Error,
                    FilePath = _FilePath,
                    Line = _FunctionStartLine + line,
                    Message = $"Имя {Namespace.GetVariableName(name)} уже занято глобальной переменной"
                });
            return;
        }

        if (Variables.Any(x => x.Name == name))
        {
            CompilerError.AddError(new CompilerError()
                { Location = CompilerError.ErrorLocation.Logic, Type = CompilerError.ErrorType.SyntaxError, Severity = CompilerError.ErrorSeverity.Error, FilePath = _FilePath, Line = _FunctionStartLine + line, Message = $"Имя {name} уже занято локальной переменной" });
            return;
        }

        if (Arguments.Any(x => x.Name == name))
        {
            CompilerError.AddError(new CompilerError()
                { Location = CompilerError.ErrorLocation.Logic, Type = CompilerError.ErrorType.SyntaxError, Severity = CompilerError.ErrorSeverity.Error, FilePath = _FilePath, Line = _FunctionStartLine + line, Message = $"Имя {name} уже занято аргументов" });
            return;
        }

        // The index comes from the caller, which passes Variables.Count, so accepted locals get 0,
        // 1, 2 in declaration order; these indexes later form the VARn tokens.
        FunctionVariable fnVar = new FunctionVariable();
        fnVar.Name = name;
        fnVar.Type = type;
        fnVar.Modifiers = modifier;
        fnVar.Index = index;
        fnVar.ParentFunc = this;

        Variables.Add(fnVar);

        if (fnVar.Modifiers.HasFlag(FunctionVarModifiers.Static))
        {
            StaticSize += 4;
            StaticOverallSize += 4;
        }
        else
            DynamicSize += 4;
    }

    /// <summary>
    /// Body lines with the outer braces removed and names replaced by ARGn/VARn tokens; set by
    /// HandleVariables and passed on by Compile.
    /// </summary>
    string[] PureLogic;

    /// <summary>
    /// Indexes of the lines where a declaration of a known type was processed, shifted after the
    /// scan so they count from the line that holds the opening brace.
    /// </summary>
    List<int> DefinitionIndecies;

    /// <summary>
    /// Must run before Compile_Logic reads PureLogic. It rebuilds Variables and DefinitionIndecies
    /// from scratch on each call, so a second call does not duplicate locals. Only lines at brace
    /// depth 1 are read as declarations, so variables declared inside nested blocks are not
    /// collected here and keep their names in PureLogic.
    /// </summary>
    public void HandleVariables()
    {
        List<string> workingData = new List<string>(this.Text);

        DefinitionIndecies = new List<int>();
        Variables = new List<FunctionVariable>();

        int _localScope = 0;

        for (int line = 0; line < workingData.Count; line++)
        {
            string item = workingData[line];

            // Everything after '#' is cut off before splitting, so text after a '#' can never add
            // a declaration.
            var idx2 = item.IndexOf('#');

            if (idx2 >= 0)
            {
                item = item.Substring(0, idx2);
            }

            // Words are split on spaces only, so 'int a,b;' gives the single word 'a,b' and 'int a
            // = &4;' needs spaces around '='.
            var wordSplit = item.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            bool AnyMemberDefinition = false;

            var lTypes = new List<string>();
            string tType = "";
            var mbr = new List<string>();
            var explicitInit = new List<int?>();

            bool _initializes = false;

            // Depth is updated with this line's braces before the test, so the header line with
            // the opening '{' is already at depth 1, and so is a line that closes a nested block
            // back to depth 1.
            _localScope += item.Count(c => c == '{');
            _localScope -= item.Count(c => c == '}');

            if (_localScope == 1)
            {
                // Each word is classified in turn: a modifier, a type name, or, once a type has
                // been seen, a declared name or a part of an initializer.
                foreach (var a in wordSplit)
                {
                    var mod = Classes.Compilers.Type.modifiers.IndexOf(a);
                    var type = Classes.Compilers.Type.types.IndexOf(a);

                    // A modifier that comes after the type is checked at once against the types it
                    // allows; one that comes before the type is only collected and checked when
                    // the type arrives.
                    if (mod != -1)
                    {
                        lTypes.Add(a);

                        if (tType == "")
                            continue;

                        // The table holds indexes into Type.types, so they are mapped back to type
                        // names before the comparison.
                        var tArrs = Classes.Compilers.Type.functionLogic_modifiers_allowedTypes[mod].Select(m => Classes.Compilers.Type.types[m]);

                        if (!tArrs.Contains(tType))
                        {
                            CompilerError.AddError(new CompilerError
                            {
                                Location = CompilerError.ErrorLocation.Logic,
                                Type = CompilerError.ErrorType.SyntaxError,
                                Severity = CompilerError.ErrorSeverity.Error,
                                Line = _FunctionStartLine + line + 1,
                                Message = $"Ошибка модификатора типа. Ожидалось {string.Join(", ", tArrs)} Получено {tType}"
                            });
                            // The break stops scanning the rest of the line, but names collected
                            // before it are still declared below.
                            break;
                        }

                        continue;
                    }
                    if (type != -1)
                    {
                        tType = a;

                        if (lTypes.Any() == false)
                            continue;

                        // The allowed sets of all collected modifiers are intersected, so the type
                        // must be allowed by every one of them. Example: if one modifier allows
                        // int and char and another allows int only, the result is just int, and
                        // 'char' is reported.
                        var tIdxs = lTypes.Select(mod => Classes.Compilers.Type.modifiers.IndexOf(mod))
                            .Select(modIdx => Classes.Compilers.Type.functionLogic_modifiers_allowedTypes[modIdx])
                            .Aggregate((prev, next) => prev.Intersect(next).ToArray())
                            .Select(idx => Classes.Compilers.Type.types[idx]);

                        if (!tIdxs.Contains(tType))
                        {
                            // An empty intersection means no type fits all the modifiers, so the
                            // message carries no expected list.
                            if (tIdxs.Count() == 0)
                            {
                                CompilerError.AddError(new CompilerError
                                {
                                    Location = CompilerError.ErrorLocation.Logic,
                                    Type = CompilerError.ErrorType.SyntaxError,
                                    Severity = CompilerError.ErrorSeverity.Error,
                                    Line = _FunctionStartLine + line,
                                    FilePath = FilePath,
                                    Message = $"Ошибка модификатора типа."
                                });
                            }
                            else
                            {
                                CompilerError.AddError(new CompilerError
                                {
                                    Location = CompilerError.ErrorLocation.Logic,
                                    Type = CompilerError.ErrorType.SyntaxError,
                                    Severity = CompilerError.ErrorSeverity.Error,
                                    Line = _FunctionStartLine + line,
                                    FilePath = FilePath,
                                    Message = $"Ошибка модификатора типа. Ожидалось {string.Join(", ", tIdxs)} Получено {tType}"
                                });
                            }
                            break;
                        }

                        continue;
                    }


                    // Words before any type name are neither modifiers nor names and are passed
                    // over.
                    if (tType != "")
                    {
                        // A word containing '=' switches to initializer mode; the word after it is
                        // then expected to be a reference of the form &number that ends the item
                        // with ',' or ';'.
                        if (a.Contains("="))
                        {
                            _initializes = true;
                        }
                        else if (Char.IsDigit(a.First()))
                        {
                            if (!_initializes)
                                CompilerError.AddError(new CompilerError
                                {
                                    Location = CompilerError.ErrorLocation.Logic,
                                    Type = CompilerError.ErrorType.SyntaxError,
                                    Severity = CompilerError.ErrorSeverity.Error,
                                    Line = _FunctionStartLine + line + 1,
                                    Message = "Имена переменных не могут начинаться с цифры",
                                });
                            else
                            {
                                CompilerError.AddError(new CompilerError
                                {
                                    Location = CompilerError.ErrorLocation.Logic,
                                    Type = CompilerError.ErrorType.SyntaxError,
                                    Severity = CompilerError.ErrorSeverity.Error,
                                    Line = _FunctionStartLine + line + 1,
                                    Message = "Инициализация константами не поддерживается"
                                });
                                _initializes = false;
                            }
                        }
                        else
                        {
                            // if a variable says it wants to receive a value explicitely ((char test = 0x1234; ...)
                            if (_initializes)
                            {
                                if (a.First() == '&')
                                {
                                    // Only a reference that ends its declaration item is accepted;
                                    // any other &... form is reported and initializer mode is
                                    // left.
                                    if (a.Last() == ',' || a.Last() == ';')
                                    {
                                        try
                                        {
                                            // Example: '&16;' drops the ampersand and the last
                                            // character and stores 16 for the name collected just
                                            // before it.
                                            explicitInit[explicitInit.Count - 1] = int.Parse(a.Substring(1, a.Length - 2));
                                        }
                                        catch
                                        {
                                            CompilerError.AddError(new CompilerError
                                            {
                                                Location = CompilerError.ErrorLocation.Logic,
                                                Type = CompilerError.ErrorType.SyntaxError,
                                                Severity = CompilerError.ErrorSeverity.Error,
                                                Line = _FunctionStartLine + line + 1,
                                                Message = "Ошибка инициализации ссылки"
                                            });
                                            explicitInit[explicitInit.Count - 1] = null;
                                        }
                                        _initializes = false;
                                        continue;
                                    }

                                    CompilerError.AddError(new CompilerError
                                    {
                                        Location = CompilerError.ErrorLocation.Logic,
                                        Type = CompilerError.ErrorType.SyntaxError,
                                        Severity = CompilerError.ErrorSeverity.Error,
                                        Line = _FunctionStartLine + line + 1,
                                        Message = "Ошибка инициализации ссылки"
                                    });
                                    _initializes = false;
                                    continue;
                                }

                                if (char.IsDigit(a.First()))
                                    CompilerError.AddError(new CompilerError
                                    {
                                        Location = CompilerError.ErrorLocation.Logic,
                                        Type = CompilerError.ErrorType.SyntaxError,
                                        Severity = CompilerError.ErrorSeverity.Error,
                                        Line = _FunctionStartLine + line + 1,
                                        Message = "Инициализация константами не поддерживается"
                                    });
                                else
                                    CompilerError.AddError(new CompilerError
                                    {
                                        Location = CompilerError.ErrorLocation.Logic,
                                        Type = CompilerError.ErrorType.SyntaxError,
                                        Severity = CompilerError.ErrorSeverity.Error,
                                        Line = _FunctionStartLine + line + 1,
                                        Message = "Неверное значение для инициализации"
                                    });
                            }

                            // A trailing ',' or ';' is cut off, so 'int a, b;' yields the names a
                            // and b; each name gets a null slot at the same position in
                            // explicitInit.
                            if (a.Last() == ',' || a.Last() == ';')
                            {
                                mbr.Add(a.Substring(0, a.Length - 1));
                                explicitInit.Add(null);
                            }
                            else
                            {
                                mbr.Add(a);
                                explicitInit.Add(null);
                            }
                        }
                    }
                }


                // Collected names become variables only after the whole line has been scanned, so
                // every name on the line shares the same type and modifiers.
                for (int i = 0; i < mbr.Count; i++)
                {
                    var var = mbr[i];

                    // Words with parentheses are call or header pieces such as 'f()' from the
                    // header line, which also sits at depth 1, and are skipped.
                    if (var.Contains("(") || var.Contains(")")) continue;

                    FunctionVarModifiers modif = 0;

                    // Only static, pointer and unsigned map to flags; any other collected modifier
                    // adds no flag here.
                    foreach (var lt in lTypes)
                    {
                        switch (lt)
                        {
                            case "static":
                                modif |= FunctionVarModifiers.Static;
                                break;
                            case "pointer":
                                modif |= FunctionVarModifiers.Pointer;
                                break;
                            case "unsigned":
                                modif |= FunctionVarModifiers.Unsigned;
                                break;
                        }
                    }


                    // byte, uint, uchar and ushort are stored as a base type plus the Unsigned
                    // flag; byte and uchar both become an unsigned Char.
                    switch (tType)
                    {
                        case "float":
                            AddVariable(var, Variables.Count, Compilers.FunctionVarTypes.Float, modif, line);
                            AnyMemberDefinition = true;
                            break;
                        case "int":
                            AddVariable(var, Variables.Count, Compilers.FunctionVarTypes.Int, modif, line);
                            AnyMemberDefinition = true;
                            break;
                        case "char":
                            AddVariable(var, Variables.Count, Compilers.FunctionVarTypes.Char, modif, line);
                            AnyMemberDefinition = true;
                            break;
                        case "byte":
                            AddVariable(var, Variables.Count, Compilers.FunctionVarTypes.Char, modif | FunctionVarModifiers.Unsigned, line);
                            AnyMemberDefinition = true;
                            break;
                        case "short":
                            AddVariable(var, Variables.Count, Compilers.FunctionVarTypes.Short, modif, line);
                            AnyMemberDefinition = true;
                            break;
                        case "uint":
                            AddVariable(var, Variables.Count, Compilers.FunctionVarTypes.Int, modif | FunctionVarModifiers.Unsigned, line);
                            AnyMemberDefinition = true;
                            break;
                        case "uchar":
                            AddVariable(var, Variables.Count, Compilers.FunctionVarTypes.Char, modif | FunctionVarModifiers.Unsigned, line);
                            AnyMemberDefinition = true;
                            break;
                        case "ushort":
                            AddVariable(var, Variables.Count, Compilers.FunctionVarTypes.Short, modif | FunctionVarModifiers.Unsigned, line);
                            AnyMemberDefinition = true;
                            break;

                        case "void":
                            AddVariable(var, Variables.Count, Compilers.FunctionVarTypes.Void, modif, line);
                            AnyMemberDefinition = true;
                            break;

                        // A type listed in Type.types but not handled by a case above ends here
                        // and is reported as an unknown variable type.
                        default:
                            if (!var.Contains("(") || !var.Contains(")"))
                            {
                                CompilerError.AddError(new CompilerError
                                {
                                    Location = CompilerError.ErrorLocation.Logic,
                                    Type = CompilerError.ErrorType.SyntaxError,
                                    Severity = CompilerError.ErrorSeverity.Error,
                                    Line = _FunctionStartLine + line + 1,
                                    Message = "Неизвестный тип переменной"
                                });
                            }
                            break;
                    }
                }

                if (AnyMemberDefinition == true)
                    DefinitionIndecies.Add(line);
            }
        }

        // The body is cut to the text between the first '{' and the last '}'. With no brace at
        // all, FindIndex returns -1 and the indexing that follows throws.
        int startScope = workingData.FindIndex(x => x.Contains("{"));
        int startIndex = workingData[startScope].IndexOf('{');

        int endScope = workingData.FindLastIndex(x => x.Contains("}"));
        int endIndex = workingData[endScope].LastIndexOf('}');

        // The end is trimmed before the start, so when both braces sit on one line endIndex still
        // points into the untrimmed string.
        workingData[endScope] = workingData[endScope].Substring(0, endIndex);

        workingData = workingData.Take(endScope + 1).ToList();

        workingData[startScope] = workingData[startScope].Substring(startIndex + 1);

        // After Skip, index 0 is the remainder of the header line after '{', so the recorded
        // definition lines are shifted by startScope below to match PureLogic.
        workingData = workingData.Skip(startScope).ToList();

        PureLogic = workingData.ToArray();

        for (int i = 0; i < DefinitionIndecies.Count; i++)
        {
            DefinitionIndecies[i] -= startScope;
        }

        for (int i = 0; i < PureLogic.Length; i++)
        {
            var item = PureLogic[i];

            // Arguments are renamed before locals. The \b word boundaries keep names that are part
            // of longer identifiers intact. Example: with argument x at index 0, 'y = x + x1;'
            // becomes 'y = ARG0 + x1;'.
            foreach (var arg in Arguments)
            {
                // match whole word, not arg.GetName() inside (e.g. __internal_test contains test, test is also arg name)
                item = System.Text.RegularExpressions.Regex.Replace(item, $"\\b{arg.GetName()}\\b", $"ARG{arg.Index}");
            }

            foreach (var a in Variables)
            {
                item = System.Text.RegularExpressions.Regex.Replace(item, $"\\b{a.GetName()}\\b", $"VAR{a.Index}");
            }

            PureLogic[i] = item;
        }
    }


    /// <summary>
    /// Returns IsCompiled. On failure Data keeps whatever it held before, since only a successful
    /// result assigns it.
    /// </summary>
    public bool Compile()
    {
        HandleVariables();

        // Besides the rewritten lines, the compiler gets the header line plus 2 as a base line,
        // FunctionAddress, this function and the relative definition indexes.
        var res = MainForm.Compiler.Compile_Logic(PureLogic, _FunctionStartLine + 2, FunctionAddress, this, DefinitionIndecies, _FilePath);

        if (res.Result == true)
        {
            Data = res.Data;
            IsCompiled = true;
        }
        else
        {
            IsCompiled = false;
        }

        return IsCompiled;
    }

    /// <summary>
    /// Debug text with return type, name, index in the function table, overall static size and
    /// address.
    /// </summary>
    public override string ToString()
    {
        return $"{this.Type} {this.Name}() idx:{this.FunctionIndex} ssize:{this.StaticOverallSize} @ 0x{this.FunctionAddress}";
    }
}
