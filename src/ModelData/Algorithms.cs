namespace MeltaZo.Encrypto.ModelData
{
    /// <summary>
    /// File systems a new volume can be formatted with.
    /// </summary>
    public enum DriveFormat
    {
        VFAT = 0,
        NTFS
    }

    /// <summary>
    /// Encryption algorithms of a volume.
    /// </summary>
    public enum EncryptionAlg
    {
        AES = 0,
        Serpent,
        Twofish
    }

    /// <summary>
    /// Hash algorithms used to derive a volume's key.
    /// </summary>
    public enum HashAlg
    {
        SHA1 = 0,
        SHA256,
        SHA512
    }

    /// <summary>
    /// Product editions a licence can name.
    /// </summary>
    public enum ProductEdition
    {
        Basic = 0,
        Home,
        Pro,
        Business,
        GaldaToExpress,
        CoreNoCrypto
    }

    /// <summary>
    /// Reports format progress in 512-byte sectors; returning 0 stops the format.
    /// </summary>
    public delegate int FormatStatusUpdate(long sector, long totalSectors);
}
