// Stand-in for DockPanelSuite (not served here): a Form that a DockPanel hosts as a tab of one of its areas or as a
// floating window of its own.
using System.Drawing;
using System.Windows.Forms;

namespace WeifenLuo.WinFormsUI.Docking
{
    public class DockContent : Form, IDockContent
    {
        private DockPanel dockPanel;
        private string tabText;
        private string toolTipText;
        internal DockPane Pane;
        internal TabPage Page;
        internal FloatWindow FloatWindow;
        internal Rectangle FloatBounds { get; set; }
        internal DockState VisibleState = DockState.Unknown;
        internal bool Hidden = true;

        public DockPanel DockPanel
        {
            get => dockPanel;
            set
            {
                if (dockPanel == value)
                    return;
                dockPanel?.Remove(this);
                dockPanel = value;
                dockPanel?.Add(this);
            }
        }

        public DockAreas DockAreas { get; set; } = DockAreas.Float | DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom | DockAreas.Document;

        public DockState ShowHint { get; set; } = DockState.Unknown;

        /// <summary>
        /// This stub's DockState can only be read, and it reports Unknown until a panel has placed
        /// the content. In DockPanelSuite, DockContent.DockState can also be set to move the
        /// content.
        /// </summary>
        public DockState DockState => dockPanel == null || VisibleState == DockState.Unknown ? DockState.Unknown : Hidden ? DockState.Hidden : VisibleState;

        public bool HideOnClose { get; set; }

        public double AutoHidePortion { get; set; } = 0.25;

        public bool IsHidden => Hidden;

        public bool IsActivated => dockPanel != null && !Hidden && dockPanel.ActiveContentInternal == this;

        public string TabText
        {
            get => tabText ?? Text;
            set
            {
                tabText = value;
                UpdateCaption();
            }
        }

        public string ToolTipText
        {
            get => toolTipText;
            set
            {
                toolTipText = value;
                UpdateCaption();
            }
        }

        protected virtual string GetPersistString() => GetType().ToString();

        internal string PersistString => GetPersistString();

        public new void Show()
        {
            if (dockPanel == null)
                base.Show();
            else
                Show(dockPanel);
        }

        public void Show(DockPanel dockPanel)
        {
            // This stub does not check for a null panel. With null, it detaches the content from
            // its current panel and then throws a NullReferenceException. DockPanelSuite instead
            // throws an ArgumentNullException before changing anything.
            DockPanel = dockPanel;
            if (!Hidden)
                dockPanel.ActivateContent(this);
            else
                dockPanel.Place(this, VisibleState != DockState.Unknown ? VisibleState : DefaultShowState());
        }

        public void Show(DockPanel dockPanel, DockState dockState)
        {
            DockPanel = dockPanel;
            dockPanel.Place(this, dockState);
        }

        public void Show(DockPanel dockPanel, Rectangle floatWindowBounds)
        {
            DockPanel = dockPanel;
            FloatBounds = floatWindowBounds;
            dockPanel.Place(this, DockState.Float);
        }

        public new void Hide()
        {
            if (dockPanel == null)
                base.Hide();
            else
                dockPanel.HideContent(this);
        }

        public new void Activate()
        {
            if (dockPanel == null || Hidden)
                base.Activate();
            else
                dockPanel.ActivateContent(this);
        }

        // The close control of its tab or floating window hides a content with HideOnClose and closes any other.
        internal void CloseByControl()
        {
            if (HideOnClose)
                Hide();
            else
                Close();
        }

        // Close() raises the closing events of a docked content and disposes it.
        public new void Close()
        {
            if (dockPanel == null || IsDisposed)
            {
                base.Close();
                return;
            }
            var closing = new FormClosingEventArgs(CloseReason.UserClosing, false);
            OnFormClosing(closing);
            if (closing.Cancel)
                return;
            OnFormClosed(new FormClosedEventArgs(CloseReason.UserClosing));
            Dispose();
        }

        private bool raisedVisible;

        // Mono raises VisibleChanged of a Form hosted in a tab twice for one showing (when its window is mapped and when
        // its tab page shows), and not always when the panel hides it: it is raised once for each change, as
        // DockPanelSuite does.
        protected override void OnVisibleChanged(System.EventArgs e)
        {
            if (Visible == raisedVisible)
                return;
            raisedVisible = Visible;
            base.OnVisibleChanged(e);
        }

        internal void RaiseVisibleChanged() => OnVisibleChanged(System.EventArgs.Empty);

        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);
            UpdateCaption();
        }

        internal bool IsAllowed(DockState state) => (DockAreas & AreaOf(state)) != 0;

        private DockState DefaultShowState()
        {
            if (ShowHint != DockState.Unknown && ShowHint != DockState.Hidden && IsAllowed(ShowHint))
                return ShowHint;
            foreach (var state in new[] { DockState.Document, DockState.DockLeft, DockState.DockRight, DockState.DockBottom, DockState.DockTop, DockState.Float })
                if (IsAllowed(state))
                    return state;
            return DockState.Document;
        }

        private static DockAreas AreaOf(DockState state)
        {
            switch (state)
            {
                case DockState.Float: return DockAreas.Float;
                case DockState.DockLeft: case DockState.DockLeftAutoHide: return DockAreas.DockLeft;
                case DockState.DockRight: case DockState.DockRightAutoHide: return DockAreas.DockRight;
                case DockState.DockTop: case DockState.DockTopAutoHide: return DockAreas.DockTop;
                case DockState.DockBottom: case DockState.DockBottomAutoHide: return DockAreas.DockBottom;
                case DockState.Document: return DockAreas.Document;
                default: return 0;
            }
        }

        private void UpdateCaption()
        {
            if (Page != null)
            {
                Page.Text = TabText;
                Page.ToolTipText = toolTipText ?? "";
            }
            if (FloatWindow != null)
                FloatWindow.Text = TabText;
        }
    }
}
