// Stand-in for DockPanelSuite (not served here): the enums, interface, delegate and theme types that the program names.
using System;
using System.ComponentModel;
using System.Drawing;

namespace WeifenLuo.WinFormsUI.Docking
{
    public enum DockState
    {
        Unknown, Float, DockTopAutoHide, DockLeftAutoHide, DockBottomAutoHide, DockRightAutoHide,
        Document, DockTop, DockLeft, DockBottom, DockRight, Hidden
    }

    [Flags]
    public enum DockAreas
    {
        Float = 1, DockLeft = 2, DockRight = 4, DockTop = 8, DockBottom = 16, Document = 32
    }

    /// <summary>
    /// Declares no members in this stub, while DockPanelSuite's IDockContent requires a DockHandler
    /// property and OnActivated and OnDeactivate methods.
    /// </summary>
    public interface IDockContent
    {
    }

    public delegate IDockContent DeserializeDockContent(string persistString);

    // Colours a DockPanel paints its areas and tabs with.
    public class ThemeBase : Component
    {
        internal bool PaintsTabs;
        internal Color Back = SystemColors.Control;
        internal Color ActiveTab = SystemColors.Window;
        internal Color ActiveTabText = SystemColors.ControlText;
        internal Color InactiveTab = SystemColors.Control;
        internal Color InactiveTabText = SystemColors.ControlText;
    }

    public class VS2015BlueTheme : ThemeBase
    {
        public VS2015BlueTheme()
        {
            PaintsTabs = true;
            Back = Color.FromArgb(41, 57, 85);
            ActiveTab = Color.FromArgb(255, 242, 157);
            ActiveTabText = Color.Black;
            InactiveTab = Color.FromArgb(77, 96, 130);
            InactiveTabText = Color.White;
        }
    }
}
