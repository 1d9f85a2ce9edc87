/*
 * A RichTextBox that handles mouse-wheel messages itself. Each wheel message is turned into a
 * series of line-scroll messages sent back to the control, and every other message goes to the
 * normal window procedure.
 */
using System;

namespace Calbedor.Net.Classes.Controls
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Делает RichTextBox шустрее
    /// </summary>
    public class FastRichTextBox : System.Windows.Forms.RichTextBox
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Win32 SendMessage, used to send scroll commands to the control's own window handle.
        /// </summary>
        [DllImport("User32.DLL", CharSet = CharSet.Auto)]
        static extern int SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, IntPtr lParam);
        const int WM_MOUSEWHEEL = 0x020A;
        const int WM_VSCROLL = 0x0115;
        public FastRichTextBox()
            : base()
        {
            InitializeComponent();
        }
        protected override void WndProc(ref Message m)
        {
            
            // The wheel message is not passed to the base class; instead one WM_VSCROLL is sent
            // per line of the user's wheel setting. WParam 0 scrolls one line up and 1 one line
            // down. A positive WParam means a positive wheel delta in its high word, which is
            // forward rotation.
            if (m.Msg == WM_MOUSEWHEEL)
            {
                for (int i = 0; i < SystemInformation.MouseWheelScrollLines; i++)
                {
                    if ((int)m.WParam > 0)
                        SendMessage(Handle, WM_VSCROLL, (IntPtr)0, IntPtr.Zero);
                    else
                        SendMessage(Handle, WM_VSCROLL, (IntPtr)1, IntPtr.Zero);
                }
            }
            else
            {
                base.WndProc(ref m);
            }
            
        }


        /// <summary>
        /// Disposes the designer container before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
