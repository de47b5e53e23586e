using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Gfcs.Controls;
using MeltaZo.Encrypto.Configuration.Utilities;
using MeltaZo.Encrypto.ModelData;

namespace MeltaZo.Encrypto.Configuration
{
    /// <summary>
    /// Vault create wizard settings page
    /// </summary>
    public partial class WizardEncryptCreateVault : MeltaZo.Encrypto.Configuration.WizardPages.SkinWizardPageBase
    {
        private string _selectedDriveFormat;
        private string _selectedVaultFileName;
        private bool _dynamicFormatWarned;
        private bool _isModified;
        private List<AvailableDrive> _mountedDrives;

        private int _minimumVaultSize = 1;
        private int _maximumVaultSize = 4096;

        /// <summary>
        /// Creates a new instance of the <see cref="WizardEncryptCreateVault"/> class.
        /// </summary>
        public WizardEncryptCreateVault()
        {
            InitializeComponent();
            _isModified = false;
        }

        /// <summary>
        /// This method is called at the start of the wizard to set the initial state of all the wizard buttons.
        /// It is only called once per instance of the wizard, so if there are multiple "start" pages in the wizard,
        /// only the first one will have this method called.
        /// </summary>
        public override void SetInitialWizardButtonState()
        {
            base.SetInitialWizardButtonState();
            SetWizardButtonText(null, null, null);
            ParentHost.EnableBackButton(false);
            ParentHost.EnableCancelButton(true);
            long availSize = GetAvailableSpace() - GetDesiredVaultSize();
            // Here Next needs strictly positive space left after the vault and a chosen folder.
            bool nextEnabled = !String.IsNullOrEmpty(VaultLocation) && availSize > 0;
            ParentHost.EnableNextButton(nextEnabled);
        }

        /// <summary>
        /// This method is called when the user clicks the Cancel button.
        /// </summary>
        public override void OnCancel()
        {
            base.OnCancel();
            _isModified = false;
            UpdateControls();
            // Cancelling resets the shared wizard data to the licence defaults.
            WizardData.Instance.InitializeFromLicense(Capabilities.Instance);
        }

        /// <summary>
        /// This event is raised when the control is loaded.
        /// </summary>
        /// <param name="e">A EventArgs that contains the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Title = Description = Properties.Resources.TitleVaultEncrypt;

            // Setting this property also fills in the free space and the drive format.
            VaultLocation = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // The name is generated after the folder is known, so it is unique within that folder.
            tbVaultFileName.Text = GeneralUtilities.GenerateUniqueFileName(VaultLocation, WizardData.Instance.DefaultVaultFileName);

            _mountedDrives = Encrypto.Engine.GetMountedDrives();

            // Disable the following controls until actual support for these features are added to TCrypt and TFormat.
            bool showQuickFormat = false;
            bool showFormatOptions = false;

            // Attached in code, since the designer wires no handler for this box.
            chkQuickFormat.CheckedChanged += new EventHandler(chkQuickFormat_CheckedChanged);
            lblSelectFileSystem.Visible = showFormatOptions;
            cmbFileSystem.Visible = showFormatOptions;
            chkQuickFormat.Visible = showQuickFormat;	

            // Set maximum vault size based on the product license.
            if (Capabilities.Instance.License.Edition == ProductEdition.Home)
            {
                // Home is capped at 4096 MB.
                _maximumVaultSize = 4096;
                lblVaultSizeWarning.Visible = true;
            }
            else if (Capabilities.Instance.License.Edition == ProductEdition.Pro)
            {
                // Pro is effectively unbounded. Editions other than Home and Pro keep the field's
                // initial 4096.
                _maximumVaultSize = Int32.MaxValue;
                lblVaultSizeWarning.Visible = false;
            }

            // Maximum must be set before Value. NumericUpDown throws if Value falls outside
            // Minimum..Maximum.
            nudVaultSize.Maximum = _maximumVaultSize;

            // The default is clamped into range first, so assigning it below cannot throw.
            long defaultVaultSizeMB = WizardData.Instance.DefaultVaultSizeMB;
            if (defaultVaultSizeMB < _minimumVaultSize)
            {
                defaultVaultSizeMB = _minimumVaultSize;
            }
            if( defaultVaultSizeMB > _maximumVaultSize )
            {
                defaultVaultSizeMB = _maximumVaultSize;
            }
            nudVaultSize.Value = defaultVaultSizeMB;

