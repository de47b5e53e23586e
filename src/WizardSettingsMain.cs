/*
 * Edits the auto-dismount choices of Capabilities.Instance.License: three event switches, an idle
 * switch and an idle timeout in minutes. OnNavigatedTo copies the licence into the controls,
 * clamping the minutes into the page's range, and OnNavigateAway copies them back only when next
 * is true, so leaving with next false keeps the licence as it was. UpdateControls ties the minutes
 * box and its label to the idle checkbox; it runs on arrival and on every change of that box.
 */
using System;
using System.Windows.Forms;
using MeltaZo.Encrypto.Configuration.Properties;
using MeltaZo.Encrypto.Configuration.Utilities;
using MeltaZo.Encrypto.Configuration.WizardPages;
using MeltaZo.Encrypto.ModelData;

namespace MeltaZo.Encrypto.Configuration
{
    /// <summary>
    /// The licence's auto-dismount settings. The page shows the licence's values on arrival and
    /// writes them back to the licence on Next, for this run only; the host then shows the page
    /// again. SkinnedForm's handlers and its options timer act on the licence.
    /// </summary>
    public class WizardSettingsMain : SkinWizardPageBase
    {
        /// <summary>
        /// The idle timeout range in minutes. Zero is left out: the options timer would then
        /// dismount every volume within a second of its mount.
        /// </summary>
        public const int MinimumIdleMinutes = 1;
        /// <summary>
        /// One day: 24 × 60 minutes. Both bounds set the minutes box's Minimum and Maximum and the
        /// clamp in OnNavigatedTo.
        /// </summary>
        public const int MaximumIdleMinutes = 1440;

        private System.Windows.Forms.Label lblInstructions;
        private System.Windows.Forms.CheckBox chkDismountOnUserLogOff;
        private System.Windows.Forms.CheckBox chkDismountOnPowerSavingMode;
        private System.Windows.Forms.CheckBox chkDismountOnScreenSaver;
        private System.Windows.Forms.CheckBox chkDismountOnIdleTimeout;
        private System.Windows.Forms.NumericUpDown numIdleTimeoutMinutes;
        private System.Windows.Forms.Label lblMinutes;

