/*
 * Shows the vault summary inherited from the choice-summary base page under the format-your-vault
 * title.
 */
using MeltaZo.Encrypto.Configuration.Properties;

namespace MeltaZo.Encrypto.Configuration
{
    public class WizardEncryptFormatVault : WizardChoiceSummaryPage
    {
        public WizardEncryptFormatVault()
            : base(Resources.TitleFormatYourVault)
        {
        }

        protected override string Summary
        {
            get { return VaultSummary; }
        }
    }
}
