// Stand-in for the Gfcs control library (the original is not available). Written for this
// project from its callers: only the members the program uses.
using System;

namespace Gfcs
{
    /// <summary>Facts about the operating system the program runs on.</summary>
    public static class General
    {
        /// <summary>
        /// True on Windows XP (NT 5.1) or later; false on any other platform, Mono on Linux included.
        /// </summary>
        public static bool IsXPOrAbove
        {
            get
            {
                OperatingSystem os = Environment.OSVersion;
                return os.Platform == PlatformID.Win32NT && os.Version >= new Version(5, 1);
            }
        }
    }
}
