namespace MeltaZo.Encrypto.ModelData
{
    /// <summary>
    /// A drive or container the engine reports: its drive letter ("E:") and its device name.
    /// Mounted vault files are named "\??\" followed by their path.
    /// </summary>
    public class AvailableDrive
    {
        public AvailableDrive(string driveLetter, string driveName)
        {
            DriveLetter = driveLetter;
            DriveName = driveName;
        }

        public string DriveLetter { get; private set; }

        public string DriveName { get; private set; }

        public bool IsFloppy { get; set; }

        public bool IsDataView { get; set; }
    }
}
