/*
 * A search-results file grid runs in virtual mode over an ExplorerSearch. Each grid row i shows
 * the item whose index is matchIndexes[i], and that list object is the lock every member takes
 * before it reads rows. Ticked files are kept as item indexes, not row indexes, so sorting does
 * not lose them. A second map from item index to row index is rebuilt after each reload or sort so
 * that a chosen file or the current item can be selected again. Double-clicking raises
 * FileSelected, and moving the current cell raises FileOpened.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using App.Archiving;
using Scheduling;

namespace NormeNia
{
   public partial class ExplorerFilesSearchGridView : ExplorerFilesSelectionGridView
   {
      /// <summary>
      /// Both collections exist before InitializeComponent, so layout and resize events that fire
      /// during setup can read them. All columns are allowed by default.
      /// </summary>
      public ExplorerFilesSearchGridView()
      {
         groupIndexToSearchResultRowIndex = new Dictionary<int, int>();
         groupColumnSelectableRows = new HashSet<int>();
         selectionColumns = ExplorerFileColumns.All;
         InitializeComponent();
      }

      private void InitializeComponent()
      {
         ((ISupportInitialize)this).BeginInit();
         SuspendLayout();

         ((ISupportInitialize)(this)).EndInit();
         ResumeLayout(false);
      }

      /// <summary>
      /// Gives the positions of the current matches in row order. Its count sets the upper bound
      /// for valid current-row indexes.
      /// </summary>
      private List<int> RowItemsFound
      {
         get { return groupOfSearchResults.matchIndexes; }
      }

      /// <summary>
      /// Rebuilds the grid from scratch in virtual mode. CreateColumns must run first so the
      /// selection column exists before the helper columns are added. Each GridColumns call writes
      /// the new column's position into the given index field. RefreshColumns then sizes the
      /// columns once every index is set.
      /// </summary>
      internal void ReloadColumns()
      {
         AllowUserToResizeColumns = true;
         HorizontalScrollBar.Visible = false;
         VirtualMode = true;
         Rows.Clear();
         Columns.Clear();
         CreateColumns();
         GridColumns.AddLockedColumn(this, ref columnIndexRunTime);
         GridColumns.AddCountColumn(this, ref columnIndexFolder, true);
         GridColumns.AddSelectorColumn(this, ref columnIndexFileType);
         GridColumns.AddVisibilityColumn(this, ref columnIndexFileName, true);
         // The file name column is the fallback target whenever the current cell must leave a
         // hidden or unspecified column.
         defaultColumnIndexSort = columnIndexFileName;
         GridColumns.AddStatusColumn(this, ref columnIndexFileSize);
         GridColumns.AddFixedColumn(this, ref columnIndexModified);
         EnableColumnSorting(true);
         RefreshColumns();
         activated = true;
      }

      internal event EventHandler<FileEventArgs> FileSelected;

      /// <summary>
      /// Only valid cells whose row maps to a match raise FileSelected, and base handling runs
      /// afterwards.
      /// </summary>
      protected override void OnCellDoubleClick(DataGridViewCellEventArgs e)
      {
         if (!VerifyIsCellValid(e.RowIndex, e.ColumnIndex))
         {
            return;
         }

         FileEntry file = groupOfSearchResults.GetMatchAt(e.RowIndex);
         if (file != null)
         {
            OnFileSelected(file);
         }

         base.OnCellDoubleClick(e);
      }

      internal event EventHandler<FileEventArgs> FileOpened;

      private void OnFileOpened(FileEventArgs e)
      {
         FileOpened?.Invoke(this, e);
      }

      private void OnFileOpened(FileEntry file)
      {
         OnFileOpened(new FileEventArgs(file));
      }

      private void OnFileSelected(FileEventArgs e)
      {
         FileSelected?.Invoke(this, e);
      }

      private void OnFileSelected(FileEntry file)
      {
         OnFileSelected(new FileEventArgs(file));
      }

      /// <summary>
      /// The selection column is added at width 30 and hidden at once, so the grid starts without
      /// tick boxes.
      /// </summary>
      private void CreateColumns()
      {
         columnIndexSelection = AddColumn(a.Messages.hgv(), 30, a.Messages.joa(), true);
         ShowSearchColumn(false);
      }

      /// <summary>
      /// Every call, showing or hiding, first empties the ticked set and raises
      /// CheckedFilesChanged. If the column is being hidden while it holds the current cell, the
      /// current cell moves to the file name column so that it does not stay on a hidden column.
      /// </summary>
      internal void ShowSearchColumn(bool selected)
      {
         groupColumnSelectableRows.Clear();
         OnCheckedFilesChanged();
         if (CurrentCell != null &&
            CurrentCell.ColumnIndex == columnIndexSelection &&
            !selected)
         {
            CurrentCell = CurrentRow.Cells[defaultColumnIndexSort];
         }

         Columns[columnIndexSelection].Visible = selected;
         RefreshColumns();
      }

      internal event EventHandler CheckedFilesChanged;

      private void OnCheckedFilesChanged()
      {
         CheckedFilesChanged?.Invoke(this, new EventArgs());
      }

      /// <summary>
      /// Raises FileOpened again for the current file, which may be null when there is no valid
      /// current row.
      /// </summary>
      internal void RefreshSelection()
      {
         OnFileOpened(GetCurrentFile());
      }

      /// <summary>
      /// Key handling reaches the base grid only after a data source is set. It then runs under the
      /// match-list lock so that navigation cannot interleave with a sort or reload.
      /// </summary>
      protected override void OnKeyPress(KeyPressEventArgs e)
      {
         if (groupOfSearchResults != null)
         {
            lock (groupOfSearchResults.matchIndexes)
            {
               base.OnKeyPress(e);
            }
         }
      }

      protected override void OnKeyDown(KeyEventArgs e)
      {
         if (groupOfSearchResults != null)
         {
            lock (groupOfSearchResults.matchIndexes)
            {
               base.OnKeyDown(e);
            }
         }
      }

      /// <summary>
      /// A cell is rejected when no data source is set, when the grid has more rows than there are
      /// matches (rows left over from an earlier result set), or when either index is out of range.
      /// For example, with 5 rows and 3 matches every request returns false until ReloadRows runs.
      /// </summary>
      private bool VerifyIsCellValid(int rowIndex, int columnIndex)
      {
         if (groupOfSearchResults == null)
         {
            return false;
         }

         lock (groupOfSearchResults.matchIndexes)
         {
            if (groupOfSearchResults == null ||
               Rows.Count > groupOfSearchResults.matchIndexes.Count ||
                  rowIndex < 0 || rowIndex >= Rows.Count || columnIndex < 0 || columnIndex >= Columns.Count)
            {
               return false;
            }
         }

         return true;
      }

      /// <summary>
      /// Virtual-mode source of every cell value. Each request resets the cell style, and every
      /// column except the selection column is made read-only. The size and modified values are raw
      /// here and are turned into text in OnCellFormatting.
      /// </summary>
      protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
      {
         if (!VerifyIsCellValid(e.RowIndex, e.ColumnIndex))
         {
            return;
         }

         lock (groupOfSearchResults.matchIndexes)
         {
            DataGridViewCell cell = Rows[e.RowIndex].Cells[e.ColumnIndex];
            if (e.ColumnIndex != columnIndexSelection)
            {
               cell.ReadOnly = true;
            }

            cell.Style.ForeColor = Grid_ColorBarelyVisibleText;
            cell.Style.BackColor = BackgroundColor;

            FileEntry file = groupOfSearchResults.GetMatchAt(e.RowIndex);
            if (e.ColumnIndex == columnIndexSelection)
            {
               // The tick state is looked up by item index, not by row, so it follows the file
               // when the rows are re-sorted.
               int searchResultColumnIndex = groupOfSearchResults.matchIndexes[e.RowIndex];
               e.Value = IsFileInFavourites(searchResultColumnIndex);

               return;
            }

            if (e.ColumnIndex == columnIndexRunTime)
            {
               // The run time comes from parsing the archive's base name, not from any file time
               // stamp.
               DateTime localTime = ControlHelper.ParseTimeStamp(file.Archive.BaseName);
               e.Value = DateTimeExtensions.ToIsoTimestamp(localTime);

               return;
            }

            if (e.ColumnIndex == columnIndexFolder)
            {
               e.Value = file.GetFolder();

               return;
            }

            if (e.ColumnIndex == columnIndexFileType)
            {
               // If GetColumnInfo returns null, the cell gets no image.
               e.Value = GridColumns.GetColumnInfo(this, file)?.Thumbnail;

               return;
            }

            if (e.ColumnIndex == columnIndexFileName)
            {
               e.Value = file.GetFileName();

               return;
            }

            if (e.ColumnIndex == columnIndexFileSize)
            {
               e.Value = file.Size;

               return;
            }

            if (e.ColumnIndex == columnIndexModified)
            {
               e.Value = file.LastWriteTime;
            }
         }
      }

      /// <summary>
      /// Writes the header line and then one text line per grid row in the current sort order. The
      /// tick column is written only when IsCheckColumnVisible() is true, and the last column is
      /// passed false.
      /// </summary>
      internal override void ExportRowsTo(StreamWriter fileStreamWriter, int[] columnWidthsCharacters = null)
      {
         // Rows are read under the lock, so the export matches one consistent sort order.
         ExportColumnHeaders(fileStreamWriter, columnWidthsCharacters);

         lock (groupOfSearchResults.matchIndexes)
         {
            for (int i = 0; i < Rows.Count; i++)
            {
               StringBuilder row = new StringBuilder(1024);
               FileEntry file = groupOfSearchResults.GetMatchAt(i);

               if (IsCheckColumnVisible())
               {
                  int searchResultColIndx = groupOfSearchResults.matchIndexes[i];
                  bool selected = IsFileInFavourites(searchResultColIndx);
                  AppendColumnValue(row, columnIndexSelection, selected.ToString(), columnWidthsCharacters);
               }

               // The run time column is written on every line, whether or not that column is
               // visible. The file type column is never written.
               DateTime localTime = ControlHelper.ParseTimeStamp(file.Archive.BaseName);
               AppendColumnValue(row, columnIndexRunTime, DateTimeExtensions.ToIsoTimestamp(localTime), columnWidthsCharacters);
               AppendColumnValue(row, columnIndexFolder, file.GetFolder(), columnWidthsCharacters);
               // The name comes from the stored name through Path.GetFileName, which differs from
               // the GetFileName call that the grid cell uses.
               AppendColumnValue(row, columnIndexFileName, Path.GetFileName(file.StoredName), columnWidthsCharacters);
               string size = ControlHelper.formatLargeFileSize((double)file.Size, 1);
               AppendColumnValue(row, columnIndexFileSize, size, columnWidthsCharacters);
               AppendColumnValue(row, columnIndexModified, FormatDate(file.LastWriteTime), columnWidthsCharacters, false);

               // add a line to the exported text file
               fileStreamWriter.WriteLine(row.ToString());
            }
         }
      }

      internal override int GetRowCount()
      {
         lock (groupOfSearchResults.matchIndexes)
         {
            return RowCount;
         }
      }

      internal override int GetCheckedCount()
      {
         lock (groupOfSearchResults.matchIndexes)
         {
            return groupColumnSelectableRows.Count;
         }
      }

      /// <summary>
      /// When the tick column is hidden, highlighted rows count as the selection. Otherwise only
      /// ticked files count.
      /// </summary>
      internal override bool HasSelection()
      {
         if (!IsCheckColumnVisible())
         {
            return SelectedRowCount() > 0;
         }

         return GetCheckedCount() > 0;
      }

      /// <summary>
      /// Selecting all copies every current item index into a new set, and clearing empties the
      /// existing one. Invalidate makes the virtual cells ask for their tick values again. Neither
      /// branch raises CheckedFilesChanged.
      /// </summary>
      internal override void SetAllChecked(bool selectAll)
      {
         if (selectAll)
         {
            lock (groupOfSearchResults.matchIndexes)
            {
               // add all
               groupColumnSelectableRows = new HashSet<int>(groupOfSearchResults.matchIndexes);
            }
         }
         else
         {
            groupColumnSelectableRows.Clear();
         }
         Invalidate();
      }

      internal override bool IsCheckColumnVisible()
      {
         return Columns[columnIndexSelection].Visible;
      }

      /// <summary>
      /// The result follows the current row order, because it walks matchIndexes and keeps only
      /// ticked item indexes.
      /// </summary>
      internal override List<FileEntry> GetCheckedFiles()
      {
         List<FileEntry> filesFromGridSelectedItems = new List<FileEntry>();

         // Retrieve files from the grid selectable items.
         lock (groupOfSearchResults.matchIndexes)
         {
            foreach (int searchResultColIndx in groupOfSearchResults.matchIndexes)
            {
               if (IsFileInFavourites(searchResultColIndx))
               {
                  filesFromGridSelectedItems.Add(
                     groupOfSearchResults.GetItemAt(searchResultColIndx));
               }
            }
         }

         return filesFromGridSelectedItems;
      }

      /// <summary>
      /// Returns null when there is no current row or its index is beyond the match count.
      /// </summary>
      internal override FileEntry GetCurrentFile()
      {
         lock (groupOfSearchResults.matchIndexes)
         {
            FileEntry file = null;
            if (CurrentRow != null &&
               CurrentRow.Index >= 0 &&
                  CurrentRow.Index < RowItemsFound.Count)
            {
               file = groupOfSearchResults.GetMatchAt(CurrentRow.Index);
            }

            return file;
         }
      }

      /// <summary>
      /// OffsetOf turns the file's archive and index position into an item index. If that item is
      /// not among the current matches, nothing is selected and no error is raised.
      /// </summary>
      internal override void SelectFile(FileEntry forFile)
      {
         lock (groupOfSearchResults.matchIndexes)
         {
            if (forFile != null)
            {
               int atItemIndex = groupOfSearchResults.OffsetOf(
                  forFile.Archive, forFile.IndexPosition);
               if (groupIndexToSearchResultRowIndex.ContainsKey(atItemIndex))
               {
                  SelectRow(groupIndexToSearchResultRowIndex[atItemIndex]);
               }
            }
         }
      }

      private bool IsFileInFavourites(int atItemIndex)
      {
         return groupColumnSelectableRows.Contains(atItemIndex);
      }

      /// <summary>
      /// Base handling runs first. The toggle then uses the current row's item index, not
      /// e.RowIndex. The change is skipped while isCleaningUp is set.
      /// </summary>
      protected override void OnCellValueChanged(DataGridViewCellEventArgs e)
      {
         base.OnCellValueChanged(e);

         if (!VerifyIsCellValid(e.RowIndex, e.ColumnIndex))
         {
            return;
         }

         if (!isCleaningUp && e.ColumnIndex == columnIndexSelection && CurrentRow != null)
         {
            int atItemIndex;
            int activeRowIndex = CurrentRow.Index;
            lock (groupOfSearchResults.matchIndexes)
            {
               // Only the index read needs the lock. The set update below runs outside it.
               atItemIndex = groupOfSearchResults.matchIndexes[activeRowIndex];
            }

            if (!IsFileInFavourites(atItemIndex))
            {
               groupColumnSelectableRows.Add(atItemIndex);
            }
            else
            {
               groupColumnSelectableRows.Remove(atItemIndex);
            }
            OnCheckedFilesChanged();
         }
      }

      /// <summary>
      /// The tooltips add detail to the compact cell text: the full type label, the exact size
      /// built from format and suffix messages, and the modified time in a message-supplied format.
      /// </summary>
      protected override void OnCellToolTipTextNeeded(DataGridViewCellToolTipTextNeededEventArgs e)
      {
         if (!VerifyIsCellValid(e.RowIndex, e.ColumnIndex))
         {
            return;
         }

         lock (groupOfSearchResults.matchIndexes)
         {
            FileEntry file = groupOfSearchResults.GetMatchAt(e.RowIndex);

            if (e.ColumnIndex == columnIndexFileType)
            {
               e.ToolTipText = GridColumns.GetColumnInfo(this, file)?.Label;
            }
            else if (e.ColumnIndex == columnIndexFileSize)
            {
               e.ToolTipText = file.Size.ToString(a.Messages.hun()) +
                  a.Messages.kbg();
            }
            else if (e.ColumnIndex == columnIndexModified)
            {
               e.ToolTipText = file.LastWriteTime.ToString(a.Messages.jlr());
            }
         }

         base.OnCellToolTipTextNeeded(e);
      }

      /// <summary>
      /// The current item and column are saved before sorting, so the same file stays selected when
      /// its row moves. An empty result set returns before any sort state changes.
      /// </summary>
      protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
      {
         base.OnColumnHeaderMouseClick(e);

         lock (groupOfSearchResults.matchIndexes)
         {
            if (groupOfSearchResults.matchIndexes.Count == 0)
            {
               return;
            }

            // retain selected item
            int activeItemIndex = -1;
            int activeCellIndex = -1; // keeps the same cell position, if not -1
            if (CurrentRow != null)
            {
               int activeRowIndex = CurrentRow.Index;
               if (activeRowIndex >= 0 && activeRowIndex < groupOfSearchResults.matchIndexes.Count)
               {
                  activeItemIndex = groupOfSearchResults.matchIndexes[activeRowIndex];
                  activeCellIndex = CurrentCell.ColumnIndex;
               }
            }

            // Every column is first sorted ascending by a per-column key. A header outside the
            // known columns returns with no change.
            if (e.ColumnIndex == columnIndexSelection)
            {
               SortSearchResults((int itemIndex) => GetSelectionAndFileName(itemIndex));
            }
            else if (e.ColumnIndex == columnIndexRunTime)
            {
               SortSearchResults((int itemIndex) => GetRunName(itemIndex));
            }
            else if (e.ColumnIndex == columnIndexFolder)
            {
               SortSearchResults((int itemIndex) => GetFolderName(itemIndex));
            }
            else if (e.ColumnIndex == columnIndexFileType)
            {
               SortSearchResults((int itemIndex) => GetFileType(itemIndex));
            }
            else if (e.ColumnIndex == columnIndexFileName)
            {
               SortSearchResults((int itemIndex) => GetFileName(itemIndex));
            }
            else if (e.ColumnIndex == columnIndexFileSize)
            {
               SortSearchResults((int itemIndex) => GetFileSize(itemIndex));
            }
            else if (e.ColumnIndex == columnIndexModified)
            {
               SortSearchResults((int itemIndex) => GetModified(itemIndex));
            }
            else
            {
               return;
            }

            // SetColumnSortParams receives the flipped direction. When it returns false, the
            // ascending result is reversed in place. Either way the list object is kept, because
            // it is also the lock target.
            if (!SetColumnSortParams(
               e.ColumnIndex, !IsColumnAscending(e.ColumnIndex)))
            {
               groupOfSearchResults.matchIndexes.Reverse();
            }

            // The item-to-row map must be rebuilt before reselecting, because the saved item now
            // sits on a different row.
            UpdateIndexMapToSearchResults();
            Invalidate();
            if (activeItemIndex >= 0)
            {
               if (groupIndexToSearchResultRowIndex.ContainsKey(activeItemIndex))
               {
                  int selectedRowIndex = groupIndexToSearchResultRowIndex[activeItemIndex];
                  SelectRow(selectedRowIndex, activeCellIndex);
               }
            }
         }
      }

      /// <summary>
      /// Takes an item index, as stored in matchIndexes, not a row index.
      /// </summary>
      private FileEntry GetFileByItemIndex(int itemIndex)
      {
         return groupOfSearchResults.GetItemAt(itemIndex);
      }

      /// <summary>
      /// Sorts the item indexes with a stable OrderBy, so items with equal keys keep their previous
      /// relative order. The sorted result is copied back into matchIndexes in place, so the
      /// list object used as the lock target stays the same.
      /// </summary>
      private void SortSearchResults(Func<int, IComparable> keySelector)
      {
         // IsToolTipVisible is read before the sort. When it is true, a collection is forced
         // afterwards and the entry tooltips are refreshed.
         bool thresholdExceeded = IsToolTipVisible();
         lock (groupOfSearchResults.matchIndexes)
         {
            List<int> sortedIndexes = groupOfSearchResults.matchIndexes
               .OrderBy(itemIndex => keySelector(itemIndex))
               .ToList();
            groupOfSearchResults.matchIndexes.Clear();
            groupOfSearchResults.matchIndexes.AddRange(sortedIndexes);
         }
         if (thresholdExceeded)
         {
            GC.Collect();
            RefreshEntriesTooltips();
         }
      }

      /// <summary>
      /// needToShowFileExtension holds the visibility passed for the run time column, and the
      /// widths are then recomputed.
      /// </summary>
      internal void ShowDateColumn(bool isVisible)
      {
         needToShowFileExtension = isVisible;
         Columns[columnIndexRunTime].Visible = needToShowFileExtension;
         RefreshColumns();
      }

      internal void ResetState()
      {
      }

      /// <summary>
      /// The sort state is reset to no column, ascending, before the new results are attached, so
      /// the old column's direction does not apply to the new results.
      /// </summary>
      internal void SetDataSource(ExplorerSearch searchResults)
      {
         SetColumnSortParams(-1, true);

         groupOfSearchResults = searchResults;
         ReloadRows(true, true);
      }

      /// <summary>
      /// In virtual mode only the row count is set, one row per match, and the cell contents come
      /// from OnCellValueNeeded. gotoFirstRow selects row 0 only when there are rows.
      /// </summary>
      internal void ReloadRows(bool gotoFirstRow = true, bool updateRefreshColumns = true)
      {
         lock (groupOfSearchResults.matchIndexes)
         {
            SetStatusText(string.Empty);
            Rows.Clear();
            AddRows(groupOfSearchResults.matchIndexes.Count);
            UpdateIndexMapToSearchResults();
            if (updateRefreshColumns)
            {
               RefreshColumns();
            }
            if (gotoFirstRow && Rows.Count > 0)
            {
               SelectRow(0);
            }
         }
      }

      /// <summary>
      /// Maps each item index to its current row. It relies on matchIndexes holding no duplicates,
      /// because Dictionary.Add throws on a repeated key.
      /// </summary>
      private void UpdateIndexMapToSearchResults()
      {
         lock (groupOfSearchResults.matchIndexes)
         {
            groupIndexToSearchResultRowIndex = new Dictionary<int, int>(RowCount);
            for (int i = 0; i < RowCount; i++)
            {
               groupIndexToSearchResultRowIndex.Add(groupOfSearchResults.matchIndexes[i], i);
            }
         }
      }

      /// <summary>
      /// The requested column is kept only when it is non-negative and visible. Otherwise the file
      /// name column becomes current. For example, SelectRow(4) puts the current cell in row 4,
      /// column file name.
      /// </summary>
      private void SelectRow(int rowIndex, int colIndex = -1)
      {
         if (rowIndex >= 0 && RowCount > 0)
         {
            DataGridViewRow row = Rows[rowIndex];
            row.Selected = true;
            CurrentCell = row.Cells[colIndex >= 0 && Columns[colIndex].Visible ?
               colIndex : defaultColumnIndexSort];
            ScrollToCurrentCell(true);
         }
      }

      /// <summary>
      /// Any change of the current cell, including those from SelectRow during a reload or sort,
      /// raises FileOpened when a file is found.
      /// </summary>
      protected override void OnCurrentCellChanged(EventArgs e)
      {
         FileEntry file = GetCurrentFile();
         if (file != null)
         {
            OnFileOpened(file);
         }

         base.OnCurrentCellChanged(e);
      }

      internal void SetVisibleColumns(ExplorerFileColumns columns)
      {
         selectionColumns = columns;
         RefreshColumns();
      }

      /// <summary>
      /// Applies one flag from selectionColumns. The column is shown and given the width only when
      /// the flag is set, and the width is added to the total only then. With selectionColumns =
      /// Type | Size, the modified column is hidden and contributes 0.
      /// </summary>
      private int SetColumnAndWidthSetting(int columnIndex, int width, ExplorerFileColumns currentSetting)
      {
         int totalWidth = 0;
         bool show = (selectionColumns & currentSetting) != 0;
         if (show)
         {
            totalWidth = Columns[columnIndex].Width = width;
         }
         Columns[columnIndex].Visible = show;

         return totalWidth;
      }

      /// <summary>
      /// Fixed columns get widths measured from message texts. The remaining width is split so the
      /// file name column gets a third and the folder column gets the rest. For example,
      /// with clientWidth 800, totalWidth 300, a 17-pixel scroll bar and 8 columns: 800 - 300 - 17
      /// - 8 + 4 = 479, so the file name column gets 159 and the folder column gets 320. The
      /// remainder of the integer division goes to the second column.
      /// </summary>
      private void RefreshColumns()
      {
         // The guard waits until the column at columnIndexModified exists, so calls made during
         // setup or resizing before ReloadColumns do nothing.
         if (Columns.Count > 0 && Columns.Count > columnIndexModified)
         {
            int clientWidth = ClientRectangle.Width;
            if (clientWidth > 0)
            {
               int wOrder = 0;
               int totalWidth = 0;

               int wAccess = 0;
               int wCreation = 0;

               using (Graphics graphics = CreateGraphics())
               {
                  SizeF areaSize = graphics.MeasureString(a.Messages.kro(), Font);
                  wOrder = (int)areaSize.Width;
                  areaSize = graphics.MeasureString(a.Messages.kkn(), Font);
                  wCreation = (int)areaSize.Width;
                  areaSize = graphics.MeasureString(a.Messages.kko(), Font);
                  wAccess = (int)areaSize.Width;
               }

               // The selection and run time columns follow their own Visible flags, not
               // selectionColumns. Both the run time and modified columns take the width measured
               // from the same message.
               if (Columns[columnIndexSelection].Visible)
               {
                  totalWidth += Columns[columnIndexSelection].Width = wOrder;
               }
               if (Columns[columnIndexRunTime].Visible)
               {
                  totalWidth += Columns[columnIndexRunTime].Width = wAccess;
               }

               // The file type column keeps the width it already has and only has its visibility
               // set here.
               totalWidth += SetColumnAndWidthSetting(columnIndexFileType, Columns[columnIndexFileType].Width, ExplorerFileColumns.Type);
               totalWidth += SetColumnAndWidthSetting(columnIndexFileSize, wCreation, ExplorerFileColumns.Size);
               totalWidth += SetColumnAndWidthSetting(columnIndexModified, wAccess, ExplorerFileColumns.Modified);

               VScrollBar verticalScrollBar = Controls.OfType<
                  VScrollBar>().First();
               bool isVerticalScrollBarVisible = verticalScrollBar != null &&
                  verticalScrollBar.Visible;

               int remain = clientWidth - totalWidth -
                  (isVerticalScrollBarVisible ? SystemInformation.VerticalScrollBarWidth : 0)
                  - Columns.Count + 4;
               SetColumnWidth(columnIndexFileName, remain / 3);
               SetColumnWidth(columnIndexFolder, remain - Columns[columnIndexFileName].Width);
            }
         }
      }

      protected override void OnSizeChanged(EventArgs e)
      {
         base.OnSizeChanged(e);

         RefreshColumns();
      }

      /// <summary>
      /// Turns the raw values from OnCellValueNeeded into text. The size arrives as a boxed long,
      /// so it is unboxed before the double conversion. A null value is left unformatted.
      /// </summary>
      protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
      {
         if (!VerifyIsCellValid(e.RowIndex, e.ColumnIndex))
         {
            return;
         }

         lock (groupOfSearchResults.matchIndexes)
         {
            if (e.Value != null)
            {
               if (e.ColumnIndex == columnIndexFileSize)
               {
                  e.Value = ControlHelper.formatLargeFileSize((double)((long)e.Value), 1);
                  e.FormattingApplied = true;

                  return;
               }

               if (e.ColumnIndex == columnIndexModified)
               {
                  DateTime dateTimeUnzipped = (DateTime)e.Value;
                  e.Value = FormatDate(dateTimeUnzipped);
                  e.FormattingApplied = true;
               }
            }
         }
      }

      private string FormatDate(DateTime dateTime)
      {
         return DateFormatter.FormatWithSeconds(dateTime);
      }

      /// <summary>
      /// The key joins the tick state text with the lower-cased stored name. Ticked and unticked
      /// files therefore fall into two groups, each ordered by name.
      /// </summary>
      private IComparable GetSelectionAndFileName(int itemIndex)
      {
         return (IsFileInFavourites(itemIndex).ToString() +
            GetFileByItemIndex(itemIndex).StoredName.ToLower());
      }

      /// <summary>
      /// Sorting by run uses the archive base name as text, the same string the run time column
      /// parses.
      /// </summary>
      private IComparable GetRunName(int itemIndex)
      {
         return GetFileByItemIndex(itemIndex).Archive.BaseName;
      }

      private IComparable GetFolderName(int itemIndex)
      {
         return GetFileByItemIndex(itemIndex).GetFolder().ToLower();
      }

      private IComparable GetFileType(int itemIndex)
      {
         return GetFileByItemIndex(itemIndex).GetExtension().ToLower();
      }

      private IComparable GetFileName(int itemIndex)
      {
         return GetFileByItemIndex(itemIndex).GetFileName().ToLower();
      }

      private IComparable GetFileSize(int itemIndex)
      {
         return GetFileByItemIndex(itemIndex).Size;
      }

      /// <summary>
      /// Modified times are compared through their tick counts.
      /// </summary>
      private IComparable GetModified(int itemIndex)
      {
         return GetFileByItemIndex(itemIndex).LastWriteTime.Ticks;
      }
   }
}
