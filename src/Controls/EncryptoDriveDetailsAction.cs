/*
 * Three drive actions, numbered 0 to 2: mount, dismount, encrypt.
 */
namespace MeltaZo.Encrypto.Configuration.Controls
{
    /// <summary>
    /// EncryptoDriveDetailsAction
    /// </summary>
    public enum EncryptoDriveDetailsAction
    {
        Mount = 0,
        Dismount,
        Encrypt
    }
}
