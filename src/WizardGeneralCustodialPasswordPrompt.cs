using MeltaZo.Encrypto.ModelData;
using MeltaZo.Encrypto.Configuration.WizardPages;

namespace MeltaZo.Encrypto.Configuration
{
    public class WizardGeneralCustodialPasswordPrompt : SkinWizardPageBase
    {
        public WizardGeneralCustodialPasswordPrompt()
        {
            Title = "GeneralCustodialPasswordPrompt";
        }
    }
}
