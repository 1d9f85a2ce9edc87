/*
 * Builds a sectioned upload image of a compiled program in UploadBuffer for an ETXX controller,
 * and converts code lines and timer table cells between numeric and symbolic form. Upload_V2 picks
 * the header size and buffer capacity from the revision and starts UploadBufferOffset past the
 * header. It then appends each section between an OpenSection and a CloseSection call, advancing
 * the shared UploadBufferOffset after every write. Several sections refer to each other through
 * running offsets: function code offsets, event structure pointers and variable indices. Their
 * order, and the order of _Functions, must therefore match across sections. The header, with sizes
 * and a CRC16 of the body, is written last over the reserved bytes, while StaticConvertNumAndChars
 * resets the rule set, collects rules from the code lines and rewrites the other lines and timer
 * register cells.
 */
using Aga.Controls.Tree;
using Calbedor.Net.Classes.Utils;
using OfficeOpenXml;
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using static Calbedor.Net.Classes.Compilers.CompilerError;

namespace Calbedor.Net.Classes.Compilers
{
    public partial class Compiler
    {
        /// <summary>
        /// Returns 0 on success and 5 when a timer or counter cell is out of range or cannot be
        /// converted. It returns 11 when the controller is not ETXX or the image exceeds the
        /// revision's limits, and 12 when the part after the program exceeds the env-var limit
        /// (V3/V4 only). Revision selects one of three layouts: below 83, 83 to 87, and 88 or
        /// above. The default of 80 gives the 8-byte header layout.
        /// </summary>
        public int Upload_V2(Controllers ControllerKey, int Revision = 80)
        {
            
            // Set from the work-mode selector near the end and written as two bytes in section
            // 123.
            UInt16 debug_mode;
            // Program size without the header. It is fixed once after section 104 and later used
            // to split the body into the program part and the env-var part recorded in the header.
            Int32 result = 0;

            // Sets the header length and buffer capacity per revision. The offset starts past the
            // header, so sections are written after the space reserved for it. The same 83 and 88
            // boundaries are repeated in the size checks and header code below, so they must
            // change together.
            if (Revision < 83)
            {
                UploadBufferOffset = 8;//перед данными 8 байт заголовка
                UploadBuffer = new byte[CALBEDOR_MAX_SIZE_V2 + ENVAR_MAX_SIZE];
            }
            else if (Revision < 88)
            {
                UploadBufferOffset = 10;//перед данными 10 байт заголовка
                UploadBuffer = new byte[CALBEDOR_MAX_SIZE_V3 + ENVAR_MAX_SIZE_V3];
            }
            else
            {
                UploadBufferOffset = 12;//перед данными 12 байт заголовка
                UploadBuffer = new byte[CALBEDOR_MAX_SIZE_V4 + ENVAR_MAX_SIZE_V4];
            }
            


            // Called with 1 before building and with 0 only on the success path at the end; every
            // early return leaves without the second call.
            update_tables(1);

            // Only the ETXX controller is handled; any other key skips all sections and returns
            // 11.
            if (ControllerKey == Controllers.ETXX)// если DEVICE_ID выбран Calbedor-ETXX
            {
                #region секция формирования буфера выгрузки
                OpenSection(100);//добавление заголовка секции

                #region статические переменные программы в файл выгрузки
                //статические переменные программы в файл выгрузки

                UInt16 mas_size;
                // This revision boundary is 78, not one of the 83/88 header boundaries. Up to 78
                // the mas/iC pair is written; later revisions write mas32/iC32.
                if (Revision <= 78)
                {
                    mas_size = iC;

                    // The advance is rounded up to an even count while only iC is passed as the
                    // copy length. For example, iC = 7 copies 7 bytes and moves the offset 8.
                    if (mas_size % 2 != 0)
                        mas_size++;

                    CopyToByteArray(ref UploadBuffer, UploadBufferOffset, mas, iC);
                    UploadBufferOffset += mas_size;
                }
                else
                {
                    mas_size = iC32;

                    if (mas_size % 2 != 0)
                        mas_size++;

                    CopyToByteArray(ref UploadBuffer, UploadBufferOffset, mas32, iC32);
                    UploadBufferOffset += mas_size;
                }
                #endregion

                CloseSection();//закрытие текущей секции

                OpenSection(101);
                #region программа выгрузки
                //программа выгрузки

                foreach (Function function in _Functions)
                {
                    // Concatenates each function's code in _Functions order; functions with null
                    // Data add nothing. Section 120 recomputes the same running sum as each
                    // function's code offset, so both loops must walk _Functions in the same
                    // order.
                    if (function.Data != null)
                    {
                        CopyToByteArray(ref UploadBuffer, UploadBufferOffset, function.Data, function.Data.Length);
                        UploadBufferOffset += function.Data.Length;
                    }
                }

                // Keeps the next section on an even offset, e.g. 1003 becomes 1004.
                if (UploadBufferOffset % 2 != 0)
                    UploadBufferOffset++;
                #endregion
                CloseSection();//закрытие текущей секции

                // Sections 102 to 104 are always opened and closed, so they are present even when
                // their table has no rows.
                OpenSection(102);
                #region таблица таймеров
                //таблица таймеров

                if (TimersTable.Rows.Count > 0)
                {
                    // Each timer row becomes three UInt16 values. Columns 0 and 1 must lie in
                    // 0..NUM_OF_REGISTERS-1, and column 2 must be at most 65535. A value failing
                    // the range test, or one Convert.ToInt32 cannot convert (such as DBNull),
                    // lands in the catch. The catch records one compiler error and aborts the
                    // whole upload with 5; bytes already written stay in the buffer.
                    for (int r = 0; r < TimersTable.Rows.Count; r++)
                    {
                        for (int c = 0; c < 3; c++)
                        {
                            try
                            {
                                int val = Convert.ToInt32(TimersTable.Rows[r][c]);
                                if (c != 2)
                                {
                                    if (val < 0 || val >= NUM_OF_REGISTERS)
                                        throw new Exception("range!");
                                }

                                if (c == 2)
                                {
                                    if (val > UInt16.MaxValue)
                                        throw new Exception("range!");
                                }

                                CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (UInt16)val);
                                UploadBufferOffset += 2;
                            }
                            catch
                            {
                                string err = "";
                                // The message is chosen by column: column 2 is the setpoint, the
                                // others are register numbers.
                                if (c == 2)
                                {
                                    err = "Уставка таймера вне диапазона 0-65535!  Таймер №";
                                }
                                else
                                {
                                    err = "Значение регистра вне диапазона 0-8191!  Таймер №";
                                }
                                CompilerError.AddError(
                                    new CompilerError()
                                    {
                                        Location = ErrorLocation.Logic,
                                        Type = ErrorType.CompilerError,
                                        Severity = ErrorSeverity.Error,
                                        Line = -1,
                                        Message = err
                                    });

                                return 5;
                            };
                        }

                    }
                }
                #endregion
                CloseSection();//закрытие текущей секции

                OpenSection(103);
                #region таблица 2-ая таймеров
                //таблица таймеров, мс
                if (TimersMsTable.Rows.Count > 0)
                {
                    // Same three-column layout, checks and error path as the timer table above,
                    // applied to the millisecond timer table.
                    for (int r = 0; r < TimersMsTable.Rows.Count; r++)
                    {
                        for (int c = 0; c < 3; c++)
                        {
                            try
                            {
                                int val = Convert.ToInt32(TimersMsTable.Rows[r][c]);
                                if (c != 2)
                                {
                                    if (val < 0 || val >= NUM_OF_REGISTERS)
                                    {
                                        throw new Exception("range!");
                                    }
                                }

                                if (c == 2)
                                {
                                    if (val > UInt16.MaxValue)
                                    {
                                        throw new Exception("range!");
                                    }
                                }

                                CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (UInt16)val);
                                UploadBufferOffset += 2;
                            }
                            catch
                            {
                                string err = "";
                                if (c == 2)
                                {
                                    err = "Уставка таймера  мс вне диапазона 0-65535!  Таймер, мс №";
                                }
                                else
                                {
                                    err = "Значение регистра вне диапазона 0-8191!  Таймер, мс №";
                                }
                                
                                CompilerError.AddError(
                                    new CompilerError()
                                    {
                                        Location = ErrorLocation.Logic,
                                        Type = ErrorType.CompilerError,
                                        Severity = ErrorSeverity.Error,
                                        Line = -1,
                                        Message = err
                                    });
                                return 5;
                            };
                        }
                    }
                }
                #endregion
                CloseSection();//закрытие текущей секции

