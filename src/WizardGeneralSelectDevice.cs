using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using MeltaZo.Encrypto.Configuration.Properties;
using MeltaZo.Encrypto.ModelData;
using MeltaZo.Encrypto.Configuration.WizardPages;

namespace MeltaZo.Encrypto.Configuration
{
    /// <summary>
    /// Wizard page that lists the engine's drives of one kind (encryptable, mountable or mounted,
    /// or the data-view drives) by drive letter and device or vault path. The chosen drive becomes
    /// WizardData.CurrentDrive when moving forward; Next stays disabled while nothing is chosen.
    /// </summary>
    public class WizardGeneralSelectDevice : SkinWizardPageBase
    {
        #region Members
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblInstructions;
        private System.Windows.Forms.ListView lvDevices;
        private System.Windows.Forms.ColumnHeader _colDriveLetter;
        private System.Windows.Forms.ColumnHeader _colDevicePath;

        /// <summary>
        /// Mounted vaults are named by the engine with this prefix before their path.
        /// </summary>
        private const string DevicePrefix = "\\??\\";

        private readonly SelectDeviceType _type;
        private readonly bool _excludeMounted;
        private readonly bool _dataView;
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            this.lblInstructions = new System.Windows.Forms.Label();
            this.lvDevices = new System.Windows.Forms.ListView();
            this._colDriveLetter = new System.Windows.Forms.ColumnHeader();
            this._colDevicePath = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // lblInstructions
            // 
            this.lblInstructions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInstructions.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblInstructions.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblInstructions.Location = new System.Drawing.Point(13, 0);
            this.lblInstructions.Name = "lblInstructions";
            this.lblInstructions.Size = new System.Drawing.Size(523, 30);
            this.lblInstructions.TabIndex = 0;
            this.lblInstructions.Text = "Select a device";
            // 
            // _colDriveLetter
            // 
            this._colDriveLetter.Text = "Drive Letter";
            this._colDriveLetter.Width = 110;
            // 
            // _colDevicePath
            // 
            this._colDevicePath.Text = "Path";
            this._colDevicePath.Width = 400;
            // 
            // lvDevices
            // 
            this.lvDevices.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lvDevices.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                        this._colDriveLetter,
                        this._colDevicePath});
            this.lvDevices.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lvDevices.FullRowSelect = true;
            this.lvDevices.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvDevices.HideSelection = false;
            this.lvDevices.Location = new System.Drawing.Point(13, 36);
            this.lvDevices.MultiSelect = false;
            this.lvDevices.Name = "lvDevices";
            this.lvDevices.Size = new System.Drawing.Size(523, 220);
            this.lvDevices.TabIndex = 1;
            this.lvDevices.UseCompatibleStateImageBehavior = false;
            this.lvDevices.View = System.Windows.Forms.View.Details;
            this.lvDevices.SelectedIndexChanged += new System.EventHandler(this.lvDevices_SelectedIndexChanged);
            // 
            // WizardGeneralSelectDevice
            // 
            this.Controls.Add(this.lvDevices);
            this.Controls.Add(this.lblInstructions);
            this.Name = "WizardGeneralSelectDevice";
            this.Size = new System.Drawing.Size(549, 267);
            this.ResumeLayout(false);
        }
        #endregion

        #region Constructors

        /// <param name="type">Which of the engine's lists to show.</param>
        /// <param name="excludeMounted">Leave out drives that are mounted now (changing a pass
        /// phrase).</param>
        /// <param name="dataView">List the data-view drives instead of the type's list.</param>
        public WizardGeneralSelectDevice(SelectDeviceType type, bool excludeMounted, bool dataView)
        {
            InitializeComponent();
            _type = type;
            _excludeMounted = excludeMounted;
            _dataView = dataView;
        }

        #endregion

        #region Overrides

        public override void OnNavigatedTo(bool next)
        {
            SetWizardButtonText(null, null, null);
            UpdateTexts();
            // The list follows the engine: it is read again on every arrival.
            RefreshDrives();
            SetDelayedFocusItem(lvDevices);
            base.OnNavigatedTo(next);
        }

        public override void OnNavigateAway(bool next)
        {
            // The choice is handed to the shared wizard data only when moving forward; the host
            // reads it right after this (dismount, mount or pass phrase change).
            if (next)
            {
                AvailableDrive drive = SelectedDrive;
                if (drive != null)
                    WizardData.Instance.CurrentDrive = drive;
            }
            base.OnNavigateAway(next);
        }

        public override bool CanValidate()
        {
            return SelectedDrive != null;
        }

        /// <summary>
        /// Drives were mounted or dismounted elsewhere: the list is read again from the engine.
        /// </summary>
        public override void ResetState()
        {
            RefreshDrives();
        }

        #endregion

        #region Event Handlers

        private void lvDevices_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateNextButton();
        }

        #endregion

        #region Helper Functions

        private AvailableDrive SelectedDrive
        {
            get
            {
                if (lvDevices.SelectedItems.Count != 1)
                    return null;
                return (AvailableDrive)lvDevices.SelectedItems[0].Tag;
            }
        }

        /// <summary>
        /// Title, instruction and path column by the page's type and the flow (vault or device).
        /// </summary>
        private void UpdateTexts()
        {
            bool vault = WizardData.Instance.FlowType == FlowType.Vault;
            switch (_type)
            {
                case SelectDeviceType.Encryptable:
                    Title = vault ? Resources.TitleVaultEncrypt : Resources.TitleDeviceEncrypt;
                    lblInstructions.Text = Resources.DeviceSelectDevicetoFormat;
                    break;
                case SelectDeviceType.Mountable:
                    if (_excludeMounted)
                    {
                        Title = vault ? Resources.VaultChangePassphrase : Resources.DeviceChangePassphrase;
                        lblInstructions.Text = vault ? Resources.InstructVaultChangePassphrase : Resources.DeviceSelectDeviceToChangePW;
                    }
                    else
                    {
                        Title = vault ? Resources.TitleVaultUnlock : Resources.TitleDeviceMount;
                        lblInstructions.Text = Resources.DeviceSelectDeviceToMount;
                    }
                    break;
                case SelectDeviceType.Mounted:
                    Title = vault ? Resources.TitleVaultLock : Resources.TitleDeviceDismount;
                    lblInstructions.Text = vault ? Resources.VaultSelectVaultToDismount : Resources.DeviceSelectDeviceToDismount;
                    break;
                default:
                    throw new InvalidEnumArgumentException("type", (int)_type, typeof(SelectDeviceType));
            }
            Description = Title;
            _colDevicePath.Text = vault ? Resources.LabelVault + " Path" : Resources.LabelDevice;
        }

        /// <summary>
        /// The engine's list for this page: the data-view drives, or the type's list, less the
        /// mounted drives when asked.
        /// </summary>
        private List<AvailableDrive> GetDrives()
        {
            List<AvailableDrive> drives;
            if (_dataView)
                drives = Encrypto.Engine.GetDataViewDrives();
            else
            {
                switch (_type)
                {
                    case SelectDeviceType.Encryptable:
                        drives = Encrypto.Engine.GetEncryptableDrives();
                        break;
                    case SelectDeviceType.Mountable:
                        drives = Encrypto.Engine.GetMountableDrives();
                        break;
                    case SelectDeviceType.Mounted:
                        drives = Encrypto.Engine.GetMountedDrives();
                        break;
                    default:
                        throw new InvalidEnumArgumentException("type", (int)_type, typeof(SelectDeviceType));
                }
            }

            if (_excludeMounted)
            {
                List<AvailableDrive> mounted = Encrypto.Engine.GetMountedDrives();
                drives.RemoveAll(drive => IsMounted(drive, mounted));
            }
            return drives;
        }

        /// <summary>
        /// A drive is mounted when a mounted drive names the same device or file; the mounted
        /// name may carry the "\??\" prefix and the listed one not, so both are compared without
        /// it, and without case.
        /// </summary>
        private static bool IsMounted(AvailableDrive drive, List<AvailableDrive> mounted)
        {
            string name = PlainName(drive.DriveName);
            foreach (AvailableDrive ad in mounted)
            {
                if (string.Equals(name, PlainName(ad.DriveName), StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The device name without the "\??\" prefix of a mounted vault: its path.
        /// </summary>
        private static string PlainName(string driveName)
        {
            if (driveName == null)
                return string.Empty;
            return driveName.StartsWith(DevicePrefix, StringComparison.Ordinal) ? driveName.Substring(DevicePrefix.Length) : driveName;
        }

        /// <summary>
        /// Rebuilds the list from the engine. A drive chosen before that is still listed stays
        /// chosen; otherwise nothing is chosen and Next is disabled.
        /// </summary>
        private void RefreshDrives()
        {
            AvailableDrive chosen = SelectedDrive;

            lvDevices.BeginUpdate();
            lvDevices.Items.Clear();
            foreach (AvailableDrive drive in GetDrives())
            {
                ListViewItem lvi = new ListViewItem(drive.DriveLetter ?? string.Empty);
                lvi.SubItems.Add(PlainName(drive.DriveName));
                lvi.Tag = drive;
                lvDevices.Items.Add(lvi);
                if (chosen != null && drive.DriveLetter == chosen.DriveLetter && drive.DriveName == chosen.DriveName)
                    lvi.Selected = true;
            }
            // A width of -2 sizes the column to the larger of its header and its contents.
            _colDevicePath.Width = -2;
            lvDevices.EndUpdate();

            UpdateNextButton();
        }

        /// <summary>
        /// Next only with a choice, and only while this page is the one shown.
        /// </summary>
        private void UpdateNextButton()
        {
            if (ParentHost != null && ParentHost.CurrentPage == this)
                ParentHost.EnableNextButton(SelectedDrive != null);
        }

        #endregion
    }
}