        public WizardSettingsMain()
        {
            InitializeComponent();
            // OnNavigatedTo replaces this title with the one for the current flow type.
            Title = Resources.TitleVaultSettings;
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.lblInstructions = new System.Windows.Forms.Label();
            this.chkDismountOnUserLogOff = new System.Windows.Forms.CheckBox();
            this.chkDismountOnPowerSavingMode = new System.Windows.Forms.CheckBox();
            this.chkDismountOnScreenSaver = new System.Windows.Forms.CheckBox();
            this.chkDismountOnIdleTimeout = new System.Windows.Forms.CheckBox();
            this.numIdleTimeoutMinutes = new System.Windows.Forms.NumericUpDown();
            this.lblMinutes = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numIdleTimeoutMinutes)).BeginInit();
            this.SuspendLayout();
            // 
            // lblInstructions
            // 
            this.lblInstructions.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInstructions.Location = new System.Drawing.Point(11, 10);
            this.lblInstructions.Name = "lblInstructions";
            this.lblInstructions.Size = new System.Drawing.Size(520, 24);
            this.lblInstructions.TabIndex = 0;
            this.lblInstructions.Text = "Lock every mounted volume automatically:";
            // 
            // chkDismountOnUserLogOff
            // 
            this.chkDismountOnUserLogOff.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkDismountOnUserLogOff.Location = new System.Drawing.Point(31, 44);
            this.chkDismountOnUserLogOff.Name = "chkDismountOnUserLogOff";
            this.chkDismountOnUserLogOff.Size = new System.Drawing.Size(480, 26);
            this.chkDismountOnUserLogOff.TabIndex = 1;
            this.chkDismountOnUserLogOff.Text = "When the user logs off";
            // 
            // chkDismountOnPowerSavingMode
            // 
            this.chkDismountOnPowerSavingMode.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkDismountOnPowerSavingMode.Location = new System.Drawing.Point(31, 76);
            this.chkDismountOnPowerSavingMode.Name = "chkDismountOnPowerSavingMode";
            this.chkDismountOnPowerSavingMode.Size = new System.Drawing.Size(480, 26);
            this.chkDismountOnPowerSavingMode.TabIndex = 2;
            this.chkDismountOnPowerSavingMode.Text = "When the computer goes into power saving mode";
            // 
            // chkDismountOnScreenSaver
            // 
            this.chkDismountOnScreenSaver.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkDismountOnScreenSaver.Location = new System.Drawing.Point(31, 108);
            this.chkDismountOnScreenSaver.Name = "chkDismountOnScreenSaver";
            this.chkDismountOnScreenSaver.Size = new System.Drawing.Size(480, 26);
            this.chkDismountOnScreenSaver.TabIndex = 3;
            this.chkDismountOnScreenSaver.Text = "When the screen saver starts";
            // 
            // chkDismountOnIdleTimeout
            // 
            this.chkDismountOnIdleTimeout.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkDismountOnIdleTimeout.Location = new System.Drawing.Point(31, 140);
            this.chkDismountOnIdleTimeout.Name = "chkDismountOnIdleTimeout";
            this.chkDismountOnIdleTimeout.Size = new System.Drawing.Size(150, 26);
            this.chkDismountOnIdleTimeout.TabIndex = 4;
            this.chkDismountOnIdleTimeout.Text = "When idle for";
            this.chkDismountOnIdleTimeout.CheckedChanged += new System.EventHandler(this.chkDismountOnIdleTimeout_CheckedChanged);
            // 
            // numIdleTimeoutMinutes
            // 
            this.numIdleTimeoutMinutes.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numIdleTimeoutMinutes.Location = new System.Drawing.Point(187, 140);
            this.numIdleTimeoutMinutes.Maximum = new decimal(new int[] { MaximumIdleMinutes, 0, 0, 0 });
            this.numIdleTimeoutMinutes.Minimum = new decimal(new int[] { MinimumIdleMinutes, 0, 0, 0 });
            this.numIdleTimeoutMinutes.Name = "numIdleTimeoutMinutes";
            this.numIdleTimeoutMinutes.Size = new System.Drawing.Size(80, 26);
            this.numIdleTimeoutMinutes.TabIndex = 5;
            this.numIdleTimeoutMinutes.Value = new decimal(new int[] { MinimumIdleMinutes, 0, 0, 0 });
            // 
            // lblMinutes
            // 
            this.lblMinutes.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMinutes.Location = new System.Drawing.Point(273, 142);
            this.lblMinutes.Name = "lblMinutes";
            this.lblMinutes.Size = new System.Drawing.Size(120, 24);
            this.lblMinutes.TabIndex = 6;
            this.lblMinutes.Text = "minutes";
            // 
            // WizardSettingsMain
            // 
            this.Controls.Add(this.lblInstructions);
            this.Controls.Add(this.chkDismountOnUserLogOff);
            this.Controls.Add(this.chkDismountOnPowerSavingMode);
            this.Controls.Add(this.chkDismountOnScreenSaver);
            this.Controls.Add(this.chkDismountOnIdleTimeout);
            this.Controls.Add(this.numIdleTimeoutMinutes);
            this.Controls.Add(this.lblMinutes);
            this.Name = "WizardSettingsMain";
            this.Size = new System.Drawing.Size(549, 267);
            ((System.ComponentModel.ISupportInitialize)(this.numIdleTimeoutMinutes)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        public override void SetInitialWizardButtonState()
        {
            // Back stays off on this page; OnNavigatedTo calls this after filling the controls.
            ParentHost.EnableNextButton(true);
            ParentHost.EnableBackButton(false);
            ParentHost.EnableCancelButton(true);
            SetWizardButtonText(null, null, null);
        }

        /// <summary>
        /// Shows the values of the licence in force now.
        /// </summary>
        public override void OnNavigatedTo(bool next)
        {
            Title = WizardData.Instance.FlowType == FlowType.Vault ? Resources.TitleVaultSettings : Resources.TitleDeviceSettings;
            Description = GeneralUtilities.CurrentDescription;

            LicenseInfo license = Capabilities.Instance.License;
            chkDismountOnUserLogOff.Checked = license.DismountOnUserLogOff;
            chkDismountOnPowerSavingMode.Checked = license.DismountOnPowerSavingMode;
            chkDismountOnScreenSaver.Checked = license.DismountOnScreenSaver;
            chkDismountOnIdleTimeout.Checked = license.DismountOnIdleTimeout;
            // A licence value outside the page's range (the default licence holds 0) shows as the
            // nearest value the page allows.
            numIdleTimeoutMinutes.Value = Math.Max(MinimumIdleMinutes, Math.Min(MaximumIdleMinutes, license.DismountOnIdleTimeoutValue));
            // Assigning Checked raises CheckedChanged only when the value changes, so
            // UpdateControls is also called directly to cover a box whose state did not change.
            UpdateControls();

            SetInitialWizardButtonState();
            base.OnNavigatedTo(next);
        }

        /// <summary>
        /// Next writes the choices to the licence in force, for this run.
        /// </summary>
        public override void OnNavigateAway(bool next)
        {
            if (next)
            {
                LicenseInfo license = Capabilities.Instance.License;
                license.DismountOnUserLogOff = chkDismountOnUserLogOff.Checked;
                license.DismountOnPowerSavingMode = chkDismountOnPowerSavingMode.Checked;
                license.DismountOnScreenSaver = chkDismountOnScreenSaver.Checked;
                license.DismountOnIdleTimeout = chkDismountOnIdleTimeout.Checked;
                // The box's Minimum and Maximum keep Value within 1 to 1440, so the cast fits an
                // int. The minutes are written even when idle dismount is off, and a licence that
                // held 0 holds 1 after the page is shown and Next is pressed.
                license.DismountOnIdleTimeoutValue = (int)numIdleTimeoutMinutes.Value;
            }
            base.OnNavigateAway(next);
        }

        private void chkDismountOnIdleTimeout_CheckedChanged(object sender, EventArgs e)
        {
            UpdateControls();
        }

        /// <summary>
        /// The minutes apply only while idle dismount is on.
        /// </summary>
        private void UpdateControls()
        {
            // Only Enabled changes; the number stays and is still written on Next.
            numIdleTimeoutMinutes.Enabled = chkDismountOnIdleTimeout.Checked;
            lblMinutes.Enabled = chkDismountOnIdleTimeout.Checked;
        }
    }
}
