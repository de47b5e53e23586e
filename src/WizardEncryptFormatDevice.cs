using MeltaZo.Encrypto.ModelData;
using MeltaZo.Encrypto.Configuration.WizardPages;

namespace MeltaZo.Encrypto.Configuration
{
    public class WizardEncryptFormatDevice : SkinWizardPageBase
    {
        public WizardEncryptFormatDevice()
        {
            Title = "EncryptFormatDevice";
        }
    }
}
