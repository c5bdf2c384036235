namespace NormeNia
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    partial class BackupJournalView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            this.miNavBackup = new System.Windows.Forms.Button();
            this.miAddBackup = new System.Windows.Forms.Button();
            this.miOpenBackup = new System.Windows.Forms.Button();
            this.ceEnableRuns = new System.Windows.Forms.CheckBox();
            this.m_toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.ceShowErrors = new System.Windows.Forms.CheckBox();
            this.miShare = new System.Windows.Forms.Button();
            this.miEditComments = new System.Windows.Forms.Button();
            this.ceExtractAll = new System.Windows.Forms.Button();
            this.miExtractSelected = new System.Windows.Forms.Button();
            this.miOpenLocation = new System.Windows.Forms.Button();
            this.miExtractAll = new System.Windows.Forms.Button();
            this.mlFilter = new System.Windows.Forms.TextBox();
            this.miPanelRunDetails = new System.Windows.Forms.Panel();
            this.miPanelGrids = new System.Windows.Forms.Panel();
            this.gaJournal = new NormeNia.JournalRunsGridView();
            this.m_vSplitterFuture = new System.Windows.Forms.Splitter();
            this.gaFuture = new NormeNia.FutureRunsGridView();
            this.labelEventLog = new System.Windows.Forms.Label();
            this.miPanelArchiveContents = new System.Windows.Forms.Panel();
            this.miFileContentsGrid = new NormeNia.FileArchiveEntryCollectionGridView();
            this.labelInaccessible = new System.Windows.Forms.Label();
            this.labelArchiveLocation = new System.Windows.Forms.Label();
            this.labelRunDetails = new System.Windows.Forms.Label();
            this.m_vSplitterHistory = new System.Windows.Forms.Splitter();
            this.aSvMiddle = new System.Windows.Forms.Splitter();
            this.miPanelErrorLog = new System.Windows.Forms.Panel();
            this.gaErrors = new NormeNia.JournalErrorsGridView();
            this.mVarTimerRefreshRunDurations = new System.Windows.Forms.Timer(this.components);
            this.miPanelRunDetails.SuspendLayout();
            this.miPanelGrids.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gaJournal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gaFuture)).BeginInit();
            this.miPanelArchiveContents.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.miFileContentsGrid)).BeginInit();
            this.miPanelErrorLog.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gaErrors)).BeginInit();
            this.SuspendLayout();

            // miNavBackup
            this.miNavBackup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.miNavBackup.AutoSize = true;
            this.miNavBackup.Location = new System.Drawing.Point(590, 6);
            this.miNavBackup.Name = "miNavBackup";
            this.miNavBackup.Size = new System.Drawing.Size(70, 23);
            this.miNavBackup.TabIndex = 7;
            this.miNavBackup.Text = "&Open";
            this.m_toolTip.SetToolTip(this.miNavBackup, "Show the most recent completed (or partially completed) backup");
            this.miNavBackup.UseVisualStyleBackColor = true;
            this.miNavBackup.Click += new System.EventHandler(this.OnNavigateBackup);

            // miAddBackup
            this.miAddBackup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.miAddBackup.Location = new System.Drawing.Point(665, 6);
            this.miAddBackup.Name = "miAddBackup";
            this.miAddBackup.Size = new System.Drawing.Size(83, 23);
            this.miAddBackup.TabIndex = 8;
            this.miAddBackup.Text = "&Add";
            this.m_toolTip.SetToolTip(this.miAddBackup, "Backup to an archive (for the selected backup set)");
            this.miAddBackup.UseVisualStyleBackColor = true;
            this.miAddBackup.Click += new System.EventHandler(this.OnNavigateBackupSetMaintenance);

            // miOpenBackup
            this.miOpenBackup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.miOpenBackup.AutoSize = true;
            this.miOpenBackup.Location = new System.Drawing.Point(424, 6);
            this.miOpenBackup.Name = "miOpenBackup";
            this.miOpenBackup.Size = new System.Drawing.Size(78, 23);
            this.miOpenBackup.TabIndex = 5;
            this.miOpenBackup.Text = "&Back Up";
            this.m_toolTip.SetToolTip(this.miOpenBackup, "Back up some set of files directly");
            this.miOpenBackup.UseVisualStyleBackColor = true;
            this.miOpenBackup.Click += new System.EventHandler(this.OnNavigateBackupSets);

            // ceEnableRuns
            this.ceEnableRuns.AutoSize = true;
            this.ceEnableRuns.Checked = true;
            this.ceEnableRuns.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ceEnableRuns.Location = new System.Drawing.Point(83, 9);
            this.ceEnableRuns.Name = "ceEnableRuns";
            this.ceEnableRuns.Size = new System.Drawing.Size(46, 17);
            this.ceEnableRuns.TabIndex = 1;
            this.ceEnableRuns.Text = "&Run";
            this.m_toolTip.SetToolTip(this.ceEnableRuns, "Log future and past scheduled backups with configured");
            this.ceEnableRuns.UseVisualStyleBackColor = true;
            this.ceEnableRuns.CheckedChanged += new System.EventHandler(this.OnRunsEnabledChange);

            // ceShowErrors
            this.ceShowErrors.AutoSize = true;
            this.ceShowErrors.Location = new System.Drawing.Point(135, 9);
            this.ceShowErrors.Name = "ceShowErrors";
            this.ceShowErrors.Size = new System.Drawing.Size(158, 17);
            this.ceShowErrors.TabIndex = 2;
            this.ceShowErrors.Text = "&Future Runs / Error Log";
            this.m_toolTip.SetToolTip(this.ceShowErrors, "Show scheduled backups which will happen in the next month");
            this.ceShowErrors.UseVisualStyleBackColor = true;
            this.ceShowErrors.CheckedChanged += new System.EventHandler(this.OnErrorLogChange);

            // miShare
            this.miShare.AutoSize = true;
            this.miShare.Location = new System.Drawing.Point(358, 6);
            this.miShare.Name = "miShare";
            this.miShare.Size = new System.Drawing.Size(57, 23);
            this.miShare.TabIndex = 4;
            this.miShare.Text = "&Share";
            this.m_toolTip.SetToolTip(this.miShare, "Copy text for sharing information on these backups");
            this.miShare.UseVisualStyleBackColor = true;
            this.miShare.Click += new System.EventHandler(this.OnShowSharingText);

            // miEditComments
            this.miEditComments.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.miEditComments.AutoSize = true;
            this.miEditComments.Location = new System.Drawing.Point(556, 0);
            this.miEditComments.Name = "miEditComments";
            this.miEditComments.Size = new System.Drawing.Size(96, 23);
            this.miEditComments.TabIndex = 3;
            this.miEditComments.Text = "Edit Com&ment";
            this.m_toolTip.SetToolTip(this.miEditComments, "Edit comments for this run");
            this.miEditComments.UseVisualStyleBackColor = true;
            this.miEditComments.Click += new System.EventHandler(this.OnNavigateLocationInExplorer);

            // ceExtractAll
            this.ceExtractAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ceExtractAll.AutoSize = true;
            this.ceExtractAll.Location = new System.Drawing.Point(656, 0);
            this.ceExtractAll.Name = "ceExtractAll";
            this.ceExtractAll.Size = new System.Drawing.Size(91, 23);
            this.ceExtractAll.TabIndex = 4;
            this.ceExtractAll.Text = "Restore A&ll";
            this.m_toolTip.SetToolTip(this.ceExtractAll, "Restore all files from this backup");
            this.ceExtractAll.UseVisualStyleBackColor = true;
            this.ceExtractAll.Click += new System.EventHandler(this.OnExtractAll);

            // miExtractSelected
            this.miExtractSelected.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.miExtractSelected.AutoSize = true;
            this.miExtractSelected.Location = new System.Drawing.Point(459, 0);
            this.miExtractSelected.Name = "miExtractSelected";
            this.miExtractSelected.Size = new System.Drawing.Size(93, 23);
            this.miExtractSelected.TabIndex = 6;
            this.miExtractSelected.Text = "R&estore One";
            this.m_toolTip.SetToolTip(this.miExtractSelected, "Restore only the file selected to the right");
            this.miExtractSelected.UseVisualStyleBackColor = true;
            this.miExtractSelected.Click += new System.EventHandler(this.OnExtractSelected);

            // miOpenLocation
            this.miOpenLocation.AutoSize = true;
            this.miOpenLocation.Location = new System.Drawing.Point(294, 6);
            this.miOpenLocation.Name = "miOpenLocation";
            this.miOpenLocation.Size = new System.Drawing.Size(57, 23);
            this.miOpenLocation.TabIndex = 3;
            this.miOpenLocation.Text = "Open";
            this.m_toolTip.SetToolTip(this.miOpenLocation, "Show this backup in File Explorer");
            this.miOpenLocation.UseVisualStyleBackColor = true;
            this.miOpenLocation.Click += new System.EventHandler(this.OnRestoreAll);

            // miExtractAll
            this.miExtractAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.miExtractAll.AutoSize = true;
            this.miExtractAll.Location = new System.Drawing.Point(507, 6);
            this.miExtractAll.Name = "miExtractAll";
            this.miExtractAll.Size = new System.Drawing.Size(78, 23);
            this.miExtractAll.TabIndex = 6;
            this.miExtractAll.Text = "&Restore All";
            this.m_toolTip.SetToolTip(this.miExtractAll, "Restore all files from this backup");
            this.miExtractAll.UseVisualStyleBackColor = true;
            this.miExtractAll.Click += new System.EventHandler(this.OnNavigateRestore);

            // mlFilter
            this.mlFilter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.mlFilter.Location = new System.Drawing.Point(0, 529);
            this.mlFilter.Name = "mlFilter";
            this.mlFilter.ReadOnly = true;
            this.mlFilter.Size = new System.Drawing.Size(752, 20);
            this.mlFilter.TabIndex = 3;
            this.mlFilter.Visible = false;

            // miPanelRunDetails
            this.miPanelRunDetails.Controls.Add(this.miExtractAll);
            this.miPanelRunDetails.Controls.Add(this.miOpenLocation);
            this.miPanelRunDetails.Controls.Add(this.miShare);
            this.miPanelRunDetails.Controls.Add(this.ceShowErrors);
            this.miPanelRunDetails.Controls.Add(this.miPanelGrids);
            this.miPanelRunDetails.Controls.Add(this.labelEventLog);
            this.miPanelRunDetails.Controls.Add(this.miOpenBackup);
            this.miPanelRunDetails.Controls.Add(this.miAddBackup);
            this.miPanelRunDetails.Controls.Add(this.ceEnableRuns);
            this.miPanelRunDetails.Controls.Add(this.miNavBackup);
            this.miPanelRunDetails.Dock = System.Windows.Forms.DockStyle.Top;
            this.miPanelRunDetails.Location = new System.Drawing.Point(0, 0);
            this.miPanelRunDetails.Name = "miPanelRunDetails";
            this.miPanelRunDetails.Size = new System.Drawing.Size(752, 171);
            this.miPanelRunDetails.TabIndex = 1;

            // miPanelGrids
            this.miPanelGrids.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.miPanelGrids.Controls.Add(this.gaJournal);
            this.miPanelGrids.Controls.Add(this.m_vSplitterFuture);
            this.miPanelGrids.Controls.Add(this.gaFuture);
            this.miPanelGrids.Location = new System.Drawing.Point(3, 34);
            this.miPanelGrids.Name = "miPanelGrids";
            this.miPanelGrids.Size = new System.Drawing.Size(745, 135);
            this.miPanelGrids.TabIndex = 8;

            // gaJournal
            this.gaJournal.AllowUserToAddRows = false;
            this.gaJournal.AllowUserToDeleteRows = false;
            this.gaJournal.AllowUserToResizeRows = false;
            this.gaJournal.BackgroundColor = System.Drawing.SystemColors.Control;
            this.gaJournal.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gaJournal.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.gaJournal.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gaJournal.DefaultCellStyle = dataGridViewCellStyle2;
            this.gaJournal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gaJournal.Location = new System.Drawing.Point(0, 0);
            this.gaJournal.MultiSelect = false;
            this.gaJournal.Name = "gaJournal";
            this.gaJournal.RowHeadersVisible = false;
            this.gaJournal.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.gaJournal.Size = new System.Drawing.Size(334, 135);
            this.gaJournal.StandardTab = true;
            this.gaJournal.TabIndex = 1;

            // m_vSplitterFuture
            this.m_vSplitterFuture.Dock = System.Windows.Forms.DockStyle.Right;
            this.m_vSplitterFuture.Location = new System.Drawing.Point(334, 0);
            this.m_vSplitterFuture.MinExtra = 100;
            this.m_vSplitterFuture.MinSize = 100;
            this.m_vSplitterFuture.Name = "m_vSplitterFuture";
            this.m_vSplitterFuture.Size = new System.Drawing.Size(6, 135);
            this.m_vSplitterFuture.TabIndex = 2;
            this.m_vSplitterFuture.TabStop = false;
            this.m_vSplitterFuture.Visible = false;

            // gaFuture
            this.gaFuture.AllowUserToAddRows = false;
            this.gaFuture.AllowUserToDeleteRows = false;
            this.gaFuture.AllowUserToResizeRows = false;
            this.gaFuture.BackgroundColor = System.Drawing.SystemColors.Control;
            this.gaFuture.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gaFuture.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.gaFuture.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gaFuture.DefaultCellStyle = dataGridViewCellStyle4;
            this.gaFuture.Dock = System.Windows.Forms.DockStyle.Right;
            this.gaFuture.Location = new System.Drawing.Point(340, 0);
            this.gaFuture.MultiSelect = false;
            this.gaFuture.Name = "gaFuture";
            this.gaFuture.RowHeadersVisible = false;
            this.gaFuture.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.gaFuture.Size = new System.Drawing.Size(405, 135);
            this.gaFuture.StandardTab = true;
            this.gaFuture.TabIndex = 3;
            this.gaFuture.Visible = false;

            // labelEventLog
            this.labelEventLog.AutoSize = true;
            this.labelEventLog.Location = new System.Drawing.Point(7, 11);
            this.labelEventLog.Name = "labelEventLog";
            this.labelEventLog.Size = new System.Drawing.Size(70, 13);
            this.labelEventLog.TabIndex = 0;
            this.labelEventLog.Text = "Backup Runs:";

            // miPanelArchiveContents
            this.miPanelArchiveContents.Controls.Add(this.miFileContentsGrid);
            this.miPanelArchiveContents.Controls.Add(this.miExtractSelected);
            this.miPanelArchiveContents.Controls.Add(this.labelInaccessible);
            this.miPanelArchiveContents.Controls.Add(this.miEditComments);
            this.miPanelArchiveContents.Controls.Add(this.labelArchiveLocation);
            this.miPanelArchiveContents.Controls.Add(this.ceExtractAll);
            this.miPanelArchiveContents.Controls.Add(this.labelRunDetails);
            this.miPanelArchiveContents.Dock = System.Windows.Forms.DockStyle.Fill;
            this.miPanelArchiveContents.Location = new System.Drawing.Point(0, 177);
            this.miPanelArchiveContents.Name = "miPanelArchiveContents";
            this.miPanelArchiveContents.Size = new System.Drawing.Size(752, 251);
            this.miPanelArchiveContents.TabIndex = 2;

            // miFileContentsGrid
            this.miFileContentsGrid.AllowUserToAddRows = false;
            this.miFileContentsGrid.AllowUserToDeleteRows = false;
            this.miFileContentsGrid.AllowUserToResizeRows = false;
            this.miFileContentsGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.miFileContentsGrid.BackgroundColor = System.Drawing.SystemColors.Control;
            this.miFileContentsGrid.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.miFileContentsGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle5;
            this.miFileContentsGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.miFileContentsGrid.DefaultCellStyle = dataGridViewCellStyle6;
            this.miFileContentsGrid.Location = new System.Drawing.Point(3, 29);
            this.miFileContentsGrid.MultiSelect = false;
            this.miFileContentsGrid.Name = "miFileContentsGrid";
            this.miFileContentsGrid.RowHeadersVisible = false;
            this.miFileContentsGrid.RowTemplate.Height = 20;
            this.miFileContentsGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.miFileContentsGrid.Size = new System.Drawing.Size(745, 218);
            this.miFileContentsGrid.StandardTab = true;
            this.miFileContentsGrid.TabIndex = 7;

            // labelInaccessible
            this.labelInaccessible.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelInaccessible.AutoSize = true;
            this.labelInaccessible.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.labelInaccessible.Location = new System.Drawing.Point(321, 5);
            this.labelInaccessible.Name = "labelInaccessible";
            this.labelInaccessible.Size = new System.Drawing.Size(136, 13);
            this.labelInaccessible.TabIndex = 2;
            this.labelInaccessible.Text = "Not accessible on this PC.";
            this.labelInaccessible.Visible = false;

            // labelArchiveLocation
            this.labelArchiveLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelArchiveLocation.AutoEllipsis = true;
            this.labelArchiveLocation.Location = new System.Drawing.Point(72, 5);
            this.labelArchiveLocation.Name = "labelArchiveLocation";
            this.labelArchiveLocation.Size = new System.Drawing.Size(382, 13);
            this.labelArchiveLocation.TabIndex = 1;
            this.labelArchiveLocation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // labelRunDetails
            this.labelRunDetails.AutoSize = true;
            this.labelRunDetails.Location = new System.Drawing.Point(7, 5);
            this.labelRunDetails.Name = "labelRunDetails";
            this.labelRunDetails.Size = new System.Drawing.Size(65, 13);
            this.labelRunDetails.TabIndex = 0;
            this.labelRunDetails.Text = "Run Details:";

            // m_vSplitterHistory
            this.m_vSplitterHistory.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_vSplitterHistory.Location = new System.Drawing.Point(0, 171);
            this.m_vSplitterHistory.MinExtra = 160;
            this.m_vSplitterHistory.MinSize = 160;
            this.m_vSplitterHistory.Name = "m_vSplitterHistory";
            this.m_vSplitterHistory.Size = new System.Drawing.Size(752, 6);
            this.m_vSplitterHistory.TabIndex = 2;
            this.m_vSplitterHistory.TabStop = false;

            // aSvMiddle
            this.aSvMiddle.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.aSvMiddle.Location = new System.Drawing.Point(0, 424);
            this.aSvMiddle.MinExtra = 100;
            this.aSvMiddle.MinSize = 60;
            this.aSvMiddle.Name = "aSvMiddle";
            this.aSvMiddle.Size = new System.Drawing.Size(752, 4);
            this.aSvMiddle.TabIndex = 3;
            this.aSvMiddle.TabStop = false;
            this.aSvMiddle.Visible = false;

            // miPanelErrorLog
            this.miPanelErrorLog.Controls.Add(this.gaErrors);
            this.miPanelErrorLog.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.miPanelErrorLog.Location = new System.Drawing.Point(0, 428);
            this.miPanelErrorLog.MinimumSize = new System.Drawing.Size(0, 40);
            this.miPanelErrorLog.Name = "miPanelErrorLog";
            this.miPanelErrorLog.Size = new System.Drawing.Size(752, 101);
            this.miPanelErrorLog.TabIndex = 8;
            this.miPanelErrorLog.Visible = false;

            // gaErrors
            this.gaErrors.AllowUserToAddRows = false;
            this.gaErrors.AllowUserToDeleteRows = false;
            this.gaErrors.AllowUserToResizeRows = false;
            this.gaErrors.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gaErrors.BackgroundColor = System.Drawing.SystemColors.Control;
            this.gaErrors.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gaErrors.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle7;
            this.gaErrors.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle8.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle8.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle8.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle8.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle8.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gaErrors.DefaultCellStyle = dataGridViewCellStyle8;
            this.gaErrors.Location = new System.Drawing.Point(3, 1);
            this.gaErrors.MultiSelect = false;
            this.gaErrors.Name = "gaErrors";
            this.gaErrors.RowHeadersVisible = false;
            this.gaErrors.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.gaErrors.Size = new System.Drawing.Size(746, 98);
            this.gaErrors.StandardTab = true;
            this.gaErrors.TabIndex = 0;

            // mVarTimerRefreshRunDurations
            this.mVarTimerRefreshRunDurations.Interval = 1000;
            this.mVarTimerRefreshRunDurations.Tick += new System.EventHandler(this.OnRefreshRunDurations);

            // BackupJournalView
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(752, 549);
            this.Controls.Add(this.aSvMiddle);
            this.Controls.Add(this.miPanelArchiveContents);
            this.Controls.Add(this.m_vSplitterHistory);
            this.Controls.Add(this.miPanelRunDetails);
            this.Controls.Add(this.miPanelErrorLog);
            this.Controls.Add(this.mlFilter);
            this.MinimumSize = new System.Drawing.Size(768, 500);
            this.Name = "BackupJournalView";
            this.Text = "Backup History";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnFormClosed);
            this.Load += new System.EventHandler(this.OnLoadForm);
            this.SizeChanged += new System.EventHandler(this.OnWindowSizeChanged);
            this.miPanelRunDetails.ResumeLayout(false);
            this.miPanelRunDetails.PerformLayout();
            this.miPanelGrids.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gaJournal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gaFuture)).EndInit();
            this.miPanelArchiveContents.ResumeLayout(false);
            this.miPanelArchiveContents.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.miFileContentsGrid)).EndInit();
            this.miPanelErrorLog.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gaErrors)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private Button miNavBackup;
        private Button miAddBackup;
        private Button miOpenBackup;
        private CheckBox ceEnableRuns;
        private ToolTip m_toolTip;
        private Panel miPanelRunDetails;
        private Label labelRunDetails;
        private Splitter m_vSplitterHistory;
        private Panel miPanelArchiveContents;
        private Label labelEventLog;
        private Label labelArchiveLocation;
        private Button ceExtractAll;
        private Button miExtractAll;
        private JournalErrorsGridView gaErrors;
        private CheckBox ceShowErrors;
        private Panel miPanelErrorLog;
        private Splitter aSvMiddle;
        private Button miExtractSelected;
        private JournalRunsGridView gaJournal;
        private Button miOpenLocation;
        private Button miShare;
        private TextBox mlFilter;
        private Panel miPanelGrids;
        private Splitter m_vSplitterFuture;
        private FutureRunsGridView gaFuture;
        private Label labelInaccessible;
        private Button miEditComments;
        private FileArchiveEntryCollectionGridView miFileContentsGrid;
        private Timer mVarTimerRefreshRunDurations;
    }
}
