/*
 * Drives the backup history window: a grid of backup runs, the file contents of the selected run,
 * its error log and an optional grid of future runs. OnLoadForm prepares the grids and subscribes
 * to backup start/stop, share and selection events, and OnFormClosed removes the same
 * subscriptions. Run start, stop and item-added notifications are handed to
 * UiDispatcher.BeginInvoke before they touch any control. Selecting a run loads its archive index
 * and error items, and UpdateButtons recomputes which actions are enabled after most changes. A
 * one-second timer refreshes durations only while runs are shown and at least one run is active.
 */
namespace NormeNia
{
    using System;
    using System.IO;
    using System.Windows.Forms;
    using App.Archiving;
    using Scheduling;
    using AppContext = App.Archiving.AppContext;

    public partial class BackupJournalView : View
    {
        /// <summary>
        /// Stays false until the end of OnLoadForm, and while false OnRunsEnabledChange and
        /// OnErrorLogChange return at once, so the checkbox values set during loading do not
        /// trigger reloads or overwrite settings.
        /// </summary>
        private bool m_holdGuiEvents = false;

        /// <summary>
        /// Starts at -1, which no real height equals, so the first size change always runs the
        /// height rules in OnWindowSizeChanged; later calls skip them when only the width changed.
        /// </summary>
        private int m_sizeHackLastHeight = -1;

        public BackupJournalView()
        {
            this.InitializeComponent();
        }

        private void OnLoadForm(object sender, EventArgs e)
        {
            // The form stays hidden while columns, handlers and initial rows are set up, then is
            // shown before the timer and view are initialized.
            this.Visible = false;

            this.Text = Messages.WindowTitleBackupHistory();

            // Columns must exist before any grid is filled, so this precedes ShowRuns and the
            // selection handlers.
            this.miFileContentsGrid.SetupColumns();
            this.gaJournal.SetupColumns();
            this.gaErrors.SetupColumns();
            this.gaFuture.SetupColumns();

            ceShowErrors.Checked = false;
            ceEnableRuns.Checked = true;

            BackupCoordinator.AddBackupStarted(OnBackupStarted);
            BackupCoordinator.AddBackupStopped(OnBackupStopped);
            AppEvents.AddShareRequested(OnShareRequested);

            this.gaJournal.AddSelectionChangedHandler(OnSelectJournal);

            this.miFileContentsGrid.DoubleClickedOverEntry += OnEntryActivated;
            this.miFileContentsGrid.AddFilterChangedHandler(OnFilterChanged);

            // Hooks every set's current archive only when runs are shown, matching what
            // OnRunsEnabledChange does later when the box is toggled.
            this.AttachRunHandlers(ceEnableRuns.Checked);
            this.gaJournal.ShowRuns(ceEnableRuns.Checked);

            this.Visible = true;

            this.UpdateRefreshTimerState();
            // From here on, checkbox changes are handled normally.
            this.m_holdGuiEvents = true;

            this.InitializeView();
            this.UpdateButtons();
        }

        private void OnFilterChanged(object sender, BetterGridView.FilterEventArgs e)
        {
            // A blank or whitespace-only filter hides the read-only filter box; the box text is
            // not cleared when hidden, only replaced when a filter is shown again.
            bool show = !String.IsNullOrWhiteSpace(e.GetFilterText());

            this.mlFilter.Visible = show;
            if (show)
            {
                this.mlFilter.Text = e.GetFilterText();
            }
        }

        private void OnShareRequested(object sender, EventArgs e)
        {
            this.ShowSharingText();
        }

        private void OnBackupStarted(object sender, ItemEventArgs e)
        {
            // The lambda captures e and reads e.Target only when the dispatched action runs.
            UiDispatcher.BeginInvoke(this, new Action(() => this.ShowStartedRun(e.Target)));
        }

        private void ShowStartedRun(BackupArchive run)
        {
            // Ignored when runs are hidden; OnRunsEnabledChange attaches handlers for current
            // archives once runs are shown again.
            if (run != null && this.ceEnableRuns.Checked)
            {
                this.AttachRunHandler(run, true);

                int i = this.gaJournal.IndexOfRun(run);

                // A run not yet listed is inserted; one already listed has its row refreshed in
                // place.
                if (i == -1)
                {
                    this.gaJournal.InsertRun(run, true, true);
                }
                else
                {
                    this.gaJournal.UpdateRow(i, 0);
                }

                this.UpdateButtons();
                // A newly started run may make the active count nonzero, which switches the
                // duration timer on.
                this.UpdateRefreshTimerState();
            }
        }

