/*
 * Collects a pass phrase twice for one AvailableDrive, refreshing the strength meter and both
 * character counts on each change. When Encrypt is clicked, the user confirms the erase, then the
 * dialog passes the drive, FAT32 format options, default algorithms and the accepted pass phrase
 * to Encrypto.Engine.FormatDeviceAsync. The engine then drives the dialog through two callbacks:
 * ProgressUpdate fills the progress bar, and FormatStatusChange closes the dialog on completion or
 * re-enables Encrypt on failure. ValidatePassword is the only writer of _password, so it must
 * succeed before credentials are built.
 */
using System;
using System.Windows.Forms;
using MeltaZo.Encrypto.ModelData;
using MeltaZo.Encrypto.Configuration.Engines;

using MeltaZo.Encrypto.Configuration.Utilities;

namespace MeltaZo.Encrypto.Configuration
{
    public class IndividualEncryptDialog : Form
    {
        public const string ERROR_PASSPHRASE_MUST_MATCH_ENCRYPT = "Pass phrases must match before encryption can occur.";
        public static string QUICKFORMAT_WARNING =
"WARNING: You should use Quick Format only in the following cases: \r\n\r\n1) The device contains random data (e.g. has already been fully encrypted) \r\n2) You are going to use all available space immediately \r\n3) You are not concerned with security (testing) ";

        public static string FORMAT_ERASE_WARNING = "Caution!  All data currently on the selected device will be erased. \r\nAre you sure you wish to proceed?";


        public const string CONFIRM_MOUNT_NEW_DRIVE = "Do you want to unlock this newly encrypted drive?";
        public const string LABEL_MOUNT_NEW_DRIVE = "Mount New Drive";

        public const string LABEL_CONFIRMATION = "Confirmation";


        private const int SectorSize = 512;
        /// <summary>
        /// Set the first time Quick Format is checked, so the warning appears at most once per
        /// dialog even if the box is toggled repeatedly.
        /// </summary>
        private bool _doneQuickPrompt = false;

        /// <summary>
        /// Holds the last pass phrase that ValidatePassword accepted; it stays empty until both
        /// boxes pass and match, and it is not cleared when they later differ.
        /// </summary>
        private string _password = string.Empty;

        private AvailableDrive _drive;

        public IndividualEncryptDialog(AvailableDrive drive)
        {
            _drive = drive;
            InitializeComponent();
        }

        /// <summary>
        /// Returns the accepted value, not the live contents of the text boxes.
        /// </summary>
        public string Password
        {
            get { return _password; }
        }


        /// <summary>
        /// Both algorithms come from Capabilities defaults; the dialog offers no choice of either.
        /// </summary>
        public EncryptionAlg EncryptionAlgorithm
        {
            get
            {
                return Capabilities.Instance.DefaultEncryption;
            }
        }


        public HashAlg HashAlgorithm
        {
            get
            {
                return Capabilities.Instance.DefaultHash;
            }
        }


        /// <summary>
        /// Builds a new FormatOptions on each read, so Quick Format reflects the checkbox at that
        /// moment. FAT32 is chosen by scanning DriveFormats for an entry whose Text is "FAT32"; if
        /// several match, the last one wins, and if none matches, Format keeps the FormatOptions
        /// default.
        /// </summary>
        public FormatOptions FormatOption
        {
            get
            {
                FormatOptions formatOption = new FormatOptions();
                // default to FAT32 no matter what the options say
                foreach (CoreOption<DriveFormat> opt in Capabilities.Instance.DriveFormats)
                {
                    if (opt.Text == "FAT32")
                    {
                        formatOption.Format = opt;
                    }
                }

                formatOption.QuickFormat = this.cbQuickFormat.Checked;
                formatOption.VolumeLabel = string.Empty;
                return formatOption;
            }
        }

