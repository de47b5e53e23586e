/*
 * Gives one shared, lazily made record of what the program offers: its default algorithms, the
 * file systems a new volume may use, and a licence whose constructor sets every term to its
 * unlicensed value. Callers reach the record only through Instance, and the licence terms can be
 * changed only from within this assembly.
 */
using System;
using System.Collections.Generic;

namespace MeltaZo.Encrypto.ModelData
{
    /// <summary>
    /// What this installation may do. No licence is read or made: the program always runs on
    /// the unlicensed default, the Basic edition.
    /// </summary>
    public class Capabilities
    {
        /// <summary>
        /// Lazy's default mode is thread-safe, so concurrent first reads of Instance share one
        /// object.
        /// </summary>
        private static readonly Lazy<Capabilities> _instance = new Lazy<Capabilities>(() => new Capabilities());

        private readonly List<CoreOption<DriveFormat>> _driveFormats = new List<CoreOption<DriveFormat>>();

        private Capabilities()
        {
            License = new LicenseInfo();
            // The formats are kept in this order. VFAT is shown as "FAT32" because
            // CoreOption.ToString prefers the text over the value.
            _driveFormats.Add(new CoreOption<DriveFormat>(DriveFormat.VFAT, "FAT32"));
            _driveFormats.Add(new CoreOption<DriveFormat>(DriveFormat.NTFS, "NTFS"));
        }

        public static Capabilities Instance
        {
            get { return _instance.Value; }
        }

        /// <summary>
        /// Only a test's own call puts another licence in place.
        /// </summary>
        public LicenseInfo License { get; internal set; }

        public EncryptionAlg DefaultEncryption
        {
            get { return EncryptionAlg.AES; }
        }

        public HashAlg DefaultHash
        {
            get { return HashAlg.SHA512; }
        }

        public IEnumerable<CoreOption<DriveFormat>> DriveFormats
        {
            // Returns the list itself, typed as a sequence, so this property does not offer
            // callers Add.
            get { return _driveFormats; }
        }
    }

    /// <summary>
    /// The terms of a licence. A new instance holds the unlicensed default.
    /// </summary>
    public class LicenseInfo
    {
        public LicenseInfo()
        {
            Edition = ProductEdition.Basic;
            AllowVaultTasks = true;
            // Only the main credential is allowed and active; the admin and custodial credentials
            // are neither.
            CredentialItems = new List<CredentialItem>
            {
                new CredentialItem(CredentialType.Main, true, true),
                new CredentialItem(CredentialType.Admin, false, false),
                new CredentialItem(CredentialType.Custodial, false, false)
            };
            MinimumPasswordLength = 6;
            DefaultVaultFileName = "ce-vault";
            DefaultVaultSizeMB = 1;
            NtfsThreshold = 4096;
            // ShowVaultFolderColumn and the dismount terms are left false, and the idle timeout
            // value is left at 0.
            CacheEncryptPasswordForMounting = true;
        }

        public ProductEdition Edition { get; internal set; }

        public bool AllowVaultTasks { get; internal set; }

        public List<CredentialItem> CredentialItems { get; internal set; }

        public int MinimumPasswordLength { get; internal set; }

        public string DefaultVaultFileName { get; internal set; }

        public long DefaultVaultSizeMB { get; internal set; }

        public long NtfsThreshold { get; internal set; }

        public bool ShowVaultFolderColumn { get; internal set; }

        public bool CacheEncryptPasswordForMounting { get; internal set; }

        public bool DismountOnUserLogOff { get; internal set; }

        public bool DismountOnPowerSavingMode { get; internal set; }

        public bool DismountOnScreenSaver { get; internal set; }

        public bool DismountOnIdleTimeout { get; internal set; }

        public int DismountOnIdleTimeoutValue { get; internal set; }
    }
}
