using MeltaZo.Encrypto.ModelData;
using MeltaZo.Encrypto.Configuration.WizardPages;

namespace MeltaZo.Encrypto.Configuration
{
    public class WizardDismountSuccess : SkinWizardPageBase
    {
        public WizardDismountSuccess(string title, string message)
        {
            Title = "DismountSuccess";
        }
    }
}
