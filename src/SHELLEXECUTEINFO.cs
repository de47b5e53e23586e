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
        /// fields must keep their native order.
        /// </summary>
        public int cbSize;
        public uint fMask;
        public IntPtr hwnd;
        public string lpVerb;
        public string lpFile;
        public string lpParameters;
        public string lpDirectory;
        public int nShow;
        public int hInstApp;
        public int lpIDList;
        public string lpClass;
        public int hkeyClass;
        public uint dwHotKey;
        public int hIcon;
        public int hProcess;
    }
}
