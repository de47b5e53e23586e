/*
 * Unlike the create page, this page only checks that each box is non-empty; there is no minimum
 * length and no match test. The wording depends on FlowType == Vault, so any other flow type reads
 * as a device.
 */
using System;
using System.Windows.Forms;
using MeltaZo.Encrypto.Configuration.Properties;
using MeltaZo.Encrypto.Configuration.WizardPages;

namespace MeltaZo.Encrypto.Configuration
{
	/// <summary>
	/// Collects both custodians' pass phrases when the credential stage asks for them; on Next
	/// (labelled Mount) they go into the custodial credentials and the host mounts with them.
	/// </summary>
	public class WizardGeneralCustodialPasswordPrompt : SkinWizardPageBase
	{
		#region Members
		private System.Windows.Forms.Label lblInstructions;
		private System.Windows.Forms.Label lblCustodian1;
		private System.Windows.Forms.TextBox edtCustodialPassword1;
		private System.Windows.Forms.Label lblCustodian2;
		private System.Windows.Forms.TextBox edtCustodialPassword2;
		#endregion

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.lblInstructions = new System.Windows.Forms.Label();
			this.lblCustodian1 = new System.Windows.Forms.Label();
			this.edtCustodialPassword1 = new System.Windows.Forms.TextBox();
			this.lblCustodian2 = new System.Windows.Forms.Label();
			this.edtCustodialPassword2 = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// lblInstructions
			// 
			this.lblInstructions.Location = new System.Drawing.Point( 13, 0 );
			this.lblInstructions.Name = "lblInstructions";
			this.lblInstructions.Size = new System.Drawing.Size( 530, 40 );
			this.lblInstructions.TabIndex = 0;
			this.lblInstructions.Text = "Both custodians enter their pass phrases to unlock it.";
			// 
			// lblCustodian1
			// 
			this.lblCustodian1.Location = new System.Drawing.Point( 11, 60 );
			this.lblCustodian1.Name = "lblCustodian1";
			this.lblCustodian1.Size = new System.Drawing.Size( 187, 46 );
			this.lblCustodian1.TabIndex = 1;
			this.lblCustodian1.Text = "Custodian &1 Pass Phrase:";
			// 
			// edtCustodialPassword1
			// 
			this.edtCustodialPassword1.Location = new System.Drawing.Point( 204, 60 );
			this.edtCustodialPassword1.Name = "edtCustodialPassword1";
			this.edtCustodialPassword1.PasswordChar = '*';
			this.edtCustodialPassword1.Size = new System.Drawing.Size( 305, 26 );
			this.edtCustodialPassword1.TabIndex = 2;
			this.edtCustodialPassword1.TextChanged += new System.EventHandler( this.PasswordTextChanged );
			// 
			// lblCustodian2
			// 
			this.lblCustodian2.Location = new System.Drawing.Point( 11, 115 );
			this.lblCustodian2.Name = "lblCustodian2";
			this.lblCustodian2.Size = new System.Drawing.Size( 187, 46 );
			this.lblCustodian2.TabIndex = 3;
			this.lblCustodian2.Text = "Custodian &2 Pass Phrase:";
			// 
			// edtCustodialPassword2
			// 
			this.edtCustodialPassword2.Location = new System.Drawing.Point( 204, 115 );
			this.edtCustodialPassword2.Name = "edtCustodialPassword2";
			this.edtCustodialPassword2.PasswordChar = '*';
			this.edtCustodialPassword2.Size = new System.Drawing.Size( 305, 26 );
			this.edtCustodialPassword2.TabIndex = 4;
			this.edtCustodialPassword2.TextChanged += new System.EventHandler( this.PasswordTextChanged );
			// 
			// WizardGeneralCustodialPasswordPrompt
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 96F, 96F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Font = new System.Drawing.Font( "Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (System.Byte) ( 0 ) ) );
			this.Controls.AddRange( new System.Windows.Forms.Control[] { this.lblInstructions, this.lblCustodian1, this.edtCustodialPassword1, this.lblCustodian2, this.edtCustodialPassword2 } );
			this.Name = "WizardGeneralCustodialPasswordPrompt";
			this.Size = new System.Drawing.Size( 549, 267 );
			this.ResumeLayout( false );
		}
		#endregion

		public WizardGeneralCustodialPasswordPrompt()
		{
			this.InitializeComponent();
			// These are defaults only; OnNavigatedTo overwrites them by flow type on every
			// arrival.
			Description = Title = Resources.TitleVaultUnlock;
		} //WizardGeneralCustodialPasswordPrompt

		#region Overrides

		public override void OnNavigatedTo( bool next )
		{
			bool vault = WizardData.Instance.FlowType == FlowType.Vault;
			Description = Title = vault ? Resources.TitleVaultUnlock : Resources.TitleDeviceMount;
			lblInstructions.Text = "Both custodians enter their pass phrases to unlock the " + ( vault ? "vault." : "device." );
			if( next )
				edtCustodialPassword1.Text = edtCustodialPassword2.Text = string.Empty;

			SetWizardButtonText( Resources.ButtonTextMount, null, null );
			this.ParentHost.EnableCancelButton( true );
			// The handler is called directly so that Next reflects the current boxes, which may
			// already hold text after a back arrival.
			PasswordTextChanged( this, EventArgs.Empty );
			this.SetDelayedFocusItem( edtCustodialPassword1 );
			base.OnNavigatedTo( next );
		} //OnNavigatedTo

		public override void OnNavigateAway( bool next )
		{
			if( next )
			{
				WizardData.Instance.Credentials.CustodialCredential1.Password = edtCustodialPassword1.Text;
				WizardData.Instance.Credentials.CustodialCredential2.Password = edtCustodialPassword2.Text;
			} //if
			base.OnNavigateAway( next );
		} //OnNavigateAway

		#endregion

		private void PasswordTextChanged( object sender, EventArgs e )
		{
			// The null check covers calls made before the page has a host.
			if( this.ParentHost != null )
				this.ParentHost.EnableNextButton( edtCustodialPassword1.Text.Length > 0 && edtCustodialPassword2.Text.Length > 0 );
		} //PasswordTextChanged
	}
}