        /// <summary>
        /// The TextChanged handlers are attached here, at load, rather than in the designer; the
        /// two read-only fields are filled from the drive passed to the constructor.
        /// </summary>
        private void IndividualEncryptDialog_Load(object sender, EventArgs e)
        {
            this.edtPassword.TextChanged += new EventHandler(this.Password_TextChanged);
            this.edtConfirm.TextChanged += new EventHandler(this.Password_TextChanged);

            this.edtDriveLetter.Text = _drive.DriveLetter;
            this.edtDevice.Text = _drive.DriveName;

        }

        private void Password_TextChanged(object sender, EventArgs e)
        {
            UpdateControls();
        }


        /// <summary>
        /// Strength is always rated from the main box, even when the change came from the confirm
        /// box. ValidatePassword then runs only for its side effects on the counts and _password;
        /// its result is discarded.
        /// </summary>
        private void UpdateControls()
        {
            // update strength
            this.passwordStrengthIndicator1.PasswordStrength = PasswordVerify.DetermineStrength(this.edtPassword.Text);

            ValidatePassword();


        }

        /// <summary>
        /// Both count checks always run, with no short-circuit, so both character-count boxes
        /// update. Text is compared only if both checks pass. For example, "abc" against "abd"
        /// returns false and leaves _password unchanged.
        /// </summary>
        private bool ValidatePassword()
        {
            bool ret = true;

            if (!GeneralUtilities.ProcessPasswordCount(this.edtPassword, this.edtCharactersEnteredMain))
            {
                ret = false;
            }
            if (!GeneralUtilities.ProcessPasswordCount(this.edtConfirm, this.edtCharactersEnteredConfirm))
            {
                ret = false;
            }


            // values match?
            if (ret)
            {
                ret = this.edtPassword.Text == this.edtConfirm.Text;
                if (ret)
                {
                    _password = this.edtPassword.Text;
                }
            }
            return ret;
        }



        private void btnExplainPasswordStrength_Click(object sender, EventArgs e)
        {
            using (PasswordStrengthExplanationForm explainPasswordStrengthDlg = new PasswordStrengthExplanationForm())
            {
                explainPasswordStrengthDlg.ShowDialog();
            }
        }

        /// <summary>
        /// Pressing Return in a valid password box takes the same path as Encrypt, which validates
        /// again and asks for the erase confirmation.
        /// </summary>
        private void edtPassword_KeyUp(object sender, KeyEventArgs e)
        {
            if (ValidatePassword() && e.KeyCode == Keys.Return)
            {
                btnOK_Click(sender, e);
            }
        }

