using MeltaZo.Encrypto.ModelData;
using MeltaZo.Encrypto.Configuration.WizardPages;

namespace MeltaZo.Encrypto.Configuration
{
    public class WizardEncryptFormatVault : SkinWizardPageBase
    {
        public WizardEncryptFormatVault()
        {
            Title = "EncryptFormatVault";
        }
    }
}
