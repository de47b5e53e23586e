// Stand-in for the Gfcs control library (the original is not available). Written for this
// project from its callers: only the members the program uses.
using System.Collections.Generic;
using System.Windows.Forms;

namespace Gfcs.Controls
{
    /// <summary>The form a wizard is hosted in.</summary>
    public class WizardHostBase : Form
    {
    }

    /// <summary>Named wizard settings, name to value.</summary>
    public class WizardPropertiesDictionary : Dictionary<string, string>
    {
        /// <summary>Adds the value under <paramref name="name"/>, or replaces the one already there.</summary>
        public void SetValue(string name, string value)
        {
            this[name] = value;
        }
    }

    /// <summary>What the wizard host's closing button does and says. Cancel is the default.</summary>
    public enum CloseButtonType
    {
        Cancel = 0,
        Close,
        Finish
    }

    /// <summary>The wizard host's buttons, in the order the host keeps them.</summary>
    public enum WizardHostButton
    {
        Back = 0,
        Next = 1,
        Cancel = 2
    }
}
