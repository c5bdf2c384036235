using System;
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
    }
}
