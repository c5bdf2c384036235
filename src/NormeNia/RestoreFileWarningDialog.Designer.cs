using System;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using App.Archiving;
using Scheduling;

namespace NormeNia
{
    public class RestoreFileWarningDialog : LimitSizingForm
    {
        public RestoreFileWarningDialog()
        {
            InitializeComponent();
        }

        // Form overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RestoreFileWarningDialog));
            okButton = new System.Windows.Forms.Button();
            LegacyRestoreGroupBox = new System.Windows.Forms.GroupBox();
            chkApplySafetyToAll = new System.Windows.Forms.CheckBox();
            rdoLegacyAll = new System.Windows.Forms.RadioButton();
            rdoLegacyOnce = new System.Windows.Forms.RadioButton();
            pnlFileProps = new System.Windows.Forms.Panel();
            lblSrcFileDate = new StableLabel();
            lblDestFileDate = new StableLabel();
            lblSrcTorrentDate = new StableLabel();
            lblSrcFileName = new StableLabel();
            lblTorrentModified = new System.Windows.Forms.Label();
            lblTorrentCreated = new System.Windows.Forms.Label();
            lblSrcTorrentSize = new System.Windows.Forms.Label();
            lblSrcFileModified = new System.Windows.Forms.Label();
            lblSrcFileSize = new System.Windows.Forms.Label();
            lblSrcFileCreated = new System.Windows.Forms.Label();
            BinaryLabel3 = new System.Windows.Forms.Label();
            BinaryLabel7 = new System.Windows.Forms.Label();
            BinaryLabel8 = new System.Windows.Forms.Label();
            BinaryLabel9 = new System.Windows.Forms.Label();
            BinaryLabel10 = new System.Windows.Forms.Label();
            BinaryLabel11 = new System.Windows.Forms.Label();
            BinaryLabel12 = new System.Windows.Forms.Label();
            BinaryLabel13 = new System.Windows.Forms.Label();
            lblSrcFileDirectory = new StableLabel();
            LegacyLabel18 = new System.Windows.Forms.Label();
            BinaryLabel15 = new System.Windows.Forms.Label();
            pbSignatureMark = new System.Windows.Forms.PictureBox();
            LegacyRestoreGroupBox.SuspendLayout();
            pnlFileProps.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pbSignatureMark).BeginInit();
            SuspendLayout();
            // 
            // okButton
            // 
            okButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            okButton.Location = new System.Drawing.Point(410, 328);
            okButton.Name = "okButton";
            okButton.Size = new System.Drawing.Size(55, 26);
            okButton.TabIndex = 0;
            okButton.Text = "OK";
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += new System.EventHandler(okButton_Click);
            // 
            // LegacyRestoreGroupBox
            // 
            LegacyRestoreGroupBox.Controls.Add(chkApplySafetyToAll);
            LegacyRestoreGroupBox.Controls.Add(rdoLegacyAll);
            LegacyRestoreGroupBox.Controls.Add(rdoLegacyOnce);
            LegacyRestoreGroupBox.Location = new System.Drawing.Point(115, 245);
            LegacyRestoreGroupBox.Name = "LegacyRestoreGroupBox";
            LegacyRestoreGroupBox.Size = new System.Drawing.Size(282, 109);
            LegacyRestoreGroupBox.TabIndex = 2;
            LegacyRestoreGroupBox.TabStop = false;
            LegacyRestoreGroupBox.Text = "Apply Legacy Restore Weirdness Handling";
            // 
            // chkApplySafetyToAll
            // 
            chkApplySafetyToAll.AutoSize = true;
            chkApplySafetyToAll.Location = new System.Drawing.Point(44, 76);
            chkApplySafetyToAll.Name = "chkApplySafetyToAll";
            chkApplySafetyToAll.Size = new System.Drawing.Size(230, 17);
            chkApplySafetyToAll.TabIndex = 2;
            chkApplySafetyToAll.Text = "Save this as a new default for future restores";
            chkApplySafetyToAll.UseVisualStyleBackColor = true;
            // 
            // rdoLegacyAll
            // 
            rdoLegacyAll.AutoSize = true;
            rdoLegacyAll.Checked = true;
            rdoLegacyAll.Location = new System.Drawing.Point(26, 44);
            rdoLegacyAll.Name = "rdoLegacyAll";
            rdoLegacyAll.Size = new System.Drawing.Size(164, 17);
            rdoLegacyAll.TabIndex = 1;
            rdoLegacyAll.TabStop = true;
            rdoLegacyAll.Text = "Apply safety policy in this case";
            rdoLegacyAll.UseVisualStyleBackColor = true;
            // 
            // rdoLegacyOnce
            // 
            rdoLegacyOnce.AutoSize = true;
            rdoLegacyOnce.Location = new System.Drawing.Point(26, 20);
            rdoLegacyOnce.Name = "rdoLegacyOnce";
            rdoLegacyOnce.Size = new System.Drawing.Size(127, 17);
            rdoLegacyOnce.TabIndex = 0;
            rdoLegacyOnce.Text = "Apply safety only once";
            rdoLegacyOnce.UseVisualStyleBackColor = true;
            // 
            // pnlFileProps
            // 
            pnlFileProps.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            pnlFileProps.BackColor = System.Drawing.SystemColors.Control;
            pnlFileProps.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            pnlFileProps.Controls.Add(lblSrcFileDate);
            pnlFileProps.Controls.Add(lblDestFileDate);
            pnlFileProps.Controls.Add(lblSrcTorrentDate);
            pnlFileProps.Controls.Add(lblSrcFileName);
            pnlFileProps.Controls.Add(lblTorrentModified);
            pnlFileProps.Controls.Add(lblTorrentCreated);
            pnlFileProps.Controls.Add(lblSrcTorrentSize);
            pnlFileProps.Controls.Add(lblSrcFileModified);
            pnlFileProps.Controls.Add(lblSrcFileSize);
            pnlFileProps.Controls.Add(lblSrcFileCreated);
            pnlFileProps.Controls.Add(BinaryLabel3);
            pnlFileProps.Controls.Add(BinaryLabel7);
            pnlFileProps.Controls.Add(BinaryLabel8);
            pnlFileProps.Controls.Add(BinaryLabel9);
            pnlFileProps.Controls.Add(BinaryLabel10);
            pnlFileProps.Controls.Add(BinaryLabel11);
            pnlFileProps.Controls.Add(BinaryLabel12);
            pnlFileProps.Controls.Add(BinaryLabel13);
            pnlFileProps.Controls.Add(lblSrcFileDirectory);
            pnlFileProps.Controls.Add(LegacyLabel18);
            pnlFileProps.Controls.Add(BinaryLabel15);
            pnlFileProps.Location = new System.Drawing.Point(13, 12);
            pnlFileProps.Name = "pnlFileProps";
            pnlFileProps.Size = new System.Drawing.Size(453, 217);
            pnlFileProps.TabIndex = 1;
            // 
            // lblSrcFileDate
            // 
            lblSrcFileDate.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lblSrcFileDate.AutoEllipsis = true;
            lblSrcFileDate.Location = new System.Drawing.Point(131, 136);
            lblSrcFileDate.Name = "lblSrcFileDate";
            lblSrcFileDate.Padding = new System.Windows.Forms.Padding(0, 0, 3, 0);
            lblSrcFileDate.Size = new System.Drawing.Size(314, 19);
            lblSrcFileDate.TabIndex = 14;
            lblSrcFileDate.Text = "Dest File Signed Date goes here";
            lblSrcFileDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDestFileDate
            // 
            lblDestFileDate.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lblDestFileDate.AutoEllipsis = true;
            lblDestFileDate.Location = new System.Drawing.Point(131, 119);
            lblDestFileDate.Name = "lblDestFileDate";
            lblDestFileDate.Padding = new System.Windows.Forms.Padding(0, 0, 3, 0);
            lblDestFileDate.Size = new System.Drawing.Size(314, 19);
            lblDestFileDate.TabIndex = 12;
            lblDestFileDate.Text = "Source File Signed Date goes here";
            lblDestFileDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSrcTorrentDate
            // 
            lblSrcTorrentDate.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lblSrcTorrentDate.AutoEllipsis = true;
            lblSrcTorrentDate.Location = new System.Drawing.Point(131, 40);
            lblSrcTorrentDate.Name = "lblSrcTorrentDate";
            lblSrcTorrentDate.Padding = new System.Windows.Forms.Padding(0, 0, 3, 0);
            lblSrcTorrentDate.Size = new System.Drawing.Size(314, 19);
            lblSrcTorrentDate.TabIndex = 4;
            lblSrcTorrentDate.Text = "Source Torrent signed date goes here";
            lblSrcTorrentDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSrcFileName
            // 
            lblSrcFileName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lblSrcFileName.AutoEllipsis = true;
            lblSrcFileName.Location = new System.Drawing.Point(131, 23);
            lblSrcFileName.Name = "lblSrcFileName";
            lblSrcFileName.Padding = new System.Windows.Forms.Padding(0, 0, 3, 0);
            lblSrcFileName.Size = new System.Drawing.Size(314, 19);
            lblSrcFileName.TabIndex = 2;
            lblSrcFileName.Text = "Source Torrent filename goes here";
            lblSrcFileName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTorrentModified
            // 
            lblTorrentModified.AutoSize = true;
            lblTorrentModified.Location = new System.Drawing.Point(131, 191);
            lblTorrentModified.Name = "lblTorrentModified";
            lblTorrentModified.Size = new System.Drawing.Size(120, 13);
            lblTorrentModified.TabIndex = 20;
            lblTorrentModified.Text = "Source torrent modified";
            // 
            // lblTorrentCreated
            // 
            lblTorrentCreated.AutoSize = true;
            lblTorrentCreated.Location = new System.Drawing.Point(131, 174);
            lblTorrentCreated.Name = "lblTorrentCreated";
            lblTorrentCreated.Size = new System.Drawing.Size(116, 13);
            lblTorrentCreated.TabIndex = 18;
            lblTorrentCreated.Text = "Source torrent created";
            // 
            // lblSrcTorrentSize
            // 
            lblSrcTorrentSize.AutoSize = true;
            lblSrcTorrentSize.Location = new System.Drawing.Point(131, 157);
            lblSrcTorrentSize.Name = "lblSrcTorrentSize";
            lblSrcTorrentSize.Size = new System.Drawing.Size(96, 13);
            lblSrcTorrentSize.TabIndex = 16;
            lblSrcTorrentSize.Text = "Source torrent size";
            // 
            // lblSrcFileModified
            // 
            lblSrcFileModified.AutoSize = true;
            lblSrcFileModified.Location = new System.Drawing.Point(131, 78);
            lblSrcFileModified.Name = "lblSrcFileModified";
            lblSrcFileModified.Size = new System.Drawing.Size(72, 13);
            lblSrcFileModified.TabIndex = 8;
            lblSrcFileModified.Text = "Source modified";
            // 
            // lblSrcFileSize
            // 
            lblSrcFileSize.AutoSize = true;
            lblSrcFileSize.Location = new System.Drawing.Point(131, 61);
            lblSrcFileSize.Name = "lblSrcFileSize";
            lblSrcFileSize.Size = new System.Drawing.Size(52, 13);
            lblSrcFileSize.TabIndex = 6;
            lblSrcFileSize.Text = "Source size";
            // 
            // lblSrcFileCreated
            // 
            lblSrcFileCreated.AutoSize = true;
            lblSrcFileCreated.Location = new System.Drawing.Point(31, 191);
            lblSrcFileCreated.Name = "lblSrcFileCreated";
            lblSrcFileCreated.Size = new System.Drawing.Size(52, 13);
            lblSrcFileCreated.TabIndex = 19;
            lblSrcFileCreated.Text = "Created:";
            // 
            // BinaryLabel3
            // 
            BinaryLabel3.AutoSize = true;
            BinaryLabel3.Location = new System.Drawing.Point(31, 174);
            BinaryLabel3.Name = "BinaryLabel3";
            BinaryLabel3.Size = new System.Drawing.Size(50, 13);
            BinaryLabel3.TabIndex = 17;
            BinaryLabel3.Text = "Created:";
            // 
            // BinaryLabel7
            // 
            BinaryLabel7.AutoSize = true;
            BinaryLabel7.Location = new System.Drawing.Point(31, 157);
            BinaryLabel7.Name = "BinaryLabel7";
            BinaryLabel7.Size = new System.Drawing.Size(30, 13);
            BinaryLabel7.TabIndex = 15;
            BinaryLabel7.Text = "Size:";
            // 
            // BinaryLabel8
            // 
            BinaryLabel8.AutoSize = true;
            BinaryLabel8.Location = new System.Drawing.Point(31, 140);
            BinaryLabel8.Name = "BinaryLabel8";
            BinaryLabel8.Size = new System.Drawing.Size(51, 13);
            BinaryLabel8.TabIndex = 13;
            BinaryLabel8.Text = "Signed:";
            // 
            // BinaryLabel9
            // 
            BinaryLabel9.AutoSize = true;
            BinaryLabel9.Location = new System.Drawing.Point(31, 123);
            BinaryLabel9.Name = "BinaryLabel9";
            BinaryLabel9.Size = new System.Drawing.Size(38, 13);
            BinaryLabel9.TabIndex = 11;
            BinaryLabel9.Text = "Name:";
            // 
            // BinaryLabel10
            // 
            BinaryLabel10.AutoSize = true;
            BinaryLabel10.Location = new System.Drawing.Point(31, 78);
            BinaryLabel10.Name = "BinaryLabel10";
            BinaryLabel10.Size = new System.Drawing.Size(50, 13);
            BinaryLabel10.TabIndex = 7;
            BinaryLabel10.Text = "Created:";
            // 
            // BinaryLabel11
            // 
            BinaryLabel11.AutoSize = true;
            BinaryLabel11.Location = new System.Drawing.Point(31, 61);
            BinaryLabel11.Name = "BinaryLabel11";
            BinaryLabel11.Size = new System.Drawing.Size(30, 13);
            BinaryLabel11.TabIndex = 5;
            BinaryLabel11.Text = "Size:";
            // 
            // BinaryLabel12
            // 
            BinaryLabel12.AutoSize = true;
            BinaryLabel12.Location = new System.Drawing.Point(31, 44);
            BinaryLabel12.Name = "BinaryLabel12";
            BinaryLabel12.Size = new System.Drawing.Size(51, 13);
            BinaryLabel12.TabIndex = 3;
            BinaryLabel12.Text = "Signed:";
            // 
            // BinaryLabel13
            // 
            BinaryLabel13.AutoSize = true;
            BinaryLabel13.Location = new System.Drawing.Point(31, 27);
            BinaryLabel13.Name = "BinaryLabel13";
            BinaryLabel13.Size = new System.Drawing.Size(38, 13);
            BinaryLabel13.TabIndex = 1;
            BinaryLabel13.Text = "Name:";
            // 
            // lblSrcFileDirectory
            // 
            lblSrcFileDirectory.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lblSrcFileDirectory.AutoEllipsis = true;
            lblSrcFileDirectory.Location = new System.Drawing.Point(131, 100);
            lblSrcFileDirectory.Name = "lblSrcFileDirectory";
            lblSrcFileDirectory.Padding = new System.Windows.Forms.Padding(0, 0, 3, 0);
            lblSrcFileDirectory.Size = new System.Drawing.Size(314, 19);
            lblSrcFileDirectory.TabIndex = 10;
            lblSrcFileDirectory.Text = "Source File Directory goes here";
            lblSrcFileDirectory.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LegacyLabel18
            // 
            LegacyLabel18.AutoSize = true;
            LegacyLabel18.Location = new System.Drawing.Point(13, 104);
            LegacyLabel18.Name = "LegacyLabel18";
            LegacyLabel18.Size = new System.Drawing.Size(115, 13);
            LegacyLabel18.TabIndex = 9;
            LegacyLabel18.Text = "Destination location:";
            // 
            // BinaryLabel15
            // 
            BinaryLabel15.AutoSize = true;
            BinaryLabel15.Location = new System.Drawing.Point(13, 10);
            BinaryLabel15.Name = "BinaryLabel15";
            BinaryLabel15.Size = new System.Drawing.Size(71, 13);
            BinaryLabel15.TabIndex = 0;
            BinaryLabel15.Text = "Name / date";
            // 
            // pbSignatureMark
            // 
            pbSignatureMark.Image = (System.Drawing.Image)resources.GetObject("imgSignatureMarkWarning.Image");
            pbSignatureMark.InitialImage = null;
            pbSignatureMark.Location = new System.Drawing.Point(20, 262);
            pbSignatureMark.Name = "pbSignatureMark";
            pbSignatureMark.Size = new System.Drawing.Size(75, 76);
            pbSignatureMark.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            pbSignatureMark.TabIndex = 3;
            pbSignatureMark.TabStop = false;
            // 
            // RestoreFileWarningDialog
            // 
            AcceptButton = okButton;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(477, 370);
            Controls.Add(pbSignatureMark);
            Controls.Add(pnlFileProps);
            Controls.Add(LegacyRestoreGroupBox);
            Controls.Add(okButton);
            MaximizeBox = false;
            MaximumSize = new System.Drawing.Size(1000, 409);
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(493, 409);
            Name = "RestoreFileWarningDialog";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Restore File Warning";
            Load += new System.EventHandler(RestoreFileWarningDialog_Load);
            LegacyRestoreGroupBox.ResumeLayout(false);
            LegacyRestoreGroupBox.PerformLayout();
            pnlFileProps.ResumeLayout(false);
            pnlFileProps.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)pbSignatureMark).EndInit();
            ResumeLayout(false);
        }

        #region Fields

        private const int CS_NOCLOSE = 0x200;

        #endregion

        #region State

        internal RestoreTarget Item;

        private OverwriteDecision RequestedResult = new OverwriteDecision();

        #endregion

        #region Event Handlers

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ClassStyle |= CS_NOCLOSE;
                return cp;
            }

        }

        internal OverwriteDecision CloneOptions()
        {
            var argreturn = new OverwriteDecision() { Cancelled = RequestedResult.Cancelled, ApplyToAll = RequestedResult.ApplyToAll };
            return argreturn;
        }

        private void RestoreFileWarningDialog_Load(object sender, EventArgs e)
        {
            string path = Item.TargetPath;
            lblSrcFileName.Text = System.IO.Path.GetFileName(path);
            lblSrcTorrentDate.Text = System.IO.Path.GetDirectoryName(path);
            long length = 0L;
            DateTime time = DateTime.MinValue;
            try
            {
                var fi = new System.IO.FileInfo(path);
                if (!string.IsNullOrWhiteSpace(path) && ControlHelper.IsFileReadable(path, 1000))
                {
                    length = fi.Length;
                    time = fi.LastWriteTime.ToLocalTime();
                }
            }
            catch (Exception)
            {
                // oh well.
            }

            lblSrcFileSize.Text = FormatFileSize(length);
            lblSrcFileModified.Text = FormatDate(time);
            var entry = Item.FileEntry;
            lblSrcFileDirectory.Text = entry.GetFolder();
            DateTime runTime = entry.GetRunTime();
            lblDestFileDate.Text = entry.GetFileName();
            lblSrcTorrentSize.Text = FormatFileSize(entry.Size);
            lblSrcFileDate.Text = entry.GetFolder();
            lblTorrentCreated.Text = FormatFileSize(entry.Size);
            lblTorrentModified.Text = FormatDate(runTime);
            chkApplySafetyToAll.Visible = !Item.IsPreview;
        }

        private string FormatDate(DateTime time)
        {
            return time.ToLongDateString() + Constants.vbCrLf + time.ToLongTimeString();
        }

        private string FormatFileSize(long length)
        {
            return string.Format(Messages.FileSizeFormat(), ControlHelper.formatLargeFileSize(length, 1), length);
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            RequestedResult.Cancelled = rdoLegacyOnce.Checked;
            RequestedResult.ApplyToAll = chkApplySafetyToAll.Checked;
            DialogResult = DialogResult.OK;
            Close();
        }

        #endregion

        #region Controls

        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.GroupBox LegacyRestoreGroupBox;
        private System.Windows.Forms.RadioButton rdoLegacyAll;
        private System.Windows.Forms.RadioButton rdoLegacyOnce;
        private System.Windows.Forms.CheckBox chkApplySafetyToAll;
        private System.Windows.Forms.Panel pnlFileProps;
        private System.Windows.Forms.Label BinaryLabel3;
        private System.Windows.Forms.Label BinaryLabel7;
        private System.Windows.Forms.Label BinaryLabel8;
        private System.Windows.Forms.Label BinaryLabel9;
        private System.Windows.Forms.Label BinaryLabel10;
        private System.Windows.Forms.Label BinaryLabel11;
        private System.Windows.Forms.Label BinaryLabel12;
        private System.Windows.Forms.Label BinaryLabel13;
        private System.Windows.Forms.Label LegacyLabel18;
        private StableLabel lblSrcFileDirectory;
        private System.Windows.Forms.Label BinaryLabel15;
        private System.Windows.Forms.Label lblSrcFileCreated;
        private System.Windows.Forms.Label lblSrcTorrentSize;
        private System.Windows.Forms.Label lblSrcFileModified;
        private System.Windows.Forms.Label lblSrcFileSize;
        private System.Windows.Forms.Label lblTorrentModified;
        private System.Windows.Forms.Label lblTorrentCreated;
        private System.Windows.Forms.PictureBox pbSignatureMark;
        private StableLabel lblSrcFileDate;
        private StableLabel lblDestFileDate;
        private StableLabel lblSrcTorrentDate;
        private StableLabel lblSrcFileName;

        #endregion
    }
}
