/*
 * Collects the current pass phrase and a new one for the chosen device or vault, keeps the Next
 * button in step with the shared NewPassPhraseBoxes control, and copies both values into
 * WizardData only when the user moves forward. Whether Next is enabled depends only on the new
 * pass phrase boxes, never on the current pass phrase box.
 */
using System;
using MeltaZo.Encrypto.Configuration.Properties;
using MeltaZo.Encrypto.Configuration.WizardPages;

namespace MeltaZo.Encrypto.Configuration
{
    /// <summary>
    /// Change pass phrase page for the chosen device: the current pass phrase and the new one
    /// typed twice, into WizardData.Password and NewPassword on Next. Next only when the new ones
    /// pass the count rules and match.
    /// </summary>
    public class WizardChangePasswordChangePassword : SkinWizardPageBase
    {
        private System.Windows.Forms.Label lblDevice;
        private System.Windows.Forms.Label lblCurrentPW;
        private System.Windows.Forms.TextBox edtCurrentPassword;
        private NewPassPhraseBoxes newPassPhrase;

        public WizardChangePasswordChangePassword()
        {
            InitializeComponent();
            // Every edit to either new box rechecks the pair, so Next follows the typing instead
            // of waiting for the next navigation.
            newPassPhrase.Changed += this.newPassPhrase_Changed;
        }

        private void InitializeComponent()
        {
            this.lblDevice = new System.Windows.Forms.Label();
            this.lblCurrentPW = new System.Windows.Forms.Label();
            this.edtCurrentPassword = new System.Windows.Forms.TextBox();
            this.newPassPhrase = new NewPassPhraseBoxes();
            this.SuspendLayout();
            // 
            // lblDevice
            // 
            this.lblDevice.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDevice.Location = new System.Drawing.Point(11, 5);
            this.lblDevice.Name = "lblDevice";
            this.lblDevice.Size = new System.Drawing.Size(530, 46);
            this.lblDevice.TabIndex = 0;
            // 
            // lblCurrentPW
            // 
            this.lblCurrentPW.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCurrentPW.Location = new System.Drawing.Point(11, 70);
            this.lblCurrentPW.Name = "lblCurrentPW";
            this.lblCurrentPW.Size = new System.Drawing.Size(180, 23);
            this.lblCurrentPW.TabIndex = 1;
            this.lblCurrentPW.Text = "&Current Pass Phrase:";
            // 
            // edtCurrentPassword
            // 
            this.edtCurrentPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.edtCurrentPassword.Location = new System.Drawing.Point(197, 67);
            this.edtCurrentPassword.Name = "edtCurrentPassword";
            this.edtCurrentPassword.PasswordChar = '*';
            this.edtCurrentPassword.Size = new System.Drawing.Size(280, 26);
            this.edtCurrentPassword.TabIndex = 2;
            // 
            // newPassPhrase
            // 
            this.newPassPhrase.Caption = "&New Pass Phrase:";
            this.newPassPhrase.Location = new System.Drawing.Point(0, 105);
            this.newPassPhrase.Name = "newPassPhrase";
            this.newPassPhrase.TabIndex = 3;
            // 
            // WizardChangePasswordChangePassword
            // 
            this.Controls.Add(this.lblDevice);
            this.Controls.Add(this.lblCurrentPW);
            this.Controls.Add(this.edtCurrentPassword);
            this.Controls.Add(this.newPassPhrase);
            this.Name = "WizardChangePasswordChangePassword";
            this.Size = new System.Drawing.Size(549, 267);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Forward arrival starts with empty boxes; coming back keeps what was typed.
        /// </summary>
        public override void OnNavigatedTo(bool next)
        {
            base.OnNavigatedTo(next);
            Title = Description = WizardData.Instance.FlowType == FlowType.Device ? Resources.DeviceChangePassphrase : Resources.VaultChangePassphrase;
            lblDevice.Text = WizardChoiceSummaryPage.DeviceSummary;
            if (next)
            {
                edtCurrentPassword.Text = string.Empty;
                newPassPhrase.Clear();
            }
            // Going back clears nothing and so changes no text, which raises no Changed event;
            // this call sets Next for whatever the boxes still hold.
            ParentHost.EnableNextButton(newPassPhrase.Check());
            SetDelayedFocusItem(edtCurrentPassword);
        }

        public override void OnNavigateAway(bool next)
        {
            if (next)
            {
                // Written only on Next; Back leaves the stored pass phrases as they were.
                WizardData.Instance.Password = edtCurrentPassword.Text;
                WizardData.Instance.NewPassword = newPassPhrase.PassPhrase;
            }
            base.OnNavigateAway(next);
        }

        private void newPassPhrase_Changed(object sender, EventArgs e)
        {
            ParentHost.EnableNextButton(newPassPhrase.Check());
        }
    }
}
