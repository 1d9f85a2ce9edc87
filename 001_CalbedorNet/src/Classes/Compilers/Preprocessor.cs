/*
 * Expands logic text before parsing: Expand walks the lines recursively, replacing each #include
 * with the included file's lines between "#filestart" and "#fileend" markers, and applies #define
 * substitutions. Defines live in one dictionary for the whole run, so a define from an included
 * file applies to the includer's later lines. The returned list holds each included path once.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Calbedor.Net.Classes.Compilers
{
    /// <summary>
    /// Препроцессор логики: #include &lt;путь&gt; из файловой системы проекта и #define ИМЯ ЗНАЧЕНИЕ.
    /// Включённый файл обрамляется строками "#filestart @ &lt;путь&gt;" и "#fileend" (по ним FunctionsParser считает строки файлов).
    /// </summary>
    public static class Preprocessor
    {
        static readonly Regex IncludeRE = new Regex(@"^\s*#include\s*<(.+?)>", RegexOptions.Compiled);
        /// <summary>
        /// The value is the rest of the line, trimmed; "#define X" without a value does not match.
        /// </summary>
        static readonly Regex DefineRE = new Regex(@"^\s*#define\s+(\w+)\s+(.*?)\s*$", RegexOptions.Compiled);

        /// <returns>Строки логики после препроцессора и пути включённых файлов</returns>
        public static (string[], List<string>) PreprocessLogic(string[] logic)
        {
            var lines = new List<string>();
            var included = new List<string>();
            var defines = new Dictionary<string, string>();
            Expand(logic, "/", lines, included, defines, new Stack<string>());
            return (lines.ToArray(), included);
        }

        static void Expand(string[] source, string filePath, List<string> lines, List<string> included, Dictionary<string, string> defines, Stack<string> stack)
        {
            // Chain of files being expanded, used for cycle detection.
            stack.Push(filePath);
            for (int i = 0; i < source.Length; i++)
            {
                var line = source[i];
                var inc = IncludeRE.Match(line);
                if (inc.Success)
                {
                    var path = inc.Groups[1].Value.Trim();
                    var file = MainForm.FileSystem?.OpenFile(path);
                    string message = file == null ? $"Включаемый файл {path} не найден"
                        : stack.Contains(path) ? $"Циклическое включение файла {path}" : null;
                    if (message != null)
                    {
                        CompilerError.AddError(new CompilerError
                        {
                            Location = CompilerError.ErrorLocation.Logic,
                            Type = CompilerError.ErrorType.ReferenceError,
                            Severity = CompilerError.ErrorSeverity.Error,
                            Line = i + 1,
                            FilePath = filePath,
                            Message = message
                        });
                        // The failed directive is kept, so this file's line numbers still match.
                        lines.Add(line);
                        continue;
                    }
                    if (!included.Contains(path))
                        included.Add(path);
                    lines.Add($"#filestart @ <{path}>");
                    // Any newline style splits lines; an empty or null text yields one empty line
                    // between the markers.
                    Expand(Regex.Split(file.GetText() ?? "", "\r\n|\r|\n"), path, lines, included, defines, stack);
                    lines.Add("#fileend");
                    continue;
                }

                var def = DefineRE.Match(line);
                if (def.Success)
                    defines[def.Groups[1].Value] = def.Groups[2].Value;
                else if (defines.Count > 0 && !line.TrimStart().StartsWith("#"))
                    line = Regex.Replace(line, @"\b\w+\b", m => defines.TryGetValue(m.Value, out var v) ? v : m.Value);
                lines.Add(line);
            }
            stack.Pop();
        }
    }
}
