/*
 * Shows the result page after a format. On arrival it picks vault or device wording from
 * WizardData.FlowType and relabels Next as Mount. Leaving the page or cancelling calls
 * SetWizardButtonText(null, null, null), so the Mount label does not stay on later pages.
 */
using MeltaZo.Encrypto.Configuration.Properties;
using MeltaZo.Encrypto.Configuration.WizardPages;
using MeltaZo.Encrypto.ModelData;

namespace MeltaZo.Encrypto.Configuration
{
    /// <summary>
    /// Wizard page shown after a successful format; its Next, labelled Mount, goes on to mount
    /// the new vault or device.
    /// </summary>
    public class WizardEncryptFormattingSuccess : SkinWizardPageBase
    {
        private System.Windows.Forms.Label lblFormatSuccess;
        private System.Windows.Forms.Label lblInstructions;

        public WizardEncryptFormattingSuccess()
        {
            InitializeComponent();
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.lblFormatSuccess = new System.Windows.Forms.Label();
            this.lblInstructions = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblFormatSuccess
            // 
            this.lblFormatSuccess.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFormatSuccess.Location = new System.Drawing.Point(11, 40);
            this.lblFormatSuccess.Name = "lblFormatSuccess";
            this.lblFormatSuccess.Size = new System.Drawing.Size(525, 60);
            this.lblFormatSuccess.TabIndex = 0;
            this.lblFormatSuccess.Text = "The format was successful.";
            this.lblFormatSuccess.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblInstructions
            // 
            this.lblInstructions.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInstructions.Location = new System.Drawing.Point(11, 116);
            this.lblInstructions.Name = "lblInstructions";
            this.lblInstructions.Size = new System.Drawing.Size(525, 60);
            this.lblInstructions.TabIndex = 1;
            this.lblInstructions.Text = "Click Mount to unlock it.";
            this.lblInstructions.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // WizardEncryptFormattingSuccess
            // 
            this.Controls.Add(this.lblFormatSuccess);
            this.Controls.Add(this.lblInstructions);
            this.Name = "WizardEncryptFormattingSuccess";
            this.Size = new System.Drawing.Size(549, 267);
            this.ResumeLayout(false);
        }
        #endregion

        public override void OnNavigatedTo(bool next)
        {
            // Any flow type other than Device counts as a vault, so every non-device flow gets the
            // vault wording.
            bool vault = WizardData.Instance.FlowType != FlowType.Device;
            Description = Title = vault ? Resources.TitleVaultEncrypt : Resources.TitleDeviceEncrypt;
            lblFormatSuccess.Text = vault ? Resources.VaultFormatSuccess : Resources.DeviceFormatSuccess;
            lblInstructions.Text = vault ? "To use the vault, click Mount to unlock (mount) it." : Resources.DeviceFormatSuccessInstructions;
            // Only the first button is relabelled. The nulls passed here are the same ones
            // OnNavigateAway and OnCancel use to restore defaults, so every exit from this page
            // must clear the label.
            SetWizardButtonText(Resources.ButtonTextMount, null, null);
            base.OnNavigatedTo(next);
        }

        /// <summary>
        /// The pages after this one, or the start page after Cancel, get the default button
        /// texts back.
        /// </summary>
        public override void OnNavigateAway(bool next)
        {
            SetWizardButtonText(null, null, null);
            base.OnNavigateAway(next);
        }

        public override void OnCancel()
        {
            SetWizardButtonText(null, null, null);
            base.OnCancel();
        }
    }
}
