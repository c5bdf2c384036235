/*
 * Lets the user edit one BackupSet held in the Backup field, which the caller must set before the
 * form is shown. Load copies the set's values into the controls. The OK handler validates the
 * input and changes the set in order: it renames the set's directories, or moves its storage and
 * data, and only then writes the remaining settings back. Any failed step shows or logs an error
 * and keeps the dialog open, so the earlier steps' changes to Backup and on disk stay as they are.
 * Checkbox and radio events keep the dependent controls enabled or checked to match.
 */
using App.Archiving;
using Microsoft.VisualBasic.FileIO;
using Scheduling;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AppContext = App.Archiving.AppContext;

namespace NormeNia
{
/// <summary>Dialog for editing a backup set.</summary>
public class EditBackupSetDialog : LimitSizingForm
{
#region Fields

    /// <summary>
    ///   The backup set being edited. 	<para>Its value can be read after
    ///   the dialog closes.</para>
    /// </summary>
    internal BackupSet Backup;

    /// <summary>Container for the components of this form.</summary>
    private System.ComponentModel.IContainer components;

#endregion

#region Controls

/// <summary>Text box to enter the name of the backup set.</summary>
private System.Windows.Forms.TextBox textBoxName;

/// <summary>Label for the name text box.</summary>
private System.Windows.Forms.Label labelName;

/// <summary>Control for archive retention settings.</summary>
private ArchiveRetentionPanel retentionPanel;

/// <summary>Checkbox to warn when the backup set has become too large.</summary>
private System.Windows.Forms.CheckBox checkWarnOnSize;

/// <summary>Combo box for the space limit unit.</summary>
private System.Windows.Forms.ComboBox comboUnit;

/// <summary>Numeric control for the space limit.</summary>
private BetterNumericUpDown numericSpaceLimit;

/// <summary>Label next to the space limit control.</summary>
private System.Windows.Forms.Label labelLimitedFeature;

/// <summary>Checkbox for the space limit.</summary>
private System.Windows.Forms.CheckBox checkSpaceLimit;

/// <summary>Group box containing archive format options.</summary>
private System.Windows.Forms.GroupBox groupArchiveType;

/// <summary>Explanation of the folder archive type.</summary>
private System.Windows.Forms.Label labelDescriptionFolder;

/// <summary>Explanation of the zip archive type.</summary>
private System.Windows.Forms.Label labelDescriptionZip;

/// <summary>Archive type: folder.</summary>
private System.Windows.Forms.RadioButton radioFolder;

/// <summary>Archive type: zip.</summary>
private System.Windows.Forms.RadioButton radioZip;

/// <summary>Group box containing archive directory format options.</summary>
private System.Windows.Forms.GroupBox groupDirectoryFormat;

/// <summary>Explanation of the indexed directory format.</summary>
private System.Windows.Forms.Label labelDescriptionIndexed;

/// <summary>Explanation of the full directory format.</summary>
private System.Windows.Forms.Label labelDescriptionFull;

/// <summary>Archive directory format: indexed.</summary>
private System.Windows.Forms.RadioButton radioIndexed;

/// <summary>Archive directory format: full.</summary>
private System.Windows.Forms.RadioButton radioFull;

/// <summary>Explanation of the silo archive type.</summary>
private System.Windows.Forms.Label labelDescriptionSilo;

/// <summary>Archive type: silo.</summary>
private System.Windows.Forms.RadioButton radioSilo;

/// <summary>
///   Checkbox indicating whether the program shows the log data or not.
/// </summary>
private System.Windows.Forms.CheckBox checkShowLog;

/// <summary>Check box to always start in simple mode.</summary>
private System.Windows.Forms.CheckBox checkSimpleMode;

/// <summary>Tooltip provider of this form.</summary>
private System.Windows.Forms.ToolTip toolTip;

/// <summary>Button to refresh the list of drives.</summary>
private System.Windows.Forms.Button buttonRefresh;

/// <summary>Warning label for the automatic temporary location.</summary>
private System.Windows.Forms.Label labelAutoTemp;

/// <summary>Button to cancel the dialog.</summary>
private System.Windows.Forms.Button buttonCancel;

/// <summary>Button to apply the changes.</summary>
private System.Windows.Forms.Button buttonOk;

/// <summary>Check box to enable moving the storage data.</summary>
private System.Windows.Forms.CheckBox checkAllowMove;

/// <summary>Control for backup set storage path.</summary>
private FileStoragePathControl storagePathControl;

/// <summary>The schedules of the backup set.</summary>
private SchedulesControl schedulesControl;

#endregion Controls

#region Construction and initialization

    /// <summary>Initializes an instance of this class.</summary>
    public EditBackupSetDialog()
    {
        // InitializeComponent only builds the controls. Backup is not read until the Load event,
        // so it can still be assigned after construction.
        this.InitializeComponent();
    }

#endregion

#region Event handling

    /// <summary>Handles the <see cref="Form.Load" /> event of this form.</summary>
    /// <param name="sender">The event sender.</param>
    /// <param name="e">The event data.</param>
    private void EditBackupSetDialog_Load(object sender, EventArgs e)
    {
        // Final set-up
        Text = Messages.EditBackupSetTitlePrefix() + Backup.Name;

        // Load fills every control from Backup, so a null Backup fails here at the latest, and
        // already at the title line above.
        textBoxName.Text = Backup.Name;
        checkSimpleMode.Checked = Backup.SimpleMode;
        checkAllowMove.Checked = Backup.AllowMove;

        // Fills the storage path control from the set's current mount target and target path. The
        // OK handler later compares against these to decide whether the storage changed.
        LoadStoragePath();

        // Checking a type radio here already raises archiveType_CheckedChanged, which selects a
        // format radio from Backup before the explicit format block below runs.
        if ( Backup.StorageType == BackupSet.ArchiveType.Folder )
            radioFolder.Checked = true;
        else if ( Backup.StorageType == BackupSet.ArchiveType.Silo )
            radioSilo.Checked = true;
        else if ( Backup.StorageType == BackupSet.ArchiveType.Zip )
            radioZip.Checked = true;

        // If the format matches neither value, no format radio is checked; OK then stores Indexed
        // by default.
        if ( Backup.DirectoryFormat == BackupSet.ArchiveDirectoryFormat.Full )
            radioFull.Checked = true;
        else if ( Backup.DirectoryFormat == BackupSet.ArchiveDirectoryFormat.Indexed )
            radioIndexed.Checked = true;

        retentionPanel.SetRule(Backup.RetentionRule, false);
        schedulesControl.LoadSchedules(Backup.Schedules);
        checkWarnOnSize.Checked = Backup.WarnOnSize;
        checkShowLog.Checked = Backup.ShowLog;

        // The designer limits this control to 1 through 1024, with 10 as the starting value.
        numericSpaceLimit.Value  = Backup.SizeLimit.UnitCount;
        // The combo items and the SpaceUnit names must match, because OK turns the selected string
        // back into the enum with Enum.Parse.
        comboUnit.SelectedItem = Backup.SizeLimit.Unit.ToString();

        checkSpaceLimit.Checked = Backup.SpaceLimitEnabled;

        // labelAutoTemp starts hidden in the designer; Backup decides whether it is shown and what
        // it says.
        Backup.UpdateWarningLabel(labelAutoTemp);

        UpdateToolTips();
        // Runs last, so the enabled states match the checkboxes and radios that were just set.
        UpdateControlStates();
    }