                OpenSection(104);
                #region таблица счетчиков
                //таблица счетчиков
                if (CountersTable.Rows.Count > 0)
                {
                    for (int r = 0; r < CountersTable.Rows.Count; r++)
                    {
                        // Counter rows have four columns. Columns 0 to 2 are register numbers
                        // checked against NUM_OF_REGISTERS, and column 3 is the setpoint limited
                        // to 65535.
                        for (int c = 0; c < 4; c++)
                        {
                            try
                            {
                                int val = Convert.ToInt32(CountersTable.Rows[r][c]);
                                if (c != 3)
                                {
                                    if (val < 0 || val >= NUM_OF_REGISTERS)
                                        throw new Exception("range!");
                                }

                                if (c == 3)
                                {
                                    if (val > UInt16.MaxValue)
                                        throw new Exception("range!");
                                }

                                CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (UInt16)val);
                                UploadBufferOffset += 2;
                            }
                            catch
                            {
                                string err = "";
                                if (c == 3)
                                {
                                    err = "Уставка Счетчика вне диапазона 0-65535!  Счетик №";
                                }
                                else
                                {
                                    err = "Значение регистра вне диапазона 0-8191!  Счетчик №";
                                }
                                
                                CompilerError.AddError(
                                                    new CompilerError()
                                                    {
                                                        Location = ErrorLocation.Logic,
                                                        Type = ErrorType.CompilerError,
                                                        Severity = ErrorSeverity.Error,
                                                        Line = -1,
                                                        Message = err
                                                    }
                                                );
                                return 5;
                            };
                        }

                    }
                }
                #endregion
                CloseSection();//закрытие текущей секции

