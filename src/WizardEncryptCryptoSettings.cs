/*
 * Lets the user pick the encryption algorithm, hash algorithm and file system of a new device or
 * vault volume. The constructor fills the three lists once, with every value of the two algorithm
 * enums and with the file systems Capabilities offers. Each arrival selects what WizardData holds,
 * and leaving forward writes the selections back.
 */
using System;
using MeltaZo.Encrypto.Configuration.Properties;
using MeltaZo.Encrypto.Configuration.WizardPages;
using MeltaZo.Encrypto.ModelData;

namespace MeltaZo.Encrypto.Configuration
{
    /// <summary>
    /// Device encrypt page: the encryption and hash algorithms and the file system of the new
    /// volume. The choices go into WizardData's crypto and format options on Next.
    /// </summary>
    public class WizardEncryptCryptoSettings : SkinWizardPageBase
    {
        private System.Windows.Forms.Label lblEncryption;
        private System.Windows.Forms.ComboBox cmbEncryption;
        private System.Windows.Forms.Label lblHash;
        private System.Windows.Forms.ComboBox cmbHash;
        private System.Windows.Forms.Label lblFileSystem;
        private System.Windows.Forms.ComboBox cmbFileSystem;

        public WizardEncryptCryptoSettings()
        {
            InitializeComponent();

            // The lists hold the boxed enum values themselves, so later assigning a WizardData
            // value to SelectedItem finds the matching entry.
            foreach (EncryptionAlg alg in Enum.GetValues(typeof(EncryptionAlg)))
                cmbEncryption.Items.Add(alg);
            foreach (HashAlg alg in Enum.GetValues(typeof(HashAlg)))
                cmbHash.Items.Add(alg);
            foreach (CoreOption<DriveFormat> format in Capabilities.Instance.DriveFormats)
                cmbFileSystem.Items.Add(format);
        }

        private void InitializeComponent()
        {
            this.lblEncryption = new System.Windows.Forms.Label();
            this.cmbEncryption = new System.Windows.Forms.ComboBox();
            this.lblHash = new System.Windows.Forms.Label();
            this.cmbHash = new System.Windows.Forms.ComboBox();
            this.lblFileSystem = new System.Windows.Forms.Label();
            this.cmbFileSystem = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // lblEncryption
            // 
            this.lblEncryption.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEncryption.Location = new System.Drawing.Point(11, 30);
            this.lblEncryption.Name = "lblEncryption";
            this.lblEncryption.Size = new System.Drawing.Size(240, 26);
            this.lblEncryption.TabIndex = 0;
            this.lblEncryption.Text = "&Encryption algorithm:";
            // 
            // cmbEncryption
            // 
            this.cmbEncryption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbEncryption.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbEncryption.Location = new System.Drawing.Point(257, 27);
            this.cmbEncryption.Name = "cmbEncryption";
            this.cmbEncryption.Size = new System.Drawing.Size(200, 28);
            this.cmbEncryption.TabIndex = 1;
            // 
            // lblHash
            // 
            this.lblHash.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHash.Location = new System.Drawing.Point(11, 75);
            this.lblHash.Name = "lblHash";
            this.lblHash.Size = new System.Drawing.Size(240, 26);
            this.lblHash.TabIndex = 2;
            this.lblHash.Text = "&Hash algorithm:";
            // 
            // cmbHash
            // 
            this.cmbHash.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbHash.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbHash.Location = new System.Drawing.Point(257, 72);
            this.cmbHash.Name = "cmbHash";
            this.cmbHash.Size = new System.Drawing.Size(200, 28);
            this.cmbHash.TabIndex = 3;
            // 
            // lblFileSystem
            // 
            this.lblFileSystem.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFileSystem.Location = new System.Drawing.Point(11, 120);
            this.lblFileSystem.Name = "lblFileSystem";
            this.lblFileSystem.Size = new System.Drawing.Size(240, 26);
            this.lblFileSystem.TabIndex = 4;
            // 
            // cmbFileSystem
            // 
            this.cmbFileSystem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFileSystem.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbFileSystem.Location = new System.Drawing.Point(257, 117);
            this.cmbFileSystem.Name = "cmbFileSystem";
            this.cmbFileSystem.Size = new System.Drawing.Size(200, 28);
            this.cmbFileSystem.TabIndex = 5;
            // 
            // WizardEncryptCryptoSettings
            // 
            this.Controls.Add(this.lblEncryption);
            this.Controls.Add(this.cmbEncryption);
            this.Controls.Add(this.lblHash);
            this.Controls.Add(this.cmbHash);
            this.Controls.Add(this.lblFileSystem);
            this.Controls.Add(this.cmbFileSystem);
            this.Name = "WizardEncryptCryptoSettings";
            this.Size = new System.Drawing.Size(549, 267);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Each box shows the value WizardData holds now; a file system not chosen yet shows the
        /// first one the capabilities offer.
        /// </summary>
        public override void OnNavigatedTo(bool next)
        {
            base.OnNavigatedTo(next);
            bool device = WizardData.Instance.FlowType == FlowType.Device;
            Title = Description = device ? Resources.TitleDeviceEncrypt : Resources.TitleVaultEncrypt;
            lblFileSystem.Text = device ? Resources.LabelFileSystemOnDevice : Resources.LabelFileSystemOnVault;

            cmbEncryption.SelectedItem = WizardData.Instance.CryptoOptions.Encryption;
            cmbHash.SelectedItem = WizardData.Instance.CryptoOptions.Hash;
            CoreOption<DriveFormat> format = WizardData.Instance.FormatOptions.Format;
            // Index 0 is the fallback: it stays selected when no format is chosen yet or when no
            // offered format has the chosen value.
            cmbFileSystem.SelectedIndex = 0;
            foreach (CoreOption<DriveFormat> item in cmbFileSystem.Items)
            {
                // Compared by Value rather than by reference, since the stored option need not be
                // the same object as a list entry; the loop does not stop, so the last matching
                // entry wins.
                if (format != null && item.Value == format.Value)
                    cmbFileSystem.SelectedItem = item;
            }
            SetDelayedFocusItem(cmbEncryption);
        }

        public override void OnNavigateAway(bool next)
        {
            if (next)
            {
                // Written only on Next. The combos are drop-down lists, so their selection can
                // only come from the entries the constructor added.
                WizardData.Instance.CryptoOptions.Encryption = (EncryptionAlg)cmbEncryption.SelectedItem;
                WizardData.Instance.CryptoOptions.Hash = (HashAlg)cmbHash.SelectedItem;
                WizardData.Instance.FormatOptions.Format = (CoreOption<DriveFormat>)cmbFileSystem.SelectedItem;
            }
            base.OnNavigateAway(next);
        }
    }
}
