/*
 * Lists storage resources in a grid and lets the user add volumes, network shares and mapped
 * drives through child dialogs, remove resources, refresh the list and edit network credentials.
 * In select mode the caller sets SetSelectMode and optionally SetSelectedStorage before showing
 * the dialog. The Load handler then preselects that storage, and the Select button closes with OK,
 * leaving the chosen row in GetSelectedStorage. Clicking btnOk or pressing Esc returns Cancel.
 * Changes go through AppContext.backupManager, and the grid is reloaded after each one.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using App.Archiving;
using Scheduling;
using AppContext = App.Archiving.AppContext;

namespace NormeNia
{
    public class ManageDrivesDialog : BaseForm
    {
        #region Fields
        private bool _isSelection = false;
        /// <summary>
        /// Storage to preselect on load and, after Manage_Click, the row the user chose.
        /// </summary>
        private MountTarget _selection = null;
        private IContainer components;
        private Button btnOk;
        private FileStorageGridView FileStorageGrid;
        private Button btnAddNetworkShare;
        private Button btnAdd;
        private Button btnAddVolume;
        private Button btnRefresh;
        private Button btnRemove;
        private Button btnSelectAll;
        private Button btnCredentials;
        private ToolTip toolTip;
        private Button btnAddMappedDrive;
        #endregion

        #region Properties
        internal MountTarget GetSelectedStorage()
        {
            return _selection;
        }

        internal void SetSelectedStorage(MountTarget value)
        {
            _selection = value;
        }

        internal bool GetSelectMode()
        {
            return _isSelection;
        }

        /// <summary>
        /// Retitles the form, shows btnSelectAll only while selecting and disables btnAdd, whose
        /// click runs SelectAll_Click. It touches designer controls, so it must run after the
        /// constructor.
        /// </summary>
        internal void SetSelectMode(bool value)
        {
            _isSelection = value;

            Text = (_isSelection)
                ? Messages.title_ManageDrivesDialog_Select
                : Messages.title_ManageDrivesDialog_Manage;

            btnOk.Text = Messages.close;

            btnSelectAll.Visible = _isSelection;

            btnAdd.Enabled = !_isSelection;
        }
        #endregion

        #region Constructor
        public ManageDrivesDialog()
            : base()
        {
            InitializeComponent();
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// The grid is bound and filled only after resources are refreshed inside the busy scope;
        /// preselection happens only in select mode with a storage supplied.
        /// </summary>
        private void ManageDrivesDialog_Load(object sender, EventArgs e)
        {
            // Refresh the available resources while the application is marked busy.
            FormBusyScope.BeginBusy(false, false);
            AppContext.backupManager.DisableFolderResources(true);
            FormBusyScope.EndBusy();

            // Set data source and fill the grid.
            FileStorageGrid.SetDataSource();
            FileStorageGrid.Update(true);

            // If choosing a drive for data or torrents, select item in grid matching current value.
            if (GetSelectMode() && GetSelectedStorage() != null)
            {
                FileStorageGrid.SetCurrentRowFromSelectedStorage(GetSelectedStorage());
            }

            EnableDisableToolTips();
            EnableDisableButtonsForSelection();

            return;
        }

        private void EnableDisableToolTips()
        {
            // One setting drives both the button tooltips and the grid cell tooltips.
            toolTip.Active = FileStorageGrid.ShowCellToolTips = AppContext.settings.ShowToolTips;
        }

        private void EnableDisableButtonsForSelection()
        {
        }

        /// <summary>
        /// Only an OK result with a non-null added volume reloads the grid and moves the current
        /// row to the new item; the network share and mapped drive handlers follow the same
        /// pattern.
        /// </summary>
        private void AddVolume_Click(object sender, EventArgs e)
        {
            AddVolumeDialog dialog = new AddVolumeDialog();

            // Create add local drive dialog and show it.
            if (dialog.ShowDialog(this) == DialogResult.OK && dialog.AddedVolume != null)
            {
                // Update table.
                FileStorageGrid.Update(false);

                // Select this item in the table.
                FileStorageGrid.SetCurrentRowFromSelectedStorage(dialog.AddedVolume);
                EnableDisableButtonsForSelection();
            }
        }

        private void AddNetworkShare_Click(object sender, EventArgs e)
        {
            AddNetworkShareDialog dialog = new AddNetworkShareDialog();

            // Create add network share dialog and show it.
            if (dialog.ShowDialog(this) == DialogResult.OK && dialog.AddedShare != null)
            {
                // Update table.
                FileStorageGrid.Update(false);

                // Select this item in the table.
                FileStorageGrid.SetCurrentRowFromSelectedStorage(dialog.AddedShare);
                EnableDisableButtonsForSelection();
            }
        }

        private void AddMappedDrive_Click(object sender, EventArgs e)
        {
            AddMappedDriveDialog dialog = new AddMappedDriveDialog();

            // Create add mapped drive dialog and show it.
            if (dialog.ShowDialog(this) == DialogResult.OK && dialog.AddedDrive != null)
            {
                // Update table.
                FileStorageGrid.Update(false);

                // Select this item in the table.
                FileStorageGrid.SetCurrentRowFromSelectedStorage(dialog.AddedDrive);
                EnableDisableButtonsForSelection();
            }
        }

        private void Remove_Click(object sender, EventArgs e)
        {
            FileStorageGrid.Remove();
        }

        /// <summary>
        /// Removes the storage in the selected row. If the backup manager reports any uses, removal
        /// is refused and the uses are listed instead. Otherwise the user confirms, the resource is
        /// removed, the system report saved and the grid reloaded. With no row selected it only
        /// beeps.
        /// </summary>
        private void SelectAll_Click(object sender, EventArgs e)
        {
            // Get current selection in grid.
            MountTarget storage = FileStorageGrid.GetStorageFromSelectedRow();

            if (storage != null)
            {
                List<string> dependencies = AppContext.backupManager.DescribeResourceUsage(storage);
                if (dependencies.Count > 0)
                {
                    string msg = Messages.err_ManageDrivesDialog_DependenciesStart
                        + storage.GetTypeName().ToLower() 
                        + Messages.err_ManageDrivesDialog_DependenciesMidPhrase
                        + storage.GetDisplayName()
                        + Messages.err_ManageDrivesDialog_DependenciesEnd;

                    msg += Environment.NewLine;
                    // At most ten uses are listed; on the eleventh an arrow line with the
                    // remaining count is added and the loop stops. For example 15 uses show 10
                    // lines plus one formatted with 5, while exactly 10 show all ten with no
                    // suffix.
                    int count = 0;
                    foreach (string aString in dependencies)
                    {
                        msg += Environment.NewLine + Messages.arrow_PlaceHolder;
                        if (count >= 10)
                        {
                            msg += String.Format(
                                Messages.err_ManageDrivesDialog_DependenciesMoreSuffix, 
                                (dependencies.Count - count));
                            break;
                        }
                        else
                        {
                            msg += aString;
                            count++;
                        }
                    }

                    ShowError(msg);
                }
                else
                {
                    if (MainForm.Instance.ShowOKCancel(this,
                        Messages.warn_ManageDrivesDialog_SelectAllStart
                        + storage.GetTypeName().ToLower()
                        + Messages.warn_ManageDrivesDialog_SelectAllMidPhrase
                        + storage.GetDisplayName()
                        + Messages.warn_ManageDrivesDialog_SelectAllEnd))
                    {
                        // A false result leaves the grid untouched and reports the storage path in
                        // an error.
                        if (AppContext.backupManager.RemoveResource(storage))
                        {
                            AppContext.SaveSystemReport();
                            FileStorageGrid.Update(true);
                            EnableDisableButtonsForSelection();
                        }
                        else
                        {
                            ShowError(Messages.err_ManageDrivesDialog_DependenciesStart
                                + storage.GetTypeName().ToLower()
                                + Messages.err_PathBadSyntax_Part_One
                                + storage.GetPath() 
                                + Messages.err_ManageDrivesDialog_SelectAllEndFailed);
                        }
                    }
                }
                // Returning here keeps the no-selection beep below from sounding after a row was
                // handled.
                return;
            }

            // If we're here that means there's no storage in the row.
            AppContext.BeepOnWarning(true);
        }

        /// <summary>
        /// Stores the selected row, possibly null, and closes; this is the only place that sets
        /// DialogResult to OK.
        /// </summary>
        private void Manage_Click(object sender, EventArgs e)
        {
            SetSelectedStorage(FileStorageGrid.GetStorageFromSelectedRow());

            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Refreshes resources and every backup set inside a busy scope, then reloads the grid and
        /// restores the row that was current; Update gets true only when no row was selected.
        /// </summary>
        private void Refresh_Click(object sender, EventArgs e)
        {
            FormBusyScope.BeginBusy(false, false);

            AppContext.backupManager.DisableFolderResources(true);
            AppContext.backupManager.RefreshEachBackupSet();

            FormBusyScope.EndBusy();

            MountTarget storage = FileStorageGrid.GetStorageFromSelectedRow();
            FileStorageGrid.Update(storage == null);
            FileStorageGrid.SetCurrentRowFromSelectedStorage(storage);
        }

        private void ShowUserCredentialsForm_Click(object sender, EventArgs e)
        {
            // Shown modally; its result is not used.
            NetworkCredentialsDialog dialog = new NetworkCredentialsDialog();
            dialog.ShowDialog(this);
        }
        #endregion

        #region Windows Form Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// btnOk carries DialogResult.Cancel and is also the CancelButton. btnAdd is wired to
        /// SelectAll_Click and btnSelectAll to Manage_Click. The grid allows one selection at a
        /// time and no user row edits.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            DataGridViewCellStyle headerCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();
            this.btnOk = new Button();
            this.btnAddNetworkShare = new Button();
            this.btnAdd = new Button();
            this.btnAddVolume = new Button();
            this.btnRefresh = new Button();
            this.btnRemove = new Button();
            this.btnSelectAll = new Button();
            this.btnCredentials = new Button();
            this.toolTip = new ToolTip(this.components);
            this.btnAddMappedDrive = new Button();
            this.FileStorageGrid = new FileStorageGridView();
            ((ISupportInitialize)(this.FileStorageGrid)).BeginInit();
            this.SuspendLayout();

            this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOk.DialogResult = DialogResult.Cancel;
            this.btnOk.Location = new Point(336, 270);
            this.btnOk.Name = Messages.name_btnOk;
            this.btnOk.Size = new Size(57, 23);
            this.btnOk.TabIndex = 9;
            this.btnOk.Text = Messages.close;
            this.btnOk.UseVisualStyleBackColor = true;

            this.btnAddNetworkShare.AutoSize = true;
            this.btnAddNetworkShare.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btnAddNetworkShare.Location = new Point(72, 12);
            this.btnAddNetworkShare.Name = Messages.name_ManageDrivesDialog_btnAddNetworkShare;
            this.btnAddNetworkShare.Size = new Size(110, 23);
            this.btnAddNetworkShare.TabIndex = 1;
            this.btnAddNetworkShare.Text = Messages.text_ManageDrivesDialog_btnAddNetworkShare;
            this.toolTip.SetToolTip(this.btnAddNetworkShare, Messages.tip_ManageDrivesDialog_AddDrive);
            this.btnAddNetworkShare.UseVisualStyleBackColor = true;
            this.btnAddNetworkShare.Click += new EventHandler(this.AddNetworkShare_Click);

            this.btnAdd.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnAdd.AutoSize = true;
            this.btnAdd.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btnAdd.Location = new Point(336, 12);
            this.btnAdd.Name = Messages.name_ManageDrivesDialog_btnAdd;
            this.btnAdd.Size = new Size(57, 23);
            this.btnAdd.TabIndex = 4;
            this.btnAdd.Text = Messages.text_ManageDrivesDialog_btnAdd;
            this.toolTip.SetToolTip(this.btnAdd, Messages.tip_ManageDrivesDialog_btnAdd);
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new EventHandler(this.SelectAll_Click);

            this.btnAddVolume.AutoSize = true;
            this.btnAddVolume.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btnAddVolume.Location = new Point(8, 12);
            this.btnAddVolume.Name = Messages.name_ManageDrivesDialog_btnAddVolume;
            this.btnAddVolume.Size = new Size(60, 23);
            this.btnAddVolume.TabIndex = 0;
            this.btnAddVolume.Text = Messages.text_ManageDrivesDialog_btnAddVolume;
            this.toolTip.SetToolTip(this.btnAddVolume, Messages.tip_ManageDrivesDialog_btnAddVolume);
            this.btnAddVolume.UseVisualStyleBackColor = true;
            this.btnAddVolume.Click += new EventHandler(this.AddVolume_Click);

            this.btnRefresh.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnRefresh.AutoSize = true;
            this.btnRefresh.Location = new Point(126, 270);
            this.btnRefresh.Name = Messages.name_btnRefresh;
            this.btnRefresh.Size = new Size(54, 23);
            this.btnRefresh.TabIndex = 7;
            this.btnRefresh.Text = Messages.text_btnRefresh;
            this.toolTip.SetToolTip(this.btnRefresh, Messages.tip_ManageDrivesDialog_btnRefresh);
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new EventHandler(this.Refresh_Click);

            this.btnRemove.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnRemove.AutoSize = true;
            this.btnRemove.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btnRemove.Location = new Point(296, 12);
            this.btnRemove.Name = Messages.name_ManageDrivesDialog_btnRemove;
            this.btnRemove.Size = new Size(35, 23);
            this.btnRemove.TabIndex = 3;
            this.btnRemove.Text = Messages.text_ManageDrivesDialog_btnRemove;
            this.toolTip.SetToolTip(this.btnRemove, Messages.tip_ManageDrivesDialog_btnRemove);
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new EventHandler(this.Remove_Click);

            this.btnSelectAll.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnSelectAll.AutoSize = true;
            this.btnSelectAll.Location = new Point(276, 270);
            this.btnSelectAll.Name = Messages.name_ManageDrivesDialog_btnSelectAll;
            this.btnSelectAll.Size = new Size(54, 23);
            this.btnSelectAll.TabIndex = 8;
            this.btnSelectAll.Text = Messages.button_Select;
            this.btnSelectAll.UseVisualStyleBackColor = true;
            this.btnSelectAll.Visible = false;
            this.btnSelectAll.Click += new EventHandler(this.Manage_Click);

            this.btnCredentials.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnCredentials.AutoSize = true;
            this.btnCredentials.Location = new Point(8, 270);
            this.btnCredentials.Name = Messages.name_ManageDrivesDialog_btnCredentials;
            this.btnCredentials.Size = new Size(112, 23);
            this.btnCredentials.TabIndex = 6;
            this.btnCredentials.Text = Messages.text_btnCredentials;
            this.toolTip.SetToolTip(this.btnCredentials, Messages.tip_ManageDrivesDialog_btnCredentials);
            this.btnCredentials.UseVisualStyleBackColor = true;
            this.btnCredentials.Click += new EventHandler(this.ShowUserCredentialsForm_Click);

            this.btnAddMappedDrive.AutoSize = true;
            this.btnAddMappedDrive.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btnAddMappedDrive.Location = new Point(186, 12);
            this.btnAddMappedDrive.Name = Messages.name_ManageDrivesDialog_btnAddMappedDrive;
            this.btnAddMappedDrive.Size = new Size(106, 23);
            this.btnAddMappedDrive.TabIndex = 2;
            this.btnAddMappedDrive.Text = Messages.text_btnAddMappedDrive;
            this.toolTip.SetToolTip(this.btnAddMappedDrive, Messages.tip_ManageDrivesDialog_AddDrive);
            this.btnAddMappedDrive.UseVisualStyleBackColor = true;
            this.btnAddMappedDrive.Click += new EventHandler(this.AddMappedDrive_Click);

            this.FileStorageGrid.AllowUserToAddRows = false;
            this.FileStorageGrid.AllowUserToDeleteRows = false;
            this.FileStorageGrid.AllowUserToResizeRows = false;
            this.FileStorageGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.FileStorageGrid.BackgroundColor = SystemColors.Control;
            this.FileStorageGrid.CellBorderStyle = DataGridViewCellBorderStyle.None;
            headerCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            headerCellStyle.BackColor = SystemColors.Control;
            headerCellStyle.Font = new Font(Messages.font_Default, 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            headerCellStyle.ForeColor = SystemColors.WindowText;
            headerCellStyle.SelectionBackColor = SystemColors.Highlight;
            headerCellStyle.SelectionForeColor = SystemColors.HighlightText;
            headerCellStyle.WrapMode = DataGridViewTriState.False;
            this.FileStorageGrid.ColumnHeadersDefaultCellStyle = headerCellStyle;
            this.FileStorageGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            cellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            cellStyle.BackColor = SystemColors.Control;
            cellStyle.Font = new Font(Messages.font_Default, 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            cellStyle.ForeColor = SystemColors.ControlText;
            cellStyle.SelectionBackColor = SystemColors.Highlight;
            cellStyle.SelectionForeColor = SystemColors.HighlightText;
            cellStyle.WrapMode = DataGridViewTriState.False;
            this.FileStorageGrid.DefaultCellStyle = cellStyle;
            this.FileStorageGrid.Location = new Point(8, 41);
            this.FileStorageGrid.MultiSelect = false;
            this.FileStorageGrid.Name = Messages.name_ManageDrivesDialog_FileStorageGrid;
            this.FileStorageGrid.RowHeadersVisible = false;
            this.FileStorageGrid.SelectionMode = DataGridViewSelectionMode.CellSelect;
            this.FileStorageGrid.Size = new Size(385, 223);
            this.FileStorageGrid.StandardTab = true;
            this.FileStorageGrid.TabIndex = 5;

            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnOk;
            this.ClientSize = new Size(399, 299);
            this.Controls.Add(this.btnAddMappedDrive);
            this.Controls.Add(this.btnCredentials);
            this.Controls.Add(this.btnSelectAll);
            this.Controls.Add(this.btnAddNetworkShare);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnAddVolume);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.FileStorageGrid);
            this.Controls.Add(this.btnOk);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(415, 200);
            this.Name = Messages.name_ManageDrivesDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = Messages.text_ManageDrivesDialog;
            this.Load += new EventHandler(this.ManageDrivesDialog_Load);
            ((ISupportInitialize)(this.FileStorageGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