    /// <summary>
    ///   Applies the current tooltip setting to this form and its controls.
    /// </summary>
    private void UpdateToolTips()
    {
        // One application-wide setting controls this form's own tooltips and the tooltips inside
        // the storage path control.
        bool show_tooltips = AppContext.settings.ShowToolTips;
        toolTip.Active = show_tooltips;
        storagePathControl.SetToolTipActive(show_tooltips);
    }

    /// <summary>
    ///   Reacts to changes in the dialog that may influence which controls
    ///   should be enabled and which not.
    /// </summary>
    private void UpdateControlStates()
    {
        // The limit value and unit are only editable while the space limit checkbox is ticked.
        numericSpaceLimit.Enabled = checkSpaceLimit.Checked;
        comboUnit.Enabled = checkSpaceLimit.Checked;

        // The silo type has no directory format choice, so both format radios and their
        // description labels are greyed out while it is selected.
        bool format_enabled = ! radioSilo.Checked;
        radioFull.Enabled = radioIndexed.Enabled = format_enabled;
        ControlHelper.SetLabelEnabled(labelDescriptionIndexed, format_enabled);
        ControlHelper.SetLabelEnabled(labelDescriptionFull, format_enabled);
    }

    /// <summary>Checks whether a specified name is a valid backup set name, and displays an error message if it is not.</summary>
    /// <param name="name">
    ///   The backup set name to check.
    /// </param>
    /// <returns>
    ///   <see langword="true" /> if
    ///   <paramref name="name" /> is a valid backup set name; otherwise,
    ///   <see langword="false" />.
    /// </returns>
    private bool ValidateName(string name)
    {
        // The checks run in order and stop at the first failure, so the user sees one error
        // message at most.
        bool result = false;

        // A name made only of whitespace counts as empty; a name containing a directory separator
        // or a character ControlHelper rejects is invalid.
        if ( string.IsNullOrWhiteSpace(name) )
            ShowError(Messages.NameEmptyError());
        else if ( name.Contains(Path.DirectorySeparatorChar) || ! ControlHelper.IsValidFileName(name) )
            ShowError(Messages.NameInvalidError());
        else if ( ! TextFormatter.AreEqual(name, true, Backup.Name) &&
                  AppContext.backupManager.HasMatchingBackupSet(name) )
            ShowError(Messages.NameExistsError());
        else
        {
            // The duplicate check is skipped when the name matches the current name under
            // TextFormatter.AreEqual. For example, keeping "Docs" as "Docs" does not clash with
            // the set itself.
            result = true;
        }

        return result;
    }

    /// <summary>Renames the temporary directory used by the backup set.</summary>
    /// <param name="new_name">The new backup set name.</param>
    /// <returns>
    ///   <see langword="true" /> if there was no problem; otherwise,
    ///   <see langword="false" />.
    /// </returns>
    private bool RenameTempDirectory(string new_name)
    {
        // Unlike the other checks, a failure here is only logged; the caller sees false and no
        // message box is shown.
        bool result = true;

        string old_name    = Backup.Name;
        string old_tmp_dir = Backup.GetTempDirectory();
        // The new temp path is built from the archive folder and the new name, while the old one
        // comes from Backup, whose Name has not changed yet.
        string new_tmp_dir = Path.Combine(AppContext.ArchiveFolder(), new_name);

        try
        {
            // Creating the old directory first makes sure Move has a source; CreateDirectory does
            // nothing if it already exists.
            Directory.CreateDirectory(old_tmp_dir);

            // Directory.Move fails when the destination exists, so any leftover directory under
            // the new name is deleted first, with its contents.
            if ( Directory.Exists(new_tmp_dir) )
                Directory.Delete(new_tmp_dir, true);

            Directory.Move(old_tmp_dir, new_tmp_dir);
        }
        catch ( Exception ex )
        {
            result = false;

            AppContext.LogMessage(Messages.RenameFailedPrefix() + old_name + Messages.ToSeparator() + new_name + Messages.ErrorDetailSeparator() + ex.Message + Messages.ErrorDetailEnd());
        }

        return result;
    }

