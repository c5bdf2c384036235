/*
 * Lets the user enter or browse for a folder path and tracks which storage resource that path lies
 * on. LoadStorage must run first: it records the starting path and storage, and HasPendingChange
 * and ValidatePath compare against them. Leaving the text box or picking a folder resolves the
 * text to CurrentStorage through the backup manager. The storage icon and its tooltip are then
 * redrawn from the shared FileStorageResources image list. ValidatePath trims the text and runs an
 * ordered chain of checks, showing the first failure and returning focus to the text box.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using App.Archiving;
using Scheduling;
using AppContext = App.Archiving.AppContext;

namespace NormeNia
{
    public class FileStoragePathControl : UserControl
    {
        #region Fields
        /// <summary>
        /// Storage the current path text resolves to; reassigned whenever the text box loses focus
        /// or a folder is browsed, and read by GetRelativePath and the icon code.
        /// </summary>
        internal MountTarget CurrentStorage = null;
        /// <summary>
        /// Storage passed to LoadStorage; compared with CurrentStorage to detect a change of
        /// storage.
        /// </summary>
        internal MountTarget LoadedStorage = null;
        /// <summary>
        /// Path passed to LoadStorage; lets ValidatePath skip its checks when neither path nor
        /// storage changed.
        /// </summary>
        private string OriginalPath = string.Empty;
        /// <summary>
        /// When true, ValidatePath also requires the directory to exist on disk.
        /// </summary>
        private bool PathMustExistIfEmpty = true;
        private IContainer components; 
        private PictureBox pictureBox1;
        private ToolTip toolTip;
        private TextBox txtPath;
        private Button btnBrowse;
        private GroupBox txtUsage;
        #endregion

        #region Constructor
        public FileStoragePathControl()
            : base()
        {
            InitializeComponent();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Caption of the group box; the same text is spliced into the browse dialog description
        /// and the validation error messages.
        /// </summary>
        [Category("Endpoint"), Browsable(true)]
        public string Usage
        {
            get { return txtUsage.Text; }
            set { txtUsage.Text = value; }
        }
        #endregion

        #region Methods
        #region Accessors
        internal string GetPathText()
        {
            return txtPath.Text;
        }

        internal void SetPathText(string value)
        {
            txtPath.Text = value;
        }

        /// <summary>
        /// Strips the storage root from the path text, matching case-insensitively, then trims
        /// surrounding backslashes: root D:\Backups and text d:\backups\Work\ give Work. Returns
        /// empty when there is no storage or the text does not start with the root.
        /// </summary>
        internal string GetRelativePath()
        {
            string returnValue = string.Empty;
            if (CurrentStorage != null)
            {
                string storagePath = CurrentStorage.GetPath();
                string path = GetPathText();
                if (path.StartsWith(storagePath, true,
                    System.Globalization.CultureInfo.CurrentCulture))
                {
                    returnValue = path.Substring(storagePath.Length).Trim('\\');
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Right after LoadStorage both storages are equal and the text is OriginalPath, so this
        /// starts false until the user edits or the storage is re-resolved.
        /// </summary>
        internal bool HasPendingChange()
        {
            return LoadedStorage != CurrentStorage 
                || TextFormatter.IsStringDifferent(GetPathText(), true, OriginalPath);
        }
        #endregion

        /// <summary>
        /// Sets both storages to the same value and records the original path, so the control
        /// starts with no pending change; usage must be non-null because ToLower is called on it.
        /// </summary>
        internal void LoadStorage(string usage, MountTarget storage, string path,
            bool pathMustExistIfEmpty = true, bool isReadOnly = false)
        {
            // Set up everything quickly based on passes-in values.

            Usage = usage;
            LoadedStorage = CurrentStorage = storage;
            SetPathText(OriginalPath = path);

            toolTip.SetToolTip(btnBrowse, Messages.tip_FileStoragePathControl_BrowsePath_Message_Part_One
                + usage.ToLower() + Messages.tip_FileStoragePathControl_BrowsePath_Message_Part_Two);
            toolTip.SetToolTip(txtPath, Messages.tip_FileStoragePathControl_Path_Message_Part_One + usage.ToLower()
                + Messages.tip_FileStoragePathControl_Path_Message_Part_Two);

            UpdateStorageIconAndTip();

            PathMustExistIfEmpty = pathMustExistIfEmpty;

            // Read-only mode blocks typing and disables browsing, but the picture double-click
            // still opens the selection dialog.
            txtPath.ReadOnly = isReadOnly;
            btnBrowse.Enabled = !isReadOnly;

            return;
        }

        /// <summary>
        /// The old image is disposed before being replaced; a null storage gets the NoImage entry
        /// and an empty tooltip.
        /// </summary>
        private void UpdateStorageIconAndTip()
        {
            // If an old icon was assigned to this control, dispose of it.

            pictureBox1.Image?.Dispose();

            // Set image.

            pictureBox1.Image = FileStorageResources.GetInstance().GetStorageImage(CurrentStorage);

            // Set tool tip text with storage icon.

            string storageToolTip = string.Empty;
            if (CurrentStorage != null)
            {
                storageToolTip = TextFormatter.Capitalize(CurrentStorage.GetTypeName()) 
                    + Messages.tip_FileStoragePathControl_Point_Message_Part_One
                    + CurrentStorage.GetDisplayName()
                    + Messages.tip_FileStoragePathControl_Point_Message_Part_Two
                    + Environment.NewLine
                    + Messages.tip_FileStoragePathControl_Point_Message_Part_Three;
            }

            toolTip.SetToolTip(pictureBox1, storageToolTip);
        }

        /// <summary>
        /// Shows the message over the owning form, then puts focus back in the text box for
        /// correction.
        /// </summary>
        private void DisplayError(string err)
        {
            // Show error message.
            MainForm.Instance.ShowError(this.FindForm(), err, MessageBoxIcon.Error);

            // Return focus to path textbox.
            txtPath.Select();
        }

        internal void SetToolTipActive(bool v)
        {
            toolTip.Active = v;
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// The picker opens at the current text; on OK the chosen folder replaces the text and the
        /// storage is resolved at once, without the trailing-slash trim done on Leave.
        /// </summary>
        private void Browse_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.SelectedPath = txtPath.Text;
            dialog.Description = Messages.tip_FileStoragePathControl_BrowseFolder_Message_Part_One + Usage
                + Messages.tip_FileStoragePathControl_BrowseFolder_Message_Part_Two;
            dialog.ShowNewFolderButton = true;
            if (dialog.ShowDialog(this.FindForm()) == DialogResult.OK)
            {
                txtPath.Text = dialog.SelectedPath;
                UpdateStorageFromPathTextBox();
            }
        }

        /// <summary>
        /// Prefers a resource the backup manager already knows for the path and only builds one
        /// from the path itself when none is found.
        /// </summary>
        private void UpdateStorageFromPathTextBox()
        {
            // Get path.
            string path = txtPath.Text;

            // Attempt to determine if the path is on a known removable or mapped drive.
            CurrentStorage = AppContext.backupManager.FindResourceForPath(path);

            // If not, create the storage from the path itself.
            if (CurrentStorage == null)
            {
                // Not part of a defined storage volume. Can be local, network...
                CurrentStorage = BackupManager.ResourceFromPath(path, true);
            }

            // Update Usage label and icon in the tooltip.
            UpdateStorageIconAndTip();
        }

        /// <summary>
        /// Trimming first means the storage lookup sees the same text that ValidatePath will later
        /// check.
        /// </summary>
        private void aPathTextBox_Leave(object sender, EventArgs e)
        {
            // Strip trailing slashes.
            RemoveTrailingSlashes();

            // Update storage.
            UpdateStorageFromPathTextBox();
        }

        /// <summary>
        /// After an OK result the icon and tooltip are rebuilt from CurrentStorage; with no storage
        /// it only beeps.
        /// </summary>
        private void Pic_DoubleClick(object sender, EventArgs e)
        {
            if (CurrentStorage != null)
            {
                // Open the selection dialog for the current storage.
                Form dialog = MainForm.Instance.GetSelectionFormForStorage(CurrentStorage);

                // If an Ok message has returned from the dialog...
                if (dialog != null 
                    && (dialog.ShowDialog(this) == DialogResult.OK))
                {
                    // Update storage icon and tooltip.
                    UpdateStorageIconAndTip();
                }
            }
            else
            {
                AppContext.BeepOnWarning(true);
            }
        }
        #endregion

        #region Validation
        /// <summary>
        /// Whitespace is trimmed before backslashes, so " C:\Data\\ " becomes "C:\Data"; the caret
        /// is reset only when the text actually changed.
        /// </summary>
        private void RemoveTrailingSlashes()
        {
            string txt = txtPath.Text.Trim().TrimEnd(new char[] { '\\' });
            if (txt != txtPath.Text)
            {
                txtPath.Text = txt;
                txtPath.SelectionStart = txtPath.SelectionLength = 0;
            }
        }

        /// <summary>
        /// Checks stop at the first failure, shown through DisplayError: empty text fails; an
        /// unchanged path and storage pass at once; then path syntax, the
        /// Messages.error_FileStorageUse text, CheckValidPath and, when PathMustExistIfEmpty is
        /// set, directory existence.
        /// </summary>
        internal bool ValidatePath()
        {
            bool returnValue = false;

            RemoveTrailingSlashes();
            string path = GetPathText();
            if (string.IsNullOrWhiteSpace(path))
            {
                // Path is empty. Show error.
                DisplayError(Usage + Messages.err_FileStoragePathControl_IsEmpty);
            }
            else if ((OriginalPath == path) && (LoadedStorage == CurrentStorage))
            {
                // Path unchanged. Return.
                returnValue = true;
            }
            else if (!ControlHelper.IsPathOkForFileStorage(path)
                || !ControlHelper.HasValidPathSyntax(path))
            {
                // Show error message.
                DisplayError(path + Messages.err_FileStoragePathControl_BadSyntax);
            }
            else if (path.Contains(Messages.error_FileStorageUse))
            {
                // Show error message.
                DisplayError(Usage + Messages.err_FileStoragePathControl_BadSuffix);
            }
            else if (!string.IsNullOrEmpty(path) 
                && !ControlHelper.CheckValidPath(path))
            {
                // Show error message.
                DisplayError(Usage + Messages.err_PathBadSyntax_Part_One + path 
                    + Messages.err_FileStoragePathControl_CheckValidPath);
            }
            else if (PathMustExistIfEmpty && !Directory.Exists(path))
            {
                // Show error message.
                DisplayError(Usage + Messages.err_PathBadSyntax_Part_One + path 
                    + Messages.err_FileStoragePathControl_PathMustExistIfEmpty);
            }
            else
            {
                returnValue = true;
            }

            return returnValue;
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// components owns the tooltip, so disposing it releases the tooltip too.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FileStoragePathControl));
            this.pictureBox1 = new PictureBox();
            this.toolTip = new ToolTip(this.components);
            this.txtPath = new TextBox();
            this.btnBrowse = new Button();
            this.txtUsage = new GroupBox();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.txtUsage.SuspendLayout();
            this.SuspendLayout();

            this.pictureBox1.Image = ((Image)(resources.GetObject(Messages.res_FileStoragePathControl_pictureBox1_Image)));
            this.pictureBox1.Location = new Point(12, 24);
            this.pictureBox1.Name = Messages.name_FileStoragePathControl_pictureBox1;
            this.pictureBox1.Size = new Size(18, 18);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 6;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.DoubleClick += new EventHandler(this.Pic_DoubleClick);

            this.txtPath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtPath.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.txtPath.AutoCompleteSource = AutoCompleteSource.FileSystemDirectories;
            this.txtPath.Location = new Point(36, 23);
            this.txtPath.Name = Messages.name_txtPath;
            this.txtPath.Size = new Size(263, 20);
            this.txtPath.TabIndex = 0;
            this.txtPath.Leave += new EventHandler(this.aPathTextBox_Leave);

            this.btnBrowse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnBrowse.AutoSize = true;
            this.btnBrowse.Location = new Point(305, 20);
            this.btnBrowse.Name = Messages.name_FileStoragePathControl_btnBrowse;
            this.btnBrowse.Size = new Size(47, 24);
            this.btnBrowse.TabIndex = 1;
            this.btnBrowse.Text = Messages.button_Select;
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new EventHandler(this.Browse_Click);

            this.txtUsage.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtUsage.Controls.Add(this.txtPath);
            this.txtUsage.Controls.Add(this.btnBrowse);
            this.txtUsage.Controls.Add(this.pictureBox1);
            this.txtUsage.Location = new Point(0, 0);
            this.txtUsage.Name = Messages.name_FileStoragePathControl_txtUsage;
            this.txtUsage.Size = new Size(357, 51);
            this.txtUsage.TabIndex = 0;
            this.txtUsage.TabStop = false;
            this.txtUsage.Text = Messages.text_FileStoragePathControl_txtUsage;

            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.txtUsage);
            this.Name = Messages.name_FileStoragePathControl;
            this.Size = new Size(357, 49);
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.txtUsage.ResumeLayout(false);
            this.txtUsage.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
