using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using App.Archiving;
using Nodes;
using Scheduling;
using AppContext = App.Archiving.AppContext;

namespace NormeNia
{
    /// <summary>
    /// Verifies archived files against their sources: the backup sets above, the files of the
    /// focused set's latest archive below with their last results.
    /// </summary>
    internal class VerifyFilesView : View
    {
        private readonly SplitContainer split;
        private readonly VerifyBackupSetsGridView setsGrid;
        private readonly FileVerifyRecordCollectionGridView filesGrid;
        private readonly Panel buttonPanel;
        private readonly Button verifyButton;
        private readonly StableLabel statusLabel;

        private readonly VerifyBackupSetsTask task = new VerifyBackupSetsTask();

        /// <summary>
        /// The archives of the running verify, whose results are passed to the grids.
        /// </summary>
        private List<BackupArchive> verifiedArchives = new List<BackupArchive>();

        public VerifyFilesView()
        {
            this.split = new SplitContainer();
            this.setsGrid = new VerifyBackupSetsGridView();
            this.filesGrid = new FileVerifyRecordCollectionGridView();
            this.buttonPanel = new Panel();
            this.verifyButton = new Button();
            this.statusLabel = new StableLabel();

            // Built first: the grids size their columns whenever they are resized.
            this.setsGrid.BuildColumns();
            this.filesGrid.BuildColumns();

            this.SuspendLayout();

            // Sized first: the splitter can only be placed inside the control's height.
            this.split.Size = new System.Drawing.Size(740, 490);
            this.split.Orientation = Orientation.Horizontal;
            this.split.SplitterDistance = 200;
            this.split.Dock = DockStyle.Fill;
            this.setsGrid.Dock = DockStyle.Fill;
            this.filesGrid.Dock = DockStyle.Fill;
            this.split.Panel1.Controls.Add(this.setsGrid);
            this.split.Panel2.Controls.Add(this.filesGrid);

            this.verifyButton.AutoSize = true;
            this.verifyButton.Dock = DockStyle.Right;
            this.verifyButton.Click += this.OnVerifyClick;

            this.statusLabel.Dock = DockStyle.Fill;
            this.statusLabel.AutoEllipsis = true;
            this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            this.buttonPanel.Dock = DockStyle.Bottom;
            this.buttonPanel.Height = 30;
            this.buttonPanel.Padding = new Padding(3);
            this.buttonPanel.Controls.Add(this.statusLabel);
            this.buttonPanel.Controls.Add(this.verifyButton);

            this.Controls.Add(this.split);
            this.Controls.Add(this.buttonPanel);
            this.ClientSize = new System.Drawing.Size(740, 520);
            this.MinimumSize = new System.Drawing.Size(500, 360);

            this.task.ItemChanged += this.OnTaskItemChanged;
            this.task.ItemCompleted += this.OnTaskItemCompleted;
            this.task.StateChanged += this.OnTaskStateChanged;
            this.task.Completed += this.OnTaskCompleted;

            this.Load += this.OnViewLoad;
            this.FormClosed += this.OnViewClosed;

            this.ResumeLayout(false);
        }

        internal override bool IsTransferring
        {
            get { return this.task.IsRunning(); }
        }

        internal override void StopTransfer()
        {
            this.task.Cancel(false);
        }

        internal override void ApplyOptions()
        {
            this.setsGrid.ShowCellToolTips = this.filesGrid.ShowCellToolTips = AppContext.settings.ShowToolTips;
        }

        internal override void Reload()
        {
            this.setsGrid.LoadBackupSets(false);
        }

        internal override void OnBackupSetChanged(BackupSet backupSet)
        {
            this.ReloadView();
        }

        private void OnViewLoad(object sender, EventArgs e)
        {
            this.Text = this.verifyButton.Text = this.Settings != null ? this.Settings.Name() : string.Empty;

            this.setsGrid.SetSelectColumnVisible(true);
            this.filesGrid.SetSelectColumnVisible(true);
            this.setsGrid.AddBackupSetFocusedHandler(new EventHandler<BackupSetEventArgs>(this.OnSetFocused));
            this.setsGrid.LoadBackupSets(true);
            this.ShowLatestArchive(this.setsGrid.GetSelectedSet());

            this.InitializeView();
        }

        private void OnSetFocused(object sender, BackupSetEventArgs e)
        {
            if (!this.task.IsRunning())
            {
                this.ShowLatestArchive(e.BackupSet);
            }
        }

