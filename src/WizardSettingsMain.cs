using MeltaZo.Encrypto.ModelData;
using MeltaZo.Encrypto.Configuration.WizardPages;

namespace MeltaZo.Encrypto.Configuration
{
    public class WizardSettingsMain : SkinWizardPageBase
    {
        public WizardSettingsMain()
        {
            Title = "SettingsMain";
        }
    }
}
