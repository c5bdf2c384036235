/*
 * A small dialog shows a current name and lets the user edit a copy of it in a text box. When it
 * is shown modally, the rename button sets an OK result and the cancel button a Cancel result, and
 * either one closes it. The caller then reads NewName.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using a;

namespace NormeNia
{
   public class RenameDialog : LimitSizingForm
   {
      private System.ComponentModel.IContainer components;
      private Button _renameButton;
      private Button _cancelButton;
      private Label _oldNameCaptionLabel;
      private Label _newNameCaptionLabel;
      private TextBox _newNameTextBox;
      private Label _oldNameLabel;

      public RenameDialog()
      {
         InitializeComponent();
      }

      internal string OriginalName
      {
         get => _oldNameLabel.Text;
         // Setting fills both the label and the text box, so editing starts from the old name.
         set => _newNameTextBox.Text = _oldNameLabel.Text = value;
      }

      /// <summary>
      /// Surrounding spaces are trimmed, and the result may be empty.
      /// </summary>
      internal string NewName => _newNameTextBox.Text.Trim();

      private void Rename(object sender, EventArgs e)
      {
         DialogResult = DialogResult.OK;
      }

      /// <summary>
      /// Wired to Activated, so focus goes back to the text box each time the dialog is activated.
      /// </summary>
      private void SetInputFocusOnFirstControl(object sender, EventArgs e)
      {
         _newNameTextBox.Focus();
      }

      protected override void Dispose(bool disposing)
      {
         if (disposing && components != null)
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      private void InitializeComponent()
      {
         _renameButton = new Button();
         _cancelButton = new Button();
         _oldNameCaptionLabel = new Label();
         _newNameCaptionLabel = new Label();
         _newNameTextBox = new TextBox();
         _oldNameLabel = new Label();
         SuspendLayout();

         _renameButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
         _renameButton.Location = new Point(106, 80);
         _renameButton.Name = Messages.itf();
         _renameButton.Size = new Size(75, 23);
         _renameButton.TabIndex = 4;
         _renameButton.Text = Messages.jqe();
         _renameButton.UseVisualStyleBackColor = true;
         _renameButton.Click += Rename;

         _cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
         _cancelButton.CausesValidation = false;
         _cancelButton.DialogResult = DialogResult.Cancel;
         _cancelButton.Location = new Point(198, 80);
         _cancelButton.Name = Messages.hdi();
         _cancelButton.Size = new Size(75, 23);
         _cancelButton.TabIndex = 5;
         _cancelButton.Text = Messages.hdj();
         _cancelButton.UseVisualStyleBackColor = true;

         _oldNameCaptionLabel.AutoSize = true;
         _oldNameCaptionLabel.Location = new Point(14, 15);
         _oldNameCaptionLabel.Name = Messages.lkw();
         _oldNameCaptionLabel.Size = new Size(76, 13);
         _oldNameCaptionLabel.TabIndex = 0;
         _oldNameCaptionLabel.Text = Messages.lkx();

         _newNameCaptionLabel.AutoSize = true;
         _newNameCaptionLabel.Location = new Point(27, 44);
         _newNameCaptionLabel.Name = Messages.lky();
         _newNameCaptionLabel.Size = new Size(63, 13);
         _newNameCaptionLabel.TabIndex = 2;
         _newNameCaptionLabel.Text = Messages.lkz();

         _newNameTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
         _newNameTextBox.Location = new Point(97, 41);
         _newNameTextBox.Name = Messages.lla();
         _newNameTextBox.Size = new Size(176, 20);
         _newNameTextBox.TabIndex = 3;

         _oldNameLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
         _oldNameLabel.Location = new Point(97, 11);
         _oldNameLabel.Name = Messages.llb();
         _oldNameLabel.Size = new Size(176, 21);
         _oldNameLabel.TabIndex = 1;
         _oldNameLabel.TextAlign = ContentAlignment.MiddleLeft;

         AcceptButton = _renameButton;
         this.AutoScaleDimensions = new SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         CancelButton = _cancelButton;
         ClientSize = new Size(286, 115);
         this.Controls.Add(_oldNameLabel);
         this.Controls.Add(_newNameTextBox);
         this.Controls.Add(_newNameCaptionLabel);
         this.Controls.Add(_oldNameCaptionLabel);
         this.Controls.Add(_cancelButton);
         this.Controls.Add(_renameButton);
         MaximizeBox = false;
         this.MaximumSize = new Size(1000, 154);
         MinimizeBox = false;
         this.MinimumSize = new Size(302, 154);
         this.Name = Messages.llc();
         ShowInTaskbar = false;
         StartPosition = FormStartPosition.CenterParent;
         this.Text = Messages.jrw();
         Activated += SetInputFocusOnFirstControl;
         this.ResumeLayout(false);
         this.PerformLayout();
      }
   } // RenameDialog
} // namespace NormeNia
