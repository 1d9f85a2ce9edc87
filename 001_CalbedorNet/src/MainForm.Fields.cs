/*
 * Holds the main window's state: references to its docked tool windows and controls, exchange and
 * mode flags, editor text styles, and helpers that keep the doser list `doserDatas` and its tree
 * view in step. Setting the doser count trims or extends the list, fills new entries with default
 * register numbers, then rebuilds the doser tree and refreshes the doser settings window. Changing
 * a component count saves the doser window's selected node before the tree is rebuilt, so it can
 * be restored afterwards. A status progress bar is animated by `Timer_Events`, and `EN_DI_Event`
 * starts and stops that animation.
 */
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;
using Calbedor.Net.Classes;
using Calbedor.Net.Classes.Compilers;
using Calbedor.Net.Classes.Controls;
using Calbedor.Net.Classes.Controls.DosersTreesNodes;
using Calbedor.Net.Classes.Exchange;
using Calbedor.Net.Classes.Utils;
using FastColoredTextBoxNS;
using Newtonsoft.Json;
using System;
using System.Drawing;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using static Calbedor.Net.Forms.WatchWindow;
using System.Linq;
using static Calbedor.Net.Forms.DoserSettings;
using System.ComponentModel;
using System.Xml.Schema;
using static Calbedor.Net.Classes.Compilers.Compiler;
using Microsoft.Win32;
using System.Net.Sockets;
using ValneZo;


namespace Calbedor.Net
{
    public partial class MainForm : Form
    {
        #region Vars
        /// <summary>
        /// Win32 message constants: WM_SETREDRAW turns a window's redrawing off or on, and
        /// WM_VSCROLL asks for vertical scrolling. With WM_VSCROLL, SB_THUMBPOSITION in the low
        /// word of wParam means the high word holds the target scroll position.
        /// </summary>
        private const int WM_SETREDRAW = 0xB;
        private const int WM_VSCROLL = 0x115;
        private const int SB_THUMBPOSITION = 4;

        /// <summary>
        /// DockPanelSuite callback that maps each persisted content string to a dock window
        /// instance when a saved panel layout is loaded.
        /// </summary>
        private DeserializeDockContent m_deserializeDockContent;

        /// <summary>
        /// Dockable tool and document windows. A field stays null until an instance is assigned to
        /// it, so code that reaches through one of these fields depends on that window having been
        /// created first.
        /// </summary>
        Forms.ControllerSettings m_csetup;
        public Compiler.System_Menu_t m_CSetting;
        public Forms.CONSettings m_setup;
        public Forms.BlocksBrowser m_blocksBrowser;
        public Forms.InputsOutputsWindow m_InputsOutputsWindow;
        public Forms.ProjectForms.ProjectPropertiesWindow m_ProjectConfigWindow;
        public Forms.BlocksViewer m_BlocksViewer;
        Forms.WatchWindow m_WatchWindow_1;
        Forms.WatchWindow m_WatchWindow_2;
        Forms.WatchWindow m_WatchWindow_3;
        public Forms.ModulesLibrary m_LibraryModules;
        Forms.CalbedorDoc m_CalbedorDoc;
        Forms.LogicDoc m_LogicDoc;
        Forms.TimersWindow m_TimersWindow;
        Forms.TimersMsWindow m_TimersMsWindow;
        Forms.CountersWindow m_CountersWindow;
        public Forms.ModulesWindowEX m_ModulesWindowEX;
        Forms.ModulesMapWindow m_ModulesMapWindow;
        Forms.DosersWindow m_DosersWindow;
        Forms.DoserSettings m_DoserSettingsWindow;
        Forms.TitelsWindow m_TitelsWindow;
        Forms.MessagesWindow m_MessagesWindow;
        Forms.CompileErrorWindow m_ErrorsWindow;
        Forms.SearchResultsWindow m_SearchResultsWindow;
        public Forms.SearchWindow m_SearchWindow;
        Forms.RegistersWindow m_RegistersWindow;
        Forms.HelpWindow m_HelpWindow;

