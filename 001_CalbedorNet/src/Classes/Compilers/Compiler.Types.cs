/*
 * Holds the nested types of the Compiler partial class together with a small character stack. The
 * enums fix numeric codes for states, labels, module kinds and program labels. DoserData reads a
 * list of dosers from JSON under the "DoserData" key, writes the same keys back with its flags
 * nested under "DoserFlags", and packs one doser into a fixed 130-byte image. PollTable packs five
 * fields into one 32-bit word through Value. CompileStack is a bounded last-in-first-out store of
 * chars that ignores pushes when full and returns char 0 when empty.
 */
using Aga.Controls.Tree.NodeControls;
using Newtonsoft.Json.Linq;
using System.Text;
using System.Globalization;

namespace Calbedor.Net.Classes.Compilers
{
    public partial class Compiler
    {
        /// <summary>
        /// Byte-backed states whose values run 0 to 5 in the declared order.
        /// </summary>
        private enum compile_states : byte
        {
            MAIN, WAIT_OPEN_IF, WAIT_CLOSE_IF, WAIT_ELSE, WAIT_OPEN_ELSE, WAIT_CLOSE_ELSE
        }

        /// <summary>
        /// Ushort label codes running without a gap from 100 to 123.
        /// </summary>
        private enum label_types_13 : ushort
        {
            LABEL_MAIN_PROGRAM = 100,            //Основная программа
            LABEL_TIMERS = 101,                  //Информация о таймерах
            LABEL_COUNTERS = 102,                //Информация о счетчиках
            LABEL_MODULES = 103,                 //Информация о подключенных модулях  
            LABEL_USTAVKI_PARAM = 104,           //Информация об уставках  
            LABEL_USTAVKI_PROGRAM = 105,         //Информация об уставках
            LABEL_TRIGERS = 106,                 //Информация о тригерах
            LABEL_MESSAGES = 107,                //Информация о сообщениях

            LABEL_TARGET_TYPE = 108,

            LABEL_USTAVKI_PROGRAM_ET13 = 109,
            LABEL_LOGIC_V1 = 110,
            LABEL_LOGIC_V1_SAVE = 111,
            LABEL_FIXED_PARAMS = 112,
            LABEL_PARAMS = 113,
            LABEL_BUTTONS = 114,
            LABEL_LAMPS = 115,
            LABEL_MESSAGES_V2 = 116,
            LABEL_STATUS = 117,
            LABEL_CH_NAMES = 118,
            LABEL_MODULES_V2 = 119,
            LABEL_PARAMS_V2 = 120,
            LABEL_CH_NAMES_V2 = 121,
            LABEL_LOGIC_V2 = 122,
            LABEL_MAIN_PROGRAM_V2 = 123
        }

        /// <summary>
        /// Same range start as label_types_13, but the shared names carry different numbers:
        /// LABEL_TIMERS is 101 there and 102 here, while LABEL_TARGET_TYPE is 108 in both. Code 119
        /// is not assigned here.
        /// </summary>
        private enum label_types_xx : ushort
        {
            LABEL_MAIN_PROGRAM = 100,           //Основная программа
            LABEL_LOGIC = 101,
            LABEL_TIMERS = 102,           //Информация о таймерах
            LABEL_MSEC_TIMERS = 103,            //Информация о таймерах
            LABEL_COUNTERS = 104,          //Информация о счетчиках
            LABEL_MODULES = 105,                //Информация о подключенных модулях  
            LABEL_DOSERS = 106,
            LABEL_UART = 107,
            LABEL_TARGET_TYPE = 108,
            LABEL_FIXED_PARAMS = 109,           //Фиксированные константы только для целей логики         
            LABEL_PARAMS = 110,                 //Задания, уставки, режимы ->были   
            LABEL_BUTTONS = 111,
            LABEL_LAMPS = 112,
            LABEL_MESSAGES = 113,
            LABEL_STATUS = 114,
            LABEL_CH_NAMES = 115,               //Только кнопки, лампы и задания
            LABEL_TRIGERS = 116,                //Информация о тригерах
            LABEL_CSETTINGS = 117,
	        LABEL_MODULES_V2 = 118,

