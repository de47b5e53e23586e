/*
 * Asks for the pass phrase of a device volume about to be formatted and whether to format quickly,
 * and confirms the overwrite before leaving forward. NewPassPhraseBoxes, which the change page
 * also uses, holds the two entry boxes, their count labels and the mismatch label, and it raises
 * Changed on every edit. The page answers each Changed by rechecking the pair to enable Next. On
 * Next the pass phrase goes into the main credential and the quick format choice into WizardData's
 * format options.
 */
using System;
using System.Windows.Forms;
using MeltaZo.Encrypto.Configuration.Properties;
using MeltaZo.Encrypto.Configuration.Utilities;
using MeltaZo.Encrypto.Configuration.WizardPages;

namespace MeltaZo.Encrypto.Configuration
{
    /// <summary>
    /// Device encrypt page: the pass phrase of the new volume, typed twice, and quick format.
    /// Next asks before the device is overwritten; the pass phrase goes into the main credential.
    /// </summary>
    public class WizardEncryptFormatDevice : SkinWizardPageBase
    {
        private System.Windows.Forms.Label lblDevice;
        private NewPassPhraseBoxes newPassPhrase;
        private System.Windows.Forms.CheckBox chkQuickFormat;
        private System.Windows.Forms.Label lblNote;
        /// <summary>
        /// Set once the quick format note has been shown and never reset, so the note appears at
        /// most once per page instance.
        /// </summary>
        private bool _quickFormatWarned;

        public WizardEncryptFormatDevice()
        {
            InitializeComponent();
            newPassPhrase.Changed += this.newPassPhrase_Changed;
            chkQuickFormat.CheckedChanged += this.chkQuickFormat_CheckedChanged;
        }