        private void AttachRunHandler(BackupArchive run, bool attach)
        {
            // Removal runs on every call, so false only detaches, and true removes before adding
            // so repeated calls for one run do not register it twice.
            run.RemoveItemAddedHandler(OnRunChanged);

            if (attach)
            {
                run.AddItemAddedHandler(OnRunChanged);
            }
        }

        private void AttachRunHandlers(bool attach)
        {
            foreach (BackupSet backupSet in AppContext.backupManager.GetBackupSets())
            {
                // Each backup set is locked while its current archive is checked and read, so both
                // calls see the same archive.
                lock (backupSet)
                {
                    if (backupSet.HasCurrentArchive())
                    {
                        this.AttachRunHandler(backupSet.CurrentArchive, attach);
                    }
                }
            }
        }

        private void OnBackupStopped(object sender, ItemEventArgs e)
        {
            UiDispatcher.BeginInvoke(this, new Action(() => this.ShowStoppedRun(e.Target)));
        }

        private void ShowStoppedRun(BackupArchive run)
        {
            if (run != null && this.ceEnableRuns.Checked)
            {
                this.UpdateRefreshTimerState();

                // A cancelled run reloads the whole run list instead of updating a single row.
                if (run.IsCancelled)
                {
                    this.gaJournal.ReloadRuns();
                }
                else
                {
                    this.gaJournal.UpdateRow(run);

                    // The contents grid is refreshed only when the stopped run is the one whose
                    // files are on display.
                    if (run == this.gaJournal.SelectedRun())
                    {
                        this.miFileContentsGrid.RefreshEntries();
                    }

                    this.UpdateGridOutcome(this.gaJournal.SelectedRun());
                }

                // A stopped run no longer adds items, so its item-added handler is dropped.
                run.RemoveItemAddedHandler(OnRunChanged);
                this.UpdateButtons();
            }
        }

        private void UpdateRefreshTimerState()
        {
            // Example: runs shown with two active runs enables the timer; hiding runs or reaching
            // zero active runs disables it.
            this.mVarTimerRefreshRunDurations.Enabled = this.ceEnableRuns.Checked && this.gaJournal.CountActiveRuns() > 0;
        }

        override internal void RefreshFutureRuns()
        {
            // Future runs are reloaded only when both runs and the future grid are enabled.
            if (ceEnableRuns.Checked && ceShowErrors.Checked)
            {
                gaFuture.ReloadRows(false);
            }
        }

        private void ShowErrorLog(bool visible)
        {
            this.miPanelErrorLog.Visible = visible;
            // The error panel and its splitter are shown and hidden together.
            this.aSvMiddle.Visible = visible;
        }

        private void OnSelectJournal(object sender, ItemEventArgs e)
        {
            bool hasItems = false;
            BackupArchive run = this.gaJournal.SelectedRun();

            if (run != null)
            {
                this.UpdateGridOutcome(run);
                this.labelArchiveLocation.Text = run.BaseName + Messages.ArchiveLocationSeparator() +
                    Path.Combine(run.BackupSet.GetArchiveDirectory(), Path.GetFileName(run.ArchivePath()));

                // Only runs whose TotalFileSize exceeds 500 get the extra busy scope and a forced
                // garbage collection before loading their index.
                bool isLarge = run.TotalFileSize > 500L;
                if (isLarge)
                {
                    FormBusyScope.BeginBusy(false, false);
                    GC.Collect();
                }

                this.LoadArchive(run);

                if (isLarge)
                {
                    FormBusyScope.EndBusy();
                }

                // The error collection is locked while its rows are copied into the grid, because
                // OnRunItemAdded can add rows for the same run.
                lock (run.ErrorItems)
                {
                    this.gaErrors.LoadRows(run.ErrorItems, true);
                }

                // The error panel is shown only when the selected run has at least one error item;
                // with no selection it stays hidden.
                if (run.ErrorItems.Count > 0)
                {
                    hasItems = true;
                }
            }
            else
            {
                // With no selection the location text, warning label, contents grid and error grid
                // are all cleared.
                this.labelInaccessible.Visible = false;
                this.labelArchiveLocation.Text = string.Empty;
                this.LoadArchive(null);
                this.gaErrors.LoadRows(null, false);
            }

            this.ShowErrorLog(hasItems);
            this.UpdateButtons();
        }

