namespace MeltaZo.Encrypto.Configuration.Engines
{
    /// <summary>
    /// FormatStage
    /// </summary>
    public enum FormatStage
    {
        /// <summary>
        /// The explicit values from 0 to 4 run in progress order, so stages compare numerically.
        /// Failed comes last, in place of Completed, for a format that failed.
        /// </summary>
        Initializing = 0,
        AnalyzingFileSystem = 1,
        LayingDownTracks = 2,
        EncryptingAllocationTables = 3,
        Completed = 4,
        Failed = 5
    }
}
