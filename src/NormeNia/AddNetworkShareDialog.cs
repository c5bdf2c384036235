using System;
using System.Windows.Forms;
using App.Archiving;
using AppContext = App.Archiving.AppContext;

namespace NormeNia
{
    /// <summary>
    /// Takes the path of a network share, connects to it and adds it as a storage place.
    /// </summary>
    internal class AddNetworkShareDialog : BaseForm
    {
        private readonly TextBox pathBox;
        private readonly Button okButton;
        private readonly Button cancelButton;

        /// <summary>
        /// The storage place added (or already known) when the dialog closed with OK.
        /// </summary>
        internal NetworkShare AddedShare;

        public AddNetworkShareDialog()
        {
            this.pathBox = new TextBox();
            this.okButton = new Button();
            this.cancelButton = new Button();

            this.SuspendLayout();

            this.pathBox.Dock = DockStyle.Top;

            this.okButton.Click += this.OnOkClick;

            this.Controls.Add(this.pathBox);
            this.AddOkCancelButtons(this.okButton, this.cancelButton);
            this.SetDialogFrame(new System.Drawing.Size(360, 64), FormBorderStyle.FixedDialog);
            this.Text = Messages.text_ManageDrivesDialog_btnAddNetworkShare;

            this.ResumeLayout(false);
        }

        /// <summary>
        /// A share that cannot be reached, or a path that is no share, keeps the dialog open.
        /// </summary>
        private void OnOkClick(object sender, EventArgs e)
        {
            string path = this.pathBox.Text.Trim();
            // Connecting may take a while; the program shows itself busy meanwhile.
            Scheduling.FormBusyScope.BeginBusy(false, false);
            this.AddedShare = string.IsNullOrEmpty(path) ? null : AppContext.backupManager.GetOrCreateResource(path) as NetworkShare;
            Scheduling.FormBusyScope.EndBusy();
            if (this.AddedShare == null)
            {
                AppContext.BeepOnWarning(true);
                this.pathBox.Focus();
                return;
            }

            AppContext.SaveSystemReport();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