            LABEL_LOGIC_FUNCTIONS = 120,
            LABEL_MEMORY = 121,
            LABEL_LOGIC_VARIABLES = 122,
            LABEL_DEBUG = 123,
            LABEL_UNUSED_MEMORY = 124,
            LABEL_ARGUMENTS = 125,
            LABEL_CONSTANTS = 126,
            LABEL_EVENTS = 127
        }

        /// <summary>
        /// Values follow declaration order, not the digits in the names, so Module_ET04 is 3 while
        /// Module_ET07 is 2.
        /// </summary>
        public enum Module_types : ushort
        {
            Module_ET01 = 0,
            Module_ET05 = 1,
            Module_ET07 = 2,
            Module_ET04 = 3,
            Module_ET84 = 4,
            Module_ET10 = 5,
            Module_ET81 = 6,
            Module_US = 7,
        };

        /// <summary>
        /// These codes start at 1, unlike the other label enums, which start at 100.
        /// </summary>
        public enum ET02ProgramLabels : ushort
        {
            LABEL_MAIN_PROGRAM = 1,           //Основная программа
            LABEL_TIMERS = 2,                 //Информация о таймерах
            LABEL_MSEC_TIMERS = 3,            //Информация о таймерах
            LABEL_COUNTERS = 4,               //Информация о счетчиках
            LABEL_MODULES = 5,                //Информация о подключенных модулях
            LABEL_DOSERS = 6,                 //Информация о дозаторах
        }

        public partial class Flags
        {
            /// <summary>
            /// Holds one pair of speed values per row. The loader replaces this 10 by 2 default
            /// with a CompCount by 2 array, and ConvertToByteArray writes at most 10 rows.
            /// </summary>
            internal ushort[,] Speed_12 = new ushort[10, 2];
            /// <summary>
            /// Combines the fields with a multiply-and-add chain. Speed_12 goes through the default
            /// array comparer, which hashes the array reference, so two Flags whose speed arrays
            /// hold equal values in separate arrays usually hash differently.
            /// </summary>
            public override int GetHashCode()
            {
                int hashCode = 1602379168;
                hashCode = hashCode * -1521134295 + EqualityComparer<ushort[,]>.Default.GetHashCode(Speed_12);
                hashCode = hashCode * -1521134295 + Doz_Error.GetHashCode();
                hashCode = hashCode * -1521134295 + Doz_Error_Zerro.GetHashCode();
                hashCode = hashCode * -1521134295 + Doz_Wait_Weigher.GetHashCode();
                hashCode = hashCode * -1521134295 + Doz_Zerro_Ignore.GetHashCode();
                hashCode = hashCode * -1521134295 + DozAllow.GetHashCode();
                hashCode = hashCode * -1521134295 + DozOpen.GetHashCode();
                hashCode = hashCode * -1521134295 + DozEnd.GetHashCode();
                hashCode = hashCode * -1521134295 + DozEmpty.GetHashCode();
                hashCode = hashCode * -1521134295 + DozPause.GetHashCode();
                hashCode = hashCode * -1521134295 + DozReset.GetHashCode();
                return hashCode;
            }
        }


        /// <summary>
        /// One weight point. It takes 10 bytes in the binary image: 4 for weight, 4 for gist and 2
        /// for reg.
        /// </summary>
        public class WPData
        {
            public float weight; //Весовая точка
            public float gist;   //Гистерезис
            public ushort reg;   //Регистр флагов
        }

        public class DoserData
        {
            internal byte Type;
            /// <summary>
            /// Sets how many speed pairs are loaded and saved, so it must not exceed the number of
            /// rows in Flags.Speed_12.
            /// </summary>
            internal byte CompCount = 1;
            internal byte ET04Addr;
            internal byte ET04Channel;
            /// <summary>
            /// Save writes this many entries of wPs, and each of them must be non-null. Load takes
            /// this count from "DoserWPCount" but sizes wPs from the "DoserWPs" array, so the two
            /// can differ.
            /// </summary>
            internal byte WPNum;
            internal byte LCD_Dot;

