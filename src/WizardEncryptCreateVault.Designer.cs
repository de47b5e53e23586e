using System.ComponentModel;
using System.Windows.Forms;

namespace MeltaZo.Encrypto.Configuration
{
    public partial class WizardEncryptCreateVault
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblSelectVaultLocation;
        private Gfcs.Controls.FilePathTextBox tbVaultFileFolder;
        private System.Windows.Forms.Button btnSelectVault;
        private SaveFileDialog dlgPickVault;
        private System.Windows.Forms.Label lblVaultSize;
        private System.Windows.Forms.NumericUpDown nudVaultSize;
        private System.Windows.Forms.Label lblAvailableSpace;
        private System.Windows.Forms.TextBox tbAvailableSpace;
        private System.Windows.Forms.Label lblFreeSpace;
        private System.Windows.Forms.TextBox tbRemainingSpace;
        private System.Windows.Forms.Label lblMB1;
        private System.Windows.Forms.Label lblErrorVaultSize;
        private Label lblVaultFileName;
        private TextBox tbVaultFileName;
        private ToolTip toolTip1;
        private Label lblVaultSizeWarning;
        private CheckBox chkQuickFormat;
        private Label lblSelectFileSystem;
        private ComboBox cmbFileSystem;
        private Label lblWarnVaultFileExists;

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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblSelectVaultLocation = new System.Windows.Forms.Label();
            this.tbVaultFileFolder = new Gfcs.Controls.FilePathTextBox();
            this.btnSelectVault = new System.Windows.Forms.Button();
            this.dlgPickVault = new SaveFileDialog();
            this.lblVaultSize = new System.Windows.Forms.Label();
            this.nudVaultSize = new System.Windows.Forms.NumericUpDown();
            this.lblAvailableSpace = new System.Windows.Forms.Label();
            this.tbAvailableSpace = new System.Windows.Forms.TextBox();
            this.lblFreeSpace = new System.Windows.Forms.Label();
            this.tbRemainingSpace = new System.Windows.Forms.TextBox();
            this.lblMB1 = new System.Windows.Forms.Label();
            this.lblErrorVaultSize = new System.Windows.Forms.Label();
            this.lblVaultFileName = new System.Windows.Forms.Label();
            this.tbVaultFileName = new System.Windows.Forms.TextBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.lblVaultSizeWarning = new System.Windows.Forms.Label();
            this.chkQuickFormat = new System.Windows.Forms.CheckBox();
            this.lblSelectFileSystem = new System.Windows.Forms.Label();
            this.cmbFileSystem = new System.Windows.Forms.ComboBox();
            this.lblWarnVaultFileExists = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.nudVaultSize)).BeginInit();
            this.SuspendLayout();
            // 
            // lblSelectVaultLocation
            // 
            this.lblSelectVaultLocation.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblSelectVaultLocation.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSelectVaultLocation.Location = new System.Drawing.Point(13, 17);
            this.lblSelectVaultLocation.Name = "lblSelectVaultLocation";
            this.lblSelectVaultLocation.Size = new System.Drawing.Size(138, 26);
            this.lblSelectVaultLocation.TabIndex = 13;
            this.lblSelectVaultLocation.Text = "Vault &Location:";
            this.toolTip1.SetToolTip(this.lblSelectVaultLocation, "Location on the drive where the vault will exist");
            // 
            // tbVaultFileFolder
            // 
            this.tbVaultFileFolder.AbbreviationMode = Gfcs.Controls.FilePathTextBoxAbbreviationMode.MiddleAbbreviation;
            this.tbVaultFileFolder.Anchor = ((AnchorStyles) ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.tbVaultFileFolder.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbVaultFileFolder.Location = new System.Drawing.Point(157, 14);
            this.tbVaultFileFolder.Name = "tbVaultFileFolder";
            this.tbVaultFileFolder.ReadOnly = true;
            this.tbVaultFileFolder.Size = new System.Drawing.Size(325, 26);
            this.tbVaultFileFolder.TabIndex = 1;
            this.toolTip1.SetToolTip(this.tbVaultFileFolder, "Location on the drive where the vault will exist");
            // 
            // btnSelectVault
            // 
            this.btnSelectVault.Anchor = ((AnchorStyles) (AnchorStyles.Top | AnchorStyles.Right));
            this.btnSelectVault.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnSelectVault.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSelectVault.Location = new System.Drawing.Point(488, 14);
            this.btnSelectVault.Name = "btnSelectVault";
            this.btnSelectVault.Size = new System.Drawing.Size(67, 29);
            this.btnSelectVault.TabIndex = 2;
            this.btnSelectVault.Text = "&Select";
            this.toolTip1.SetToolTip(this.btnSelectVault, "Select the location where the vault will exist");
            this.btnSelectVault.UseVisualStyleBackColor = true;
            this.btnSelectVault.Click += new System.EventHandler(this.btnSelectVault_Click);
            // 
            // lblVaultSize
            // 
            this.lblVaultSize.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblVaultSize.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblVaultSize.Location = new System.Drawing.Point(13, 121);
            this.lblVaultSize.Name = "lblVaultSize";
            this.lblVaultSize.Size = new System.Drawing.Size(138, 26);
            this.lblVaultSize.TabIndex = 17;
            this.lblVaultSize.Text = "Vault &Size:";
            this.lblVaultSize.Visible = false;
            // 
            // nudVaultSize
            // 
            this.nudVaultSize.Anchor = ((AnchorStyles) ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.nudVaultSize.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nudVaultSize.Location = new System.Drawing.Point(157, 119);
            this.nudVaultSize.Maximum = new decimal(new int[] {
            4096,
            0,
            0,
            0});
            this.nudVaultSize.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudVaultSize.Name = "nudVaultSize";
            this.nudVaultSize.Size = new System.Drawing.Size(110, 26);
            this.nudVaultSize.TabIndex = 4;
            this.nudVaultSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.nudVaultSize, "Size (in MB) of vault being created");
            this.nudVaultSize.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudVaultSize.Visible = false;
            this.nudVaultSize.ValueChanged += new System.EventHandler(this.nudVaultSize_ValueChanged);
            this.nudVaultSize.KeyUp += new System.Windows.Forms.KeyEventHandler(this.nudVaultSize_KeyUp);
            // 
            // lblAvailableSpace
            // 
            this.lblAvailableSpace.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblAvailableSpace.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAvailableSpace.Location = new System.Drawing.Point(13, 87);
            this.lblAvailableSpace.Name = "lblAvailableSpace";
            this.lblAvailableSpace.Size = new System.Drawing.Size(138, 26);
            this.lblAvailableSpace.TabIndex = 21;
            this.lblAvailableSpace.Text = "&Available Space:";
            this.lblAvailableSpace.Visible = false;
            // 
            // tbAvailableSpace
            // 
            this.tbAvailableSpace.Anchor = ((AnchorStyles) ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.tbAvailableSpace.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbAvailableSpace.Location = new System.Drawing.Point(157, 84);
            this.tbAvailableSpace.Name = "tbAvailableSpace";
            this.tbAvailableSpace.ReadOnly = true;
            this.tbAvailableSpace.Size = new System.Drawing.Size(94, 26);
            this.tbAvailableSpace.TabIndex = 22;
            this.tbAvailableSpace.Text = "1";
            this.tbAvailableSpace.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.tbAvailableSpace, "Available capacity of the selected drive");
            this.tbAvailableSpace.Visible = false;
            // 
            // lblFreeSpace
            // 
            this.lblFreeSpace.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblFreeSpace.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFreeSpace.Location = new System.Drawing.Point(13, 157);
            this.lblFreeSpace.Name = "lblFreeSpace";
            this.lblFreeSpace.Size = new System.Drawing.Size(138, 26);
            this.lblFreeSpace.TabIndex = 23;
            this.lblFreeSpace.Text = "Space &Remaining:";
            this.lblFreeSpace.Visible = false;
            // 
            // tbRemainingSpace
            // 
            this.tbRemainingSpace.Anchor = ((AnchorStyles) ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.tbRemainingSpace.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbRemainingSpace.Location = new System.Drawing.Point(157, 154);
            this.tbRemainingSpace.Name = "tbRemainingSpace";
            this.tbRemainingSpace.ReadOnly = true;
            this.tbRemainingSpace.Size = new System.Drawing.Size(94, 26);
            this.tbRemainingSpace.TabIndex = 24;
            this.tbRemainingSpace.Text = "1";
            this.tbRemainingSpace.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.tbRemainingSpace, "Estimated space remaining on selected drive after vault creation");
            this.tbRemainingSpace.Visible = false;
            // 
            // lblMB1
            // 
            this.lblMB1.Anchor = ((AnchorStyles) (AnchorStyles.Top | AnchorStyles.Right));
            this.lblMB1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblMB1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMB1.Location = new System.Drawing.Point(273, 121);
            this.lblMB1.Name = "lblMB1";
            this.lblMB1.Size = new System.Drawing.Size(33, 20);
            this.lblMB1.TabIndex = 25;
            this.lblMB1.Text = "MB";
            this.lblMB1.Visible = false;
            // 
            // lblErrorVaultSize
            // 
            this.lblErrorVaultSize.Anchor = ((AnchorStyles) (AnchorStyles.Top | AnchorStyles.Right));
            this.lblErrorVaultSize.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblErrorVaultSize.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblErrorVaultSize.ForeColor = System.Drawing.Color.Red;
            this.lblErrorVaultSize.Location = new System.Drawing.Point(257, 162);
            this.lblErrorVaultSize.Name = "lblErrorVaultSize";
            this.lblErrorVaultSize.Size = new System.Drawing.Size(288, 38);
            this.lblErrorVaultSize.TabIndex = 28;
            this.lblErrorVaultSize.Text = "* Not enough free space on target drive for Vault.";
            this.lblErrorVaultSize.Visible = false;
            // 
            // lblVaultFileName
            // 
            this.lblVaultFileName.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblVaultFileName.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblVaultFileName.Location = new System.Drawing.Point(13, 52);
            this.lblVaultFileName.Name = "lblVaultFileName";
            this.lblVaultFileName.Size = new System.Drawing.Size(138, 26);
            this.lblVaultFileName.TabIndex = 29;
            this.lblVaultFileName.Text = "Vault &Name:";
            this.lblVaultFileName.Visible = false;
            // 
            // tbVaultFileName
            // 
            this.tbVaultFileName.Anchor = ((AnchorStyles) ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.tbVaultFileName.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbVaultFileName.Location = new System.Drawing.Point(157, 49);
            this.tbVaultFileName.MaxLength = 11;
            this.tbVaultFileName.Name = "tbVaultFileName";
            this.tbVaultFileName.Size = new System.Drawing.Size(170, 26);
            this.tbVaultFileName.TabIndex = 3;
            this.toolTip1.SetToolTip(this.tbVaultFileName, "Filename of vault on the drive");
            this.tbVaultFileName.Visible = false;
            this.tbVaultFileName.Leave += new System.EventHandler(this.tbVaultFileName_Leave);
            this.tbVaultFileName.TextChanged += new System.EventHandler(this.tbVaultFileName_TextChanged);
            // 
            // lblVaultSizeWarning
            // 
            this.lblVaultSizeWarning.Anchor = ((AnchorStyles) (AnchorStyles.Top | AnchorStyles.Right));
            this.lblVaultSizeWarning.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblVaultSizeWarning.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblVaultSizeWarning.Location = new System.Drawing.Point(312, 134);
            this.lblVaultSizeWarning.Name = "lblVaultSizeWarning";
            this.lblVaultSizeWarning.Size = new System.Drawing.Size(233, 13);
            this.lblVaultSizeWarning.TabIndex = 25;
            this.lblVaultSizeWarning.Text = "*Maximum Vault Size = 4096MB (4 GB)";
            // 
            // chkQuickFormat
            // 
            this.chkQuickFormat.Anchor = ((AnchorStyles) (AnchorStyles.Bottom | AnchorStyles.Left));
            this.chkQuickFormat.AutoSize = true;
            this.chkQuickFormat.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkQuickFormat.Location = new System.Drawing.Point(175, 231);
            this.chkQuickFormat.Name = "chkQuickFormat";
            this.chkQuickFormat.Size = new System.Drawing.Size(290, 24);
            this.chkQuickFormat.TabIndex = 32;
            this.chkQuickFormat.Text = "Use Dynamic Formatting (NTFS only)";
            this.chkQuickFormat.UseVisualStyleBackColor = true;
            // 
            // lblSelectFileSystem
            // 
            this.lblSelectFileSystem.Anchor = ((AnchorStyles) (AnchorStyles.Bottom | AnchorStyles.Left));
            this.lblSelectFileSystem.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblSelectFileSystem.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSelectFileSystem.Location = new System.Drawing.Point(33, 189);
            this.lblSelectFileSystem.Name = "lblSelectFileSystem";
            this.lblSelectFileSystem.Size = new System.Drawing.Size(95, 20);
            this.lblSelectFileSystem.TabIndex = 30;
            this.lblSelectFileSystem.Text = "File System:";
            // 
            // cmbFileSystem
            // 
            this.cmbFileSystem.Anchor = ((AnchorStyles) ((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right));
            this.cmbFileSystem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFileSystem.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmbFileSystem.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbFileSystem.FormattingEnabled = true;
            this.cmbFileSystem.Location = new System.Drawing.Point(157, 186);
            this.cmbFileSystem.Name = "cmbFileSystem";
            this.cmbFileSystem.Size = new System.Drawing.Size(317, 28);
            this.cmbFileSystem.TabIndex = 31;
            // 
            // lblWarnVaultFileExists
            // 
            this.lblWarnVaultFileExists.Anchor = ((AnchorStyles) (AnchorStyles.Top | AnchorStyles.Right));
            this.lblWarnVaultFileExists.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblWarnVaultFileExists.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWarnVaultFileExists.ForeColor = System.Drawing.Color.Red;
            this.lblWarnVaultFileExists.Location = new System.Drawing.Point(333, 49);
            this.lblWarnVaultFileExists.Name = "lblWarnVaultFileExists";
            this.lblWarnVaultFileExists.Size = new System.Drawing.Size(212, 37);
            this.lblWarnVaultFileExists.TabIndex = 33;
            this.lblWarnVaultFileExists.Text = "* Target vault file already exists";
            this.lblWarnVaultFileExists.Visible = false;
            // 
            // WizardEncryptCreateVault
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.lblWarnVaultFileExists);
            this.Controls.Add(this.chkQuickFormat);
            this.Controls.Add(this.lblSelectFileSystem);
            this.Controls.Add(this.cmbFileSystem);
            this.Controls.Add(this.tbVaultFileName);
            this.Controls.Add(this.lblVaultFileName);
            this.Controls.Add(this.lblErrorVaultSize);
            this.Controls.Add(this.lblVaultSizeWarning);
            this.Controls.Add(this.lblMB1);
            this.Controls.Add(this.tbRemainingSpace);
            this.Controls.Add(this.lblFreeSpace);
            this.Controls.Add(this.tbAvailableSpace);
            this.Controls.Add(this.lblAvailableSpace);
            this.Controls.Add(this.nudVaultSize);
            this.Controls.Add(this.lblVaultSize);
            this.Controls.Add(this.btnSelectVault);
            this.Controls.Add(this.tbVaultFileFolder);
            this.Controls.Add(this.lblSelectVaultLocation);
            this.Name = "WizardEncryptCreateVault";
            this.Size = new System.Drawing.Size(555, 255);
            ((System.ComponentModel.ISupportInitialize)(this.nudVaultSize)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
