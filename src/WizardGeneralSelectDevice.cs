using MeltaZo.Encrypto.ModelData;
using MeltaZo.Encrypto.Configuration.WizardPages;

namespace MeltaZo.Encrypto.Configuration
{
    public class WizardGeneralSelectDevice : SkinWizardPageBase
    {
        public WizardGeneralSelectDevice(SelectDeviceType type, bool excludeMounted, bool dataView)
        {
            Title = "GeneralSelectDevice";
        }
    }
}
