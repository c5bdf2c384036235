using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace NormeNia
{
    /// <summary>
    /// Base of the program's grids: column helpers, sort state with header glyphs, suspended
    /// drawing, a status text over an empty grid, and type-to-find: typed text selects the first
    /// matching row of the current column and is highlighted in the owner-drawn columns.
    /// </summary>
    public class BetterGridView : DataGridView
    {
        /// <summary>
        /// Carries the text typed into the grid to find a row; empty once the find has ended.
        /// </summary>
        public class FilterEventArgs : EventArgs
        {
            private readonly string filterText;

            internal FilterEventArgs(string filterText)
            {
                this.filterText = filterText;
            }

            internal string GetFilterText()
            {
                return this.filterText;
            }
        }

        /// <summary>
        /// The sorted column (-1 for none) and its direction.
        /// </summary>
        internal class ColumnSortParams
        {
            internal int column = -1;

            internal bool isAscending = true;
        }

        internal ColumnSortParams sortParams = new ColumnSortParams();

        internal event EventHandler<FilterEventArgs> FilterChanged;

        private const int FilterTimeout = 3000;

        private readonly Timer filterTimer = new Timer();

        private string filterText = string.Empty;

        private int drawingSuspended;

        private bool ownerDraw;

        private readonly HashSet<DataGridViewColumn> ownerDrawColumns = new HashSet<DataGridViewColumn>();

        private string statusText = string.Empty;

        private int hoverRow = -1;

        public BetterGridView()
        {
            this.AllowUserToAddRows = false;
            this.AllowUserToDeleteRows = false;
            this.AllowUserToResizeRows = false;
            this.AutoGenerateColumns = false;
            this.RowHeadersVisible = false;
            this.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.BackgroundColor = SystemColors.Window;
            this.DoubleBuffered = true;

            this.filterTimer.Interval = FilterTimeout;
            this.filterTimer.Tick += this.OnFilterTimerTick;
        }

        /// <summary>
        /// Text colour that stays readable on the grid's background.
        /// </summary>
        internal Color Grid_ColorBarelyVisibleText
        {
            get { return this.BackgroundColor.GetBrightness() < 0.5f ? Color.White : SystemColors.WindowText; }
        }

        /// <summary>
        /// Note added to the tool tip of owner-drawn columns.
        /// </summary>
        internal string OwnerDrawToolTip
        {
            get { return Messages.hlb(); }
        }

        #region Columns

        /// <summary>
        /// Appends a read-only text column; it fills the free width in proportion to the given
        /// width until SetColumnFill(column, false) fixes it.
        /// </summary>
        private int AddTextColumn(string header, int width, string toolTipText, DataGridViewContentAlignment alignment)
        {
            DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
            column.DefaultCellStyle.Alignment = alignment;
            column.ReadOnly = true;
            return this.AddNewColumn(column, header, width, toolTipText);
        }

        private int AddNewColumn(DataGridViewColumn column, string header, int width, string toolTipText)
        {
            column.HeaderText = header;
            column.ToolTipText = toolTipText ?? string.Empty;
            column.SortMode = DataGridViewColumnSortMode.Programmatic;
            column.MinimumWidth = Math.Min(5, Math.Max(width, 2));
            if (width > 0)
            {
                column.Width = width;
                column.FillWeight = width;
                column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            }
            else
            {
                column.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            }

            return this.Columns.Add(column);
        }

        internal int AddColumn(string header, int width, string toolTipText)
        {
            return this.AddTextColumn(header, width, toolTipText, DataGridViewContentAlignment.MiddleLeft);
        }

        internal int AddColumn(string header, int width, DataGridViewContentAlignment alignment)
        {
            return this.AddTextColumn(header, width, string.Empty, alignment);
        }

        internal int AddColumn(string header, int width, string toolTipText, DataGridViewContentAlignment alignment)
        {
            return this.AddTextColumn(header, width, toolTipText, alignment);
        }

        /// <summary>
        /// Appends a check box column, which the user can tick only when editable.
        /// </summary>
        internal int AddColumn(string header, int width, string toolTipText, bool editable)
        {
            DataGridViewCheckBoxColumn column = new DataGridViewCheckBoxColumn();
            column.ReadOnly = !editable;
            return this.AddNewColumn(column, header, width, toolTipText);
        }

        /// <summary>
        /// Appends a check box column sized to its content.
        /// </summary>
        internal int AddColumn(string header, bool editable)
        {
            return this.AddColumn(header, 0, string.Empty, editable);
        }

        /// <summary>
        /// Prepares the grid for a new set of columns: columns come only from the Add methods and
        /// no sort is shown.
        /// </summary>
        internal void AddGenericColumns()
        {
            this.AutoGenerateColumns = false;
            this.ownerDrawColumns.Clear();
            this.SetColumnSortParams(-1, true);
        }

        internal int AddTextColumn(string header, int width)
        {
            return this.AddTextColumn(header, width, string.Empty, DataGridViewContentAlignment.MiddleLeft);
        }

        /// <summary>
        /// Appends an image column.
        /// </summary>
        internal int AddImageCellColumn(string header, int width, DataGridViewImageCellLayout layout)
        {
            DataGridViewImageColumn column = new DataGridViewImageColumn();
            column.ImageLayout = layout;
            column.ReadOnly = true;
            int index = this.AddNewColumn(column, header, width, string.Empty);
            column.DefaultCellStyle.NullValue = null;
            return index;
        }

        /// <summary>
        /// Appends a right-aligned text column (its one caller shows a repeat interval in it).
        /// </summary>
        internal int AddRightAlignedColumn(string header, int width)
        {
            return this.AddTextColumn(header, width, string.Empty, DataGridViewContentAlignment.MiddleRight);
        }

        /// <summary>
        /// With fill false the column keeps its own width instead of sharing the free width.
        /// </summary>
        internal void SetColumnFill(int column, bool fill)
        {
            DataGridViewColumn gridColumn = this.Columns[column];
            // A filled column has been given a share of the free width; its own width is kept
            // as its fill weight.
            if (!fill && gridColumn.AutoSizeMode == DataGridViewAutoSizeColumnMode.Fill)
            {
                gridColumn.Width = (int)gridColumn.FillWeight;
            }
            gridColumn.AutoSizeMode = fill ? DataGridViewAutoSizeColumnMode.Fill : DataGridViewAutoSizeColumnMode.None;
        }

        internal void SetColumnAutoSizeMode(int column, DataGridViewAutoSizeColumnMode mode)
        {
            // The grids resize their columns on every size change, also before the columns are built.
            if (column < this.Columns.Count)
            {
                this.Columns[column].AutoSizeMode = mode;
            }
        }

        /// <summary>
        /// Sets a column's width, never below its minimum width (Mono throws for a smaller one);
        /// returns the width set, so a running total can add it.
        /// </summary>
        internal int SetColumnWidth(int column, int width)
        {
            return this.Columns[column].Width = Math.Max(width, this.Columns[column].MinimumWidth);
        }

        internal void SetColumnToolTip(int column, string toolTipText)
        {
            this.Columns[column].ToolTipText = toolTipText;
        }

        internal void setColumnHeader(int column, string header)
        {
            this.Columns[column].HeaderText = header;
        }

        #endregion

        #region Rows and cells

        internal void AddRows(int count)
        {
            if (count > 0)
            {
                this.Rows.Add(count);
            }
        }

        internal void Set(int row, int column, object value)
        {
            this.Rows[row].Cells[column].Value = value;
        }

        /// <summary>
        /// A cell the user may edit; the others in its row keep their column's setting.
        /// </summary>
        internal void SetCellEditable(int row, int column, bool editable)
        {
            this.Rows[row].Cells[column].ReadOnly = !editable;
        }

        /// <summary>
        /// True when the cell holds a tick.
        /// </summary>
        internal bool Get(DataGridViewRow row, int column)
        {
            object value = row.Cells[column].Value;
            return (value is bool && (bool)value) || (value is CheckState && (CheckState)value == CheckState.Checked);
        }

        internal void SetRowBackColor(int row, Color backColor)
        {
            this.Rows[row].DefaultCellStyle.BackColor = backColor;
        }

        /// <summary>
        /// Makes the row selected and current.
        /// </summary>
        internal void IsItemSelected(int row)
        {
            if (row < 0 || row >= this.Rows.Count)
            {
                return;
            }

            this.ClearSelection();
            this.Rows[row].Selected = true;
            int column = this.CurrentCell != null ? this.CurrentCell.ColumnIndex : this.FirstVisibleColumn();
            if (column >= 0)
            {
                this.CurrentCell = this.Rows[row].Cells[column];
            }
            this.ScrollToCurrentCell(false);
        }

        private int FirstVisibleColumn()
        {
            DataGridViewColumn column = this.Columns.GetFirstColumn(DataGridViewElementStates.Visible);
            return column != null ? column.Index : -1;
        }

        /// <summary>
        /// Scrolls the current row into view and, when asked, gives the grid the focus.
        /// </summary>
        internal void ScrollToCurrentCell(bool focus)
        {
            if (this.CurrentCell != null)
            {
                this.ScrollToRowByIndex(this.CurrentCell.RowIndex);
            }

            if (focus && this.CanFocus)
            {
                this.Focus();
            }
        }

        /// <summary>
        /// Makes current and selects the row whose Tag is the item, or else the first row whose
        /// Tag sameItem takes for it; the cell made current is the one of the column given.
        /// </summary>
        protected void SelectTaggedRow(object item, Func<object, bool> sameItem, int column)
        {
            if (item == null)
            {
                return;
            }

            DataGridViewRow row = this.Rows.Cast<DataGridViewRow>().FirstOrDefault(candidate => candidate.Tag == item)
                ?? this.Rows.Cast<DataGridViewRow>().FirstOrDefault(candidate => sameItem(candidate.Tag));
            if (row != null)
            {
                this.CurrentCell = row.Cells[column];
                row.Selected = true;
            }
        }

        internal void ScrollToRowByIndex(int row)
        {
            if (row < 0 || row >= this.Rows.Count || !this.Rows[row].Visible)
            {
                return;
            }

            int first = this.FirstDisplayedScrollingRowIndex;
            int shown = Math.Max(1, this.DisplayedRowCount(false));
            if (first < 0 || row < first)
            {
                this.FirstDisplayedScrollingRowIndex = row;
            }
            else if (row >= first + shown)
            {
                this.FirstDisplayedScrollingRowIndex = Math.Max(0, row - shown + 1);
            }
        }

        #endregion

        #region Sorting

        /// <summary>
        /// Shows a column as sorted (-1 for none) with its header glyph and returns the direction,
        /// true for ascending.
        /// </summary>
        internal bool SetColumnSortParams(int column, bool ascending)
        {
            this.sortParams.column = column;
            this.sortParams.isAscending = ascending;

            foreach (DataGridViewColumn gridColumn in this.Columns)
            {
                if (gridColumn.SortMode == DataGridViewColumnSortMode.NotSortable)
                {
                    continue;
                }

                if (gridColumn.Index == column)
                {
                    gridColumn.HeaderCell.SortGlyphDirection = ascending ? SortOrder.Ascending : SortOrder.Descending;
                }
                else
                {
                    gridColumn.HeaderCell.SortGlyphDirection = SortOrder.None;
                }
            }

            return ascending;
        }

        /// <summary>
        /// True only for the sorted column when it is sorted ascending.
        /// </summary>
        internal bool IsColumnAscending(int column)
        {
            return this.sortParams.column == column && this.sortParams.isAscending;
        }

        /// <summary>
        /// A click on the sorted column turns its direction; another column starts ascending.
        /// </summary>
        internal void ReverseColumnSortParams(int column)
        {
            this.SetColumnSortParams(column, !this.IsColumnAscending(column));
        }

        /// <summary>
        /// With sorting off, headers no longer show or take a sort order.
        /// </summary>
        internal void EnableColumnSorting(bool enable)
        {
            foreach (DataGridViewColumn column in this.Columns)
            {
                column.SortMode = enable ? DataGridViewColumnSortMode.Programmatic : DataGridViewColumnSortMode.NotSortable;
            }

            if (enable && this.sortParams.column >= 0 && this.sortParams.column < this.Columns.Count)
            {
                this.SetColumnSortParams(this.sortParams.column, this.sortParams.isAscending);
            }
        }

        /// <summary>
        /// Sorts the rows again by the sorted column, e.g. after rows were added; with
        /// keepCurrentVisible the current row is scrolled back into view.
        /// </summary>
        internal void SortGrid(bool keepCurrentVisible)
        {
            if (this.VirtualMode || this.sortParams.column < 0 || this.sortParams.column >= this.Columns.Count)
            {
                return;
            }

            this.Sort(this.Columns[this.sortParams.column], this.sortParams.isAscending ? System.ComponentModel.ListSortDirection.Ascending : System.ComponentModel.ListSortDirection.Descending);
            if (keepCurrentVisible)
            {
                this.ScrollToCurrentCell(false);
            }
        }

        /// <summary>
        /// A grid that holds its own rows sorts itself on a header click; virtual grids sort their
        /// lists in their own handlers.
        /// </summary>
        protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnColumnHeaderMouseClick(e);

            if (!this.VirtualMode && e.ColumnIndex >= 0 && e.Button == MouseButtons.Left
                && this.Columns[e.ColumnIndex].SortMode == DataGridViewColumnSortMode.Programmatic)
            {
                this.ReverseColumnSortParams(e.ColumnIndex);
                this.SortGrid(true);
            }
        }

        #endregion

        #region Drawing

        /// <summary>
        /// Stops layout and painting until ResumeDrawing; calls may nest.
        /// </summary>
        internal void SuspendDrawing()
        {
            if (this.drawingSuspended++ == 0)
            {
                this.SuspendLayout();
            }
        }

        /// <summary>
        /// Ends one SuspendDrawing; the last one repaints, at once when refresh is true.
        /// </summary>
        internal void ResumeDrawing(bool refresh)
        {
            if (this.drawingSuspended == 0 || --this.drawingSuspended > 0)
            {
                return;
            }

            this.ResumeLayout(true);
            if (refresh)
            {
                this.Refresh();
            }
            else
            {
                this.Invalidate();
            }
        }

        /// <summary>
        /// True while the grid is being refilled with drawing suspended.
        /// </summary>
        internal bool IsBusy()
        {
            return this.drawingSuspended > 0;
        }

        /// <summary>
        /// Lays the grid out again after its size changed; with keepCurrentVisible the current
        /// row stays in view.
        /// </summary>
        internal void RefreshLayout(bool keepCurrentVisible)
        {
            this.PerformLayout();
            if (keepCurrentVisible)
            {
                this.ScrollToCurrentCell(false);
            }
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (this.drawingSuspended > 0)
            {
                return;
            }

            base.OnPaint(e);

            if (this.Rows.Count == 0 && !string.IsNullOrEmpty(this.statusText))
            {
                int top = this.ColumnHeadersVisible ? this.ColumnHeadersHeight : 0;
                Rectangle area = new Rectangle(0, top, this.ClientSize.Width, this.ClientSize.Height - top);
                TextRenderer.DrawText(e.Graphics, this.statusText, this.Font, area, SystemColors.GrayText,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
            }
        }

        /// <summary>
        /// Text shown in the middle of the grid while it has no rows.
        /// </summary>
        internal void SetStatusText(string text)
        {
            this.statusText = text ?? string.Empty;
            this.Invalidate();
        }

        #endregion

        #region Owner draw

        /// <summary>
        /// Switches the drawing of found text in the owner-drawn columns.
        /// </summary>
        internal void SetOwnerDraw(bool enable)
        {
            this.ownerDraw = enable;
            this.Invalidate();
        }

        internal bool IsOwnerDrawEnabled()
        {
            return this.ownerDraw;
        }

        internal void ReapplyOwnerDraw()
        {
            this.SetOwnerDraw(true);
        }

        /// <summary>
        /// Marks a column whose cells show found text highlighted.
        /// </summary>
        internal void SetOwnerDrawCol(int column)
        {
            this.ownerDrawColumns.Add(this.Columns[column]);
        }

        private bool IsOwnerDrawColumn(int column)
        {
            return column >= 0 && column < this.Columns.Count && this.ownerDrawColumns.Contains(this.Columns[column]);
        }

        protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
        {
            base.OnCellPainting(e);

            if (e.Handled || !this.ownerDraw || this.filterText.Length == 0 || e.RowIndex < 0 || !this.IsOwnerDrawColumn(e.ColumnIndex))
            {
                return;
            }

            string text = e.FormattedValue as string;
            int found = string.IsNullOrEmpty(text) ? -1 : text.IndexOf(this.filterText, StringComparison.CurrentCultureIgnoreCase);
            if (found < 0)
            {
                return;
            }

            e.Paint(e.CellBounds, DataGridViewPaintParts.All & ~DataGridViewPaintParts.ContentForeground);

            bool selected = (e.State & DataGridViewElementStates.Selected) != 0;
            Color foreColor = selected ? e.CellStyle.SelectionForeColor : e.CellStyle.ForeColor;
            Rectangle textArea = new Rectangle(e.CellBounds.Left + 2, e.CellBounds.Top, e.CellBounds.Width - 4, e.CellBounds.Height);
            TextFormatFlags flags = TextFormatFlags.NoPadding | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix;

            int before = TextRenderer.MeasureText(e.Graphics, text.Substring(0, found), e.CellStyle.Font, textArea.Size, flags).Width;
            int match = TextRenderer.MeasureText(e.Graphics, text.Substring(found, this.filterText.Length), e.CellStyle.Font, textArea.Size, flags).Width;
            if (found == 0)
            {
                before = 0;
            }

            Rectangle highlight = new Rectangle(textArea.Left + before, e.CellBounds.Top + 2, match, e.CellBounds.Height - 4);
            highlight.Intersect(textArea);
            e.Graphics.FillRectangle(Brushes.Yellow, highlight);

            TextRenderer.DrawText(e.Graphics, text, e.CellStyle.Font, textArea, foreColor, flags);
            // The found part is written again in the normal text colour, readable on the yellow.
            TextRenderer.DrawText(e.Graphics, text.Substring(found, this.filterText.Length), e.CellStyle.Font, highlight, SystemColors.ControlText, flags);
            e.Handled = true;
        }

        #endregion

        #region Tool tips

        /// <summary>
        /// True while the mouse rests on a row with cell tool tips on, so a shown tip may belong
        /// to it.
        /// </summary>
        internal bool IsToolTipVisible()
        {
            return this.ShowCellToolTips && this.hoverRow >= 0;
        }

        /// <summary>
        /// Drops a shown cell tool tip so the next one is asked for again, e.g. after the rows
        /// under the mouse were reordered.
        /// </summary>
        internal void RefreshEntriesTooltips()
        {
            if (this.ShowCellToolTips)
            {
                this.ShowCellToolTips = false;
                this.ShowCellToolTips = true;
            }
        }

        protected override void OnCellMouseEnter(DataGridViewCellEventArgs e)
        {
            this.hoverRow = e.RowIndex;
            base.OnCellMouseEnter(e);
        }

        protected override void OnCellMouseLeave(DataGridViewCellEventArgs e)
        {
            this.hoverRow = -1;
            base.OnCellMouseLeave(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            this.hoverRow = -1;
            base.OnMouseLeave(e);
        }

        #endregion

        #region Type to find

        internal void AddFilterChangedHandler(EventHandler<FilterEventArgs> handler)
        {
            this.FilterChanged += handler;
        }

        internal void RemoveFilterChangedHandler(EventHandler<FilterEventArgs> handler)
        {
            this.FilterChanged -= handler;
        }

        /// <summary>
        /// Typed characters extend the find text, Backspace shortens it and Escape ends the find.
        /// The find also ends a few seconds after the last key.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);

            if (e.Handled || this.IsCurrentCellInEditMode)
            {
                return;
            }

            if (e.KeyChar == (char)Keys.Escape)
            {
                if (this.filterText.Length > 0)
                {
                    this.SetFilterText(string.Empty);
                    e.Handled = true;
                }
            }
            else if (e.KeyChar == (char)Keys.Back)
            {
                if (this.filterText.Length > 0)
                {
                    this.SetFilterText(this.filterText.Substring(0, this.filterText.Length - 1));
                    e.Handled = true;
                }
            }
            else if (!char.IsControl(e.KeyChar) && (e.KeyChar != ' ' || this.filterText.Length > 0))
            {
                this.SetFilterText(this.filterText + e.KeyChar);
                e.Handled = true;
            }
        }

        private void SetFilterText(string text)
        {
            this.filterText = text;
            this.filterTimer.Stop();

            if (text.Length > 0)
            {
                this.filterTimer.Start();
                this.SelectFirstMatch();
            }

            this.Invalidate();
            this.FilterChanged?.Invoke(this, new FilterEventArgs(text));
        }

        private void OnFilterTimerTick(object sender, EventArgs e)
        {
            this.SetFilterText(string.Empty);
        }

        /// <summary>
        /// Selects the first row, from the current one on, whose cell in the current column
        /// contains the find text; a cell starting with it is preferred.
        /// </summary>
        private void SelectFirstMatch()
        {
            int column = this.CurrentCell != null ? this.CurrentCell.ColumnIndex : this.FirstVisibleColumn();
            int count = this.Rows.Count;
            if (column < 0 || count == 0)
            {
                return;
            }

            int start = this.CurrentCell != null ? this.CurrentCell.RowIndex : 0;
            int contained = -1;
            for (int i = 0; i < count; i++)
            {
                int row = (start + i) % count;
                string text = Convert.ToString(this.Rows[row].Cells[column].FormattedValue);
                if (text.StartsWith(this.filterText, StringComparison.CurrentCultureIgnoreCase))
                {
                    contained = row;
                    break;
                }

                if (contained < 0 && text.IndexOf(this.filterText, StringComparison.CurrentCultureIgnoreCase) >= 0)
                {
                    contained = row;
                }
            }

            if (contained >= 0)
            {
                this.IsItemSelected(contained);
            }
        }

        #endregion

        /// <summary>
        /// Check box clicks are committed at once, so the change is reported without leaving the
        /// cell.
        /// </summary>
        protected override void OnCurrentCellDirtyStateChanged(EventArgs e)
        {
            base.OnCurrentCellDirtyStateChanged(e);

            if (this.IsCurrentCellDirty && this.CurrentCell is DataGridViewCheckBoxCell)
            {
                this.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.filterTimer.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
