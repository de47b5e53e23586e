namespace MeltaZo.Encrypto.Configuration
{
    /// <summary>
    /// Basic selection to control if the wizard is in vault (file-hosted)
    /// or device (partition-hosted) mode.
    /// </summary>
    internal enum FlowType
    {
        /// <summary>
        /// Device is zero, so a default FlowType means device mode.
        /// </summary>
        Device = 0,
        Vault
    }
}