            //Совместимость с ET13
            internal decimal Md { get; set; } //Масса большая
            internal decimal Vd { get; set; } //Масса маленькая
            internal decimal PauIn { get; set; } //Время паузы между закрытием задвижек и включением кормушки, ч/с/тик
            internal decimal PauOut { get; set; } //Время паузы между выключением кормушки и закрытием задвижек, ч/с/тик
            internal decimal Zero { get; set; } //Продолжительность нулевой постоянной, ч/с/тик
            internal decimal Empty { get; set; } //Задержка при загрузке бункеров

            //Внутренние данные
            internal byte Reserved;
            internal Flags Flags = new();
            /// <summary>
            /// Starts as four null slots. ConvertToByteArray stops at the first null, so a fresh
            /// doser writes no weight points.
            /// </summary>
            internal WPData[] wPs = new WPData[4];

            /// <summary>
            /// Builds one DoserData per element of the "DoserData" array. If that key is missing or
            /// is not an array, the cast yields null and the foreach throws NullReferenceException.
            /// </summary>
            public static List<DoserData> LoadDoserDataFromJSON(string json)
            {
                List<DoserData> data = new List<DoserData>();

                JObject jsonObject = JObject.Parse(json);
                JArray doserDataArray = jsonObject["DoserData"] as JArray;

                foreach (var doserDataItem in doserDataArray)
                {
                    var doserData = new Compiler.DoserData();
                    doserData.Type = Convert.ToByte(doserDataItem["DoserType"]);
                    doserData.CompCount = Convert.ToByte(doserDataItem["DoserCompCount"]);
                    doserData.ET04Addr = Convert.ToByte(doserDataItem["DoserET04Addr"]);
                    doserData.ET04Channel = Convert.ToByte(doserDataItem["DoserET04Net"]);
                    doserData.WPNum = Convert.ToByte(doserDataItem["DoserWPCount"]);
                    doserData.Reserved = Convert.ToByte(doserDataItem["DoserReserved"]);
                    doserData.Md = Convert.ToDecimal(doserDataItem["DoserMd"]);
                    doserData.Vd = Convert.ToDecimal(doserDataItem["DoserVd"]);
                    doserData.PauIn = Convert.ToDecimal(doserDataItem["DoserPauIn"]);
                    doserData.PauOut = Convert.ToDecimal(doserDataItem["DoserPauOut"]);
                    doserData.Zero = Convert.ToDecimal(doserDataItem["DoserZero"]);
                    doserData.Empty = Convert.ToDecimal(doserDataItem["DoserEmpty"]);
                    // Flags are read from the nested "DoserFlags" object when it exists. Otherwise
                    // they are read from the doser object itself, so a flat layout also loads.
                    var flagsItem = doserDataItem["DoserFlags"] ?? doserDataItem;
                    doserData.Flags = new ();
                    // A missing key gives a null token, and Convert turns null into 0, so absent
                    // flags load as zero. Three keys differ from the field names: error_zero,
                    // substr_flag and DozReserved.
                    doserData.Flags.Doz_Error = Convert.ToUInt16(flagsItem["Doz_Error"]);
                    doserData.Flags.Doz_Error_Zerro = Convert.ToUInt16(flagsItem["error_zero"]);
                    doserData.Flags.Doz_Wait_Weigher = Convert.ToUInt16(flagsItem["Doz_Wait_Weigher"]);
                    doserData.Flags.Doz_Zerro_Ignore = Convert.ToUInt16(flagsItem["substr_flag"]);
                    doserData.Flags.DozAllow = Convert.ToUInt16(flagsItem["DozAllow"]);
                    doserData.Flags.DozOpen = Convert.ToUInt16(flagsItem["DozOpen"]);
                    doserData.Flags.DozEnd = Convert.ToUInt16(flagsItem["DozEnd"]);
                    doserData.Flags.DozEmpty = Convert.ToUInt16(flagsItem["DozEmpty"]);
                    doserData.Flags.DozPause = Convert.ToUInt16(flagsItem["DozPause"]);
                    doserData.Flags.DozReset = Convert.ToUInt16(flagsItem["DozReserved"]);
                    // DozSpeeds is a flat list of pairs. For example, CompCount 2 with
                    // [10,20,30,40] gives rows {10,20} and {30,40}. Fewer than 2*CompCount entries
                    // make the loop below throw ArgumentOutOfRangeException, and a missing list
                    // throws NullReferenceException.
                    List<ushort> intSpeeds = (flagsItem["DozSpeeds"] as JArray).Select(x => Convert.ToUInt16(x.ToString())).ToList();
                    // CompCount 0 gives an empty 0 by 2 array and skips the loop.
                    doserData.Flags.Speed_12 = new ushort[doserData.CompCount, 2];
                    for(int i = 0; i < doserData.CompCount; i++)
                    {
                        doserData.Flags.Speed_12[i, 0] = Convert.ToUInt16(intSpeeds[2 * i]);
                        doserData.Flags.Speed_12[i, 1] = Convert.ToUInt16(intSpeeds[2 * i + 1]);
                    }

                    List<WPData> wpsList = new List<WPData>();
                    var wpsArray = doserDataItem["DoserWPs"] as JArray;
                    foreach (var wpData in wpsArray)
                    {
                        var wp = new WPData();
                        // The invariant culture makes "1.5" parse the same whatever the system
                        // locale is.
                        wp.weight = float.Parse(wpData["DoserWPData_W"].ToString(), CultureInfo.InvariantCulture);
                        wp.gist = float.Parse(wpData["DoserWPData_H"].ToString(), CultureInfo.InvariantCulture);
                        wp.reg = Convert.ToUInt16(wpData["DoserWPData_R"]);
                        wpsList.Add(wp);
                    }
                    // The array length equals the JSON list length and is not padded to four.
                    doserData.wPs = wpsList.ToArray();

                    data.Add(doserData);
                }
                return data;
            }

