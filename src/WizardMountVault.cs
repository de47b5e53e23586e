using MeltaZo.Encrypto.ModelData;
using MeltaZo.Encrypto.Configuration.WizardPages;

namespace MeltaZo.Encrypto.Configuration
{
    public class WizardMountVault : SkinWizardPageBase
    {
        public WizardMountVault()
        {
            Title = "MountVault";
        }
    }
}
