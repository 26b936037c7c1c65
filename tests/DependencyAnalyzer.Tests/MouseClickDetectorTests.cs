/*
 * Hands a MainFormMouseClickDetector WM_PARENTNOTIFY messages built by hand. The test expects one
 * double click for two left presses inside the tab page, with a press outside the page and a right
 * press in between left uncounted, and expects a third left press to start a new pair.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DependencyAnalyzer.Forms;
using Xunit;

namespace DependencyAnalyzer.Tests
{
    public class MouseClickDetectorTests
    {
        private const int WM_PARENTNOTIFY = 0x0210;
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_RBUTTONDOWN = 0x0204;

        /// <summary>
        /// Lets the test hand the detector the messages that Windows sends the form
        /// </summary>
        private class Detector : MainFormMouseClickDetector
        {
            public Detector(IntPtr handle, TabPage tab) : base(handle, tab)
            {
            }

            public void Notify(int button, Point point)
            {
                // wParam carries the button message, and lParam carries the point with y in the
                // high 16 bits and x in the low 16, so (3, 5) becomes 0x00050003.
                Message message = Message.Create(Handle, WM_PARENTNOTIFY, (IntPtr)button, (IntPtr)((point.Y << 16) | point.X));
                WndProc(ref message);
            }
        }

        [Fact]
        public void TwoLeftClicksInsideTheTabAreOneDoubleClick()
        {
            Form form = new Form();
            TabControl tabs = new TabControl();
            // Moving the tab control 100 pixels to the right leaves the form point (5, 5) outside
            // the tab page.
            tabs.Location = new Point(100, 0);
            TabPage tab = new TabPage();
            tabs.TabPages.Add(tab);
            form.Controls.Add(tabs);
            int doubleClicks = 0;
            new DialogDriver(form).Run(() =>
            {
                Detector detector = new Detector(form.Handle, tab);
                detector.SolidSXDoubleClicked += () => doubleClicks++;
                // The page's own (5, 5) converted to the form's client coordinates, the space in
                // which the message points are given.
                Point inside = form.PointToClient(tab.PointToScreen(new Point(5, 5)));

                detector.Notify(WM_LBUTTONDOWN, new Point(5, 5));
                detector.Notify(WM_LBUTTONDOWN, inside);
                // A right press between the two left presses neither counts nor breaks the pair,
                // as the next two assertions show.
                detector.Notify(WM_RBUTTONDOWN, inside);
                Assert.Equal(0, doubleClicks);
                detector.Notify(WM_LBUTTONDOWN, inside);
                Assert.Equal(1, doubleClicks);
                // A third click starts a new pair
                detector.Notify(WM_LBUTTONDOWN, inside);
                Assert.Equal(1, doubleClicks);
                detector.UnHook();
            });
        }
    }
}
