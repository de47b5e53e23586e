/*
 * Declares the volume operations the wizard relies on: mounting and dismounting by drive letter,
 * changing passwords, formatting devices or vault files, and listing drives by state. Mounting has
 * three overloads, taking a drive record, a vault path, or a device path with a plain password.
 * Formatting comes in blocking and Async forms; only the Async ones also take a stage-change
 * handler. Results come back as MountResult, DismountResult, bool or an int count.
 */
using System;
using System.Collections.Generic;

using MeltaZo.Encrypto.ModelData;

namespace MeltaZo.Encrypto.Configuration.Engines
{
    /// <summary>
    /// ICryptography
    /// </summary>
    public interface ICryptography
    {
        /// <summary>
        /// Result can tell a locked-file failure apart from a plain failure.
        /// </summary>
        DismountResult DismountVolume(string driveLetter, bool forceUnmount);
        MountResult MountVolume(string driveLetter, AvailableDrive driveData, MountOptionsManaged mountOptions, CompleteCredentials credentials);
        MountResult MountVolume(string driveLetter, string vaultPath, MountOptionsManaged mountOptions, CompleteCredentials credentials);
        /// <summary>
        /// Only overload taking a plain password string rather than CompleteCredentials.
        /// </summary>
        MountResult MountVolume(string driveLetter, string devicePath, string password, MountOptionsManaged mountOptions);
        bool ChangePassword(AvailableDrive driveData, string oldPassword, string newPassword);
        bool ChangePassword(string vaultPath, string oldPassword, string newPassword);
        bool FormatDevice(AvailableDrive drive, FormatOptions formatOptions, CryptoOptions cryptoOptions, CompleteCredentials credentials, FormatStatusUpdate progressCallback);
        bool FormatVault(string vaultFile, ulong vaultSize, FormatOptions formatOptions, CryptoOptions cryptoOptions, CompleteCredentials credentials, FormatStatusUpdate progressCallback);
        /// <summary>
        /// Async forms take a stage-change handler in addition to the progress callback.
        /// </summary>
        bool FormatDeviceAsync(AvailableDrive drive,
            FormatOptions formatOptions, CryptoOptions cryptoOptions, CompleteCredentials credentials, EventHandler<FormatDeviceStageChangeEventArgs> callback, FormatStatusUpdate progressCallback);
        bool FormatVaultAsync(string vaultFile, ulong vaultSize,
            FormatOptions formatOptions, CryptoOptions cryptoOptions, CompleteCredentials credentials, EventHandler<FormatDeviceStageChangeEventArgs> callback, FormatStatusUpdate progressCallback);
        /// <summary>
        /// Returns an int rather than a result code.
        /// </summary>
        int DismountIdleVolumes(int maxVolumeIdleTimeout);
        bool ForceDismountAll();
        void OpenExplorerWindow(int driveNo);
        List<AvailableDrive> GetEncryptableDrives();
        List<AvailableDrive> GetMountableDrives();
        List<AvailableDrive> GetMountedDrives();
        List<AvailableDrive> GetDataViewDrives();
    }
}
