/*
 * A virtual-mode DataGridView listing the entries of an ArchiveSource, with optional check boxes,
 * per-column sorting and export. LoadView builds the columns and stores their indexes; LoadItems
 * then binds a source and a list of entry indexes. visibleIndexes maps each row to an entry index,
 * indexByRow maps back, and checkedIndexes holds the checked entry indexes, so checks follow their
 * entries through re-sorting. Cell values, tooltips and formatting are produced on demand from
 * these maps. A header click reorders visibleIndexes, rebuilds indexByRow and reselects the entry
 * that was current.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using App.Archiving;
using ArchiveStorage;
using Scheduling;

namespace NormeNia {

    public class ExplorerFilesGridView : ExplorerFilesSelectionGridView {

        public ExplorerFilesGridView() {

            checkedIndexes = new HashSet<int>();

            InitializeComponent();

        }

        private void InitializeComponent() {
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();
            this.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Must run before LoadItems and the cell callbacks, because it fills the column index
        /// fields they compare against. Rows and columns are cleared first, so calling it again
        /// starts over.
        /// </summary>
        internal void LoadView() {
            this.AllowUserToResizeColumns = true;
            this.HorizontalScrollBar.Visible = false;
            // In virtual mode the cells hold no data; each value is requested through
            // OnCellValueNeeded when the cell is drawn.
            this.VirtualMode = true;
            Rows.Clear();
            Columns.Clear();

            InitializeBackupColumn();
            GridColumns.AddSelectorColumn(this, ref titleColumn);
            GridColumns.AddVisibilityColumn(this, ref nameColumn, true);
            // focusColumn is where the current cell goes when a row is selected or when the check
            // column is hidden.
            focusColumn = nameColumn;
            GridColumns.AddStatusColumn(this, ref sizeColumn);
            GridColumns.AddFixedColumn(this, ref modifiedColumn);

            EnableColumnSorting(true);
            ResizeFileListColumns();
            isLoaded = true;
        }

        //resize the columns to fit the visible grid view area
        private void ResizeFileListColumns() {
            // Only the name column stretches. It gets the client width minus the check column
            // (when shown), the selector, size and date columns, the scroll bar if visible, and
            // Columns.Count - 1 more pixels, with the hidden check column still counted. Example:
            // width 800, check hidden, selector 40, size 60, date 120, a visible 17-pixel bar and
            // 5 columns gives 800 - 220 - 17 - 5 + 1 = 559.
            if (Columns.Count > 0) {
                int gridViewWidth = this.ClientRectangle.Width;
                // A zero client width skips resizing; OnSizeChanged calls this again when the size
                // changes.
                if (gridViewWidth > 0) {
                    //measure and compute the width of the columns that have fixed content
                    int fileSizeLen = 0, colSpaceRequired = 0, fileDateLen = 0, backupFileLen = 0;
                    // The widths of the check, size and date columns are the measured pixel widths
                    // of message strings in the grid font, truncated to whole pixels; the selector
                    // keeps its existing width.
                    using (Graphics g = CreateGraphics()) {
                        SizeF textSize = g.MeasureString(a.Messages.kro(), Font);
                        backupFileLen = (int)(textSize.Width);
                        textSize = g.MeasureString(a.Messages.kkn(), Font);
                        fileSizeLen = (int)(textSize.Width);
                        textSize = g.MeasureString(a.Messages.kko(), Font);
                        fileDateLen = (int)(textSize.Width);
                    }

                    //fix the width of the fixed width columns
                    if (IsCheckColumnVisible()) {
                        // The assignment sets the width and also yields it, so the same value is
                        // added to the running total.
                        colSpaceRequired += Columns[checkColumn].Width = backupFileLen;
                    }
                    colSpaceRequired += Columns[titleColumn].Width;
                    colSpaceRequired += Columns[sizeColumn].Width = fileSizeLen;
                    colSpaceRequired += Columns[modifiedColumn].Width = fileDateLen;
                    VScrollBar vScroll = Controls.OfType<VScrollBar>().First();
                    bool isVScrollVisible = (vScroll != null && vScroll.Visible);

                    //available space for the last column, its variable width
                    int availableSize = gridViewWidth - colSpaceRequired - (isVScrollVisible ? SystemInformation.VerticalScrollBarWidth : 0) - Columns.Count + 1;
                    SetColumnWidth(nameColumn, availableSize);
                }
            }
        }

        private void InitializeBackupColumn() {
            // Created before the other columns and hidden at once, which also clears any checks.
            checkColumn = AddColumn(a.Messages.hgv(), 30, a.Messages.lhd(), true);
            SetCheckColumnVisible(false);
        }

        /// <summary>
        /// Any change of visibility clears all checks and raises OptionsCheckBoxChanged. When
        /// hiding while the current cell is in the check column, the current cell first moves to
        /// focusColumn of the same row. The name column is then refitted to the new space.
        /// </summary>
        internal void SetCheckColumnVisible(bool visible) {
            checkedIndexes.Clear();
            ComputeOptionsLabelVisibility();

            if (CurrentCell != null && CurrentCell.ColumnIndex == checkColumn && !visible) {
                CurrentCell = CurrentRow.Cells[focusColumn];
            }
            Columns[checkColumn].Visible = visible;
            ResizeFileListColumns();
        }

        internal event EventHandler OptionsCheckBoxChanged;
        private void ComputeOptionsLabelVisibility() {
            OptionsCheckBoxChanged?.Invoke(this, new EventArgs());
        }

        ///<summary>Count of rows in the virtual grid view whether visible or not</summary>
        internal override int GetRowCount() { return RowCount; }

        ///<summary>The count of checked items</summary>

        internal override int GetCheckedCount() { return checkedIndexes.Count; }

        ///<summary>Whether the grid view holds a selection</summary>
        internal override bool HasSelection() { return IsCheckColumnVisible() ? GetCheckedCount() > 0 : SelectedRowCount() > 0; }

        ///<summary>Checks or unchecks all listed items</summary>
        internal override void SetAllChecked(bool select) {
            // Checking all replaces the set with a copy of the listed entry indexes. Invalidate
            // makes the virtual cells ask for their values again, so the boxes repaint.
            if (select) {
                checkedIndexes = new HashSet<int>(visibleIndexes);
            } else {
                checkedIndexes.Clear();
            }
            Invalidate();
        }

        ///<summary>Whether the checkbox column is shown</summary>
        internal override bool IsCheckColumnVisible() { return Columns[checkColumn].Visible; }

        internal override List<FileEntry> GetCheckedFiles() {
            // Returns checked entries in current display order, not in the order they were
            // checked.
            List<FileEntry> selFileList = new List<FileEntry>();
            foreach (int fileListIndex in visibleIndexes) {
                if (IsExplicitlySelectedIndex(fileListIndex)) {
                    selFileList.Add(source.GetEntry(fileListIndex));
                }
            }
            return selFileList;
        }

        internal override FileEntry GetCurrentFile() {
            FileEntry curFileVis = null;
            // Null when no list is bound, there is no current row, or the row lies beyond the
            // list.
            if (IsFileListInitialized() && CurrentRow != null) {
                int rowIndex = CurrentRow.Index;
                if (rowIndex >= 0 && rowIndex < visibleIndexes.Count) {
                    curFileVis = GetRowItem(rowIndex);
                }
            }
            return curFileVis;
        }

        internal override void SelectFile(FileEntry fileVisItem) {
            // Acts only when the entry belongs to this grid's source and is listed in indexByRow;
            // otherwise nothing changes.
            if (fileVisItem != null && source == fileVisItem.Archive.Index && indexByRow.ContainsKey(fileVisItem.IndexPosition)) {
                ScrollToSelectedRow(indexByRow[fileVisItem.IndexPosition]);
            }
        }

        //check box for the row is enabled
        private bool IsExplicitlySelectedIndex(int fileListIndex) {
            return checkedIndexes.Contains(fileListIndex);
        }

        private int GetItemListIndexOfCurHighlightedFileVis() {
            // -1 means no bound list or no valid current row.
            int listIndex = -1;
            if (source != null && visibleIndexes != null && CurrentRow != null) {
                int rowIndex = CurrentRow.Index;
                if (rowIndex >= 0 && rowIndex < visibleIndexes.Count) {
                    return visibleIndexes[rowIndex];
                }
            }
            return listIndex;
        }

        internal bool ToggleCurrentItem() {
            // Runs RunBackupEntry on the current entry and passes its result back.
            int listIndex = GetItemListIndexOfCurHighlightedFileVis();
            // With no current row the call to BeepOnWarning still runs and false is returned.
            if (listIndex >= 0) { return App.Archiving.AppContext.RunBackupEntry(source.GetEntry(listIndex)); }
            else {
                App.Archiving.AppContext.BeepOnWarning(true);
                return false;
            }
        }

        private bool IsFileListInitialized() {
            return source != null && visibleIndexes != null;
        }

        private FileEntry GetRowItem(int rowIndex) {
            // Returns null for an unbound list or an out-of-range row instead of indexing past
            // visibleIndexes.
            if (!IsFileListInitialized() || rowIndex < 0 || rowIndex >= visibleIndexes.Count) {
                return null;
            }
            else {
                int fileListIndex = visibleIndexes[rowIndex];
                return source.GetEntry(fileListIndex);
            }
        }

        /// <summary>
        /// Matches on StoredName, not reference, so an equal item from another lookup is found; a
        /// null curSelFile throws once a row exists.
        /// </summary>
        internal bool SelectItem(FileEntry curSelFile) {
            if (!IsFileListInitialized()) {
                return false;
            }
            for (int i = 0; i < visibleIndexes.Count; i++) {
                FileEntry fileVisItem = GetRowItem(i);
                if (fileVisItem.StoredName == curSelFile.StoredName) {
                    this.CurrentCell = Rows[i].Cells[nameColumn];
                    ScrollToCurrentCell(true);
                    return true;
                }
            }
            return false;
        }

        internal bool IsCurrentDirectory() {
            // Returns the result of ControlHelper.OpenSource for the current entry, or false when
            // there is none.
            bool success = false;
            FileEntry curFileVisItem = GetCurrentFile();
            if (curFileVisItem != null) {
                success = ControlHelper.OpenSource(curFileVisItem);
            }
            return success;
        }

        private bool IsValidIndices(int rowIndex, int columnIndex) {
            // Guards the virtual-mode callbacks: negative indexes, as for header cells, rows
            // beyond visibleIndexes and an unbound source all make them return early.
            return (rowIndex >= 0 && rowIndex < Rows.Count
                && columnIndex >= 0 && columnIndex < Columns.Count
                && source != null && visibleIndexes != null && rowIndex < visibleIndexes.Count);
        }

        ///<summary>Occurs when the control needs to populate the Value property of a cell that is in virtual mode.</summary>
        protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e) {
            if (!IsValidIndices(e.RowIndex, e.ColumnIndex)) { return; }
            DataGridViewCell currCell = Rows[e.RowIndex].Cells[e.ColumnIndex];
            // Every non-check cell is set read-only as it is filled, leaving only the check boxes
            // editable.
            if (e.ColumnIndex != checkColumn) { currCell.ReadOnly = true; }
            currCell.Style.ForeColor = Grid_ColorBarelyVisibleText;
            currCell.Style.BackColor = BackgroundColor;

            // Check state is looked up by entry index, not by row, so it stays with the entry
            // after a re-sort.
            int fileListIndex = visibleIndexes[e.RowIndex];
            FileEntry fileVisItem = GetRowItem(e.RowIndex);

            if (e.ColumnIndex == checkColumn) { //explicit selection
                e.Value = IsExplicitlySelectedIndex(fileListIndex);
            }
            else if (e.ColumnIndex == titleColumn) {
                // The null-conditional leaves the cell empty when GridColumns returns no info.
                e.Value = GridColumns.GetColumnInfo(this, fileVisItem)?.Thumbnail;
            }
            else if (e.ColumnIndex == nameColumn) { //file name
                e.Value = fileVisItem.GetFileName();
            }
            else if (e.ColumnIndex == sizeColumn) { //file size
                e.Value = fileVisItem.Size;
            }
            else if (e.ColumnIndex == modifiedColumn) { //timestamp
                e.Value = fileVisItem.LastWriteTime;
            }
        }

        ///<summary>Occurs when the control needs to populate the ToolTipText property of a cell that is in virtual mode.</summary>
        protected override void OnCellToolTipTextNeeded(DataGridViewCellToolTipTextNeededEventArgs e) {
            if (!IsValidIndices(e.RowIndex, e.ColumnIndex)) { return; }
            FileEntry fileVisItem = GetRowItem(e.RowIndex);

            if (e.ColumnIndex == titleColumn) {
                e.ToolTipText = GridColumns.GetColumnInfo(this, fileVisItem)?.Label;
            }
            else if (e.ColumnIndex == sizeColumn) {
                // The tooltip shows the exact size in a message-supplied format, unlike the
                // rounded cell text.
                e.ToolTipText = fileVisItem.Size.ToString(a.Messages.hun()) + a.Messages.kbg();
            }
            else if (e.ColumnIndex == modifiedColumn) {
                e.ToolTipText = fileVisItem.LastWriteTime.ToString(a.Messages.jlr());
            }
            base.OnCellToolTipTextNeeded(e);
        }


        //sort the visible indexes in place with the supplied ordering function and refresh the grid view if it is shown
        private void SortFileListVisibilities(Func<FileEntry, IComparable> func) {
            bool isGridVisible = IsToolTipVisible();
            // The LINQ orderby is stable and ascending, so entries with equal keys keep their
            // previous relative order; descending order comes from the reversal in the caller.
            visibleIndexes = (from index in visibleIndexes orderby func(source.GetEntry(index)) select index).ToList();
            if (isGridVisible) {
                GC.Collect();
                RefreshEntriesTooltips();
            }
        }

        private IComparable GetFileExclusionSortObject(FileEntry fileVisItem) {
            // The key is the check state as "True" or "False" followed by the lowercased name.
            // Ascending string order therefore puts unchecked entries first and sorts names within
            // each group; for example "Falsea.txt" comes before "Trueb.txt".
            return IsExplicitlySelectedIndex(fileVisItem.IndexPosition).ToString() + fileVisItem.GetFileName().ToLower();
        }

        ///<summary>Occurs when a column's header is clicked.</summary>
        protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e) {
            base.OnColumnHeaderMouseClick(e);
            if (!IsFileListInitialized()) { return; }

            // The current entry index is captured before reordering, so the same entry can be
            // selected again afterwards.
            int fileListIndex = -1;
            if (CurrentRow != null) {
                int rowIndex = CurrentRow.Index;
                if (rowIndex >= 0 && rowIndex < visibleIndexes.Count) {
                    fileListIndex = visibleIndexes[rowIndex];
                }
            }

            if (e.ColumnIndex == checkColumn) {
                SortFileListVisibilities(GetFileExclusionSortObject);
            }
            else if (e.ColumnIndex == titleColumn) {
                SortFileListVisibilities(f => f.GetExtension().ToLower());
            }
            else if (e.ColumnIndex == nameColumn) {
                SortFileListVisibilities(f => f.GetFileName().ToLower());
            }
            else if (e.ColumnIndex == sizeColumn) {
                SortFileListVisibilities(f => f.Size);
            }
            else if (e.ColumnIndex == modifiedColumn) {
                SortFileListVisibilities(f => f.LastWriteTime.Ticks);
            }
            else { return; }

            // The sort above is always ascending. When SetColumnSortParams returns false for the
            // flipped direction, the list is reversed to give descending order.
            if (!SetColumnSortParams(e.ColumnIndex, !IsColumnAscending(e.ColumnIndex))) { visibleIndexes.Reverse(); }
            // Rows now point at different entries, so the reverse map must be rebuilt before the
            // reselect lookup below.
            UpdateFilePathIndexMap();
            Invalidate();  //make the sort indication visible

            //if the item was current before the sort then select it again
            if (fileListIndex >= 0 && indexByRow.ContainsKey(fileListIndex)) {
                int rowIndex = indexByRow[fileListIndex];
                ScrollToSelectedRow(rowIndex);
            }
        }

        //rebuilds the map from list index to row index for the current sort order
        private void UpdateFilePathIndexMap() {
            if (!IsFileListInitialized()) { return; }
            // For visibleIndexes [7, 2, 9] the map becomes {7:0, 2:1, 9:2}. Dictionary.Add throws
            // on a repeated entry index, so the list must hold each index once.
            int numItemsInList = visibleIndexes.Count;
            indexByRow = new Dictionary<int, int>(numItemsInList);
            for (int rowIndex = 0; rowIndex < numItemsInList; rowIndex++) {
                indexByRow.Add(visibleIndexes[rowIndex], rowIndex);
            }
        }

        private void ScrollToSelectedRow(int rowIndex) {
            // A negative row is ignored. Otherwise the row is selected and the current cell moves
            // to focusColumn, which scrolls it into view.
            if (rowIndex > -1) {
                DataGridViewRow row = Rows[rowIndex];
                row.Selected = true;
                CurrentCell = row.Cells[focusColumn];
            }
        }

        internal void ReservedHook() {
        }

        internal void LoadItems(ArchiveSource exProfile, List<int> filteredList) {
            // Redraw is suspended during the reset. The rows are cleared and both maps nulled
            // before the new source is set, so any cell callback in between finds the list
            // unbound. A null source leaves the grid empty, and the filtered list is copied so
            // later changes by the caller do not move rows.
            ControlRedraw.Suspend(this);

            Rows.Clear();
            indexByRow = null;
            visibleIndexes = null;
            source = exProfile;

            if (source != null) {
                visibleIndexes = new List<int>(filteredList);
                // Rows.Add(count) rejects a count below one, so an empty list adds no rows.
                if (visibleIndexes.Count > 0) { Rows.Add(visibleIndexes.Count); }

                SetColumnSortParams(-1, true);
                UpdateFilePathIndexMap();
                ResizeFileListColumns();
                // The first row becomes current whenever there is at least one.
                if (RowCount > 0) {
                    ScrollToSelectedRow(0);
                }
            }
            ControlRedraw.Resume(this);
            // Checks are cleared for the new list, and OptionsCheckBoxChanged is raised even when
            // the source is null.
            checkedIndexes.Clear();
            ComputeOptionsLabelVisibility();
        }

        ///<summary>Refits the columns when the size of the control changes</summary>
        protected override void OnSizeChanged(EventArgs e) {
            base.OnSizeChanged(e);
            ResizeFileListColumns();
        }

        ///<summary>Formats the specified value for display in the specified cell.</summary>
        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e) {
            if (e.Value != null) {
                if (!IsValidIndices(e.RowIndex, e.ColumnIndex)) { return; }
                if (e.ColumnIndex == sizeColumn) {
                    // Cast via long because the value is a boxed long from Size; a direct double
                    // cast of the box would throw.
                    e.Value = ControlHelper.formatLargeFileSize((double)(long)e.Value, 1);
                    // The size cell shows a rounded size with one decimal; FormattingApplied stops
                    // the grid from formatting the value again.
                    e.FormattingApplied = true;
                }
                else if (e.ColumnIndex == modifiedColumn) {
                    DateTime time = (DateTime)e.Value;
                    // Dates use a message-supplied pattern with the invariant culture, so the text
                    // does not follow the user's regional settings.
                    e.Value = time.ToString(a.Messages.ivf(), CultureInfo.InvariantCulture);
                    e.FormattingApplied = true;
                }
            }
        }

        ///<summary>Occurs when the value of a cell changes</summary>
        protected override void OnCellValueChanged(DataGridViewCellEventArgs e) {
            base.OnCellValueChanged(e);
            if (!IsValidIndices(e.RowIndex, e.ColumnIndex)) { return; }
            // The toggled entry is taken from the current row. If it is absent from checkedIndexes
            // it is added, otherwise removed; OptionsCheckBoxChanged is then raised.
            if (!suppressCheckEvents && e.ColumnIndex == checkColumn && CurrentRow != null) {
                int rowIndex = CurrentRow.Index;
                int fileListIndex = visibleIndexes[rowIndex];
                if (!IsExplicitlySelectedIndex(fileListIndex)) {
                    checkedIndexes.Add(fileListIndex);
                }
                else {
                    checkedIndexes.Remove(fileListIndex);
                }
                ComputeOptionsLabelVisibility();
            }
        }

        ///<summary>Notifies the listeners that the double clicked row's item should be opened</summary>
        protected override void OnCellDoubleClick(DataGridViewCellEventArgs e) {
            if (!IsValidIndices(e.RowIndex, e.ColumnIndex)) { return; }
            // Double-clicking a listed row raises ItemOpened with that row's entry.
            FileEntry fileVisItem = GetRowItem(e.RowIndex);
            if (fileVisItem != null) {
                OpenItem(fileVisItem);
            }
        }

        /// <summary>
        /// Rows are written in display order; the name column holds only the file name part of
        /// StoredName.
        /// </summary>
        internal override void ExportRowsTo(StreamWriter sw, int[] exportIndices = null) {
            ExportColumnHeaders(sw, exportIndices);
            // The selector column is not written, and the check state is written only while the
            // check column is shown. The size uses the same rounded format as the grid.
            for (int rowIndex = 0; rowIndex < Rows.Count; rowIndex++) {
                StringBuilder strBuild = new StringBuilder(1024);
                FileEntry fileVisItem = GetRowItem(rowIndex);
                int fileListIndex = visibleIndexes[rowIndex];
                if (IsCheckColumnVisible()) { AppendColumnValue(strBuild, checkColumn, IsExplicitlySelectedIndex(fileListIndex).ToString(), exportIndices, true); }
                AppendColumnValue(strBuild, nameColumn, Path.GetFileName(fileVisItem.StoredName), exportIndices, true);
                string fileSize = ControlHelper.formatLargeFileSize((double)fileVisItem.Size, 1);
                AppendColumnValue(strBuild, sizeColumn, fileSize, exportIndices, true);
                AppendColumnValue(strBuild, modifiedColumn, DateFormatter.FormatWithSeconds(fileVisItem.LastWriteTime), exportIndices, false);
                sw.WriteLine(strBuild.ToString());
            }
        }

        internal event EventHandler<FileEventArgs> ItemSelected;

        internal event EventHandler<FileEventArgs> ItemOpened;

        ///<summary>A notification that the listeners should open the item</summary>
        ///<param name="fileEvent">The event to send to the listeners</param>
        private void RaiseItemOpened(FileEventArgs fileEvent) {
            ItemOpened?.Invoke(this, fileEvent);
        }

        ///<summary>Calls ItemOpened for the item</summary>
        private void OpenItem(FileEntry e) {
            RaiseItemOpened(new FileEventArgs(e));
        }

        //private variables
        private ArchiveSource source;
        /// <summary>
        /// Maps row position to entry index in the source, in display order.
        /// </summary>
        private List<int> visibleIndexes;
        /// <summary>
        /// Maps entry index to row position, the inverse of visibleIndexes.
        /// </summary>
        private Dictionary<int, int> indexByRow;
        /// <summary>
        /// Holds the checked entry indexes, independent of row order.
        /// </summary>
        private HashSet<int> checkedIndexes;

        /// <summary>
        /// Column positions filled in by LoadView.
        /// </summary>
        private int checkColumn;
        private int titleColumn;
        private int nameColumn;
        private int sizeColumn;
        private int modifiedColumn;
        private int focusColumn;

        private bool isLoaded;
        private bool suppressCheckEvents;
    }
}
