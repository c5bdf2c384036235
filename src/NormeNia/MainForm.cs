using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using App.Archiving;
using Nodes;
using Scheduling;
using AppContext = App.Archiving.AppContext;

namespace NormeNia
{
    /// <summary>
    /// The main window: the list of backup sets and the commands that open the program's screens
    /// and start its jobs for the selected set.
    /// </summary>
    internal class MainForm : Form
    {
        internal static MainForm Instance;

        private ToolStrip toolStrip;
        private DataGridView setGrid;
        private BackupListGrid itemGrid;
        private Splitter itemSplitter;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel statusLabel;
        private NotifyIcon trayIcon;
        private Timer scheduleTimer;
        private AdBarControl adBar;
        private BackupSetColumnsButton columnsButton;

        internal MainForm()
        {
            Instance = this;
            Text = Messages.ProductName();
            ClientSize = new Size(900, 600);
            StartPosition = FormStartPosition.CenterScreen;

            setGrid = new DataGridView();
            setGrid.Dock = DockStyle.Fill;
            setGrid.ReadOnly = true;
            setGrid.AllowUserToAddRows = false;
            setGrid.AllowUserToDeleteRows = false;
            setGrid.RowHeadersVisible = false;
            setGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            setGrid.MultiSelect = false;
            setGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            // One column per BackupSetColumns flag, in the order of the values ReloadSets adds.
            AddSetColumn(BackupSetColumns.BackupSetNameColumn, Messages.BackupSetNameColumn, Messages.BackupSetNameColumnToolTip);
            AddSetColumn(BackupSetColumns.PathColumn, Messages.PathColumn, Messages.PathColumnToolTip);
            AddSetColumn(BackupSetColumns.LastUpdateTimeColumn, Messages.LastUpdateTimeColumn, Messages.LastUpdateTimeColumnToolTip);
            AddSetColumn(BackupSetColumns.BackupSetSizeColumn, Messages.BackupSetSizeColumn, Messages.BackupSetSizeColumnToolTip);
            AddSetColumn(BackupSetColumns.StatusColumn, Messages.StatusColumn, Messages.StatusColumnToolTip);
            AddSetColumn(BackupSetColumns.InfoColumn, Messages.InfoColumn, Messages.InfoColumnToolTip);
            setGrid.CellDoubleClick += (sender, e) => { if (e.RowIndex >= 0) cmd_EditSet(SelectedSet()); };
            setGrid.SelectionChanged += (sender, e) => itemGrid.LoadSet(SelectedSet());

            // The items to back up of the selected set, below the list of sets.
            itemGrid = new BackupListGrid();
            itemGrid.Dock = DockStyle.Bottom;
            itemGrid.Height = 200;
            itemGrid.SetupColumns();
            itemSplitter = new Splitter();
            itemSplitter.Dock = DockStyle.Bottom;

            toolStrip = new ToolStrip();
            toolStrip.LayoutStyle = ToolStripLayoutStyle.Flow;
            AddCommand(Messages.DialogButtonAdd(), (sender, e) => cmd_EditSet(null));
            AddCommand(Messages.DialogButtonEdit(), (sender, e) => cmd_EditSet(SelectedSet()));
            AddCommand(Messages.EditExcludesCaptionPrefix(), (sender, e) => EditExcludes());
            AddCommand(Messages.RunNowText(), (sender, e) => RunNow());
            AddCommand(BackupRunOperation.Cleanup.ToString(), (sender, e) => Cleanup());
            AddCommand(Messages.TitlePrefix(), (sender, e) => OpenBackupBankView());
            AddCommand(RestoreService.GetSettings(() => new SearchFilesViewSettings()).Name(), (sender, e) => OpenSearch());
            AddCommand(RestoreService.GetSettings(() => new VerifyFilesViewSettings()).Name(), (sender, e) => RestoreService.OpenView(RestoreService.GetSettings(() => new VerifyFilesViewSettings())));
            AddCommand(RestoreService.GetSettings(() => new BackupJournalViewSettings()).Name(), (sender, e) => OnNavigateBackUpRecentDone());
            AddCommand(Messages.knz(), (sender, e) => ShowFutureRuns());
            AddCommand(RestoreService.GetSettings(() => new HistoryLogViewSettings()).Name(), (sender, e) => RestoreService.OpenView(RestoreService.GetSettings(() => new HistoryLogViewSettings())));
            AddCommand(Messages.text_ManageDrivesDialog, (sender, e) => ShowDialogOwned(new ManageDrivesDialog()));
            AddCommand(Messages.NetCredDialogTitle(), (sender, e) => ShowDialogOwned(new NetworkCredentialsDialog()));
            AddCommand(Messages.ImportArchivesDialogTitle(), (sender, e) => ImportArchives());
            AddCommand(Messages.DialogButtonAdd() + Messages.Space + Messages.hmk(), (sender, e) => AddFolder());
            AddCommand(Messages.DialogButtonAdd() + Messages.Space + Messages.FileCountWord(), (sender, e) => AddFiles());
            AddCommand(Messages.DialogButtonRemove(), (sender, e) => RemoveItem());

            columnsButton = new BackupSetColumnsButton();
            columnsButton.ColumnsNeeded += (sender, e) => columnsButton.CurrentColumns = AppContext.settings.BackupSetColumns;
            columnsButton.ColumnsChanged += OnColumnsChanged;
            toolStrip.Items.Add(new ToolStripControlHost(columnsButton));

            adBar = new AdBarControl();
            adBar.Dock = DockStyle.Bottom;

            statusStrip = new StatusStrip();
            statusLabel = new ToolStripStatusLabel();
            statusStrip.Items.Add(statusLabel);

            trayIcon = new NotifyIcon();
            trayIcon.Icon = SystemIcons.Application;
            trayIcon.Text = Messages.ProductName();

            Controls.Add(setGrid);
            Controls.Add(itemSplitter);
            Controls.Add(itemGrid);
            Controls.Add(toolStrip);
            Controls.Add(adBar);
            Controls.Add(statusStrip);
        }

