/*
 * Holds the main form's shared project state and the helpers its editors use. The project handler
 * is created on first use. The list of open editor windows is searched by path to jump to a line
 * or reload a file. SetCSettingDef fills in default controller settings. The regular expressions
 * for logic highlighting are rebuilt from the global namespace's variable and structure names.
 * After compilation, the memory bars are set with limits that depend on the controller revision.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Calbedor.Net.Classes;
using Calbedor.Net.Classes.Compilers;
using Calbedor.Net.Classes.Utils;
using Calbedor.Net.Common;
using ValneZo;

namespace Calbedor.Net
{
    public partial class MainForm : Form
    {
        public enum Debug_Mode
        {
            Debug,
            Release
        }

        const int MaxDosers = 10;      // дозаторов (DosersWindow: 0..10)
        const int MaxComponents = 10;  // компонентов у дозатора
        const int MaxWeighPoints = 4;  // весовых точек у дозатора (DoserData.wPs)
        const int RamSize = 65536;     // ОЗУ программы: 64 КБ от MainMemoryAddress

        // Пароль запуска Boot Loader (те же слова, что и ключ Exchange.debug_mode_driver)
        static readonly ushort[] PSW_FirmWareUpdate = { 8150, (ushort)(79135 & 0xFFFF), (ushort)(79135 >> 16) };

        public Classes.Exchange.Exchange Exchange_Inst = new Classes.Exchange.Exchange();

        private ProjectHandler projectHandler;
        /// <summary>
        /// Created on first access with Parent_M pointing back to this form, so every later caller
        /// gets the same handler.
        /// </summary>
        public ProjectHandler ProjectHandler => projectHandler ??= new ProjectHandler { Parent_M = this };

        /// <summary>
        /// Searched by Path in OpenLogicLine and ReloadEditor; when two windows share a path, the
        /// first one wins.
        /// </summary>
        public List<IEditorWindow> editorWindows = new List<IEditorWindow>();
        public bool TextNotCompiled = true;
        bool connected = false;

        public List<WP_Memory_Table_C> WP_Memory_Table = new List<WP_Memory_Table_C>();
        public byte[] WP_Memory = new byte[1024];
        public List<Compiler.PollTable> PollTableList = new List<Compiler.PollTable>();

        // Состояние (раскрыт/свёрнут) узлов дерева дозаторов
        public bool[] Dosers_Node_State = new bool[MaxDosers];
        /// <summary>
        /// Per-doser node states indexed 0..MaxDosers-1, like the array above.
        /// </summary>
        public bool[] WPs_Node_State = new bool[MaxDosers];
        public bool[] Flags_Node_State = new bool[MaxDosers];
        public bool[] Speeds_Node_State = new bool[MaxDosers];
        /// <summary>
        /// Indexed [doser, weigh point]; the next array is indexed [doser, component].
        /// </summary>
        public bool[,] WP_Node_State = new bool[MaxDosers, MaxWeighPoints];
        public bool[,] Comp_Node_State = new bool[MaxDosers, MaxComponents];

        /// <summary>
        /// Выбор контроллера: диалог настроек с разрешённым списком контроллеров
        /// </summary>
        Forms.CONSettings ControllerDialog
        {
            get
            {
                // Enables the controller list each time before returning the single shared
                // settings dialog.
                m_setup.ControllersComboBox.Enabled = true;
                return m_setup;
            }
        }

        /// <summary>
        /// Настройки контроллера по умолчанию (они же выгружаются компилятором)
        /// </summary>
        public void SetCSettingDef()
        {
            // Taken from Compiler.CSetting only while m_CSetting is null; after that the existing
            // object is overwritten field by field.
            m_CSetting ??= Compiler.CSetting;
            m_CSetting.Controller_Mode = 0;
            m_CSetting.Controller_Address = 1;
            m_CSetting.Controller_IP = new byte[] { 192, 168, 80, 80 };
            m_CSetting.Controller_Mask = new byte[] { 255, 255, 255, 0 };
            m_CSetting.Controller_Uart_Port = 0;
            m_CSetting.Controller_ET_Port = 0;
            // Both UART arrays are reset to five zero bytes.
            m_CSetting.Controller_UartSpeed = new byte[5];
            m_CSetting.Controller_Uart_TimeOut = new byte[5];
            m_CSetting.Controller_TCP_TimeOut = 0;
            m_CSetting.ET_81Version = 0;
            m_CSetting.et_04_REG_Count = 0;
            m_CSetting.doz_pause_en = 0;
            m_CSetting.Main_Period = 10;
            m_CSetting.exchange_st_addr = 5000;
            m_CSetting.interupts_en = 0;
            m_CSetting.AUTO_NEGOTIATION_OFF = 0;
            m_CSetting.Manual_Calc_ON = 0;
            m_CSetting.ADC_ON = 0;
            m_CSetting.HendDozeAddres = 0;
            m_CSetting.HendDozeCompNumber = 0;
            m_CSetting.TimeOutInput = 15;
            // Thirty-three zero words.
            m_CSetting.Unused_Memory = new ushort[33];
        }

        /// <summary>
        /// Returns a new array of the logic editor's lines; the next method does the same for the
        /// code editor.
        /// </summary>
        public string[] Get_Logic_Code() => LogicCodeTextBox.Lines.ToArray();

        public string[] Get_Calbedor_Code() => CalbedorCodeTextBox.Lines.ToArray();

        /// <summary>
        /// Все вложенные элементы управления заданного типа
        /// </summary>
        public IEnumerable<Control> GetAll(Control control, System.Type type)
        {
            var controls = control.Controls.Cast<Control>();
            // Recurses into every child first, then adds the direct children. A control is kept
            // only when its runtime type equals type exactly, so subclasses are left out and the
            // starting control is never returned.
            return controls.SelectMany(c => GetAll(c, type)).Concat(controls).Where(c => c.GetType() == type);
        }

        /// <summary>
        /// Открыть строку логики: основной текст логики ("/") или файл проекта
        /// </summary>
        public void OpenLogicLine(int line, string filePath)
        {
            // Null, an empty string, or "/" points to the main logic text instead of a project
            // file.
            if (string.IsNullOrEmpty(filePath) || filePath == "/")
            {
                // When m_LogicDoc is null, only the caret and selection below are changed.
                m_LogicDoc?.Show(Main_DockPanel);
                LogicCodeTextBox.SetSelectedLine(line);
                LogicCodeTextBox.Selection = new FastColoredTextBoxNS.Range(LogicCodeTextBox, line - 1);
                return;
            }

            var window = editorWindows.FirstOrDefault(x => x.Path == filePath);
            if (window == null)
            {
                // When the file cannot be opened, the method returns without showing anything.
                var file = FileSystem.OpenFile(filePath);
                if (file == null) return;
                window = new Forms.TextEditorWindow(file) { DockPanel = Main_DockPanel };
            }
            window.ShowLine(line);
        }

        /// <summary>
        /// Перечитать открытый редактор файла после изменения файла
        /// </summary>
        public void ReloadEditor(string path)
        {
            // Only TextEditorWindow instances can be reloaded; a path with no open window is
            // ignored.
            if (editorWindows.FirstOrDefault(x => x.Path == path) is Forms.TextEditorWindow window)
                window.InvokeIfRequired(window.Reload);
        }

        /// <summary>
        /// Обновить регулярные выражения подсветки логики (имена переменных и структур - из последней компиляции)
        /// </summary>
        public void UpdateLogicStyles()
        {
            const RegexOptions options = RegexOptions.Multiline | RegexOptions.Compiled;
            // The fixed patterns are built once and stay compiled, while the name patterns below
            // are rebuilt on every call because they depend on the last compilation.
            LogicKeywordStyleRegex ??= new Regex(@"\b(void|return|while|static|const|nvm|reg|struct|u?char|u?short|u?int|u?long|float|double|[Ll]ogic|[Mm]std|[Bb]locks)\b", options);
            LogicOperationsStyleRegex ??= new Regex(@"[+\-*/%=<>!&|^~]", options);
            LogicOperatorsStyleRegex ??= new Regex(@"[?:;,]", options);
            LogicBracketsStyleRegex ??= new Regex(@"[(){}\[\]]", options);
            // Multiline makes $ match at each line end, so a # comment runs to the end of its own
            // line.
            LogicCommentsStyleRegex ??= new Regex(@"#.*$", options);
            // Matches hexadecimal numbers such as 0x1F and decimals such as 12, 3.5 or 2f.
            LogicConstantsStyleRegex ??= new Regex(@"\b(0[xX][0-9A-Fa-f]+|\d+(\.\d+)?[fF]?)\b", options);
            LogicNamesStyleRegex = WordsRegex(Namespace.GetGlobalVariables().Select(x => x.Name));
            UpdateStructuresStyles();
        }

        /// <summary>
        /// Joined structure names from the last rebuild, used to skip rebuilding the regex when
        /// nothing changed.
        /// </summary>
        private string structuresStyleNames;

        public void UpdateStructuresStyles()
        {
            var names = Namespace.GetGlobalStructureDefinitions().Select(x => x.Name).ToList();
            var key = string.Join("|", names);
            // The names A and B give the key "A|B". An unchanged key skips the rebuild unless the
            // regex was never built.
            if (LogicStructuresStyleRegex != null && key == structuresStyleNames) return;
            structuresStyleNames = key;
            LogicStructuresStyleRegex = WordsRegex(names);
        }

        private static Regex WordsRegex(IEnumerable<string> words)
        {
            // Drops null and empty names and duplicates, and escapes each name so that regex
            // characters in it match literally.
            var list = words.Where(w => !string.IsNullOrEmpty(w)).Distinct().Select(Regex.Escape).ToList();
            // "(?!)" never matches, so an empty name list highlights nothing. Otherwise {a, b}
            // yields \b(a|b)\b, built without the Compiled option.
            return new Regex(list.Count == 0 ? "(?!)" : @"\b(" + string.Join("|", list) + @")\b", RegexOptions.Multiline);
        }

        /// <summary>
        /// Обновить полосы занятой памяти после компиляции
        /// </summary>
        public void Compiler_UpdateBars(int debugMem, int usedRam, int usedFram, int staticOffset, int debugMemC, ushort revision)
        {
            // Revisions below 83 use the V2 limits, 83 to 87 the V3 limits, and 88 or above the V4
            // limits; revision 85 takes V3. envMax follows the same thresholds.
            int programMax = revision < 83 ? Compiler.CALBEDOR_MAX_SIZE_V2 : revision < 88 ? Compiler.CALBEDOR_MAX_SIZE_V3 : Compiler.CALBEDOR_MAX_SIZE_V4;
            int envMax = revision < 83 ? Compiler.ENVAR_MAX_SIZE : revision < 88 ? Compiler.ENVAR_MAX_SIZE_V3 : Compiler.ENVAR_MAX_SIZE_V4;
            // 0x51 is 81, so revision 81 and above gets an 8192-byte stack limit and lower
            // revisions get 4096.
            int stackMax = revision >= 0x51 ? 8192 : 4096;
            // A FRAM size of zero or less falls back to 1020.
            int framMax = ProjectHandler.FRAM_Size > 0 ? ProjectHandler.FRAM_Size : 1020;

            this.InvokeIfRequired(() =>
            {
                // The program bar shows debugMem, the environment bar debugMemC and the stack bar
                // staticOffset.
                SetBar(progressBarProgram, debugMem, programMax);
                SetBar(progressBarENV, debugMemC, envMax);
                SetBar(progressBarRAM, usedRam, RamSize);
                SetBar(progressBarFRAM, usedFram, framMax);
                SetBar(progressBarStack, staticOffset, stackMax);
            });
        }

        private static void SetBar(ProgressBarWithLabel bar, int value, int max)
        {
            // A missing bar is skipped.
            if (bar == null) return;
            bar.Maximum = max;
            // Maximum is set first so the clamped value fits the new range: 70000 against 65536
            // shows a full bar and a negative value shows 0.
            bar.Value = Math.Max(0, Math.Min(value, max));
        }
    }
}
