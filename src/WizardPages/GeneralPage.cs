/*
 * Members take consecutive values in declaration order from Welcome at 0, so each equals its
 * position, e.g. EncryptListDrives is 1 and MountVault 19; inserting a member shifts every later
 * value.
 */
namespace MeltaZo.Encrypto.Configuration.WizardPages
{
    /// <summary>
    /// Index to get the tab-page number for the respective logical
    /// step in the applications flow.
    /// </summary>
    public enum GeneralPage
    {
        // GENERAL ARRAY
        Welcome = 0,

        // VOLUME ARRAY
        EncryptListDrives,
        EncryptCryptoSettings,
        EncryptDeviceValidation,
        EncryptVaultValidation,
        EncryptCreatePassword,
        EncryptCreateAdminPassword,
        EncryptSetupCustodial,
        EncryptCustodialPassword1,
        EncryptCustodialPassword2,
        EncryptFormatDevice,
        EncryptFormatVault,
        EncryptFormatProgress,
        EncryptFormattingSuccess,
        EncryptFormattingDeviceFailure,
        EncryptFormattingVaultFailure,
        EncryptFormatDeviceCancelled,
        EncryptFormatVaultCancelled,
        EncryptCreateVault,
        MountVault,

        /// <summary>
        /// Mount pages run from 20 to 26.
        /// </summary>
        MountListDrives,
        MountSelectDriveLetter,
        MountMainPassword,
        MountAdminPassword,    
        MountCustodialPasswords,
        MountSuccess,
        MountFailure,

        /// <summary>
        /// Dismount pages run from 27 to 29.
        /// </summary>
        DismountListDrives,
        DismountSuccess,
        DismountFailure,

        SystemSettings,

        /// <summary>
        /// Change-password pages run from 31 to 36.
        /// </summary>
        ChangePasswordListDrives,

        ChangeVaultPassword,
        ChangePasswordChangePassword,
        ChangePasswordDeviceSuccess,
        ChangePasswordVaultSuccess,
        ChangePasswordFailure,

        /// <summary>
        /// Its value, 37, equals the number of members declared before it.
        /// </summary>
        GeneralPageFlowLast
    }
}
