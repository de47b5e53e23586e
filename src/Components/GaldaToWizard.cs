using System.Windows.Forms;

namespace MeltaZo.Encrypto.Configuration.Components
{
    /// <summary>
    /// The pane under the wizard in the content frame.
    /// </summary>
    public class GaldaToWizard : UserControl
    {
        public GaldaToWizard()
        {
            BackColor = System.Drawing.Color.Transparent;
        }
    }
}
