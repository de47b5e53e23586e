/*
 * Builds text-only pages for toolbar buttons. WizardFlyoverPage lays out one wrapping label and
 * takes its title and message through the constructor. Each subclass passes fixed resource or
 * literal strings. The upgrade page reuses the same layout but disables Next after calling the
 * base arrival handler.
 */
using System.Drawing;
using System.Windows.Forms;
using MeltaZo.Encrypto.Configuration.Properties;
using MeltaZo.Encrypto.Configuration.WizardPages;

namespace MeltaZo.Encrypto.Configuration
{
    /// <summary>
    /// A page with a title and one line of text: what a toolbar button does, shown while the
    /// mouse is over the button.
    /// </summary>
    public class WizardFlyoverPage : SkinWizardPageBase
    {
        private System.Windows.Forms.Label lblMessage;

        public WizardFlyoverPage(string title, string message)
        {
            InitializeComponent();
            Title = Description = title;
            lblMessage.Text = message;
        }

        /// <summary>
        /// Reads and writes the label directly, so there is no separate stored copy. Subclasses can
        /// change the text after construction.
        /// </summary>
        protected string Message { get { return lblMessage.Text; } set { lblMessage.Text = value; } }

        /// <summary>
        /// The label is anchored top, left and right, so it widens with the page and its text
        /// rewraps.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblMessage = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMessage.Location = new System.Drawing.Point(11, 20);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(520, 120);
            this.lblMessage.TabIndex = 0;
            // 
            // WizardFlyoverPage
            // 
            this.Controls.Add(this.lblMessage);
            this.Name = "WizardFlyoverPage";
            this.Size = new System.Drawing.Size(549, 267);
            this.ResumeLayout(false);
        }
    }

    public class WizardFlyoverEncryptVault : WizardFlyoverPage
    {
        public WizardFlyoverEncryptVault()
            : base(Resources.TitleVaultEncrypt, Resources.MainFormatVault)
        {
        }
    }

    public class WizardFlyoverMountVault : WizardFlyoverPage
    {
        public WizardFlyoverMountVault()
            : base(Resources.TitleVaultUnlock, Resources.MainMountVault)
        {
        }
    }

    public class WizardFlyoverDismountVault : WizardFlyoverPage
    {
        public WizardFlyoverDismountVault()
            : base(Resources.TitleVaultLock, Resources.MainDismountVault)
        {
        }
    }

    public class WizardFlyoverChangePassphrase : WizardFlyoverPage
    {
        public WizardFlyoverChangePassphrase()
            : base(Resources.VaultChangePassphrase, Resources.MainChangePassword)
        {
        }
    }

    public class WizardFlyoverSettings : WizardFlyoverPage
    {
        /// <summary>
        /// The only flyover here whose message is a literal rather than a resource.
        /// </summary>
        public WizardFlyoverSettings()
            : base(Resources.TitleVaultSettings, "Configure Settings")
        {
        }
    }

    /// <summary>
    /// The Basic edition's gate before creating a vault: it says what an upgrade gives, and
    /// keeps Next disabled.
    /// </summary>
    public class WizardUpdateToProfessionalPage : WizardFlyoverPage
    {
        public WizardUpdateToProfessionalPage()
            : base("Upgrade to Create Vaults", "Creating new vaults needs the Home or Pro edition. The Basic edition mounts, locks and re-keys existing vaults.")
        {
        }

        public override void OnNavigatedTo(bool next)
        {
            base.OnNavigatedTo(next);
            // Next is turned off on every arrival, after the base call, so the Basic edition
            // cannot move from here to vault creation.
            ParentHost.EnableNextButton(false);
        }
    }
}
