using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using App.Archiving;
using Scheduling;
using AppContext = App.Archiving.AppContext;

namespace NormeNia
{
    /// <summary>
    /// The backup runs of every set, newest first, one row per archive run. The grid runs in
    /// virtual mode: cell values are read from the run list on demand.
    /// </summary>
    public class JournalRunsGridView : BetterGridView
    {
        private List<BackupArchive> runs = new List<BackupArchive>();

        private bool showRuns;

        private int nameColumn;
        private int dateColumn;
        private int typeColumn;
        private int countColumn;
        private int sizeColumn;
        private int durationColumn;

        private EventHandler<ItemEventArgs> selectionChanged;

        private BackupArchive lastSelectedRun;

        internal void SetupColumns()
        {
            this.VirtualMode = true;
            this.Rows.Clear();
            this.Columns.Clear();

            GridColumns.AddNameColumn(this, ref this.nameColumn);
            GridColumns.AddDateColumn(this, ref this.dateColumn);
            GridColumns.AddTypeColumn(this, ref this.typeColumn);
            GridColumns.AddCountColumn(this, ref this.countColumn);
            GridColumns.AddSizeColumn(this, ref this.sizeColumn);
            GridColumns.AddDurationColumn(this, ref this.durationColumn);

            // Option changes (colours, tool tips) repaint the rows.
            AppEvents.AddChangedHandler(new EventHandler<EventArgs>(this.OnAppEventsChanged));
        }

        internal void RemoveEventHandlers()
        {
            AppEvents.RemoveChangedHandler(new EventHandler<EventArgs>(this.OnAppEventsChanged));
        }

        private void OnAppEventsChanged(object sender, EventArgs e)
        {
            if (this.IsHandleCreated)
            {
                UiDispatcher.BeginInvoke(this, new Action(this.Invalidate));
            }
        }

        internal void AddSelectionChangedHandler(EventHandler<ItemEventArgs> handler)
        {
            this.selectionChanged += handler;
        }

        /// <summary>
        /// With show false the grid is emptied; with true every run is listed again.
        /// </summary>
        internal void ShowRuns(bool show)
        {
            this.showRuns = show;
            this.ReloadRuns();
        }

        /// <summary>
        /// Lists the runs of all sets again and keeps the selected run selected when it is still
        /// there.
        /// </summary>
        internal void ReloadRuns()
        {
            BackupArchive selected = this.SelectedRun();

            List<BackupArchive> list = new List<BackupArchive>();
            if (this.showRuns)
            {
                foreach (BackupSet backupSet in AppContext.backupManager.GetBackupSets())
                {
                    list.AddRange(backupSet.GetArchives().Where(run => !run.IsCancelled));
                }
            }

            this.runs = list.OrderByDescending(RunTime).ToList();
            this.ResetRows();

            if (selected == null || !this.SelectRun(selected))
            {
                this.RaiseSelectionChangedIfNew();
            }
        }

        private void ResetRows()
        {
            this.Rows.Clear();
            this.AddRows(this.runs.Count);
            this.Invalidate();
        }

        internal int IndexOfRun(BackupArchive run)
        {
            return this.runs.IndexOf(run);
        }

        /// <summary>
        /// Adds a run, at the top or at the end, and selects it when asked.
        /// </summary>
        internal void InsertRun(BackupArchive run, bool atTop, bool select)
        {
            BackupArchive selected = this.SelectedRun();
            if (atTop)
            {
                this.runs.Insert(0, run);
            }
            else
            {
                this.runs.Add(run);
            }

            this.ResetRows();
            this.SelectRun(select ? run : selected);
        }

        /// <summary>
        /// Repaints the row's cells from the given column on.
        /// </summary>
        internal void UpdateRow(int row, int firstColumn)
        {
            if (row < 0 || row >= this.RowCount)
            {
                return;
            }

            for (int column = Math.Max(firstColumn, 0); column < this.ColumnCount; column++)
            {
                this.InvalidateCell(column, row);
            }
        }

        internal void UpdateRow(BackupArchive run)
        {
            this.UpdateRow(this.IndexOfRun(run), 0);
        }

        internal BackupArchive SelectedRun()
        {
            if (this.CurrentRow == null || this.CurrentRow.Index < 0 || this.CurrentRow.Index >= this.runs.Count)
            {
                return null;
            }

            return this.runs[this.CurrentRow.Index];
        }

