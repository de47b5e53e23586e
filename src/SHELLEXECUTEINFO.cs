using System;

namespace MeltaZo.Encrypto.Configuration
{
    /// <summary>
    /// Native structure passed to ShellExecuteEx.
    /// </summary>
    public struct SHELLEXECUTEINFO
    {
        /// <summary>
        /// cbSize must hold the marshaled size of this struct before ShellExecuteEx is called. The
        /// fields must keep their native order, and handles and pointers are pointer-sized.
        /// </summary>
        public int cbSize;
        public uint fMask;
        public IntPtr hwnd;
        public string lpVerb;
        public string lpFile;
        public string lpParameters;
        public string lpDirectory;
        public int nShow;
        public IntPtr hInstApp;
        public IntPtr lpIDList;
        public string lpClass;
        public IntPtr hkeyClass;
        public uint dwHotKey;
        public IntPtr hIcon;
        public IntPtr hProcess;
    }
}
