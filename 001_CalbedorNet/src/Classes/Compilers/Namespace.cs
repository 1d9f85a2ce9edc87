/*
 * Builds the compiler's table of global names from preprocessed logic text and from the "#?"
 * register-naming lines of the UPAK text, then answers name and primitive lookups against it.
 * UpdateStructures collects struct definitions first. UpdateVariables, which calls it when no
 * structure lines are passed, then reads top-level definitions, expands struct instances into
 * "instance.member" variables, merges logic registers into matching UPAK names and assigns free
 * addresses per memory pool. All state is static and is replaced on each update, so lookups
 * reflect only the last UpdateVariables call. The memory helpers read counts and the Memory_EX
 * layout of the current project.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Calbedor.Net.Classes.Compilers
{
    /// <summary>
    /// Таблица имён компилятора: глобальные переменные и структуры логики и имена регистров УПАК (#?N=ИМЯ).
    /// Глобальная переменная логики (вне функций): [модификаторы] тип имя[[размер]] [= &amp;адрес]; [# описание]
    /// модификаторы: nvm, reg (регистр), analog/signal/parameter/setting (float v/s/p/u), input, output, config.
    /// Структура: struct Имя { тип поле; ... }; экземпляр: Имя имя;
    /// </summary>
    public static class Namespace
    {
        static List<GlobalVariable> _variables = new List<GlobalVariable>();
        static List<GlobalStructure> _structures = new List<GlobalStructure>();
        static List<GlobalStructureDefinition> _definitions = new List<GlobalStructureDefinition>();
        /// <summary>
        /// Array size of each struct member, keyed by the member object itself, so every instance
        /// copy gets the same size; 1 for non-arrays and for [0].
        /// </summary>
        static Dictionary<GlobalVariable, int> _memberSizes = new Dictionary<GlobalVariable, int>();

        /// <summary>
        /// Groups: 1 the modifier words, each followed by whitespace; 2 the type or struct name; 3
        /// the name; 4 the array size; 5 the address after "= &amp;". The pattern spans the whole
        /// line, so only one definition per line matches. Example: "nvm int count[4] = &amp;10;"
        /// gives "nvm ", int, count, 4, 10.
        /// </summary>
        static readonly Regex DefinitionRE = new Regex(@"^\s*((?:\w+\s+)*?)(\w+)\s+(\w+)\s*(?:\[\s*(\d+)\s*\])?\s*(?:=\s*&\s*(\d+)\s*)?;\s*$", RegexOptions.Compiled);
        static readonly Regex StructRE = new Regex(@"^\s*struct\s+(\w+)", RegexOptions.Compiled);
        /// <summary>
        /// One "N=NAME" pair of a "#?" line; the name runs up to whitespace, ';' or '#', so
        /// "#?5=Temp 6=Press" yields registers 5 and 6.
        /// </summary>
        static readonly Regex RuleRE = new Regex(@"(\d+)\s*=\s*([^;#\s]+)", RegexOptions.Compiled);
        /// <summary>
        /// Marker that Preprocessor writes before an included file; group 1 is its path.
        /// </summary>
        static readonly Regex FileStartRE = new Regex(@"#filestart @ \<(.+?)\>", RegexOptions.Compiled);
        /// <summary>
        /// The only words accepted before the type; any other word is reported as an unknown
        /// modifier.
        /// </summary>
        static readonly string[] Modifiers = { "nvm", "reg", "analog", "signal", "parameter", "setting", "input", "output", "config" };

        #region Разбор

        /// <summary>
        /// Определения структур логики
        /// </summary>
        /// <returns>Строки логики, занятые определениями структур</returns>
        public static List<int> UpdateStructures(string[] logic)
        {
            // Only definitions and member sizes are rebuilt here; instances and variables are
            // rebuilt by UpdateVariables, which must run afterwards for lookups to see new
            // structs.
            _definitions = new List<GlobalStructureDefinition>();
            _memberSizes = new Dictionary<GlobalVariable, int>();
            var lines = new List<int>();
            var map = MapLines(logic);
            GlobalStructureDefinition current = null;
            // Net brace depth outside struct bodies, so a "struct" keyword inside a block is not
            // taken as a definition.
            int depth = 0;

            for (int i = 0; i < logic.Length; i++)
            {
                var code = Code(logic[i], out _);
                // A struct starts only at top level when none is open; the "struct Name" prefix is
                // cut off so the rest of the line, such as "{ int a;", is parsed as a member.
                if (current == null && depth == 0 && StructRE.Match(code) is Match sm && sm.Success)
                {
                    current = new GlobalStructureDefinition { Name = sm.Groups[1].Value };
                    _definitions.Add(current);
                    code = code.Substring(sm.Length);
                }
                if (current == null)
                {
                    depth += Braces(code);
                    continue;
                }

                // Every line from the keyword to the closing brace is reported, so UpdateVariables
                // skips it.
                lines.Add(i);
                // Braces are blanked and the trailing ';' normalized to exactly one, so "{ int a"
                // and "int a;;" both match as "int a;".
                var m = DefinitionRE.Match(code.Replace("{", " ").Replace("}", " ").Trim().TrimEnd(';') + ";");
                if (m.Success)
                {
                    // Member descriptions are not kept: an empty description is passed.
                    var member = ParseVariable(m, "", map[i]);
                    if (member != null)
                    {
                        current.AddVariable(member);
                        _memberSizes[member] = m.Groups[4].Success ? Math.Max(int.Parse(m.Groups[4].Value), 1) : 1;
                    }
                }
                // The struct closes when braces balance on a line containing '}'; a bare "struct
                // S" line leaves depth 0 without '}', so the body may begin on the next line.
                depth += Braces(code);
                if (depth == 0 && code.Contains('}'))
                    current = null;
            }
            return lines;
        }

        /// <summary>
        /// Глобальные переменные логики и имена регистров УПАК
        /// </summary>
        /// <returns>Строки определений в логике и в тексте УПАК</returns>
        public static (List<int>, List<int>) UpdateVariables(string[] logic, string[] calbedor, List<int> structureLines = null)
        {
            logic ??= new string[0];
            // Passing lines from an earlier UpdateStructures avoids a second pass; with null they
            // are rebuilt here, which also resets the struct definitions.
            structureLines ??= UpdateStructures(logic);
            _variables = new List<GlobalVariable>();
            _structures = new List<GlobalStructure>();
            var logicLines = new List<int>(structureLines);
            var calbedorLines = new List<int>();

            // UPAK lines are read first so logic variables can be merged into registers already
            // named there.
            for (int i = 0; i < (calbedor?.Length ?? 0); i++)
            {
                var text = calbedor[i].Trim();
                if (!text.StartsWith("#?"))
                    continue;
                calbedorLines.Add(i);
                // Several pairs on one line each become a register with no duplicate-name check;
                // the stored line is 1-based while calbedorLines keeps 0-based indices.
                foreach (Match m in RuleRE.Matches(text.Substring(2)))
                {
                    _variables.Add(new GlobalVariable
                    {
                        Name = m.Groups[2].Value,
                        Type = GlobalVarType.Register,
                        Address = int.Parse(m.Groups[1].Value),
                        DefinitionLocation = DefinitionLocation.Linked,
                        DefinitionFilePath = "Calbedor",
                        DefinitionFileLine = i + 1
                    });
                }
            }

            var map = MapLines(logic);
            // Variables awaiting an address: Size is the cell count, Auto is true when no "&N" was
            // given.
            var pending = new List<(GlobalVariable Variable, int Size, bool Auto)>();
            int depth = 0;
            for (int i = 0; i < logic.Length; i++)
            {
                var code = Code(logic[i], out var description);
                // Depth before the line decides top level, so a line that opens a block is still
                // checked but lines inside it are not.
                bool topLevel = depth == 0;
                depth += Braces(code);
                if (!topLevel || structureLines.Contains(i))
                    continue;
                var m = DefinitionRE.Match(code);
                if (!m.Success)
                    continue;

                // A type equal to a struct name makes this an instance: with struct Motor { int
                // speed; }, "Motor m1;" adds variable m1.speed.
                var definition = _definitions.FirstOrDefault(x => x.Name == m.Groups[2].Value);
                if (definition != null)
                {
                    logicLines.Add(i);
                    var structure = new GlobalStructure { Definition = definition, Name = m.Groups[3].Value };
                    // A duplicate instance name is reported and the whole instance is dropped.
                    if (!Add(structure.Name, map[i]))
                        continue;
                    _structures.Add(structure);
                    foreach (var member in definition.Variables)
                    {
                        var v = Copy(member, $"{structure.Name}.{member.Name}", map[i]);
                        // A member keeps its own modifier; otherwise it inherits only nvm from the
                        // instance line.
                        v.Modifiers = member.Modifiers != GlobalModifiers.Empty ? member.Modifiers
                            : m.Groups[1].Value.Split(' ').Contains("nvm") ? GlobalModifiers.NVM : GlobalModifiers.Empty;
                        structure.Globals.Add(v);
                        _variables.Add(v);
                        // Members always get automatic addresses; an "= &N" on the instance line
                        // is not used.
                        pending.Add((v, _memberSizes.TryGetValue(member, out var size) ? size : 1, true));
                    }
                    continue;
                }

                var variable = ParseVariable(m, description, map[i]);
                if (variable == null)
                    continue;
                logicLines.Add(i);
                // Merges when the logic declares a reg variable with the same name and address as
                // a "#?" entry, e.g. "#?5=Temp" and "input reg int Temp = &5;". The same name with
                // another address or without reg falls through to Add and is reported as a
                // duplicate.
                var linked = _variables.FirstOrDefault(x => x.DefinitionLocation == DefinitionLocation.Linked && x.Name == variable.Name && variable.Type == GlobalVarType.Register && x.Address == variable.Address);
                if (linked != null) // тот же регистр уже назван в тексте УПАК
                {
                    // Flags are OR-ed and the description is taken only if the UPAK entry has
                    // none; the register keeps its UPAK definition.
                    linked.input |= variable.input;
                    linked.output |= variable.output;
                    linked.config |= variable.config;
                    linked.Description ??= variable.Description;
                    continue;
                }
                if (!Add(variable.Name, map[i]))
                    continue;
                _variables.Add(variable);
                pending.Add((variable, m.Groups[4].Success ? Math.Max(int.Parse(m.Groups[4].Value), 1) : 1, !m.Groups[5].Success));
            }

            // адреса: явные (&N), затем свободные ячейки своей области памяти
            foreach (var pool in pending.GroupBy(x => Pool(x.Variable)))
            {
                // Cells taken by explicit addresses, each covering Address..Address+Size-1, plus
                // the single cell of each UPAK-named register in the same pool.
                var used = new HashSet<int>(pool.Where(x => !x.Auto).SelectMany(x => Enumerable.Range(x.Variable.Address, x.Size)));
                used.UnionWith(_variables.Where(x => x.DefinitionLocation == DefinitionLocation.Linked && Pool(x) == pool.Key).Select(x => x.Address));
                // First fit in list order: the lowest start where Size consecutive cells are free.
                // Example: used {0,1,4} and Size 2 gives address 2, then cells 2 and 3 are marked
                // used.
                foreach (var item in pool.Where(x => x.Auto))
                {
                    int address = 0;
                    while (Enumerable.Range(address, item.Size).Any(used.Contains))
                        address++;
                    item.Variable.Address = address;
                    used.UnionWith(Enumerable.Range(address, item.Size));
                }
                // Every item, explicit or automatic, is checked against the pool size; -1 skips
                // the check. Example: count 10, address 8, size 3 ends at 11 > 10 and is reported.
                foreach (var item in pool)
                {
                    int count = PoolCount(item.Variable);
                    if (count >= 0 && item.Variable.Address + item.Size > count)
                        AddError($"Переменная {item.Variable.Name} не помещается в память {Pool(item.Variable)}: выделено {count}", (item.Variable.DefinitionFilePath, item.Variable.DefinitionFileLine));
                }
            }

            // Instance and variable lines were appended after the struct lines, so the list is
            // sorted here.
            logicLines.Sort();
            return (logicLines, calbedorLines);
        }

        static GlobalVariable ParseVariable(Match m, string description, (string Path, int Line) at)
        {
            var words = m.Groups[1].Value.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            var typeName = m.Groups[2].Value;
            // Enum.TryParse also accepts numeric strings, so the int check rejects a type such as
            // "3". Register and every later value cannot be written as a type; reg is the way to
            // declare a register.
            if (!Enum.TryParse(typeName, true, out GlobalVarType type) || type >= GlobalVarType.Register || int.TryParse(typeName, out _))
            {
                AddError($"Неизвестный тип глобальной переменной: {typeName}", at);
                return null;
            }
            var unknown = words.FirstOrDefault(w => !Modifiers.Contains(w));
            if (unknown != null)
            {
                AddError($"Неизвестный модификатор глобальной переменной: {unknown}", at);
                return null;
            }

            // Later checks win: "nvm analog" gives Analog, so one modifier is kept; input, output
            // and config are separate flags.
            var modifier = GlobalModifiers.Empty;
            if (words.Contains("nvm")) modifier = GlobalModifiers.NVM;
            if (words.Contains("analog")) modifier = GlobalModifiers.Analog;
            if (words.Contains("signal")) modifier = GlobalModifiers.Signal;
            if (words.Contains("parameter")) modifier = GlobalModifiers.Parameter;
            if (words.Contains("setting")) modifier = GlobalModifiers.Setting;

            // reg overrides the type name; without "&N" the address is 0 until UpdateVariables
            // assigns one; array is set by any bracket, even [1].
            return new GlobalVariable
            {
                Name = m.Groups[3].Value,
                Type = words.Contains("reg") ? GlobalVarType.Register : type,
                Modifiers = modifier,
                Address = m.Groups[5].Success ? int.Parse(m.Groups[5].Value) : 0,
                DefinitionLocation = DefinitionLocation.Logic,
                DefinitionFilePath = at.Path,
                DefinitionFileLine = at.Line,
                input = words.Contains("input"),
                output = words.Contains("output"),
                config = words.Contains("config"),
                array = m.Groups[4].Success,
                Description = description
            };
        }

        /// <summary>
        /// Address and Modifiers are not copied: the caller sets the modifier and the address comes
        /// from automatic allocation.
        /// </summary>
        static GlobalVariable Copy(GlobalVariable member, string name, (string Path, int Line) at) => new GlobalVariable
        {
            Name = name,
            Type = member.Type,
            DefinitionLocation = DefinitionLocation.Logic,
            DefinitionFilePath = at.Path,
            DefinitionFileLine = at.Line,
            input = member.input,
            output = member.output,
            config = member.config,
            array = member.array,
            Description = member.Description
        };

        /// <summary>Имя свободно: иначе ошибка повторного определения</summary>
        static bool Add(string name, (string Path, int Line) at)
        {
            // Checks variable names, UPAK register names included, and struct instance names.
            if (!ContainsName(name) && !_structures.Any(x => x.Name == name))
                return true;
            AddError($"Повторное определение глобального имени {name}", at);
            return false;
        }

        static void AddError(string message, (string Path, int Line) at)
        {
            CompilerError.AddError(new CompilerError
            {
                Location = CompilerError.ErrorLocation.Logic,
                Type = CompilerError.ErrorType.NameError,
                Severity = CompilerError.ErrorSeverity.Error,
                FilePath = at.Path,
                Line = at.Line,
                Message = message
            });
        }

        /// <summary>Область памяти переменной: её примитив без номера (global->int, global->fr_float, v, r...)</summary>
        static string Pool(GlobalVariable v) => v.GetLiteralName().TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');

        /// <summary>Размер области памяти переменной, -1 - не ограничен здесь</summary>
        static int PoolCount(GlobalVariable v)
        {
            // Without a project, or for pools other than "global->", only registers are bounded,
            // by NUM_OF_REGISTERS; other pools give -1.
            if (Program.MainForm?.ProjectHandler == null || !Pool(v).StartsWith("global->"))
                return v.Type == GlobalVarType.Register ? Compiler.NUM_OF_REGISTERS : -1;
            // nvm variables are counted against the FRAM size, the rest against RAM.
            return GetVariableCount(v.Type, v.Modifiers == GlobalModifiers.NVM);
        }

        static string Code(string line, out string comment)
        {
            // Everything after the first '#' is the description, so directive lines such as
            // "#fileend" reduce to empty code.
            var index = line.IndexOf('#');
            comment = index < 0 ? "" : line.Substring(index + 1).Trim();
            return index < 0 ? line : line.Substring(0, index);
        }

        /// <summary>
        /// Net brace count of a line: "{ {}" gives 1.
        /// </summary>
        static int Braces(string code) => code.Count(c => c == '{') - code.Count(c => c == '}');

        /// <summary>Файл и строка в нём для каждой строки препроцессированной логики (как в FunctionsParser)</summary>
        static List<(string, int)> MapLines(string[] logic)
        {
            var map = new List<(string, int)>(logic.Length);
            var paths = new Stack<string>();
            var starts = new Stack<int>();
            paths.Push("/");
            starts.Push(0);
            for (int i = 0; i < logic.Length; i++)
            {
                var text = logic[i].Trim();
                var fs = FileStartRE.Match(text);
                if (fs.Success)
                {
                    starts.Push(starts.Pop() - 1);
                    paths.Push(fs.Groups[1].Value);
                    starts.Push(i + 1);
                }
                // A #fileend with only the root on the stack is ignored.
                if (text.StartsWith("#fileend") && paths.Count > 1)
                {
                    paths.Pop();
                    var start = starts.Pop();
                    // Example: "a", "#include <x>", "b" with x = "c" becomes a, marker, c,
                    // #fileend, b; c maps to (x, 1), #fileend to ("/", 2), the include line, and b
                    // to ("/", 3).
                    starts.Push(starts.Pop() + (i - start + 2));
                }
                map.Add((paths.Peek(), i - starts.Peek() + 1));
            }
            return map;
        }

        #endregion

        #region Память проекта

        /// <summary>
        /// Values above Register are FRAM variants: Register+1+k maps back to k with fram set;
        /// lower values pass through.
        /// </summary>
        static int Normalize(GlobalVarType type, ref bool fram)
        {
            int index = (int)type;
            if (index > (int)GlobalVarType.Register)
            {
                index -= (int)GlobalVarType.Register + 1;
                fram = true;
            }
            return index;
        }

        static System.Reflection.PropertyInfo CountProperty(GlobalVarType type, bool fram)
        {
            int index = Normalize(type, ref fram);
            // Register itself and values past the FRAM range have no count property; GetProperty
            // returns null for a missing name too.
            if (index < 0 || index >= (int)GlobalVarType.Register)
                return null;
            return typeof(ProjectHandler).GetProperty($"{(fram ? "FRAM" : "RAM")}{(GlobalVarType)index}Count");
        }

        /// <summary>Количество переменных типа в памяти проекта (RAM или FRAM)</summary>
        public static int GetVariableCount(GlobalVarType type, bool fram)
        {
            bool f = fram;
            // Registers: NUM_OF_REGISTERS in RAM, none in FRAM.
            if (Normalize(type, ref f) == (int)GlobalVarType.Register)
                return f ? 0 : Compiler.NUM_OF_REGISTERS;
            var handler = Program.MainForm?.ProjectHandler;
            var property = CountProperty(type, fram);
            // No project or no matching property gives 0; the property must hold an int.
            return handler == null || property == null ? 0 : (int)property.GetValue(handler);
        }

        public static void SetVariableCount(GlobalVarType type, bool fram, ushort count)
        {
            var handler = Program.MainForm?.ProjectHandler;
            var property = CountProperty(type, fram);
            // Without a project or matching property the call does nothing.
            if (handler != null && property != null)
                property.SetValue(handler, (int)count);
        }

        /// <summary>Код области Memory_EX: тип RAM или тип + 11 для FRAM</summary>
        static int RegionType(GlobalVarType type, bool fram)
        {
            int index = Normalize(type, ref fram);
            // (type, true) and the FRAM enum value of the same type give one code, since Normalize
            // first reduces the latter.
            return fram ? index + (int)GlobalVarType.Register + 1 : index;
        }

        /// <summary>Количество переменных типа, отображённых в область регистров 40000+ (Memory_EX)</summary>
        public static int GetVariableCountMemoryEx(GlobalVarType type, bool fram)
        {
            var regions = Program.MainForm?.ProjectHandler?.Memory_EX;
            int region = RegionType(type, fram);
            // Sums every Memory_EX entry of this region; 0 without a project.
            return regions?.Where(x => x.Region_Type == region).Sum(x => x.Region_Size) ?? 0;
        }

        /// <summary>Смещение (в регистрах от 40000) области Memory_EX этого типа</summary>
        public static int GetVariableOffsetMemoryEx(GlobalVarType type, bool fram)
        {
            var handler = Program.MainForm?.ProjectHandler;
            if (handler == null)
                return 0;
            int region = RegionType(type, fram);
            int offset = 0;
            foreach (var item in handler.Memory_EX)
            {
                // Stops at the first matching region; if none matches, the total of all regions is
                // returned.
                if (item.Region_Type == region)
                    break;
                // Element size comes from Data_T_Size by region code, 1 when out of range; size
                // times count is halved and rounded up, e.g. 3 elements of size 1 take 2, 2 of
                // size 4 take 4.
                int size = item.Region_Type < handler.Data_T_Size.Length ? handler.Data_T_Size[item.Region_Type] : 1;
                offset += (size * item.Region_Size + 1) / 2;
            }
            return offset;
        }

        #endregion

        #region Поиск

        /// <summary>
        /// First match wins; UPAK register names are not checked for duplicates, so a repeated one
        /// resolves to its first entry.
        /// </summary>
        public static GlobalVariable GetGlobalVariable(string name) => _variables.FirstOrDefault(x => x.Name == name);

        public static IEnumerable<GlobalVariable> GetGlobalVariables() => _variables;

        public static IEnumerable<GlobalVariable> GetGlobalVariablesByType(GlobalVarType type) => _variables.Where(x => x.Type == type);

        public static IEnumerable<GlobalStructure> GetGlobalStructures() => _structures;

        public static IEnumerable<GlobalStructureDefinition> GetGlobalStructureDefinitions() => _definitions;

        /// <summary>Имя переменной по её примитиву (r5, v3, global->int2); если имени нет - сам примитив</summary>
        public static string GetPrimitiveAsName(string primitive) => _variables.FirstOrDefault(x => x.LiteralName == primitive)?.Name ?? primitive;

        /// <summary>Примитив переменной по имени; если такого имени нет - само имя</summary>
        public static string GetNameAsPrimitive(string name) => GetGlobalVariable(name)?.LiteralName ?? name;

        /// <summary>Имя переменной, чей примитив совпал с literalName</summary>
        public static string GetVariableName(string literalName) => _variables.FirstOrDefault(x => x.LiteralName == literalName)?.Name ?? literalName;

        /// <summary>Имена и примитивы, длинные имена первыми (поле структуры раньше одноимённой переменной)</summary>
        public static Dictionary<string, string> GetVarNamesAsPrimitives()
        {
            var result = new Dictionary<string, string>();
            // OrderByDescending is stable, so equal-length names keep list order and a repeated
            // name keeps its first entry.
            foreach (var variable in _variables.OrderByDescending(x => x.Name.Length))
                if (!result.ContainsKey(variable.Name))
                    result.Add(variable.Name, variable.LiteralName);
            return result;
        }

        /// <summary>
        /// Covers UPAK register names and member names like "m1.speed", not instance names, which
        /// Add checks separately.
        /// </summary>
        public static bool ContainsName(string name) => _variables.Any(x => x.Name == name);

        public static bool ContainsLiteralName(string name) => _variables.Any(x => x.LiteralName == name);

        #endregion
    }
}
