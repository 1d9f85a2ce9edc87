/*
 * Emits the bytecode that stores an already computed result into a target chosen by Type_Var: a
 * global, a local variable, an argument, or a variable named through a regex match. Each store
 * appends its operands to buf through CopyToByteArray, and every write advances bufferOffset and
 * bytesUsed by the same amount, so the caller gets back both the new write position and the
 * running size. Before emitting, most cases compare the result's float/integer kind with the
 * target's kind and record a CompilerError on a mismatch. The method returns 0 on success and -1
 * on failure. Cases that break out of the switch finish with a signedness check through
 * CheckSigned.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Calbedor.Net.Classes.Compilers
{
    public partial class Compiler
    {
	    /// <summary>
	    /// parts is the target's text and Type_Var picks how it is read. resultType,
	    /// resultFullType, resultSigned and resultSize describe the value being stored. Cases 3, 4,
	    /// 5 and 7 take their operands from the groups of newGlobalVarMatch instead of parts. Only
	    /// cases 0, 1, 3 and 4 fall through to CheckSigned; every other path returns directly.
	    /// </summary>
	    private int Add_Assigment(ref byte[] buf, ref int bytesUsed, ref int bufferOffset, ref string parts, ref Function ParentFunction, int resultType, int resultFullType, bool resultSigned, int resultSize, int line, string FilePath, int Type_Var, Match newGlobalVarMatch=null)
		{
			// When resultFullType equals this constant and the target is signed, cases 0, 1 and 3
			// return 0 early and skip the CheckSigned call at the end.
			const int integerFullType = 11;
			// Case 0 reads this lowercased copy: its first character selects the global's kind and
			// the rest is its numeric id, so "i12" means Int global 12.
			string typeString = parts.ToLower();
			string typeStringTo = "";
			string nameString = "";
			bool signed = false;
			// Stays Error unless case 0 stores into an Int global, which lowers it to Warning; it
			// is passed to CheckSigned as the severity of a signedness mismatch.
			CompilerError.ErrorSeverity eSeverity = CompilerError.ErrorSeverity.Error;
			try
			{
				// Cleared when a float result is accepted in cases 1, 2 and 3, so the closing
				// CheckSigned call and the early-return shortcuts do not apply to float stores.
				bool TypeCheckNeeded = true;
				byte typeTo;
				switch (Type_Var)
				{
					case 0: // присваиваем глобальной HEX переменной
						// Any first character other than 'i' or 'r' fails at once, before anything
						// is written.
						if (typeString[0] == 'i') typeTo = GlobalVarsTypes.Int;
						else if (typeString[0] == 'r') typeTo = GlobalVarsTypes.Float;
						else return -1;

						// глобальная переменная
						try
						{
							// A non-numeric suffix throws here, before any byte is emitted, and
							// the catch below turns that into -1.
							int globalVarId = Convert.ToInt32(typeString.Substring(1));

							// Case 0 layout is OP, SVAR, a one-byte kind marker, a 4-byte global
							// address and the result size, 8 bytes in total.
							CopyToByteArray(ref buf, bufferOffset, ControlCommand.OP);
							bufferOffset++;
							bytesUsed++;

							CopyToByteArray(ref buf, bufferOffset, OpCode.SVAR);
							bufferOffset++;
							bytesUsed++;

							// This check runs after OP and SVAR are written, so on this failure
							// bufferOffset and bytesUsed have already moved forward by 2.
							if (resultType == Results.Float)
							{
								CompilerError.AddError(new CompilerError
								{
									Location = CompilerError.ErrorLocation.Logic,
									Type = CompilerError.ErrorType.CompilerError,
									Severity = CompilerError.ErrorSeverity.Error,
									Line = line,
									FilePath = FilePath,
									Message = "Невозможно записать float в целочиленную глобальную переменную. (Возможно пропущено преобразование)"
								});
								return -1;
							}

							// A Float global writes marker 1 and counts as unsigned. An Int global
							// writes marker 4, counts as signed and lowers a later signedness
							// mismatch to a warning.
							if (typeTo == GlobalVarsTypes.Float)
							{
								CopyToByteArray(ref buf, bufferOffset, (byte)1);
								bufferOffset++;
								bytesUsed++;

								signed = false;
							}
							else
							{
								CopyToByteArray(ref buf, bufferOffset, (byte)4);
								bufferOffset++;
								bytesUsed++;

								eSeverity = CompilerError.ErrorSeverity.Warning;
								signed = true;
							}

							// The address comes from the global's kind and id, so the same id
							// yields different addresses for Int and Float globals.
							CopyToByteArray(ref buf, bufferOffset, GetGlobalVariableAddress(typeTo, globalVarId));
							bufferOffset += 4;
							bytesUsed += 4;

							CopyToByteArray(ref buf, bufferOffset, (byte)resultSize);
							bufferOffset++; // записали размер значения результата
							bytesUsed++;
						}
						catch
						{
							return -1;
						}
						// Only an Int target sets signed here, so the shortcut applies only to Int
						// globals.
						if(TypeCheckNeeded && resultFullType == integerFullType && signed) return 0;
						break;
					case 1: // присваиваем локальной переменной
						try
						{
							// parts has the form "varN", and skipping the first three characters
							// leaves N, so "var5" reads Variables[5]. A bad number or an index
							// outside the list throws and the method returns -1.
							int localVarId = Convert.ToInt32(parts.Substring(3));
							var localVariable = ParentFunction.Variables[localVarId];

							// Local variables are signed unless they carry the Unsigned modifier.
							signed = !localVariable.Modifiers.HasFlag(FunctionVarModifiers.Unsigned);

							// A float result may only go into a float local that is not a pointer.
							// Once accepted, the signedness checks are skipped.
							if (resultType == Results.Float)
							{
								if (localVariable.Modifiers.HasFlag(FunctionVarModifiers.Pointer))
								{
									CompilerError.AddError(new CompilerError
									{
										Location = CompilerError.ErrorLocation.Logic,
										Type = CompilerError.ErrorType.CompilerError,
										Severity = CompilerError.ErrorSeverity.Error,
										Line = line,
										FilePath = FilePath,
										Message = "Невозможно записать float в указатель (Указатели хранят целочисленное значение, проверьте правильность кода)"
									});
									return -1;
								}
								if (localVariable.Type != FunctionVarTypes.Float)
								{
									CompilerError.AddError(new CompilerError
									{
										Location = CompilerError.ErrorLocation.Logic,
										Type = CompilerError.ErrorType.CompilerError,
										Severity = CompilerError.ErrorSeverity.Error,
										Line = line,
										FilePath = FilePath,
										Message = $"Невозможно записать float в переменную типа {localVariable.Type}. (Возможно пропущено преобразование)"
									});
									return -1;
								}
                                TypeCheckNeeded = false;
                            }
							else if(resultType == Results.Integer)
							{
								// An integer result is refused only by a plain float local. A
								// pointer whose type is float still accepts it, because a pointer
								// holds an integer value.
								if (localVariable.Type == FunctionVarTypes.Float && !localVariable.Modifiers.HasFlag(FunctionVarModifiers.Pointer))
								{
									CompilerError.AddError(new CompilerError
									{
										Location = CompilerError.ErrorLocation.Logic,
										Type = CompilerError.ErrorType.CompilerError,
										Severity = CompilerError.ErrorSeverity.Error,
										Line = line,
										FilePath = FilePath,
										Message = "Невозможно записать целочисленный результат в переменную типа float. (Возможно пропущено преобразование)"
									});
									return -1;
								}
							}
							else
							{
								// Any resultType other than Float or Integer is rejected, whatever
								// the target.
								CompilerError.AddError(new CompilerError
								{
									Location = CompilerError.ErrorLocation.Logic,
									Type = CompilerError.ErrorType.CompilerError,
									Severity = CompilerError.ErrorSeverity.Error,
									Line = line,
									FilePath = FilePath,
									Message = "Неизвестный тип. (Возможно пропущены преобразования)"
								});
								return -1;
							}

							// Local store layout is OP, the byte 2, the result size, a
							// storage-kind byte, a 3-byte index field written from a ushort, and
							// the result size again, 8 bytes in total.
							CopyToByteArray(ref buf, bufferOffset, ControlCommand.OP);
							bufferOffset++;
							bytesUsed++;

							CopyToByteArray(ref buf, bufferOffset, (byte)2);
							bufferOffset++;
							bytesUsed++;

							CopyToByteArray(ref buf, bufferOffset, (byte)resultSize);
							bufferOffset++; // записали размер значения результата
							bytesUsed++;

							// Static locals are addressed by their index among the function's
							// static variables; all other locals use their index among the dynamic
							// ones.
							if (ParentFunction.Variables[localVarId].Modifiers.HasFlag(FunctionVarModifiers.Static))
							{
								CopyToByteArray(ref buf, bufferOffset, StaticVariableType.StaticLocalVariable);
								bufferOffset++;
								bytesUsed++;

								CopyToByteArray(ref buf, bufferOffset, (ushort)GetVariableLocalStaticIndex(ParentFunction, localVarId));
								bufferOffset += 3;
								bytesUsed += 3;
							}
							else
							{
								CopyToByteArray(ref buf, bufferOffset, StaticVariableType.Local);
								bufferOffset++;
								bytesUsed++;

								CopyToByteArray(ref buf, bufferOffset, (ushort)GetVariableLocalDynamicIndex(ParentFunction, localVarId));
								bufferOffset += 3;
								bytesUsed += 3;
							}

							CopyToByteArray(ref buf, bufferOffset, (byte)resultSize);
							bufferOffset++; // записали размер значения результата
							bytesUsed++;
							if (TypeCheckNeeded && resultFullType == integerFullType && signed) return 0;
						}
						catch
						{
							return -1;
						}
						break;
					case 2: // присваиваем аргументу
						try
						{
							// Arguments use the same "argN" form as locals. An out-of-range N
							// throws inside this try and the method returns -1.
							int argVarId = Convert.ToInt32(parts.Substring(3));
							var argVariable = ParentFunction.Arguments[argVarId];
							// A float result needs a float argument and an integer result needs a
							// non-float argument. Unlike locals, arguments have no pointer
							// exception.
							if (resultType == Results.Float)
							{
								if (argVariable.Type != FunctionVarTypes.Float)
								{
									CompilerError.AddError(new CompilerError
										{
											Location = CompilerError.ErrorLocation.Logic,
											Type = CompilerError.ErrorType.CompilerError,
											Severity = CompilerError.ErrorSeverity.Error,
											Line = line,
											FilePath = FilePath,
											Message = $"Невозможно записать float в аргумент типа {argVariable.Type}. (Возможно пропущено преобразование)"
										}
									);
									return -1;
								}
                                TypeCheckNeeded = false;
                            }
							else if (resultType == Results.Integer)
							{
								if (argVariable.Type == FunctionVarTypes.Float)
								{
									CompilerError.AddError(new CompilerError
										{
											Location = CompilerError.ErrorLocation.Logic,
											Type = CompilerError.ErrorType.CompilerError,
											Severity = CompilerError.ErrorSeverity.Error,
											Line = line,
											FilePath = FilePath,
											Message = "Невозможно записать целочисленный результат в аргумент типа float. (Возможно пропущено преобразование)"
										}
									);
									return -1;
								}
							}
							else
							{
								CompilerError.AddError(new CompilerError
									{
										Location = CompilerError.ErrorLocation.Logic,
										Type = CompilerError.ErrorType.CompilerError,
										Severity = CompilerError.ErrorSeverity.Error,
										Line = line,
										FilePath = FilePath,
										Message = "Неизвестный тип. (Возможно пропущены преобразования)"
									}
								);
								return -1;
							}

							// The stored width is the smaller of the argument's size and the
							// result's size. For a 2-byte argument and a 4-byte result, the byte
							// written below is 2.
							int argVarSize = GetSizeByType(ParentFunction.Arguments[argVarId].Type);

							// Argument store layout is OP, SARG, the narrowed size, the argument
							// index as a 4-byte uint and the full result size, 8 bytes in total.
							CopyToByteArray(ref buf, bufferOffset, ControlCommand.OP);
							bufferOffset++;
							bytesUsed++;

							CopyToByteArray(ref buf, bufferOffset, OpCode.SARG);
							bufferOffset++;
							bytesUsed++;

							CopyToByteArray(ref buf, bufferOffset, (byte)Math.Min(argVarSize, resultSize));
							bufferOffset++; // записали размер значения аргумента
							bytesUsed++;

							CopyToByteArray(ref buf, bufferOffset, (uint)argVarId);
							bufferOffset += 4;
							bytesUsed += 4;

							CopyToByteArray(ref buf, bufferOffset, (byte)resultSize);
							bufferOffset++; // записали размер значения результата
							bytesUsed++;
							if (TypeCheckNeeded && resultFullType == integerFullType && signed) return 0;
						}
						catch
						{
							return -1;
						}
						// Returning here skips CheckSigned entirely. In this case signed is never
						// set and stays false.
						return 0;
					case 3: // неявно приводим к типу, присваиваем HEX глобальной переменной
						// Group 1 holds the target type name and group 2 the global's numeric id.
						typeStringTo = newGlobalVarMatch.Groups[1].Value;
						nameString = newGlobalVarMatch.Groups[2].Value;
                        // This lookup comes before the typeDictionary check, so a type name
                        // missing from this dictionary throws here and the outer catch returns -1.
                        signed = FunctionVarTypesSignedFlagDictionary[typeStringTo];

                        if (typeDictionary.ContainsKey(typeStringTo)) typeTo = typeDictionary[typeStringTo];
						else return -1;

						int globalVarIdTo;
						if (!int.TryParse(nameString, out globalVarIdTo)) return -1;

						// typeFloatFlags maps a target type to the result kind it accepts; any
						// other kind is reported as an error.
						if (resultType != typeFloatFlags[typeTo])
						{
							if (resultType == Results.Float)
							{
								CompilerError.AddError(new CompilerError
									{
										Location = CompilerError.ErrorLocation.Logic,
										Type = CompilerError.ErrorType.CompilerError,
										Severity = CompilerError.ErrorSeverity.Error,
										Line = line,
										FilePath = FilePath,
										Message = "Невозможно записать float в целочиленную глобальную переменную. (Возможно пропущено преобразование)"
									}
								);
								return -1;
							}
							if (resultType == Results.Integer)
							{
								CompilerError.AddError(new CompilerError
									{
										Location = CompilerError.ErrorLocation.Logic,
										Type = CompilerError.ErrorType.CompilerError,
										Severity = CompilerError.ErrorSeverity.Error,
										Line = line,
										FilePath = FilePath,
										Message = "Невозможно записать целочиленный результат в дробную глобальную переменную. (Возможно пропущено преобразование)"
									}
								);
								return -1;
							}
                        }

                        // Float stores skip the signedness checks, just as in cases 1 and 2.
                        if (resultType == Results.Float)
                        {
                            TypeCheckNeeded = false;
                        }

                        try
						{
							CopyToByteArray(ref buf, bufferOffset, ControlCommand.OP);
							bufferOffset++;
							bytesUsed++;

							CopyToByteArray(ref buf, bufferOffset, OpCode.SVAR);
							bufferOffset++;
							bytesUsed++;

							// The value is narrowed to the target type's size. A 4-byte result
							// stored into a 2-byte type writes 2 here, and the full result size
							// follows after the address.
							CopyToByteArray(ref buf, bufferOffset, (byte)Math.Min(typeSizes[typeTo], resultSize));
							bufferOffset++;
							bytesUsed++;

							CopyToByteArray(ref buf, bufferOffset, GetGlobalVariableAddress(typeTo, globalVarIdTo));
							bufferOffset += 4;
							bytesUsed += 4;

							CopyToByteArray(ref buf, bufferOffset, (byte)resultSize);
							bufferOffset++; // записали размер значения результата
							bytesUsed++;
						}
						catch
						{
							return -1;
						}
                        if (TypeCheckNeeded && resultFullType == integerFullType && signed) return 0;
                        break;
					case 4: // неявно приводим в HEX глобальной переменной, присваиваем через указатель (HEX - из указателя)
						// Groups 1 and 2 name the target global as in case 3. Groups 3 and 4 give
						// the type and id of the global that serves as the pointer.
						typeStringTo = newGlobalVarMatch.Groups[1].Value;
						nameString = newGlobalVarMatch.Groups[2].Value;

                        if (typeDictionary.ContainsKey(typeStringTo)) typeTo = typeDictionary[typeStringTo];
						else return -1;

						if (!int.TryParse(nameString, out globalVarIdTo)) return -1;

						string pointerTypeString = newGlobalVarMatch.Groups[3].Value;
						string pointerVarName = newGlobalVarMatch.Groups[4].Value;

						// Only "ushort" or "var" is accepted as the pointer's type. It must also
						// be found in typeDictionary to give the address kind.
						if (pointerTypeString != "ushort" && pointerTypeString != "var") return -1;

						byte pointerTypeTo;
						if (typeDictionary.ContainsKey(pointerTypeString)) pointerTypeTo = typeDictionary[pointerTypeString];
						else return -1;

						int pointerVarId;
						if (!int.TryParse(pointerVarName, out pointerVarId)) return -1;

						// No float/integer compatibility check is made in this case. After the
						// break, CheckSigned still runs with signed left false.
						try
						{
							// Layout is OP, PASVAR, the narrowed size, the target address, the
							// result size, the pointer global's address, and last the target
							// type's size.
							CopyToByteArray(ref buf, bufferOffset, ControlCommand.OP);
							bufferOffset++;
							bytesUsed++;

							CopyToByteArray(ref buf, bufferOffset, OpCode.PASVAR);
							bufferOffset++;
							bytesUsed++;

							CopyToByteArray(ref buf, bufferOffset, (byte)Math.Min(typeSizes[typeTo], resultSize));
							bufferOffset++;
							bytesUsed++;

							CopyToByteArray(ref buf, bufferOffset, GetGlobalVariableAddress(typeTo, globalVarIdTo));
							bufferOffset += 4;
							bytesUsed += 4;

							CopyToByteArray(ref buf, bufferOffset, (byte)resultSize);
							bufferOffset++; // записали размер значения результата
							bytesUsed++;

							CopyToByteArray(ref buf, bufferOffset, GetGlobalVariableAddress(pointerTypeTo, pointerVarId));
							bufferOffset += 4;
							bytesUsed += 4;

							CopyToByteArray(ref buf, bufferOffset, (uint)typeSizes[typeTo]);
							bufferOffset++;
							bytesUsed++;
						}
						catch
						{
							return -1;
						}
						break;
					case 5: // неявно приводим к типу, присваиваем HEX глобальной переменной c оффсетом
						typeStringTo = newGlobalVarMatch.Groups[1].Value;
						nameString = newGlobalVarMatch.Groups[2].Value;
						// Group 3 is an offset added to the global id before the address lookup.
						// Id 10 with offset 3 resolves to the address of global 13.
						string offsetNameString = newGlobalVarMatch.Groups[3].Value;

                        if (typeDictionary.ContainsKey(typeStringTo)) typeTo = typeDictionary[typeStringTo];
						else return -1;

						if (!int.TryParse(nameString, out globalVarIdTo)) return -1;
						int globalVarOffset;
						if (!int.TryParse(offsetNameString, out globalVarOffset)) return -1;
						globalVarIdTo += globalVarOffset;

						if (resultType != typeFloatFlags[typeTo])
						{
							if (resultType == Results.Float)
							{
								CompilerError.AddError(new CompilerError
									{
										Location = CompilerError.ErrorLocation.Logic,
										Type = CompilerError.ErrorType.CompilerError,
										Severity = CompilerError.ErrorSeverity.Error,
										Line = line,
										FilePath = FilePath,
										Message = "Невозможно записать float в целочиленную глобальную переменную. (Возможно пропущено преобразование)"
									}
								);
								return -1;
							}
							if (resultType == Results.Integer)
							{
								CompilerError.AddError(new CompilerError
									{
										Location = CompilerError.ErrorLocation.Logic,
										Type = CompilerError.ErrorType.CompilerError,
										Severity = CompilerError.ErrorSeverity.Error,
										Line = line,
										FilePath = FilePath,
										Message = "Невозможно записать целочиленный результат в дробную глобальную переменную. (Возможно пропущено преобразование)"
									}
								);
								return -1;
							}
						}

						try
						{
							CopyToByteArray(ref buf, bufferOffset, ControlCommand.OP);
							bufferOffset++;
							bytesUsed++;

							CopyToByteArray(ref buf, bufferOffset, OpCode.SVAR);
							bufferOffset++;
							bytesUsed++;

							CopyToByteArray(ref buf, bufferOffset, (byte)Math.Min(typeSizes[typeTo], resultSize));
							bufferOffset++;
							bytesUsed++;

							CopyToByteArray(ref buf, bufferOffset, GetGlobalVariableAddress(typeTo, globalVarIdTo));
							bufferOffset += 4;
							bytesUsed += 4;

							CopyToByteArray(ref buf, bufferOffset, (byte)resultSize);
							bufferOffset++; // записали размер значения результата
							bytesUsed++;
						}
						catch
						{
							return -1;
						}
						// Like case 2, this case returns directly and never reaches CheckSigned.
						return 0;
					case 6: // присваиваем на глобальный массив
						// Array targets always fail.
						return -1;
					case 7: // неявно приводим к типу, присваиваем переменной
						// The first three characters of parts, "var" or "arg", pick the
						// local-target or argument-target opcode family. A parts value starting
						// with anything else emits nothing and still returns 0.
						string varOrArg = parts.ToLower().Substring(0, 3);
						// Group 1 is the id written first. Group 2 is either "varN", "argN" or a
						// bare number naming a global, and this choice selects the second half of
						// the opcode.
						string varIdString = newGlobalVarMatch.Groups[1].Value;
						string toVarOrArgString = newGlobalVarMatch.Groups[2].Value;

						if (varOrArg == "var") // результат в локальную переменную
						{
							// Layout is OP, the chosen opcode, the 2-byte group 1 id, the 2-byte
							// number from group 2 and the result size, 7 bytes in total.
							CopyToByteArray(ref buf, bufferOffset, ControlCommand.OP);
							bufferOffset++;
							bytesUsed++;

							if (toVarOrArgString.StartsWith("var"))
							{
								toVarOrArgString = toVarOrArgString.Substring(3);
								CopyToByteArray(ref buf, bufferOffset, OpCode.LOCALaLOCAL);
								bufferOffset++;
								bytesUsed++;
							}
							else if (toVarOrArgString.StartsWith("arg"))
							{
								toVarOrArgString = toVarOrArgString.Substring(3);
								CopyToByteArray(ref buf, bufferOffset, OpCode.LOCALaARG);
								bufferOffset++;
								bytesUsed++;
							}
							else if (int.TryParse(toVarOrArgString, out int toGlobalVarId))
							{
								CopyToByteArray(ref buf, bufferOffset, OpCode.LOCALaGLOBAL);
								bufferOffset++;
								bytesUsed++;
							}
							else return -1;

							// Convert.ToUInt16 throws on text that is not a number or is above
							// 65535, which the outer catch turns into -1.
							CopyToByteArray(ref buf, bufferOffset, Convert.ToUInt16(varIdString));
							bufferOffset += 2;
							bytesUsed += 2;

							CopyToByteArray(ref buf, bufferOffset, Convert.ToUInt16(toVarOrArgString));
							bufferOffset += 2;
							bytesUsed += 2;

							CopyToByteArray(ref buf, bufferOffset, (byte)resultSize);
							bufferOffset++; // записали размер значения результата
							bytesUsed++;
						}
						if (varOrArg == "arg") // результат в аргумент
						{
							// Same 7-byte layout as the local branch, with the ARG opcode family.
							CopyToByteArray(ref buf, bufferOffset, ControlCommand.OP);
							bufferOffset++;
							bytesUsed++;

							if (toVarOrArgString.StartsWith("var"))
							{
								toVarOrArgString = toVarOrArgString.Substring(3);
								CopyToByteArray(ref buf, bufferOffset, OpCode.ARGaLOCAL);
								bufferOffset++;
								bytesUsed++;
							}
							else if (toVarOrArgString.StartsWith("arg"))
							{
								toVarOrArgString = toVarOrArgString.Substring(3);
								CopyToByteArray(ref buf, bufferOffset, OpCode.ARGaARG);
								bufferOffset++;
								bytesUsed++;
							}
							else if (int.TryParse(toVarOrArgString, out int toGlobalVarId))
							{
								CopyToByteArray(ref buf, bufferOffset, OpCode.ARGaGLOBAL);
								bufferOffset++;
								bytesUsed++;
							}
							else return -1;

							CopyToByteArray(ref buf, bufferOffset, Convert.ToUInt16(varIdString));
							bufferOffset += 2;
							bytesUsed += 2;

							CopyToByteArray(ref buf, bufferOffset, Convert.ToUInt16(toVarOrArgString));
							bufferOffset += 2;
							bytesUsed += 2;

							CopyToByteArray(ref buf, bufferOffset, (byte)resultSize);
							bufferOffset++; // записали размер значения результата
							bytesUsed++;
						}
						// Case 7 applies no type or signedness checks.
						return 0;
					case 8: // присваиваем указателю
						// Pointer targets always fail.
						return -1;
					default: // Ошибка
						return -1;
				} 

				// Reached only through break from cases 0, 1, 3 and 4. For a store into an Int
				// global, a mismatch between resultSigned and signed is reported with Warning
				// severity. CheckSigned's boolean result decides between 0 and -1.
				if (TypeCheckNeeded)
				{
					if (CheckSigned(resultSigned, signed, line, FilePath, eSeverity))
					{
						return 0;
					}
					else return -1;
				}
				else
				{
					return 0;
				}

			}
			catch
			{
				// Any exception not caught by an inner try, such as a missing dictionary key or a
				// failed conversion in case 7, ends as -1. Bytes written before the exception stay
				// counted in bufferOffset and bytesUsed.
				return -1;
			}
		}
    }
}