        private void LoadArchive(BackupArchive run)
        {
            FormBusyScope.BeginBusy(false, false);

            if (run != null)
            {
                // The compressed-size column appears only for zip archives.
                this.miFileContentsGrid.SetCompressedSizeVisible(run.ArchiveKind == BackupSet.ArchiveType.Zip);
                this.miFileContentsGrid.SetArchive(run.GetIndex(), null);
            }
            else
            {
                this.miFileContentsGrid.SetArchive(null, null);
            }

            FormBusyScope.EndBusy();
        }

        private void OnEntryActivated(object sender, FileEventArgs e)
        {
            // A double-click acts only when extracting the selected entry is enabled; PerformClick
            // then raises that button's Click event.
            if (miExtractSelected.Enabled)
            {
                miExtractSelected.PerformClick();
            }
        }

        private void OnRunChanged(object sender, ItemAddedArgs e)
        {
            BackupArchive run = sender as BackupArchive;
            // The sender is cast before dispatch; a sender that is not a BackupArchive becomes
            // null and then never matches the selected run.
            UiDispatcher.BeginInvoke(this, new Action(() => this.OnRunItemAdded(run, e.Record())));
        }

        private void OnRunItemAdded(BackupArchive run, BackupItemRecord record)
        {
            // Records for runs other than the selected one are ignored, since the error grid shows
            // only the selected run.
            if (this.ceEnableRuns.Checked && run == this.gaJournal.SelectedRun())
            {
                gaErrors.AddRow(record, true);

                // The grid is re-sorted after each appended row so new errors take their sorted
                // place, and the log is shown even if it was empty before.
                gaErrors.SortGrid(true);

                this.ShowErrorLog(true);
            }
        }

        private void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            // Undoes the subscriptions made in OnLoadForm, including the static coordinator and
            // app events.
            this.miFileContentsGrid.DoubleClickedOverEntry -= OnEntryActivated;
            this.miFileContentsGrid.RemoveFilterChangedHandler(OnFilterChanged);

            this.gaJournal.RemoveEventHandlers();

            this.miFileContentsGrid.ResetView();
            this.gaErrors.DetachRefresh();

            this.DetachRunHandlers();

            BackupCoordinator.RemoveBackupStarted(OnBackupStarted);
            BackupCoordinator.RemoveBackupStopped(OnBackupStopped);
            AppEvents.RemoveShareRequested(OnShareRequested);
        }

        private void DetachRunHandlers()
        {
            foreach (BackupSet backupSet in AppContext.backupManager.GetBackupSets())
            {
                lock (backupSet)
                {
                    if (backupSet.HasCurrentArchive())
                    {
                        this.AttachRunHandler(backupSet.CurrentArchive, false);
                    }
                }
            }
        }

        override internal void ApplyOptions()
        {
            // Chained assignments: the ShowToolTips setting goes to the contents and future grids
            // and to showTips, which then feeds the tooltip component and the errors and journal
            // grids.
            bool showTips = miFileContentsGrid.ShowCellToolTips = gaFuture.ShowCellToolTips = AppContext.settings.ShowToolTips;
            m_toolTip.Active = gaErrors.ShowCellToolTips = gaJournal.ShowCellToolTips = showTips;
            // Once loading is done, setting this box raises OnErrorLogChange, which writes the
            // same value back to the setting and shows or hides the future grid.
            ceShowErrors.Checked = AppContext.settings.JournalShowsFuture;
        }

        private void UpdateButtons()
        {
            BackupArchive selectedRun = this.gaJournal.SelectedRun();
            this.miEditComments.Enabled = selectedRun != null;
            // Extracting one file needs both a selected run and a current entry in the contents
            // grid.
            this.miExtractSelected.Enabled = selectedRun != null && this.miFileContentsGrid.GetCurrentEntry() != null;
            // These two buttons share one rule: a selected run whose IsInitialized is false.
            this.ceExtractAll.Enabled = miOpenLocation.Enabled = selectedRun != null && !selectedRun.IsInitialized;
        }

