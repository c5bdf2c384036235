using System;
using System.Windows.Forms;
using App.Archiving;
using AppContext = App.Archiving.AppContext;

namespace NormeNia
{
    /// <summary>
    /// Picks a network drive letter that is not a storage place yet and adds it as one.
    /// </summary>
    internal class AddMappedDriveDialog : BaseForm
    {
        private readonly MappedDrivesGridView drivesGrid;
        private readonly Button okButton;
        private readonly Button cancelButton;

        /// <summary>
        /// The storage place added when the dialog closed with OK.
        /// </summary>
        internal MappedDrive AddedDrive;

        public AddMappedDriveDialog()
        {
            this.drivesGrid = new MappedDrivesGridView();
            this.okButton = new Button();
            this.cancelButton = new Button();

            this.SuspendLayout();

            this.drivesGrid.Dock = DockStyle.Fill;
            this.drivesGrid.CellDoubleClick += this.OnDriveDoubleClick;

            this.okButton.Click += this.OnOkClick;

            this.Controls.Add(this.drivesGrid);
            this.AddOkCancelButtons(this.okButton, this.cancelButton);
            this.SetDialogFrame(new System.Drawing.Size(420, 240), FormBorderStyle.SizableToolWindow);
            this.Text = Messages.text_btnAddMappedDrive;
            this.Load += this.OnDialogLoad;

            this.ResumeLayout(false);
        }

        private void OnDialogLoad(object sender, EventArgs e)
        {
            this.drivesGrid.ShowCellToolTips = AppContext.settings.ShowToolTips;
            this.drivesGrid.BuildColumns();
            this.drivesGrid.PopulateDrives();
        }

        private void OnDriveDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                this.OnOkClick(sender, e);
            }
        }

        private void OnOkClick(object sender, EventArgs e)
        {
            Drive drive = this.drivesGrid.GetCurrentItem();
            this.AddedDrive = drive == null ? null : AppContext.backupManager.GetOrCreateResource(drive.RootPath, true) as MappedDrive;
            if (this.AddedDrive == null)
            {
                AppContext.BeepOnWarning(true);
                return;
            }

            AppContext.SaveSystemReport();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