            /// <summary>
            /// Writes the same key names that LoadDoserDataFromJSON reads, so a saved list loads
            /// back into equal byte, flag, speed and weight-point values.
            /// </summary>
            public static string SaveDoserDataToJSON(List<DoserData> dosers)
            {
                // Сериализация объектов DoserData в JSON
                JObject jsonObject = new JObject();

                JArray doserDataArray = new JArray();
                foreach (var doserData in dosers)
                {
                    JObject doserDataObject = new JObject();

                    doserDataObject.Add("DoserType", doserData.Type);
                    doserDataObject.Add("DoserCompCount", doserData.CompCount);
                    doserDataObject.Add("DoserET04Addr", doserData.ET04Addr);
                    doserDataObject.Add("DoserET04Net", doserData.ET04Channel);
                    doserDataObject.Add("DoserWPCount", doserData.WPNum);
                    doserDataObject.Add("DoserReserved", doserData.Reserved);
                    doserDataObject.Add("DoserMd", doserData.Md);
                    doserDataObject.Add("DoserVd", doserData.Vd);
                    doserDataObject.Add("DoserPauIn", doserData.PauIn);
                    doserDataObject.Add("DoserPauOut", doserData.PauOut);
                    doserDataObject.Add("DoserZero", doserData.Zero);
                    doserDataObject.Add("DoserEmpty", doserData.Empty);

                    JObject flagsObject = new JObject();

                    flagsObject.Add("Doz_Error", doserData.Flags.Doz_Error); //Признак общей установки !Если не установлено, то не обрабатываем응аказ
                    flagsObject.Add("error_zero", doserData.Flags.Doz_Error_Zerro); //Признак ошибки в датчике 0/ Очищать ли ошибку в случае обнуления весов,
                    flagsObject.Add("Doz_Wait_Weigher", doserData.Flags.Doz_Wait_Weigher); //Признак ожидания срабатывания весового устройства
                    flagsObject.Add("substr_flag", doserData.Flags.Doz_Zerro_Ignore); //Признак игнорирования ошибки задания некорректного значения при выполнении функции SUBTRACT_SUB 

                    flagsObject.Add("DozAllow", doserData.Flags.DozAllow); // 1 - команда открыть задвижки         
                    flagsObject.Add("DozOpen", doserData.Flags.DozOpen); // 2 - задвижки открыты                
                    flagsObject.Add("DozEnd", doserData.Flags.DozEnd); // 3 - признак окончания заказа        
                    flagsObject.Add("DozEmpty", doserData.Flags.DozEmpty); // 4 - признак ожидания загрузки бункеров
                    flagsObject.Add("DozPause", doserData.Flags.DozPause); // 5 - признак паузы в загрузке бункеров
                    flagsObject.Add("DozReserved", doserData.Flags.DozReset);

                    JArray intSpeeds = new();
                    // Writes CompCount pairs in row order, matching the flat list that the loader
                    // splits back into rows.
                    for (int i = 0; i < doserData.CompCount; i++)
                    {
                        intSpeeds.Add(doserData.Flags.Speed_12[i, 0]);
                        intSpeeds.Add(doserData.Flags.Speed_12[i, 1]);
                    }
                    flagsObject.Add("DozSpeeds", intSpeeds);

                    doserDataObject.Add("DoserFlags", flagsObject);

                    JArray wpsArray = new JArray();
                    // Indexes wPs up to WPNum, so WPNum larger than wPs.Length throws
                    // IndexOutOfRangeException.
                    for (int i = 0; i < doserData.WPNum; i++)
                    {
                        JObject wpObject = new JObject();
                        wpObject.Add("DoserWPData_W", doserData.wPs[i].weight);
                        wpObject.Add("DoserWPData_H", doserData.wPs[i].gist);
                        wpObject.Add("DoserWPData_R", doserData.wPs[i].reg);
                        wpsArray.Add(wpObject);
                    }

                    doserDataObject.Add("DoserWPs", wpsArray);

                    doserDataArray.Add(doserDataObject);
                }
                jsonObject.Add("DoserData", doserDataArray);

                return jsonObject.ToString(Newtonsoft.Json.Formatting.Indented);
            }

