/*
 * Edits one network share held in the Share field, which must be set before the form loads. Load
 * fills the controls from the share, including the credentials control. The shared radio handler
 * and the enable helper keep the custom path box editable only while its radio is checked. The
 * credentials button opens a separate dialog and then refreshes the credentials list so new
 * entries can be picked. OK refuses shares with a running backup and validates the trimmed path.
 * It then writes the path, the reconnect flag and the chosen credentials name, saves through
 * AppContext and closes with DialogResult.OK.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using a;
using App.Archiving;
using Microsoft.VisualBasic.FileIO;
using Nodes;
using Scheduling;
using AppContext = App.Archiving.AppContext;

namespace NormeNia
	{
	/// <summary>
	/// Represents the EditNetworkShareDialog form used for editing the properties of a network share.
	/// </summary>
	public class EditNetworkShareDialog :LimitSizingForm
		{
		/// <summary>
		/// The network share edited by this dialog.
		/// </summary>
		internal NetworkShare Share;

		private IContainer components;
		private GroupBox NetworkShareRemotePathGroup;
		private RadioButton NetworkShareRemoteShareRadio;
		private RadioButton NetworkShareCustomPathRadio;
		private TextBox NetworkShareCustomPathRadioText;
		private Button NetworkShareOKButton;
		private Button NetworkShareCancelButton;
		private ToolTip ControlToolTips;
		private Button NetworkShareCustomCredentialsButton;
		private ResourceCredentialControl NetworkShareCredentialsControl;
		private CheckBox NetworkShareReconnectCheckBox;
		private Label NetworkSharePermanentSiloLabel;
		private Label NetworkShareSiloObjectName;
		private Label NetworkShareComputerName;

		/// <summary>
		/// Default public constructor.
		/// </summary>
		public EditNetworkShareDialog( )
			{
			InitializeComponent( );
			}

		/// <summary>
		/// Handles the EditNetworkShareDialog's Load event.
		/// </summary>
		/// <param name="sender">The LimitSizingForm object that triggered the event.</param>
		/// <param name="e">Arguments associated with the event.</param>
		private void EditNetworkShareDialog_Load( object sender, EventArgs e )
			{
			Text = Messages.NetShareDiagEditTitlePre( ) + Share.GetDisplayName( );

			// The check box is hidden in the designer but still saved on OK, so it must start from
			// the stored value to leave ReconnectAtLogin as it was.
			NetworkShareReconnectCheckBox.Checked = Share.ReconnectAtLogin;

			NetworkShareCredentialsControl.SetResourceName( Share.DefaultPath );

			// Selects the credentials name the share currently stores. OK writes back whatever the
			// control holds through GetResourceName.
			NetworkShareCredentialsControl.SetResourceName( Share.RemoteCredentialsResourceName );

			NetworkSharePermanentSiloLabel.Text = Share.DefaultPath;

			// Raises CheckedChanged before the text is filled. With the share radio unchecked, the
			// handler only enables the box, and the display name set next stays in it.
			NetworkShareCustomPathRadio.Checked = true;
			NetworkShareCustomPathRadioText.Text = Share.GetDisplayName( );

			NetworkShareRemoteShareRadio.Text = Messages.NetShareDiagEditRemoteGroup_NetworkShare( ) + Share.DefaultPath;

			// Appends to the designer text, giving the fixed prefix, the separator and the
			// formatted creation date.
			NetworkShareComputerName.Text += Messages.LabelSeparator( ) + DateFormatter.Format( Share.CreatedDate );

			RefreshToolTip( );
			ContinueFromRemoteSelection( );
			}

		/// <summary>
		/// Turns the tool tips on or off according to the settings.
		/// </summary>
		internal void RefreshToolTip( )
			{
			ControlToolTips.Active = AppContext.settings.ShowToolTips;
			}

		/// <summary>
		/// Disables or enables the custom remote path text box as appropriate.
		/// </summary>
		private void ContinueFromRemoteSelection( )
			{
			// The default share choice disables the box, but the box keeps the DefaultPath text
			// that OK saves as the custom name.
			NetworkShareCustomPathRadioText.Enabled = NetworkShareCustomPathRadio.Checked;
			}

		/// <summary>
		/// Handles the EditNetworkShareOKButton's Click event, which validates the user input and updates the network share.
		/// </summary>
		/// <param name="sender">The Button object that triggered the event.</param>
		/// <param name="e">Arguments associated with the event.</param>
		private void EditNetworkShareOKButton_Click( object sender, EventArgs e )
			{
			// The trimmed text is what is both verified and stored, so surrounding blanks never
			// reach the share.
			string driveRemotePath = NetworkShareCustomPathRadioText.Text.Trim();

			//Do not allow editing of busy objects
			if (AppContext.HasBackupFor(Share))
				{
				// The dialog stays open and nothing on the share changes while a backup for it
				// runs.
				ShowError(Messages.ERR_EditObjectFailed1( ) + Share.GetDisplayName( ) + Messages.ERR_EditObjectFailed2( ));
				return;
				}

			//Verify the remote path
			if (!Share.VerifyCustomName(this, driveRemotePath))
				{
				// VerifyCustomName is given this form as its owner; the handler only moves focus
				// here, and the share is still unmodified.
				NetworkShareCustomPathRadioText.Focus( );//Problem path
				return;
				}

			//Otherwise, the input is valid

			//Commit any changes to the network share
			Share.CustomName = driveRemotePath;
			Share.ReconnectAtLogin = NetworkShareReconnectCheckBox.Checked;
			// All three properties are written only after both checks passed, so a rejected OK
			// leaves the share untouched.
			Share.RemoteCredentialsResourceName = NetworkShareCredentialsControl.GetResourceName( );

			//Apply all changes to the database
			AppContext.SaveSystemReport( );
			// Closing happens after the save; if SaveSystemReport throws, this line is skipped and
			// the dialog stays open.
			DialogResult = DialogResult.OK;
			}

		/// <summary>
		/// Handles the NetworkShareCustomPathRadio's CheckedChanged event, which disables or enables the custom remote path text box as appropriate.
		/// </summary>
		/// <param name="sender">The RadioButton object that triggered the event.</param>
		/// <param name="e">Arguments associated with the event.</param>
		private void NetworkShareCustomPathRadio_CheckedChanged( object sender, EventArgs e )
			{
			// Both radios share this handler, so it also runs for the radio being cleared.
			// Choosing the default share copies DefaultPath into the box so OK stores it.
			if (NetworkShareRemoteShareRadio.Checked)
				NetworkShareCustomPathRadioText.Text = Share.DefaultPath;

			ContinueFromRemoteSelection( );
			}

		/// <summary>
		/// Handles the NetworkShareCustomCredentialsButton's Click event, which displays the NetworkCredentialsDialog.
		/// </summary>
		/// <param name="sender">The Button object that triggered the event.</param>
		/// <param name="e">Arguments associated with the event.</param>
		private void NetworkShareCustomCredentialsButton_Click( object sender, EventArgs e )
			{
			//Show the network credentials dialog
			NetworkCredentialsDialog credentialsForm = new NetworkCredentialsDialog( );
			// Shown modally with this form as owner, so the handler waits here until the
			// credentials dialog closes.
			credentialsForm.ShowDialog( this );

			// Runs whatever the credentials dialog returned, so credentials added there appear in
			// the list without reopening this dialog.
			NetworkShareCredentialsControl.UpdateResourceList( );
			}

		/// <summary>
		/// Handles the NetworkShareRemotePathGroup's Enter event, which simply updates the panel states accordingly.
		/// </summary>
		/// <param name="sender">The GroupBox object that triggered the event.</param>
		/// <param name="e">Arguments associated with the event.</param>
		private void NetworkShareRemotePathGroup_Enter( object sender, EventArgs e )
			{
			ContinueFromRemoteSelection( );
			}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose( bool disposing )
			{
			if (disposing && (components != null))
				components.Dispose( );

			base.Dispose( disposing );
			}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent( )
			{
            this.components = new System.ComponentModel.Container();
            this.NetworkShareRemotePathGroup = new System.Windows.Forms.GroupBox();
            this.NetworkShareRemoteShareRadio = new System.Windows.Forms.RadioButton();
            this.NetworkShareCustomPathRadio = new System.Windows.Forms.RadioButton();
            this.NetworkShareCustomPathRadioText = new System.Windows.Forms.TextBox();
            this.NetworkShareOKButton = new System.Windows.Forms.Button();
            this.NetworkShareCancelButton = new System.Windows.Forms.Button();
            this.ControlToolTips = new System.Windows.Forms.ToolTip(this.components);
            this.NetworkShareCustomCredentialsButton = new System.Windows.Forms.Button();
            this.NetworkShareCredentialsControl = new ResourceCredentialControl();
            this.NetworkShareReconnectCheckBox = new System.Windows.Forms.CheckBox();
            this.NetworkSharePermanentSiloLabel = new System.Windows.Forms.Label();
            this.NetworkShareSiloObjectName = new System.Windows.Forms.Label();
            this.NetworkShareComputerName = new System.Windows.Forms.Label();
            this.NetworkShareRemotePathGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // NetworkShareRemotePathGroup
            // 
            this.NetworkShareRemotePathGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.NetworkShareRemotePathGroup.Controls.Add(this.NetworkShareRemoteShareRadio);
            this.NetworkShareRemotePathGroup.Controls.Add(this.NetworkShareCustomPathRadio);
            this.NetworkShareRemotePathGroup.Controls.Add(this.NetworkShareCustomPathRadioText);
            this.NetworkShareRemotePathGroup.Location = new System.Drawing.Point(12, 68);
            this.NetworkShareRemotePathGroup.Name = "NetworkShareRemotePathGroup";
            this.NetworkShareRemotePathGroup.Size = new System.Drawing.Size(407, 80);
            this.NetworkShareRemotePathGroup.TabIndex = 5;
            this.NetworkShareRemotePathGroup.TabStop = false;
            this.NetworkShareRemotePathGroup.Text = "Remote share path to use ..";
            // 
            // NetworkShareRemoteShareRadio
            // 
            this.NetworkShareRemoteShareRadio.AutoSize = true;
            this.NetworkShareRemoteShareRadio.Location = new System.Drawing.Point(31, 19);
            this.NetworkShareRemoteShareRadio.Name = "NetworkShareRemoteShareRadio";
            this.NetworkShareRemoteShareRadio.Size = new System.Drawing.Size(107, 17);
            this.NetworkShareRemoteShareRadio.TabIndex = 0;
            this.NetworkShareRemoteShareRadio.TabStop = true;
            this.NetworkShareRemoteShareRadio.Text = "Default Share";
            this.ControlToolTips.SetToolTip(this.NetworkShareRemoteShareRadio, "Connect to the default share of the computer.");
            this.NetworkShareRemoteShareRadio.UseVisualStyleBackColor = true;
            this.NetworkShareRemoteShareRadio.CheckedChanged += new System.EventHandler(this.NetworkShareCustomPathRadio_CheckedChanged);
            // 
            // NetworkShareCustomPathRadio
            // 
            this.NetworkShareCustomPathRadio.AutoSize = true;
            this.NetworkShareCustomPathRadio.Location = new System.Drawing.Point(32, 45);
            this.NetworkShareCustomPathRadio.Name = "NetworkShareCustomPathRadio";
            this.NetworkShareCustomPathRadio.Size = new System.Drawing.Size(14, 13);
            this.NetworkShareCustomPathRadio.TabIndex = 1;
            this.NetworkShareCustomPathRadio.TabStop = true;
            this.NetworkShareCustomPathRadio.UseVisualStyleBackColor = true;
            this.NetworkShareCustomPathRadio.CheckedChanged += new System.EventHandler(this.NetworkShareCustomPathRadio_CheckedChanged);
            // 
            // NetworkShareCustomPathRadioText
            // 
            this.NetworkShareCustomPathRadioText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.NetworkShareCustomPathRadioText.Location = new System.Drawing.Point(52, 42);
            this.NetworkShareCustomPathRadioText.Name = "NetworkShareCustomPathRadioText";
            this.NetworkShareCustomPathRadioText.Size = new System.Drawing.Size(339, 20);
            this.NetworkShareCustomPathRadioText.TabIndex = 2;
            this.ControlToolTips.SetToolTip(this.NetworkShareCustomPathRadioText, Messages.NetShareDiagCustomPathToolTip());
            // 
            // NetworkShareOKButton
            // 
            this.NetworkShareOKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NetworkShareOKButton.Location = new System.Drawing.Point(425, 87);
            this.NetworkShareOKButton.Name = "NetworkShareOKButton";
            this.NetworkShareOKButton.Size = new System.Drawing.Size(75, 23);
            this.NetworkShareOKButton.TabIndex = 6;
            this.NetworkShareOKButton.Text = "OK";
            this.NetworkShareOKButton.UseVisualStyleBackColor = true;
            this.NetworkShareOKButton.Click += new System.EventHandler(this.EditNetworkShareOKButton_Click);
            // 
            // NetworkShareCancelButton
            // 
            this.NetworkShareCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NetworkShareCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.NetworkShareCancelButton.Location = new System.Drawing.Point(425, 116);
            this.NetworkShareCancelButton.Name = "NetworkShareCancelButton";
            this.NetworkShareCancelButton.Size = new System.Drawing.Size(75, 23);
            this.NetworkShareCancelButton.TabIndex = 7;
            this.NetworkShareCancelButton.Text = "Cancel";
            this.NetworkShareCancelButton.UseVisualStyleBackColor = true;
            // 
            // NetworkShareCustomCredentialsButton
            // 
            this.NetworkShareCustomCredentialsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NetworkShareCustomCredentialsButton.AutoSize = true;
            this.NetworkShareCustomCredentialsButton.Location = new System.Drawing.Point(388, 35);
            this.NetworkShareCustomCredentialsButton.Name = "NetworkShareCustomCredentialsButton";
            this.NetworkShareCustomCredentialsButton.Size = new System.Drawing.Size(112, 23);
            this.NetworkShareCustomCredentialsButton.TabIndex = 4;
            this.NetworkShareCustomCredentialsButton.Text = "New Credentials ...";
            this.ControlToolTips.SetToolTip(this.NetworkShareCustomCredentialsButton, "Show Network Credentials dialog to create new credentials for this remote share.");
            this.NetworkShareCustomCredentialsButton.UseVisualStyleBackColor = true;
            this.NetworkShareCustomCredentialsButton.Click += new System.EventHandler(this.NetworkShareCustomCredentialsButton_Click);
            // 
            // NetworkShareCredentialsControl
            // 
            this.NetworkShareCredentialsControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.NetworkShareCredentialsControl.Location = new System.Drawing.Point(40, 39);
            this.NetworkShareCredentialsControl.Name = "NetworkShareCredentialsControl";
            this.NetworkShareCredentialsControl.Size = new System.Drawing.Size(336, 14);
            this.NetworkShareCredentialsControl.TabIndex = 3;
            this.ControlToolTips.SetToolTip(this.NetworkShareCredentialsControl, "Authenticate as this user when connecting to this remote share.");
            // 
            // NetworkShareReconnectCheckBox
            // 
            this.NetworkShareReconnectCheckBox.AutoSize = true;
            this.NetworkShareReconnectCheckBox.Checked = true;
            this.NetworkShareReconnectCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.NetworkShareReconnectCheckBox.Location = new System.Drawing.Point(397, 14);
            this.NetworkShareReconnectCheckBox.Name = "NetworkShareReconnectCheckBox";
            this.NetworkShareReconnectCheckBox.Size = new System.Drawing.Size(103, 17);
            this.NetworkShareReconnectCheckBox.TabIndex = 2;
            this.NetworkShareReconnectCheckBox.Text = "Reconnect Share";
            this.ControlToolTips.SetToolTip(this.NetworkShareReconnectCheckBox, "Check to automatically reconnect this network share each time you log in.");
            this.NetworkShareReconnectCheckBox.UseVisualStyleBackColor = true;
            this.NetworkShareReconnectCheckBox.Visible = false;
            // 
            // NetworkSharePermanentSiloLabel
            // 
            this.NetworkSharePermanentSiloLabel.AutoSize = true;
            this.NetworkSharePermanentSiloLabel.Location = new System.Drawing.Point(97, 13);
            this.NetworkSharePermanentSiloLabel.Name = "NetworkSharePermanentSiloLabel";
            this.NetworkSharePermanentSiloLabel.Size = new System.Drawing.Size(112, 13);
            this.NetworkSharePermanentSiloLabel.TabIndex = 1;
            this.NetworkSharePermanentSiloLabel.Text = "Permanent Silo to use ";
            this.NetworkSharePermanentSiloLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // NetworkShareSiloObjectName
            // 
            this.NetworkShareSiloObjectName.AutoSize = true;
            this.NetworkShareSiloObjectName.Location = new System.Drawing.Point(12, 13);
            this.NetworkShareSiloObjectName.Name = "NetworkShareSiloObjectName";
            this.NetworkShareSiloObjectName.Size = new System.Drawing.Size(79, 13);
            this.NetworkShareSiloObjectName.TabIndex = 0;
            this.NetworkShareSiloObjectName.Text = "Share name is ";
            // 
            // NetworkShareComputerName
            // 
            this.NetworkShareComputerName.AutoSize = true;
            this.NetworkShareComputerName.Location = new System.Drawing.Point(12, 154);
            this.NetworkShareComputerName.Name = "NetworkShareComputerName";
            this.NetworkShareComputerName.Size = new System.Drawing.Size(88, 13);
            this.NetworkShareComputerName.TabIndex = 8;
            this.NetworkShareComputerName.Text = "Share path ... \\\\";
            // 
            // EditNetworkShareDialog
            // 
            this.AcceptButton = this.NetworkShareOKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.NetworkShareCancelButton;
            this.ClientSize = new System.Drawing.Size(524, 176);
            this.Controls.Add(this.NetworkShareComputerName);
            this.Controls.Add(this.NetworkSharePermanentSiloLabel);
            this.Controls.Add(this.NetworkShareSiloObjectName);
            this.Controls.Add(this.NetworkShareCustomCredentialsButton);
            this.Controls.Add(this.NetworkShareCredentialsControl);
            this.Controls.Add(this.NetworkShareReconnectCheckBox);
            this.Controls.Add(this.NetworkShareRemotePathGroup);
            this.Controls.Add(this.NetworkShareOKButton);
            this.Controls.Add(this.NetworkShareCancelButton);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(1000, 220);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(520, 215);
            this.Name = "EditNetworkShareDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "EditNetworkShareDialog";
            this.Load += new System.EventHandler(this.EditNetworkShareDialog_Load);
            this.NetworkShareRemotePathGroup.ResumeLayout(false);
            this.NetworkShareRemotePathGroup.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

			}

		#endregion
		}
	}
