using MeltaZo.Encrypto.ModelData;
using MeltaZo.Encrypto.Configuration.WizardPages;

namespace MeltaZo.Encrypto.Configuration
{
    public class WizardGeneralCreatePassword : SkinWizardPageBase
    {
        public WizardGeneralCreatePassword(CredentialType type, int custodian = 0)
        {
            Title = "GeneralCreatePassword";
        }
    }
}
