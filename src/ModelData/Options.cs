namespace MeltaZo.Encrypto.ModelData
{
    /// <summary>
    /// How a new volume is formatted.
    /// </summary>
    public class FormatOptions
    {
        public CoreOption<DriveFormat> Format { get; set; }

        public bool QuickFormat { get; set; }

        public string VolumeLabel { get; set; }
    }

    /// <summary>
    /// The algorithms of a new volume.
    /// </summary>
    public class CryptoOptions
    {
        public EncryptionAlg Encryption { get; set; }

        public HashAlg Hash { get; set; }
    }

    /// <summary>
    /// How a volume is mounted.
    /// </summary>
    public class MountOptionsManaged
    {
        public string VolumeName { get; set; }

        public bool ReadOnly { get; set; }

        public string DriveLetter { get; set; }
    }

    /// <summary>
    /// A vault file: its path, its size and the file system of the drive it is stored on.
    /// </summary>
    public class CryptoVault
    {
        public CryptoVault(string path, long size, string driveFormat, object owner = null)
        {
            Path = path;
            Size = size;
            DriveFormat = driveFormat;
        }

        public string Path { get; private set; }

        public long Size { get; private set; }

        public string DriveFormat { get; private set; }
    }
}
