/*
 * Collects a new pass phrase for one credential and gates Next on it. Each change in either box
 * runs UpdateControls. That method refreshes the strength meter, both character counts and the
 * mismatch warning, and enables Next only when both entries are long enough and identical. The
 * credential type and custodian number given to the constructor only choose the instruction text.
 * The typed value is stored into whatever WizardData.CurrentCredential is when the user moves
 * forward.
 */
using System;
using System.Windows.Forms;
using MeltaZo.Encrypto.Configuration.Controls;
using MeltaZo.Encrypto.Configuration.Properties;
using MeltaZo.Encrypto.Configuration.Utilities;
using MeltaZo.Encrypto.Configuration.WizardPages;
using MeltaZo.Encrypto.ModelData;

namespace MeltaZo.Encrypto.Configuration
{
    /// <summary>
    /// Wizard page that collects a new pass phrase, typed twice, for one credential of the
    /// volume being created: the main one, the administrator's, or one of the two custodians'.
    /// On Next the pass phrase goes into WizardData.CurrentCredential, which the host points at
    /// the right credential before the page shows.
    /// </summary>
    public class WizardGeneralCreatePassword : SkinWizardPageBase
    {
        #region Members
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblInstructions;
        private System.Windows.Forms.Label lblPassPhrase;
        private System.Windows.Forms.TextBox edtPassword;
        private System.Windows.Forms.Label lblPasswordCount;
        private System.Windows.Forms.Label lblVerifyPassPhrase;
        private System.Windows.Forms.TextBox edtVerifyPassword;
        private System.Windows.Forms.Label lblVerifyPasswordCount;
        private System.Windows.Forms.Label lblPasswordsDontMatch;
        private System.Windows.Forms.Label lblStrength;
        private PasswordStrengthIndicator passwordStrengthIndicator;
        private System.Windows.Forms.Button btnExplainPasswordStrength;
        private System.Windows.Forms.Label lblNote;
        private System.Windows.Forms.ToolTip toolTip1;
        private CredentialType _credentialType;
        /// <summary>
        /// This number is shown in the custodial instructions. The default of 0 is for
        /// non-custodial types; a custodial page built without a number would read "Custodian 0".
        /// </summary>
        private int _custodian;
        #endregion