    /// <summary>Renames the two special backup set directories.</summary>
    /// <param name="new_name">The new backup set name.</param>
    /// <returns>
    ///   <see langword="true" /> if there was no problem; otherwise, <see langword="false" />.
    /// </returns>
    private bool RenameBackupSetDirectories(string new_name)
    {
        bool result = true;

        string old_name          = Backup.Name;
        string old_archive_dir   = Backup.GetArchiveDirectory();
        string old_tmp_dir       = Backup.GetTempDirectory();
            // Backup.Name is changed for a moment so that GetArchiveDirectory and GetTempDirectory
            // give the new paths. Every failure path below sets it back to old_name.
            Backup.Name          = new_name;
        string new_archive_dir   = Backup.GetArchiveDirectory();
        string new_tmp_dir       = Backup.GetTempDirectory();

        // Rename or move the backup set directories
        if ( ! TextFormatter.AreEqual(old_archive_dir, true, new_archive_dir) )
        {
            // Moves the archive directory first and then the temp directory. Each one is created
            // first if missing, and any existing target is deleted first.
            try
            {
                Directory.CreateDirectory(old_archive_dir);

                if ( Directory.Exists(new_archive_dir) )
                    Directory.Delete(new_archive_dir, true);

                Directory.Move(old_archive_dir, new_archive_dir);

                Directory.CreateDirectory(old_tmp_dir);

                if ( Directory.Exists(new_tmp_dir) )
                    Directory.Delete(new_tmp_dir, true);

                Directory.Move(old_tmp_dir, new_tmp_dir);
            }
            catch ( Exception ex )
            {
                result = false;

                // The error is logged here; the message box for every failure path is shown once,
                // further down.
                AppContext.LogMessage(Messages.RenameFailedPrefix() + old_archive_dir + Messages.ToSeparator() + new_archive_dir + Messages.ErrorDetailSeparator() + ex.Message + Messages.ErrorDetailEnd());
                // The archive folder is moved back if it was moved before the failure.
                if ( ! Directory.Exists(old_archive_dir) )
                    ControlHelper.RenameDirectory(new_archive_dir, old_archive_dir);
                // Only the archive directory is moved back; if the temp directory move failed, its
                // state is left as is.
                Backup.Name = old_name;
            }
        }
        else if ( ! ControlHelper.RenameDirectory(old_archive_dir, new_archive_dir) )
        {
            // This branch runs when the two archive paths compare equal under
            // TextFormatter.AreEqual; both directories are then renamed through
            // ControlHelper.RenameDirectory.
            AppContext.LogMessage(Messages.RenameFailedPrefix() + old_archive_dir + Messages.ToSeparator() + new_archive_dir + Messages.SentenceEnd());
            Backup.Name = old_name;
            result = false;
        }
        else if ( ! ControlHelper.RenameDirectory(old_tmp_dir, new_tmp_dir) )
        {
            // The archive rename already succeeded, so it is undone before the name is restored.
            ControlHelper.RenameDirectory(new_archive_dir, old_archive_dir);
            AppContext.LogMessage(Messages.RenameFailedPrefix() + old_archive_dir + Messages.ToSeparator() + new_archive_dir + Messages.SentenceEnd());
            Backup.Name = old_name;
            result = false;
        }
        // Every failure path ends here with one message box, whatever branch produced it.
        if ( ! result )
            ShowError(Messages.RenameFailedPrefix() + old_archive_dir + Messages.ToSeparator() + new_archive_dir + Messages.RenameFailedSuffix());

        // The rename is logged only on success and only if the name really differs from the old
        // one.
        if ( result && Backup.Name != old_name )
            AppContext.LogMessage(Messages.RenamedPrefix() + old_name + Messages.RenamedTo() + Backup.Name + Messages.SentenceEnd());

        return result;
    }

    /// <summary>Checks if the storage path is acceptable, and displays an error message if it is not.</summary>
    /// <param name="path">The path to check.</param>
    /// <returns>
    ///   <see langword="true" /> if
    ///   <paramref name="path" /> is a valid storage directory; otherwise,
    ///   <see langword="false" />.
    /// </returns>
    private bool ValidateStoragePath(string path)
    {
        // Each check runs only if the ones before it passed, so at most one of the three error
        // messages appears.
        bool result = true;

        if ( string.IsNullOrWhiteSpace(path) )
        {
            ShowError(Messages.StoragePathEmptyError());
            result = false;
        }
        // check path for invalid characters
        if ( result )
        {
            // Stops at the first character found in Path.GetInvalidPathChars.
            foreach ( char c in Path.GetInvalidPathChars() )
                if ( path.Contains(c) )
                {
                    result = false;
                    break;
                }

            if ( ! result )
                ShowError(Messages.StoragePathCharsError());
        }
        // Check if the base directory is accessible at all
        if ( result && ! ControlHelper.DirectoryExists(ControlHelper.GetRoot(path)) )
        {
            // Only the root of the path has to exist; the directories below it are created later,
            // in AssignStoragePath.
            ShowError(Messages.StoragePathInaccessibleError());
            result = false;
        }

        return result;
    }

    /// <summary>
    ///   Checks if the backup set description is valid.
    ///   <para>
    ///   If the check fails, a message box is displayed to the user
    ///   informing them why this change is not possible.
    ///   </para>
    /// </summary>
    /// <returns>
    ///   <see langword="true" /> if the check was successful; otherwise, <see
    ///   langword="false" />.
    /// </returns>
    private bool CheckDescription()
    {
        bool success = false;

        try
        {
            // ValidateDescription signals an invalid description by throwing; if it returns
            // normally, the description is accepted.
            Backup.ValidateDescription();
            success = true;
        }
        catch ( ApplicationException )
        {
            // The message shows the set name and its archive directory.
            ShowError(Messages.BackupSetPrefix() + Backup.Name + Messages.BackupSetSuffix() + Environment.NewLine + Messages.DescriptionInvalidPrefix() + Backup.GetArchiveDirectory() + Messages.DescriptionInvalidSuffix());
        }
        catch ( Exception )
        {}

        // An exception of any other type also gives false, but without a message to the user.
        return success;
    }