        private void InitializeComponent()
        {
            this.lblDevice = new System.Windows.Forms.Label();
            this.newPassPhrase = new NewPassPhraseBoxes();
            this.chkQuickFormat = new System.Windows.Forms.CheckBox();
            this.lblNote = new System.Windows.Forms.Label();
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
            // newPassPhrase
            // 
            this.newPassPhrase.Location = new System.Drawing.Point(0, 55);
            this.newPassPhrase.Name = "newPassPhrase";
            this.newPassPhrase.TabIndex = 1;
            // 
            // chkQuickFormat
            // 
            this.chkQuickFormat.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkQuickFormat.Location = new System.Drawing.Point(11, 148);
            this.chkQuickFormat.Name = "chkQuickFormat";
            this.chkQuickFormat.Size = new System.Drawing.Size(520, 26);
            this.chkQuickFormat.TabIndex = 2;
            this.chkQuickFormat.Text = "&Quick format";
            // 
            // lblNote
            // 
            this.lblNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNote.Location = new System.Drawing.Point(11, 184);
            this.lblNote.Name = "lblNote";
            this.lblNote.Size = new System.Drawing.Size(530, 70);
            this.lblNote.TabIndex = 3;
            // 
            // WizardEncryptFormatDevice
            // 
            this.Controls.Add(this.lblDevice);
            this.Controls.Add(this.newPassPhrase);
            this.Controls.Add(this.chkQuickFormat);
            this.Controls.Add(this.lblNote);
            this.Name = "WizardEncryptFormatDevice";
            this.Size = new System.Drawing.Size(549, 267);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Forward arrival starts with empty boxes; coming back keeps what was typed.
        /// </summary>
        public override void OnNavigatedTo(bool next)
        {
            base.OnNavigatedTo(next);
            Title = Description = Resources.TitleFormatYourDevice;
            lblDevice.Text = WizardChoiceSummaryPage.DeviceSummary;
            lblNote.Text = Resources.NoteCreatePassword + " " + Resources.RecommendationDeviceFormat;
            if (next)
                newPassPhrase.Clear();
            // Coming back changes no text and so raises no Changed event; this call sets Next and
            // the count labels for whatever the boxes hold.
            ParentHost.EnableNextButton(newPassPhrase.Check());
            SetDelayedFocusItem(newPassPhrase.FirstBox);
        }

        /// <summary>
        /// The device is overwritten only when the user agrees; No (the default) stays here.
        /// </summary>
        public override bool CanValidate()
        {
            DialogResult res = MessageBox.Show(this, Resources.WarningFormatOverwriteDevice, Resources.TitleFormatYourDevice, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            // The dialog comes first and && short-circuits, so the base check runs only after the
            // user answers Yes.
            return res == DialogResult.Yes && base.CanValidate();
        }

        public override void OnNavigateAway(bool next)
        {
            if (next)
            {
                // Only the first box is stored; Next could be enabled only when both boxes
                // matched.
                WizardData.Instance.Credentials.MainCredential.Password = newPassPhrase.PassPhrase;
                WizardData.Instance.FormatOptions.QuickFormat = chkQuickFormat.Checked;
            }
            base.OnNavigateAway(next);
        }

        private void newPassPhrase_Changed(object sender, EventArgs e)
        {
            ParentHost.EnableNextButton(newPassPhrase.Check());
        }

        /// <summary>
        /// Quick (dynamic) formatting is explained the first time it is chosen.
        /// </summary>
        private void chkQuickFormat_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking does nothing, and checking the box again after the first time shows no
            // note.
            if (chkQuickFormat.Checked && !_quickFormatWarned)
            {
                _quickFormatWarned = true;
                MessageBox.Show(this, Resources.WarningDynamicFormatDevice, Resources.TitleFormatYourDevice, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }

    /// <summary>
    /// A new pass phrase typed twice, each box with its count box, and a mismatch label: the
    /// part the format page and the change page share.
    /// </summary>
    public class NewPassPhraseBoxes : UserControl
    {
        private System.Windows.Forms.Label lblNewPassPhrase;
        private System.Windows.Forms.TextBox edtNewPassword;
        private System.Windows.Forms.Label lblNewPasswordCount;
        private System.Windows.Forms.Label lblConfirmPassphrase;
        private System.Windows.Forms.TextBox edtVerifyPassword;
        private System.Windows.Forms.Label lblVerifyPasswordCount;
        private System.Windows.Forms.Label lblPasswordsDontMatch;

        /// <summary>Raised when either box changes.</summary>
        public event EventHandler Changed;

        public NewPassPhraseBoxes()
        {
            InitializeComponent();
            edtNewPassword.TextChanged += this.PasswordTextChanged;
            edtVerifyPassword.TextChanged += this.PasswordTextChanged;
        }

        private void InitializeComponent()
        {
            this.lblNewPassPhrase = new System.Windows.Forms.Label();
            this.edtNewPassword = new System.Windows.Forms.TextBox();
            this.lblNewPasswordCount = new System.Windows.Forms.Label();
            this.lblConfirmPassphrase = new System.Windows.Forms.Label();
            this.edtVerifyPassword = new System.Windows.Forms.TextBox();
            this.lblVerifyPasswordCount = new System.Windows.Forms.Label();
            this.lblPasswordsDontMatch = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblNewPassPhrase
            // 
            this.lblNewPassPhrase.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNewPassPhrase.Location = new System.Drawing.Point(11, 5);
            this.lblNewPassPhrase.Name = "lblNewPassPhrase";
            this.lblNewPassPhrase.Size = new System.Drawing.Size(180, 23);
            this.lblNewPassPhrase.TabIndex = 0;
            this.lblNewPassPhrase.Text = "&Pass Phrase:";
            // 
            // edtNewPassword
            // 
            this.edtNewPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.edtNewPassword.Location = new System.Drawing.Point(197, 2);
            this.edtNewPassword.Name = "edtNewPassword";
            this.edtNewPassword.PasswordChar = '*';
            this.edtNewPassword.Size = new System.Drawing.Size(280, 26);
            this.edtNewPassword.TabIndex = 1;
            // 
            // lblNewPasswordCount
            // 
            this.lblNewPasswordCount.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblNewPasswordCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNewPasswordCount.Location = new System.Drawing.Point(485, 3);
            this.lblNewPasswordCount.Name = "lblNewPasswordCount";
            this.lblNewPasswordCount.Size = new System.Drawing.Size(48, 23);
            this.lblNewPasswordCount.TabIndex = 2;
            this.lblNewPasswordCount.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblConfirmPassphrase
            // 
            this.lblConfirmPassphrase.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblConfirmPassphrase.Location = new System.Drawing.Point(11, 39);
            this.lblConfirmPassphrase.Name = "lblConfirmPassphrase";
            this.lblConfirmPassphrase.Size = new System.Drawing.Size(180, 23);
            this.lblConfirmPassphrase.TabIndex = 3;
            this.lblConfirmPassphrase.Text = "&Verify Pass Phrase:";
            // 
            // edtVerifyPassword
            // 
            this.edtVerifyPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.edtVerifyPassword.Location = new System.Drawing.Point(197, 36);
            this.edtVerifyPassword.Name = "edtVerifyPassword";
            this.edtVerifyPassword.PasswordChar = '*';
            this.edtVerifyPassword.Size = new System.Drawing.Size(280, 26);
            this.edtVerifyPassword.TabIndex = 4;
            // 
            // lblVerifyPasswordCount
            // 
            this.lblVerifyPasswordCount.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblVerifyPasswordCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblVerifyPasswordCount.Location = new System.Drawing.Point(485, 37);
            this.lblVerifyPasswordCount.Name = "lblVerifyPasswordCount";
            this.lblVerifyPasswordCount.Size = new System.Drawing.Size(48, 23);
            this.lblVerifyPasswordCount.TabIndex = 5;
            this.lblVerifyPasswordCount.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblPasswordsDontMatch
            // 
            this.lblPasswordsDontMatch.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPasswordsDontMatch.ForeColor = System.Drawing.Color.Red;
            this.lblPasswordsDontMatch.Location = new System.Drawing.Point(197, 66);
            this.lblPasswordsDontMatch.Name = "lblPasswordsDontMatch";
            this.lblPasswordsDontMatch.Size = new System.Drawing.Size(336, 22);
            this.lblPasswordsDontMatch.TabIndex = 6;
            this.lblPasswordsDontMatch.Text = "Pass phrases do not match";
            this.lblPasswordsDontMatch.Visible = false;
            // 
            // NewPassPhraseBoxes
            // 
            this.Controls.Add(this.lblNewPassPhrase);
            this.Controls.Add(this.edtNewPassword);
            this.Controls.Add(this.lblNewPasswordCount);
            this.Controls.Add(this.lblConfirmPassphrase);
            this.Controls.Add(this.edtVerifyPassword);
            this.Controls.Add(this.lblVerifyPasswordCount);
            this.Controls.Add(this.lblPasswordsDontMatch);
            this.Name = "NewPassPhraseBoxes";
            this.Size = new System.Drawing.Size(545, 90);
            this.ResumeLayout(false);
        }

        /// <summary>The label of the first box.</summary>
        public string Caption
        {
            get { return lblNewPassPhrase.Text; }
            set { lblNewPassPhrase.Text = value; }
        }

        public string PassPhrase
        {
            get { return edtNewPassword.Text; }
        }

        public Control FirstBox
        {
            get { return edtNewPassword; }
        }

        /// <summary>
        /// When a box held text, emptying it raises TextChanged and so Changed, which lets the page
        /// re-evaluate Next.
        /// </summary>
        public void Clear()
        {
            edtNewPassword.Text = string.Empty;
            edtVerifyPassword.Text = string.Empty;
        }

        /// <summary>
        /// Counts both boxes through ProcessPasswordCount and shows the mismatch label when both
        /// are long enough but differ. True when both pass and match.
        /// </summary>
        public bool Check()
        {
            // The single & evaluates both calls, so each box gets its count label updated even
            // when the first one already fails.
            bool valid = GeneralUtilities.ProcessPasswordCount(edtNewPassword, lblNewPasswordCount) & GeneralUtilities.ProcessPasswordCount(edtVerifyPassword, lblVerifyPasswordCount);
            bool match = edtNewPassword.Text == edtVerifyPassword.Text;
            int minimum = WizardData.Instance.MinimumPasswordLength;
            // The mismatch note waits until both boxes reach the minimum, so it stays hidden while
            // the second box is still being typed. With a minimum of 8, "abcdefgh" against
            // "abcdefgX" shows it, and "abcdefgh" against "abc" does not.
            lblPasswordsDontMatch.Visible = !match && edtNewPassword.Text.Length >= minimum && edtVerifyPassword.Text.Length >= minimum;
            return valid && match;
        }

        private void PasswordTextChanged(object sender, EventArgs e)
        {
            // With no subscriber there is no handler to call; otherwise the event is forwarded
            // with this control as sender.
            if (Changed != null)
                Changed(this, e);
        }
    }
}
