namespace MeltaZo.Encrypto.Configuration
{
    /// <summary>
    /// Used to control whether we are asking for a main or custodial password.
    /// </summary>
    internal enum CredentialStage
    {
        /// <summary>
        /// Zero is the default, so an unset stage asks for the main password.
        /// </summary>
        MainPassword = 0,
        CustodialPassword
    }
}