        private void AddSetColumn(BackupSetColumns column, string text, string toolTipText)
        {
            int index = setGrid.Columns.Add(text, text);
            setGrid.Columns[index].Tag = column;
            setGrid.Columns[index].ToolTipText = toolTipText;
        }

        /// <summary>
        /// Shows the columns whose flag is set and hides the others.
        /// </summary>
        private void ShowColumns(BackupSetColumns columns)
        {
            foreach (DataGridViewColumn column in setGrid.Columns)
            {
                column.Visible = (columns & (BackupSetColumns)column.Tag) != 0;
            }
        }

        private void OnColumnsChanged(object sender, BackupSetColumnsEventArgs e)
        {
            AppContext.settings.BackupSetColumns = e.Columns;
            ShowColumns(e.Columns);
            AppContext.SaveSystemReport();
        }

        private void AddCommand(string text, EventHandler handler)
        {
            toolStrip.Items.Add(new ToolStripButton(text, null, handler));
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            ShowColumns(AppContext.settings.BackupSetColumns);
            columnsButton.SetToolTipActive();
            adBar.RefreshSettings();
            BackupCoordinator.AddBackupStopped(new EventHandler<BackupSetEventArgs>(OnBackupStopped));
            ReloadSets();
            // The due check looks two minutes back, so a check every half minute finds every due
            // run, also of the schedules that ScheduleNextRun leaves off the timer.
            scheduleTimer = new Timer() { Interval = 30000 };
            scheduleTimer.Tick += OnScheduleTimerTick;
            scheduleTimer.Start();
        }

        private void OnScheduleTimerTick(object sender, EventArgs e)
        {
            scheduleTimer.Stop();
            AppContext.CheckScheduledBackups();
            AppContext.ScheduleNextRun(DateTime.Now);
            scheduleTimer.Start();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            scheduleTimer?.Dispose();
            adBar.StopRotation();
            BackupCoordinator.RemoveBackupStopped(new EventHandler<BackupSetEventArgs>(OnBackupStopped));
            trayIcon.Visible = false;
            trayIcon.Dispose();
            if (Instance == this) Instance = null;
            base.OnFormClosed(e);
        }

