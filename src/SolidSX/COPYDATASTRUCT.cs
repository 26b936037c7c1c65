using System;
using System.Runtime.InteropServices;

namespace DependencyAnalyzer.SolidSX
{
    /// <summary>
    /// The Win32 COPYDATASTRUCT, carried by WM_COPYDATA between SolidSxPanel and SolidSX
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct COPYDATASTRUCT
    {
        public IntPtr dwData;
        /// <summary>
        /// The length of lpData in bytes (Encoding.Default)
        /// </summary>
        public int cbData;
        [MarshalAs(UnmanagedType.LPStr)]
        public string lpData;
    }
}
