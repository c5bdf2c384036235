/*
 * Shows the archives found in the active backup's archive directory in a virtual-mode grid, where
 * cells hold no data and each value is read from the items list by row index when the grid asks
 * for it. LoadArchives rebuilds that list and the row count. BuildColumns must run first because
 * it sets the column indexes the other methods compare against, and ActiveBackup must be set
 * before loading. Checked items are kept as object references in a separate list, header clicks
 * reorder items and rebuild the item-to-row map, and SelectionChanged is raised when checks
 * change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using Scheduling;
using Localization;
using App.Archiving;
using NormeNia;

using System.ComponentModel;
using System.IO;

namespace ArchiveStorage
{
    partial class ArchiveGridView : BetterGridView
    {
        private IContainer components;
        internal BackupSet ActiveBackup;
        private int selectColumn;
        private int nameColumn;
        private int typeColumn;
        private int sizeColumn;
        private int backedUpColumn;
        /// <summary>
        /// When true, edits to the check column don't toggle the checked list.
        /// </summary>
        private bool isUpdating;
        private EventHandler selectionChanged;
        /// <summary>
        /// Holds references into items; because LoadArchives creates new item objects, it clears
        /// this list on each load.
        /// </summary>
        private List<ArchiveItem> checkedItems = new List<ArchiveItem>();
        private List<ArchiveItem> items = new List<ArchiveItem>();
        /// <summary>
        /// Maps each item object to its position in items, and so to its row; it must be rebuilt
        /// whenever items is reordered or replaced.
        /// </summary>
        private readonly Dictionary<ArchiveItem, int> rowIndexes = new Dictionary<ArchiveItem, int>();

        public ArchiveGridView()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            ((ISupportInitialize)this).BeginInit();
            this.SuspendLayout();

            //Row properties
            this.RowTemplate.Height = 20;

            //Init
            ((ISupportInitialize)this).EndInit();
            this.ResumeLayout(false);
        }

        private int NameColumn
        {
            get { return nameColumn; }
        }

        internal void BuildColumns()
        {
            //Misc properties
            this.AllowUserToResizeColumns = true;
            this.HorizontalScrollBar.Visible = false;
            // In virtual mode the grid stores no cell values and calls OnCellValueNeeded for each
            // one, so items must line up with the row count.
            this.VirtualMode = true;

            //Remove columns
            Rows.Clear();
            Columns.Clear();

            //Add columns
            AddCheckColumn();
            // The column index fields stay at zero until this runs.
            nameColumn = AddColumn(Messages.NameColumnHeader(), 60, DataGridViewContentAlignment.MiddleLeft);
            SetColumnToolTip(nameColumn, Messages.NameColumnToolTip());
            typeColumn = AddColumn(Messages.TypeColumnHeader(), 60, Messages.TypeColumnToolTip(), DataGridViewContentAlignment.MiddleCenter);
            sizeColumn = AddColumn(Messages.SizeColumnHeader(), 60, Messages.SizeColumnToolTip(), DataGridViewContentAlignment.MiddleCenter);
            backedUpColumn = AddColumn(Messages.BackedUpColumnHeader(), 60, Messages.BackedUpColumnToolTip(), false);

            //Set column widths
            ApplyColumnWidths();
        }

        internal void OnBeforeLoad() { }

        internal ArchiveItem GetCurrentItem()
        {
            ArchiveItem currentBackup = null;

            // Rows are virtual, so the row index is used directly as the position in items; the
            // bound check guards against there being more rows than items.
            if (CurrentRow != null && CurrentRow.Index < items.Count)
            {
                currentBackup = items[CurrentRow.Index];
            }

            return currentBackup;
        }

        internal ArchiveItem GetSelectableCurrentItem()
        {
            ArchiveItem currentBackup = GetCurrentItem();

            // Completed items count as no current item here, so callers can't act on an archive
            // that is already backed up.
            if (currentBackup != null && !currentBackup.IsSelectable())
            {
                currentBackup = null;
            }

            return currentBackup;
        }

        private void ApplyColumnWidths()
        {
            // Only the name column auto-sizes to its content; this is reapplied on resize and
            // whenever the check column is shown or hidden.
            SetColumnAutoSizeMode(nameColumn, DataGridViewAutoSizeColumnMode.AllCells);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            ApplyColumnWidths();
        }

        internal void RefreshSelection()
        {
            //Remove any checked items that can no longer be selected
            while (true)
            {
                // Each pass finds one non-selectable checked item and removes it after the foreach
                // ends, because removing during the foreach would throw; with two completed items
                // checked this takes three passes, the last finding nothing.
                ArchiveItem rowToRemove = null;

                foreach (ArchiveItem currc in checkedItems)
                {
                    if (!currc.IsSelectable())
                    {
                        rowToRemove = currc;
                    }
                }

                if (rowToRemove == null)
                {
                    break; //Couldn't find any rows to remove - break from the loop
                }

                checkedItems.Remove(rowToRemove);
            }

            //Refresh the current cell if it is in the check column
            if (CurrentCell != null && CurrentCell.ColumnIndex == selectColumn)
            {
                // Moving the current cell to the name column and back re-enters the check cell on
                // the same row after the checked list has changed.
                CurrentCell = Rows[CurrentCell.RowIndex].Cells[nameColumn];
                CurrentCell = Rows[CurrentCell.RowIndex].Cells[selectColumn];
            }

            // Repainting makes the grid ask for cell values again, so check marks and colors
            // follow the new state.
            Invalidate();
        }

        internal void LoadArchives(List<string> fileNames, bool resetSelection = true)
        {
            // Taken before items is replaced, so the same archive can be found again by name.
            ArchiveItem oldSelection = GetCurrentItem();
            items = new List<ArchiveItem>();

            //Process folders, silos, and zips
            foreach (string currFilename in fileNames)
            {
                // Entries whose full path under the archive directory isn't available are skipped.
                if (!ControlHelper.IsPathAvailable(Path.Combine(ActiveBackup.GetArchiveDirectory(), currFilename))) continue;

                // The extension is lowercased before comparing, so upper-case extensions match
                // too; a name without an extension is treated as a folder, and any other extension
                // leaves the type None, so the entry is skipped.
                string fileExt = Path.GetExtension(currFilename).ToLower();
                string fileName = Path.GetFileNameWithoutExtension(currFilename);
                BackupSet.ArchiveType fileType = BackupSet.ArchiveType.None;
                if (fileExt == Messages.SiloExtension()) { fileType = BackupSet.ArchiveType.Silo; } //My own archive type
                else if (fileExt == Messages.ZipExtension()) { fileType = BackupSet.ArchiveType.Zip; } //Standard archive type
                else if (String.IsNullOrEmpty(fileExt)) { fileType = BackupSet.ArchiveType.Folder; } //No extension? Must be a folder!

                if (fileType != BackupSet.ArchiveType.None)
                {
                    string fullPath = Path.Combine(ActiveBackup.GetArchiveDirectory(), currFilename);
                    long size = fileType == BackupSet.ArchiveType.Folder ? ControlHelper.GetFolderSize(fullPath, true) : ControlHelper.GetFileSize(fullPath, 2000);

                    // Entries measured at zero size are left out of the list.
                    if (size != 0)
                    {
                        items.Add(new ArchiveItem() { Name = fileName, Size = size, ArchiveType = fileType });
                    }
                }
            }

            Rows.Clear(); //Clear existing rows
            // The row count is set from items, so every virtual row has an item behind it.
            AddRows(items.Count);
            RebuildRowIndexes();
            ApplyColumnWidths();

            items = items.OrderBy(e => e.Name).ToList(); //Sort by filename
            // Old checks refer to objects from the previous load, so they are dropped.
            checkedItems.Clear(); //Clear selections

            SetColumnSortParams(nameColumn, true);

            // SelectItemByName runs only when resetSelection is false; if resetSelection is true
            // or no item has the old name, row 0 is selected.
            if (resetSelection || !SelectItemByName(oldSelection)) //Fix selection if the old selection&index aren't available
            {
                SelectRow(0);
            }
        }

        protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
        {
            if (!IsValidCell(e.RowIndex, e.ColumnIndex)) return;

            DataGridViewCell cell = Rows[e.RowIndex].Cells[e.ColumnIndex];

            if (e.ColumnIndex != selectColumn)
            {
                // Only the check column is editable; every other cell is made read-only when its
                // value is fetched.
                cell.ReadOnly = true;
            }

            ArchiveItem backup = items[e.RowIndex];
            // Type and size are given as raw values here and are turned into text in
            // OnCellFormatting.
            if (e.ColumnIndex == selectColumn)  //Selected
            {
                e.Value = checkedItems.Contains(backup);
            }
            else if (e.ColumnIndex == nameColumn)  //Name
            {
                e.Value = backup.Name;
            }
            else if (e.ColumnIndex == typeColumn)  //Type
            {
                e.Value = backup.ArchiveType;
            }
            else if (e.ColumnIndex == sizeColumn)  //Size
            {
                e.Value = backup.Size;
            }
            else if (e.ColumnIndex == backedUpColumn)  //Backed up
            {
                e.Value = backup.IsBackedUp;
            }
        }

        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            if (e.Value != null)
            {
                if (!IsValidCell(e.RowIndex, e.ColumnIndex)) return;

                DataGridViewCell cell = Rows[e.RowIndex].Cells[e.ColumnIndex];
                ArchiveItem backup = items[e.RowIndex];
                AppEvents colors = App.Archiving.AppContext.settings;
                Color rowc = this.BackgroundColor; //Default Color

                // Ready, Working and Failed items get the color set in the settings; Idle and
                // Completed items keep the grid's background color.
                if (backup.State == ArchiveItem.ItemState.Ready) { rowc = colors.ReadyStyle.BackColor; }
                else if (backup.State == ArchiveItem.ItemState.Working) { rowc = colors.WorkingStyle.BackColor; }
                else if (backup.State == ArchiveItem.ItemState.Failed) { rowc = colors.ErrorStyle.BackColor; }

                e.CellStyle.BackColor = rowc;
                if (e.ColumnIndex == typeColumn)
                {
                    e.Value = backup.ArchiveType.ToString();
                }
                else if (e.ColumnIndex == sizeColumn)
                {
                    e.Value = ControlHelper.formatLargeFileSize(backup.Size, 1);
                }
                else if (e.ColumnIndex == selectColumn)
                {
                    // A completed item's check cell becomes read-only, so it can't be checked
                    // again.
                    cell.ReadOnly = !backup.IsSelectable();
                }
            }

            base.OnCellFormatting(e);
        }

        protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnColumnHeaderMouseClick(e);

            //Check
            if (!IsValidCell(0, e.ColumnIndex)) return;

            //Remember the current item and column
            ArchiveItem currentItem = null;
            // The item is remembered by reference, so its new row can be found through rowIndexes
            // after the sort.
            int currentColumn = -1;
            if (CurrentRow != null && CurrentRow.Index > -1 && CurrentRow.Index < items.Count)
            {
                currentItem = items[CurrentRow.Index];
                currentColumn = CurrentCell.ColumnIndex;
            }

            // The sort direction is flipped before sorting because SortItems reads it from
            // sortParams. The name sort passes no name tiebreak, while the other keys break ties
            // by name. A column not matched below returns without rebuilding the map or moving the
            // selection.
            ReverseColumnSortParams(e.ColumnIndex);

            //Sort the rows in the table
            if (e.ColumnIndex == selectColumn) { SortItems(p => IsChecked(p), true); }
            else if (e.ColumnIndex == nameColumn) { SortItems(p => p.Name, false); }
            else if (e.ColumnIndex == typeColumn) { SortItems(p => p.ArchiveType, true); }
            else if (e.ColumnIndex == sizeColumn) { SortItems(p => p.Size, true); }
            else if (e.ColumnIndex == backedUpColumn) { SortItems(p => p.IsBackedUp, true); }

            else return;

            //Sort invalidates row index mappings, so fix-up the dictionary
            RebuildRowIndexes();

            //Restore selection and cell index
            if (currentItem != null && this.rowIndexes.ContainsKey(currentItem))
            {
                // The remembered column is reused, so the same cell stays current on the item's
                // new row.
                int row = this.rowIndexes[currentItem];
                SelectRow(row, currentColumn);
            }
            else
            {
                SelectRow(0);
            }
        }

        private void SelectRow(int rowIndex, int columnIndex = -1)
        {
            // Without a column, the name column is used; an out-of-range row, such as row 0 of an
            // empty grid, selects nothing.
            if (columnIndex < 0) columnIndex = NameColumn;
            if (!IsValidCell(rowIndex, columnIndex)) return;

            DataGridViewRow row = Rows[rowIndex];
            row.Selected = true;
            CurrentCell = row.Cells[columnIndex];

            ScrollToCurrentCell(true); //Ensure focus
        }

        protected override void OnCellValueChanged(DataGridViewCellEventArgs e)
        {
            base.OnCellValueChanged(e);
            if (!IsValidCell(e.RowIndex, e.ColumnIndex)) return;

            // Each change to a check cell toggles the current row's item in the checked list: it
            // is added if absent and removed if present.
            if (!isUpdating && e.ColumnIndex == selectColumn && CurrentRow != null)  //Selected
            {
                ArchiveItem backup = items[CurrentRow.Index];
                if (!checkedItems.Contains(backup))
                {
                    checkedItems.Add(backup);
                }
                else
                {
                    checkedItems.Remove(backup);
                }

                OnSelectionChanged();
            }
        }

        private void AddCheckColumn()
        {
            //Add the selected column - do this first to maintain the cell indexes
            selectColumn = AddColumn(Messages.CheckColumnHeader(), 30, Messages.CheckColumnToolTip(), true);
            // The check column starts hidden; this call also clears the checks and raises
            // SelectionChanged.
            SetCheckColumnVisible(false);
        }

        internal void SetCheckColumnVisible(bool visible)
        {
            //Change state, reset selected
            checkedItems.Clear();
            // Checks are cleared and SelectionChanged is raised on every call, even when
            // visibility doesn't change.
            OnSelectionChanged();

            //Fixup current cell
            if (CurrentCell != null && CurrentCell.ColumnIndex == selectColumn && !visible)
            {
                // Before hiding, the current cell moves one column to the right, onto the column
                // added just after the check column.
                CurrentCell = CurrentRow.Cells[CurrentCell.ColumnIndex + 1];
            }

            Columns[selectColumn].Visible = visible;
            ApplyColumnWidths();
        }

        internal bool IsCheckColumnVisible()
        {
            return Columns[selectColumn].Visible;
        }

        internal int CountCheckedSelectable()
        {
            return checkedItems.FindAll(p => p.IsSelectable()).Count;
        }

        private bool IsRowChecked(int rowIndex)
        {
            return checkedItems.Contains(items[rowIndex]);
        }

        internal void SetAllChecked(bool check)
        {
            checkedItems.Clear();
            if (check)
            {
                // Only selectable items are checked, so checking all skips completed archives;
                // Invalidate then redraws the check cells.
                checkedItems = new List<ArchiveItem>(items.FindAll(p => p.IsSelectable()));
            }
            Invalidate();
        }

        private bool IsChecked(ArchiveItem backup)
        {
            return checkedItems.Contains(backup);
        }

        internal int CountSelectableItems()
        {
            return items.FindAll(p => p.IsSelectable()).Count;
        }

        internal bool SelectItemByName(ArchiveItem backup)
        {
            if (backup != null)
            {
                // Items are matched by name because a new load creates new objects; the first
                // match is selected.
                for (int i = 0; i < items.Count; i++)
                {
                    //Items are recreated on every load, so compare by name - names are unique
                    if (items[i].Name == backup.Name)
                    {
                        SelectRow(i);
                        return true;
                    }
                }
            }
            return false;
        }

        internal List<ArchiveItem> GetSelectableCheckedItems()
        {
            // A new list is returned, so later changes to the checks don't change what the caller
            // holds.
            return new List<ArchiveItem>(checkedItems.FindAll(p => p.IsSelectable()));
        }

        internal event EventHandler SelectionChanged
        {
            // Synchronized locks on the grid instance while a handler is combined in or removed.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                selectionChanged = (EventHandler)Delegate.Combine(selectionChanged, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                selectionChanged = (EventHandler)Delegate.Remove(selectionChanged, value);
            }
        }

        private void OnSelectionChanged()
        {
            if (selectionChanged != null)
            {
                selectionChanged(this, new EventArgs());
            }
        }

        private bool IsValidCell(int rowIndex, int colIndex)
        {
            // Both bounds are checked because the row count and the items list are set separately
            // and can differ.
            return rowIndex < Rows.Count && rowIndex >= 0 &&
                colIndex < Columns.Count && colIndex >= 0 &&
                rowIndex < items.Count;
        }

        private void RebuildRowIndexes()
        {
            rowIndexes.Clear();
            // Dictionary.Add throws if the same item object appears twice.
            for (int i = 0; i < items.Count; i++) rowIndexes.Add(items[i], i);
        }

        /// <summary>
        /// Orders items by the key in the grid's sort direction; with thenByName, equal keys are
        /// ordered by name.
        /// </summary>
        private void SortItems<TKey>(Func<ArchiveItem, TKey> keySelector, bool thenByName)
        {
            // The key sort is stable and the name tiebreak always ascends: two 10 MB items named b
            // and a, sorted by size descending, come out as a then b.
            IOrderedEnumerable<ArchiveItem> sorted = sortParams.isAscending ? items.OrderBy(keySelector) : items.OrderByDescending(keySelector);
            if (thenByName)
            {
                sorted = sorted.ThenBy(p => p.Name);
            }
            items = sorted.ToList();
            Invalidate();
        }

        private int GetRowIndex(ArchiveItem backup)
        {
            if (backup != null && rowIndexes.ContainsKey(backup))
            {
                return rowIndexes[backup];
            }
            return -1; //Not found
        }

        private DataGridViewRow GetRow(ArchiveItem backup)
        {
            DataGridViewRow row = null;
            // A null item, or one not in rowIndexes, gives a null row.
            int index = GetRowIndex(backup);
            if (index > -1)
            {
                row = Rows[index];
            }
            return row;
        }
    }
}
