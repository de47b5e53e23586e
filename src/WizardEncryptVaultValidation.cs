using MeltaZo.Encrypto.ModelData;
using MeltaZo.Encrypto.Configuration.WizardPages;

namespace MeltaZo.Encrypto.Configuration
{
    public class WizardEncryptVaultValidation : SkinWizardPageBase
    {
        public WizardEncryptVaultValidation()
        {
            Title = "EncryptVaultValidation";
        }
    }
}
