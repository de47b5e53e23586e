/*
 * Sets the page's title and message from the shared WizardData on every entry, so one instance
 * serves vault and device flows and both mount and dismount failures. OnNavigatedTo picks the
 * title from FlowType and FlowPath. It takes the message from the dismount format with the current
 * drive letter, or from MountFailureReason's mapping of MountResult, then appends the back-or-main
 * instruction.
 */
using MeltaZo.Encrypto.Configuration.Engines;
using MeltaZo.Encrypto.Configuration.Properties;

namespace MeltaZo.Encrypto.Configuration
{
    /// <summary>
    /// Shown after a mount failed, with the reason WizardData.MountResult gives; the host shows
    /// it after a failed dismount too, then with the dismount text. Previous tries again, Next
    /// (Main) returns to the start.
    /// </summary>
    public class WizardMountFailure : WizardFlyoverPage
    {
        public WizardMountFailure()
            : base(Resources.TitleVaultUnlock, Resources.MessageInvalidCredentials)
        {
            Name = "WizardMountFailure";
        }

        public override void OnNavigatedTo(bool next)
        {
            bool vault = WizardData.Instance.FlowType == FlowType.Vault;
            if (WizardData.Instance.FlowPath == FlowPath.Dismount)
            {
                Title = vault ? Resources.TitleVaultLock : Resources.TitleDeviceDismount;
                // This branch reads CurrentDrive without a null check, so it expects the host to
                // have set the drive before showing the page.
                Message = string.Format(Resources.FormatDriveXDismountFailed, WizardData.Instance.CurrentDrive.DriveLetter);
            }
            else
            {
                Title = vault ? Resources.TitleVaultUnlock : Resources.TitleDeviceMount;
                Message = MountFailureReason(vault);
            }
            Description = Title;
            // Message was reassigned just above, so the instruction is added once per visit and
            // not stacked on earlier ones.
            Message += "\n\n" + Resources.InstructPressBackOrMain;

            SetWizardButtonText(Resources.ButtonTextMain, null, null);
            ParentHost.EnableCancelButton(true);
            base.OnNavigatedTo(next);
        }

        private static string MountFailureReason(bool vault)
        {
            switch (WizardData.Instance.MountResult)
            {
                case MountResult.FailedMounted:
                    return vault ? Resources.ErrorVaultAlreadyMounted : Resources.ErrorDeviceAlreadyMounted;
                case MountResult.FailedFileInUse:
                    return vault ? Resources.ErrorVaultInUse : Resources.ErrorDeviceInUse;
                case MountResult.FailedUnavailable:
                    return vault ? Resources.ErrorVaultUnavailable : Resources.ErrorDeviceUnavailable;
                // Any other MountResult value falls back to the invalid-credentials text the
                // constructor also shows.
                default:
                    return Resources.MessageInvalidCredentials;
            }
        }
    }
}
