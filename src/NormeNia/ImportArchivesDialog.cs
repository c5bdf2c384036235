/*
 * Lists the files in a backup's archives folder that pass the archive-file check and whose names,
 * without extension, are not already among the backup's archive names. It then imports either the
 * grid's current row or every checked row through an ArchiveBackupWorker. Each worker event is
 * passed through UiDispatcher.Invoke before it touches any control. GUI_Buttons recomputes the
 * Import and Cancel buttons after every change of selection, mode or worker state. The caller must
 * set Backup before the form loads. Closing asks for confirmation while an import runs, and
 * OnClosed cancels the worker and unhooks every handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using App.Archiving;
using ArchiveStorage;
using Scheduling;

using AppContext = App.Archiving.AppContext;

namespace NormeNia
{
    /// <summary>
    /// Dialog for importing archive files into one backup, with a grid of candidates, a single-row
    /// or multi-check mode, and a status text box fed by the worker.
    /// </summary>
    public class ImportArchivesDialog : BaseForm
    {
        /// <summary>
        /// Must be assigned before Load runs, because Load reads Backup.Name and passes Backup to
        /// the worker and the grid.
        /// </summary>
        internal BackupSet Backup;
        /// <summary>
        /// Created in Load, so GUI_Buttons, FormClosing and OnClosed all assume Load has already
        /// run.
        /// </summary>
        private ArchiveBackupWorker ProcLooper;
        /// <summary>
        /// Becomes true when any reported result fails and is never reset here, so a caller can
        /// read it after the dialog closes to learn whether any import failed.
        /// </summary>
        internal bool HasFailures = false;

        private IContainer components;
        private Button btnOK;
        private BetterToolTip BetterToolTip;
        private ArchiveGridView UnimportedArchivesDGV;
        private Button btnRefresh;
        private Button btnOpenFolder;
        private Label lblStatus;
        private Button btnSelect;
        private CheckBox chkSelectArchives;
        private TextBox txtReason;
        private Button btnCancel;
        private Label lblArchiveSubset;
        private AllItemsCheckBox chkSelectAll;

        public ImportArchivesDialog()
        {
            InitializeComponent();
        }

        // form loading

        private void ImportArchivesDialog_Load(Object sender, EventArgs e)
        {
            // form title

            this.Text = Messages.ImportArchivesTitlePrefix() + Backup.Name;

            // archive importer

            ProcLooper = new ArchiveBackupWorker(Backup);
            // These five subscriptions are removed in OnClosed with delegates built from the same
            // methods. Delegate equality on target and method lets those removals match.
            ProcLooper.StateChanged += new EventHandler<EventArgs>(ImgConverter_UpdateUIEvent);
            ProcLooper.Completed += new EventHandler<EventArgs>(ImgConverter_ConversionFinished);
            ProcLooper.ItemChanged += new EventHandler<ItemChangedArgs>(ImgConverter_ProcessItemProgress);
            ProcLooper.ItemCompleted += new EventHandler<ItemCompletedArgs>(ImgConverter_ProcessItemCompleted);
            ProcLooper.ResultReported += new EventHandler<ItemResultEventArgs>(ProcLooper_ResultReported);

            // grid

            UnimportedArchivesDGV.BuildColumns();
            UnimportedArchivesDGV.ActiveBackup = Backup;
            UnimportedArchivesDGV.SelectionChanged += new EventHandler(UnimportedArchivesDGV_SelectionChanged);
            FormBusyScope.BeginBusy(false, false);
            // Returns an empty list when the folder cannot be read, so the grid then loads with no
            // rows.
            List<String> items = GetFilesToUnimport();
            UnimportedArchivesDGV.LoadArchives(items, true);
            FormBusyScope.EndBusy();

            // check box

            AllItemsCheckBox_Fill();

            // archives folder status

            Backup.ItemsMissingStatus(lblArchiveSubset);

            // tool tips

            UnimportedArchivesDGV_ShowCellToolTipsChanged();

            // buttons

            GUI_Buttons();
        }

        /// <summary>
        /// Connects the three-state select-all box to the grid through delegates. It counts
        /// selectable rows and checked selectable rows, and its setter checks or clears every row.
        /// </summary>
        private void AllItemsCheckBox_Fill()
        {
            AllItemsCheckBox checkbox = chkSelectAll;
            checkbox.GetNumItems         = new AllItemsCheckBox.ItemCountGetter(UnimportedArchivesDGV_Rows);
            checkbox.GetNumItemsSelected = new AllItemsCheckBox.CheckedCountGetter(UnimportedArchivesDGV_RowsSelected);
            checkbox.SelectItems         = new AllItemsCheckBox.CheckStateSetter(AllItemsCheckBox_Select);
            checkbox.TextWhenChecked     = Messages.AllSelected();
            // Initialize(false) is called again after every selection change, result and refresh,
            // so the box stays in step with the grid's checks.
            checkbox.Initialize(false);
        }

        // import results

        private void ProcLooper_ResultReported(Object sender, ItemResultEventArgs e)
        {
            UiDispatcher.Invoke(this, () => ProcLooper_ShowResult(e));
        }

        private void ProcLooper_ShowResult(ItemResultEventArgs e)
        {
            // A single failure makes HasFailures true for the rest of the dialog's life.
            if (!e.GetSucceeded()) {
                HasFailures = true;
            }

            // A finished item changes its row state, so the grid selection, the select-all box and
            // the buttons are refreshed together.
            UnimportedArchivesDGV.RefreshSelection();
            chkSelectAll.Initialize(false);
            GUI_Buttons();

            // On success the status box shows only the worker's message. On failure the archive
            // file name is put in front of it.
            txtReason.Text = e.GetSucceeded()
                ? e.GetMessage()
                : Messages.ArchivePrefix() + e.GetItem().GetFileName() + Messages.ResultSeparator() + e.GetMessage();

            // The log line names the archive, the backup and the result word. The reason is
            // appended only for failures, so successful imports log no worker message.
            String mx = Messages.ArchivePrefix() + e.GetItem().GetFileName() + Messages.IntoBackup() + Backup.Name + Messages.ResultPrefix() + (e.GetSucceeded() ? Messages.Succeeded() : Messages.Failed());
            if (!e.GetSucceeded()) {
                mx = mx + Messages.ReasonSeparator() + e.GetMessage();
            }
            AppContext.LogMessage(mx);
        }

        private void ImgConverter_UpdateUIEvent(Object sender, EventArgs e)
        {
            UiDispatcher.Invoke(this, () => ImgConverter_UpdateUI());
        }

        private void ImgConverter_ConversionFinished(Object sender, EventArgs e)
        {
            UiDispatcher.Invoke(this, () => ImgConverter_Finished());
        }

        private void ImgConverter_ProcessItemProgress(Object sender, ItemChangedArgs e)
        {
            UiDispatcher.Invoke(this, () => ImgConverter_ShowProgress(e));
        }

        private void ImgConverter_ProcessItemCompleted(Object sender, ItemCompletedArgs e)
        {
            UiDispatcher.Invoke(this, () => ImgConverter_ItemCompleted(e));
        }

        private void ImgConverter_UpdateUI()
        {
            GUI_Buttons();
        }

        private void ImgConverter_Finished()
        {
            GUI_Buttons();
        }

        private void ImgConverter_ShowProgress(ItemChangedArgs e)
        {
            txtReason.Text = e.GetValue();
        }

        private void ImgConverter_ItemCompleted(ItemCompletedArgs e)
        {
        }

        // grid

        private void UnimportedArchivesDGV_SelectionChanged(Object sender, EventArgs e)
        {
            chkSelectAll.Initialize(false);
            GUI_Buttons();
        }

        private void UnimportedArchivesDGV_ShowCellToolTipsChanged()
        {
            BetterToolTip.Active = UnimportedArchivesDGV.ShowCellToolTips = AppContext.settings.ShowToolTips;
        }

        /// <summary>
        /// Central enablement rule, called after every state change that could affect either
        /// button.
        /// </summary>
        private void GUI_Buttons()
        {
            bool running = ProcLooper.IsRunning();
            // In multi-check mode at least one checked, selectable row is needed. Otherwise the
            // grid's current row must be selectable, and a non-selectable or missing current row
            // disables Import.
            bool findStuff = chkSelectArchives.Checked ? (UnimportedArchivesDGV.CountCheckedSelectable() > 0) : (UnimportedArchivesDGV.GetSelectableCurrentItem() != null);
            // Import is enabled only while the worker is idle and there is something to import.
            // Cancel is enabled only while it runs.
            ControlHelper.SetButton(btnSelect, !running & findStuff, AppEvents.ImportUnavailable);
            ControlHelper.SetButton(btnCancel, running, AppEvents.CancelUnavailable);
        }

        // archives folder

        private bool ArchivesFolderExists()
        {
            // An ApplicationException shows an error naming the backup and its archive directory.
            // Any other exception is swallowed silently, and both cases return false.
            bool archivesFolderExists = false;
            try {
                Backup.AssertArchivesCanBeRead();
                archivesFolderExists = true;
            } catch (ApplicationException) {
                ShowError(Messages.ArchivesFolderUnreadablePrefix() + Backup.Name + Messages.ArchivesFolderUnreadableMiddle() + Environment.NewLine + Messages.ArchivesFolderLabel() + Backup.GetArchiveDirectory() + Messages.ArchivesFolderUnreadableSuffix());
            } catch (Exception) {
            }

            return archivesFolderExists;
        }

        /// <summary>
        /// For an entry "dir/x.ext" that passes IsArchiveFile, the check looks up "x" in the
        /// backup's names and adds "x.ext" only when "x" is absent. If enumeration fails partway,
        /// the error is logged and the entries found so far are returned.
        /// </summary>
        private List<String> GetFilesToUnimport()
        {
            List<String> items = new List<String>();
            if (ArchivesFolderExists()) {
                try {
                    foreach (String path in Directory.EnumerateFileSystemEntries(Backup.ArchivesFolder())) {
                        if (ControlHelper.IsArchiveFile(path)) {
                            String noExtension = Path.GetFileNameWithoutExtension(path);
                            // GetArchiveNames is called again for each candidate entry.
                            if (!Backup.GetArchiveNames().Contains(noExtension))
                                items.Add(Path.GetFileName(path));
                        }
                    }
                } catch (Exception ex) {
                    AppContext.LogMessage(Messages.CouldNotListArchives() + ex.Message);
                }
            }
            return items;
        }

        // event: form closing

        private void ImportArchivesDialog_FormClosing(Object sender, FormClosingEventArgs e)
        {
            // Cancels the close only when an import is running and the user declines to stop it.
            // An idle dialog closes without asking.
            if (ProcLooper.IsRunning() && !AskUser(Messages.ConfirmCancelImport())) {
                e.Cancel = true;
            }
        }

        // event: form closed

        protected override void OnClosed(EventArgs e)
        {
            // stop importing

            FormBusyScope.BeginBusy(false, false);
            // Success messages are suppressed only for the duration of the cancel call, then
            // restored.
            Backup.SuppressMsgSuccess = true;
            ProcLooper.Cancel();
            Backup.SuppressMsgSuccess = false;
            FormBusyScope.EndBusy();

            // archive importer

            ProcLooper.StateChanged -= new EventHandler<EventArgs>(ImgConverter_UpdateUIEvent);
            ProcLooper.Completed -= new EventHandler<EventArgs>(ImgConverter_ConversionFinished);
            ProcLooper.ItemChanged -= new EventHandler<ItemChangedArgs>(ImgConverter_ProcessItemProgress);
            ProcLooper.ItemCompleted -= new EventHandler<ItemCompletedArgs>(ImgConverter_ProcessItemCompleted);
            ProcLooper.ResultReported -= new EventHandler<ItemResultEventArgs>(ProcLooper_ResultReported);

            // grid

            UnimportedArchivesDGV.SelectionChanged -= new EventHandler(UnimportedArchivesDGV_SelectionChanged);
            // Detaches the remaining grid handler and calls the grid's OnBeforeLoad before the
            // base close logic runs.
            UnimportedArchivesDGV.OnBeforeLoad();

            base.OnClosed(e);
        }

        // button: refresh

        private void btnRefresh_Click(Object sender, EventArgs e)
        {
            // Repeats the folder scan from Load, so archives added or imported since then appear
            // or disappear.
            FormBusyScope.BeginBusy(false, false);
            List<String> items = GetFilesToUnimport();
            UnimportedArchivesDGV.LoadArchives(items, true);
            FormBusyScope.EndBusy();

            chkSelectAll.Initialize(false);
            GUI_Buttons();
        }

        // button: open archives folder

        private void btnOpenArchivesFolder_Click(Object sender, EventArgs e)
        {
            // A failed attempt to open the folder only beeps and shows no message.
            if (!ControlHelper.OpenFolder(Backup.ArchivesFolder())) {
                AppContext.BeepOnWarning(true);
            }
        }

        // check box: select several archives

        private void chkSelectArchives_CheckedChanged(Object sender, EventArgs e)
        {
            // Checked switches to multi-check mode by showing the grid's check column and the
            // select-all box. Unchecked hides both, and the current row is used instead.
            bool revertSetting = chkSelectArchives.Checked;
            UnimportedArchivesDGV.SetCheckColumnVisible(revertSetting);
            chkSelectAll.Visible = revertSetting;
            GUI_Buttons();
        }

        // button: import

        private void btnSelect_Click(Object sender, EventArgs e)
        {
            // Stays null in single-row mode when there is no selectable current row, which leads
            // to the warning beep below.
            List<ArchiveItem> items = null;
            if (chkSelectArchives.Checked) {
                items = UnimportedArchivesDGV.GetSelectableCheckedItems();
            } else {
                ArchiveItem info = UnimportedArchivesDGV.GetSelectableCurrentItem();
                if (info != null) {
                    items = new List<ArchiveItem>() { info };
                }
            }

            if ((items != null) && (items.Count > 0)) {
                foreach (ArchiveItem item in items) {
                    // Every chosen item is reset to Ready before it is handed to the worker, and
                    // Invalidate repaints the rows with that state.
                    item.State = ArchiveItem.ItemState.Ready;
                }
                UnimportedArchivesDGV.Invalidate();

                ProcLooper.SetItems(items);

                // For example, three checked rows give the started prefix, the counted noun for
                // three archives and the suffix.
                txtReason.Text = Messages.ImportStartedPrefix() + TextFormatter.CountedWord(Messages.ArchiveNoun(), items.Count) + Messages.ImportStartedSuffix();
                GUI_Buttons();
                return;
            }

            // Reached when nothing is selected or checked, and a beep is the only feedback.
            AppContext.BeepOnWarning(true);
        }

        // button: cancel

        private void btnCancel_Click(Object sender, EventArgs e)
        {
            FormBusyScope.BeginBusy(false, false);
            Backup.SuppressMsgSuccess = true;
            ProcLooper.Cancel(true);
            Backup.SuppressMsgSuccess = false;
            FormBusyScope.EndBusy();
        }

        /// <summary>
        /// In single-row mode the current cell decides what Import would take, so the buttons are
        /// recomputed.
        /// </summary>
        private void UnimportedArchivesDGV_CurrentCellChanged(Object sender, EventArgs e)
        {
            GUI_Buttons();
        }

        // select-all check box

        private int UnimportedArchivesDGV_Rows()
        {
            return UnimportedArchivesDGV.CountSelectableItems();
        }

        private int UnimportedArchivesDGV_RowsSelected()
        {
            return UnimportedArchivesDGV.CountCheckedSelectable();
        }

        /// <summary>
        /// Checks or clears every row from the select-all box, then updates the buttons for the new
        /// checked count.
        /// </summary>
        private void AllItemsCheckBox_Select(bool select)
        {
            UnimportedArchivesDGV.SetAllChecked(select);
            GUI_Buttons();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The OK button carries DialogResult.Cancel, so closing through it reports Cancel. The
        /// select-all box and the warning label start hidden: the first is shown by multi-check
        /// mode, and the second is handed to Backup.ItemsMissingStatus in Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ImportArchivesDialog));
            DataGridViewCellStyle headerStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();
            this.btnOK = new Button();
            this.BetterToolTip = new BetterToolTip(this.components);
            this.btnRefresh = new Button();
            this.btnOpenFolder = new Button();
            this.btnSelect = new Button();
            this.chkSelectArchives = new CheckBox();
            this.txtReason = new TextBox();
            this.btnCancel = new Button();
            this.chkSelectAll = new AllItemsCheckBox();
            this.lblStatus = new Label();
            this.lblArchiveSubset = new Label();
            this.UnimportedArchivesDGV = new ArchiveGridView();
            ((ISupportInitialize)this.UnimportedArchivesDGV).BeginInit();
            this.SuspendLayout();
            //
            // btnOK
            //
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.DialogResult = DialogResult.Cancel;
            this.btnOK.Location = new Point(347, 287);
            this.btnOK.Name = Messages.OkButtonName();
            this.btnOK.Size = new Size(57, 23);
            this.btnOK.TabIndex = 9;
            this.btnOK.Text = Messages.OkButtonText();
            this.btnOK.UseVisualStyleBackColor = true;
            //
            // btnRefresh
            //
            this.btnRefresh.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnRefresh.AutoSize = true;
            this.btnRefresh.Location = new Point(11, 287);
            this.btnRefresh.Name = Messages.RefreshButtonName();
            this.btnRefresh.Size = new Size(54, 23);
            this.btnRefresh.TabIndex = 6;
            this.btnRefresh.Text = Messages.RefreshButtonText();
            this.BetterToolTip.SetToolTip(this.btnRefresh, Messages.RefreshButtonToolTip());
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new EventHandler(this.btnRefresh_Click);
            //
            // btnOpenFolder
            //
            this.btnOpenFolder.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnOpenFolder.AutoSize = true;
            this.btnOpenFolder.Location = new Point(71, 287);
            this.btnOpenFolder.Name = Messages.OpenFolderButtonName();
            this.btnOpenFolder.Size = new Size(52, 23);
            this.btnOpenFolder.TabIndex = 7;
            this.btnOpenFolder.Text = Messages.OpenFolderButtonText();
            this.BetterToolTip.SetToolTip(this.btnOpenFolder, Messages.OpenFolderButtonToolTip());
            this.btnOpenFolder.UseVisualStyleBackColor = true;
            this.btnOpenFolder.Click += new EventHandler(this.btnOpenArchivesFolder_Click);
            //
            // btnSelect
            //
            this.btnSelect.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnSelect.FlatStyle = FlatStyle.Flat;
            this.btnSelect.Location = new Point(296, 88);
            this.btnSelect.Name = Messages.ImportButtonName();
            this.btnSelect.Size = new Size(59, 23);
            this.btnSelect.TabIndex = 3;
            this.btnSelect.Text = Messages.ImportButtonText();
            this.BetterToolTip.SetToolTip(this.btnSelect, Messages.ImportButtonToolTip());
            this.btnSelect.UseVisualStyleBackColor = true;
            this.btnSelect.Click += new EventHandler(this.btnSelect_Click);
            //
            // chkSelectArchives
            //
            this.chkSelectArchives.AutoSize = true;
            this.chkSelectArchives.Location = new Point(12, 93);
            this.chkSelectArchives.Name = Messages.SelectArchivesCheckName();
            this.chkSelectArchives.Size = new Size(99, 17);
            this.chkSelectArchives.TabIndex = 1;
            this.chkSelectArchives.Text = Messages.SelectArchivesCheckText();
            this.BetterToolTip.SetToolTip(this.chkSelectArchives, Messages.SelectArchivesCheckToolTip());
            this.chkSelectArchives.UseVisualStyleBackColor = true;
            this.chkSelectArchives.CheckedChanged += new EventHandler(this.chkSelectArchives_CheckedChanged);
            //
            // txtReason
            //
            this.txtReason.Dock = DockStyle.Bottom;
            this.txtReason.Location = new Point(0, 320);
            this.txtReason.Multiline = true;
            this.txtReason.Name = Messages.StatusTextName();
            this.txtReason.ReadOnly = true;
            this.txtReason.Size = new Size(415, 46);
            this.txtReason.TabIndex = 10;
            this.BetterToolTip.SetToolTip(this.txtReason, Messages.StatusTextToolTip());
            //
            // btnCancel
            //
            this.btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnCancel.FlatStyle = FlatStyle.Flat;
            this.btnCancel.Location = new Point(361, 88);
            this.btnCancel.Name = Messages.CancelButtonName();
            this.btnCancel.Size = new Size(42, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = Messages.CancelButtonText();
            this.BetterToolTip.SetToolTip(this.btnCancel, Messages.CancelButtonToolTip());
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            //
            // chkSelectAll
            //
            this.chkSelectAll.AutoSize = true;
            this.chkSelectAll.Location = new Point(113, 93);
            this.chkSelectAll.Name = Messages.SelectAllCheckName();
            this.chkSelectAll.Size = new Size(69, 17);
            this.chkSelectAll.TabIndex = 11;
            this.chkSelectAll.Text = Messages.SelectAllCheckText();
            this.chkSelectAll.ThreeState = true;
            this.BetterToolTip.SetToolTip(this.chkSelectAll, Messages.SelectAllCheckToolTip());
            this.chkSelectAll.UseVisualStyleBackColor = true;
            this.chkSelectAll.Visible = false;
            //
            // lblStatus
            //
            this.lblStatus.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblStatus.BackColor = SystemColors.Info;
            this.lblStatus.BorderStyle = BorderStyle.FixedSingle;
            this.lblStatus.Location = new Point(11, 9);
            this.lblStatus.Name = Messages.InfoLabelName();
            this.lblStatus.Padding = new Padding(4);
            this.lblStatus.Size = new Size(392, 71);
            this.lblStatus.TabIndex = 0;
            this.lblStatus.Text = resources.GetString(Messages.InfoLabelResourceKey());
            this.lblStatus.TextAlign = ContentAlignment.MiddleLeft;
            //
            // lblArchiveSubset
            //
            this.lblArchiveSubset.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lblArchiveSubset.BackColor = SystemColors.Info;
            this.lblArchiveSubset.BorderStyle = BorderStyle.FixedSingle;
            this.lblArchiveSubset.ForeColor = Color.FromArgb(162, 0, 0);
            this.lblArchiveSubset.Location = new Point(129, 282);
            this.lblArchiveSubset.Name = Messages.WarningLabelName();
            this.lblArchiveSubset.Padding = new Padding(3, 0, 0, 0);
            this.lblArchiveSubset.Size = new Size(212, 33);
            this.lblArchiveSubset.TabIndex = 8;
            this.lblArchiveSubset.Text = Messages.WarningLabelText();
            this.lblArchiveSubset.TextAlign = ContentAlignment.MiddleLeft;
            this.lblArchiveSubset.Visible = false;
            //
            // UnimportedArchivesDGV
            //
            this.UnimportedArchivesDGV.AllowUserToAddRows = false;
            this.UnimportedArchivesDGV.AllowUserToDeleteRows = false;
            this.UnimportedArchivesDGV.AllowUserToResizeRows = false;
            this.UnimportedArchivesDGV.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.UnimportedArchivesDGV.BackgroundColor = SystemColors.Control;
            this.UnimportedArchivesDGV.CellBorderStyle = DataGridViewCellBorderStyle.None;
            headerStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            headerStyle.BackColor = SystemColors.Control;
            headerStyle.Font = new Font(Messages.GridFontName(), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            headerStyle.ForeColor = SystemColors.WindowText;
            headerStyle.SelectionBackColor = SystemColors.Highlight;
            headerStyle.SelectionForeColor = SystemColors.HighlightText;
            headerStyle.WrapMode = DataGridViewTriState.False;
            this.UnimportedArchivesDGV.ColumnHeadersDefaultCellStyle = headerStyle;
            this.UnimportedArchivesDGV.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            cellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            cellStyle.BackColor = SystemColors.Control;
            cellStyle.Font = new Font(Messages.GridFontName(), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            cellStyle.ForeColor = SystemColors.ControlText;
            cellStyle.SelectionBackColor = SystemColors.Highlight;
            cellStyle.SelectionForeColor = SystemColors.HighlightText;
            cellStyle.WrapMode = DataGridViewTriState.False;
            this.UnimportedArchivesDGV.DefaultCellStyle = cellStyle;
            this.UnimportedArchivesDGV.Location = new Point(12, 116);
            this.UnimportedArchivesDGV.MultiSelect = false;
            this.UnimportedArchivesDGV.Name = Messages.ArchiveGridName();
            this.UnimportedArchivesDGV.RowHeadersVisible = false;
            this.UnimportedArchivesDGV.RowTemplate.Height = 20;
            this.UnimportedArchivesDGV.SelectionMode = DataGridViewSelectionMode.CellSelect;
            this.UnimportedArchivesDGV.Size = new Size(391, 161);
            this.UnimportedArchivesDGV.StandardTab = true;
            this.UnimportedArchivesDGV.TabIndex = 5;
            this.UnimportedArchivesDGV.CurrentCellChanged += new EventHandler(this.UnimportedArchivesDGV_CurrentCellChanged);
            //
            // ImportArchivesDialog
            //
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(415, 366);
            this.Controls.Add(this.chkSelectAll);
            this.Controls.Add(this.lblArchiveSubset);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.txtReason);
            this.Controls.Add(this.chkSelectArchives);
            this.Controls.Add(this.btnSelect);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.btnOpenFolder);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.UnimportedArchivesDGV);
            this.Controls.Add(this.btnOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(431, 405);
            this.Name = Messages.ImportArchivesDialogName();
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = Messages.ImportArchivesDialogTitle();
            this.FormClosing += new FormClosingEventHandler(this.ImportArchivesDialog_FormClosing);
            this.Load += new EventHandler(this.ImportArchivesDialog_Load);
            ((ISupportInitialize)this.UnimportedArchivesDGV).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
