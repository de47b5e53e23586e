namespace MeltaZo.Encrypto.Configuration
{
    /// <summary>
    /// Main steps in wizard flow. Used to determine major
    /// wizard operations.
    /// </summary>
    internal enum FlowPath
    {
        // Initial flow
        Encrypt = 0,
        /// <summary>
        /// These values are implicit: Mount is 1, Dismount 2, Settings 3 and ChangePassword 4.
        /// </summary>
        Mount,
        Dismount,
        Settings,
        ChangePassword
    }
}