        private void OnWindowSizeChanged(object sender, EventArgs e)
        {
            if (this.Height != m_sizeHackLastHeight)
            {
                m_sizeHackLastHeight = this.Height;

                // Example: a client height of 549 caps the top panel at 366 and the error panel at
                // 109.
                int topMax = 2 * this.ClientRectangle.Height / 3;
                if (this.miPanelRunDetails.Height > topMax)
                {
                    this.miPanelRunDetails.Height = topMax;
                }

                if (this.miPanelErrorLog.Height > this.ClientRectangle.Height / 5)
                {
                    this.miPanelErrorLog.Height = this.ClientRectangle.Height / 5;
                }

                // If the contents panel has shrunk below 100, the top panel gives up the
                // shortfall; at 80 it loses 20 pixels.
                if (this.miPanelArchiveContents.Height < 100)
                {
                    this.miPanelRunDetails.Height = this.miPanelRunDetails.Height - 100 + this.miPanelArchiveContents.Height;
                }
            }

            if (this.gaFuture.Visible)
            {
                // The future grid may use at most four fifths of the width minus the splitter: at
                // 752 wide that is 601 - 6 = 595.
                int maxWidth = (4 * this.ClientRectangle.Width / 5) - this.m_vSplitterFuture.Width;
                if (this.gaFuture.Width > maxWidth)
                {
                    this.gaFuture.Width = maxWidth;
                }
            }
        }

        private void OnNavigateBackupSets(object sender, EventArgs e)
        {
            MainForm.Instance.OnNavigateBackupSets();
        }

        private void OnNavigateRestore(object sender, EventArgs e)
        {
            MainForm.Instance.OnNavigateRestore();
        }

        private void OnNavigateBackup(object sender, EventArgs e)
        {
            MainForm.Instance.OnNavigateBackUpRecentDone();
        }

        private void OnNavigateBackupSetMaintenance(object sender, EventArgs e)
        {
            MainForm.Instance.OnNavigateBackupSetMaintenance();
        }

        private void OnRunsEnabledChange(object sender, EventArgs e)
        {
            if (!this.m_holdGuiEvents)
            {
                return;
            }

            // Runs are shown or hidden first, then handlers attached or detached, then the timer
            // updated against the new run list.
            this.gaJournal.ShowRuns(this.ceEnableRuns.Checked);
            this.AttachRunHandlers(this.ceEnableRuns.Checked);
            this.UpdateRefreshTimerState();
        }

        private void OnExtractAll(object sender, EventArgs e)
        {
            BackupArchive run = this.gaJournal.SelectedRun();
            if (run != null)
            {
                // Restores the selected run together with the contents grid's current entry, which
                // may be null; with no run selected it only beeps.
                RestoreService.Restore(run, this.miFileContentsGrid.GetCurrentEntry());
            }
            else
            {
                AppContext.BeepOnWarning(true);
            }
        }

        private void OnShowSharingText(object sender, EventArgs e)
        {
            this.ShowSharingText();
        }

        override internal void RefreshViews()
        {
            // Update after Invalidate paints both grids at once instead of waiting for the next
            // paint cycle.
            this.gaJournal.Invalidate();
            this.gaJournal.Update();
            this.miFileContentsGrid.Invalidate();
            this.miFileContentsGrid.Update();

            BackupArchive selectedRun = this.gaJournal.SelectedRun();
            UpdateGridOutcome(selectedRun);
        }

        private void UpdateGridOutcome(BackupArchive selectedRun)
        {
            // The red warning shows only when a run is selected and its set reports that the
            // archive is not here.
            labelInaccessible.Visible = selectedRun != null && !selectedRun.BackupSet.IsArchiveHere();
        }

        override internal void OnBackupSetChanged(BackupSet backupSet)
        {
            this.gaJournal.ReloadRuns();
        }

        private void OnNavigateLocationInExplorer(object sender, EventArgs e)
        {
            // Opens the selected run's backup set through MainForm, or beeps when nothing is
            // selected.
            BackupArchive run = this.gaJournal.SelectedRun();
            if (run != null)
            {
                MainForm.Instance.NavigateLocationInExplorer(run.BackupSet);
            }
            else
            {
                AppContext.BeepOnWarning(true);
            }
        }

        private void OnErrorLogChange(object sender, EventArgs e)
        {
            if (!this.m_holdGuiEvents)
            {
                return;
            }

            // The checkbox value is saved to the setting and used for the grid and its splitter in
            // one chained assignment.
            bool show = AppContext.settings.JournalShowsFuture = this.ceShowErrors.Checked;
            m_vSplitterFuture.Visible = gaFuture.Visible = show;

            if (show)
            {
                gaFuture.ReloadRows(false);
            }
        }

