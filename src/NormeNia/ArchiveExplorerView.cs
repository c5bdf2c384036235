/*
 * Lets the user browse one version of a backup set in an explorer grid, switch set and version
 * through two combo boxes, and hand ticked or selected file groups to a background RestoreWorker.
 * OnFormLoad resolves the BackupSet named in the settings, creates the worker and subscribes to
 * worker and main-control events. OnFormClosed removes exactly those subscriptions, then cancels
 * and unloads the worker. Worker events are marshalled to the UI thread before they touch
 * controls. RefreshButtons recomputes which buttons are enabled from busy state, flat view, the
 * selected path and any difference between the combo boxes and the loaded settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Linq;
using App.Archiving;
using ArchiveStorage;
using Nodes;
using Scheduling;
using AppContext = App.Archiving.AppContext;



namespace NormeNia
{

public class ArchiveExplorerView : View
{
    #region Initialization


    public ArchiveExplorerView()
    {
        InitializeComponent();
    }



    #endregion



    #region Metadata



    // attributes ///////////////////////////////////////////////

    internal BackupSet BackupSet = null!;

    /// <summary>
    /// Stays null until OnFormLoad assigns it, so IsTransferring, StopTransfer and RefreshButtons
    /// must not run before the form has loaded.
    /// </summary>
    private RestoreWorker fileTreeHandler = null!;

    /// <summary>
    /// Set only at the very end of OnFormLoad; SelectAllCheckBox_VisibleChanged checks it so
    /// ItemsChanged events raised during the first load do not re-initialize the select-all box.
    /// </summary>
    private bool hasLoaded;

    /// <summary>
    /// Last status text built by ShowStatusText, including its timestamp prefix when it was
    /// appended; BroadcastContextEvent(string) shows it again when the main control reports a blank
    /// message.
    /// </summary>
    private string currentlyAppendedMessage = string.Empty;



    // properties ///////////////////////////////////////////////

    internal ArchiveExplorerViewSettings CurrentSettings
    {
        // The 'as' cast yields null when Settings is some other type, and every member that reads
        // CurrentSettings would then throw.
        get { return this.Settings as ArchiveExplorerViewSettings; }
    }

    string CurrentArchiveName
    {
        get { return this.CurrentSettings.BackupSetName; }
    }

    internal override bool IsTransferring
    {
        // Reads the worker directly, so this throws if queried before OnFormLoad has created the
        // worker.
        get { return this.fileTreeHandler.IsRunning(); }
    }



    // methods ///////////////////////////////////////////////

    internal override void StopTransfer()
    {
        // Passes false, as StopAndUnloadCurrentArchive does; only OnFormClosed passes true, right
        // before it unloads the worker.
        this.fileTreeHandler.Cancel(false);
    }

    void searchFilesButton_Click(object sender, EventArgs o)
    {
        MainForm.Instance.OpenSearch();
    }

    void OnFormLoad(object sender, EventArgs o)
    {
        // Resolved first because the version check below and every later read of BackupSet depend
        // on this field.
        this.BackupSet = AppContext.backupManager.FindBackupSetByName(this.CurrentArchiveName);

        this.RefreshCurrentArchiveInformation();

        // The worker must exist before RefreshButtons runs further down, since that method calls
        // fileTreeHandler.IsCancelled.
        this.fileTreeHandler = new RestoreWorker();
        this.fileTreeHandler.StateChanged  += this.OnFileTreeHandlerStateChanged;
        this.fileTreeHandler.Completed     += this.OnFileTreeHandlerCompleted;
        this.fileTreeHandler.ItemChanged   += this.OnItemChanged;
        this.fileTreeHandler.ItemCompleted += this.OnItemCompleted;

        // Kept hidden while the grid and combo boxes are filled, and shown again only after
        // RefreshButtons has run.
        this.Visible = false;

        // Each subscription made here has a matching removal in OnFormClosed, so any handler added
        // here needs to be removed there too.
        this.mainControl.RefreshRequested += this.ParentCheckOn;
        this.mainControl.StatusChanged    += this.BroadcastContextEvent;
        this.mainControl.ItemsChanged     += this.SelectAllCheckBox_VisibleChanged;
        this.mainControl.SelectionChanged += this.OnMainControlSelectionChanged;

        // An empty ArchiveTimestamp means no version was chosen, so the latest backup of the set
        // is used before the main control gets the settings; so is a version of another set.
        if (!this.BackupSet.GetArchiveNames().Contains(this.CurrentSettings.ArchiveTimestamp))
        {
            this.CurrentSettings.ArchiveTimestamp = this.BackupSet.GetLatestBackupId();
        }

        // SetSettings has to come before RefreshContents so the grid loads the version chosen just
        // above.
        this.mainControl.SetSettings(this.CurrentSettings);
        // Loads the tree from the root path with no entry focused; NavigateTo is the caller that
        // passes an entry.
        this.mainControl.RefreshContents(Messages.RootPath(), null);

        this.RebindSelectAllGraphics();
        // Selecting the set name here raises OnArchiveSelectedIndexChanged, which fills the
        // version combo. RefreshButtons runs after it because it compares both combos with the
        // settings.
        this.RefreshArchivesList();
        this.InitializeView();
        this.RefreshButtons();

        this.Visible = true;

        this.hasLoaded = true;
    }

    void OnMainControlSelectionChanged(object? sender, EventArgs o)
    {
        this.RefreshButtons();
    }

    void RebindSelectAllGraphics()
    {
        var selectAllCheckBox = this.allItemsCheckBox;

        selectAllCheckBox.GetNumItemsSelected = LeftHandler_SelectAll_Function;
        // The total is checked parents plus unchecked parents, so with 3 checked and 2 unchecked
        // the box sees 3 of 5.
        selectAllCheckBox.GetNumItems = () => LeftHandler_SelectAll_Function() + RightHandler_SelectAll_Function();
        selectAllCheckBox.SelectItems = isChecked => this.mainControl.VisibleGrid.SetAllChecked(isChecked);
        // A click on the box then presses the Refresh Folders button through ParentCheckOn, so the
        // folder list refreshes after every select-all change.
        selectAllCheckBox.Click += ParentCheckOn;
        selectAllCheckBox.TextWhenChecked = Messages.SelectAllText();

        selectAllCheckBox.Initialize(false);
    }

    void RefreshArchivesList()
    {
        this.cbLoadArchive.Items.Clear();

        // The list is rebuilt from the backup manager on every call. The combo is Sorted, so items
        // appear in name order rather than in the order the manager returns them.
        foreach (BackupSet backup in AppContext.backupManager.GetBackupSets())
        {
            this.cbLoadArchive.Items.Add(backup.Name);
        }

        // When the selected index changes, SelectedIndexChanged fires and
        // OnArchiveSelectedIndexChanged refills the version combo.
        this.cbLoadArchive.SelectedItem = this.CurrentSettings.BackupSetName;
    }

    void ParentCheckOn(object? sender, EventArgs o)
    {
        // PerformClick runs the button's Click handler, OnRefreshClickEvent, which calls
        // mainControl.RefreshFolders.
        this.fcbExplorerApply.PerformClick();
    }

    void BroadcastContextEvent(object? sender, OptionEntry o)
    {
        // An enabled entry's key becomes a timestamped status line. A disabled entry's key goes to
        // the string overload, which either shows the key unchanged or restores the stored message
        // when the key is blank.
        if (o.IsEnabled)
        {
            this.ShowStatusText(o.Key, true);
        }
        else
        {
            this.BroadcastContextEvent(o.Key);
        }
    }

    void BroadcastContextEvent(string? message)
    {
        if (!String.IsNullOrWhiteSpace(message))
        {
            // A non-blank message goes straight to the label: it leaves the stored message alone
            // and ignores the main control's status lock.
            this.closeMessageLabel.Text = message;
        }
        else
        {
            // append is false because the stored text already carries its prefix; passing true
            // would add a second timestamp.
            this.ShowStatusText(this.currentlyAppendedMessage, false);
        }
    }

    internal void ShowStatusText(string message, bool append = true)
    {
        // Cleared first, so a blank or whitespace message leaves the stored text empty and blanks
        // the label when the status is not locked.
        this.currentlyAppendedMessage = string.Empty;

        if (!String.IsNullOrWhiteSpace(message))
        {
            if (append)
            {
                // The prefix is the current ISO date followed by the separator, placed in front of
                // the message.
                this.currentlyAppendedMessage = DateFormatter.ToIsoDateString(DateTime.Now) + Messages.StatusSeparator();
            }
            this.currentlyAppendedMessage += message;
        }

        // The stored text changes even while the status is locked, so a later restore through
        // BroadcastContextEvent shows the newest message.
        if (!this.mainControl.IsStatusLocked())
        {
            this.closeMessageLabel.Text = this.currentlyAppendedMessage;
        }
    }

    void OnFileTreeHandlerStateChanged(object? o, EventArgs o2)
    {
        // Worker events can arrive off the UI thread, so each handler routes its work through
        // UiDispatcher before touching controls.
        UiDispatcher.TryRunOnUiThread(this, this.HandleWorkerStateChanged);
    }

    void OnFileTreeHandlerCompleted(object? o, EventArgs o2)
    {
        UiDispatcher.TryRunOnUiThread(this, this.HandleWorkerCompleted);
    }

    void OnItemChanged(object? o, ItemChangedArgs e)
    {
        UiDispatcher.TryRunOnUiThread(this, () => this.ShowItemMessage(e.GetValue()));
    }

    void OnItemCompleted(object? o, ItemCompletedArgs e)
    {
        // Unlike the other worker events, item completion goes through UiDispatcher.Invoke instead
        // of TryRunOnUiThread.
        UiDispatcher.Invoke(this, () => this.ShowResultMessage(e.GetText()));
    }

    void OnWorkerStateChanged()
    {
        this.RefreshButtons();
    }

    void OnWorkerCompleted()
    {
        // Raises the application-wide state change first, then refreshes this view's buttons.
        AppContext.RaiseStateChanged();
        this.RefreshButtons();
    }

    void ShowItemMessage(string message)
    {
        this.ShowStatusText(message, true);
    }

    void ShowResultMessage(string message)
    {
        this.ShowMessage(message);
    }

    void UnloadArchiveButton_Click(object sender, EventArgs o)
    {
        this.StopAndUnloadCurrentArchive();
    }

    internal override void BeginUpdate()
    {
        // Grids stay suspended during the layout refresh and are resumed right after it.
        this.mainControl.SuspendGrids();
        ControlHelper.RefreshLayout(this);
        this.mainControl.ResumeGrids();
    }

    internal override void BeginUpdateWithFlag(bool flag)
    {
        this.mainControl.SuspendGrids();
        ControlHelper.RefreshLayout(this, flag);
        this.mainControl.ResumeGrids();
    }

    void RefreshButtons()
    {
        bool busy = this.IsBusy();
        bool stopping = this.fileTreeHandler.IsCancelled();
        // The unload button works as the stop control: it is enabled only while busy and not
        // already cancelled.
        ControlHelper.SetEnabled(this.unloadArchiveButton, busy && !stopping, AppEvents.StopColor);

        // hasSelectedPath only affects the extract-folder button below.
        bool hasSelectedPath = !string.IsNullOrEmpty(this.mainControl.GetSelectedPath());
        ControlHelper.SetEnabled(this.deleteFilesButton, !busy, AppEvents.ActionColor);
        ControlHelper.SetEnabled(this.endActionButton, !busy, AppEvents.ActionColor);

        bool flatView = this.CurrentSettings.FlatView;
        // Restore and extract-folder are disabled in flat view, matching RequireFlatView(false) in
        // their click handlers.
        ControlHelper.SetEnabled(this.restoreSelectedButton, !busy && !flatView, AppEvents.ActionColor);
        ControlHelper.SetEnabled(this.extractFolderButton, !busy && hasSelectedPath && !flatView, AppEvents.ActionColor);

        this.optTreeSearch.Enabled = this.allItemsCheckBox.Enabled = !busy;

        // Casting a null SelectedItem gives null, which differs from a non-null setting. So with
        // set A and version v1 loaded, picking version v2, or leaving the version combo empty,
        // enables Load.
        bool selectionChanged = this.CurrentSettings.BackupSetName != (string)this.cbLoadArchive.SelectedItem
            || this.CurrentSettings.ArchiveTimestamp != (string)this.cbLoadBackup.SelectedItem;
        ControlHelper.SetEnabled(this.loadArchiveButton, !busy && selectionChanged, AppEvents.ActionColor);
    }

    internal override void ApplyOptions()
    {
        this.defaultToolTip.Active = AppContext.settings.ShowToolTips;
        this.TreeSearchCheckbox.Checked = this.CurrentSettings.ShowFileCounts;
        this.flatViewCheckbox.Checked = this.CurrentSettings.FlatView;
        this.mainControl.ApplyOptions();
    }

    internal override void ResetSelection()
    {
        // Puts the combo boxes back to the loaded set and version, discarding any choice the user
        // made without pressing Load.
        this.CurrentSettings.BackupSetName = this.BackupSet.Name;

        this.RefreshArchivesList();

        this.cbLoadArchive.SelectedItem = this.CurrentSettings.BackupSetName;
        this.cbLoadBackup.SelectedItem = this.CurrentSettings.ArchiveTimestamp;

        this.RefreshCurrentArchiveInformation();
        this.RefreshButtons();
    }

    void RefreshCurrentArchiveInformation()
    {
        this.Text = Messages.TitlePrefix() + this.CurrentSettings.BackupSetName;
    }

    internal override void OnBackupSetChanged(BackupSet backupSet)
    {
        this.ReloadView();
    }

    internal override void Reload()
    {
        // Closes the view when the backup set reports no access; nothing else is refreshed in that
        // case.
        if (!this.BackupSet.GetAccess())
        {
            this.Close();
            return;
        }

        // When the stored version yields no timestamps, the view falls back to the set's latest
        // backup id.
        if (this.BackupSet.GetBackupDateTimeStamps(this.CurrentSettings.ArchiveTimestamp, true).Count == 0)
        {
            this.CurrentSettings.ArchiveTimestamp = this.BackupSet.GetLatestBackupId();
        }

        this.RefreshArchivesList();

        this.cbLoadArchive.SelectedItem = this.CurrentSettings.BackupSetName;

        // Fills the version combo from the loaded set, replacing whatever
        // OnArchiveSelectedIndexChanged put there when the set combo was reselected.
        this.RefreshArchiveLoadComboItems();

        this.cbLoadBackup.SelectedItem = this.CurrentSettings.ArchiveTimestamp;

        this.RefreshCurrentArchiveInformation();
        this.RefreshButtons();

        this.mainControl.OnViewActivate();
    }

    void OnFormClosed(object sender, FormClosedEventArgs o)
    {
        this.mainControl.StatusChanged    -= this.BroadcastContextEvent;
        this.mainControl.RefreshRequested -= this.ParentCheckOn;
        this.mainControl.ItemsChanged     -= this.SelectAllCheckBox_VisibleChanged;
        this.mainControl.SelectionChanged -= this.OnMainControlSelectionChanged;
        // The grids are unloaded only after the main-control handlers have been removed.
        this.mainControl.UnloadGrids();

        this.fileTreeHandler.StateChanged  -= this.OnFileTreeHandlerStateChanged;
        this.fileTreeHandler.Completed     -= this.OnFileTreeHandlerCompleted;
        this.fileTreeHandler.ItemChanged   -= this.OnItemChanged;
        this.fileTreeHandler.ItemCompleted -= this.OnItemCompleted;
        // Cancel(true) comes before Unload, and the worker's handlers are removed first so no
        // event reaches a closed form.
        this.fileTreeHandler.Cancel(true);
        this.fileTreeHandler.Unload();

        // Forces a garbage collection once the grids and worker have been released.
        System.GC.Collect();
    }

    void RefreshComboBoxAtUnfolding(object? sender, EventArgs o)
    {
        ComboBox? comboBox;
        // Senders that are not a ComboBox are ignored.
        if ((comboBox = sender as ComboBox) != null)
        {
            ComboHelper.MeasureBiggestItem(comboBox);
        }
    }

    void OnArchiveSelectedIndexChanged(object sender, EventArgs o)
    {
        this.cbLoadBackup.Items.Clear();

        if (this.cbLoadArchive.SelectedItem != null)
        {
            string? currentArchiveName = this.cbLoadArchive.SelectedItem as string;

            BackupSet? selectedBackup = AppContext.backupManager.FindBackupSetByName(currentArchiveName);
            if (selectedBackup != null)
            {
                // Version ids are listed in descending string order, so ids "12" and "3" appear as
                // "3" then "12".
                this.cbLoadBackup.Items.AddRange(selectedBackup.GetArchiveNames().OrderByDescending(id => id).ToArray());

                // For the loaded set, the loaded version stays preselected; for any other set,
                // that set's latest backup id is preselected.
                if (this.BackupSet.Name == currentArchiveName)
                {
                    this.cbLoadBackup.SelectedItem = this.CurrentSettings.ArchiveTimestamp;
                }
                else
                {
                    this.cbLoadBackup.SelectedItem = selectedBackup.GetLatestBackupId();
                }
            }
        }

        this.RefreshButtons();
    }

    void RefreshArchiveLoadComboItems()
    {
        this.cbLoadBackup.Items.Clear();

        this.cbLoadBackup.Items.AddRange(this.BackupSet.GetArchiveNames().OrderByDescending(id => id).ToArray());

        this.cbLoadBackup.SelectedItem = this.CurrentSettings.ArchiveTimestamp;
    }

    void OnArchiveChanged(object sender, EventArgs o)
    {
        this.RefreshButtons();
    }

    void LoadButton_Click(object sender, EventArgs o)
    {
        if (this.cbLoadBackup.SelectedItem == null)
        {
            AppContext.BeepOnWarning(true);
            return;
        }

        // While busy, the view continues only when the confirmation ShowMessage returns true. The
        // worker is then cancelled even if the lookup below fails.
        if (!this.IsBusy() || this.ShowMessage(Messages.ConfirmStopTransfer(), false))
        {
            this.StopAndUnloadCurrentArchive();

            string archiveName = (string)this.cbLoadArchive.SelectedItem;
            BackupSet? backupSet = AppContext.backupManager.FindBackupSetByName(archiveName);

            // The chosen set must exist and hold at least one archive; otherwise nothing changes
            // except a warning beep.
            if (backupSet != null && backupSet.GetArchiveNames().Count > 0)
            {
                this.CurrentSettings.BackupSetName = archiveName;
                this.BackupSet = backupSet;
                this.CurrentSettings.ArchiveTimestamp = (string)this.cbLoadBackup.SelectedItem;

                this.RefreshCurrentArchiveInformation();
                this.mainControl.RefreshContents(Messages.RootPath(), null);
                this.RefreshButtons();
                return;
            }

            AppContext.BeepOnWarning(true);
        }
    }

    internal void NavigateTo(BackupArchive archive, FileEntry? entry = null)
    {
        // The view acts only when the archive's name is among the versions listed for the loaded
        // set; any other archive is silently ignored.
        if (this.cbLoadBackup.Items.Contains(archive.ArchiveName))
        {
            if (this.CurrentSettings.ArchiveTimestamp != archive.ArchiveName)
            {
                // The chained assignment updates the settings and the combo together; the combo
                // change triggers OnArchiveChanged, which refreshes the buttons.
                this.cbLoadBackup.SelectedItem = this.CurrentSettings.ArchiveTimestamp = archive.ArchiveName;
                this.RefreshCurrentArchiveInformation();
            }

            this.mainControl.RefreshContents(archive.BaseName, entry);
            this.RefreshButtons();
        }
    }

    void StopAndUnloadCurrentArchive()
    {
        // Cancels the worker without unloading anything, then refreshes the buttons so they
        // reflect the cancelled state.
        this.fileTreeHandler.Cancel(false);
        this.RefreshButtons();
    }

    void TreeSearchCheckbox_CheckedChanged(object sender, EventArgs o)
    {
        this.CurrentSettings.ShowFileCounts = this.TreeSearchCheckbox.Checked;
        this.mainControl.RefreshEditToolbarVisibility(this.CurrentSettings.ShowFileCounts);
    }

    void FlatViewCheckbox_CheckedChanged(object sender, EventArgs o)
    {
        this.CurrentSettings.FlatView = this.flatViewCheckbox.Checked;
        // The settings are pushed again before RefreshFolders because the grid reads FlatView from
        // them. The buttons refresh afterwards because restore and extract depend on flat view.
        this.mainControl.SetSettings(this.CurrentSettings);
        this.mainControl.RefreshFolders();
        this.RefreshButtons();
    }

    void ExportButton_Click(object sender, EventArgs o)
    {
        // ExportRows returns a text that is shown as a timestamped status line.
        this.ShowStatusText(this.mainControl.VisibleGrid.ExportRows());
    }

    void openBackupBankButton_Click(object sender, EventArgs o)
    {
        MainForm.Instance.OpenBackupBankView();
    }

    void OnRefreshClickEvent(object? sender, EventArgs e)
    {
        this.mainControl.RefreshFolders();
    }

    void CopySelectionButton_Click(object sender, EventArgs o)
    {
        if (!ControlHelper.TryCopyToClipboard(this.mainControl.GetSelectedItems()))
        {
            AppContext.BeepOnWarning(true);
        }
    }

    void ShowBackupDetailsButton_Click(object sender, EventArgs o)
    {
        MainForm.Instance.ShowBackupDetails(this.BackupSet);
    }

    void VerifyButton_Click(object sender, EventArgs o)
    {
        MainForm.Instance.VerifyItems(this.mainControl.GetSelectedItems());
    }

    void RecoveryCheckbox_CheckedChanged(object sender, EventArgs o)
    {
        bool isChecked = this.recoveryCheckbox.Checked;
        // The unload button and the header bar are shown or hidden together. Unchecking also
        // clears optTreeSearch, whose handler then hides the grid checkboxes and the select-all
        // box.
        this.unloadArchiveButton.Visible = this.headerShortcutsBar.Visible = isChecked;

        if (!isChecked)
        {
            this.optTreeSearch.Checked = false;
        }
    }

    void OptTreeSearch_CheckedChanged(object sender, EventArgs o)
    {
        bool isChecked = this.optTreeSearch.Checked;
        // The select-all box is visible only while grid checkboxes are shown.
        this.mainControl.ShowCheckBoxes(isChecked);
        this.allItemsCheckBox.Visible = isChecked;

        this.RefreshButtons();
    }

    void SelectAllCheckBox_VisibleChanged(object? o, EventArgs o2)
    {
        if (this.hasLoaded)
        {
            this.allItemsCheckBox.Initialize(false);
        }
    }

    void RestoreInPlaceButton_Click(object? sender, EventArgs o)
    {
        this.RestoreTickedFiles(false);
    }

    void RestoreToChosenFolderButton_Click(object? sender, EventArgs o)
    {
        this.RestoreTickedFiles(true);
    }

    void RestoreTickedFiles(bool promptDestination)
    {
        if (!this.RejectIfBusy())
        {
            // Takes the ticked groups from the left visible grid; promptDestination is passed
            // through to the worker.
            List<FileGroup> groups = this.mainControl.GetLeftVisibleGridArgs();

            this.WithCheckExecuteTargetActionAsync(groups, promptDestination);
        }
    }

    internal void WithCheckExecuteTargetActionAsync(List<FileGroup> groups, bool promptDestination)
    {
        // When this checkbox is checked, groups are rebased against the main control's root groups
        // before they are counted.
        if (this.initiallyInjectSelectionOnTargetViewLoad.Checked)
        {
            groups = FileGroup.RebaseGroups(groups, this.mainControl.RootGroups);
        }

        // Groups reach the worker's Prepare only when their total item count is above zero;
        // otherwise the user sees the nothing-selected message.
        if (GroupExtensions.TotalItemCount(groups) > 0)
        {
            this.fileTreeHandler.Prepare(groups, promptDestination);
            return;
        }

        this.ShowMessage(Messages.NothingSelected());
    }

    /// <summary>
    /// Checks run in order: optional rebase, source path, target path, then item count.
    /// Whitespace-only paths are rejected with their own message.
    /// </summary>
    void ExtractTo(List<FileGroup> groups, string sourcePath, string targetPath)
    {
        if (this.initiallyInjectSelectionOnTargetViewLoad.Checked)
        {
            groups = FileGroup.RebaseGroups(groups, this.mainControl.RootGroups);
        }

        if (string.IsNullOrWhiteSpace(sourcePath))
        {
            this.ShowMessage(Messages.NoSourcePath());
            return;
        }

        if (string.IsNullOrWhiteSpace(targetPath))
        {
            this.ShowMessage(Messages.NoTargetPath());
            return;
        }

        if (GroupExtensions.TotalItemCount(groups) > 0)
        {
            this.fileTreeHandler.Prepare(groups, sourcePath, targetPath);
            return;
        }

        this.ShowMessage(Messages.NothingSelectedForExtraction());
    }

    /// <summary>
    /// Returns true and beeps when busy, so callers go ahead only on false.
    /// </summary>
    bool RejectIfBusy()
    {
        bool busy = this.IsBusy();
        if (busy)
        {
            AppContext.BeepOnWarning(true);
        }
        return busy;
    }

    /// <summary>
    /// Returns true when the current flat-view setting equals the requested one. Callers pass
    /// false, so in flat view they beep and stop.
    /// </summary>
    bool RequireFlatView(bool flatView)
    {
        bool matches = flatView == this.CurrentSettings.FlatView;
        if (!matches)
        {
            AppContext.BeepOnWarning(true);
        }
        return matches;
    }

    /// <summary>
    /// Internal, so code outside this form can trigger it too. It applies the same guards as the
    /// extract-folder handler.
    /// </summary>
    internal void RestoreSelectedButton_Click(object sender, EventArgs o)
    {
        if (!this.RejectIfBusy() && this.RequireFlatView(false))
        {
            List<FileGroup> groups = this.mainControl.GetSelectedGroups();
            this.WithCheckExecuteTargetActionAsync(groups, false);
        }
    }

    void ExtractFolderButton_Click(object sender, EventArgs o)
    {
        if (!this.RejectIfBusy() && this.RequireFlatView(false))
        {
            string sourcePath = this.mainControl.GetSelectedPath();
            // A missing selected path beeps before any dialog opens.
            if (string.IsNullOrEmpty(sourcePath))
            {
                AppContext.BeepOnWarning(true);
                return;
            }

            ExplorerTargetFolderDialog dialog = new ExplorerTargetFolderDialog();
            dialog.SetSourcePath(sourcePath);
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                // Groups are read after the dialog closes, so they reflect the selection at that
                // moment.
                List<FileGroup> groups = this.mainControl.GetSelectedGroups();
                this.ExtractTo(groups, sourcePath, dialog.GetTargetPath());
            }
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (this.components != null))
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Holds the tooltip component and is disposed in Dispose.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Button searchFilesButton;
    private BetterToolTip defaultToolTip;
    private ExplorerMainControl mainControl;
    private System.Windows.Forms.Panel statusStrip1;
    private StableLabel closeMessageLabel;
    private System.Windows.Forms.Label loadArchiveLabel;
    private System.Windows.Forms.ComboBox cbLoadArchive;
    private System.Windows.Forms.Label loadBackupLabel;
    private System.Windows.Forms.ComboBox cbLoadBackup;
    private System.Windows.Forms.Button loadArchiveButton;
    private System.Windows.Forms.Button fcbExplorerApply;
    private System.Windows.Forms.Button grabCapturedFilesToClipboardButton;
    private System.Windows.Forms.Button extractFilesButton;
    private System.Windows.Forms.Button verifyFilesButton;
    private System.Windows.Forms.Button openBackupUnsaveBankButton;
    private System.Windows.Forms.CheckBox TreeSearchCheckbox;
    private System.Windows.Forms.CheckBox flatViewCheckbox;
    private System.Windows.Forms.Button exportButton;
    private System.Windows.Forms.Button endActionButton;
    private System.Windows.Forms.Button deleteFilesButton;
    private System.Windows.Forms.CheckBox optTreeSearch;
    private System.Windows.Forms.Button extractFolderButton;
    private System.Windows.Forms.Button restoreSelectedButton;
    private System.Windows.Forms.Panel headerShortcutsBar;
    private System.Windows.Forms.Panel recoveryBar;
    private System.Windows.Forms.CheckBox recoveryCheckbox;
    private System.Windows.Forms.CheckBox initiallyInjectSelectionOnTargetViewLoad;
    private System.Windows.Forms.Button unloadArchiveButton;
    private AllItemsCheckBox allItemsCheckBox;

    /// <summary>
    /// Builds the layout: recoveryBar at the top, headerShortcutsBar below it and hidden until
    /// quick launch is checked, the main control filling the middle, and the status panel at the
    /// bottom. Load and FormClosed are wired here.
    /// </summary>
    void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        searchFilesButton = new System.Windows.Forms.Button();
        defaultToolTip = new BetterToolTip(components);
        cbLoadArchive = new System.Windows.Forms.ComboBox();
        cbLoadBackup = new System.Windows.Forms.ComboBox();
        fcbExplorerApply = new System.Windows.Forms.Button();
        grabCapturedFilesToClipboardButton = new System.Windows.Forms.Button();
        extractFilesButton = new System.Windows.Forms.Button();
        verifyFilesButton = new System.Windows.Forms.Button();
        openBackupUnsaveBankButton = new System.Windows.Forms.Button();
        TreeSearchCheckbox = new System.Windows.Forms.CheckBox();
        flatViewCheckbox = new System.Windows.Forms.CheckBox();
        exportButton = new System.Windows.Forms.Button();
        endActionButton = new System.Windows.Forms.Button();
        deleteFilesButton = new System.Windows.Forms.Button();
        optTreeSearch = new System.Windows.Forms.CheckBox();
        extractFolderButton = new System.Windows.Forms.Button();
        restoreSelectedButton = new System.Windows.Forms.Button();
        recoveryCheckbox = new System.Windows.Forms.CheckBox();
        initiallyInjectSelectionOnTargetViewLoad = new System.Windows.Forms.CheckBox();
        unloadArchiveButton = new System.Windows.Forms.Button();
        allItemsCheckBox = new AllItemsCheckBox();
        mainControl = new ExplorerMainControl();
        statusStrip1 = new System.Windows.Forms.Panel();
        closeMessageLabel = new StableLabel();
        loadArchiveLabel = new System.Windows.Forms.Label();
        loadBackupLabel = new System.Windows.Forms.Label();
        loadArchiveButton = new System.Windows.Forms.Button();
        headerShortcutsBar = new System.Windows.Forms.Panel();
        recoveryBar = new System.Windows.Forms.Panel();
        statusStrip1.SuspendLayout();
        headerShortcutsBar.SuspendLayout();
        recoveryBar.SuspendLayout();
        this.SuspendLayout();
        // 
        // searchFilesButton
        // 
        searchFilesButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        searchFilesButton.AutoSize = true;
        searchFilesButton.Location = new System.Drawing.Point(663, 5);
        searchFilesButton.Name = "searchFilesButton";
        searchFilesButton.Size = new System.Drawing.Size(82, 23);
        searchFilesButton.TabIndex = 6;
        searchFilesButton.Text = "Search Files";
        defaultToolTip.SetToolTip(searchFilesButton, "Load selected archive");
        searchFilesButton.UseVisualStyleBackColor = true;
        searchFilesButton.Click += searchFilesButton_Click;
        // 
        // cbLoadArchive
        // 
        cbLoadArchive.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
        cbLoadArchive.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        cbLoadArchive.FormattingEnabled = true;
        cbLoadArchive.Location = new System.Drawing.Point(76, 6);
        cbLoadArchive.Name = "cbLoadArchive";
        cbLoadArchive.Size = new System.Drawing.Size(221, 21);
        cbLoadArchive.Sorted = true;
        cbLoadArchive.TabIndex = 1;
        defaultToolTip.SetToolTip(cbLoadArchive, "Select archive to load");
        cbLoadArchive.DropDown += RefreshComboBoxAtUnfolding;
        cbLoadArchive.SelectedIndexChanged += OnArchiveSelectedIndexChanged;
        // 
        // cbLoadBackup
        // 
        cbLoadBackup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        cbLoadBackup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        cbLoadBackup.FormattingEnabled = true;
        cbLoadBackup.Location = new System.Drawing.Point(362, 6);
        cbLoadBackup.Name = "cbLoadBackup";
        cbLoadBackup.Size = new System.Drawing.Size(124, 21);
        cbLoadBackup.TabIndex = 3;
        defaultToolTip.SetToolTip(cbLoadBackup, "Select Backup");
        cbLoadBackup.SelectedIndexChanged += OnArchiveChanged;
        // 
        // fcbExplorerApply
        // 
        fcbExplorerApply.AutoSize = true;
        fcbExplorerApply.Location = new System.Drawing.Point(6, 34);
        fcbExplorerApply.Name = "fcbExplorerApply";
        fcbExplorerApply.Size = new System.Drawing.Size(93, 23);
        fcbExplorerApply.TabIndex = 7;
        fcbExplorerApply.Text = "Refresh Folders";
        defaultToolTip.SetToolTip(fcbExplorerApply, "Refresh folder list to match selected search criteria");
        fcbExplorerApply.UseVisualStyleBackColor = true;
        fcbExplorerApply.Click += OnRefreshClickEvent;
        // 
        // grabCapturedFilesToClipboardButton
        // 
        grabCapturedFilesToClipboardButton.AutoSize = true;
        grabCapturedFilesToClipboardButton.Location = new System.Drawing.Point(187, 34);
        grabCapturedFilesToClipboardButton.Name = "grabCapturedFilesToClipboardButton";
        grabCapturedFilesToClipboardButton.Size = new System.Drawing.Size(96, 23);
        grabCapturedFilesToClipboardButton.TabIndex = 9;
        grabCapturedFilesToClipboardButton.Text = "Copy Selection";
        defaultToolTip.SetToolTip(grabCapturedFilesToClipboardButton, "Gather selected paths in a standard copy collection. Enables quick access to paste file system references in the file explorer or other software");
        grabCapturedFilesToClipboardButton.UseVisualStyleBackColor = true;
        grabCapturedFilesToClipboardButton.Click += ShowBackupDetailsButton_Click;
        // 
        // extractFilesButton
        // 
        extractFilesButton.AutoSize = true;
        extractFilesButton.Location = new System.Drawing.Point(105, 34);
        extractFilesButton.Name = "extractFilesButton";
        extractFilesButton.Size = new System.Drawing.Size(76, 23);
        extractFilesButton.TabIndex = 8;
        extractFilesButton.Text = "Extract To";
        defaultToolTip.SetToolTip(extractFilesButton, "Select extraction destination");
        extractFilesButton.UseVisualStyleBackColor = true;
        extractFilesButton.Click += CopySelectionButton_Click;
        // 
        // verifyFilesButton
        // 
        verifyFilesButton.AutoSize = true;
        verifyFilesButton.Location = new System.Drawing.Point(289, 34);
        verifyFilesButton.Name = "verifyFilesButton";
        verifyFilesButton.Size = new System.Drawing.Size(100, 23);
        verifyFilesButton.TabIndex = 10;
        verifyFilesButton.Text = "Verify Extraction";
        defaultToolTip.SetToolTip(verifyFilesButton, "Collect available info on selected backup and it's matching files. Extraction will fail if broken binaries are detected");
        verifyFilesButton.UseVisualStyleBackColor = true;
        verifyFilesButton.Click += VerifyButton_Click;
        // 
        // openBackupUnsaveBankButton
        // 
        openBackupUnsaveBankButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        openBackupUnsaveBankButton.AutoSize = true;
        openBackupUnsaveBankButton.Location = new System.Drawing.Point(589, 5);
        openBackupUnsaveBankButton.Name = "openBackupUnsaveBankButton";
        openBackupUnsaveBankButton.Size = new System.Drawing.Size(70, 23);
        openBackupUnsaveBankButton.TabIndex = 5;
        openBackupUnsaveBankButton.Text = "Bank View";
        defaultToolTip.SetToolTip(openBackupUnsaveBankButton, "Return to Backup Bank");
        openBackupUnsaveBankButton.UseVisualStyleBackColor = true;
        openBackupUnsaveBankButton.Click += openBackupBankButton_Click;
        // 
        // TreeSearchCheckbox
        // 
        TreeSearchCheckbox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        TreeSearchCheckbox.AutoSize = true;
        TreeSearchCheckbox.Location = new System.Drawing.Point(641, 38);
        TreeSearchCheckbox.Name = "TreeSearchCheckbox";
        TreeSearchCheckbox.Size = new System.Drawing.Size(104, 17);
        TreeSearchCheckbox.TabIndex = 12;
        TreeSearchCheckbox.Text = "Enable Editing";
        defaultToolTip.SetToolTip(TreeSearchCheckbox, ToolTips.ExplorerEnableEditing);
        TreeSearchCheckbox.UseVisualStyleBackColor = true;
        TreeSearchCheckbox.CheckedChanged += TreeSearchCheckbox_CheckedChanged;
        // 
        // flatViewCheckbox
        // 
        flatViewCheckbox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        flatViewCheckbox.AutoSize = true;
        flatViewCheckbox.Location = new System.Drawing.Point(603, 5);
        flatViewCheckbox.Name = "flatViewCheckbox";
        flatViewCheckbox.Size = new System.Drawing.Size(46, 17);
        flatViewCheckbox.TabIndex = 13;
        flatViewCheckbox.Text = System.Windows.Forms.View.List.ToString();
        flatViewCheckbox.UseVisualStyleBackColor = true;
        flatViewCheckbox.CheckedChanged += FlatViewCheckbox_CheckedChanged;
        // 
        // exportButton
        // 
        exportButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        exportButton.AutoSize = true;
        exportButton.Location = new System.Drawing.Point(655, 2);
        exportButton.Name = "exportButton";
        exportButton.Size = new System.Drawing.Size(89, 23);
        exportButton.TabIndex = 14;
        exportButton.Text = Messages.SaveMenuText();
        exportButton.UseVisualStyleBackColor = true;
        exportButton.Click += ExportButton_Click;
        // 
        // endActionButton
        // 
        endActionButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        endActionButton.AutoSize = true;
        endActionButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        endActionButton.Location = new System.Drawing.Point(641, 3);
        endActionButton.Name = "endActionButton";
        endActionButton.Size = new System.Drawing.Size(105, 25);
        endActionButton.TabIndex = 7;
        endActionButton.Text = "End Process";
        defaultToolTip.SetToolTip(endActionButton, "Abort running tasks");
        endActionButton.UseVisualStyleBackColor = true;
        endActionButton.Click += RestoreToChosenFolderButton_Click;
        // 
        // deleteFilesButton
        // 
        deleteFilesButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        deleteFilesButton.AutoSize = true;
        deleteFilesButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        deleteFilesButton.Location = new System.Drawing.Point(555, 3);
        deleteFilesButton.Name = "deleteFilesButton";
        deleteFilesButton.Size = new System.Drawing.Size(80, 25);
        deleteFilesButton.TabIndex = 6;
        deleteFilesButton.Text = "Delete File";
        defaultToolTip.SetToolTip(deleteFilesButton, "Select destination for moving selected file backups");
        deleteFilesButton.UseVisualStyleBackColor = true;
        deleteFilesButton.Click += RestoreInPlaceButton_Click;
        // 
        // optTreeSearch
        // 
        optTreeSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        optTreeSearch.AutoSize = true;
        optTreeSearch.Location = new System.Drawing.Point(453, 8);
        optTreeSearch.Name = "optTreeSearch";
        optTreeSearch.Size = new System.Drawing.Size(99, 17);
        optTreeSearch.TabIndex = 5;
        optTreeSearch.Text = "Open File tree";
        defaultToolTip.SetToolTip(optTreeSearch, "Displays file list when there's only one backup folder in a backup");
        optTreeSearch.UseVisualStyleBackColor = true;
        optTreeSearch.CheckedChanged += OptTreeSearch_CheckedChanged;
        // 
        // extractFolderButton
        // 
        extractFolderButton.AutoSize = true;
        extractFolderButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        extractFolderButton.Location = new System.Drawing.Point(101, 3);
        extractFolderButton.Name = "extractFolderButton";
        extractFolderButton.Size = new System.Drawing.Size(113, 25);
        extractFolderButton.TabIndex = 1;
        extractFolderButton.Text = "Accessoire Menu";
        defaultToolTip.SetToolTip(extractFolderButton, "Additional tools & settings");
        extractFolderButton.UseVisualStyleBackColor = true;
        extractFolderButton.Click += ExtractFolderButton_Click;
        // 
        // restoreSelectedButton
        // 
        restoreSelectedButton.AutoSize = true;
        restoreSelectedButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        restoreSelectedButton.Location = new System.Drawing.Point(7, 3);
        restoreSelectedButton.Name = "restoreSelectedButton";
        restoreSelectedButton.Size = new System.Drawing.Size(88, 25);
        restoreSelectedButton.TabIndex = 0;
        restoreSelectedButton.Text = "Settings";
        defaultToolTip.SetToolTip(restoreSelectedButton, "Settings for backups and visual appeareance");
        restoreSelectedButton.UseVisualStyleBackColor = true;
        restoreSelectedButton.Click += RestoreSelectedButton_Click;
        // 
        // recoveryCheckbox
        // 
        recoveryCheckbox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        recoveryCheckbox.AutoSize = true;
        recoveryCheckbox.Location = new System.Drawing.Point(507, 38);
        recoveryCheckbox.Name = "recoveryCheckbox";
        recoveryCheckbox.Size = new System.Drawing.Size(128, 17);
        recoveryCheckbox.TabIndex = 11;
        recoveryCheckbox.Text = "Enable Quick Launch";
        defaultToolTip.SetToolTip(recoveryCheckbox, ToolTips.ExplorerEnableQuickLaunch);
        recoveryCheckbox.UseVisualStyleBackColor = true;
        recoveryCheckbox.CheckedChanged += RecoveryCheckbox_CheckedChanged;
        // 
        // initiallyInjectSelectionOnTargetViewLoad
        // 
        initiallyInjectSelectionOnTargetViewLoad.AutoSize = true;
        initiallyInjectSelectionOnTargetViewLoad.Location = new System.Drawing.Point(222, 8);
        initiallyInjectSelectionOnTargetViewLoad.Name = "initiallyInjectSelectionOnTargetViewLoad";
        initiallyInjectSelectionOnTargetViewLoad.Size = new System.Drawing.Size(98, 17);
        initiallyInjectSelectionOnTargetViewLoad.TabIndex = 2;
        initiallyInjectSelectionOnTargetViewLoad.Text = "Select【T#?】";
        defaultToolTip.SetToolTip(initiallyInjectSelectionOnTargetViewLoad, "Select （T#?） button on load by default");
        initiallyInjectSelectionOnTargetViewLoad.UseVisualStyleBackColor = true;
        // 
        // unloadArchiveButton
        // 
        unloadArchiveButton.AutoSize = true;
        unloadArchiveButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        unloadArchiveButton.Location = new System.Drawing.Point(326, 3);
        unloadArchiveButton.Name = "unloadArchiveButton";
        unloadArchiveButton.Size = new System.Drawing.Size(41, 25);
        unloadArchiveButton.TabIndex = 3;
        unloadArchiveButton.Text = "🎯";
        defaultToolTip.SetToolTip(unloadArchiveButton, ToolTips.TargetSelect);
        unloadArchiveButton.UseVisualStyleBackColor = true;
        unloadArchiveButton.Visible = false;
        unloadArchiveButton.Click += UnloadArchiveButton_Click;
        // 
        // allItemsCheckBox
        // 
        allItemsCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        allItemsCheckBox.AutoSize = true;
        allItemsCheckBox.Location = new System.Drawing.Point(381, 8);
        allItemsCheckBox.Name = "allItemsCheckBox";
        allItemsCheckBox.Size = new System.Drawing.Size(69, 17);
        allItemsCheckBox.TabIndex = 4;
        allItemsCheckBox.Text = "Select All";
        allItemsCheckBox.ThreeState = true;
        defaultToolTip.SetToolTip(allItemsCheckBox, "Select all or none of displayed files.\r\nPressed with big grid as preview\u0007");
        allItemsCheckBox.UseVisualStyleBackColor = true;
        allItemsCheckBox.Visible = false;
        // 
        // mainControl
        // 
        mainControl.Dock = System.Windows.Forms.DockStyle.Fill;
        mainControl.Location = new System.Drawing.Point(0, 94);
        mainControl.Name = "mainControl";
        mainControl.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
        mainControl.Size = new System.Drawing.Size(752, 445);
        mainControl.TabIndex = 2;
        // 
        // statusStrip1
        // 
        statusStrip1.Controls.Add(flatViewCheckbox);
        statusStrip1.Controls.Add(exportButton);
        statusStrip1.Controls.Add(closeMessageLabel);
        statusStrip1.Dock = System.Windows.Forms.DockStyle.Bottom;
        statusStrip1.Location = new System.Drawing.Point(0, 539);
        statusStrip1.Name = "statusStrip1";
        statusStrip1.Size = new System.Drawing.Size(752, 27);
        statusStrip1.TabIndex = 3;
        // 
        // closeMessageLabel
        // 
        closeMessageLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
        closeMessageLabel.AutoEllipsis = true;
        closeMessageLabel.Location = new System.Drawing.Point(7, 3);
        closeMessageLabel.Name = "closeMessageLabel";
        closeMessageLabel.Size = new System.Drawing.Size(590, 21);
        closeMessageLabel.TabIndex = 0;
        closeMessageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // loadArchiveLabel
        // 
        loadArchiveLabel.AutoSize = true;
        loadArchiveLabel.Location = new System.Drawing.Point(5, 9);
        loadArchiveLabel.Name = "loadArchiveLabel";
        loadArchiveLabel.Size = new System.Drawing.Size(64, 13);
        loadArchiveLabel.TabIndex = 0;
        loadArchiveLabel.Text = "File Storage:";
        // 
        // loadBackupLabel
        // 
        loadBackupLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        loadBackupLabel.AutoSize = true;
        loadBackupLabel.Location = new System.Drawing.Point(310, 10);
        loadBackupLabel.Name = "loadBackupLabel";
        loadBackupLabel.Size = new System.Drawing.Size(46, 13);
        loadBackupLabel.TabIndex = 2;
        loadBackupLabel.Text = "Version:";
        // 
        // loadArchiveButton
        // 
        loadArchiveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        loadArchiveButton.AutoSize = true;
        loadArchiveButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        loadArchiveButton.Location = new System.Drawing.Point(502, 4);
        loadArchiveButton.Name = "loadArchiveButton";
        loadArchiveButton.Size = new System.Drawing.Size(81, 25);
        loadArchiveButton.TabIndex = 4;
        loadArchiveButton.Text = "Load Archive";
        defaultToolTip.SetToolTip(loadArchiveButton, "Load selected Archive");
        loadArchiveButton.UseVisualStyleBackColor = true;
        loadArchiveButton.Click += LoadButton_Click;
        // 
        // headerShortcutsBar
        // 
        headerShortcutsBar.Controls.Add(unloadArchiveButton);
        headerShortcutsBar.Controls.Add(allItemsCheckBox);
        headerShortcutsBar.Controls.Add(initiallyInjectSelectionOnTargetViewLoad);
        headerShortcutsBar.Controls.Add(extractFolderButton);
        headerShortcutsBar.Controls.Add(optTreeSearch);
        headerShortcutsBar.Controls.Add(deleteFilesButton);
        headerShortcutsBar.Controls.Add(restoreSelectedButton);
        headerShortcutsBar.Controls.Add(endActionButton);
        headerShortcutsBar.Dock = System.Windows.Forms.DockStyle.Top;
        headerShortcutsBar.Location = new System.Drawing.Point(0, 62);
        headerShortcutsBar.Name = "headerShortcutsBar";
        headerShortcutsBar.Size = new System.Drawing.Size(752, 32);
        headerShortcutsBar.TabIndex = 1;
        headerShortcutsBar.Visible = false;
        // 
        // recoveryBar
        // 
        recoveryBar.Controls.Add(recoveryCheckbox);
        recoveryBar.Controls.Add(cbLoadArchive);
        recoveryBar.Controls.Add(searchFilesButton);
        recoveryBar.Controls.Add(loadArchiveLabel);
        recoveryBar.Controls.Add(TreeSearchCheckbox);
        recoveryBar.Controls.Add(loadBackupLabel);
        recoveryBar.Controls.Add(openBackupUnsaveBankButton);
        recoveryBar.Controls.Add(cbLoadBackup);
        recoveryBar.Controls.Add(verifyFilesButton);
        recoveryBar.Controls.Add(loadArchiveButton);
        recoveryBar.Controls.Add(fcbExplorerApply);
        recoveryBar.Controls.Add(extractFilesButton);
        recoveryBar.Controls.Add(grabCapturedFilesToClipboardButton);
        recoveryBar.Dock = System.Windows.Forms.DockStyle.Top;
        recoveryBar.Location = new System.Drawing.Point(0, 0);
        recoveryBar.Name = "recoveryBar";
        recoveryBar.Size = new System.Drawing.Size(752, 62);
        recoveryBar.TabIndex = 0;
        // 
        // ArchiveExplorerView
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(752, 566);
        this.Controls.Add(mainControl);
        this.Controls.Add(headerShortcutsBar);
        this.Controls.Add(recoveryBar);
        this.Controls.Add(statusStrip1);
        this.MinimumSize = new System.Drawing.Size(768, 400);
        this.Name = "ArchiveExplorerView";
        this.Text = "Archive Explorer";
        FormClosed += OnFormClosed;
        Load += OnFormLoad;
        statusStrip1.ResumeLayout(false);
        headerShortcutsBar.ResumeLayout(false);
        headerShortcutsBar.PerformLayout();
        recoveryBar.ResumeLayout(false);
        recoveryBar.PerformLayout();
        this.ResumeLayout(false);
    }

    int LeftHandler_SelectAll_Function()
    {
        // Counts checked parent rows in the left visible grid; the select-all box treats this as
        // its selected count.
        return this.mainControl.CountLeftVisibleGridArgsCheckedParents();
    }

    int RightHandler_SelectAll_Function()
    {
        // Counts unchecked parent rows; added to the checked count, it gives the select-all box's
        // total.
        return this.mainControl.CountLeftVisibleGridArgsUnCheckedParents();
    }

    void HandleWorkerStateChanged()
    {
        // Runs on the UI thread through UiDispatcher and forwards to OnWorkerStateChanged.
        this.OnWorkerStateChanged();
    }

    void HandleWorkerCompleted()
    {
        this.OnWorkerCompleted();
    }

    #endregion
}

} // namespace NormeNia
