/*
 * Edits one mapped drive held in the Drive field, which the caller must set before the form loads
 * because the Load handler reads it at once. Load copies the drive's values into the controls and
 * checks the custom-path radio. The shared radio handler and the enable helper keep the path text
 * box editable only while that radio is chosen. OK rejects a drive with a running backup and lets
 * the drive validate the trimmed path. It then writes CustomName and ReconnectAtLogin, saves
 * through AppContext and closes with DialogResult.OK. Cancel closes through its designer-set
 * DialogResult.Cancel and leaves the drive untouched.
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
	/// Represents the EditMappedDriveDialog form used for editing the properties of a mapped network drive.
	/// </summary>
	public class EditMappedDriveDialog :LimitSizingForm
		{
		/// <summary>
		/// The mapped drive edited by this dialog.
		/// </summary>
		internal MappedDrive Drive;

		private IContainer components;
		private Label EditMappedDriveLetterLabel;
		private Label EditMappedDriveLocalPathLabel;
		private Label EditMappedDriveLabel;
		private CheckBox ReconnectCheckBox;
		private GroupBox EditMappedDriveRemotePathGroup;
		private RadioButton EditMappedRemoteSharePathRadio;
		private RadioButton EditMappedCustomRemotePathRadio;
		private TextBox EditMappedCustomRemotePathTextBox;
		private Button EditMappedDriveOKButton;
		private Button EditMappedDriveDriveCancelButton;
		private ToolTip ControlToolTips;

		/// <summary>
		/// Default public constructor.
		/// </summary>
		public EditMappedDriveDialog( )
			{
			InitializeComponent( );
			}

		/// <summary>
		/// Handles the EditMappedDriveDialog's Load event.
		/// </summary>
		/// <param name="sender">The LimitSizingForm object that triggered the event.</param>
		/// <param name="e">Arguments associated with the event.</param>
		private void EditMappedDriveDialog_Load( object sender, EventArgs e )
			{
			Text = Messages.MappedDriveDiagEditTitlePre( ) + Drive.GetDisplayName( );

			// The check box is hidden in the designer, yet OK still writes its value back, so
			// loading the stored value here keeps ReconnectAtLogin unchanged on save.
			ReconnectCheckBox.Checked = Drive.ReconnectAtLogin;

			EditMappedDriveLocalPathLabel.Text = Drive.DefaultPath;

			// Setting Checked raises CheckedChanged, so the radio handler runs before the next
			// line fills the box. The share radio is unchecked, so the handler leaves the text
			// alone and the display name set next is what the user sees.
			EditMappedCustomRemotePathRadio.Checked = true;
			EditMappedCustomRemotePathTextBox.Text = Drive.GetDisplayName( );

			EditMappedRemoteSharePathRadio.Text = Messages.NetShareDiagEditRemoteGroup_NetworkShare( ) + Drive.DefaultPath;

			// Appends to the designer text, so the label reads its fixed prefix, the separator and
			// the formatted creation date.
			EditMappedDriveLetterLabel.Text += Messages.LabelSeparator( ) + DateFormatter.Format( Drive.CreatedDate );

			RefreshToolTip( );
			EditMappedDriveContinueWhenSelected( );
			}

		/// <summary>
		/// Turns the tool tips on or off according to the settings.
		/// </summary>
		internal void RefreshToolTip( )
			{
			ControlToolTips.Active = AppContext.settings.ShowToolTips;
			}

		/// <summary>
		/// Enables or disables the custom remote path text box depending on whether the custom path radio button is selected.
		/// </summary>
		private void EditMappedDriveContinueWhenSelected( )
			{
			// Choosing the default share disables the box, but its text still holds the path that
			// OK will save.
			EditMappedCustomRemotePathTextBox.Enabled = EditMappedCustomRemotePathRadio.Checked;
			}

		/// <summary>
		/// Handles the EditMappedDriveOKButton's Click event, which validates the remote path input and updates the mapped drive.
		/// </summary>
		/// <param name="sender">The Button object that triggered the event.</param>
		/// <param name="e">Arguments associated with the event.</param>
		private void EditMappedDriveOKButton_Click( object sender, EventArgs e )
			{
			// Trimmed once and reused, so input such as "  X  " is both verified and stored as
			// "X".
			string driveRemotePath = EditMappedCustomRemotePathTextBox.Text.Trim( );

			//Do not allow editing of busy objects
			if (AppContext.HasBackupFor(Drive))
				{
				// The dialog stays open and the drive is unchanged, so the user can cancel or
				// press OK again later.
				ShowError(Messages.ERR_EditObjectFailed1( ) + Drive.GetDisplayName( ) + Messages.ERR_EditObjectFailed2( ));
				return;
				}

			//Verify the remote path
			if (!Drive.VerifyCustomName(this, driveRemotePath))
				{
				// VerifyCustomName receives this form as its owner; on failure only the focus
				// moves, and nothing on the drive has been changed yet.
				EditMappedCustomRemotePathTextBox.Focus( );//Problem path
				return;
				}

			//Otherwise, the input is valid

			//Commit all property changes to the mapped drive
			Drive.CustomName = driveRemotePath;
			// Both properties are set only after every check passed, so a rejected OK never leaves
			// the drive half edited.
			Drive.ReconnectAtLogin = ReconnectCheckBox.Checked;

			//Apply all changes to the database
			AppContext.SaveSystemReport( );
			// Setting DialogResult closes the modal form. If SaveSystemReport throws, this line is
			// skipped and the dialog stays open.
			DialogResult = DialogResult.OK;
			}

		/// <summary>
		/// Handles the EditMappedDriveCustomPathRadio's CheckedChanged event, which enables or disables the remote path text box.
		/// </summary>
		/// <param name="sender">The RadioButton objet that triggered the event.</param>
		/// <param name="e">Arguments associated with the event.</param>
		private void EditMappedDriveCustomPathRadio_CheckedChanged( object sender, EventArgs e )
			{
			// Both radios share this handler, so it runs for the radio being cleared and for the
			// one being checked. When the default share is chosen, its DefaultPath is copied into
			// the box, so OK saves that path as the custom name.
			if (EditMappedRemoteSharePathRadio.Checked)
				EditMappedCustomRemotePathTextBox.Text = Drive.DefaultPath;

			EditMappedDriveContinueWhenSelected( );
			}

		/// <summary>
		/// Handles the EditMappedDriveRemotePathGroup's Enter event, which updates the state of the remote path text box.
		/// </summary>
		/// <param name="sender">The GroupBox object that triggered the event.</param>
		/// <param name="e">Arguments associated with the event.</param>
		private void EditMappedDriveRemotePathGroup_Enter( object sender, EventArgs e )
			{
			EditMappedDriveContinueWhenSelected( );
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
            this.ControlToolTips = new System.Windows.Forms.ToolTip(this.components);
            this.ReconnectCheckBox = new System.Windows.Forms.CheckBox();
            this.EditMappedRemoteSharePathRadio = new System.Windows.Forms.RadioButton();
            this.EditMappedDriveOKButton = new System.Windows.Forms.Button();
            this.EditMappedDriveDriveCancelButton = new System.Windows.Forms.Button();
            this.EditMappedDriveLetterLabel = new System.Windows.Forms.Label();
            this.EditMappedDriveLocalPathLabel = new System.Windows.Forms.Label();
            this.EditMappedDriveLabel = new System.Windows.Forms.Label();
            this.EditMappedDriveRemotePathGroup = new System.Windows.Forms.GroupBox();
            this.EditMappedCustomRemotePathRadio = new System.Windows.Forms.RadioButton();
            this.EditMappedCustomRemotePathTextBox = new System.Windows.Forms.TextBox();
            this.EditMappedDriveRemotePathGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // ReconnectCheckBox
            // 
            this.ReconnectCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ReconnectCheckBox.AutoSize = true;
            this.ReconnectCheckBox.Checked = true;
            this.ReconnectCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ReconnectCheckBox.Location = new System.Drawing.Point(289, 13);
            this.ReconnectCheckBox.Name = "ReconnectCheckBox";
            this.ReconnectCheckBox.Size = new System.Drawing.Size(103, 17);
            this.ReconnectCheckBox.TabIndex = 3;
            this.ReconnectCheckBox.Text = "Reconnect Drive";
            this.ControlToolTips.SetToolTip(this.ReconnectCheckBox, "Check to automatically reconnect this drive each time you log in.");
            this.ReconnectCheckBox.UseVisualStyleBackColor = true;
            this.ReconnectCheckBox.Visible = false;
            // 
            // EditMappedRemoteSharePathRadio
            // 
            this.EditMappedRemoteSharePathRadio.AutoSize = true;
            this.EditMappedRemoteSharePathRadio.Location = new System.Drawing.Point(31, 19);
            this.EditMappedRemoteSharePathRadio.Name = "EditMappedRemoteSharePathRadio";
            this.EditMappedRemoteSharePathRadio.Size = new System.Drawing.Size(107, 17);
            this.EditMappedRemoteSharePathRadio.TabIndex = 0;
            this.EditMappedRemoteSharePathRadio.TabStop = true;
            this.EditMappedRemoteSharePathRadio.Text = "Default Share";
            this.ControlToolTips.SetToolTip(this.EditMappedRemoteSharePathRadio, "Connect to the default share of the computer.");
            this.EditMappedRemoteSharePathRadio.UseVisualStyleBackColor = true;
            this.EditMappedRemoteSharePathRadio.CheckedChanged += new System.EventHandler(this.EditMappedDriveCustomPathRadio_CheckedChanged);
            // 
            // EditMappedDriveOKButton
            // 
            this.EditMappedDriveOKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.EditMappedDriveOKButton.Location = new System.Drawing.Point(317, 58);
            this.EditMappedDriveOKButton.Name = "EditMappedDriveOKButton";
            this.EditMappedDriveOKButton.Size = new System.Drawing.Size(75, 23);
            this.EditMappedDriveOKButton.TabIndex = 6;
            this.EditMappedDriveOKButton.Text = "OK";
            this.EditMappedDriveOKButton.UseVisualStyleBackColor = true;
            this.EditMappedDriveOKButton.Click += new System.EventHandler(this.EditMappedDriveOKButton_Click);
            // 
            // EditMappedDriveDriveCancelButton
            // 
            this.EditMappedDriveDriveCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.EditMappedDriveDriveCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.EditMappedDriveDriveCancelButton.Location = new System.Drawing.Point(317, 87);
            this.EditMappedDriveDriveCancelButton.Name = "EditMappedDriveDriveCancelButton";
            this.EditMappedDriveDriveCancelButton.Size = new System.Drawing.Size(75, 23);
            this.EditMappedDriveDriveCancelButton.TabIndex = 7;
            this.EditMappedDriveDriveCancelButton.Text = "Cancel";
            this.EditMappedDriveDriveCancelButton.UseVisualStyleBackColor = true;
            // 
            // EditMappedDriveLetterLabel
            // 
            this.EditMappedDriveLetterLabel.AutoSize = true;
            this.EditMappedDriveLetterLabel.Location = new System.Drawing.Point(27, 133);
            this.EditMappedDriveLetterLabel.Name = "EditMappedDriveLetterLabel";
            this.EditMappedDriveLetterLabel.Size = new System.Drawing.Size(88, 13);
            this.EditMappedDriveLetterLabel.TabIndex = 5;
            this.EditMappedDriveLetterLabel.Text = "Mapped drive of ";
            // 
            // EditMappedDriveLocalPathLabel
            // 
            this.EditMappedDriveLocalPathLabel.AutoSize = true;
            this.EditMappedDriveLocalPathLabel.Location = new System.Drawing.Point(96, 13);
            this.EditMappedDriveLocalPathLabel.Name = "EditMappedDriveLocalPathLabel";
            this.EditMappedDriveLocalPathLabel.Size = new System.Drawing.Size(108, 13);
            this.EditMappedDriveLocalPathLabel.TabIndex = 2;
            this.EditMappedDriveLocalPathLabel.Text = "Map drive letter as ...";
            this.EditMappedDriveLocalPathLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // EditMappedDriveLabel
            // 
            this.EditMappedDriveLabel.AutoSize = true;
            this.EditMappedDriveLabel.Location = new System.Drawing.Point(15, 13);
            this.EditMappedDriveLabel.Name = "EditMappedDriveLabel";
            this.EditMappedDriveLabel.Size = new System.Drawing.Size(75, 13);
            this.EditMappedDriveLabel.TabIndex = 0;
            this.EditMappedDriveLabel.Text = "On computer ..";
            // 
            // EditMappedDriveRemotePathGroup
            // 
            this.EditMappedDriveRemotePathGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.EditMappedDriveRemotePathGroup.Controls.Add(this.EditMappedRemoteSharePathRadio);
            this.EditMappedDriveRemotePathGroup.Controls.Add(this.EditMappedCustomRemotePathRadio);
            this.EditMappedDriveRemotePathGroup.Controls.Add(this.EditMappedCustomRemotePathTextBox);
            this.EditMappedDriveRemotePathGroup.Location = new System.Drawing.Point(18, 42);
            this.EditMappedDriveRemotePathGroup.Name = "EditMappedDriveRemotePathGroup";
            this.EditMappedDriveRemotePathGroup.Size = new System.Drawing.Size(293, 80);
            this.EditMappedDriveRemotePathGroup.TabIndex = 4;
            this.EditMappedDriveRemotePathGroup.TabStop = false;
            this.EditMappedDriveRemotePathGroup.Text = "Remote share drive path to use ...";
            // 
            // EditMappedCustomRemotePathRadio
            // 
            this.EditMappedCustomRemotePathRadio.AutoSize = true;
            this.EditMappedCustomRemotePathRadio.Location = new System.Drawing.Point(32, 45);
            this.EditMappedCustomRemotePathRadio.Name = "EditMappedCustomRemotePathRadio";
            this.EditMappedCustomRemotePathRadio.Size = new System.Drawing.Size(14, 13);
            this.EditMappedCustomRemotePathRadio.TabIndex = 1;
            this.EditMappedCustomRemotePathRadio.TabStop = true;
            this.EditMappedCustomRemotePathRadio.UseVisualStyleBackColor = true;
            this.EditMappedCustomRemotePathRadio.CheckedChanged += new System.EventHandler(this.EditMappedDriveCustomPathRadio_CheckedChanged);
            // 
            // EditMappedCustomRemotePathTextBox
            // 
            this.EditMappedCustomRemotePathTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.EditMappedCustomRemotePathTextBox.Location = new System.Drawing.Point(52, 42);
            this.EditMappedCustomRemotePathTextBox.Name = "EditMappedCustomRemotePathTextBox";
            this.EditMappedCustomRemotePathTextBox.Size = new System.Drawing.Size(225, 20);
            this.EditMappedCustomRemotePathTextBox.TabIndex = 2;
            // 
            // EditMappedDriveDialog
            // 
            this.AcceptButton = this.EditMappedDriveOKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.EditMappedDriveDriveCancelButton;
            this.ClientSize = new System.Drawing.Size(404, 156);
            this.Controls.Add(this.EditMappedDriveLetterLabel);
            this.Controls.Add(this.EditMappedDriveLocalPathLabel);
            this.Controls.Add(this.EditMappedDriveLabel);
            this.Controls.Add(this.ReconnectCheckBox);
            this.Controls.Add(this.EditMappedDriveRemotePathGroup);
            this.Controls.Add(this.EditMappedDriveOKButton);
            this.Controls.Add(this.EditMappedDriveDriveCancelButton);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(800, 195);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(420, 195);
            this.Name = "EditMappedDriveDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Mapped drive - ";
            this.Load += new System.EventHandler(this.EditMappedDriveDialog_Load);
            this.EditMappedDriveRemotePathGroup.ResumeLayout(false);
            this.EditMappedDriveRemotePathGroup.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

			}

		#endregion
		}
	}
