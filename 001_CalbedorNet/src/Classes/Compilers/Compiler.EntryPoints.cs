using System;
using System.Linq;

namespace Calbedor.Net.Classes.Compilers
{
    /// <summary>
    /// Текст, к которому относится ошибка компиляции
    /// </summary>
    public enum CompilerArea
    {
        CalbedorCode,
        LogicCode,
        LogicCode_BlinkLine
    }

    public partial class Compiler
    {
        // Итог последней компиляции для кнопки "Компиляция" (buttonCompile_Click): первая ошибка CompilerError (строка, на которой компиляция споткнулась)
        public (int line, bool isLogic) LastCompiledLine { get; private set; }
        public string LastErrorLine { get; private set; }
        public int ErorStrNum { get; private set; }
        public CompilerArea LastErrorArea { get; private set; }

        /// <summary>
        /// Опрос насоса в кадре PID. Ни одна часть компилятора его не распознаёт, поэтому признак не выставляется
        /// </summary>
        public bool Used_NASOS { get; private set; }

        private void KeepLastError()
        {
            var error = CompilerError.Errors.FirstOrDefault(x => x.Severity == CompilerError.ErrorSeverity.Error);
            bool logic = error?.Location == CompilerError.ErrorLocation.Logic;
            int line = Math.Max(error?.Line ?? 1, 1);
            if (error != null)
                LastErrorLine = lastError = error.Message;
            LastErrorArea = logic ? CompilerArea.LogicCode_BlinkLine : CompilerArea.CalbedorCode;
            ErorStrNum = logic ? line - 1 : line; // для логики - индекс выделяемой строки
            LastCompiledLine = (line - 1, logic);
        }

        /// <summary>
        /// Компиляция программы УПАК контроллера без логики (ET02): шаги, которыми Compile() компилирует текст УПАК
        /// </summary>
        public bool Compile_ET02_ET14_ET04(string[] lines, Controllers key)
        {
            CompilerError.ClearErrors();
            Used_NASOS = false;
            CalbedorCode = lines;
            Namespace.UpdateVariables(new string[0], lines);
            bool ok = UpdateRules(lines);
            ConvertNumAndChars(1);
            jump_stack_ptr = 0;
            // Compile_Calbedor_16Bit runs only if CheckFormulas succeeds. Both still run when
            // UpdateRules failed, because its result is folded in last.
            ok = CheckFormulas() && Compile_Calbedor_16Bit() && ok;
            KeepLastError();
            return ok;
        }

        /// <summary>
        /// Компиляция ETXX: путь MainForm.DoCompileAsync (Compile() и Upload_V2). 1 - успешно
        /// </summary>
        public int Compile_ETXX(ref string[] Calbedor_Code_, ref string[] LogicCode_)
        {
            // Cleared so the callback can tell whether this run recorded an error.
            LastErrorLine = null;
            Parent_Form.DoCompileAsync();
            // итог DoCompileAsync выставляет через BeginInvoke, Invoke выполнится после него
            return (bool)Parent_Form.Invoke(new Func<bool>(() =>
            {
                // компиляцию остановила не ошибка Compile() (таймеры, образ): её текст DoCompileAsync вывел в строку состояния
                if (!Compile_Status && LastErrorLine == null)
                {
                    KeepLastError();
                    // The form must hold a StatusStrip with an item keyed "ProgramStatusLabel";
                    // First() throws when there is no StatusStrip.
                    LastErrorLine = Parent_Form.Controls.OfType<StatusStrip>().First().Items["ProgramStatusLabel"].Text;
                }
                return Compile_Status;
            })) ? 1 : 0;
        }
    }
}
