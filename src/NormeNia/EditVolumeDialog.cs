/*
 * Edits one disk volume held in the Volume field, which must be set before the form loads. The
 * resource is cast with as to DriveResource or RemovableDisk, and the load, enable, commit and
 * radio steps branch on which cast succeeded. Any other NetworkResource gets only the shared label
 * and reconnect handling. The visible reconnect check box drives the hidden unhide check box,
 * whose value becomes ReconnectAtLogin. The label radios copy a chosen name into the text box. OK
 * validates the name, commits it through DiskVolumeCommit, saves through AppContext and closes
 * with DialogResult.OK.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using a;
using App.Archiving;
using ArchiveStorage;
using Nodes;
using Scheduling;
using AppContext = App.Archiving.AppContext;

namespace NormeNia
	{
	/// <summary>
	/// Represents the form EditVolumeDialog used for editing the properties of a disk volume.
	/// </summary>
	public class EditVolumeDialog :LimitSizingForm
		{
		/// <summary>
		/// The volume edited by this dialog.
		/// </summary>
		internal NetworkResource Volume;

		private IContainer components;
		private Button EditDriveOKButton;
		private Button EditDriveCancelButton;
		private ToolTip ControlToolTips;
		private CheckBox EditDriveUnhideCheckBox;
		private TextBox EditDriveLabelText;
		private GroupBox EditDriveLabelGroup;
		private RadioButton EditDriveDefaultLabelRadio;
		private RadioButton EditDriveCustomLabelRadio;
		private RadioButton EditDriveNoLabelRadio;
		private CheckBox EditDriveReconnectCheckBox;
		private Label EditDriveSystemHidden;
		private Label EditDriveLetterDisplay;
		private Label EditDriveReconnectLabel;

		/// <summary>
		/// Default public constructor.
		/// </summary>
		public EditVolumeDialog( )
			{
			InitializeComponent( );
			}

		/// <summary>
		/// Handles the EditDriveDialog's Load event.
		/// </summary>
		/// <param name="sender">The LimitSizingForm object that triggered the event.</param>
		/// <param name="e">Arguments associated with the event.</param>
		private void EditDriveDialog_Load( object sender, EventArgs e )
			{
			Text = Messages.EditVolDiagTitlePre( ) + Volume.GetDisplayName( );

			// At most one of these casts is expected to succeed; both stay null for any other
			// resource type, and the reconnect box then keeps its designer default of unchecked.
			DriveResource physicalDrive = Volume as DriveResource;
			RemovableDisk virtualDrive = Volume as RemovableDisk;

			//Set the checkbox accordingly
			if (virtualDrive != null)
				EditDriveReconnectCheckBox.Checked = true;
			else if (physicalDrive != null)
				EditDriveReconnectCheckBox.Checked = physicalDrive.ReconnectDriveLetter;
			// This must follow the reconnect box, because setting that box raised CheckedChanged
			// and copied its value into this one. This line restores the stored ReconnectAtLogin,
			// so loading alone changes nothing.
			EditDriveUnhideCheckBox.Checked = Volume.ReconnectAtLogin;

			// A DriveLetter of 0 leaves the label empty instead of being formatted into the
			// message.
			EditDriveLetterDisplay.Text = Volume.DriveLetter != 0 ? string.Format(
				Messages.EditVolDiagReconnectLabelPre( ), Volume.DriveLetter ) : string.Empty;

			// Raises CheckedChanged. Neither other label radio is checked, so the handler changes
			// no text and only enables the box, which the stored CustomName fills next.
			EditDriveNoLabelRadio.Checked = true;
			EditDriveLabelText.Text = Volume.CustomName;

			EditDriveDefaultLabelRadio.Text = Messages.EditVolDiagCustomLabel( ) + Volume.DefaultName;

			if (physicalDrive != null)
				EditDriveCustomLabelRadio.Text = Messages.EditVolDiagDefaultLabel( ) + physicalDrive.DefaultVolumeLabel;
			else if (virtualDrive != null)
				{
				// A RemovableDisk gets a fixed message on this radio and the radio is disabled, so
				// the handler branch that copies DefaultVolumeLabel only runs for a DriveResource.
				EditDriveCustomLabelRadio.Text = Messages.EditVolDiagNoVirtualLabel( );
				EditDriveCustomLabelRadio.Enabled = false;
				}

			// Appends to the designer text: the fixed prefix, the separator, then the formatted
			// creation date.
			EditDriveReconnectLabel.Text += Messages.LabelSeparator( ) + DateFormatter.Format( Volume.CreatedDate );

			RefreshToolTip( );
			EditDriveContinueWhenSelected( );
			}

		/// <summary>
		/// Turns the tool tips on or off according to the settings.
		/// </summary>
		internal void RefreshToolTip( )
			{
			ControlToolTips.Active = AppContext.settings.ShowToolTips;
			}

		/// <summary>
		/// Enables or disables the reconnect check box and the custom label text box as appropriate.
		/// </summary>
		private void EditDriveContinueWhenSelected( )
			{
			// Only the first character of the converted system directory is used.
			// IsNullOrWhiteSpace guards the [0] index, and char.ToUpper lets a result starting
			// with 'c' match a DriveLetter of 'C'.
			string windowsDrive = ControlHelper._ToUNCPath( Environment.SystemDirectory );
			//Account for whitespace
			bool isSystemDrive = Volume != null && !string.IsNullOrWhiteSpace( windowsDrive ) && char.ToUpper( windowsDrive[0] ) == Volume.DriveLetter;

			//Not offered for the system drive or removable disks
			EditDriveReconnectCheckBox.Enabled = Volume != null && !isSystemDrive && !( Volume is RemovableDisk );
			// The reconnect box above is enabled only for a non-null volume that is neither the
			// system drive nor a RemovableDisk. The label box is editable only under
			// EditDriveNoLabelRadio, while the other radios fill it and lock it.
			EditDriveLabelText.Enabled = EditDriveNoLabelRadio.Checked;
			}

		/// <summary>
		/// Makes the hidden reconnect check box follow the visible one.
		/// </summary>
		private void ContinueFromReconnectChecked( )
			{
			// The copy runs in one direction only, so after any toggle the hidden box holds the
			// visible box's value, which DiskVolumeCommit saves as ReconnectAtLogin.
			EditDriveUnhideCheckBox.Checked = EditDriveReconnectCheckBox.Checked;
			}

		/// <summary>
		/// Handles the EditDriveOKButton's Click event, which validates the custom label and updates the volume.
		/// </summary>
		/// <param name="sender">The Button object that triggered the event.</param>
		/// <param name="e">Arguments associated with the event.</param>
		private void EditDriveOKButton_Click( object sender, EventArgs e )
			{
			// The trimmed label is both verified and stored.
			string driveLabel = EditDriveLabelText.Text.Trim( );

			//Do not allow editing of busy objects
			if (AppContext.HasBackupFor(Volume))
				{
				// The dialog stays open and the volume is unchanged while a backup for it runs.
				ShowError(Messages.ERR_EditObjectFailed1( ) + Volume.GetDisplayName( ) + Messages.ERR_EditObjectFailed2( ));
				return;
				}

			//Verify the volume's label
			if (!Volume.VerifyCustomName( this, driveLabel ))
				{
				// Nothing has been written to the volume yet, so a failed check leaves it as it
				// was.
				EditDriveLabelText.Focus( );//Problem label
				return;
				}
			//Otherwise, the input is valid

			//Commit all changes to the volume
			DiskVolumeCommit( driveLabel );

			//Apply all changes to the database
			AppContext.SaveSystemReport( );
			// Setting DialogResult closes the modal form only after the save; if SaveSystemReport
			// throws, the form stays open.
			DialogResult = DialogResult.OK;
			}

		/// <summary>
		/// Writes the dialog's settings to the volume.
		/// </summary>
		/// <param name="driveLabel">The label to store.</param>
		private void DiskVolumeCommit( string driveLabel )
			{
			// ReconnectDriveLetter exists only on DriveResource. For other resource types, the
			// reconnect box reaches the volume only through the hidden box and ReconnectAtLogin.
			DriveResource physicalDrive = Volume as DriveResource;
			if (physicalDrive != null)
				physicalDrive.ReconnectDriveLetter = EditDriveReconnectCheckBox.Checked;

			// Whichever radio was chosen, the text box holds the label to keep, so it is always
			// stored as CustomName.
			Volume.CustomName = driveLabel;
			Volume.ReconnectAtLogin = EditDriveUnhideCheckBox.Checked;
			}

		/// <summary>
		/// Handles the label radio buttons' CheckedChanged event, which fills in the chosen label and enables or disables the custom label text box as appropriate.
		/// </summary>
		/// <param name="sender">The RadioButton object that triggered the event.</param>
		/// <param name="e">Arguments associated with the event.</param>
		private void EditDriveLabelRadio_CheckedChanged( object sender, EventArgs e )
			{
			DriveResource physicalDrive = Volume as DriveResource;

			// All three radios share this handler, so it also runs for the radio being cleared. A
			// DriveResource under the custom radio gets its DefaultVolumeLabel, the default radio
			// gets DefaultName, and EditDriveNoLabelRadio keeps the typed text.
			if (physicalDrive != null && EditDriveCustomLabelRadio.Checked)
				EditDriveLabelText.Text = physicalDrive.DefaultVolumeLabel;
			else if (EditDriveDefaultLabelRadio.Checked)
				EditDriveLabelText.Text = Volume.DefaultName;

			EditDriveContinueWhenSelected( );
			}

		/// <summary>
		/// Handles the EditDriveReconnectCheckBox's CheckedChanged event, which updates the hidden reconnect check box.
		/// </summary>
		/// <param name="sender">The CheckBox object that triggered the event.</param>
		/// <param name="e">Arguments associated with the event.</param>
		private void EditDriveReconnectCheckBox_CheckedChanged( object sender, EventArgs e )
			{
			ContinueFromReconnectChecked( );
			}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose( bool disposing )
			{
			if (disposing && (components != null))
				components.Dispose( );//Clean up temp componets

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
            this.EditDriveOKButton = new System.Windows.Forms.Button();
            this.EditDriveCancelButton = new System.Windows.Forms.Button();
            this.ControlToolTips = new System.Windows.Forms.ToolTip(this.components);
            this.EditDriveReconnectCheckBox = new System.Windows.Forms.CheckBox();
            this.EditDriveLabelText = new System.Windows.Forms.TextBox();
            this.EditDriveCustomLabelRadio = new System.Windows.Forms.RadioButton();
            this.EditDriveDefaultLabelRadio = new System.Windows.Forms.RadioButton();
            this.EditDriveUnhideCheckBox = new System.Windows.Forms.CheckBox();
            this.EditDriveLabelGroup = new System.Windows.Forms.GroupBox();
            this.EditDriveNoLabelRadio = new System.Windows.Forms.RadioButton();
            this.EditDriveReconnectLabel = new System.Windows.Forms.Label();
            this.EditDriveSystemHidden = new System.Windows.Forms.Label();
            this.EditDriveLetterDisplay = new System.Windows.Forms.Label();
            this.EditDriveLabelGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // EditDriveOKButton
            // 
            this.EditDriveOKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.EditDriveOKButton.Location = new System.Drawing.Point(378, 84);
            this.EditDriveOKButton.Name = "EditDriveOKButton";
            this.EditDriveOKButton.Size = new System.Drawing.Size(75, 23);
            this.EditDriveOKButton.TabIndex = 6;
            this.EditDriveOKButton.Text = "OK";
            this.EditDriveOKButton.UseVisualStyleBackColor = true;
            this.EditDriveOKButton.Click += new System.EventHandler(this.EditDriveOKButton_Click);
            // 
            // EditDriveCancelButton
            // 
            this.EditDriveCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.EditDriveCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.EditDriveCancelButton.Location = new System.Drawing.Point(378, 117);
            this.EditDriveCancelButton.Name = "EditDriveCancelButton";
            this.EditDriveCancelButton.Size = new System.Drawing.Size(75, 23);
            this.EditDriveCancelButton.TabIndex = 7;
            this.EditDriveCancelButton.Text = "Cancel";
            this.EditDriveCancelButton.UseVisualStyleBackColor = true;
            // 
            // EditDriveReconnectCheckBox
            // 
            this.EditDriveReconnectCheckBox.AutoSize = true;
            this.EditDriveReconnectCheckBox.Location = new System.Drawing.Point(147, 16);
            this.EditDriveReconnectCheckBox.Name = "EditDriveReconnectCheckBox";
            this.EditDriveReconnectCheckBox.Size = new System.Drawing.Size(186, 17);
            this.EditDriveReconnectCheckBox.TabIndex = 2;
            this.EditDriveReconnectCheckBox.Text = "Reconnect to drive letter if possible";
            this.ControlToolTips.SetToolTip(this.EditDriveReconnectCheckBox, "Check to automatically reconnect this drive each time you log in.");
            this.EditDriveReconnectCheckBox.UseVisualStyleBackColor = true;
            this.EditDriveReconnectCheckBox.CheckedChanged += new System.EventHandler(this.EditDriveReconnectCheckBox_CheckedChanged);
            // 
            // EditDriveLabelText
            // 
            this.EditDriveLabelText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.EditDriveLabelText.Location = new System.Drawing.Point(51, 70);
            this.EditDriveLabelText.Name = "EditDriveLabelText";
            this.EditDriveLabelText.Size = new System.Drawing.Size(289, 20);
            this.EditDriveLabelText.TabIndex = 3;
            this.ControlToolTips.SetToolTip(this.EditDriveLabelText, "Volume label to use for this drive.");
            // 
            // EditDriveCustomLabelRadio
            // 
            this.EditDriveCustomLabelRadio.AutoSize = true;
            this.EditDriveCustomLabelRadio.Location = new System.Drawing.Point(31, 46);
            this.EditDriveCustomLabelRadio.Name = "EditDriveCustomLabelRadio";
            this.EditDriveCustomLabelRadio.Size = new System.Drawing.Size(100, 17);
            this.EditDriveCustomLabelRadio.TabIndex = 1;
            this.EditDriveCustomLabelRadio.TabStop = true;
            this.EditDriveCustomLabelRadio.Text = "Custom Name";
            this.ControlToolTips.SetToolTip(this.EditDriveCustomLabelRadio, "Use the label given to right.");
            this.EditDriveCustomLabelRadio.UseVisualStyleBackColor = true;
            this.EditDriveCustomLabelRadio.CheckedChanged += new System.EventHandler(this.EditDriveLabelRadio_CheckedChanged);
            // 
            // EditDriveDefaultLabelRadio
            // 
            this.EditDriveDefaultLabelRadio.AutoSize = true;
            this.EditDriveDefaultLabelRadio.Location = new System.Drawing.Point(31, 19);
            this.EditDriveDefaultLabelRadio.Name = "EditDriveDefaultLabelRadio";
            this.EditDriveDefaultLabelRadio.Size = new System.Drawing.Size(114, 17);
            this.EditDriveDefaultLabelRadio.TabIndex = 0;
            this.EditDriveDefaultLabelRadio.TabStop = true;
            this.EditDriveDefaultLabelRadio.Text = "Silo Object Name";
            this.ControlToolTips.SetToolTip(this.EditDriveDefaultLabelRadio, "Use the name of this Silo Object as the Volume Label.");
            this.EditDriveDefaultLabelRadio.UseVisualStyleBackColor = true;
            this.EditDriveDefaultLabelRadio.CheckedChanged += new System.EventHandler(this.EditDriveLabelRadio_CheckedChanged);
            // 
            // EditDriveUnhideCheckBox
            // 
            this.EditDriveUnhideCheckBox.AutoSize = true;
            this.EditDriveUnhideCheckBox.Checked = true;
            this.EditDriveUnhideCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.EditDriveUnhideCheckBox.Location = new System.Drawing.Point(350, 16);
            this.EditDriveUnhideCheckBox.Name = "EditDriveUnhideCheckBox";
            this.EditDriveUnhideCheckBox.Size = new System.Drawing.Size(103, 17);
            this.EditDriveUnhideCheckBox.TabIndex = 3;
            this.EditDriveUnhideCheckBox.Text = "Unhide Partition";
            this.ControlToolTips.SetToolTip(this.EditDriveUnhideCheckBox, "Check to make this volume always visible.");
            this.EditDriveUnhideCheckBox.UseVisualStyleBackColor = true;
            this.EditDriveUnhideCheckBox.Visible = false;
            // 
            // EditDriveLabelGroup
            // 
            this.EditDriveLabelGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.EditDriveLabelGroup.Controls.Add(this.EditDriveCustomLabelRadio);
            this.EditDriveLabelGroup.Controls.Add(this.EditDriveDefaultLabelRadio);
            this.EditDriveLabelGroup.Controls.Add(this.EditDriveNoLabelRadio);
            this.EditDriveLabelGroup.Controls.Add(this.EditDriveLabelText);
            this.EditDriveLabelGroup.Location = new System.Drawing.Point(15, 44);
            this.EditDriveLabelGroup.Name = "EditDriveLabelGroup";
            this.EditDriveLabelGroup.Size = new System.Drawing.Size(357, 103);
            this.EditDriveLabelGroup.TabIndex = 4;
            this.EditDriveLabelGroup.TabStop = false;
            this.EditDriveLabelGroup.Text = "Silo Object Volume Label";
            // 
            // EditDriveNoLabelRadio
            // 
            this.EditDriveNoLabelRadio.AutoSize = true;
            this.EditDriveNoLabelRadio.Location = new System.Drawing.Point(31, 73);
            this.EditDriveNoLabelRadio.Name = "EditDriveNoLabelRadio";
            this.EditDriveNoLabelRadio.Size = new System.Drawing.Size(14, 13);
            this.EditDriveNoLabelRadio.TabIndex = 2;
            this.EditDriveNoLabelRadio.TabStop = true;
            this.EditDriveNoLabelRadio.UseVisualStyleBackColor = true;
            this.EditDriveNoLabelRadio.CheckedChanged += new System.EventHandler(this.EditDriveLabelRadio_CheckedChanged);
            // 
            // EditDriveReconnectLabel
            // 
            this.EditDriveReconnectLabel.AutoSize = true;
            this.EditDriveReconnectLabel.Location = new System.Drawing.Point(23, 159);
            this.EditDriveReconnectLabel.Name = "EditDriveReconnectLabel";
            this.EditDriveReconnectLabel.Size = new System.Drawing.Size(88, 13);
            this.EditDriveReconnectLabel.TabIndex = 5;
            this.EditDriveReconnectLabel.Text = "Drive Letter is  T";
            // 
            // EditDriveSystemHidden
            // 
            this.EditDriveSystemHidden.AutoSize = true;
            this.EditDriveSystemHidden.Location = new System.Drawing.Point(15, 17);
            this.EditDriveSystemHidden.Name = "EditDriveSystemHidden";
            this.EditDriveSystemHidden.Size = new System.Drawing.Size(96, 13);
            this.EditDriveSystemHidden.TabIndex = 0;
            this.EditDriveSystemHidden.Text = "Volume with label ";
            // 
            // EditDriveLetterDisplay
            // 
            this.EditDriveLetterDisplay.AutoSize = true;
            this.EditDriveLetterDisplay.Location = new System.Drawing.Point(111, 17);
            this.EditDriveLetterDisplay.Name = "EditDriveLetterDisplay";
            this.EditDriveLetterDisplay.Size = new System.Drawing.Size(14, 13);
            this.EditDriveLetterDisplay.TabIndex = 1;
            this.EditDriveLetterDisplay.Text = "H";
            // 
            // EditDriveDialog
            // 
            this.AcceptButton = this.EditDriveOKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.EditDriveCancelButton;
            this.ClientSize = new System.Drawing.Size(463, 181);
            this.Controls.Add(this.EditDriveLetterDisplay);
            this.Controls.Add(this.EditDriveSystemHidden);
            this.Controls.Add(this.EditDriveReconnectLabel);
            this.Controls.Add(this.EditDriveUnhideCheckBox);
            this.Controls.Add(this.EditDriveLabelGroup);
            this.Controls.Add(this.EditDriveReconnectCheckBox);
            this.Controls.Add(this.EditDriveOKButton);
            this.Controls.Add(this.EditDriveCancelButton);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(2000, 220);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(479, 220);
            this.Name = "EditDriveDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "EditDriveDialog";
            this.Load += new System.EventHandler(this.EditDriveDialog_Load);
            this.EditDriveLabelGroup.ResumeLayout(false);
            this.EditDriveLabelGroup.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

			}

		#endregion
		}
	}