        public DataGridView CountersGrid_old;
        private TreeView Project_TreeView;
        private DataGridView ET05Outputs;
        private DataGridView ET01Outputs;
        private DataGridView ET01Inputs;
        private DataGridView ET07Inputs;
        private NumericUpDown numericUpDown1;
        private NumericUpDown numericUpDown2;
        private NumericUpDown numericUpDown3;
        private NumericUpDown numericUpDown4;
        private NumericUpDown numericUpDown5;
        private TextBox textBox1;
        public DataGridView dgvParamWatch_1;
        public DataGridView dgvParamWatch_2;
        public DataGridView dgvParamWatch_3;
        public FastColoredTextBox CalbedorCodeTextBox;
        public FastColoredTextBox LogicCodeTextBox;
        DataGridView TimersGrid;
        DataGridView TimersMsGrid;
        DataGridView CountersGrid;
        DataGridView dgvFixedParams;
        DataGridView dgvChannels;
        DataGridView dgvParams;
        DataGridView dgvButtons;
        DataGridView dgvLamps;
        DataGridView dgvMessages;
        DataGridView dgvStatuses;
        private TreeViewAdv treeViewModules;
        private TreeViewAdv treeViewModulesEX;
        private TreeViewAdv treeViewDosers;
        public CheckedListBox CalbedorRegsChecksBox;

        public bool Regs_Name_Updated = false;
        /// <summary>
        /// Root node of the doser tree. `UpdateTreeViewDoser` replaces it on every rebuild, so a
        /// reference held from before a rebuild points into the discarded model.
        /// </summary>
        public Node ParentDoserNode;
        /// <summary>
        /// Public exchange state flags that other classes can read and set directly; they all start
        /// false.
        /// </summary>
        public bool Exchange_Enabled = false;
        public bool Exchange_Error = false;
        public bool Exchange_Status_ok = false;

        bool isLoaded = false;
        public bool BootLoader_ON = false;

        /// <summary>
        /// Model and top-level nodes for the module tree; the node fields start null.
        /// </summary>
        TreeModel ModulesTreeModel;
        Node TreeNodeET01 = null;
        Node TreeNodeET05 = null;
        Node TreeNodeET07 = null;
        Node TreeNodeET04 = null;
        Node TreeNodeET84 = null;
        Node TreeNodeET10 = null;
        Node TreeNodeET81 = null;
        public TreeModel ModulesTreeModelEX;

        private bool debug_release = false;
        private bool Debug_Mode_ON = false;

