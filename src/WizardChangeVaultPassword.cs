/*
 * A wizard page for changing a vault's pass phrase. The user picks a vault file from the history
 * list or with Browse, then types the current pass phrase and a new one twice, and Next is enabled
 * only when both new entries pass the length check and match. ChooseVaultFile records the chosen
 * file's path, size and drive format, and OnNavigateAway copies those values and the typed phrases
 * into WizardData.Instance when moving forward. RefreshMountedVaultHistory loads the engine's
 * mounted-drive list that IsPathAlreadyMounted searches, and fills the list with vaults that exist
 * and are not mounted. Selection changes reach ChooseVaultFile through a one-millisecond timer.
 * The VaultListChanged subscription is added on arrival and removed on leaving.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using MeltaZo.Encrypto.Configuration.Properties;
using MeltaZo.Encrypto.Configuration.Utilities;
using MeltaZo.Encrypto.ModelData;

namespace MeltaZo.Encrypto.Configuration
{
	public class WizardChangeVaultPassword : MeltaZo.Encrypto.Configuration.WizardPages.SkinWizardPageBase
	{
		#region Members
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblCurrentPW;
		private System.Windows.Forms.TextBox edtCurrentPassword;
		private System.Windows.Forms.TextBox edtNewPassword;
		private System.Windows.Forms.Label lblNewPasswordCount;
		private System.Windows.Forms.Label lblNewPassPhrase;
		private System.Windows.Forms.TextBox edtVerifyPassword;
		private System.Windows.Forms.Label lblVerifyPasswordCount;
		private System.Windows.Forms.Label lblConfirmPassphrase;
		private System.Windows.Forms.Label lblPasswordsDontMatch;
		private System.Windows.Forms.Label lblInstructions;
		private System.Windows.Forms.Button btnSelectVault;
		private System.Windows.Forms.ListView lvMountedVaultHistory;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Timer timerSelectIndexChange;
		private System.Windows.Forms.ColumnHeader _colVaultName;
		private System.Windows.Forms.ColumnHeader _colVaultSize;
		private System.Windows.Forms.ColumnHeader _colLastAccessDate;
		private System.Windows.Forms.ColumnHeader _colLastMountedDrive;
		private System.Windows.Forms.ColumnHeader _colVaultFileLocation;
		/// <summary>
		/// Set only by ChooseVaultFile when the file exists; passing null leaves the previous
		/// values in place.
		/// </summary>
		private string _selectedVaultFile;
		/// <summary>
		/// Whole megabytes, truncated by integer division: 3,670,016 bytes gives 3.
		/// </summary>
		private long _vaultFileSizeMB;
		private string _selectedDriveFormat;
		/// <summary>
		/// Filled by RefreshMountedVaultHistory and searched by IsPathAlreadyMounted; ResetState
		/// sets it to null until the next refresh.
		/// </summary>
		private List<AvailableDrive> _mountedDrives;
		/// <summary>
		/// Becomes true once a vault file is chosen and is reported by RequireCancelOnClose.
		/// </summary>
		private bool _isModified;
		/// <summary>
		/// Read once from the license in InitializeColumns; AddVaultItem uses it to add a matching
		/// extra subitem, so the subitems stay aligned with the columns.
		/// </summary>
		private bool _showVaultFolderColumn;
		#endregion

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lblCurrentPW = new System.Windows.Forms.Label();
			this.edtCurrentPassword = new System.Windows.Forms.TextBox();
			this.edtNewPassword = new System.Windows.Forms.TextBox();
			this.lblNewPasswordCount = new System.Windows.Forms.Label();
			this.lblNewPassPhrase = new System.Windows.Forms.Label();
			this.edtVerifyPassword = new System.Windows.Forms.TextBox();
			this.lblVerifyPasswordCount = new System.Windows.Forms.Label();
			this.lblConfirmPassphrase = new System.Windows.Forms.Label();
			this.lblPasswordsDontMatch = new System.Windows.Forms.Label();
			this.lblInstructions = new System.Windows.Forms.Label();
			this.btnSelectVault = new System.Windows.Forms.Button();
			this.lvMountedVaultHistory = new System.Windows.Forms.ListView();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.timerSelectIndexChange = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// lblCurrentPW
			// 
			this.lblCurrentPW.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
			this.lblCurrentPW.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblCurrentPW.Font = new System.Drawing.Font( "Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (System.Byte) ( 0 ) ) );
			this.lblCurrentPW.Location = new System.Drawing.Point( 11, 148 );
			this.lblCurrentPW.Name = "lblCurrentPW";
			this.lblCurrentPW.Size = new System.Drawing.Size( 187, 20 );
			this.lblCurrentPW.TabIndex = 2;
			this.lblCurrentPW.Text = "Current Pass Phrase:";
			this.lblCurrentPW.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// edtCurrentPassword
			// 
			this.edtCurrentPassword.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left )
						| System.Windows.Forms.AnchorStyles.Right ) ) );
			this.edtCurrentPassword.Font = new System.Drawing.Font( "Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (System.Byte) ( 0 ) ) );
			this.edtCurrentPassword.Location = new System.Drawing.Point( 204, 148 );
			this.edtCurrentPassword.Name = "edtCurrentPassword";
			this.edtCurrentPassword.PasswordChar = '*';
			this.edtCurrentPassword.Size = new System.Drawing.Size( 305, 26 );
			this.edtCurrentPassword.TabIndex = 2;
			this.toolTip1.SetToolTip( this.edtCurrentPassword, "Enter the current pass phrase for the selected vault" );
			// 
			// edtNewPassword
			// 
			this.edtNewPassword.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left )
						| System.Windows.Forms.AnchorStyles.Right ) ) );
			this.edtNewPassword.Font = new System.Drawing.Font( "Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (System.Byte) ( 0 ) ) );
			this.edtNewPassword.Location = new System.Drawing.Point( 204, 179 );
			this.edtNewPassword.Name = "edtNewPassword";
			this.edtNewPassword.PasswordChar = '*';
			this.edtNewPassword.Size = new System.Drawing.Size( 305, 26 );
			this.edtNewPassword.TabIndex = 3;
			this.toolTip1.SetToolTip( this.edtNewPassword, "Enter the desired new pass phrase for the selected vault" );
			// 
			// lblNewPasswordCount
			// 
			this.lblNewPasswordCount.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.lblNewPasswordCount.BackColor = System.Drawing.Color.FromArgb( ( (System.Byte) ( 255 ) ), ( (System.Byte) ( 192 ) ), ( (System.Byte) ( 192 ) ) );
			this.lblNewPasswordCount.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblNewPasswordCount.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblNewPasswordCount.Font = new System.Drawing.Font( "Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (System.Byte) ( 0 ) ) );
			this.lblNewPasswordCount.Location = new System.Drawing.Point( 515, 148 );
			this.lblNewPasswordCount.Name = "lblNewPasswordCount";
			this.lblNewPasswordCount.Size = new System.Drawing.Size( 48, 23 );
			this.lblNewPasswordCount.TabIndex = 6;
			this.lblNewPasswordCount.Text = "0";
			this.lblNewPasswordCount.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblNewPasswordCount.Visible = false;
			// 
			// lblNewPassPhrase
			// 
			this.lblNewPassPhrase.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
			this.lblNewPassPhrase.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblNewPassPhrase.Font = new System.Drawing.Font( "Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (System.Byte) ( 0 ) ) );
			this.lblNewPassPhrase.Location = new System.Drawing.Point( 11, 179 );
			this.lblNewPassPhrase.Name = "lblNewPassPhrase";
			this.lblNewPassPhrase.Size = new System.Drawing.Size( 187, 23 );
			this.lblNewPassPhrase.TabIndex = 4;
			this.lblNewPassPhrase.Text = "New Pass Phrase:";
			this.lblNewPassPhrase.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// edtVerifyPassword
			// 
			this.edtVerifyPassword.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left )
						| System.Windows.Forms.AnchorStyles.Right ) ) );
			this.edtVerifyPassword.Font = new System.Drawing.Font( "Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (System.Byte) ( 0 ) ) );
			this.edtVerifyPassword.Location = new System.Drawing.Point( 204, 210 );
			this.edtVerifyPassword.Name = "edtVerifyPassword";
			this.edtVerifyPassword.PasswordChar = '*';
			this.edtVerifyPassword.Size = new System.Drawing.Size( 305, 26 );
			this.edtVerifyPassword.TabIndex = 4;
			this.toolTip1.SetToolTip( this.edtVerifyPassword, "Verify the new pass phrase" );
			// 
			// lblVerifyPasswordCount
			// 
			this.lblVerifyPasswordCount.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.lblVerifyPasswordCount.BackColor = System.Drawing.Color.FromArgb( ( (System.Byte) ( 255 ) ), ( (System.Byte) ( 192 ) ), ( (System.Byte) ( 192 ) ) );
			this.lblVerifyPasswordCount.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblVerifyPasswordCount.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblVerifyPasswordCount.Font = new System.Drawing.Font( "Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (System.Byte) ( 0 ) ) );
			this.lblVerifyPasswordCount.Location = new System.Drawing.Point( 515, 180 );
			this.lblVerifyPasswordCount.Name = "lblVerifyPasswordCount";
			this.lblVerifyPasswordCount.Size = new System.Drawing.Size( 48, 23 );
			this.lblVerifyPasswordCount.TabIndex = 9;
			this.lblVerifyPasswordCount.Text = "0";
			this.lblVerifyPasswordCount.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblVerifyPasswordCount.Visible = false;
			// 
			// lblConfirmPassphrase
			// 
			this.lblConfirmPassphrase.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
			this.lblConfirmPassphrase.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblConfirmPassphrase.Font = new System.Drawing.Font( "Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (System.Byte) ( 0 ) ) );
			this.lblConfirmPassphrase.Location = new System.Drawing.Point( 11, 210 );
			this.lblConfirmPassphrase.Name = "lblConfirmPassphrase";
			this.lblConfirmPassphrase.Size = new System.Drawing.Size( 187, 23 );
			this.lblConfirmPassphrase.TabIndex = 7;
			this.lblConfirmPassphrase.Text = "&Verify Pass Phrase:";
			this.lblConfirmPassphrase.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblPasswordsDontMatch
			// 
			this.lblPasswordsDontMatch.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left )
						| System.Windows.Forms.AnchorStyles.Right ) ) );
			this.lblPasswordsDontMatch.Font = new System.Drawing.Font( "Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (System.Byte) ( 0 ) ) );
			this.lblPasswordsDontMatch.ForeColor = System.Drawing.Color.Red;
			this.lblPasswordsDontMatch.Location = new System.Drawing.Point( 200, 236 );
			this.lblPasswordsDontMatch.Name = "lblPasswordsDontMatch";
			this.lblPasswordsDontMatch.Size = new System.Drawing.Size( 363, 19 );
			this.lblPasswordsDontMatch.TabIndex = 10;
			this.lblPasswordsDontMatch.Text = "Pass phrases do not match";
			this.lblPasswordsDontMatch.Visible = false;
			// 
			// lblInstructions
			// 
			this.lblInstructions.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
						| System.Windows.Forms.AnchorStyles.Right ) ) );
			this.lblInstructions.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblInstructions.Font = new System.Drawing.Font( "Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (System.Byte) ( 0 ) ) );
			this.lblInstructions.Location = new System.Drawing.Point( 13, 0 );
			this.lblInstructions.Name = "lblInstructions";
			this.lblInstructions.Size = new System.Drawing.Size( 422, 30 );
			this.lblInstructions.TabIndex = 29;
			this.lblInstructions.Text = "Select a Vault to change its pass phrase";
			// 
			// btnSelectVault
			// 
			this.btnSelectVault.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.btnSelectVault.Font = new System.Drawing.Font( "Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (System.Byte) ( 0 ) ) );
			this.btnSelectVault.Location = new System.Drawing.Point( 472, 4 );
			this.btnSelectVault.Name = "btnSelectVault";
			this.btnSelectVault.Size = new System.Drawing.Size( 91, 26 );
			this.btnSelectVault.TabIndex = 5;
			this.btnSelectVault.Text = "Browse";
			this.toolTip1.SetToolTip( this.btnSelectVault, "Browse for a vault file that is not in the list of vaults" );
			this.btnSelectVault.UseVisualStyleBackColor = true;
			this.btnSelectVault.Click += new System.EventHandler( this.btnSelectVault_Click );
			// 
			// lvMountedVaultHistory
			// 
			this.lvMountedVaultHistory.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
						| System.Windows.Forms.AnchorStyles.Left )
						| System.Windows.Forms.AnchorStyles.Right ) ) );
			this.lvMountedVaultHistory.Font = new System.Drawing.Font( "Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (System.Byte) ( 0 ) ) );
			this.lvMountedVaultHistory.FullRowSelect = true;
			this.lvMountedVaultHistory.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvMountedVaultHistory.HideSelection = false;
			this.lvMountedVaultHistory.Location = new System.Drawing.Point( 15, 33 );
			this.lvMountedVaultHistory.MultiSelect = false;
			this.lvMountedVaultHistory.Name = "lvMountedVaultHistory";
			this.lvMountedVaultHistory.ShowItemToolTips = true;
			this.lvMountedVaultHistory.Size = new System.Drawing.Size( 548, 106 );
			this.lvMountedVaultHistory.TabIndex = 1;
			this.toolTip1.SetToolTip( this.lvMountedVaultHistory, "Select the vault file to change its pass phrase" );
			this.lvMountedVaultHistory.UseCompatibleStateImageBehavior = false;
			this.lvMountedVaultHistory.View = System.Windows.Forms.View.Details;
			this.lvMountedVaultHistory.SelectedIndexChanged += new System.EventHandler( this.lvMountedVaultHistory_SelectedIndexChanged );
			// 
			// timerSelectIndexChange
			// 
			this.timerSelectIndexChange.Interval = 1;
			this.timerSelectIndexChange.Tick += new System.EventHandler( this.timerSelectIndexChange_Tick );
			// 
			// WizardChangeVaultPassword
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 96F, 96F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add( this.lvMountedVaultHistory );
			this.Controls.Add( this.lblInstructions );
			this.Controls.Add( this.btnSelectVault );
			this.Controls.Add( this.lblPasswordsDontMatch );
			this.Controls.Add( this.lblCurrentPW );
			this.Controls.Add( this.lblNewPassPhrase );
			this.Controls.Add( this.edtCurrentPassword );
			this.Controls.Add( this.lblConfirmPassphrase );
			this.Controls.Add( this.lblNewPasswordCount );
			this.Controls.Add( this.edtNewPassword );
			this.Controls.Add( this.lblVerifyPasswordCount );
			this.Controls.Add( this.edtVerifyPassword );
			this.Name = "WizardChangeVaultPassword";
			this.Size = new System.Drawing.Size( 563, 255 );
			this.ResumeLayout( false );
			this.PerformLayout();
		}
		#endregion

		#region Constructor
		public WizardChangeVaultPassword()
		{
			// This call is required by the Windows.Forms Designer.
			this.InitializeComponent();

			lblPasswordsDontMatch.Visible = false;

			// Both boxes share one handler, so editing either one re-evaluates the Next button.
			edtNewPassword.TextChanged += this.PasswordTextChanged;
			edtVerifyPassword.TextChanged += this.PasswordTextChanged;
			_isModified = false;
		} //WizardChangeVaultPassword

		#endregion

		#region Overrides

		protected override void OnLoad(EventArgs e)
		{
			Description = Title = Resources.VaultChangePassphrase;
			lblInstructions.Text = Resources.InstructVaultChangePassphrase;
			_isModified = false;
			base.OnLoad(e);
		} //OnLoad

		public override void SetInitialWizardButtonState()
		{
			this.ParentHost.EnableNextButton( true );
			this.ParentHost.EnableBackButton( false );
			this.ParentHost.EnableCancelButton( true );
			SetWizardButtonText( null, null, null ); // Set the wizard to the default button text
		} //SetInitialWizardButtonState

		public override void OnNavigatedTo( bool next )
		{
			Description = GeneralUtilities.CurrentDescription;

			// Must run before RefreshMountedVaultHistory, which sets the widths of the column
			// fields created here. Later calls do nothing because _colVaultName is already set.
			InitializeColumns();
			SetInitialWizardButtonState();
			UpdateControls(); // Next follows the pass phrase boxes, not the initial state

			if( next ) // We are going into this page from the normal previous flow
			{
				lblNewPasswordCount.Text = Convert.ToString( 0 ); // Always start with zero count
				lblVerifyPasswordCount.Text = Convert.ToString( 0 ); // Always start with zero count

				edtCurrentPassword.Text = string.Empty;
				edtNewPassword.Text = string.Empty;
				edtVerifyPassword.Text = string.Empty;
				// With null, all pass phrase inputs stay disabled until a vault is chosen.
				ChooseVaultFile( null );

				_isModified = false;

				RefreshMountedVaultHistory();
			} //if
			else // We are navigating from a page after this page (i.e., we are navigating backwards)
			{
				// Validate the controls on the form as appropriate and make sure the wizard buttons are in the appropriate states
				bool validPassword = ValidateNewPasswordLength();
				// Going back keeps the typed text, so Next is recomputed from it instead of being
				// reset.
				bool passwordsMatch = ValidatePasswordConfirmation( lblPasswordsDontMatch );
				this.ParentHost.EnableNextButton( validPassword && passwordsMatch ); // If everything is Ok enable the Next button.
				this.ParentHost.EnableBackButton( true );
				this.ParentHost.EnableCancelButton( true );
			} //else
			// Removed again in OnNavigateAway, so the page holds one subscription while it is
			// shown.
			WizardData.Instance.VaultHistory.VaultListChanged += this.VaultListChanged;

			base.OnNavigatedTo( next );
		} //OnNavigatedTo

		public override void OnNavigateAway( bool next )
		{
			WizardData.Instance.VaultHistory.VaultListChanged -= this.VaultListChanged;

			if( next ) // If we are navigateing to the next page - store these values 
			{
				WizardData.Instance.Password = edtCurrentPassword.Text;
				WizardData.Instance.NewPassword = edtNewPassword.Text;
				// Built from the values ChooseVaultFile captured for the last existing file
				// chosen.
				WizardData.Instance.VaultFile = new CryptoVault( _selectedVaultFile, _vaultFileSizeMB,
				                                                 _selectedDriveFormat, null );
			} //if
			base.OnNavigateAway( next );
		} //OnNavigateAway
		public override bool RequireCancelOnClose()
		{
			return _isModified;
		} //RequireCancelOnClose

		public override void ResetState()
		{
			_mountedDrives = null;
			// When the page is hidden, only the drive list is dropped; a forward arrival reloads
			// it through OnNavigatedTo.
			if (Visible)
				RefreshMountedVaultHistory();
		} //ResetState

		#endregion

		#region Event Handlers

		/// <summary>
		/// Called when vaults are modified
		/// </summary>
		private void VaultListChanged(object sender, EventArgs e)
		{
			// The event may be raised on another thread. Invoke re-runs this handler on the UI
			// thread and waits for it, and only that run reaches ResetState.
			if (this.InvokeRequired)
			{
				EventHandler handler = this.VaultListChanged;
				Invoke(handler, sender, e);
				return;
			}
			ResetState();
		}

		/// <summary>
		/// Called whenever the password text changes
		/// </summary>
		private void PasswordTextChanged(object sender, EventArgs e)
		{
			UpdateControls();
		} //PasswordTextChanged

		private void btnSelectVault_Click(object sender, EventArgs e)
		{
			string fullPath;
			// The dialog repeats until the user cancels (null) or picks a file that is not
			// currently mounted.
			while (true)
			{
				fullPath = GeneralUtilities.SelectVault();
				if (fullPath == null)
					return;

				Cursor.Position = btnSelectVault.PointToScreen(new Point(0, 0));
				if (IsPathAlreadyMounted(fullPath))
				{
					MessageBox.Show(this, Resources.ErrorVaultFileAlreadyMounted, "Error");
					continue;
				}
				break;
			}
			// A file not yet in the history is registered with its byte length. A known file has
			// its row selected, which starts the selection timer and leads to another
			// ChooseVaultFile call for that row's path.
			VaultHistory v = WizardData.Instance.VaultHistory.FindVault(fullPath);
			if (v == null)
			{
				FileInfo fi = new FileInfo(fullPath);
				v = WizardData.Instance.VaultHistory.RegisterVault(fullPath, (ulong)fi.Length, "");
			}
			else
			{
				foreach (ListViewItem item in lvMountedVaultHistory.Items)
				{
					if (item.Tag == v)
					{
						item.Selected = true;
						item.EnsureVisible();
						break;
					}
				}
			}
			ChooseVaultFile(fullPath);
		} //btnSelectVault_Click

		/// <summary>
		/// The handler only starts the timer. The tick runs after the pending list messages, so it
		/// acts on the selection once it has settled.
		/// </summary>
		private void lvMountedVaultHistory_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Perform this step within a timer - so we can hear the user longer
			// without performing any unrequired intervening steps
			timerSelectIndexChange.Start();
		} //lvMountedVaultHistory_SelectedIndexChanged

		#endregion

		#region Helper Functions

		void UpdateControls()
		{
			bool validPassword = ValidateNewPasswordLength();
			bool passwordsMatch = ValidatePasswordConfirmation( lblPasswordsDontMatch );
			this.ParentHost.EnableNextButton( validPassword && passwordsMatch );
		} //UpdateControls

		bool ValidateNewPasswordLength()
		{
			// Because of the short-circuit, the verify box is checked only when the new box
			// passes; the result is false if either check fails.
			if( GeneralUtilities.ProcessPasswordCount( edtNewPassword, lblNewPasswordCount ) == false || GeneralUtilities.ProcessPasswordCount( edtVerifyPassword, lblVerifyPasswordCount ) == false )
				return ( false ); // Invalid number of characters

			return ( true ); // Correct number of characters
		} //ValidateNewPasswordLength

		/// <summary>
		/// Returns true when either entry is empty or shorter than the minimum, so the warning
		/// shows only when two long-enough entries differ. With a minimum of 8, "abc" and "abd"
		/// give true, while "password1" and "password2" give false and show the label. The
		/// comparison is ordinal and case-sensitive.
		/// </summary>
		bool ValidatePasswordConfirmation( Label lblWarningLabel )
		{
			bool passwordConfirmationMatches = false;
			if( string.IsNullOrEmpty( edtNewPassword.Text ) || string.IsNullOrEmpty( edtVerifyPassword.Text ) )
				passwordConfirmationMatches = true; // We just return true - since we check for empty password elsewhere

			if( passwordConfirmationMatches == false ) // If we didn't set it to true because an empty password - check everything else
			{
				if( edtNewPassword.Text.Length < WizardData.Instance.MinimumPasswordLength || edtVerifyPassword.Text.Length < WizardData.Instance.MinimumPasswordLength )
					passwordConfirmationMatches = true; // We just return true - since we deal with this password policy elsewhere

				if( passwordConfirmationMatches == false ) // If still not true - check the two passwords for a match
					passwordConfirmationMatches = ( string.CompareOrdinal( edtNewPassword.Text, edtVerifyPassword.Text ) == 0 );
			} //if

			if( lblWarningLabel != null )
				lblWarningLabel.Visible = ( passwordConfirmationMatches == false );

			return ( passwordConfirmationMatches );
		} //ValidatePasswordConfirmation

		public bool IsPathAlreadyMounted( string path )
		{
			if( path == null )
				return ( false );
			// Mounted drive names carry this prefix: "C:\v\a.vlt" is compared as "\??\C:\v\a.vlt",
			// ignoring case.
			string mountName = "\\??\\" + path;

			// Relies on _mountedDrives having been loaded by RefreshMountedVaultHistory.
			foreach( AvailableDrive ad in _mountedDrives )
			{
				if( mountName.Equals( ad.DriveName, StringComparison.CurrentCultureIgnoreCase ) )
					return ( true );
			} //foreach

			return ( false );
		} //IsPathAlreadyMounted

		void ChooseVaultFile( string vaultFile )
		{
			bool vaultFileSelected = false;
			if( vaultFile != null )
			{
				FileInfo fi = new FileInfo( vaultFile );
				// A missing file is treated like null: nothing is recorded and the inputs are
				// disabled.
				if( fi.Exists ) // If the file actualy exists
				{
					_selectedVaultFile = vaultFile;

					_vaultFileSizeMB = fi.Length / 1024 / 1024;
					vaultFileSelected = true;

					// The drive format is taken from the file and later passed into the
					// CryptoVault that OnNavigateAway builds.
					_selectedDriveFormat = GeneralUtilities.DetermineTargetVaultDriveFormat( vaultFile );

					_isModified = true;
				} //if
			} //if

			lblCurrentPW.Enabled = vaultFileSelected;
			lblNewPassPhrase.Enabled = vaultFileSelected;
         lblCurrentPW.Enabled = vaultFileSelected;
			lblConfirmPassphrase.Enabled = vaultFileSelected;
			lblNewPassPhrase.Enabled = vaultFileSelected;
			lblNewPasswordCount.Enabled = vaultFileSelected;
			lblVerifyPasswordCount.Enabled = vaultFileSelected;

			edtCurrentPassword.Enabled = vaultFileSelected;
			edtNewPassword.Enabled = vaultFileSelected;
			edtVerifyPassword.Enabled = vaultFileSelected;

			// Default the focus - so that the user can just start typing
         if( vaultFileSelected )
            this.SetDelayedFocusItem( edtCurrentPassword );
		} //ChooseVaultFile

		private void RefreshMountedVaultHistory()
		{
			_mountedDrives = Encrypto.Engine.GetMountedDrives();

			lvMountedVaultHistory.Items.Clear();
			foreach (VaultHistory vaultInfo in WizardData.Instance.VaultHistory.Values)
			{
				FileInfo fi = new FileInfo(vaultInfo.Path);
				// The list holds only files that exist, are at least 128 bytes long and are not
				// currently mounted.
				if (fi.Exists && fi.Length >= 128 && !IsPathAlreadyMounted(vaultInfo.Path))
					AddVaultItem(vaultInfo);
			} //foreach

			// Resize the columns
			_colVaultName.Width = -2;
			// A width of -2 makes each column size itself to fit its header and contents.
			_colVaultSize.Width = -2;
			_colLastAccessDate.Width = -2;
			_colLastMountedDrive.Width = -2;
			if (_colVaultFileLocation != null)
				_colVaultFileLocation.Width = -2;

			// Selecting the first row fires SelectedIndexChanged, so the timer then chooses that
			// vault and enables the inputs.
			if (lvMountedVaultHistory.Items.Count > 0)
				lvMountedVaultHistory.Items[0].Selected = true;
		} //RefreshMountedVaultHistory

		private void InitializeColumns()
		{
			if (_colVaultName == null)
			{
				_showVaultFolderColumn = Capabilities.Instance.License.ShowVaultFolderColumn;

				// The header text depends on the license flag: "File" when the location column is
				// shown, otherwise "Path".
				_colVaultName = lvMountedVaultHistory.Columns.Add(Resources.LabelVault + (_showVaultFolderColumn ? " File" : " Path"));

				_colVaultSize = lvMountedVaultHistory.Columns.Add("Size");

				_colLastAccessDate = lvMountedVaultHistory.Columns.Add("Last Access Date");
				_colLastAccessDate.TextAlign = HorizontalAlignment.Center;

				_colLastMountedDrive = lvMountedVaultHistory.Columns.Add("Last " + Resources.WordMounted + " Drive");
				_colLastMountedDrive.TextAlign = HorizontalAlignment.Center;

				if (_showVaultFolderColumn)
				{
					_colVaultFileLocation = lvMountedVaultHistory.Columns.Add(Resources.LabelVault + " Location");
				}
			}
		} //InitializeColumns

		private ListViewItem AddVaultItem(VaultHistory vaultInfo)
		{
			string vaultName = Path.GetFileNameWithoutExtension(vaultInfo.Path);

			// The subitems must be added in the same order as the columns in InitializeColumns.
			ListViewItem lvi = lvMountedVaultHistory.Items.Add(vaultName);
			lvi.SubItems.Add(GeneralUtilities.GetSizeString(vaultInfo.Size));
			lvi.SubItems.Add(vaultInfo.LastAccessDate);
			lvi.SubItems.Add(vaultInfo.DriveLetter);
			// The Tag holds the history entry, which the timer tick and btnSelectVault_Click read
			// back.
			lvi.Tag = vaultInfo;

			if (_showVaultFolderColumn)
			{
			   string vaultLocation = Path.GetDirectoryName(vaultInfo.Path);
			   lvi.SubItems.Add(vaultLocation);
			}

			lvi.ToolTipText = vaultInfo.Path;

			return (lvi);
		} //AddVaultItem

		private void timerSelectIndexChange_Tick(object sender, EventArgs e)
		{
			timerSelectIndexChange.Stop(); // Don't allow multiple ticks of the timer when it is not needed

			// MultiSelect is off, so the count is 0 or 1. With 0, ChooseVaultFile(null) disables
			// the inputs.
			if (lvMountedVaultHistory.SelectedItems.Count == 1)
			{
				ListViewItem selectedItem = lvMountedVaultHistory.SelectedItems[0];
				VaultHistory history = (VaultHistory)selectedItem.Tag;
				ChooseVaultFile(history.Path);
			}
			else
			{
				ChooseVaultFile(null);
			}

		} //timerSelectIndexChange_Tick

		#endregion
	}
}
