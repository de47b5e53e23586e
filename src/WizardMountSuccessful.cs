using MeltaZo.Encrypto.ModelData;
using MeltaZo.Encrypto.Configuration.WizardPages;

namespace MeltaZo.Encrypto.Configuration
{
    public class WizardMountSuccessful : SkinWizardPageBase
    {
        public WizardMountSuccessful()
        {
            Title = "MountSuccessful";
        }
    }
}