        /// <summary>
        /// Fills the list with the backup sets of the backup manager; the selected set stays
        /// selected.
        /// </summary>
        internal void ReloadSets()
        {
            BackupSet selected = SelectedSet();
            int column = setGrid.CurrentCell?.ColumnIndex ?? 0;
            setGrid.Rows.Clear();
            if (AppContext.backupManager == null) return;
            foreach (BackupSet set in AppContext.backupManager.GetBackupSets())
            {
                int row = setGrid.Rows.Add(set.Name, set.GetArchiveDirectory(), set.GetLastRunDate(),
                    ControlHelper.formatLargeFileSize((long)set.getTotalSize(), 1), set.GetAccess() ? string.Empty : set.GetNotReadyReason(), set.getHashText());
                setGrid.Rows[row].Tag = set;
                if (set == selected) setGrid.CurrentCell = setGrid.Rows[row].Cells[column];
            }
            itemGrid.LoadSet(SelectedSet());
        }

        /// <summary>
        /// A finished run changes the set's last update, size and info: the list is filled anew.
        /// </summary>
        private void OnBackupStopped(object sender, BackupSetEventArgs e)
        {
            if (IsHandleCreated) BeginInvoke(new Action(ReloadSets));
        }

        private BackupSet SelectedSet()
        {
            return setGrid.CurrentRow?.Tag as BackupSet;
        }

        /// <summary>
        /// The selected set; without one it beeps and answers null.
        /// </summary>
        private BackupSet SelectedSetOrBeep()
        {
            BackupSet set = SelectedSet();
            if (set == null)
            {
                AppContext.BeepOnWarning(true);
            }
            return set;
        }

        private void ShowDialogOwned(Form dialog)
        {
            using (dialog)
            {
                dialog.ShowDialog(this);
            }
            ReloadSets();
        }

        private void RunNow()
        {
            BackupSet set = SelectedSetOrBeep();
            if (set == null) return;
            BackupCoordinator.QueueBackup(set, BackupRunOperation.Backup);
        }

        /// <summary>
        /// Queues the cleanup of the selected set: its archives that the retention rule does not
        /// keep are deleted.
        /// </summary>
        private void Cleanup()
        {
            BackupSet set = SelectedSetOrBeep();
            if (set == null) return;
            BackupCoordinator.QueueCleanup(set);
        }

        private void EditExcludes()
        {
            BackupSet set = SelectedSetOrBeep();
            if (set == null) return;
            ShowDialogOwned(new EditExcludesDialog() { Backup = set });
        }

        private void ImportArchives()
        {
            BackupSet set = SelectedSetOrBeep();
            if (set == null) return;
            ShowDialogOwned(new ImportArchivesDialog() { Backup = set });
        }

