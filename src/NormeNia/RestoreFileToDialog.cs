/*
 * Shows the details of one archived file and asks where to restore it. The caller sets SourceItem
 * before showing the form. The Load handler then fills the info labels from SourceItem.FileEntry
 * and prefills the destination box with the folder of SourceItem.TargetPath. The browse button and
 * the user's typing both edit that box, and the OK button closes the form only once the trimmed
 * text names an existing directory. After an OK result the caller reads the choice through
 * CreateOptions.
 */
using System;
using a;
using App.Archiving;
using Scheduling;
using System.IO;
using System.Windows.Forms;

namespace NormeNia
{
    //###########################################################################
    // Restore file to dialog
    //###########################################################################

    public class RestoreFileToDialog : LimitSizingForm
    {
        /// <summary>
        /// Must be set before the form is shown, since LoadDialog reads it without a null check and
        /// would throw when Load fires.
        /// </summary>
        internal RestoreTarget SourceItem;
        private DestinationChoice defaultChoice = new DestinationChoice();
        
        // Constructor
        public RestoreFileToDialog()
        {
            this.InitializeComponent();
        }
        
        /// <summary>
        /// Builds a fresh DestinationChoice from the current control state on each call; read it
        /// after an OK result, when destFolder holds the trimmed, checked path.
        /// </summary>
        internal DestinationChoice CreateOptions()
        {
            DestinationChoice choice = new DestinationChoice();
            choice.FolderPath = this.destFolder.Text;
            choice.RememberChoice = this.keepDirStructCheck.Checked;
            return choice;
        }
        
        void BrowseFolderAction(object sender, EventArgs e)
        {
            // The browser opens at whatever the box holds, and only an OK result overwrites it, so
            // cancelling leaves typed text untouched.
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.SelectedPath = this.destFolder.Text;
            dialog.Description = Messages.lhh();
            dialog.ShowNewFolderButton = true;
            if (dialog.ShowDialog(this.FindForm()) == DialogResult.OK)
            {
                this.destFolder.Text = dialog.SelectedPath;
            }
        }
        
        void LoadDialog(object sender, EventArgs e)
        {
            // Prefills the box with the containing folder, e.g. a target of C:\data\a.txt gives
            // C:\data.
            this.destFolder.Text = Path.GetDirectoryName(this.SourceItem.TargetPath);
            FileEntry myInf = this.SourceItem.FileEntry;
            this.destFileInfo_fileName.Text = myInf.GetFileName();
            myInf.GetRoot();
            DateTime FileCreatedDate = myInf.GetRunTime();
            myInf.GetSourcePath();
            this.destFileInfo_modifiedDate.Text = myInf.GetFileName();
            this.destFileInfo_size.Text = GetSize(myInf.Size);
            this.destFileInfo_directoryPath.Text = myInf.GetFolder();
            this.destFileInfo_accessDate.Text = GetReadableDate(myInf.LastWriteTime);
            this.destFileInfo_createDate.Text = GetReadableDate(FileCreatedDate);
            // A hidden checkbox still keeps its Checked value, which CreateOptions copies into
            // RememberChoice.
            this.keepDirStructCheck.Visible = !this.SourceItem.IsPreview;
        }
        
        /// <summary>
        /// Displays a date in a human-readable format.
        /// </summary>
        string GetReadableDate(DateTime dt)
        {
            // Both parts use the current culture's long patterns, joined by a separator text from
            // Messages.
            return dt.ToLongDateString() + Messages.grx() + dt.ToLongTimeString();
        }
        
        /// <summary>
        /// Displays a size in bytes in a human-readable format.
        /// </summary>
        string GetSize(long bytes)
        {
            // The format text gets two arguments: the size as formatted by formatLargeFileSize,
            // then the raw byte count.
            return string.Format(Messages.lpc(), ControlHelper.formatLargeFileSize((double)bytes, 1), bytes);
        }
        
