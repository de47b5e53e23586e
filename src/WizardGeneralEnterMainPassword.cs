using MeltaZo.Encrypto.ModelData;
using MeltaZo.Encrypto.Configuration.WizardPages;

namespace MeltaZo.Encrypto.Configuration
{
    public class WizardGeneralEnterMainPassword : SkinWizardPageBase
    {
        public WizardGeneralEnterMainPassword()
        {
            Title = "GeneralEnterMainPassword";
        }
    }
}
