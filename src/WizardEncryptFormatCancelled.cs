/*
 * A wizard page shown after a format stops early, recording in its constructor whether the format
 * was cancelled or failed. OnLoad replaces the designer's placeholder texts with resource strings
 * chosen by that abort type and the wizard's flow type. Once the page is shown, Next is the only
 * enabled navigation button.
 */
#region Using directives

using System;
using MeltaZo.Encrypto.Configuration.WizardPages;

#endregion

namespace MeltaZo.Encrypto.Configuration
{
    public class WizardEncryptFormatCancelled : SkinWizardPageBase
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblFormatCancelledMessage;
        private System.Windows.Forms.Label lblFormatCancelled;

        /// <summary>
        /// Error selects the failure texts, split into vault or device by flow type. Cancel always
        /// uses the device-cancelled message, whatever the flow.
        /// </summary>
        public enum FormatAbortType
        {
            Cancel,
            Error
        }


        /// <summary>
        /// Set once in the constructor and read in OnLoad.
        /// </summary>
        private FormatAbortType _abortType;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblFormatCancelledMessage = new System.Windows.Forms.Label();
            this.lblFormatCancelled = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblFormatCancelledMessage
            // 
            this.lblFormatCancelledMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblFormatCancelledMessage.Location = new System.Drawing.Point(48, 72);
            this.lblFormatCancelledMessage.Margin = new System.Windows.Forms.Padding(48, 0, 48, 0);
            this.lblFormatCancelledMessage.Name = "lblFormatCancelledMessage";
            this.lblFormatCancelledMessage.Size = new System.Drawing.Size(459, 120);
            this.lblFormatCancelledMessage.TabIndex = 3;
            this.lblFormatCancelledMessage.Text = "The format process was cancelled.   This device is now in an unusable state until it is reformatted.";
            this.lblFormatCancelledMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblFormatCancelled
            // 
            this.lblFormatCancelled.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblFormatCancelled.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFormatCancelled.ForeColor = System.Drawing.Color.Red;
            this.lblFormatCancelled.Location = new System.Drawing.Point(48, 24);
            this.lblFormatCancelled.Margin = new System.Windows.Forms.Padding(48, 0, 48, 0);
            this.lblFormatCancelled.Name = "lblFormatCancelled";
            this.lblFormatCancelled.Size = new System.Drawing.Size(459, 40);
            this.lblFormatCancelled.TabIndex = 2;
            this.lblFormatCancelled.Text = "Format Cancelled";
            this.lblFormatCancelled.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // WizardEncryptFormatCancelled
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.Controls.Add(this.lblFormatCancelled);
            this.Controls.Add(this.lblFormatCancelledMessage);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(96, 44, 96, 44);
            this.Name = "WizardEncryptFormatCancelled";
            this.Size = new System.Drawing.Size(555, 255);
            this.ResumeLayout(false);
        }

        #endregion

        public WizardEncryptFormatCancelled(FormatAbortType abortType)
        {
            // Runs first so the labels exist before OnLoad overwrites their text.
            InitializeComponent();
            _abortType = abortType;
        }

        protected override void OnLoad(EventArgs e)
        {
            // Title and Description receive the same string.
            this.Description = this.Title = WizardData.Instance.FlowType == FlowType.Vault ? Properties.Resources.TitleVaultEncrypt : Properties.Resources.TitleDeviceEncrypt;

            if (_abortType == FormatAbortType.Error)
            {
                this.lblFormatCancelled.Text = Properties.Resources.MessageFormatFailed;
                this.lblFormatCancelledMessage.Text = WizardData.Instance.FlowType == FlowType.Vault ? Properties.Resources.VaultFormatFailed : Properties.Resources.DeviceFormatFailed;

            }
            else
            {
                this.lblFormatCancelled.Text = Properties.Resources.MessageFormatCancelled;
                this.lblFormatCancelledMessage.Text = Properties.Resources.DeviceFormatCancelled;
            }

            // Called after the texts are set, so Load subscribers see the final label text.
            base.OnLoad(e);
        }


        //============================================================
        // WizardPageBase Overrides
        //============================================================
        #region WizardPageBase Overrides



        public override void OnNavigatedTo(bool next)
        {
            // Back and Cancel are disabled, so leaving this page is only possible through Next,
            // which is relabelled with the main button text.
            ParentHost.NextButtonText = Properties.Resources.ButtonTextMain;
            ParentHost.EnableNextButton(true);
            ParentHost.EnableBackButton(false);
            ParentHost.EnableCancelButton(false);
            base.OnNavigatedTo(next);
        }

        public override void OnNavigateAway(bool next)
        {
            base.OnNavigateAway(next);
        }

        public override bool RequireCancelOnClose()
        {
            // Closing the wizard from this page does not require a cancel.
            return false;
        }
        #endregion
    }
}
