using System;
using MeltaZo.Encrypto.Configuration.Properties;
using MeltaZo.Encrypto.Configuration.WizardPages;
using MeltaZo.Encrypto.ModelData;

namespace MeltaZo.Encrypto.Configuration
{
    /// <summary>
    /// Closing page of the change-pass-phrase flows: a heading and a message for the outcome the
    /// page was built for. Next (labelled Main) returns to the start; after a failure Back goes
    /// back to the pass phrase page to try again.
    /// </summary>
    public class WizardGeneralResult : SkinWizardPageBase
    {
        private System.Windows.Forms.Label lblResult;
        private System.Windows.Forms.Label lblMessage;

        private readonly WizardGeneralResultType _resultType;

        public WizardGeneralResult(WizardGeneralResultType type)
        {
            InitializeComponent();
            _resultType = type;
            Title = Resources.VaultChangePassphrase;
            if (IsFailure)
                lblResult.ForeColor = System.Drawing.Color.Red;
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.lblResult = new System.Windows.Forms.Label();
            this.lblMessage = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblResult
            // 
            this.lblResult.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblResult.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblResult.Location = new System.Drawing.Point(24, 40);
            this.lblResult.Name = "lblResult";
            this.lblResult.Size = new System.Drawing.Size(501, 52);
            this.lblResult.TabIndex = 0;
            this.lblResult.Text = "Result";
            this.lblResult.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblMessage
            // 
            this.lblMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMessage.Location = new System.Drawing.Point(24, 104);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(501, 120);
            this.lblMessage.TabIndex = 1;
            this.lblMessage.Text = "Message";
            this.lblMessage.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // WizardGeneralResult
            // 
            this.Controls.Add(this.lblResult);
            this.Controls.Add(this.lblMessage);
            this.Name = "WizardGeneralResult";
            this.Size = new System.Drawing.Size(549, 267);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Whether the page reports a failure.
        /// </summary>
        private bool IsFailure
        {
            get { return _resultType == WizardGeneralResultType.ChangePasswordFailure; }
        }

        public override void OnNavigatedTo(bool next)
        {
            // The title follows the flow; the heading follows the outcome the page was built for.
            Description = Title = WizardData.Instance.FlowType == FlowType.Vault ? Resources.VaultChangePassphrase : Resources.DeviceChangePassphrase;

            switch (_resultType)
            {
                case WizardGeneralResultType.ChangePasswordVaultSuccess:
                    lblResult.Text = Resources.VaultChangePassphraseSuccess;
                    lblMessage.Text = Resources.MessagePasswordChangeSuccess;
                    break;
                case WizardGeneralResultType.ChangePasswordDeviceSuccess:
                    lblResult.Text = Resources.DeviceChangePassphraseSuccess;
                    lblMessage.Text = Resources.MessagePasswordChangeSuccess;
                    break;
                default:
                    lblResult.Text = Resources.FailChangePassphrase;
                    lblMessage.Text = Resources.MessagePasswordChangeFailed + Environment.NewLine + Environment.NewLine + Resources.InstructPressBackOrMain;
                    break;
            }

            SetWizardButtonText(Resources.ButtonTextMain, null, null);
            ParentHost.EnableNextButton(true);
            // Only a failure may go back: the pass phrases typed are kept there to try again.
            ParentHost.EnableBackButton(IsFailure);
            ParentHost.EnableCancelButton(true);

            base.OnNavigatedTo(next);
        }

        public override void OnNavigateAway(bool next)
        {
            // The Main label belongs to this page only.
            SetWizardButtonText(null, null, null);
            base.OnNavigateAway(next);
        }
    }
}