            /// <summary>
            /// The layout is: bytes 0-3 header, 4-43 ten speed rows of 4 bytes, 44-67 left zero,
            /// 68-87 ten flag values of 2 bytes, 88 WPNum, 89 Reserved, and 90-129 four weight
            /// points of 10 bytes. Multi-byte values come out in the machine byte order that
            /// BitConverter uses. Md, Vd, PauIn, PauOut, Zero and Empty are not written.
            /// </summary>
            public byte[] ConvertToByteArray()
            {
                byte[] data = new byte[130];
                data[0] = Type;
                data[1] = CompCount;
                data[2] = ET04Addr;
                data[3] = ET04Channel;
                // Row i occupies bytes 4i+4 to 4i+7, so row 2 fills 12-15. Rows past the tenth are
                // dropped, and missing rows stay zero.
                for (int i = 0; i < Math.Min(10, Flags.Speed_12.GetLength(0)); i++)
                {
                    data[4 * i + 4 + 0] = (BitConverter.GetBytes(Flags.Speed_12[i, 0])[0]);
                    data[4 * i + 4 + 1] = (BitConverter.GetBytes(Flags.Speed_12[i, 0])[1]);
                    data[4 * i + 4 + 2] = (BitConverter.GetBytes(Flags.Speed_12[i, 1])[0]);
                    data[4 * i + 4 + 3] = (BitConverter.GetBytes(Flags.Speed_12[i, 1])[1]);
                }
                // Each flag takes the next 2 bytes from offset 68, so DozReset ends at byte 87.
                Buffer.BlockCopy(BitConverter.GetBytes(Flags.Doz_Error), 0, data, 68, 2);
                Buffer.BlockCopy(BitConverter.GetBytes(Flags.Doz_Error_Zerro), 0, data, 68 + 2, 2);
                Buffer.BlockCopy(BitConverter.GetBytes(Flags.Doz_Wait_Weigher), 0, data, 68 + 4, 2);
                Buffer.BlockCopy(BitConverter.GetBytes(Flags.Doz_Zerro_Ignore), 0, data, 68 + 6, 2);
                Buffer.BlockCopy(BitConverter.GetBytes(Flags.DozAllow), 0, data, 68 + 8, 2);
                Buffer.BlockCopy(BitConverter.GetBytes(Flags.DozOpen), 0, data, 68 + 10, 2);
                Buffer.BlockCopy(BitConverter.GetBytes(Flags.DozEnd), 0, data, 68 + 12, 2);
                Buffer.BlockCopy(BitConverter.GetBytes(Flags.DozEmpty), 0, data, 68 + 14, 2);
                Buffer.BlockCopy(BitConverter.GetBytes(Flags.DozPause), 0, data, 68 + 16, 2);
                Buffer.BlockCopy(BitConverter.GetBytes(Flags.DozReset), 0, data, 68 + 18, 2);
                // 70+18 is 88, the first byte after the flag block.
                data[70 + 18] = WPNum;
                data[71 + 18] = Reserved;
                // Point i starts at 10i+90, so point 3 fills 120-129. A fifth non-null point would
                // start at 130, past the buffer, and BlockCopy would throw.
                for (int i = 0; i < wPs.Length; i++)
                {
                    if (wPs[i] == null)
                    {
                        break;
                    }
                    Buffer.BlockCopy(BitConverter.GetBytes(wPs[i].weight), 0, data, 10 * i + 90, 4);
                    Buffer.BlockCopy(BitConverter.GetBytes(wPs[i].gist), 0, data, 10 * i + 94, 4);
                    Buffer.BlockCopy(BitConverter.GetBytes(wPs[i].reg), 0, data, 10 * i + 98, 2);
                }
                return data;
            }

