using MeltaZo.Encrypto.ModelData;
using MeltaZo.Encrypto.Configuration.WizardPages;

namespace MeltaZo.Encrypto.Configuration
{
    public class WizardEncryptDeviceValidation : SkinWizardPageBase
    {
        public WizardEncryptDeviceValidation()
        {
            Title = "EncryptDeviceValidation";
        }
    }
}
