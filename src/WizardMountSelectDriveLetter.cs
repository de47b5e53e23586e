/*
 * Lets the user choose a free drive letter and the read-only flag for a mount, plus the main pass
 * phrase at that vault stage. OnNavigatedTo relabels the page, seeds the controls on forward entry
 * and refills the letters. InputChanged gates Next. OnNavigateAway writes the choices back to
 * WizardData only when moving forward.
 */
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
	/// Picks a free drive letter and the read-only option for the mount; in the vault flow it
	/// also takes the main pass phrase, which Next (labelled Mount) uses at once.
	/// </summary>
	public class WizardMountSelectDriveLetter : SkinWizardPageBase
	{
		#region Members
		private System.Windows.Forms.Label lblInstructions;
		private System.Windows.Forms.Label lblDriveLetter;
		private System.Windows.Forms.ComboBox cmbDriveLetter;
		private System.Windows.Forms.CheckBox chkReadOnly;
		private System.Windows.Forms.Label lblPassPhrase;
		private System.Windows.Forms.TextBox edtPassword;
		#endregion

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.lblInstructions = new System.Windows.Forms.Label();
			this.lblDriveLetter = new System.Windows.Forms.Label();
			this.cmbDriveLetter = new System.Windows.Forms.ComboBox();
			this.chkReadOnly = new System.Windows.Forms.CheckBox();
			this.lblPassPhrase = new System.Windows.Forms.Label();
			this.edtPassword = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// lblInstructions
			// 
			this.lblInstructions.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
						| System.Windows.Forms.AnchorStyles.Right ) ) );
			this.lblInstructions.Location = new System.Drawing.Point( 13, 0 );
			this.lblInstructions.Name = "lblInstructions";
			this.lblInstructions.Size = new System.Drawing.Size( 530, 40 );
			this.lblInstructions.TabIndex = 0;
			this.lblInstructions.Text = "Select the drive letter to use for the vault.";
			// 
			// lblDriveLetter
			// 
			this.lblDriveLetter.Location = new System.Drawing.Point( 11, 52 );
			this.lblDriveLetter.Name = "lblDriveLetter";
			this.lblDriveLetter.Size = new System.Drawing.Size( 187, 23 );
			this.lblDriveLetter.TabIndex = 1;
			this.lblDriveLetter.Text = "&Drive Letter:";
			this.lblDriveLetter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cmbDriveLetter
			// 
			this.cmbDriveLetter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbDriveLetter.Location = new System.Drawing.Point( 204, 50 );
			this.cmbDriveLetter.Name = "cmbDriveLetter";
			this.cmbDriveLetter.Size = new System.Drawing.Size( 80, 28 );
			this.cmbDriveLetter.TabIndex = 2;
			this.cmbDriveLetter.SelectedIndexChanged += new System.EventHandler( this.InputChanged );
			// 
			// chkReadOnly
			// 
			this.chkReadOnly.Location = new System.Drawing.Point( 204, 88 );
			this.chkReadOnly.Name = "chkReadOnly";
			this.chkReadOnly.Size = new System.Drawing.Size( 340, 26 );
			this.chkReadOnly.TabIndex = 3;
			this.chkReadOnly.Text = "Unlock the vault as read-only";
			this.chkReadOnly.UseVisualStyleBackColor = true;
			// 
			// lblPassPhrase
			// 
			this.lblPassPhrase.Location = new System.Drawing.Point( 11, 130 );
			this.lblPassPhrase.Name = "lblPassPhrase";
			this.lblPassPhrase.Size = new System.Drawing.Size( 187, 23 );
			this.lblPassPhrase.TabIndex = 4;
			this.lblPassPhrase.Text = "&Pass Phrase:";
			this.lblPassPhrase.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// edtPassword
			// 
			this.edtPassword.Location = new System.Drawing.Point( 204, 128 );
			this.edtPassword.Name = "edtPassword";
			this.edtPassword.PasswordChar = '*';
			this.edtPassword.Size = new System.Drawing.Size( 305, 26 );
			this.edtPassword.TabIndex = 5;
			this.edtPassword.TextChanged += new System.EventHandler( this.InputChanged );
			// 
			// WizardMountSelectDriveLetter
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 96F, 96F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Font = new System.Drawing.Font( "Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (System.Byte) ( 0 ) ) );
			this.Controls.AddRange( new System.Windows.Forms.Control[] { this.lblInstructions, this.lblDriveLetter, this.cmbDriveLetter, this.chkReadOnly, this.lblPassPhrase, this.edtPassword } );
			this.Name = "WizardMountSelectDriveLetter";
			this.Size = new System.Drawing.Size( 549, 267 );
			this.ResumeLayout( false );
		}
		#endregion

		public WizardMountSelectDriveLetter()
		{
			this.InitializeComponent();
			Description = Title = Resources.TitleVaultUnlock;
		} //WizardMountSelectDriveLetter

		#region Overrides

		public override void OnNavigatedTo( bool next )
		{
			bool vault = WizardData.Instance.FlowType == FlowType.Vault;
			Title = vault ? Resources.TitleVaultUnlock : Resources.TitleDeviceMount;
			Description = GeneralUtilities.CurrentDescription;
			lblInstructions.Text = vault ? Resources.MessageSelectDriveForVault : Resources.MessageSelectDriveForDevice;
			chkReadOnly.Text = vault ? Resources.MessageUnlockVaultAsReadOnly : Resources.MessageUnlockDeviceAsReadOnly;

			// In the vault flow Next mounts at once, so the pass phrase is asked here.
			bool askPassword = AsksPassword;
			lblPassPhrase.Visible = edtPassword.Visible = askPassword;
			// Next reads Mount only when the pass phrase is asked; null restores the default label
			// otherwise.
			SetWizardButtonText( askPassword ? Resources.ButtonTextMount : null, null, null );
			this.ParentHost.EnableCancelButton( true );

			if( next )
			{
				// Seeded only on forward entry, so coming back from a later page keeps what the
				// user changed.
				chkReadOnly.Checked = WizardData.Instance.MountOptions.ReadOnly;
				// Reading ActivePassword clears it: the pass phrase just set on a new vault is
				// offered once.
				if( askPassword )
					edtPassword.Text = WizardData.Instance.ActivePassword;
			} //if
			// Refilled on every entry because mounts made meanwhile may have taken letters; the
			// earlier pick survives if it is still free.
			FillFreeDriveLetters();
			// The cast gives both branches a common type; focus happens now if the page is shown,
			// else when it becomes visible.
			this.SetDelayedFocusItem( askPassword ? (Control) edtPassword : cmbDriveLetter );
			base.OnNavigatedTo( next );
		} //OnNavigatedTo

		public override void OnNavigateAway( bool next )
		{
			if( next )
			{
				// InputChanged keeps Next disabled without a selection, so this is a string such
				// as "F:" here.
				WizardData.Instance.MountOptions.DriveLetter = (string) cmbDriveLetter.SelectedItem;
				WizardData.Instance.MountOptions.ReadOnly = chkReadOnly.Checked;
				if( AsksPassword )
					WizardData.Instance.Credentials.MainCredential.Password = edtPassword.Text;
			} //if
			base.OnNavigateAway( next );
		} //OnNavigateAway

		public override void ResetState()
		{
			if( Visible )
				FillFreeDriveLetters();
		} //ResetState

		#endregion

		#region Helper Functions

		private bool AsksPassword
		{
			// True only in the vault flow at the main-pass-phrase stage, which the vault-selection
			// page sets on its Next.
			get { return WizardData.Instance.FlowType == FlowType.Vault && WizardData.Instance.CredentialStage == CredentialStage.MainPassword; }
		} //AsksPassword

		private void InputChanged( object sender, EventArgs e )
		{
			// The null check covers events raised before the host attaches the page. Example: a
			// letter chosen but an empty pass phrase while AsksPassword is true keeps Next
			// disabled.
			if( this.ParentHost != null )
				this.ParentHost.EnableNextButton( cmbDriveLetter.SelectedItem != null && ( !AsksPassword || edtPassword.Text.Length > 0 ) );
		} //InputChanged

		/// <summary>
		/// Lists the letters C: to Z: that no mounted volume and no system drive uses, keeping the
		/// letter chosen before when it is still free, else choosing the first.
		/// </summary>
		private void FillFreeDriveLetters()
		{
			List<char> used = new List<char>();
			foreach( AvailableDrive drive in Encrypto.Engine.GetMountedDrives() )
				if( !string.IsNullOrEmpty( drive.DriveLetter ) )
					used.Add( char.ToUpperInvariant( drive.DriveLetter[0] ) );
			// Names look like C:\, so the first character is the letter, upper-cased to match the
			// C to Z loop.
			foreach( DriveInfo drive in DriveInfo.GetDrives() )
				if( drive.Name.Length > 0 )
					used.Add( char.ToUpperInvariant( drive.Name[0] ) );

			// Saved before clearing because Items.Clear drops the selection; strings compare by
			// value, so an old "F:" matches the new item "F:".
			object previous = cmbDriveLetter.SelectedItem;
			cmbDriveLetter.BeginUpdate();
			cmbDriveLetter.Items.Clear();
			// A: and B: are the floppy drives' letters.
			for( char letter = 'C'; letter <= 'Z'; letter++ )
				if( !used.Contains( letter ) )
					cmbDriveLetter.Items.Add( letter + ":" );
			cmbDriveLetter.EndUpdate();

			if( previous != null && cmbDriveLetter.Items.Contains( previous ) )
				cmbDriveLetter.SelectedItem = previous;
			else if( cmbDriveLetter.Items.Count > 0 )
				cmbDriveLetter.SelectedIndex = 0;
			// Called directly so Next's state matches the refilled list, including an empty one
			// where nothing can be selected.
			InputChanged( this, EventArgs.Empty );
		} //FillFreeDriveLetters

		#endregion
	}
}
