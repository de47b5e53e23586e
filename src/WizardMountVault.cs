using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using MeltaZo.Encrypto.Configuration.Properties;
using MeltaZo.Encrypto.Configuration.Utilities;
using MeltaZo.Encrypto.Configuration.WizardPages;
using MeltaZo.Encrypto.ModelData;

namespace MeltaZo.Encrypto.Configuration
{
	/// <summary>
	/// First page of the mount flow: picks a vault file from the history (files that exist and
	/// are not mounted) or by browsing; on Next the choice becomes WizardData.VaultFile.
	/// </summary>
	public class WizardMountVault : SkinWizardPageBase
	{
		#region Members
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblInstructions;
		private System.Windows.Forms.Button btnSelectVault;
		private System.Windows.Forms.ListView lvMountedVaultHistory;
		private System.Windows.Forms.Label lblVaultAlreadyMounted;
		private System.Windows.Forms.ToolTip toolTip1;
		private List<AvailableDrive> _mountedDrives;
		private bool _showVaultFolderColumn;
		#endregion

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				WizardData.Instance.VaultHistory.VaultListChanged -= this.VaultListChanged;
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lblInstructions = new System.Windows.Forms.Label();
			this.btnSelectVault = new System.Windows.Forms.Button();
			this.lvMountedVaultHistory = new System.Windows.Forms.ListView();
			this.lblVaultAlreadyMounted = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip( this.components );
			this.SuspendLayout();
			// 
			// lblInstructions
			// 
			this.lblInstructions.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
						| System.Windows.Forms.AnchorStyles.Right ) ) );
			this.lblInstructions.Location = new System.Drawing.Point( 13, 0 );
			this.lblInstructions.Name = "lblInstructions";
			this.lblInstructions.Size = new System.Drawing.Size( 450, 30 );
			this.lblInstructions.TabIndex = 0;
			this.lblInstructions.Text = "Select the vault you want to unlock (mount).";
			// 
			// btnSelectVault
			// 
			this.btnSelectVault.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.btnSelectVault.Location = new System.Drawing.Point( 469, 4 );
			this.btnSelectVault.Name = "btnSelectVault";
			this.btnSelectVault.Size = new System.Drawing.Size( 75, 26 );
			this.btnSelectVault.TabIndex = 2;
			this.btnSelectVault.Text = "Browse";
			this.toolTip1.SetToolTip( this.btnSelectVault, "Browse for a vault file that is not in the list of vaults" );
			this.btnSelectVault.UseVisualStyleBackColor = true;
			this.btnSelectVault.Click += new System.EventHandler( this.btnSelectVault_Click );
			// 
			// lvMountedVaultHistory
			// 
			this.lvMountedVaultHistory.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
						| System.Windows.Forms.AnchorStyles.Right ) ) );
			this.lvMountedVaultHistory.FullRowSelect = true;
			this.lvMountedVaultHistory.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvMountedVaultHistory.HideSelection = false;
			this.lvMountedVaultHistory.Location = new System.Drawing.Point( 15, 36 );
			this.lvMountedVaultHistory.MultiSelect = false;
			this.lvMountedVaultHistory.Name = "lvMountedVaultHistory";
			this.lvMountedVaultHistory.ShowItemToolTips = true;
			this.lvMountedVaultHistory.Size = new System.Drawing.Size( 529, 170 );
			this.lvMountedVaultHistory.TabIndex = 1;
			this.toolTip1.SetToolTip( this.lvMountedVaultHistory, "Select the vault file to unlock (mount)" );
			this.lvMountedVaultHistory.UseCompatibleStateImageBehavior = false;
			this.lvMountedVaultHistory.View = System.Windows.Forms.View.Details;
			this.lvMountedVaultHistory.SelectedIndexChanged += new System.EventHandler( this.lvMountedVaultHistory_SelectedIndexChanged );
			// 
			// lblVaultAlreadyMounted
			// 
			this.lblVaultAlreadyMounted.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
						| System.Windows.Forms.AnchorStyles.Right ) ) );
			this.lblVaultAlreadyMounted.ForeColor = System.Drawing.Color.Red;
			this.lblVaultAlreadyMounted.Location = new System.Drawing.Point( 11, 212 );
			this.lblVaultAlreadyMounted.Name = "lblVaultAlreadyMounted";
			this.lblVaultAlreadyMounted.Size = new System.Drawing.Size( 533, 50 );
			this.lblVaultAlreadyMounted.TabIndex = 3;
			this.lblVaultAlreadyMounted.Text = "This vault file is already unlocked (mounted).";
			this.lblVaultAlreadyMounted.Visible = false;
			// 
			// WizardMountVault
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 96F, 96F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Font = new System.Drawing.Font( "Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (System.Byte) ( 0 ) ) );
			this.Controls.AddRange( new System.Windows.Forms.Control[] { this.lblVaultAlreadyMounted, this.lvMountedVaultHistory, this.lblInstructions, this.btnSelectVault } );
			this.Name = "WizardMountVault";
			this.Size = new System.Drawing.Size( 549, 267 );
			this.ResumeLayout( false );
		}
		#endregion

		public WizardMountVault()
		{
			this.InitializeComponent();
			Description = Title = Resources.TitleVaultUnlock;
			lblVaultAlreadyMounted.Text = Resources.ErrorVaultFileAlreadyMounted;
		} //WizardMountVault

		#region Overrides

		public override void OnNavigatedTo( bool next )
		{
			Description = GeneralUtilities.CurrentDescription;
			SetWizardButtonText( null, null, null );
			// As on the other vault pages that start a flow: there is no page of this flow before it.
			this.ParentHost.EnableBackButton( false );
			this.ParentHost.EnableCancelButton( true );
			InitializeColumns();
			if( next )
				lblVaultAlreadyMounted.Visible = false;
			RefreshMountedVaultHistory( null );

			// Subscribed only while the page is shown; removed in OnNavigateAway.
			WizardData.Instance.VaultHistory.VaultListChanged += this.VaultListChanged;
			base.OnNavigatedTo( next );
		} //OnNavigatedTo

		protected override void OnVisibleChanged( EventArgs e )
		{
			base.OnVisibleChanged( e );
			SizeColumns();
		} //OnVisibleChanged

		public override void OnNavigateAway( bool next )
		{
			WizardData.Instance.VaultHistory.VaultListChanged -= this.VaultListChanged;

			string path = SelectedVaultPath;
			if( next && path != null )
			{
				// The size is the file's length in bytes, as the create page hands it on; a file gone
				// meanwhile is left for the mount to report as unavailable.
				FileInfo fi = new FileInfo( path );
				WizardData.Instance.VaultFile = new CryptoVault( path, fi.Exists ? fi.Length : 0,
				                                                 GeneralUtilities.DetermineTargetVaultDriveFormat( path ), null );
				WizardData.Instance.CredentialStage = CredentialStage.MainPassword;
			} //if
			base.OnNavigateAway( next );
		} //OnNavigateAway

		/// <summary>
		/// Mounts or dismounts elsewhere change what the list may offer.
		/// </summary>
		public override void ResetState()
		{
			if( Visible )
				RefreshMountedVaultHistory( null );
		} //ResetState

		#endregion

		#region Event Handlers

		private void VaultListChanged( object sender, EventArgs e )
		{
			// The history may change on a file watcher's thread.
			if( this.InvokeRequired )
			{
				Invoke( new EventHandler( this.VaultListChanged ), sender, e );
				return;
			}
			ResetState();
		} //VaultListChanged

		private void btnSelectVault_Click( object sender, EventArgs e )
		{
			string fullPath = GeneralUtilities.SelectVault();
			if( fullPath != null )
				BrowseVault( fullPath );
		} //btnSelectVault_Click

		private void lvMountedVaultHistory_SelectedIndexChanged( object sender, EventArgs e )
		{
			if( lvMountedVaultHistory.SelectedItems.Count == 1 )
				lblVaultAlreadyMounted.Visible = false;
			this.ParentHost.EnableNextButton( lvMountedVaultHistory.SelectedItems.Count == 1 );
		} //lvMountedVaultHistory_SelectedIndexChanged

		#endregion

		#region Helper Functions

		/// <summary>
		/// Takes the vault file chosen by Browse: a mounted one is refused with a message on the
		/// page; any other is registered in the history when it is not there yet, and selected.
		/// </summary>
		internal bool BrowseVault( string fullPath )
		{
			_mountedDrives = Encrypto.Engine.GetMountedDrives();
			if( IsPathAlreadyMounted( fullPath ) )
			{
				lvMountedVaultHistory.SelectedItems.Clear();
				lblVaultAlreadyMounted.Visible = true;
				return ( false );
			} //if

			if( WizardData.Instance.VaultHistory.FindVault( fullPath ) == null )
				WizardData.Instance.VaultHistory.RegisterVault( fullPath, (ulong) new FileInfo( fullPath ).Length, "" );
			RefreshMountedVaultHistory( fullPath );
			return ( true );
		} //BrowseVault

		private string SelectedVaultPath
		{
			get
			{
				if( lvMountedVaultHistory.SelectedItems.Count != 1 )
					return ( null );
				return ( (VaultHistory) lvMountedVaultHistory.SelectedItems[0].Tag ).Path;
			}
		} //SelectedVaultPath

		private bool IsPathAlreadyMounted( string path )
		{
			// Mounted drives name their source as a native path with the "\??\" prefix.
			string mountName = "\\??\\" + path;
			return ( _mountedDrives.Exists( ad => mountName.Equals( ad.DriveName, StringComparison.CurrentCultureIgnoreCase ) ) );
		} //IsPathAlreadyMounted

		/// <summary>
		/// Lists the history's vaults whose files exist and are not mounted, and selects the one
		/// at selectPath, else the one selected before, else the first.
		/// </summary>
		private void RefreshMountedVaultHistory( string selectPath )
		{
			_mountedDrives = Encrypto.Engine.GetMountedDrives();
			if( selectPath == null )
				selectPath = SelectedVaultPath;

			lvMountedVaultHistory.BeginUpdate();
			lvMountedVaultHistory.Items.Clear();
			foreach( VaultHistory vaultInfo in WizardData.Instance.VaultHistory.Values )
			{
				if( !File.Exists( vaultInfo.Path ) || IsPathAlreadyMounted( vaultInfo.Path ) )
					continue;

				ListViewItem lvi = lvMountedVaultHistory.Items.Add( Path.GetFileNameWithoutExtension( vaultInfo.Path ) );
				lvi.SubItems.Add( GeneralUtilities.GetSizeString( vaultInfo.Size ) );
				lvi.SubItems.Add( vaultInfo.LastAccessDate );
				lvi.SubItems.Add( vaultInfo.DriveLetter );
				if( _showVaultFolderColumn )
					lvi.SubItems.Add( Path.GetDirectoryName( vaultInfo.Path ) );
				lvi.ToolTipText = vaultInfo.Path;
				lvi.Tag = vaultInfo;
				lvi.Selected = string.Equals( vaultInfo.Path, selectPath, StringComparison.OrdinalIgnoreCase );
			} //foreach

			lvMountedVaultHistory.EndUpdate();
			SizeColumns();

			if( lvMountedVaultHistory.SelectedItems.Count == 0 && lvMountedVaultHistory.Items.Count > 0 )
				lvMountedVaultHistory.Items[0].Selected = true;
			if( lvMountedVaultHistory.SelectedItems.Count == 1 )
				lvMountedVaultHistory.SelectedItems[0].EnsureVisible();
			this.ParentHost.EnableNextButton( lvMountedVaultHistory.SelectedItems.Count == 1 );
		} //RefreshMountedVaultHistory

		/// <summary>
		/// A width of -2 sizes each column to the larger of its header and its contents. Done only
		/// while the list shows: Mono loses the header of a hidden list whose columns are sized.
		/// </summary>
		private void SizeColumns()
		{
			if( Visible )
				foreach( ColumnHeader column in lvMountedVaultHistory.Columns )
					column.Width = -2;
		} //SizeColumns

		private void InitializeColumns()
		{
			// Added once; the optional location column follows the licence read on the first visit.
			if( lvMountedVaultHistory.Columns.Count > 0 )
				return;
			_showVaultFolderColumn = Capabilities.Instance.License.ShowVaultFolderColumn;
			lvMountedVaultHistory.Columns.Add( Resources.LabelVault + ( _showVaultFolderColumn ? " File" : " Path" ) );
			lvMountedVaultHistory.Columns.Add( "Size" );
			lvMountedVaultHistory.Columns.Add( "Last Access Date" ).TextAlign = HorizontalAlignment.Center;
			lvMountedVaultHistory.Columns.Add( "Last " + Resources.WordMounted + " Drive" ).TextAlign = HorizontalAlignment.Center;
			if( _showVaultFolderColumn )
				lvMountedVaultHistory.Columns.Add( Resources.LabelVault + " Location" );
		} //InitializeColumns

		#endregion
	}
}
