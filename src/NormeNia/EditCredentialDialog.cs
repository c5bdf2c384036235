using System;
using System.Linq;
using System.Windows.Forms;
using App.Archiving;
using AppContext = App.Archiving.AppContext;

namespace NormeNia
{
    /// <summary>
    /// Edits a stored network login: the server or share it is for, the user name and the
    /// password. With AddAction set, OK stores a new credential instead.
    /// </summary>
    internal class EditCredentialDialog : BaseForm
    {
        private readonly TextBox nameBox;
        private readonly TextBox userBox;
        private readonly TextBox passwordBox;
        private readonly Button okButton;
        private readonly Button cancelButton;

        internal bool AddAction;

        /// <summary>
        /// The credential edited, or the one added once the dialog closed with OK.
        /// </summary>
        internal Credential Credential;

        public EditCredentialDialog()
        {
            this.nameBox = new TextBox();
            this.userBox = new TextBox();
            this.passwordBox = new TextBox();
            this.okButton = new Button();
            this.cancelButton = new Button();

            this.SuspendLayout();

            this.passwordBox.UseSystemPasswordChar = true;
            foreach (TextBox box in new[] { this.passwordBox, this.userBox, this.nameBox })
            {
                box.Dock = DockStyle.Top;
                this.Controls.Add(box);
            }

            this.okButton.Click += this.OnOkClick;
            this.AddOkCancelButtons(this.okButton, this.cancelButton);
            this.SetDialogFrame(new System.Drawing.Size(320, 110), FormBorderStyle.FixedDialog);
            this.Text = Messages.text_btnCredentials;
            this.Load += this.OnDialogLoad;

            this.ResumeLayout(false);
        }

        private void OnDialogLoad(object sender, EventArgs e)
        {
            if (!this.AddAction && this.Credential != null)
            {
                this.nameBox.Text = this.Credential.Name;
                this.userBox.Text = this.Credential.UserName;
                this.passwordBox.Text = this.Credential.Password;
            }
        }

        /// <summary>
        /// An empty name, or the name of another stored credential, keeps the dialog open.
        /// </summary>
        private void OnOkClick(object sender, EventArgs e)
        {
            string name = this.nameBox.Text.Trim();
            if (string.IsNullOrEmpty(name))
            {
                AppContext.BeepOnWarning(true);
                this.nameBox.Focus();
                return;
            }

            Credential other = AppContext.backupManager.FindCredentialByExactName(name);
            if (other != null && (this.AddAction || other != this.Credential))
            {
                this.ShowError(Messages.NameExistsError());
                this.nameBox.Focus();
                return;
            }

            if (this.AddAction)
            {
                // A credential is read from its stored line, the form Credential.Serialize()
                // writes.
                Credential credential = new Credential(string.Join("|", new[] { name, this.userBox.Text, this.passwordBox.Text }.Select(Uri.EscapeDataString)));
                if (!AppContext.backupManager.TryAddCredential(credential))
                {
                    this.ShowError(Messages.NameExistsError());
                    return;
                }

                this.Credential = credential;
            }
            else
            {
                this.Credential.Name = name;
                this.Credential.UserName = this.userBox.Text;
                this.Credential.Password = this.passwordBox.Text;
            }

            AppContext.SaveSystemReport();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
