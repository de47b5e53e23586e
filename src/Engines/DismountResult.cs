/*
 * Success is 1, plain failure 0, locked-file failure -1.
 */
namespace MeltaZo.Encrypto.Configuration.Engines
{
    /// <summary>
    /// DismountResult
    /// </summary>
    public enum DismountResult
    {
        Success = 1,
        Failed = 0,
        FailedLockedFiles = -1
    }
}
