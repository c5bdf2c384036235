/*
 * Shows the files of a list of backup archives as one flat grid in virtual mode. Each file has a
 * logical index, its position when the archives' entries are laid end to end in list order.
 * filteredFileIndexes maps each row to a logical index, and filteredFileRows maps a logical index
 * back to its row. Sorting only reorders the first list and then rebuilds the second. Cell values,
 * tooltips and sort keys are fetched on demand from the archives, check marks are a set of logical
 * indexes so they survive re-sorting, and ConfigureColumns must create the columns before
 * LoadGroups adds rows.
 */
using a;
using App.Archiving;
using Scheduling;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace NormeNia
{
    /// <summary>
    /// Grid view for flat display of stored files
    /// </summary>
    public partial class ExplorerFilesFlatGridView : ExplorerFilesSelectionGridView
    {
        public ExplorerFilesFlatGridView()
            : base()
        {
            // The collections are created before InitializeComponent, so nothing that runs during
            // initialization meets a null list.
            filteredContainers = new List<BackupArchive>();
            filteredFileIndexes = new List<int>();
            filteredFileRows = new Dictionary<int, int>();
            checkedFilteredFileIndexes = new HashSet<int>();
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            ((ISupportInitialize)(this)).BeginInit();
            SuspendLayout();
            ((ISupportInitialize)(this)).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// Wrapper to return a file info item from the logical file index.
        /// </summary>
        /// <param name="row">Logical file index</param>
        private FileEntry GetLoadedFile(int row)
        {
            // Walks the archives in list order, subtracting each one's entry count until the index
            // falls inside an archive. For example, with archives of 3 and 5 entries, index 4
            // passes the first archive (4 - 3 = 1) and resolves to entry 1 of the second. An index
            // at or past the total count returns null.
            int currentRow = row;
            foreach (BackupArchive cont in filteredContainers)
            {
                if (currentRow >= cont.Index.EntryCount())
                {
                    currentRow -= cont.Index.EntryCount();
                }
                else
                {
                    return cont.Index.GetEntry(currentRow);
                }
            }

            return null;
        }

        /// <summary>
        /// Initialize view
        /// </summary>
        internal void ConfigureColumns()
        {
            this.AllowUserToResizeColumns = true;
            this.HorizontalScrollBar.Visible = false;
            // Virtual mode means the grid holds no values of its own; each one is asked for
            // through OnCellValueNeeded.
            this.VirtualMode = true;
            this.Rows.Clear();
            this.Columns.Clear();
            AddCheckedColumn();
            GridColumns.AddLockedColumn(this, ref columnModified);
            this.Columns[columnModified].HeaderText = Messages.ModifiedColumnHeader();
            GridColumns.AddCountColumn(this, ref columnName, true);
            GridColumns.AddSelectorColumn(this, ref columnContainer);
            GridColumns.AddVisibilityColumn(this, ref columnPath, true);
            // The path column doubles as the column SelectRow places the current cell on, so the
            // current cell never lands on the check column.
            columnBestAction = columnPath;
            GridColumns.AddStatusColumn(this, ref columnSize);
            GridColumns.AddFixedColumn(this, ref columnDate);
            this.EnableColumnSorting(true);
            // Sets widths once the columns exist; Resize does nothing while Columns is empty.
            Resize();
            // Only set once every column index field has been assigned.
            initialized = true;
        }

        private void Resize()
        {
            if (Columns.Count > 0)
            {
                // Only a positive client width is shared out, so a collapsed or not yet laid out
                // control keeps its widths.
                int fullWidth = this.ClientRectangle.Width;
                if (fullWidth > 0)
                {
                    int modifWidth = 0;
                    int usedWidth = 0;
                    int sizeWidth = 0;
                    int dateWidth = 0;
                    // The modified, size and date columns are as wide as the rendered sample or
                    // header text in the current font.
                    using (Graphics gfx = CreateGraphics())
                    {
                        var modifSize = gfx.MeasureString(Messages.LongTimestampSample(), this.Font);
                        modifWidth = (int)modifSize.Width;
                        var sizeSize = gfx.MeasureString(Messages.SizeColumnHeader(), this.Font);
                        sizeWidth = (int)sizeSize.Width;
                        var dateSize = gfx.MeasureString(Messages.DateColumnHeader(), this.Font);
                        dateWidth = (int)dateSize.Width;
                    }
                    // A hidden check column takes no space, so its width is only counted while it
                    // is visible.
                    if(IsCheckColumnVisible())
                    {
                        usedWidth += Columns[columnChecked].Width;
                    }
                    // Each assignment sets the column width and adds the same value to the running
                    // total.
                    usedWidth += Columns[columnModified].Width = modifWidth;
                    usedWidth += Columns[columnContainer].Width;
                    usedWidth += Columns[columnSize].Width = sizeWidth;
                    usedWidth += Columns[columnDate].Width = dateWidth;
                    var vscroll = this.Controls.OfType<VScrollBar>().First(); bool vscrollVisible = (vscroll != null && vscroll.Visible);
                    // Whatever width is left after the fixed columns, the visible vertical
                    // scrollbar and one pixel per column (plus 4) is shared between path and name.
                    // For example, a width of 800, 300 used, no scrollbar and 7 columns gives 800
                    // - 300 - 7 + 4 = 497.
                    int pathProportion = fullWidth - usedWidth - (vscrollVisible ? SystemInformation.VerticalScrollBarWidth : 0) - Columns.Count + 4;
                    SetColumnWidth(columnPath, pathProportion / 3);
                    // The name column takes the rest after reading back the width the path column
                    // really got (165 of the 497 in the example gives 332), so any adjustment
                    // SetColumnWidth makes to the path width is absorbed here.
                    SetColumnWidth(columnName, pathProportion - Columns[columnPath].Width);
                }
            }
        }

        private void AddCheckedColumn()
        {
            // Check column, 30 pixels wide, added first so it sits leftmost; it starts hidden.
            columnChecked = AddColumn(Messages.CheckedColumnHeader(), 30, Messages.CheckedColumnToolTip(), true);
            SetCheckColumnVisible(false);
        }

        internal void SetCheckColumnVisible(bool display)
        {
            // Each change of visibility drops all check marks and tells listeners, so checks made
            // in one mode never carry into the next.
            checkedFilteredFileIndexes.Clear();
            OnContentsChanged();

            // Before the check column is hidden, the current cell is moved to the path column of
            // the same row, so it is not left on a column that is about to become invisible.
            if (CurrentCell != null && CurrentCell.ColumnIndex == columnChecked && !display)
            {
                CurrentCell = CurrentRow.Cells[columnBestAction];
            }

            Columns[columnChecked].Visible = display;
            // Widths are recomputed because Resize counts the check column only while it is
            // visible.
            Resize();
        }

        internal event EventHandler ContentsChanged;
        private void OnContentsChanged()
        {
            ContentsChanged?.Invoke(this, new System.EventArgs());
        }

        /// <summary>
        /// Raises the activation event for the current file.
        /// </summary>
        internal void ActivateCurrentFile()
        {
            OnFileActivated(GetCurrentFile());
        }

        override internal int GetRowCount()
        {
            return RowCount;
        }

        override internal int GetCheckedCount()
        {
            return checkedFilteredFileIndexes.Count;
        }

        /// <summary>
        /// With the check column hidden, selection means selected rows; once it is shown, only
        /// checked files count.
        /// </summary>
        override internal bool HasSelection()
        {
            if (!IsCheckColumnVisible())
            {
                return SelectedRowCount() > 0;
            }
            return GetCheckedCount() > 0;
        }

        override internal bool IsCheckColumnVisible()
        {
            return Columns[columnChecked].Visible;
        }

        /// <summary>
        /// Files are gathered in the current row order, so the result follows the active sort, not
        /// the order of the archives.
        /// </summary>
        internal override List<FileEntry> GetCheckedFiles()
        {
            var res = new List<FileEntry>();
            foreach (int ffIndex in filteredFileIndexes)
            {
                if (this.IsChecked(ffIndex))
                {
                    res.Add(GetLoadedFile(ffIndex));
                }
            }

            return res;
        }

        private bool IsChecked(int filteredFile)
        {
            return checkedFilteredFileIndexes.Contains(filteredFile);
        }

        internal override void SetAllChecked(bool checkAll)
        {
            if (checkAll)
            {
                // Copies every logical index that has a row, so every listed file becomes checked.
                checkedFilteredFileIndexes = new HashSet<int>(filteredFileIndexes);
            }
            else
            {
                checkedFilteredFileIndexes.Clear();
            }
            // In virtual mode the check boxes are redrawn from the set, so a repaint is enough to
            // show the new state.
            this.Invalidate(); //forcing a repaint
        }

        /// <summary>
        /// Obtains the current selected file.
        /// </summary>
        internal override FileEntry GetCurrentFile()
        {
            FileEntry res = null;
            // Reads the current row and maps it through the row list; with no current row, or one
            // outside the list, the result is null.
            if (CurrentRow != null && CurrentRow.Index >= 0 && CurrentRow.Index < filteredFileIndexes.Count)
            {
                res = GetLoadedFileByRow(CurrentRow.Index);
            }
            return res;
        }

        /// <summary>
        /// Sets the current file.
        /// </summary>
        internal override void SelectFile(FileEntry arti)
        {
            if (arti != null)
            {
                // Rebuilds the file's logical index: the entry counts of all archives before its
                // own plus its position in that archive. If its archive is not in the list, the
                // sum is at least the total count, no row has that key and nothing is selected.
                int artiIndex = 0;
                foreach (BackupArchive cont in filteredContainers)
                {
                    if (cont == arti.Archive)
                    {
                        break;
                    }
                    artiIndex += cont.Index.EntryCount();
                }
                artiIndex += arti.IndexPosition;
                if (filteredFileRows.ContainsKey(artiIndex))
                {
                    SelectRow(filteredFileRows[artiIndex]);
                }
            }
        }

        /// <summary>
        /// Obtains the wanted file by index. Receives the ROW!, not the logical file index
        /// </summary>
        private FileEntry GetLoadedFileByRow(int rowI)
        {
            // Takes a row number and resolves it through filteredFileIndexes, unlike
            // GetLoadedFile, which takes a logical index.
            if (rowI < 0 || rowI >= filteredFileIndexes.Count)
            {
                return null;
            }

            int artiIndex = filteredFileIndexes[rowI];
            return GetLoadedFile(artiIndex);
        }

        private bool Validate(int rowIndex, int columnIndex)
        {
            // Besides range checks, it demands that the grid's row count equal the row list's
            // length, so events raised while LoadGroups clears and re-adds rows are ignored.
            return (filteredFileIndexes != null
                && RowCount == filteredFileIndexes.Count
                && rowIndex >= 0 && rowIndex < filteredFileIndexes.Count
                && columnIndex >= 0 && columnIndex < Columns.Count);
        }

        override protected void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
        {
            if (!Validate(e.RowIndex, e.ColumnIndex))
            {
                return;
            }
            var row = Rows[e.RowIndex];
            var cell = row.Cells[e.ColumnIndex];
            // Every cell but the check box is read-only, so the check column is the only one a
            // user can edit.
            if (e.ColumnIndex != columnChecked)
            {
                cell.ReadOnly = true;
            }

            cell.Style.ForeColor = Grid_ColorBarelyVisibleText;
            cell.Style.BackColor = BackgroundColor;
            // The cell's row is turned into a logical index; check state is looked up by that
            // index, not by the row.
            int artiIndex = filteredFileIndexes[e.RowIndex];
            FileEntry arti = GetLoadedFile(artiIndex);
            if (e.ColumnIndex == columnChecked)
            {
                e.Value = IsChecked(artiIndex);
                return;
            }
            if (e.ColumnIndex == columnModified)
            {
                // The modified time is not stored on the entry; it is parsed from the archive's
                // BaseName and shown as an ISO timestamp.
                DateTime modified = ControlHelper.ParseTimeStamp(arti.Archive.BaseName);
                e.Value = DateTimeExtensions.ToIsoTimestamp(modified);
                return;
            }
            if (e.ColumnIndex == columnName)
            {
                e.Value = arti.GetFileName();
            }
            else if (e.ColumnIndex == columnContainer)
            {
                e.Value = GridColumns.GetColumnInfo(this, arti)?.Thumbnail;
            }
            else if (e.ColumnIndex == columnPath)
            {
                e.Value = arti.GetFolder();
            }
            else if (e.ColumnIndex == columnSize)
            {
                // Size and date are handed over as raw long and DateTime values; OnCellFormatting
                // turns them into text.
                e.Value = arti.Size;
            }
            else if (e.ColumnIndex == columnDate)
            {
                e.Value = arti.LastWriteTime;
            }
        }

        override protected void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            if (e.Value != null)
            {
                if (!Validate(e.RowIndex, e.ColumnIndex))
                {
                    return;
                }
                if (e.ColumnIndex == columnSize)
                {
                    // The value arrives boxed as a long, so it is unboxed as long before it is
                    // widened to double.
                    e.Value = ControlHelper.formatLargeFileSize((double)((long)(e.Value)), 1);
                    e.FormattingApplied = true;
                }
                else if (e.ColumnIndex == columnDate)
                {
                    DateTime date = (DateTime)e.Value;
                    // The date is formatted with the invariant culture, so the pattern from
                    // Messages is applied the same way under any system locale.
                    e.Value = date.ToString(Messages.DateFormat(), CultureInfo.InvariantCulture);
                    e.FormattingApplied = true;
                }
            }
        }

        override protected void OnCellValueChanged(DataGridViewCellEventArgs e)
        {
            base.OnCellValueChanged(e);
            if (!Validate(e.RowIndex, e.ColumnIndex))
            {
                return;
            }
            // The toggle uses CurrentRow, not e.RowIndex, and is skipped while ignoreEvents is
            // set. A checked file is unchecked and an unchecked one is checked, then
            // ContentsChanged is raised.
            if (!ignoreEvents && e.ColumnIndex == columnChecked && CurrentRow != null)
            {
                int rowIndex = CurrentRow.Index;
                int artiIndex = filteredFileIndexes[rowIndex];
                if (!IsChecked(artiIndex))
                {
                    checkedFilteredFileIndexes.Add(artiIndex);
                }
                else
                {
                    checkedFilteredFileIndexes.Remove(artiIndex);
                }
                OnContentsChanged();
            }
        }

        override protected void OnCellDoubleClick(DataGridViewCellEventArgs e)
        {
            if (!Validate(e.RowIndex, e.ColumnIndex))
            {
                return;
            }
            // A double click on any cell of a valid row raises RestoreOpenFiles for that row's
            // file before the base handling runs.
            FileEntry arti = GetLoadedFileByRow(e.RowIndex);
            if (arti != null)
            {
                OnRestoreOpenLoadedFiles(arti);
            }
            base.OnCellDoubleClick(e);
        }

        override protected void OnCellToolTipTextNeeded(DataGridViewCellToolTipTextNeededEventArgs e)
        {
            if (!Validate(e.RowIndex, e.ColumnIndex))
            {
                return;
            }
            FileEntry arti = GetLoadedFileByRow(e.RowIndex);
            if (e.ColumnIndex == columnModified)
            {
                // The modified column's tooltip is the archive's description; the size tooltip
                // gives the exact byte count instead of the rounded figure shown in the cell.
                e.ToolTipText = arti.Archive.Description();
            }
            else if (e.ColumnIndex == columnContainer)
            {
                e.ToolTipText = GridColumns.GetColumnInfo(this, arti)?.Label;
            }
            else if (e.ColumnIndex == columnSize)
            {
                e.ToolTipText = arti.Size.ToString(Messages.SizeTooltipFormat()) + Messages.BytesSuffix();
            }
            else if (e.ColumnIndex == columnDate)
            {
                e.ToolTipText = arti.LastWriteTime.ToString(Messages.DateTooltipFormat());
            }
            base.OnCellToolTipTextNeeded(e);
        }

        override internal void ExportRowsTo(StreamWriter writer, int[] cols = null)
        {
            // Writes the header line, then one line per row in display order, with the same values
            // the cells show except that the date goes through DateFormatter.
            ExportColumnHeaders(writer, cols);
            for (int rowI = 0; rowI < Rows.Count; ++rowI)
            {
                var line = new StringBuilder(1024);
                FileEntry arti = GetLoadedFileByRow(rowI);
                // The checked flag is written only while the check column is visible; the
                // container column is never exported.
                if (IsCheckColumnVisible())
                {
                    int artiIndex = filteredFileIndexes[rowI];
                    bool isChecked = IsChecked(artiIndex);
                    AppendColumnValue(line, columnChecked, isChecked.ToString(), cols, true);
                }
                DateTime loadedModified = ControlHelper.ParseTimeStamp(arti.Archive.BaseName);
                AppendColumnValue(line, columnModified, DateTimeExtensions.ToIsoTimestamp(loadedModified), cols, true);
                AppendColumnValue(line, columnName, arti.GetFileName(), cols, true);
                AppendColumnValue(line, columnPath, arti.GetFolder(), cols, true);
                string tip = ControlHelper.formatLargeFileSize((double)arti.Size, 1);
                AppendColumnValue(line, columnSize, tip, cols, true);
                // The trailing flag is false only for the date column, the last value written on
                // each line.
                AppendColumnValue(line, columnDate, DateFormatter.Format(arti.LastWriteTime), cols, false);
                writer.WriteLine(line.ToString());
            }
        }

        internal event EventHandler<FileEventArgs> FileActivated;
        private void OnFileActivated(FileEventArgs e)
        {
            FileActivated?.Invoke(this, e);
        }

        /// <summary>
        /// Wraps the entry in FileEventArgs; OnCurrentCellChanged and ActivateCurrentFile go
        /// through this overload.
        /// </summary>
        private void OnFileActivated(FileEntry arti)
        {
            OnFileActivated(new FileEventArgs(arti));
        }

        internal event EventHandler<FileEventArgs> RestoreOpenFiles;
        private void OnRestoreOpenLoadedFiles(FileEventArgs e)
        {
            RestoreOpenFiles?.Invoke(this, e);
        }

        private void OnRestoreOpenLoadedFiles(FileEntry arti)
        {
            OnRestoreOpenLoadedFiles(new FileEventArgs(arti));
        }

        /// <summary>
        /// The key function receives a logical index. OrderBy is stable, so files with equal keys
        /// keep their previous relative order, and the result is always ascending until the caller
        /// reverses it.
        /// </summary>
        private void SortByProperty(Func<int, IComparable> column)
        {
            bool ddVisible = IsToolTipVisible();
            filteredFileIndexes = filteredFileIndexes.OrderBy(column).ToList();
            // If a tooltip was showing when the sort started, the entry tooltips are refreshed
            // after the reorder.
            if (ddVisible)
            {
                System.GC.Collect();
                RefreshEntriesTooltips();
            }
        }

        override protected void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnColumnHeaderMouseClick(e);
            if (filteredFileIndexes.Count == 0)
            {
                // Nothing to sort
                return;
            }
            // Remembers the logical index of the current file, not its row, so the same file can
            // be selected again after the rows move.
            int loadedFileIndex = -1;
            if (CurrentRow != null)
            {
                int rowIndex = CurrentRow.Index;
                if (rowIndex >= 0 && rowIndex < filteredFileIndexes.Count)
                {
                    loadedFileIndex = filteredFileIndexes[rowIndex];
                }
            }

            if (e.ColumnIndex == columnChecked)
            {
                SortByProperty(CheckedSort);
            }
            else if (e.ColumnIndex == columnModified)
            {
                SortByProperty(ModifiedSort);
            }
            else if (e.ColumnIndex == columnName)
            {
                SortByProperty(FilenameSort);
            }
            else if (e.ColumnIndex == columnContainer)
            {
                SortByProperty(ContainerSort);
            }
            else if (e.ColumnIndex == columnPath)
            {
                SortByProperty(PathSort);
            }
            else if (e.ColumnIndex == columnSize)
            {
                SortByProperty(SizeSort);
            }
            else if (e.ColumnIndex == columnDate)
            {
                SortByProperty(DateSort);
            }
            else
            {
                // nothing changed
                return;
            }
            // Inverted ascending sort
            if (!SetColumnSortParams(e.ColumnIndex, !IsColumnAscending(e.ColumnIndex)))
            {
                filteredFileIndexes.Reverse();
            }
            // The reverse map must be rebuilt before any row lookup, because every logical index
            // may now sit on a different row.
            RegenFileRows();
            this.Invalidate(); // refresh paint
            // Positioning on current item
            if (loadedFileIndex >= 0 && filteredFileRows.ContainsKey(loadedFileIndex))
            {
                int fileRow = filteredFileRows[loadedFileIndex];
                SelectRow(fileRow);
            }
        }

        internal void LoadGroups(List<BackupArchive> filteredContainers)
        {
            if (Visible)
            {
                // Redrawing is paused only while the control is visible, and the same test governs
                // the resume at the end.
                ControlRedraw.Suspend(this);
            }
            // New lists replace the old ones, so all check marks are dropped whenever the archives
            // are loaded again.
            this.filteredFileIndexes = new List<int>();
            this.checkedFilteredFileIndexes = new HashSet<int>();
            this.Rows.Clear();
            this.filteredContainers = filteredContainers;
            int containerOffset = 0;
            // Assigns logical indexes 0 up to the total count minus 1, in archive order. For
            // example, archives of 2 and 3 entries give [0, 1, 2, 3, 4], with the second archive
            // starting at offset 2.
            foreach (BackupArchive cont in filteredContainers)
            {
                for (int i = 0; i < cont.Index.EntryCount(); ++i)
                {
                    this.filteredFileIndexes.Add(i + containerOffset);
                }

                containerOffset += cont.Index.EntryCount();
            }

            // Rows are added in one call, and only when there is at least one file, because
            // DataGridViewRowCollection.Add(int) rejects a count of zero.
            if (this.filteredFileIndexes.Count > 0)
            {
                this.Rows.Add(filteredFileIndexes.Count);
            }
            // Column -1 is passed because the rows are now in load order, not sorted by any
            // column.
            SetColumnSortParams(-1, true);
            RegenFileRows();
            Resize();

            // Selecting the first row sets the current cell, which raises FileActivated for that
            // file.
            if (RowCount > 0)
            {
                SelectRow(0);
            }

            if (Visible)
            {
                ControlRedraw.Resume(this);
            }
        }

        /// <summary>
        /// Creates Index -> Row# lookup table
        /// </summary>
        private void RegenFileRows()
        {
            // Builds the map from logical index to row. Dictionary.Add throws on a repeated key,
            // which cannot happen while the row list is a permutation of distinct indexes.
            int rn = filteredFileIndexes.Count;
            filteredFileRows = new Dictionary<int, int>();
            for (int i = 0; i < rn; ++i)
            {
                filteredFileRows.Add(filteredFileIndexes[i], i);
            }
        }

        override protected void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            Resize();
        }

        internal void SelectPath(string key)
        {
            bool successPos = false;
            // The key is split on the platform's directory separator; the first part must equal an
            // archive's BaseName.
            string[] path = key.Split(new[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries);
            if (path.Length == 0)
            {
                return;
            }
            // We have to manually search for the entry
            string container = path[0];
            // Leading separators are removed before the archive name is cut off the key, and any
            // separator left after it is then removed by Trim.
            string fileName = key.TrimStart(Path.DirectorySeparatorChar).Substring(container.Length).Trim(Path.DirectorySeparatorChar);
            // The first file in display order whose archive matches and whose file name starts
            // with the rest of the key, ignoring case, is selected. With nothing after the archive
            // name, the remainder is empty and the first listed file of that archive matches.
            foreach (int index in filteredFileIndexes)
            {
                var file = GetLoadedFile(index);
                if (file.Archive.BaseName == container
                    && file.GetFileName().StartsWith(fileName, true, CultureInfo.CurrentCulture))
                {
                    SelectRow(filteredFileRows[index]);
                    successPos = true;
                    break;
                }
            }
            // If we cannot position, we force the current state
            if (!successPos && this.Visible)
            {
                OnCurrentCellChanged(new System.EventArgs());
            }
        }

        protected override void OnCurrentCellChanged(EventArgs e)
        {
            // Every change of current cell, including one made by SelectRow, raises FileActivated
            // when a file is under the cursor.
            var arti = GetCurrentFile();
            if (arti != null)
            {
                OnFileActivated(arti);
            }

            base.OnCurrentCellChanged(e);
        }

        internal void SelectRow(int row)
        {
            // Row numbers outside the grid are ignored; the current cell is placed on the path
            // column of the chosen row.
            if (row >= 0 && row < Rows.Count)
            {
                Rows[row].Selected = true;
                CurrentCell = Rows[row].Cells[columnBestAction];
            }
        }

        internal void Reset()
        {
        }

        #region CHECKED SORTING
        private IComparable CheckedSort(int filteredIndex)
        {
            // The key is "True" or "False" followed by the lower-cased source path, so one group
            // of files comes before the other and each group is ordered by path.
            bool isChecked = IsChecked(filteredIndex);
            string name = GetLoadedFile(filteredIndex).GetSourcePath().ToLower();
            return isChecked.ToString() + name;
        }
        #endregion

        #region FILENAME SORTING
        private IComparable FilenameSort(int filteredIndex)
        {
            return GetLoadedFile(filteredIndex).GetFileName().ToLower();
        }
        #endregion

        #region FILE PATH
        private IComparable PathSort(int filteredIndex)
        {
            return GetLoadedFile(filteredIndex).GetFolder().ToLower();
        }
        #endregion

        #region CONTAINER SORTING
        /// <summary>
        /// The container column shows a thumbnail but is sorted by the lower-cased file extension.
        /// </summary>
        private IComparable ContainerSort(int filteredIndex)
        {
            return GetLoadedFile(filteredIndex).GetExtension().ToLower();
        }
        #endregion

        #region SIZE SORTING
        private IComparable SizeSort(int filteredIndex)
        {
            return GetLoadedFile(filteredIndex).Size;
        }
        #endregion

        #region DATE SORTING
        private IComparable DateSort(int filteredIndex)
        {
            // Ticks give an integer key, so dates compare as numbers.
            return GetLoadedFile(filteredIndex).LastWriteTime.Ticks;
        }
        #endregion

        #region MODIFIED SORTING
        private IComparable ModifiedSort(int filteredIndex)
        {
            // Archives are sorted by their BaseName string, the same text the modified column's
            // timestamp is parsed from; the order is that of the text, not of the parsed date.
            return GetLoadedFile(filteredIndex).Archive.BaseName;
        }
        #endregion
    }
}
