using MeltaZo.Encrypto.ModelData;
using MeltaZo.Encrypto.Configuration.WizardPages;

namespace MeltaZo.Encrypto.Configuration
{
    public class WizardChangePasswordChangePassword : SkinWizardPageBase
    {
        public WizardChangePasswordChangePassword()
        {
            Title = "ChangePasswordChangePassword";
        }
    }
}
