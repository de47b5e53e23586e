namespace MeltaZo.Encrypto.ModelData
{
    /// <summary>
    /// The credentials a volume can be opened with: the roles (main, admin, custodial) and the
    /// kinds of secret (password, smart card, key file).
    /// </summary>
    public enum CredentialType
    {
        Main = 0,
        Admin,
        Custodial,
        Password,
        SmartCard,
        KeyFile
    }
}
