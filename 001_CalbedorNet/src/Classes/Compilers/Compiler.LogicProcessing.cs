/*
 * Checks logic lines and turns their formulas into compiled form. ProcessTextVariables rewrites
 * if/else into ?/: and records which lines define structures and variables.
 * GetVariablesInducedLogic then blanks those recorded lines. CheckUstavkiString checks one
 * formula's characters, operand numbering, decimal points and symbol neighbours, and returns
 * negative codes for return statements, calls, loops and variable use. ProcessStr converts an
 * infix formula to space-separated reverse Polish notation with an operator stack. The Compile
 * routines write opcodes into a shared byte buffer and return the byte count, or a negative code.
 */
using System.Data;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Calbedor.Net.Classes.Compilers.StandardBlocks;

namespace Calbedor.Net.Classes.Compilers
{
	public partial class Compiler
	{
		#region Logic processing

		public string ReplaceVariablesWithNames(string line)
		{
			// The lookahead means a token is matched only when an operator, semicolon, bracket or
			// space follows it, so a token at the very end of the line is left unchanged.
			return Regex.Replace(line, @"[s|i|f|v|p|r]\d+?(?=[\||&|>|<|~|=|+|%|*|\/|^|;|)|\-| |])", ReplaceVariablesWithNamesEvaluator);
		}

		private void ProcessTextVariables()
		{
			for (int i = 0; i < LogicCode.Length; i++)
			{
				// Word boundaries keep "if" and "else" inside longer identifiers intact; the
				// keywords become the ternary symbols.
				LogicCode[i] = Regex.Replace(LogicCode[i], @"\bif\b", "?", RegexOptions.ECMAScript);
				LogicCode[i] = Regex.Replace(LogicCode[i], @"\belse\b", ":", RegexOptions.ECMAScript);
			}
			// Structures are registered first because UpdateVariables takes the structure lines as
			// input.
			var StructureLines = Namespace.UpdateStructures(LogicCode);
			var VarsDefinitionsLinesCollection = Namespace.UpdateVariables(LogicCode, CalbedorCode, StructureLines);
			try
			{
				// A failed sort is swallowed, so the lists are stored as returned.
				VarsDefinitionsLinesCollection.Item1.Sort();
				VarsDefinitionsLinesCollection.Item2.Sort();
			}
			catch { }
			LogicCodeDefinitionLines = VarsDefinitionsLinesCollection.Item1;
			CalbedorCodeDefinitionLines = VarsDefinitionsLinesCollection.Item2;
		}

		public string[] GetVariablesInducedLogic()
		{
			// Works on a copy so LogicCode itself is not changed.
			List<string> _LogicCode = new List<string>(LogicCode);;
			for (var i = LogicCodeDefinitionLines.Count - 1; i >= 0; i--)
			{
				int lineNum = LogicCodeDefinitionLines[i];
				// Definition lines become empty strings instead of being removed, so every other
				// line keeps its index.
				_LogicCode[lineNum] = "";
			}
			return ReplaceNamesWithVariables(_LogicCode).ToArray();
		}

