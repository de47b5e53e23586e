/*
 * Zero and negatives mean failure; 1 and 2 are successful mounts, 2 marked shared.
 */
namespace MeltaZo.Encrypto.Configuration.Engines
{
    /// <summary>
    /// MountResult
    /// </summary>
    public enum MountResult
    {
        Failed5 = -5,
        Failed4 = -4,
        FailedFileInUse = -3,
        FailedUnavailable = -2,
        FailedMounted = -1,
        Failed = 0,
        MountSuccess = 1,
        MountSuccessShared = 2
    }
}
