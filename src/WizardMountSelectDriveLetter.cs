using MeltaZo.Encrypto.ModelData;
using MeltaZo.Encrypto.Configuration.WizardPages;

namespace MeltaZo.Encrypto.Configuration
{
    public class WizardMountSelectDriveLetter : SkinWizardPageBase
    {
        public WizardMountSelectDriveLetter()
        {
            Title = "MountSelectDriveLetter";
        }
    }
}
