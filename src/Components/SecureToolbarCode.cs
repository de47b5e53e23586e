namespace MeltaZo.Encrypto.Configuration.Components
{
    /// <summary>
    /// Enumeration of the supported toolbar actions
    /// </summary>
    public enum SecureToolbarCode
    {
        Create = 0,
        Mount,
        Dismount,
        ChangePassphrase,
        Settings,
        /// <summary>
        /// None is 5, not zero, so a default SecureToolbarCode means Create.
        /// </summary>
        None
    }
}
