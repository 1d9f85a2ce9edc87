/*
 * Holds the state of the open controller project and moves it between disk, the main form and the
 * project's virtual file system. LoadETXXProject reads the XML project, either from a file or from
 * byte_to_send, into these fields, the main form's tables and MainForm.FileSystem.
 * SaveProject_ETXX writes the same sections back and can put the result into byte_to_send instead
 * of a kept file. LoadGenericProject and SaveGenericProject handle a JSON manifest with separate
 * resource files per controller type, and LoadET02Project reads the older ET02 XML layout.
 * EnsureMemoryMacro and EnsureModulesMacro rebuild /lib/Memory.lgc and /lib/Modules.lgc from the
 * memory counts and the modules window. Many sections swallow their own exceptions, so a damaged
 * section is usually skipped instead of ending the load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Data;
using Newtonsoft.Json.Linq;
using System.Xml;
using ValneZo;
using Calbedor.Net.Classes.Compilers;
using Calbedor.Net.Classes.Controls;
using Calbedor.Net.Classes.FileSystem;
using Calbedor.Net.Classes.FileSystem.Providers;
using Calbedor.Net.Classes.Utils;
using Calbedor.Net.Forms;

namespace Calbedor.Net.Classes
{
    /// <summary>
    /// The fields mirror what the project files hold. SaveProject_ETXX points the timer, counter
    /// and watch table fields at the main form's tables, so after a save both sides refer to the
    /// same DataTable objects and changes made through either one are seen by the other.
    /// </summary>
    public class ProjectHandler
    {
        /// <summary>
        /// Chooses the multifile layout: the texts live in calbedor.txt and logic.txt beside the
        /// project file and the file system is saved as a folder tree, instead of being embedded in
        /// the XML. LoadETXXProject reads it from the IsMultifileProject property and
        /// SaveProject_ETXX writes it back.
        /// </summary>
        public bool IsMultifileProject = false;
        /// <summary>
        /// Set to true at the end of each load or save that runs to completion; an exception that
        /// escapes earlier leaves it as it was.
        /// </summary>
        public bool ProjectLoaded = false;
        /// <summary>
        /// The file name with its extension for XML projects, the manifest's ProjectName for
        /// generic ones, and the text Loaded From Memory after a load from byte_to_send.
        /// </summary>
        public string ProjectName;
        /// <summary>
        /// Folder of the project file, or empty after a load from memory. SaveProject_ETXX writes
        /// the multifile texts and file system tree into this folder.
        /// </summary>
        public string ProjectPath;
        /// <summary>
        /// Each Load method sets this before reading anything else, and SaveGenericProject picks
        /// its manifest keys and resource files by it.
        /// </summary>
        public Controllers ControllerType;
        /// <summary>
        /// Main program text. The XML loaders fill it from the program_text lines or from
        /// calbedor.txt, and the compiler's rules are refreshed from its lines right after.
        /// </summary>
        public string CalbedorText;
        /// <summary>
        /// Logic text, filled only by LoadETXXProject and by LoadGenericProject for ET13 and ETXX
        /// projects.
        /// </summary>
        public string LogicText;
        /// <summary>
        /// Controller settings read from the csetup section and written back by SaveProject_ETXX;
        /// fields missing from the file get the fallback values set in LoadETXXProject.
        /// </summary>
        public Compilers.Compiler.System_Menu_t l_CSetting;
        /// <summary>
        /// Module counts per module family. The XML loaders set ET01, ET05 and ET07 from each
        /// section's count attribute, and the generic JSON files store them under keys such as
        /// ET01Count.
        /// </summary>
        public int ET01ModulesCount = 0;
        public int ET04ModulesCount = 0;
        public int ET05ModulesCount = 0;
        public int ET07ModulesCount = 0;
        public int ET84ModulesCount = 0;
        public int ET10ModulesCount = 0;
        public int ET81ModulesCount = 0;
        /// <summary>
        /// UTF-8 bytes of a complete XML project. SaveProject_ETXX fills it when upload_flag is
        /// set, and LoadETXXProject parses it when Load_From_Memory is set, so a project can be
        /// passed along without a kept file.
        /// </summary>
        public Byte[] byte_to_send;
        /// <summary>
        /// Main form whose windows, tables, editors and settings the load, save and macro methods
        /// read and update; nearly every method here dereferences it.
        /// </summary>
        public MainForm Parent_M;
        /// <summary>
        /// Timer table with columns In, Out, Value and Desc. SaveProject_ETXX and
        /// SaveGenericProject read the cells by position 0 to 3, so the column order has to stay as
        /// it is.
        /// </summary>
        public System.Data.DataTable TimersTable;
        public System.Data.DataTable TimersMsTable;
        /// <summary>
        /// The ETXX XML loader fills columns Clock, Reset, Out, Value and Comment, and
        /// SaveProject_ETXX reads them back by position 0 to 4.
        /// </summary>
        public System.Data.DataTable CountersTable;
        /// <summary>
        /// Three watch lists, each a table with a pwName column, stored in the XML sections watch,
        /// watch_2 and watch_3 in that order.
        /// </summary>
        public System.Data.DataTable dgvParamWatchTable_1;
        public System.Data.DataTable dgvParamWatchTable_2;
        public System.Data.DataTable dgvParamWatchTable_3;

        /// <summary>
        /// Major version of the version of this project
        /// </summary>
        public string MajorVer { get; set; } = "0";

        /// <summary>
        /// Minor version of the version of this project
        /// </summary>
        public string MinorVer { get; set; } = "0";

        /// <summary>
        /// Patch version of the version of this project
        /// </summary>
        public string PatchVer { get; set; } = "0";

        /// <summary>
        /// Build version of the version of this project
        /// </summary>
        public string BuildVer { get; set; } = "0";

        /// <summary>
        /// Label of the version of this project
        /// </summary>
        public string LabelVer { get; set; } = "";

        /// <summary>
        /// String version of the version of this project.
        /// Set through UpdateVersion
        /// </summary>
        public string Version { get; set; } = "";

        /// <summary>
        /// Automatically increment build version with each compile 
        /// </summary>
        public bool BuildAutoIncrement { get; set; } = true;

        /// <summary>
        /// Output name format for compiled binaries
        /// </summary>
        public string CompilerOutputPathFormat { get; set; } = "/bin/{ProjectType}/{OutputName}";

        public void UpdateVersion()
        {

            // Update the version property
            string newVer = "v";
            newVer += MajorVer + ".";
            newVer += MinorVer + ".";
            newVer += PatchVer + ".";
            newVer += BuildVer;

            if (!string.IsNullOrWhiteSpace(LabelVer))
            {
                newVer += "_" + LabelVer;
            }

            // Version changes only here; setting the parts, as LoadETXXProject does, leaves
            // Version stale until this method runs.
            Version = newVer;
        }

        // Memory counters
        public bool SaveCompiledOutput { get; set; }
        /// <summary>
        /// Element counts per RAM type. EnsureMemoryMacro turns them into byte offsets using 1 byte
        /// for the char types, 2 for the short types, 4 for the int, long and float types and 8 for
        /// double, and the XML memory section stores one variable entry per type.
        /// </summary>
        public int RAMCharCount { get; set; }
        public int RAMUCharCount { get; set; }
        public int RAMShortCount { get; set; }
        public int RAMUShortCount { get; set; }
        public int RAMIntCount { get; set; }
        public int RAMUIntCount { get; set; }
        public int RAMLongCount { get; set; }
        public int RAMULongCount { get; set; }
        public int RAMFloatCount { get; set; }
        public int RAMDoubleCount { get; set; }
        /// <summary>
        /// Same counts for FRAM. Their offsets in Memory.lgc continue from the last RAM byte
        /// instead of starting again at zero.
        /// </summary>
        public int FRAMCharCount { get; set; }
        public int FRAMUCharCount { get; set; }
        public int FRAMShortCount { get; set; }
        public int FRAMUShortCount { get; set; }
        public int FRAMIntCount { get; set; }
        public int FRAMUIntCount { get; set; }
        public int FRAMLongCount { get; set; }
        public int FRAMULongCount { get; set; }
        public int FRAMFloatCount { get; set; }
        public int FRAMDoubleCount { get; set; }
        /// <summary>
        /// Written as FRAM_SIZE in Memory.lgc. LoadETXXProject sets 1020 when it is still zero
        /// after the fram entries have been read.
        /// </summary>
        public int FRAM_Size { get; set; }



        /// <summary>
        /// EventCount adds this to a fixed base of five, so three timer events give an EventCount
        /// of 8.
        /// </summary>
        public int timersEventCount { get; set; } // Количество таймерных событий

        // Количество событий
        public int EventCount { get => 5 + timersEventCount; }

        /// <summary>
        /// One memory region entry holding a type code and a size, both as 16-bit values.
        /// </summary>
        public class Memory_EX_C
        {
            public ushort Region_Type;
            public ushort Region_Size;
        }
        public List<Memory_EX_C> Memory_EX = new List<Memory_EX_C>();

        // ET13 Project Properties
        public DataTable Messages { get; set; }
        /// <summary>
        /// Together with Messages above, these tables hold the ET13 screen data that
        /// SaveGenericProject writes: Labels, Channels, Params, Lamps and Buttons go into
        /// Lines.json through GetLinesJson, and Messages and Statuses into Messages.json.
        /// </summary>
        public DataTable Statuses { get; set; }
        public DataTable Params { get; set; }
        public DataTable Channels { get; set; }
        public DataTable Labels { get; set; }
        public DataTable Buttons { get; set; }
        public DataTable Lamps { get; set; }

        // Generic Project Properties
        public List<Compilers.Compiler.DoserData> DoserDatas { get; set; }
        /// <summary>
        /// Poll table for ET02 and ET13 projects, filled from the XML module sections or from
        /// packed values in Modules.json; ETXX generic projects keep theirs in PollTableDatas_ETXX
        /// instead.
        /// </summary>
        public List<Compilers.Compiler.PollTable> PollTableDatas { get; set; }
        public List<Compilers.Compiler.PollTable> PollTableDatas_ETXX { get; set; } = new List<Compilers.Compiler.PollTable>();

        /// <summary>
        /// Library modules
        /// </summary>
        public List<LogicEvent> LogicEvents { get; set; } = new List<LogicEvent>();

        /// <summary>
        /// List of all opened editors
        /// </summary>
        public List<string> OpenedEditors { get; set; }


        /// <summary>
        /// Type names indexed directly by a module's region type code in EnsureModulesMacro. Codes
        /// 0 to 10 pick from this list, so its order must stay aligned with those codes.
        /// </summary>
        List<string> var_defs_Ram = new List<string>() {
            "char", "uchar", "short", "ushort", "int", "uint", "long", "long", "float", "Double",
            "reg int "
        };
        /// <summary>
        /// FRAM type names, reached by EnsureModulesMacro with the region type code minus 11 for
        /// codes above 10.
        /// </summary>
        List<string> var_defs_FRam = new List<string>() {
            "nvm char", "nvm uchar", "nvm short", "nvm ushort", "nvm int", "nvm uint", "nvm long", "nvm ulong", "nvm float", "nvm double"
        };
        /// <summary>
        /// Byte width per region type code, indexed by the same code as the name lists, with codes
        /// 0 to 10 first and 11 to 20 after. EnsureModulesMacro divides a region's byte count by
        /// this width to find how many values to declare.
        /// </summary>
        public readonly byte[] Data_T_Size =
            {1, 1, 2, 2, 4, 4, 4, 4, 4, 8,
             1, 1, 1, 2, 2, 4, 4, 4, 4, 4, 8};

        /// <summary>
        /// Rewrites /lib/Modules.lgc with a header and address declarations for every module in the
        /// modules window, then pushes the text into the open editor and refreshes the file
        /// browser. It does nothing unless a file system exists and the file is open in an editor.
        /// A module gets input lines when its read region type is not 255 and output lines when its
        /// write region type is not 255. Each declaration has the form type name = &amp;address;
        /// and the names are built from M, the module number, a direction tag and an index counted
        /// from 1.
        /// </summary>
        public void EnsureModulesMacro()
        {
            if (MainForm.FileSystem is null) return;
            var fs = MainForm.FileSystem;
            var file = fs.OpenFile("/lib/Modules.lgc");
            var file_path = "/lib/Modules.lgc";
            // Looks for an open editor showing exactly this path; when none is open the method
            // returns below without writing anything, even though the file was already looked up.
            var editorWindow = (TextEditorWindow)Parent_M.editorWindows.FirstOrDefault(x => x.Path == file_path);

            if (editorWindow is null) return;

            // Created only when missing and then emptied, so every call rebuilds the whole content
            // from the current modules.
            if (file is null) file = fs.CreateFile("/lib/Modules.lgc");

            file.SetText("");

            // A null module list counts as zero modules, which leaves the file empty.
            for (int i = 0; i < (Parent_M.m_ModulesWindowEX.Poll_Table_EX?.Count ?? 0); i++)
            {
                // The header number is offset by the ET04 count while the variable prefix uses the
                // module's own MNumber, so the two can differ. Example: with two ET04 modules, the
                // first module here is headed M2 even if its MNumber is something else.
                var startIndex = ChecksEX.Get_ET04_Count();
                file.AppendText($"# M{i + startIndex} {Parent_M.m_ModulesWindowEX.Poll_Table_EX[i].Module_Name}\n");
                var prefix = $"M{Parent_M.m_ModulesWindowEX.Poll_Table_EX[i].MNumber}";

                (byte din, byte dout) = (Parent_M.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.Region_R, 
                    Parent_M.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.Region_W);

                // Inputs
                if (din != 255)
                {
                    // Any exception in this block, such as a type code outside the name or width
                    // tables, ends the input lines for this module only; lines already appended
                    // stay in the file and the output lines still run.
                    try
                    {
                        var start = 0;
                        var pos = 0;

                        // Code 10 is handled as bits: register numbers are multiplied by 8 to get
                        // bit addresses. Example: start_reg_in 2 and Nmrb_R 1 give addresses 16 to
                        // 23, declared as M5_DIN_1 to M5_DIN_8 for MNumber 5.
                        if (din == 10) // Дискретный вход
                        {
                            start = (int)Parent_M.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.start_reg_in * 8;
                            pos = start + (int)Parent_M.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.Nmrb_R * 8;

                            // j walks the bit addresses while k numbers the names from 1, so the
                            // name index and the address advance together.
                            for (int j = start, k = 1; j < pos; j++, k++)
                            {
                                var name = prefix + $"_DIN_{k}";
                                file.AppendText($" {this.var_defs_Ram[din]} {name} = &{j};\n");
                            }
                        }
                        else // Аналоговый Вход
                        {
                            // Other codes are handled as whole values: Nmrb_R is divided by the
                            // type's byte width from Data_T_Size, and each value takes the next
                            // consecutive address. Example: start_reg_in 100, Nmrb_R 8 and code 4
                            // with width 4 give pos 102, so AIN_1 is at &100 and AIN_2 at &101.
                            var addr = Parent_M.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.start_reg_in;
                            var dataTypeLength = this.Data_T_Size[din]; // Длина типа данных
                            pos = (int)(addr + Parent_M.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.Nmrb_R / dataTypeLength);
                            start = addr;

                            for (int k = 1; start < pos; start++, k++)
                            {
                                var name = prefix + $"_AIN_{k}";

                                // Codes above 10 take their type name from the FRAM list at code
                                // minus 11; lower codes use the RAM list at the code itself.
                                if (din > 10)
                                {
                                    file.AppendText($" {var_defs_FRam[din - 11]} {name} = &{start};\n");
                                }
                                else
                                    file.AppendText($" {var_defs_Ram[din]} {name} = &{start};\n");
                            }
                        }
                    }
                    catch (Exception) { }
                }


                // The same skip value 255 applies to the write region.
                if (dout != 255)
                {
                    // Outputs follow the input rules with start_reg_out and Nmrb_W and the DOUT
                    // and AOUT tags; an exception here ends only this module's output lines.
                    try
                    {
                        var start = 0;
                        var pos = 0;

                        if (dout == 10) // Дискретный выход
                        {
                            // Discrete outputs use bit addresses from start_reg_out times 8,
                            // giving Nmrb_W times 8 names in all.
                            var addr = (int)Parent_M.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.start_reg_out * 8;
                            pos = addr + (int)Parent_M.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.Nmrb_W * 8;

                            for (int j = addr, k = 1; j < pos; j++, k++)
                            {
                                var name = prefix + $"_DOUT_{k}";
                                file.AppendText($" {var_defs_Ram[dout]} {name} = &{j};\n");
                            }
                        }
                        else // Аналоговый выход
                        {
                            // Width division and the RAM or FRAM name lookup work exactly as for
                            // the analog inputs above.
                            var addr = Parent_M.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.start_reg_out;
                            var dataTypeLength = this.Data_T_Size[dout]; // Длина типа данных
                            pos = (int)(addr + Parent_M.m_ModulesWindowEX.Poll_Table_EX[i].Device_Config.Nmrb_W / dataTypeLength);
                            start = addr;

                            for (int k = 1; start < pos; start++, k++)
                            {
                                var name = prefix + $"_AOUT_{k}";

                                if (dout > 10)
                                {
                                    file.AppendText($" {var_defs_FRam[dout - 11]} {name} = &{start};\n");
                                }
                                else
                                    file.AppendText($" {var_defs_Ram[dout]} {name} = &{start};\n");
                            }
                        }
                        

                    }
                    catch (Exception) { }
                }
            }

            // Copies the rebuilt text into the open editor window, then refreshes the browser's
            // view of the file system so the new content shows.
            editorWindow.UpdateTextBox(file.GetText());
            Parent_M.browser.UpdateFS();
        }

        /// <summary>
        /// Rewrites /lib/Memory.lgc with #define offsets and counts for every RAM and FRAM type,
        /// followed by FRAM_SIZE. Offsets are running byte sums in a fixed type order, and FRAM
        /// continues from where RAM ended. Example: 3 chars, 2 uchars and 4 shorts give
        /// RAM_CHAR_OFFSET 0, RAM_UCHAR_OFFSET 3, RAM_SHORT_OFFSET 5 and RAM_USHORT_OFFSET 13.
        /// Unlike EnsureModulesMacro it needs no open editor and updates none.
        /// </summary>
        public void EnsureMemoryMacro()
        {
            if (MainForm.FileSystem is null) return;
            var fs = MainForm.FileSystem;
            var file = fs.OpenFile("/lib/Memory.lgc");

            // A missing file is created; existing content is always cleared, so the defines are
            // never written twice.
            if (file is null) file = fs.CreateFile("/lib/Memory.lgc");

            file.SetText("");

            // One running address is shared by the RAM and FRAM blocks.
            int address = 0;

            // Each line writes the current address and then advances it by count times the type's
            // width. The order of these lines is the memory layout, so inserting a type here
            // shifts every later offset.
            file.AppendText($"#define RAM_CHAR_OFFSET {address}\n"); address += RAMCharCount;
            file.AppendText($"#define RAM_UCHAR_OFFSET {address}\n"); address += RAMUCharCount;
            file.AppendText($"#define RAM_SHORT_OFFSET {address}\n"); address += RAMShortCount * 2;
            file.AppendText($"#define RAM_USHORT_OFFSET {address}\n"); address += RAMUShortCount * 2;
            file.AppendText($"#define RAM_INT_OFFSET {address}\n"); address += RAMIntCount * 4;
            file.AppendText($"#define RAM_UINT_OFFSET {address}\n"); address += RAMUIntCount * 4;
            // long and ulong advance the address by 4 bytes each, the same as int.
            file.AppendText($"#define RAM_LONG_OFFSET {address}\n"); address += RAMLongCount * 4;
            file.AppendText($"#define RAM_ULONG_OFFSET {address}\n"); address += RAMULongCount * 4;
            file.AppendText($"#define RAM_FLOAT_OFFSET {address}\n"); address += RAMFloatCount * 4;
            file.AppendText($"#define RAM_DOUBLE_OFFSET {address}\n\n"); address += RAMDoubleCount * 8;
            
            
            file.AppendText($"#define RAM_CHAR_COUNT {RAMCharCount}\n");
            file.AppendText($"#define RAM_UCHAR_COUNT {RAMUCharCount}\n");
            file.AppendText($"#define RAM_SHORT_COUNT {RAMShortCount}\n");
            file.AppendText($"#define RAM_USHORT_COUNT {RAMUShortCount}\n");
            file.AppendText($"#define RAM_INT_COUNT {RAMIntCount}\n");
            file.AppendText($"#define RAM_UINT_COUNT {RAMUIntCount}\n");
            file.AppendText($"#define RAM_LONG_COUNT {RAMLongCount}\n");
            file.AppendText($"#define RAM_ULONG_COUNT {RAMULongCount}\n");
            file.AppendText($"#define RAM_FLOAT_COUNT {RAMFloatCount}\n");
            file.AppendText($"#define RAM_DOUBLE_COUNT {RAMDoubleCount}\n\n");


            // FRAM offsets start at the total RAM size, not at zero. Example: if the RAM types
            // take 40 bytes in all, FRAM_CHAR_OFFSET is 40.
            file.AppendText($"#define FRAM_CHAR_OFFSET {address}\n"); address += FRAMCharCount;
            file.AppendText($"#define FRAM_UCHAR_OFFSET {address}\n"); address += FRAMUCharCount;
            file.AppendText($"#define FRAM_SHORT_OFFSET {address}\n"); address += FRAMShortCount * 2;
            file.AppendText($"#define FRAM_USHORT_OFFSET {address}\n"); address += FRAMUShortCount * 2;
            file.AppendText($"#define FRAM_INT_OFFSET {address}\n"); address += FRAMIntCount * 4;
            file.AppendText($"#define FRAM_UINT_OFFSET {address}\n"); address += FRAMUIntCount * 4;
            file.AppendText($"#define FRAM_LONG_OFFSET {address}\n"); address += FRAMLongCount * 4;
            file.AppendText($"#define FRAM_ULONG_OFFSET {address}\n"); address += FRAMULongCount * 4;
            file.AppendText($"#define FRAM_FLOAT_OFFSET {address}\n"); address += FRAMFloatCount * 4;
            file.AppendText($"#define FRAM_DOUBLE_OFFSET {address}\n\n"); address += FRAMDoubleCount * 8;

            file.AppendText($"#define FRAM_CHAR_COUNT {FRAMCharCount}\n");
            file.AppendText($"#define FRAM_UCHAR_COUNT {FRAMUCharCount}\n");
            file.AppendText($"#define FRAM_SHORT_COUNT {FRAMShortCount}\n");
            file.AppendText($"#define FRAM_USHORT_COUNT {FRAMUShortCount}\n");
            file.AppendText($"#define FRAM_INT_COUNT {FRAMIntCount}\n");
            file.AppendText($"#define FRAM_UINT_COUNT {FRAMUIntCount}\n");
            file.AppendText($"#define FRAM_LONG_COUNT {FRAMLongCount}\n");
            file.AppendText($"#define FRAM_ULONG_COUNT {FRAMULongCount}\n");
            file.AppendText($"#define FRAM_FLOAT_COUNT {FRAMFloatCount}\n");
            file.AppendText($"#define FRAM_DOUBLE_COUNT {FRAMDoubleCount}\n\n");

            // FRAM_Size is written as stored; nothing compares it with the FRAM offsets above.
            file.AppendText($"#define FRAM_SIZE {FRAM_Size}\n\n");

            Parent_M.browser.UpdateFS();
        }

        /// <summary>
        /// Reads an ET02 XML project: program text, plain and 100 ms timers, dosers, and the ET01,
        /// ET05 and ET07 module sections. Most sections are not wrapped in try blocks, so a missing
        /// section or a bad number throws out of the method and leaves whatever was read so far in
        /// place. Doser flags and speed and weight registers always pass through Compiler.GetReg,
        /// and the component count is used exactly as stored, without the adjustment
        /// LoadETXXProject makes.
        /// </summary>
        public void LoadET02Project(string path)
        {
            ControllerType = Controllers.ET02;
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(File.ReadAllText(path));
            // DoserDatas and TimersMsTable may be null and are then skipped; TimersTable and
            // CountersTable are cleared unconditionally, and the counter table is not refilled by
            // this method.
            if(DoserDatas != null) DoserDatas.Clear();
            TimersTable.Rows.Clear();
            if (TimersMsTable != null) TimersMsTable.Rows.Clear();
            CountersTable.Rows.Clear();

            // Each program_text child adds its text and a newline, and an empty line element adds
            // just the newline, so the text ends with a newline whenever there are lines.
            CalbedorText = "";
            foreach (XmlElement el in doc["CALBEDOR"]["program_text"].ChildNodes)
            {
                if (el.ChildNodes.Count > 0)
                {
                    var value = el.ChildNodes[0].Value;
                    CalbedorText += value + "\n";
                }
                else CalbedorText += "\n";
            }
            
            //Обновление лексера.
            MainForm.Compiler.UpdateRules(CalbedorText.Split('\n'));

            // Timer elements without children are skipped; a timer missing in, out, value or
            // comment, or with one of them empty, is dropped by the catch while the remaining
            // timers still load.
            foreach (XmlElement el in doc["CALBEDOR"]["timers"])
            {
                if (el.ChildNodes.Count > 0)
                {
                    XmlElement cEl = el; // child element
                    try
                    {
                        string In = cEl["in"].FirstChild.Value;
                        string Out = cEl["out"].FirstChild.Value;
                        string Value = cEl["value"].FirstChild.Value;
                        string Comment = cEl["comment"].FirstChild.Value;
                        DataRow row = TimersTable.NewRow();
                        row["In"] = In;
                        row["Out"] = Out;
                        row["Value"] = Value;
                        row["Desc"] = Comment;
                        TimersTable.Rows.Add(row);
                    }
                    catch { }
                }
            }
            // Same rules for the 100 ms timers, which go into TimersMsTable.
            foreach (XmlElement el in doc["CALBEDOR"]["timers_100msec"])
            {
                if (el.ChildNodes.Count > 0)
                {
                    XmlElement cEl = el; // child element
                    try
                    {
                        string In = cEl["in"].FirstChild.Value;
                        string Out = cEl["out"].FirstChild.Value;
                        string Value = cEl["value"].FirstChild.Value;
                        string Comment = cEl["comment"].FirstChild.Value;
                        DataRow row = TimersMsTable.NewRow();
                        row["In"] = In;
                        row["Out"] = Out;
                        row["Value"] = Value;
                        row["Desc"] = Comment;
                        TimersMsTable.Rows.Add(row);
                    }
                    catch { }
                }
            }

            // Only the first count children by position are considered: cur counts every child, so
            // with count 2 and three doser elements the third is ignored. A missing count
            // attribute makes int.Parse throw.
            XmlElement dosers = doc["CALBEDOR"]["dosers"];
            int count = int.Parse(dosers.GetAttribute("count"));
            int cur = 0;
            foreach (XmlElement el in dosers)
            {
                cur++;
                if (count >= cur && el.Name == "doser")
                {
                    XmlElement dosEl = el; // Doser element
                    Compilers.Compiler.DoserData doserData = new Compilers.Compiler.DoserData();
                    doserData.Type = byte.Parse(dosEl["dozator_type"].FirstChild.Value);
                    doserData.CompCount = byte.Parse(dosEl["NOfComp"].FirstChild.Value);
                    doserData.ET04Addr = byte.Parse(dosEl["et04_adr"].FirstChild.Value);
                    doserData.ET04Channel = byte.Parse(dosEl["et04_channel"].FirstChild.Value);

                    XmlElement flagsEl = dosEl["flags"];
                    // Flag values are register names resolved by Compiler.GetReg and parsed as
                    // ushort. DozPause and DozReserved pass 0 to GetReg when their element is
                    // empty instead of throwing.
                    doserData.Flags.Doz_Error = ushort.Parse(MainForm.Compiler.GetReg(flagsEl["flag_error_load"].FirstChild.Value).ToString());
                    doserData.Flags.Doz_Error_Zerro = ushort.Parse(MainForm.Compiler.GetReg(flagsEl["error_zero"].FirstChild.Value).ToString()); ;
                    doserData.Flags.Doz_Wait_Weigher = ushort.Parse(MainForm.Compiler.GetReg(flagsEl["wait_weighter"].FirstChild.Value).ToString());;
                    doserData.Flags.Doz_Zerro_Ignore = ushort.Parse(MainForm.Compiler.GetReg(flagsEl["substr_flag"].FirstChild.Value).ToString());;

                    doserData.Flags.DozAllow = ushort.Parse(MainForm.Compiler.GetReg(flagsEl["DozAllow"].FirstChild.Value).ToString());;
                    doserData.Flags.DozOpen = ushort.Parse(MainForm.Compiler.GetReg(flagsEl["DozOpen"].FirstChild.Value).ToString());
                    doserData.Flags.DozEnd = ushort.Parse(MainForm.Compiler.GetReg(flagsEl["DozEnd"].FirstChild.Value).ToString());
                    doserData.Flags.DozEmpty = ushort.Parse(MainForm.Compiler.GetReg(flagsEl["DozEmpty"].FirstChild.Value).ToString());
                    doserData.Flags.DozPause = ushort.Parse(MainForm.Compiler.GetReg(flagsEl["DozPause"].FirstChild?.Value ?? "0").ToString());
                    doserData.Flags.DozReset = ushort.Parse(MainForm.Compiler.GetReg(flagsEl["DozReserved"].FirstChild?.Value ?? "0").ToString());
                    // Speed pairs are read for at most CompCount component elements; i advances
                    // only after speed_2, so each component fills one row of Speed_12.
                    XmlElement spElement = flagsEl["speed_12"];
                    int i = 0;
                    foreach (XmlElement speedEl in spElement)
                    {
                        if (speedEl.Name == "component" && i < doserData.CompCount)
                        {
                            doserData.Flags.Speed_12[i, 0] = ushort.Parse(MainForm.Compiler.GetReg(speedEl["speed_1"].FirstChild.Value).ToString());
                            doserData.Flags.Speed_12[i++, 1] = ushort.Parse(MainForm.Compiler.GetReg(speedEl["speed_2"].FirstChild.Value).ToString());
                        }
                    }
                    // The wps count sets WPNum, but every wp child is read, and its slot in wPs is
                    // the child's position, so a non-wp child in between leaves that slot
                    // untouched.
                    XmlElement wpsEl = dosEl["wps"];
                    doserData.WPNum = byte.Parse(wpsEl.Attributes["count"].Value);
                    for (int i1 = 0; i1 < wpsEl.ChildNodes.Count; i1++)
                    {
                        XmlElement wpEl = wpsEl.ChildNodes[i1] as XmlElement;
                        if (wpEl.Name == "wp")
                        {
                            // The weight point entry is created on first use, so existing entries
                            // are updated in place.
                            if (doserData.wPs[i1] == null)
                                doserData.wPs[i1] = new Compilers.Compiler.WPData();
                            doserData.wPs[i1].weight = float.Parse(wpEl["weight"].FirstChild.Value);
                            doserData.wPs[i1].gist = float.Parse(wpEl["gist"].FirstChild.Value);
                            doserData.wPs[i1].reg = ushort.Parse(MainForm.Compiler.GetReg(wpEl["reg"].FirstChild.Value).ToString());
                        }
                    }
                    DoserDatas.Add(doserData);
                }
            }

            // A new list replaces the previous poll table, and modules are appended in section
            // order ET01, ET05, ET07 with Type 0, 1 and 2.
            PollTableDatas = new List<Compilers.Compiler.PollTable>();
            XmlElement modsEl = doc["CALBEDOR"]["modules"];
            XmlElement modsET01 = modsEl["modules_et01"];
            int countET01 = Convert.ToInt32(modsET01.GetAttribute("count"));
            ET01ModulesCount = countET01;
            foreach (XmlElement modet01 in modsET01)
            {
                if (modet01.Name == "module")
                {
                    Compilers.Compiler.PollTable pt = new Compilers.Compiler.PollTable();
                    pt.Type = 0;
                    pt.Adr = Convert.ToUInt32(modet01["modbus_adr"].FirstChild?.Value ?? "1"); ;
                    // reg_inputs and reg_outputs are divided by 8, so 16 becomes 2; a missing
                    // value reads as 0 and a missing Modbus address as 1.
                    pt.RegsIn = Convert.ToUInt32(modet01["reg_inputs"].FirstChild?.Value??"0")/8;
                    pt.RegsOut = Convert.ToUInt32(modet01["reg_outputs"].FirstChild?.Value ?? "0") / 8;
                    PollTableDatas.Add(pt);
                }
            }
            XmlElement modsET05 = modsEl["modules_et05"];
            int countET05 = Convert.ToInt32(modsET05.GetAttribute("count"));
            ET05ModulesCount = countET05;
            foreach (XmlElement modet05 in modsET05)
            {
                if (modet05.Name == "module")
                {
                    Compilers.Compiler.PollTable pt = new Compilers.Compiler.PollTable();
                    pt.Type = 1;
                    pt.Adr = Convert.ToUInt32(modet05["modbus_adr"].FirstChild?.Value ?? "1"); ;
                    // ET05 entries get only an output size; RegsIn keeps its default.
                    pt.RegsOut = Convert.ToUInt32(modet05["reg_outputs"].FirstChild?.Value ?? "0") / 8;
                    PollTableDatas.Add(pt);
                }
            }
            XmlElement modsET07 = modsEl["modules_et07"];
            int countET07 = Convert.ToInt32(modsET07.GetAttribute("count"));
            ET07ModulesCount = countET07;
            foreach (XmlElement modet07 in modsET07)
            {
                if (modet07.Name == "module")
                {
                    Compilers.Compiler.PollTable pt = new Compilers.Compiler.PollTable();
                    pt.Type = 2;
                    pt.Adr = Convert.ToUInt32(modet07["modbus_adr"].FirstChild?.Value ?? "1"); ;
                    // ET07 entries get only an input size; RegsOut keeps its default.
                    pt.RegsIn = Convert.ToUInt32(modet07["reg_inputs"].FirstChild?.Value ?? "0") / 8;
                    PollTableDatas.Add(pt);
                }
            }


        }

        /// <summary>
        /// Loads a complete ETXX XML project, from the file at path or from byte_to_send when
        /// Load_From_Memory is set, and spreads it over this object, the main form and
        /// MainForm.FileSystem. Sections are read in a fixed order: project properties, texts,
        /// memory counts, file system, timers, counters, dosers, mode, watch lists, controller
        /// setup, library, modules, weight-point memory and opened editors. Most sections sit in
        /// their own try, so a broken one is skipped with earlier values left in place; the timer
        /// and counter lists and the opened editors are not guarded and throw out of the method
        /// when their element is missing. Name and path are set last, and ProjectLoaded only when
        /// the end is reached.
        /// </summary>
        public void LoadETXXProject(string path, bool Load_From_Memory = false)
        {
            ControllerType = Controllers.ETXX;

            XmlDocument doc = new XmlDocument();
            if (Load_From_Memory)
            {
                // Decodes the UTF-8 bytes that SaveProject_ETXX stores when called with
                // upload_flag set.
                string current_file = Encoding.UTF8.GetString(byte_to_send.Select(x => x).ToArray());
                doc.LoadXml(current_file);
            }
            else
            {
                doc.LoadXml(File.ReadAllText(path));
            }
            

            // Project type
            try
            {
                // Finds the property whose first child's text is IsMultifileProject and takes its
                // last child's text; only the exact text True, as bool.ToString writes it, turns
                // the flag on. A missing project element or a property without children throws and
                // falls back to false.
                var isMultifileProject = (string)doc["CALBEDOR"]["project"].ChildNodes.Cast<XmlElement>().FirstOrDefault(x => x.FirstChild.InnerText == "IsMultifileProject")?.LastChild?.InnerText ?? "False";
                IsMultifileProject = isMultifileProject == "True";
            }
            catch
            {
                IsMultifileProject = false;
            }

            // Версия проекта (MajorVer записан без <value>: значение - последний узел свойства)
            foreach (XmlElement property in doc["CALBEDOR"]["project"]?.ChildNodes.OfType<XmlElement>() ?? Enumerable.Empty<XmlElement>())
            {
                // Unknown property types are ignored and version parts absent from the file keep
                // their current values. Version itself is not rebuilt here; UpdateVersion has to
                // run for it to match.
                string value = property.LastChild?.InnerText ?? "";
                switch (property.FirstChild?.InnerText)
                {
                    case "MajorVer": MajorVer = value; break;
                    case "MinorVer": MinorVer = value; break;
                    case "PatchVer": PatchVer = value; break;
                    case "BuildVer": BuildVer = value; break;
                    case "LabelVer": LabelVer = value; break;
                }
            }

            // Every table is emptied before refilling and null ones are skipped; the timer,
            // counter and watch loops below only add rows when their table exists, since a row
            // built from a null table throws and is dropped.
            if (DoserDatas != null) DoserDatas.Clear();
            if (TimersTable != null) TimersTable.Rows.Clear();
            if (TimersMsTable != null) TimersMsTable.Rows.Clear();
            if (CountersTable != null) CountersTable.Rows.Clear();
            if (dgvParamWatchTable_1 != null) dgvParamWatchTable_1.Clear();
            if (dgvParamWatchTable_2 != null) dgvParamWatchTable_2.Clear();
            if (dgvParamWatchTable_3 != null) dgvParamWatchTable_3.Clear();

            CalbedorText = "";
            // In multifile mode calbedor.txt beside the project file takes priority; the embedded
            // lines are used only when that file does not exist.
            if (IsMultifileProject)
            {
                // CALBEDOR
                var calbedorFileName = Path.Combine(Path.GetDirectoryName(path), "calbedor.txt");
                if (System.IO.File.Exists(calbedorFileName))
                {
                    CalbedorText = File.ReadAllText(calbedorFileName);
                }
                else
                {
                    CalbedorText = GetProgramText(doc["CALBEDOR"]["program_text"]);
                }
                
            }
            else
            {
                // GetProgramText returns an empty string when program_text is missing, so
                // CalbedorText is then empty.
                CalbedorText = GetProgramText(doc["CALBEDOR"]["program_text"]);
            }

            //Обновление лексера.
            MainForm.Compiler.UpdateRules(CalbedorText.Split('\n'));

            // LOGIC
            try
            {
                // Logic text follows the same rule with logic.txt and logic_text; a missing
                // logic_text section gives an empty LogicText through GetProgramText.
                if (IsMultifileProject)
                {
                    var logicFileName = Path.Combine(Path.GetDirectoryName(path), "logic.txt");
                    if (System.IO.File.Exists(logicFileName))
                    {
                        LogicText = File.ReadAllText(logicFileName);
                    }
                    else
                    {
                        LogicText = GetProgramText(doc["CALBEDOR"]["logic_text"]);
                    }
                }
                else
                {
                    LogicText = GetProgramText(doc["CALBEDOR"]["logic_text"]);
                }
            } catch { }

            // RAM_FRAM
            try
            {
                // Both ram and fram must exist; if either is missing, the whole memory block,
                // including the FRAM_Size default and the extended memory load, is skipped.
                var ram_node = doc["CALBEDOR"]["memory"]["ram"].ChildNodes;
                var fram_node = doc["CALBEDOR"]["memory"]["fram"].ChildNodes;

                // Each variable entry sets one count by its type name; unknown names are ignored
                // and types absent from the file keep their previous counts. A count that is not a
                // number throws and skips the remaining entries and the rest of this block.
                foreach (XmlElement variableElement in ram_node) {
                    string type = variableElement["type"].InnerText;
                    string count = variableElement["count"].InnerText;

                    switch (type)
                    {
                        case "char":
                            RAMCharCount = Convert.ToInt32(count);
                            break;
                        case "uchar":
                            RAMUCharCount = Convert.ToInt32(count);
                            break;
                        case "short":
                            RAMShortCount = Convert.ToInt32(count);
                            break;
                        case "ushort":
                            RAMUShortCount = Convert.ToInt32(count);
                            break;
                        case "int":
                            RAMIntCount = Convert.ToInt32(count);
                            break;
                        case "uint":
                            RAMUIntCount = Convert.ToInt32(count);
                            break;
                        case "long":
                            RAMLongCount = Convert.ToInt32(count);
                            break;
                        case "ulong":
                            RAMULongCount = Convert.ToInt32(count);
                            break;
                        case "float":
                            RAMFloatCount = Convert.ToInt32(count);
                            break;
                        case "double":
                            RAMDoubleCount = Convert.ToInt32(count);
                            break;
                    }
                }

                foreach (XmlElement variableElement in fram_node)
                {
                    string type = variableElement["type"].InnerText;
                    string count = variableElement["count"].InnerText;

                    switch (type)
                    {
                        case "char":
                            FRAMCharCount = Convert.ToInt32(count);
                            break;
                        case "uchar":
                            FRAMUCharCount = Convert.ToInt32(count);
                            break;
                        case "short":
                            FRAMShortCount = Convert.ToInt32(count);
                            break;
                        case "ushort":
                            FRAMUShortCount = Convert.ToInt32(count);
                            break;
                        case "int":
                            FRAMIntCount = Convert.ToInt32(count);
                            break;
                        case "uint":
                            FRAMUIntCount = Convert.ToInt32(count);
                            break;
                        case "long":
                            FRAMLongCount = Convert.ToInt32(count);
                            break;
                        case "ulong":
                            FRAMULongCount = Convert.ToInt32(count);
                            break;
                        case "float":
                            FRAMFloatCount = Convert.ToInt32(count);
                            break;
                        case "double":
                            FRAMDoubleCount = Convert.ToInt32(count);
                            break;
                        // fram_size is stored as a variable entry of its own and is only
                        // recognised in the fram list.
                        case "fram_size":
                            FRAM_Size = Convert.ToInt32(count);
                            break;
                    }
                }

                // Zero here means the size was absent or zero in the file, and 1020 is used
                // instead.
                if (FRAM_Size == 0) FRAM_Size = 1020;
                // The properties window reads the extended memory regions from the same document;
                // it runs only when the counts above were read without an exception.
                Parent_M.browser.propertiesWindow.Load_MemoryEX_From_File(doc);
            }
            catch { }

            // MULTIFILE
            try
            {
                // Multifile projects load the file system from path; single-file projects decode
                // the Base64 fs_dump value. If loading fails, MainForm.FileSystem keeps whatever
                // it held before.
                if (IsMultifileProject)
                {
                    MainForm.FileSystem = SolronorProvider.Load(path);
                }
                else
                {
                    IsMultifileProject = false;
                    MainForm.FileSystem = BririnexProvider.Load(Convert.FromBase64String(doc["CALBEDOR"]["fs_dump"]["value"].InnerText));
                }
            }
            catch (Exception) { }

            // A timer needs in, out and value text. An empty comment becomes 1 for these timers,
            // while the 100 ms timers and counters below use an empty string. Rows that fail are
            // skipped one by one, but a missing timers element makes the foreach throw out of the
            // method.
            foreach (XmlElement el in doc["CALBEDOR"]["timers"])
            {
                if (el.ChildNodes.Count > 0)
                {
                    XmlElement cEl = el; // child element
                    try
                    {
                        string In = cEl["in"].FirstChild.Value;
                        string Out = cEl["out"].FirstChild.Value;
                        string Value = cEl["value"].FirstChild.Value;
                        string Comment = cEl["comment"].FirstChild?.Value??"1";
                        DataRow row = TimersTable.NewRow();
                        row["In"] = In;
                        row["Out"] = Out;
                        row["Value"] = Value;
                        row["Desc"] = Comment;
                        TimersTable.Rows.Add(row);
                    }
                    catch { }
                }
            }
            foreach (XmlElement el in doc["CALBEDOR"]["timers_100msec"])
            {
                if (el.ChildNodes.Count > 0)
                {
                    XmlElement cEl = el; // child element
                    try
                    {
                        string In = cEl["in"].FirstChild.Value;
                        string Out = cEl["out"].FirstChild.Value;
                        string Value = cEl["value"].FirstChild.Value;
                        string Comment = cEl["comment"].FirstChild?.Value ?? "";
                        DataRow row = TimersMsTable.NewRow();
                        row["In"] = In;
                        row["Out"] = Out;
                        row["Value"] = Value;
                        row["Desc"] = Comment;
                        TimersMsTable.Rows.Add(row);
                    }
                    catch { }
                }
            }
            // Counters need clock, reset, out and value text, and fill the columns that
            // SaveProject_ETXX reads back by position.
            foreach (XmlElement el in doc["CALBEDOR"]["counters"])
            {
                if (el.ChildNodes.Count > 0)
                {
                    XmlElement cEl = el; // child element
                    try
                    {
                        string clock = cEl["clock"].FirstChild.Value;
                        string reset = cEl["reset"].FirstChild.Value;
                        string Out = cEl["out"].FirstChild.Value;
                        string Value = cEl["value"].FirstChild.Value;
                        string Comment = cEl["comment"].FirstChild?.Value ?? "";
                        DataRow counter = CountersTable.NewRow();
                        counter["Clock"] = clock;
                        counter["Reset"] = reset;
                        counter["Out"] = Out;
                        counter["Value"] = Value;
                        counter["Comment"] = Comment;
                        CountersTable.Rows.Add(counter);
                    }
                    catch { }
                }
            }

            try
            {
                // All dosers share one try, so a failure in any doser stops the rest; dosers added
                // before it stay in DoserDatas.
                XmlElement dosers = doc["CALBEDOR"]["dosers"];
                int count = int.Parse(dosers.GetAttribute("count"));
                int cur = 0;
                foreach (XmlElement el in dosers)
                {
                    cur++;
                    if (count >= cur && el.Name == "doser")
                    {
                        XmlElement dosEl = el; // Doser element
                        Compilers.Compiler.DoserData doserData = new Compilers.Compiler.DoserData();
                        doserData.Type = byte.Parse(dosEl["dozator_type"].FirstChild.Value);
                        // The file stores one less than the component count and SaveProject_ETXX
                        // writes CompCount minus 1. Example: NOfComp 3 loads as CompCount 4, so up
                        // to four speed components are read.
                        doserData.CompCount = (byte)(byte.Parse(dosEl["NOfComp"].FirstChild.Value) + 1);
                        doserData.ET04Addr = byte.Parse(dosEl["et04_adr"].FirstChild.Value);
                        doserData.ET04Channel = byte.Parse(dosEl["et04_channel"].FirstChild.Value);

                        // Optional settings get defaults when their element is absent: Md 0, Vd
                        // 1000, both pauses 3, Zero and Empty 10, LCD_Dot 1. An element that is
                        // present but empty throws.
                        doserData.Md = dosEl["md"] == null ? decimal.Zero : decimal.Parse(dosEl["md"].FirstChild.Value);
                        doserData.Vd = dosEl["vd"] == null ? 1000 : decimal.Parse(dosEl["vd"].FirstChild.Value);
                        doserData.PauIn = dosEl["pau_in"] == null ? 3 : decimal.Parse(dosEl["pau_in"].FirstChild.Value);
                        doserData.PauOut = dosEl["pau_out"] == null ? 3 : decimal.Parse(dosEl["pau_out"].FirstChild.Value);
                        doserData.Zero = dosEl["zero"] == null ? 10 : decimal.Parse(dosEl["zero"].FirstChild.Value);
                        doserData.Empty = dosEl["empty"] == null ? 10 : decimal.Parse(dosEl["empty"].FirstChild.Value);
                        doserData.LCD_Dot = dosEl["lcd_dot"] == null ? (byte)1 : (byte)decimal.Parse(dosEl["lcd_dot"].FirstChild.Value);

                        XmlElement flagsEl = dosEl["flags"];
                        // Each flag accepts either a plain number, used directly, or a name
                        // resolved through Compiler.GetReg. Example: 120 stays 120, while text
                        // that is not a ushort is passed to GetReg and its result parsed. Unlike
                        // the ET02 reader, DozPause and DozReserved have no fallback for an empty
                        // element here.
                        if (UInt16.TryParse(flagsEl["flag_error_load"].FirstChild.Value.ToString(), out ushort regValue))
                            doserData.Flags.Doz_Error = ushort.Parse(flagsEl["flag_error_load"].FirstChild.Value.ToString());
                        else
                            doserData.Flags.Doz_Error = ushort.Parse(MainForm.Compiler.GetReg(flagsEl["flag_error_load"].FirstChild.Value).ToString());

                        if (UInt16.TryParse(flagsEl["error_zero"].FirstChild.Value.ToString(), out regValue))
                            doserData.Flags.Doz_Error_Zerro = ushort.Parse(flagsEl["error_zero"].FirstChild.Value.ToString()); 
                        else
                            doserData.Flags.Doz_Error_Zerro = ushort.Parse(MainForm.Compiler.GetReg(flagsEl["error_zero"].FirstChild.Value).ToString());

                        if (UInt16.TryParse(flagsEl["wait_weighter"].FirstChild.Value.ToString(), out regValue))
                            doserData.Flags.Doz_Wait_Weigher = ushort.Parse(flagsEl["wait_weighter"].FirstChild.Value.ToString());
                        else
                            doserData.Flags.Doz_Wait_Weigher = ushort.Parse(MainForm.Compiler.GetReg(flagsEl["wait_weighter"].FirstChild.Value).ToString());;

                        if (UInt16.TryParse(flagsEl["substr_flag"].FirstChild.Value.ToString(), out regValue))
                            doserData.Flags.Doz_Zerro_Ignore = ushort.Parse(flagsEl["substr_flag"].FirstChild.Value.ToString());
                        else
                            doserData.Flags.Doz_Zerro_Ignore = ushort.Parse(MainForm.Compiler.GetReg(flagsEl["substr_flag"].FirstChild.Value).ToString());;



                        if (UInt16.TryParse(flagsEl["DozAllow"].FirstChild.Value.ToString(), out regValue))
                            doserData.Flags.DozAllow = ushort.Parse(flagsEl["DozAllow"].FirstChild.Value.ToString());
                        else
                            doserData.Flags.DozAllow = ushort.Parse(MainForm.Compiler.GetReg(flagsEl["DozAllow"].FirstChild.Value).ToString());;

                        if (UInt16.TryParse(flagsEl["DozOpen"].FirstChild.Value.ToString(), out regValue))
                            doserData.Flags.DozOpen = ushort.Parse(flagsEl["DozOpen"].FirstChild.Value.ToString());
                        else
                            doserData.Flags.DozOpen = ushort.Parse(MainForm.Compiler.GetReg(flagsEl["DozOpen"].FirstChild.Value).ToString());

                        if (UInt16.TryParse(flagsEl["DozEnd"].FirstChild.Value.ToString(), out regValue))
                            doserData.Flags.DozEnd = ushort.Parse(flagsEl["DozEnd"].FirstChild.Value.ToString());
                        else
                            doserData.Flags.DozEnd = ushort.Parse(MainForm.Compiler.GetReg(flagsEl["DozEnd"].FirstChild.Value).ToString());

                        if (UInt16.TryParse(flagsEl["DozEmpty"].FirstChild.Value.ToString(), out regValue))
                            doserData.Flags.DozEmpty = ushort.Parse(flagsEl["DozEmpty"].FirstChild.Value.ToString());
                        else
                            doserData.Flags.DozEmpty = ushort.Parse(MainForm.Compiler.GetReg(flagsEl["DozEmpty"].FirstChild.Value).ToString());


                        if (UInt16.TryParse(flagsEl["DozPause"].FirstChild.Value.ToString(), out regValue))
                            doserData.Flags.DozPause = ushort.Parse(flagsEl["DozPause"].FirstChild.Value.ToString());
                        else
                            doserData.Flags.DozPause = ushort.Parse(MainForm.Compiler.GetReg(flagsEl["DozPause"].FirstChild.Value).ToString());


                        // The DozReserved element feeds DozReset, and SaveProject_ETXX writes
                        // DozReset back under the same element name.
                        if (UInt16.TryParse(flagsEl["DozReserved"].FirstChild.Value.ToString(), out regValue))
                            doserData.Flags.DozReset = ushort.Parse(flagsEl["DozReserved"].FirstChild.Value.ToString());
                        else
                            doserData.Flags.DozReset = ushort.Parse(MainForm.Compiler.GetReg(flagsEl["DozReserved"].FirstChild.Value).ToString());

                        XmlElement spElement = flagsEl["speed_12"];
                        int i = 0;
                        // Speed pairs follow the same number-or-name rule; i advances only on
                        // speed_2, and components beyond CompCount are ignored.
                        foreach (XmlElement speedEl in spElement)
                        {
                            if (speedEl.Name == "component" && i < doserData.CompCount)
                            { 
                                if (UInt16.TryParse(speedEl["speed_1"].FirstChild.Value.ToString(), out regValue))
                                    doserData.Flags.Speed_12[i, 0] = ushort.Parse(speedEl["speed_1"].FirstChild.Value.ToString());
                                else
                                    doserData.Flags.Speed_12[i, 0] = ushort.Parse(MainForm.Compiler.GetReg(speedEl["speed_1"].FirstChild.Value).ToString());

                                if (UInt16.TryParse(speedEl["speed_2"].FirstChild.Value.ToString(), out regValue))
                                    doserData.Flags.Speed_12[i++, 1] = ushort.Parse(speedEl["speed_2"].FirstChild.Value.ToString());
                                else
                                    doserData.Flags.Speed_12[i++, 1] = ushort.Parse(MainForm.Compiler.GetReg(speedEl["speed_2"].FirstChild.Value).ToString());
                            }
                        }
                        // Weight point slots follow child positions as in the ET02 reader, and reg
                        // accepts either a number or a register name.
                        XmlElement wpsEl = dosEl["wps"];
                        doserData.WPNum = byte.Parse(wpsEl.Attributes["count"].Value);
                        for (int i1 = 0; i1 < wpsEl.ChildNodes.Count; i1++)
                        {
                            XmlElement wpEl = wpsEl.ChildNodes[i1] as XmlElement;
                            if (wpEl.Name == "wp")
                            {
                                if (doserData.wPs[i1] == null)
                                    doserData.wPs[i1] = new Compilers.Compiler.WPData();
                                doserData.wPs[i1].weight = float.Parse(wpEl["weight"].FirstChild.Value);
                                doserData.wPs[i1].gist = float.Parse(wpEl["gist"].FirstChild.Value);
                                if (UInt16.TryParse(wpEl["reg"].FirstChild.Value.ToString(), out regValue))
                                    doserData.wPs[i1].reg = ushort.Parse(wpEl["reg"].FirstChild.Value.ToString());
                                else
                                    doserData.wPs[i1].reg = ushort.Parse(MainForm.Compiler.GetReg(wpEl["reg"].FirstChild.Value).ToString());
                            }
                        }
                        DoserDatas.Add(doserData);
                    }
                }
            } catch { }

            try
            {
                // The mode attribute selects an entry in the main form's mode list and
                // tsWMode_Update then runs; a missing element or a bad value selects entry 0
                // without that update.
                XmlElement c_mode = doc["CALBEDOR"]["c_mode"];
                Parent_M.tsWMode.SelectedIndex = Convert.ToInt32(c_mode.GetAttribute("mode"));
                Parent_M.tsWMode_Update();
            }
            catch { Parent_M.tsWMode.SelectedIndex = 0; }



            try
            {
                // Each watch list has its own try: a missing section is skipped, and a variable
                // without pwName text is dropped on its own.
                foreach (XmlElement el in doc["CALBEDOR"]["watch"])
                {
                    if (el.ChildNodes.Count > 0)
                    {
                        XmlElement cEl = el; // child element
                        try
                        {
                            string In = cEl["pwName"].FirstChild.Value;
                            DataRow row = dgvParamWatchTable_1.NewRow();
                            row["pwName"] = In;
                            dgvParamWatchTable_1.Rows.Add(row);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch { }
            try
            {
                // The second and third watch lists follow the same rules into their own tables.
                foreach (XmlElement el in doc["CALBEDOR"]["watch_2"])
                {
                    if (el.ChildNodes.Count > 0)
                    {
                        XmlElement cEl = el; // child element
                        try
                        {
                            string In = cEl["pwName"].FirstChild.Value;
                            DataRow row = dgvParamWatchTable_2.NewRow();
                            row["pwName"] = In;
                            dgvParamWatchTable_2.Rows.Add(row);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch { }

            try
            {
                foreach (XmlElement el in doc["CALBEDOR"]["watch_3"])
                {
                    if (el.ChildNodes.Count > 0)
                    {
                        XmlElement cEl = el; // child element
                        try
                        {
                            string In = cEl["pwName"].FirstChild.Value;
                            DataRow row = dgvParamWatchTable_3.NewRow();
                            row["pwName"] = In;
                            dgvParamWatchTable_3.Rows.Add(row);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch { }
                       
            try
            {
                // Every csetup child with content overwrites l_CSetting, so the last setup element
                // wins. If iterating csetup itself throws, for instance because the section is
                // missing, the main form's default settings are applied instead.
                foreach(XmlElement el in doc["CALBEDOR"]["csetup"])
                {
                    if (el.ChildNodes.Count > 0)
                    {
                        XmlElement cEl = el; // child element
                        // The fields from etport through tcptimeout are required: if any of them
                        // is missing or not a number, the rest of this element, optional fields
                        // included, is skipped without notice.
                        try
                        {
                            l_CSetting.Controller_ET_Port = (byte)Convert.ToInt16(cEl["etport"].FirstChild.Value);
                            l_CSetting.Controller_Uart_Port = (byte)Convert.ToInt16(cEl["pcport"].FirstChild.Value);
                            l_CSetting.Controller_Address = (byte)Convert.ToInt16(cEl["address"].FirstChild.Value);

                            // IP address and mask are stored as four separate bytes each, ip0 and
                            // mask0 first.
                            l_CSetting.Controller_IP[0] = Convert.ToByte(cEl["ip0"].FirstChild.Value);
                            l_CSetting.Controller_IP[1] = Convert.ToByte(cEl["ip1"].FirstChild.Value);
                            l_CSetting.Controller_IP[2] = Convert.ToByte(cEl["ip2"].FirstChild.Value);
                            l_CSetting.Controller_IP[3] = Convert.ToByte(cEl["ip3"].FirstChild.Value);

                            l_CSetting.Controller_Mask[0] = Convert.ToByte(cEl["mask0"].FirstChild.Value);
                            l_CSetting.Controller_Mask[1] = Convert.ToByte(cEl["mask1"].FirstChild.Value);
                            l_CSetting.Controller_Mask[2] = Convert.ToByte(cEl["mask2"].FirstChild.Value);
                            l_CSetting.Controller_Mask[3] = Convert.ToByte(cEl["mask3"].FirstChild.Value);

                            // Five UART speed entries and five timeout entries are indexed 0 to 4.
                            l_CSetting.Controller_UartSpeed[0] = Convert.ToByte(cEl["speed0"].FirstChild.Value);
                            l_CSetting.Controller_UartSpeed[1] = Convert.ToByte(cEl["speed1"].FirstChild.Value);
                            l_CSetting.Controller_UartSpeed[2] = Convert.ToByte(cEl["speed2"].FirstChild.Value);
                            l_CSetting.Controller_UartSpeed[3] = Convert.ToByte(cEl["speed3"].FirstChild.Value);
                            l_CSetting.Controller_UartSpeed[4] = Convert.ToByte(cEl["speed4"].FirstChild.Value);

                            l_CSetting.Controller_Uart_TimeOut[0] = Convert.ToByte(cEl["timeout0"].FirstChild.Value);
                            l_CSetting.Controller_Uart_TimeOut[1] = Convert.ToByte(cEl["timeout1"].FirstChild.Value);
                            l_CSetting.Controller_Uart_TimeOut[2] = Convert.ToByte(cEl["timeout2"].FirstChild.Value);
                            l_CSetting.Controller_Uart_TimeOut[3] = Convert.ToByte(cEl["timeout3"].FirstChild.Value);
                            l_CSetting.Controller_Uart_TimeOut[4] = Convert.ToByte(cEl["timeout4"].FirstChild.Value);

                            l_CSetting.Controller_TCP_TimeOut = (ushort)Convert.ToInt16(cEl["tcptimeout"].FirstChild.Value);

                            // The later fields each have their own fallback so files lacking them
                            // still load: TimeOutInput 15, Main_Period 10, exchange_st_addr 5000,
                            // and 0 for all the others.
                            try { l_CSetting.TimeOutInput = Convert.ToByte(cEl["timeoutinput"].FirstChild.Value); } catch { l_CSetting.TimeOutInput = 15; }

                            try { l_CSetting.ET_81Version = Convert.ToByte(cEl["et81version"].FirstChild.Value); } catch { l_CSetting.ET_81Version = (byte)0; }
                            try { l_CSetting.et_04_REG_Count = Convert.ToByte(cEl["et_04_reg_count"].FirstChild.Value); } catch { l_CSetting.et_04_REG_Count = (byte)0; }
                            try { l_CSetting.doz_pause_en = Convert.ToByte(cEl["doz_pause_en"].FirstChild.Value); } catch { l_CSetting.doz_pause_en = (byte)0; }
                            try { l_CSetting.Main_Period = Convert.ToByte(cEl["main_period"].FirstChild.Value); } catch { l_CSetting.Main_Period = (byte)10; }
                            try { l_CSetting.exchange_st_addr = Convert.ToUInt16(cEl["exchange_st_addr"].FirstChild.Value); } catch { l_CSetting.exchange_st_addr = 5000; }
                            try { l_CSetting.interupts_en = Convert.ToByte(cEl["interupts_en"].FirstChild.Value); } catch { l_CSetting.interupts_en = (byte)0; }
                            try { l_CSetting.AUTO_NEGOTIATION_OFF = Convert.ToByte(cEl["auto_negotiation_off"].FirstChild.Value); } catch { l_CSetting.AUTO_NEGOTIATION_OFF = (byte)0; }
                            try { l_CSetting.Manual_Calc_ON = Convert.ToByte(cEl["manual_calc_on"].FirstChild.Value); } catch { l_CSetting.Manual_Calc_ON = (byte)0; }
                            try { l_CSetting.ADC_ON = Convert.ToByte(cEl["adc_on"].FirstChild.Value); } catch { l_CSetting.ADC_ON = (byte)0; }
                           

                        }
                        catch
                        { }
                    }
                }

            }
            catch { Parent_M.SetCSettingDef(); }

            //load libs
            Parent_M.m_LibraryModules.Load_LModules_From_File(doc);

            // Modules
            Parent_M.m_ModulesWindowEX.ModulesWindowEX_Load(null, null); // Clean Modules
            // Reads the document's modules into the modules window after the reset call above has
            // run.
            Parent_M.m_ModulesWindowEX.Load_Modules_From_File(doc);
            try
            {
                // The table is cleared first, so a missing or damaged section leaves it empty and
                // skips the block list reload. The count attribute is read, but the loop goes by
                // the child elements themselves.
                Parent_M.WP_Memory_Table.Clear();
                XmlElement wp_memory_table = doc["CALBEDOR"]["wp_memory_table"];
                int wp_table_count = Convert.ToUInt16(wp_memory_table.GetAttribute("count"));
                foreach (XmlElement el in wp_memory_table)
                {
                    MainForm.WP_Memory_Table_C wp_m_c = new MainForm.WP_Memory_Table_C();
                    if (el.ChildNodes.Count > 0)
                    {
                        try
                        {
                            wp_m_c.function_index = Convert.ToInt16(el["function_index"].FirstChild.Value);
                            wp_m_c.function_call_index = Convert.ToInt16(el["function_call_index"].FirstChild.Value);
                            Parent_M.WP_Memory_Table.Add(wp_m_c);
                        }
                        catch { }
                    }
                }
                // The block list is reloaded only after the weight-point table was rebuilt without
                // an exception.
                Parent_M.m_blocksBrowser.ReloadBlocks_List();
            }
            catch { }
            
            if (doc["CALBEDOR"]["ui_opened_editors"] is not null)
            {
                // Editor paths are stored as one string joined with a comma and a space; splitting
                // on the same separator restores them as long as no path contains it.
                // SaveProject_ETXX writes this element only when at least one editor is open.
                OpenedEditors = doc["CALBEDOR"]["ui_opened_editors"].FirstChild.Value.Split(new[] {", "}, StringSplitOptions.RemoveEmptyEntries).ToList();
            }
            else
            {
                OpenedEditors = new List<string>();
            }

            if (Load_From_Memory)
            {
                // A project loaded from memory has no folder, and its name only marks where it
                // came from.
                ProjectPath = "";
                ProjectName = "Loaded From Memory";
            }
            else
            {
                // ProjectName keeps the file's extension, and ProjectPath becomes its folder.
                FileInfo fi = new FileInfo(path);
                ProjectPath = fi.DirectoryName;
                ProjectName = fi.Name;
            }
            // Marks the main form's text as saved, since it now matches what was loaded.
            Program.MainForm.TextNotSaved = false;

            //Project Loaded = true
            ProjectLoaded = true;
        }

        /// <summary>
        /// Таблица опроса модулей из упакованных значений (Compiler.PollTable.Value)
        /// </summary>
        private static void ReadPollTable(JToken modules, List<Compiler.PollTable> table)
        {
            // Each token is a packed unsigned number: bits 0 to 7 give the address, bits 8 and 9
            // the type, bits 11 to 19 the input registers and bits 20 to 28 the output registers;
            // bit 10 is not read. Example: 3150341 gives Adr 5, Type 2, RegsIn 2, RegsOut 3.
            // Entries are appended, so the caller's list keeps its earlier contents.
            foreach (JToken tk in modules)
            {
                uint val = Convert.ToUInt32(tk);
                Compiler.PollTable pt = new Compiler.PollTable();
                pt.Adr = val & 255u;
                pt.Type = (val >> 8) & 3u;
                pt.RegsIn = (val >> 11) & 511u;
                pt.RegsOut = (val >> 20) & 511u;
                table.Add(pt);
            }
        }

        /// <summary>
        /// Joins the text of each child line with newline separators and no trailing newline; an
        /// empty line element contributes an empty line. Example: lines a, an empty one and b give
        /// a\n\nb. Any exception, including a null element, is logged to logs/_Err_Log.txt and
        /// yields an empty string.
        /// </summary>
        private string GetProgramText(XmlElement element)
        {
            string res = "";
            try
            {
                foreach (XmlElement el in element.ChildNodes)
                {
                    if (el != element.FirstChild)
                        res += "\n";
                    if (el.ChildNodes.Count > 0)
                    {
                        var value = el.ChildNodes[0].Value;
                        res += value;
                    }
                }
            }
            catch (Exception e)
            {
                Loggin.TextLog(DateTime.Now + "\t Errr " + e.ToString(), "logs/_Err_Log.txt", false, true);
                res = "";
            }
            return res;
        }

        /// <summary>
        /// Builds the Lines.json content for ET13 and ETXX: FixedParams and Channels as arrays of
        /// names taken from Labels and Channels, and Params, Lamps and Buttons as arrays of
        /// objects. These key and field names are the ones LoadGenericProject reads back, so
        /// renaming one here needs the same change there.
        /// </summary>
        private JObject GetLinesJson()
        {
            JObject lines = new JObject();

            JArray fparams = new JArray();
            foreach (DataRow r in Labels.Rows)
            {
                fparams.Add(r["Name"]);
            }
            lines.Add("FixedParams", fparams);

            JArray channels = new JArray();
            foreach (DataRow r in Channels.Rows)
            {
                channels.Add(r["Name"]);
            }
            lines.Add("Channels", channels);

            JArray parms = new JArray();
            foreach (DataRow r in Params.Rows)
            {
                JObject parameter = new JObject();
                parameter.Add("Name", r["Name"].ToString());
                parameter.Add("Value", r["Value"].ToString());
                parms.Add(parameter);
            }
            lines.Add("Params", parms);

            JArray lamps = new JArray();
            foreach (DataRow r in Lamps.Rows)
            {
                JObject lamp = new JObject();
                lamp.Add("Name", r["Name"].ToString());
                lamp.Add("Reg", r["Reg"].ToString());
                lamps.Add(lamp);
            }
            lines.Add("Lamps", lamps);

            JArray buttons = new JArray();
            foreach (DataRow r in Buttons.Rows)
            {
                JObject button = new JObject();
                button.Add("Name", r["Name"].ToString());
                button.Add("Reg", r["Reg"].ToString());
                buttons.Add(button);
            }
            lines.Add("Buttons", buttons);
            return lines;
        }

        /// <summary>
        /// Writes the whole ETXX project as tab-indented XML in sections that LoadETXXProject reads
        /// by name. With upload_flag the XML goes to FileName plus .xml, is read back into
        /// byte_to_send and deleted, and ProjectPath, ProjectName and the unsaved-text flag stay as
        /// they were. Multifile projects leave out the program text, logic text and file system
        /// dump and write calbedor.txt, logic.txt and the file system tree into ProjectPath
        /// instead. Timers, counters, dosers and watch lists come from the main form's data.
        /// </summary>
        public void SaveProject_ETXX(string FileName, bool upload_flag = false)
        {
            string fileNameTemp = FileName;
            // Code is taken from the main form's editors at save time, not from CalbedorText or
            // LogicText.
            string[] calbedor_temp = Parent_M.Get_Calbedor_Code();
            string[] logic_temp = Parent_M.Get_Logic_Code();

            if (upload_flag)
                fileNameTemp = FileName + ".xml";
            using (XmlTextWriter writer = new XmlTextWriter(fileNameTemp, Encoding.UTF8))
            {
                writer.Formatting = Formatting.Indented;
                writer.Indentation = 1;
                writer.IndentChar = '\t';
                writer.WriteStartDocument(); //CALBEDOR

                writer.WriteStartElement("CALBEDOR");
                writer.WriteStartElement("project");

                // MajorVer is written as bare text right after its type element while the other
                // parts use a value element; the loader takes each property's last child, so both
                // forms read back.
                writer.WriteStartElement("property");
                writer.WriteElementString("type", "MajorVer");
                writer.WriteString(MajorVer);
                writer.WriteEndElement();

                writer.WriteStartElement("property");
                writer.WriteElementString("type", "MinorVer");
                writer.WriteElementString("value", MinorVer);
                writer.WriteEndElement();

                writer.WriteStartElement("property");
                writer.WriteElementString("type", "PatchVer");
                writer.WriteElementString("value", PatchVer);
                writer.WriteEndElement();

                writer.WriteStartElement("property");
                writer.WriteElementString("type", "BuildVer");
                writer.WriteElementString("value", BuildVer);
                writer.WriteEndElement();

                writer.WriteStartElement("property");
                writer.WriteElementString("type", "LabelVer");
                writer.WriteElementString("value", LabelVer);
                writer.WriteEndElement();

                // Written as True or False, the exact text the loader compares against.
                writer.WriteStartElement("property");
                writer.WriteElementString("type", "IsMultifileProject");
                writer.WriteElementString("value", IsMultifileProject.ToString());
                writer.WriteEndElement();

                writer.WriteEndElement(); //project

                FileInfo fi;

                //program_text
                if (!IsMultifileProject)
                {
                    writer.WriteStartElement("program_text");
                    // The lines attribute is written for reference; GetProgramText reads the line
                    // elements themselves.
                    writer.WriteAttributeString("lines", Convert.ToString(calbedor_temp.Length));
                    for (int i = 0; i < calbedor_temp.Length; i++)
                    {
                        writer.WriteElementString("line", calbedor_temp[i]);
                    }
                    writer.WriteEndElement();
                }

                //logic_text
                if (!IsMultifileProject)
                {
                    writer.WriteStartElement("logic_text");
                    writer.WriteAttributeString("lines_L", Convert.ToString(logic_temp.Length));
                    for (int i = 0; i < logic_temp.Length; i++)
                    {
                        writer.WriteElementString("line_L", logic_temp[i]);
                    }
                    writer.WriteEndElement();
                }

                // FILE SYSTEM DUMP
                if (!IsMultifileProject)
                {
                    writer.WriteStartElement("fs_dump");
                    // The virtual file system is embedded as Base64 of BririnexProvider.Save,
                    // which LoadETXXProject decodes from fs_dump's value element.
                    writer.WriteElementString("value", Convert.ToBase64String(BririnexProvider.Save(MainForm.FileSystem)));
                    writer.WriteEndElement();
                }

                // REG_MEMORY
                writer.WriteStartElement("memory");
                writer.WriteStartElement("ram");

                writer.WriteStartElement("variable");
                writer.WriteElementString("type", "char");
                writer.WriteElementString("count", RAMCharCount.ToString());
                writer.WriteEndElement();

                writer.WriteStartElement("variable");
                writer.WriteElementString("type", "uchar");
                writer.WriteElementString("count", RAMUCharCount.ToString());
                writer.WriteEndElement();

                writer.WriteStartElement("variable");
                writer.WriteElementString("type", "short");
                writer.WriteElementString("count", RAMShortCount.ToString());
                writer.WriteEndElement();

                writer.WriteStartElement("variable");
                writer.WriteElementString("type", "ushort");
                writer.WriteElementString("count", RAMUShortCount.ToString());
                writer.WriteEndElement();

                writer.WriteStartElement("variable");
                writer.WriteElementString("type", "int");
                writer.WriteElementString("count", RAMIntCount.ToString());
                writer.WriteEndElement();

                writer.WriteStartElement("variable");
                writer.WriteElementString("type", "uint");
                writer.WriteElementString("count", RAMUIntCount.ToString());
                writer.WriteEndElement();

                writer.WriteStartElement("variable");
                writer.WriteElementString("type", "long");
                writer.WriteElementString("count", RAMLongCount.ToString());
                writer.WriteEndElement();

                writer.WriteStartElement("variable");
                writer.WriteElementString("type", "ulong");
                writer.WriteElementString("count", RAMULongCount.ToString());
                writer.WriteEndElement();

                writer.WriteStartElement("variable");
                writer.WriteElementString("type", "float");
                writer.WriteElementString("count", RAMFloatCount.ToString());
                writer.WriteEndElement();

                writer.WriteStartElement("variable");
                writer.WriteElementString("type", "double");
                writer.WriteElementString("count", RAMDoubleCount.ToString());
                writer.WriteEndElement();
                writer.WriteEndElement();

                writer.WriteStartElement("fram");
                writer.WriteStartElement("variable");
                writer.WriteElementString("type", "char");
                writer.WriteElementString("count", FRAMCharCount.ToString());
                writer.WriteEndElement();

                writer.WriteStartElement("variable");
                writer.WriteElementString("type", "uchar");
                writer.WriteElementString("count", FRAMUCharCount.ToString());
                writer.WriteEndElement();

                writer.WriteStartElement("variable");
                writer.WriteElementString("type", "short");
                writer.WriteElementString("count", FRAMShortCount.ToString());
                writer.WriteEndElement();

                writer.WriteStartElement("variable");
                writer.WriteElementString("type", "ushort");
                writer.WriteElementString("count", FRAMUShortCount.ToString());
                writer.WriteEndElement();

                writer.WriteStartElement("variable");
                writer.WriteElementString("type", "int");
                writer.WriteElementString("count", FRAMIntCount.ToString());
                writer.WriteEndElement();

                writer.WriteStartElement("variable");
                writer.WriteElementString("type", "uint");
                writer.WriteElementString("count", FRAMUIntCount.ToString());
                writer.WriteEndElement();

                writer.WriteStartElement("variable");
                writer.WriteElementString("type", "long");
                writer.WriteElementString("count", FRAMLongCount.ToString());
                writer.WriteEndElement();

                writer.WriteStartElement("variable");
                writer.WriteElementString("type", "ulong");
                writer.WriteElementString("count", FRAMULongCount.ToString());
                writer.WriteEndElement();

                writer.WriteStartElement("variable");
                writer.WriteElementString("type", "float");
                writer.WriteElementString("count", FRAMFloatCount.ToString());
                writer.WriteEndElement();

                writer.WriteStartElement("variable");
                writer.WriteElementString("type", "double");
                writer.WriteElementString("count", FRAMDoubleCount.ToString());
                writer.WriteEndElement();

                // fram_size travels as an extra variable entry in the fram list, matching the
                // loader's switch.
                writer.WriteStartElement("variable");
                writer.WriteElementString("type", "fram_size");
                writer.WriteElementString("count", FRAM_Size.ToString());
                writer.WriteEndElement();
                writer.WriteEndElement();

                // Extended regions are written inside memory, after fram and before the memory
                // element closes.
                Parent_M.browser.propertiesWindow.Save_Memory_EX_To_File(writer);
                writer.WriteEndElement();

                //TIMERS
                writer.WriteStartElement("timers");
                // The count comes from the main form's table, and the field is then pointed at
                // that same table, so later code using TimersTable sees the main form's rows.
                writer.WriteAttributeString("count", Convert.ToString(MainForm.TimersTable.Rows?.Count??0));
                TimersTable = MainForm.TimersTable;
                for (int i = 0; i < (TimersTable?.Rows.Count ?? 0); i++) //Each <Timer...
                {
                    writer.WriteStartElement("timer");

                    // Cells are read by position 0 to 3 as in, out, value and comment.
                    writer.WriteElementString("in", Convert.ToString(TimersTable.Rows[i][0]));
                    writer.WriteElementString("out", Convert.ToString(TimersTable.Rows[i][1]));
                    writer.WriteElementString("value", Convert.ToString(TimersTable.Rows[i][2]));
                    writer.WriteElementString("comment", Convert.ToString(TimersTable.Rows[i][3]));

                    writer.WriteEndElement();
                }
                writer.WriteEndElement();

                //TIMERS 100 mS
                writer.WriteStartElement("timers_100msec");
                writer.WriteAttributeString("count", Convert.ToString(MainForm.TimersMsTable.Rows?.Count ?? 0));
                TimersMsTable = MainForm.TimersMsTable;
                for (int i = 0; i < (TimersMsTable?.Rows.Count ?? 0); i++) //Each <Timer...
                {
                    writer.WriteStartElement("timer");

                    writer.WriteElementString("in", Convert.ToString(TimersMsTable.Rows[i][0]));
                    writer.WriteElementString("out", Convert.ToString(TimersMsTable.Rows[i][1]));
                    writer.WriteElementString("value", Convert.ToString(TimersMsTable.Rows[i][2]));
                    writer.WriteElementString("comment", Convert.ToString(TimersMsTable.Rows[i][3]));

                    writer.WriteEndElement();
                }
                writer.WriteEndElement();

                // Counters
                writer.WriteStartElement("counters");
                // Counters use five positional cells: clock, reset, out, value, comment.
                writer.WriteAttributeString("count", Convert.ToString(MainForm.CountersTable.Rows.Count));
                CountersTable = MainForm.CountersTable;
                for (int i = 0; i < (CountersTable?.Rows.Count ?? 0); i++) //Each <counter...
                {
                    writer.WriteStartElement("counter");

                    writer.WriteElementString("clock", Convert.ToString(CountersTable.Rows[i][0]));
                    writer.WriteElementString("reset", Convert.ToString(CountersTable.Rows[i][1]));
                    writer.WriteElementString("out", Convert.ToString(CountersTable.Rows[i][2]));
                    writer.WriteElementString("value", Convert.ToString(CountersTable.Rows[i][3]));
                    writer.WriteElementString("comment", Convert.ToString(CountersTable.Rows[i][4]));

                    writer.WriteEndElement();
                }
                writer.WriteEndElement();

                // Dosers
                writer.WriteStartElement("dosers");
                // Dosers come from the main form's doserDatas list, not from this object's
                // DoserDatas.
                writer.WriteAttributeString("count", Convert.ToString(MainForm.doserDatas.Count));
                for (int i = 0; i < MainForm.doserDatas.Count; i++)
                {
                    writer.WriteStartElement("doser");
                    writer.WriteElementString("dozator_type", Convert.ToString(MainForm.doserDatas[i].Type));
                    // Stored as CompCount minus 1; the loader adds 1 back.
                    writer.WriteElementString("NOfComp", Convert.ToString(MainForm.doserDatas[i].CompCount - 1));
                    writer.WriteElementString("et04_adr", Convert.ToString(MainForm.doserDatas[i].ET04Addr));
                    writer.WriteElementString("et04_channel", Convert.ToString(MainForm.doserDatas[i].ET04Channel));

                    writer.WriteElementString("md", Convert.ToString(MainForm.doserDatas[i].Md));
                    writer.WriteElementString("vd", Convert.ToString(MainForm.doserDatas[i].Vd));
                    writer.WriteElementString("pau_in", Convert.ToString(MainForm.doserDatas[i].PauIn));
                    writer.WriteElementString("pau_out", Convert.ToString(MainForm.doserDatas[i].PauOut));
                    writer.WriteElementString("zero", Convert.ToString(MainForm.doserDatas[i].Zero));
                    writer.WriteElementString("empty", Convert.ToString(MainForm.doserDatas[i].Empty));
                    writer.WriteElementString("lcd_dot", Convert.ToString(MainForm.doserDatas[i].LCD_Dot));

                    writer.WriteStartElement("flags");

                    writer.WriteElementString("flag_error_load", Convert.ToString(MainForm.doserDatas[i].Flags.Doz_Error));
                    writer.WriteElementString("error_zero", Convert.ToString(MainForm.doserDatas[i].Flags.Doz_Error_Zerro));
                    writer.WriteElementString("wait_weighter", Convert.ToString(MainForm.doserDatas[i].Flags.Doz_Wait_Weigher));
                    writer.WriteElementString("substr_flag", Convert.ToString(MainForm.doserDatas[i].Flags.Doz_Zerro_Ignore));

                    writer.WriteElementString("DozAllow", Convert.ToString(MainForm.doserDatas[i].Flags.DozAllow));
                    writer.WriteElementString("DozOpen", Convert.ToString(MainForm.doserDatas[i].Flags.DozOpen));
                    writer.WriteElementString("DozEnd", Convert.ToString(MainForm.doserDatas[i].Flags.DozEnd));
                    writer.WriteElementString("DozEmpty", Convert.ToString(MainForm.doserDatas[i].Flags.DozEmpty));
                    writer.WriteElementString("DozPause", Convert.ToString(MainForm.doserDatas[i].Flags.DozPause));
                    // DozReset is saved under the DozReserved element name that the loader reads.
                    writer.WriteElementString("DozReserved", Convert.ToString(MainForm.doserDatas[i].Flags.DozReset));
                    writer.WriteStartElement("speed_12");
                    // One component element per component, CompCount in all, each holding the two
                    // speed registers.
                    for (int j = 0; j < MainForm.doserDatas[i].CompCount; j++)
                    {
                        writer.WriteStartElement("component");
                        writer.WriteElementString("speed_1", Convert.ToString(MainForm.doserDatas[i].Flags.Speed_12[j, 0]));
                        writer.WriteElementString("speed_2", Convert.ToString(MainForm.doserDatas[i].Flags.Speed_12[j, 1]));
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteStartElement("wps");
                    // Exactly WPNum weight points are written from wPs, so entries 0 to WPNum
                    // minus 1 must exist.
                    writer.WriteAttributeString("count", Convert.ToString(MainForm.doserDatas[i].WPNum));

                    for (int j = 0; j < MainForm.doserDatas[i].WPNum; j++)
                    {
                        writer.WriteStartElement("wp");
                        writer.WriteElementString("weight", Convert.ToString(MainForm.doserDatas[i].wPs[j].weight));
                        writer.WriteElementString("gist", Convert.ToString(MainForm.doserDatas[i].wPs[j].gist));
                        writer.WriteElementString("reg", Convert.ToString(MainForm.doserDatas[i].wPs[j].reg));
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();


                //watch
                writer.WriteStartElement("watch");
                // Each watch table is taken from the main form, the field pointed at it, and one
                // variable element written per row with the first cell as pwName.
                writer.WriteAttributeString("count", Convert.ToString(MainForm.dgvParamWatchTable_1.Rows.Count));
                dgvParamWatchTable_1 = MainForm.dgvParamWatchTable_1;
                for (int i = 0; i < (dgvParamWatchTable_1?.Rows.Count ?? 0); i++) 
                {
                    writer.WriteStartElement("variable");

                    writer.WriteElementString("pwName", Convert.ToString(dgvParamWatchTable_1.Rows[i][0]));
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();

                writer.WriteStartElement("watch_2");
                writer.WriteAttributeString("count", Convert.ToString(MainForm.dgvParamWatchTable_2.Rows.Count));
                dgvParamWatchTable_2 = MainForm.dgvParamWatchTable_2;
                for (int i = 0; i < (dgvParamWatchTable_2?.Rows.Count ?? 0); i++) 
                {
                    writer.WriteStartElement("variable");

                    writer.WriteElementString("pwName", Convert.ToString(dgvParamWatchTable_2.Rows[i][0]));
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();

                writer.WriteStartElement("watch_3");
                writer.WriteAttributeString("count", Convert.ToString(MainForm.dgvParamWatchTable_3.Rows.Count));
                dgvParamWatchTable_3 = MainForm.dgvParamWatchTable_3;
                for (int i = 0; i < (dgvParamWatchTable_3?.Rows.Count ?? 0); i++) 
                {
                    writer.WriteStartElement("variable");

                    writer.WriteElementString("pwName", Convert.ToString(dgvParamWatchTable_3.Rows[i][0]));
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();

                //Cntrl settings
                try
                {
                    // Controller settings are written as a single setup element inside csetup with
                    // count fixed at 1; an exception here is swallowed and the remaining sections
                    // are still written.
                    writer.WriteStartElement("csetup");
                    writer.WriteAttributeString("count", "1");
                    writer.WriteStartElement("setup");
                    writer.WriteElementString("etport", Convert.ToString(l_CSetting.Controller_ET_Port));
                    writer.WriteElementString("pcport", Convert.ToString(l_CSetting.Controller_Uart_Port));
                    writer.WriteElementString("address", Convert.ToString(l_CSetting.Controller_Address));

                    writer.WriteElementString("ip0", Convert.ToString(l_CSetting.Controller_IP[0]));
                    writer.WriteElementString("ip1", Convert.ToString(l_CSetting.Controller_IP[1]));
                    writer.WriteElementString("ip2", Convert.ToString(l_CSetting.Controller_IP[2]));
                    writer.WriteElementString("ip3", Convert.ToString(l_CSetting.Controller_IP[3]));

                    writer.WriteElementString("mask0", Convert.ToString(l_CSetting.Controller_Mask[0]));
                    writer.WriteElementString("mask1", Convert.ToString(l_CSetting.Controller_Mask[1]));
                    writer.WriteElementString("mask2", Convert.ToString(l_CSetting.Controller_Mask[2]));
                    writer.WriteElementString("mask3", Convert.ToString(l_CSetting.Controller_Mask[3]));

                    writer.WriteElementString("speed0", Convert.ToString(l_CSetting.Controller_UartSpeed[0]));
                    writer.WriteElementString("speed1", Convert.ToString(l_CSetting.Controller_UartSpeed[1]));
                    writer.WriteElementString("speed2", Convert.ToString(l_CSetting.Controller_UartSpeed[2]));
                    writer.WriteElementString("speed3", Convert.ToString(l_CSetting.Controller_UartSpeed[3]));
                    writer.WriteElementString("speed4", Convert.ToString(l_CSetting.Controller_UartSpeed[4]));

                    writer.WriteElementString("timeout0", Convert.ToString(l_CSetting.Controller_Uart_TimeOut[0]));
                    writer.WriteElementString("timeout1", Convert.ToString(l_CSetting.Controller_Uart_TimeOut[1]));
                    writer.WriteElementString("timeout2", Convert.ToString(l_CSetting.Controller_Uart_TimeOut[2]));
                    writer.WriteElementString("timeout3", Convert.ToString(l_CSetting.Controller_Uart_TimeOut[3]));
                    writer.WriteElementString("timeout4", Convert.ToString(l_CSetting.Controller_Uart_TimeOut[4]));

                    writer.WriteElementString("tcptimeout", Convert.ToString(l_CSetting.Controller_TCP_TimeOut));

                    writer.WriteElementString("et81version", Convert.ToString(l_CSetting.ET_81Version));
                    writer.WriteElementString("et_04_reg_count", Convert.ToString(l_CSetting.et_04_REG_Count));
                    writer.WriteElementString("doz_pause_en", Convert.ToString(l_CSetting.doz_pause_en));
                    writer.WriteElementString("main_period", Convert.ToString(l_CSetting.Main_Period));
                    writer.WriteElementString("exchange_st_addr", Convert.ToString(l_CSetting.exchange_st_addr));
                    writer.WriteElementString("interupts_en", Convert.ToString(l_CSetting.interupts_en));

                    writer.WriteElementString("auto_negotiation_off", Convert.ToString(l_CSetting.AUTO_NEGOTIATION_OFF));
                    writer.WriteElementString("manual_calc_on", Convert.ToString(l_CSetting.Manual_Calc_ON));
                    writer.WriteElementString("adc_on", Convert.ToString(l_CSetting.ADC_ON));
                    writer.WriteElementString("timeoutinput", Convert.ToString(l_CSetting.TimeOutInput));

                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                catch
                { }

                // System Menu Mode
                writer.WriteStartElement("c_mode");
                // Saves the selected index of the main form's mode list, which LoadETXXProject
                // restores.
                writer.WriteAttributeString("mode", Convert.ToString(Parent_M.tsWMode.SelectedIndex));
                writer.WriteEndElement();

                //library
                Parent_M.m_LibraryModules.Save_LModules_To_File(writer);

                //MODULES 
                Parent_M.m_ModulesWindowEX.Save_Modules_To_File(writer);

                //WP_MEMORY_TABLE
                if (Parent_M.WP_Memory_Table.Count > 0)
                {
                    // The section is written only when the table has entries; the loader clears
                    // the table first, so an absent section loads as an empty table.
                    writer.WriteStartElement("wp_memory_table");
                    writer.WriteAttributeString("count", Parent_M.WP_Memory_Table.Count.ToString());
                    for (var i = 0; i < Parent_M.WP_Memory_Table.Count; i++)
                    {
                        writer.WriteStartElement("wp_var");
                        writer.WriteElementString("function_index", Convert.ToString(Parent_M.WP_Memory_Table[i].function_index));
                        writer.WriteElementString("function_call_index", Convert.ToString(Parent_M.WP_Memory_Table[i].function_call_index));
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }

                // Written only when at least one editor is open, joined with a comma and a space
                // as the loader expects.
                if(OpenedEditors?.Count > 0)
                {
                    writer.WriteStartElement("ui_opened_editors");
                    writer.WriteString(string.Join(", ", OpenedEditors));
                    writer.WriteEndElement();
                }

                // Only a real save updates ProjectPath and ProjectName from FileName; an upload
                // save keeps the current location.
                if (!upload_flag)
                {
                    fi = new FileInfo(FileName);
                    ProjectPath = fi.DirectoryName;
                    ProjectName = fi.Name;
                }

                // Multifile output goes into ProjectPath, the folder where LoadETXXProject looks
                // for calbedor.txt and logic.txt next to the project file.
                if (IsMultifileProject)
                {
                    var projectName = Path.GetFileNameWithoutExtension(ProjectName);
                    var path = ProjectPath;

                    if (!Directory.Exists(Path.Combine(path, ".upakignore")))
                    {
                        Directory.CreateDirectory(Path.Combine(path, ".upakignore"));
                    }

                    SolronorProvider.Save(path, MainForm.FileSystem.GetRoot());
                    // The texts are joined with newlines and the loader reads each back as a whole
                    // file.
                    File.WriteAllText(Path.Combine(path, "calbedor.txt"), string.Join("\n", calbedor_temp));
                    File.WriteAllText(Path.Combine(path, "logic.txt"), string.Join("\n", logic_temp));
                }

                ProjectLoaded = true;
                // Closing flushes the XML to disk, which has to happen before the upload branch
                // reads the temporary file back.
                writer.Close();
                if (upload_flag)
                {
                    // The temporary file is read back as text, encoded as UTF-8 into byte_to_send,
                    // and then removed.
                    string current_file = File.ReadAllText(FileName+".xml");
                    byte_to_send = Encoding.UTF8.GetBytes(current_file);
                    File.Delete(FileName + ".xml");
                }
                else
                    Program.MainForm.TextNotSaved = false;
            }
        }

        /// <summary>
        /// Only records ET13 as the controller type; nothing is read from path.
        /// </summary>
        public void LoadET13Project(string path)
        {
            ControllerType = Controllers.ET13;
        }

        /// <summary>
        /// Loads a project from a JSON manifest whose entries name resource files relative to the
        /// manifest's folder, then reads the files for the controller type it names. ET13 requires
        /// its two text files but treats unreadable lines, timers, modules and messages files as
        /// empty; ET02 and ETXX require every file and throw when one is missing. Exceptions are
        /// not caught here, so failures reach the caller. A controller type without a branch only
        /// sets ProjectPath and ControllerType before reporting success.
        /// </summary>
        public bool LoadGenericProject(string path)
        {
            JObject jObject = JObject.Parse(File.ReadAllText(path));
            ProjectPath = Path.GetDirectoryName(path);
            // Enum.Parse throws on a type name that Controllers does not define.
            ControllerType = (Controllers)Enum.Parse(typeof(Controllers), jObject["ControllerType"].ToString());
            if (ControllerType == Controllers.ET13)
            {
                // Resource paths are joined with a slash onto the manifest's folder.
                CalbedorText = File.ReadAllText(Path.GetDirectoryName(path) + "/" + jObject["CalbedorTextPath"].ToString());
                LogicText = File.ReadAllText(Path.GetDirectoryName(path) + "/" + jObject["LogicTextPath"].ToString());
                ProjectName = jObject["ProjectName"].ToString();

                string LinesText = "";
                try
                {
                    LinesText = File.ReadAllText(Path.GetDirectoryName(path) + "/" + jObject["LinesPath"].ToString());
                }
                catch { }

                string TimersText = "";
                try
                {
                    TimersText = File.ReadAllText(Path.GetDirectoryName(path) + "/" + jObject["TimersPath"].ToString());
                }
                catch { }

                string ModulesText = "";
                try
                {
                    ModulesText = File.ReadAllText(Path.GetDirectoryName(path) + "/" + jObject["ModulesPath"].ToString());
                }
                catch { }

                string MessagesText = "";
                try
                {
                    MessagesText = File.ReadAllText(Path.GetDirectoryName(path) + "/" + jObject["MessagesPath"].ToString());
                }
                catch { }

                // Empty or unreadable files become empty objects, so each section below finds no
                // array and is skipped instead of failing.
                var timersObject = string.IsNullOrWhiteSpace(TimersText) ? new JObject() : JObject.Parse(TimersText);
                var linesObject = string.IsNullOrWhiteSpace(LinesText) ? new JObject() : JObject.Parse(LinesText);
                var modulesObject = string.IsNullOrWhiteSpace(ModulesText) ? new JObject() : JObject.Parse(ModulesText);
                var messagesObject = string.IsNullOrWhiteSpace(MessagesText) ? new JObject() : JObject.Parse(MessagesText);

                Messages.Rows.Clear();
                // Message rows are added by position as register, then message text; a message
                // lacking either key is skipped.
                if (messagesObject["Messages"] is JArray messages)
                {
                    foreach (var message in messages)
                    {
                        try
                        {
                            Messages.Rows.Add(message["Reg"].ToString(), message["Message"].ToString());
                        }
                        catch { }
                    }
                }

                Statuses?.Rows.Clear();
                if (messagesObject["Statuses"] is JArray statuses)
                {
                    foreach (var status in statuses)
                        Statuses?.Rows.Add(status["Reg"].ToString(), status["Message"].ToString());
                }

                TimersTable.Rows.Clear();
                if (timersObject["Timers"] is JArray timers)
                {
                    foreach (var timer in timers)
                    {
                        try
                        {
                            DataRow row = TimersTable.NewRow();
                            row["In"] = timer["TimerRegIn"].ToString();
                            row["Out"] = timer["TimerRegOut"].ToString();
                            row["Value"] = timer["TimerValue"].ToString();
                            row["Desc"] = timer["TimerDescription"].ToString();
                            TimersTable.Rows.Add(row);
                        }
                        catch
                        {
                            Program.MainForm.SetStatusText("Ошибка чтения таймеров");
                        }
                    }
                }

                Labels.Rows.Clear();
                if (linesObject["FixedParams"] is JArray fixedParams)
                {
                    foreach (var param in fixedParams)
                    {
                        try
                        {
                            DataRow row = Labels.NewRow();
                            row["Name"] = param.ToString();
                            Labels.Rows.Add(row);
                        }
                        catch
                        {
                            Program.MainForm.SetStatusText("Ошибка чтения надписей");
                        }
                    }
                }

                Channels.Rows.Clear();
                if (linesObject["Channels"] is JArray channels)
                {
                    foreach (var channel in channels)
                    {
                        try
                        {
                            DataRow row = Channels.NewRow();
                            row["Name"] = channel.ToString();
                            Channels.Rows.Add(row);
                        }
                        catch
                        {
                            Program.MainForm.SetStatusText("Ошибка чтения каналов");
                        }
                    }
                }

                Params.Rows.Clear();
                if (linesObject["Params"] is JArray parms)
                {
                    foreach (var param in parms)
                    {
                        try
                        {
                            DataRow row = Params.NewRow();
                            row["Name"] = param["Name"].ToString();
                            row["Value"] = param["Value"].ToString();
                            Params.Rows.Add(row);
                        }
                        catch
                        {
                            Program.MainForm.SetStatusText("Ошибка чтения парметров");
                        }
                    }
                }

                Lamps.Rows.Clear();
                if (linesObject["Lamps"] is JArray lamps)
                {
                    foreach (var lamp in lamps)
                    {
                        try
                        {
                            DataRow row = Lamps.NewRow();
                            row["Name"] = lamp["Name"].ToString();
                            row["Reg"] = lamp["Reg"].ToString();
                            Lamps.Rows.Add(row);
                        }
                        catch
                        {
                            Program.MainForm.SetStatusText("Ошибка чтения ламп");
                        }
                    }
                }
                
                Buttons.Rows.Clear();
                if (linesObject["Buttons"] is JArray buttons)
                {
                    foreach (var button in buttons)
                    {
                        try
                        {
                            DataRow row = Buttons.NewRow();
                            row["Name"] = button["Name"].ToString();
                            row["Reg"] = button["Reg"].ToString();
                            Buttons.Rows.Add(row);
                        }
                        catch
                        {
                            Program.MainForm.SetStatusText("Ошибка чтения кнопок");
                        }
                    }
                }

                // A missing key gives a null string, and Convert.ToInt32 of a null string is 0, so
                // absent counts load as zero.
                ET01ModulesCount = Convert.ToInt32(modulesObject["ET01Count"]?.ToString());
                ET04ModulesCount = Convert.ToInt32(modulesObject["ET04Count"]?.ToString());
                ET05ModulesCount = Convert.ToInt32(modulesObject["ET05Count"]?.ToString());
                ET07ModulesCount = Convert.ToInt32(modulesObject["ET07Count"]?.ToString());
                ET10ModulesCount = Convert.ToInt32(modulesObject["ET10Count"]?.ToString());

                // Modules are appended to PollTableDatas without clearing it first; an absent
                // Modules key adds nothing.
                ReadPollTable(modulesObject["Modules"] ?? new JArray(), PollTableDatas);
            }
            else if (ControllerType == Controllers.ET02)
            {
                CalbedorText = File.ReadAllText(Path.GetDirectoryName(path) + "/" + jObject["CalbedorTextPath"].ToString());
                ProjectName = jObject["ProjectName"].ToString();

                // ET02 has no fallbacks here: a missing timers, counters, dosers or modules file
                // throws out of the method.
                JObject timersObject = JObject.Parse(File.ReadAllText(Path.GetDirectoryName(path) + "/" + jObject["TimersPath"].ToString()));

                TimersTable.Rows.Clear();
                foreach (JToken timer in ((JArray)timersObject["Timers"]))
                {
                    try
                    {
                        DataRow row = TimersTable.NewRow();
                        row["In"] = timer["TimerRegIn"].ToString();
                        row["Out"] = timer["TimerRegOut"].ToString();
                        row["Value"] = timer["TimerValue"].ToString();
                        row["Desc"] = timer["TimerDescription"].ToString();
                        TimersTable.Rows.Add(row);
                    }
                    catch
                    {
                        Program.MainForm.SetStatusText("Ошибка чтения таймеров");
                    }
                }
                
                JObject countersObject = JObject.Parse(File.ReadAllText(Path.GetDirectoryName(path) + "/" + jObject["CountersPath"].ToString()));

                CountersTable.Rows.Clear();
                // Counter rows use the In, Out, Value and Desc columns, filled from the Counter
                // keys that SaveGenericProject writes.
                foreach (JToken timer in ((JArray)countersObject["Counters"]))
                {
                    try
                    {
                        DataRow row = CountersTable.NewRow();
                        row["In"] = timer["CounterRegIn"].ToString();
                        row["Out"] = timer["CounterRegOut"].ToString();
                        row["Value"] = timer["CounterValue"].ToString();
                        row["Desc"] = timer["CounterDescription"].ToString();
                        CountersTable.Rows.Add(row);
                    }
                    catch
                    {
                        Program.MainForm.SetStatusText("Ошибка чтения таймеров");
                    }
                }

                // The old list is emptied and then replaced by the parsed one, so any other holder
                // of the old list sees it empty.
                DoserDatas.Clear();

                DoserDatas = Compiler.DoserData.LoadDoserDataFromJSON(File.ReadAllText(Path.GetDirectoryName(path) + "/" + jObject["DosersPath"].ToString()));

                JObject modulesObject = JObject.Parse(File.ReadAllText(Path.GetDirectoryName(path) + "/" + jObject["ModulesPath"].ToString()));
                ET01ModulesCount = Convert.ToInt32(modulesObject["ET01Count"]);
                ET05ModulesCount = Convert.ToInt32(modulesObject["ET05Count"]);
                ET07ModulesCount = Convert.ToInt32(modulesObject["ET07Count"]);

                // ET02 modules are appended to PollTableDatas.
                ReadPollTable((JArray)modulesObject["Modules"], PollTableDatas);

            }
            else if (ControllerType == Controllers.ETXX)
            {
                // ETXX reads the same resource files as ET02 plus the logic text and Lines.json,
                // all of them required.
                CalbedorText = File.ReadAllText(Path.GetDirectoryName(path) + "/" + jObject["CalbedorTextPath"].ToString());
                LogicText = File.ReadAllText(Path.GetDirectoryName(path) + "/" + jObject["LogicTextPath"].ToString());
                ProjectName = jObject["ProjectName"].ToString();

                JObject timersObject = JObject.Parse(File.ReadAllText(Path.GetDirectoryName(path) + "/" + jObject["TimersPath"].ToString()));
                JObject linesObject = JObject.Parse(File.ReadAllText(Path.GetDirectoryName(path) + "/" + jObject["LinesPath"].ToString()));
                JObject modulesObject = JObject.Parse(File.ReadAllText(Path.GetDirectoryName(path) + "/" + jObject["ModulesPath"].ToString()));

                TimersTable.Rows.Clear();
                foreach (JToken timer in ((JArray)timersObject["Timers"]))
                {
                    try
                    {
                        DataRow row = TimersTable.NewRow();
                        row["In"] = timer["TimerRegIn"].ToString();
                        row["Out"] = timer["TimerRegOut"].ToString();
                        row["Value"] = timer["TimerValue"].ToString();
                        row["Desc"] = timer["TimerDescription"].ToString();
                        TimersTable.Rows.Add(row);
                    }
                    catch
                    {
                        Program.MainForm.SetStatusText("Ошибка чтения таймеров");
                    }
                }

                JObject countersObject = JObject.Parse(File.ReadAllText(Path.GetDirectoryName(path) + "/" + jObject["CountersPath"].ToString()));

                CountersTable.Rows.Clear();
                foreach (JToken timer in ((JArray)countersObject["Counters"]))
                {
                    try
                    {
                        DataRow row = CountersTable.NewRow();
                        row["In"] = timer["CounterRegIn"].ToString();
                        row["Out"] = timer["CounterRegOut"].ToString();
                        row["Value"] = timer["CounterValue"].ToString();
                        row["Desc"] = timer["CounterDescription"].ToString();
                        CountersTable.Rows.Add(row);
                    }
                    catch
                    {
                        Program.MainForm.SetStatusText("Ошибка чтения таймеров");
                    }
                }

                Labels.Rows.Clear();
                foreach (JToken param in ((JArray)linesObject["FixedParams"]))
                {
                    try
                    {
                        DataRow row = Labels.NewRow();
                        row["Name"] = param.ToString();
                        Labels.Rows.Add(row);
                    }
                    catch
                    {
                        Program.MainForm.SetStatusText("Ошибка чтения надписей");
                    }
                }
                Channels.Rows.Clear();
                foreach (JToken channel in ((JArray)linesObject["Channels"]))
                {
                    try
                    {
                        DataRow row = Channels.NewRow();
                        row["Name"] = channel.ToString();
                        Channels.Rows.Add(row);
                    }
                    catch
                    {
                        Program.MainForm.SetStatusText("Ошибка чтения каналов");
                    }
                }
                Params.Rows.Clear();
                foreach (JToken parm in ((JArray)linesObject["Params"]))
                {
                    try
                    {
                        DataRow row = Params.NewRow();
                        row["Name"] = parm["Name"].ToString();
                        row["Value"] = parm["Value"].ToString();
                        Params.Rows.Add(row);
                    }
                    catch
                    {
                        Program.MainForm.SetStatusText("Ошибка чтения параметров");
                    }
                }
                Lamps.Rows.Clear();
                foreach (JToken lamp in ((JArray)linesObject["Lamps"]))
                {
                    try
                    {
                        DataRow row = Lamps.NewRow();
                        row["Name"] = lamp["Name"].ToString();
                        row["Reg"] = lamp["Reg"].ToString();
                        Lamps.Rows.Add(row);
                    }
                    catch
                    {
                        Program.MainForm.SetStatusText("Ошибка чтения ламп");
                    }
                }
                Buttons.Rows.Clear();
                foreach (JToken button in ((JArray)linesObject["Buttons"]))
                {
                    try
                    {
                        DataRow row = Buttons.NewRow();
                        row["Name"] = button["Name"].ToString();
                        row["Reg"] = button["Reg"].ToString();
                        Buttons.Rows.Add(row);
                    }
                    catch
                    {
                        Program.MainForm.SetStatusText("Ошибка чтения кнопок");
                    }
                }

                DoserDatas.Clear();

                DoserDatas = Compiler.DoserData.LoadDoserDataFromJSON(File.ReadAllText(Path.GetDirectoryName(path) + "/" + jObject["DosersPath"].ToString()));


                ET01ModulesCount = Convert.ToInt32(modulesObject["ET01Count"]);
                ET05ModulesCount = Convert.ToInt32(modulesObject["ET05Count"]);
                ET07ModulesCount = Convert.ToInt32(modulesObject["ET07Count"]);
                ET04ModulesCount = Convert.ToInt32(modulesObject["ET07Count"]);
                ET10ModulesCount = Convert.ToInt32(modulesObject["ET07Count"]);

                // ETXX modules go to PollTableDatas_ETXX, the list SaveGenericProject writes back
                // for this type.
                ReadPollTable((JArray)modulesObject["Modules"], PollTableDatas_ETXX);
            }
            // Reached by every branch, including a controller type that no branch handles.
            ProjectLoaded = true;
            return true;
        }

        /// <summary>
        /// Writes a .upj manifest and the Res folder files for the current controller type,
        /// returning false if any write fails and true otherwise; files written before a failure
        /// stay on disk. ProjectPath takes path as passed, before any file name is trimmed off, and
        /// ProjectName becomes projFileName.
        /// </summary>
        public bool SaveGenericProject(string path, string projFileName)
        {
            ProjectPath = path;
            // When path already names the manifest, everything from the first occurrence of
            // projFileName.upj onward is cut away. Example: C:/p/Demo.upj with Demo gives C:/p/.
            if (path.EndsWith(projFileName + ".upj"))
                path = path.Remove(path.IndexOf(projFileName + ".upj"));

            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            // Res is created next to the manifest, and every resource path in the manifest is
            // relative to the manifest's folder.
            if (!Directory.Exists(path + "/Res"))
                Directory.CreateDirectory(path + "/Res");

            ProjectName = projFileName;
            JObject jo = new JObject();
            // Manifest keys differ per type and must match what LoadGenericProject reads for that
            // type; a type with no branch writes an empty manifest and no resources.
            if (ControllerType == Controllers.ET13)
            {
                jo.Add("CalbedorTextPath", "Res/CalbedorText.txt");
                jo.Add("LogicTextPath", "Res/LogicText.txt");
                jo.Add("ModulesPath", "Res/Modules.json");
                jo.Add("TimersPath", "Res/Timers.json");
                jo.Add("MessagesPath", "Res/Messages.json");
                jo.Add("LinesPath", "Res/Lines.json");
                jo.Add("ControllerType", ControllerType.ToString());
                jo.Add("ProjectName", ProjectName);
            }
            else if (ControllerType == Controllers.ET02)
            {
                jo.Add("CalbedorTextPath", "Res/CalbedorText.txt");
                jo.Add("TimersPath", "Res/Timers.json");
                jo.Add("CountersPath", "Res/Counters.json");
                jo.Add("DosersPath", "Res/Dosers.json");
                jo.Add("ModulesPath", "Res/Modules.json");
                jo.Add("ControllerType", ControllerType.ToString());
                jo.Add("ProjectName", ProjectName);
            }
            else if(ControllerType == Controllers.ETXX)
            {
                jo.Add("CalbedorTextPath", "Res/CalbedorText.txt");
                jo.Add("LogicTextPath", "Res/LogicText.txt");
                jo.Add("LinesPath", "Res/Lines.json");
                jo.Add("TimersPath", "Res/Timers.json");
                jo.Add("CountersPath", "Res/Counters.json");
                jo.Add("DosersPath", "Res/Dosers.json");
                jo.Add("ModulesPath", "Res/Modules.json");
                jo.Add("ControllerType", ControllerType.ToString());
                jo.Add("ProjectName", ProjectName);
            }
            try
            {
                File.WriteAllText(path + "/" + projFileName + ".upj", jo.ToString());
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                // For ET13 the texts, Lines.json, Messages.json, Timers.json and Modules.json are
                // written in turn; the first write that fails ends the method with false.
                if (ControllerType == Controllers.ET13)
                {
                    File.WriteAllText(path + "/Res/CalbedorText.txt", CalbedorText);
                    File.WriteAllText(path + "/Res/LogicText.txt", LogicText);
                    
                    // Lines json
                    File.WriteAllText(path + "/Res/Lines.json", GetLinesJson().ToString());

                    // Messages.json
                    JObject messages = new JObject();

                    JArray messagesArray = new JArray();
                    foreach (DataRow r in Messages.Rows)
                    {
                        JObject msg = new JObject();
                        // Message rows are read from columns Reg and Msg and status rows from Reg
                        // and Stat, but both are saved under the key Message, which the loader
                        // reads.
                        msg.Add("Reg", r["Reg"].ToString());
                        msg.Add("Message", r["Msg"].ToString());
                        messagesArray.Add(msg);
                    }
                    messages.Add("Messages", messagesArray);

                    JArray statuses = new JArray();
                    foreach (DataRow r in Statuses.Rows)
                    {
                        JObject msg = new JObject();
                        msg.Add("Reg", r["Reg"].ToString());
                        msg.Add("Message", r["Stat"].ToString());
                        statuses.Add(msg);
                    }
                    messages.Add("Statuses", statuses);

                    File.WriteAllText(path + "/Res/Messages.json", messages.ToString());

                    // TimersJSON
                    JObject timers = new JObject();
                    // TimersCount is written for reference; the loader reads only the Timers
                    // array.
                    timers.Add("TimersCount", TimersTable.Rows.Count);

                    JArray timersArray = new JArray();

                    foreach (DataRow r in TimersTable.Rows)
                    {
                        JObject timer = new JObject();
                        timer.Add("TimerRegIn", r[0].ToString());
                        timer.Add("TimerRegOut", r[1].ToString());
                        timer.Add("TimerValue", r[2].ToString());
                        timer.Add("TimerDescription", r[3].ToString());
                        timersArray.Add(timer);
                    }
                    timers.Add("Timers", timersArray);

                    File.WriteAllText(path + "/Res/Timers.json", timers.ToString());

                    //MODULES JSON
                    JObject modules = new JObject();

                    modules.Add("ET01Count", ET01ModulesCount);
                    modules.Add("ET04Count", ET04ModulesCount);
                    modules.Add("ET05Count", ET05ModulesCount);
                    modules.Add("ET07Count", ET07ModulesCount);
                    modules.Add("ET10Count", ET10ModulesCount);

                    // Modules are saved as each entry's packed Value, and ReadPollTable unpacks
                    // these numbers on load.
                    modules.Add("Modules", JArray.FromObject(PollTableDatas.Select(x => x.Value)));

                    File.WriteAllText(path + "/Res/Modules.json", modules.ToString());
                }
                else if(ControllerType == Controllers.ET02)
                {
                    File.WriteAllText(path + "/Res/CalbedorText.txt", CalbedorText);

                    JObject timers = new JObject();
                    timers.Add("TimersCount", TimersTable.Rows.Count);

                    JArray timersArray = new JArray();

                    foreach(DataRow r in TimersTable.Rows)
                    {
                        JObject timer = new JObject();
                        timer.Add("TimerRegIn", r[0].ToString());
                        timer.Add("TimerRegOut", r[1].ToString());
                        timer.Add("TimerValue", r[2].ToString());
                        timer.Add("TimerDescription", r[3].ToString());
                        timersArray.Add(timer);
                    }
                    timers.Add("Timers", timersArray);

                    File.WriteAllText(path + "/Res/Timers.json", timers.ToString());


                    // Counter cells are taken by position 0 to 3 and saved under the CounterRegIn,
                    // CounterRegOut, CounterValue and CounterDescription keys.
                    JObject counters = new JObject();
                    counters.Add("CountersCount", CountersTable.Rows.Count);

                    JArray countersArray = new JArray();

                    foreach (DataRow r in CountersTable.Rows)
                    {
                        JObject counter = new JObject();
                        counter.Add("CounterRegIn", r[0].ToString());
                        counter.Add("CounterRegOut", r[1].ToString());
                        counter.Add("CounterValue", r[2].ToString());
                        counter.Add("CounterDescription", r[3].ToString());
                        countersArray.Add(counter);
                    }
                    counters.Add("Counters", countersArray);

                    File.WriteAllText(path + "/Res/Counters.json", counters.ToString());

                    //DOSERS JSON

                    
                    File.WriteAllText(path + "/Res/Dosers.json", Compiler.DoserData.SaveDoserDataToJSON(DoserDatas));


                    //MODULES JSON
                    JObject modules = new JObject();

                    // ET02 and ETXX module files carry only the ET01, ET05 and ET07 counts.
                    modules.Add("ET01Count", ET01ModulesCount);
                    modules.Add("ET05Count", ET05ModulesCount);
                    modules.Add("ET07Count", ET07ModulesCount);

                    modules.Add("Modules", JArray.FromObject(PollTableDatas.Select(x => x.Value)));

                    File.WriteAllText(path + "/Res/Modules.json", modules.ToString());

                }
                else if (ControllerType == Controllers.ETXX)
                {
                    // ETXX writes the ET02 set of files plus the logic text and Lines.json.
                    File.WriteAllText(path + "/Res/CalbedorText.txt", CalbedorText);
                    File.WriteAllText(path + "/Res/LogicText.txt", LogicText);
                    File.WriteAllText(path + "/Res/Lines.json", GetLinesJson().ToString());

                    JObject timers = new JObject();
                    timers.Add("TimersCount", TimersTable.Rows.Count);

                    JArray timersArray = new JArray();

                    foreach (DataRow r in TimersTable.Rows)
                    {
                        JObject timer = new JObject();
                        timer.Add("TimerRegIn", r[0].ToString());
                        timer.Add("TimerRegOut", r[1].ToString());
                        timer.Add("TimerValue", r[2].ToString());
                        timer.Add("TimerDescription", r[3].ToString());
                        timersArray.Add(timer);
                    }
                    timers.Add("Timers", timersArray);

                    File.WriteAllText(path + "/Res/Timers.json", timers.ToString());


                    JObject counters = new JObject();
                    counters.Add("CountersCount", CountersTable.Rows.Count);

                    JArray countersArray = new JArray();

                    foreach (DataRow r in CountersTable.Rows)
                    {
                        JObject counter = new JObject();
                        counter.Add("CounterRegIn", r[0].ToString());
                        counter.Add("CounterRegOut", r[1].ToString());
                        counter.Add("CounterValue", r[2].ToString());
                        counter.Add("CounterDescription", r[3].ToString());
                        countersArray.Add(counter);
                    }
                    counters.Add("Counters", countersArray);

                    File.WriteAllText(path + "/Res/Counters.json", counters.ToString());

                    //DOSERS JSON


                    File.WriteAllText(path + "/Res/Dosers.json", Compiler.DoserData.SaveDoserDataToJSON(DoserDatas));


                    //MODULES JSON
                    JObject modules = new JObject();

                    modules.Add("ET01Count", ET01ModulesCount);
                    modules.Add("ET05Count", ET05ModulesCount);
                    modules.Add("ET07Count", ET07ModulesCount);

                    // ETXX saves PollTableDatas_ETXX, the list its loader fills.
                    modules.Add("Modules", JArray.FromObject(PollTableDatas_ETXX.Select(x => x.Value)));

                    File.WriteAllText(path + "/Res/Modules.json", modules.ToString());

                }
            }catch(Exception)
            {
                return false;
            }
            // A successful save marks the project as loaded even though nothing was read here.
            ProjectLoaded = true;
            return true;
        }
    }
}