                // The program size is measured here, after section 104. Sections 100 to 104 form
                // the counted program, and everything written afterwards counts as the env-var
                // part in the header. For example, with the 12-byte header and offset 5012, result
                // is 5000.
                if (Revision < 83)
                {
                    result = (UInt16)(UploadBufferOffset - 8);//размер без 8 байт заголовка
                    if (result > CALBEDOR_MAX_SIZE_V2)
                    {
                        return 11;//выход если пользовательская программа выгрузки не помещается в буфер
                    }
                }
                else if (Revision < 88)
                {
                    result = UploadBufferOffset - 10;//размер без 10 байт заголовка
                    if (result > CALBEDOR_MAX_SIZE_V3 )
                    {
                        return 11;//выход если пользовательская программа выгрузки не помещается в буфер
                    }
                }
                else
                {
                    result = UploadBufferOffset - 12;//размер без 12 байт заголовка
                    if (result > CALBEDOR_MAX_SIZE_V4)
                    {
                        return 11;//выход если пользовательская программа выгрузки не помещается в буфер
                    }
                }

                #region начало секции расширенной памяти для командной строки
                // Captures the offset before section 126 opens. Event structure pointers below are
                // measured from this point, so they include whatever OpenSection(126) writes plus
                // the ConstantsMemory bytes.
                int code_lenght = UploadBufferOffset;//размер кода
                OpenSection(126);//секция комментариев
                                 //Ext Memory - начало
                foreach (byte v in ConstantsMemory)
                {
                    // Writes one byte per constant with no padding, so the event structures may
                    // start at an odd offset.
                    CopyToByteArray(ref UploadBuffer, UploadBufferOffset, v);
                    UploadBufferOffset++;
                }
                #endregion

                #region запись событий
                // Events are looked up by Key from 0 to EventCount-1. A missing key gets a new
                // empty LogicEvent added to the project and is skipped here, so no structures are
                // written for it and this loop sets no pointer for it.
                for (int i = 0; i < Program.MainForm.ProjectHandler.EventCount; i++)
                {
                    var ev = Program.MainForm.ProjectHandler.LogicEvents.FirstOrDefault(x => x.Key == i);
                    if (ev == null)
                    {
                        ev = new LogicEvent() { Key = i };
                        Program.MainForm.ProjectHandler.LogicEvents.Add(ev);
                        continue;
                    }

                    // The pointer is 0x30000 plus the distance from code_lenght; e.g. code_lenght
                    // 1000 and offset 1200 give 0x300C8. The value is stored on the event and only
                    // written out in section 127, so this loop must run before that one.
                    ev.FunctionStructPointer = (uint)(0x30000 + (UploadBufferOffset - code_lenght));
                    foreach (FunctionEventStruct f in ev.FunctionsStructs)
                    {
                        // Each function structure is four UInt16 values, 8 bytes, so an event with
                        // N structures occupies 8*N bytes starting at its pointer.
                        CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (ushort)f.StaticOffset);
                        UploadBufferOffset += 2;

                        CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (ushort)f.ArgsOffset);
                        UploadBufferOffset += 2;

