using System;
using MeltaZo.Encrypto.Configuration.Properties;
using MeltaZo.Encrypto.Configuration.Utilities;
using MeltaZo.Encrypto.Configuration.WizardPages;
using MeltaZo.Encrypto.ModelData;

namespace MeltaZo.Encrypto.Configuration
{
    /// <summary>
    /// A page with a title and a summary line of the device or vault chosen so far. No route of
    /// the host reaches the pages built on it; the summaries also head the pass phrase pages.
    /// </summary>
    public abstract class WizardChoiceSummaryPage : SkinWizardPageBase
    {
        private System.Windows.Forms.Label lblSummary;
        private readonly string _title;

        protected WizardChoiceSummaryPage(string title)
        {
            InitializeComponent();
            _title = title;
        }

        private void InitializeComponent()
        {
            this.lblSummary = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblSummary
            // 
            this.lblSummary.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSummary.Location = new System.Drawing.Point(11, 20);
            this.lblSummary.Name = "lblSummary";
            this.lblSummary.Size = new System.Drawing.Size(520, 120);
            this.lblSummary.TabIndex = 0;
            // 
            // WizardChoiceSummaryPage
            // 
            this.Controls.Add(this.lblSummary);
            this.Name = "WizardChoiceSummaryPage";
            this.Size = new System.Drawing.Size(549, 267);
            this.ResumeLayout(false);
        }

        /// <summary>The summary of the choice this page confirms.</summary>
        protected abstract string Summary { get; }

        public override void OnNavigatedTo(bool next)
        {
            base.OnNavigatedTo(next);
            Title = Description = _title;
            lblSummary.Text = Summary;
        }

        /// <summary>The chosen device: WizardData.CurrentDrive's name under the lead-in text.</summary>
        internal static string DeviceSummary
        {
            get
            {
                AvailableDrive drive = WizardData.Instance.CurrentDrive;
                return Resources.MessageYouHaveSelectedDevice + Environment.NewLine + (drive == null ? string.Empty : drive.DriveName);
            }
        }

        /// <summary>The chosen vault: WizardData.VaultFile's path and size.</summary>
        internal static string VaultSummary
        {
            get
            {
                CryptoVault vault = WizardData.Instance.VaultFile;
                if (vault == null)
                    return string.Empty;
                return string.Format("{0}: {1} ({2})", Resources.LabelVault, vault.Path, GeneralUtilities.GetSizeString((ulong)vault.Size));
            }
        }
    }

    public class WizardEncryptDeviceValidation : WizardChoiceSummaryPage
    {
        public WizardEncryptDeviceValidation()
            : base(Resources.TitleDeviceEncrypt)
        {
        }

        protected override string Summary
        {
            get { return DeviceSummary; }
        }
    }
}