        public WizardGeneralCreatePassword(CredentialType type, int custodian = 0)
        {
            InitializeComponent();
            _credentialType = type;
            _custodian = custodian;

            // Both boxes share one handler, so typing in either one rechecks length and match for
            // the pair.
            edtPassword.TextChanged += this.PasswordTextChanged;
            edtVerifyPassword.TextChanged += this.PasswordTextChanged;
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the tooltip, so the tooltip is disposed with the page.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblInstructions = new System.Windows.Forms.Label();
            this.lblPassPhrase = new System.Windows.Forms.Label();
            this.edtPassword = new System.Windows.Forms.TextBox();
            this.lblPasswordCount = new System.Windows.Forms.Label();
            this.lblVerifyPassPhrase = new System.Windows.Forms.Label();
            this.edtVerifyPassword = new System.Windows.Forms.TextBox();
            this.lblVerifyPasswordCount = new System.Windows.Forms.Label();
            this.lblPasswordsDontMatch = new System.Windows.Forms.Label();
            this.lblStrength = new System.Windows.Forms.Label();
            this.passwordStrengthIndicator = new MeltaZo.Encrypto.Configuration.Controls.PasswordStrengthIndicator();
            this.btnExplainPasswordStrength = new System.Windows.Forms.Button();
            this.lblNote = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // lblInstructions
            // 
            this.lblInstructions.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInstructions.Location = new System.Drawing.Point(11, 6);
            this.lblInstructions.Name = "lblInstructions";
            this.lblInstructions.Size = new System.Drawing.Size(525, 48);
            this.lblInstructions.TabIndex = 0;
            this.lblInstructions.Text = "Enter a pass phrase, then enter it again to verify it.";
            // 
            // lblPassPhrase
            // 
            this.lblPassPhrase.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPassPhrase.Location = new System.Drawing.Point(11, 62);
            this.lblPassPhrase.Name = "lblPassPhrase";
            this.lblPassPhrase.Size = new System.Drawing.Size(170, 26);
            this.lblPassPhrase.TabIndex = 1;
            this.lblPassPhrase.Text = "&Pass Phrase:";
            this.lblPassPhrase.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // edtPassword
            // 
            this.edtPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.edtPassword.Location = new System.Drawing.Point(187, 62);
            this.edtPassword.Name = "edtPassword";
            this.edtPassword.PasswordChar = '*';
            this.edtPassword.Size = new System.Drawing.Size(290, 26);
            this.edtPassword.TabIndex = 2;
            this.toolTip1.SetToolTip(this.edtPassword, "Enter the new pass phrase");
            // 
            // lblPasswordCount
            // 
            this.lblPasswordCount.BackColor = System.Drawing.Color.LightPink;
            this.lblPasswordCount.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblPasswordCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPasswordCount.Location = new System.Drawing.Point(485, 62);
            this.lblPasswordCount.Name = "lblPasswordCount";
            this.lblPasswordCount.Size = new System.Drawing.Size(48, 26);
            this.lblPasswordCount.TabIndex = 3;
            this.lblPasswordCount.Text = "0";
            this.lblPasswordCount.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.lblPasswordCount, "Characters entered; green once the pass phrase is long enough");
            // 
            // lblVerifyPassPhrase
            // 
            this.lblVerifyPassPhrase.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblVerifyPassPhrase.Location = new System.Drawing.Point(11, 96);
            this.lblVerifyPassPhrase.Name = "lblVerifyPassPhrase";
            this.lblVerifyPassPhrase.Size = new System.Drawing.Size(170, 26);
            this.lblVerifyPassPhrase.TabIndex = 4;
            this.lblVerifyPassPhrase.Text = "&Verify Pass Phrase:";
            this.lblVerifyPassPhrase.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // edtVerifyPassword
            // 
            this.edtVerifyPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.edtVerifyPassword.Location = new System.Drawing.Point(187, 96);
            this.edtVerifyPassword.Name = "edtVerifyPassword";
            this.edtVerifyPassword.PasswordChar = '*';
            this.edtVerifyPassword.Size = new System.Drawing.Size(290, 26);
            this.edtVerifyPassword.TabIndex = 5;
            this.toolTip1.SetToolTip(this.edtVerifyPassword, "Enter the new pass phrase again");
            // 
            // lblVerifyPasswordCount
            // 
            this.lblVerifyPasswordCount.BackColor = System.Drawing.Color.LightPink;
            this.lblVerifyPasswordCount.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblVerifyPasswordCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblVerifyPasswordCount.Location = new System.Drawing.Point(485, 96);
            this.lblVerifyPasswordCount.Name = "lblVerifyPasswordCount";
            this.lblVerifyPasswordCount.Size = new System.Drawing.Size(48, 26);
            this.lblVerifyPasswordCount.TabIndex = 6;
            this.lblVerifyPasswordCount.Text = "0";
            this.lblVerifyPasswordCount.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblPasswordsDontMatch
            // 
            this.lblPasswordsDontMatch.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPasswordsDontMatch.ForeColor = System.Drawing.Color.Red;
            this.lblPasswordsDontMatch.Location = new System.Drawing.Point(187, 126);
            this.lblPasswordsDontMatch.Name = "lblPasswordsDontMatch";
            this.lblPasswordsDontMatch.Size = new System.Drawing.Size(346, 22);
            this.lblPasswordsDontMatch.TabIndex = 7;
            this.lblPasswordsDontMatch.Text = "Pass phrases do not match";
            this.lblPasswordsDontMatch.Visible = false;
            // 
            // lblStrength
            // 
            this.lblStrength.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStrength.Location = new System.Drawing.Point(11, 152);
            this.lblStrength.Name = "lblStrength";
            this.lblStrength.Size = new System.Drawing.Size(170, 26);
            this.lblStrength.TabIndex = 8;
            this.lblStrength.Text = "Strength:";
            this.lblStrength.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // passwordStrengthIndicator
            // 
            this.passwordStrengthIndicator.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.passwordStrengthIndicator.Location = new System.Drawing.Point(187, 154);
            this.passwordStrengthIndicator.Name = "passwordStrengthIndicator";
            this.passwordStrengthIndicator.Size = new System.Drawing.Size(200, 22);
            this.passwordStrengthIndicator.TabIndex = 9;
            // 
            // btnExplainPasswordStrength
            // 
            this.btnExplainPasswordStrength.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnExplainPasswordStrength.Location = new System.Drawing.Point(395, 152);
            this.btnExplainPasswordStrength.Name = "btnExplainPasswordStrength";
            this.btnExplainPasswordStrength.Size = new System.Drawing.Size(138, 26);
            this.btnExplainPasswordStrength.TabIndex = 10;
            this.btnExplainPasswordStrength.Text = "What's this?";
            this.toolTip1.SetToolTip(this.btnExplainPasswordStrength, "What makes a pass phrase strong");
            this.btnExplainPasswordStrength.UseVisualStyleBackColor = true;
            this.btnExplainPasswordStrength.Click += new System.EventHandler(this.btnExplainPasswordStrength_Click);
            // 
            // lblNote
            // 
            this.lblNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNote.Location = new System.Drawing.Point(11, 192);
            this.lblNote.Name = "lblNote";
            this.lblNote.Size = new System.Drawing.Size(525, 48);
            this.lblNote.TabIndex = 11;
            this.lblNote.Text = "Note: Choose a pass phrase you will remember.";
            // 
            // WizardGeneralCreatePassword
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.lblInstructions);
            this.Controls.Add(this.lblPassPhrase);
            this.Controls.Add(this.edtPassword);
            this.Controls.Add(this.lblPasswordCount);
            this.Controls.Add(this.lblVerifyPassPhrase);
            this.Controls.Add(this.edtVerifyPassword);
            this.Controls.Add(this.lblVerifyPasswordCount);
            this.Controls.Add(this.lblPasswordsDontMatch);
            this.Controls.Add(this.lblStrength);
            this.Controls.Add(this.passwordStrengthIndicator);
            this.Controls.Add(this.btnExplainPasswordStrength);
            this.Controls.Add(this.lblNote);
            this.Name = "WizardGeneralCreatePassword";
            this.Size = new System.Drawing.Size(549, 267);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Overrides

