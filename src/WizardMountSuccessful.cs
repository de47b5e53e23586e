using MeltaZo.Encrypto.Configuration.Properties;

namespace MeltaZo.Encrypto.Configuration
{
    /// <summary>
    /// Shown after a mount succeeded: which drive the vault or device now has. Next (Main)
    /// returns to the start.
    /// </summary>
    public class WizardMountSuccessful : WizardFlyoverPage
    {
        public WizardMountSuccessful()
            : base(Resources.TitleVaultUnlock, Resources.MessageMountVaultSuccess)
        {
            Name = "WizardMountSuccessful";
        }

        public override void OnNavigatedTo(bool next)
        {
            bool vault = WizardData.Instance.FlowType == FlowType.Vault;
            Description = Title = vault ? Resources.TitleVaultUnlock : Resources.TitleDeviceMount;
            Message = (vault ? Resources.MessageMountVaultSuccess : Resources.MessageMountDeviceSuccess) + "\n\n"
                + string.Format(Resources.FormatDriveXMounted, WizardData.Instance.MountOptions.DriveLetter);

            // Going back would only offer to mount the same volume again.
            SetWizardButtonText(Resources.ButtonTextMain, null, null);
            ParentHost.EnableBackButton(false);
            ParentHost.EnableCancelButton(true);
            base.OnNavigatedTo(next);
        }
    }
}
