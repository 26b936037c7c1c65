using System;
using System.Drawing;
using System.Windows.Forms;

namespace DependencyAnalyzer.Forms
{
    /// <summary>
    /// Detects double clicks on the SolidSX windows embedded in the main form. SolidSX runs in its
    /// own process, so the form never gets its mouse messages; Windows does send the parents of a
    /// clicked child window WM_PARENTNOTIFY with WM_LBUTTONDOWN. This subclasses the form's window
    /// and takes two such notices within the double click time, inside the tab page, as a double
    /// click.
    /// </summary>
    public class MainFormMouseClickDetector : NativeWindow
    {
        private const int WM_PARENTNOTIFY = 0x0210;
        private const int WM_LBUTTONDOWN = 0x0201;

        public delegate void SolidSXDoubleClickedDelegate();
        public event SolidSXDoubleClickedDelegate SolidSXDoubleClicked;

        private TabPage tab;
        private int lastClick;
        private bool clicked = false;

        /// <param name="handle">The window whose child windows' clicks are watched</param>
        /// <param name="tab">The tab page that covers the area of the SolidSX windows</param>
        public MainFormMouseClickDetector(IntPtr handle, TabPage tab)
        {
            this.tab = tab;
            AssignHandle(handle);
        }

        /// <summary>
        /// Stop watching the window
        /// </summary>
        public void UnHook()
        {
            ReleaseHandle();
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_PARENTNOTIFY && (m.WParam.ToInt32() & 0xFFFF) == WM_LBUTTONDOWN)
            {
                // The point is in the client coordinates of the watched window
                int position = m.LParam.ToInt32();
                Point point = new Point((short)(position & 0xFFFF), (short)((position >> 16) & 0xFFFF));
                point = Control.FromHandle(Handle).PointToScreen(point);

                if (tab.RectangleToScreen(tab.ClientRectangle).Contains(point))
                {
                    OnClick();
                }
            }
            base.WndProc(ref m);
        }

        private void OnClick()
        {
            int now = Environment.TickCount;
            if (clicked && now - lastClick <= SystemInformation.DoubleClickTime)
            {
                // A third click starts a new pair
                clicked = false;
                if (SolidSXDoubleClicked != null)
                {
                    SolidSXDoubleClicked();
                }
            }
            else
            {
                clicked = true;
                lastClick = now;
            }
        }
    }
}