        /// <summary>
        /// Lists the files of the set's newest archive, or nothing.
        /// </summary>
        private void ShowLatestArchive(BackupSet backupSet)
        {
            BackupArchive archive = backupSet?.FindArchive(backupSet.GetLatestBackupId());
            this.filesGrid.SetRecordCollection(archive);
        }

        /// <summary>
        /// Starts verifying the groups; their per-file results are shown as they come. With
        /// listFirstGroup the file list shows the archive of the first group.
        /// </summary>
        internal void Verify(List<FileGroup> groups, bool listFirstGroup = false)
        {
            if (this.task.IsRunning() || groups.Count == 0)
            {
                AppContext.BeepOnWarning(true);
                return;
            }

            if (listFirstGroup)
            {
                this.filesGrid.SetRecordCollection(groups[0].Source);
            }

            this.verifiedArchives = groups.Select(group => group.Source).Distinct().ToList();
            foreach (BackupArchive archive in this.verifiedArchives)
            {
                archive.AddVerifyProgressHandler(this.OnVerifyProgress);
            }

            this.task.Start(groups);
        }

        /// <summary>
        /// While verifying, the button stops; otherwise it verifies the checked files of the
        /// listed archive and the newest archive of every checked set.
        /// </summary>
        private void OnVerifyClick(object sender, EventArgs e)
        {
            if (this.task.IsRunning())
            {
                this.task.Cancel(false);
                return;
            }

            List<FileGroup> groups = new List<FileGroup>();
            if (this.filesGrid.GetCheckedCount() > 0)
            {
                // A selection of every file comes without a position list; the task needs one.
                FileGroup selection = this.filesGrid.GetCheckedSelection();
                if (selection.Indices == null)
                {
                    selection = new FileGroup(selection.Source, Enumerable.Range(0, selection.Source.Index.EntryCount()).ToList());
                }

                groups.Add(selection);
            }

            foreach (BackupSet backupSet in this.setsGrid.GetCheckedSets())
            {
                BackupArchive archive = backupSet.FindArchive(backupSet.GetLatestBackupId());
                if (archive != null && !groups.Any(group => group.Source == archive))
                {
                    archive.Acquire(false);
                    groups.Add(new FileGroup(archive, Enumerable.Range(0, archive.Index.EntryCount()).ToList()));
                    archive.Release();
                }
            }

            this.Verify(groups);
        }

        private void OnVerifyProgress(object sender, VerifyProgressArgs e)
        {
            UiDispatcher.TryRunOnUiThread(this, () =>
            {
                this.filesGrid.HandleResultNotification(e);
                this.setsGrid.InvalidateRowForStatus(e);
            });
        }

        private void OnTaskItemChanged(object sender, ItemChangedArgs e)
        {
            UiDispatcher.TryRunOnUiThread(this, () => this.statusLabel.Text = e.GetValue());
        }

        private void OnTaskItemCompleted(object sender, ItemCompletedArgs e)
        {
            UiDispatcher.TryRunOnUiThread(this, () => this.ShowMessage(e.GetText()));
        }

        private void OnTaskStateChanged(object sender, EventArgs e)
        {
            UiDispatcher.TryRunOnUiThread(this, () => this.setsGrid.Enabled = !this.task.IsRunning());
        }

        private void OnTaskCompleted(object sender, EventArgs e)
        {
            UiDispatcher.TryRunOnUiThread(this, this.OnVerifyFinished);
        }

        private void OnVerifyFinished()
        {
            this.DetachVerifiedArchives();
            this.setsGrid.Enabled = true;
            this.setsGrid.RedrawGrid();
            this.filesGrid.Invalidate();
        }

        private void DetachVerifiedArchives()
        {
            foreach (BackupArchive archive in this.verifiedArchives)
            {
                archive.RemoveVerifyProgressHandler(this.OnVerifyProgress);
            }

            this.verifiedArchives = new List<BackupArchive>();
        }

        private void OnViewClosed(object sender, FormClosedEventArgs e)
        {
            this.setsGrid.RemoveBackupSetFocusedHandler(new EventHandler<BackupSetEventArgs>(this.OnSetFocused));
            this.task.ItemChanged -= this.OnTaskItemChanged;
            this.task.ItemCompleted -= this.OnTaskItemCompleted;
            this.task.StateChanged -= this.OnTaskStateChanged;
            this.task.Completed -= this.OnTaskCompleted;
            this.task.Unload();
            this.DetachVerifiedArchives();
            this.filesGrid.SetRecordCollection(null);
        }
    }
}