        private void OnExtractSelected(object sender, EventArgs e)
        {
            // A current entry that is not ready only produces a warning beep.
            if (!this.miFileContentsGrid.IsCurrentEntryReady())
            {
                AppContext.BeepOnWarning(true);
            }
            else
            {
                // The explorer opens on the entry's run and restores that one file to its place.
                FileEntry entry = this.miFileContentsGrid.GetCurrentEntry();
                // The restore targets the archive the entry belongs to, and the single entry is
                // grouped by archive for the target action.
                RestoreService.Restore(entry.Archive, entry).WithCheckExecuteTargetActionAsync(FileGroup.GroupByArchive(new System.Collections.Generic.List<FileEntry> { entry }), false);
            }
        }

        internal bool TryAddRun(BackupArchive run)
        {
            // Selecting the run in the journal grid is the only effect; a failed selection beeps
            // and returns false.
            bool selected = this.gaJournal.SelectRun(run);
            if (!selected)
            {
                AppContext.BeepOnWarning(true);
            }

            return selected;
        }

        internal void OnRunAdded(FileEntry entry)
        {
            // The entry is looked up only after its run was selected, so a failed run selection
            // beeps once and skips the entry.
            if (this.TryAddRun(entry.Archive) && !this.miFileContentsGrid.SelectEntry(entry))
            {
                AppContext.BeepOnWarning(true);
            }
        }

        private void OnRestoreAll(object sender, EventArgs e)
        {
            BackupArchive run = this.gaJournal.SelectedRun();

            // Requires a selected run whose IsInitialized is false, the same rule UpdateButtons
            // uses; otherwise it beeps.
            if (run != null && !run.IsInitialized)
            {
                BackupSet backupSet = run.BackupSet;
                // The run's base name is parsed as a timestamp for the confirmation text.
                DateTime timeStamp = ControlHelper.ParseTimeStamp(run.BaseName);

                string queryExtractAll = Messages.MsgBoxExtractAllPrefix() + run.GetModeLabel(false) + Messages.MsgBoxExtractAllPrefix2() +
                    DateTimeExtensions.ToIsoTimestamp(timeStamp) + Messages.MsgBoxExtractAllPrefix3() +
                    run.BackupSet.GetArchiveDirectory() + Messages.MsgBoxExtractAllPostfix();

                // For non-incremental runs, the message also counts other archives with the same
                // name; a count of 3 reports 2.
                if (!run.IsIncremental)
                {
                    int validArchiveCount = backupSet.CountArchives(run.ArchiveName);

                    if (validArchiveCount > 1)
                    {
                        queryExtractAll = queryExtractAll + System.Environment.NewLine + Messages.MsgBoxExtractAllPrefix4() +
                            TextFormatter.CountedWord(Messages.MsgBoxExtractAllPrefix5(), validArchiveCount - 1) +
                            Messages.MsgBoxExtractAllPrefix6();
                    }
                }

                if (MainForm.Instance.AskUser(this, queryExtractAll))
                {
                    FormBusyScope.BeginBusy(false, false);

                    // The restore runs only when the set's extract-all step returns a positive
                    // count, and the busy scope is closed either way.
                    if (backupSet.DoJournalExtractAll(run) > 0)
                    {
                        RestoreService.Restore(run);
                    }

                    FormBusyScope.EndBusy();
                }
            }
            else
            {
                AppContext.BeepOnWarning(true);
            }
        }

        override internal void OnVisibilityChanged()
        {
            // Resynchronizes runs, the warning label, future rows and buttons when the view
            // becomes visible again.
            this.gaJournal.ShowRuns(this.ceEnableRuns.Checked);
            this.UpdateGridOutcome(this.gaJournal.SelectedRun());

            if (this.gaFuture.Visible)
            {
                this.gaFuture.ReloadRows(false);
            }

            this.UpdateButtons();
        }

        /// <summary>
        /// Called on each timer tick, one second apart by the designer's interval.
        /// </summary>
        private void OnRefreshRunDurations(object sender, EventArgs e)
        {
            if (this.ceEnableRuns.Checked)
            {
                this.gaJournal.RefreshDurations();

                BackupArchive run = this.gaJournal.SelectedRun();
                // Contents are refreshed each tick only for a selected run whose IsInitialized is
                // true.
                if (run != null && run.IsInitialized)
                {
                    this.miFileContentsGrid.RefreshEntries();
                }
            }
        }
    }
}
