using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;
using ValneZo;
using WeifenLuo.WinFormsUI.Docking;

namespace Calbedor.Net
{
    public partial class MainForm
    {
        public MainForm()
        {
            InitializeComponent();
            m_deserializeDockContent = new DeserializeDockContent(GetContentFromPersistString);
            CreateStandardControls();
            browser = new Forms.ProjectBrowser(ProjectHandler);

            // Обработчики главного окна на элементах окон, созданных в CreateStandardControls
            CalbedorCodeTextBox.ContextMenuStrip = codeContextMenu;
            // Щелчок по заголовку столбца (адрес модуля): Mono не передаёт его в CellClick, как .NET
            ET01Inputs.ColumnHeaderMouseClick += (s, e) => ET01Inputs_CellClick(s, new DataGridViewCellEventArgs(e.ColumnIndex, -1));
            ET01Outputs.ColumnHeaderMouseClick += (s, e) => ET01Outputs_CellClick(s, new DataGridViewCellEventArgs(e.ColumnIndex, -1));
            ET05Outputs.ColumnHeaderMouseClick += (s, e) => ET05Outputs_CellClick(s, new DataGridViewCellEventArgs(e.ColumnIndex, -1));
            ET07Inputs.ColumnHeaderMouseClick += (s, e) => ET07Inputs_CellClick(s, new DataGridViewCellEventArgs(e.ColumnIndex, -1));
            foreach (DataGridView grid in new[] { ET01Inputs, ET01Outputs, ET05Outputs, ET07Inputs })
                grid.ColumnHeaderMouseClick += (s, e) => m_ModulesMapWindow.Invalidate(true);
            ET05Outputs.CellBeginEdit += ET05Outputs_CellBeginEdit;
            ET05Outputs.CellEndEdit += ET05Outputs_CellEndEdit;
            foreach (DataGridView grid in new[] { dgvParamWatch_1, dgvParamWatch_2, dgvParamWatch_3 })
            {
                grid.RowsAdded += dgvParamWatch_RowsAdded;
                grid.RowsRemoved += dgvParamWatch_RowsRemoved;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private static ToolStripMenuItem NewMenuItem(string name, string text, EventHandler click = null)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text) { Name = name };
            if (click != null)
                item.Click += click;
            return item;
        }

        private static ToolStripButton NewButton(string name, string text, EventHandler click = null)
        {
            ToolStripButton button = new ToolStripButton(text) { Name = name, DisplayStyle = ToolStripItemDisplayStyle.ImageAndText };
            if (click != null)
                button.Click += click;
            return button;
        }

