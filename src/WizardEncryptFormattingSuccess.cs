using MeltaZo.Encrypto.ModelData;
using MeltaZo.Encrypto.Configuration.WizardPages;

namespace MeltaZo.Encrypto.Configuration
{
    public class WizardEncryptFormattingSuccess : SkinWizardPageBase
    {
        public WizardEncryptFormattingSuccess()
        {
            Title = "EncryptFormattingSuccess";
        }
    }
}
