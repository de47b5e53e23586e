using MeltaZo.Encrypto.ModelData;
using MeltaZo.Encrypto.Configuration.WizardPages;

namespace MeltaZo.Encrypto.Configuration
{
    public class WizardEncryptSetupCustodialQuery : SkinWizardPageBase
    {
        public WizardEncryptSetupCustodialQuery()
        {
            Title = "EncryptSetupCustodialQuery";
        }
    }
}
