// Stand-in for DockPanelSuite (not served here): a panel with a document area in the middle and four docked areas
// around it (each a DockPane of tabs, sized with a Splitter); floating contents get a FloatWindow each. The layout is
// saved to and loaded from a small XML file of its own.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace WeifenLuo.WinFormsUI.Docking
{
    /// <summary>
    /// Contents move between areas only through Place, by dock state; there is no drag-and-drop
    /// docking with guides as in DockPanelSuite.
    /// </summary>
    public class DockPanel : Panel
    {
        private readonly List<DockContent> contents = new List<DockContent>();
        /// <summary>
        /// There is one fixed pane per side plus one for documents, whereas DockPanelSuite creates
        /// panes as needed and can hold several in one area.
        /// </summary>
        private readonly DockPane document, left, right, top, bottom;
        private ThemeBase theme = new ThemeBase();
        private DockContent lastActivated;

        public DockPanel()
        {
            document = new DockPane(this, DockStyle.Fill);
            Controls.Add(document);
            bottom = AddSide(DockStyle.Bottom);
            top = AddSide(DockStyle.Top);
            right = AddSide(DockStyle.Right);
            left = AddSide(DockStyle.Left);
        }

        /// <summary>
        /// This always returns the single document pane and is never null; in DockPanelSuite it is
        /// null while no document pane is active.
        /// </summary>
        public DockPane ActiveDocumentPane => document;

        public ThemeBase Theme
        {
            get => theme;
            set
            {
                theme = value ?? new ThemeBase();
                BackColor = theme.Back;
                foreach (var pane in Panes)
                    pane.ApplyTheme(theme);
                foreach (var splitter in Controls.OfType<Splitter>())
                    splitter.BackColor = theme.Back;
                foreach (var content in contents.Where(c => c.FloatWindow != null))
                    content.FloatWindow.BackColor = theme.Back;
            }
        }

        public void ResumeLayout(bool performLayout, bool allWindows)
        {
            ResumeLayout(performLayout);
            if (allWindows)
                foreach (var content in contents.Where(c => c.FloatWindow != null))
                    content.FloatWindow.ResumeLayout(performLayout);
        }

        /// <summary>
        /// The XML uses this stub's own set of attributes, not the layout format DockPanelSuite
        /// writes, so a file written by one cannot be read by the other.
        /// </summary>
        public void SaveAsXml(string fileName)
        {
            var root = new XElement("DockPanel",
                new XAttribute("Left", left.Width), new XAttribute("Right", right.Width),
                new XAttribute("Top", top.Height), new XAttribute("Bottom", bottom.Height));
            var ordered = Panes.SelectMany(p => p.Contents).Concat(contents).Distinct();
            foreach (var content in ordered.Where(c => c.VisibleState != DockState.Unknown))
            {
                if (content.FloatWindow != null && !content.Hidden && content.VisibleState == DockState.Float)
                    content.FloatBounds = content.FloatWindow.Bounds;
                var b = content.FloatBounds;
                root.Add(new XElement("Content",
                    new XAttribute("PersistString", content.PersistString),
                    new XAttribute("DockState", content.VisibleState),
                    new XAttribute("IsHidden", content.Hidden),
                    new XAttribute("IsActive", content.Pane != null && content.Pane.ActiveContent == content),
                    new XAttribute("FloatBounds", string.Join(",", b.X, b.Y, b.Width, b.Height))));
            }
            new XDocument(root).Save(fileName);
        }

        public void LoadFromXml(string fileName, DeserializeDockContent deserializeContent)
        {
            var root = XDocument.Load(fileName).Root;
            if (root?.Attribute("Left") == null)
                throw new ArgumentException("Not a DockPanel layout: " + fileName);
            left.Width = (int)root.Attribute("Left");
            right.Width = (int)root.Attribute("Right");
            top.Height = (int)root.Attribute("Top");
            bottom.Height = (int)root.Attribute("Bottom");
            var active = new List<DockContent>();
            foreach (var element in root.Elements("Content"))
            {
                if (!(deserializeContent((string)element.Attribute("PersistString")) is DockContent content) || content.IsDisposed)
                    continue;
                content.DockPanel = this;
                var b = ((string)element.Attribute("FloatBounds")).Split(',').Select(s => int.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                content.FloatBounds = new Rectangle(b[0], b[1], b[2], b[3]);
                var state = (DockState)Enum.Parse(typeof(DockState), (string)element.Attribute("DockState"));
                if ((bool)element.Attribute("IsHidden"))
                {
                    HideContent(content);
                    content.VisibleState = state;
                }
                else
                {
                    Place(content, state);
                    if ((bool)element.Attribute("IsActive"))
                        active.Add(content);
                }
            }
            foreach (var content in active)
                ActivateContent(content);
        }

        private IEnumerable<DockPane> Panes => new[] { document, left, right, top, bottom };

        private DockPane AddSide(DockStyle dock)
        {
            var pane = new DockPane(this, dock) { Visible = false };
            pane.Splitter = new Splitter { Dock = dock, Visible = false };
            Controls.Add(pane.Splitter);
            Controls.Add(pane);
            return pane;
        }

        private DockPane PaneOf(DockState state)
        {
            switch (state)
            {
                // Auto-hide states share the side pane with plain docking, so such contents appear
                // as ordinary docked tabs rather than as a collapsed strip that slides out, as in
                // DockPanelSuite.
                case DockState.DockLeft: case DockState.DockLeftAutoHide: return left;
                case DockState.DockRight: case DockState.DockRightAutoHide: return right;
                case DockState.DockTop: case DockState.DockTopAutoHide: return top;
                case DockState.DockBottom: case DockState.DockBottomAutoHide: return bottom;
                default: return document;
            }
        }

        internal void Add(DockContent content)
        {
            if (content.IsDisposed || contents.Contains(content))
                return;
            contents.Add(content);
            content.Disposed += Content_Disposed;
        }

        internal void Remove(DockContent content)
        {
            Detach(content);
            content.Hidden = true;
            content.VisibleState = DockState.Unknown;
            if (lastActivated == content)
                lastActivated = null;
            contents.Remove(content);
            content.Disposed -= Content_Disposed;
        }

        private void Content_Disposed(object sender, EventArgs e)
        {
            var content = (DockContent)sender;
            Remove(content);
            content.FloatWindow?.Dispose();
            content.FloatWindow = null;
        }

        // The content that holds the keyboard focus, else the one last shown, activated or picked by its tab.
        internal DockContent ActiveContentInternal => contents.FirstOrDefault(c => !c.Hidden && c.ContainsFocus) ?? lastActivated;

        // Shows the content in the area of the given state (a tab of that area's pane, or a floating window) and activates it.
        internal void Place(DockContent content, DockState state)
        {
            if (state == DockState.Unknown || state == DockState.Hidden)
            {
                HideContent(content);
                return;
            }
            if (content.Hidden || content.VisibleState != state)
            {
                Detach(content);
                PrepareHosting(content);
                content.VisibleState = state;
                content.Hidden = false;
                if (state == DockState.Float)
                    ShowFloating(content);
                else
                    PaneOf(state).Add(content);
            }
            ActivateContent(content);
        }

        internal void HideContent(DockContent content)
        {
            Detach(content);
            content.Hidden = true;
            content.Visible = false;
            content.RaiseVisibleChanged();
            if (lastActivated == content)
                lastActivated = null;
        }

        internal void ActivateContent(DockContent content)
        {
            if (content.Pane != null)
                content.Pane.Select(content);
            else
                content.FloatWindow?.Activate();
            lastActivated = content;
            if (!content.ContainsFocus && !content.SelectNextControl(null, true, true, true, false))
                content.Focus();
        }

        internal void PaneSelected(DockContent content)
        {
            if (content != null)
                lastActivated = content;
        }

        private void PrepareHosting(DockContent content)
        {
            if (!content.TopLevel)
                return;
            if (content.FloatBounds.IsEmpty)
            {
                var form = FindForm();
                var center = form != null ? new Point(form.Left + form.Width / 2, form.Top + form.Height / 2) : new Point(400, 300);
                content.FloatBounds = new Rectangle(center.X - content.Width / 2, center.Y - content.Height / 2, content.Width, content.Height);
            }
            content.TopLevel = false;
            content.FormBorderStyle = FormBorderStyle.None;
            content.Dock = DockStyle.Fill;
        }

        private void ShowFloating(DockContent content)
        {
            // There is one window per content, whereas a DockPanelSuite FloatWindow can hold
            // several panes and contents.
            if (content.FloatWindow == null)
                content.FloatWindow = new FloatWindow(content) { BackColor = theme.Back };
            var window = content.FloatWindow;
            window.Bounds = content.FloatBounds;
            window.Controls.Add(content);
            content.Visible = true;
            if (!window.Visible)
            {
                var owner = FindForm();
                if (owner != null && window.Owner != owner)
                    window.Owner = owner;
                window.Show();
            }
        }

        private void Detach(DockContent content)
        {
            content.Pane?.Remove(content);
            if (content.FloatWindow != null && content.Parent == content.FloatWindow)
            {
                content.FloatBounds = content.FloatWindow.Bounds;
                content.FloatWindow.Controls.Remove(content);
                content.FloatWindow.Hide();
            }
        }
    }

    public class DockPane : UserControl
    {
        private readonly DockPanel panel;
        private readonly TabControl tabs;
        private readonly ContextMenuStrip menu = new ContextMenuStrip();
        private ThemeBase theme;
        private DockContent menuContent;
        internal Splitter Splitter;

        internal DockPane(DockPanel panel, DockStyle dock)
        {
            this.panel = panel;
            Dock = dock;
            Size = new Size(200, 150);
            tabs = new TabControl { Dock = DockStyle.Fill, ShowToolTips = true };
            if (dock != DockStyle.Fill)
                tabs.Alignment = TabAlignment.Bottom;
            tabs.SelectedIndexChanged += (s, e) => panel.PaneSelected(ActiveContent as DockContent);
            tabs.MouseUp += Tabs_MouseUp;
            tabs.DrawItem += Tabs_DrawItem;
            menu.Items.Add("Закрыть", null, (s, e) => menuContent?.CloseByControl());
            Controls.Add(tabs);
        }

        public virtual IDockContent ActiveContent => tabs.SelectedTab?.Tag as DockContent;

        internal IEnumerable<DockContent> Contents => tabs.TabPages.Cast<TabPage>().Select(p => (DockContent)p.Tag);

        internal void Add(DockContent content)
        {
            if (tabs.TabPages.Count == 0 && Splitter != null)
            {
                // The first content's AutoHidePortion sets the area's size: a fraction of the
                // panel when it is at most 1, otherwise pixels, with a floor of 150 or 100.
                // DockPanelSuite instead takes docked area sizes from the panel's DockLeftPortion,
                // DockRightPortion, DockTopPortion and DockBottomPortion.
                var portion = content.AutoHidePortion;
                bool horizontal = Dock == DockStyle.Left || Dock == DockStyle.Right;
                int whole = horizontal ? panel.Width : panel.Height;
                int size = (int)(portion <= 1 ? portion * whole : portion);
                if (horizontal)
                    Width = Math.Max(size, 150);
                else
                    Height = Math.Max(size, 100);
                Splitter.Visible = true;
                Visible = true;
            }
            var page = new TabPage(content.TabText) { Tag = content, ToolTipText = content.ToolTipText ?? "" };
            page.Controls.Add(content);
            content.Pane = this;
            content.Page = page;
            tabs.TabPages.Add(page);
            content.Visible = true;
        }

        internal void Remove(DockContent content)
        {
            var page = content.Page;
            content.Pane = null;
            content.Page = null;
            page.Controls.Remove(content);
            tabs.TabPages.Remove(page);
            page.Dispose();
            if (tabs.TabPages.Count == 0 && Splitter != null)
            {
                Visible = false;
                Splitter.Visible = false;
            }
        }

        internal void Select(DockContent content) => tabs.SelectedTab = content.Page;

        internal void ApplyTheme(ThemeBase theme)
        {
            this.theme = theme;
            BackColor = theme.Back;
            tabs.DrawMode = theme.PaintsTabs ? TabDrawMode.OwnerDrawFixed : TabDrawMode.Normal;
            tabs.Invalidate();
        }

        private void Tabs_DrawItem(object sender, DrawItemEventArgs e)
        {
            bool selected = e.Index == tabs.SelectedIndex;
            using (var back = new SolidBrush(selected ? theme.ActiveTab : theme.InactiveTab))
                e.Graphics.FillRectangle(back, e.Bounds);
            TextRenderer.DrawText(e.Graphics, tabs.TabPages[e.Index].Text, Font, e.Bounds,
                selected ? theme.ActiveTabText : theme.InactiveTabText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }

        // A right click on a tab offers to close its content; a middle click closes it.
        private void Tabs_MouseUp(object sender, MouseEventArgs e)
        {
            for (int i = 0; i < tabs.TabCount; i++)
            {
                if (!tabs.GetTabRect(i).Contains(e.Location))
                    continue;
                var content = (DockContent)tabs.TabPages[i].Tag;
                if (e.Button == MouseButtons.Middle)
                    content.CloseByControl();
                else if (e.Button == MouseButtons.Right)
                {
                    menuContent = content;
                    menu.Show(tabs, e.Location);
                }
                return;
            }
        }
    }

    internal class FloatWindow : Form
    {
        private readonly DockContent content;

        internal FloatWindow(DockContent content)
        {
            this.content = content;
            Text = content.TabText;
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            content.DockPanel?.PaneSelected(content);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (e.CloseReason != CloseReason.UserClosing)
                return;
            e.Cancel = true;
            BeginInvoke((Action)content.CloseByControl);
        }
    }
}
