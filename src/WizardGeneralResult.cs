using MeltaZo.Encrypto.ModelData;
using MeltaZo.Encrypto.Configuration.WizardPages;

namespace MeltaZo.Encrypto.Configuration
{
    public class WizardGeneralResult : SkinWizardPageBase
    {
        public WizardGeneralResult(WizardGeneralResultType type)
        {
            Title = "GeneralResult";
        }
    }
}
