/*
 * Shows backup sets in a virtual-mode grid for verification. Cell values, tooltips and colours are
 * computed on demand from the BackupSet at the same position in _sets, so row i displays _sets[i].
 * Sorting reorders _sets itself and then rebuilds _setRowIndexes, which every set-to-row lookup
 * reads, so lookups are only correct after that rebuild. A suppression counter blanks value
 * requests while rows or order change, and a flag holds back focus notifications during
 * programmatic moves. Checkbox state is kept apart as a set of IDs, so it survives sorting and
 * LoadBackupSets.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using a;
using App.Archiving;
using Scheduling;

namespace NormeNia
{
    public partial class VerifyBackupSetsGridView : BetterGridView
    {
        /// <summary>
        /// Column positions assigned by BuildColumns; the virtual-mode handlers pick what to show
        /// by comparing e.ColumnIndex against these, so they are meaningless before BuildColumns
        /// runs.
        /// </summary>
        int _selectColumnIndex;
        int _nameColumnIndex;
        int _statFilesBackedUpColumnIndex;
        int _statFilesErrorColumnIndex;
        int _createdAtColumnIndex;
        int _storageColumnIndex;
        int _statusColumnIndex;
        int _typeColumnIndex;
        int _sizeColumnIndex;
        /// <summary>
        /// Backing list for the virtual rows, in displayed order; sorting reorders it in place and
        /// LoadBackupSets replaces it with a new list.
        /// </summary>
        private List<BackupSet> _sets = new List<BackupSet>();
        /// <summary>
        /// Reverse map from set to its current row, rebuilt by _all_setsSortable after every sort;
        /// a stale map would point row lookups and invalidations at the wrong row.
        /// </summary>
        private readonly Dictionary<BackupSet, int> _setRowIndexes = new Dictionary<BackupSet, int>();
        /// <summary>
        /// Raised with Adjust(true) and lowered with Adjust(false) around bulk changes; while it is
        /// raised, OnCellValueNeeded returns without filling in values.
        /// </summary>
        private SuppressionCounter _viewEventsSuppression = new SuppressionCounter();

        /// <summary>
        /// Last set reported to focus listeners, used by OnSelectionChanged to skip repeated
        /// reports for the same set.
        /// </summary>
        BackupSet _setSelected = null;
        bool _setIgnoreViewEvents = false;

        private event EventHandler<BackupSetEventArgs> _onSetsChanged;
        private event EventHandler<BackupSetEventArgs> _onSelectionChanged;

        /// <summary>
        /// When true, OnSelectionChanged and _selectSetRow do not notify focus listeners, so
        /// programmatic row moves stay silent.
        /// </summary>
        bool _setSuppressSelectionChangedEvent = false;
        private event EventHandler _onSelectedItemCountChanged;
        /// <summary>
        /// IDs of checked sets; keyed by id rather than row so checks stay attached to the set
        /// after rows are reordered.
        /// </summary>
        private readonly HashSet<string> _selectedSetIDs = new HashSet<string>();

        public VerifyBackupSetsGridView()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        int _nameColumn()
        {
            return _nameColumnIndex;
        }
        /// <summary>
        /// Rebuilds the grid from scratch in a fixed column order, storing each position in its
        /// index field. The checkbox column is added first and hidden until
        /// SetSelectColumnVisible(true) is called.
        /// </summary>
        internal void BuildColumns()
        {
            this.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
            this.AllowUserToResizeColumns = true;
            this.HorizontalScrollBar.Visible = false;

            // In virtual mode the grid stores no cell data; every displayed value comes from
            // OnCellValueNeeded.
            this.VirtualMode = true;

            this.Rows.Clear();
            this.Columns.Clear();

            _addCheckBoxColumn();

            GridColumns.AddNameColumn(this, ref _nameColumnIndex);
            setColumnHeader(_nameColumnIndex, Messages.hd_BackupSetName());
            _statFilesBackedUpColumnIndex = AddColumn(Messages.btn_FilesVerified(), 60, DataGridViewContentAlignment.MiddleCenter);
            SetColumnToolTip(_statFilesBackedUpColumnIndex, Messages.tp_SetsBackupFilesCount());
            _statFilesErrorColumnIndex = AddColumn(Messages.ti_FileVerifyErrors(), 60, DataGridViewContentAlignment.MiddleCenter);
            SetColumnToolTip(_statFilesErrorColumnIndex, Messages.tp_SetsOverdueBackupFilesCount());
            GridColumns.AddImageColumn(this, ref _storageColumnIndex, Messages.lb_Storage());
            GridColumns.AddSizeColumn(this, ref _statusColumnIndex);
            GridColumns.AddFreeSpaceColumn(this, ref _createdAtColumnIndex);
            GridColumns.AddTypeColumn(this, ref _typeColumnIndex);
            GridColumns.AddProgressColumn(this, ref _sizeColumnIndex);

            // Any app change notification repaints the whole grid, which makes every visible cell
            // ask for its value again.
            AppEvents.AddChangedHandler(new EventHandler<EventArgs>(providerInstance_onWatchVariableChanged));

            _resetStatusColumnWidth();
        }

        void providerInstance_onWatchVariableChanged(object sender, EventArgs e)
        {
            Invalidate();
        }


        /// <summary>
        /// Besides the grid bounds, the row must also exist in _sets, so a grid row with no backing
        /// set is treated as invalid.
        /// </summary>
        private bool _isValidCell(int rowIndex, int columnIndex)
        {
            return (rowIndex < Rows.Count && rowIndex >= 0
                && columnIndex < Columns.Count && columnIndex >= 0
                && rowIndex < _sets.Count);
        }

        /// <summary>
        /// Tooltips for three columns: the next review date, the archive directory for storage, and
        /// an error text for the status column only when the set's hash is not valid.
        /// </summary>
        protected override void OnCellToolTipTextNeeded(DataGridViewCellToolTipTextNeededEventArgs e)
        {
            if (!_isValidCell(e.RowIndex, e.ColumnIndex))
                return;

            BackupSet set = _sets[e.RowIndex];
            DataGridViewCell cell = Rows[e.RowIndex].Cells[e.ColumnIndex];

            if (e.ColumnIndex == _createdAtColumnIndex)
            {
                DateTime nextBackup = set.calcNextReviewDate(DateTime.Now);
                // DateTime.MaxValue from calcNextReviewDate is shown as an empty tooltip rather
                // than as a date.
                e.ToolTipText = nextBackup == DateTime.MaxValue ? string.Empty : nextBackup.ToString(Messages.vl_DatePattern());
            }
            else if (e.ColumnIndex == _storageColumnIndex)
            {
                e.ToolTipText = set.GetArchiveDirectory();
            }
            else if (e.ColumnIndex == _statusColumnIndex
                && !set.isValidHash())
            {
                e.ToolTipText = Messages.vl_FileEntryErrorState();
            }
        }

        protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
        {
            // Returns early while a reload or sort is in progress, so half-updated _sets is never
            // read.
            if (_viewEventsSuppression.IsSuppressed() || !_isValidCell(e.RowIndex, e.ColumnIndex))
                return;

            var cell = Rows[e.RowIndex].Cells[e.ColumnIndex];
            // Every cell except the checkbox is forced read-only, so only the checkbox can be
            // edited.
            if (e.ColumnIndex != _selectColumnIndex)
                cell.ReadOnly = true;

            BackupSet set = _sets[e.RowIndex];
            int statsFilesBackedUp = set.getStatMatchCount();
            int statsFilesError = set.getStatErrCount();

            if (e.ColumnIndex == _selectColumnIndex)
            {
                // Checkbox value is derived from _selectedSetIDs, not stored in the cell.
                e.Value = isRowSelected(set);
            }
            else if (e.ColumnIndex == _nameColumnIndex)
            {
                e.Value = set.id;
            }
            else if (e.ColumnIndex == _createdAtColumnIndex)
            {
                DateTime nextBackup = set.calcNextReviewDate(DateTime.Now);
                // Same MaxValue rule as the tooltip, rendered here as a file-stamp string.
                e.Value = (nextBackup == DateTime.MaxValue ? string.Empty : DateTimeExtensions.ToFileStamp(nextBackup));
            }
            else if (e.ColumnIndex == _storageColumnIndex)
            {
                e.Value = FileStorageResources.GetInstance().GetStorageImage(set.GetMountTarget());
            }
            else if (e.ColumnIndex == _statusColumnIndex)
            {
                e.Value = set.getHashText();
            }
            else if (e.ColumnIndex == _typeColumnIndex)
            {
                e.Value = set.StorageType.ToString();
            }
            else if (e.ColumnIndex == _sizeColumnIndex)
            {
                e.Value = set.getTotalSize();
            }
            else if (e.ColumnIndex == _statFilesBackedUpColumnIndex)
            {
                e.Value = statsFilesBackedUp;
            }
            else if (e.ColumnIndex == _statFilesErrorColumnIndex)
            {
                e.Value = statsFilesError;
            }
        }

        /// <summary>
        /// Colours every cell in a row and then reformats counts and sizes. A null value skips all
        /// of this and only the base formatting runs.
        /// </summary>
        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            if (e.Value != null)
            {
                if (!_isValidCell(e.RowIndex, e.ColumnIndex))
                    return;

                var dataGridViewCell = Rows[e.RowIndex].Cells[e.ColumnIndex];
                BackupSet s = _sets[e.RowIndex];
                int backupStatFindsCount = s.getStatMatchCount();
                int backupStatErrorsCount = s.getStatErrCount();

                Color cellColor = BackgroundColor;
                // The status column turns to the error colour when the set's network address does
                // not pass the local-host check; that branch wins over the warning colour for this
                // column.
                if (e.ColumnIndex == _statusColumnIndex && !ControlHelper.isLocalNetworkHost(s.getNetworkAddress(), 100))
                {
                    cellColor = App.Archiving.AppContext.settings.ErrorStyle.BackColor;
                }
                else if (backupStatFindsCount > 0 && backupStatFindsCount == backupStatErrorsCount)
                {
                    cellColor = App.Archiving.AppContext.settings.WarningStyle.BackColor;
                }

                e.CellStyle.BackColor = cellColor;

                if (e.ColumnIndex == _statFilesBackedUpColumnIndex || e.ColumnIndex == _statFilesErrorColumnIndex)
                {
                    // Negative counts are shown as blank cells instead of numbers.
                    if ((int)e.Value < 0)
                    {
                        e.Value = string.Empty;
                        e.FormattingApplied = true; //override default empty DataGridViewCell rendering
                    }
                }
                else if (e.ColumnIndex == _sizeColumnIndex)
                {
                    // Raw byte total is turned into readable text here, so sorting still uses the
                    // numeric size.
                    e.Value = ControlHelper.formatLargeFileSize((long)e.Value, 1);
                    e.FormattingApplied = true;
                }
            }
            base.OnCellFormatting(e);
        }


        void _addCheckBoxColumn()
        {
            _selectColumnIndex = AddColumn(Messages.hd_Select(), 30, Messages.tp_SelectSet(), true);
            SetSelectColumnVisible(false);
        }

        /// <summary>
        /// The argument is the new visibility of the checkbox column. Either way all checks are
        /// cleared and the count-changed event fires.
        /// </summary>
        internal void SetSelectColumnVisible(bool clear)//change header for select checkbox
        {
            ControlRedraw.Suspend(this);
            _selectedSetIDs.Clear();
            _raiseSelectedSetsCountChangedEvent();
            // When hiding the column while the cursor is in it, the current cell moves one column
            // right so it does not stay in a hidden column.
            if (this.CurrentCell != null && this.CurrentCell.ColumnIndex == _selectColumnIndex && !clear)
            {
                this.CurrentCell = this.CurrentRow.Cells[this.CurrentCell.ColumnIndex + 1];
            }
            this.Columns[_selectColumnIndex].Visible = clear;
            _resetStatusColumnWidth();
            ControlRedraw.Resume(this);
        }

        /// <summary>
        /// Sorts by the clicked column, then puts the cursor back on the same set and column in its
        /// new row. If there was no current set, or the set is no longer in the map, row 0 is
        /// selected and focus listeners are notified.
        /// </summary>
        protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnColumnHeaderMouseClick(e);
            BackupSet set = null;
            int cellBackup = -1;
            if (this.CurrentRow != null && this.CurrentRow.Index > -1 && this.CurrentRow.Index < _sets.Count)
            {
                set = _sets[this.CurrentRow.Index];
                cellBackup = this.CurrentCell.ColumnIndex;
            }

            // Toggles the stored sort direction for the clicked column before sorting.
            ReverseColumnSortParams(e.ColumnIndex);
            _viewEventsSuppression.Adjust(true);
            FormBusyScope.BeginBusy(false, false);

            if (e.ColumnIndex == _selectColumnIndex)
            {
                // Checked rows are grouped by their checkbox state.
                sort(b => _isSelectedForSort(b), true);
            }
            else if (e.ColumnIndex == _nameColumnIndex)
            {
                sort(b => b.id, false);
            }
            else if (e.ColumnIndex == _createdAtColumnIndex)
            {
                sort(b => b.calcNextReviewDate(DateTime.Now), true);
            }
            else if (e.ColumnIndex == _storageColumnIndex)
            {
                // Storage sorts by the storage image index as text, not by the image itself.
                sort(b => ((int)FileStorageResources.GetInstance().GetImageIndex(b.GetMountTarget())).ToString(), true);
            }
            else if (e.ColumnIndex == _statusColumnIndex)
            {
                sort(b => b.getHashText(), true);
            }
            else if (e.ColumnIndex == _typeColumnIndex)
            {
                sort(b => b.StorageType.ToString(), true);
            }
            else if (e.ColumnIndex == _sizeColumnIndex)
            {
                sort(b => b.getTotalSize(), true);
            }
            else if (e.ColumnIndex == _statFilesBackedUpColumnIndex)
            {
                sort(b => b.getStatMatchCount(), true);
            }
            else if (e.ColumnIndex == _statFilesErrorColumnIndex)
            {
                sort(b => b.getStatErrCount(), true);
            }
            else
            {
                // Clicks on columns without a sort key undo the suppression and busy state and
                // return without touching the selection.
                _viewEventsSuppression.Adjust(false);
                FormBusyScope.EndBusy();
                return;
            }

            // Rows now map to different sets, so the reverse map must be rebuilt before the lookup
            // below.
            _all_setsSortable();

            _viewEventsSuppression.Adjust(false);
            FormBusyScope.EndBusy();

            if (set != null && _setRowIndexes.ContainsKey(set))
            {
                int i = _setRowIndexes[set];
                // Restoring the same set is not a focus change, so listeners are kept silent.
                _setSuppressSelectionChangedEvent = true;
                _selectSetRow(i, cellBackup);
                _setSuppressSelectionChangedEvent = false;
            }
            else
            {
                _selectSetRow(0);
            }
        }

        /// <summary>
        /// Turns selection notifications off and detaches the repaint handler added in
        /// BuildColumns; LoadBackupSets turns notifications back on when it finishes.
        /// </summary>
        internal void ReloadRows()
        {
            _setSuppressSelectionChangedEvent = true;
            AppEvents.RemoveChangedHandler(new EventHandler<EventArgs>(providerInstance_onWatchVariableChanged));
        }


        /// <summary>
        /// Reloads all sets from the backup manager, sorts them by id, rebuilds the map and then
        /// picks a row. With selectFirst false, it tries to return to the previously focused set
        /// and falls back to row 0 if that set is not found.
        /// </summary>
        internal void LoadBackupSets(bool selectFirst = true)
        {
            _viewEventsSuppression.Adjust(true);
            SuspendDrawing();
            FormBusyScope.BeginBusy(false, false);
            // Read before Rows.Clear, because GetSelectedSet depends on CurrentRow, which the
            // clear resets.
            BackupSet getLastSelectedSet  = GetSelectedSet();

            _setSuppressSelectionChangedEvent = true;
            Rows.Clear();
            _sets = new List<BackupSet>(App.Archiving.AppContext.backupManager.GetBackupSets());
            // Only a row count is added; the values are filled in later by OnCellValueNeeded.
            AddRows(_sets.Count);

            SetColumnSortParams(_nameColumnIndex, true);
            sort(b => b.id, false);
            _all_setsSortable();

            _resetStatusColumnWidth();

            _setSuppressSelectionChangedEvent = false;

            _viewEventsSuppression.Adjust(false);

            FormBusyScope.EndBusy();

            ResumeDrawing(false);

            if (Rows.Count > 0)
            {
                // SelectSet returns false when the old set is null or not a key in the rebuilt
                // map, so row 0 is chosen instead.
                if (selectFirst || (!SelectSet(getLastSelectedSet)))
                {
                    _selectSetRow(0, -1);
                }
                return;
            }
            // This is reached only with an empty grid. It reports null as the selection.
            raiseSetSelectionChangedEvent(new BackupSetEventArgs(null));
        }

        /// <summary>
        /// Rebuilds the set-to-row map from the current order of _sets, e.g. after a sort that
        /// moves a set from position 3 to position 0, the map then gives 0.
        /// </summary>
        void _all_setsSortable()
        {
            _setRowIndexes.Clear();
            for (int i = 0; i < _sets.Count; ++i)
            {
                _setRowIndexes.Add(_sets[i], i);
            }
        }


        /// <summary>
        /// Repaints only the row of the set named in a verify progress report; reports with missing
        /// group or source, or for sets not in the grid, are ignored.
        /// </summary>
        internal void InvalidateRowForStatus(VerifyProgressArgs e)
        {
            if (e != null && e.Group != null && e.Group.Source != null)
            {
                int i = getSetRowIndex(e.Group.Source.BackupSet);
                if (i >= 0)
                {
                    InvalidateRow(i);
                }
            }
        }

        /// <summary>
        /// Reports the focused set only when it differs from the last one reported. _selectSetRow
        /// clears _setSelected first to force a report even for the same set.
        /// </summary>
        protected override void OnSelectionChanged(EventArgs e)
        {
            if (!_setSuppressSelectionChangedEvent) 
            {
                BackupSet rowSet = GetSelectedSet();
                if (rowSet != null && (rowSet != _setSelected))
                {
                    _setSelected = rowSet;

                    raiseSetSelectionChangedEvent(rowSet);
                }
            }
        }

        /// <summary>
        /// Acts on the current row's set, not on e.RowIndex; header double-clicks (row -1) are
        /// ignored. Status and size open verify details, name opens the edit command.
        /// </summary>
        protected override void OnCellDoubleClick(DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                var set = GetSelectedSet();
                if (set != null)
                {
                    if (e.ColumnIndex == _statusColumnIndex || e.ColumnIndex == _sizeColumnIndex)
                        set.showVerifyDetails();
                    else if (e.ColumnIndex == _nameColumnIndex)
                        MainForm.Instance.cmd_EditSet(set);
                }
            }
        }

        /// <summary>
        /// Invalidate plus Update repaints the row immediately instead of waiting for the next
        /// paint cycle.
        /// </summary>
        internal void RefreshRowOf(BackupSet set)
        {
            if (set != null)
            {
                var row = getSetRow(set);
                if (row != null)
                {
                    InvalidateRow(row.Index);
                    Update();
                }
            }
        }

        /// <summary>
        /// Selects a row and makes the given column current, defaulting to the name column for any
        /// negative column. Out-of-range rows such as -1 do nothing, which SelectSet relies on for
        /// unknown sets.
        /// </summary>
        private void _selectSetRow(int rowIndex, int columnIndex = -1)
        {
            if (columnIndex < 0)
            {
                columnIndex = _nameColumn();
            }

            if (_isValidCell(rowIndex, columnIndex))
            {
                var rowNew = Rows[rowIndex];
                rowNew.Selected = true;
                this.CurrentCell = rowNew.Cells[columnIndex];
                ScrollToCurrentCell(true);

                if (!_setSuppressSelectionChangedEvent)
                {
                    // Clearing the last reported set makes OnSelectionChanged report even if the
                    // same set is selected again.
                    _setSelected = null;
                    OnSelectionChanged(new EventArgs());
                }
            }
        }

        internal void RedrawGrid() { this.Invalidate(); }

        private void raiseSetSelectionChangedEvent(BackupSet rowSet)
        {
            raiseSetSelectionChangedEvent(new BackupSetEventArgs(rowSet));
        }
        internal void AddBackupSetFocusedHandler(EventHandler<BackupSetEventArgs> f)
        {
            _onSelectionChanged += f; 
        }
        internal void RemoveBackupSetFocusedHandler(EventHandler<BackupSetEventArgs> f)
        {
            _onSelectionChanged -= f; 
        }
        private void raiseSetSelectionChangedEvent(BackupSetEventArgs e)
        {
            _onSelectionChanged?.Invoke(this, e);
        }
        /// <summary>
        /// Returns null when there is no current row or the current row has no backing set.
        /// </summary>
        internal BackupSet GetSelectedSet()
        {
            BackupSet set = null;
            if (this.CurrentRow != null && this.CurrentRow.Index < _sets.Count)
            {
                set = _sets[this.CurrentRow.Index];
            }
            return set;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            _resetStatusColumnWidth();
        }

        /// <summary>
        /// Makes the status column size itself to fit all its cells.
        /// </summary>
        private void _resetStatusColumnWidth()
        {
            SetColumnAutoSizeMode(_statusColumnIndex, DataGridViewAutoSizeColumnMode.AllCells);
        }

        internal void AddBackupSetCheckedHandler(EventHandler<BackupSetEventArgs> f)
        {
            _onSetsChanged += f; 
        }
        internal void RemoveBackupSetCheckedHandler(EventHandler<BackupSetEventArgs> f)
        {
            _onSetsChanged -= f; 
        }
        private void raiseSetSetsChangedEvent(BackupSetEventArgs e)
        {
            _onSetsChanged?.Invoke(this, e);
        }

        private void raiseSetSetsChangedEvent(BackupSet rowSet)
        {
            raiseSetSetsChangedEvent(new BackupSetEventArgs(rowSet));
        }


        /// <summary>
        /// A change in the checkbox column toggles the current row's ID: added if absent, removed
        /// if present. Then the count-changed event is raised.
        /// </summary>
        protected override void OnCellValueChanged(DataGridViewCellEventArgs e)
        {
            base.OnCellValueChanged(e);
            if (!_setIgnoreViewEvents)
            {
                if (e.ColumnIndex == _selectColumnIndex)//record selected
                {
                    if (this.CurrentRow != null)
                    {
                        int rowIndex = this.CurrentRow.Index;
                        var rec = _sets[rowIndex];
                        if (!_selectedSetIDs.Contains(rec.id))
                        {
                            _selectedSetIDs.Add(rec.id);
                        }
                        else
                        {
                            _selectedSetIDs.Remove(rec.id);
                        }
                        _raiseSelectedSetsCountChangedEvent();
                    }
                }
            }
        }

        /// <summary>
        /// Returns -1 for null or for sets not in the current map.
        /// </summary>
        private int getSetRowIndex(BackupSet set)
        {
            if (set != null && _setRowIndexes.ContainsKey(set))
            {
                return _setRowIndexes[set];
            }
            return -1;
        }
        private DataGridViewRow getSetRow(BackupSet set)
        {
            DataGridViewRow row = null;
            int i = getSetRowIndex(set);
            if (i > -1)
            {
                row = Rows[i];
            }
            return row;
        }
        /// <summary>
        /// Same name as the focus-handler method, but this overload takes a plain EventHandler and
        /// subscribes to the checked-count event instead.
        /// </summary>
        internal void AddBackupSetFocusedHandler(EventHandler f)
        {
            _onSelectedItemCountChanged += f; 
        }
        internal void RemoveBackupSetFocusedHandler(EventHandler f)
        {
            _onSelectedItemCountChanged -= f; 
        }
        private void _raiseSelectedSetsCountChangedEvent()
        {
            _onSelectedItemCountChanged?.Invoke(this, new EventArgs());
        }
        /// <summary>
        /// Counts checked IDs, which may include IDs of sets no longer in the grid after a reload.
        /// </summary>
        internal int GetCheckedCount()
        {
            return _selectedSetIDs.Count;
        }
        private bool _isRowSelected(int rowIndex)
        {
            return _selectedSetIDs.Contains(_sets[rowIndex].id);
        }
        /// <summary>
        /// Replaces all checks at once by ID; it only repaints and does not raise the count-changed
        /// event.
        /// </summary>
        internal void SetAllChecked(bool selected)
        {
            _selectedSetIDs.Clear();
            if (selected)
            {
                foreach (var set in _sets)
                {
                    _selectedSetIDs.Add(set.id);
                }
            }
            this.Invalidate();
        }
        private bool isRowSelected(BackupSet set)
        {
            return _selectedSetIDs.Contains(set.id);
        }
        /// <summary>
        /// Returns the live list in displayed order; a reload swaps in a new list, so a held
        /// reference stops tracking the grid.
        /// </summary>
        internal List<BackupSet> GetBackupSets()
        {
            return _sets;
        }
        /// <summary>
        /// Moves the cursor to the set's row and returns whether the set was found.
        /// </summary>
        internal bool SelectSet(BackupSet set)
        {
            int i = -1;
            if (set != null)
            {
                i = getSetRowIndex(set);
                _selectSetRow(i, -1);
            }
            return i >= 0;
        }
        /// <summary>
        /// Returns checked sets in the current display order. Checked IDs with no matching set are
        /// left out, and sets that share an id are all included.
        /// </summary>
        internal List<BackupSet> GetCheckedSets()
        {
            List<BackupSet> sets = new List<BackupSet>();
            foreach (var set in _sets)
            {
                if (_selectedSetIDs.Contains(set.id))
                {
                    sets.Add(set);
                }
            }
            return sets;
        }
        private bool _isSelectedForSort(BackupSet set)
        {
            return isRowSelected(set);
        }
    }
}