        private bool Flag_Restart_Program = false;
        #endregion Vars
        #region Modals
        public Forms.ExchangeWindow DiagsExchangeWindow = null;
        public Forms.ET14TC_Setup ET14TC_SetupWindow = null;
        public Forms.ET81M_Setup ET81M_SetupWindow = null;
        public Forms.ETXX_Control ETXX_ControlWindow = null;
        public Forms.ET14 ET14Window = null;
        public Forms.ET14BR ET14BRWindow = null;
        public Forms.ET14_SE ET14SEWindow = null;
        #endregion Modals
        #region WinApi
        /// <summary>
        /// Returns the scroll box position of a window's scroll bar; in Win32, nBar is SB_HORZ (0)
        /// or SB_VERT (1).
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "GetScrollPos")]
        public static extern int GetScrollPos(IntPtr hWnd, int nBar);

        /// <summary>
        /// Raw Win32 SendMessage with pointer-sized wParam and lParam, used to send messages such
        /// as the WM_SETREDRAW and WM_VSCROLL codes above.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessage(IntPtr hWnd, int wMsg, UIntPtr wParam, UIntPtr lParam);
        #endregion WinApi
        #region Public_Events
        public event PortStateChanged OnPortStateChanged;
        public event RegStatesChanged OnRegStatesChanged;
        #endregion
        #region Functions
        /// <summary>
        /// `Invoke` runs the update synchronously on the UI thread, so a background caller blocks
        /// until the label has changed. `Invoke` throws InvalidOperationException if the form's
        /// window handle has not been created yet.
        /// </summary>
        public void set_status_text(string status_text)
        {
            Invoke(new Action(() =>
            {
                ProgramStatusLabel.Text = status_text;
            }));
        }
        #endregion Functions
        #region XSettings
        /// <summary>
        /// Wrap period for the progress animation: `sch` counts 0 to 99 and then starts again at 0.
        /// </summary>
        const ushort sch_z = 100;
        ushort sch = 0;

        /// <summary>
        /// Each tick shows the current count and then advances it modulo `sch_z`: 98, then 99, then
        /// 0. The bar's Maximum must be at least 99, or setting Value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private void Timer_Events_Tick(object sender, EventArgs e)
        {
            tsProgressBur.Value = (int)sch;
            sch++;
            sch %= sch_z;
        }

        /// <summary>
        /// With `en` true, shows the bar and starts the tick timer. Otherwise it hides the bar,
        /// stops the timer and resets both the bar and `sch` to 0, so the next run starts from an
        /// empty bar. Calling it with no argument stops the animation.
        /// </summary>
        public void EN_DI_Event(bool en = false)
        {
            if (en)
            {
                this.InvokeIfRequired(new Action(() =>
                {
                    tsProgressBur.Visible = true;
                    Timer_Events.Enabled = true;
                }));
            }
            else
            {
                this.InvokeIfRequired(new Action(() =>
                {
                    tsProgressBur.Visible = false;
                    Timer_Events.Enabled = false;
                    tsProgressBur.Value = 0;
                    sch = 0;
                }));
            }
        }
        #endregion XSettings
        public Forms.ProjectBrowser browser;
        #region Doser
        /// <summary>
        /// Fills one doser's settings with default register numbers derived from its index.
        /// `doser_index` must be below `doserDatas.Count`, or the list indexer throws. The flag
        /// block starts at 700 + 10 × index; for index 2 that gives Doz_Error 720, Doz_Error_Zerro
        /// 721, Doz_Zerro_Ignore 723, DozAllow 724, DozOpen 725, DozPause 726 and DozReset 729.
        /// Doz_Wait_Weigher, DozEmpty and DozEnd come from separate series instead, giving 3082,
        /// 3182 and 3152 for index 2.
        /// </summary>
        public void Doser_Set_Default_Values(ushort doser_index)
        {
            int Doz_Flag_Err = 700; const int Max_Flag_Reg = 10;
            int Speed_Base_Reg = 800; const int Speed_Base = 32;
            // The address is the index plus one, cast to byte, so index 0 gets address 1. Index
            // 255 wraps to address 0.
            doserDatas[doser_index].ET04Addr = (byte)(doser_index + 1);
            doserDatas[doser_index].ET04Channel = (byte)0;
            doserDatas[doser_index].Flags.Doz_Error = (ushort)(Doz_Flag_Err + Max_Flag_Reg * doser_index);
            doserDatas[doser_index].Flags.Doz_Error_Zerro = (ushort)(Doz_Flag_Err + Max_Flag_Reg * doser_index + 1);
            doserDatas[doser_index].Flags.Doz_Wait_Weigher = (ushort)(3080 + doser_index);
            doserDatas[doser_index].Flags.Doz_Zerro_Ignore = (ushort)(Doz_Flag_Err + Max_Flag_Reg * doser_index + 3);
            doserDatas[doser_index].Flags.DozAllow = (ushort)(Doz_Flag_Err + Max_Flag_Reg * doser_index + 4);
            doserDatas[doser_index].Flags.DozOpen = (ushort)(Doz_Flag_Err + Max_Flag_Reg * doser_index + 5);
            doserDatas[doser_index].Flags.DozPause = (ushort)(Doz_Flag_Err + Max_Flag_Reg * doser_index + 6);
            doserDatas[doser_index].Flags.DozEmpty = (ushort)(3180 + doser_index);
            doserDatas[doser_index].Flags.DozEnd = (ushort)(3150 + doser_index);
            doserDatas[doser_index].Flags.DozReset = (ushort)(Doz_Flag_Err + Max_Flag_Reg * doser_index + 9);
            doserDatas[doser_index].CompCount = 1;
            // All 10 speed slots are filled, whatever CompCount is, so a higher component count
            // later finds registers ready. Each doser owns a block of 32 registers from 800, and
            // component i takes the pair 2i and 2i+1. For index 1, component 3 that is 838 and
            // 839. Twenty registers fit inside 32, so neighbouring dosers' blocks do not overlap.
            for (int i = 0; i < 10; i++)
            {
                doserDatas[doser_index].Flags.Speed_12[i, 0] = (ushort)(Speed_Base_Reg + Speed_Base * doser_index + i * 2);
                doserDatas[doser_index].Flags.Speed_12[i, 1] = (ushort)(Speed_Base_Reg + Speed_Base * doser_index + i * 2 + 1);
            }
            // WPNum is reset to 0, so the tree shows no weight points even though all four point
            // slots get registers below.
            doserDatas[doser_index].WPNum = 0;
            // Expects `wPs` to hold at least four slots. Missing entries are created, and existing
            // ones are overwritten with zero weight and hysteresis. Point registers are 1120 + 4 ×
            // index + i, so index 2 gets 1128 to 1131.
            for (int i = 0; i < 4; i++)
            {
                if (doserDatas[doser_index].wPs[i] == null)
                {
                    doserDatas[doser_index].wPs[i] = new WPData();
                }
                doserDatas[doser_index].wPs[i].weight = 0;
                doserDatas[doser_index].wPs[i].gist = 0;
                doserDatas[doser_index].wPs[i].reg = (ushort)(1120 + doser_index * 4 + i);
            }
        }

        /// <summary>
        /// Rebuilds the doser tree from scratch on a fresh TreeModel rather than editing nodes in
        /// place. Every node under a doser, down to its leaves, carries that doser's list index
        /// `cnt`, so a node is identified by its label together with the index. The root node is
        /// the doser-count entry ("Количество дозаторов") with index 0. Begin/EndUpdate suppress
        /// repainting while the nodes are added.
        /// </summary>
        public void UpdateTreeViewDoser()
        {
            treeViewDosers.BeginUpdate();
            TreeModel model = new TreeModel();
            treeViewDosers.Model = model;
            // Selecting all nodes and then clearing the selection leaves the new model with
            // nothing selected before the saved node is restored at the end.
            treeViewDosers.SelectAllNodes();
            treeViewDosers.ClearSelection();
            ParentDoserNode = new DoserTreeNode("Количество дозаторов", this, 0);
            model.Nodes.Add(ParentDoserNode);

            for (int cnt = 0; cnt < doserDatas.Count; cnt++)
            {
                Node doserNode = new DoserTreeNode("Дозатор " + Convert.ToString(cnt + 1), this, cnt);
                ParentDoserNode.Nodes.Add(doserNode);
                doserNode.Nodes.Add(new DoserTreeNode("Тип Дозатора", this, cnt));
                doserNode.Nodes.Add(new DoserTreeNode("Количество компонентов", this, cnt));
                doserNode.Nodes.Add(new DoserTreeNode("Адрес ЕТ-04 / ET-14", this, cnt));
                doserNode.Nodes.Add(new DoserTreeNode("Канал ЕТ-04 / ET-14", this, cnt));
                Node flags = new DoserTreeNode("Флаги", this, cnt);
                doserNode.Nodes.Add(flags);
                flags.Nodes.Add(new DoserTreeNode("Doz_Error", this, cnt));
                flags.Nodes.Add(new DoserTreeNode("Doz_Error_Zerro", this, cnt));
                flags.Nodes.Add(new DoserTreeNode("Doz_Wait_Weigher", this, cnt));
                flags.Nodes.Add(new DoserTreeNode("Doz_Zerro_Ignore", this, cnt));
                flags.Nodes.Add(new DoserTreeNode("Doz_Allow", this, cnt));
                flags.Nodes.Add(new DoserTreeNode("Doz_Open", this, cnt));
                flags.Nodes.Add(new DoserTreeNode("Doz_End", this, cnt));
                flags.Nodes.Add(new DoserTreeNode("Doz_Empty", this, cnt));
                flags.Nodes.Add(new DoserTreeNode("Doz_Pause", this, cnt));
                flags.Nodes.Add(new DoserTreeNode("Doz_Reset", this, cnt));
                Node speeds = new DoserTreeNode("Скорости", this, cnt);
                doserNode.Nodes.Add(speeds);
                // One component node per CompCount, each holding a first and second speed entry.
                // The loop bound is the stored count, not the 10 speed slots filled by the
                // defaults.
                for (int cnt2 = 0; cnt2 < doserDatas[cnt].CompCount; cnt2++)
                {
                    Node speed = new DoserTreeNode("Компонент " + Convert.ToString(cnt2 + 1), this, cnt);
                    speeds.Nodes.Add(speed);
                    speed.Nodes.Add(new DoserTreeNode("1-ая скорость", this, cnt));
                    speed.Nodes.Add(new DoserTreeNode("2-ая скорость", this, cnt));
                }

                Node wPs = new DoserTreeNode("Количество весовых точек", this, cnt);
                doserNode.Nodes.Add(wPs);
                // One node per configured weight point. Its third child's label combines the
                // 1-based doser and point numbers; for doser index 0 and point index 1 it is
                // "Doz1Point2".
                for (int cnt2 = 0; cnt2 < doserDatas[cnt].WPNum; cnt2++)
                {
                    Node wP = new DoserTreeNode("Точка " + Convert.ToString(cnt2 + 1), this, cnt);
                    wPs.Nodes.Add(wP);
                    wP.Nodes.Add(new DoserTreeNode("Вес", this, cnt));
                    wP.Nodes.Add(new DoserTreeNode("Гистерезис (%)", this, cnt));
                    wP.Nodes.Add(new DoserTreeNode("Doz" + Convert.ToString(cnt + 1) + "Point" + Convert.ToString(cnt2 + 1), this, cnt));
                }
            }
            treeViewDosers.EndUpdate();
            // Restores the selection after the model swap. `m_DosersWindow` must already exist,
            // since it is dereferenced here without a check.
            m_DosersWindow.Recovery_Selected_Node();
        }

        public int Get_DoserCount()
        {
            return doserDatas.Count;
        }
        /// <summary>
        /// Negative counts are ignored. A smaller count removes dosers from the end: going from 5
        /// to 3 removes indexes 3 and 4. A larger count appends dosers with defaults at their new
        /// indexes: going from 2 to 4 creates indexes 2 and 3, with Doz_Error 720 and 730. The tree
        /// and the settings window are rebuilt even when the count is unchanged.
        /// </summary>
        public void Set_DoserCount(int doser_count)
        {
            // Captured before any change; on the growing branch it equals the current count, so
            // the loop starts at the first new index.
            int DP_Count = Get_DoserCount();
            if (doser_count < 0)
            {
                return;
            }
            if (doser_count < doserDatas.Count)
            {
                doserDatas.RemoveRange(doser_count, doserDatas.Count - doser_count);
            }
            else if (doser_count > doserDatas.Count)
            {
                for (int i = DP_Count; i < doser_count; i++)
                {
                    doserDatas.Add(new DoserData());
                    Doser_Set_Default_Values((ushort)i);
                }
            }
            UpdateTreeViewDoser();
            // Runs after the doser tree is rebuilt, so the settings window is refreshed against
            // the resized list.
            m_DoserSettingsWindow.UpdateTreeView();
        }

        /// <summary>
        /// Returns -1 for an index past the end of the list. A negative index is not caught and
        /// makes the list indexer throw.
        /// </summary>
        public int Get_Doser_Type(int doser_index)
        {
            if (doser_index >= doserDatas.Count)
            {
                return -1;
            }
            return doserDatas[doser_index].Type;
        }
        /// <summary>
        /// An index past the end is ignored without error. A negative index passes the check and
        /// makes the indexer throw. The tree is not rebuilt here.
        /// </summary>
        public void Set_Doser_Type(int doser_index, byte type)
        {
            if (doser_index < doserDatas.Count)
            {
                doserDatas[doser_index].Type = type;
            }
        }

        public int Get_Doser_Component_Count(int doser_index)
        {
            if (doser_index >= doserDatas.Count)
            {
                return -1;
            }
            return doserDatas[doser_index].CompCount;
        }
        /// <summary>
        /// The selected node position is saved before the count changes, so `UpdateTreeViewDoser`
        /// can restore it after the rebuild. Speed registers are filled only where a slot is still
        /// 0, so values already set for that slot are kept. For index 0, an empty slot 4 becomes
        /// 808 and 809. An out-of-range index changes nothing and skips the rebuild.
        /// </summary>
        public void Set_Doser_Component_Count(int doser_index, byte comp_count)
        {
            const int Speed_Base_Reg = 800; const int Speed_Base = 32;
            if (doser_index < doserDatas.Count)
            {
                m_DosersWindow.SaveSelectedNodePosition();
                doserDatas[doser_index].CompCount = comp_count;
                for (int i = 0; i < 10; i++)
                {
                    if (doserDatas[doser_index].Flags.Speed_12[i, 0] == 0)
                    {
                        doserDatas[doser_index].Flags.Speed_12[i, 0] = (ushort)(Speed_Base_Reg + Speed_Base * doser_index + i * 2);
                    }
                    if (doserDatas[doser_index].Flags.Speed_12[i, 1] == 0)
                    {
                        doserDatas[doser_index].Flags.Speed_12[i, 1] = (ushort)(Speed_Base_Reg + Speed_Base * doser_index + i * 2 + 1);
                    }
                }
                UpdateTreeViewDoser();
            }
        }

        /// <summary>
        /// Returns 0 for an index past the end, whereas the type and component getters return -1.
        /// </summary>
        public int Get_Address_ET(int doser_index)
        {
            if (doser_index >= doserDatas.Count)
            {
                return 0;
            }
            return doserDatas[doser_index].ET04Addr;
        }
        /// <summary>
        /// Stores the address only; the doser tree is not rebuilt.
        /// </summary>
        public void Set_Address_ET(int doser_index, byte addr)
        {
            if (doser_index < doserDatas.Count)
            {
                doserDatas[doser_index].ET04Addr = addr;
            }
        }

        /// <summary>
        /// Returns 0 for an index past the end, and 0 is also the default channel that
        /// `Doser_Set_Default_Values` assigns.
        /// </summary>
        public int Get_CH_Address_ET(int doser_index)
        {
            if (doser_index >= doserDatas.Count)
            {
                return 0;
            }
            return doserDatas[doser_index].ET04Channel;
        }
        #endregion Doser
        #region Style
        /// <summary>
        /// FastColoredTextBox styles take a text brush, a background brush and a font style; a null
        /// background paints no fill. Of these styles, only DebugRegActive has a background, in
        /// red.
        /// </summary>
        public TextStyle RegNumStyle = new TextStyle(Brushes.OrangeRed, null, FontStyle.Underline); // Номер регистра
        public TextStyle RegNameStyle = new TextStyle(Brushes.Orange, null, FontStyle.Underline); // Имя регистра

        public TextStyle DefineStyle = new TextStyle(Brushes.Coral, null, FontStyle.Regular); // Макрос

        public TextStyle ConditionStyle = new TextStyle(Brushes.DarkCyan, null, FontStyle.Regular); // Условный код

        public TextStyle CommentStyle = new TextStyle(Brushes.Green, null, FontStyle.Italic); // Комментарий

        public TextStyle DebugRegActive = new TextStyle(Brushes.White, Brushes.Red, FontStyle.Regular); // Видимый рег отладки (красный)
        public TextStyle DebugRegInactive = new TextStyle(Brushes.Yellow, null, FontStyle.Regular); // Невидимый рег отладки

        public TextStyle LogicKeywordStyle = new TextStyle(Brushes.Orange, null, FontStyle.Bold); // Логика Ключевые слова
        public TextStyle LogicOperationsStyle = new TextStyle(Brushes.Gold, null, FontStyle.Bold); // Логика Операторы
        public TextStyle LogicOperatorsStyle = new TextStyle(Brushes.Tomato, null, FontStyle.Bold); // Логика Операции
        public TextStyle LogicBracketsStyle = new TextStyle(Brushes.Cornsilk, null, FontStyle.Regular); // Логика Скобки
        public TextStyle LogicCommentsStyle = new TextStyle(Brushes.ForestGreen, null, FontStyle.Italic); // Логика Комментарии
        public TextStyle LogicConstantsStyle = new TextStyle(Brushes.DarkCyan, null, FontStyle.Regular); // Логика Константы
        /// <summary>
        /// LogicNamesStyle and LogicStructuresStyle use the same colour and weight, so text matched
        /// by either looks the same.
        /// </summary>
        public TextStyle LogicNamesStyle = new TextStyle(Brushes.SkyBlue, null, FontStyle.Regular); // Логика Имена регистров
        public TextStyle LogicStructuresStyle = new TextStyle(Brushes.SkyBlue, null, FontStyle.Regular); // Логика Ключевые слова

        /// <summary>
        /// Patterns whose names match the Logic*Style fields above. They are null until assigned.
        /// </summary>
        public Regex LogicKeywordStyleRegex;
        public Regex LogicOperationsStyleRegex;
        public Regex LogicBracketsStyleRegex;
        public Regex LogicOperatorsStyleRegex;
        public Regex LogicCommentsStyleRegex;
        public Regex LogicConstantsStyleRegex;
        public Regex LogicNamesStyleRegex;
        public Regex LogicStructuresStyleRegex;
        #endregion Style
        #region Variables
        bool DarkMode = false;
        /// <summary>
        /// The default Size is 0×0.
        /// </summary>
        Size _prevResizeEventSize = new Size();
        bool forceResize = false;
        public bool TextNotSaved = false;
        int CellPValue;
        bool DisableRegistersHighlighting = false;
        bool MainTimer_Tick_Busy = false;
        Classes.XlsxImport XlsxImport;
        Forms.VariableMap variableMap;
        ushort sch1 = 0;
        #endregion
        #region Controls
        private IContainer components;
        private MenuStrip General_Menu;
        private ToolStripMenuItem файлToolStripMenuItem;
        private ToolStripMenuItem настройкиToolStripMenuItem;
        private ToolStripMenuItem настройкаCOMПортаToolStripMenuItem;
        private ToolStripMenuItem освободитьПортToolStripMenuItem;
        private ToolStripMenuItem занятьПортToolStripMenuItem;
        private ToolStripMenuItem цветоваяСхемаToolStripMenuItem;
        private ToolStripMenuItem действияToolStripMenuItem;
        private ToolStripMenuItem поискToolStripMenuItem;
        private ToolStripMenuItem заменаРегистровToolStripMenuItem;
        private StatusStrip statusStrip1;
        /// <summary>
        /// Written through `set_status_text`, which can be called from any thread.
        /// </summary>
        private ToolStripStatusLabel ProgramStatusLabel;
        private ToolStripMenuItem опросРегистровИПараметровToolStripMenuItem;
        private ToolStripProgressBar ProgramStatusProgressBar;
        private ToolStripMenuItem выборКонтроллераToolStripMenuItem;
        private ToolStripMenuItem открытьToolStripMenuItem;
        private ToolStripMenuItem сохранитьToolStripMenuItem;
        private ToolStripMenuItem сохранитьКакToolStripMenuItem;
        private ToolTip toolTip1;
        private System.Windows.Forms.Timer MainTimer;
        private ToolStripMenuItem перейтиКОпределениюToolStripMenuItem;
        private ContextMenuStrip codeContextMenu;
        private ToolStripMenuItem toolStripMenuItem1;
        private Label labelPortState;
        private ToolStripMenuItem записыватьТекстToolStripMenuItem;
        private ToolStripMenuItem записатьТолькоТекстToolStripMenuItem;
        private TreeColumn treeColumnModule;
        private TreeColumn treeColumnAddress;
        private TreeColumn treeColumnInputs;
        private TreeColumn treeColumnOutputs;
        private TreeColumn treeColumnRange;
        private NodeTextBox nodeModule;
        private NodeIntegerTextBox nodeAddress;
        private NodeIntegerTextBox nodeInputs;
        private NodeIntegerTextBox nodeOutputs;
        private NodeTextBox nodeRange;
        private ToolStripMenuItem импортExcelToolStripMenuItem;
        private System.Windows.Forms.Timer Serial_Timer;
        private Button Log_Bt;
        private TextBox Log_Ind;
        private NodeTextBox nodeTextBox1;
        private CheckBox checkRegReading;
        private TreeColumn treeColumnUart;
        private NodeIntegerTextBox nodeITB_Uart;
        private ToolStripMenuItem toolStripExhangeSetup;
        private TextBox NetworkStatus;
        private Label L_NetworkStatus;
        private ToolStrip MainMenu;
        private ToolStripButton TStripButton_Open;
        private ToolStripButton TStripButton_Save;
        private ToolStripButton TSButton_Setup;
        private ToolStripButton TStripButton_Find;
        private ToolStripButton TStripButton_ColorConfig;
        private ToolStripButton TStripButton_ToText;
        private ToolStripButton TStripButton_ToNumbers;
        private ToolStripButton TStripButton_ReleasePort;
        private ToolStripButton TStripButton_OpenPort;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton TStripButton_Compile;
        private ToolStripButton TStripButton_CheckController;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton TStripButton_WriteProgram;
        private ToolStripButton TStripButton_CleanProg;
        private ToolStripButton TStripButton_EraseProgram;
        private ToolStripButton TStripButton_ReadText;
        private ToolStripButton TStripButton_Exchange;
        private ToolStripButton TStripButton_SaveAs;
        public DockPanel Main_DockPanel;
        private VS2015BlueTheme vS2015BlueTheme1;
        private ToolStripMenuItem видToolStripMenuItem;
        private ToolStripMenuItem TSMI_Calbedor;
        private ToolStripMenuItem TSMI_logic;
        private ToolStripMenuItem TSMI_WatchWindow;
        private ToolStripMenuItem TSMI_Timers;
        private ToolStripMenuItem TSMI_TimersMs;
        private ToolStripMenuItem TSMI_Counters;
        private ToolStripMenuItem TSMI_Modules;
        private ToolStripMenuItem TSMI_Dosers;
        private ToolStripMenuItem TSMI_Titels;
        private ToolStripMenuItem TSMI_Messages;
        private ToolStripMenuItem TSMI_ProjectExploler;
        private ToolStripMenuItem TSMI_Register;
        private ToolStripMenuItem TSMI_ModuleMap;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem TSMI_Help;
        private ToolStripMenuItem TSMI_OutPutWindow;
        private System.Windows.Forms.Timer Test_Timer;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripMenuItem TSMI_Errors;
        private ToolStripMenuItem рефакторToolStripMenuItem;
        private ToolStripMenuItem заменитьИменаПеременнымиlogicToolStripMenuItem1;
        private ToolStripMenuItem заменитьПеременныеИменамиlogicToolStripMenuItem1;
        private ToolStripMenuItem исправитьТабуляциюlogicToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripButton TStripButton_ConvertToSymb;
        private ToolStripButton TStripButton_ConvertToName;
        private ToolStripButton TStripButton_FixTab;
        private ToolStripButton TSButton_ControllerSetup;
        private ToolStripButton TStripButton_Firmware_Update;
        private ToolStripButton TStripButton_WriteProgramSR;
        private ToolStripMenuItem TSMI_ModulesEX;
        private ToolStripMenuItem TSMI_LibraryModules;
        private ToolStripMenuItem окно1ToolStripMenuItem;
        private ToolStripMenuItem окно2ToolStripMenuItem;
        private ToolStripMenuItem окно3ToolStripMenuItem;
        private ToolStripMenuItem просмотрБлоковToolStripMenuItem;
        public ToolStripComboBox tsWMode;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripButton tsBT_EnableDebugMode;
        private ToolStripButton ts_ViewBlocks;
        private ToolStripButton tsBlocksBrowser;
        /// <summary>
        /// Animated by `Timer_Events_Tick` and reset to 0 by `EN_DI_Event`; its Maximum must allow
        /// the value 99.
        /// </summary>
        private ToolStripProgressBar tsProgressBur;
        /// <summary>
        /// Started and stopped by `EN_DI_Event`, which also shows or hides the progress bar with
        /// it.
        /// </summary>
        private System.Windows.Forms.Timer Timer_Events;
        private ToolStripMenuItem картаПеременныхToolStripMenuItem;
        private ToolStripButton TStripButton_LCompile;
        private ToolStripMenuItem утилитыToolStripMenuItem;
        private ToolStripMenuItem диагностикаУстройствToolStripMenuItem;
        private ToolStripButton tsB_Ram_Clean;
        private ToolStripButton TStripButton_CreateProject;
        private ToolStripButton BootLoader;
        private ToolStripMenuItem TSM_ЕТ14TC;
        private ToolStripMenuItem eT81MToolStripMenuItem;
        private ToolStripButton tsBt_WriteText;
        private ToolStripButton TS_BT_ET_XX_Control;
        private ToolStripMenuItem eT14ToolStripMenuItem;
        private ToolStripMenuItem eT14BRToolStripMenuItem;
        private ToolStripMenuItem eT14SEToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripMenuItem TSMI_DoserSettings;
        private Panel panel1;
        private Panel panel2;
        private Panel panel3;
        private ProgressBarWithLabel progressBarRAM;
        private ProgressBarWithLabel progressBarProgram;
        private Panel panel6;
        private ProgressBarWithLabel progressBarENV;
        private Panel panel5;
        private ProgressBarWithLabel progressBarStack;
        private Panel panel4;
        private ProgressBarWithLabel progressBarFRAM;
        private ToolStripMenuItem TSMI_ConfigIO;
        private ToolStripMenuItem преобразоватьПроектToolStripMenuItem;
        private ToolStripMenuItem TSMI_ConfigProject;
        #endregion Controls
    }
}