        internal bool SelectRun(BackupArchive run)
        {
            int row = this.IndexOfRun(run);
            if (row < 0 || row >= this.RowCount)
            {
                return false;
            }

            this.CurrentCell = this.Rows[row].Cells[this.nameColumn];
            this.Rows[row].Selected = true;
            this.RaiseSelectionChangedIfNew();
            return true;
        }

        /// <summary>
        /// The number of listed runs that are still being written.
        /// </summary>
        internal int CountActiveRuns()
        {
            return this.runs.Count(run => run.IsInitialized);
        }

        internal void RefreshDurations()
        {
            for (int row = 0; row < this.runs.Count && row < this.RowCount; row++)
            {
                if (this.runs[row].IsInitialized)
                {
                    this.UpdateRow(row, 0);
                }
            }
        }

        /// <summary>
        /// Tells the listeners when the selected run is another one than they were last told.
        /// </summary>
        private void RaiseSelectionChangedIfNew()
        {
            BackupArchive selected = this.SelectedRun();
            if (selected != this.lastSelectedRun)
            {
                this.lastSelectedRun = selected;
                this.selectionChanged?.Invoke(this, new ItemEventArgs(selected));
            }
        }

        protected override void OnCurrentCellChanged(EventArgs e)
        {
            base.OnCurrentCellChanged(e);
            this.RaiseSelectionChangedIfNew();
        }

        protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= this.runs.Count)
            {
                return;
            }

            BackupArchive run = this.runs[e.RowIndex];
            if (e.ColumnIndex == this.nameColumn)
            {
                e.Value = run.BackupSet.Name;
            }
            else if (e.ColumnIndex == this.dateColumn)
            {
                e.Value = RunTime(run).ToIsoTimestamp();
            }
            else if (e.ColumnIndex == this.typeColumn)
            {
                e.Value = run.GetModeLabel(false);
            }
            else if (e.ColumnIndex == this.countColumn)
            {
                e.Value = run.FileCount >= 0 ? run.FileCount.ToString() : string.Empty;
            }
            else if (e.ColumnIndex == this.sizeColumn)
            {
                e.Value = run.ArchiveSpaceInBytes >= 0 ? ControlHelper.formatLargeFileSize(run.ArchiveSpaceInBytes, 1) : string.Empty;
            }
            else if (e.ColumnIndex == this.durationColumn)
            {
                e.Value = this.GetDurationText(run);
            }
        }

        /// <summary>
        /// When the run started, read from its base name.
        /// </summary>
        private static DateTime RunTime(BackupArchive run)
        {
            return ControlHelper.ParseTimeStamp(run.BaseName);
        }

        /// <summary>
        /// A run still being written shows the time since it started.
        /// </summary>
        private string GetDurationText(BackupArchive run)
        {
            TimeSpan duration = run.ElapsedTime;
            if (run.IsInitialized && run.RunTimestamp != DateTime.MinValue)
            {
                duration = DateTime.Now - run.RunTimestamp;
            }

            return duration >= TimeSpan.Zero ? DateFormatter.toClockedTimerFormat(duration, true) : string.Empty;
        }

        protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnColumnHeaderMouseClick(e);

            BackupArchive selected = this.SelectedRun();
            Func<BackupArchive, IComparable> key;
            if (e.ColumnIndex == this.nameColumn)
            {
                key = run => run.BackupSet.Name.ToLower();
            }
            else if (e.ColumnIndex == this.dateColumn)
            {
                key = run => RunTime(run);
            }
            else if (e.ColumnIndex == this.typeColumn)
            {
                key = run => run.IsIncremental;
            }
            else if (e.ColumnIndex == this.countColumn)
            {
                key = run => run.FileCount;
            }
            else if (e.ColumnIndex == this.sizeColumn)
            {
                key = run => run.ArchiveSpaceInBytes;
            }
            else if (e.ColumnIndex == this.durationColumn)
            {
                key = run => run.ElapsedTime;
            }
            else
            {
                return;
            }

            this.runs = this.runs.OrderBy(key).ToList();
            if (!this.SetColumnSortParams(e.ColumnIndex, !this.IsColumnAscending(e.ColumnIndex)))
            {
                this.runs.Reverse();
            }

            this.Invalidate();
            if (selected != null)
            {
                this.SelectRun(selected);
            }
        }
    }
}