        /// <summary>
        /// If the destination folder is valid, closes the dialog with OK.
        /// </summary>
        void completeButton_Click(object sender, EventArgs e)
        {
            // Reset first so that a failed check keeps the modal form open; the button has no
            // DialogResult of its own, so only the assignment at the end closes it.
            this.DialogResult = DialogResult.None;
            string inputStr = this.destFolder.Text.Trim();
            if (string.IsNullOrEmpty(inputStr))
            {
                this.ShowError(Messages.lpd());
                return;
            }
            // A folder that is not found shows an error and keeps the form open; a blank entry
            // never reaches this call.
            if (!ControlHelper.DirectoryExists(inputStr, 1000))
            {
                this.ShowError(Messages.lpe());
                return;
            }
            // Writes the trimmed text back so CreateOptions returns it without stray spaces, e.g.
            // " D:\out " becomes "D:\out".
            this.destFolder.Text = inputStr;
            this.DialogResult = DialogResult.OK;
        }
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so this null check keeps disposal from
            // throwing.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        #region Windows Form Designer generated code
        
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent()
        {
            this.destFileInfo_createDate = new System.Windows.Forms.Label();
            this.destFileInfo_accessDate = new System.Windows.Forms.Label();
            this.destFileInfo_size = new System.Windows.Forms.Label();
            this.destFileInfo_directoryPath = new NormeNia.StableLabel();
            this.destFileInfo_modifiedDate = new NormeNia.StableLabel();
            this.destFileInfo_createDate_label = new System.Windows.Forms.Label();
            this.destFileInfo_accessDate_label = new System.Windows.Forms.Label();
            this.destFileInfo_size_label = new System.Windows.Forms.Label();
            this.destFileInfo_directoryPath_label = new System.Windows.Forms.Label();
            this.destFileInfo_modifiedDate_label = new System.Windows.Forms.Label();
            this.destFileInfo_fileName = new NormeNia.StableLabel();
            this.destFileInfo_fileName_label = new System.Windows.Forms.Label();
            this.destFolder_label = new System.Windows.Forms.Label();
            this.destFolder = new System.Windows.Forms.TextBox();
            this.destFolderBrowseButton = new System.Windows.Forms.Button();
            this.completeButton = new System.Windows.Forms.Button();
            this.completeCancelButton = new System.Windows.Forms.Button();
            this.keepDirStructCheck = new System.Windows.Forms.CheckBox();
            this.destFileInfo_panel = new System.Windows.Forms.GroupBox();
            this.destFileInfo_panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // destFileInfo_createDate
            // 
            this.destFileInfo_createDate.AutoSize = true;
            this.destFileInfo_createDate.Location = new System.Drawing.Point(95, 132);
            this.destFileInfo_createDate.Name = Messages.lpf();
            this.destFileInfo_createDate.Size = new System.Drawing.Size(118, 13);
            this.destFileInfo_createDate.TabIndex = 11;
            this.destFileInfo_createDate.Text = Messages.lpg();
            // 
            // destFileInfo_accessDate
            // 
            this.destFileInfo_accessDate.AutoSize = true;
            this.destFileInfo_accessDate.Location = new System.Drawing.Point(95, 110);
            this.destFileInfo_accessDate.Name = Messages.lph();
            this.destFileInfo_accessDate.Size = new System.Drawing.Size(116, 13);
            this.destFileInfo_accessDate.TabIndex = 9;
            this.destFileInfo_accessDate.Text = Messages.lpi();
            // 
            // destFileInfo_size
            // 
            this.destFileInfo_size.AutoSize = true;
            this.destFileInfo_size.Location = new System.Drawing.Point(95, 88);
            this.destFileInfo_size.Name = Messages.lpj();
            this.destFileInfo_size.Size = new System.Drawing.Size(96, 13);
            this.destFileInfo_size.TabIndex = 7;
            this.destFileInfo_size.Text = Messages.lpk();
            // 
            // destFileInfo_directoryPath
            // 
            this.destFileInfo_directoryPath.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.destFileInfo_directoryPath.Location = new System.Drawing.Point(96, 65);
            this.destFileInfo_directoryPath.Name = Messages.lpl();
            this.destFileInfo_directoryPath.Size = new System.Drawing.Size(346, 16);
            this.destFileInfo_directoryPath.TabIndex = 5;
            this.destFileInfo_directoryPath.Text = Messages.lpm();
            // 
            // destFileInfo_modifiedDate
            // 
            this.destFileInfo_modifiedDate.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.destFileInfo_modifiedDate.Location = new System.Drawing.Point(96, 43);
            this.destFileInfo_modifiedDate.Name = Messages.lpn();
            this.destFileInfo_modifiedDate.Size = new System.Drawing.Size(347, 16);
            this.destFileInfo_modifiedDate.TabIndex = 3;
            this.destFileInfo_modifiedDate.Text = Messages.lpo();
            // 
            // destFileInfo_createDate_label
            // 
            this.destFileInfo_createDate_label.AutoSize = true;
            this.destFileInfo_createDate_label.Location = new System.Drawing.Point(38, 132);
            this.destFileInfo_createDate_label.Name = Messages.lpp();
            this.destFileInfo_createDate_label.Size = new System.Drawing.Size(52, 13);
            this.destFileInfo_createDate_label.TabIndex = 10;
            this.destFileInfo_createDate_label.Text = Messages.lpq();
            // 
            // destFileInfo_accessDate_label
            // 
            this.destFileInfo_accessDate_label.AutoSize = true;
            this.destFileInfo_accessDate_label.Location = new System.Drawing.Point(40, 110);
            this.destFileInfo_accessDate_label.Name = Messages.lpr();
            this.destFileInfo_accessDate_label.Size = new System.Drawing.Size(50, 13);
            this.destFileInfo_accessDate_label.TabIndex = 8;
            this.destFileInfo_accessDate_label.Text = Messages.lps();
            // 
            // destFileInfo_size_label
            // 
            this.destFileInfo_size_label.AutoSize = true;
            this.destFileInfo_size_label.Location = new System.Drawing.Point(60, 88);
            this.destFileInfo_size_label.Name = Messages.lpt();
            this.destFileInfo_size_label.Size = new System.Drawing.Size(30, 13);
            this.destFileInfo_size_label.TabIndex = 6;
            this.destFileInfo_size_label.Text = Messages.lpu();
            // 
            // destFileInfo_directoryPath_label
            // 
            this.destFileInfo_directoryPath_label.AutoSize = true;
            this.destFileInfo_directoryPath_label.Location = new System.Drawing.Point(39, 67);
            this.destFileInfo_directoryPath_label.Name = Messages.lpv();
            this.destFileInfo_directoryPath_label.Size = new System.Drawing.Size(51, 13);
            this.destFileInfo_directoryPath_label.TabIndex = 4;
            this.destFileInfo_directoryPath_label.Text = Messages.lpw();
            // 
            // destFileInfo_modifiedDate_label
            // 
            this.destFileInfo_modifiedDate_label.AutoSize = true;
            this.destFileInfo_modifiedDate_label.Location = new System.Drawing.Point(36, 45);
            this.destFileInfo_modifiedDate_label.Name = Messages.lpx();
            this.destFileInfo_modifiedDate_label.Size = new System.Drawing.Size(55, 13);
            this.destFileInfo_modifiedDate_label.TabIndex = 2;
            this.destFileInfo_modifiedDate_label.Text = Messages.lpy();
            // 
            // destFileInfo_fileName
            // 
            this.destFileInfo_fileName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.destFileInfo_fileName.AutoEllipsis = true;
            this.destFileInfo_fileName.Location = new System.Drawing.Point(95, 21);
            this.destFileInfo_fileName.Name = Messages.lpz();
            this.destFileInfo_fileName.Padding = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.destFileInfo_fileName.Size = new System.Drawing.Size(346, 16);
            this.destFileInfo_fileName.TabIndex = 1;
            this.destFileInfo_fileName.Text = Messages.lqa();
            this.destFileInfo_fileName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // destFileInfo_fileName_label
            // 
            this.destFileInfo_fileName_label.AutoSize = true;
            this.destFileInfo_fileName_label.Location = new System.Drawing.Point(44, 23);
            this.destFileInfo_fileName_label.Name = Messages.jot();
            this.destFileInfo_fileName_label.Size = new System.Drawing.Size(46, 13);
            this.destFileInfo_fileName_label.TabIndex = 0;
            this.destFileInfo_fileName_label.Text = Messages.jou();
            // 
            // destFolder_label
            // 
            this.destFolder_label.AutoSize = true;
            this.destFolder_label.Location = new System.Drawing.Point(21, 182);
            this.destFolder_label.Name = Messages.lqb();
            this.destFolder_label.Size = new System.Drawing.Size(123, 13);
            this.destFolder_label.TabIndex = 1;
            this.destFolder_label.Text = Messages.lqc();
            // 
            // destFolder
            // 
            this.destFolder.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.destFolder.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.destFolder.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystemDirectories;
            this.destFolder.Location = new System.Drawing.Point(24, 201);
            this.destFolder.Name = Messages.lqd();
            this.destFolder.Size = new System.Drawing.Size(396, 20);
            this.destFolder.TabIndex = 2;
            // 
            // destFolderBrowseButton
            // 
            this.destFolderBrowseButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.destFolderBrowseButton.Location = new System.Drawing.Point(426, 200);
            this.destFolderBrowseButton.Name = Messages.lqe();
            this.destFolderBrowseButton.Size = new System.Drawing.Size(46, 23);
            this.destFolderBrowseButton.TabIndex = 3;
            this.destFolderBrowseButton.Text = Messages.hgv();
            this.destFolderBrowseButton.UseVisualStyleBackColor = true;
            this.destFolderBrowseButton.Click += new EventHandler(this.BrowseFolderAction);
            // 
            // completeButton
            // 
            this.completeButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.completeButton.Location = new System.Drawing.Point(318, 250);
            this.completeButton.Name = Messages.itf();
            this.completeButton.Size = new System.Drawing.Size(75, 23);
            this.completeButton.TabIndex = 5;
            this.completeButton.Text = Messages.jqe();
            this.completeButton.UseVisualStyleBackColor = true;
            this.completeButton.Click += new EventHandler(this.completeButton_Click);
            // 
            // completeCancelButton
            // 
            this.completeCancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.completeCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.completeCancelButton.Location = new System.Drawing.Point(399, 250);
            this.completeCancelButton.Name = Messages.hdi();
            this.completeCancelButton.Size = new System.Drawing.Size(75, 23);
            this.completeCancelButton.TabIndex = 6;
            this.completeCancelButton.Text = Messages.hdj();
            this.completeCancelButton.UseVisualStyleBackColor = true;
            // 
            // keepDirStructCheck
            // 
            this.keepDirStructCheck.AutoSize = true;
            this.keepDirStructCheck.Location = new System.Drawing.Point(59, 232);
            this.keepDirStructCheck.Name = Messages.lqf();
            this.keepDirStructCheck.Size = new System.Drawing.Size(226, 17);
            this.keepDirStructCheck.TabIndex = 4;
            this.keepDirStructCheck.Text = Messages.lqg();
            this.keepDirStructCheck.UseVisualStyleBackColor = true;
            // 
            // destFileInfo_panel
            // 
            this.destFileInfo_panel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.destFileInfo_panel.Controls.Add(this.destFileInfo_createDate);
            this.destFileInfo_panel.Controls.Add(this.destFileInfo_fileName_label);
            this.destFileInfo_panel.Controls.Add(this.destFileInfo_accessDate);
            this.destFileInfo_panel.Controls.Add(this.destFileInfo_fileName);
            this.destFileInfo_panel.Controls.Add(this.destFileInfo_size);
            this.destFileInfo_panel.Controls.Add(this.destFileInfo_modifiedDate_label);
            this.destFileInfo_panel.Controls.Add(this.destFileInfo_directoryPath);
            this.destFileInfo_panel.Controls.Add(this.destFileInfo_directoryPath_label);
            this.destFileInfo_panel.Controls.Add(this.destFileInfo_modifiedDate);
            this.destFileInfo_panel.Controls.Add(this.destFileInfo_size_label);
            this.destFileInfo_panel.Controls.Add(this.destFileInfo_createDate_label);
            this.destFileInfo_panel.Controls.Add(this.destFileInfo_accessDate_label);
            this.destFileInfo_panel.Location = new System.Drawing.Point(24, 12);
            this.destFileInfo_panel.Name = Messages.lqh();
            this.destFileInfo_panel.Size = new System.Drawing.Size(448, 159);
            this.destFileInfo_panel.TabIndex = 0;
            this.destFileInfo_panel.TabStop = false;
            this.destFileInfo_panel.Text = Messages.lqi();
            // 
            // RestoreFileToDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.completeCancelButton;
            this.ClientSize = new System.Drawing.Size(484, 281);
            this.Controls.Add(this.destFileInfo_panel);
            this.Controls.Add(this.keepDirStructCheck);
            this.Controls.Add(this.completeCancelButton);
            this.Controls.Add(this.completeButton);
            this.Controls.Add(this.destFolder);
            this.Controls.Add(this.destFolderBrowseButton);
            this.Controls.Add(this.destFolder_label);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(1000, 320);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(500, 320);
            this.Name = Messages.lqj();
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = Messages.jnt();
            this.Load += LoadDialog;
            this.destFileInfo_panel.ResumeLayout(false);
            this.destFileInfo_panel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label destFileInfo_createDate;
        private System.Windows.Forms.Label destFileInfo_accessDate;
        private System.Windows.Forms.Label destFileInfo_size;
        private StableLabel destFileInfo_directoryPath;
        private StableLabel destFileInfo_modifiedDate;
        private System.Windows.Forms.Label destFileInfo_createDate_label;
        private System.Windows.Forms.Label destFileInfo_accessDate_label;
        private System.Windows.Forms.Label destFileInfo_size_label;
        private System.Windows.Forms.Label destFileInfo_directoryPath_label;
        private System.Windows.Forms.Label destFileInfo_modifiedDate_label;
        private StableLabel destFileInfo_fileName;
        private System.Windows.Forms.Label destFileInfo_fileName_label;
        private System.Windows.Forms.Label destFolder_label;
        private System.Windows.Forms.TextBox destFolder;
        private System.Windows.Forms.Button destFolderBrowseButton;
        private System.Windows.Forms.Button completeButton;
        private System.Windows.Forms.Button completeCancelButton;
        private System.Windows.Forms.CheckBox keepDirStructCheck;
        private System.Windows.Forms.GroupBox destFileInfo_panel;

        #endregion
    }
}