        private void cbQuickFormat_CheckedChanged(object sender, EventArgs e)
        {
            // show warning
            if (this.cbQuickFormat.Checked && !_doneQuickPrompt)
            {
                _doneQuickPrompt = true;
                MessageBox.Show(this, IndividualEncryptDialog.QUICKFORMAT_WARNING, LABEL_CONFIRMATION, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// This is the handler the designer attaches to the What's This button.
        /// </summary>
        private void btnExplainPasswordStrength_Click_1(object sender, EventArgs e)
        {
            using (PasswordStrengthExplanationForm explainPasswordStrengthDlg = new PasswordStrengthExplanationForm())
            {
                explainPasswordStrengthDlg.ShowDialog();
            }
        }

        /// <summary>
        /// The erase confirmation defaults to No (Button2), so pressing Enter there does not erase
        /// the device.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (ValidatePassword())
            {
                DialogResult dr = MessageBox.Show(this, IndividualEncryptDialog.FORMAT_ERASE_WARNING, LABEL_CONFIRMATION, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                if (dr == DialogResult.No)
                {
                    return;
                }

                // Prevents a second format from starting while the first is running. Encrypt is
                // re-enabled by a Failed stage or by Cancel.
                this.btnOK.Enabled = false;  // disable ok button after kicking off a format

                CryptoOptions options = new CryptoOptions();
                options.Encryption = this.EncryptionAlgorithm;
                options.Hash = this.HashAlgorithm;


                CompleteCredentials credentials = new CompleteCredentials();
                credentials.MainCredential = new PersonalCredential();
                // _password was set by the ValidatePassword call at the top of this method.
                credentials.MainCredential.Password = this._password;




                // Reading FormatOption here captures Quick Format as checked at click time. Stage
                // changes arrive in FormatStatusChange and sector counts in ProgressUpdate.
                Encrypto.Engine.FormatDeviceAsync(_drive, this.FormatOption, options, credentials,
                         new EventHandler<FormatDeviceStageChangeEventArgs>(FormatStatusChange),
                         new FormatStatusUpdate(ProgressUpdate));
            }
            else
            {
                // Reached when either count check fails or the two boxes differ.
                MessageBox.Show(ERROR_PASSPHRASE_MUST_MATCH_ENCRYPT);
            }

        }

        /// <summary>
        /// Only the Completed and Failed stages are acted on; every other stage leaves the dialog as
        /// it is.
        /// </summary>
        void FormatStatusChange(object sender, FormatDeviceStageChangeEventArgs e)
        {
            try
            {
                // On completion the user's Yes/No answer to the mount question becomes the form's
                // DialogResult before Close. A caller therefore sees Yes or No rather than OK.
                if (e.Stage == FormatStage.Completed)
                {
                    // The Maximum can be 0 if ProgressUpdate scaled a small total down. For
                    // example, a totalSectors of 800 gives 800 / 1000 = 0, so 100 is used to show
                    // a full bar.
                    if (this.progressBar1.Maximum == 0)
                    {
                        this.progressBar1.Maximum = 100;
                    }
                    this.progressBar1.Value = this.progressBar1.Maximum;

                    // ask about mounting...
                    DialogResult = MessageBox.Show(IndividualEncryptDialog.CONFIRM_MOUNT_NEW_DRIVE, LABEL_MOUNT_NEW_DRIVE, MessageBoxButtons.YesNo);

                    // cue the dialog to close after this form completes
                    this.Close();
                }
                else if (e.Stage == FormatStage.Failed)
                {
                    // The dialog stays open, with Encrypt enabled again for another try.
                    MessageBox.Show(this, Properties.Resources.DeviceFormatFailed, "Error");
                    this.btnOK.Enabled = true;
                }
            }
            catch (Exception exc)
            {

                // Logs the message and then rethrows with the original stack, so the failure still
                // propagates to the engine's caller.
                Console.WriteLine("Exception:" + exc.Message);
                throw;
            }
        }

        /// <summary>
        /// When called off the UI thread, it queues itself on the UI thread with the same arguments
        /// and returns 1 immediately without waiting. Every path returns 1.
        /// </summary>
        int ProgressUpdate(long sector, long totalSectors)
        {

            if (this.InvokeRequired)
            {
                this.BeginInvoke(new FormatStatusUpdate(ProgressUpdate), sector, totalSectors);
                return 1;
            }

            try
            {
                if (this.progressBar1.Maximum != totalSectors)
                {
                    // Both counts are divided by 1000 so they fit an int Maximum. For example, a
                    // totalSectors of 3,906,250 gives a Maximum of 3906, and sector 1,500,000
                    // gives a Value of 1500.
                    this.progressBar1.Maximum = (int)(totalSectors / 1000);
                }
                int val = (int)(sector / 1000);
                // Clamped because ProgressBar throws if Value exceeds Maximum. For example, sector
                // 3,907,000 gives 3907, which is shown as 3906.
                this.progressBar1.Value = (val < this.progressBar1.Maximum ? val : this.progressBar1.Maximum);
            }
            catch (Exception exc)
            {

                Console.WriteLine("Exception:" + exc.Message);
                throw;
            }

            return 1;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The designer gives this button DialogResult.Cancel, so a modal dialog closes; this
            // handler only re-enables Encrypt.
            this.btnOK.Enabled = true;
        }



        #region Designer
        /// <summary>
        /// Passed to the strength indicator when it is created and disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.CheckBox cbQuickFormat;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox edtDriveLetter;
        private System.Windows.Forms.TextBox edtDevice;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnExplainPasswordStrength;
        private MeltaZo.Encrypto.Configuration.Controls.PasswordStrengthIndicator passwordStrengthIndicator1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox edtPassword;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox edtConfirm;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox edtCharactersEnteredConfirm;
        private System.Windows.Forms.TextBox edtCharactersEnteredMain;
        private System.Windows.Forms.Label label7;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Encrypt has no DialogResult, so the dialog stays open after the click until
        /// FormatStatusChange closes it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.cbQuickFormat = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.edtDriveLetter = new System.Windows.Forms.TextBox();
            this.edtDevice = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnExplainPasswordStrength = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.edtPassword = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.edtConfirm = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.edtCharactersEnteredConfirm = new System.Windows.Forms.TextBox();
            this.edtCharactersEnteredMain = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.passwordStrengthIndicator1 = new MeltaZo.Encrypto.Configuration.Controls.PasswordStrengthIndicator(this.components);
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.None));
            this.progressBar1.Location = new System.Drawing.Point(21, 233);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(454, 23);
            this.progressBar1.TabIndex = 72;
            // 
            // cbQuickFormat
            // 
            this.cbQuickFormat.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.None));
            this.cbQuickFormat.AutoSize = true;
            this.cbQuickFormat.Location = new System.Drawing.Point(24, 181);
            this.cbQuickFormat.Name = "cbQuickFormat";
            this.cbQuickFormat.Size = new System.Drawing.Size(89, 17);
            this.cbQuickFormat.TabIndex = 71;
            this.cbQuickFormat.Text = "Quick Format";
            this.cbQuickFormat.UseVisualStyleBackColor = true;
            this.cbQuickFormat.CheckedChanged += new System.EventHandler(this.cbQuickFormat_CheckedChanged);
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.None));
            this.label2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(21, 273);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(450, 53);
            this.label2.TabIndex = 70;
            this.label2.Text = "Caution: This process will erase any data that may exist on the selected device!";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // edtDriveLetter
            // 
            this.edtDriveLetter.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.None));
            this.edtDriveLetter.CausesValidation = false;
            this.edtDriveLetter.Location = new System.Drawing.Point(141, 38);
            this.edtDriveLetter.Name = "edtDriveLetter";
            this.edtDriveLetter.ReadOnly = true;
            this.edtDriveLetter.Size = new System.Drawing.Size(257, 20);
            this.edtDriveLetter.TabIndex = 69;
            this.edtDriveLetter.TabStop = false;
            // 
            // edtDevice
            // 
            this.edtDevice.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.None));
            this.edtDevice.CausesValidation = false;
            this.edtDevice.Location = new System.Drawing.Point(141, 12);
            this.edtDevice.Name = "edtDevice";
            this.edtDevice.ReadOnly = true;
            this.edtDevice.Size = new System.Drawing.Size(257, 20);
            this.edtDevice.TabIndex = 67;
            this.edtDevice.TabStop = false;
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.None));
            this.label3.Location = new System.Drawing.Point(21, 39);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(136, 18);
            this.label3.TabIndex = 68;
            this.label3.Text = "Selected Drive Letter:";
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.None));
            this.label1.Location = new System.Drawing.Point(21, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(136, 18);
            this.label1.TabIndex = 66;
            this.label1.Text = "Selected Device:";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.None));
            this.btnOK.Location = new System.Drawing.Point(326, 339);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 64;
            this.btnOK.Text = "&Encrypt";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.None));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(410, 339);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 65;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnExplainPasswordStrength
            // 
            this.btnExplainPasswordStrength.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.None));
            this.btnExplainPasswordStrength.Location = new System.Drawing.Point(352, 139);
            this.btnExplainPasswordStrength.Name = "btnExplainPasswordStrength";
            this.btnExplainPasswordStrength.Size = new System.Drawing.Size(94, 20);
            this.btnExplainPasswordStrength.TabIndex = 63;
            this.btnExplainPasswordStrength.Text = "&What\'s This?";
            this.btnExplainPasswordStrength.UseVisualStyleBackColor = true;
            this.btnExplainPasswordStrength.Click += new System.EventHandler(this.btnExplainPasswordStrength_Click_1);
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.None));
            this.label4.AutoSize = true;
            this.label4.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label4.Location = new System.Drawing.Point(25, 83);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(65, 13);
            this.label4.TabIndex = 54;
            this.label4.Text = "Pass phrase:";
            // 
            // edtPassword
            // 
            this.edtPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.None));
            this.edtPassword.Location = new System.Drawing.Point(96, 80);
            this.edtPassword.Name = "edtPassword";
            this.edtPassword.PasswordChar = '*';
            this.edtPassword.Size = new System.Drawing.Size(237, 20);
            this.edtPassword.TabIndex = 55;
            // 
            // label6
            // 
            this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.None));
            this.label6.AutoSize = true;
            this.label6.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label6.Location = new System.Drawing.Point(25, 143);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(50, 13);
            this.label6.TabIndex = 61;
            this.label6.Text = "Strength:";
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.None));
            this.label5.AutoSize = true;
            this.label5.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label5.Location = new System.Drawing.Point(25, 109);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(45, 13);
            this.label5.TabIndex = 58;
            this.label5.Text = "&Confirm:";
            // 
            // edtConfirm
            // 
            this.edtConfirm.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.None));
            this.edtConfirm.Location = new System.Drawing.Point(96, 106);
            this.edtConfirm.Name = "edtConfirm";
            this.edtConfirm.PasswordChar = '*';
            this.edtConfirm.Size = new System.Drawing.Size(237, 20);
            this.edtConfirm.TabIndex = 59;
            // 
            // label8
            // 
            this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.None));
            this.label8.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label8.Location = new System.Drawing.Point(407, 80);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(75, 46);
            this.label8.TabIndex = 57;
            this.label8.Text = "Characters Entered";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // edtCharactersEnteredConfirm
            // 
            this.edtCharactersEnteredConfirm.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.None));
            this.edtCharactersEnteredConfirm.Location = new System.Drawing.Point(353, 106);
            this.edtCharactersEnteredConfirm.Name = "edtCharactersEnteredConfirm";
            this.edtCharactersEnteredConfirm.ReadOnly = true;
            this.edtCharactersEnteredConfirm.Size = new System.Drawing.Size(48, 20);
            this.edtCharactersEnteredConfirm.TabIndex = 60;
            this.edtCharactersEnteredConfirm.TabStop = false;
            // 
            // edtCharactersEnteredMain
            // 
            this.edtCharactersEnteredMain.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.None));
            this.edtCharactersEnteredMain.Location = new System.Drawing.Point(353, 80);
            this.edtCharactersEnteredMain.Name = "edtCharactersEnteredMain";
            this.edtCharactersEnteredMain.ReadOnly = true;
            this.edtCharactersEnteredMain.Size = new System.Drawing.Size(48, 20);
            this.edtCharactersEnteredMain.TabIndex = 56;
            this.edtCharactersEnteredMain.TabStop = false;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(21, 219);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(48, 13);
            this.label7.TabIndex = 73;
            this.label7.Text = "Progress";
            // 
            // passwordStrengthIndicator1
            // 
            this.passwordStrengthIndicator1.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.None));
            this.passwordStrengthIndicator1.Location = new System.Drawing.Point(96, 138);
            this.passwordStrengthIndicator1.Name = "passwordStrengthIndicator1";
            this.passwordStrengthIndicator1.PasswordStrength = MeltaZo.Encrypto.Configuration.Utilities.PasswordStrength.Unrated;
            this.passwordStrengthIndicator1.Size = new System.Drawing.Size(237, 23);
            this.passwordStrengthIndicator1.TabIndex = 62;
            this.passwordStrengthIndicator1.Text = "passwordStrengthIndicator1";
            // 
            // IndividualEncryptDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(506, 374);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.cbQuickFormat);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.edtDriveLetter);
            this.Controls.Add(this.edtDevice);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnExplainPasswordStrength);
            this.Controls.Add(this.passwordStrengthIndicator1);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.edtPassword);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.edtConfirm);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.edtCharactersEnteredConfirm);
            this.Controls.Add(this.edtCharactersEnteredMain);
            this.Name = "IndividualEncryptDialog";
            this.Text = "Encrypt Device";
            this.Load += new System.EventHandler(this.IndividualEncryptDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion



    }
}
