namespace MeltaZo.Encrypto.Configuration
{
    /// <summary>
    /// Kind of devices to list for selection.
    /// </summary>
    public enum SelectDeviceType
    {
        /// <summary>
        /// Each value matches one list: GetEncryptableDrives, GetMountableDrives or
        /// GetMountedDrives.
        /// </summary>
        Encryptable = 0,
        Mountable,
        Mounted
    }
}