    /// <summary>
    ///   Assigns the storage path selected in the dialog to the current
    ///   backup set.
    ///   <para>
    ///   The storage directory is created below the selected base path if
    ///   it does not exist yet. If requested, the existing data is moved
    ///   from the old storage directory to the new one.
    ///   </para>
    /// </summary>
    /// <param name="move_data">
    ///   <see langword="true" /> if the existing data should be moved.
    /// </param>
    /// <param name="new_backup_set_name">
    ///   The new name of the backup set.
    /// </param>
    /// <returns>
    ///   <see langword="true" /> if there was no error; otherwise, <see
    ///   langword="false" />.
    /// </returns>
    private bool AssignStoragePath(bool move_data, string new_backup_set_name)
    {
        // All the old values are captured before anything changes, so a failed data move can
        // restore the mount target and relative path, and the move reads from the old directory.
        string       old_target_path  = Backup.GetTargetPath();
        string       old_storage_dir  = Backup.GetArchiveDirectory();
        MountTarget  old_target       = Backup.GetMountTarget();
        string       old_relative_path = Backup.RelativeStoragePath;
        string       base_storage_dir = storagePathControl.GetPathText();
        string       new_storage_dir  = base_storage_dir;
        // An empty path, or no storage chosen in the control, fails here without a message; the OK
        // handler has already checked both.
        bool         success          = ! string.IsNullOrEmpty(base_storage_dir) && storagePathControl.CurrentStorage != null;

        if ( success )
        {
            // Append the backup set name unless the path already ends with it
            if ( ! TextFormatter.EndsWithAny(base_storage_dir, new string[] { Path.DirectorySeparatorChar + new_backup_set_name }) )
                new_storage_dir = Path.Combine(base_storage_dir, new_backup_set_name);

            // The set name is appended to the base path, for example "D:\Backups" plus "Docs"
            // gives "D:\Backups\Docs". A base that already ends with "\Docs" is used as it is.
            if ( ! ControlHelper.DirectoryExists(new_storage_dir, 1000) )
            {
                try
                {
                    Directory.CreateDirectory(new_storage_dir);
                }
                catch ( Exception ex )
                {
                    success = false;
                    ShowError(Messages.CreateStorageFailedError() + ex.Message);
                }
            }
        }

        if ( success )
        {
            // The new location is assigned to Backup before any data is moved, and the change is
            // logged under the set's current name.
            AppContext.LogMessage(Messages.StorageChangedPrefix() + Backup.Name + Messages.StorageChangedFrom() + old_storage_dir + Messages.ToSeparator() + new_storage_dir + Messages.SentenceEnd());
            Backup.SetMountTarget(storagePathControl.CurrentStorage);
            Backup.RelativeStoragePath = storagePathControl.GetRelativePath();
        }

        if ( success && Backup.ContainsData() )
        {
            // When the user declined the move, the data stays at the old place and only a log
            // entry records it.
            if ( ! move_data )
            {
                AppContext.LogMessage(Messages.StorageNotMovedPrefix() + old_target_path + Messages.ToSeparator() + base_storage_dir + Messages.SentenceEnd());
            }
            else
            {
                try
                {
                    // When one directory contains the other, a direct move would put a directory
                    // inside itself or its own parent. The data is therefore staged in a folder
                    // under the local application data folder and then moved to the new directory.
                    if ( ControlHelper.IsSubPath(old_storage_dir, new_storage_dir) || ControlHelper.IsSubPath(new_storage_dir, old_storage_dir) )
                    {
                        string method_tmp = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Messages.MoveTempFolderName());
                        Directory.CreateDirectory(method_tmp);
                        MoveDirectory(old_storage_dir, method_tmp);
                        Directory.CreateDirectory(new_storage_dir);
                        MoveDirectory(method_tmp, new_storage_dir);
                    }
                    else
                    {
                        MoveDirectory(old_storage_dir, new_storage_dir);
                    }
                }
                catch ( Exception ex )
                {
                    // The move can fail, or the user can cancel it through the shell dialog;
                    // either way the old mount target and relative path are put back.
                    success = false;
                    Backup.SetMountTarget(old_target);
                    Backup.RelativeStoragePath = old_relative_path;
                    ShowError(Messages.MoveFailedError() + ex.Message);

                    AppContext.LogMessage(Messages.MoveFailedLogPrefix() + old_target_path + Messages.ToSeparator() + base_storage_dir + Messages.MoveFailedLogDetail() + ex.Message + Messages.ErrorDetailEnd());
                }
            }
        }
        if ( success )
        {
            // The mount target is registered with the backup manager only when the whole
            // assignment succeeded.
            AppContext.backupManager.AddResource(Backup.GetMountTarget());
        }

        return success;
    }

    /// <summary>
    /// Every failure or user cancel comes back as an exception, which AssignStoragePath catches to
    /// roll back the storage assignment.
    /// </summary>
    private void MoveDirectory(string old_path, string new_path)
    {
        // The Visual Basic FileSystem call shows the shell progress and error dialogs; with
        // UICancelOption.ThrowException, a cancel by the user fails the move like an error.
        FileSystem.MoveDirectory(
            old_path,
            new_path,
            UIOption.AllDialogs,
            UICancelOption.ThrowException);
    }

    /// <summary>
    ///   Checks if the currently configured storage directory contains a
    ///   valid backup set description.
    ///   <para>
    ///   If the check fails, a message box is displayed to the user
    ///   informing them why this directory change is not possible.
    ///   </para>
    /// </summary>
    /// <returns>
    ///   <see langword="true" /> if the check was successful; otherwise, <see
    ///   langword="false" />.
    /// </returns>
    private bool CheckDescriptionPresent()
    {
        // A set with no mount target has no description to read, so renaming or moving its data is
        // refused.
        bool success = Backup.GetMountTarget() != null;

        if ( ! success )
            ShowError(Messages.BackupSetPrefix() + Backup.Name + Messages.BackupSetSuffix() + Environment.NewLine + Messages.DescriptionMissingPrefix() + Backup.GetArchiveDirectory() + Messages.DescriptionMissingSuffix());

        return success;
    }

