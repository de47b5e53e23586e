using System;
using System.Diagnostics;
using System.Drawing;
using System.Resources;

namespace MeltaZo.Encrypto.Configuration
{
    /// <summary>
    /// Tracing and access to the program's own resources.
    /// </summary>
    internal static class Helpers
    {
        private static readonly TraceSource _tracer = new TraceSource("Security", SourceLevels.Warning);

        public static TraceSource Tracer
        {
            get { return _tracer; }
        }

        /// <summary>
        /// The resources of the program, whose forms the given type names.
        /// </summary>
        public static ResourceManager GetResourceManager(Type type)
        {
            return Properties.Resources.ResourceManager;
        }

        /// <summary>
        /// An image of the program's resources by its name, or null when there is none.
        /// </summary>
        public static Image GetEmbeddedResourceImage(string name)
        {
            return Properties.Resources.ResourceManager.GetObject(name, Properties.Resources.Culture) as Image;
        }
    }
}