        private static ProgressBarWithLabel NewBar(string name, string text, Panel panel)
        {
            ProgressBarWithLabel bar = new ProgressBarWithLabel() { Name = name, Text = text, Dock = DockStyle.Fill };
            panel.Controls.Add(bar);
            return bar;
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.General_Menu = new MenuStrip() { Name = "General_Menu" };
            this.MainMenu = new ToolStrip() { Name = "MainMenu" };
            this.statusStrip1 = new StatusStrip() { Name = "statusStrip1" };
            this.codeContextMenu = new ContextMenuStrip(this.components) { Name = "codeContextMenu" };
            this.toolTip1 = new ToolTip(this.components);
            this.Main_DockPanel = new DockPanel() { Name = "Main_DockPanel", Dock = DockStyle.Fill };
            this.vS2015BlueTheme1 = new VS2015BlueTheme();
            this.panel1 = new Panel() { Name = "panel1", Dock = DockStyle.Bottom, Height = 26 };
            this.panel2 = new Panel() { Name = "panel2", Dock = DockStyle.Fill };
            this.panel3 = new Panel() { Name = "panel3", Dock = DockStyle.Right, Width = 300 };
            this.panel4 = new Panel() { Name = "panel4", Dock = DockStyle.Right, Width = 150 };
            this.panel5 = new Panel() { Name = "panel5", Dock = DockStyle.Right, Width = 150 };
            this.panel6 = new Panel() { Name = "panel6", Dock = DockStyle.Right, Width = 150 };
            this.General_Menu.SuspendLayout();
            this.MainMenu.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // Таймеры
            // 
            this.MainTimer = new System.Windows.Forms.Timer(this.components) { Interval = 250, Enabled = true };
            this.MainTimer.Tick += this.MainTimer_Tick;
            this.Serial_Timer = new System.Windows.Forms.Timer(this.components) { Interval = 1000 };
            this.Serial_Timer.Tick += this.Serial_Timer_Tick;
            this.Test_Timer = new System.Windows.Forms.Timer(this.components) { Interval = 1000 };
            this.Test_Timer.Tick += this.Test_Timer_Tick;
            this.Timer_Events = new System.Windows.Forms.Timer(this.components) { Interval = 50 };
            this.Timer_Events.Tick += this.Timer_Events_Tick;
            // 
            // Меню "Файл"
            // 
            this.файлToolStripMenuItem = NewMenuItem("файлToolStripMenuItem", "Файл", this.файлToolStripMenuItem_Click);
            this.открытьToolStripMenuItem = NewMenuItem("открытьToolStripMenuItem", "Открыть", this.открытьToolStripMenuItem_Click);
            this.сохранитьToolStripMenuItem = NewMenuItem("сохранитьToolStripMenuItem", "Сохранить", this.сохранитьToolStripMenuItem_Click);
            this.сохранитьКакToolStripMenuItem = NewMenuItem("сохранитьКакToolStripMenuItem", "Сохранить как...", this.сохранитьКакToolStripMenuItem_Click);
            this.импортExcelToolStripMenuItem = NewMenuItem("импортExcelToolStripMenuItem", "Импорт Excel", this.импортExcelToolStripMenuItem_Click);
            this.преобразоватьПроектToolStripMenuItem = NewMenuItem("преобразоватьПроектToolStripMenuItem", "Преобразовать проект");
            this.файлToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.открытьToolStripMenuItem, this.сохранитьToolStripMenuItem, this.сохранитьКакToolStripMenuItem,
                this.импортExcelToolStripMenuItem, this.преобразоватьПроектToolStripMenuItem });
            // 
            // Меню "Настройки"
            // 
            this.настройкиToolStripMenuItem = NewMenuItem("настройкиToolStripMenuItem", "Настройки");
            this.настройкаCOMПортаToolStripMenuItem = NewMenuItem("настройкаCOMПортаToolStripMenuItem", "Настройка COM-порта", this.настройкаCOMПортаToolStripMenuItem_Click);
            this.toolStripExhangeSetup = NewMenuItem("toolStripExhangeSetup", "Настройка обмена", this.toolStripExhangeSetup_Click);
            this.выборКонтроллераToolStripMenuItem = NewMenuItem("выборКонтроллераToolStripMenuItem", "Выбор контроллера", this.выборКонтроллераToolStripMenuItem_Click);
            this.цветоваяСхемаToolStripMenuItem = NewMenuItem("цветоваяСхемаToolStripMenuItem", "Цветовая схема", this.цветоваяСхемаToolStripMenuItem_Click);
            this.записыватьТекстToolStripMenuItem = NewMenuItem("записыватьТекстToolStripMenuItem", "Записывать текст", this.записыватьТекстToolStripMenuItem_Click);
            this.записыватьТекстToolStripMenuItem.CheckOnClick = true;
            this.настройкиToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.настройкаCOMПортаToolStripMenuItem, this.toolStripExhangeSetup, this.выборКонтроллераToolStripMenuItem,
                this.цветоваяСхемаToolStripMenuItem, this.записыватьТекстToolStripMenuItem });
            // 
            // Меню "Действия"
            // 
            this.действияToolStripMenuItem = NewMenuItem("действияToolStripMenuItem", "Действия");
            this.занятьПортToolStripMenuItem = NewMenuItem("занятьПортToolStripMenuItem", "Занять порт", this.buttonOpenPort_Click);
            this.освободитьПортToolStripMenuItem = NewMenuItem("освободитьПортToolStripMenuItem", "Освободить порт", this.buttonReleasePort_Click);
            this.опросРегистровИПараметровToolStripMenuItem = NewMenuItem("опросРегистровИПараметровToolStripMenuItem", "Опрос регистров и параметров", this.опросРегистровИПараметровToolStripMenuItem_Click);
            this.записатьТолькоТекстToolStripMenuItem = NewMenuItem("записатьТолькоТекстToolStripMenuItem", "Записать только текст", this.записатьТолькоТекстToolStripMenuItem_Click);
            this.toolStripSeparator8 = new ToolStripSeparator() { Name = "toolStripSeparator8" };
            this.поискToolStripMenuItem = NewMenuItem("поискToolStripMenuItem", "Поиск", this.поискToolStripMenuItem_Click);
            this.заменаРегистровToolStripMenuItem = NewMenuItem("заменаРегистровToolStripMenuItem", "Замена регистров");
            this.toolStripMenuItem1 = NewMenuItem("toolStripMenuItem1", "Перейти к определению", this.toolStripMenuItem1_Click);
            this.действияToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.занятьПортToolStripMenuItem, this.освободитьПортToolStripMenuItem, this.опросРегистровИПараметровToolStripMenuItem,
                this.записатьТолькоТекстToolStripMenuItem, this.toolStripSeparator8, this.поискToolStripMenuItem,
                this.заменаРегистровToolStripMenuItem, this.toolStripMenuItem1 });
            // 
            // Меню "Рефактор"
            // 
            this.рефакторToolStripMenuItem = NewMenuItem("рефакторToolStripMenuItem", "Рефактор");
            this.заменитьИменаПеременнымиlogicToolStripMenuItem1 = NewMenuItem("заменитьИменаПеременнымиlogicToolStripMenuItem1", "Заменить имена переменными (logic)", this.заменитьИменаПеременнымиlogicToolStripMenuItem_Click);
            this.заменитьПеременныеИменамиlogicToolStripMenuItem1 = NewMenuItem("заменитьПеременныеИменамиlogicToolStripMenuItem1", "Заменить переменные именами (logic)", this.заменитьПеременныеИменамиlogicToolStripMenuItem_Click);
            this.исправитьТабуляциюlogicToolStripMenuItem = NewMenuItem("исправитьТабуляциюlogicToolStripMenuItem", "Исправить табуляцию (logic)", this.исправитьТабуляциюlogicToolStripMenuItem_Click);
            this.рефакторToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.заменитьИменаПеременнымиlogicToolStripMenuItem1, this.заменитьПеременныеИменамиlogicToolStripMenuItem1,
                this.исправитьТабуляциюlogicToolStripMenuItem });
            // 
            // Меню "Вид"
            // 
            this.видToolStripMenuItem = NewMenuItem("видToolStripMenuItem", "Вид");
            this.TSMI_ProjectExploler = NewMenuItem("TSMI_ProjectExploler", "Обозреватель", this.TSMI_ProjectExploler_Click);
            this.TSMI_Calbedor = NewMenuItem("TSMI_Calbedor", "Calbedor", this.TSMI_Calbedor_Click);
            this.TSMI_logic = NewMenuItem("TSMI_logic", "Логика", this.TSMI_logic_Click);
            this.toolStripSeparator4 = new ToolStripSeparator() { Name = "toolStripSeparator4" };
            this.TSMI_WatchWindow = NewMenuItem("TSMI_WatchWindow", "Контрольные значения", this.TSMI_WatchWindow_Click);
            this.окно1ToolStripMenuItem = NewMenuItem("окно1ToolStripMenuItem", "Окно 1", this.TSMI_WatchWindow_Click);
            this.окно2ToolStripMenuItem = NewMenuItem("окно2ToolStripMenuItem", "Окно 2", this.окно2ToolStripMenuItem_Click);
            this.окно3ToolStripMenuItem = NewMenuItem("окно3ToolStripMenuItem", "Окно 3", this.окно3ToolStripMenuItem_Click);
            this.TSMI_WatchWindow.DropDownItems.AddRange(new ToolStripItem[] { this.окно1ToolStripMenuItem, this.окно2ToolStripMenuItem, this.окно3ToolStripMenuItem });
            this.TSMI_Register = NewMenuItem("TSMI_Register", "Регистры", this.TSMI_Register_Click);
            this.TSMI_Timers = NewMenuItem("TSMI_Timers", "Таймеры", this.TSMI_Timers_Click);
            this.TSMI_TimersMs = NewMenuItem("TSMI_TimersMs", "Таймеры, мс", this.TSMI_TimersMs_Click);
            this.TSMI_Counters = NewMenuItem("TSMI_Counters", "Счётчики", this.TSMI_Counters_Click);
            this.toolStripSeparator5 = new ToolStripSeparator() { Name = "toolStripSeparator5" };
            this.TSMI_Modules = NewMenuItem("TSMI_Modules", "Модули", this.TSMI_Modules_Click);
            this.TSMI_ModulesEX = NewMenuItem("TSMI_ModulesEX", "Модули UniSend", this.TSMI_ModulesEX_Click);
            this.TSMI_LibraryModules = NewMenuItem("TSMI_LibraryModules", "Библиотека Modbus", this.TSMI_LibraryModules_Click);
            this.TSMI_ModuleMap = NewMenuItem("TSMI_ModuleMap", "Карта модулей", this.TSMI_ModuleMap_Click);
            this.TSMI_ConfigIO = NewMenuItem("TSMI_ConfigIO", "Конфигурация входов/выходов", this.TSMI_ConfigIO_Click);
            this.toolStripSeparator6 = new ToolStripSeparator() { Name = "toolStripSeparator6" };
            this.TSMI_Dosers = NewMenuItem("TSMI_Dosers", "Дозаторы", this.TSMI_Dosers_Click);
            this.TSMI_DoserSettings = NewMenuItem("TSMI_DoserSettings", "Настройки дозаторов", this.TSMI_DoserSettings_Click);
            this.TSMI_Titels = NewMenuItem("TSMI_Titels", "Надписи", this.TSMI_Titels_Click);
            this.TSMI_Messages = NewMenuItem("TSMI_Messages", "Сообщения и статусы", this.TSMI_Messages_Click);
            this.toolStripSeparator7 = new ToolStripSeparator() { Name = "toolStripSeparator7" };
            this.TSMI_Errors = NewMenuItem("TSMI_Errors", "Ошибки компиляции", this.TSMI_Errors_Click);
            this.TSMI_OutPutWindow = NewMenuItem("TSMI_OutPutWindow", "Окно вывода");
            this.TSMI_ConfigProject = NewMenuItem("TSMI_ConfigProject", "Конфигурация проекта");
            this.просмотрБлоковToolStripMenuItem = NewMenuItem("просмотрБлоковToolStripMenuItem", "Просмотр блоков", this.просмотрБлоковToolStripMenuItem_Click);
            this.картаПеременныхToolStripMenuItem = NewMenuItem("картаПеременныхToolStripMenuItem", "Карта переменных", this.картаПеременныхToolStripMenuItem_Click);
            this.видToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.TSMI_ProjectExploler, this.TSMI_Calbedor, this.TSMI_logic, this.toolStripSeparator4,
                this.TSMI_WatchWindow, this.TSMI_Register, this.TSMI_Timers, this.TSMI_TimersMs, this.TSMI_Counters, this.toolStripSeparator5,
                this.TSMI_Modules, this.TSMI_ModulesEX, this.TSMI_LibraryModules, this.TSMI_ModuleMap, this.TSMI_ConfigIO, this.toolStripSeparator6,
                this.TSMI_Dosers, this.TSMI_DoserSettings, this.TSMI_Titels, this.TSMI_Messages, this.toolStripSeparator7,
                this.TSMI_Errors, this.TSMI_OutPutWindow, this.TSMI_ConfigProject, this.просмотрБлоковToolStripMenuItem, this.картаПеременныхToolStripMenuItem });
            // 
            // Меню "Утилиты"
            // 
            this.утилитыToolStripMenuItem = NewMenuItem("утилитыToolStripMenuItem", "Утилиты");
            this.диагностикаУстройствToolStripMenuItem = NewMenuItem("диагностикаУстройствToolStripMenuItem", "Диагностика устройств", this.диагностикаУстройствToolStripMenuItem_Click);
            this.toolStripSeparator10 = new ToolStripSeparator() { Name = "toolStripSeparator10" };
            this.eT14ToolStripMenuItem = NewMenuItem("eT14ToolStripMenuItem", "ET-14", this.eT14ToolStripMenuItem_Click);
            this.eT14BRToolStripMenuItem = NewMenuItem("eT14BRToolStripMenuItem", "ET-14BR", this.eT14BRToolStripMenuItem_Click);
            this.eT14SEToolStripMenuItem = NewMenuItem("eT14SEToolStripMenuItem", "ET-14SE", this.eT14SEToolStripMenuItem_Click);
            this.TSM_ЕТ14TC = NewMenuItem("TSM_ЕТ14TC", "ET-14TC", this.TSM_ЕТ14TC_Click);
            this.toolStripSeparator11 = new ToolStripSeparator() { Name = "toolStripSeparator11" };
            this.eT81MToolStripMenuItem = NewMenuItem("eT81MToolStripMenuItem", "ET-81M", this.eT81MToolStripMenuItem_Click);
            this.утилитыToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.диагностикаУстройствToolStripMenuItem, this.toolStripSeparator10, this.eT14ToolStripMenuItem, this.eT14BRToolStripMenuItem,
                this.eT14SEToolStripMenuItem, this.TSM_ЕТ14TC, this.toolStripSeparator11, this.eT81MToolStripMenuItem });
            this.TSMI_Help = NewMenuItem("TSMI_Help", "Справка", this.TSMI_Help_Click);
            this.General_Menu.Items.AddRange(new ToolStripItem[] {
                this.файлToolStripMenuItem, this.настройкиToolStripMenuItem, this.действияToolStripMenuItem, this.рефакторToolStripMenuItem,
                this.видToolStripMenuItem, this.утилитыToolStripMenuItem, this.TSMI_Help });
            // 
            // Контекстное меню текста Calbedor
            // 
            this.перейтиКОпределениюToolStripMenuItem = NewMenuItem("перейтиКОпределениюToolStripMenuItem", "Перейти к определению", this.перейтиКОпределениюToolStripMenuItem_Click);
            this.codeContextMenu.Items.Add(this.перейтиКОпределениюToolStripMenuItem);
            // 
            // MainMenu (панель инструментов)
            // 
            this.TStripButton_CreateProject = NewButton("TStripButton_CreateProject", "Создать", this.TStripButton_CreateProject_Click);
            this.TStripButton_Open = NewButton("TStripButton_Open", "Открыть", this.buttonOpenProject_Click);
            this.TStripButton_Save = NewButton("TStripButton_Save", "Сохранить", this.buttonSaveProject_Click);
            this.TStripButton_SaveAs = NewButton("TStripButton_SaveAs", "Сохранить как", this.TStripButton_SaveAs_Click);
            this.toolStripSeparator1 = new ToolStripSeparator() { Name = "toolStripSeparator1" };
            this.TSButton_Setup = NewButton("TSButton_Setup", "Настройки");
            this.TSButton_ControllerSetup = NewButton("TSButton_ControllerSetup", "Контроллер", this.TSButton_ControllerSetup_Click);
            this.TStripButton_Find = NewButton("TStripButton_Find", "Поиск", this.поискToolStripMenuItem_Click);
            this.TStripButton_ColorConfig = NewButton("TStripButton_ColorConfig", "Цвета", this.цветоваяСхемаToolStripMenuItem_Click);
            this.TStripButton_ToText = NewButton("TStripButton_ToText", "В текст", this.buttonToText_Click);
            this.TStripButton_ToNumbers = NewButton("TStripButton_ToNumbers", "В числа", this.buttonToNumbers_Click);
            this.TStripButton_ConvertToName = NewButton("TStripButton_ConvertToName", "В имена", this.заменитьПеременныеИменамиlogicToolStripMenuItem_Click);
            this.TStripButton_ConvertToSymb = NewButton("TStripButton_ConvertToSymb", "В переменные", this.заменитьИменаПеременнымиlogicToolStripMenuItem_Click);
            this.TStripButton_FixTab = NewButton("TStripButton_FixTab", "Табуляция", this.исправитьТабуляциюlogicToolStripMenuItem_Click);
            this.toolStripSeparator2 = new ToolStripSeparator() { Name = "toolStripSeparator2" };
            this.TStripButton_OpenPort = NewButton("TStripButton_OpenPort", "Занять порт", this.buttonOpenPort_Click);
            this.TStripButton_ReleasePort = NewButton("TStripButton_ReleasePort", "Освободить порт", this.buttonReleasePort_Click);
            this.TStripButton_CheckController = NewButton("TStripButton_CheckController", "Проверка", this.buttonCheckController_Click);
            this.TStripButton_Exchange = NewButton("TStripButton_Exchange", "Обмен", this.TStripButton_Exchange_Click);
            this.TStripButton_Exchange.CheckOnClick = true;
            this.toolStripSeparator3 = new ToolStripSeparator() { Name = "toolStripSeparator3" };
            this.TStripButton_Compile = NewButton("TStripButton_Compile", "Компиляция", this.buttonCompile_Click);
            this.TStripButton_LCompile = NewButton("TStripButton_LCompile", "Компиляция L", this.TStripButton_LCompile_Click);
            this.TStripButton_WriteProgram = NewButton("TStripButton_WriteProgram", "Запись", this.buttonWriteProgram_Click);
            this.TStripButton_WriteProgramSR = NewButton("TStripButton_WriteProgramSR", "Запись SR", this.TStripButton_WriteProgramSR_Click);
            this.tsBt_WriteText = NewButton("tsBt_WriteText", "Запись текста", this.tsBt_WriteText_Click);
            this.TStripButton_ReadText = NewButton("TStripButton_ReadText", "Чтение текста", this.TStripButton_ReadText_Click);
            this.TStripButton_CleanProg = NewButton("TStripButton_CleanProg", "Стереть программу", this.buttonCleanProg_Click);
            this.TStripButton_EraseProgram = NewButton("TStripButton_EraseProgram", "Стереть текст", this.buttonCleanText_Click);
            this.tsB_Ram_Clean = NewButton("tsB_Ram_Clean", "Очистить FRAM", this.tsB_Ram_Clean_Click);
            this.TStripButton_Firmware_Update = NewButton("TStripButton_Firmware_Update", "Прошивка", this.TStripButton_Firmware_Update_Click);
            this.BootLoader = NewButton("BootLoader", "BootLoader");
            this.TS_BT_ET_XX_Control = NewButton("TS_BT_ET_XX_Control", "ET-XX", this.TS_BT_ET_XX_Control_Click);
            this.toolStripSeparator9 = new ToolStripSeparator() { Name = "toolStripSeparator9" };
            this.tsWMode = new ToolStripComboBox() { Name = "tsWMode", DropDownStyle = ComboBoxStyle.DropDownList, Width = 80 };
            this.tsWMode.Items.AddRange(new object[] { "Debug", "Release" });
            this.tsWMode.SelectedIndexChanged += this.tsWMode_SelectedIndexChanged;
            this.tsBT_EnableDebugMode = NewButton("tsBT_EnableDebugMode", "Вкл. отладку", this.tsBT_EnableDebugMode_Click);
            this.ts_ViewBlocks = NewButton("ts_ViewBlocks", "Блоки", this.ts_ViewBlocks_Click);
            this.tsBlocksBrowser = NewButton("tsBlocksBrowser", "Обозреватель блоков", this.просмотрБлоковToolStripMenuItem_Click);
            this.MainMenu.Items.AddRange(new ToolStripItem[] {
                this.TStripButton_CreateProject, this.TStripButton_Open, this.TStripButton_Save, this.TStripButton_SaveAs, this.toolStripSeparator1,
                this.TSButton_Setup, this.TSButton_ControllerSetup, this.TStripButton_Find, this.TStripButton_ColorConfig,
                this.TStripButton_ToText, this.TStripButton_ToNumbers, this.TStripButton_ConvertToName, this.TStripButton_ConvertToSymb, this.TStripButton_FixTab, this.toolStripSeparator2,
                this.TStripButton_OpenPort, this.TStripButton_ReleasePort, this.TStripButton_CheckController, this.TStripButton_Exchange, this.toolStripSeparator3,
                this.TStripButton_Compile, this.TStripButton_LCompile, this.TStripButton_WriteProgram, this.TStripButton_WriteProgramSR,
                this.tsBt_WriteText, this.TStripButton_ReadText, this.TStripButton_CleanProg, this.TStripButton_EraseProgram, this.tsB_Ram_Clean,
                this.TStripButton_Firmware_Update, this.BootLoader, this.TS_BT_ET_XX_Control, this.toolStripSeparator9,
                this.tsWMode, this.tsBT_EnableDebugMode, this.ts_ViewBlocks, this.tsBlocksBrowser });
            // 
            // statusStrip1
            // 
            this.ProgramStatusLabel = new ToolStripStatusLabel() { Name = "ProgramStatusLabel", Spring = true, TextAlign = ContentAlignment.MiddleLeft };
            this.ProgramStatusProgressBar = new ToolStripProgressBar() { Name = "ProgramStatusProgressBar", Size = new Size(200, 16) };
            this.ProgramStatusProgressBar.Click += this.ProgramStatusProgressBar_Click;
            this.tsProgressBur = new ToolStripProgressBar() { Name = "tsProgressBur", Size = new Size(100, 16), Visible = false };
            this.statusStrip1.Items.AddRange(new ToolStripItem[] { this.ProgramStatusLabel, this.ProgramStatusProgressBar, this.tsProgressBur });
            // 
            // panel1: состояние связи, журнал дозаторов и занятая память
            // 
            this.labelPortState = new Label() { Name = "labelPortState", AutoSize = true, Location = new Point(3, 6), Text = "COM-порт закрыт", ForeColor = Color.Maroon };
            this.NetworkStatus = new TextBox() { Name = "NetworkStatus", ReadOnly = true, Location = new Point(3, 3), Size = new Size(20, 20), Visible = false };
            this.L_NetworkStatus = new Label() { Name = "L_NetworkStatus", AutoSize = true, Location = new Point(28, 6), Visible = false };
            this.checkRegReading = new CheckBox() { Name = "checkRegReading", AutoSize = true, Location = new Point(330, 4), Text = "Опрос регистров" };
            this.checkRegReading.CheckedChanged += this.checkRegReading_CheckedChanged;
            this.Log_Bt = new Button() { Name = "Log_Bt", Location = new Point(470, 1), Size = new Size(50, 23), Text = "Log" };
            this.Log_Bt.Click += this.Log_Bt_Click;
            this.Log_Ind = new TextBox() { Name = "Log_Ind", ReadOnly = true, Location = new Point(525, 3), Size = new Size(20, 20), BackColor = Color.LimeGreen, Visible = false };
            this.panel2.Controls.AddRange(new Control[] { this.labelPortState, this.NetworkStatus, this.L_NetworkStatus, this.checkRegReading, this.Log_Bt, this.Log_Ind });
            this.progressBarRAM = NewBar("progressBarRAM", "RAM", this.panel3);
            this.progressBarProgram = NewBar("progressBarProgram", "Программа", this.panel3);
            this.progressBarProgram.Dock = DockStyle.Left;
            this.progressBarProgram.Width = 150;
            this.progressBarENV = NewBar("progressBarENV", "ENV", this.panel6);
            this.progressBarStack = NewBar("progressBarStack", "Стек", this.panel5);
            this.progressBarFRAM = NewBar("progressBarFRAM", "FRAM", this.panel4);
            this.panel1.Controls.AddRange(new Control[] { this.panel2, this.panel6, this.panel5, this.panel4, this.panel3 });
            // 
            // treeViewModules (прежнее дерево модулей, в окне не показывается)
            // 
            this.treeColumnModule = new TreeColumn() { Header = "Модуль", Width = 150 };
            this.treeColumnUart = new TreeColumn() { Header = "Uart", Width = 40 };
            this.treeColumnAddress = new TreeColumn() { Header = "Адрес", Width = 55 };
            this.treeColumnInputs = new TreeColumn() { Header = "Входы", Width = 70 };
            this.treeColumnOutputs = new TreeColumn() { Header = "Выходы", Width = 70 };
            this.treeColumnRange = new TreeColumn() { Header = "Диапазон", Width = 300 };
            this.nodeModule = new NodeTextBox() { DataPropertyName = "Text", ParentColumn = this.treeColumnModule };
            this.nodeITB_Uart = new NodeIntegerTextBox() { DataPropertyName = "Uart", ParentColumn = this.treeColumnUart, EditEnabled = true };
            this.nodeAddress = new NodeIntegerTextBox() { DataPropertyName = "Address", ParentColumn = this.treeColumnAddress, EditEnabled = true };
            this.nodeInputs = new NodeIntegerTextBox() { DataPropertyName = "Inputs", ParentColumn = this.treeColumnInputs, EditEnabled = true };
            this.nodeOutputs = new NodeIntegerTextBox() { DataPropertyName = "Outputs", ParentColumn = this.treeColumnOutputs, EditEnabled = true };
            this.nodeRange = new NodeTextBox() { DataPropertyName = "Range", ParentColumn = this.treeColumnRange };
            this.treeViewModules = new TreeViewAdv() { Name = "treeViewModules", UseColumns = true, Dock = DockStyle.Fill };
            foreach (TreeColumn column in new[] { this.treeColumnModule, this.treeColumnUart, this.treeColumnAddress, this.treeColumnInputs, this.treeColumnOutputs, this.treeColumnRange })
                this.treeViewModules.Columns.Add(column);
            foreach (NodeControl node in new NodeControl[] { this.nodeModule, this.nodeITB_Uart, this.nodeAddress, this.nodeInputs, this.nodeOutputs, this.nodeRange })
                this.treeViewModules.NodeControls.Add(node);
            this.treeViewModules.NodeMouseClick += this.treeViewModulesNodeMouseClick;
            this.treeViewModules.Validated += this.treeViewModulesValidated;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1280, 800);
            this.Controls.Add(this.Main_DockPanel);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.MainMenu);
            this.Controls.Add(this.General_Menu);
            this.MainMenuStrip = this.General_Menu;
            this.Name = "MainForm";
            this.Text = "Calbedor.Net";
            this.Load += this.MainForm_Load;
            this.FormClosing += this.MainForm_FormClosing;
            this.Resize += this.MainForm_Resize;
            this.General_Menu.ResumeLayout(false);
            this.General_Menu.PerformLayout();
            this.MainMenu.ResumeLayout(false);
            this.MainMenu.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