        private void AddFolder()
        {
            BackupSet set = SelectedSetOrBeep();
            if (set == null) return;
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    AddItems(set, BackupItemType.Directory, dialog.SelectedPath);
                }
            }
        }

        private void AddFiles()
        {
            BackupSet set = SelectedSetOrBeep();
            if (set == null) return;
            using (OpenFileDialog dialog = new OpenFileDialog() { Multiselect = true })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    AddItems(set, BackupItemType.File, dialog.FileNames);
                }
            }
        }

        /// <summary>
        /// Adds the chosen files or folders to the set's items to back up, bound to the resource
        /// they lie on, and saves.
        /// </summary>
        internal void AddItems(BackupSet set, int type, params string[] paths)
        {
            BackupItem added = null;
            foreach (string path in paths)
            {
                added = new BackupItem(path, type);
                added.ResolveResource(AppContext.backupManager, false);
                lock (set.Sources)
                {
                    set.Sources.Add(added);
                }
            }
            AppContext.SaveSystemReport();
            itemGrid.LoadSet(set, false);
            if (added != null) itemGrid.SelectItem(added);
        }

        private void RemoveItem()
        {
            BackupSet set = SelectedSet();
            BackupItem item = itemGrid.GetSelectedItem();
            if (set == null || item == null)
            {
                AppContext.BeepOnWarning(true);
                return;
            }
            lock (set.Sources)
            {
                set.Sources.Remove(item);
            }
            AppContext.SaveSystemReport();
            itemGrid.LoadSet(set);
        }

        /// <summary>
        /// Opens the backup-set editor on the set, or on a new set when it is null.
        /// </summary>
        internal void cmd_EditSet(BackupSet set)
        {
            bool isNew = set == null;
            if (isNew)
            {
                set = new BackupSet(AppContext.backupManager) { Name = AppContext.backupManager.GenerateNewName() };
            }
            using (EditBackupSetDialog dialog = new EditBackupSetDialog() { Backup = set })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK && isNew && AppContext.backupManager.TryAddBackupSet(set))
                {
                    AppContext.backupManager.AttachBackupSet(set, true);
                }
            }
            AppContext.SaveSystemReport();
            ReloadSets();
        }

        internal void OpenSearch()
        {
            RestoreService.OpenView(RestoreService.GetSettings(() => new SearchFilesViewSettings()));
        }

        internal void OpenBackupBankView()
        {
            BackupSet set = SelectedSet();
            ArchiveExplorerViewSettings settings = RestoreService.GetSettings(() => new ArchiveExplorerViewSettings());
            if (set != null) settings.BackupSetName = set.Name;
            RestoreService.OpenView(settings);
        }

        internal void ShowBackupDetails(BackupSet set)
        {
            if (set != null) cmd_EditSet(set);
        }

        internal void VerifyItems(List<FileEntry> items)
        {
            VerifyFilesViewSettings settings = RestoreService.GetSettings(() => new VerifyFilesViewSettings());
            RestoreService.OpenView(settings);
            VerifyFilesView view = settings.CurrentView as VerifyFilesView;
            if (view != null) view.Verify(FileGroup.GroupByArchive(items), true);
        }

        /// <summary>
        /// Opens the archive explorer on the run that holds the entry.
        /// </summary>
        internal void OpenInExplorer(FileEntry entry)
        {
            RestoreService.Restore(entry.Archive, entry);
        }

        /// <summary>
        /// Opens the options: the legend colours of the program settings. OK keeps the changed
        /// colours in the settings and saves them.
        /// </summary>
        internal void ShowColorOptions()
        {
            AppEvents settings = AppContext.settings;
            AppEvents defaults = new AppEvents();
            DataGridViewCellStyle[] styles = { settings.ErrorStyle, settings.WarningStyle, settings.SuccessStyle, settings.ReadyStyle, settings.WorkingStyle };
            LegendItem[] items =
            {
                new LegendItem(Messages.Failed(), null, defaults.ErrorStyle.BackColor),
                new LegendItem(MessageBoxIcon.Warning.ToString(), null, defaults.WarningStyle.BackColor),
                new LegendItem(Messages.Succeeded(), null, defaults.SuccessStyle.BackColor),
                new LegendItem(ArchiveItem.ItemState.Ready.ToString(), null, defaults.ReadyStyle.BackColor),
                new LegendItem(ArchiveItem.ItemState.Working.ToString(), null, defaults.WorkingStyle.BackColor)
            };
            using (Form options = new Form())
            {
                options.Text = Messages.ProductName();
                options.StartPosition = FormStartPosition.CenterParent;
                options.FormBorderStyle = FormBorderStyle.FixedDialog;
                options.AutoSize = true;
                options.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                FlowLayoutPanel panel = new FlowLayoutPanel();
                panel.FlowDirection = FlowDirection.TopDown;
                panel.AutoSize = true;
                ColorLegendControl[] legends = new ColorLegendControl[items.Length];
                for (int i = 0; i < items.Length; i++)
                {
                    items[i].Color = styles[i].BackColor;
                    legends[i] = new ColorLegendControl();
                    legends[i].Size = new Size(160, 24);
                    legends[i].SetItem(items[i]);
                    panel.Controls.Add(legends[i]);
                }
                Button ok = new Button() { Text = Messages.OkButtonText(), DialogResult = DialogResult.OK, AutoSize = true };
                Button cancel = new Button() { Text = Messages.CancelButtonText(), DialogResult = DialogResult.Cancel, AutoSize = true };
                panel.Controls.Add(ok);
                panel.Controls.Add(cancel);
                options.AcceptButton = ok;
                options.CancelButton = cancel;
                options.Controls.Add(panel);
                if (options.ShowDialog(this) != DialogResult.OK) return;
                bool changed = false;
                for (int i = 0; i < items.Length; i++)
                {
                    if (legends[i].PushColor())
                    {
                        styles[i].BackColor = items[i].Color;
                        changed = true;
                    }
                }
                if (!changed) return;
            }
            AppEvents.RaiseChanged();
            AppContext.SaveSystemReport();
        }

        /// <summary>
        /// Shows the scheduled runs of the next 64 days; double-clicking one opens its set.
        /// </summary>
        internal void ShowFutureRuns()
        {
            using (Form runs = new Form())
            {
                runs.Text = Messages.ProductName();
                runs.StartPosition = FormStartPosition.CenterParent;
                runs.ClientSize = new Size(600, 400);
                FutureRunsGridView grid = new FutureRunsGridView();
                grid.Dock = DockStyle.Fill;
                runs.Controls.Add(grid);
                grid.SetupColumns();
                grid.ReloadRows(true);
                runs.ShowDialog(this);
            }
        }

        internal void NavigateLocationInExplorer(BackupSet set)
        {
            if (set != null) ControlHelper.OpenFolder(set.GetArchiveDirectory());
        }

        internal void OnNavigateBackupSets()
        {
            Activate();
        }

        internal void OnNavigateRestore()
        {
            OpenBackupBankView();
        }

        internal void OnNavigateBackUpRecentDone()
        {
            RestoreService.OpenView(RestoreService.GetSettings(() => new BackupJournalViewSettings()));
        }

        internal void OnNavigateBackupSetMaintenance()
        {
            cmd_EditSet(SelectedSet());
        }

        /// <summary>
        /// The dialog that edits the storage resource.
        /// </summary>
        internal Form GetSelectionFormForStorage(MountTarget resource)
        {
            if (resource is MappedDrive)
                return new EditMappedDriveDialog() { Drive = (MappedDrive)resource };
            if (resource is NetworkShare)
                return new EditNetworkShareDialog() { Share = (NetworkShare)resource };
            if (resource is NetworkResource)
                return new EditVolumeDialog() { Volume = (NetworkResource)resource };
            return null;
        }

        internal bool AskUser(IWin32Window owner, string text)
        {
            return MessageBox.Show(owner, text, Messages.ProductName(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        internal bool ShowOKCancel(IWin32Window owner, string text)
        {
            return MessageBox.Show(owner, text, Messages.ProductName(), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK;
        }

        internal void ShowError(IWin32Window owner, string text, MessageBoxIcon icon)
        {
            MessageBox.Show(owner, text, Messages.ProductName(), MessageBoxButtons.OK, icon);
        }

        internal void SetStatus(string text)
        {
            statusLabel.Text = text;
        }

        internal void ShowBalloon(string text, ToolTipIcon icon, bool silent)
        {
            trayIcon.Visible = true;
            trayIcon.ShowBalloonTip(5000, Messages.ProductName(), text, icon);
        }

        /// <summary>
        /// True while the program must not beep or pop up messages.
        /// </summary>
        internal static bool IsSilenced()
        {
            return Instance == null;
        }

        /// <summary>
        /// True when an appended log text need not keep the reader's scroll position: the
        /// window is minimized, so nobody is reading.
        /// </summary>
        internal static bool IsMinimized()
        {
            return Instance == null || Instance.WindowState == FormWindowState.Minimized;
        }

        /// <summary>
        /// Shows a message from any thread; answers true for OK.
        /// </summary>
        internal static bool ShowMessage(string text, MessageBoxIcon icon)
        {
            return ShowMessage(text, icon, MessageBoxButtons.OK);
        }

        /// <summary>
        /// Asks to continue from any thread; answers true when the user goes on.
        /// </summary>
        internal static bool ShowMessage(string text, bool isError)
        {
            return ShowMessage(text, isError ? MessageBoxIcon.Error : MessageBoxIcon.Question, MessageBoxButtons.OKCancel);
        }

        private static bool ShowMessage(string text, MessageBoxIcon icon, MessageBoxButtons buttons)
        {
            if (Instance != null && Instance.InvokeRequired)
            {
                return (bool)Instance.Invoke(new Func<string, MessageBoxIcon, MessageBoxButtons, bool>(ShowMessage), text, icon, buttons);
            }
            DialogResult result = MessageBox.Show(Instance, text, Messages.ProductName(), buttons, icon);
            return result == DialogResult.OK;
        }
    }
}
