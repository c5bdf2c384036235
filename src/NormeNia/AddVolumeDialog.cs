using System;
using System.Linq;
using System.Windows.Forms;
using App.Archiving;
using AppContext = App.Archiving.AppContext;

namespace NormeNia
{
    /// <summary>
    /// Picks a local volume that is not a storage place yet and adds it as one.
    /// </summary>
    internal class AddVolumeDialog : BaseForm
    {
        private readonly ListBox volumeList;
        private readonly Button okButton;
        private readonly Button cancelButton;

        /// <summary>
        /// The storage place added when the dialog closed with OK.
        /// </summary>
        internal MountTarget AddedVolume;

        public AddVolumeDialog()
        {
            this.volumeList = new ListBox();
            this.okButton = new Button();
            this.cancelButton = new Button();

            this.SuspendLayout();

            this.volumeList.Dock = DockStyle.Fill;
            this.volumeList.IntegralHeight = false;
            this.volumeList.DoubleClick += this.OnOkClick;

            this.okButton.Click += this.OnOkClick;

            this.Controls.Add(this.volumeList);
            this.AddOkCancelButtons(this.okButton, this.cancelButton);
            this.SetDialogFrame(new System.Drawing.Size(320, 240), FormBorderStyle.SizableToolWindow);
            this.Text = Messages.text_ManageDrivesDialog_btnAddVolume;
            this.Load += this.OnDialogLoad;

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Lists the ready local volumes without a storage place, by root folder and label.
        /// </summary>
        private void OnDialogLoad(object sender, EventArgs e)
        {
            this.volumeList.Items.Clear();
            foreach (Drive drive in DriveList.Rescan().Where(drive => drive.IsLocalVolume() && AppContext.backupManager.FindResourceForPath(drive.RootPath) == null))
            {
                this.volumeList.Items.Add(new VolumeItem(drive));
            }

            if (this.volumeList.Items.Count > 0)
            {
                this.volumeList.SelectedIndex = 0;
            }
        }

        private void OnOkClick(object sender, EventArgs e)
        {
            VolumeItem item = this.volumeList.SelectedItem as VolumeItem;
            if (item == null)
            {
                AppContext.BeepOnWarning(true);
                return;
            }

            this.AddedVolume = AppContext.backupManager.GetOrCreateResource(item.Drive.RootPath, true);
            if (this.AddedVolume == null)
            {
                AppContext.BeepOnWarning(true);
                return;
            }

            AppContext.SaveSystemReport();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private class VolumeItem
        {
            internal readonly Drive Drive;

            internal VolumeItem(Drive drive)
            {
                this.Drive = drive;
            }

            public override string ToString()
            {
                return string.IsNullOrEmpty(this.Drive.VolumeLabel) ? this.Drive.RootPath : this.Drive.RootPath + " " + this.Drive.VolumeLabel;
            }
        }
    }
}
