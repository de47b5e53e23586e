// Stand-in for the Gfcs control library (the original is not available). Written for this
// project from its callers: only the members the program uses.
using System;
using System.ComponentModel;

namespace Gfcs.Utilities
{
    /// <summary>Raising events whose handlers may live on another thread.</summary>
    public static class InvokeUtilities
    {
        /// <summary>
        /// Calls every handler in <paramref name="handler"/>'s invocation list, in order. A handler
        /// whose target is an <see cref="ISynchronizeInvoke"/> (a control, say) that needs it is
        /// called through <see cref="ISynchronizeInvoke.Invoke"/>, so it runs on that target's
        /// thread and this call waits for it; every other handler is called directly.
        /// </summary>
        public static void InvokeEvent<T>(EventHandler<T> handler, object sender, T e) where T : EventArgs
        {
            if (handler == null)
                return;

            foreach (Delegate item in handler.GetInvocationList())
            {
                var single = (EventHandler<T>)item;
                var target = item.Target as ISynchronizeInvoke;
                if (target != null && target.InvokeRequired)
                    target.Invoke(single, new object[] { sender, e });
                else
                    single(sender, e);
            }
        }
    }
}
