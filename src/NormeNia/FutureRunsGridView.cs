/*
 * Shows upcoming backup runs in a grid, one row per BackupRecord, with columns for timestamp, set
 * name, a check column, interval and mode. SetupColumns must run first: it creates the columns and
 * stores their indices in the fields that PopulateRow, ResizeHeaders and OnSortCompare all read.
 * ReloadRows asks AppContext for entries and adds a row for each one. Each row's Tag holds its
 * record, and the cells are filled from that Tag. ResizeHeaders gives the fixed columns widths
 * taken from measured text and gives whatever is left to the set-name column. A double-click opens
 * the matching backup set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using a;
using App.Archiving;
using Scheduling;
using AppContext = App.Archiving.AppContext;

namespace NormeNia
{
    public class FutureRunsGridView : BetterGridView
    {
        /// <summary>
        /// Column indices returned when the columns are added; they stay 0 until SetupColumns has
        /// run.
        /// </summary>
        private int timestampId;
        private int fileId;
        private int waitingId;
        private int intervalId;
        private int executionsId;


        public FutureRunsGridView()
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            ((ISupportInitialize)(this)).BeginInit();
            SuspendLayout();

            (this as ISupportInitialize).EndInit();
            ResumeLayout(false);
        }

        internal void SetupColumns()
        {
            AllowUserToResizeColumns = true;
            HorizontalScrollBar.Visible = false;
            Rows.Clear();
            Columns.Clear();

            // The order of the Add calls fixes the column order: timestamp, set name, check,
            // interval, mode.
            timestampId = AddTextColumn(Messages.knz(), 110);
            SetColumnToolTip(timestampId, Messages.koa());
            SetColumnFill(timestampId, false);

            fileId = AddTextColumn(Messages.kob(), 100);
            SetColumnToolTip(fileId, Messages.koc());
            // AddCheckColumn takes the field by ref and writes the new column's index into
            // waitingId itself.
            GridColumns.AddCheckColumn(this, ref waitingId);
            SetColumnFill(waitingId, false);

            intervalId = AddRightAlignedColumn(Messages.ick(), 60);
            SetColumnToolTip(intervalId, Messages.kod());
            SetColumnFill(intervalId, false);

            executionsId = AddTextColumn(Messages.koe(), 80);
            SetColumnToolTip(executionsId, Messages.kof());
            SetColumnFill(executionsId, false);
            
            ResizeHeaders();
        }

        internal void ReloadRows(bool selectFirst = false)
        {
            Rows.Clear();
            // Entries come from AppContext with a 64-day span and a limit argument of 200; any
            // rows already in the grid are cleared first.
            var support = AppContext.GetBackupEntriesInRange(TimeSpan.FromDays(64), 200);
            foreach (var future in support) {
                AddRow(future);
            }
            // A row is selected only when at least one entry was added and the caller asked for
            // it.
            if (support.Count > 0 & selectFirst) SelectRow(0);
        }

        private void AddRow(BackupRecord future, bool selectRow = false)
        {
            var inWhere = Rows.Add();
            // The Tag is the only link from a row to its record; PopulateRow, SelectRow and the
            // double-click handler all read it back from there.
            Rows[inWhere].Tag = future;
            PopulateRow(inWhere);
            if (selectRow) SelectRow(0);
        }

        private void PopulateRow(int row)
        {
            if (row > -1) {
                var future = Rows[row].Tag as BackupRecord;
                if (future != null) {
                    // The cell shows the file-stamp form of the date, and the tooltip shows the
                    // same date formatted with the format string from Messages.jlr().
                    Set(row, timestampId, DateTimeExtensions.ToFileStamp(future.Date));
                    Rows[row].Cells[timestampId].ToolTipText = future.Date.ToString(Messages.jlr());
                    Set(row, fileId, future.SetName);
                    // The check is shown when the flag is false, so the column reads as the
                    // inverse of AskToRun.
                    Set(row, waitingId, !future.AskToRun);
                    Set(row, intervalId, future.Interval);
                    Set(row, executionsId, future.Mode);
                }
            }
        }

        private void SelectRow(int row)
        {
            if (row > -1) {
                var r = Rows[row];
                if (r.Tag is BackupRecord) {
                    r.Selected = true;
                    // Moving CurrentCell to the first cell and raising OnSelectionChanged lets
                    // selection listeners react to a selection made in code.
                    CurrentCell = r.Cells[0];
                    OnSelectionChanged(new EventArgs());
                }
            }
        }

        /// <summary>
        /// The timestamp, check, interval and mode columns get the pixel width of sample strings
        /// from Messages, which replaces the widths given in SetupColumns. The set-name column
        /// takes the rest. For example, with a client width of 600, measured widths of
        /// 110+40+50+70=270, a visible scroll bar of 17 and 5 columns, it gets 600-270-17-5+3 =
        /// 311.
        /// </summary>
        private void ResizeHeaders()
        {
            if (Columns.Count > 0) {
                var clientWidth = ClientRectangle.Width;
                // When the client area has no width yet, nothing is resized.
                if (clientWidth > 0) {
                    int totalWidth = 0;
                    int timestampWidth = 0;
                    int waitingWidth = 0;
                    int intervalWidth = 0;
                    int executionsWidth = 0;

                    using (var graphics = this.CreateGraphics()) {
                        SizeF fileSize;
                        fileSize = graphics.MeasureString(Messages.kog(), this.Font);
                        timestampWidth = (int)fileSize.Width;
                        fileSize = graphics.MeasureString(Messages.koh(), this.Font);
                        waitingWidth = (int)fileSize.Width;
                        fileSize = graphics.MeasureString(Messages.koi(), this.Font);
                        intervalWidth = (int)fileSize.Width;
                        fileSize = graphics.MeasureString(Messages.koj(), this.Font);
                        executionsWidth = (int)fileSize.Width;
                    }
                    // Each assignment expression gives back the width it set, so totalWidth adds
                    // up the four fixed widths.
                    totalWidth += Columns[timestampId].Width = timestampWidth;
                    totalWidth += Columns[waitingId].Width = waitingWidth;
                    totalWidth += Columns[intervalId].Width = intervalWidth;
                    totalWidth += Columns[executionsId].Width = executionsWidth;

                    var vbar = Controls.OfType<VScrollBar>().First();
                            bool vbarVisible = (vbar != null && vbar.Visible);

                    var sizeMinusPath = clientWidth - totalWidth - (vbarVisible ? SystemInformation.VerticalScrollBarWidth : 0) - Columns.Count + 3;
                    Columns[fileId].Width = sizeMinusPath;                   
                }
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // The widths are recomputed after the base handler has applied the new size.
            ResizeHeaders();
        }

        /// <summary>
        /// Opens the matching backup set; when the row has no run or the set is gone,
        /// BeepOnWarning(true) is called instead.
        /// </summary>
        protected override void OnCellDoubleClick(DataGridViewCellEventArgs e)
        {
            // handled stays false for header clicks (row index below 0) and for rows whose Tag is
            // not a BackupRecord.
            bool handled = false;
            if (e.RowIndex >= 0) {
                var future = Rows[e.RowIndex].Tag as BackupRecord;
                if (future != null) {
                    // The set is looked up by the record's SetName and opened through
                    // MainForm.Instance.cmd_EditSet.
                    var support = AppContext.backupManager.FindBackupSetByName(future.SetName);
                    if (support != null) {
                        MainForm.Instance.cmd_EditSet(support);
                        handled = true;
                    } else {
                        AppContext.BeepOnWarning(true);
                    }
                }
            }
            if (!handled) {
                AppContext.BeepOnWarning(true);
            }
        }

        protected override void OnSortCompare(DataGridViewSortCompareEventArgs e)
        {
            // Both cells are compared as text with String.Compare, whatever the column holds.
            e.SortResult = System.String.Compare(e.CellValue1.ToString(), e.CellValue2.ToString());
            // Ties in any column except the timestamp are broken by the timestamp text. Row 2 is
            // compared against row 1, and the result is negated under an ascending sort.
            if ((e.SortResult == 0) && (e.Column.Index != timestampId)) {
                e.SortResult = System.String.Compare(this[timestampId, e.RowIndex2].Value.ToString(), this[timestampId, e.RowIndex1].Value.ToString());
                if (this.SortOrder == SortOrder.Ascending) {
                    e.SortResult = -e.SortResult;
                }
            }
            // Handled tells the grid to use SortResult in place of its default comparison.
            e.Handled = true;
        }
    }
}
