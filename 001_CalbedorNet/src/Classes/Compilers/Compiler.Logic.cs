using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Calbedor.Net.Classes.Compilers
{
    public partial class Compiler
    {
        #region CALBEDOR Compiler

        # region Fields

        /// <summary>
        /// Six block states, in the order MAIN, WAIT_OPEN_IF, WAIT_CLOSE_IF, WAIT_ELSE,
        /// WAIT_OPEN_ELSE, WAIT_CLOSE_ELSE; PreProcessStr steps through states with these same
        /// names through current_state.
        /// </summary>
        enum compile_states_int
        {
            MAIN,
            WAIT_OPEN_IF,
            WAIT_CLOSE_IF,
            WAIT_ELSE,
            WAIT_OPEN_ELSE,
            WAIT_CLOSE_ELSE,
        }

        #endregion

        #region Methods

        /// <summary>
        /// Parses a space-separated string of register numbers and operator signs and appends it to
        /// mas as 16-bit words, advancing the shared cursor iC. A register token becomes one word
        /// with bit 15 set and the number in the low bits. A sign that directly follows a register
        /// is merged into bits 12-14 of that register's word. Other signs are packed up to four per
        /// word as 3-bit codes, with the count minus one in bits 12-13. Returns false if any token
        /// failed, but words are still written for it.
        /// </summary>
        private bool add_bytecode(ref string src, int line, string FilePath)
        {
            int i1;
            string ok = "";
            string s1;
            ushort n1 = 0;
            ushort n2 = 0, ne = 0, num = 0;
            bool result = true;


            // The added trailing space makes sure the last register token is ended and written,
            // because tokens end only at a space.
            s1 = src;
            s1 += " ";
            for (i1 = 0; i1 < s1.Length; i1++)
            {
                switch (s1[i1])
                {
                    // '~' and '!' both give operator code 3, so the output cannot tell them apart.
                    // Signs do not end a register token: in "12+3" the '+' is taken as a sign, but
                    // the digits on both sides join into the single token "123".
                    case '~':
                        n2 = 3;
                        break;
                    case '!':
                        n2 = 3;
                        break;
                    case '*':
                        n2 = 2;
                        break;
                    case '^':
                        n2 = 4;
                        break;
                    case '+':
                        n2 = 1;
                        break;
                    case '=':
                        n2 = 5;
                        break;
                    // A space ends a register token; the token text in ok is parsed as a decimal
                    // register number.
                    case ' ':
                        // An empty token means a repeated space. continue skips the rest of the
                        // loop body, so num keeps its value, and spaces between a register and its
                        // sign do not break the merge below.
                        if (ok.Length == 0)
                        {
                            continue;
                        }
                        try
                        {
                            // If the token is not a decimal number that fits in a ushort, the
                            // error is recorded and n1 keeps the previous register's value, which
                            // is still written below.
                            n1 = Convert.ToUInt16(ok);
                        }
                        catch
                        {
                            CompilerError.AddError(
                                new CompilerError
                                {
                                    Location = CompilerError.ErrorLocation.Calbedor,
                                    Type = CompilerError.ErrorType.SyntaxError,
                                    Severity = CompilerError.ErrorSeverity.Error,
                                    Line = line,
                                    FilePath = FilePath,
                                    Message = "Ошибка номера регистра (Вероятно, переменная с таким именем не объявлена)"
                                });
                            result = false;
                        }
                        // Numbers at or above NUM_OF_REGISTERS are reported, but the word is still
                        // written below.
                        if (n1 >= Compiler.NUM_OF_REGISTERS)
                        {
                            CompilerError.AddError(
                                new CompilerError
                                {
                                    Location = CompilerError.ErrorLocation.Calbedor,
                                    Type = CompilerError.ErrorType.SyntaxError,
                                    Severity = CompilerError.ErrorSeverity.Error,
                                    Line = line,
                                    FilePath = FilePath,
                                    Message = $"Номер регистра вне диапазона ({n1} > 8191)"
                                });
                            result = false;
                        }
                        // Clearing ok starts the next token. n2 = 100 lies outside the operator
                        // codes 1-5 and tells the code after the switch that a register was just
                        // read.
                        ok = "";
                        n2 = 100;
                        break;
                    default:
                        // When a token already holds four characters, the next one is reported
                        // together with the token text in the message; collecting continues
                        // anyway.
                        if (ok.Length == 4)
                        {
                            ok = ok + s1[i1];
                            CompilerError.AddError(
                                new CompilerError
                                {
                                    Location = CompilerError.ErrorLocation.Calbedor,
                                    Type = CompilerError.ErrorType.SyntaxError,
                                    Severity = CompilerError.ErrorSeverity.Error,
                                    Line = line,
                                    FilePath = FilePath,
                                    Message = ("Ошибка в номере регистра: (" + ok + ")")
                                });
                            result = false;
                        }
                        // Any other character, normally a digit, extends the current token.
                        // continue skips the code below, so token characters never change num.
                        ok = ok + s1[i1];
                        continue;
                };
                if (n2 == 100)
                {
                    // An operator word that is only partly filled is closed by moving iC past it.
                    // The register then always starts a fresh word, and later signs begin a new
                    // operator word.
                    if (ne != 0)
                    {
                        iC += 1;
                        ne = 0;
                    }
                    // Example: the token "5" writes 0x8000 | 5 = 0x8005 at mas[iC] and moves iC to
                    // the next word.
                    mas[iC] = (ushort)(0x8000 | n1);
                    iC += 1;
                }

                // Codes 1-5 are signs; 100 (a register) and 0 (nothing read yet) skip this block.
                if ((n2 > 0) && (n2 <= 5))
                {
                    // num == 100 means the last character not skipped ended a register token.
                    // Example: "5 + " gives 0x8005, then '+' (code 1) adds (1 << 12) & 0x7000 =
                    // 0x1000, which leaves 0x9005. Only one sign merges this way, because num then
                    // becomes that sign's code.
                    if (num == 100)
                    {
                        mas[iC - 1] = (ushort)(mas[iC - 1] | ((n2 << 12) & 0x7000));
                    }
                    else
                    {
                        // Signs that do not follow a register go into the operator word at
                        // mas[iC], and ne counts the codes it already holds. Example from a zeroed
                        // slot: codes 1 then 2 give 0x0001, then (0x0001 << 3) | 0x1000 | 2 =
                        // 0x100A.
                        if (ne < 4)
                        {
                            // Shifting left by three frees bits 0-2 for the new code, so earlier
                            // codes move to higher triplets. The 12-bit mask drops the old count
                            // bits, which the next line writes again.
                            mas[iC] = (ushort)((mas[iC] << 3) & 0x0FFF);
                            mas[iC] = (ushort)(mas[iC] | ((ne << 12) & 0x3000));
                            mas[iC] = (ushort)(mas[iC] | (n2 & 7));
                            ne += 1;
                            // A word holds four codes in 12 bits. After the fourth, the cursor
                            // moves on and the next sign starts a new word with count 0.
                            if (ne == 4)
                            {
                                iC += 1;
                                ne = 0;
                            }
                        }
                    }

                }
                // num remembers what the last separator or sign was; the merge test above reads it
                // on the next sign.
                num = n2;

            }
            // A partly filled operator word at the end is counted by advancing iC, so the next
            // call starts on a fresh word. ne is local, so a partial count never carries over
            // between calls.
            if (ne != 0)
            {
                iC += 1;
            }
            return result;
        }

        /// <summary>
        /// Parses the same way as add_bytecode but writes 32-bit words into mas32 through the
        /// cursor iC32. Bit 31 marks a register and a merged sign goes into bits 28-30. Operator
        /// words keep up to four 3-bit codes in bits 0-11, with the count minus one in bits 28-29.
        /// </summary>
        private bool add_bytecode32(ref string src, int line, string FilePath)
        {
            int i1;
            string ok = "";
            string s1;
            ushort n1 = 0;
            ushort n2 = 0, ne = 0, num = 0;
            bool result = true;



            s1 = src;
            s1 += " ";
            for (i1 = 0; i1 < s1.Length; i1++)
            {
                switch (s1[i1])
                {
                    case '~':
                        n2 = 3;
                        break;
                    case '!':
                        n2 = 3;
                        break;
                    case '*':
                        n2 = 2;
                        break;
                    case '^':
                        n2 = 4;
                        break;
                    case '+':
                        n2 = 1;
                        break;
                    case '=':
                        n2 = 5;
                        break;
                    case ' ':
                        if (ok.Length == 0)
                        {
                            continue;
                        }
                        try
                        {
                            n1 = Convert.ToUInt16(ok);
                        }
                        catch
                        {
                            CompilerError.AddError(
                                new CompilerError
                                {
                                    Location = CompilerError.ErrorLocation.Calbedor,
                                    Type = CompilerError.ErrorType.SyntaxError,
                                    Severity = CompilerError.ErrorSeverity.Error,
                                    Line = line,
                                    FilePath = FilePath,
                                    Message = "Ошибка номера регистра (Вероятно, переменная с таким именем не объявлена)"
                                });
                            result = false;
                        }
                        if (n1 >= Compiler.NUM_OF_REGISTERS)
                        {
                            CompilerError.AddError(
                                new CompilerError
                                {
                                    Location = CompilerError.ErrorLocation.Calbedor,
                                    Type = CompilerError.ErrorType.SyntaxError,
                                    Severity = CompilerError.ErrorSeverity.Error,
                                    Line = line,
                                    FilePath = FilePath,
                                    Message = $"Номер регистра вне диапазона ({n1} > 8191)"
                                });
                            result = false;
                        }
                        ok = "";
                        n2 = 100;
                        break;
                    default:
                        if (ok.Length == 4)
                        {
                            ok = ok + s1[i1];
                            CompilerError.AddError(
                                new CompilerError
                                {
                                    Location = CompilerError.ErrorLocation.Calbedor,
                                    Type = CompilerError.ErrorType.SyntaxError,
                                    Severity = CompilerError.ErrorSeverity.Error,
                                    Line = line,
                                    FilePath = FilePath,
                                    Message = ("Ошибка в номере регистра: (" + ok + ")")
                                });
                            result = false;
                        }
                        ok = ok + s1[i1];
                        continue;
                };
                if (n2 == 100)
                {
                    // As in the 16-bit version, a partly filled operator word is closed before the
                    // register takes a fresh word.
                    if (ne != 0)
                    {
                        iC32 += 1;
                        ne = 0;
                    }

                    // Example: the token "5" gives 0x80000005.
                    mas32[iC32] = 0x80000000 | n1;
                    iC32 += 1;
                }

                if ((n2 > 0) && (n2 <= 5))
                {
                    if (num == 100)
                    {
                        // Example: "5 + " turns 0x80000005 into 0x90000005, because (1 << 28) &
                        // 0x70000000 = 0x10000000.
                        mas32[iC32 - 1] |= ((uint)n2 << 28) & 0x70000000;
                    }
                    else
                    {
                        if (ne < 4)
                        {
                            // The mask keeps 28 bits instead of 12, but with at most four codes
                            // only bits 0-11 hold codes. The old count bits move up to bit 31 and
                            // beyond and are cleared, then rewritten in bits 28-29 on the next
                            // line.
                            mas32[iC32] = (mas32[iC32] << 3) & 0x0FFFFFFF;
                            mas32[iC32] |= ((uint)ne << 28) & 0x30000000;
                            mas32[iC32] |= (n2 & (uint)7);
                            ne += 1;
                            if (ne == 4)
                            {
                                iC32 += 1;
                                ne = 0;
                            }
                        }
                    }

                }
                num = n2;

            }
            // A partly filled final word is counted here, the same way as in add_bytecode.
            if (ne != 0)
            {
                iC32 += 1;
            }
            return result;
        }

        private int FindLogicLine(string formula)
        {
            return 0;
        }

        /// <summary>
        /// Counts occurrences of count_for in count_in at start positions 0 up to max_index -
        /// count_for.Length - 1, after first clamping max_index to the last index. Compile_Logic
        /// calls it with "\n" to turn a character position into a line number. Example: "a\nb\nc;"
        /// (6 chars) with max_index 5 tests positions 0-3 and finds the newlines at 1 and 3, so it
        /// returns 2. A max_index below count_for.Length + 1 tests nothing and returns 0.
        /// </summary>
        private int CountUpTo(string count_in, string count_for, int max_index)
        {
            int i1 = 0;

            if (max_index > (count_in.Length - 1))
            {
                max_index = count_in.Length - 1;
            }
            for (int i = 0; i < (max_index - count_for.Length); i++)
            {
                if (count_in.Substring(i, count_for.Length) == count_for)
                {
                    i1 += 1;
                }
            }

            return i1;
        }

        /// <summary>
        /// Compiles one function's logic lines into a byte array. It joins and cleans the text and
        /// splits it into statements. For each statement it runs PreProcessStr, then
        /// CheckUstavkiString, then the matching compile routine, and appends their bytes at
        /// bufferOffset. For each file and line it records the first address emitted, shifted by
        /// AddressOffset. A failed statement is added to CompilerError and clears Result, but the
        /// loop goes on. An exception ends the run and returns Result false with Data left unset.
        /// </summary>
        public LogicResult Compile_Logic(string[] LogicCode, int LineOffset = 0, int AddressOffset = 0, Function ParentFunction = null, List<int> Definitions = null, string FilePath = "")
        {
            int clineToRemove = 0;
            // ParentFunction is read before the try block, so a null value is thrown to the caller
            // rather than reported. The function named "start" resets sch_function, the counter
            // behind the progress percentage below.
            if (ParentFunction.Name == "start")
            {
                sch_function = 0;
            }
            sch_function += 1;
            try
            {
                int op, cl, i;
                string ok;
                string s, s1;
                bool result = true;
                // The per-function counters and the u_num table are reset before every
                // compilation. iCu is set to the output length only at the end.
                s_num = 0x100;
                i_num = 64;
                f_num = 64;
                v_num = 32;
                p_num = 256;
                for (op = 0; op < 256; op++)
                {
                    u_num[op] = 0;
                }
                r_num = 0;
                iCu = 0;
                // The buffer has a fixed size. Writing past CALBEDOR_MAX_SIZE throws, and the
                // outer catch reports it against the last line number computed.
                byte[] buffer = new byte[CALBEDOR_MAX_SIZE];

                int bufferOffset = 0;
                // Only current_state is reset here; states_stack_ptr, compare_flag and
                // compare_length keep whatever the previous call left.
                current_state = compile_states.MAIN;


                s = ""; s1 = "";
                // Each line loses everything from its first '#' and gets a '\n', so line breaks
                // survive for counting later. Example: {"a=1; # x", "b=2;"} becomes "a=1;
                // \nb=2;\n".
                if (LogicCode.Length != 0)
                    s = LogicCode.Aggregate(new StringBuilder(), (cur, next) => { int comment = next.IndexOf('#'); return cur.Append(next.Substring(0, comment >= 0 ? comment : (next.Length)) + '\n'); }).ToString();
                // Проверка на баланс '{' '}'
                op = 0;
                // Only the totals of '{' and '}' are compared, so "}{" passes. A mismatch is
                // reported, but compiling continues.
                cl = 0;
                for (i = 0; i < s.Length; i++)
                {
                    if (s[i] == '{') op += 1;
                    if (s[i] == '}') cl += 1;
                }
                if (op != cl)
                {
                    CompilerError.AddError(
                        new CompilerError
                        {
                            Location = CompilerError.ErrorLocation.Logic,
                            Type = CompilerError.ErrorType.SyntaxError,
                            Severity = CompilerError.ErrorSeverity.Error,
                            Line = -1,
                            FilePath = FilePath,
                            Message = "Несовпадение количества открывающих '{' и закрывающих '}' скобок в логике!"
                        });
                    result = false;
                }
                // Удаление пробелов (и всего остального для данной строки)
                for (op = 0; op < s.Length; op++)
                {
                    // Every character at or below ' ' except '\n' is dropped, including spaces,
                    // tabs and '\r', so "a = b ;" becomes "a=b;". Statements reach the later
                    // stages with no blanks, so the single space passed to PreProcessStr at the
                    // end cannot match real text.
                    if ((s[op] > ' ') || (s[op] == '\n'))
                    {
                        s1 = s1 + s[op];
                    }
                }
                s = s1; s1 = "";
                try
                {
                    // Progress runs from 0 to 80 as sch_function counts compiled functions against
                    // _Functions.Count. Exceptions thrown by subscribers are swallowed so they
                    // cannot stop compiling.
                    this.OnCompileProgress?.Invoke(((float)(sch_function) / (float)(_Functions.Count)) * 80f);
                }
                catch
                {
                    //do nothing
                }
                // Each pass cuts one statement out of s and leaves i just past its terminator.
                for (i = 0; i < s.Length;)
                {
                    ok = "";
                    // Characters are collected until ';', '?', '{', '}' or ':' is consumed or s
                    // ends. ';' and '\n' are dropped, the other terminators stay as the last
                    // character, and newlines do not end a statement. Example: "?(a>b){\nx=1;\n}"
                    // gives "?", "(a>b){", "x=1" and "}".
                    do
                    {
                        if (s[i] != ';' && s[i] != '\n')
                            ok = ok + s[i];
                        i++;
                    }
                    while ((s[i - 1] != ';') && (s[i - 1] != '?') && (s[i - 1] != '{') && (s[i - 1] != '}') &&
                           (s[i - 1] != ':') && (i < s.Length));
                    if (i > s.Length)
                    {
                        if ((s[i - 1] != ';') ||
                            ((s[i - 1] == '?') || (s[i - 1] == '{') || (s[i - 1] == '}') || (s[i - 1] == ':')))
                        {
                            CompilerError.AddError(
                                new CompilerError
                                {
                                    Location = CompilerError.ErrorLocation.Logic,
                                    Type = CompilerError.ErrorType.SyntaxError,
                                    Severity = CompilerError.ErrorSeverity.Error,
                                    Line = -1,
                                    FilePath = FilePath,
                                    Message = "В последней строке логической программе не хватает ';'"
                                });
                            // eror! не хватает ';' в последней строке
                            result = false;
                        }
                    }

                    // write lines to source code mapping
                
                    int lineInCFile = CountUpTo(s, "\n", i) + LineOffset - 1;
                    // lineInCFile is the count of newlines before the statement's end, plus
                    // LineOffset minus one. clineToRemove keeps it for the error in the catch
                    // block.
                    clineToRemove = lineInCFile;

                    // Lines whose index relative to LineOffset is listed in Definitions are
                    // skipped completely: they emit no bytes and the if/else state machine never
                    // sees them.
                    if (Definitions?.Contains(lineInCFile - LineOffset + 1) ?? false)
                        continue;

                    // Addresses are keyed by the line that holds the statement's terminator. Only
                    // the first statement recorded on a line sets its address, so a line with
                    // several statements maps to where its first one starts.
                    if (!filelineToAddress.ContainsKey(FilePath))
                        filelineToAddress.Add(FilePath, new Dictionary<int, int>());
                    if (!filelineToAddress[FilePath].ContainsKey(lineInCFile))
                        filelineToAddress[FilePath].Add(lineInCFile, AddressOffset + bufferOffset);

                    // PreProcessStr runs first. It may consume the statement (str set to ""), cut
                    // an if header down to its condition, or reserve 3 bytes for a jump. Its
                    // non-negative return value is the number of bytes to skip.
                    op = PreProcessStr(ref buffer, bufferOffset, ref ok);
                    if (op >= 0)
                    {
                        bufferOffset += op;
                    }
                    else
                    {
                        //Проверка: правильный формат записи сравнения  compiler error!
                        int a1 = lineInCFile;
                        CompilerError.AddError(
                            new CompilerError
                            {
                                Location = CompilerError.ErrorLocation.Logic,
                                Type = CompilerError.ErrorType.SyntaxError,
                                Severity = CompilerError.ErrorSeverity.Error,
                                Line = a1,
                                FilePath = FilePath,
                                Message = "Ошибка в записи сравнения"
                            });
                        result = false;
                    }
                    
                    
                    //BEGIN Ustavki & Commands
                    op = this.CheckUstavkiString(ref ok, lineInCFile, FilePath, ParentFunction);
                    // CheckUstavkiString returns a non-negative value for an ordinary statement,
                    // one of -123 to -128 to pick a special compiler below, or another negative
                    // value for a failure. The six special codes are not failures.
                    if (op < 0 && op != -123 && op != -124 && op != -125 && op != -126 && op != -127 && op != -128)
                    {
                        result = false;
                    }
                    s1 = "";
                    // For ordinary statements, ProcessStr rewrites ok into s1, the text that
                    // CompileNewStr takes. Its negative results are turned into the messages
                    // below.
                    if (op >= 0)
                    {
                        op = this.ProcessStr(ref ok, ref s1);
                        if (op < 0)
                        {
                            //Проверка:  -11 compiler error!
                            if (op == -11)
                            {
                                int a1 = lineInCFile;
                                CompilerError.AddError(
                                    new CompilerError
                                    {
                                        Location = CompilerError.ErrorLocation.Logic,
                                        Type = CompilerError.ErrorType.SyntaxError,
                                        Severity = CompilerError.ErrorSeverity.Error,
                                        Line = a1,
                                        FilePath = FilePath,
                                        Message = "Количество открывающих и закрывающих скобок не совпадает"
                                    });
                                result = false;
                            }

                            //Проверка: ошибка присваивания const  compiler error!
                            if (op == -10)
                            {
                                int a1 = lineInCFile;
                                CompilerError.AddError(
                                    new CompilerError
                                    {
                                        Location = CompilerError.ErrorLocation.Logic,
                                        Type = CompilerError.ErrorType.SyntaxError,
                                        Severity = CompilerError.ErrorSeverity.Error,
                                        Line = a1,
                                        FilePath = FilePath,
                                        Message = "Попытка присвоить значение константе"
                                    });
                                result = false;
                            }

                            //Проверка: -12 compiler error!
                            if (op == -12)
                            {
                                int a1 = lineInCFile;
                                CompilerError.AddError(
                                    new CompilerError
                                    {
                                        Location = CompilerError.ErrorLocation.Logic,
                                        Type = CompilerError.ErrorType.SyntaxError,
                                        Severity = CompilerError.ErrorSeverity.Error,
                                        Line = a1,
                                        FilePath = FilePath,
                                        Message = "Неправильная запись скобок"
                                    });
                                // неправильная запись скобок (не сбалансировано) 
                                result = false;
                            }

                            if (op == -1)
                            {
                                int a1 = lineInCFile;
                                CompilerError.AddError(
                                    new CompilerError
                                    {
                                        Location = CompilerError.ErrorLocation.Logic,
                                        Type = CompilerError.ErrorType.SyntaxError,
                                        Severity = CompilerError.ErrorSeverity.Error,
                                        Line = a1,
                                        FilePath = FilePath,
                                        Message = "Нет выражения условия в блоке \"?()\""
                                    });
                                result = false;
                            }

                            //Проверка: "знак = должен стоять первым" compiler error!
                            if (op == -2)
                            {
                                int a1 = lineInCFile;
                                CompilerError.AddError(
                                    new CompilerError
                                    {
                                        Location = CompilerError.ErrorLocation.Logic,
                                        Type = CompilerError.ErrorType.SyntaxError,
                                        Severity = CompilerError.ErrorSeverity.Error,
                                        Line = a1,
                                        FilePath = FilePath,
                                        Message = "Знак \"=\" должен быть первым оператором"
                                    });
                                result = false;
                            }

                            //Проверка: ошибочная запись скобок или отрицательной константы compiler error!
                            if (op == -3)
                            {
                                int a1 = lineInCFile;
                                CompilerError.AddError(
                                    new CompilerError
                                    {
                                        Location = CompilerError.ErrorLocation.Logic,
                                        Type = CompilerError.ErrorType.SyntaxError,
                                        Severity = CompilerError.ErrorSeverity.Error,
                                        Line = a1,
                                        FilePath = FilePath,
                                        Message = "Ошибочная запись скобок или отрицательной константы"
                                    });
                                result = false;
                            }

                            //Проверка: ошибка в выражении или нечетное кол-во скобок compiler error!
                            if (op == -4)
                            {
                                int a1 = lineInCFile;
                                CompilerError.AddError(
                                    new CompilerError
                                    {
                                        Location = CompilerError.ErrorLocation.Logic,
                                        Type = CompilerError.ErrorType.SyntaxError,
                                        Severity = CompilerError.ErrorSeverity.Error,
                                        Line = a1,
                                        FilePath = FilePath,
                                        Message = "Ошибка в выражении или нечетное кол-во скобок"
                                    });
                                result = false;
                            }

                            if (op == -5)
                            {
                                int a1 = lineInCFile;
                                CompilerError.AddError(
                                    new CompilerError
                                    {
                                        Location = CompilerError.ErrorLocation.Logic,
                                        Type = CompilerError.ErrorType.SyntaxError,
                                        Severity = CompilerError.ErrorSeverity.Error,
                                        Line = a1,
                                        FilePath = FilePath,
                                        Message = "Ошибка в записи операторов"
                                    });
                            }

                            // Any negative ProcessStr result fails the compilation, including
                            // codes that have no message of their own.
                            result = false;
                        }

                        //BEGIN Commands
                        if (s1 == "") continue;
                    }
                    // On the ordinary path op now holds the ProcessStr result, not a
                    // CheckUstavkiString code, so the chain falls through to the final else unless
                    // that result is one of -123 to -128. A function call is compiled from the
                    // cleaned statement ok, and zero emitted bytes counts as failure.
                    if (op == -123) // function call
                    {
                        s1 = ok;
                        op = CompileFunctionCall(ref buffer, bufferOffset, s1, ParentFunction, lineInCFile, FilePath);
                        if (op > 0)
                        {
                            bufferOffset += op;
                        }
                        else
                        {
                            int a1 = lineInCFile;
                            CompilerError.AddError(
                                new CompilerError
                                {
                                    Location = CompilerError.ErrorLocation.Logic,
                                    Type = CompilerError.ErrorType.CompilerError,
                                    Severity = CompilerError.ErrorSeverity.Error,
                                    Line = a1,
                                    FilePath = FilePath,
                                    Message = "Неудача компиляции вызова функции: " + s1
                                });
                            result = false;
                        }
                    }
                    else if (op == -124) // NACHALO
                    {
                        // Statements with code -124 go through the same ProcessStr and
                        // CompileNewStr steps as ordinary ones and get the same error messages.
                        op = this.ProcessStr(ref ok, ref s1);
                        if (op < 0)
                        {
                            //Проверка:  -11 compiler error!
                            if (op == -11)
                            {
                                int a1 = lineInCFile;
                                CompilerError.AddError(
                                    new CompilerError
                                    {
                                        Location = CompilerError.ErrorLocation.Logic,
                                        Type = CompilerError.ErrorType.SyntaxError,
                                        Severity = CompilerError.ErrorSeverity.Error,
                                        Line = a1,
                                        FilePath = FilePath,
                                        Message = "Количество открывающих и закрывающих скобок не совпадает"
                                    });
                                result = false;
                            }

                            //Проверка: ошибка присваивания const  compiler error!
                            if (op == -10)
                            {
                                int a1 = lineInCFile;
                                CompilerError.AddError(
                                    new CompilerError
                                    {
                                        Location = CompilerError.ErrorLocation.Logic,
                                        Type = CompilerError.ErrorType.SyntaxError,
                                        Severity = CompilerError.ErrorSeverity.Error,
                                        Line = a1,
                                        FilePath = FilePath,
                                        Message = "Попытка присвоить значение константе"
                                    });
                                result = false;
                            }

                            //Проверка: -12 compiler error!
                            if (op == -12)
                            {
                                int a1 = lineInCFile;
                                CompilerError.AddError(
                                    new CompilerError
                                    {
                                        Location = CompilerError.ErrorLocation.Logic,
                                        Type = CompilerError.ErrorType.SyntaxError,
                                        Severity = CompilerError.ErrorSeverity.Error,
                                        Line = a1,
                                        FilePath = FilePath,
                                        Message = "Неправильная запись скобок"
                                    });
                                // неправильная запись скобок (не сбалансировано) 
                                result = false;
                            }

                            if (op == -1)
                            {
                                int a1 = lineInCFile;
                                CompilerError.AddError(
                                    new CompilerError
                                    {
                                        Location = CompilerError.ErrorLocation.Logic,
                                        Type = CompilerError.ErrorType.SyntaxError,
                                        Severity = CompilerError.ErrorSeverity.Error,
                                        Line = a1,
                                        FilePath = FilePath,
                                        Message = "Нет выражения условия в блоке \"?()\""
                                    });
                                result = false;
                            }

                            //Проверка: "знак = должен стоять первым" compiler error!
                            if (op == -2)
                            {
                                int a1 = lineInCFile;
                                CompilerError.AddError(
                                    new CompilerError
                                    {
                                        Location = CompilerError.ErrorLocation.Logic,
                                        Type = CompilerError.ErrorType.SyntaxError,
                                        Severity = CompilerError.ErrorSeverity.Error,
                                        Line = a1,
                                        FilePath = FilePath,
                                        Message = "Знак \"=\" должен быть первым оператором"
                                    });
                                result = false;
                            }

                            //Проверка: ошибочная запись скобок или отрицательной константы compiler error!
                            if (op == -3)
                            {
                                int a1 = lineInCFile;
                                CompilerError.AddError(
                                    new CompilerError
                                    {
                                        Location = CompilerError.ErrorLocation.Logic,
                                        Type = CompilerError.ErrorType.SyntaxError,
                                        Severity = CompilerError.ErrorSeverity.Error,
                                        Line = a1,
                                        FilePath = FilePath,
                                        Message = "Ошибочная запись скобок или отрицательной константы"
                                    });
                                result = false;
                            }

                            //Проверка: ошибка в выражении или нечетное кол-во скобок compiler error!
                            if (op == -4)
                            {
                                int a1 = lineInCFile;
                                CompilerError.AddError(
                                    new CompilerError
                                    {
                                        Location = CompilerError.ErrorLocation.Logic,
                                        Type = CompilerError.ErrorType.SyntaxError,
                                        Severity = CompilerError.ErrorSeverity.Error,
                                        Line = a1,
                                        FilePath = FilePath,
                                        Message = "Ошибка в выражении или нечетное кол-во скобок"
                                    });
                                result = false;
                            }

                            if (op == -5)
                            {
                                int a1 = lineInCFile;
                                CompilerError.AddError(
                                    new CompilerError
                                    {
                                        Location = CompilerError.ErrorLocation.Logic,
                                        Type = CompilerError.ErrorType.SyntaxError,
                                        Severity = CompilerError.ErrorSeverity.Error,
                                        Line = a1,
                                        FilePath = FilePath,
                                        Message = "Ошибка в записи операторов"
                                    });
                                result = false;
                            }
                        }
                        else
                        {
                            // The error count taken before CompileNewStr means the generic message
                            // is added only if the callee recorded no error of its own, so one
                            // failure is not reported twice.
                            var ec = CompilerError.ErrorCount();
                            op = CompileNewStr(ref buffer, bufferOffset, s1, ParentFunction, lineInCFile, FilePath);
                            if (op > 0)
                            {
                                bufferOffset += op;
                            }
                            else
                            {
                                if (CompilerError.ErrorCount() <= ec)
                                {
                                    int a1 = lineInCFile;
                                    CompilerError.AddError(
                                        new CompilerError
                                        {
                                            Location = CompilerError.ErrorLocation.Logic,
                                            Type = CompilerError.ErrorType.CompilerError,
                                            Severity = CompilerError.ErrorSeverity.Error,
                                            Line = a1,
                                            FilePath = FilePath,
                                            Message = "Неудача компиляции строки"
                                        });
                                }
                                // compiler error! 
                                result = false;
                            }

                            //TEST
                            if (compare_flag != 0)
                            {
                                // compare_flag is set when PreProcessStr has just cut an if header
                                // down to its condition. The byte 0xF0 then follows the
                                // condition's code, and the next PreProcessStr call counts it into
                                // compare_length.
                                buffer[bufferOffset] = 0xF0;
                                bufferOffset++;
                            }
                        }
                    }
                    else if (op == -125) // return statement
                    {
                        // ParentFunction is passed by reference, so CompileReturnStatement may
                        // replace the caller's reference. A result of -2 fails without the generic
                        // message.
                        op = CompileReturnStatement(ref buffer, bufferOffset, ok, ref ParentFunction, FilePath,
                            lineInCFile);
                        if (op > 0)
                        {
                            bufferOffset += op;
                        }
                        else
                        {
                            if (op != -2)
                            {
                                int a1 = lineInCFile;
                                CompilerError.AddError(
                                    new CompilerError
                                    {
                                        Location = CompilerError.ErrorLocation.Logic,
                                        Type = CompilerError.ErrorType.CompilerError,
                                        Severity = CompilerError.ErrorSeverity.Error,
                                        Line = a1,
                                        FilePath = FilePath,
                                        Message = "Неудача компиляции строки"
                                    });
                            }

                            result = false;
                        }
                    }
                    else if (op == -126) // while/dowhile
                    {
                        // Loop statements are compiled from ok; zero emitted bytes counts as
                        // failure, as with function calls.
                        op = CompileLoop(ref buffer, bufferOffset, ok, ParentFunction, lineInCFile, FilePath);
                        if (op > 0)
                        {
                            bufferOffset += op;
                        }
                        else
                        {
                            int a1 = lineInCFile;
                            CompilerError.AddError(
                                new CompilerError
                                {
                                    Location = CompilerError.ErrorLocation.Logic,
                                    Type = CompilerError.ErrorType.CompilerError,
                                    Severity = CompilerError.ErrorSeverity.Error,
                                    Line = a1,
                                    FilePath = FilePath,
                                    Message = "Неудача компиляции записи цикла"
                                });
                            // цикл. Компайлер еррор.
                            result = false;
                        }
                    }
                    else if (op == -127) // std func call
                    {
                        op = CompileStandartFunctionCall(ref buffer, bufferOffset, ok, lineInCFile, FilePath,
                            ParentFunction);
                        // Unlike the other special forms, standard function calls and standard
                        // block calls accept zero emitted bytes as success.
                        if (op >= 0)
                        {
                            bufferOffset += op;
                        }
                        else
                        {
                            int a1 = lineInCFile;
                            CompilerError.AddError(
                                new CompilerError
                                {
                                    Location = CompilerError.ErrorLocation.Logic,
                                    Type = CompilerError.ErrorType.CompilerError,
                                    Severity = CompilerError.ErrorSeverity.Error,
                                    Line = a1,
                                    FilePath = FilePath,
                                    Message = "Неудача компиляции вызова функции"
                                });
                            result = false;
                        }
                    }
                    else if (op == -128)
                    {
                        // Code -128 statements are compiled from ok as standard block calls; only
                        // a negative result fails.
                        op = CompileStandartBlockCall(ref buffer, bufferOffset, ok, lineInCFile, FilePath, ParentFunction);
                        if (op >= 0)
                        {
                            bufferOffset += op;
                        }
                        else
                        {
                            int a1 = lineInCFile;
                            CompilerError.AddError(
                                new CompilerError
                                {
                                    Location = CompilerError.ErrorLocation.Logic,
                                    Type = CompilerError.ErrorType.CompilerError,
                                    Severity = CompilerError.ErrorSeverity.Error,
                                    Line = a1,
                                    FilePath = FilePath,
                                    Message = "Неудача компиляции вызова стандартного блока"
                                });
                            result = false;
                        }
                    }
                    else
                    {
                        // Ordinary statements compile the ProcessStr output s1, using the same
                        // error-count rule as above.
                        var ec = CompilerError.ErrorCount();
                        op = CompileNewStr(ref buffer, bufferOffset, s1, ParentFunction, lineInCFile, FilePath);
                        if (op > 0)
                        {
                            bufferOffset += op;
                        }
                        else
                        {
                            if (CompilerError.ErrorCount() <= ec)
                            {
                                int a1 = lineInCFile;
                                CompilerError.AddError(
                                    new CompilerError
                                    {
                                        Location = CompilerError.ErrorLocation.Logic,
                                        Type = CompilerError.ErrorType.CompilerError,
                                        Severity = CompilerError.ErrorSeverity.Error,
                                        Line = a1,
                                        FilePath = FilePath,
                                        Message = "Неудача компиляции строки"
                                    });
                            }
                            // compiler error! 
                            result = false;
                        }

                        //TEST
                        if (compare_flag != 0)
                        {
                            buffer[bufferOffset] = 0xF0;
                            bufferOffset++;
                        }
                    }
                }

                //==================================================================================================
                ok = " ";
                // A single space flushes the state machine. If the last if is still waiting to see
                // whether an else follows, PreProcessStr writes its jump now; in other states it
                // returns 0. The call also finishes compare_length if the last statement was a
                // condition.
                op = PreProcessStr(ref buffer, bufferOffset, ref ok);
                if (op >= 0)
                {
                    bufferOffset += op;
                }
                else
                {
                    //Проверка: правильный формат записи сравнения  compiler error!
                    clineToRemove = CountUpTo(s, "\n", i) + LineOffset;
                    int a1 = clineToRemove;
                    CompilerError.AddError(
                        new CompilerError
                        {
                            Location = CompilerError.ErrorLocation.Logic,
                            Type = CompilerError.ErrorType.CompilerError,
                            Severity = CompilerError.ErrorSeverity.Error,
                            Line = a1,
                            FilePath = FilePath,
                            Message = "Ошибка в записи сравнения"
                        });
                    result = false;
                }

                // 0xFF is appended as the last byte of every compiled function.
                buffer[bufferOffset] = 0xFF;
                bufferOffset++;


                // The whole fixed-size buffer, unused tail included, goes to
                // SaveByteArrayToBinFile as lastbytes.bin on every run that reaches this point,
                // whether or not it failed.
                Utils.Utils.SaveByteArrayToBinFile("lastbytes.bin", buffer);
                // iCu records the byte length for LogicBytes. The returned Data is a copy trimmed
                // to that length, and Result is false if any statement failed.
                iCu = (uint)bufferOffset;
                return new LogicResult { Data = buffer.Take(bufferOffset).ToArray(), Result = result };
            }
            catch (Exception ex)
            {
                // Any exception, such as running past the end of buffer or states_stack, is
                // reported against the last line number computed.
                int a1 = clineToRemove;
                CompilerError.AddError(
                    new CompilerError
                    {
                        Location = CompilerError.ErrorLocation.Logic,
                        Type = CompilerError.ErrorType.CompilerError,
                        Severity = CompilerError.ErrorSeverity.Error,
                        Line = a1,
                        FilePath = FilePath,
                        Message = ex.ToString()
                    });
                return new LogicResult { Result = false };
            }
        }

        /// <summary>
        /// Returns a new array holding the first iCu bytes of mas_ustavki. iCu is the length of the
        /// latest Compile_Logic output, so the two must stay in step.
        /// </summary>
        public byte[] LogicBytes
        {
            get
            {
                byte[] bytes = new byte[iCu];
                // Buffer.BlockCopy counts in bytes, not elements, so iCu is a byte count whatever
                // the element type of mas_ustavki.
                System.Buffer.BlockCopy(mas_ustavki, 0, bytes, 0, (int)iCu);


                return bytes;
            }
        }

        //for setting compare length in dst buffer
        private int PreProcessStr(ref byte[] buffer, int bufferOffset, ref string str)
        {
            // Runs the if/else state machine on one statement before it is compiled. It returns
            // the number of bytes the caller must skip (3 for a reserved jump slot, otherwise 0),
            // or -1 for a malformed header or a brace, colon or semicolon in the wrong place. It
            // may rewrite str: to "" when the token is consumed, or to the bare condition of an if
            // header. Each '?' pushes a context, and a later closing token pops it and patches the
            // reserved slot.
            string temp_var = "";
            char c_f;

            // make compare length calculation
            if (compare_flag > 0)
            {
                // If compare_flag was set by the previous statement, the bytes written since
                // save_compare_ptr are the condition's code plus its 0xF0 byte. Example: slot at
                // 10, condition at 13-18 and 0xF0 at 19 give bufferOffset 20 and compare_length 7.
                compare_length = (bufferOffset - save_compare_ptr);
            }
            compare_flag = 0;

            // compare_length is updated before this early return, so even an empty statement ends
            // the measurement.
            if (str == "") return 0;
            c_f = str[0];
            // Statements reach here with no blanks, so a leading space comes only from the final
            // flush in Compile_Logic. It is ignored except in WAIT_ELSE, where it closes an if
            // that has no else.
            if ((c_f == ' ') && (current_state != compile_states.WAIT_ELSE)) return 0;
            switch (current_state)
            {
                case compile_states.MAIN:
                    if (c_f == '?')
                    {
                        // save_context pushes the current state, compare_length and bufferOffset,
                        // which is the position of the 3-byte slot returned below. A later closing
                        // token pops them to patch the slot, and the slot's bytes stay unwritten
                        // until then.
                        save_context(bufferOffset);
                        current_state = compile_states.WAIT_OPEN_IF;
                        str = "";
                        // The condition's code starts right after the reserved slot;
                        // compare_length is measured from here.
                        save_compare_ptr = bufferOffset + 3;
                        return 3;
                    }
                    // While waitForLoopClosing is set, braces and colons in MAIN pass on to the
                    // later stages without being checked.
                    if (waitForLoopClosing)
                        break;
                    switch (c_f)
                    {
                        case '{':
                        case '}':
                        case ':':
                            // Outside an if, '{', '}' and ':' have no meaning here and are
                            // rejected.
                            return -1;
                    }

                    break;
                case compile_states.WAIT_OPEN_IF:
                    // проверка формата
                    if (str.Length < 5) return -1;
                    // A header must be '(' condition ')' '{' and at least five characters long.
                    // Example: "(a>b){" passes and str becomes "a>b", while "(a){" is too short
                    // and returns -1.
                    if ((c_f != '(')
                        || (str[str.Length - 2] != ')')
                        || (str[str.Length - 1] != '{'))
                    {
                        return -1;
                    }
                    for (int i = 1; i < (str.Length - 2); i++)
                    {
                        temp_var += str[i];
                    }
                    c_f = '\0';
                    str = temp_var;
                    // compare_flag makes the next PreProcessStr call measure the condition's code,
                    // and makes Compile_Logic append 0xF0 after it.
                    compare_flag = 1;
                    current_state = compile_states.WAIT_CLOSE_IF;
                    break;
                case compile_states.WAIT_CLOSE_IF:
                    // Inside an if body, waitForLoopClosing lets every statement through, so no
                    // '}' ends the if while it is set.
                    if (waitForLoopClosing)
                    {
                        break;
                    }
                    // '}' ends the if body, but whether an else follows is known only from the
                    // next statement, so the jump is not written yet.
                    if (c_f == '}')
                    {
                        current_state = compile_states.WAIT_ELSE;
                        str = "";
                    }

                    if (c_f == '{' || c_f == ':')
                    {
                        return -1;
                    }

                    // A nested if inside the body pushes the enclosing context, so when the inner
                    // if closes, WAIT_CLOSE_IF comes back.
                    if (c_f == '?')
                    {
                        save_context(bufferOffset);
                        current_state = compile_states.WAIT_OPEN_IF;
                        str = "";
                        save_compare_ptr = bufferOffset + 3;
                        return 3;
                    }

                    break;
                case compile_states.WAIT_ELSE:
                    // ':' starts an else. The if's slot gets a conditional jump past the else slot
                    // reserved here. The offset in the top stack entry is replaced by that new
                    // slot so the else's '}' can patch it, while the saved state and
                    // compare_length below it stay for the later pop.
                    if (c_f == ':')
                    {
                        // можно присутствует else
                        states_stack_ptr -= 4;
                        uint u_temp = GetValueFromBuffer<uint>(states_stack, states_stack_ptr);
                        // The distance counts from the first byte after the condition's code.
                        // Example: slot 10, compare_length 7, body from 20, ':' at bufferOffset
                        // 30: 30 - 10 - 7 = 13, and 20 + 13 = 33, just past the else slot at
                        // 30-32.
                        Write_IF_GOTO(ref buffer, u_temp, (ushort)(bufferOffset - u_temp - compare_length));
                        // обработка else
                        byte[] temp = BitConverter.GetBytes((uint)bufferOffset);
                        // The offset bytes are written with BitConverter, in the same byte order
                        // GetValueFromBuffer reads back.
                        states_stack[states_stack_ptr] = temp[0];
                        states_stack[states_stack_ptr + 1] = temp[1];
                        states_stack[states_stack_ptr + 2] = temp[2];
                        states_stack[states_stack_ptr + 3] = temp[3];
                        states_stack_ptr += 4;
                        str = "";
                        // Returning 3 reserves the slot for the jump over the else body at the
                        // current bufferOffset.
                        current_state = compile_states.WAIT_OPEN_ELSE;
                        return 3;
                    }
                    // A '{' or ';' token right after an if body is rejected.
                    if (c_f == '{')
                    {
                        return -1;
                    }
                    if (c_f == ';')
                    {
                        return -1;
                    }

                    // else не было       
                    states_stack_ptr -= 4;
                    // Any other token means the if had no else. The slot offset, the enclosing
                    // compare_length and the enclosing state are popped in that order, the jump is
                    // patched, and the token is then handled in the restored state.
                    uint p_temp = GetValueFromBuffer<uint>(states_stack, states_stack_ptr);
                    states_stack_ptr -= 2;
                    ushort temp2 = GetValueFromBuffer<ushort>(states_stack, states_stack_ptr);
                    states_stack_ptr--;
                    current_state = (compile_states)GetValueFromBuffer<byte>(states_stack, states_stack_ptr);
                    // The patch uses this if's compare_length before the next line restores the
                    // enclosing one; in the other order the wrong condition would be measured.
                    // Example: slot 10, compare_length 7, bufferOffset 30: 30 - 13 - 7 = 10, which
                    // lands at 20 + 10 = 30.
                    Write_IF_GOTO(ref buffer, p_temp, (ushort)(bufferOffset - (p_temp + 3) - compare_length));
                    compare_length = temp2;
                    // The final flush needs only the patch. A real token is processed again by
                    // recursion, so it can open another if or close an enclosing body.
                    if (c_f == ' ') return 0;
                    return PreProcessStr(ref buffer, bufferOffset, ref str);
                case compile_states.WAIT_OPEN_ELSE:
                    // After ':', the next token must be the '{' of the else body.
                    if (c_f != '{') return -1;
                    current_state = compile_states.WAIT_CLOSE_ELSE;
                    str = "";
                    break;
                case compile_states.WAIT_CLOSE_ELSE:
                    // Inside an else body, '{', ':' and ';' tokens are errors, and in this state
                    // waitForLoopClosing does not let them through.
                    if ((c_f == '{') || (c_f == ':') || (c_f == ';'))
                    {
                        return -1;
                    }
                    if (c_f == '}')
                    {
                        // The else's '}' pops the else slot, the compare_length and the state
                        // saved at the if's '?', then writes a plain jump from the end of the slot
                        // to the current end. Example: slot 30, body 33-40, bufferOffset 41: 41 -
                        // 33 = 8.
                        states_stack_ptr -= 4;
                        uint u_temp = GetValueFromBuffer<uint>(states_stack, states_stack_ptr);
                        states_stack_ptr -= 2;
                        ushort temp3 = GetValueFromBuffer<ushort>(states_stack, states_stack_ptr);
                        states_stack_ptr--;
                        current_state = (compile_states)GetValueFromBuffer<byte>(states_stack, states_stack_ptr);
                        Write_GOTO(ref buffer, u_temp, (ushort)(bufferOffset - (u_temp + 3)));
                        compare_length = temp3;
                        str = "";
                    }

                    // A '?' inside the else body opens a nested if with its own context; when it
                    // closes, WAIT_CLOSE_ELSE comes back.
                    if (c_f == '?')
                    {
                        str = "";
                        save_compare_ptr = bufferOffset + 3;
                        save_context(bufferOffset);
                        current_state = compile_states.WAIT_OPEN_IF;
                        return 3;
                    }

                    break;
            }
            return 0;
        }

        /// <summary>
        /// Pushes a 7-byte record onto states_stack: 1 byte of state, 2 bytes of compare_length and
        /// 4 bytes of buffer offset, in that order. Pops therefore read the offset first, then
        /// compare_length, then the state. compare_length is cut to 16 bits.
        /// </summary>
        private void save_context(int bufferOffset)
        {
            states_stack[states_stack_ptr] = (byte)current_state;
            states_stack_ptr += 1;
            byte[] temp = BitConverter.GetBytes((ushort)compare_length);
            states_stack[states_stack_ptr] = temp[0];
            states_stack[states_stack_ptr + 1] = temp[1];
            states_stack_ptr += 2;
            temp = BitConverter.GetBytes((uint)bufferOffset);
            states_stack[states_stack_ptr] = temp[0];
            states_stack[states_stack_ptr + 1] = temp[1];
            states_stack[states_stack_ptr + 2] = temp[2];
            states_stack[states_stack_ptr + 3] = temp[3];
            states_stack_ptr += 4;
        }

        /// <summary>
        /// Overwrites the 3 reserved bytes at bufferOffset with the byte 0xA1 followed by the
        /// 16-bit value in BitConverter byte order.
        /// </summary>
        private void Write_IF_GOTO(ref byte[] buf, uint bufferOffset, ushort value)
        {
            buf[bufferOffset] = 0xA1;
            byte[] temp = BitConverter.GetBytes(value);
            buf[bufferOffset + 1] = temp[0];
            buf[bufferOffset + 2] = temp[1];
        }

        /// <summary>
        /// Same layout as Write_IF_GOTO but with the byte 0xA0. It writes the jump at the end of an
        /// if body that skips the else body.
        /// </summary>
        private void Write_GOTO(ref byte[] buf, uint bufferOffset, ushort value)
        {
            buf[bufferOffset] = 0xA0;
            byte[] temp = BitConverter.GetBytes(value);
            buf[bufferOffset + 1] = temp[0];
            buf[bufferOffset + 2] = temp[1];
        }

        /// <summary>
        /// Reads sizeof(T) bytes from buffer at offset by copying them into unmanaged memory and
        /// marshalling them back as T. The result uses the machine's byte order, the same one
        /// BitConverter.GetBytes writes with. It is used with uint, ushort and byte to pop
        /// states_stack.
        /// </summary>
        private T GetValueFromBuffer<T>(byte[] buffer, int offset)
        {
            int structSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(T));
            IntPtr pStruct = System.Runtime.InteropServices.Marshal.AllocHGlobal(structSize);
            System.Runtime.InteropServices.Marshal.Copy(buffer, offset, pStruct, structSize);
            object o = System.Runtime.InteropServices.Marshal.PtrToStructure(pStruct, typeof(T));
            System.Runtime.InteropServices.Marshal.FreeHGlobal(pStruct);
            return (T)o;
        }

        /// <summary>
        /// Replaces names with their primitives in every line of Logic, changing the list in place
        /// and returning the same list. The name table is fetched once and shared by all lines.
        /// </summary>
        public List<string> ReplaceNamesWithVariables(List<string> Logic)
        {
            // get primitives
            Dictionary<string, string>
                primitives = Namespace.GetVarNamesAsPrimitives();

            for (int i = 0; i < Logic.Count; i++)
            {
                var str = Logic[i];
                Logic[i] = ReplaceNamesWithVariables(str, primitives);
            }

            return Logic;
        }

        public string ReplaceNamesWithVariables(string line,
            Dictionary<string, string> primitives = null)
        {
            // Null, empty and blank lines are returned unchanged.
            if (String.IsNullOrWhiteSpace(line))
                return line;
            // Only primitives without '[' or '.' are used, so indexed or member-style values are
            // never inserted.
            foreach (var entry in (primitives ?? Namespace.GetVarNamesAsPrimitives())
                .Where(o => !o.Value.Contains('[') && !o.Value.Contains('.')))
            {
                // A plain substring check skips the regex for names that cannot match.
                if (!line.Contains(entry.Key))
                    continue; // не происходит ни одной замены

                // if primitive is a number - then use r
                var primitive = entry.Value;
                // Numeric primitives become register names with an 'r' prefix. Example: the name
                // speed with primitive "12" turns "speed=speed+1" into "r12=r12+1".
                if (int.TryParse(entry.Value, out _))
                {
                    primitive = "r" + primitive;
                }

                // The \b boundaries match whole words only, so "speedup" is left alone when
                // "speed" is replaced. The name goes into the pattern as given.
                line = System.Text.RegularExpressions.Regex.Replace(line, @"\b" + $"{entry.Key}" + @"\b",
                    $"{primitive}");
            }

            return line;
        }

        /// <summary>
        /// A Regex MatchEvaluator that maps a whole match to its name through Namespace. If the
        /// lookup throws, the match text comes back unchanged.
        /// </summary>
        public string ReplaceVariablesWithNamesEvaluator(System.Text.RegularExpressions.Match match)
        {
            try
            {
                return Namespace.GetPrimitiveAsName(match.Groups[0].Value);
            }
            catch
            {
                // пусто
                return match.Groups[0].Value;
            }
        }

        /// <summary>
        /// A MatchEvaluator for CALBEDOR text, where registers appear as bare numbers. A numeric
        /// match is looked up as "r" plus the number, the reverse of ReplaceNamesWithVariables.
        /// </summary>
        public string ReplaceVariablesWithNamesCALBEDOREvaluator(System.Text.RegularExpressions.Match match)
        {
            try
            {
                var raw_var = match.Groups[0].Value ?? "";
                var r_cond = int.TryParse(raw_var, out _);
                if (r_cond)
                {
                    raw_var = "r" + match.Groups[0].Value;
                }
                var subst_str = Namespace.GetPrimitiveAsName(raw_var);
                // If the lookup returns its input, there is no name, and the original match comes
                // back without the added 'r'. Example: the match "12" is looked up as "r12"; with
                // no name for it, "12" is returned.
                if (subst_str == raw_var) return match.Groups[0].Value;
                else
                    return subst_str;
            }
            catch
            {
                // пусто
                return match.Groups[0].Value;
            }
        }
        /// <summary>
        /// Applies the string overload of ReplaceVariablesWithNames to each line, changing the list
        /// in place and returning it.
        /// </summary>
        public List<string> ReplaceVariablesWithNames(List<string> Logic)
        {
            for (var i = 0; i < Logic.Count; i++)
            {
                var str = Logic[i];
                Logic[i] = ReplaceVariablesWithNames(str);
            }

            return Logic;
        }

        #endregion

        #endregion
    }
}