            /// <summary>
            /// One shared instance with the field defaults: CompCount 1, a 10 by 2 speed array and
            /// four null weight points. Its fields are writable, so any change is seen everywhere
            /// it is used.
            /// </summary>
            public static readonly DoserData DefaultDoserData = new DoserData
            {

            };

            /// <summary>
            /// Compares the byte fields, then Flags through its own Equals, then the first four
            /// weight points. A slot missing from either array counts as null. WPData has no Equals
            /// override, so points match only when they are the same object. The decimal properties
            /// are not compared.
            /// </summary>
            public override bool Equals(object obj)
            {
                return obj is DoserData doserData &&
                       Type == doserData.Type &&
                       CompCount == doserData.CompCount &&
                       ET04Addr == doserData.ET04Addr &&
                       ET04Channel == doserData.ET04Channel &&
                       WPNum == doserData.WPNum &&
                       Reserved == doserData.Reserved &&
                       EqualityComparer<Flags>.Default.Equals(Flags, doserData.Flags) &&
                       EqualityComparer<WPData>.Default.Equals(wPs.ElementAtOrDefault(0), doserData.wPs.ElementAtOrDefault(0)) &&
                       EqualityComparer<WPData>.Default.Equals(wPs.ElementAtOrDefault(1), doserData.wPs.ElementAtOrDefault(1)) &&
                       EqualityComparer<WPData>.Default.Equals(wPs.ElementAtOrDefault(2), doserData.wPs.ElementAtOrDefault(2)) &&
                       EqualityComparer<WPData>.Default.Equals(wPs.ElementAtOrDefault(3), doserData.wPs.ElementAtOrDefault(3));
            }

