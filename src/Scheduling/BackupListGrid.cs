/*
 * A grid control that lists the source items of a backup set, one row per item, with each row's
 * Tag holding its BackupItem. SetupColumns must run before anything else, because it records the
 * column indexes that every other method relies on. LoadSet rebuilds the rows, and UpdateRow fills
 * each row's cells, noting whether any item no longer exists so that the status column appears
 * only when needed. When the user edits either boolean option column, the change is written back
 * to the item and saved. The isUpdatingRow flag stops the grid's own cell fills from being treated
 * as user edits.
 */
namespace Scheduling {
    internal class BackupListGrid : NormeNia.BetterGridView {
        /// <summary>
        /// Column positions assigned by SetupColumns; the storage and type-icon indexes are filled
        /// through ref parameters by the GridColumns helpers.
        /// </summary>
        private int storageColumnIndex;
        private int nameColumnIndex;
        private int typeIconColumnIndex;
        private int folderOptionColumnIndex;
        private int itemOptionColumnIndex;
        private int statusColumnIndex;
        /// <summary>
        /// Reset by LoadSet and set by UpdateRow whenever an item reports that it does not exist;
        /// LoadSet then uses it to decide whether the status column is visible.
        /// </summary>
        private bool hasMissingItems;
        private NormeNia.BackupSet currentSet;
        /// <summary>
        /// True while UpdateRow is writing cells, so that OnCellValueChanged ignores those writes
        /// instead of saving them.
        /// </summary>
        private bool isUpdatingRow;
        public BackupListGrid() {
            InitializeComponent();
            CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(HandleCellPainting);
        }
        /// <summary>
        /// For rows holding a File item, the subfolder cell is painted with only its background,
        /// border and selection background, and the event is marked handled, so no value is drawn
        /// there. Directory rows and all other columns keep default painting.
        /// </summary>
        private void HandleCellPainting(object sender, System.Windows.Forms.DataGridViewCellPaintingEventArgs args) {
            // Paint events also arrive for header cells, whose row or column index is -1, and
            // those cannot be indexed into Rows.
            if (!IsValidCell(args.RowIndex, args.ColumnIndex)) {
                return;
            }
            if (args.ColumnIndex == folderOptionColumnIndex) {
                App.Archiving.BackupItem rowItem = (Rows[args.RowIndex].Tag as App.Archiving.BackupItem);
                App.Archiving.BackupItem item = rowItem;
                if (rowItem != null && item.GetItemType() == NormeNia.BackupItemType.File) {
                    args.Paint(args.ClipBounds, (System.Windows.Forms.DataGridViewPaintParts.Background | System.Windows.Forms.DataGridViewPaintParts.Border) | System.Windows.Forms.DataGridViewPaintParts.SelectionBackground);
                    args.Handled = true;
                }
            }
        }
        private void InitializeComponent() {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Clears all rows and columns and adds the columns again in a fixed order, so the stored
        /// indexes always match the current column layout.
        /// </summary>
        internal void SetupColumns() {
            AllowUserToResizeColumns = true;
            HorizontalScrollBar.Visible = false;
            Rows.Clear();
            Columns.Clear();
            App.Archiving.GridColumns.AddImageColumn(this, ref storageColumnIndex, ((a.Messages.jpa() + System.Environment.NewLine) + a.Messages.hgj()));
            nameColumnIndex = AddColumn(a.Messages.jpb(), 200, a.Messages.jpc());
            App.Archiving.GridColumns.AddSelectorColumn(this, ref typeIconColumnIndex);
            folderOptionColumnIndex = AddColumn(a.Messages.jpd(), 60, a.Messages.jpe(), true);
            itemOptionColumnIndex = AddColumn(a.Messages.jpf(), 60, (a.Messages.jpg() + System.Environment.NewLine) + a.Messages.jph(), true);
            statusColumnIndex = AddTextColumn(a.Messages.jpi(), 100);
            SetColumnToolTip(statusColumnIndex, a.Messages.jpj());
            ResizeNameColumn();
        }
        /// <summary>
        /// Rebuilds every row from backupSet, then sorts by name and optionally selects the first
        /// row. A null set leaves the grid empty, and the status column keeps its previous
        /// visibility.
        /// </summary>
        internal void LoadSet(NormeNia.BackupSet backupSet, bool selectFirst = true) {
            currentSet = backupSet;
            hasMissingItems = false;
            ControlRedraw.Suspend(this);
            Rows.Clear();
            if (backupSet != null) {
                // Rows are added unselected because their positions change when the grid is sorted
                // below.
                foreach (App.Archiving.BackupItem item in ListCopier<App.Archiving.BackupItem>.CopyListLocked(backupSet.Sources)) {
                    AddItemRow(item, false);
                }
                // For example, if one item out of five is missing, hasMissingItems is true and the
                // status column is shown; if every item exists, the column stays hidden.
                Columns[statusColumnIndex].Visible = hasMissingItems;
                Sort(Columns[nameColumnIndex], System.ComponentModel.ListSortDirection.Ascending);
                // Row 0 is chosen after sorting, so the selected row is the first item
                // alphabetically by name.
                if (Rows.Count > 0 & selectFirst) {
                    SelectRow(0);
                    // Raised explicitly so that listeners see the selection after the reload even
                    // when the selection change was made programmatically.
                    OnSelectionChanged(new System.EventArgs());
                }
            }
            ResizeNameColumn();
            ControlRedraw.Resume(this);
        }
        private void AddItemRow(App.Archiving.BackupItem item, bool select) {
            int rowIndex = Rows.Add();
            Rows[rowIndex].Tag = item;
            UpdateRow(rowIndex);
            if (select) {
                SelectRow(rowIndex);
            }
        }
        internal App.Archiving.BackupItem GetSelectedItem() {
            return CurrentRow?.Tag as App.Archiving.BackupItem;
        }
        /// <summary>
        /// Matches rows by reference equality on Tag, not by value. Returns -1 when the item has no
        /// row.
        /// </summary>
        private int FindRowIndex(App.Archiving.BackupItem item) {
            int index = -1;
            foreach (System.Windows.Forms.DataGridViewRow row in Rows) {
                if (row.Tag == item) {
                    index = row.Index;
                    break;
                }
            }
            return index;
        }
        internal void SelectItem(App.Archiving.BackupItem item) {
            int index = FindRowIndex(item);
            if (index > -1) {
                SelectRow(index);
            }
        }
        /// <summary>
        /// Negative indexes, such as the -1 returned by FindRowIndex, are ignored. The current cell
        /// goes on the name column, so that this row becomes CurrentRow for later edits.
        /// </summary>
        private void SelectRow(int rowIndex) {
            if (rowIndex >= 0) {
                System.Windows.Forms.DataGridViewRow row = Rows[rowIndex];
                CurrentCell = row.Cells[nameColumnIndex];
                row.Selected = true;
                ScrollToCurrentCell(true);
            }
        }
        /// <summary>
        /// Writes all display cells for the row from its item. Rows whose Tag is not a BackupItem
        /// are left untouched.
        /// </summary>
        private void UpdateRow(int rowIndex) {
            if (rowIndex >= 0) {
                App.Archiving.BackupItem item = (Rows[rowIndex].Tag as App.Archiving.BackupItem);
                if (item != null) {
                    isUpdatingRow = true;
                    bool exists = item.Exists();
                    if (!exists) {
                        hasMissingItems = true;
                    }
                    Set(rowIndex, storageColumnIndex, NormeNia.FileStorageResources.GetInstance().GetStorageImage(item.GetResource()));
                    Rows[rowIndex].Cells[storageColumnIndex].ToolTipText = ((item.GetResourceDisplayName() + System.Environment.NewLine) + a.Messages.hgj());
                    Set(rowIndex, nameColumnIndex, item.GetName());
                    // A missing item cannot supply its own icon, so a fixed file under the
                    // application's base folder is used as the icon path instead.
                    string iconPath = (exists ? item.GetPath() : System.IO.Path.Combine(App.Archiving.AppContext.BaseFolder(), a.Messages.jpk()));
                    // File items take their icon and label from a cache keyed by the path's
                    // extension. Other item types load an icon from iconPath.
                    if (item.GetItemType() == NormeNia.BackupItemType.File) {
                        App.Archiving.FileTypeInfo typeInfo = App.Archiving.AppContext.iconCache.GetEntry(System.IO.Path.GetExtension(item.GetPath()));
                        Set(rowIndex, typeIconColumnIndex, typeInfo.Thumbnail);
                        Rows[rowIndex].Cells[typeIconColumnIndex].ToolTipText = typeInfo.Label;
                    } else {
                        // The handle is kept outside the using block so it can be passed to
                        // ControlHelper.FreeIcon in finally, even when ToBitmap throws; the bitmap
                        // is a copy and outlives the disposed icon.
                        System.IntPtr iconHandle = System.IntPtr.Zero;
                        try {
                            using (System.Drawing.Icon icon = ControlHelper.GetIcon(iconPath, false, true)) {
                                if (icon != null) {
                                    iconHandle = icon.Handle;
                                    Set(rowIndex, typeIconColumnIndex, icon.ToBitmap());
                                }
                            }
                            // Reached only if no exception was thrown above; if loading the icon
                            // throws, the row keeps no tooltip from this step.
                            Rows[rowIndex].Cells[typeIconColumnIndex].ToolTipText = a.Messages.hmk();
                        }
                        catch (System.Exception) {
                        }
                        finally {
                            if (iconHandle != System.IntPtr.Zero) {
                                ControlHelper.FreeIcon(iconHandle);
                            }
                        }
                    }
                    Set(rowIndex, folderOptionColumnIndex, item.IncludesSubfolders());
                    // The subfolder flag is editable only for Directory items; for File items,
                    // HandleCellPainting also hides the cell's value.
                    SetCellEditable(rowIndex, folderOptionColumnIndex, (item.GetItemType() == NormeNia.BackupItemType.Directory));
                    Set(rowIndex, itemOptionColumnIndex, item.Option);
                    Set(rowIndex, statusColumnIndex, (exists ? string.Empty : a.Messages.jpl()));
                    // Missing items are shown in LightPink, and existing items use the grid's
                    // background colour.
                    SetRowBackColor(rowIndex, (exists ? BackgroundColor : System.Drawing.Color.LightPink));
                    isUpdatingRow = false;
                }
            }
        }
        private void ResizeNameColumn() {
            SetColumnAutoSizeMode(nameColumnIndex, System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells);
        }
        /// <summary>
        /// Checks both indexes against the current row and column counts, which rules out header
        /// cells and stale indexes.
        /// </summary>
        private bool IsValidCell(int rowIndex, int columnIndex) {
            return ((rowIndex >= 0 && (rowIndex < RowCount)) && columnIndex >= 0 && (columnIndex < ColumnCount));
        }
        /// <summary>
        /// The name column's auto-size mode is applied again after every resize.
        /// </summary>
        protected override void OnSizeChanged(System.EventArgs e) {
            base.OnSizeChanged(e);
            ResizeNameColumn();
        }
        /// <summary>
        /// Double-clicking the storage cell opens a storage selection dialog and, on OK, reloads
        /// the set. Double-clicking the name cell tries to open the item's path. Any other column,
        /// or a failed open, produces a warning beep.
        /// </summary>
        protected override void OnCellDoubleClick(System.Windows.Forms.DataGridViewCellEventArgs e) {
            if (!IsValidCell(e.RowIndex, e.ColumnIndex)) {
                return;
            }
            App.Archiving.BackupItem item;
            if ((item = (Rows[e.RowIndex].Tag as App.Archiving.BackupItem)) != null) {
                if (e.ColumnIndex == storageColumnIndex) {
                    System.Windows.Forms.Form dialog = NormeNia.MainForm.Instance.GetSelectionFormForStorage(item.GetResource());
                    if (((dialog != null) && (dialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK))) {
                        // The reload passes selectFirst as false, and then reselects the same item
                        // object by reference, so the row the user clicked stays selected after
                        // sorting.
                        LoadSet(currentSet, false);
                        SelectItem(item);
                    }
                }
                else if ((e.ColumnIndex == nameColumnIndex)) {
                    if (!ControlHelper.OpenExisting(item.GetPath())) {
                        App.Archiving.AppContext.BeepOnWarning(true);
                    }
                }
                else {
                    App.Archiving.AppContext.BeepOnWarning(true);
                }
            }
            base.OnCellDoubleClick(e);
        }
        /// <summary>
        /// Handles only user edits on the current row. Changes made while isUpdatingRow is set, or
        /// when there is no current row, pass straight to the base class.
        /// </summary>
        protected override void OnCellValueChanged(System.Windows.Forms.DataGridViewCellEventArgs e) {
            if (!((isUpdatingRow || (CurrentRow == null)))) {
                App.Archiving.BackupItem item;
                if ((item = (CurrentRow.Tag as App.Archiving.BackupItem)) != null) {
                    if (e.ColumnIndex == folderOptionColumnIndex) {
                        bool folderOption = Get(CurrentRow, folderOptionColumnIndex);
                        // The item is updated and the report is saved only when the cell's value
                        // differs from the item's value, so re-setting an equal value causes no
                        // save.
                        if ((folderOption != item.IncludesSubfolders())) {
                            item.SetIncludeSubfolders(folderOption);
                            App.Archiving.AppContext.SaveSystemReport();
                        }
                    }
                    else if ((e.ColumnIndex == itemOptionColumnIndex)) {
                        bool itemOption = Get(CurrentRow, itemOptionColumnIndex);
                        if ((itemOption != item.Option)) {
                            item.Option = itemOption;
                            App.Archiving.AppContext.SaveSystemReport();
                        }
                    }
                }
            }
            base.OnCellValueChanged(e);
        }
    }
}
