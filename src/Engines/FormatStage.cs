namespace MeltaZo.Encrypto.Configuration.Engines
{
    /// <summary>
    /// FormatStage
    /// </summary>
    public enum FormatStage
    {
        /// <summary>
        /// The explicit values run from 0 to 4 in progress order, so stages compare numerically.
        /// </summary>
        Initializing = 0,
        AnalyzingFileSystem = 1,
        LayingDownTracks = 2,
        EncryptingAllocationTables = 3,
        Completed = 4
    }
}