		/// <summary>
		/// Returns 0 for a blank or valid formula, -1 once any syntax error has been reported, or a
		/// negative code that classifies the line. Whitespace is dropped before any check.
		/// </summary>
		private int CheckUstavkiString(ref string str, int line, string FilePath, Function ParentFunction)
		{
			StringBuilder tmp = new StringBuilder();
			StringBuilder tmp2 = new StringBuilder();
			int err = 0;
			int i = 0;
			for (i = 0; i < str.Length; i++)
			{
				if ((str[i] == ' ') | (str[i] == '\t'))
					continue;

				if (signs.IndexOf(str[i]) == signs.Count)
				{
					CompilerError.AddError(new CompilerError()
					{
						Location = CompilerError.ErrorLocation.Logic,
						Type = CompilerError.ErrorType.SyntaxError,
						Severity = CompilerError.ErrorSeverity.Error,
						Line = line,
						FilePath = FilePath,
						Message = $"Недопустимый символ '{str.Substring(i, 1)}'"
					});
					err = -1;
				}

				tmp.Append(str[i]);
			}

			// A line of only spaces and tabs is accepted with no error.
			if (tmp.Length == 0)
				return 0;

			// Lower-casing makes the keyword tests below case-insensitive; the first test that
			// matches decides the code.
			string _str = tmp.ToString().ToLower();

			if (_str.StartsWith("return"))
				return -125;

			if (_str.Contains("logic->") && _str.Contains(')'))
				return -123;

			if (_str.Contains("mstd->") && _str.Contains(')'))
				return -127;

			if (_str.Contains("blocks->") && _str.Contains(')'))
				return -128;

			// waitForLoopClosing persists between calls: a line like "while(...){" sets it, and
			// the next line that is only "}" clears it. Both return -126.
			if (waitForLoopClosing && _str == "}")
			{
				waitForLoopClosing = false;
				return -126;
			}
			if (_str.StartsWith("while") && _str.EndsWith('{'))
			{
				waitForLoopClosing = true;
				return -126;
			}

			// Lines that use var/arg numbers, globals or a named local reference return -124
			// before the formula checks run.
			if (Regex.IsMatch(_str, @"var\d+") || Regex.IsMatch(_str, @"arg\d+"))
				return -124;
			if (_str.Contains("global->"))
				return -124;

			// local variables is not permitted to use in expressions (only assigment)
			if (ParentFunction.ReferencesBlocks.Count(v => !string.IsNullOrEmpty(v.Item4) && _str.Contains(v.Item4.ToLower())) > 0)
				return -124;

			// Rewrites tmp in place: operand letters become 'o' and every binary operator becomes
			// '*'. This lets the scanner below see only a few symbol classes.
			for (i = 0; i < _str.Length; i++)
			{
				if ((tmp[i] == 's') | (tmp[i] == 'i') | (tmp[i] == 'f') | (tmp[i] == 'v') | (tmp[i] == 'p') | (tmp[i] == 'r'))
					tmp[i] = 'o';
				if ((tmp[i] == '|') | (tmp[i] == '&') | (tmp[i] == '>') | (tmp[i] == '<') |
					(tmp[i] == '~') | (tmp[i] == '=') | (tmp[i] == '+') | (tmp[i] == '%') |
					(tmp[i] == '*') | (tmp[i] == '/') | (tmp[i] == '^'))
					tmp[i] = '*';
			}
			_str = tmp.ToString().ToLower();
			// Scanner over the normalized text that builds tmp2. State 0 reads one symbol; after
			// 'o', state 1 consumes the operand number; after a digit, state 2 consumes the rest
			// of the constant. States 1 and 2 hand a non-digit back to state 0 without advancing.
			// Example: "i3+2.5" gives tmp "o3*2.5" and tmp2 "o*c".
			int fsm_state = 0;
			int digits_count = 0;
			for (i = 0; i < _str.Length;)
			{
				switch (fsm_state)
				{
					case 0:
						// A point seen in state 0 does not follow any digit; it is still copied
						// into tmp2 by the else branch.
						if ((_str[i] == '.'))
						{
							CompilerError.AddError(new CompilerError()
							{
								Location = CompilerError.ErrorLocation.Logic,
								Type = CompilerError.ErrorType.SyntaxError,
								Severity = CompilerError.ErrorSeverity.Error,
								Line = line,
								FilePath = FilePath,
								Message = "Ошибочное положение десятичной точки"
							});
							err = -1;
						}

						if (_str[i] == 'o')
						{
							tmp2.Append('o');
							digits_count = 0;
							i++;
							fsm_state = 1;
						}
						else if (Char.IsDigit(_str[i]))
						{
							tmp2.Append('c');
							digits_count = 0;
							fsm_state = 2;
							i++;
						}
						else
						{
							tmp2.Append(_str[i]);
							i++;
						}
						break;

					// An operand letter with no digits after it ends the check at once with -1.
					case 1:
						if (Char.IsDigit(_str[i]))
						{
							digits_count++;
							i++;
						}
						else if (digits_count == 0)
						{
							CompilerError.AddError(new CompilerError()
							{
								Location = CompilerError.ErrorLocation.Logic,
								Type = CompilerError.ErrorType.SyntaxError,
								Severity = CompilerError.ErrorSeverity.Error,
								Line = line,
								FilePath = FilePath,
								Message = "Операнд без номера"
							});
							err = -1;
							return err;
						}
						else
							fsm_state = 0;
						break;

					case 2:
						if (_str[i] == '.')
						{
							// In a constant, digits_count counts decimal points, so a second point
							// is an error.
							if (digits_count == 0)
								digits_count++;
							else
							{
								CompilerError.AddError(new CompilerError()
								{
									Location = CompilerError.ErrorLocation.Logic,
									Type = CompilerError.ErrorType.SyntaxError,
									Severity = CompilerError.ErrorSeverity.Error,
									Line = line,
									FilePath = FilePath,
									Message = "Ошибка в записи константы (несколько знаков десятичной точки)"
								});
								err = -1;
							}
							i++;
						}
						else if (Char.IsDigit(_str[i]))
							i++;
						else
							fsm_state = 0;
						break;
				}
			}

			// Any point left in tmp2 stood outside a constant.
			for (i = 0; i < tmp2.Length; i++)
			{
				if (tmp2[i] == '.')
				{
					CompilerError.AddError(new CompilerError()
					{
						Location = CompilerError.ErrorLocation.Logic,
						Type = CompilerError.ErrorType.SyntaxError,
						Severity = CompilerError.ErrorSeverity.Error,
						Line = line,
						FilePath = FilePath,
						Message = "Лишний знак десятичной точки"
					});
					err = -1;
				}
			}

			// Neighbour check. The current symbol's class picks a table entry, the previous
			// symbol's class gives a one-bit mask m, and a zero AND marks the pair as not allowed.
			// It starts at 1 because the first symbol has no predecessor.
			byte state = 0;
			byte m = 0;

			// table for analyze neighbourhood
			byte[] sym_nbrs_tbl = { 13, 114, 98, 114, 98, 15, 13 };

			for (i = 1; i < tmp2.Length; i++)
			{
				// state and m are not reset, so a symbol outside these seven classes reuses the
				// values from the previous pair.
				switch (tmp2[i])
				{
					case '*': state = 6; break;
					case '-': state = 5; break;
					case '!': state = 4; break;
					case 'o': state = 3; break;
					case 'c': state = 2; break;
					case '(': state = 1; break;
					case ')': state = 0; break;
				}

				switch (tmp2[i - 1])
				{
					case '*': m = 64; break;
					case '-': m = 32; break;
					case '!': m = 16; break;
					case 'o': m = 8; break;
					case 'c': m = 4; break;
					case '(': m = 2; break;
					case ')': m = 1; break;
				}

				if ((sym_nbrs_tbl[state] & m) == 0)
				{
					string curr = "??"; // current symbol
					string prev = "??"; // previos symbol
					switch (tmp2[i]) // decode current symbol
					{
						case '*': curr = "Оператор"; break;
						case '-': curr = "Вычитание и/или смена знака"; break;
						case '!': curr = "Инверсия"; break;
						case 'o': curr = "Операнд"; break;
						case 'c': curr = "Цифра"; break;
						case '(': curr = "Открывающая скобка"; break;
						case ')': curr = "Закрывающая скобка"; break;
						default: break;
					}
					switch (tmp2[i - 1]) // decode previous symbol
					{
						case '*': prev = "оператора"; break;
						case '-': prev = "вычитания и/или смены знака"; break;
						case '!': prev = "инверсии"; break;
						case 'o': prev = "операнда"; break;
						case 'c': prev = "цифры"; break;
						case '(': prev = "открывающей скобки"; break;
						case ')': prev = "закрывающей скобки"; break;
						default: break;
					}
					// Only pairs where both symbols belong to a known class produce a message.
					if ((curr != "??") & (prev != "??"))
					{
						CompilerError.AddError(new CompilerError()
						{
							Location = CompilerError.ErrorLocation.Logic,
							Type = CompilerError.ErrorType.SyntaxError,
							Severity = CompilerError.ErrorSeverity.Error,
							Line = line,
							FilePath = FilePath,
							Message = $"Ошибка соседства символов. {curr} не может следовать после {prev}"
						});
						err = -1;
					}
				}
			}
			return err;
		}