            ParentHost.SetButtonEnabledState(WizardHostButton.Back, false);
            UpdateControls();
            UpdateVaultSizeWarningLabel();
            UpdateRemainingSize();
        }

        /// <summary>
        /// Determines if specified path is already mounted.
        /// </summary>
        public bool IsPathAlreadyMounted(string path)
        {
            if (path == null)
                return false;

            // Names in the mounted drive list carry the "\??\" prefix before the file path, so the
            // same prefix is added before comparing. Case is ignored.
            string prefixedPath = @"\??\" + path;
            // _mountedDrives is filled in OnLoad, so this must not run before the page has loaded.
            foreach (AvailableDrive drive in _mountedDrives)
            {
                if (prefixedPath.Equals(drive.DriveName, StringComparison.CurrentCultureIgnoreCase))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Update the controls.
        /// </summary>
        public void UpdateControls()
        {
            // Before OnLoad the folder text is empty, so these controls stay hidden and Next stays
            // disabled.
            bool visible = !String.IsNullOrEmpty(VaultLocation);

            // This has to handle being called before OnLoad.
            tbVaultFileName.Visible = visible;
            lblVaultFileName.Visible = visible;
            visible = !String.IsNullOrEmpty(VaultLocation);
            lblAvailableSpace.Visible = visible;
            tbAvailableSpace.Visible = visible;
            lblVaultSize.Visible = visible;
            nudVaultSize.Visible = visible;
            tbRemainingSpace.Visible = visible;
            lblFreeSpace.Visible = visible;
            lblMB1.Visible = visible;
            lblErrorVaultSize.Visible = false;

            // Next is enabled when the free space exactly equals the vault size; it is disabled
            // only when the space is short.
            bool nextEnabled = visible && !(GetAvailableSpace() - GetDesiredVaultSize() < 0);
            ParentHost.EnableNextButton(nextEnabled);
        }

        /// <summary>
        /// This method is called when the wizard page is navigated to.
        /// </summary>
        /// <param name="next">Specifies whether the page was navigated to using the Next or Back button.</param>
        public override void OnNavigatedTo(bool next)
        {
            base.OnNavigatedTo(next);
            if (next)
            {
                // Moving forward onto this page discards any vault built on an earlier pass.
                // OnNavigateAway builds a fresh one.
                WizardData.Instance.VaultFile = null;
                _isModified = false;
            }

            // The name is regenerated on every visit, so a name typed earlier is replaced by a
            // unique default for the current folder.
            tbVaultFileName.Text = GeneralUtilities.GenerateUniqueFileName(VaultLocation, WizardData.Instance.DefaultVaultFileName);

            UpdateControls();
            SetInitialWizardButtonState(); // Check if the next button should be enabled.
        }

        /// <summary>
        /// This method is called by the wizard host to determine if the navigation away event should proceed.
        /// This may be called before this page is navigated away via a mechanism other than OnNavigateAway.
        /// Validation of this page may also be performed here.
        /// </summary>
        /// <returns>
        /// Returns true if the wizard is allowed to proceed to the next page.
        /// </returns>
        public override bool CanValidate()
        {
            // Returning false keeps the wizard on this page.
            if (!Confirm())
                return false;

            return base.CanValidate();     
        }

        private bool Confirm()
        {
            string vaultFile = VaultFullPath;

            // The overwrite prompt appears only in the create-vault flow. Other flows proceed even
            // if the file exists.
            if (WizardData.Instance.FlowPath == FlowPath.Encrypt)
            {
                if (File.Exists(vaultFile))
                {
                    DialogResult res;
                    // No is the default button, so pressing Enter keeps the existing file.
                    res = MessageBox.Show(this, Properties.Resources.WarningFormatOverwriteVault, "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                    if (res == DialogResult.No)
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// This method is called when the page is navigated away from using the next or back buttons.
        /// </summary>
        /// <param name="next">Specifies whether the navigation is using the Next button or not.</param>
        public override void OnNavigateAway(bool next)
        {
            if (next)
            {
                long vaultSize = GetDesiredVaultSize();
                string vaultFile = VaultFullPath;

                FormatOptions formatOptions = WizardData.Instance.FormatOptions;
                // NtfsThreshold is in megabytes and vaultSize is in bytes, so it is scaled to
                // bytes with long arithmetic. For example, a threshold of 4096 becomes 4294967296
                // bytes, and a vault of that size or larger gets NTFS.
                if (vaultSize >= Capabilities.Instance.License.NtfsThreshold * 1024L * 1024L)
                {
                    formatOptions.Format = new CoreOption<DriveFormat>(DriveFormat.NTFS, String.Empty);
                }
                else
                {
                    formatOptions.Format = new CoreOption<DriveFormat>(DriveFormat.VFAT, String.Empty);
                }

                // Quick format is set only when NTFS was chosen and the box is checked. VFAT
                // always gets a full format.
                formatOptions.QuickFormat = (formatOptions.Format.Value == DriveFormat.NTFS) && chkQuickFormat.Checked;

                // The vault records the format of the drive it is stored on. This is separate from
                // the format chosen for the vault contents above.
                WizardData.Instance.VaultFile = new CryptoVault(vaultFile, vaultSize, _selectedDriveFormat, null);
            }
            base.OnNavigateAway(next);
        }


        /// <summary>
        /// Determines if the specified filename is valid
        /// </summary>
        private bool IsValidFilename(string fileName)
        {
            char[] invalidChars = Path.GetInvalidFileNameChars();
            if (fileName.IndexOfAny(invalidChars) >= 0)
                return false;

            return true;
        }

        /// <summary>
        /// Gets / sets the drive that the vault will be created on.
        /// </summary>
        private string VaultLocation
        {
            get
            {
                return tbVaultFileFolder.Text;
            }

            set
            {
                try
                {
                    // Only the first character is used, taken as the drive letter. If DriveInfo
                    // rejects it, the catch shows the message, and the folder text and free space
                    // keep their previous values.
                    DriveInfo info = new DriveInfo(value.Substring(0, 1));
                    // Set before the folder text, so the format describes the drive last accepted
                    // here.
                    _selectedDriveFormat = info.DriveFormat;

                    tbAvailableSpace.Text = GeneralUtilities.GetSizeString((ulong)info.AvailableFreeSpace);

                    tbVaultFileFolder.Text = value;
                }
                catch (Exception ex)
                {
                    MessageBox.Show( ex.Message );
                }
            }
        }

        /// <summary>
        /// Gets the current value of free space remaining for the selected vault location.
        /// </summary>
        /// <returns></returns>
        private long GetAvailableSpace()
        {
            string target = VaultLocation;
            if (String.IsNullOrEmpty(target))
                return 0;
            
            try
            {
                // Any failure to read the drive counts as zero free space. The space checks then
                // fail and Next stays disabled.
                DriveInfo info = new DriveInfo(target.Substring(0, 1));
                return info.AvailableFreeSpace;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets the current value of the vault being created.
        /// </summary>
        /// <returns></returns>
        private long GetDesiredVaultSize()
        {
            // The spinner holds megabytes. It is cast to long before multiplying so large Pro
            // sizes do not overflow int. For example, 10 MB becomes 10485760 bytes.
            return (long)nudVaultSize.Value * 1024 * 1024;
        }

        /// <summary>
        /// Opens the folder browser dialog box to allow user to select the folder for which to store the vault file.
        /// </summary>
        /// <returns>String containing selected path; null if path not selected.</returns>
        private string SelectVaultFolder()
        {
            string selectedPath = null;
            string drive = null;
            DriveInfo driveInfo = null;

            // Loop until the user has selected a fixed drive to create the vault on.
            // Technically, it is possible to create a vault on any valid volume,
            // but the driver doesn't support it at the moment.
            while (true)
            {
                using (FolderBrowserDialog directoryDialog = new FolderBrowserDialog())
                {
                    directoryDialog.SelectedPath = VaultLocation;
                    directoryDialog.RootFolder = Environment.SpecialFolder.MyComputer;
                    if (directoryDialog.ShowDialog(this) != DialogResult.OK)
                        return null;

                    selectedPath = directoryDialog.SelectedPath;
                }

                // Determine drive letter for the selected folder.
                // If it's not a fixed drive, show an error and prompt for path again.
                try
                {
                    drive = Path.GetPathRoot(selectedPath);
                    driveInfo = new DriveInfo(drive);
                    bool isHomeEdition = false;

                    if (Capabilities.Instance.License.Edition == ProductEdition.Home)
                        isHomeEdition = true;

                    // Fixed and removable drives are always accepted. Network drives are accepted
                    // only for editions other than Home. Every other drive type is rejected.
                    if ((driveInfo.DriveType != DriveType.Fixed) && (driveInfo.DriveType != DriveType.Removable) 
                        && (driveInfo.DriveType != DriveType.Network || isHomeEdition))
                    {
                        string errorString;
                        errorString = isHomeEdition ? String.Format(Properties.Resources.ErrorCannotCreateVaultNoNetworkDrive, drive)
                                                    : String.Format(Properties.Resources.ErrorCannotCreateVaultAllowNetworkDrive, drive);
                        // Show a message box telling user why they cannot create the vault on this drive.
                        MessageBox.Show(this, errorString, "Error");
                        // Reopens the folder dialog. The loop ends only when an acceptable folder
                        // is picked or the dialog is cancelled, which returns null.
                        continue;
                    }
                }
                catch (Exception ex)
                {
                    // drive is still null if GetPathRoot threw, so an empty string is shown in its
                    // place.
                    MessageBox.Show(this, String.Format(Properties.Resources.ErrorCannotCreateVaultOnDrive, (drive != null ? drive : ""), ex.Message), "Error");
                    drive = null;
                    selectedPath = null;
                    continue;
                }

                break;        // Out of the loop.
            }
            return selectedPath;
        }

        /// <summary>
        /// Update the display of remaining free space.
        /// </summary>
        private void UpdateRemainingSize()
        {
            long availSize = GetAvailableSpace();
            long desiredVaultSize = GetDesiredVaultSize();
            // A result of zero or less disables Next, so the vault must leave at least one byte
            // free.
            long remainSize = availSize - Math.Abs(desiredVaultSize);
            if (remainSize <= 0)
            {
                tbRemainingSpace.Text = "---";
                lblErrorVaultSize.Visible = true;
                ParentHost.EnableNextButton(false);
            }
            else
            {
                tbRemainingSpace.Text = GeneralUtilities.GetSizeString((ulong)remainSize);
                lblErrorVaultSize.Visible = false;
                ParentHost.EnableNextButton(true);
            }
        }

        private void btnSelectVault_Click(object sender, EventArgs e)
        {
            try
            {
                string selectedPath = SelectVaultFolder();
                if (selectedPath == null)
                    return;

                VaultLocation = selectedPath;
                tbVaultFileName.Text = GeneralUtilities.GenerateUniqueFileName(VaultLocation, WizardData.Instance.DefaultVaultFileName);
                UpdateRemainingSize();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private string VaultFullPath
        {
            get
            {
                if (string.IsNullOrEmpty(VaultLocation))
                    return null;
                if (string.IsNullOrEmpty(tbVaultFileName.Text))
                    return null;

                string path = Path.Combine(VaultLocation, tbVaultFileName.Text);
                // Combines the folder, name and extension, as in folder\name.ext. It returns null
                // when either the folder or the name is empty, and callers must allow for that.
                return String.Format("{0}.{1}", path, GeneralUtilities.DefaultExtension);
            }
        }

        /// <summary>
        /// Update the label of VaultSizeWarning.
        /// </summary>
        private void UpdateVaultSizeWarningLabel()
        {
            bool vaultSizeWarning = false;
            // The limits are compared in bytes. With a minimum of 3 MB the bound is 3145728 bytes.
            if (GetDesiredVaultSize() < _minimumVaultSize * 1024 * 1024)
            {
                lblVaultSizeWarning.Text = "*Minimum Vault Size = " + GeneralUtilities.GetSizeString((ulong)_minimumVaultSize * 1024 * 1024);
                lblVaultSizeWarning.ForeColor = Color.Red;
                vaultSizeWarning = true;
            }
            else if (GetDesiredVaultSize() > (long)_maximumVaultSize * 1024 * 1024)
            {
                // This text is fixed and does not follow _maximumVaultSize.
                lblVaultSizeWarning.Text = "*Maximum Vault Size = 4096MB (4 GB)";
                lblVaultSizeWarning.ForeColor = Color.Red;
                vaultSizeWarning = true;
            }
            else
            {
                lblVaultSizeWarning.Text = "*Maximum Vault Size = 4096MB (4 GB)";
                lblVaultSizeWarning.ForeColor = Color.Black;
                vaultSizeWarning = false;
            }

            // May run while ParentHost is not yet attached.
            if (ParentHost != null)
            {
                ParentHost.EnableNextButton(!vaultSizeWarning);
            }
        }

        private void nudVaultSize_ValueChanged(object sender, EventArgs e)
        {
            UpdateVaultSizeWarningLabel();
            UpdateRemainingSize();
        }

        private void nudVaultSize_KeyUp(object sender, KeyEventArgs e)
        {
            UpdateVaultSizeWarningLabel();
            UpdateRemainingSize();
        }

        private bool DoesSelectedVaultFileExist()
        {
            string path = VaultFullPath;
            // Treats a missing folder or name as "no file".
            if (string.IsNullOrEmpty(path))
                return false;
            return File.Exists(path);
        }

        private void tbVaultFileName_Leave(object sender, EventArgs e)
        {
             if( string.IsNullOrEmpty( tbVaultFileName.Text ) )
             {
                MessageBox.Show(this, Properties.Resources.ErrorVaultFilenameCannotBeBlank, "Error");
                // Restores the last accepted name. It is empty until one has been accepted.
                tbVaultFileName.Text = _selectedVaultFileName;
                tbVaultFileName.Focus();
                return;
             }
            // The check uses the full path with its extension, matching how mounted drives are
            // named.
            if( IsPathAlreadyMounted(VaultFullPath))
            {
                MessageBox.Show(this, Properties.Resources.ErrorCreateVaultAlreadyMounted, "Error");
                tbVaultFileName.Text = _selectedVaultFileName;
                tbVaultFileName.Focus();
                return;
            }
            if (!IsValidFilename(tbVaultFileName.Text))
            {
                MessageBox.Show(this, Properties.Resources.ErrorBadVaultName, "Error");
                tbVaultFileName.Focus();
                return;
            }
            // Only a name that passed every check is remembered for later restores.
            _selectedVaultFileName = tbVaultFileName.Text;
        }

        public override bool RequireCancelOnClose()
        {
            return _isModified;
        }

        private void tbVaultFileName_TextChanged(object sender, EventArgs e)
        {
            // Without a folder no full path exists, so the warning is left as it was.
            if (!String.IsNullOrEmpty(VaultLocation))
            {
                if (File.Exists(VaultFullPath))
                {
                    lblWarnVaultFileExists.Visible = true;
                }
                else
                {
                    lblWarnVaultFileExists.Visible = false;
                }
            }
        }

        private void cmbFileSystem_SelectedIndexChanged(object sender, EventArgs e)
        {
            CoreOption<DriveFormat> format = (CoreOption<DriveFormat>)cmbFileSystem.SelectedItem;
            if (format.Value == DriveFormat.NTFS)
            {
                // NTFS needs at least 3 MB here, while VFAT allows 1 MB.
                _minimumVaultSize = 3;           
                _maximumVaultSize =4096;
                chkQuickFormat.Enabled = true;
            }
            else if (format.Value == DriveFormat.VFAT)
            {
                _minimumVaultSize = 1;
                _maximumVaultSize = 4096;
                chkQuickFormat.Enabled = false;
            }

            // The limits may have just narrowed, so the current value is pulled back into range
            // before the labels are refreshed.
            if (nudVaultSize.Value < _minimumVaultSize)
                nudVaultSize.Value = _minimumVaultSize;
            if (nudVaultSize.Value > _maximumVaultSize)
                nudVaultSize.Value = _maximumVaultSize;

            UpdateVaultSizeWarningLabel();
            UpdateRemainingSize();
        }

        private void chkQuickFormat_CheckedChanged(object sender, EventArgs e)
        {
            // The notice shows until the flag is set, and setting it means it shows at most once.
            if( chkQuickFormat.Checked && !_dynamicFormatWarned )
            {
                MessageBox.Show(this, Properties.Resources.WarningDynamicFormatVault, "Confirmation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                _dynamicFormatWarned = true;
            }
        }

    }
}
