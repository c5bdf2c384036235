using System;
using System.Drawing;
using System.Windows.Forms;

namespace NormeNia
{
    /// <summary>
    /// Base of the program's dialogs: error and question boxes owned by the dialog.
    /// </summary>
    public class BaseForm : Form
    {
        internal void ShowError(string message)
        {
            MessageBox.Show(this, message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        internal void ShowError(string format, object[] arguments)
        {
            this.ShowError(string.Format(format, arguments));
        }

        /// <summary>
        /// Asks a yes/no question; true when the user answers yes.
        /// </summary>
        internal bool AskUser(string question)
        {
            return MessageBox.Show(this, question, this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        /// <summary>
        /// Adds the OK and Cancel buttons in a row at the bottom right, docked after the controls
        /// added before, and makes them the dialog's accept and cancel buttons; Cancel closes it.
        /// </summary>
        protected void AddOkCancelButtons(Button okButton, Button cancelButton)
        {
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            okButton.Text = Messages.ok;
            cancelButton.Text = Messages.CancelButtonText();
            cancelButton.DialogResult = DialogResult.Cancel;
            buttons.Dock = DockStyle.Bottom;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.AutoSize = true;
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);

            this.Controls.Add(buttons);
            this.AcceptButton = okButton;
            this.CancelButton = cancelButton;
        }

        /// <summary>
        /// Sizes the dialog and centres it on its owner; a fixed dialog gets no maximise or
        /// minimise box.
        /// </summary>
        protected void SetDialogFrame(Size clientSize, FormBorderStyle borderStyle)
        {
            this.ClientSize = clientSize;
            this.FormBorderStyle = borderStyle;
            if (borderStyle == FormBorderStyle.FixedDialog)
            {
                this.MaximizeBox = false;
                this.MinimizeBox = false;
            }

            this.StartPosition = FormStartPosition.CenterParent;
        }
    }
}
