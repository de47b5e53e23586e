namespace MeltaZo.Encrypto.Configuration
{
    /// <summary>
    /// Which outcome a WizardGeneralResult page reports.
    /// </summary>
    public enum WizardGeneralResultType
    {
        ChangePasswordVaultSuccess = 0,
        ChangePasswordDeviceSuccess,
        ChangePasswordFailure
    }
}
