using System;
using System.Globalization;
using System.Windows.Forms;
using MeltaZo.Encrypto.ModelData;
using MeltaZo.Encrypto.Configuration.WizardPages;

namespace MeltaZo.Encrypto.Configuration
{
    /// <summary>
    /// Wizard page shown after a drive was dismounted: the title and message it was made with.
    /// Next returns to the start.
    /// </summary>
    public class WizardDismountSuccess : SkinWizardPageBase
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblDismountSuccess;

        private readonly string _message;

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
            this.lblDismountSuccess = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblDismountSuccess
            // 
            this.lblDismountSuccess.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDismountSuccess.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDismountSuccess.Location = new System.Drawing.Point(48, 80);
            this.lblDismountSuccess.Name = "lblDismountSuccess";
            this.lblDismountSuccess.Size = new System.Drawing.Size(453, 80);
            this.lblDismountSuccess.TabIndex = 0;
            this.lblDismountSuccess.Text = "The drive was dismounted successfully.";
            this.lblDismountSuccess.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // WizardDismountSuccess
            // 
            this.Controls.Add(this.lblDismountSuccess);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "WizardDismountSuccess";
            this.Size = new System.Drawing.Size(549, 267);
            this.ResumeLayout(false);
        }

        #endregion

        public WizardDismountSuccess(string title, string message)
        {
            InitializeComponent();
            Description = Title = title;
            _message = message ?? string.Empty;
        }

        #region WizardPageBase Overrides

        public override void OnNavigatedTo(bool next)
        {
            // A message with a {0} names the drive just dismounted.
            AvailableDrive drive = WizardData.Instance.CurrentDrive;
            if (_message.Contains("{0}") && drive != null)
                lblDismountSuccess.Text = String.Format(CultureInfo.CurrentCulture, _message, drive.DriveLetter);
            else
                lblDismountSuccess.Text = _message;

            // The drive is gone, so there is nothing to go back to; Next returns to the start.
            SetWizardButtonText(null, null, null);
            ParentHost.EnableNextButton(true);
            ParentHost.EnableBackButton(false);
            base.OnNavigatedTo(next);
        }

        #endregion
    }
}