		/************************************************************************
		* Метод проверяет соответствие количества открытых и закрытых скобок
		* @param str - строка формулы
		************************************************************************/
		private bool check_brackets(string str)
		{
			// Only the counts are compared, so ")(" passes here; ProcessStr catches a ')' with no
			// open '(' by returning -12.
			int br1 = 0, br2 = 0;
			int leng = str.Length;
			for (int i = 0; i < leng; i++)
			{
				if (str[i] == '(')
					br1++;
				if (str[i] == ')')
					br2++;
			}

			if (br1 != br2)
				return false;
			else
				return true;
		}

		/************************************************************************
		* Главная функция преобразования
		* 
		* _In - входная строка формулы, выход в формате ОПЗ
		************************************************************************/
		private int ProcessStr(ref string _in, ref string _out)
		{
			// Returns 0 with the RPN in _out. The negative codes are -11 for unbalanced brackets,
			// -10 for a leading digit when compare_flag is 0, -1 for an empty formula otherwise,
			// -5 for two operators in a row, -12 for a stray ')', and -4 when an assignment does
			// not end in '='.
			string formul = "";
			int leng;
			string num = "";
			CompileStack stack = new CompileStack(50);
			char ch = '\0', p_ch = '\0';
			char prev = '\0';
			bool const_found = false;
			_out = "";
			if (check_brackets(_in) == false)
			{
				return (-11);
			}
			formul = _in;

			Dictionary<string, string> stub_glr = new Dictionary<string, string>();
			// global->nameN references become __glrN placeholders so their '-' and '>' are not
			// read as operators; they are restored at the end. Replace already swaps every
			// occurrence, so a repeated reference is skipped.
			MatchCollection glr_matches = Regex.Matches(formul, @"global->(\w+?)(\d+)");
			int glr_index = 0;
			if (glr_matches.Count > 0)
			{
				foreach (Match m in glr_matches)
				{
					if (!stub_glr.ContainsValue(m.Value))
					{
						stub_glr.Add($"__glr{glr_index}", m.Value);
						formul = formul.Replace(m.Value, $"__glr{glr_index++}");
					}
				}
			}

			#region first_char_check
			if (compare_flag == 0)
			{
				if (formul.Length > 0)
				{
					char fc = formul[0];
					if (fc >= '0' && fc <= '9')
						return -10;
				}
			}
			else
			{
				if (formul.Length == 0)
					return -1;
			}
			#endregion

			leng = formul.Length;
			// The loop runs one step past the end with '\0' as a sentinel, which flushes the last
			// operand and empties the stack.
			for (int i = 0; i < leng + 1; i++)
			{
				if (i > leng - 1)
				{
					ch = '\0';
				}
				else
				{
					ch = formul[i];
				}

				#region Unary minus
				// const_found is set after '('. A '-' right after it is kept in the operand text
				// as a sign, so "(-5)" yields the operand "-5".
				if (const_found == true)
				{
					if (ch == '-')
					{
						const_found = true;
						num += ch;
						continue;
					}
					else
					{
						const_found = false;
					}
				}
				#endregion

				// A pending operand is written out once an operator, a bracket or the end follows
				// it.
				if (!(num == string.Empty))
				{
					if ((is_operation_v2(ch)) || (ch == '(') || (ch == ')') || (ch == '\0'))
					{
						_out += num + " ";
						num = String.Empty;
					}
				}

				if (is_operation_v2(ch))
				{
					// A '-' followed by '>' is rejoined into the "->" token: the trailing output
					// character is dropped and the '-' pushed on the stack is discarded.
					if (ch == '>' && prev == '-')
					{
						_out = _out.Substring(0, _out.Length - 1);
						_out += "->";
						stack.Pop();
					}
					else
					{
						// prev holds the last operator, so a second operator in a row other than
						// '!' fails. For example "a*-b" returns -5, while "a*(-b)" is accepted.
						if ((ch != '!') && (prev != '\0'))
						{
							return (-5);
						}
						// Pops while the stacked priority is not lower than the incoming one, so
						// equal priorities associate left: "a-b-c" gives "a b - c -". Cast markers
						// are written back as their cast text.
						while ((p_ch = stack.Pop()) != '\0')
						{
							if ((p_ch == '(') || (get_priority_v2(p_ch) < get_priority_v2(ch)))
							{
								stack.Push(p_ch);
								break;
							}
							if (p_ch == 'ඞ') _out += "(float)";
							else if (p_ch == 'ඩ') _out += "(int)";
							else if (p_ch == 'ඪ') _out += "(uint)";
							else _out += p_ch;
							_out += " ";
						}
						stack.Push(ch);
						prev = ch;
					}
				}
				else if (formul.Substring(i).StartsWith("(float)"))
				{
					stack.Push('ඞ');
					i += 6;
				}
				else if (formul.Substring(i).StartsWith("(int)"))
				{
					stack.Push('ඩ');
					i += 4;
				}
				else if (formul.Substring(i).StartsWith("(uint)"))
				{
					stack.Push('ඪ');
					i += 5;
				}
				else
				{
					// Clearing prev after an operand or bracket lets the next operator pass the -5
					// check.
					prev = '\0';
					switch (ch)
					{
						case '(':
							stack.Push(ch);
							const_found = true;
							break;
						case ')':
							// Pops to the matching '(' and discards it; if the stack empties
							// first, the ')' has no partner.
							while ((p_ch = stack.Pop()) != '(')
							{
								if (p_ch == '\0')
									return -12;
								if (p_ch == 'ඞ') _out += "(float)";
								else if (p_ch == 'ඩ') _out += "(int)";
								else if (p_ch == 'ඪ') _out += "(uint)";
								else _out += $"{p_ch}";
								_out += " ";
							}
							break;
						case '\0':
							while ((p_ch = stack.Pop()) != '\0')
							{
								if (p_ch == 'ඞ') _out += "(float)";
								else if (p_ch == 'ඩ') _out += "(int)";
								else if (p_ch == 'ඪ') _out += "(uint)";
								else _out += $"{p_ch}";
								_out += " ";
							}
							break;
						default:
							num += ch;
							break;
					}
				}
			}

			if (const_found == true)
			{
				return -3;
			}
			// With compare_flag 0, '=' has the lowest priority and is popped last. So "o1=o2+o3"
			// gives "o1 o2 o3 + =", and any other final token fails.
			if ((compare_flag == 0) && (_out.Length > 0))
			{
				leng = _out.Length;
				char chlast = _out.Trim().Last();
				if (chlast != '=')
					return -4;
			}
			foreach (var kvp in stub_glr)
			{
				_out = _out.Replace(kvp.Key, kvp.Value);
			}
			return 0;
		}

