using System;
using MeltaZo.Encrypto.Configuration.Properties;
using MeltaZo.Encrypto.Configuration.WizardPages;

namespace MeltaZo.Encrypto.Configuration
{
    /// <summary>
    /// Mount page: the pass phrase of the chosen device or vault, into the main credential on
    /// Next. Next only when something is typed.
    /// </summary>
    public class WizardGeneralEnterMainPassword : SkinWizardPageBase
    {
        private System.Windows.Forms.Label lblChoice;
        private System.Windows.Forms.Label lblPassPhrase;
        private System.Windows.Forms.TextBox edtPassword;

        public WizardGeneralEnterMainPassword()
        {
            InitializeComponent();
            edtPassword.TextChanged += this.edtPassword_TextChanged;
        }

        private void InitializeComponent()
        {
            this.lblChoice = new System.Windows.Forms.Label();
            this.lblPassPhrase = new System.Windows.Forms.Label();
            this.edtPassword = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblChoice
            // 
            this.lblChoice.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblChoice.Location = new System.Drawing.Point(11, 20);
            this.lblChoice.Name = "lblChoice";
            this.lblChoice.Size = new System.Drawing.Size(530, 46);
            this.lblChoice.TabIndex = 0;
            // 
            // lblPassPhrase
            // 
            this.lblPassPhrase.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPassPhrase.Location = new System.Drawing.Point(11, 90);
            this.lblPassPhrase.Name = "lblPassPhrase";
            this.lblPassPhrase.Size = new System.Drawing.Size(180, 23);
            this.lblPassPhrase.TabIndex = 1;
            this.lblPassPhrase.Text = "&Pass Phrase:";
            // 
            // edtPassword
            // 
            this.edtPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.edtPassword.Location = new System.Drawing.Point(197, 87);
            this.edtPassword.Name = "edtPassword";
            this.edtPassword.PasswordChar = '*';
            this.edtPassword.Size = new System.Drawing.Size(336, 26);
            this.edtPassword.TabIndex = 2;
            // 
            // WizardGeneralEnterMainPassword
            // 
            this.Controls.Add(this.lblChoice);
            this.Controls.Add(this.lblPassPhrase);
            this.Controls.Add(this.edtPassword);
            this.Name = "WizardGeneralEnterMainPassword";
            this.Size = new System.Drawing.Size(549, 267);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Every arrival starts with an empty box, so a pass phrase is never kept between mounts.
        /// </summary>
        public override void OnNavigatedTo(bool next)
        {
            base.OnNavigatedTo(next);
            bool device = WizardData.Instance.FlowType == FlowType.Device;
            Title = Description = device ? Resources.TitleDeviceMount : Resources.TitleVaultUnlock;
            lblChoice.Text = device ? WizardChoiceSummaryPage.DeviceSummary : WizardChoiceSummaryPage.VaultSummary;
            edtPassword.Text = string.Empty;
            ParentHost.EnableNextButton(false);
            SetDelayedFocusItem(edtPassword);
        }

        public override void OnNavigateAway(bool next)
        {
            if (next)
                WizardData.Instance.Credentials.MainCredential.Password = edtPassword.Text;
            base.OnNavigateAway(next);
        }

        private void edtPassword_TextChanged(object sender, EventArgs e)
        {
            ParentHost.EnableNextButton(edtPassword.Text.Length > 0);
        }
    }
}
