/*
 * Extends the main form with three groups of members: accessors for doser data, builders for the
 * docking windows, and handlers that show those windows. The Get_/Set_ accessors read and write
 * register numbers, weights and hysteresis values in the shared doserDatas list. Out-of-range
 * indexes make them return 0 or do nothing. CreateStandardControls runs from the constructor and
 * builds every window once, then copies the grids and editors of those windows into form fields;
 * the constructor subscribes to events on those fields afterwards. SetSchema later restores the
 * saved dock layout, and GetContentFromPersistString maps each persisted name back to one of these
 * existing instances.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.IO.Ports;
using FastColoredTextBoxNS;
using WeifenLuo.WinFormsUI.Docking;
using System.Diagnostics;
using OfficeOpenXml;
using Aga.Controls.Tree;
using System.Drawing;
using Calbedor.Net.Classes;
using Calbedor.Net.Forms;
using Calbedor.Net.Common;
using Calbedor.Net.Classes.Controls;
using Calbedor.Net.Classes.Controls.DosersTreesNodes;
using Calbedor.Net.Classes.Compilers;

namespace Calbedor.Net
{
    /// <summary>
    /// Представляет класс для формы интерфейса CalbedorMaster
    /// </summary>
    public partial class MainForm : Form
    {
        #region Debug Mode Commands
        /// <summary>
        /// Присвоить адрес канала ET-04 доз. донному дозатору
        /// </summary>
        /// <param name="doser_index">Номер донного дозатора</param>
        /// <param name="addr">Адрес канала</param>
        public void Set_CH_Address_ET(int doser_index, byte addr)
        {
            // The channel is stored only when the index names an existing entry of doserDatas; a
            // higher index is ignored without any message.
            if (doser_index < doserDatas.Count)
            {
                doserDatas[doser_index].ET04Channel = addr;
            }
        }
        /// <summary>
        /// Получить значение флага донного дозатора
        /// </summary>
        /// <param name="doser_index">Номер донного дозатора</param>
        /// <param name="flag_index">Индекс флага</param>
        /// <returns>Значение флага</returns>
        public ushort Get_Flags(int doser_index, byte flag_index)
        {
            // Flag indexes 0 through 9 each pick one register number from the doser's Flags. Any
            // other flag index, or a doser index not below doserDatas.Count, falls through to
            // return 0, which looks the same as a stored register number of 0.
            if (doser_index < doserDatas.Count)
            {
                switch (flag_index)
                {
                    case 0:
                        return doserDatas[doser_index].Flags.Doz_Error;
                    case 1:
                        return doserDatas[doser_index].Flags.Doz_Error_Zerro;
                    case 2:
                        return doserDatas[doser_index].Flags.Doz_Wait_Weigher;
                    case 3:
                        return doserDatas[doser_index].Flags.Doz_Zerro_Ignore;
                    case 4:
                        return doserDatas[doser_index].Flags.DozAllow;
                    case 5:
                        return doserDatas[doser_index].Flags.DozOpen;
                    case 6:
                        return doserDatas[doser_index].Flags.DozEnd;
                    case 7:
                        return doserDatas[doser_index].Flags.DozEmpty;
                    case 8:
                        return doserDatas[doser_index].Flags.DozPause;
                    case 9:
                        return doserDatas[doser_index].Flags.DozReset;
                }
            }
            // Reached for an unknown flag index as well as for a missing doser.
            return 0;
        }
        /// <summary>
        /// Записать значенеи флага донного дозатора
        /// </summary>
        /// <param name="doser_index">Номер донного дозатора</param>
        /// <param name="flag_index">Индекс флага</param>
        /// <param name="reg_number">Номер регистра записи</param>
        public void Set_Flags(int doser_index, byte flag_index, ushort reg_number)
        {
            // Uses the same 0–9 index-to-flag mapping as Get_Flags, so a value written with index
            // n is read back with index n. An unknown flag index or doser index changes nothing.
            if (doser_index < doserDatas.Count)
            {
                switch (flag_index)
                {
                    case 0:
                        doserDatas[doser_index].Flags.Doz_Error = reg_number;
                        break;
                    case 1:

                        doserDatas[doser_index].Flags.Doz_Error_Zerro = reg_number;
                        break;
                    case 2:

                        doserDatas[doser_index].Flags.Doz_Wait_Weigher = reg_number;
                        break;
                    case 3:

                        doserDatas[doser_index].Flags.Doz_Zerro_Ignore = reg_number;
                        break;
                    case 4:

                        doserDatas[doser_index].Flags.DozAllow = reg_number;
                        break;
                    case 5:

                        doserDatas[doser_index].Flags.DozOpen = reg_number;
                        break;
                    case 6:

                        doserDatas[doser_index].Flags.DozEnd = reg_number;
                        break;
                    case 7:

                        doserDatas[doser_index].Flags.DozEmpty = reg_number;
                        break;
                    case 8:

                        doserDatas[doser_index].Flags.DozPause = reg_number;
                        break;
                    case 9:

                        doserDatas[doser_index].Flags.DozReset = reg_number;
                        break;
                }
            }
        }
        /// <summary>
        /// Получить максимальные обороты и ускорения дозатора
        /// </summary>
        /// <param name="doser_index">Номер донного дозатора</param>
        /// <param name="comp_number">Номер двигателя</param>
        /// <param name="speed">Тип</param>
        /// <returns>Значение регистра в котором хранятся максимальные обороты и ускорения дозатора</returns>
        public ushort Get_Dosers_Speed(int doser_index, byte comp_number, byte speed)
        {
            // Both the doser index and the motor number are checked, the motor against the doser's
            // CompCount; a failure on either returns 0.
            if (doser_index < doserDatas.Count)
            {
                if (comp_number < doserDatas[doser_index].CompCount)
                {
                    // Speed_12 is a two-dimensional array; the first index is the motor number and
                    // the second is the speed/acceleration type passed by the caller.
                    return doserDatas[doser_index].Flags.Speed_12[comp_number, speed];
                }
            }
            return 0;
        }
        /// <summary>
        /// Записать максимальные обороты и ускорения дозатора
        /// </summary>
        /// <param name="doser_index">Номер донного дозатора</param>
        /// <param name="comp_number">Номер двигателя</param>
        /// <param name="speed">Тип</param>
        /// <param name="reg_number">Номер регистра записи</param>
        public void Set_Dosers_Speed(int doser_index, byte comp_number, byte speed, ushort reg_number)
        {
            // Uses the same two checks as Get_Dosers_Speed; a motor number at or above CompCount
            // leaves the array untouched.
            if (doser_index < doserDatas.Count)
            {
                if (comp_number < doserDatas[doser_index].CompCount)
                {
                    doserDatas[doser_index].Flags.Speed_12[comp_number, speed] = reg_number;
                }
            }
        }
        /// <summary>
        /// Получить количество дозирующих периодов донного дозаторатора
        /// </summary>
        /// <param name="doser_index">Номер донного дозатора</param>
        /// <returns>Возвращает количество дозирующих периодов донного дозаторатора</returns>
        public ushort Get_WP_Count(int doser_index)
        {
            // WPNum is the count of active dosing periods. The weight and hysteresis accessors
            // below check their index against this count.
            if (doser_index < doserDatas.Count)
            {
                return doserDatas[doser_index].WPNum;
            }
            return 0;
        }
        /// <summary>
        /// Записать количество дозирующих периодов донного дозаторатора
        /// </summary>
        /// <param name="doser_index">Номер донного дозатора</param>
        /// <param name="wp_count">Количество дозирующих периодов донного дозатора</param>
        public void Set_WP_Count(int doser_index, Byte wp_count)
        {
            // The loop counter is declared outside the loop but is only used inside it.
            int i = 0;
            if (doser_index < doserDatas.Count)
            {
                // The selected node position in the dosers window is saved before the count
                // changes, because both doser trees are refreshed at the end of this method.
                m_DosersWindow.SaveSelectedNodePosition();
                // Only WPNum is changed. Slots at or beyond the new count keep their data, so
                // lowering the count and raising it again brings back the old values. Example: 4
                // periods set to 2 leaves wPs[2] and wPs[3] as they were.
                doserDatas[doser_index].WPNum = wp_count;
                // wp_count must not exceed the length of the wPs array, or the indexer throws
                // before the trees are refreshed.
                for (i = 0; i < wp_count; i++)
                {
                    // Only empty slots are filled, so periods that already exist keep their
                    // weight, hysteresis and register. Example: raising the count from 2 to 4
                    // creates slots 2 and 3 and leaves 0 and 1 unchanged.
                    if (doserDatas[doser_index].wPs[i] == null)
                    {
                        // New periods start with weight 0, hysteresis 10 and register 1100.
                        doserDatas[doser_index].wPs[i] = new Calbedor.Net.Classes.Compilers.Compiler.WPData();
                        doserDatas[doser_index].wPs[i].weight = 0;
                        doserDatas[doser_index].wPs[i].gist = 10;
                        doserDatas[doser_index].wPs[i].reg = 1100;
                    }
                }
                // The dosers tree and the doser settings tree are both rebuilt so that they show
                // the new number of periods.
                UpdateTreeViewDoser();
                m_DoserSettingsWindow.UpdateTreeView();
            }
        }
        /// <summary>
        /// Получить вес дозы WP
        /// </summary>
        /// <param name="doser_index">Номер донного дозатора</param>
        /// <param name="wp_index">Номер WP</param>
        /// <returns>Возвращает вес дозы WP</returns>
        public float Get_WP_Value(int doser_index, Byte wp_index)
        {
            if (doser_index < doserDatas.Count)
            {
                // The weight is bounded by WPNum and not by the array length, so inactive periods
                // beyond the count read as 0.
                if (wp_index < doserDatas[doser_index].WPNum)
                {
                    return doserDatas[doser_index].wPs[wp_index].weight;
                }
            }
            return (float)0;
        }
        /// <summary>
        /// Записать значение веса дозы WP
        /// </summary>
        /// <param name="doser_index">Номер донного дозатора</param>
        /// <param name="wp_index">Номер WP</param>
        /// <param name="weigh">Вес дозы WP</param>
        public void Set_WP_Value(int doser_index, Byte wp_index, float weigh)
        {
            if (doser_index < doserDatas.Count)
            {
                // Writes to inactive periods, at or above WPNum, are ignored even though their
                // slots may hold data.
                if (wp_index < doserDatas[doser_index].WPNum)
                {
                    doserDatas[doser_index].wPs[wp_index].weight = weigh;
                }
            }
        }
        /// <summary>
        /// Получить гистерезис применяемый к дозе WP
        /// </summary>
        /// <param name="doser_index">Номер донного дозатора</param>
        /// <param name="wp_index">Номер WP</param>
        /// <returns>Значение гистерезиса применяемое к дозе WP</returns>
        public float Get_Gist_Value(int doser_index, Byte wp_index)
        {
            if (doser_index < doserDatas.Count)
            {
                // Bounded by WPNum, like the weight getter; an inactive period returns 0.
                if (wp_index < doserDatas[doser_index].WPNum)
                {
                    return doserDatas[doser_index].wPs[wp_index].gist;
                }
            }
            return (float)0;
        }
        /// <summary>
        /// Записать гистерезис применяемый к дозе WP
        /// </summary>
        /// <param name="doser_index">Номер донного дозатора</param>
        /// <param name="wp_index">Номер WP</param>
        /// <param name="gist">Значение гистерезиса</param>
        public void Set_Gist_Value(int doser_index, Byte wp_index, float gist)
        {
            if (doser_index < doserDatas.Count)
            {
                // Only active periods, below WPNum, can have their hysteresis changed.
                if (wp_index < doserDatas[doser_index].WPNum)
                {
                    doserDatas[doser_index].wPs[wp_index].gist = gist;
                }
            }
        }
        /// <summary>
        /// Получить номер регистра времени клапана WP
        /// </summary>
        /// <param name="doser_index">Номер донного дозатора</param>
        /// <param name="wp_number">Номер WP</param>
        /// <returns>Номер регистра времени клапана WP</returns>
        public ushort Get_Dosers_WP_Reg(int doser_index, Byte wp_number)
        {
            if (doser_index < doserDatas.Count)
            {
                // This check uses the array length and not WPNum, so the valve-time register of a
                // period beyond the active count can also be read, provided its slot has been
                // created.
                if (wp_number < doserDatas[doser_index].wPs.Length)
                {
                    return doserDatas[doser_index].wPs[wp_number].reg;
                }
            }
            return (ushort)0;
        }

        /// <summary>
        /// Записать номер регистра времени клапана WP
        /// </summary>
        /// <param name="doser_index">Номер донного дозатора</param>
        /// <param name="wp_number">Номер WP</param>
        /// <param name="reg_number">Номер регистра времени клапана WP</param>
        public void Set_Dosers_WP_Reg(int doser_index, Byte wp_number, ushort reg_number)
        {
            if (doser_index < doserDatas.Count)
            {
                // Like the getter, this is bounded by wPs.Length, so registers can be set for
                // periods that are not yet active.
                if (wp_number < doserDatas[doser_index].wPs.Length)
                {
                    doserDatas[doser_index].wPs[wp_number].reg = reg_number;
                }
            }
        }
        /// <summary>
        /// Получить имя регистра по номеру
        /// </summary>
        /// <param name="reg_number">Номер регистра</param>
        /// <returns>Имя регистра</returns>
        public string Get_Reg_Name(ushort reg_number)
        {
            // Passes the number to the compiler's name lookup as its decimal text; the result
            // depends entirely on Compiler.GetRegName.
            return Compiler.GetRegName(reg_number.ToString(), true);
        }
        /// <summary>
        /// Получить номер регистра по имени регистра
        /// </summary>
        /// <param name="reg_name">Имя регистра</param>
        /// <returns>Номер регистра</returns>
        public int Get_Name_Reg_Number(string reg_name)
        {
            // Returns whatever Compiler.GetReg gives for the name, as an int.
            return Compiler.GetReg(reg_name);
        }
        /// <summary>
        /// Обновить имена регистров
        /// </summary>
        public void Update_Regs_Name()
        {
            // The flag is set before the conversion runs, so other code that checks
            // Regs_Name_Updated sees the update request.
            Regs_Name_Updated = true;
            // The compiler is given a fresh copy of the editor's current lines before converting,
            // so the conversion works on what is on screen now and not on an earlier snapshot.
            Compiler.CalbedorCode = CalbedorCodeTextBox.Lines.ToArray();
            // The argument 1 selects the conversion mode inside ConvertNumAndChars.
            Compiler.ConvertNumAndChars(1);
        }
        #endregion

        #region Forms Loads

        /// <summary>
        /// Получить содержимое окна по его имени
        /// </summary>
        /// <param name="persistString">Имя содержимого окна</param>
        /// <returns>Возвращает окно по его имени</returns>
        private IDockContent GetContentFromPersistString(string persistString)
        {
            // DockPanel calls this through m_deserializeDockContent while LoadFromXml runs in
            // SetSchema. Each saved name is the full type name of a window, so it is compared with
            // typeof(...).ToString(). The method returns the instance already built in
            // CreateStandardControls rather than a new one, so those windows must exist before the
            // layout is loaded.
            if (persistString == typeof(CONSettings).ToString())
            {
                return m_setup;
            }
            else if (persistString == typeof(Forms.CalbedorDoc).ToString())
            {
                return m_CalbedorDoc;
            }
            else if (persistString == typeof(LogicDoc).ToString())
            {
                return m_LogicDoc;
            }
            else if (persistString == typeof(ModulesLibrary).ToString())
            {
                return m_LibraryModules;
            }
            else if (persistString == typeof(TimersWindow).ToString())
            {
                return m_TimersWindow;
            }
            else if (persistString == typeof(TimersMsWindow).ToString())
            {
                return m_TimersMsWindow;
            }
            else if (persistString == typeof(CountersWindow).ToString())
            {
                return m_CountersWindow;
            }
            else if (persistString == typeof(ModulesWindowEX).ToString())
            {
                return m_ModulesWindowEX;
            }
            else if (persistString == typeof(CompileErrorWindow).ToString())
            {
                return m_ErrorsWindow;
            }
            else if (persistString == typeof(ModulesMapWindow).ToString())
            {
                return m_ModulesMapWindow;
            }
            else if (persistString == typeof(DosersWindow).ToString())
            {
                return m_DosersWindow;
            }
            else if (persistString == typeof(InputsOutputsWindow).ToString())
            {
                return m_InputsOutputsWindow;
            }
            else if (persistString == typeof(Forms.ProjectForms.ProjectPropertiesWindow).ToString())
            {
                // Maps to m_ProjectConfigWindow, which may be the project browser's own properties
                // window (see CreateProjectConfigWindow), so the layout restores that shared
                // instance.
                return m_ProjectConfigWindow;
            }
            else if (persistString == typeof(DoserSettings).ToString())
            {
                return m_DoserSettingsWindow;
            }
            else if (persistString == typeof(TitelsWindow).ToString())
            {
                return m_TitelsWindow;
            }
            else if (persistString == typeof(MessagesWindow).ToString())
            {
                return m_MessagesWindow;
            }
            else if (persistString == typeof(RegistersWindow).ToString())
            {
                return m_RegistersWindow;
            }
            else if (persistString == typeof(HelpWindow).ToString())
            {
                return m_HelpWindow;
            }
            else if (persistString == typeof(ControllerSettings).ToString())
            {
                return m_csetup;
            }
            else if (persistString == typeof(ProjectBrowser).ToString())
            {
                // The project browser is the only entry here that is not built by
                // CreateStandardControls; the constructor assigns it afterwards, and the project
                // explorer handler can replace it.
                return browser;
            }
            else if (persistString == typeof(BlocksBrowser).ToString())
            {
                return m_blocksBrowser;
            }
            else if(persistString == typeof(BlocksViewer).ToString())
            {
                return m_BlocksViewer;
            }
            else if (persistString == typeof(SearchResultsWindow).ToString())
            {
                return m_SearchResultsWindow;
            }
            else
            {
                // DockPanel persists (and restores) floating windows by keeping a list of them, 
                // even when the float window has a DockState of Hidden, so we must account for
                // the FLoatWindows only storing strings in persistString. Additionally, we must check
                // the Tag before parsing it.
                var parsedStrings = persistString.Split(',');
                // A watch window entry must split into exactly a type name and one tag, so a tag
                // that contains a comma is rejected.
                if (parsedStrings.Length != 2) return null;
                // All three watch windows share one type, so the type name alone cannot tell them
                // apart and the tag decides which one is returned.
                if (parsedStrings[0] != typeof(WatchWindow).ToString()) return null;

                if (parsedStrings[1] == string.Empty) return null;

                // Example: a saved string made of the WatchWindow type name, a comma and
                // "Контрольные значения 2" returns m_WatchWindow_2. Any other tag gives null.
                switch (parsedStrings[1])
                {
                    case "Контрольные значения 1":
                        return m_WatchWindow_1;
                    case "Контрольные значения 2":
                        return m_WatchWindow_2;
                    case "Контрольные значения 3":
                        return m_WatchWindow_3;
                    default:
                        return null;
                }
            }
        }
        #endregion

        #region Форма интерфейса
        /// Обработка события для формы Проводника
        private void TSMI_ProjectExploler_Click(object sender, EventArgs e)
        {
            // A browser that has been closed and disposed cannot be shown again, so a new one is
            // built around the same ProjectHandler before it is shown.
            if ((browser == null) || (browser.IsDisposed))
            {
                browser = new ProjectBrowser(ProjectHandler);
            }
            browser.Show(Main_DockPanel);
        }

        /// Обработка события для открытия файла справки
        private void TSMI_Help_Click(object sender, EventArgs e)
        {
            // The help file is looked up in HelpFilesDirectory; if it is missing, a message box is
            // shown and no process is started.
            if (File.Exists(Path.Combine(HelpFilesDirectory, "Help.chm")))
            {
                // Process.Start hands the .chm path to the operating system, which opens it with
                // whatever program is associated with that file type.
                Process.Start(Path.Combine(HelpFilesDirectory, "Help.chm"));
            }
            else
            {
                MessageBox.Show("Не найден файл Справки!!!");
            }
        }

        /// Обработка события для показа формы с окном текста Упака
        private void TSMI_Calbedor_Click(object sender, EventArgs e)
        {
            // This handler and the view handlers below all follow one pattern: if the window built
            // at startup exists, it is shown in Main_DockPanel; otherwise the click does nothing.
            if (m_CalbedorDoc != null)
                m_CalbedorDoc.Show(Main_DockPanel);
        }

        /// Обработка события для показа формы с окном текста логики
        private void TSMI_logic_Click(object sender, EventArgs e)
        {
            if (m_LogicDoc != null)
                m_LogicDoc.Show(Main_DockPanel);
        }

        /// Обработка события для окна наблюдения за значениями регистрами
        private void TSMI_WatchWindow_Click(object sender, EventArgs e)
        {
            // The menu designer wires both the "Контрольные значения" item and its "Окно 1"
            // sub-item to this handler, so both open the first watch window.
            if (m_WatchWindow_1 != null)
                m_WatchWindow_1.Show(Main_DockPanel);
        }

        /// Обработка события для показа формы с списком библиотек
        private void TSMI_LibraryModules_Click(object sender, EventArgs e)
        {
            if (m_LibraryModules != null)
                m_LibraryModules.Show(Main_DockPanel);
        }

        /// Обработка события для показа формы с окном регистров
        private void TSMI_Register_Click(object sender, EventArgs e)
        {
            if (m_RegistersWindow != null)
                m_RegistersWindow.Show(Main_DockPanel);
        }

        /// Обработка события для показа формы с окном таймеров
        private void TSMI_Timers_Click(object sender, EventArgs e)
        {
            if (m_TimersWindow != null)
                m_TimersWindow.Show(Main_DockPanel);
        }
        /// Обработка события для показа формы с окном таймеров
        private void TSMI_TimersMs_Click(object sender, EventArgs e)
        {
            if (m_TimersMsWindow != null)
                m_TimersMsWindow.Show(Main_DockPanel);
        }

        /// Обработка события для показа формы с окном счетчиков
        private void TSMI_Counters_Click(object sender, EventArgs e)
        {
            if (m_CountersWindow != null)
                m_CountersWindow.Show(Main_DockPanel);
        }

        private void TSMI_Modules_Click(object sender, EventArgs e)
        {

        }

        /// Обработка события для показа формы с окном модулей
        private void TSMI_ModulesEX_Click(object sender, EventArgs e)
        {
            if (m_ModulesWindowEX != null)
                m_ModulesWindowEX.Show(Main_DockPanel);
        }

        /// Обработка события для показа формы конфигурации входов/выходов
        private void TSMI_ConfigIO_Click(object sender, EventArgs e)
        {
            if (m_InputsOutputsWindow != null)
                m_InputsOutputsWindow.Show(Main_DockPanel);
        }

        /// Обработка события для показа формы с окном карты соединения с модулями
        private void TSMI_ModuleMap_Click(object sender, EventArgs e)
        {
            if (m_ModulesMapWindow != null)
                m_ModulesMapWindow.Show(Main_DockPanel);
        }

        /// <summary>
        /// Обработка события для показа формы с окном дозатором
        /// </summary>
        /// <param name="sender">Объект отправитель</param>
        /// <param name="e">Аргументы радиоэлемента</param>
        private void TSMI_Dosers_Click(object sender, EventArgs e)
        {
            if (m_DosersWindow != null)
                m_DosersWindow.Show(Main_DockPanel);
        }

        /// Обработка события для показа формы с настройками дозаторов
        private void TSMI_DoserSettings_Click(object sender, EventArgs e)
        {
            if (m_DoserSettingsWindow != null)
                m_DoserSettingsWindow.Show(Main_DockPanel);
        }

        /// <summary>
        /// Обработка события для показа формы с окном загоновок
        /// </summary>
        /// <param name="sender">Объект отправитель</param>
        /// <param name="e">Аргументы радиоэлемента</param>
        private void TSMI_Titels_Click(object sender, EventArgs e)
        {
            if (m_TitelsWindow != null)
                m_TitelsWindow.Show(Main_DockPanel);
        }

        /// <summary>
        /// Обработка события для показа формы с сообщениями и статусами
        /// </summary>
        /// <param name="sender">Объект отправитель</param>
        /// <param name="e">Аргументы радиоэлемента</param>
        private void TSMI_Messages_Click(object sender, EventArgs e)
        {
            if (m_MessagesWindow != null)
                m_MessagesWindow.Show(Main_DockPanel);
        }
        /// <summary>
        /// Создать экземпляр формы контроллера
        /// </summary>
        private void СontrollerSetup()
        {
            // Parent_form gives the controller settings window a back-reference to this form.
            m_csetup = new ControllerSettings();
            m_csetup.Parent_form = this;
        }
        /// <summary>
        /// Создать экземпляр браузера
        /// </summary>
        private void Create_blocksBrowser()
        {
            m_blocksBrowser = new BlocksBrowser();
            // Parent_M is the back-reference the blocks browser uses to reach this form.
            m_blocksBrowser.Parent_M = this;
        }
        private void Create_blocksViewer()
        {
            // The blocks viewer gets the same back-reference through Parent_M as the blocks
            // browser.
            m_BlocksViewer = new BlocksViewer();
            m_BlocksViewer.Parent_M = this;
        }
        /// Создать экземпляр диалога для настроек СОМ порта и контроллера
        private void CreateSetup()
        {
            // Every setting below is read in its own try block, so a failed read of one value
            // falls back to that value's own default and does not stop the others from loading.
            m_setup = new CONSettings();

            m_setup.Parent_form = this;

            try
            {
                // The port number is taken from the text after the first three characters of the
                // port name. Example: "COM5" gives "5", so PortIndex is 5. A shorter name, a
                // missing value or a non-numeric suffix throws and is caught, which sets PortIndex
                // to 1.
                m_setup.PortIndex = int.Parse(SettingsReader.Settings.COMPort.Substring(3));
            }
            catch
            {
                m_setup.PortIndex = 1;
            }

            try
            {
                m_setup.PortName = SettingsReader.Settings.COMPort;
            }
            catch
            {
                m_setup.PortName = "COM1";
            }

            try
            {
                // If the baud rate cannot be read, 57600 is used.
                m_setup.Baudrate = SettingsReader.Settings.COMBaudRate;
            }
            catch
            {
                m_setup.Baudrate = 57600;
            }

            try
            {
                m_setup.NetAddress = SettingsReader.Settings.COMAddress;
            }
            catch
            {
                m_setup.NetAddress = 1;
            }
            try
            {
                m_setup.IP_Address = SettingsReader.Settings.AddressIP;
            }
            catch
            {
                m_setup.IP_Address = "192.168.80.80";
            }
            try
            {
                m_setup.TCP_ON = SettingsReader.Settings.EnableTCP;
            }
            catch
            {
                m_setup.TCP_ON = false;
            }
            try
            {
                m_setup.Save_Text = SettingsReader.Settings.AlwaysWriteText;
            }
            catch
            {
                m_setup.Save_Text = false;
            }
            try
            {
                m_setup.Controller_Key = SettingsReader.Settings.Controllerkey;
            }
            catch
            {
                m_setup.Controller_Key = 0;
            }
            try
            {
                m_setup.Unisend_Modbus = SettingsReader.Settings.Unisend_Modbus_EN;
            }
            catch
            {
                m_setup.Unisend_Modbus = true;
            }
            try
            {
                // If the exchange period cannot be read, it defaults to 250, which is the smallest
                // period Save_settings applies to the exchange timer.
                m_setup.Exchange_period_reg = SettingsReader.Settings.Exchange_period_reg;
            }
            catch
            {
                m_setup.Exchange_period_reg = 250;
            }
            try
            {
                m_setup.Processor_Type = SettingsReader.Settings.Processor_Type;
            }
            catch
            {
                m_setup.Processor_Type = 0;
            }
        }
        /// Создать экземпляр окна с Подсказками Упак.net
        private void CreateHelpWindow()
        {
            m_HelpWindow = new HelpWindow();
        }

        private void CreateSearchResultsWindow()
        {
            // The results window is created before the search window, because OnSearch sends every
            // search event to it.
            m_SearchResultsWindow = new SearchResultsWindow();
            m_SearchResultsWindow.LineSelected += ResultLineSelected;
        }

        /// <summary>
        /// A result is routed by its FilePath. "Calbedor" and "Logic" stand for the two fixed code
        /// documents; any other value is treated as the path of an open editor window.
        /// </summary>
        private void ResultLineSelected(object? sender, SearchResult result)
        {
            if (result.FilePath == "Calbedor")
            {
                // The document is shown and focused only when it is hidden; a visible document
                // keeps its current dock position and just gets the new selection.
                if (!m_CalbedorDoc.Visible)
                {
                    m_CalbedorDoc.Show();
                    m_CalbedorDoc.Focus();
                }
                CalbedorCodeTextBox.SetSelectedLine(result.Line);
                CalbedorCodeTextBox.Selection = result.Range;
                return;
            }

            if (result.FilePath == "Logic")
            {
                if (!m_LogicDoc.Visible)
                {
                    m_LogicDoc.Show();
                    m_LogicDoc.Focus();
                }
                LogicCodeTextBox.SetSelectedLine(result.Line);
                // Any exception raised while applying the range to the logic editor is swallowed,
                // and only the earlier line selection stays in place.
                try
                {
                    LogicCodeTextBox.Selection = result.Range;
                }
                catch
                {                    
                }
                return;
            }

            // The first open editor whose Path matches is used. If no editor matches, or the match
            // is not a TextEditorWindow, the result is ignored.
            var w = editorWindows.FirstOrDefault(x => x.Path == result.FilePath);
            if (w == null) return;
            var textEditorWindow = w as TextEditorWindow;
            if (textEditorWindow == null) return;
            if (!textEditorWindow.Visible)
            {
                textEditorWindow.Show();
                textEditorWindow.Focus();
            }
            textEditorWindow.TextBox.SetSelectedLine(result.Line);
            textEditorWindow.TextBox.Selection = result.Range;
        }

        /// Создать экземпляр диалога окна поиска Упак.net
        private void CreateSearchWindow()
        {
            m_SearchWindow = new SearchWindow();
            // The search dialog can only float; it never docks into the main panel.
            m_SearchWindow.DockAreas = DockAreas.Float;
            m_SearchWindow.Parent_form = this;
            m_SearchWindow.OnSearch += OnSearch;
        }

        private void OnSearch(object sender, USearchEventArgs e)
        {
            // If the results window does not exist, search events are dropped.
            if (m_SearchResultsWindow == null) return;

            switch (e.Type)
            {
                // A Search event starts a new result list, while Next and Previous move through
                // the existing list. Any other type only brings the results window into view.
                case SearchType.Search:
                    m_SearchResultsWindow.NewSearch(e);
                    break;
                case SearchType.Next:
                    m_SearchResultsWindow.ApplyAction(e.Type);
                    break;
                case SearchType.Previous:
                    m_SearchResultsWindow.ApplyAction(e.Type);
                    break;
            }

            // The results window is docked into the main panel only when hidden, so repeated
            // searches do not move it.
            if (!m_SearchResultsWindow.Visible)
            {
                m_SearchResultsWindow.Show(Main_DockPanel);
            }

        }

        /// Создать экземпляр окна текста Calbedor
        private void CreateCalbedorDoc()
        {
            m_CalbedorDoc = new CalbedorDoc();
            // The form keeps a direct reference to the document's editor, so other code, such as
            // ResultLineSelected and Update_Regs_Name, works on the control without going through
            // the document window.
            CalbedorCodeTextBox = m_CalbedorDoc.CalbedorCodeTextBox;
        }

        private void CreateLogicDoc()
        {
            m_LogicDoc = new LogicDoc(this);
            // The logic document receives this form in its constructor and exposes its editor,
            // which the form keeps as LogicCodeTextBox.
            LogicCodeTextBox = m_LogicDoc.LogicCodeTextBox;
        }

        /// Создать экземпляр окна наблюдения за значениями регистрами
        private void CreateWatchWindow_1()
        {
            m_WatchWindow_1 = new WatchWindow();
            // Adding the number to both TabText and Text makes the three watch window instances
            // distinguishable on screen.
            m_WatchWindow_1.TabText = m_WatchWindow_1.TabText + " 1";
            m_WatchWindow_1.Text = m_WatchWindow_1.Text + " 1";

            // The constructor subscribes RowsAdded and RowsRemoved on dgvParamWatch_1 to 3 after
            // CreateStandardControls returns, so these fields must be assigned here first.
            dgvParamWatch_1 = m_WatchWindow_1.dgvParamWatch;
            m_WatchWindow_1.Parent_form = this;
        }

        /// Создать экземпляр окна наблюдения за значениями регистрами
        private void CreateWatchWindow_2()
        {
            m_WatchWindow_2 = new WatchWindow();
            m_WatchWindow_2.TabText = m_WatchWindow_2.TabText + " 2";
            m_WatchWindow_2.Text = m_WatchWindow_2.Text + " 2";

            dgvParamWatch_2 = m_WatchWindow_2.dgvParamWatch;
            m_WatchWindow_2.Parent_form = this;
        }

        /// Создать экземпляр окна наблюдения за значениями регистрами
        private void CreateWatchWindow_3()
        {
            m_WatchWindow_3 = new WatchWindow();
            m_WatchWindow_3.TabText = m_WatchWindow_3.TabText + " 3";
            m_WatchWindow_3.Text = m_WatchWindow_3.Text + " 3";

            dgvParamWatch_3 = m_WatchWindow_3.dgvParamWatch;
            m_WatchWindow_3.Parent_form = this;
        }

        /// Создать экземпляр окна с библиотеками модулей
        private void CreateLibraryModulesWindow()
        {
            m_LibraryModules = new ModulesLibrary();
            m_LibraryModules.Parent_form = this;
        }

        /// Создать экземпляр окна программных таймеров
        private void CreateTimersWindow()
        {
            m_TimersWindow = new TimersWindow();
            // The timers grid is kept as a form field so the form can fill it directly.
            TimersGrid = m_TimersWindow.TimersGrid;
            m_TimersWindow.Parent_form = this;
        }
        /// Создать экземпляр окна программных таймеров
        private void CreateTimersMsWindow()
        {
            m_TimersMsWindow = new TimersMsWindow();
            // Same pattern as the seconds timers window: the millisecond grid is exposed as
            // TimersMsGrid.
            TimersMsGrid = m_TimersMsWindow.TimersMsGrid;
            m_TimersMsWindow.Parent_form = this;
        }
        /// Создать экземпляр окна программных счетчиков
        private void CreateCountersWindow()
        {
            m_CountersWindow = new CountersWindow();
            // CountersGrid is the counters window's grid, exposed to the rest of the form.
            CountersGrid = m_CountersWindow.CountersGrid;
            m_CountersWindow.Parent_form = this;
        }
        private void CreateModulesWindow()
        {
        }

        private void CreateModulesWindowEX()
        {
            uint i = 0;
            // 1100 is the reference width that the tree's column widths are scaled to.
            float multiplyer = 1100;
            m_ModulesWindowEX = new ModulesWindowEX();

            treeViewModulesEX = m_ModulesWindowEX.treeViewModulesEX;
            // Each time the window is created, the tree gets a fresh, empty model; modules are
            // added to ModulesTreeModelEX later.
            ModulesTreeModelEX = new TreeModel();
            treeViewModulesEX.Model = ModulesTreeModelEX;

            // The factor becomes 1100 divided by the tree's current width. Example: a tree 550
            // pixels wide gives 2, so a 100-pixel column becomes 200 pixels.
            multiplyer /= treeViewModulesEX.Width;

            foreach (TreeColumn c in treeViewModulesEX.Columns)
            {
                // The scaled width is truncated toward zero by the int cast, so the columns can
                // add up to slightly less than 1100 pixels.
                c.Width = (int)(c.Width * multiplyer);
                i++;
            }

            m_ModulesWindowEX.Parent_form = this;

            // ChecksEX is given this form through its Parent_form as well.
            ChecksEX.Parent_form = this;
        }

        /// Создать экземпляр окна подключения модулей
        private void CreateModulesMapWindow()
        {
            m_ModulesMapWindow = new ModulesMapWindow();

            // The constructor hooks ColumnHeaderMouseClick on these four grids and repaints
            // m_ModulesMapWindow on those clicks, so the grid fields and the window must exist
            // before it runs.
            ET05Outputs = m_ModulesMapWindow.ET05Outputs;
            ET01Outputs = m_ModulesMapWindow.ET01Outputs;
            ET01Inputs = m_ModulesMapWindow.ET01Inputs;
            ET07Inputs = m_ModulesMapWindow.ET07Inputs;

            numericUpDown1 = m_ModulesMapWindow.numericUpDown1;
            numericUpDown2 = m_ModulesMapWindow.numericUpDown2;
            numericUpDown3 = m_ModulesMapWindow.numericUpDown3;
            numericUpDown4 = m_ModulesMapWindow.numericUpDown4;
            numericUpDown5 = m_ModulesMapWindow.numericUpDown5;
            // All five spin boxes share numericUpDown1_ValueChanged, so that handler runs
            // whichever of them changes.
            numericUpDown1.ValueChanged += new EventHandler(numericUpDown1_ValueChanged);
            numericUpDown2.ValueChanged += new EventHandler(numericUpDown1_ValueChanged);
            numericUpDown3.ValueChanged += new EventHandler(numericUpDown1_ValueChanged);
            numericUpDown4.ValueChanged += new EventHandler(numericUpDown1_ValueChanged);
            numericUpDown5.ValueChanged += new EventHandler(numericUpDown1_ValueChanged);

            textBox1 = m_ModulesMapWindow.textBox1;

            m_ModulesMapWindow.Parent_form = this;
        }

        /// <summary>
        /// Создать экземпляр окна работы с мультидозаторами
        /// </summary>
        private void CreateDosersWindow()
        {
            m_DosersWindow = new DosersWindow();
            treeViewDosers = m_DosersWindow.treeViewDosers;
            // Create a new model for the tree
            TreeModel model = new TreeModel();
            treeViewDosers.Model = model;
            // Make sure nothing weird happens while we editing a tree
            treeViewDosers.BeginUpdate();
            // The root node is labelled "Количество дозаторов", receives this form and is given
            // index -1.
            ParentDoserNode = new DoserTreeNode("Количество дозаторов", this, -1);
            model.Nodes.Add(ParentDoserNode);
            treeViewDosers.EndUpdate();
            // Parent_form is set after the model is attached, so the window's back-reference is
            // assigned once the tree already has its root node.
            m_DosersWindow.Parent_form = this;
        }

        /// <summary>
        /// Создает экземпляр окна работы с настройками  каждого дозатора
        /// </summary>
        private void CreateDoserSettingsWindow()
        {
            // The doser settings window receives this form in its constructor, not through a
            // Parent_form property.
            m_DoserSettingsWindow = new DoserSettings(this);
        }

        /// <summary>
        /// Создает экземпляр окна входов и выходов
        /// </summary>
        private void CreateInputsOutputsWindow()
        {
            m_InputsOutputsWindow = new InputsOutputsWindow();
        }

        /// <summary>
        /// Создает экземпляр окна кастомной конфигурации
        /// </summary>
        private void CreateProjectConfigWindow()
        {
            // When a project browser exists, its properties window is reused, so the view menu and
            // the dock layout share one instance with the browser. Otherwise a separate window is
            // built around ProjectHandler.
            m_ProjectConfigWindow = browser?.propertiesWindow ?? new Forms.ProjectForms.ProjectPropertiesWindow(ProjectHandler);
        }

        /// Создать экземпляр окна заголовков Удаленный рабочий стол
        private void CreateTitelsWindow()
        {
            m_TitelsWindow = new TitelsWindow();

            // The five title grids are exposed as form fields so the form can read and fill them
            // directly.
            dgvFixedParams = m_TitelsWindow.dgvFixedParams;
            dgvChannels = m_TitelsWindow.dgvChannels;
            dgvParams = m_TitelsWindow.dgvParams;
            dgvButtons = m_TitelsWindow.dgvButtons;
            dgvLamps = m_TitelsWindow.dgvLamps;

            m_TitelsWindow.Parent_form = this;
        }

        /// Создать экземпляр окна сообщений и статусов Удаленный рабочий стол
        private void CreateMessagesWindow()
        {
            m_MessagesWindow = new MessagesWindow();

            // The message and status grids are kept on the form in the same way as the title
            // grids.
            dgvMessages = m_MessagesWindow.dgvMessages;
            dgvStatuses = m_MessagesWindow.dgvStatuses;

            m_MessagesWindow.Parent_form = this;
        }

        /// Создать экземпляр окна ошибок компиляции
        private void CreateErrorsWindow()
        {
            m_ErrorsWindow = new Forms.CompileErrorWindow();
            m_ErrorsWindow.Parent_form = this;
        }

        /// Создать экземпляр окна с регистраиии проверки регистров Упака
        private void CreateRegistersWindow()
        {
            m_RegistersWindow = new RegistersWindow();

            // The form keeps the registers window's check box under its own field name.
            CalbedorRegsChecksBox = m_RegistersWindow.CalbedorRegsChecksBox;

            m_RegistersWindow.Parent_form = this;
        }

        /// Сохранить данные в файл через ридер
        public void Save_settings(CONSettings settings)
        {
            // isLoaded stays false while the settings are copied and the link is rebuilt, and is
            // set back to true only at the end.
            isLoaded = false;

            // The controller key is stored as a number in the settings and is converted to the
            // Controllers enum here.
            ControllerKey = (Controllers)settings.Controller_Key;
            SettingsReader.Settings.COMPort = settings.PortName;
            SettingsReader.Settings.COMBaudRate = settings.Baudrate;
            SettingsReader.Settings.COMAddress = (byte)settings.NetAddress;
            SettingsReader.Settings.AddressIP = settings.IP_Address;
            SettingsReader.Settings.EnableTCP = settings.TCP_ON;
            SettingsReader.Settings.Controllerkey = settings.Controller_Key;
            SettingsReader.Settings.AlwaysWriteText = settings.Save_Text;
            SettingsReader.Settings.Unisend_Modbus_EN = settings.Unisend_Modbus;
            SettingsReader.Settings.Exchange_period_reg = settings.Exchange_period_reg;
            SettingsReader.Settings.Processor_Type = settings.Processor_Type;

            // Periods below 250 are still saved to the settings file but do not change the
            // exchange timer. Example: 100 keeps the old interval, while 500 sets the timer to 500
            // ms.
            if(settings.Exchange_period_reg >= 250)
            {
                Exchange_Inst.WorkTimer.Interval = settings.Exchange_period_reg;
            }
            
            // The settings are written to disk before the exchange is reinitialised, so the TCP
            // address and flag passed below come from the values just saved.
            SettingsReader.Save();
            // The exchange is rebuilt with a new SerialPort object made from the chosen name and
            // baud rate. Creating a SerialPort does not open the port.
            Exchange_Inst.Init_ETXX(new SerialPort(settings.PortName, settings.Baudrate), (byte)settings.NetAddress, SettingsReader.Settings.AddressIP, SettingsReader.Settings?.EnableTCP ?? false);

            isLoaded = true;
        }

        /// Создать стандартные окна
        private void CreateStandardControls()
        {
            СontrollerSetup();//сначала грузить нашу форму из за значения ключа !
            // CreateSetup reads every saved connection setting into m_setup when it is built.
            CreateSetup();
            CreateWatchWindow_1();
            CreateWatchWindow_2();
            CreateWatchWindow_3();
            CreateLibraryModulesWindow();
            CreateCalbedorDoc();
            CreateLogicDoc();
            CreateTimersWindow();
            CreateTimersMsWindow();
            CreateCountersWindow();
            CreateModulesWindow();
            CreateModulesWindowEX();
            CreateDosersWindow();
            CreateDoserSettingsWindow();
            CreateInputsOutputsWindow();
            // This step uses the project browser if it already exists; otherwise it creates a new
            // properties window.
            CreateProjectConfigWindow();
            CreateTitelsWindow();
            CreateMessagesWindow();
            CreateErrorsWindow();
            CreateRegistersWindow();            
            // The modules map window is created here, and its grids must exist before the
            // constructor subscribes to their header clicks.
            CreateModulesMapWindow();
            CreateHelpWindow();
            CreateSearchResultsWindow();
            CreateSearchWindow();
            Create_blocksBrowser();
            Create_blocksViewer();
        }

        /// Установить оконную схему при загрузке
        private void SetSchema()
        {
            // The temporary layout file is kept next to the executable.
            string configFile = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Main_DockPanel.temp.config");
            // The current layout is saved to the file before the theme is set and loaded back
            // afterwards. The reload goes through GetContentFromPersistString, so the same window
            // instances come back under the new theme.
            Main_DockPanel.SaveAsXml(configFile);
            Main_DockPanel.Theme = vS2015BlueTheme1;
            if (File.Exists(configFile))
                Main_DockPanel.LoadFromXml(configFile, m_deserializeDockContent);
        }

        /// Обновить текущий режим работы контроллера
        public void tsWMode_Update()
        {
            // Index 0 is the "Debug" entry of tsWMode and index 1 is "Release". Choosing Debug
            // turns debug mode on and hides the toggle button.
            if (tsWMode.SelectedIndex == 0)
            {
                Debug_Mode_ON = true;
                tsBT_EnableDebugMode.Visible = false;
            }
            else
            {
                // In Release, the toggle button is reset to its "off" text and icon, but
                // Debug_Mode_ON is not changed here; it changes only when the button's click
                // succeeds.
                tsBT_EnableDebugMode.Text = "Вкл. отладку";
                tsBT_EnableDebugMode.Visible = true;
                tsBT_EnableDebugMode.Image = Properties.Resources.Debug_off_16;
            }
            // The other buttons are refreshed after either branch so they match the new mode.
            update_bt_state();
        }

        /// Обработка клика по кнопке включения Debug_mode
        private void tsBT_EnableDebugMode_Click(object sender, EventArgs e)
        {
            // The toggle does nothing while the exchange reports an error or is not working.
            if (Exchange_Error || (!Exchange_Status_ok))
            {
                return;
            }
            // debug_release records the last state the driver accepted. It decides whether this
            // click asks the driver to enable or to disable debug mode.
            if (debug_release == false)
            {
                // The flags and the button change only after the driver call returns true; if it
                // fails, all state stays as it was and an error message is shown.
                if (Exchange_Inst.debug_mode_driver(true))
                {
                    debug_release = true;
                    Debug_Mode_ON = true;
                    tsBT_EnableDebugMode.Text = "Выкл. отладку";
                    tsBT_EnableDebugMode.Image = Properties.Resources.Debug_on_16;
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Ошибка включения Debug Mode!");
                }
            }
            else
            {
                if (Exchange_Inst.debug_mode_driver(false))
                {
                    debug_release = false;
                    Debug_Mode_ON = false;
                    tsBT_EnableDebugMode.Text = "Вкл. отладку";
                    tsBT_EnableDebugMode.Image = Properties.Resources.Debug_off_16;
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Ошибка выключения Debug Mode!");
                }
            }
        }

        /// Обработка получения сообщения об ошибке отладчика 
        public void OpenCalbedorLine(int line)
        {
            // The document is shown only if it exists, but the editor is used in any case, so the
            // editor must already have been assigned by CreateCalbedorDoc.
            if (m_CalbedorDoc != null)
                m_CalbedorDoc.Show(Main_DockPanel);

            CalbedorCodeTextBox.SetSelectedLine(line);
            CalbedorCodeTextBox.Selection = new FastColoredTextBoxNS.Range(CalbedorCodeTextBox, line - 1);
        }
        #endregion
    }
}
