/*
 * Lists backup items that failed, one row per BackupItemRecord, showing the file name, full path
 * and reason on the error background color from settings. SetupColumns creates the columns and
 * subscribes to AppEvents so that any change repaints the grid. DetachRefresh removes that
 * subscription. LoadRows replaces all rows from a list, and each row keeps its record in the Tag
 * that PopulateRow reads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using a;
using App.Archiving;
using AppContext = App.Archiving.AppContext;

namespace NormeNia
{
    public class JournalErrorsGridView : BetterGridView
    {
        /// <summary>
        /// Column indices set by SetupColumns and used by PopulateRow and ResizeMessageColumn.
        /// </summary>
        private int errorFileColumn;
        private int errorPathColumn;
        private int errorMessageColumn;


        public JournalErrorsGridView()
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            ((ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();

            (this as ISupportInitialize).EndInit();
            this.ResumeLayout(false);
        }

        internal void SetupColumns()
        {
            AllowUserToResizeColumns = true;
            HorizontalScrollBar.Visible = false;
            Rows.Clear();
            Columns.Clear();

            errorFileColumn = AddTextColumn(Messages.hkw(), 200);
            SetColumnToolTip(errorFileColumn, Messages.kpc());
            SetColumnFill(errorFileColumn, false);

            errorPathColumn = AddTextColumn(Messages.kpd(), 400);
            SetColumnToolTip(errorPathColumn, Messages.kpe());
            SetColumnFill(errorPathColumn, false);

            // The message column is not taken out of fill like the other two; ResizeMessageColumn
            // sizes it to its cells instead.
            errorMessageColumn = AddTextColumn(Messages.kpf(), 100);
            SetColumnToolTip(errorMessageColumn, Messages.kpg());

            // The handler stays attached until DetachRefresh is called.
            AppEvents.AddChangedHandler(OnAppEventsChanged);
            ResizeMessageColumn();
        }

        internal void DetachRefresh()
        {
            AppEvents.RemoveChangedHandler(OnAppEventsChanged);
        }

        private void OnAppEventsChanged(object sender, EventArgs e)
        {
            // Only a repaint happens here; cell values already set are not re-read from the
            // records.
            Invalidate();
        }

        internal void LoadRows(List<BackupItemRecord> records, bool selectFirst = true)
        {
            Rows.Clear();
            // A null list leaves the grid empty and selects nothing.
            if (records != null)
            {
                foreach (var record in records)
                {
                    // Rows are added without selecting them; at most row 0 is selected once, after
                    // the loop.
                    AddRow(record, false);
                }
                ResizeMessageColumn();
                if (selectFirst && Rows.Count > 0)
                {
                    SelectRow(0);
                }
            }
        }

        internal void AddRow(BackupItemRecord record, bool selectRow)
        {
            var index = Rows.Add();
            Rows[index].Tag = record;
            this.PopulateRow(index);
            if (selectRow)
            {
                SelectRow(index);
            }
        }

        private void SelectRow(int index)
        {
            if (index > -1)
            {
                DataGridViewRow row = Rows[index];
                if (row.Tag is BackupItemRecord)
                {
                    row.Selected = true;
                    CurrentCell = row.Cells[0];
                    OnSelectionChanged(new EventArgs());
                }
            }
        }

        private void PopulateRow(int index)
        {
            if (index > -1)
            {
                var record = Rows[index].Tag as BackupItemRecord;
                if (record != null)
                {
                    var fileName = string.Empty;
                    // Only File items get a file name, for example "a.txt" from a path ending in
                    // "\a.txt"; other item types leave the cell empty.
                    if (record.ItemType == BackupItemType.File)
                        fileName = Path.GetFileName(record.ItemPath);
                    Set(index, errorFileColumn, fileName);
                    Set(index, errorPathColumn, record.ItemPath);
                    Set(index, errorMessageColumn, record.Reason);
                    // Every populated row gets the error background color.
                    SetRowBackColor(index, AppContext.settings.ErrorStyle.BackColor);
                }
            }
        }

        private void ResizeMessageColumn()
        {
            // With AllCells, the column's width follows the widest of all its cells, header
            // included, so it is reapplied after loading and on resize.
            SetColumnAutoSizeMode(errorMessageColumn, DataGridViewAutoSizeColumnMode.AllCells);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            this.ResizeMessageColumn();
        }
    }
}
