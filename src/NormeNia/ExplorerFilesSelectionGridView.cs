using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using App.Archiving;
using AppContext = App.Archiving.AppContext;

namespace NormeNia
{
    /// <summary>
    /// Base of the explorer's file grids: checking, the current file, counts and the text export
    /// that the tree, flat and search grids each answer from their own row lists.
    /// </summary>
    public abstract class ExplorerFilesSelectionGridView : BetterGridView
    {
        private const char ExportSeparator = '\t';

        internal abstract int GetRowCount();

        internal abstract int GetCheckedCount();

        /// <summary>
        /// True when the grid holds something to act on: checked rows while the check column is
        /// shown, otherwise selected rows.
        /// </summary>
        internal abstract bool HasSelection();

        internal abstract bool IsCheckColumnVisible();

        internal abstract void SetAllChecked(bool isChecked);

        /// <summary>
        /// The checked files in the order the rows are shown.
        /// </summary>
        internal abstract List<FileEntry> GetCheckedFiles();

        internal abstract FileEntry GetCurrentFile();

        /// <summary>
        /// Makes the row of the file current; a file that is not listed changes nothing.
        /// </summary>
        internal abstract void SelectFile(FileEntry file);

        /// <summary>
        /// Writes a header line and then one line per row in display order. Column widths, when
        /// given, are in characters and indexed by column.
        /// </summary>
        internal abstract void ExportRowsTo(StreamWriter writer, int[] columnWidths = null);

        /// <summary>
        /// Writes the rows to a new text file in the export folder and answers the file's path.
        /// </summary>
        internal string ExportRows()
        {
            string path = Path.Combine(AppContext.ExportFolder(), DateTime.Now.ToString(Messages.FileTimestampFormat()) + ".txt");
            using (StreamWriter writer = new StreamWriter(path))
            {
                ExportRowsTo(writer);
            }
            return path;
        }

        /// <summary>
        /// The explorer grids size their columns themselves whenever they are resized, so no
        /// column fills the free width on its own: a fill column goes back to the width it was
        /// made with, which is kept as its fill weight.
        /// </summary>
        protected override void OnColumnAdded(DataGridViewColumnEventArgs e)
        {
            if (e.Column.AutoSizeMode == DataGridViewAutoSizeColumnMode.Fill)
            {
                e.Column.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                this.SetColumnWidth(e.Column.Index, (int)e.Column.FillWeight);
            }

            base.OnColumnAdded(e);
        }

        /// <summary>
        /// The number of rows that hold a selected cell.
        /// </summary>
        internal int SelectedRowCount()
        {
            return this.SelectedCells.Cast<DataGridViewCell>().Select(cell => cell.RowIndex).Distinct().Count();
        }

        /// <summary>
        /// A column is exported unless it shows images, or it is the check column while hidden.
        /// </summary>
        private bool IsExportedColumn(DataGridViewColumn column)
        {
            if (column is DataGridViewImageColumn)
            {
                return false;
            }

            return column.Visible || !(column is DataGridViewCheckBoxColumn);
        }

        internal void ExportColumnHeaders(StreamWriter writer, int[] columnWidths)
        {
            List<DataGridViewColumn> columns = this.Columns.Cast<DataGridViewColumn>().Where(this.IsExportedColumn).OrderBy(column => column.DisplayIndex).ToList();
            StringBuilder line = new StringBuilder(1024);
            for (int i = 0; i < columns.Count; i++)
            {
                this.AppendColumnValue(line, columns[i].Index, columns[i].HeaderText, columnWidths, i < columns.Count - 1);
            }

            writer.WriteLine(line.ToString());
        }

        /// <summary>
        /// Appends one value, padded to the column's width when widths are given, and the
        /// separator unless it is the line's last value.
        /// </summary>
        internal void AppendColumnValue(StringBuilder line, int column, string value, int[] columnWidths, bool addSeparator = true)
        {
            string text = value ?? string.Empty;
            if (columnWidths != null && column >= 0 && column < columnWidths.Length)
            {
                text = text.PadRight(columnWidths[column]);
            }

            line.Append(text);
            if (addSeparator)
            {
                line.Append(ExportSeparator);
            }
        }
    }
}
