/*
 * Shows the network drives that the backup manager has not already taken in a virtual-mode grid,
 * so a free one can be picked. The grid holds only a row count, and each row reads its cells from
 * the ordered list curMappings. driveRowTbl maps each drive back to its row and must be rebuilt
 * after every reorder. Header clicks re-sort the list and try to keep the selected drive selected.
 * Selections end in the ItemSelected event, and _fillingGridView keeps programmatic changes from
 * raising it twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using App.Archiving;
using a;
using Scheduling;

namespace NormeNia
{
   public class MappedDrivesGridView : BetterGridView
   {
      /// <summary>
      /// Column indexes assigned by BuildColumns; they mean nothing until it has run.
      /// </summary>
      private int _letterCI, _nameCI, _spaceCI;
      /// <summary>
      /// Set while code changes the selection, so OnSelectionChanged ignores the events this
      /// causes.
      /// </summary>
      private bool _fillingGridView;
      /// <summary>
      /// Last drive announced after a selection change in OnSelectionChanged, used to skip repeats.
      /// </summary>
      private Drive lastSelectedPathMapping;
      private List<Drive> curMappings = new List<Drive>();
      /// <summary>
      /// Drive to row index; UpdateRowTbl rebuilds it after each reorder of curMappings.
      /// </summary>
      private readonly Dictionary<Drive, int> driveRowTbl = new Dictionary<Drive, int>();
      public MappedDrivesGridView()
      {
         InitializeComponent();
      }

      private void InitializeComponent()
      {
         ((System.ComponentModel.ISupportInitialize)this).BeginInit();
         SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)this).EndInit();
         ResumeLayout(false);
      }

      private int LetterColumnIndex
      {
         get { return _letterCI; }
      }

      internal void BuildColumns()
      {
         HorizontalScrollBar.Visible = false;
         // In virtual mode the rows store no values, and every cell is filled through
         // OnCellValueNeeded.
         VirtualMode = true;

         Rows.Clear();
         Columns.Clear();

         _letterCI = AddColumn(Messages.hfg(), 50, Messages.keq(),
            DataGridViewContentAlignment.MiddleCenter);
         SetColumnFill(_letterCI, false);

         _nameCI = AddColumn(Messages.kgz(), 100, Messages.kha());

         _spaceCI = AddColumn(Messages.kex(), 100, Messages.key(),
            DataGridViewContentAlignment.MiddleCenter);

         UpdateNameColumnWidth();
      }

      private void UpdateNameColumnWidth()
      {
         SetColumnAutoSizeMode(_nameCI, DataGridViewAutoSizeColumnMode.AllCells);
      }

      protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
      {
         base.OnColumnHeaderMouseClick(e);
         // Row 0 is tested, so an empty grid ignores header clicks entirely.
         if (!IsValidCell(0, e.ColumnIndex))
         {
            return;
         }

         // Save the current selection to try to reselect it after resorting
         Drive curMapping = null;
         var curSelCellIndex = -1;
         if (CurrentRow != null && CurrentRow.Index >= 0 && CurrentRow.Index < curMappings.Count)
         {
            curMapping = curMappings[CurrentRow.Index];
            curSelCellIndex = CurrentCell.ColumnIndex;
         }

         // Flip the column sorting direction
         ReverseColumnSortParams(e.ColumnIndex);

         // A column other than the three known ones returns here, after its sort direction has
         // already been flipped.
         if (e.ColumnIndex == _letterCI)
            SortMappings(l => l.GetLetter());
         else if (e.ColumnIndex == _nameCI)
            SortMappings(l => l.RemotePath);
         else if (e.ColumnIndex == _spaceCI)
            SortMappings(l => l.GetFreeSpace());
         else
            return;

         UpdateRowTbl();

         // The previously current drive is looked up in the rebuilt table, and its new row is
         // selected in the same column; if no drive was current, row 0 is selected.
         if (curMapping != null && driveRowTbl.ContainsKey(curMapping))
         {
            var rowIndex = driveRowTbl[curMapping];
            SelectMapping(rowIndex, curSelCellIndex);
         }
         else
         {
            SelectRow(0);
         }
      }

      /// <summary>
      /// OrderBy and OrderByDescending are stable, so drives with equal keys keep their previous
      /// relative order.
      /// </summary>
      private void SortMappings<T0>(Func<Drive, T0> e)
      {
         // sortParams.isAscending set means ascending; the list is replaced rather than sorted in
         // place.
         curMappings = (sortParams.isAscending
            ? curMappings.OrderBy(e).ToList()
            : curMappings.OrderByDescending(e).ToList());
      }

      /// <summary>
      /// Checks the index against both the grid rows and curMappings, because PopulateDrives
      /// replaces the list before the rows are cleared and re-added.
      /// </summary>
      private bool IsValidCell(int rowIndex, int columnIndex)
      {
         return rowIndex < Rows.Count && rowIndex >= 0
            && columnIndex < Columns.Count && columnIndex >= 0
            && curMappings != null && rowIndex < curMappings.Count;
      }

      protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
      {
         if (!IsValidCell(e.RowIndex, e.ColumnIndex))
         {
            return;
         }
         _ = Rows[e.RowIndex].Cells[e.ColumnIndex];
         var mapping = curMappings[e.RowIndex];
         if (e.ColumnIndex == _letterCI)
         {
            e.Value = mapping.GetLetter();
         }
         else if (e.ColumnIndex == _nameCI)
         {
            e.Value = mapping.RemotePath;
         }
         else if (e.ColumnIndex == _spaceCI)
         {
            // Free space is formatted with no decimals and followed by a fixed suffix text from
            // Messages.
            e.Value = ControlHelper.FormatNumber(mapping.GetFreeSpace(), 0) + Messages.grx();
         }
      }

      internal Drive GetCurrentItem()
      {
         Drive result = null;
         if (CurrentRow != null && IsValidCell(CurrentRow.Index, 0))
         {
            result = curMappings[CurrentRow.Index];
         }
         return result;
      }

      private void UpdateRowTbl()
      {
         driveRowTbl.Clear();
         for (var j = 0; j < curMappings.Count; j++)
         {
            // Add throws on a repeated key, so curMappings must not hold the same drive twice.
            driveRowTbl.Add(curMappings[j], j);
         }
      }

      internal void PopulateDrives()
      {
         // Marks the form busy until EndBusy at the end of this method.
         FormBusyScope.BeginBusy(false, false);

         // Drives already taken by App.Archiving.AppContext.backupManager are left out, so only
         // free ones can be picked.
         curMappings = DriveList.Rescan().Where(l => l.IsNetworkDrive() && App.Archiving.AppContext.backupManager.FindDeviceResource(l) == null).ToList();

         _fillingGridView = true;

         Rows.Clear();

         // Sort state is reset to the letter column before sorting, so a fresh fill is ordered by
         // letter whichever column was sorted before.
         SetColumnSortParams(_letterCI, true);
         SortMappings(l => l.GetLetter());
         AddRows(curMappings.Count);

         // Rows must exist and the table must be rebuilt before SelectLastItem, which looks the
         // row up in driveRowTbl.
         UpdateRowTbl();

         _fillingGridView = false;

         UpdateNameColumnWidth();

         SelectLastItem();

         FormBusyScope.EndBusy();
      }

      internal bool SelectLastItem()
      {
         var isOK = false;
         if (curMappings != null && curMappings.Count > 0)
         {
            // Chooses the drive with the highest letter whatever the current sort order: of D, H
            // and Z it picks Z.
            Drive curMapping = curMappings.OrderByDescending(l => l.GetLetter()).First();
            this.SelectRow(driveRowTbl[curMapping]);
            isOK = true;
         }
         else
         {
            // With no drives, listeners still receive ItemSelected with a null drive and can clear
            // their state.
            LogDriveMappingInfo(null);
         }

         return isOK;
      }

      internal bool SelectByLetter(char mappedDriveChar)
      {
         // Ignore case of the letter
         var searchChar = char.ToUpper(mappedDriveChar);

         // Find returns the first drive with that letter, or null, which leads to false.
         var index = curMappings.Find(l => l.GetLetter() == searchChar);
         var ret = false;
         if (index != null)
         {
            SelectRow(driveRowTbl[index]);
            ret = true;
         }

         return ret;
      }

      internal void SelectRow(int rowIndex)
      {
         SelectMapping(rowIndex, LetterColumnIndex);
      }

      private void SelectMapping(int rowIndex, int cellIndex)
      {
         if (IsValidCell(rowIndex, cellIndex))
         {
            var row = Rows[rowIndex];
            // The flag stops OnSelectionChanged from reacting to these assignments, and the event
            // is raised once below instead.
            _fillingGridView = true;
            row.Selected = true;
            CurrentCell = row.Cells[cellIndex];
            ScrollToCurrentCell(true);
            _fillingGridView = false;
            LogDriveMappingInfo(GetCurrentItem());
         }
      }

      protected override void OnSelectionChanged(EventArgs e)
      {
         if (!_fillingGridView)
         {
            var mapping = GetCurrentItem();
            // A null drive or the same drive as last time raises nothing, so repeated selection
            // events for one row notify only once.
            if (mapping == null || mapping == lastSelectedPathMapping)
            {
               return;
            }

            lastSelectedPathMapping = mapping;
            LogDriveMappingInfo(mapping);
         }
      }

      protected override void OnSizeChanged(EventArgs e)
      {
         base.OnSizeChanged(e);
         // Reapplies the name column's auto-size after every resize.
         UpdateNameColumnWidth();
      }

      internal event EventHandler<DriveEventArgs> ItemSelected;

      private void OnItemSelected(DriveEventArgs e)
      {
         ItemSelected?.Invoke(this, e);
      }

      private void LogDriveMappingInfo(Drive mapping)
      {
         OnItemSelected(new DriveEventArgs(mapping));
      }
   }
}
