namespace MeltaZo.Encrypto.Configuration.Utilities
{
    /// <summary>
    /// Enumeration for requested levels of password strength check
    /// </summary>
    public enum PasswordStrength
    {
        /// <summary>
        /// Ordered from weakest to strongest, so levels compare numerically. Zero means not rated.
        /// </summary>
        Unrated = 0,
        Weak,
        Medium,
        Strong,
        Best
    }
}