    /// <summary>Handles the click on the apply button.</summary>
    /// <param name="sender">Not used.</param>
    /// <param name="e">Not used.</param>
    private void buttonOk_Click(object sender, EventArgs e)
    {
        bool success = true;

        // The trimmed name is compared to Backup.Name exactly, so a change in letter case alone
        // counts as a rename.
        string new_name       = textBoxName.Text.Trim();
        bool   name_changed   = textBoxName.Text.Trim() != Backup.Name;

        bool   storage_dir_changed;

        // The storage counts as changed when the control holds a different mount target object.
        // For the same target, it counts as changed when the relative path differs in some other
        // way than by the set name added at its end.
        if ( ReferenceEquals(Backup.GetMountTarget(), storagePathControl.CurrentStorage) )
        {
            // For example, stored "Backups" with name "Docs" and control "backups\docs" compare
            // equal when case is ignored, so the storage is not treated as changed.
            if ( Backup.RelativeStoragePath != storagePathControl.GetRelativePath() )
                storage_dir_changed =
                    string.Compare(storagePathControl.GetRelativePath(),
                                   Backup.RelativeStoragePath + Path.DirectorySeparatorChar + Backup.Name,
                                   true) != 0;
            else
                storage_dir_changed = false;
        }
        else
        {
            storage_dir_changed = true;
        }

        // If only the name has changed, rename the existing directories
        if ( success && name_changed && ! storage_dir_changed )
        {
            // A rename in place needs the description to be present and valid before the
            // directories are renamed. The && chain stops at the first failure.
            success = CheckDescriptionPresent();

            success = success && ValidateName(new_name);

            success = success && CheckDescription();

            // On success, this call has already set Backup.Name to the new name.
            success = success && RenameBackupSetDirectories(new_name);
        }

        // If the storage directory has changed...
        if ( success && storage_dir_changed )
        {
            // First, check the new name
            success = ValidateName(new_name);

            if ( success )
            {
                // The name is checked first, even if it has not changed; an unchanged name skips
                // the duplicate test.
                success =
                    success &&
                    storagePathControl.ValidatePath();
                // The user is asked about moving data only when the earlier checks passed and the
                // set actually holds data.
                bool move_data =
                    success && Backup.ContainsData() &&
                    AskUser(Messages.AskMoveData());
                // the description must be valid if the data is moved
                success =
                    success &&
                    ( ! move_data || CheckDescriptionPresent() && CheckDescription() );
                // make sure that the storage info
                // is present if the storage directory changes
                if ( success && storagePathControl.CurrentStorage == null )
                {
                    // This is the message shown for a missing storage; AssignStoragePath later
                    // relies on CurrentStorage not being null.
                    ShowError(Messages.StorageMissingError());
                    success = false;
                }
                // next, check if the new path is OK
                success = success && ValidateStoragePath(storagePathControl.GetPathText());
                // mark the backup set as changed if the data is not moved
                // (but only if the storage place is already existing)
                if ( success && ! move_data && Backup.StorageExists() )
                {
                    // This runs while the old storage location is still assigned to Backup,
                    // because AssignStoragePath runs later.
                    Backup.SetChanged(true);
                    Backup.SaveDescription();
                }

                // Try to rename the temporary directory
                if ( success && name_changed )
                {
                    // Only the temp directory is renamed on this path; the archive directory
                    // follows from the new storage path, which already has the new name appended.
                    success = success && RenameTempDirectory(new_name);
                }

                // Move the current storage directory
                success = success && AssignStoragePath(move_data, new_name);

                // Finally, after all these checks pass, set the new backup
                // set name
                if ( success && name_changed )
                {
                    // The name is set last, so AssignStoragePath above still ran with the old
                    // Backup.Name and received the new name as an argument.
                    Backup.Name = new_name;
                }
            }
        }
        // store modified settings
        if ( success )
        {
            // The remaining settings are written only after the rename or move has fully
            // succeeded; a failure leaves them as they were.
            Backup.SimpleMode = checkSimpleMode.Checked;
            Backup.AllowMove = checkAllowMove.Checked;

            // If no type radio is checked, Folder is stored.
            if ( radioFolder.Checked )
                Backup.StorageType = BackupSet.ArchiveType.Folder;
            else if ( radioSilo.Checked )
                Backup.StorageType = BackupSet.ArchiveType.Silo;
            else if ( radioZip.Checked )
                Backup.StorageType = BackupSet.ArchiveType.Zip;
            else
                Backup.StorageType = BackupSet.ArchiveType.Folder;

            // If no format radio is checked, Indexed is stored.
            if ( radioFull.Checked )
                Backup.DirectoryFormat = BackupSet.ArchiveDirectoryFormat.Full;
            else if ( radioIndexed.Checked )
                Backup.DirectoryFormat = BackupSet.ArchiveDirectoryFormat.Indexed;
            else
                Backup.DirectoryFormat = BackupSet.ArchiveDirectoryFormat.Indexed;

            Backup.RetentionRule            = retentionPanel.GetRule();
            Backup.WarnOnSize               = checkWarnOnSize.Checked;
            Backup.ShowLog                  = checkShowLog.Checked;
            Backup.SpaceLimitEnabled        = checkSpaceLimit.Checked;
            Backup.SizeLimit.UnitCount = (int)numericSpaceLimit.Value;
            // The selected unit string is parsed back into SpaceUnit by name, which is the reverse
            // of the ToString used in Load.
            Backup.SizeLimit.Unit = (SpaceLimit.SpaceUnit)
                                Enum.Parse(typeof(SpaceLimit.SpaceUnit),
                                           comboUnit.SelectedItem as string);

            // The system report is saved after every successful OK.
            AppContext.SaveSystemReport();
        }

        // The designer gives buttonOk a DialogResult of OK. Setting None on failure keeps the
        // dialog open so the user can correct the input.
        DialogResult = success ? DialogResult.OK : DialogResult.None;
    }

    /// <summary>
    ///   The form's own event handling method for changes to those settings
    ///   which influence the state of its different controls.
    /// </summary>
    /// <param name="sender">Not used.</param>
    /// <param name="e">Not used.</param>
    private void checkSpaceLimit_CheckedChanged(object sender, EventArgs e)
    {
        // Enables or disables the limit value and unit to match the checkbox.
        UpdateControlStates();
    }

    /// <summary>
    ///   The form's own event handling method for changes to the
    ///   archive type options.
    /// </summary>
    /// <param name="sender">Not used.</param>
    /// <param name="e">Not used.</param>
    private void archiveType_CheckedChanged(object sender, EventArgs e)
    {
        // Raised by each type radio whose state changes, so one switch of type usually calls this
        // twice.
        UpdateControlStates();
        if( radioSilo.Checked )
        {
            // Silo always uses the indexed format, which matches the format radios being greyed
            // out.
            radioIndexed.Checked = true;
        }
        else
        {
            // For the other types, the format radio is reset to the value saved in Backup, not the
            // one last picked in the dialog.
            if( Backup.DirectoryFormat == BackupSet.ArchiveDirectoryFormat.Full )
            {
                radioFull.Checked = true;
            }
            else if( Backup.DirectoryFormat == BackupSet.ArchiveDirectoryFormat.Indexed )
            {
                radioIndexed.Checked = true;
            }
        }
    }

    private void buttonRefresh_Click(object sender, EventArgs e)
    {
        // The drive rescan is wrapped in a busy scope; EndBusy has to pair with BeginBusy.
        FormBusyScope.BeginBusy(false, false);
        DriveList.Rescan();
        FormBusyScope.EndBusy();

        // The set is attached to the backup manager again after the rescan, before its storage is
        // read back.
        AppContext.backupManager.AttachBackupSet(Backup, false);

        // Reloads the storage path control, so any path the user edited is replaced by the set's
        // stored location.
        LoadStoragePath();
    }

    private void LoadStoragePath()
    {
        // Reads both the mount target and the target path from Backup as they are now, so calling
        // it after a change shows the new location.
        storagePathControl.LoadStorage(Messages.StorageLabel(), Backup.GetMountTarget(), Backup.GetTargetPath(), true, false);
    }

#endregion

#region Boilerplate code
    /// <summary>Clean up any resources being used.</summary>
    /// <param name="disposing">
    ///   <see langword="true" /> if managed resources should be disposed of.
    /// </param>
    protected override void Dispose(bool disposing)
    {
        // components holds the tooltip, which was created with this container, so disposing it
        // here releases the tooltip too.
        if ( disposing && components != null )
            components.Dispose();

        base.Dispose(disposing);
    }

    /// <summary>Required method for Designer support - do not modify the contents of this method with the code editor.</summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();

