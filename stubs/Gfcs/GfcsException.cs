// Stand-in for the Gfcs control library (the original is not available). Written for this
// project from its callers: only the members the program uses.
using System;

namespace Gfcs
{
    /// <summary>The error the library's hosts throw when they are used wrongly.</summary>
    [Serializable]
    public class GfcsException : Exception
    {
        public GfcsException()
        {
        }
    }
}