            /// <summary>
            /// Leaves out the decimal properties, like Equals. wPs is hashed by array reference.
            /// </summary>
            public override int GetHashCode()
            {
                int hashCode = 1706761202;
                hashCode = hashCode * -1521134295 + Type.GetHashCode();
                hashCode = hashCode * -1521134295 + CompCount.GetHashCode();
                hashCode = hashCode * -1521134295 + ET04Addr.GetHashCode();
                hashCode = hashCode * -1521134295 + ET04Channel.GetHashCode();
                hashCode = hashCode * -1521134295 + WPNum.GetHashCode();
                hashCode = hashCode * -1521134295 + Reserved.GetHashCode();
                hashCode = hashCode * -1521134295 + EqualityComparer<Flags>.Default.GetHashCode(Flags);
                hashCode = hashCode * -1521134295 + EqualityComparer<WPData[]>.Default.GetHashCode(wPs);
                return hashCode;
            }
        }

        /// <summary>
        /// Packs a poll entry into one word. The setters store any value, and Value masks each
        /// field to its width.
        /// </summary>
        public class PollTable
        {
            private uint _Adr;
            private uint _Type;
            private uint _RegsIn;
            private uint _RegsOut;
            private uint _UartIndex;

            public uint Value
            {
                // Bits 0-7 hold Adr, 8-10 Type, 11-19 RegsIn, 20-28 RegsOut and 29-31 UartIndex.
                // For example, Adr 5, Type 1, RegsIn 2, RegsOut 3 and UartIndex 0 give 0x5 | 0x100
                // | 0x1000 | 0x300000 = 0x00301105. Extra high bits in a field are dropped, not
                // carried into the next field.
                get { return (uint)(_Adr & 0xff | ((_Type & 0x7) << 8) | ((_RegsIn & 0x1ff) << 11) | ((_RegsOut & 0x1ff) << 20) | ((_UartIndex & 0x7) << 29)); }
            }

            public uint Adr
            {
                get { return _Adr; }
                set { _Adr = value; }
            }

            public uint Type
            {
                get { return _Type; }
                set { _Type = value; }
            }

            public uint RegsIn
            {
                get { return _RegsIn; }
                set { _RegsIn = value; }
            }

            public uint RegsOut
            {
                get { return _RegsOut; }
                set { _RegsOut = value; }
            }

            public uint UartIndex
            {
                get { return _UartIndex; }
                set { _UartIndex = value; }
            }
        }

        public class LogicResult
        {
            public bool Result { get; set; }
            /// <summary>
            /// Starts as an empty array, so readers get a zero-length Data rather than null.
            /// </summary>
            public byte[] Data { get; set; } = new byte[0x00];
        }
    }

    /// <summary>
    /// A fixed-capacity stack of chars. The buffer is allocated once in the constructor with
    /// StackSize slots.
    /// </summary>
    internal class CompileStack
    {
        public int StackSize { get; set; }

        /// <summary>
        /// NumOfStrings counts the chars held and is also the index of the next free slot.
        /// </summary>
        char[] st;
        int NumOfStrings;

        public CompileStack()
        {
            NumOfStrings = 0;
            // With no argument the capacity is 100.
            StackSize = 100;
            st = new char[StackSize];
        }

        public CompileStack(int StackSize)
        {
            NumOfStrings = 0;
            this.StackSize = StackSize;
            st = new char[this.StackSize];
        }

        /// <summary>
        /// Once NumOfStrings reaches StackSize, further pushes are dropped without an error.
        /// </summary>
        public void Push(char c)
        {
            if (NumOfStrings < StackSize)
            {
                st[NumOfStrings++] = c;
            }
        }

        /// <summary>
        /// Returns char 0 when empty, so a caller cannot tell an empty stack from a pushed char 0.
        /// </summary>
        public char Pop()
        {
            if (NumOfStrings != 0)
                return st[--NumOfStrings];
            return (char)0;
        }

        /// <summary>
        /// Only resets the count. The old chars stay in the buffer but can no longer be reached.
        /// </summary>
        public void Clear()
        {
            NumOfStrings = 0;
        }

        public bool IsEmpty()
        {
            if (NumOfStrings != 0)
                return false;
            return true;
        }
    }

}
