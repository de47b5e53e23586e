namespace MeltaZo.Encrypto.Configuration
{
    /// <summary>
    /// Interface for components that can be told to shut down or to lock input.
    /// </summary>
    public interface CEInterface
    {
        /// <summary>
        /// Forces the application to shut down.
        /// </summary>
        void ForceAppShutdown();
        /// <summary>
        /// Locks or unlocks user input.
        /// </summary>
        void LockInput(bool lockInterface);
    }
}