        /// <summary>
        /// A forward arrival starts with empty fields; coming back keeps what was typed.
        /// </summary>
        public override void OnNavigatedTo(bool next)
        {
            bool vault = WizardData.Instance.FlowType != FlowType.Device;
            Description = Title = vault ? Resources.TitleVaultEncrypt : Resources.TitleDeviceEncrypt;
            string target = vault ? "vault" : "device";
            switch (_credentialType)
            {
                case CredentialType.Admin:
                    lblInstructions.Text = String.Format("Enter an administrator pass phrase for the {0} and verify it.", target);
                    break;
                case CredentialType.Custodial:
                    lblInstructions.Text = String.Format("Custodian {0}: enter your pass phrase for the {1} and verify it.", _custodian, target);
                    break;
                default:
                    lblInstructions.Text = String.Format("Enter a pass phrase for the new {0}, then enter it again to verify it.", target);
                    break;
            }
            // The minimum is appended to whichever instruction was chosen. For example, a minimum
            // of 8 adds " Use at least 8 characters."
            lblInstructions.Text += String.Format(" Use at least {0} characters.", WizardData.Instance.MinimumPasswordLength);
            lblNote.Text = Resources.NoteCreatePassword;

            if (next)
            {
                // Clearing the boxes fires TextChanged and so UpdateControls. The explicit
                // UpdateControls call below is still needed when the text was already empty, or on
                // a back arrival.
                edtPassword.Text = string.Empty;
                edtVerifyPassword.Text = string.Empty;
            }
            SetWizardButtonText(null, null, null);
            UpdateControls();
            SetDelayedFocusItem(edtPassword);
            base.OnNavigatedTo(next);
        }

        public override void OnNavigateAway(bool next)
        {
            if (next)
                WizardData.Instance.CurrentCredential.Password = edtPassword.Text;
            base.OnNavigateAway(next);
        }

        #endregion

        #region Event Handlers

        private void PasswordTextChanged(object sender, EventArgs e)
        {
            UpdateControls();
        }

        private void btnExplainPasswordStrength_Click(object sender, EventArgs e)
        {
            // The explanation dialog is modal over this page and is disposed once it closes.
            using (PasswordStrengthExplanationForm explainPasswordStrengthDlg = new PasswordStrengthExplanationForm())
            {
                explainPasswordStrengthDlg.ShowDialog(this);
            }
        }

        #endregion

        #region Helper Functions

        /// <summary>
        /// Both count boxes are refreshed (pink while too short, green once long enough); the
        /// mismatch label shows only when both are long enough and differ. Next needs both to
        /// pass and to match.
        /// </summary>
        private void UpdateControls()
        {
            // Strength is judged from the first box only; the verify box never affects the meter.
            passwordStrengthIndicator.PasswordStrength = PasswordVerify.DetermineStrength(edtPassword.Text);

            bool validPassword = GeneralUtilities.ProcessPasswordCount(edtPassword, lblPasswordCount);
            // &= is used rather than &&, so the second count box is refreshed even when the first
            // one fails.
            validPassword &= GeneralUtilities.ProcessPasswordCount(edtVerifyPassword, lblVerifyPasswordCount);

            int minimum = WizardData.Instance.MinimumPasswordLength;
            bool passwordsMatch = edtPassword.Text == edtVerifyPassword.Text;
            // The warning waits until both entries reach the minimum. With a minimum of 8,
            // "abcdefgh" against "abcd" shows no warning yet, but Next stays off because the
            // verify count fails.
            lblPasswordsDontMatch.Visible = !passwordsMatch && edtPassword.Text.Length >= minimum && edtVerifyPassword.Text.Length >= minimum;

            // Skips the button update when the page has no host.
            if (ParentHost != null)
                ParentHost.EnableNextButton(validPassword && passwordsMatch);
        }

        #endregion
    }
}
