/*
 * Keeps a table of register names, indexed by register number, and uses it to rewrite program
 * lines and the timer and counter tables between register numbers and names in either direction.
 * Definitions come from "#?" lines (UpdateRules and AddRule) or from global register variables
 * (ConvertNumAndChars); both start from ClearRules, where every slot holds its own number as text.
 * CheckFormulas and CheckString check each line's leading character, the characters allowed to
 * follow each character, brackets and assignment, and record problems through
 * CompilerError.AddError. The two compile methods turn each formula into reverse Polish text with
 * make_poland, hand it to add_bytecode or add_bytecode32, and encode "#*" START, STOP and BREAK
 * directives into a 16-bit or 32-bit word array. Both use the shared fields __word, __s and the
 * jump stack, so lines are processed one at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Calbedor.Net.Classes.Compilers;

namespace Calbedor.Net.Classes.Compilers
{
	public partial class Compiler
	{
		/// <summary>
		/// Direction 0 sends each cell through RulesComplianceCheckNums; any other value sends it
		/// through RulesComplianceCheckChars. Only the leading columns are rewritten: two in each
		/// timer table and three in the counter table.
		/// </summary>
		public void update_tables(int direction = 1)
		{
			var timersTable = TimersTable;
			var timersMsTable = TimersMsTable;
			// A table is skipped if it is null, has two or fewer columns, or has no rows. The
			// column loops below depend on the column check.
			if (timersTable != null && timersTable.Columns.Count > 2 && timersTable.Rows.Count > 0)
			{
				for (int i = 0; i < 2; i++)
				{
					for (int j = 0; j < timersTable.Rows.Count; j++)
					{
						if (direction == 0)
						{
							timersTable.Rows[j][i] = RulesComplianceCheckNums(timersTable.Rows[j][i].ToString());
						}
						else
						{
							timersTable.Rows[j][i] = RulesComplianceCheckChars(timersTable.Rows[j][i].ToString());
						}
					}
				}
			}
			if (timersMsTable != null && timersMsTable.Columns.Count > 2 && timersMsTable.Rows.Count > 0)
			{
				for (int i = 0; i < 2; i++)
				{
					for (int j = 0; j < timersMsTable.Rows.Count; j++)
					{
						if (direction == 0)
						{
							timersMsTable.Rows[j][i] = RulesComplianceCheckNums(timersMsTable.Rows[j][i].ToString());
						}
						else
						{
							timersMsTable.Rows[j][i] = RulesComplianceCheckChars(timersMsTable.Rows[j][i].ToString());
						}
					}
				}
			}
			// The counter table rewrites columns 0 to 2, one more than the timer tables.
			if (CountersTable != null && CountersTable.Columns.Count > 2 && CountersTable.Rows.Count > 0)
			{
				for (int i = 0; i < 3; i++)
				{
					for (int j = 0; j < CountersTable.Rows.Count; j++)
					{
						if (direction == 0)
						{
							CountersTable.Rows[j][i] = RulesComplianceCheckNums(CountersTable.Rows[j][i].ToString());
						}
						else
						{
							CountersTable.Rows[j][i] = RulesComplianceCheckChars(CountersTable.Rows[j][i].ToString());
						}
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds the rules from the global register variables, then converts every program line
		/// and the tables in the chosen direction. The converted lines are written back into the
		/// array returned by CalbedorCode.
		/// </summary>
		public void ConvertNumAndChars(int direction)
		{
			string[] calbedorCode = CalbedorCode;
			// Resets every slot to its own number, so the check below can tell a free slot from a
			// named one.
			ClearRules();
			var globalVariablesByType = Namespace.GetGlobalVariablesByType(GlobalVarType.Register);
			foreach (var globalVariable in globalVariablesByType)
			{
				// A slot is free only while it still holds its own number as text. A second
				// variable at the same address is reported as an error and does not replace the
				// first name.
				if (rules[globalVariable.Address] == $"{globalVariable.Address}")
				{
					rules[globalVariable.Address] = globalVariable.Name;
				}
				else
				{
					CompilerError.AddError(new CompilerError
					{
						Location = CompilerError.ErrorLocation.Calbedor,
						Type = CompilerError.ErrorType.CompilerError,
						Severity = CompilerError.ErrorSeverity.Error,
						Message = $"Ошибка заполнения адресов. Ячейчка регистра #{globalVariable.Address} уже занята. {globalVariable.Name} не может на неё ссылаться."
					});
				}
			}
			// Same direction rule as update_tables: 0 selects RulesComplianceCheckNums and
			// anything else selects RulesComplianceCheckChars.
			for (int i = 0; i < calbedorCode.Length; i++)
			{
				string str = calbedorCode[i];
				if (direction == 0)
				{
					calbedorCode[i] = RulesComplianceCheckNums(str);
				}
				else
				{
					calbedorCode[i] = RulesComplianceCheckChars(str);
				}
			}
			update_tables(direction);
		}

		/// <summary>
		/// Fills rules with "0" through NUM_OF_REGISTERS-1, so index and text match until AddRule
		/// or ConvertNumAndChars renames a slot.
		/// </summary>
		public void ClearRules()
		{
			rules.Clear();
			rules.AddRange((from x in Enumerable.Range(0, NUM_OF_REGISTERS)
				select x.ToString()).ToArray());
		}

		/// <summary>
		/// Parses one "#?" line holding one or more "address=name" pairs. For example,
		/// "#?12=Pump#13=Valve" becomes "12=Pump#13=Valve;". The first pass reads 12 and Pump and
		/// moves to offset 8. The second pass reads 13 and Valve and stops at offset 17, the end.
		/// It returns false at the first bad pair, and pairs stored before that point stay in
		/// rules.
		/// </summary>
		private bool AddRule(string str, int line = 0, string FilePath = "")
		{
			int i = 0;
			int num = 0;
			int num2 = 0;
			int num3 = 0;
			int num4 = 0;
			string formula = "";
			// Starts at index 2 to skip the "#?" prefix, and drops spaces and tabs.
			for (i = 2; i < str.Length; i++)
			{
				if (str[i] != ' ' && str[i] != '\t')
				{
					formula += str[i];
				}
			}
			// The trailing ';' acts as a sentinel, so the digit scan and name scan always find a
			// non-digit terminator inside the string.
			formula += ";";
			while (num4 < formula.Length)
			{
				num = 0;
				// Reads at most four digits as the register address, so the Int32 conversion below
				// gets no more than four digits.
				for (i = num4; i < num4 + 4; i++)
				{
					if (!char.IsDigit(formula[i]))
					{
						break;
					}
					num++;
				}
				if (num == 0)
				{
					CompilerError.AddError(new CompilerError
					{
						Location = CompilerError.ErrorLocation.Calbedor,
						Type = CompilerError.ErrorType.CompilerError,
						Severity = CompilerError.ErrorSeverity.Error,
						Line = line,
						FilePath = FilePath,
						Message = "Отсутствует адрес регистра в определении регистра"
					});
					return false;
				}
				try
				{
					num3 = Convert.ToInt32(formula.Substring(num4, num));
				}
				catch
				{
					CompilerError.AddError(new CompilerError
					{
						Location = CompilerError.ErrorLocation.Calbedor,
						Type = CompilerError.ErrorType.CompilerError,
						Severity = CompilerError.ErrorSeverity.Error,
						Line = line,
						FilePath = FilePath,
						Message = "Номер регистра не является Int32"
					});
					return false;
				}
				if (num3 >= NUM_OF_REGISTERS)
				{
					CompilerError.AddError(new CompilerError
					{
						Location = CompilerError.ErrorLocation.Calbedor,
						Type = CompilerError.ErrorType.CompilerError,
						Severity = CompilerError.ErrorSeverity.Error,
						Line = line,
						FilePath = FilePath,
						Message = $"Выход за пределы допустимой области регистров. Максимальный номер регистра: {NUM_OF_REGISTERS}"
					});
					return false;
				}
				// The sentinel guarantees this index is in range: at worst it lands on the ';'.
				if (formula[num4 + num] != '=')
				{
					CompilerError.AddError(new CompilerError
					{
						Location = CompilerError.ErrorLocation.Calbedor,
						Type = CompilerError.ErrorType.CompilerError,
						Severity = CompilerError.ErrorSeverity.Error,
						Line = line,
						FilePath = FilePath,
						Message = "Отсутствует операция присваивания в опеределении регистра"
					});
					return false;
				}
				num2 = 0;
				// A name runs until ';' or '#', so '#' separates several definitions on one line.
				for (i = num4 + num + 1; formula[i] != ';'; i++)
				{
					if (formula[i] == '#')
					{
						break;
					}
					num2++;
				}
				if (num2 == 0)
				{
					CompilerError.AddError(new CompilerError
					{
						Location = CompilerError.ErrorLocation.Calbedor,
						Type = CompilerError.ErrorType.CompilerError,
						Severity = CompilerError.ErrorSeverity.Error,
						Line = line,
						FilePath = FilePath,
						Message = "Отсутствует имя у определения регистра"
					});
					return false;
				}
				short num5;
				// The conversion succeeds only while the slot still holds its default number. A
				// slot already named makes it throw, and this case is reported as a duplicate.
				try
				{
					num5 = Convert.ToInt16(rules[num3]);
				}
				catch
				{
					num5 = -1;
					CompilerError.AddError(new CompilerError
					{
						Location = CompilerError.ErrorLocation.Calbedor,
						Type = CompilerError.ErrorType.CompilerError,
						Severity = CompilerError.ErrorSeverity.Error,
						Line = line,
						FilePath = FilePath,
						Message = $"Регистр под номером {num3} уже записан под именем {rules[num3]}"
					});
				}
				if (num5 < 0)
				{
					return false;
				}
				rules[num3] = formula.Substring(num4 + num + 1, num2);
				// Moves past the digits, the '=', the name and one separator character.
				num4 = num4 + num + num2 + 2;
			}
			return true;
		}

		/// <summary>
		/// Rebuilds rules from scratch and feeds each "#?" line to AddRule with its 1-based line
		/// number. Every line is processed even after a failure, and any failure makes the result
		/// false. lastError is set to a status message either way.
		/// </summary>
		public bool UpdateRules(string[] list)
		{
			int num2 = 0;
			bool flag = false;
			ClearRules();
			int num = 0;
			foreach (string text in list)
			{
				num++;
				string text2 = text.Trim();
				if (text2.StartsWith("#?"))
				{
					text2 = text2.Trim(' ', '\t', '\n', '\v', '\f', '\r');
					if (text2.Length != 0 && !AddRule(text2, num))
					{
						flag = true;
						num2++;
					}
				}
			}
			if (flag)
			{
				lastError = "Ошибка определения регситров!";
				return false;
			}
			lastError = "Считывание правил завершилось успешно!";
			return true;
		}

		/// <summary>
		/// Returns the first index whose entry equals word, or -1. A plain number such as "7" finds
		/// slot 7 only while that slot keeps its default text.
		/// </summary>
		public int GetReg(string word)
		{
			try
			{
				return rules.IndexOf(word);
			}
			catch
			{
				return -1;
			}
		}

		/// <summary>
		/// Turns a register number in text into the name Namespace.GetPrimitiveAsName gives for "r"
		/// plus the number. Input that is not an integer, or is outside 0 to 8095, comes back
		/// unchanged, or as "N/A" when returnNA is set.
		/// </summary>
		public string GetRegName(string word, bool returnNA = false)
		{
			if (rules.Count() == 0)
			{
				ClearRules();
			}
			if (!int.TryParse(word, out var result))
			{
				if (!returnNA)
				{
					return word;
				}
				return "N/A";
			}
			if (result < 0 || result > 8095)
			{
				if (!returnNA)
				{
					return word;
				}
				return "N/A";
			}
			// For example, "15" becomes "r15" before the lookup.
			if (int.TryParse(word, out var _))
			{
				word = "r" + word;
			}
			else
			{
				if (!returnNA)
				{
					return word;
				}
				return "N/A";
			}
			return Namespace.GetPrimitiveAsName(word);
		}

		/// <summary>
		/// Rewrites each word of the line through ReplaceVariablesWithNamesCALBEDOREvaluator.
		/// </summary>
		private string RulesComplianceCheckNums(string str)
		{
			char c = '#';
			char c2 = '*';
			// Blank lines are returned as they are. So are lines starting with '#' unless the next
			// character is '*', so "#?" definitions and other '#' lines are never rewritten.
			if (string.IsNullOrWhiteSpace(str) || (str[0] == c && (str.Length < 2 || str[1] != c2)))
			{
				return str;
			}
			MatchEvaluator evaluator = ReplaceVariablesWithNamesCALBEDOREvaluator;
			return Regex.Replace(str, "\\b\\w+?\\b", evaluator);
		}

		/// <summary>
		/// Replaces each name known to rules with its register number. Tokens are split at space,
		/// '(', ')', '*', '+', '=' and '~'. Unknown tokens are kept as written, so "Pump=(A+B)"
		/// becomes "5=(A+B)" when only Pump sits in slot 5.
		/// </summary>
		private string RulesComplianceCheckChars(string str)
		{
			string text = "";
			string text2 = "";
			if (string.IsNullOrEmpty(str))
			{
				return str;
			}
			for (int i = 0; i < str.Length; i++)
			{
				switch (str[i])
				{
				// Everything from '#' to the end is copied verbatim, after the pending token is
				// converted.
				case '#':
					if (!(text2 == ""))
					{
						int reg3 = GetReg(text2);
						text += (reg3 < 0 || reg3 >= NUM_OF_REGISTERS) ? text2 : reg3.ToString();
						text2 = "";
					}
					text += str.Substring(i, str.Length - i);
					i = str.Length;
					continue;
				case ' ':
				case '(':
				case ')':
				case '*':
				case '+':
				case '=':
				case '~':
					if (text2 == "")
					{
						text += str[i];
						continue;
					}
					int reg = GetReg(text2);
					if (reg < 0 || reg >= NUM_OF_REGISTERS)
					{
						text += text2;
					}
					else
					{
						text += reg.ToString();
					}
					text2 = "";
					text += str[i];
					continue;
				}
				text2 += str[i];
			}
			// Converts a token that runs to the end of the line, which no delimiter closes.
			if (text2 != "")
			{
				int reg2 = GetReg(text2);
				if (reg2 < 0 || reg2 >= NUM_OF_REGISTERS)
				{
					text += text2;
				}
				else
				{
					text += reg2.ToString();
				}
			}
			return text;
		}

		/// <summary>
		/// Checks every non-empty line, even after errors, so that all problems are recorded. An
		/// empty program is reported as EmptyProgram.
		/// </summary>
		private bool CheckFormulas()
		{
			if (CalbedorCode.Length == 0)
			{
				CompilerError.AddError(new CompilerError
				{
					Location = CompilerError.ErrorLocation.Calbedor,
					Type = CompilerError.ErrorType.EmptyProgram,
					Severity = CompilerError.ErrorSeverity.Error,
					Message = "Пустое окно программы УПАК"
				});
				return false;
			}
			bool result = true;
			for (int i = 0; i < CalbedorCode.Length; i++)
			{
				try
				{
					if (i % 100 == 0)
					{
						float percentage = 80f + (float)i / (float)CalbedorCode.Length * 20f;
						OnCompileProgress?.Invoke(percentage);
					}
				}
				catch
				{
				}
				string text = CalbedorCode[i];
				string text2 = "";
				// Only spaces are removed here, not tabs, before the line is checked.
				for (int j = 0; j < text.Length; j++)
				{
					if (text[j] != ' ')
					{
						text2 += text[j];
					}
				}
				text = text2;
				if (text.Length == 0)
				{
					continue;
				}
				if (!CheckString(text, i + 1))
				{
					result = false;
				}
			}
			return result;
		}

		/// <summary>
		/// Validates one space-free line against the character tables v_type and v_match, where
		/// v_match[k] lists the characters allowed after v_type[k]. Errors are recorded through
		/// CompilerError with iFormula as the line number.
		/// </summary>
		private bool CheckString(string str, int iFormula)
		{
			int num = 0;
			int num2 = 0;
			int num3 = 0;
			bool flag = false;
			bool flag2 = false;
			bool flag3 = false;
			bool result = true;
			string text = "";
			// The first character must appear in v_type.
			for (num2 = 0; num2 < v_match.Count; num2++)
			{
				if (v_type[num2] == str[0])
				{
					flag = true;
					break;
				}
			}
			if (!flag)
			{
				CompilerError.AddError(new CompilerError
				{
					Location = CompilerError.ErrorLocation.Calbedor,
					Type = CompilerError.ErrorType.UnknownError,
					Severity = CompilerError.ErrorSeverity.Error,
					Line = iFormula,
					Message = "Ошибка начального символа: " + str
				});
				result = false;
			}
			// Lines starting with '#' get no further checks.
			if (str[0] == '#')
			{
				return true;
			}
			flag = false;
			flag2 = false;
			// Requires an operator ('+', '*' or '^') inside each bracket group before its ')', so
			// "A=(B)" is reported while "A=(B+C)" passes. The scan stops at '#'.
			for (num = 0; num < str.Length; num++)
			{
				if (str[num] == '#')
				{
					break;
				}
				if (str[num] != '(' && !flag)
				{
					continue;
				}
				if (str[num] == '(')
				{
					flag = true;
					flag2 = false;
					continue;
				}
				if (!flag)
				{
					continue;
				}
				if (str[num] == ')' && !flag2)
				{
					CompilerError.AddError(new CompilerError
					{
						Location = CompilerError.ErrorLocation.Calbedor,
						Type = CompilerError.ErrorType.SyntaxError,
						Severity = CompilerError.ErrorSeverity.Error,
						Line = iFormula,
						Message = "Отсутствует операция в скобках"
					});
					result = false;
				}
				if (str[num] == '+' || str[num] == '*' || str[num] == '^')
				{
					flag2 = true;
				}
				if (str[num] == ')' && flag2)
				{
					flag = false;
					flag2 = false;
				}
			}
			for (num = 0; num < str.Length; num++)
			{
				// A '#' ends the scan. From here only the bracket depth decides the return value,
				// and the checks after the loop are not run.
				if (str[num] == '#')
				{
					if (num3 == 0)
					{
						return true;
					}
					CompilerError.AddError(new CompilerError
					{
						Location = CompilerError.ErrorLocation.Calbedor,
						Type = CompilerError.ErrorType.SyntaxError,
						Severity = CompilerError.ErrorSeverity.Error,
						Line = iFormula,
						Message = "Ошибка скобок"
					});
					return false;
				}
				if (str[num] == '=')
				{
					flag3 = true;
				}
				// Finds the v_type index of the current character. If nothing matches before the
				// last index, the loop stops on the last index, and its v_match entry is used.
				for (num2 = 0; num2 < v_match.Count - 1 && v_type[num2] != str[num]; num2++)
				{
				}
				if (str[num] == '(')
				{
					num3++;
				}
				if (str[num] == ')')
				{
					num3--;
				}
				// The depth goes below zero only when a ')' has no earlier '(' to match.
				if (num3 < 0)
				{
					CompilerError.AddError(new CompilerError
					{
						Location = CompilerError.ErrorLocation.Calbedor,
						Type = CompilerError.ErrorType.SyntaxError,
						Severity = CompilerError.ErrorSeverity.Error,
						Line = iFormula,
						Message = "Лишние закрывающие скобки"
					});
					result = false;
				}
				flag2 = false;
				if (num >= str.Length - 1)
				{
					continue;
				}
				// Checks that the next character is allowed after the current one. Disallowed
				// characters are collected in text and reported together when the next allowed
				// pair is found.
				for (int i = 0; i < v_match[num2].Count; i++)
				{
					if (v_match[num2][i] == str[num + 1])
					{
						flag2 = true;
						break;
					}
				}
				if (!flag2)
				{
					text += str[num + 1];
					result = false;
					continue;
				}
				if (text.Length > 0)
				{
					CompilerError.AddError(new CompilerError
					{
						Location = CompilerError.ErrorLocation.Calbedor,
						Type = CompilerError.ErrorType.SyntaxError,
						Severity = CompilerError.ErrorSeverity.Error,
						Line = iFormula,
						Message = "Неизвестный символ, \"" + text + "\""
					});
					text = "";
				}
			}
			// After the scan, a line must not end with '=', must not start with '=', and must
			// contain an '='.
			if (str[str.Length - 1] == '=')
			{
				CompilerError.AddError(new CompilerError
				{
					Location = CompilerError.ErrorLocation.Calbedor,
					Type = CompilerError.ErrorType.SyntaxError,
					Severity = CompilerError.ErrorSeverity.Error,
					Line = iFormula,
					Message = "Отсутствует регистр для присваивания"
				});
				result = false;
			}
			if (str[0] == '=')
			{
				CompilerError.AddError(new CompilerError
				{
					Location = CompilerError.ErrorLocation.Calbedor,
					Type = CompilerError.ErrorType.SyntaxError,
					Severity = CompilerError.ErrorSeverity.Error,
					Line = iFormula,
					Message = "Отсутствует присваиваемая формула"
				});
				result = false;
			}
			if (!flag3)
			{
				CompilerError.AddError(new CompilerError
				{
					Location = CompilerError.ErrorLocation.Calbedor,
					Type = CompilerError.ErrorType.SyntaxError,
					Severity = CompilerError.ErrorSeverity.Error,
					Line = iFormula,
					Message = "Отсутствует оператор присваивания"
				});
				result = false;
			}
			// The final bracket depth decides the returned value: zero returns true, and a
			// positive depth is reported as extra opening brackets.
			if (num3 == 0)
			{
				return true;
			}
			CompilerError.AddError(new CompilerError
			{
				Location = CompilerError.ErrorLocation.Calbedor,
				Type = CompilerError.ErrorType.SyntaxError,
				Severity = CompilerError.ErrorSeverity.Error,
				Line = iFormula,
				Message = "Лишние открывающие скобки"
			});
			return false;
		}

		/// <summary>
		/// Compiles the whole program into mas, counting words in iC; on success iC holds the size
		/// in bytes. It expects jump_stack_ptr to be zero on entry, because it is not reset here.
		/// </summary>
		private bool Compile_Calbedor_16Bit()
		{
			int num = 0;
			string text = "";
			string text2;
			bool result = true;
			// The buffer has CALBEDOR_MAX_SIZE words, but the size limit below is checked in
			// bytes, at two bytes per word.
			mas = new ushort[CALBEDOR_MAX_SIZE];
			iC = 0;
			try
			{
				for (; num < CalbedorCode.Length; num++)
				{
					try
					{
						if (num % 100 == 0)
						{
							float percentage = 80f + (float)num / (float)CalbedorCode.Length * 20f;
							OnCompileProgress?.Invoke(percentage);
						}
					}
					catch
					{
					}
					text2 = "";
					for (int i = 0; i < CalbedorCode[num].Length; i++)
					{
						string Out;
						// Every character before a '#' goes to the reverse Polish converter.
						if (CalbedorCode[num][i] != '#')
						{
							make_poland(ref text2, CalbedorCode[num][i]);
							continue;
						}
						// A '#' not followed by '*' starts a comment, and the rest of the line is
						// ignored.
						if (i < CalbedorCode[num].Length - 1 && CalbedorCode[num][i + 1] != '*')
						{
							break;
						}
						// Scans backwards from the '#' down to index 1. Any non-space character
						// there sets i to -1, so the directive is ignored when it follows other
						// text.
						while (i > 1)
						{
							i--;
							if (CalbedorCode[num][i] != ' ')
							{
								i = -1;
							}
						}
						if (i == -1 || CalbedorCode[num].Length < 6)
						{
							break;
						}
						text = "";
						// The directive text is read from index 2 onward, right after a leading
						// "#*", with spaces removed.
						for (i = 2; i < CalbedorCode[num].Length; i++)
						{
							if (CalbedorCode[num][i] != ' ')
							{
								text += CalbedorCode[num][i];
							}
						}
						if (text.StartsWith("STOP"))
						{
							if (jump_stack_ptr == 0)
							{
								CompilerError.AddError(new CompilerError
								{
									Location = CompilerError.ErrorLocation.Calbedor,
									Type = CompilerError.ErrorType.CompilerError,
									Severity = CompilerError.ErrorSeverity.Error,
									Line = num + 1,
									Message = "Количество открывающих и закрывающих секций условных переходов не равно!"
								});
								result = false;
								break;
							}
							jump_stack_ptr--;
							// Patches the offset slot reserved by the matching START with the
							// number of words emitted since START's two-word header. For example,
							// START at word 10 followed by a 5-word body gives mas[11] = 17 - 12 =
							// 5.
							mas[jump_stack[jump_stack_ptr] + 1] = (ushort)(iC - (jump_stack[jump_stack_ptr] + 2));
						}
						else
						{
							if (text.StartsWith("START"))
							{
								// At most 50 sections can be open at once.
								if (jump_stack_ptr >= 50)
								{
									CompilerError.AddError(new CompilerError
									{
										Location = CompilerError.ErrorLocation.Calbedor,
										Type = CompilerError.ErrorType.CompilerError,
										Severity = CompilerError.ErrorSeverity.Error,
										Line = num + 1,
										Message = "Превышение максимальной вложенности условных секций"
									});
									result = false;
									break;
								}
								text += " ";
								// The directive text is "START" followed by name=value. A missing
								// '=' makes the [1] index throw, and the outer catch handles it.
								Out = text.Substring(5).Split('=')[0];
								// GetReg's -1 becomes 65535 in this cast, so an unknown name fails
								// the range check whenever NUM_OF_REGISTERS is at most 65535. The
								// value must be 0 or 1.
								ushort num2 = (ushort)GetReg(Out);
								ushort num3 = Convert.ToUInt16(text.Substring(5).Split('=')[1]);
								if (num2 >= NUM_OF_REGISTERS || num3 > 1)
								{
									CompilerError.AddError(new CompilerError
									{
										Location = CompilerError.ErrorLocation.Calbedor,
										Type = CompilerError.ErrorType.SyntaxError,
										Severity = CompilerError.ErrorSeverity.Error,
										Line = num + 1,
										Message = "Ошибка записи условного перехода!"
									});
									result = false;
									break;
								}
								jump_stack[jump_stack_ptr++] = iC;
								// The START word is 0x4000 combined with the register number, plus
								// 0x1000 when the value is 1. For example, register 5 with value 1
								// gives 0x5005.
								mas[iC] = (ushort)(0x4000 | num2);
								if (num3 != 0)
								{
									mas[iC] |= 4096;
								}
								// Two words are used: the header, and the offset slot that the
								// matching STOP fills in.
								iC += 2;
								break;
							}
							if (text.StartsWith("BREAK"))
							{
								text += " ";
								// Skips eight characters of the directive text, "BREAK" plus three
								// more, before reading name=value.
								Out = text.Substring(8).Split('=')[0];
								ushort num2 = (ushort)GetReg(Out);
								ushort num3 = Convert.ToUInt16(text.Substring(8).Split('=')[1]);
								if (num2 >= NUM_OF_REGISTERS || num3 > 1)
								{
									CompilerError.AddError(new CompilerError
									{
										Location = CompilerError.ErrorLocation.Calbedor,
										Type = CompilerError.ErrorType.SyntaxError,
										Severity = CompilerError.ErrorSeverity.Error,
										Line = num + 1,
										Message = "Ошибка записи условия BREAK"
									});
									result = false;
									break;
								}
								// A BREAK takes one word: 0x6000 combined with the register
								// number, plus 0x1000 when the value is 1.
								mas[iC] = (ushort)(0x6000 | num2);
								if (num3 != 0)
								{
									mas[iC] |= 4096;
								}
								iC++;
								break;
							}
							CompilerError.AddError(new CompilerError
							{
								Location = CompilerError.ErrorLocation.Calbedor,
								Type = CompilerError.ErrorType.SyntaxError,
								Severity = CompilerError.ErrorSeverity.Error,
								Line = num + 1,
								Message = "Ошибка записи условного перехода!"
							});
							result = false;
						}
						break;
					}
					// A '\0' flushes the converter's pending operand and operators, leaving __word
					// and __s empty for the next line.
					make_poland(ref text2, '\0');
					if (text2.Length != 0 && !add_bytecode(ref text2, num + 1, "Calbedor"))
					{
						result = false;
					}
					// iC counts words, so doubling it gives the program size in bytes.
					if (iC * 2 > CALBEDOR_MAX_SIZE)
					{
						MessageBox.Show("Превышение максимальной длины программы УПАК!" + text);
						return false;
					}
				}
				// Any START left without a STOP stops compilation.
				if (jump_stack_ptr != 0)
				{
					MessageBox.Show("Несовпадение количества секций START-STOP!");
					return false;
				}
				// Ends the program with 0xFFFF, then converts the word count to bytes. For
				// example, 9 words plus the terminator gives 20 bytes.
				mas[iC] = 65535;
				iC++;
				iC *= 2;
			}
			catch
			{
				// Any exception, such as a malformed directive, is reported against the line being
				// compiled.
				CompilerError.AddError(new CompilerError
				{
					Location = CompilerError.ErrorLocation.Calbedor,
					Type = CompilerError.ErrorType.CompilerError,
					Severity = CompilerError.ErrorSeverity.Error,
					Line = num + 1,
					Message = "Ошибка записи формулы"
				});
				return false;
			}
			return result;
		}

		/// <summary>
		/// Same flow as Compile_Calbedor_16Bit, using 32-bit words in mas32 and iC32. START and
		/// BREAK use 0x40000000 and 0x60000000, the value flag is 0x10000000, and sizes are counted
		/// at four bytes per word.
		/// </summary>
		private bool Compile_Calbedor_32Bit()
		{
			int num = 0;
			string text = "";
			string text2;
			bool result = true;
			mas32 = new uint[CALBEDOR_MAX_SIZE];
			iC32 = 0;
			try
			{
				for (; num < CalbedorCode.Length; num++)
				{
					try
					{
						if (num % 100 == 0)
						{
							float percentage = 80f + (float)num / (float)CalbedorCode.Length * 20f;
							OnCompileProgress?.Invoke(percentage);
						}
					}
					catch
					{
					}
					text2 = "";
					for (int i = 0; i < CalbedorCode[num].Length; i++)
					{
						string Out;
						if (CalbedorCode[num][i] != '#')
						{
							make_poland(ref text2, CalbedorCode[num][i]);
							continue;
						}
						if (i < CalbedorCode[num].Length - 1 && CalbedorCode[num][i + 1] != '*')
						{
							break;
						}
						while (i > 1)
						{
							i--;
							if (CalbedorCode[num][i] != ' ')
							{
								i = -1;
							}
						}
						if (i == -1 || CalbedorCode[num].Length < 6)
						{
							break;
						}
						text = "";
						for (i = 2; i < CalbedorCode[num].Length; i++)
						{
							if (CalbedorCode[num][i] != ' ')
							{
								text += CalbedorCode[num][i];
							}
						}
						if (text.StartsWith("STOP"))
						{
							if (jump_stack_ptr == 0)
							{
								CompilerError.AddError(new CompilerError
								{
									Location = CompilerError.ErrorLocation.Calbedor,
									Type = CompilerError.ErrorType.CompilerError,
									Severity = CompilerError.ErrorSeverity.Error,
									Line = num + 1,
									Message = "Количество открывающих и закрывающих секций условных переходов не равно!"
								});
								result = false;
								break;
							}
							jump_stack_ptr--;
							// Same offset rule as the 16-bit version: words emitted since the
							// two-word START header.
							mas32[jump_stack[jump_stack_ptr] + 1] = (uint)(iC32 - (jump_stack[jump_stack_ptr] + 2));
						}
						else
						{
							if (text.StartsWith("START"))
							{
								if (jump_stack_ptr >= 50)
								{
									CompilerError.AddError(new CompilerError
									{
										Location = CompilerError.ErrorLocation.Calbedor,
										Type = CompilerError.ErrorType.CompilerError,
										Severity = CompilerError.ErrorSeverity.Error,
										Line = num + 1,
										Message = "Превышение максимальной вложенности условных секций"
									});
									result = false;
									break;
								}
								text += " ";
								Out = text.Substring(5).Split('=')[0];
								ushort num2 = (ushort)GetReg(Out);
								ushort num3 = Convert.ToUInt16(text.Substring(5).Split('=')[1]);
								if (num2 >= NUM_OF_REGISTERS || num3 > 1)
								{
									CompilerError.AddError(new CompilerError
									{
										Location = CompilerError.ErrorLocation.Calbedor,
										Type = CompilerError.ErrorType.SyntaxError,
										Severity = CompilerError.ErrorSeverity.Error,
										Line = num + 1,
										Message = $"Ошибка записи условного перехода! (Неверный номер регистра: {num2})"
									});
									result = false;
									break;
								}
								jump_stack[jump_stack_ptr++] = iC32;
								// For example, register 5 with value 1 gives 0x50000005.
								mas32[iC32] = 0x40000000u | num2;
								if (num3 != 0)
								{
									mas32[iC32] |= 268435456u;
								}
								iC32 += 2;
								break;
							}
							if (text.StartsWith("BREAK"))
							{
								text += " ";
								Out = text.Substring(8).Split('=')[0];
								ushort num2 = (ushort)GetReg(Out);
								ushort num3 = Convert.ToUInt16(text.Substring(8).Split('=')[1]);
								if (num2 >= NUM_OF_REGISTERS || num3 > 1)
								{
									CompilerError.AddError(new CompilerError
									{
										Location = CompilerError.ErrorLocation.Calbedor,
										Type = CompilerError.ErrorType.SyntaxError,
										Severity = CompilerError.ErrorSeverity.Error,
										Line = num + 1,
										Message = "Ошибка записи условия BREAK"
									});
									result = false;
									break;
								}
								mas32[iC32] = 0x60000000u | num2;
								if (num3 != 0)
								{
									mas32[iC32] |= 268435456u;
								}
								iC32++;
								break;
							}
							CompilerError.AddError(new CompilerError
							{
								Location = CompilerError.ErrorLocation.Calbedor,
								Type = CompilerError.ErrorType.SyntaxError,
								Severity = CompilerError.ErrorSeverity.Error,
								Line = num + 1,
								Message = "Ошибка записи условного перехода!"
							});
							result = false;
						}
						break;
					}
					make_poland(ref text2, '\0');
					if (text2.Length != 0 && !add_bytecode32(ref text2, num + 1, "Calbedor"))
					{
						result = false;
					}
					if (iC32 * 4 > CALBEDOR_MAX_SIZE)
					{
						MessageBox.Show("Превышение максимальной длины программы УПАК!" + text);
						return false;
					}
				}
				if (jump_stack_ptr != 0)
				{
					MessageBox.Show("Несовпадение количества секций START-STOP!");
					return false;
				}
				// The terminator is 0xFFFFFFFF. iC32 then becomes a byte count.
				mas32[iC32] = uint.MaxValue;
				iC32++;
				iC32 *= 4;
			}
			catch
			{
				CompilerError.AddError(new CompilerError
				{
					Location = CompilerError.ErrorLocation.Calbedor,
					Type = CompilerError.ErrorType.CompilerError,
					Severity = CompilerError.ErrorSeverity.Error,
					Line = num + 1,
					Message = "Ошибка записи формулы"
				});
				return false;
			}
			return result;
		}

		/// <summary>
		/// Converts one infix character at a time into space-separated reverse Polish text in Out.
		/// It keeps the pending operand in __word and pending operators in __s between calls, and a
		/// '\0' flushes both. For example, "A=B+C*D" followed by '\0' gives "A B C D * + =".
		/// </summary>
		private void make_poland(ref string Out, char c)
		{
			char c2 = '\0';
			char c3 = '(';
			char c4 = ' ';
			char c5 = ')';
			// Spaces are dropped, so "A B" is read as the single operand "AB".
			if (c == c4)
			{
				return;
			}
			// An operator, a bracket or the final '\0' ends the pending operand, which is written
			// out before it.
			if (__word.Length != 0 && (is_operation(c) || c == c3 || c == c5 || c == '\0'))
			{
				Out += __word;
				Out += " ";
				__word = "";
			}
			if (is_operation(c))
			{
				char c6;
				// Pops operators of equal or higher priority to the output, so equal priorities
				// group left to right. It stops at '(' or at a lower priority, pushing that entry
				// back. The loop relies on Pop yielding '\0' once the stack is empty.
				while ((c6 = __s.Pop()) != 0)
				{
					if (c6 == c3)
					{
						__s.Push(c6);
						break;
					}
					if (get_priority(c6) >= get_priority(c))
					{
						Out += c6;
						Out += " ";
						continue;
					}
					__s.Push(c6);
					break;
				}
				__s.Push(c);
				return;
			}
			switch (c)
			{
			case '(':
				__s.Push(c);
				return;
			// Writes out operators until the matching '(' is popped, and discards the bracket. The
			// length check stops runaway output.
			case ')':
			{
				for (char c6 = __s.Pop(); c6 != c3; c6 = __s.Pop())
				{
					if (Out.Length > CALBEDOR_MAX_SIZE)
					{
						break;
					}
					Out += c6;
					Out += " ";
				}
				return;
			}
			}
			// At the end of the line, all remaining operators are written out. No space follows
			// '=', which always comes last because it has the lowest priority.
			if (c == c2)
			{
				for (char c6 = __s.Pop(); c6 != 0; c6 = __s.Pop())
				{
					if (Out.Length > CALBEDOR_MAX_SIZE)
					{
						break;
					}
					Out += c6;
					if (c6 != '=')
					{
						Out += " ";
					}
				}
			}
			else
			{
				// Any other character extends the current operand.
				__word += c;
			}
		}

		/// <summary>
		/// These six characters are the only ones treated as operators by make_poland.
		/// </summary>
		private bool is_operation(char ch)
		{
			if (ch == '+' || ch == '*' || ch == '~' || ch == '=' || ch == '!' || ch == '^')
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// A higher number binds tighter: '=' is lowest, then '+', '^', '*', with '~' and '!'
		/// highest. Unknown characters get -1.
		/// </summary>
		private int get_priority(char op)
		{
			return op switch
			{
				'=' => 0, 
				'(' => 1, 
				')' => 1, 
				'+' => 2, 
				'^' => 3, 
				'*' => 4, 
				'~' => 5, 
				'!' => 5, 
				_ => -1, 
			};
		}
	}
}
