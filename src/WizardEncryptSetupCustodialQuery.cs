/*
 * Asks whether the volume gets custodial pass phrases and keeps the answer in the shared
 * WizardData singleton. On arrival the radio pair is set from WizardData.SetupCustodial, and the
 * text names a vault or a device by FlowType. On Next the state of the Yes button is written back.
 */
using System;
using MeltaZo.Encrypto.Configuration.Properties;
using MeltaZo.Encrypto.Configuration.WizardPages;
using MeltaZo.Encrypto.ModelData;

namespace MeltaZo.Encrypto.Configuration
{
    /// <summary>
    /// Wizard page that asks whether the new volume gets two custodial pass phrases; the answer
    /// goes into WizardData.SetupCustodial on Next.
    /// </summary>
    public class WizardEncryptSetupCustodialQuery : SkinWizardPageBase
    {
        private System.Windows.Forms.Label lblInstructions;
        private System.Windows.Forms.RadioButton rbCustodialYes;
        private System.Windows.Forms.RadioButton rbCustodialNo;

        public WizardEncryptSetupCustodialQuery()
        {
            InitializeComponent();
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.lblInstructions = new System.Windows.Forms.Label();
            this.rbCustodialYes = new System.Windows.Forms.RadioButton();
            this.rbCustodialNo = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // lblInstructions
            // 
            this.lblInstructions.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInstructions.Location = new System.Drawing.Point(11, 10);
            this.lblInstructions.Name = "lblInstructions";
            this.lblInstructions.Size = new System.Drawing.Size(525, 96);
            this.lblInstructions.TabIndex = 0;
            this.lblInstructions.Text = "Do you want to set up custodial pass phrases?";
            // 
            // rbCustodialYes
            // 
            this.rbCustodialYes.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbCustodialYes.Location = new System.Drawing.Point(31, 116);
            this.rbCustodialYes.Name = "rbCustodialYes";
            this.rbCustodialYes.Size = new System.Drawing.Size(480, 26);
            this.rbCustodialYes.TabIndex = 1;
            this.rbCustodialYes.Text = "&Yes, set up two custodial pass phrases";
            // 
            // rbCustodialNo
            // 
            this.rbCustodialNo.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbCustodialNo.Location = new System.Drawing.Point(31, 148);
            this.rbCustodialNo.Name = "rbCustodialNo";
            this.rbCustodialNo.Size = new System.Drawing.Size(480, 26);
            this.rbCustodialNo.TabIndex = 2;
            this.rbCustodialNo.Text = "&No custodial pass phrases";
            // 
            // WizardEncryptSetupCustodialQuery
            // 
            this.Controls.Add(this.lblInstructions);
            this.Controls.Add(this.rbCustodialYes);
            this.Controls.Add(this.rbCustodialNo);
            this.Name = "WizardEncryptSetupCustodialQuery";
            this.Size = new System.Drawing.Size(549, 267);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// The choice shows the answer last given.
        /// </summary>
        public override void OnNavigatedTo(bool next)
        {
            // As on the other encrypt pages, anything other than Device is treated as a vault.
            bool vault = WizardData.Instance.FlowType != FlowType.Device;
            Description = Title = vault ? Resources.TitleVaultEncrypt : Resources.TitleDeviceEncrypt;
            lblInstructions.Text = String.Format("Do you want to set up custodial pass phrases? Two custodians each choose a pass phrase; "
                + "together they can unlock the {0} if its pass phrase is lost.", vault ? "vault" : "device");

            // Both buttons are set explicitly, so exactly one is checked even on a first visit,
            // when the designer leaves both unchecked.
            rbCustodialYes.Checked = WizardData.Instance.SetupCustodial;
            rbCustodialNo.Checked = !WizardData.Instance.SetupCustodial;
            SetWizardButtonText(null, null, null);
            base.OnNavigatedTo(next);
        }

        /// <summary>
        /// Answering no also forgets custodial pass phrases set earlier in this run, so the
        /// format gets none.
        /// </summary>
        public override void OnNavigateAway(bool next)
        {
            if (next)
            {
                // Only a forward move records the answer; going Back leaves the earlier value in
                // WizardData.
                WizardData.Instance.SetupCustodial = rbCustodialYes.Checked;
                if (!rbCustodialYes.Checked)
                {
                    WizardData.Instance.Credentials.CustodialCredential1.Password = null;
                    WizardData.Instance.Credentials.CustodialCredential2.Password = null;
                }
            }
            base.OnNavigateAway(next);
        }
    }
}
