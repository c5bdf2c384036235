/*
 * Shows the entries of a backup archive in a virtual-mode grid, one row per entry. Each row has
 * file details, the current size and date of the matching source file, and the stored verification
 * result. Cells are produced on demand in OnCellValueNeeded, which maps each display row through
 * rowOrder to a record index, and rowByRecord holds the reverse mapping, rebuilt whenever rowOrder
 * changes. BuildColumns must run before SetRecordCollection because the column index fields it
 * fills drive every cell lookup. ReleaseRecords releases the archive and removes the handler
 * BuildColumns registered. Header clicks reorder rowOrder instead of the grid's rows, and checks
 * are kept by record index so they survive sorting.
 */
using App.Archiving;
using NormeNia;
using Scheduling;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace NormeNia
{
    public class FileVerifyRecordCollectionGridView : BetterGridView
    {
        #region Private Fields
        /// <summary>
        /// Archive being displayed. SetRecordCollection acquires it and releases it when it is
        /// replaced, and ReleaseRecords releases it too.
        /// </summary>
        private BackupArchive records;
        /// <summary>
        /// Maps a display row to a record index in the archive index. It starts as the identity
        /// order 0..n-1 and is only ever permuted by sorting or reversing, so it holds each record
        /// index exactly once.
        /// </summary>
        private List<int> rowOrder;
        /// <summary>
        /// Inverse of rowOrder, from record index to display row. For rowOrder [2,0,1] it holds
        /// 2→0, 0→1 and 1→2.
        /// </summary>
        private Dictionary<int, int> rowByRecord;
        /// <summary>
        /// Column indices assigned by BuildColumns. Every cell, tooltip, formatting and sort
        /// handler dispatches on these values.
        /// </summary>
        private int selectColumn;
        private int folderColumn;
        private int pathColumn;
        private int nameColumn;
        private int sizeColumn;
        private int addedColumn;
        private int recordedSizeColumn;
        private int recordedDateColumn;
        private int resultColumn;
        private int verifiedDateColumn;
        EventHandler checkStateChanged;
        /// <summary>
        /// When not None, every row reports this result instead of its stored one. It is set only
        /// by archive-wide unavailable or missing notifications and cleared by the next
        /// notification or a new collection.
        /// </summary>
        private FileVerifyResult overrideResult;
        #endregion Private Fields

        /// <summary>
        /// Row limit for sorting by the recorded size and date columns, whose keys query the file
        /// system once per record.
        /// </summary>
        const int MaxSortableRows = 100000;
        /// <summary>
        /// Nonzero while SetRecordCollection is adding rows, and OnCellValueNeeded supplies nothing
        /// during that time.
        /// </summary>
        SuppressionCounter loadingCounter = new SuppressionCounter();
        /// <summary>
        /// Record indices of checked entries, not display rows, so checks stay with their records
        /// when the row order changes.
        /// </summary>
        readonly HashSet<int> checkedRecords = new HashSet<int>();

        #region GridView Control
        public FileVerifyRecordCollectionGridView()
        {
            InitializeComponent();
        }

        #region 
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();
            this.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
            this.ResumeLayout(false);
        }
        #endregion ; UI Code Wizard

        #region Column Fill up
        int GetDefaultColumn() { return nameColumn; }

        /// <summary>
        /// Puts the grid in virtual mode and recreates all columns in a fixed order, storing each
        /// new column's index in its field, with the select column created hidden. It also
        /// subscribes to application change events, which ReleaseRecords unsubscribes.
        /// </summary>
        internal void BuildColumns()
        {
            AllowUserToResizeColumns = true;
            HorizontalScrollBar.Visible = false;
            AddGenericColumns();
            VirtualMode = true;

            Rows.Clear();
            Columns.Clear();

            AddSelectColumn();

            GridColumns.AddCountColumn(this, ref folderColumn, true);
            Columns[folderColumn].MinimumWidth = 100;

            GridColumns.AddSelectorColumn(this, ref pathColumn);

            GridColumns.AddVisibilityColumn(this, ref nameColumn, true);
            Columns[nameColumn].MinimumWidth = 100;

            GridColumns.AddStatusColumn(this, ref sizeColumn);

            addedColumn = AddTextColumn(a.Messages.lcj(), 110);
            SetColumnToolTip(addedColumn, a.Messages.lck());
            SetColumnFill(addedColumn, false);

            recordedSizeColumn = AddColumn(a.Messages.lcl(), 100, DataGridViewContentAlignment.MiddleCenter);
            SetColumnToolTip(recordedSizeColumn, a.Messages.lcm());

            recordedDateColumn = AddTextColumn(a.Messages.lcn(), 110);
            SetColumnToolTip(recordedDateColumn, a.Messages.lco());
            SetColumnFill(recordedDateColumn, false);

            resultColumn = AddTextColumn(a.Messages.lcp(), 100);
            Columns[resultColumn].MinimumWidth = 110;
            SetColumnToolTip(resultColumn, a.Messages.lcq());

            verifiedDateColumn = AddTextColumn(a.Messages.lcr(), 110);
            SetColumnToolTip(verifiedDateColumn, a.Messages.lcs());
            SetColumnFill(verifiedDateColumn, false);

            EnableColumnSorting(true);
            AppEvents.AddChangedHandler(OnAppEventRaised);
            ResizeColumns();
        }

        /// <summary>
        /// Releases the current archive and removes the app event handler that BuildColumns added.
        /// </summary>
        internal void ReleaseRecords()
        {
            if (records != null)
            {
                records.Release();
            }

            AppEvents.RemoveChangedHandler(OnAppEventRaised);
        }

        /// <summary>
        /// Any application change repaints the whole grid, so virtual cells are read again with
        /// fresh values.
        /// </summary>
        private void OnAppEventRaised(object sender, EventArgs args) { Invalidate(); }

        private void AddSelectColumn()
        {
            selectColumn = AddColumn(a.Messages.hgv(), 30, a.Messages.lct(), true);
            SetSelectColumnVisible(false);
        }

        /// <summary>
        /// Shows or hides the checkbox column. Either way, all checks are cleared and subscribers
        /// are notified, and redraw is suspended around the change.
        /// </summary>
        internal void SetSelectColumnVisible(bool visible)
        {
            ControlRedraw.Suspend(this);

            checkedRecords.Clear();
            RaiseCheckStateChanged();

            // When hiding the column that holds the current cell, the current cell first moves one
            // column to the right in the same row so it does not stay on a hidden column.
            if ((CurrentCell != null) && (CurrentCell.ColumnIndex == selectColumn) && !visible)
            {
                CurrentCell = CurrentRow.Cells[CurrentCell.ColumnIndex + 1];
            }

            Columns[selectColumn].Visible = visible;

            ResizeColumns();
            ControlRedraw.Resume(this);
        }

        internal void AddCheckStateChanged(EventHandler handler) { this.checkStateChanged += handler; }

        internal void RemoveCheckStateChanged(EventHandler handler) { this.checkStateChanged -= handler; }

        private void RaiseCheckStateChanged()
        {
            if (this.checkStateChanged != null)
            {
                checkStateChanged(this, new EventArgs());
            }
        }
        #endregion Column Fill up

        #region LayerChanged
        /// <summary>
        /// Measures sample strings in the grid font to give fixed widths to the select, size, date
        /// and result columns, leaving the path column at its current width. The leftover width is
        /// split, with one third to name and the rest to folder. Example: a 1200-pixel client area
        /// with 700 pixels used, no vertical scroll bar and 10 columns leaves 1200 - 700 - 10 + 8 =
        /// 498, so name gets 166 and folder 332.
        /// </summary>
        internal void ResizeColumns()
        {
            if (Columns.Count > 0)
            {
                var clientWidth = ClientRectangle.Width;
                if (clientWidth > 0)
                {
                    int usedWidth = 0;

                    int selectWidth = 0;
                    int sizeWidth = 0;
                    int dateWidth = 0;
                    int resultWidth = 0;
                    using (var graphics = this.CreateGraphics())
                    {
                        selectWidth = (int)graphics.MeasureString(a.Messages.kro(), this.Font).Width;
                        sizeWidth = (int)graphics.MeasureString(a.Messages.kkn(), this.Font).Width;
                        dateWidth = (int)graphics.MeasureString(a.Messages.kko(), this.Font).Width;
                        resultWidth = (int)graphics.MeasureString(a.Messages.lcu(), this.Font).Width;
                    }

                    if (Columns[selectColumn].Visible)
                    {
                        // The select column's width counts only while it is visible.
                        usedWidth += Columns[selectColumn].Width = selectWidth;
                    }

                    usedWidth += Columns[pathColumn].Width;
                    usedWidth += Columns[addedColumn].Width = dateWidth;
                    usedWidth += Columns[sizeColumn].Width = sizeWidth;
                    usedWidth += Columns[recordedDateColumn].Width = dateWidth;
                    usedWidth += Columns[recordedSizeColumn].Width = sizeWidth;
                    // Unlike the other fixed columns, the result width is set through
                    // SetColumnWidth, and its return value is what gets counted.
                    usedWidth += SetColumnWidth(resultColumn, resultWidth);
                    usedWidth += Columns[verifiedDateColumn].Width = dateWidth;

                    var it = Controls.OfType<VScrollBar>().First();
                    var isVisibleVScroll = it != null && it.Visible;

                    // Subtracts the scroll bar width when the bar shows and one pixel per column,
                    // then adds 8.
                    var remaining = clientWidth - usedWidth
                        - (isVisibleVScroll ? SystemInformation.VerticalScrollBarWidth : 0)
                        - Columns.Count + 8;
                    // The leftover never drops below 200, so name and folder keep some width even
                    // when the fixed columns fill the client area.
                    if (remaining < 200) { remaining = 200; }

                    SetColumnWidth(nameColumn, remaining / 3);
                    // Folder takes what name did not, using name's width as actually set, so any
                    // adjustment SetColumnWidth made to name is absorbed by folder.
                    SetColumnWidth(folderColumn, remaining - Columns[nameColumn].Width);
                }
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            ResizeColumns();
        }
        #endregion LayerChanged
        #endregion GridView Control

        #region Custom Events
        /// <summary>
        /// True only when an archive, its index, its catalog and a row order all exist. Every row
        /// or record lookup checks this first.
        /// </summary>
        bool HasRecords()
        {
            return records != null && rowOrder != null && records.Index != null && records.Catalog != null;
        }

        /// <summary>
        /// Rebuilds the record-to-row map from rowOrder. It must follow every change to rowOrder,
        /// or notification handling and selection restore after sorting would land on stale rows.
        /// </summary>
        void RebuildRowLookup()
        {
            if (!HasRecords()) { return; }

            int count = rowOrder.Count;
            rowByRecord = new Dictionary<int, int>(count);
            for (int row = 0; row < count; row++)
            {
                rowByRecord.Add(rowOrder[row], row);
            }
        }

        /// <summary>
        /// Selects the row and makes its name cell current, scrolling it into view. Invalid rows
        /// are ignored.
        /// </summary>
        internal void SelectRow(int row)
        {
            SelectCell(row, GetDefaultColumn());
        }

        void SelectCell(int row, int column)
        {
            if (IsValidCell(row, column))
            {
                var gridRow = Rows[row];

                gridRow.Selected = true;
                CurrentCell = gridRow.Cells[column];

                ScrollToCurrentCell(true);
            }
        }

        ArchiveStorage.ArchiveSource GetIndex() { return records.Index; }

        FileCatalog GetCatalog() { return records.Catalog; }

        /// <summary>
        /// Replaces the displayed archive. It resets rows, checks and any override result, releases
        /// the old archive and acquires the new one, then fills rowOrder with the identity order
        /// and adds one virtual row per index entry. A null archive leaves an empty grid. Cell
        /// value requests are suppressed, drawing is suspended and forms are shown busy while this
        /// runs, and each is undone at the end.
        /// </summary>
        internal void SetRecordCollection(BackupArchive archive)
        {
            loadingCounter.Adjust(true);

            Rows.Clear();
            rowByRecord = null;
            rowOrder = null;
            FormBusyScope.BeginBusy();
            SuspendDrawing();

            checkedRecords.Clear();
            overrideResult = FileVerifyResult.None;

            if (records != null)
            {
                records.Release();
            }

            records = archive;
            if (records != null)
            {
                records.Acquire(true);
                var rowCount = GetIndex().EntryCount();

                rowOrder = new List<int>(rowCount);

                for (int i = 0; i < rowCount; i++)
                {
                    rowOrder.Add(i);
                }

                SetColumnSortParams(-1, true);
                AddRows(rowCount);

                // The lookup is built after rowOrder is filled and before the first row is
                // selected.
                RebuildRowLookup();
                ResizeColumns();

                if (RowCount > 0)
                {
                    SelectRow(0);
                }
            }

            GC.Collect();

            loadingCounter.Adjust(false);
            ResumeDrawing(false);

            Invalidate();

            FormBusyScope.EndBusy();
        }

        /// <summary>
        /// A cell is valid only inside the grid's bounds, with records loaded, and on a row that
        /// rowOrder covers, so rows beyond rowOrder are excluded.
        /// </summary>
        bool IsValidCell(int row, int column)
        {
            return (row >= 0) && (row < Rows.Count) && (column >= 0) && (column < Columns.Count) && HasRecords() && (row < rowOrder.Count);
        }

        FileEntry GetRecord(int row)
        {
            // Rows outside rowOrder, including the trailing extra row, return null.
            if (!HasRecords() || (row < 0) || (row >= rowOrder.Count))
            {
                return null;
            }

            int recordIndex = rowOrder[row];

            return GetIndex().GetEntry(recordIndex);
        }

        VerifyResultArgs GetRowResult(int row)
        {
            if (!HasRecords() || (row < 0) || (row > rowOrder.Count))
            {
                return null;
            }

            return GetRecordResult(rowOrder[row]);
        }

        /// <summary>
        /// An archive-wide override takes precedence over every stored result. Otherwise the result
        /// is looked up in the catalog by record index.
        /// </summary>
        VerifyResultArgs GetRecordResult(int recordIndex)
        {
            if (!HasRecords() || (recordIndex < 0) || (recordIndex > rowOrder.Count))
            {
                return null;
            }

            if (overrideResult != FileVerifyResult.None)
            {
                return new VerifyResultArgs(overrideResult);
            }

            var result = GetCatalog().GetResult(recordIndex);

            // A record with no stored result shows as None, so callers can read .Result without
            // checking for null.
            return result ?? new VerifyResultArgs(FileVerifyResult.None);
        }
        #endregion Custom Events

        #region Events
        /// <summary>
        /// Supplies each cell on demand from the record shown at the row. The recorded size and
        /// date columns read the source file's current values, falling back to -1 and
        /// DateTime.MinValue when existsFile returns false. OnCellFormatting turns those fallbacks
        /// into empty text.
        /// </summary>
        protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
        {
            if (loadingCounter.IsSuppressed())
            {
                return;
            }

            if (!IsValidCell(e.RowIndex, e.ColumnIndex))
            {
                return;
            }

            var cell = Rows[e.RowIndex].Cells[e.ColumnIndex];
            if (e.ColumnIndex != selectColumn)
            {
                // Every cell except the checkbox is made read-only as it is fetched, so only the
                // select column can be edited.
                cell.ReadOnly = true;
            }

            var record = GetRecord(e.RowIndex);
            var result = GetRowResult(e.RowIndex);
            FileVerifyResult verifyResult = result.Result;

            if (e.ColumnIndex == selectColumn)
            {
                // Checked state is looked up by record, so it follows the record after sorting.
                e.Value = IsRowChecked(e.RowIndex);
            }
            else if (e.ColumnIndex == folderColumn)
            {
                e.Value = record.GetFolder();
            }
            else if (e.ColumnIndex == pathColumn)
            {
                e.Value = GridColumns.GetColumnInfo(this, record)?.Thumbnail;
            }
            else if (e.ColumnIndex == nameColumn)
            {
                e.Value = record.GetFileName();
            }
            else if (e.ColumnIndex == sizeColumn)
            {
                e.Value = record.Size;
            }
            else if (e.ColumnIndex == addedColumn)
            {
                e.Value = record.LastWriteTime;
            }
            else if (e.ColumnIndex == recordedSizeColumn)
            {
                e.Value = ControlHelper.existsFile(record.GetSourcePath(), 100) ? ControlHelper.GetFileSize(record.GetSourcePath()) : -1L;
            }
            else if (e.ColumnIndex == recordedDateColumn)
            {
                e.Value = ControlHelper.existsFile(record.GetSourcePath(), 100) ? ControlHelper.GetLastWriteTime(record.GetSourcePath()) : DateTime.MinValue;
            }
            else if (e.ColumnIndex == resultColumn)
            {
                e.Value = VerifyResultText.CellText(verifyResult);
            }
            else if (e.ColumnIndex == verifiedDateColumn)
            {
                e.Value = result.VerifiedAt;
            }
        }

        /// <summary>
        /// Tooltips give fuller values: the raw byte count with a suffix, dates in a fixed format,
        /// the label for the path column and descriptive text for the result. The recorded size and
        /// date get no tooltip when the source file is not found.
        /// </summary>
        protected override void OnCellToolTipTextNeeded(DataGridViewCellToolTipTextNeededEventArgs e)
        {
            if (!IsValidCell(e.RowIndex, e.ColumnIndex))
            {
                return;
            }

            var record = GetRecord(e.RowIndex);

            if (e.ColumnIndex == pathColumn) { e.ToolTipText = GridColumns.GetColumnInfo(this, record)?.Label; }
            else if (e.ColumnIndex == sizeColumn) { e.ToolTipText = record.Size.ToString(a.Messages.hun()) + a.Messages.kbg(); }
            else if (e.ColumnIndex == addedColumn) { e.ToolTipText = record.LastWriteTime.ToString(a.Messages.jlr()); }
            else if (e.ColumnIndex == recordedSizeColumn) { if (ControlHelper.existsFile(record.GetSourcePath(), 100)) { e.ToolTipText = ControlHelper.GetFileSize(record.GetSourcePath()).ToString(a.Messages.hun()) + a.Messages.kbg(); } }
            else if (e.ColumnIndex == recordedDateColumn) { if (ControlHelper.existsFile(record.GetSourcePath(), 100)) { e.ToolTipText = ControlHelper.GetLastWriteTime(record.GetSourcePath()).ToString(a.Messages.jlr()); } }
            else if (e.ColumnIndex == verifiedDateColumn) { e.ToolTipText = GetRowResult(e.RowIndex).VerifiedAt.ToString(a.Messages.jlr()); }
            else if (e.ColumnIndex == resultColumn) { e.ToolTipText = VerifyResultText.ToolTip(GetRowResult(e.RowIndex).Result); }

            base.OnCellToolTipTextNeeded(e);
        }

        /// <summary>
        /// An edit in the checkbox column toggles the current row's record in checkedRecords and
        /// notifies subscribers. The record comes from the current row rather than the event's row
        /// index.
        /// </summary>
        protected override void OnCellValueChanged(DataGridViewCellEventArgs e)
        {
            base.OnCellValueChanged(e);

            if (e.ColumnIndex == selectColumn && CurrentRow != null)
            {
                int actualRow = rowOrder[CurrentRow.Index];
                if (!checkedRecords.Contains(actualRow))
                {
                    checkedRecords.Add(actualRow);
                }
                else
                {
                    checkedRecords.Remove(actualRow);
                }

                RaiseCheckStateChanged();
            }
        }

        /// <summary>
        /// Colours each valid cell by its row's verification result: the grid background for None,
        /// the success style for Success and the error style for any other result. It also turns
        /// raw values into text, sizes through formatLargeFileSize and dates through
        /// ToIsoTimestamp, with the -1 and DateTime.MinValue fallbacks shown as empty strings.
        /// Other columns keep default formatting because FormattingApplied is reset to false, but
        /// they still get the colours.
        /// </summary>
        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            if (e.Value != null)
            {
                if (!IsValidCell(e.RowIndex, e.ColumnIndex))
                {
                    return;
                }

                FileVerifyResult result = GetRowResult(e.RowIndex).Result;
                var resource = App.Archiving.AppContext.settings;
                e.CellStyle.ForeColor = Grid_ColorBarelyVisibleText;

                System.Drawing.Color backColor;
                if (result == FileVerifyResult.None)
                {
                    backColor = this.BackgroundColor;
                }
                else if (result == FileVerifyResult.Success)
                {
                    backColor = resource.SuccessStyle.BackColor;
                }
                else
                {
                    backColor = resource.ErrorStyle.BackColor;
                }

                e.CellStyle.BackColor = backColor; e.FormattingApplied = true;
                if (e.ColumnIndex == sizeColumn)
                {
                    e.Value = ControlHelper.formatLargeFileSize((long)e.Value, 1);
                }
                else if (e.ColumnIndex == addedColumn)
                {
                    DateTime dt = (DateTime)e.Value;
                    e.Value = dt.ToIsoTimestamp();
                }
                else if (e.ColumnIndex == recordedSizeColumn)
                {
                    long size = (long)e.Value;
                    e.Value = size < 0 ? string.Empty : ControlHelper.formatLargeFileSize(size, 1);
                }
                else if (e.ColumnIndex == recordedDateColumn)
                {
                    DateTime recordedDate = (DateTime)e.Value;
                    e.Value = recordedDate == DateTime.MinValue ? string.Empty : recordedDate.ToIsoTimestamp();
                }
                else if (e.ColumnIndex == verifiedDateColumn)
                {
                    DateTime verifiedDate = (DateTime)e.Value;
                    e.Value = verifiedDate == DateTime.MinValue ? string.Empty : verifiedDate.ToIsoTimestamp();
                }
                else
                {
                    e.FormattingApplied = false;
                }
            }

            base.OnCellFormatting(e);
        }

        /// <summary>
        /// Reorders rowOrder ascending by a key taken from each record's index entry. OrderBy is
        /// stable, so records with equal keys keep their previous relative order. When a tooltip is
        /// showing, memory is collected and the tooltips are refreshed afterwards.
        /// </summary>
        void SortByRecord(Func<FileEntry, IComparable> keySelector)
        {
            var suspended = IsToolTipVisible();

            rowOrder = rowOrder.OrderBy(index => keySelector(GetIndex().GetEntry(index))).ToList();

            if (suspended)
            {
                GC.Collect();
                RefreshEntriesTooltips();
            }
        }

        /// <summary>
        /// Same as SortByRecord, but the key is computed from the record index itself. This suits
        /// keys that need the catalog, the checked set or the file system.
        /// </summary>
        void SortByRowKey(Func<int, IComparable> keySelector)
        {
            var suspended = IsToolTipVisible();

            rowOrder = rowOrder.OrderBy(index => keySelector(index)).ToList();

            if (suspended)
            {
                GC.Collect();
                RefreshEntriesTooltips();
            }
        }

        /// <summary>
        /// Sorts by the clicked column. It remembers the record under the current row, reorders
        /// rowOrder by that column's key, rebuilds the row lookup and reselects the same record at
        /// its new row. Columns without a key, and the recorded columns when CanSortLargeColumn
        /// refuses, return before any sort state changes.
        /// </summary>
        protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnColumnHeaderMouseClick(e);
            if (!HasRecords()) { return; }

            int selectedRecord = -1;
            if (CurrentRow != null)
            {
                int row = CurrentRow.Index;
                if (row >= 0 && row < rowOrder.Count)
                {
                    selectedRecord = rowOrder[row];
                }
            }

            if (e.ColumnIndex == selectColumn)
            {
                SortByRowKey(CheckedSortKey);
            }
            else if (e.ColumnIndex == folderColumn)
            {
                SortByRecord(record => record.GetFolder().ToLower());
            }
            else if (e.ColumnIndex == pathColumn)
            {
                SortByRecord(record => record.GetExtension().ToLower());
            }
            else if (e.ColumnIndex == nameColumn)
            {
                SortByRecord(record => record.GetFileName().ToLower());
            }
            else if (e.ColumnIndex == sizeColumn)
            {
                SortByRecord(record => (IComparable)(long)record.Size);
            }
            else if (e.ColumnIndex == addedColumn)
            {
                SortByRecord(record => (IComparable)record.LastWriteTime);
            }
            else if (e.ColumnIndex == recordedSizeColumn)
            {
                if (CanSortLargeColumn()) { SortByRowKey(RecordedSizeSortKey); } else { return; }
            }
            else if (e.ColumnIndex == recordedDateColumn)
            {
                if (CanSortLargeColumn()) { SortByRowKey(RecordedDateSortKey); } else { return; }
            }
            else if (e.ColumnIndex == resultColumn)
            {
                SortByRowKey(ResultSortKey);
            }
            else if (e.ColumnIndex == verifiedDateColumn)
            {
                SortByRowKey(VerifiedDateSortKey);
            }
            else { return; }

            // rowOrder is always sorted ascending first. When SetColumnSortParams, given the
            // toggled direction, returns false, the list is reversed, which also reverses the
            // order of equal keys.
            if (!SetColumnSortParams(e.ColumnIndex, !IsColumnAscending(e.ColumnIndex)))
            {
                rowOrder.Reverse();
            }

            RebuildRowLookup();

            Invalidate();

            // The remembered record is found through the rebuilt lookup. When no record was
            // remembered, row 0 is selected.
            if (selectedRecord >= 0 && rowByRecord.ContainsKey(selectedRecord))
            {
                int row = rowByRecord[selectedRecord];

                SelectRow(row);
            }
            else
            {
                SelectRow(0);
            }
        }

        /// <summary>
        /// Beeps and refuses when the grid has MaxSortableRows rows or more. For example, 99999
        /// rows are sortable and 100000 are not.
        /// </summary>
        bool CanSortLargeColumn()
        {
            bool allowed = RowCount < MaxSortableRows;
            if (!allowed)
            {
                App.Archiving.AppContext.BeepOnWarning(true);
            }

            return allowed;
        }

        /// <summary>
        /// A missing source file gets DateTime.MinValue, so it sorts first in ascending order.
        /// </summary>
        IComparable RecordedDateSortKey(int recordIndex)
        {
            var text = GetIndex().GetEntry(recordIndex).GetSourcePath();

            return (IComparable)(ControlHelper.existsFile(text, 100) ? ControlHelper.GetLastWriteTime(text) : DateTime.MinValue);
        }

        /// <summary>
        /// A missing source file gets -1, so it sorts before even empty files.
        /// </summary>
        IComparable RecordedSizeSortKey(int recordIndex)
        {
            var text = GetIndex().GetEntry(recordIndex).GetSourcePath();

            return (IComparable)(ControlHelper.existsFile(text, 100) ? ControlHelper.GetFileSize(text) : -1L);
        }

        /// <summary>
        /// Results are ordered by their displayed text, not by enum value.
        /// </summary>
        IComparable ResultSortKey(int recordIndex)
        {
            return VerifyResultText.CellText(GetRecordResult(recordIndex).Result);
        }

        IComparable VerifiedDateSortKey(int recordIndex)
        {
            return (IComparable)GetRecordResult(recordIndex).VerifiedAt;
        }
        #endregion Events

        internal int GetCheckedCount() { return checkedRecords.Count; }

        /// <summary>
        /// Maps the display row to its record before checking, so the row must lie within rowOrder.
        /// </summary>
        bool IsRowChecked(int row)
        {
            return checkedRecords.Contains(rowOrder[row]);
        }

        /// <summary>
        /// Boolean key, so unchecked (false) sorts before checked (true) in ascending order.
        /// </summary>
        IComparable CheckedSortKey(int recordIndex)
        {
            return (IComparable)checkedRecords.Contains(recordIndex);
        }

        /// <summary>
        /// Clears all checks. When checking with records loaded, it adds 0..n-1, which is every
        /// record because rowOrder is a permutation of those indices.
        /// </summary>
        internal void SetAllChecked(bool isChecked)
        {
            checkedRecords.Clear();

            if (HasRecords() & isChecked)
            {
                for (int i = 0; i < rowOrder.Count; i++)
                {
                    checkedRecords.Add(i);
                }
            }

            Invalidate();
        }

        /// <summary>
        /// Returns the checked records as a FileGroup. When the checked count equals Rows.Count, a
        /// null list is passed. Otherwise the list holds the checked record indices in current
        /// display order.
        /// </summary>
        internal FileGroup GetCheckedSelection()
        {
            if (checkedRecords.Count == Rows.Count)
            {
                return new FileGroup(records, null);
            }

            var selection = new List<int>();
            for (int row = 0; row < Rows.Count; row++)
            {
                int recordIndex = rowOrder[row];
                if (checkedRecords.Contains(recordIndex))
                {
                    selection.Add(recordIndex);
                }
            }

            return new FileGroup(records, selection);
        }

        /// <summary>
        /// Beeps when ControlHelper.OpenSource returns false for the current record.
        /// </summary>
        internal void OpenSelected()
        {
            if (!ControlHelper.OpenSource(GetCurrentRecord()))
            {
                App.Archiving.AppContext.BeepOnWarning(true);
            }
        }

        internal void ShowCurrentRecordInfo()
        {
            App.Archiving.AppContext.RunBackupEntry(GetCurrentRecord());
        }

        /// <summary>
        /// Beeps instead of opening when no record is current.
        /// </summary>
        internal void ShowInMainForm()
        {
            var record = GetCurrentRecord();
            if (record != null)
            {
                MainForm.Instance.OpenInExplorer(record);
            }
            else
            {
                App.Archiving.AppContext.BeepOnWarning(true);
            }
        }

        internal FileEntry GetCurrentRecord()
        {
            if (CurrentRow == null)
            {
                return null;
            }

            return GetRecord(CurrentRow.Index);
        }

        /// <summary>
        /// Returns -1 without a current row, otherwise the record index shown in that row.
        /// </summary>
        internal int GetCurrentRecordIndex()
        {
            if (CurrentRow == null)
            {
                return -1;
            }

            return rowOrder[CurrentRow.Index];
        }

        protected override void OnCellDoubleClick(DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0) // Exclude headers
            {
                OpenSelected();
            }

            base.OnCellDoubleClick(e);
        }

        /// <summary>
        /// Clears any archive-wide override first, then acts only when the notification's group
        /// comes from this grid's archive object. For a negative Position with any other result,
        /// the override stays cleared, so rows show stored results again.
        /// </summary>
        internal void HandleResultNotification(VerifyProgressArgs e)
        {
            overrideResult = FileVerifyResult.None;

            if (e != null && e.Group != null && e.Group.Source != null && ReferenceEquals(e.Group.Source, records))
            {
                // A non-negative Position names one record: only its row is refreshed and selected.
                if (e.Position >= 0)
                {
                    // Position is a record index, so it goes through rowByRecord to find the row
                    // where that record currently shows.
                    int row = rowByRecord[e.Position];
                    InvalidateRow(row);
                    ScrollToRowByIndex(row);

                    SelectRow(row);
                }
                else
                {
                    // A negative Position means the result applies to the whole archive; only the
                    // unavailable and missing states are shown across all rows.
                    if (e.Result.Result == FileVerifyResult.ArchiveUnavailable || e.Result.Result == FileVerifyResult.ArchiveMissing)
                    {
                        overrideResult = e.Result.Result;
                        Invalidate();
                    }
                }
            }
        }
    }
}