                        CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (ushort)f.IdentifierOffset);
                        UploadBufferOffset += 2;

                        CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (ushort)f.Function.FunctionIndex);
                        UploadBufferOffset += 2;
                    }
                }
                #endregion

                CloseSection();//закрытие текущей секции

                OpenSection(125);//секция комментариев
                #region запись адресов аргументов функций, которые вызывают
                // Writes every argument address of every collection in CallingArguments, 4 bytes
                // each, with no count in front.
                foreach (var colleciton in CallingArguments)
                {
                    foreach (var arg in colleciton.Arguments)
                    {
                        CopyToByteArray(ref UploadBuffer, UploadBufferOffset, arg.Address);
                        UploadBufferOffset += 4;
                    }
                }
                #endregion
                //Ext Memory - конец
                CloseSection();//закрытие текущей секции

                // Writes one 12-byte record per event key 0..EventCount-1: the key, its structure
                // count, the pointer set in section 126 and AdditionalInformation. Keys still
                // missing are added to LogicEvents here as well.
                OpenSection(127);//секция комментариев
                //Ext Memory - начало
                #region запись выделенных адресов для запоминания результата в событии
                for (int i = 0; i < Program.MainForm.ProjectHandler.EventCount; i++)
                {
                    var ev = Program.MainForm.ProjectHandler.LogicEvents.FirstOrDefault(x => x.Key == i);
                    if (ev == null)
                    {
                        ev = new LogicEvent() { Key = i };
                        Program.MainForm.ProjectHandler.LogicEvents.Add(ev);
                    }

                    CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (ushort)i);//номер события на выполнение
                    UploadBufferOffset += 2;

                    CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (ushort)ev.FunctionsStructs.Count);//колличество структур функций
                    UploadBufferOffset += 2;

                    CopyToByteArray(ref UploadBuffer, UploadBufferOffset, ev.FunctionStructPointer);
                    UploadBufferOffset += 4;

                    CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (uint)ev.AdditionalInformation);
                    UploadBufferOffset += 4;
                }
                #endregion

                CloseSection();//закрытие текущей секции
                #endregion

                #region выгрузка для протоколов 81 и 04

                // When Modbus is enabled in settings, the module table goes into section 118 from
                // mas_modules_ex; otherwise it goes into section 105 from mas_modules. Only one of
                // the two appears in an image, and its byte count is twice the element count.
                if (SettingsReader.Settings.Unisend_Modbus_EN == true)//используем протокол модбас
                {
                    OpenSection(118);
                    mas_size = (UInt16)(mas_modules_ex.Length * 2);
                    CopyToByteArray(ref UploadBuffer, UploadBufferOffset, mas_modules_ex, mas_size);
                    UploadBufferOffset += mas_size;
                    CloseSection();//закрытие текущей секции
                }
                else
                {
                    OpenSection(105);
                    mas_size = (UInt16)(mas_modules.Length * 2);
                    CopyToByteArray(ref UploadBuffer, UploadBufferOffset, mas_modules, mas_size);
                    UploadBufferOffset += mas_size;
                    CloseSection();//закрытие текущей секции
                }


                // The doser table is written unconditionally, again as twice its element count in
                // bytes.
                OpenSection(106);
                mas_size = (UInt16)(mas_dosers.Length * 2);
                CopyToByteArray(ref UploadBuffer, UploadBufferOffset, mas_dosers, mas_size);
                UploadBufferOffset += mas_size;
                CloseSection();//закрытие текущей секции              


                // Section 121 starts with 21 UInt16 values (42 bytes): ten RAM type counts, ten
                // FRAM type counts and FRAM_Size. The packed memory table follows them.
                OpenSection(121);
                CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (ushort)Program.MainForm.ProjectHandler.RAMCharCount);
                UploadBufferOffset += 2;

                CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (ushort)Program.MainForm.ProjectHandler.RAMUCharCount);
                UploadBufferOffset += 2;

                CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (ushort)Program.MainForm.ProjectHandler.RAMShortCount);
                UploadBufferOffset += 2;

                CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (ushort)Program.MainForm.ProjectHandler.RAMUShortCount);
                UploadBufferOffset += 2;

                CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (ushort)Program.MainForm.ProjectHandler.RAMIntCount);
                UploadBufferOffset += 2;

                CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (ushort)Program.MainForm.ProjectHandler.RAMUIntCount);
                UploadBufferOffset += 2;

                CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (ushort)Program.MainForm.ProjectHandler.RAMLongCount);
                UploadBufferOffset += 2;

                CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (ushort)Program.MainForm.ProjectHandler.RAMULongCount);
                UploadBufferOffset += 2;

                CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (ushort)Program.MainForm.ProjectHandler.RAMFloatCount);
                UploadBufferOffset += 2;

                CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (ushort)Program.MainForm.ProjectHandler.RAMDoubleCount);
                UploadBufferOffset += 2;

                CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (ushort)Program.MainForm.ProjectHandler.FRAMCharCount);
                UploadBufferOffset += 2;

                CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (ushort)Program.MainForm.ProjectHandler.FRAMUCharCount);
                UploadBufferOffset += 2;

                CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (ushort)Program.MainForm.ProjectHandler.FRAMShortCount);
                UploadBufferOffset += 2;

                CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (ushort)Program.MainForm.ProjectHandler.FRAMUShortCount);
                UploadBufferOffset += 2;

                CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (ushort)Program.MainForm.ProjectHandler.FRAMIntCount);
                UploadBufferOffset += 2;

                CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (ushort)Program.MainForm.ProjectHandler.FRAMUIntCount);
                UploadBufferOffset += 2;

                CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (ushort)Program.MainForm.ProjectHandler.FRAMLongCount);
                UploadBufferOffset += 2;

                CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (ushort)Program.MainForm.ProjectHandler.FRAMULongCount);
                UploadBufferOffset += 2;

                CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (ushort)Program.MainForm.ProjectHandler.FRAMFloatCount);
                UploadBufferOffset += 2;

                CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (ushort)Program.MainForm.ProjectHandler.FRAMDoubleCount);
                UploadBufferOffset += 2;

                CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (ushort)Program.MainForm.ProjectHandler.FRAM_Size);
                UploadBufferOffset += 2;

                // mas_memory_ex is filled by the properties window on every upload before being
                // copied, with a byte length of twice its element count.
                Parent_Form.browser.propertiesWindow.pack_memory_table_for_upload(out mas_memory_ex);

                mas_size = (UInt16)(mas_memory_ex.Length * 2);
                CopyToByteArray(ref UploadBuffer, UploadBufferOffset, mas_memory_ex, mas_size);
                UploadBufferOffset += mas_size;
                CloseSection();//закрытие текущей секции 

                #region Аргументы функций
                OpenSection(120);
                // Three running offsets are kept. staticFunctionOffset follows the code
                // concatenation of section 101, and dynamicFunctionOffset accumulates static
                // variable storage. variableOffset is the index of each function's first record in
                // section 122.
                uint staticFunctionOffset = 0;
                ushort dynamicFunctionOffset = 0;
                ushort variableOffset = 0;
                // Section 120 begins with the function count, followed by one record per function
                // in _Functions order.
                CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (ushort)_Functions.Count);
                UploadBufferOffset += 2;

                // Each record holds the index, IsBlock as 0/1, tree occurrences, RefCount, code
                // offset, variable and argument counts, non-static and static counts and sizes,
                // static storage offset and first variable index. All are UInt16 except the code
                // offset from revision 83 on.
                for (int i = 0; i < _Functions.Count; i++)
                {
                    var f = _Functions[i];

                    CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (ushort)i);
                    UploadBufferOffset += 2;

                    CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (ushort)(f.IsBlock ? 1 : 0));
                    UploadBufferOffset += 2;

                    // Counts the entries of _FunctionsTree equal to f; the same count multiplies a
                    // block's static storage below.
                    CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (ushort)_FunctionsTree.Count(x => x == f));
                    UploadBufferOffset += 2;

                    CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (ushort)f.RefCount);
                    UploadBufferOffset += 2;

                    // Before revision 83 the code offset is written as 16 bits and later as 32
                    // bits, so records are 2 bytes longer from 83 on. For example, Data lengths
                    // 10, null and 6 give offsets 0, 10 and 10.
                    if (Revision < 83)
                    {
                        var StaticFunctionOffset_16 = (ushort)staticFunctionOffset;
                        CopyToByteArray(ref UploadBuffer, UploadBufferOffset, StaticFunctionOffset_16);
                        UploadBufferOffset += 2;
                        staticFunctionOffset += (uint)(f.Data?.Length ?? 0);
                    }
                    else
                    {
                        CopyToByteArray(ref UploadBuffer, UploadBufferOffset, staticFunctionOffset);
                        UploadBufferOffset += 4;
                        staticFunctionOffset += (uint)(f.Data?.Length ?? 0);
                    }

                    CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (ushort)f.Variables.Count);
                    UploadBufferOffset += 2;

                    CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (ushort)f.Arguments.Count);
                    UploadBufferOffset += 2;

                    // Splits the variables by the Static modifier into counts and byte sizes.
                    int varCount = 0;
                    int staticVarCount = 0;
                    int varSize = 0;
                    int staticVarSize = 0;
                    foreach (var v in f.Variables)
                    {
                        if (v.Modifiers.HasFlag(FunctionVarModifiers.Static))
                        {
                            staticVarCount++;
                            staticVarSize += v.Size;
                        }
                        else
                        {
                            varCount++;
                            varSize += v.Size;
                        }
                    }

                    CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (ushort)varCount);
                    UploadBufferOffset += 2;

                    CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (ushort)staticVarCount);
                    UploadBufferOffset += 2;

                    CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (ushort)varSize);
                    UploadBufferOffset += 2;

                    CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (ushort)staticVarSize);
                    UploadBufferOffset += 2;

                    // Writes this function's start in the static storage area before adding its
                    // share. A block reserves its static size once per tree occurrence (4 bytes
                    // used 3 times adds 12); other functions add it once.
                    CopyToByteArray(ref UploadBuffer, UploadBufferOffset, dynamicFunctionOffset);
                    UploadBufferOffset += 2;
                    if (f.IsBlock)
                    {
                        dynamicFunctionOffset += (ushort)(staticVarSize * _FunctionsTree.Count(x => x == f));
                    }
                    else
                    {
                        dynamicFunctionOffset += (ushort)staticVarSize;
                    }

                    // variableOffset is the running variable count; e.g. functions with 2 and 3
                    // variables get 0 and 2, matching the flat record order in section 122.
                    CopyToByteArray(ref UploadBuffer, UploadBufferOffset, variableOffset);
                    UploadBufferOffset += 2;
                    variableOffset += (ushort)f.Variables.Count;
                }
                CloseSection();
                #endregion

                #region переменные функций
                OpenSection(122);
                // The total of all functions' variables is written once. The records that follow
                // list the same variables in _Functions order with no per-function separator.
                ushort fVariableCount = (ushort)_Functions.Sum(x => x.Variables.Count);

                CopyToByteArray(ref UploadBuffer, UploadBufferOffset, fVariableCount);
                UploadBufferOffset += 2;

                for (int i = 0; i < _Functions.Count; i++)
                {
                    // Indices and byte offsets restart at 0 for each function, kept separately for
                    // static and non-static variables.
                    short varCounter = 0;
                    short staticVarCounter = 0;
                    short varOffset = 0;
                    short staticVarOffset = 0;

                    Function f = _Functions[i];
                    for (int ii = 0; ii < f.Variables.Count; ii++)
                    {
                        var v = f.Variables[ii];

                        // Each record is 12 bytes: type and size as single bytes, index as UInt16,
                        // then four Int16 slots. The slots are non-static index, static index,
                        // non-static offset and static offset, with -1 in the two that do not
                        // apply. Example: A non-static size 2, B static size 4 and C non-static
                        // size 4 give A 0,-1,0,-1; B -1,0,-1,0; and C 1,-1,2,-1.
                        CopyToByteArray(ref UploadBuffer, UploadBufferOffset, v.GetLGCVariableType());
                        UploadBufferOffset++;

                        CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (byte)v.Size);
                        UploadBufferOffset++;

                        CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (ushort)v.Index);
                        UploadBufferOffset += 2;

                        if (v.Modifiers.HasFlag(FunctionVarModifiers.Static))
                        {
                            CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (short)-1);
                            UploadBufferOffset += 2;

                            CopyToByteArray(ref UploadBuffer, UploadBufferOffset, staticVarCounter);
                            UploadBufferOffset += 2;
                            staticVarCounter += 1;

                            CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (short)-1);
                            UploadBufferOffset += 2;

                            CopyToByteArray(ref UploadBuffer, UploadBufferOffset, staticVarOffset);
                            UploadBufferOffset += 2;
                            staticVarOffset += (short)v.Size;

                        }
                        else
                        {
                            CopyToByteArray(ref UploadBuffer, UploadBufferOffset, varCounter);
                            UploadBufferOffset += 2;

                            CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (short)-1);
                            UploadBufferOffset += 2;
                            varCounter += 1;

                            CopyToByteArray(ref UploadBuffer, UploadBufferOffset, varOffset);
                            UploadBufferOffset += 2;

                            CopyToByteArray(ref UploadBuffer, UploadBufferOffset, (short)-1);
                            UploadBufferOffset += 2;
                            varOffset += (short)v.Size;
                        }
                    }
                }
                CloseSection();//закрытие текущей секции
                #endregion

                OpenSection(117);
                #region таблица настроек в файл выгрузки
                byte[] massivvs;

                byte add;

                // Builds a 100-byte settings block with add as the cursor. The layout is mode at
                // 0, address 1, IP 2-5, mask 6-9, Controller_Uart_Port 10, Controller_ET_Port 11,
                // UART speed 12-16 and UART timeout 17-21. It continues with TCP timeout 22 (23
                // left zero), ET_81Version 24, et_04_REG_Count 25, doz_pause_en 26, Main_Period 27
                // and exchange_st_addr 28-29. Then come the four flags 30-33, zeros 34-36,
                // TimeOutInput 37 and Unused_Memory 38-99.
                massivvs = new byte[100];
                add = 0;
                // Single-byte fields take only the first byte of the ToByteArray result.
                Buffer.BlockCopy(CSetting.Controller_Mode.ToByteArray(), 0, massivvs, add, 1);
                add = (byte)(add + 1);
                Buffer.BlockCopy(CSetting.Controller_Address.ToByteArray(), 0, massivvs, add, 1);
                add = (byte)(add + 1);
                Buffer.BlockCopy(CSetting.Controller_IP, 0, massivvs, add, 4);
                add = (byte)(add + 4);
                Buffer.BlockCopy(CSetting.Controller_Mask, 0, massivvs, add, 4);
                add = (byte)(add + 4);
                Buffer.BlockCopy((CSetting.Controller_Uart_Port).ToByteArray(), 0, massivvs, add, 1);
                add = (byte)(add + 1);
                Buffer.BlockCopy((CSetting.Controller_ET_Port).ToByteArray(), 0, massivvs, add, 1);
                add = (byte)(add + 1);
                Buffer.BlockCopy(CSetting.Controller_UartSpeed, 0, massivvs, add, 5);
                add = (byte)(add + 5);
                Buffer.BlockCopy(CSetting.Controller_Uart_TimeOut, 0, massivvs, add, 5);
                add = (byte)(add + 5);
                Buffer.BlockCopy(BitConverter.GetBytes(CSetting.Controller_TCP_TimeOut), 0, massivvs, add, 1);
                add = (byte)(add + 2);
                Buffer.BlockCopy(CSetting.ET_81Version.ToByteArray(), 0, massivvs, add, 1);
                add = (byte)(add + 1);
                Buffer.BlockCopy((CSetting.et_04_REG_Count).ToByteArray(), 0, massivvs, add, 1);
                add = (byte)(add + 1);
                Buffer.BlockCopy((CSetting.doz_pause_en).ToByteArray(), 0, massivvs, add, 1);
                add = (byte)(add + 1);
                Buffer.BlockCopy(CSetting.Main_Period.ToByteArray(), 0, massivvs, add, 1);
                add = (byte)(add + 1);
                Buffer.BlockCopy(BitConverter.GetBytes(CSetting.exchange_st_addr), 0, massivvs, add, 2);
                add = (byte)(add + 2);
                Buffer.BlockCopy((CSetting.interupts_en).ToByteArray(), 0, massivvs, add, 1);
                add = (byte)(add + 1);
                Buffer.BlockCopy((CSetting.AUTO_NEGOTIATION_OFF).ToByteArray(), 0, massivvs, add, 1);
                add = (byte)(add + 1);
                Buffer.BlockCopy((CSetting.Manual_Calc_ON).ToByteArray(), 0, massivvs, add, 1);
                add = (byte)(add + 1);
                Buffer.BlockCopy((CSetting.ADC_ON).ToByteArray(), 0, massivvs, add, 1);
                add = (byte)(add + 1);
                Buffer.BlockCopy(BitConverter.GetBytes((ushort)0), 0, massivvs, add, 2);
                add = (byte)(add + 2);
                Buffer.BlockCopy(0.ToByteArray(), 0, massivvs, add, 1);
                add = (byte)(add + 1);
                Buffer.BlockCopy((CSetting.TimeOutInput).ToByteArray(), 0, massivvs, add, 1);
                add = (byte)(add + 1);
                Buffer.BlockCopy(CSetting.Unused_Memory, 0, massivvs, add, 62);
                add = (byte)(add + 65);

                // Copies the 100-byte block and moves the offset 102 bytes on.
                CopyToByteArray(ref UploadBuffer, UploadBufferOffset, massivvs, 100);
                UploadBufferOffset += 102;
                #endregion
                CloseSection();//закрытие текущей секции

                OpenSection(123);
                debug_mode = 0;
                // The mode selector is a Windows Forms control, so it is read through
                // InvokeIfRequired. Index 0 yields 8150 and any other index yields 0, written as
                // two bytes below.
                Parent_Form.InvokeIfRequired(new Action(() =>
                {
                    if (Parent_Form.tsWMode.SelectedIndex == 0)
                    {
                        debug_mode = 8150;
                    }
                    else
                    {
                        debug_mode = 0;
                    }
                }));

                CopyToByteArray(ref UploadBuffer, UploadBufferOffset, BitConverter.GetBytes(debug_mode), 2);
                UploadBufferOffset += 2;
                CloseSection();//закрытие текущей секции
            }
            else
            {
                return 11;
            }
            #endregion


            #region --Заполнение заголовка файла выгрузки--
            // The header is filled last because its sizes and CRC depend on the finished body; it
            // is copied over the bytes reserved at the start.
            if (Revision < 83)
            {
                // The whole body after the header must fit the program capacity plus the env-var
                // capacity.
                if (UploadBufferOffset > CALBEDOR_MAX_SIZE_V2 + ENVAR_MAX_SIZE)
                {
                    return 11;//выход если пользовательская программа выгрузки не помещается в буфер
                }
                
                // The program size comes from result and the env-var size is the rest of the body;
                // e.g. final offset 7008 with result 5000 gives 2000 for the 8-byte header.
                var headerCalbedorStruct_V2 = new CalbedorStructure_V2
                {
                    Signature = 0x5A5A,                  // "ZZ"
                    Size = (UInt16)result,               //размер программы выгрузки для контроллера без размера заголовка
                    Size_envar = (UInt16)(UploadBufferOffset - result - 8)
                };

                // The CRC input is a copy of every byte after the header up to the final offset,
                // so the header's own bytes are not part of it.
                var HeaderToCRCChecksum = new byte[UploadBufferOffset - 8];

                Buffer.BlockCopy(UploadBuffer, 8, HeaderToCRCChecksum, 0, UploadBufferOffset - 8);

                //подсчет контрольной суммы
                Modbus.FastCrc16Safe_V2(ref headerCalbedorStruct_V2.Crc16, HeaderToCRCChecksum, UploadBufferOffset - 8);

                Buffer.BlockCopy(headerCalbedorStruct_V2.ConvertToByteArray(), 0, UploadBuffer, 0, 8);
            }
            else if (Revision < 88)
            {
                if (UploadBufferOffset > CALBEDOR_MAX_SIZE_V3 + ENVAR_MAX_SIZE_V3)
                {
                    return 11;//выход если пользовательская программа выгрузки не помещается в буфер
                }

                var headerCalbedorStruct_V3 = new CalbedorStructure_V3();

                headerCalbedorStruct_V3.Signature = 0x5A5A;                  // "ZZ"

                headerCalbedorStruct_V3.Size = (UInt32)result;               //размер программы выгрузки для контроллера без размера заголовка
                // V3 checks the program size and, separately, the env-var part, returning 12 only
                // when the latter exceeds ENVAR_MAX_SIZE_V3.
                if (headerCalbedorStruct_V3.Size> CALBEDOR_MAX_SIZE_V3)
                {
                    return 11;//выход если пользовательская программа выгрузки не помещается в буфер
                }


                if (UploadBufferOffset - result - 10 > ENVAR_MAX_SIZE_V3)
                {
                    return 12;//выход если пользовательская программа выгрузки не помещается в буфер
                }

                // V3 stores the env-var size as 16 bits, while V4 stores it as 32 bits.
                headerCalbedorStruct_V3.Size_envar = (UInt16)(UploadBufferOffset - result - 10);

                var HeaderToCRCChecksum = new byte[UploadBufferOffset - 10];

                Buffer.BlockCopy(UploadBuffer, 10, HeaderToCRCChecksum, 0, UploadBufferOffset - 10);

                //подсчет контрольной суммы
                Modbus.FastCrc16Safe_V2(ref headerCalbedorStruct_V3.Crc16, HeaderToCRCChecksum, UploadBufferOffset - 10);

                // Copies 10 header bytes, the length reserved at the start for this revision
                // range.
                Buffer.BlockCopy(headerCalbedorStruct_V3.ConvertToByteArray(), 0, UploadBuffer, 0, 10);
            }
            else
            {
                // V4 repeats the V3 checks with its own limits and a 12-byte header.
                if (UploadBufferOffset > CALBEDOR_MAX_SIZE_V4 + ENVAR_MAX_SIZE_V4)
                {
                    return 11;//выход если пользовательская программа выгрузки не помещается в буфер
                }

                var headerCalbedorStruct_V4 = new CalbedorStructure_V4();

                headerCalbedorStruct_V4.Signature = 0x5A5A;                  // "ZZ"

                headerCalbedorStruct_V4.Size = (UInt32)result;               //размер программы выгрузки для контроллера без размера заголовка
                if (headerCalbedorStruct_V4.Size > CALBEDOR_MAX_SIZE_V4)
                {
                    return 11;//выход если пользовательская программа выгрузки не помещается в буфер
                }


                if (UploadBufferOffset - result - 12 > ENVAR_MAX_SIZE_V4)
                {
                    return 12;//выход если пользовательская программа выгрузки не помещается в буфер
                }

                headerCalbedorStruct_V4.Size_envar = (UInt32)(UploadBufferOffset - result - 12);

                var HeaderToCRCChecksum = new byte[UploadBufferOffset - 12];

                Buffer.BlockCopy(UploadBuffer, 12, HeaderToCRCChecksum, 0, UploadBufferOffset - 12);

                //подсчет контрольной суммы
                Modbus.FastCrc16Safe_V2(ref headerCalbedorStruct_V4.Crc16, HeaderToCRCChecksum, UploadBufferOffset - 12);

                Buffer.BlockCopy(headerCalbedorStruct_V4.ConvertToByteArray(), 0, UploadBuffer, 0, 12);
            }
            #endregion --Заполнение заголовка файла выгрузки--

            update_tables(0);

            // UploadBuffer now holds the finished image up to UploadBufferOffset.
            return 0;
        }

        //conv nums to chars or back
        //code - code lines array
        //direction: 0 - Nums->Chars, 1 - Chars->Nums
        public void StaticConvertNumAndChars(ref string[] code, ref DataTable timersTable, int direction)
        {
            // Rules start empty on each call, so only rule lines from this code array take part.
            ClearRules();//reset rules

            for (int i = 0; i < code.Length; i++)//code
            {
                string Buffer = code[i];

                // Length is tested first so the character checks never index a short line. A rule
                // line is passed with i + 1, its 1-based line number, and stays unchanged in the
                // array. Rules are added as the loop meets them, so a line is converted before any
                // rule that follows it has been added.
                if ((Buffer.Length >= 5) && (Buffer[0] == '#') && (Buffer[1] == '?'))//find rules
                    AddRule(Buffer, i + 1, "");
                else//not rule
                {
                    // Any direction other than 0 is treated as chars to nums.
                    if (direction == 0)//nums to chars
                        code[i] = RulesComplianceCheckNums(Buffer);
                    else//chars to nums
                        code[i] = RulesComplianceCheckChars(Buffer);
                }
            }

            // The timer table is touched only when it has more than two columns and at least one
            // row. Only columns 0 and 1 are rewritten in place; column 2 is left as it is.
            if (timersTable.Columns.Count > 2)//timers+
            {
                if (timersTable.Rows.Count > 0)
                {
                    for (int ii = 0; ii < 2; ii++)
                    {
                        for (int i = 0; i < timersTable.Rows.Count; i++)
                        {
                            // Uses the same direction switch as the code lines, applied to each
                            // cell's string form.
                            if (direction == 0)//nums to chars
                                timersTable.Rows[i][ii] = RulesComplianceCheckNums(timersTable.Rows[i][ii].ToString());
                            else//chars to nums
                                timersTable.Rows[i][ii] = RulesComplianceCheckChars(timersTable.Rows[i][ii].ToString());
                        }
                    }
                }
            }
        }


    }
}