        this.textBoxName       = new System.Windows.Forms.TextBox();
        this.labelName       = new System.Windows.Forms.Label();
        this.checkWarnOnSize = new System.Windows.Forms.CheckBox();
        this.comboUnit       = new System.Windows.Forms.ComboBox();
        this.labelLimitedFeature      = new System.Windows.Forms.Label();
        this.checkSpaceLimit   = new System.Windows.Forms.CheckBox();
        this.groupArchiveType   = new System.Windows.Forms.GroupBox();
        this.labelDescriptionSilo       = new System.Windows.Forms.Label();
        this.radioSilo  = new System.Windows.Forms.RadioButton();
        this.labelDescriptionFolder     = new System.Windows.Forms.Label();
        this.labelDescriptionZip      = new System.Windows.Forms.Label();
        this.radioFolder   = new System.Windows.Forms.RadioButton();
        this.radioZip    = new System.Windows.Forms.RadioButton();
        this.groupDirectoryFormat    = new System.Windows.Forms.GroupBox();
        this.labelDescriptionIndexed       = new System.Windows.Forms.Label();
        this.labelDescriptionFull       = new System.Windows.Forms.Label();
        this.radioIndexed    = new System.Windows.Forms.RadioButton();
        this.radioFull   = new System.Windows.Forms.RadioButton();
        this.checkShowLog = new System.Windows.Forms.CheckBox();
        this.checkSimpleMode  = new System.Windows.Forms.CheckBox();
        this.numericSpaceLimit = new BetterNumericUpDown();
        this.retentionPanel         = new ArchiveRetentionPanel();
        this.toolTip     = new System.Windows.Forms.ToolTip(this.components);
        this.buttonRefresh  = new System.Windows.Forms.Button();
        this.checkAllowMove     = new System.Windows.Forms.CheckBox();
        this.labelAutoTemp       = new System.Windows.Forms.Label();
        this.buttonCancel      = new System.Windows.Forms.Button();
        this.buttonOk          = new System.Windows.Forms.Button();
        this.storagePathControl           = new FileStoragePathControl();
        this.groupArchiveType.SuspendLayout();
        this.groupDirectoryFormat.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.numericSpaceLimit)).BeginInit();
        this.SuspendLayout();
        // textBoxName
        this.textBoxName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                                                                                 | System.Windows.Forms.AnchorStyles.Right)));
        this.textBoxName.Location = new System.Drawing.Point(61, 4);
        this.textBoxName.Name = Messages.NameBoxId();
        this.textBoxName.Size = new System.Drawing.Size(264, 20);
        this.textBoxName.TabIndex = 1;
        this.toolTip.SetToolTip(this.textBoxName, Messages.NameBoxToolTip());
        // labelName
        this.labelName.AutoSize = true;
        this.labelName.Location = new System.Drawing.Point(17, 8);
        this.labelName.Name = Messages.NameLabelId();
        this.labelName.Size = new System.Drawing.Size(38, 13);
        this.labelName.TabIndex = 0;
        this.labelName.Text = Messages.NameLabelText();
        // checkWarnOnSize
        this.checkWarnOnSize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.checkWarnOnSize.AutoSize = true;
        this.checkWarnOnSize.Location = new System.Drawing.Point(12, 495);
        this.checkWarnOnSize.Name = Messages.WarnOnSizeId();
        this.checkWarnOnSize.Size = new System.Drawing.Size(221, 17);
        this.checkWarnOnSize.TabIndex = 8;
        this.checkWarnOnSize.Text = Messages.WarnOnSizeText();
        this.checkWarnOnSize.UseVisualStyleBackColor = true;
        // comboUnit
        this.comboUnit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.comboUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.comboUnit.FormattingEnabled = true;
        this.comboUnit.Items.AddRange(new object[] {
            Messages.UnitMegabytes(),
            Messages.UnitGigabytes()});
        this.comboUnit.Location = new System.Drawing.Point(292, 545);
        this.comboUnit.Name = Messages.UnitComboId();
        this.comboUnit.Size = new System.Drawing.Size(44, 21);
        this.comboUnit.TabIndex = 12;
        // labelLimitedFeature
        this.labelLimitedFeature.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.labelLimitedFeature.AutoSize = true;
        this.labelLimitedFeature.Location = new System.Drawing.Point(116, 568);
        this.labelLimitedFeature.Name = Messages.LimitedFeatureId();
        this.labelLimitedFeature.Size = new System.Drawing.Size(220, 13);
        this.labelLimitedFeature.TabIndex = 13;
        this.labelLimitedFeature.Text = Messages.LimitedFeatureText();
        // checkSpaceLimit
        this.checkSpaceLimit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.checkSpaceLimit.AutoSize = true;
        this.checkSpaceLimit.Location = new System.Drawing.Point(12, 543);
        this.checkSpaceLimit.Name = Messages.SpaceLimitCheckId();
        this.checkSpaceLimit.Size = new System.Drawing.Size(222, 17);
        this.checkSpaceLimit.TabIndex = 10;
        this.checkSpaceLimit.Text = Messages.SpaceLimitCheckText();
        this.checkSpaceLimit.UseVisualStyleBackColor = true;
        this.checkSpaceLimit.CheckedChanged += new System.EventHandler(this.checkSpaceLimit_CheckedChanged);
        // groupArchiveType
        this.groupArchiveType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.groupArchiveType.Controls.Add(this.labelDescriptionSilo);
        this.groupArchiveType.Controls.Add(this.radioSilo);
        this.groupArchiveType.Controls.Add(this.labelDescriptionFolder);
        this.groupArchiveType.Controls.Add(this.labelDescriptionZip);
        this.groupArchiveType.Controls.Add(this.radioFolder);
        this.groupArchiveType.Controls.Add(this.radioZip);
        this.groupArchiveType.Location = new System.Drawing.Point(12, 97);
        this.groupArchiveType.Name = Messages.ArchiveTypeGroupId();
        this.groupArchiveType.Size = new System.Drawing.Size(388, 134);
        this.groupArchiveType.TabIndex = 5;
        this.groupArchiveType.TabStop = false;
        this.groupArchiveType.Text = Messages.ArchiveTypeGroupText();
        // labelDescriptionSilo
        this.labelDescriptionSilo.BackColor = System.Drawing.SystemColors.Info;
        this.labelDescriptionSilo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.labelDescriptionSilo.Location = new System.Drawing.Point(155, 16);
        this.labelDescriptionSilo.Name = Messages.SiloDescriptionId();
        this.labelDescriptionSilo.Padding = new System.Windows.Forms.Padding(3, 1, 0, 0);
        this.labelDescriptionSilo.Size = new System.Drawing.Size(222, 32);
        this.labelDescriptionSilo.TabIndex = 1;
        this.labelDescriptionSilo.Text = Messages.SiloDescriptionText();
        // radioSilo
        this.radioSilo.AutoSize = true;
        this.radioSilo.Location = new System.Drawing.Point(30, 24);
        this.radioSilo.Name = Messages.SiloOptionId();
        this.radioSilo.Size = new System.Drawing.Size(80, 17);
        this.radioSilo.TabIndex = 0;
        this.radioSilo.TabStop = true;
        this.radioSilo.Text = Messages.SiloOptionText();
        this.radioSilo.UseVisualStyleBackColor = true;
        this.radioSilo.CheckedChanged += new System.EventHandler(this.archiveType_CheckedChanged);
        // labelDescriptionFolder
        this.labelDescriptionFolder.BackColor = System.Drawing.SystemColors.Info;
        this.labelDescriptionFolder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.labelDescriptionFolder.Location = new System.Drawing.Point(156, 54);
        this.labelDescriptionFolder.Name = Messages.FolderDescriptionId();
        this.labelDescriptionFolder.Padding = new System.Windows.Forms.Padding(3, 1, 0, 0);
        this.labelDescriptionFolder.Size = new System.Drawing.Size(222, 32);
        this.labelDescriptionFolder.TabIndex = 3;
        this.labelDescriptionFolder.Text = Messages.FolderDescriptionText();
        // labelDescriptionZip
        this.labelDescriptionZip.BackColor = System.Drawing.SystemColors.Info;
        this.labelDescriptionZip.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.labelDescriptionZip.Location = new System.Drawing.Point(156, 92);
        this.labelDescriptionZip.Name = Messages.ZipDescriptionId();
        this.labelDescriptionZip.Padding = new System.Windows.Forms.Padding(3, 1, 0, 0);
        this.labelDescriptionZip.Size = new System.Drawing.Size(222, 32);
        this.labelDescriptionZip.TabIndex = 5;
        this.labelDescriptionZip.Text = Messages.ZipDescriptionText();
        // radioFolder
        this.radioFolder.AutoSize = true;
        this.radioFolder.Location = new System.Drawing.Point(30, 62);
        this.radioFolder.Name = Messages.FolderOptionId();
        this.radioFolder.Size = new System.Drawing.Size(92, 17);
        this.radioFolder.TabIndex = 2;
        this.radioFolder.TabStop = true;
        this.radioFolder.Text = Messages.FolderOptionText();
        this.radioFolder.UseVisualStyleBackColor = true;
        this.radioFolder.CheckedChanged += new System.EventHandler(this.archiveType_CheckedChanged);
        // radioZip
        this.radioZip.AutoSize = true;
        this.radioZip.Location = new System.Drawing.Point(30, 100);
        this.radioZip.Name = Messages.ZipOptionId();
        this.radioZip.Size = new System.Drawing.Size(94, 17);
        this.radioZip.TabIndex = 4;
        this.radioZip.TabStop = true;
        this.radioZip.Text = Messages.ZipOptionText();
        this.radioZip.UseVisualStyleBackColor = true;
        this.radioZip.CheckedChanged += new System.EventHandler(this.archiveType_CheckedChanged);
        // groupDirectoryFormat
        this.groupDirectoryFormat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.groupDirectoryFormat.Controls.Add(this.labelDescriptionIndexed);
        this.groupDirectoryFormat.Controls.Add(this.labelDescriptionFull);
        this.groupDirectoryFormat.Controls.Add(this.radioIndexed);
        this.groupDirectoryFormat.Controls.Add(this.radioFull);
        this.groupDirectoryFormat.Location = new System.Drawing.Point(11, 236);
        this.groupDirectoryFormat.Name = Messages.DirectoryFormatGroupId();
        this.groupDirectoryFormat.Size = new System.Drawing.Size(388, 100);
        this.groupDirectoryFormat.TabIndex = 6;
        this.groupDirectoryFormat.TabStop = false;
        this.groupDirectoryFormat.Text = Messages.DirectoryFormatGroupText();
        // labelDescriptionIndexed
        this.labelDescriptionIndexed.BackColor = System.Drawing.SystemColors.Info;
        this.labelDescriptionIndexed.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.labelDescriptionIndexed.Location = new System.Drawing.Point(190, 17);
        this.labelDescriptionIndexed.Name = Messages.IndexedDescriptionId();
        this.labelDescriptionIndexed.Padding = new System.Windows.Forms.Padding(3, 1, 3, 0);
        this.labelDescriptionIndexed.Size = new System.Drawing.Size(188, 32);
        this.labelDescriptionIndexed.TabIndex = 1;
        this.labelDescriptionIndexed.Text = Messages.IndexedDescriptionText();
        // labelDescriptionFull
        this.labelDescriptionFull.BackColor = System.Drawing.SystemColors.Info;
        this.labelDescriptionFull.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.labelDescriptionFull.Location = new System.Drawing.Point(190, 55);
        this.labelDescriptionFull.Name = Messages.FullDescriptionId();
        this.labelDescriptionFull.Padding = new System.Windows.Forms.Padding(3, 1, 3, 0);
        this.labelDescriptionFull.Size = new System.Drawing.Size(188, 32);
        this.labelDescriptionFull.TabIndex = 3;
        this.labelDescriptionFull.Text = Messages.FullDescriptionText();
        // radioIndexed
        this.radioIndexed.AutoSize = true;
        this.radioIndexed.Location = new System.Drawing.Point(30, 25);
        this.radioIndexed.Name = Messages.IndexedOptionId();
        this.radioIndexed.Size = new System.Drawing.Size(140, 17);
        this.radioIndexed.TabIndex = 0;
        this.radioIndexed.TabStop = true;
        this.radioIndexed.Text = Messages.IndexedOptionText();
        this.radioIndexed.UseVisualStyleBackColor = true;
        // radioFull
        this.radioFull.AutoSize = true;
        this.radioFull.Location = new System.Drawing.Point(31, 63);
        this.radioFull.Name = Messages.FullOptionId();
        this.radioFull.Size = new System.Drawing.Size(118, 17);
        this.radioFull.TabIndex = 2;
        this.radioFull.TabStop = true;
        this.radioFull.Text = Messages.FullOptionText();
        this.radioFull.UseVisualStyleBackColor = true;
        // checkShowLog
        this.checkShowLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.checkShowLog.AutoSize = true;
        this.checkShowLog.Location = new System.Drawing.Point(12, 519);
        this.checkShowLog.Name = Messages.ShowLogId();
        this.checkShowLog.Size = new System.Drawing.Size(181, 17);
        this.checkShowLog.TabIndex = 9;
        this.checkShowLog.Text = Messages.ShowLogText();
        this.checkShowLog.UseVisualStyleBackColor = true;
        // checkSimpleMode
        this.checkSimpleMode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.checkSimpleMode.AutoSize = true;
        this.checkSimpleMode.Location = new System.Drawing.Point(331, 6);
        this.checkSimpleMode.Name = Messages.SimpleModeId();
        this.checkSimpleMode.Size = new System.Drawing.Size(65, 17);
        this.checkSimpleMode.TabIndex = 2;
        this.checkSimpleMode.Text = Messages.SimpleModeText();
        this.checkSimpleMode.UseVisualStyleBackColor = true;
        // numericSpaceLimit
        this.numericSpaceLimit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.numericSpaceLimit.Location = new System.Drawing.Point(238, 545);
        this.numericSpaceLimit.Maximum = new decimal(new int[] {
            1024,
            0,
            0,
            0});
        this.numericSpaceLimit.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
        this.numericSpaceLimit.Name = Messages.SpaceLimitValueId();
        this.numericSpaceLimit.Size = new System.Drawing.Size(48, 20);
        this.numericSpaceLimit.TabIndex = 11;
        this.numericSpaceLimit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        this.numericSpaceLimit.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
        // retentionPanel
        this.retentionPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.retentionPanel.Location = new System.Drawing.Point(12, 342);
        this.retentionPanel.MinimumSize = new System.Drawing.Size(341, 148);
        this.retentionPanel.Name = Messages.RetentionPanelId();
        this.retentionPanel.Size = new System.Drawing.Size(388, 148);
        this.retentionPanel.TabIndex = 7;
        // buttonRefresh
        this.buttonRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.buttonRefresh.AutoSize = true;
        this.buttonRefresh.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        this.buttonRefresh.Location = new System.Drawing.Point(11, 596);
        this.buttonRefresh.Name = Messages.RefreshButtonId();
        this.buttonRefresh.Size = new System.Drawing.Size(54, 23);
        this.buttonRefresh.TabIndex = 14;
        this.buttonRefresh.Text = Messages.RefreshButtonText();
        this.toolTip.SetToolTip(this.buttonRefresh, Messages.RefreshButtonToolTip());
        this.buttonRefresh.UseVisualStyleBackColor = true;
        this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
        // checkAllowMove
        this.checkAllowMove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.checkAllowMove.AutoSize = true;
        this.checkAllowMove.Location = new System.Drawing.Point(292, 33);
        this.checkAllowMove.Name = Messages.AllowMoveId();
        this.checkAllowMove.Size = new System.Drawing.Size(103, 17);
        this.checkAllowMove.TabIndex = 4;
        this.checkAllowMove.Text = Messages.AllowMoveText();
        this.toolTip.SetToolTip(this.checkAllowMove, Messages.AllowMoveToolTip());
        this.checkAllowMove.UseVisualStyleBackColor = true;
        // labelAutoTemp
        this.labelAutoTemp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                                                                                 | System.Windows.Forms.AnchorStyles.Right)));
        this.labelAutoTemp.BackColor = System.Drawing.SystemColors.Info;
        this.labelAutoTemp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.labelAutoTemp.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(162)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
        this.labelAutoTemp.Location = new System.Drawing.Point(71, 592);
        this.labelAutoTemp.Name = Messages.AutoTempWarningId();
        this.labelAutoTemp.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
        this.labelAutoTemp.Size = new System.Drawing.Size(212, 33);
        this.labelAutoTemp.TabIndex = 15;
        this.labelAutoTemp.Text = Messages.AutoTempWarningText();
        this.labelAutoTemp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.labelAutoTemp.Visible = false;
        // buttonCancel
        this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.buttonCancel.AutoSize = true;
        this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.buttonCancel.Location = new System.Drawing.Point(348, 597);
        this.buttonCancel.Name = Messages.CancelButtonId();
        this.buttonCancel.Size = new System.Drawing.Size(53, 23);
        this.buttonCancel.TabIndex = 17;
        this.buttonCancel.Text = Messages.CancelButtonText();
        this.buttonCancel.UseVisualStyleBackColor = true;
        // buttonOk
        this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.buttonOk.AutoSize = true;
        this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.buttonOk.Location = new System.Drawing.Point(289, 597);
        this.buttonOk.Name = Messages.OkButtonId();
        this.buttonOk.Size = new System.Drawing.Size(53, 23);
        this.buttonOk.TabIndex = 16;
        this.buttonOk.Text = Messages.OkButtonText();
        this.buttonOk.UseVisualStyleBackColor = true;
        this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
        // storagePathControl
        this.storagePathControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                                                                                 | System.Windows.Forms.AnchorStyles.Right)));
        this.storagePathControl.Location = new System.Drawing.Point(12, 34);
        this.storagePathControl.Name = Messages.StoragePathId();
        this.storagePathControl.Size = new System.Drawing.Size(389, 53);
        this.storagePathControl.TabIndex = 3;
        this.storagePathControl.Usage = Messages.StorageUsage();
        // EditBackupSetDialog
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(904, 628);
        this.schedulesControl = new SchedulesControl() { Location = new System.Drawing.Point(418, 4), Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right };
        this.Controls.Add(this.schedulesControl);
        this.Controls.Add(this.checkAllowMove);
        this.Controls.Add(this.labelAutoTemp);
        this.Controls.Add(this.buttonCancel);
        this.Controls.Add(this.buttonOk);
        this.Controls.Add(this.buttonRefresh);
        this.Controls.Add(this.checkSimpleMode);
        this.Controls.Add(this.checkShowLog);
        this.Controls.Add(this.groupDirectoryFormat);
        this.Controls.Add(this.groupArchiveType);
        this.Controls.Add(this.checkSpaceLimit);
        this.Controls.Add(this.labelLimitedFeature);
        this.Controls.Add(this.comboUnit);
        this.Controls.Add(this.numericSpaceLimit);
        this.Controls.Add(this.checkWarnOnSize);
        this.Controls.Add(this.retentionPanel);
        this.Controls.Add(this.textBoxName);
        this.Controls.Add(this.labelName);
        this.Controls.Add(this.storagePathControl);
        this.MaximizeBox = false;
        this.MaximumSize = new System.Drawing.Size(940, 740);
        this.MinimizeBox = false;
        this.MinimumSize = new System.Drawing.Size(427, 660);
        this.Name = Messages.EditBackupSetDialogId();
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = Messages.EditBackupSetDialogText();
        this.Load += new System.EventHandler(this.EditBackupSetDialog_Load);
        this.groupArchiveType.ResumeLayout(false);
        this.groupArchiveType.PerformLayout();
        this.groupDirectoryFormat.ResumeLayout(false);
        this.groupDirectoryFormat.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.numericSpaceLimit)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }

#endregion
}
}