		private bool is_operation_v2(char ch)
		{
			if ((ch == '-') ||
				(ch == '+') ||
				(ch == '*') ||
				(ch == '/') ||
				(ch == '%') ||
				(ch == '^') ||
				(ch == '=') ||
				(ch == '!') ||
				(ch == '&') ||
				(ch == '|') ||
				(ch == '<') ||
				(ch == '>') ||
				(ch == '~'))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// A higher number binds tighter. With compare_flag 0, '=' is assignment and gets -1 so
		/// everything else is emitted before it; otherwise '=' is a comparison at level 2.
		/// Characters not listed also get -1.
		/// </summary>
		private int get_priority_v2(char op)
		{
			if (compare_flag == 0)
			{
				if (op == '|') return 0;
				if (op == '&') return 1;
				if ((op == '<') || (op == '>') || (op == '~')) return 2;
				if ((op == '(') || (op == ')')) return 3;
				if ((op == '+') || (op == '-')) return 4;
				if ((op == '%') || (op == '*') || (op == '/')) return 5;
				if (op == '^') return 6;
				if (op == 'ඞ' || op == 'ඩ' || op == 'ඪ') return 7;
				if (op == '!') return 8;
				if (op == '=') return -1; //присваивание всегда в конце, поэтому поставил такой приоритет
			}
			else
			{
				if (op == '|') return 0;
				if (op == '&') return 1;
				if ((op == '<') || (op == '=') || (op == '>') || (op == '~')) return 2;
				if ((op == '(') || (op == ')')) return 3;
				if ((op == '+') || (op == '-')) return 4;
				if ((op == '%') || (op == '*') || (op == '/')) return 5;
				if (op == '^') return 6;
				if (op == 'ඞ' || op == 'ඩ' || op == 'ඪ') return 7;
				if (op == '!') return 8;
			}
			return -1;
		}

		#endregion

		#region Compilation routines
#nullable enable
		/// <summary>
		/// Always writes 0xB1 first. A void function stops there and returns 1. Otherwise one kind
		/// byte and a 4-byte value follow and the result is 6. Returns -1 on parse or lookup
		/// failure and -2 on a type mismatch.
		/// </summary>
		private int CompileReturnStatement(ref byte[] buf, int bufferOffset, string Str, ref Function ParentFunction, string FilePath, int line = 0)
		{
			int Size = 0;

			// Lower-casing matches "Return" and makes the type keys lowercase.
			Str = Str.ToLower();
			if (Str.StartsWith("return"))
			{
				string s = Str.Substring(6);

				CopyToByteArray<byte>(ref buf, bufferOffset, (byte)0xB1);
				bufferOffset++; Size++;

				FunctionVarTypes fvt = FunctionVarTypes.Void;

				bool fvsf = false;
				if (ParentFunction.Type == "void")
				{
					// More Compilation in functions call, but not within return statement
					return Size;
				}
				else
				{
					fvt = FunctionVarTypesDictionary[ParentFunction.Type];
					fvsf = FunctionVarTypesSignedFlagDictionary[ParentFunction.Type];
				}

				// A local variable must match the function's return type and signedness, where
				// signed means the Unsigned flag is absent. A bad number or out-of-range index is
				// caught and gives -1.
				if (Regex.IsMatch(s, @"^var\d+?$"))
				{
					try
					{
						var ix = Convert.ToInt32(s.Substring(3));
						var v = ParentFunction.Variables[ix];
						var tmpfvsf = !v.Modifiers.HasFlag(FunctionVarModifiers.Unsigned);
						if (v.Type != fvt || tmpfvsf != fvsf)
						{
							CompilerError.AddError(new CompilerError()
							{
								Location = CompilerError.ErrorLocation.Logic,
								Type = CompilerError.ErrorType.CompilerError,
								Severity = CompilerError.ErrorSeverity.Error,
								Line = line,
								FilePath = FilePath,
								Message = "Несоответствие типов данных."
							});
							return -2;
						}

						CopyToByteArray<byte>(ref buf, bufferOffset, (byte)0x02);
						bufferOffset++; Size++;
						CopyToByteArray<int>(ref buf, bufferOffset, (int)ix);
						bufferOffset += 4; Size += 4;
					}
					catch
					{
						return -1;
					}
				}
				else if (Regex.IsMatch(s, @"^arg\d+?$"))
				{
					try
					{
						var ix = Convert.ToInt32(s.Substring(3));
						var v = ParentFunction.Arguments[ix];
						var tmpfvsf = !v.Modifiers.HasFlag(FunctionVarModifiers.Unsigned);
						if (v.Type != fvt || tmpfvsf != fvsf)
						{
							CompilerError.AddError(new CompilerError()
							{
								Location = CompilerError.ErrorLocation.Logic,
								Type = CompilerError.ErrorType.CompilerError,
								Severity = CompilerError.ErrorSeverity.Error,
								Line = line,
								FilePath = FilePath,
								Message = "Несоответствие типов данных."
							});
							return -2;
						}

						CopyToByteArray<byte>(ref buf, bufferOffset, (byte)0x03);
						bufferOffset++; Size++;
						CopyToByteArray<int>(ref buf, bufferOffset, (int)ix);
						bufferOffset += 4; Size += 4;
					}
					catch
					{
						return -1;
					}
				}
				else if (Regex.IsMatch(s, @"^[i|r]\d+?$"))
				{
					// Only 'i' registers can be returned, and only from a signed Int function;
					// their address comes from GetGlobalVariableAddress with kind 0x02.
					char t = s[0];
					byte _t = 0;
					int index = 0;
					switch (t)
					{
						case 'i': _t = (byte)0x02; break;
						case 'r':
							CompilerError.AddError(new CompilerError()
							{
								Location = CompilerError.ErrorLocation.Logic,
								Type = CompilerError.ErrorType.CompilerError,
								Severity = CompilerError.ErrorSeverity.Error,
								Line = line,
								FilePath = FilePath,
								Message = "Reg Int не поддерживается в возвращаемых значениях"
							}); return -2;
						default: return -1;
					}
					try
					{
						index = Convert.ToInt32(s.Substring(1));
						if (fvt != FunctionVarTypes.Int || !fvsf)
						{
							CompilerError.AddError(new CompilerError()
							{
								Location = CompilerError.ErrorLocation.Logic,
								Type = CompilerError.ErrorType.CompilerError,
								Severity = CompilerError.ErrorSeverity.Error,
								Line = line,
								FilePath = FilePath,
								Message = "Несоответствие типов данных."
							});
							return -2;
						}
						CopyToByteArray<byte>(ref buf, bufferOffset, (byte)0x04);
						bufferOffset++; Size++;
						CopyToByteArray<uint>(ref buf, bufferOffset, GetGlobalVariableAddress(_t, (int)index));
						bufferOffset += 4; Size += 4;
					}
					catch
					{
						return -1;
					}
				}
				else
				{
					// The type name must be present in both type dictionaries and in
					// typeDictionary, which supplies the kind for the address lookup.
					var tmpmatch = Regex.Match(s, @"global->(\w+?)(\d+?)$");
					if (tmpmatch != null && tmpmatch.Success)
					{
						var type = tmpmatch.Groups[1].Value;
						var index = tmpmatch.Groups[2].Value;

						if (!FunctionVarTypesDictionary.ContainsKey(type) || !FunctionVarTypesSignedFlagDictionary.ContainsKey(type))
						{
							return -1;
						}
						FunctionVarTypes _gtype = FunctionVarTypesDictionary[type];
						bool _gsigned = FunctionVarTypesSignedFlagDictionary[type];
						if (_gtype != fvt || _gsigned != fvsf)
						{
							CompilerError.AddError(new CompilerError()
							{
								Location = CompilerError.ErrorLocation.Logic,
								Type = CompilerError.ErrorType.CompilerError,
								Severity = CompilerError.ErrorSeverity.Error,
								Line = line,
								FilePath = FilePath,
								Message = "Несоответствие типов данных."
							});
							return -2;
						}
						byte _type;
						if (typeDictionary.ContainsKey(type))
						{
							_type = typeDictionary[type];
						}
						else
						{
							return -1;
						}
						if (!int.TryParse(index, out var i_index))
						{
							return -1;
						}
						try
						{
							CopyToByteArray<byte>(ref buf, bufferOffset, (byte)0x04);
							bufferOffset++; Size++;
							CopyToByteArray<uint>(ref buf, bufferOffset, GetGlobalVariableAddress(_type, i_index));
							bufferOffset += 4; Size += 4;
						}
						catch
						{
							return -1;
						}
					}
					else if (int.TryParse(s, out var c) || float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var cf))
					{
						if (int.TryParse(s, out c))
						{
							CopyToByteArray<byte>(ref buf, bufferOffset, (byte)0x04);
							bufferOffset++; Size++;
							CopyToByteArray<uint>(ref buf, bufferOffset, GetConstantAddress(ConstantsMemory.Count));
							bufferOffset += 4; Size += 4;
							ConstantsMemory.AddRange(BitConverter.GetBytes(c));
						}
						else if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out cf))
						{
							CopyToByteArray<byte>(ref buf, bufferOffset, (byte)0x04);
							bufferOffset++; Size++;
							CopyToByteArray<uint>(ref buf, bufferOffset, GetConstantAddress(ConstantsMemory.Count));
							bufferOffset += 4; Size += 4;
							ConstantsMemory.AddRange(BitConverter.GetBytes(cf));
						}
					}
					else
					{
						return -1;
					}
				}
			}
			return Size;
		}

		/// <summary>
		/// Compiles "target=Blocks-&gt;Name(args)" or a call with no target. The parser writes the
		/// call, a reference to the matching "C Block: " function is recorded, and a block with a
		/// return type gets an assignment into the target. Returns the bytes written, or -1.
		/// </summary>
		private int CompileStandartBlockCall(ref byte[] buf, int bufferOffset, string tmp_str, int line, string filePath, Function parentFunction)
		{
			string varName = "";
			int start_addr = bufferOffset;

			// Text before the first '=' becomes the lower-cased target name; a '=' at index 0 is
			// not treated as an assignment.
			int assgnmt = tmp_str.IndexOf("=");
			int ret_type = 0;
			if (assgnmt > 0)
			{
				varName = new string(tmp_str.Take(assgnmt).ToArray()).ToLower();
				tmp_str = new string(tmp_str.Skip(assgnmt + 1).ToArray());
			}

			if (tmp_str.StartsWith("Blocks->") || tmp_str.StartsWith("blocks->"))
			{
				if (tmp_str.EndsWith(")"))
				{
					// The lazy groups capture the name up to the first '(' and the arguments up to
					// the first ')'.
					Regex blocksReg = new Regex(@"[B|b]locks->(.+?)\((.*?)\)", RegexOptions.ECMAScript | RegexOptions.Compiled);
					Match m = blocksReg.Match(tmp_str);

					if (m.Success)
					{
						string FuncName = m.Groups[1].Value;
						string Str = m.Groups[2].Value;
						int result = StandardBlocksParser.Parse(FuncName, Str, ref buf, bufferOffset, line, filePath, parentFunction);
						if (result == -1)
						{
							return -1;
						}
						bufferOffset += result;

						var block = CBlocks.Blocks.FirstOrDefault(x => x.Name == FuncName);
						var fn = _Functions.FirstOrDefault(f => f.Name == "C Block: " + FuncName);
						if (parentFunction != null && FuncName != null && fn != null)
							parentFunction.ReferencesBlocks.Add((filePath, line, fn, "", 0, StaticOffset));

						if (block.ReturnType != 0)
						{
							var sz = GetSizeByType(block.ReturnType);
							string[] tmps = new string[] { varName.ToLower() };

							int alsoFloat = 0;
							// Float and Double results take the float path of
							// Add_Instruction_Assigment.
							if(block.ReturnType == FunctionVarTypes.Float || block.ReturnType == FunctionVarTypes.Double)
							{ alsoFloat = 1; }

							var var_res = Add_Instruction_Assigment(ref buf, ref ret_type, ref bufferOffset, ref tmps, ref parentFunction, alsoFloat, (int)block.ReturnType, block.ReturnSigned, sz, line, filePath);
							if (var_res != 0)
							{
								return -1;
							}
						}

						return bufferOffset - start_addr;
					}
					else
						return -1;
				}
			}
			// Any other form, or a call without a closing bracket, returns -1 without logging an
			// error.
			return -1;
		}
		#endregion
	}
#nullable disable
}
