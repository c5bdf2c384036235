using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using a;
using App.Archiving;
using Scheduling;
using AppContext = App.Archiving.AppContext;

namespace NormeNia
{
	/// <summary>
	/// Grid over a PathRules list in virtual mode: cell values are read on demand from
	/// fileExcludeCandidateList by row index, so that list, the grid rows and
	/// fileExcludeCandidateDict must stay in the same order and the same length.
	/// </summary>
	public class FileExcludeCandidateGridView : BetterGridView
	{
		private System.ComponentModel.IContainer components;
		internal const int FirstColumn = 0;
		List<PathRules> fileExcludeCandidateList = new List<PathRules>();
		List<PathRules.ColumnDefinition> colList = new List<PathRules.ColumnDefinition>();
		Dictionary<PathRules, int> fileExcludeCandidateDict = new Dictionary<PathRules, int>();
		/// <summary>
		/// Grid index of the file type column added after the service state column; -1 while the
		/// columns have no service state column, and then every grid index maps straight onto
		/// colList.
		/// </summary>
		int serviceStateColumnDisplayIndex = -1;

		public FileExcludeCandidateGridView()
		{
			InitializeComponent();
		}
		void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// FileExcludeCandidateGridView1
			// 
			this.Name = Messages.FileExcludeCandidateGridViewName();
			this.RowTemplate.Height = 20;
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
		}
		internal void ApplyToolTipSettings()
		{
			ShowCellToolTips = AppContext.settings.ShowToolTips;
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}
		// The column index comes from the DataGridView, colList doesn't hold the column that is added after the service state column.
		// So if the 'index' is larger than that column, then we substract 1 to get the right index.
		PathRules.ColumnDefinition GetColInfoFromGridViewIndex(int index)
		{
			PathRules.ColumnDefinition colInfo = null;
			// A call with exactly serviceStateColumnDisplayIndex returns null, so callers have to
			// check for the file type column before using the result. With the file type column at
			// 3, grid index 5 maps to colList[4].
			if (index < serviceStateColumnDisplayIndex || serviceStateColumnDisplayIndex < 0)
				colInfo = colList[index];
			else if (index > serviceStateColumnDisplayIndex)
				colInfo = colList[index - 1];
			return colInfo;
		}
		int GetGridViewIndex(PathRules fileExcludeCandidate)
		{
			// Throws KeyNotFoundException when the record is not in the grid.
			return fileExcludeCandidateDict[fileExcludeCandidate];
		}
		PathRules GetCandidate(int rowIndex)
		{
			return fileExcludeCandidateList[rowIndex];
		}
		internal void ResetGrid()
		{
			HorizontalScrollBar.Visible = false;
			// Virtual mode makes the grid ask OnCellValueNeeded for every value instead of storing
			// it in the cells.
			VirtualMode = true;
			Rows.Clear();
			Columns.Clear();
			SetOwnerDraw(true);
		}
		internal PathRules GetCurrentRecord()
		{
			PathRules fileExcludeCandidate = null;
			if ((CurrentRow != null) && (CurrentRow.Index >= 0) && (CurrentRow.Index < fileExcludeCandidateList.Count))
				fileExcludeCandidate = fileExcludeCandidateList[CurrentRow.Index];
			return fileExcludeCandidate;
		}
		bool IsCellValid(int rowIndex, int colIndex)
		{
			// The colList bound allows one column more than colList holds, for the inserted file
			// type column; with no file type column it still lets colIndex equal colList.Count
			// through.
			return (rowIndex < Rows.Count && rowIndex >= 0
				 && colIndex < Columns.Count && colIndex >= 0
				 && colList != null && colIndex < colList.Count + 1 // colList doesn't include the added file type column
				 && fileExcludeCandidateList != null && rowIndex < fileExcludeCandidateList.Count);
		}
		FileTypeInfo GetFileExt(PathRules excludable)
		{
			return AppContext.iconCache.GetEntry(excludable.rFileInfo.Extension);
		}
		protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
		{
			if (!IsCellValid(e.RowIndex, e.ColumnIndex))
				return;
			DataGridViewCell cell = Rows[e.RowIndex].Cells[e.ColumnIndex];
			PathRules fileExcludeCandidate = fileExcludeCandidateList[e.RowIndex];
			if (e.ColumnIndex == serviceStateColumnDisplayIndex)
			{
				e.Value = GetFileExt(fileExcludeCandidate)?.Thumbnail;
			}
			else
			{
				PathRules.ColumnDefinition colInfo = GetColInfoFromGridViewIndex(e.ColumnIndex);
				// Bool columns are stored as numbers; any non-zero value shows as checked.
				if (colInfo.colType == PathRules.ColumnKind.ColBool)
					e.Value = !(fileExcludeCandidate.GetNumber(colInfo.colName) == 0);
				else if (colInfo.IsStringColumnType())
					e.Value = fileExcludeCandidate.GetText(colInfo.colName);
				else if (colInfo.IsNumericColumnType())
					e.Value = fileExcludeCandidate.GetNumber(colInfo.colName);
			}
		}
		protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
		{
			// Empty cells keep the grid's default formatting.
			if (e.Value == null)
				return;
			if (!IsCellValid(e.RowIndex, e.ColumnIndex))
				return;
			if (e.ColumnIndex != serviceStateColumnDisplayIndex)
			{
				PathRules fileExcludeCandidate = fileExcludeCandidateList[e.RowIndex];
				PathRules.ColumnDefinition colInfo = GetColInfoFromGridViewIndex(e.ColumnIndex);
				string value = fileExcludeCandidate.GetText(colInfo.colName);
				// A blank formatted text leaves the raw value from OnCellValueNeeded displayed.
				if (!string.IsNullOrWhiteSpace(value))
				{
					e.Value = value;
					e.FormattingApplied = true;
				}
			}
		}
		protected override void OnCellToolTipTextNeeded(DataGridViewCellToolTipTextNeededEventArgs e)
		{
			if (!IsCellValid(e.RowIndex, e.ColumnIndex))
				return;
			PathRules excludable = fileExcludeCandidateList[e.RowIndex];
			if (e.ColumnIndex == serviceStateColumnDisplayIndex)
			{
				e.ToolTipText = GetFileExt(excludable)?.Label;
			}
			else
			{
				PathRules.ColumnDefinition col = GetColInfoFromGridViewIndex(e.ColumnIndex);
				string value = excludable.GetToolTipText(col);
				if (!String.IsNullOrWhiteSpace(value))
					e.ToolTipText = value;
			}
			base.OnCellToolTipTextNeeded(e);
		}
		protected override void OnCellDoubleClick(DataGridViewCellEventArgs e)
		{
			if (!IsCellValid(e.RowIndex, e.ColumnIndex))
				return;
			if (e.RowIndex >= 0)
			{
				PathRules excludable = GetCandidate(e.RowIndex);
				bool isExcludableArchive = false;
				if (e.ColumnIndex != serviceStateColumnDisplayIndex)
				{
					PathRules.ColumnDefinition colInfoForEnabledColumn = GetColInfoFromGridViewIndex(e.ColumnIndex);
					// Double-clicking the service state or archive column of a row whose archive
					// type counts as excludable does not open the file manager; every other cell
					// does.
					if (TextFormatter.IsAnyOf(colInfoForEnabledColumn.colName, new string[] { Messages.ServiceStateColumnName(), Messages.ArchiveColumnName() }))
						isExcludableArchive = ControlHelper.IsExcludableArchive(excludable.GetText(Messages.ArchiveTypeColumnName()));
				}
				if (!isExcludableArchive)
					AppContext.BeepOnWarning(true);
			}
			base.OnCellDoubleClick(e);
		}
		void SortGridView(int colIndex, bool isAscending)
		{
			// Owner draw state is read before sorting so it can be reapplied once the rows are
			// rebuilt.
			var isOwnerDrawEnabled = IsOwnerDrawEnabled();
			SuspendDrawing();

			// get index of current cursor position before sorting - for restoring it after
			PathRules currentItem = null;
			int currentCell = -1;
			if (CurrentRow != null && CurrentRow.Index >= 0 && CurrentRow.Index < fileExcludeCandidateList.Count)
			{
				currentItem = fileExcludeCandidateList[CurrentRow.Index];
				currentCell = CurrentCell.ColumnIndex;
			}

			// Stores the sort direction in sortParams, which SortFileExcludes reads, so it has to
			// run before sorting.
			SetColumnSortParams(colIndex, isAscending);

			// 'colList' doesn't contain the added file type column, so we first have to check for it
			if (colIndex == serviceStateColumnDisplayIndex)
				SortFileExcludes(x => x.GetText(Messages.FileNameColumnName()));
			else
			{
				PathRules.ColumnDefinition col = GetColInfoFromGridViewIndex(colIndex); // if column is one of the 'extra columns', grab its info
				if (col.IsStringColumnType())
					SortFileExcludes(x => x.GetText(col.colName));
				else // numeric, also bool column
					SortFileExcludes(x => x.GetNumber(col.colName));
			}

			// Rows are cleared and added again so that every row index refers to the reordered
			// list; ClearRows also empties the dictionary, which is rebuilt next.
			ClearRows();
			AddRows(fileExcludeCandidateList.Count);

			// rebuild fileExcludeIndexDictionary after sorting
			UpdateRowDictionnary();

			// restore cursor position 
			if (currentItem != null)
			{
				int dictIndex = fileExcludeCandidateDict[currentItem];
				SelectCell(dictIndex, currentCell);
			}
			else
				SelectCell(0, 0);

			ResumeDrawing(true);

			if (isOwnerDrawEnabled)
			{
				// Forces a collection before owner draw is reapplied after the rows were
				// recreated.
				GC.Collect();
				ReapplyOwnerDraw();
			}
		}
		void UpdateRowDictionnary()
		{
			fileExcludeCandidateDict.Clear(); // is a dictionnary to make it quick to find a fileExcludeCandidate from inside SortGridView(), otherwise we have to loop through the list
			// Goes over RowCount, so the list must hold at least as many records as the grid has
			// rows; a record that is already in the dictionary throws.
			for (int i = 0; i < RowCount; i++)
				fileExcludeCandidateDict.Add(fileExcludeCandidateList[i], i);
		}
		protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
		{
			base.OnColumnHeaderMouseClick(e);
			// Every click reverses the column's current direction.
			if (e.ColumnIndex != -1) // can happen if we click in the 'square zone' above the vertical scrollbar
				SortGridView(e.ColumnIndex, !IsColumnAscending(e.ColumnIndex));
		}
		void SortFileExcludes<T0>(Func<PathRules, T0> func)
		{
			// OrderBy is a stable sort, so records with equal keys keep their relative order.
			fileExcludeCandidateList = sortParams.isAscending ? fileExcludeCandidateList.OrderBy(func).ToList() : fileExcludeCandidateList.OrderByDescending(func).ToList();
		}
		internal void RefreshRows()
		{
			SetOwnerDraw(false);
		}
		internal void LoadColumns(List<PathRules.ColumnDefinition> colList, bool clearRows = true)
		{
			// A null list becomes empty, so the grid then only shows the generic columns.
			this.colList = colList == null ? new List<PathRules.ColumnDefinition>() : colList;
			if (clearRows)
			{
				fileExcludeCandidateList = new List<PathRules>();
				ClearRows();
			}
			DefineColumns();
			// Rebuilds the rows and sorts them ascending on the first column after every column
			// change.
			SortGridView(0, true);
		}
		internal void AddRow(PathRules fileExcludeCandidate, bool selectLastItem)
		{
			// A record that is already listed is ignored, so it is never shown twice.
			if (!fileExcludeCandidateDict.ContainsKey(fileExcludeCandidate))
			{
				fileExcludeCandidateList.Add(fileExcludeCandidate);
				int index = Rows.Add();
				fileExcludeCandidateDict.Add(fileExcludeCandidate, index);
				if (selectLastItem)
					IsItemSelected(index);
				InvalidateRow(index);
			}
		}
		bool ColContainsData => Columns.Count > 0;
		void DefineColumns()
		{
			Columns.Clear();
			serviceStateColumnDisplayIndex = -1;
			AddGenericColumns();
			// add a column for each column definition
			foreach (PathRules.ColumnDefinition col in colList)
			{
				string toolTipStr = col.GetHeaderText();
				if (col.isSharedByMultipleLines)
					toolTipStr += Messages.SharedColumnNote();
				int index;
				if (col.colType == PathRules.ColumnKind.ColBool)
				{
					// Bool columns are sized to their content and get no owner draw or extra
					// notes.
					index = AddColumn(col.colName, false);
					Columns[index].ToolTipText = toolTipStr;
					AutoResizeColumn(index);
				}
				else
				{
					index = AddColumn(col.colName, 200, toolTipStr);
					DataGridViewColumn column = Columns[index];
					if (col.IsStringColumnType())
					{
						SetOwnerDrawCol(index);
						column.ToolTipText = TextFormatter.AppendLine(column.ToolTipText, OwnerDrawToolTip);
					}
					if (col.IsNumericColumnType())
						column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
					if (TextFormatter.IsAnyOf(col.colName, new string[] { Messages.ServiceStateColumnName(), Messages.ArchiveColumnName() }))
						column.ToolTipText = TextFormatter.AppendLine(column.ToolTipText, Messages.ArchiveColumnNote());
					if (col.colType == PathRules.ColumnKind.ColNumericSpecialColor)
						column.ToolTipText = TextFormatter.AppendLine(column.ToolTipText, Messages.SpecialColorNote());
					// The service state and archive columns keep the width of 200.
					if (TextFormatter.IndexOfAny(col.colName, true, new string[] { Messages.ServiceStateColumnName(), Messages.ArchiveColumnName() }) < 0)
						AutoResizeColumn(index);  // fit the column width content, otherwise it is too wide or too thin
				}
				// Applies to every extra column, so auto sizing never makes one narrower than 60.
				Columns[index].MinimumWidth = 60;
				if (col.isSharedByMultipleLines) // highlight so that we notify the user that values might not be certain
					Columns[index].DefaultCellStyle.BackColor = Color.AntiqueWhite;
				if (col.colName == Messages.ServiceStateColumnName()) // adds the file type column after this one and remembers its index
					GridColumns.AddSelectorColumn(this, ref this.serviceStateColumnDisplayIndex);
			}
		}
		void FindAndSelectFileExclude(PathRules fileExcludeCandidate)
		{
			if (fileExcludeCandidate != null)
			{
				// Throws KeyNotFoundException when the record is not in the grid.
				int dictIndex = fileExcludeCandidateDict[fileExcludeCandidate];
				SelectCell(dictIndex, 0);
			}
			else if (Rows.Count > 0) // don't select the whole row, just one cell
				SelectCell(0, 0);
		}
		internal void SelectCell(int index, int col = 0)
		{
			if (IsCellValid(index, col))
			{
				DataGridViewRow row = Rows[index];
				row.Selected = true;
				// A negative column index falls back to the first column so that setting the
				// current cell can scroll.
				if (col < 0)
					col = 0; // otherwise we don't scroll horizontally
				CurrentCell = row.Cells[col];
				ScrollToCurrentCell(true);
			}
		}
		// emptying the grid
		internal void ClearRows()
		{
			CurrentCell = null; // update bug when we don't do that, eg: pressing update relaunches whole calculation
			Rows.Clear();
			fileExcludeCandidateDict.Clear();
			// Also clears the status text, so an empty grid never shows an old status.
			SetStatusText(string.Empty);
		}
	}
}
