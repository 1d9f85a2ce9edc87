using System;
using System.Linq;
using System.Text.RegularExpressions;


namespace Calbedor.Net.Classes.Compilers
{
    public partial class Compiler
    {
        private int CompileStandartFunctionCall(ref byte[] buf, int bufferOffset, string poland_str, int line = 0, string FilePath = "", Function parentFunction = null)
        {
            int byte_c = 0;
            string variableForReturn = "";

            int q = poland_str.IndexOf("=");
            if (q > 0) //Присваивание возвращённого значения функцией
            {
                variableForReturn = new string(poland_str.Take(q).ToArray()).ToLower();
                poland_str = new string(poland_str.Skip(q + 1).ToArray());
            }

            // стандартные функции
            if (poland_str.StartsWith("Mstd->") || poland_str.StartsWith("mstd->"))
            {
                if (poland_str.EndsWith(")"))
                {
                    Regex newPattern = new Regex(@"[M|m]std->(.+?)\((.*?)\)", RegexOptions.Compiled | RegexOptions.ECMAScript);

                    // ищем совпадение с шаблоном
                    Match newMatch = newPattern.Match(poland_str);

                    // если совпадение найдено
                    if (newMatch.Success)
                    {
                        string standartFunctionName = newMatch.Groups[1].Value;
                        string parameters = newMatch.Groups[2].Value;

#if NET
                        try
                        {
#endif   

                            switch (standartFunctionName)
                            {
                                case "SetBit":
                                    CopyToByteArray(ref buf, bufferOffset, (byte)192);
                                    bufferOffset += 1;
                                    byte_c += 1;
                                    string[] args11 = parameters.ToLower().Split(new char[] { ',' });
                                    if (args11.Length == 2)
                                    {
                                        if (Regex.IsMatch(args11[0], @"^var\d+?$"))
                                        {
                                            try
                                            {
                                                int index = Convert.ToInt32(args11[0].Substring(3));
                                                CopyToByteArray(ref buf, bufferOffset, (byte)0);
                                                bufferOffset += 1;
                                                byte_c += 1;
                                                CopyToByteArray(ref buf, bufferOffset, index);
                                                bufferOffset += 4;
                                                byte_c += 4;
                                            }
                                            catch
                                            {
                                                return -1;
                                            }
                                        }
                                        else if (Regex.IsMatch(args11[0], @"^arg\d+?$"))
                                        {
                                            try
                                            {
                                                int index = Convert.ToInt32(args11[0].Substring(3));
                                                CopyToByteArray(ref buf, bufferOffset, (byte)1);
                                                bufferOffset += 1;
                                                byte_c += 1;
                                                CopyToByteArray(ref buf, bufferOffset, index);
                                                bufferOffset += 4;
                                                byte_c += 4;
                                            }
                                            catch
                                            {
                                                return -1;
                                            }
                                        }
                                        else if (Int32.TryParse(args11[0], out int ind))
                                        {
                                            CopyToByteArray(ref buf, bufferOffset, (byte)2);
                                            bufferOffset += 1;
                                            byte_c += 1;
                                            CopyToByteArray(ref buf, bufferOffset, ind);
                                            bufferOffset += 4;
                                            byte_c += 4;
                                        }
                                        else
                                        {
                                            return -1;
                                        }
                                        if (Regex.IsMatch(args11[1], @"^var\d+?$"))
                                        {
                                            try
                                            {
                                                int index = Convert.ToInt32(args11[1].Substring(3));
                                                CopyToByteArray(ref buf, bufferOffset, (byte)0);
                                                bufferOffset += 1;
                                                byte_c += 1;
                                                CopyToByteArray(ref buf, bufferOffset, index);
                                                bufferOffset += 4;
                                                byte_c += 4;
                                            }
                                            catch
                                            {
                                                return -1;
                                            }
                                        }
                                        else if (Regex.IsMatch(args11[1], @"^arg\d+?$"))
                                        {
                                            try
                                            {
                                                int index = Convert.ToInt32(args11[1].Substring(3));
                                                CopyToByteArray(ref buf, bufferOffset, (byte)1);
                                                bufferOffset += 1;
                                                byte_c += 1;
                                                CopyToByteArray(ref buf, bufferOffset, index);
                                                bufferOffset += 4;
                                                byte_c += 4;
                                            }
                                            catch
                                            {
                                                return -1;
                                            }
                                        }
                                        else if (Int32.TryParse(args11[1], out int ind))
                                        {
                                            CopyToByteArray(ref buf, bufferOffset, (byte)2);
                                            bufferOffset += 1;
                                            byte_c += 1;
                                            CopyToByteArray(ref buf, bufferOffset, ind);
                                            bufferOffset += 4;
                                            byte_c += 4;
                                        }
                                        else
                                        {
                                            return -1;
                                        }
                                    }
                                    else
                                        return -1;
                                    break;
                                case "GetBit":
                                    {
                                        CopyToByteArray(ref buf, bufferOffset, (byte)193);
                                        bufferOffset += 1;
                                        byte_c += 1;
                                        string[] args12 = parameters.ToLower().Split(new char[] { ',' });
                                        if (args12.Length == 1)
                                        {
                                            if (Regex.IsMatch(args12[0], @"^var\d+?$"))
                                            {
                                                try
                                                {
                                                    int index = Convert.ToInt32(args12[0].Substring(3));
                                                    CopyToByteArray(ref buf, bufferOffset, (byte)0);
                                                    bufferOffset += 1;
                                                    byte_c += 1;
                                                    CopyToByteArray(ref buf, bufferOffset, index);
                                                    bufferOffset += 4;
                                                    byte_c += 4;
                                                }
                                                catch
                                                {
                                                    return -1;
                                                }
                                            }
                                            else if (Regex.IsMatch(args12[0], @"^arg\d+?$"))
                                            {
                                                try
                                                {
                                                    int index = Convert.ToInt32(args12[0].Substring(3));
                                                    CopyToByteArray(ref buf, bufferOffset, (byte)1);
                                                    bufferOffset += 1;
                                                    byte_c += 1;
                                                    CopyToByteArray(ref buf, bufferOffset, index);
                                                    bufferOffset += 4;
                                                    byte_c += 4;
                                                }
                                                catch
                                                {
                                                    return -1;
                                                }
                                            }
                                            else if (Int32.TryParse(args12[0], out int ind))
                                            {
                                                CopyToByteArray(ref buf, bufferOffset, (byte)2);
                                                bufferOffset += 1;
                                                byte_c += 1;
                                                CopyToByteArray(ref buf, bufferOffset, ind);
                                                bufferOffset += 4;
                                                byte_c += 4;
                                            }
                                            else
                                            {
                                                return -1;
                                            }

                                            string[] saveAddress = new string[] { variableForReturn.ToLower() };
                                            if (Regex.IsMatch(saveAddress[0].ToLower(), @"^var\d+?$"))
                                            {
                                                try
                                                {
                                                    int index = Convert.ToInt32(saveAddress[0].Substring(3));

                                                    CopyToByteArray(ref buf, bufferOffset, (byte)187);
                                                    bufferOffset += 1;
                                                    byte_c += 1;
                                                    CopyToByteArray(ref buf, bufferOffset, (byte)2);
                                                    bufferOffset += 1;
                                                    byte_c += 1;
                                                    CopyToByteArray(ref buf, bufferOffset, (uint)index);
                                                    bufferOffset += 4;
                                                    byte_c += 4;

                                                    CopyToByteArray(ref buf, bufferOffset, (byte)4);
                                                    bufferOffset += 1;
                                                    byte_c += 1;
                                                }
                                                catch
                                                {
                                                    return -1;
                                                }
                                            }
                                            else if (Regex.IsMatch(saveAddress[0].ToLower(), @"^arg\d+?$"))
                                            {
                                                try
                                                {
                                                    int index = Convert.ToInt32(saveAddress[0].Substring(3));

                                                    CopyToByteArray(ref buf, bufferOffset, (byte)187);
                                                    bufferOffset += 1;
                                                    byte_c += 1;
                                                    CopyToByteArray(ref buf, bufferOffset, (byte)3);
                                                    bufferOffset += 1;
                                                    byte_c += 1;
                                                    CopyToByteArray(ref buf, bufferOffset, (uint)index);
                                                    bufferOffset += 4;
                                                    byte_c += 4;

                                                    CopyToByteArray(ref buf, bufferOffset, (byte)4);
                                                    bufferOffset += 1;
                                                    byte_c += 1;
                                                }
                                                catch
                                                {
                                                    return -1;
                                                }
                                            }
                                            else if (Regex.IsMatch(saveAddress[0], @"^[i|r]\d+?$"))
                                            {
                                                char type_c = saveAddress[0][0];
                                                byte type = 0;
                                                switch (type_c)
                                                {
                                                    case 'i':
                                                        type = 2;
                                                        break;
                                                    case 'r':
                                                        type = 6;
                                                        break;
                                                    default:
                                                        return -1;
                                                }

                                                try
                                                {
                                                    int index = Convert.ToInt32(saveAddress[0].Substring(1));

                                                    CopyToByteArray(ref buf, bufferOffset, (byte)187);
                                                    bufferOffset += 1;
                                                    byte_c += 1;
                                                    CopyToByteArray(ref buf, bufferOffset, (byte)4);
                                                    bufferOffset += 1;
                                                    byte_c += 1;
                                                    CopyToByteArray(ref buf, bufferOffset, type);
                                                    bufferOffset += 1;
                                                    byte_c += 1;
                                                    CopyToByteArray(ref buf, bufferOffset, (ushort)index);
                                                    bufferOffset += 3;
                                                    byte_c += 3;

                                                    CopyToByteArray(ref buf, bufferOffset, (byte)4);
                                                    bufferOffset += 1;
                                                    byte_c += 1;
                                                }
                                                catch
                                                {
                                                    return -1;
                                                }
                                            }
                                            else if (Regex.IsMatch(saveAddress[0].ToLower(), @"^(?:arg|var)(\d+)?\[(\w+?)\]$"))
                                            {
                                                Match match1 = Regex.Match(saveAddress[0].ToLower(), @"^(?:arg|var)(\d+)?\[(\w+?)\]$");
                                                if (match1 != null && match1.Success)
                                                {
                                                    string type_c = saveAddress[0].ToLower().Substring(0, 3);
                                                    string index = match1.Groups[1].Value;
                                                    string offset = match1.Groups[2].Value;
                                                    if (type_c == "var")
                                                    {
                                                        CopyToByteArray(ref buf, bufferOffset, (byte)187);
                                                        bufferOffset += 1;
                                                        byte_c += 1;

                                                        if (offset.StartsWith("var"))
                                                        {
                                                            offset = offset.Substring(3);
                                                            CopyToByteArray(ref buf, bufferOffset, (byte)6);
                                                            bufferOffset += 1;
                                                            byte_c += 1;
                                                        }
                                                        else if (offset.StartsWith("arg"))
                                                        {
                                                            offset = offset.Substring(3);
                                                            CopyToByteArray(ref buf, bufferOffset, (byte)7);
                                                            bufferOffset += 1;
                                                            byte_c += 1;
                                                        }
                                                        else if (int.TryParse(offset, out _))
                                                        {
                                                            CopyToByteArray(ref buf, bufferOffset, (byte)5);
                                                            bufferOffset += 1;
                                                            byte_c += 1;
                                                        }
                                                        else
                                                        {
                                                            return -1;
                                                        }
                                                        CopyToByteArray(ref buf, bufferOffset, Convert.ToUInt16(index));
                                                        bufferOffset += 2;
                                                        byte_c += 2;
                                                        CopyToByteArray(ref buf, bufferOffset, Convert.ToUInt16(offset));
                                                        bufferOffset += 2;
                                                        byte_c += 2;

                                                        CopyToByteArray(ref buf, bufferOffset, (byte)4);
                                                        bufferOffset += 1;
                                                        byte_c += 1;
                                                    }
                                                    else if (type_c == "arg")
                                                    {
                                                        CopyToByteArray(ref buf, bufferOffset, (byte)187);
                                                        bufferOffset += 1;
                                                        byte_c += 1;

                                                        if (offset.StartsWith("var"))
                                                        {
                                                            offset = offset.Substring(3);
                                                            CopyToByteArray(ref buf, bufferOffset, (byte)9);
                                                            bufferOffset += 1;
                                                            byte_c += 1;
                                                        }
                                                        else if (offset.StartsWith("arg"))
                                                        {
                                                            offset = offset.Substring(3);
                                                            CopyToByteArray(ref buf, bufferOffset, (byte)10);
                                                            bufferOffset += 1;
                                                            byte_c += 1;
                                                        }
                                                        else if (int.TryParse(offset, out _))
                                                        {
                                                            CopyToByteArray(ref buf, bufferOffset, (byte)8);
                                                            bufferOffset += 1;
                                                            byte_c += 1;
                                                        }
                                                        else
                                                        {
                                                            return -1;
                                                        }
                                                        CopyToByteArray(ref buf, bufferOffset, Convert.ToUInt16(index));
                                                        bufferOffset += 2;
                                                        byte_c += 2;
                                                        CopyToByteArray(ref buf, bufferOffset, Convert.ToUInt16(offset));
                                                        bufferOffset += 2;
                                                        byte_c += 2;

                                                        CopyToByteArray(ref buf, bufferOffset, (byte)4);
                                                        bufferOffset += 1;
                                                        byte_c += 1;
                                                    }
                                                }
                                                else
                                                    return -1;
                                            }
                                            else
                                                return -1;
                                        }
                                        else
                                            return -1;
                                    }
                                    break;
                                case "WriteToFlash":
                                    {
                                        string[] args13 = parameters.ToLower().Split(new char[] { ',' });
                                        if (args13.Length == 3)
                                        {
                                            string arg2 = "";
                                            string value = "";
                                            value = args13[2];
                                            arg2 = args13[1];

                                            CopyToByteArray(ref buf, bufferOffset, (byte)195);
                                            bufferOffset += 1;
                                            byte_c += 1;
                                            CopyToByteArray(ref buf, bufferOffset, ParsePartTo5Byte(args13[0], parentFunction, false, false), 5);
                                            bufferOffset += 5;
                                            byte_c += 5;

                                            if (Regex.IsMatch(arg2, @"^var\d+?$"))
                                            {
                                                try
                                                {
                                                    int index = Convert.ToInt32(arg2.Substring(3));
                                                    FunctionVariable variable = parentFunction.Variables[index];
                                                    CopyToByteArray(ref buf, bufferOffset, (byte)1);
                                                    bufferOffset += 1;
                                                    byte_c += 1;
                                                    CopyToByteArray(ref buf, bufferOffset, (ushort)(variable.Modifiers.HasFlag(FunctionVarModifiers.Static) ? 1 : 0));
                                                    bufferOffset += 2;
                                                    byte_c += 2;
                                                    CopyToByteArray(ref buf, bufferOffset, (ushort)GetVariableLocalIndex(parentFunction, index));
                                                    bufferOffset += 2;
                                                    byte_c += 2;
                                                }
                                                catch
                                                {
                                                    return -1;
                                                }
                                            }
                                            else if (Regex.IsMatch(arg2, @"^arg\d+?$"))
                                            {
                                                try
                                                {
                                                    int index = Convert.ToInt32(arg2.Substring(3));
                                                    CopyToByteArray(ref buf, bufferOffset, (byte)2);
                                                    bufferOffset += 1;
                                                    byte_c += 1;
                                                    CopyToByteArray(ref buf, bufferOffset, (uint)index);
                                                    bufferOffset += 4;
                                                    byte_c += 4;
                                                }
                                                catch
                                                {
                                                    return -1;
                                                }
                                            }
                                            else if (Regex.IsMatch(arg2, @"^[i|r]\d+?$"))
                                            {
                                                char type_c = arg2[0];
                                                byte type = 0;
                                                int index = 0;
                                                switch (type_c)
                                                {
                                                    case 'i':
                                                        type = 2;
                                                        break;
                                                    case 'r':
                                                        type = 6;
                                                        break;
                                                    default:
                                                        return -1;
                                                }

                                                try
                                                {
                                                    index = Convert.ToInt32(arg2.Substring(1));
                                                    CopyToByteArray(ref buf, bufferOffset, (byte)3);
                                                    bufferOffset += 1;
                                                    byte_c += 1;
                                                    CopyToByteArray(ref buf, bufferOffset, GetGlobalVariableAddress(type, index));
                                                    bufferOffset += 4;
                                                    byte_c += 4;
                                                }
                                                catch
                                                {
                                                    return -1;
                                                }
                                            }
                                            else if (Regex.IsMatch(arg2, @"global->(\w+?)(\d+?)$"))
                                            {
                                                Match match1 = Regex.Match(arg2, @"global->(\w+?)(\d+?)$");
                                                if (match1 != null && match1.Success)
                                                {
                                                    string type_c = match1.Groups[1].Value;
                                                    string index = match1.Groups[2].Value;
                                                    byte type = 0;
                                                    if (typeDictionary.ContainsKey(type_c))
                                                    {
                                                        type = typeDictionary[type_c];
                                                    }
                                                    else
                                                        return -1;

                                                    int index_i = 0;

                                                    if (!int.TryParse(index, out index_i))
                                                        return -1;

                                                    try
                                                    {
                                                        CopyToByteArray(ref buf, bufferOffset, (byte)3);
                                                        bufferOffset += 1;
                                                        byte_c += 1;
                                                        CopyToByteArray(ref buf, bufferOffset, GetGlobalVariableAddress(type, index_i));
                                                        bufferOffset += 4;
                                                        byte_c += 4;
                                                    }
                                                    catch
                                                    {
                                                        return -1;
                                                    }
                                                }
                                                else
                                                    return -1;
                                            }
                                            else
                                                return -1;

                                            CopyToByteArray(ref buf, bufferOffset, ParsePartTo5Byte(value, parentFunction, false, false), 5);
                                            bufferOffset += 5;
                                            byte_c += 5;
                                        }
                                        else
                                        {
                                            CompilerError.AddError(new CompilerError()
                                            {
                                                Location = CompilerError.ErrorLocation.Logic,
                                                Type = CompilerError.ErrorType.SyntaxError,
                                                Severity = CompilerError.ErrorSeverity.Warning,
                                                Line = line,
                                                FilePath = FilePath,
                                                Message = "Неверное число аргументов (ожидалось 3)"
                                            });
                                            return -1;
                                        }
                                    }
                                    break;
                                case "ReadFromFlash":
                                    {
                                        string[] args13 = parameters.ToLower().Split(new char[] { ',' });
                                        if (args13.Length == 3)
                                        {
                                            string arg2 = "";
                                            string value = "";
                                            value = args13[2];
                                            arg2 = args13[1];

                                            CopyToByteArray(ref buf, bufferOffset, (byte)196);
                                            bufferOffset += 1;
                                            byte_c += 1;
                                            CopyToByteArray(ref buf, bufferOffset, ParsePartTo5Byte(args13[0], parentFunction, false, false), 5);
                                            bufferOffset += 5;
                                            byte_c += 5;

                                            CopyToByteArray(ref buf, bufferOffset, ParsePartTo5Byte(arg2, parentFunction, false, false), 5);
                                            bufferOffset += 5;
                                            byte_c += 5;

                                            CopyToByteArray(ref buf, bufferOffset, ParsePartTo5Byte(value, parentFunction, false, false), 5);
                                            bufferOffset += 5;
                                            byte_c += 5;
                                        }
                                        else
                                        {
                                            CompilerError.AddError(new CompilerError()
                                            {
                                                Location = CompilerError.ErrorLocation.Logic,
                                                Type = CompilerError.ErrorType.SyntaxError,
                                                Severity = CompilerError.ErrorSeverity.Warning,
                                                Line = line,
                                                FilePath = FilePath,
                                                Message = "Неверное число аргументов (ожидалось 3)"
                                            });
                                            return -1;
                                        }
                                    }
                                    break;
                                case "CPU__PutToSleep":
                                    {
                                        string[] args13 = parameters.ToLower().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                        if (args13.Length != 0)
                                        {
                                            CompilerError.AddError(new CompilerError()
                                            {
                                                Location = CompilerError.ErrorLocation.Logic,
                                                Type = CompilerError.ErrorType.SyntaxError,
                                                Severity = CompilerError.ErrorSeverity.Warning,
                                                Line = line,
                                                FilePath = FilePath,
                                                Message = "Неверное число аргументов (ожидалось 0)"
                                            });
                                            return -1;
                                        }
                                    }

                                    CopyToByteArray(ref buf, bufferOffset, (byte)194);
                                    bufferOffset += 1;
                                    byte_c += 1;
                                    CopyToByteArray(ref buf, bufferOffset, (byte)0);
                                    bufferOffset += 1;
                                    byte_c += 1;
                                    break;
                                case "CPU__WakeUp":
                                    {
                                        string[] args13 = parameters.ToLower().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                        if (args13.Length != 0)
                                        {
                                            CompilerError.AddError(new CompilerError()
                                            {
                                                Location = CompilerError.ErrorLocation.Logic,
                                                Type = CompilerError.ErrorType.SyntaxError,
                                                Severity = CompilerError.ErrorSeverity.Warning,
                                                Line = line,
                                                FilePath = FilePath,
                                                Message = "Неверное число аргументов (ожидалось 0)"
                                            });
                                            return -1;
                                        }
                                    }

                                    CopyToByteArray(ref buf, bufferOffset, (byte)194);
                                    bufferOffset += 1;
                                    byte_c += 1;
                                    CopyToByteArray(ref buf, bufferOffset, (byte)1);
                                    bufferOffset += 1;
                                    byte_c += 1;
                                    break;
                                case "ln":
                                    {
                                        string[] args13 = parameters.ToLower().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                        if (args13.Length != 1)
                                        {
                                            CompilerError.AddError(new CompilerError()
                                            {
                                                Location = CompilerError.ErrorLocation.Logic,
                                                Type = CompilerError.ErrorType.SyntaxError,
                                                Severity = CompilerError.ErrorSeverity.Warning,
                                                Line = line,
                                                FilePath = FilePath,
                                                Message = "Неверное число аргументов (ожидалось 1)"
                                            });
                                            return -1;
                                        }

                                        CopyToByteArray(ref buf, bufferOffset, (byte)197);
                                        bufferOffset += 1;
                                        byte_c += 1;
                                        CopyToByteArray(ref buf, bufferOffset, (ushort)0);
                                        bufferOffset += 2;
                                        byte_c += 2;
                                        CopyToByteArray(ref buf, bufferOffset, (byte)1);
                                        bufferOffset += 1;
                                        byte_c += 1;
                                        CopyToByteArray(ref buf, bufferOffset, ParsePartTo5Byte(args13[0], parentFunction, false, true), 5);
                                        bufferOffset += 5;
                                        byte_c += 5;
                                        CopyToByteArray(ref buf, bufferOffset, ParsePartTo5Byte(variableForReturn, parentFunction, false, true), 5);
                                        bufferOffset += 5;
                                        byte_c += 5;
                                    }
                                    break;
                                case "pow":
                                    {
                                        string[] args13 = parameters.ToLower().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                        if (args13.Length != 2)
                                        {
                                            CompilerError.AddError(new CompilerError()
                                            {
                                                Location = CompilerError.ErrorLocation.Logic,
                                                Type = CompilerError.ErrorType.SyntaxError,
                                                Severity = CompilerError.ErrorSeverity.Warning,
                                                Line = line,
                                                FilePath = FilePath,
                                                Message = "Неверное число аргументов (ожидалось 2)"
                                            });
                                            return -1;
                                        }

                                        CopyToByteArray(ref buf, bufferOffset, (byte)197);
                                        bufferOffset += 1;
                                        byte_c += 1;
                                        CopyToByteArray(ref buf, bufferOffset, (ushort)1);
                                        bufferOffset += 2;
                                        byte_c += 2;
                                        CopyToByteArray(ref buf, bufferOffset, (byte)2);
                                        bufferOffset += 1;
                                        byte_c += 1;
                                        CopyToByteArray(ref buf, bufferOffset, ParsePartTo5Byte(args13[0], parentFunction, false, true), 5);
                                        bufferOffset += 5;
                                        byte_c += 5;
                                        CopyToByteArray(ref buf, bufferOffset, ParsePartTo5Byte(args13[1], parentFunction, false, true), 5);
                                        bufferOffset += 5;
                                        byte_c += 5;
                                        CopyToByteArray(ref buf, bufferOffset, ParsePartTo5Byte(variableForReturn, parentFunction, false, true), 5);
                                        bufferOffset += 5;
                                        byte_c += 5;
                                    }
                                    break;
                                case "sin":
                                    {
                                        string[] args13 = parameters.ToLower().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                        if (args13.Length != 1)
                                        {
                                            CompilerError.AddError(new CompilerError()
                                            {
                                                Location = CompilerError.ErrorLocation.Logic,
                                                Type = CompilerError.ErrorType.SyntaxError,
                                                Severity = CompilerError.ErrorSeverity.Warning,
                                                Line = line,
                                                FilePath = FilePath,
                                                Message = "Неверное число аргументов (ожидалось 1)"
                                            });
                                            return -1;
                                        }

                                        CopyToByteArray(ref buf, bufferOffset, (byte)197);
                                        bufferOffset += 1;
                                        byte_c += 1;
                                        CopyToByteArray(ref buf, bufferOffset, (ushort)2);
                                        bufferOffset += 2;
                                        byte_c += 2;
                                        CopyToByteArray(ref buf, bufferOffset, (byte)1);
                                        bufferOffset += 1;
                                        byte_c += 1;
                                        CopyToByteArray(ref buf, bufferOffset, ParsePartTo5Byte(args13[0], parentFunction, false, true), 5);
                                        bufferOffset += 5;
                                        byte_c += 5;
                                        CopyToByteArray(ref buf, bufferOffset, ParsePartTo5Byte(variableForReturn, parentFunction, false, true), 5);
                                        bufferOffset += 5;
                                        byte_c += 5;
                                    }
                                    break;
                                case "cos":
                                    {
                                        string[] args13 = parameters.ToLower().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                        if (args13.Length != 1)
                                        {
                                            CompilerError.AddError(new CompilerError()
                                            {
                                                Location = CompilerError.ErrorLocation.Logic,
                                                Type = CompilerError.ErrorType.SyntaxError,
                                                Severity = CompilerError.ErrorSeverity.Warning,
                                                Line = line,
                                                FilePath = FilePath,
                                                Message = "Неверное число аргументов (ожидалось 1)"
                                            });
                                            return -1;
                                        }

                                        CopyToByteArray(ref buf, bufferOffset, (byte)197);
                                        bufferOffset += 1;
                                        byte_c += 1;
                                        CopyToByteArray(ref buf, bufferOffset, (ushort)3);
                                        bufferOffset += 2;
                                        byte_c += 2;
                                        CopyToByteArray(ref buf, bufferOffset, (byte)1);
                                        bufferOffset += 1;
                                        byte_c += 1;
                                        CopyToByteArray(ref buf, bufferOffset, ParsePartTo5Byte(args13[0], parentFunction, false, true), 5);
                                        bufferOffset += 5;
                                        byte_c += 5;
                                        CopyToByteArray(ref buf, bufferOffset, ParsePartTo5Byte(variableForReturn, parentFunction, false, true), 5);
                                        bufferOffset += 5;
                                        byte_c += 5;
                                    }
                                    break;
                                case "tg":
                                case "tan":
                                    {
                                        string[] args13 = parameters.ToLower().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                        if (args13.Length != 1)
                                        {
                                            CompilerError.AddError(new CompilerError()
                                            {
                                                Location = CompilerError.ErrorLocation.Logic,
                                                Type = CompilerError.ErrorType.SyntaxError,
                                                Severity = CompilerError.ErrorSeverity.Warning,
                                                Line = line,
                                                FilePath = FilePath,
                                                Message = "Неверное число аргументов (ожидалось 1)"
                                            });
                                            return -1;
                                        }

                                        CopyToByteArray(ref buf, bufferOffset, (byte)197);
                                        bufferOffset += 1;
                                        byte_c += 1;
                                        CopyToByteArray(ref buf, bufferOffset, (ushort)4);
                                        bufferOffset += 2;
                                        byte_c += 2;
                                        CopyToByteArray(ref buf, bufferOffset, (byte)1);
                                        bufferOffset += 1;
                                        byte_c += 1;
                                        CopyToByteArray(ref buf, bufferOffset, ParsePartTo5Byte(args13[0], parentFunction, false, true), 5);
                                        bufferOffset += 5;
                                        byte_c += 5;
                                        CopyToByteArray(ref buf, bufferOffset, ParsePartTo5Byte(variableForReturn, parentFunction, false, true), 5);
                                        bufferOffset += 5;
                                        byte_c += 5;
                                    }
                                    break;
                                case "abs":
                                    {
                                        string[] args13 = parameters.ToLower().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                        if (args13.Length != 1)
                                        {
                                            CompilerError.AddError(new CompilerError()
                                            {
                                                Location = CompilerError.ErrorLocation.Logic,
                                                Type = CompilerError.ErrorType.SyntaxError,
                                                Severity = CompilerError.ErrorSeverity.Warning,
                                                Line = line,
                                                FilePath = FilePath,
                                                Message = "Неверное число аргументов (ожидалось 1)"
                                            });
                                            return -1;
                                        }

                                        CopyToByteArray(ref buf, bufferOffset, (byte)197);
                                        bufferOffset += 1;
                                        byte_c += 1;
                                        CopyToByteArray(ref buf, bufferOffset, (ushort)5);
                                        bufferOffset += 2;
                                        byte_c += 2;
                                        CopyToByteArray(ref buf, bufferOffset, (byte)1);
                                        bufferOffset += 1;
                                        byte_c += 1;
                                        CopyToByteArray(ref buf, bufferOffset, ParsePartTo5Byte(args13[0], parentFunction, false, true), 5);
                                        bufferOffset += 5;
                                        byte_c += 5;
                                        CopyToByteArray(ref buf, bufferOffset, ParsePartTo5Byte(variableForReturn, parentFunction, false, true), 5);
                                        bufferOffset += 5;
                                        byte_c += 5;
                                    }
                                    break;
                                case "sqrt":
                                    {
                                        string[] args13 = parameters.ToLower().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                        if (args13.Length != 1)
                                        {
                                            CompilerError.AddError(new CompilerError()
                                            {
                                                Location = CompilerError.ErrorLocation.Logic,
                                                Type = CompilerError.ErrorType.SyntaxError,
                                                Severity = CompilerError.ErrorSeverity.Warning,
                                                Line = line,
                                                FilePath = FilePath,
                                                Message = "Неверное число аргументов (ожидалось 1)"
                                            });
                                            return -1;
                                        }

                                        CopyToByteArray(ref buf, bufferOffset, (byte)197);
                                        bufferOffset += 1;
                                        byte_c += 1;
                                        CopyToByteArray(ref buf, bufferOffset, (ushort)6);
                                        bufferOffset += 2;
                                        byte_c += 2;
                                        CopyToByteArray(ref buf, bufferOffset, (byte)1);
                                        bufferOffset += 1;
                                        byte_c += 1;
                                        CopyToByteArray(ref buf, bufferOffset, ParsePartTo5Byte(args13[0], parentFunction, false, true), 5);
                                        bufferOffset += 5;
                                        byte_c += 5;
                                        CopyToByteArray(ref buf, bufferOffset, ParsePartTo5Byte(variableForReturn, parentFunction, false, true), 5);
                                        bufferOffset += 5;
                                        byte_c += 5;
                                    }
                                    break;
                                case "GetDoserMassNet":
                                    {
                                        string[] args13 = parameters.ToLower().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                        if (args13.Length != 1)
                                        {
                                            CompilerError.AddError(new CompilerError()
                                            {
                                                Location = CompilerError.ErrorLocation.Logic,
                                                Type = CompilerError.ErrorType.SyntaxError,
                                                Severity = CompilerError.ErrorSeverity.Warning,
                                                Line = line,
                                                FilePath = FilePath,
                                                Message = "Неверное число аргументов (ожидалось 1)"
                                            });
                                            return -1;
                                        }

                                        CopyToByteArray(ref buf, bufferOffset, (byte)198);
                                        bufferOffset += 1;
                                        byte_c += 1;
                                        CopyToByteArray(ref buf, bufferOffset, (ushort)0);
                                        bufferOffset += 1;
                                        byte_c += 1;

                                        CopyToByteArray(ref buf, bufferOffset, ParsePartTo5Byte(args13[0], parentFunction, false, false), 5);
                                        bufferOffset += 5;
                                        byte_c += 5;
                                        CopyToByteArray(ref buf, bufferOffset, ParsePartTo5Byte(variableForReturn, parentFunction, false, false), 5);
                                        bufferOffset += 5;
                                        byte_c += 5;
                                    }
                                    break;
                                case "GetDoserMassBrut":
                                    {
                                        string[] args13 = parameters.ToLower().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                        if (args13.Length != 1)
                                        {
                                            CompilerError.AddError(new CompilerError()
                                            {
                                                Location = CompilerError.ErrorLocation.Logic,
                                                Type = CompilerError.ErrorType.SyntaxError,
                                                Severity = CompilerError.ErrorSeverity.Warning,
                                                Line = line,
                                                FilePath = FilePath,
                                                Message = "Неверное число аргументов (ожидалось 1)"
                                            });
                                            return -1;
                                        }

                                        CopyToByteArray(ref buf, bufferOffset, (byte)198);
                                        bufferOffset += 1;
                                        byte_c += 1;
                                        CopyToByteArray(ref buf, bufferOffset, (ushort)1);
                                        bufferOffset += 1;
                                        byte_c += 1;

                                        CopyToByteArray(ref buf, bufferOffset, ParsePartTo5Byte(args13[0], parentFunction, false, false), 5);
                                        bufferOffset += 5;
                                        byte_c += 5;
                                        CopyToByteArray(ref buf, bufferOffset, ParsePartTo5Byte(variableForReturn, parentFunction, false, false), 5);
                                        bufferOffset += 5;
                                        byte_c += 5;
                                    }
                                    break;
                                case "SetDoserActualMass":
                                    {
                                        string[] args13 = parameters.ToLower().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                        if (args13.Length != 2)
                                        {
                                            CompilerError.AddError(new CompilerError()
                                            {
                                                Location = CompilerError.ErrorLocation.Logic,
                                                Type = CompilerError.ErrorType.SyntaxError,
                                                Severity = CompilerError.ErrorSeverity.Warning,
                                                Line = line,
                                                FilePath = FilePath,
                                                Message = "Неверное число аргументов (ожидалось 2)"
                                            });
                                            return -1;
                                        }

                                        CopyToByteArray(ref buf, bufferOffset, (byte)199);
                                        bufferOffset += 1;
                                        byte_c += 1;

                                        CopyToByteArray(ref buf, bufferOffset, ParsePartTo5Byte(args13[0], parentFunction, false, false), 5);
                                        bufferOffset += 5;
                                        byte_c += 5;
                                        CopyToByteArray(ref buf, bufferOffset, ParsePartTo5Byte(args13[1], parentFunction, false, false), 5);
                                        bufferOffset += 5;
                                        byte_c += 5;
                                    }
                                    break;
                                case "GetConnectionState":
                                    {
                                        string[] args13 = parameters.ToLower().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                        if (args13.Length != 0)
                                        {
                                            CompilerError.AddError(new CompilerError()
                                            {
                                                Location = CompilerError.ErrorLocation.Logic,
                                                Type = CompilerError.ErrorType.SyntaxError,
                                                Severity = CompilerError.ErrorSeverity.Warning,
                                                Line = line,
                                                FilePath = FilePath,
                                                Message = "Неверное число аргументов (ожидалось 0)"
                                            });
                                            return -1;
                                        }
                                    }

                                    CopyToByteArray(ref buf, bufferOffset, (byte)200);
                                    bufferOffset += 1;
                                    byte_c += 1;
                                    CopyToByteArray(ref buf, bufferOffset, (ushort)0);
                                    bufferOffset += 2;
                                    byte_c += 2;

                                    CopyToByteArray(ref buf, bufferOffset, (byte)0);
                                    bufferOffset += 1;
                                    byte_c += 1;

                                    CopyToByteArray(ref buf, bufferOffset, ParsePartTo5Byte(variableForReturn, parentFunction, false, false), 5);
                                    bufferOffset += 5;
                                    byte_c += 5;
                                    break;
                                case "Reset":
                                    {
                                        string[] args13 = parameters.ToLower().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                        if (args13.Length != 0)
                                        {
                                            CompilerError.AddError(new CompilerError()
                                            {
                                                Location = CompilerError.ErrorLocation.Logic,
                                                Type = CompilerError.ErrorType.SyntaxError,
                                                Severity = CompilerError.ErrorSeverity.Warning,
                                                Line = line,
                                                FilePath = FilePath,
                                                Message = "Неверное число аргументов (ожидалось 0)"
                                            });
                                            return -1;
                                        }
                                    }

                                    CopyToByteArray(ref buf, bufferOffset, (byte)200);
                                    bufferOffset += 1;
                                    byte_c += 1;
                                    CopyToByteArray(ref buf, bufferOffset, (ushort)1);
                                    bufferOffset += 2;
                                    byte_c += 2;

                                    CopyToByteArray(ref buf, bufferOffset, (byte)0);
                                    bufferOffset += 1;
                                    byte_c += 1;

                                    CopyToByteArray(ref buf, bufferOffset, ParsePartTo5Byte(variableForReturn, parentFunction, false, false), 5);
                                    bufferOffset += 5;
                                    byte_c += 5;
                                    break;
                                default:
                                    return -1;
                            }
#if NET
                        }
                        catch (Exception ex)
                        {
                            if (ex.Message == "constrain type mismatch")
                            {
                                CompilerError.AddError(new CompilerError()
                                {
                                    Location = CompilerError.ErrorLocation.Logic,
                                    Type = CompilerError.ErrorType.SyntaxError,
                                    Severity = CompilerError.ErrorSeverity.Warning,
                                    Line = line,
                                    FilePath = FilePath,
                                    Message = "Для вызова функции " + standartFunctionName + " все элементы должны быть типа float (аргументы и результат)"
                                });
                                return -1;
                            }
                        }
#endif
                    }
                    return byte_c;
                }
            }
            return -1;
        }
    }
}
