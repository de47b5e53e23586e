using MeltaZo.Encrypto.ModelData;
using MeltaZo.Encrypto.Configuration.WizardPages;

namespace MeltaZo.Encrypto.Configuration
{
    public class WizardMountFailure : SkinWizardPageBase
    {
        public WizardMountFailure()
        {
            Title = "MountFailure";
        }
    }
}
