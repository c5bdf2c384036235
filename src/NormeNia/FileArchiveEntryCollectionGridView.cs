/*
 * Shows the entries of an ArchiveSource in a virtual-mode grid whose rows hold no data of their
 * own; cell values, tooltips and formatting are fetched on demand. Each request goes through
 * sortedEntryIndexes, which maps a row position to an entry index in the archive, and
 * rowIndexByEntryIndex holds the reverse mapping. SetArchive rebuilds both lists. A header click
 * reorders only the index list and then finds the previously selected entry again. RefreshEntries
 * appends rows for entries that joined the archive since the last listing, and SetupColumns has to
 * run first because it fills every column index the handlers compare against.
 */
using App.Archiving;
using ArchiveStorage;
using Scheduling;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace NormeNia
{
    public class FileArchiveEntryCollectionGridView : BetterGridView
    {
        /// <summary>
        /// Null until SetArchive is given an archive; every reader checks it, together with
        /// sortedEntryIndexes, before touching entries.
        /// </summary>
        private ArchiveSource archive;
        /// <summary>
        /// Position i holds the entry index shown in row i, so sorting never reorders the archive
        /// itself; for example [2, 0, 1] means row 0 shows entry 2.
        /// </summary>
        private List<int> sortedEntryIndexes;
        /// <summary>
        /// Reverse of sortedEntryIndexes, from entry index to row index; for [2, 0, 1] it is {2:0,
        /// 0:1, 1:2}, and it must be rebuilt whenever the order changes.
        /// </summary>
        private Dictionary<int, int> rowIndexByEntryIndex;
        // The archive's entry count when its rows were listed; entries past it are new.
        private int listedEntryCount;

        /// <summary>
        /// Filled by SetupColumns, partly through ref parameters; the cell, tooltip, sort and
        /// formatting handlers compare against these instead of fixed positions.
        /// </summary>
        private int nameColumnIndex;
        private int pathColumnIndex;
        private int extensionColumnIndex;
        private int sizeColumnIndex;
        private int compressedSizeColumnIndex;
        private int dateColumnIndex;

        public FileArchiveEntryCollectionGridView()
            : base()
        {
            // Only brackets ISupportInitialize; no columns exist until SetupColumns is called.
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            ((ISupportInitialize)this).BeginInit();
            this.SuspendLayout();
            ((ISupportInitialize)this).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Initializes the <see cref="FileArchiveEntryCollectionGridView"/> by
        /// adding the default columns.
        /// </summary>
        internal void SetupColumns()
        {
            // Configure
            this.AllowUserToResizeColumns = true;
            // The horizontal bar stays hidden because ResizeGridExtendNameColumn sizes the columns
            // to fill the client width.
            this.HorizontalScrollBar.Visible = false;
            // In virtual mode the grid asks OnCellValueNeeded for each displayed value instead of
            // storing it in rows.
            this.VirtualMode = true;

            // Clearing both collections lets SetupColumns be called again without duplicating
            // columns.
            this.Rows.Clear();
            this.Columns.Clear();

            // Name
            GridColumns.AddCountColumn(this, ref this.nameColumnIndex, true);

            // FullPath
            GridColumns.AddSelectorColumn(this, ref this.pathColumnIndex);
            // A null NullValue makes a path cell whose value is null draw nothing.
            this.Columns[this.pathColumnIndex].DefaultCellStyle.NullValue = null;

            // Extension
            GridColumns.AddVisibilityColumn(this, ref this.extensionColumnIndex, true);

            // Size
            GridColumns.AddStatusColumn(this, ref this.sizeColumnIndex);

            // CompressedSize
            this.compressedSizeColumnIndex = this.AddColumn
            (
                Messages.CompressedSizeColumnHeader(),
                100,
                DataGridViewContentAlignment.MiddleCenter
            );
            // The compressed-size column is the only one added here directly, so its header
            // tooltip is set by hand.
            this.SetColumnToolTip(this.compressedSizeColumnIndex, Messages.CompressedSizeColumnDescription());

            // LastModified
            GridColumns.AddFixedColumn(this, ref this.dateColumnIndex);
            // This only enables header sorting; the actual reordering happens in
            // OnColumnHeaderMouseClick.
            this.EnableColumnSorting(true);

            // Runs after every column exists, since it reads and writes widths by the stored
            // indexes.
            this.ResizeGridExtendNameColumn();
        }

        /// <summary>
        /// The width calculation only considers this visibility when ResizeGridExtendNameColumn
        /// next runs, on a size change or in SetArchive.
        /// </summary>
        internal void SetCompressedSizeVisible(bool show)
        {
            this.Columns[this.compressedSizeColumnIndex].Visible = show;
        }

        /// <summary>
        /// Returns -1 when no archive is listed, no row is current, or the current row is outside
        /// the index list.
        /// </summary>
        private int GetSelectedEntryIndex()
        {
            int selectedEntryIndex = -1;

            // If the collection and sorted indexes are available, get the
            // index of the currently selected row in the grid view.
            if (this.archive != null && this.sortedEntryIndexes != null && this.CurrentRow != null)
            {
                int selectedRowIndex = this.CurrentRow.Index;

                // If the CurrentRow.Index is valid, it's the same as the
                // index in the sorted collection, all we have to do is find
                // the index in the actual collection of files.
                if (selectedRowIndex >= 0 && selectedRowIndex < this.sortedEntryIndexes.Count)
                {
                    // Translates the row position into the archive's own entry index.
                    selectedEntryIndex = this.sortedEntryIndexes[selectedRowIndex];
                }
            }

            return selectedEntryIndex;
        }

        /// <summary>
        /// Passes the selected entry to RunBackupEntry and returns its result; with nothing
        /// selected it beeps and returns false.
        /// </summary>
        internal bool OpenCurrentEntry()
        {
            int entryIndex = this.GetSelectedEntryIndex();

            if (entryIndex >= 0)
            {
                FileEntry entry = this.archive.GetEntry(entryIndex);
                return App.Archiving.AppContext.RunBackupEntry(entry);
            }
            else
            {
                App.Archiving.AppContext.BeepOnWarning(true);
                return false;
            }
        }

        /// <summary>
        /// Both fields are assigned together in SetArchive, so either both are set or the grid
        /// shows nothing.
        /// </summary>
        private bool Grid_IsFileListInitialized()
        {
            return (this.archive != null) && (this.sortedEntryIndexes != null);
        }

        /// <summary>
        /// Given <paramref name="rowIndex"/>, get the corresponding
        /// <seealso cref="FileEntry"/> from the actual
        /// <seealso cref="archive"/> collection. This also relies on the
        /// sorted indexes list (<seealso cref="sortedEntryIndexes"/>), since we never sort
        /// the actual collection, but just need to know which item index goes
        /// where.
        /// 
        /// If the item does not exist (e.g. out of index), we return null.
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <returns></returns>
        private FileEntry GetEntryByRowIndex(int rowIndex)
        {
            // Check if objects are defined, return null if not
            if (!this.Grid_IsFileListInitialized() || rowIndex < 0 || rowIndex >= this.sortedEntryIndexes.Count)
            {
                // Callers in the virtual-grid handlers validate indexes first, so null mostly
                // reaches SelectEntry, GetCurrentEntry and the double-click handler.
                return null;
            }

            // Determine the index of the item in the non-sorted actual collection
            int entryIndex = this.sortedEntryIndexes[rowIndex];

            // Return the entry as defined by entryIndex
            return this.archive.GetEntry(entryIndex);
        }

        /// <summary>
        /// Scans rows in display order and selects the first one whose entry has the same
        /// StoredName, matching by name rather than by object reference; returns false when no row
        /// matches or nothing is listed.
        /// </summary>
        internal bool SelectEntry(FileEntry entry)
        {
            if (!this.Grid_IsFileListInitialized())
            {
                return false;
            }

            // A linear scan, so its cost grows with the number of listed rows.
            for (int rowIndex = 0; rowIndex < this.sortedEntryIndexes.Count; rowIndex++)
            {
                FileEntry entryInCollection = GetEntryByRowIndex(rowIndex);

                if (entryInCollection.StoredName == entry.StoredName)
                {
                    // The current cell is placed in the extension column, while
                    // SelectEntryByRowIndex uses the first column by position.
                    this.CurrentCell = this.Rows[rowIndex].Cells[this.extensionColumnIndex];
                    this.ScrollToCurrentCell(true);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns null when nothing is listed or no valid row is current.
        /// </summary>
        internal FileEntry GetCurrentEntry()
        {
            FileEntry entry = null;

            if (this.Grid_IsFileListInitialized() && this.CurrentRow != null)
            {
                int rowIndex = this.CurrentRow.Index;

                if (rowIndex >= 0 && rowIndex < this.sortedEntryIndexes.Count)
                {
                    entry = GetEntryByRowIndex(rowIndex);
                }
            }

            return entry;
        }

        /// <summary>
        /// False when there is no current entry; otherwise ControlHelper decides.
        /// </summary>
        internal bool IsCurrentEntryReady()
        {
            bool isEntryReady = false;
            FileEntry entry = this.GetCurrentEntry();

            if (entry != null)
            {
                isEntryReady = ControlHelper.IsEntryReady(entry);
            }

            return isEntryReady;
        }


        // Virtual grid view methods ========================================

        private bool VirtualGrid_ValidateIndexes(int rowIndex, int columnIndex)
        {
            // The last check matters because the grid's row count and the index list are separate,
            // and a row must exist in both before an entry is read.
            return rowIndex >= 0 && rowIndex < this.Rows.Count
                   && columnIndex >= 0 && columnIndex < this.Columns.Count
                   && this.archive != null
                   && this.sortedEntryIndexes != null
                   && rowIndex < this.sortedEntryIndexes.Count;
        }

        protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
        {
            // Sanity check
            if (!this.VirtualGrid_ValidateIndexes(e.RowIndex, e.ColumnIndex))
            {
                return;
            }

            // Get entry and cell objects
            DataGridViewCell cell = this.Rows[e.RowIndex].Cells[e.ColumnIndex];
            // Style is reapplied on each value request, so every cell is read-only and drawn with
            // the dim text colour and the grid background.
            cell.ReadOnly = true;
            cell.Style.ForeColor = this.Grid_ColorBarelyVisibleText;
            cell.Style.BackColor = this.BackgroundColor;

            // Query the table collection for the entry at i/j
            FileEntry entry = GetEntryByRowIndex(e.RowIndex);

            // Assign a cell value based on column

            // Name
            if (e.ColumnIndex == this.nameColumnIndex)
            {
                e.Value = entry.GetFileName();
            }
            // Path
            else if (e.ColumnIndex == this.pathColumnIndex)
            {
                // When GridColumns has no info for the entry, the value is null and, through the
                // NullValue set in SetupColumns, the cell stays empty.
                e.Value = GridColumns.GetColumnInfo(this, entry)?.Thumbnail;
            }
            // Extension
            else if (e.ColumnIndex == this.extensionColumnIndex)
            {
                e.Value = entry.GetExtension();
            }
            // Size
            else if (e.ColumnIndex == this.sizeColumnIndex)
            {
                // Size and CompressedSize are raw numbers here; OnCellFormatting turns them into
                // display strings, and the sort uses the raw values.
                e.Value = entry.Size;
            }
            // CompressedSize
            else if (e.ColumnIndex == this.compressedSizeColumnIndex)
            {
                e.Value = entry.CompressedSize;
            }
            // LastModified
            else if (e.ColumnIndex == this.dateColumnIndex)
            {
                // Stored as a DateTime; OnCellFormatting formats it with the invariant culture.
                e.Value = entry.LastWriteTime;
            }
        }

        /// <summary>
        /// Only the path, size and date columns get their own tooltip text; other columns keep what
        /// the base class produces.
        /// </summary>
        protected override void OnCellToolTipTextNeeded(DataGridViewCellToolTipTextNeededEventArgs e)
        {
            // Sanity check
            if (!this.VirtualGrid_ValidateIndexes(e.RowIndex, e.ColumnIndex))
            {
                return;
            }

            FileEntry entry = this.GetEntryByRowIndex(e.RowIndex);

            if (e.ColumnIndex == this.pathColumnIndex)
            {
                e.ToolTipText = GridColumns.GetColumnInfo(this, entry)?.Label;
            }
            else if (e.ColumnIndex == this.sizeColumnIndex)
            {
                // Gives the exact byte count, while the cell shows the shortened size string.
                e.ToolTipText = entry.Size.ToString(Messages.FileSizeBytesFormat())
                                + Messages.Bytes();
            }
            else if (e.ColumnIndex == this.dateColumnIndex)
            {
                e.ToolTipText = entry.LastWriteTime.ToString(Messages.LastModifiedTooltipFormat());
            }

            // The base call runs after ToolTipText is set, so it sees the text chosen here.
            base.OnCellToolTipTextNeeded(e);
        }

        /// <summary>
        /// Builds an ascending order only, and the caller reverses it for descending; LINQ OrderBy
        /// is stable, so entries with equal keys keep their previous relative order.
        /// </summary>
        private void SortBySelector(Func<FileEntry, IComparable> keySelector)
        {
            // Read before reordering, because after the sort the visible tooltip would describe an
            // entry that now sits in another row.
            bool shouldRefreshTooltips = this.IsToolTipVisible();
            this.sortedEntryIndexes = this.sortedEntryIndexes.OrderBy((int i) => keySelector(this.archive.GetEntry(i))).ToList();

            // Refresh the tooltips, so they link to the right
            // files
            if (shouldRefreshTooltips)
            {
                GC.Collect();
                this.RefreshEntriesTooltips();
            }
        }

        /// <summary>
        /// Remembers the selected entry, reorders the index list by the clicked column, applies the
        /// direction, rebuilds the reverse map, and selects the same entry at its new row.
        /// </summary>
        protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnColumnHeaderMouseClick(e);

            if (!this.Grid_IsFileListInitialized())
            {
                return;
            }

            // The entry index is kept rather than the row index, because the row that holds this
            // entry changes with the sort.
            int selectedEntryIndex = -1;

            if (this.CurrentRow != null)
            {
                int selectedRowIndex = this.CurrentRow.Index;

                if (selectedRowIndex >= 0 && selectedRowIndex < this.sortedEntryIndexes.Count)
                {
                    selectedEntryIndex = this.sortedEntryIndexes[selectedRowIndex];
                }
            }

            if (e.ColumnIndex == this.nameColumnIndex)
            {
                // Text keys are lower-cased so the order ignores letter case; ToLower uses the
                // current culture.
                this.SortBySelector((FileEntry i) => i.GetFileName().ToLower());
            }
            else if (e.ColumnIndex == this.pathColumnIndex)
            {
                this.SortBySelector((FileEntry i) => i.GetSourcePath().ToLower());
            }
            else if (e.ColumnIndex == this.extensionColumnIndex)
            {
                this.SortBySelector((FileEntry i) => i.GetExtension().ToLower());
            }
            else if (e.ColumnIndex == this.sizeColumnIndex)
            {
                this.SortBySelector((FileEntry i) => i.Size);
            }
            else if (e.ColumnIndex == this.compressedSizeColumnIndex)
            {
                this.SortBySelector((FileEntry i) => i.CompressedSize);
            }
            else if (e.ColumnIndex == this.dateColumnIndex)
            {
                // Ticks gives a long key, so dates compare numerically.
                this.SortBySelector((FileEntry i) => i.LastWriteTime.Ticks);
            }
            else
            {
                // Clicks on any other column change neither the order nor the sort state.
                return;
            }

            // The direction passed is the opposite of the column's current one; the list, always
            // built ascending, is reversed only when SetColumnSortParams returns false.
            bool ascending = this.IsColumnAscending(e.ColumnIndex);
            if (!this.SetColumnSortParams(e.ColumnIndex, (ascending) ? false : true))
            {
                this.sortedEntryIndexes.Reverse();
            }

            // Must follow the reversal and come before the lookup below, or the map would point to
            // the old rows.
            this.RefreshSortedEntryIndexesDictionary();

            // Invalidating makes the virtual grid request fresh values for every visible cell in
            // the new order.
            this.Invalidate();

            // Scroll to the correct row in the view
            // Else the user might get disoriented
            if (selectedEntryIndex >= 0 && this.rowIndexByEntryIndex.ContainsKey(selectedEntryIndex))
            {
                // For example, if entry 7 was selected in row 0 and now sits in row 4, the map
                // gives 4 and that row is selected.
                int newRowIndex = this.rowIndexByEntryIndex[selectedEntryIndex];
                this.SelectEntryByRowIndex(newRowIndex);
            }
        }

        internal void ResetView()
        {
        }

        /// <summary>
        /// Replaces what the grid lists: a null archive leaves an empty grid, a null index list
        /// shows every entry in archive order, and a given list is copied so later changes by the
        /// caller do not affect the grid.
        /// </summary>
        internal void SetArchive(ArchiveSource collectionToView, List<int> displayedEntriesIndexes = null)
        {
            // Redraw stays suspended until the end so clearing and refilling rows is not painted
            // step by step.
            ControlRedraw.Suspend(this);

            this.Rows.Clear();

            // Both maps are cleared before the new archive is assigned, so a null archive leaves
            // the grid uninitialized and every handler returns early.
            this.rowIndexByEntryIndex = null;
            this.sortedEntryIndexes = null;

            this.archive = collectionToView;


            if (this.archive != null)
            {
                // If the user does not request any sort
                if (displayedEntriesIndexes == null)
                {
                    // ...all rows will show ordered by display index
                    this.sortedEntryIndexes = new List<int>(this.archive.EntryCount());

                    // Identity order: row i shows entry i.
                    for (int listIndex = 0; listIndex < this.archive.EntryCount(); listIndex++)
                    {
                        this.sortedEntryIndexes.Add(listIndex);
                    }
                }
                // If sort params were given...
                else
                {
                    // ...the list is populated by using them
                    this.sortedEntryIndexes = new List<int>(displayedEntriesIndexes);
                }

                // Set to the archive's full count even when only a subset is displayed, so
                // RefreshEntries appends only entries added after this point.
                this.listedEntryCount = this.archive.EntryCount();
                // Rows.Add(int) rejects a count below one, so an empty list adds no rows.
                if (this.sortedEntryIndexes.Count > 0)
                {
                    this.Rows.Add(this.sortedEntryIndexes.Count);
                }

                this.SetColumnSortParams(-1, true);
                // The reverse map is needed by later header clicks and by RefreshEntries, which
                // adds to it.
                this.RefreshSortedEntryIndexesDictionary();
                this.ResizeGridExtendNameColumn();

                if (this.RowCount > 0)
                {
                    // Selects the last row when the archive's Archive reports IsInitialized,
                    // otherwise the first.
                    this.SelectEntryByRowIndex((this.archive.Archive.IsInitialized) ? this.RowCount - 1 : 0);
                }
            }

            ControlRedraw.Resume(this);
        }

        /// <summary>
        /// Dictionary.Add throws on a repeated key, so every entry index may appear only once in
        /// sortedEntryIndexes, including in a list passed to SetArchive.
        /// </summary>
        private void RefreshSortedEntryIndexesDictionary()
        {
            if (!this.Grid_IsFileListInitialized())
            {
                return;
            }

            int sortedRowCount = this.sortedEntryIndexes.Count;
            this.rowIndexByEntryIndex = new Dictionary<int, int>(sortedRowCount);

            for (int rowIndex = 0; rowIndex < sortedRowCount; rowIndex++)
            {
                this.rowIndexByEntryIndex.Add(this.sortedEntryIndexes[rowIndex], rowIndex);
            }
        }

        internal void RefreshEntries()
        {
            if (this.archive == null)
            {
                return;
            }

            // Holding the lock keeps the count read and the rows appended consistent for any other
            // code that locks the same archive object.
            lock (this.archive)
            {
                // If the archive has more entries than rows displayed...
                int listCount = this.archive.EntryCount();

                if (this.listedEntryCount < listCount)
                {
                    // Checked before rows are added; no current row counts as being on the last
                    // row.
                    bool wasInLastRow = (this.CurrentRow == null || (this.CurrentRow.Index + 1 == this.RowCount));

                    // Do not allow emptying the DataGridView here
                    // That is only done when instantiating a new list
                    // Rows are only ever added here, never removed, so the grid is emptied only
                    // by SetArchive.
                    this.Rows.Add(listCount - this.listedEntryCount);

                    // Fill in the lists of indexes
                    for (int listIndex = this.listedEntryCount; listIndex < listCount; listIndex++)
                    {
                        // New entries go to the end of the sorted list whatever the active sort
                        // is, in the rows just added for them.
                        this.rowIndexByEntryIndex.Add(listIndex, this.sortedEntryIndexes.Count);
                        // The map entry is added before this append, so the Count used there
                        // equals the new entry's row index. For example, with 10 listed and 13 in
                        // the archive, entries 10 to 12 fill the three rows just added, and the
                        // row count still matches the index list.
                        this.sortedEntryIndexes.Add(listIndex);
                    }
                    // The next refresh then starts after the entries listed here.
                    this.listedEntryCount = listCount;

                    // If the user was on the last row, select the last row
                    // to avoid interrupting the flow
                    if (wasInLastRow && this.sortedEntryIndexes.Count > 0)
                    {
                        int lastRowIndex = this.sortedEntryIndexes.Count - 1;
                        this.SelectEntryByRowIndex(lastRowIndex);
                        // Scrolling after selecting keeps the newest entry in view.
                        this.ScrollToRowByIndex(lastRowIndex);
                    }

                    // New virtual rows need a repaint to request their values.
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Indexes below zero are ignored; Cells[0] is the first column by position, not a tracked
        /// column index.
        /// </summary>
        private void SelectEntryByRowIndex(int rowIndex)
        {
            if (rowIndex > -1)
            {
                DataGridViewRow row = this.Rows[rowIndex];
                row.Selected = true;
                this.CurrentCell = row.Cells[0];
            }
        }

        /// <summary>
        /// Sets size, date and, when it is visible, compressed size to the width of their sample
        /// strings, keeps the path column width, and splits what remains of the client width one
        /// third to extension and two thirds to name. For example, a width of 800 with path 40,
        /// size 60, date 120, compressed hidden, no scrollbar and 6 columns gives 800 − 220 − 6 + 3
        /// = 577, so extension gets 192 and name gets 385.
        /// </summary>
        private void ResizeGridExtendNameColumn()
        {
            if (this.Columns.Count == 0)
            {
                return;
            }

            // Nothing is resized while the client area has no width.
            int boundingWidth = this.ClientRectangle.Width;

            if (boundingWidth <= 0)
            {
                return;
            }

            int unlockedColumnsSumWidth = 0;
            int sizeColumnWidth = 0;
            int dateColumnWidth = 0;
            int compressedSizeColumnWidth = 0;

            using (Graphics g = this.CreateGraphics())
            {
                SizeF measuredString = g.MeasureString(Messages.SizeColumnSample(), this.Font);
                // The cast truncates the measured width to whole pixels.
                sizeColumnWidth = (int)measuredString.Width;
                measuredString = g.MeasureString(Messages.DateColumnSample(), this.Font);
                dateColumnWidth = (int)measuredString.Width;
                measuredString = g.MeasureString(Messages.CompressedSizeColumnSample(), this.Font);
                compressedSizeColumnWidth = (int)measuredString.Width;
            }

            unlockedColumnsSumWidth += this.Columns[this.pathColumnIndex].Width;
            unlockedColumnsSumWidth += (this.Columns[this.sizeColumnIndex].Width = sizeColumnWidth); // Size
            unlockedColumnsSumWidth += (this.Columns[this.dateColumnIndex].Width = dateColumnWidth); // LastModified

            if (this.Columns[this.compressedSizeColumnIndex].Visible)
            {
                unlockedColumnsSumWidth += (this.Columns[this.compressedSizeColumnIndex].Width = compressedSizeColumnWidth); // CompressedSize
            }

            VScrollBar verticalScrollBar = this.Controls.OfType<VScrollBar>().First();
            // The width of a vertical scrollbar is reserved only while the grid's own bar is
            // visible.
            bool areScrollsVisible = verticalScrollBar != null && verticalScrollBar.Visible;

            int filenameColumnWidth = boundingWidth - unlockedColumnsSumWidth
                                      - ((areScrollsVisible) ? SystemInformation.VerticalScrollBarWidth : 0)
                                      - this.Columns.Count + 3;

            this.Columns[this.extensionColumnIndex].Width = filenameColumnWidth / 3;
            this.Columns[this.nameColumnIndex].Width = filenameColumnWidth - this.Columns[this.extensionColumnIndex].Width;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Sizing is redone on every resize, so the name and extension columns keep filling the
            // width.
            this.ResizeGridExtendNameColumn();
        }

        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            // Empty values are left alone; the casts below unbox directly whatever
            // OnCellValueNeeded stored.
            if (e.Value != null)
            {
                if (!this.VirtualGrid_ValidateIndexes(e.RowIndex, e.ColumnIndex))
                {
                    return;
                }

                // Size
                if (e.ColumnIndex == this.sizeColumnIndex)
                {
                    // The second argument is passed as 1 for both size columns, so they format the
                    // same way.
                    e.Value = ControlHelper.GetSortableSizeString((long)e.Value, 1);
                    e.FormattingApplied = true;
                }
                // CompressedSize
                else if (e.ColumnIndex == this.compressedSizeColumnIndex)
                {
                    e.Value = ControlHelper.GetSortableSizeString((long)e.Value, 1);
                    e.FormattingApplied = true;
                }
                else if (e.ColumnIndex == this.dateColumnIndex)
                {
                    DateTime time = (DateTime)e.Value;
                    // The invariant culture keeps the date text independent of the user's regional
                    // settings.
                    e.Value = time.ToString(Messages.DateTimeVariableFormat(), CultureInfo.InvariantCulture);
                    e.FormattingApplied = true;
                }
            }
        }

        /// <summary>
        /// A header double-click has row index -1, so GetEntryByRowIndex returns null and no event
        /// is raised.
        /// </summary>
        protected override void OnCellDoubleClick(DataGridViewCellEventArgs e)
        {
            FileEntry selectedEntry = this.GetEntryByRowIndex(e.RowIndex);

            if (selectedEntry != null)
            {
                this.OnDoubleClickedOverEntry(selectedEntry);
            }

            base.OnCellDoubleClick(e);
        }

        // Event handling ===================================================
        internal event EventHandler<FileEventArgs> DoubleClickedOverEntry;

        /// <summary>
        /// The handler receives the grid as sender; nothing happens when no handler is attached.
        /// </summary>
        private void RaiseArchiveEntryDoubleClickEvent(FileEventArgs args)
        {
            DoubleClickedOverEntry?.Invoke(this, args);
        }

        /// <summary>
        /// Wraps the entry in FileEventArgs before raising the event.
        /// </summary>
        private void OnDoubleClickedOverEntry(FileEntry entry)
        {
            RaiseArchiveEntryDoubleClickEvent(new FileEventArgs(entry));
        }
    }
}
