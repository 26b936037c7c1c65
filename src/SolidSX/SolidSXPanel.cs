/*
 * Hosts an external viewer program's window inside a WinForms panel and exchanges text commands
 * with it through WM_COPYDATA. LoadSolidSX starts the program with this panel's handle as its
 * target, finds its main window by title, reparents it into the panel and strips its caption and
 * menu bar. Messages from the program arrive in WndProc; OnSolidSXStarted supplies the handle that
 * every later SendMessage targets, and until then that handle is zero. OpenDataset loads a node
 * tree from a .bin file and opens the matching .db file in the program. Selection changes are
 * raised as events carrying node IDs, and ExpandNodeById can mirror an expansion into a second
 * panel.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Threading;

namespace DependencyAnalyzer.SolidSX
{
    public class SolidSxPanel : Panel
    {
        /// <summary>
        /// Set only when the program sends OnSolidSXStarted; OnHandleDestroyed sends exit() only
        /// when it is nonzero.
        /// </summary>
        IntPtr solidSXhandle = IntPtr.Zero;

        const int GWL_STYLE = (-16);
        const int WS_BORDER = 0x00800000;
        const int WS_DLGFRAME = 0x00400000;
        /// <summary>
        /// Clearing both the border bit and the dialog-frame bit in PutWindowInPanel removes the
        /// title bar of the embedded window.
        /// </summary>
        const int WS_CAPTION = WS_BORDER | WS_DLGFRAME;
        const int SW_MAXIMIZE = 3;
        const uint MF_BYPOSITION = 0x400;
        const uint MF_REMOVE = 0x1000;
        const int WM_COPYDATA = 0x004A;

        enum GetWindow_Cmd : uint
        {
            GW_HWNDFIRST = 0,
            GW_HWNDLAST = 1,
            GW_HWNDNEXT = 2,
            GW_HWNDPREV = 3,
            GW_OWNER = 4,
            GW_CHILD = 5,
            GW_ENABLEDPOPUP = 6
        }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern uint SetParent(IntPtr hWndChild, IntPtr hWndNewParent);
        [DllImport("user32.dll")]
        static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
        [DllImport("user32.dll")]
        static extern int GetWindowLong(IntPtr hWnd, int nIndex);
        [DllImport("user32.dll")]
        static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
        [DllImport("user32.dll")]
        static extern int FindWindow(string lpClassName, string lpWindowName);
        [DllImport("user32.dll")]
        static extern int SetForegroundWindow(int hWnd);
        [DllImport("user32.dll")]
        static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);
        [DllImport("user32.dll")]
        private static extern IntPtr GetMenu(IntPtr hWnd);
        [DllImport("user32.dll")]
        static extern int GetMenuItemCount(IntPtr hMenu);
        [DllImport("user32.dll")]
        static extern bool RemoveMenu(IntPtr hMenu, uint uPosition, uint Flags);
        [DllImport("user32.dll")]
        static extern bool DrawMenuBar(IntPtr hWnd);
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, ref DependencyAnalyzer.SolidSX.COPYDATASTRUCT lParam);
        [DllImport("user32.dll")]
        private static extern IntPtr GetWindow(IntPtr hWnd, GetWindow_Cmd uCmd);
        [DllImport("USER32.DLL")]
        internal static extern void MoveWindow(IntPtr hwnd, int X, int Y, int nWidth, int nHeight, bool bRepaint);

        public delegate void NodeSelectionChangedDelegate(long nodeId, SolidSxPanel sender);
        public event NodeSelectionChangedDelegate NodeSelectionChanged;

        /// <summary>
        /// Flipped by each ToggleToolbar call; when it is false and a dataset is open,
        /// ResizeSolidSX hides the toolbar pane again.
        /// </summary>
        private bool toolbar;
        private bool DatasetOpened;
        private string filePath;
        /// <summary>
        /// The tree of the open dataset, used to turn IDs into name paths and back; it is null
        /// after CloseDataset.
        /// </summary>
        private Node root;

        public SolidSxPanel()
            : base()
        {
            DatasetOpened = false;
            this.Visible = false;
        }

        public void OpenDataset(string filePath, string fileName)
        {
            this.Visible = true;
            // The .bin tree and the .db data share a folder and base name: filePath "C:\P" and
            // fileName "Demo" give "C:\P\dependencies\Demo.bin" and "...\Demo.db".
            root = (Node)ModuleSerializer.DeSerialize(string.Format("{0}\\dependencies\\{1}.bin", filePath, fileName));
            // Backslashes are doubled and single quotes escaped so that the path can sit inside
            // the quoted argument of the command, turning C:\P into C:\\P.
            this.filePath = string.Format("{0}\\dependencies\\{1}.db", filePath, fileName).Replace("\\", "\\\\").Replace("'", "\\'");
            SendMessage(string.Format("ensureOpen('{0}')", this.filePath));
            SendMessage("openView('heb','HEB')");
            SendMessage("setNodeColorMap('Rainbow')");
            // Set to true so that the ToggleToolbar call below flips it to false.
            toolbar = true;
            ToggleFileTree();
            ToggleToolbar();
            // Set last, so screenshots, CollapseToMain and the toolbar hiding in ResizeSolidSX act
            // only after the setup commands above have been sent.
            DatasetOpened = true;
        }

        public void CloseDataset()
        {
            root = null;
            DatasetOpened = false;
            this.Visible = false;
        }

        public void ToggleFileTree()
        {
            SendMessage("showPane('tree',None)");
        }

        public void ToggleToolbar()
        {
            SendMessage("showPane('toolbar',None)");
            toolbar = !toolbar;
        }

        public void ScreenshotToClipboard(bool large)
        {
            if (DatasetOpened)
            {
                SendMessage(string.Format("makeScreenshot(None, {0})", large.ToString()));
                MessageBox.Show("A screenshot of the graph is placed on the clipboard.", "Screenshot on clipboard", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        public void ScreenshotToBMP(bool large)
        {
            if (DatasetOpened)
            {
                // The file name is the current date and time with ':' changed to '.' and '/'
                // changed to '-', so that it forms a valid file name; the desktop path is escaped
                // the same way as in OpenDataset.
                SendMessage(string.Format("makeScreenshot('{0}\\\\{1}.bmp', {2})", Environment.GetFolderPath(Environment.SpecialFolder.Desktop).Replace("\\", "\\\\"), DateTime.Now.ToString().Replace(':', '.').Replace('/', '-'), large.ToString()));
                MessageBox.Show("A BMP file with the screenshot of the graph is placed on the desktop.", "BMP file on desktop", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private long GetIdByFilePath(List<string> filePath)
        {
            return root.GetIdByFilePath(filePath);
        }

        private List<string> GetFilePathById(long id)
        {
            return root.GetFilePathById(id);
        }

        /// <summary>
        /// Expands the node here, then the matching node in receiver: IDs up to 4 are sent as they
        /// are, larger IDs go through this tree's name path and receiver's tree, and nothing is
        /// sent to receiver when it has no node with that path.
        /// </summary>
        public void ExpandNodeById(long nodeId, SolidSxPanel receiver)
        {
            SendMessage(string.Format("expandByNid({0})", nodeId));
            if (receiver != null)
            {
                if (nodeId <= 4)
                {
                    receiver.SendMessage(string.Format("expandByNid({0})", nodeId));
                }
                else
                {
                    long id = receiver.GetIdByFilePath(this.GetFilePathById(nodeId));
                    if (id != -1)
                    {
                        receiver.SendMessage(string.Format("expandByNid({0})", id));
                    }
                }
            }
        }

        public void CollapseToMain()
        {
            if (DatasetOpened)
            {
                // Sends nothing when no dataset is open; otherwise collapses IDs 4 and then 3
                // recursively and clears both the node selection and the edge selection.
                SendMessage("collapseByNid(4, recursive=True)");
                SendMessage("collapseByNid(3, recursive=True)");
                SendMessage("clearNodeSelection()");
                SendMessage("clearEdgeSelection()");
            }
        }

        protected override void OnResize(EventArgs e)
        {
            // Runs on every resize, so the embedded window keeps following the panel's size.
            ResizeSolidSX();
            base.OnResize(e);
        }

        protected override void OnCreateControl()
        {
            ResizeSolidSX();
            base.OnCreateControl();
        }

        private void ResizeSolidSX()
        {
            // The panel's first child window is the program's window once PutWindowInPanel has
            // run; it is moved 8 pixels left of and 35 above the panel and made 16 pixels wider
            // and 66 taller, so its edges lie outside the visible area.
            IntPtr child = GetWindow(this.Handle, GetWindow_Cmd.GW_CHILD);
            MoveWindow(child, -8, -35, this.Size.Width + 16, this.Size.Height + 66, true);
            if (!toolbar && DatasetOpened)
            {
                SendMessage("showPane('toolbar',False)");
            }
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            if (solidSXhandle != IntPtr.Zero)
            {
                this.SendMessage("exit()");
            }
            base.OnHandleDestroyed(e);
        }

        public void LoadSolidSX(string filePath)
        {
            // Splits the full path at the last backslash: "C:\Tools\app.exe" gives working folder
            // "C:\Tools" and program "app.exe"; a path with no backslash makes Substring throw.
            string path = filePath.Substring(0, filePath.LastIndexOf('\\'));
            string processPath = filePath.Substring(path.Length + 1, filePath.Length - path.Length - 1);
            ProcessStartInfo startProcess = new ProcessStartInfo(processPath);
            startProcess.WorkingDirectory = path;
            // Passes this panel's window handle, so the program sends its WM_COPYDATA messages to
            // this panel's WndProc.
            startProcess.Arguments = string.Format("--sendto {0} --listento 0", this.Handle);
            Process process = Process.Start(startProcess);
            // Blocks until the new process is waiting for input, before its window is brought to
            // the front and the key press is sent.
            process.WaitForInputIdle();
            SetForegroundWindow((int)process.MainWindowHandle);
            // Simulates pressing virtual-key code 13, which goes to the window that was just
            // brought to the foreground.
            keybd_event(13, 0, 0, 0);
            PutWindowInPanel(this);
            ResizeSolidSX();
        }

        /// <summary>
        /// Polls every process every 10 ms until a main window title starts with the given text,
        /// blocking the caller for as long as that takes; it then reparents that window, clears its
        /// caption bits and removes its menu bar.
        /// </summary>
        private void PutWindowInPanel(Panel panel)
        {
            while (true)
            {
                foreach (Process pList in Process.GetProcesses())
                {
                    if (pList.MainWindowTitle.StartsWith("Solid Software eXplorer"))
                    {
                        IntPtr handle = pList.MainWindowHandle;
                        SetParent(handle, panel.Handle);
                        int lStyle = GetWindowLong(handle, GWL_STYLE);
                        SetWindowLong(handle, GWL_STYLE, lStyle & ~WS_CAPTION);
                        RemoveMenubar(handle);
                        return;
                    }
                }
                Thread.Sleep(10);
            }
        }

        private void RemoveMenubar(IntPtr handle)
        {
            IntPtr hMenu;
            Int32 count;
            hMenu = GetMenu(handle);
            count = GetMenuItemCount(hMenu);
            // Position 0 is removed count times because each removal shifts the remaining items
            // down by one.
            for (int i = 0; i < count; i++)
                RemoveMenu(hMenu, 0, (MF_BYPOSITION | MF_REMOVE));
            DrawMenuBar(handle);
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_COPYDATA)
            {
                // cbData gives the length of the text to keep from lpData; a length longer than
                // the string makes Substring throw.
                COPYDATASTRUCT copyData = (COPYDATASTRUCT)m.GetLParam(typeof(COPYDATASTRUCT));
                ProcessMessage(copyData.lpData.Substring(0, copyData.cbData));
            }
            base.WndProc(ref m);
        }

        private void ProcessMessage(string msg)
        {
            // Messages have the form name(args): "OnNodeSelectionChanged([12])" gives command
            // "OnNodeSelectionChanged" and parameters "[12]", and a message without '(' throws
            // here.
            string command = msg.Substring(0, msg.IndexOf('('));
            string parameters = msg.Substring(msg.IndexOf('(') + 1, msg.IndexOf(')') - msg.IndexOf('(') - 1);
            switch (command)
            { 
                case "OnSolidSXStarted":
                    solidSXhandle = (IntPtr)Convert.ToInt32(parameters);
                    break;
                case "OnNodeSelectionChanged":
                    // "[12]" gives "12", while "[]" gives an empty string and raises no event; the
                    // event is raised without a subscriber check, so a handler must be attached
                    // beforehand.
                    string selectedNode = parameters.Substring(parameters.IndexOf('[') + 1, parameters.IndexOf(']') - parameters.IndexOf('[') - 1);
                    if (selectedNode.Length > 0)
                    {
                        this.NodeSelectionChanged(long.Parse(selectedNode), this);
                    }
                    break;
                case "OnEdgeSelectionChanged":
                    string selectedEdges = parameters.Substring(parameters.IndexOf('[') + 1, parameters.IndexOf(']') - parameters.IndexOf('[') - 1);
                    break;
                default:
                    break;
            }
        }

        private void SendMessage(string msg)
        {
            // cbData holds the byte length of the text in the system's default encoding.
            byte[] bytes = System.Text.Encoding.Default.GetBytes(msg);
            COPYDATASTRUCT copyData = new COPYDATASTRUCT();
            copyData.dwData = (IntPtr)100;
            copyData.lpData = msg;
            copyData.cbData = bytes.Length;
            // SendMessage waits until the target window has handled the message, so commands are
            // processed in the order they are sent.
            SendMessage(solidSXhandle, WM_COPYDATA, 0, ref copyData);
        }
    }
}
