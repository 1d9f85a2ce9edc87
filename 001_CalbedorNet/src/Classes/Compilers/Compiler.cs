/*
 * Builds a logic project into controller data and reports whether the build succeeded. Compile
 * preprocesses and rewrites LogicCode, parses its functions, and requires both start and main,
 * which get indices 0 and 1. It compiles start, main and every interrupt function under a shared
 * call tree and CallingArguments list, then turns each argument's relative offset into an absolute
 * address. Only then do the formula check and the 16-bit and 32-bit code generators run.
 * CompileDosers, CompileModules and CompileModules_Ex pack their tables into ushort arrays.
 * OpenSection and CloseSection must be called as a pair, because they share SectionCursor and
 * UploadBufferOffset while writing a section header into UploadBuffer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Calbedor.Net.Common;
using Calbedor.Net.Forms;
using Calbedor.Net.Classes.Utils;
using Calbedor.Net.Classes.Exchange;
using Calbedor.Net.Classes.FileSystem;
using Calbedor.Net.Classes.Compilers;

namespace Calbedor.Net.Classes.Compilers
{
    public partial class Compiler
    {
        public bool Compile_Status;//если удачно прошла компиляция - выставили в true

        public MainForm Parent_Form;//для доступа к основной форме

        /// <summary>
        /// Index into jump_stack. Compile sets it back to zero before 16-bit generation, so jumps
        /// left from an earlier run are not reused.
        /// </summary>
        private int jump_stack_ptr;//стек

        /// <summary>
        /// Byte count of the ushort entry count that CompileModules writes at the start of
        /// mas_modules: two bytes, one ushort.
        /// </summary>
        public const ushort PollTableSize = 2;
        /// <summary>
        /// Layout filled by CompileDosers: element 0 holds the doser count, and each doser's words
        /// follow in order.
        /// </summary>
        private ushort[] mas_dosers;
        /// <summary>
        /// Layout filled by CompileModules: element 0 holds the poll table count, then two ushorts
        /// for each poll table entry.
        /// </summary>
        private ushort[] mas_modules;
        /// <summary>
        /// Filled by the modules window when CompileModules_Ex runs with Unisend_Modbus_EN on. It
        /// is static, so every Compiler instance shares it.
        /// </summary>
        private static ushort[] mas_modules_ex;
        private static ushort[] mas_memory_ex;
        /// <summary>
        /// Highest ET04Addr among all dosers. CompileDosers resets it to 0 before scanning.
        /// </summary>
        public ushort MaxAddrER04;

        public int DoserCount;

        //ПРОМЕЖУТОЧНЫЕ ПЕРЕМНЫЕ ДЛЯ КОМПИЛЯЦИИ
        private ushort iC, iC32;
        private uint iP, iCu;
        /// <summary>
        /// Set from iC at the end of every Compile, whether or not the build succeeded.
        /// </summary>
        private int iSize;//объем выгруженной памяти

        //ОБЩИЙ БУФЕР ВЫГРУЗКИ
        public byte[] UploadBuffer;
        /// <summary>
        /// Next free byte in UploadBuffer. OpenSection moves it past a section header, and
        /// CloseSection reads it to work out the section length.
        /// </summary>
        public int UploadBufferOffset;

        //все переменные
        private ushort s_num;
        private ushort i_num;
        private ushort f_num;
        private ushort v_num;
        private ushort p_num;
        private uint r_num;
        /// <summary>
        /// Compile fills this with the parsed functions sorted by FunctionIndex, so element 0 is
        /// start and element 1 is main.
        /// </summary>
        public List<Function> _Functions;

        public void Clear_Functions()
        {
            _Functions = null;
        }

        /// <summary>
        /// Read-only view of _Functions. It is null before the first Compile and after
        /// Clear_Functions.
        /// </summary>
        public IReadOnlyList<Function> Functions => _Functions;

        private byte states_stack_ptr;   //указатель на состояние конечного автомата в данный момент.
        private byte compare_flag;       //если стоит - то режим сравнения - нет - нет.
        private long compare_length;     //для расчета длин формул при сравнении

        /// <summary>
        /// Numbering starts at 1, so 0 is never a valid type. Each later name is one higher than
        /// the one before it, for example reg_i = 2 and reg_f = 3.
        /// </summary>
        private enum reg_types : byte
        {
            reg_v = 1, reg_i, reg_f, reg_s,
            modul, sys_value, support_bit, logic_event_flags,
            reg,
            reg_doz, reg_p, reg_status, button, lamp, chanel,
            zadanie1, zadanie2, zadanie3, zadanie4,
            timer, timer_ms, counter, modul_bit, SetupClientControl, SetupUserControl, sw_key_bit, Doser, Measurements, Static, Const, Arg
        }

        private Compiler.compile_states current_state;

        /// <summary>
        /// Byte offset in UploadBuffer of the section header that is currently open. OpenSection
        /// sets it and CloseSection uses it.
        /// </summary>
        private int SectionCursor;
        private int save_compare_ptr;

        /// <summary>
        /// The getter returns the newest collected message, or null when none exist. The setter
        /// does not overwrite: it prints the text to the console and appends it, so two assignments
        /// keep both messages.
        /// </summary>
        public string lastError { get { return _Errors.LastOrDefault(); } set { Console.WriteLine("ET_Compiler Message: " + value); _Errors.Add(value); } }
        public List<string> _Errors = new List<string>();

        public string[] CalbedorCode
        {
            get;
            set;
        }
        /// <summary>
        /// Input logic source. Compile replaces it in place, first with the preprocessor output and
        /// then with the variable-induced version.
        /// </summary>
        public string[] LogicCode
        {
            get;
            set;
        }

        /// <summary>
        /// Call tree of this build. The root carries a null value, and start, main and every
        /// interrupt function are added as its direct children.
        /// </summary>
        public Tree<Function> _FunctionsTree = new Tree<Function>();

        /// <summary>
        /// One entry per function call. Order matters: static base addresses are handed out by
        /// position, and the parent of an entry is looked up only among the entries before it.
        /// </summary>
        public List<CallingArgumentCollection> CallingArguments = new List<CallingArgumentCollection>();
        private List<int> LogicCodeDefinitionLines = new List<int>();
        private List<int> CalbedorCodeDefinitionLines = new List<int>();

        private ushort sch_function;
        private bool waitForLoopClosing;
        private Stack<int> StartLoopStack = new Stack<int>();
        private Stack<int> JNELoopStack = new Stack<int>();

        public static event EventHandler<bool> OnCompilationCompleted;

        public event NewLineEvent OnMainTextNewLine;
        public event ProgressDelegate OnCompileProgress;
        public event EventHandler OnCompileFinished;

        /// <summary>
        /// Working word buffer of the generator. Every Compile, successful or not, writes it to
        /// upakbytes.bin.
        /// </summary>
        private ushort[] mas = new ushort[CALBEDOR_MAX_SIZE];
        private uint[] mas32 = new uint[CALBEDOR_MAX_SIZE];
        private byte[] mas_ustavki = new byte[CALBEDOR_MAX_SIZE];
        private CompileStack __s = new CompileStack(50);
        private string __word = "";

        private ushort[] u_num = new ushort[256];
        private ushort[] r_mas = new ushort[NUM_OF_REGISTERS];
        private byte[] states_stack = new byte[700];
        private int[] jump_stack = new int[50];
        /// <summary>
        /// Register numbers already claimed. HashSet.Add returns false for a number that is already
        /// present, and CompileDosers reports that case as a warning.
        /// </summary>
        public HashSet<ushort> UsedRegs = new HashSet<ushort>();
        private List<string> rules = new List<string>();

        //для проверки переменных
        private List<List<char>> v_match = new List<List<char>>();
        /// <summary>
        /// Scratch list that collects one follow set at a time while the constructor builds
        /// v_match.
        /// </summary>
        private List<char> v_a = new List<char>();
        /// <summary>
        /// Characters a formula may contain. v_match[i] lists the characters that may directly
        /// follow v_type[i].
        /// </summary>
        private List<char> v_type = new List<char>();
        /// <summary>
        /// Digits first, then operator, bracket and register-letter symbols, in the order the
        /// constructor adds them.
        /// </summary>
        private List<char> signs = new List<char>();

        public DataTable TimersTable { get; set; }
        public DataTable TimersMsTable { get; set; }
        public DataTable CountersTable { get; set; }
        public DataTable Messages { get; set; }
        public DataTable Statuses { get; set; }
        public DataTable Params { get; set; }
        public DataTable Channels { get; set; }
        public DataTable Labels { get; set; }
        public DataTable Buttons { get; set; }
        public DataTable Lamps { get; set; }

        public int ET01Count { get; set; }
        public int ET04Count { get; set; }
        public int ET05Count { get; set; }
        public int ET07Count { get; set; }
        public int ET10Count { get; set; }

        /// <summary>
        /// Running offset of static memory. After Compile it equals main's static size plus the
        /// static sizes of all interrupt functions.
        /// </summary>
        public static int StaticOffset { get; private set; }

        /// <summary>
        /// Builds the formula follow table and the list of allowed sign characters. Both stay fixed
        /// for the life of the instance.
        /// </summary>
        public Compiler()
        {
            int i, j;
            // w first holds the tracked characters, then is reused as the follow set of each one.
            string w = "()+^*~!=0123456789#";
            for (i = 0; i < w.Length; i++) { v_type.Add(w[i]); }
            // Example: after '(' may come '(', '~', '!' or a digit; after ')' only ')', '+', '^',
            // '*' or '='; after '=' only a digit.
            for (i = 0; i < v_type.Count; i++)
            {
                switch (v_type[i])
                {
                    case '(': w = "(~!0123456789"; break;
                    case ')': w = ")+^*="; break;
                    case '+': w = "(~!0123456789"; break;
                    case '*': w = "(~!0123456789"; break;
                    case '^': w = "(~!0123456789"; break;
                    case '~': w = "(0123456789"; break;
                    case '!': w = "(0123456789"; break;
                    case '=': w = "0123456789"; break;
                    // Codes 48 to 57 are '0' to '9'. A digit may be followed by ')', an operator,
                    // '=', another digit, '#' or a space. '#' also lands in default but is not a
                    // digit, so it keeps w from the previous entry, the follow set of '9'.
                    default: if (v_type[i] >= 48 && v_type[i] <= 57) { w = ")+^*=0123456789# "; } break;
                }
                for (j = 0; j < w.Length; j++)
                {
                    v_a.Add(w[j]);
                }
                // Stores a copy, because v_a is cleared on the next line. Adding v_a itself would
                // leave every entry pointing at the same emptied list.
                v_match.Add(new List<char>(v_a));
                v_a.Clear();
            }

            // Char arithmetic adds '0' through '9' as ten separate entries.
            for (char i_char = '0'; i_char <= '9'; i_char++)
            {//числа
                signs.Add(i_char);
            }
            signs.Add('|');//или
            signs.Add('&');//и
            signs.Add('>');//больше
            signs.Add('<');//меньше
            signs.Add('~');//битовое отрицание not
            signs.Add('=');//сравнить на равенство = тождество =
            signs.Add('+');//сложить - сумма +
            signs.Add('-');//вычесть - разность -
            signs.Add('%');//остаток от деления или произведение
            signs.Add('*');//умножить
            signs.Add('/');//поделить
            signs.Add('^');//в какую либо степень
            signs.Add('!');//сравнить на неравенство
            signs.Add('.');//логическое и
            signs.Add(':');//логическое или
            signs.Add('{');//начало области видимости
            signs.Add('}');//конец области видимости
            signs.Add('(');//начало области видимости
            signs.Add(')');//конец области видимости
            signs.Add('?');//условный переход
            signs.Add('S');//установки
            signs.Add('s');//установки
            signs.Add('I');
            signs.Add('i');
            signs.Add('F');//формулы
            signs.Add('f');//формулы
            signs.Add('V');//переменные
            signs.Add('v');//переменные
            signs.Add('P');//параметры
            signs.Add('p');//параметры
            signs.Add('R');//регистры
            signs.Add('r');
        }

        public bool Compile()
        {
            // Makes sure the modules macro exists and all open files are saved before the source
            // is read. Saving goes through InvokeIfRequired so it runs on the form's thread.
            Program.MainForm.ProjectHandler.EnsureModulesMacro();
            Program.MainForm.InvokeIfRequired(() => Program.MainForm.EnsureFilesSaved());
            bool ok = true;

            try
            {
                // A preprocessor failure only clears ok. The build goes on so that later stages
                // can still record their own errors.
                try
                {
                    //макросы вычислений логик
                    LogicCode = Preprocessor.PreprocessLogic(LogicCode).Item1;
                }
                catch
                {
                    ok = false;
                }

                //модификация текстовых переменных
                ProcessTextVariables();
                //задаем макросы для памяти
                Program.MainForm.ProjectHandler.EnsureMemoryMacro();
                //обновление логики
                LogicCode = GetVariablesInducedLogic();

                //собираем функции из логики
                List<Function> functions = null;
                try
                {
                    functions = FunctionsParser.ParseFunctions(LogicCode);
                }
                catch
                {
                    ok = false;
                }

                //проверяем наличие стартовой функции
                Function startFunction = functions != null ? functions.FirstOrDefault(f => f.Name.ToLower() == "start") : null;
                if (startFunction == null)
                {
                    CompilerError.AddError(new CompilerError
                    {
                        Location = CompilerError.ErrorLocation.Logic,
                        Type = CompilerError.ErrorType.CompilerError,
                        Severity = CompilerError.ErrorSeverity.Error,
                        Line = -1,
                        Message = "Отсутствует стартовая точка входа программы (функция start)"
                    });
                    ok = false;
                }
                else
                {
                    // Fixed slot 0 for start. Code below reaches it as _Functions[0].
                    startFunction.FunctionIndex = 0;
                }

                //проверяем наличие начальной функции
                Function mainFunction = functions != null ? functions.FirstOrDefault(f => f.Name.ToLower() == "main") : null;
                if (mainFunction == null)
                {
                    CompilerError.AddError(new CompilerError
                    {
                        Location = CompilerError.ErrorLocation.Logic,
                        Type = CompilerError.ErrorType.CompilerError,
                        Severity = CompilerError.ErrorSeverity.Error,
                        Line = -1,
                        Message = "Отсутствует точка входа цикла программы (функция main)"
                    });
                    ok = false;
                }
                else
                {
                    // Fixed slot 1 for main, reached below as _Functions[1].
                    mainFunction.FunctionIndex = 1;
                }

                //назначаем индексы событиям по порядку
                int startIndex = 2;
                foreach (Function function in functions)
                    if (function.FunctionIndex == -1)
                        function.FunctionIndex = startIndex++;

                // Sorting by index puts start at position 0 and main at position 1, which the tree
                // setup and compile calls below rely on.
                functions.Sort((f1, f2) => (f1.FunctionIndex > f2.FunctionIndex) ? 1 : ((f1 == f2) ? 0 : -1));

                // Empties each event's function list so this build fills it again from scratch.
                foreach (LogicEvent logicEvent in Program.MainForm.ProjectHandler.LogicEvents)
                    logicEvent.FunctionsStructs.Clear();

                _Functions = functions;

                // Clears all per-build state before start and main are hung under a fresh root.
                CallingArguments.Clear();
                ConstantsMemory.Clear();
                _FunctionsTree.Clear();
                _FunctionsTree.Root.Value = null;
                _Functions[0].AssignedTreeNode = _FunctionsTree.Root.Add(_Functions[0]);
                _Functions[1].AssignedTreeNode = _FunctionsTree.Root.Add(_Functions[1]);

                //выдача индексов функций, относительных смещений в памяти, вместе с размерами аргументов и сборка их стэка вызовов для старта и main
                DynamicVariableAddress = 0;
                StaticVariableAddress = 0;
                // The start entry has no parent and zero base addresses. It is added before
                // _Functions[0].Compile runs.
                CallingArguments.Add(new CallingArgumentCollection
                {
                    Arguments = new List<ArgumentRecord>(),
                    DynamicAddressState = 0,
                    StaticAddressState = 0,
                    ParentFunction = null,
                    CallingFunction = _Functions[0]
                });
                // start is compiled only when the earlier steps succeeded. Its whole call tree
                // must use no static memory, otherwise the build fails with an error.
                if (ok && _Functions[0].Compile())
                {
                    if (_Functions[0].StaticOverallSize > 0)
                    {
                        CompilerError.AddError(new CompilerError
                        {
                            Location = CompilerError.ErrorLocation.Logic,
                            Type = CompilerError.ErrorType.CompilerError,
                            Severity = CompilerError.ErrorSeverity.Error,
                            Line = -1,
                            Message = "Стартовая функция не может содержать статические переменные, блоки и функции с статическими переменными во всём дереве вызовов"
                        });
                        ok = false;
                    }
                }
                else ok = false;

                CallingArguments.Add(new CallingArgumentCollection
                {
                    Arguments = new List<ArgumentRecord>(),
                    DynamicAddressState = 0,
                    StaticAddressState = 0,
                    ParentFunction = null,
                    CallingFunction = _Functions[1]
                });
                // main is skipped when ok is already false, because of short-circuit evaluation.
                if (!ok || !_Functions[1].Compile()) ok = false;

                // Interrupt statics are placed after main's, and interrupt arguments after those
                // of start and main. Example: main uses 12 static bytes and interrupt A uses 8, so
                // A starts at 12 and the next interrupt at 20.
                StaticOffset = _Functions[1].StaticOverallSize;
                int ArgOffset = _Functions[1].ArgumentOverallSize + _Functions[0].ArgumentOverallSize;

                //определение аргументов (смещений и размеров) функций
                foreach (Function function in _Functions.Skip(2))
                {
                    // Among the remaining functions, only interrupt functions get their own root
                    // node and calling entry here.
                    if (function.IsInterruptFunction)
                    {
                        function.AssignedTreeNode = _FunctionsTree.Root.Add(function);
                        CallingArguments.Add(new CallingArgumentCollection
                        {
                            Arguments = new List<ArgumentRecord>(),
                            DynamicAddressState = 0,
                            StaticAddressState = (uint)StaticOffset,
                            ParentFunction = null,
                            CallingFunction = function
                        });
                        // A function is compiled only once and only when it has no errors.
                        // Otherwise its arguments are collected again through
                        // AddRecursiveArguments.
                        if (!function.IsCompiled && !function.HasErrors)
                        {
                            if (!function.Compile())
                            {
                                ok = false;
                            }
                        }
                        else
                        {
                            AddRecursiveArguments(function);
                        }
                        // Goes over event keys 0 to EventCount-1. A missing event is created
                        // empty. An existing event that lists this function gets a record with the
                        // current static and argument offsets. A newly created event gets no
                        // record in this pass.
                        for (int index = 0; index < Program.MainForm.ProjectHandler.EventCount; index++)
                        {
                            LogicEvent logicEvent = Program.MainForm.ProjectHandler.LogicEvents.FirstOrDefault(x => x.Key == index);
                            if (logicEvent == null) Program.MainForm.ProjectHandler.LogicEvents.Add(logicEvent = new LogicEvent { Key = index });
                            else if (logicEvent.Functions.Any(x => x.FunctionIndex == function.FunctionIndex))
                            {
                                logicEvent.FunctionsStructs.Add(new FunctionEventStruct { Function = function, StaticOffset = StaticOffset, ArgsOffset = ArgOffset, IdentifierOffset = 0 });
                            }
                        }

                        // Moves both offsets past this function, so the next interrupt function
                        // follows it.
                        StaticOffset += function.StaticOverallSize;
                        ArgOffset += function.ArgumentOverallSize;
                    }
                }

                //выдача абсолютных адресов, ранее полученным относительным смещением и размерам аргументов для каждого вызова
                if (ok)
                {
                    // Hands out static bases by list position, 4 bytes per static variable, and
                    // replaces the values set above. Example: entries with 2, 0 and 3 statics get
                    // bases 0, 8 and 8.
                    uint State = 0;
                    foreach (CallingArgumentCollection argumentCollection in CallingArguments)
                    {
                        argumentCollection.StaticAddressState = State;
                        State += (uint)(argumentCollection.CallingFunction.Variables.Count(x => x.Modifiers.HasFlag(FunctionVarModifiers.Static))) * 4;
                    }
                    foreach (CallingArgumentCollection collection in CallingArguments)
                    {
                        int pos = CallingArguments.IndexOf(collection);
                        // The parent is the nearest earlier entry whose CallingFunction equals
                        // this entry's ParentFunction. For entries without a parent, such as
                        // start, main and interrupt roots, this is null.
                        CallingArgumentCollection parentCollection = CallingArguments.Take(pos).LastOrDefault(x => x.CallingFunction == collection.ParentFunction);
                        foreach (ArgumentRecord record in collection.Arguments)
                        {
                            // Records that already have an address are skipped, so an offset is
                            // never applied twice.
                            if (record.AddressSet) continue;
                            switch (record.Identifier)
                            {
                                case "dynamic":
                                    {
                                        // Until this point, Address holds an offset relative to
                                        // the parent's dynamic base. Here it becomes an absolute
                                        // 4-byte slot.
                                        record.Address = GetDynamicVariableAddress((int)parentCollection.DynamicAddressState, (int)record.Address);
                                        record.Size = 4;
                                    }
                                    break;
                                case "static":
                                    {
                                        // Same conversion, but using the parent's static base.
                                        record.Address = GetStaticVariableAddress((int)parentCollection.StaticAddressState, (int)record.Address);
                                        record.Size = 4;
                                    }
                                    break;
                                case "const":
                                case "register":
                                    {
                                        // Constants and registers are resolved through the
                                        // constant table only, without reference to the parent.
                                        record.Address = GetConstantAddress((int)record.Address);
                                        record.Size = 4;
                                    }
                                    break;
                                default:
                                    {
                                        // Matches identifiers of the form "global->" followed by a
                                        // type name and a trailing number. The lazy groups split
                                        // "global->abc12" into type "abc" and index "12".
                                        var match = Regex.Match(record.Identifier, @"global->(\w+?)(\d+?)$");
                                        if (match != null && match.Success)
                                        {
                                            var typeName = match.Groups[1].Value;
                                            var arrayIndexName = match.Groups[2].Value;
                                            // An unknown type name or an index that cannot be
                                            // parsed returns false at once. The error count check,
                                            // table update and KeepLastError at the end are then
                                            // skipped.
                                            if (!typeDictionary.ContainsKey(typeName))
                                                return false;
                                            var type = typeDictionary[typeName];
                                            if (!int.TryParse(arrayIndexName, out var index))
                                                return false;
                                            record.Address = GetGlobalVariableAddress(type, index);
                                            // The size comes from the type's entry in typeSizes,
                                            // not the fixed 4 bytes used by the other cases.
                                            record.Size = (uint)typeSizes[type];
                                        }
                                        GetDynamicVariableAddress(0, 0);
                                    }
                                    break;
                            }

                            // Marks the record as resolved so that later passes leave it alone.
                            record.AddressSet = true;
                        }
                    }
                }

                //компиляция кода
                if (ok)
                {
                    // Code is generated only when CheckFormulas passes. Both the 16-bit and the
                    // 32-bit pass run even if the first one fails, so both report their errors.
                    ConvertNumAndChars(1);
                    if (!CheckFormulas())
                    {
                        ok = false;
                    }
                    else
                    {
                        jump_stack_ptr = 0;
                        if (!Compile_Calbedor_16Bit())
                        {
                            ok = false;
                        }
                        if (!Compile_Calbedor_32Bit())
                        {
                            ok = false;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Any exception becomes a logic error that carries the full exception text. The
                // error count check below then makes the result false.
                CompilerError.AddError(new CompilerError
                {
                    Location = CompilerError.ErrorLocation.Logic,
                    Type = CompilerError.ErrorType.CompilerError,
                    Severity = CompilerError.ErrorSeverity.Error,
                    Line = -1,
                    Message = "Неизвестная ошибка компиляции код ошибки - " + exception.ToString()
                });
            }

            // The result is also false whenever any Error-severity entry is present in
            // CompilerError.Errors.
            if (CompilerError.Errors.Count(x => x.Severity == CompilerError.ErrorSeverity.Error) > 0)
                ok = false;
            
            iSize = iC;
            if (ok)
            {
                // Editor styles are refreshed only after a successful build.
                Parent_Form.UpdateLogicStyles();
                foreach (IEditorWindow window in Parent_Form.editorWindows)
                {
                    if (window is TextEditorWindow w) w.UpdateStyles();
                }

                if (Parent_Form.ProjectHandler.BuildAutoIncrement)
                {
                    // BuildVer is parsed as an integer and increased by one, for example "41"
                    // becomes "42".
                    Parent_Form.ProjectHandler.BuildVer = $"{Convert.ToInt32(Parent_Form.ProjectHandler.BuildVer) + 1}";
                    Parent_Form.ProjectHandler.UpdateVersion();
                }

                if (Parent_Form.ProjectHandler.SaveCompiledOutput)
                {
                    // The image is written to a file only when Upload_V2 returns 0. The file path
                    // combines the project version with the current date and time.
                    if (Upload_V2(MainForm.ControllerKey, 80) == 0)
                    {
                        var file = MainForm.FileSystem.CreateFile($"/bin/temporary/{Parent_Form.ProjectHandler.Version}/output_{DateTime.Now:dd.MM.yyyy_hh.mm}.bin");
                        file?.AppendBytes(UploadBuffer);
                    }
                }
            }

            // Written on every run, whether the build failed or succeeded.
            Utils.Utils.SaveUShortArrayToBinFile("upakbytes.bin", mas);

            // Tables are updated and the last error is kept regardless of the result.
            update_tables(0);
            KeepLastError();

            return ok;
        }

        /// <summary>
        /// Packs all dosers into mas_dosers and records their registers in UsedRegs. Returns 0 on
        /// success, or -1 if any step for a doser throws; dosers packed before that stay in the
        /// array.
        /// </summary>
        public int CompileDosers()
        {
            // This local counter is a different identifier from the field iC, so the field is not
            // changed here. It starts at the doser count slot and then points to the next free
            // word.
            ushort iС = 0;
            mas_dosers = new ushort[1];
            mas_dosers[iС++] = (ushort)doserData.Length;
            MaxAddrER04 = 0;
            for (int dozator_index = 0; dozator_index < doserData.Length; dozator_index++)
            {
                DoserData dozator = doserData[dozator_index];
                byte[] dozatorBytes = dozator.ConvertToByteArray();

                // The size grows as if every doser had the byte length of the current one.
                // Example: two 40-byte dosers give 21 words, then 41.
                Array.Resize(ref mas_dosers, 1 + dozatorBytes.Length / 2 * (dozator_index + 1));

                if (dozator.ET04Addr > MaxAddrER04)
                    MaxAddrER04 = dozator.ET04Addr;

                try
                {
                    // A register that is already claimed, by an earlier doser or elsewhere, only
                    // produces a warning that names the doser by its 1-based number. Packing goes
                    // on.
                    if (!UsedRegs.Add(dozator.Flags.DozAllow)) CompilerError.AddError(new CompilerError { Location = CompilerError.ErrorLocation.Dosers, Type = CompilerError.ErrorType.ReferenceError, Severity = CompilerError.ErrorSeverity.Warning, Message = $"Ошибка при компиляции дозатора {dozator_index + 1}: регистр DozAllow уже занят" });
                    if (!UsedRegs.Add(dozator.Flags.DozEmpty)) CompilerError.AddError(new CompilerError { Location = CompilerError.ErrorLocation.Dosers, Type = CompilerError.ErrorType.ReferenceError, Severity = CompilerError.ErrorSeverity.Warning, Message = $"Ошибка при компиляции дозатора {dozator_index + 1}: регистр DozEmpty уже занят" });
                    if (!UsedRegs.Add(dozator.Flags.DozEnd)) CompilerError.AddError(new CompilerError { Location = CompilerError.ErrorLocation.Dosers, Type = CompilerError.ErrorType.ReferenceError, Severity = CompilerError.ErrorSeverity.Warning, Message = $"Ошибка при компиляции дозатора {dozator_index + 1}: регистр DozEnd уже занят" });
                    if (!UsedRegs.Add(dozator.Flags.DozOpen)) CompilerError.AddError(new CompilerError { Location = CompilerError.ErrorLocation.Dosers, Type = CompilerError.ErrorType.ReferenceError, Severity = CompilerError.ErrorSeverity.Warning, Message = $"Ошибка при компиляции дозатора {dozator_index + 1}: регистр DozOpen уже занят" });
                    if (!UsedRegs.Add(dozator.Flags.DozPause)) CompilerError.AddError(new CompilerError { Location = CompilerError.ErrorLocation.Dosers, Type = CompilerError.ErrorType.ReferenceError, Severity = CompilerError.ErrorSeverity.Warning, Message = $"Ошибка при компиляции дозатора {dozator_index + 1}: регистр DozPause уже занят" });
                    if (!UsedRegs.Add(dozator.Flags.DozReset)) CompilerError.AddError(new CompilerError { Location = CompilerError.ErrorLocation.Dosers, Type = CompilerError.ErrorType.ReferenceError, Severity = CompilerError.ErrorSeverity.Warning, Message = $"Ошибка при компиляции дозатора {dozator_index + 1}: регистр DozReset уже занят" });
                    if (!UsedRegs.Add(dozator.Flags.Doz_Error)) CompilerError.AddError(new CompilerError { Location = CompilerError.ErrorLocation.Dosers, Type = CompilerError.ErrorType.ReferenceError, Severity = CompilerError.ErrorSeverity.Warning, Message = $"Ошибка при компиляции дозатора {dozator_index + 1}: регистр Doz_Error уже занят" });
                    if (!UsedRegs.Add(dozator.Flags.Doz_Error_Zerro)) CompilerError.AddError(new CompilerError { Location = CompilerError.ErrorLocation.Dosers, Type = CompilerError.ErrorType.ReferenceError, Severity = CompilerError.ErrorSeverity.Warning, Message = $"Ошибка при компиляции дозатора {dozator_index + 1}: регистр Doz_Error_Zerro уже занят" });
                    if (!UsedRegs.Add(dozator.Flags.Doz_Zerro_Ignore)) CompilerError.AddError(new CompilerError { Location = CompilerError.ErrorLocation.Dosers, Type = CompilerError.ErrorType.ReferenceError, Severity = CompilerError.ErrorSeverity.Warning, Message = $"Ошибка при компиляции дозатора {dozator_index + 1}: регистр Doz_Zerro_Ignore уже занят" });
                    if (!UsedRegs.Add(dozator.Flags.Doz_Wait_Weigher)) CompilerError.AddError(new CompilerError { Location = CompilerError.ErrorLocation.Dosers, Type = CompilerError.ErrorType.ReferenceError, Severity = CompilerError.ErrorSeverity.Warning, Message = $"Ошибка при компиляции дозатора {dozator_index + 1}: регистр Doz_Wait_Weigher уже занят" });
                    // Each component claims two speed registers, and each weighing point claims
                    // one register.
                    for (int comp_index = 0; comp_index < dozator.CompCount; comp_index++)
                    {
                        if (!UsedRegs.Add(dozator.Flags.Speed_12[comp_index, 0])) CompilerError.AddError(new CompilerError { Location = CompilerError.ErrorLocation.Dosers, Type = CompilerError.ErrorType.ReferenceError, Severity = CompilerError.ErrorSeverity.Warning, Message = $"Ошибка при компиляции дозатора {dozator_index + 1}: регистр скорость 1 (комп. {comp_index + 1}) уже занят" });
                        if (!UsedRegs.Add(dozator.Flags.Speed_12[comp_index, 1])) CompilerError.AddError(new CompilerError { Location = CompilerError.ErrorLocation.Dosers, Type = CompilerError.ErrorType.ReferenceError, Severity = CompilerError.ErrorSeverity.Warning, Message = $"Ошибка при компиляции дозатора {dozator_index + 1}: регистр скорость 2 (комп. {comp_index + 1}) уже занят" });
                    }
                    for (int wp = 0; wp < dozator.WPNum; wp++)
                    {
                        if (!UsedRegs.Add(dozator.wPs[wp].reg)) CompilerError.AddError(new CompilerError { Location = CompilerError.ErrorLocation.Dosers, Type = CompilerError.ErrorType.ReferenceError, Severity = CompilerError.ErrorSeverity.Warning, Message = $"Ошибка при компиляции дозатора {dozator_index + 1}: регистр весовой точки №{wp + 1} уже занят" });
                    }
                    // BlockCopy works in bytes, so the word index iС is doubled to get the byte
                    // offset. The first doser therefore starts at byte 2, just after the count.
                    Buffer.BlockCopy(dozatorBytes, 0, mas_dosers, iС * 2, dozatorBytes.Length);
                    iС += (ushort)(dozatorBytes.Length / 2);
                }
                catch
                {
                    return -1;
                }
            }
            return 0;
        }
        /// <summary>
        /// Writes the entry count followed by four bytes of Value for each poll table entry.
        /// Example: 3 entries give 1 + 3 × 2 = 7 ushorts. The count is cast to ushort, so it keeps
        /// only 16 bits.
        /// </summary>
        public int CompileModules()
        {
            // This local counter hides the field iC, so the field is not changed here.
            ushort iC = 0;
            mas_modules = new ushort[pollTableList.Count * 2 + 1];

            Buffer.BlockCopy(BitConverter.GetBytes((ushort)pollTableList.Count), 0, mas_modules, iC * 2, PollTableSize);
            iC++;
            foreach (PollTable pollTableEntry in pollTableList)
            {
                Buffer.BlockCopy(BitConverter.GetBytes(pollTableEntry.Value), 0, mas_modules, iC * 2, 4);
                iC += 2;
            }
            return 0;
        }
        //НОВАЯ ПАМЯТЬ------------------------
        public int CompileModules_Ex()
        {
            if (SettingsReader.Settings.Unisend_Modbus_EN)
            {
                Parent_Form.m_ModulesWindowEX.pack_table_for_upload(out mas_modules_ex);
            }
            else
            {
                return -1;
            }
            return 0;
        }

        #region секции загрузки

        /// <summary>
        /// Writes the label into the first two bytes of a 4-byte header at UploadBufferOffset and
        /// moves the offset past the header. The length field at +2 is filled later by
        /// CloseSection. Opening another section before closing this one would overwrite
        /// SectionCursor.
        /// </summary>
        private void OpenSection(ushort label)
        {
            SectionCursor = UploadBufferOffset;
            CopyToByteArray<ushort>(ref UploadBuffer, SectionCursor, label);
            UploadBufferOffset += 4; // размер secrtion_header
        }

        /// <summary>
        /// Stores the number of bytes written after the header into the header's length field.
        /// Example: open at 100, payload up to offset 114, so 114 - 104 = 10 is written at byte
        /// 102.
        /// </summary>
        private void CloseSection()
        {
            CopyToByteArray<ushort>(ref UploadBuffer, SectionCursor + 2, (ushort)(UploadBufferOffset - (SectionCursor + 4)));
        }

        #endregion
    }
}
