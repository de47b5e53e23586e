using MeltaZo.Encrypto.ModelData;
using MeltaZo.Encrypto.Configuration.WizardPages;

namespace MeltaZo.Encrypto.Configuration
{
    public class WizardEncryptCryptoSettings : SkinWizardPageBase
    {
        public WizardEncryptCryptoSettings()
        {
            Title = "EncryptCryptoSettings";
        }
    }
}
