/*
 * Shows the same vault summary as the format page, but under the vault-encrypt title.
 */
using MeltaZo.Encrypto.Configuration.Properties;

namespace MeltaZo.Encrypto.Configuration
{
    public class WizardEncryptVaultValidation : WizardChoiceSummaryPage
    {
        public WizardEncryptVaultValidation()
            : base(Resources.TitleVaultEncrypt)
        {
        }

        protected override string Summary
        {
            get { return VaultSummary; }
        }
    }
}
