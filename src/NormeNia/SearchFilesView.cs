using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using App.Archiving;
using ArchiveStorage;
using Nodes;
using Scheduling;
using AppContext = App.Archiving.AppContext;

namespace NormeNia
{
    /// <summary>
    /// Searches the file names in every archive of every backup set and lists the matches; Enter
    /// in the search box starts the search.
    /// </summary>
    internal class SearchFilesView : View
    {
        private readonly Panel searchPanel;
        private readonly ComboBox searchBox;
        private readonly ComboBox searchTypeBox;
        private readonly CheckBox matchCaseBox;
        private readonly Button columnsButton;
        private readonly Button exportButton;
        private readonly ExplorerFilesSearchGridView grid;
        private readonly StableLabel statusLabel;

        private readonly ExplorerSearch search = new ExplorerSearch();

        /// <summary>
        /// The archives acquired for the last search; they are released before the next one.
        /// </summary>
        private List<BackupArchive> archives = new List<BackupArchive>();

        public SearchFilesView()
        {
            this.searchPanel = new Panel();
            this.searchBox = new ComboBox();
            this.searchTypeBox = new ComboBox();
            this.matchCaseBox = new CheckBox();
            this.columnsButton = new Button();
            this.exportButton = new Button();
            this.grid = new ExplorerFilesSearchGridView();
            this.statusLabel = new StableLabel();

            this.SuspendLayout();

            // The panel starts at the window's width, so the anchored boxes keep their places.
            this.searchPanel.Size = new System.Drawing.Size(740, 34);

            this.searchBox.Location = new System.Drawing.Point(6, 6);
            this.searchBox.Width = 400;
            this.searchBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.searchBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.searchBox.AutoCompleteSource = AutoCompleteSource.CustomSource;
            this.searchBox.KeyDown += this.OnSearchBoxKeyDown;

            this.searchTypeBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.searchTypeBox.Location = new System.Drawing.Point(412, 6);
            this.searchTypeBox.Width = 100;
            this.searchTypeBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.searchTypeBox.Items.AddRange(Enum.GetValues(typeof(ExplorerSearchType)).Cast<object>().ToArray());
            this.searchTypeBox.SelectedIndexChanged += this.OnSearchTypeChanged;

            this.matchCaseBox.Location = new System.Drawing.Point(518, 8);
            this.matchCaseBox.Size = new System.Drawing.Size(20, 20);
            this.matchCaseBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;

            this.columnsButton.Location = new System.Drawing.Point(544, 5);
            this.columnsButton.Size = new System.Drawing.Size(100, 23);
            this.columnsButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.columnsButton.Text = Messages.BtnExtraColumnsText();
            this.columnsButton.Click += this.OnColumnsButtonClick;

            this.exportButton.Location = new System.Drawing.Point(650, 5);
            this.exportButton.Size = new System.Drawing.Size(84, 23);
            this.exportButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.exportButton.Text = Messages.SaveMenuText();
            this.exportButton.Click += this.OnExportButtonClick;

            this.searchPanel.Dock = DockStyle.Top;
            this.searchPanel.Controls.Add(this.searchBox);
            this.searchPanel.Controls.Add(this.searchTypeBox);
            this.searchPanel.Controls.Add(this.matchCaseBox);
            this.searchPanel.Controls.Add(this.columnsButton);
            this.searchPanel.Controls.Add(this.exportButton);

            this.grid.Dock = DockStyle.Fill;
            this.grid.FileSelected += this.OnFileSelected;

            this.statusLabel.Dock = DockStyle.Bottom;
            this.statusLabel.AutoEllipsis = true;

            this.Controls.Add(this.grid);
            this.Controls.Add(this.searchPanel);
            this.Controls.Add(this.statusLabel);
            this.ClientSize = new System.Drawing.Size(740, 500);
            this.MinimumSize = new System.Drawing.Size(560, 300);

            this.search.ItemChanged += this.OnSearchItemChanged;
            this.search.ItemCompleted += this.OnSearchItemCompleted;
            this.search.Completed += this.OnSearchCompleted;

            this.Load += this.OnViewLoad;
            this.FormClosed += this.OnViewClosed;

            // Laid out now, so the grid has its real width when its columns are sized on load.
            this.ResumeLayout(true);
        }

        private SearchFilesViewSettings CurrentSettings
        {
            get { return this.Settings as SearchFilesViewSettings; }
        }

        private ExplorerSearchType SearchType
        {
            get { return this.searchTypeBox.SelectedItem is ExplorerSearchType type ? type : ExplorerSearchType.Normal; }
        }

        internal override bool IsTransferring
        {
            get { return this.search.IsRunning(); }
        }

        internal override void StopTransfer()
        {
            this.search.Cancel(false);
        }

        internal override void ApplyOptions()
        {
            this.grid.ShowCellToolTips = AppContext.settings.ShowToolTips;
        }

        private void OnViewLoad(object sender, EventArgs e)
        {
            this.Text = this.CurrentSettings != null ? this.CurrentSettings.Name() : string.Empty;

            this.grid.ReloadColumns();
            this.grid.SetDataSource(this.search);

            this.searchTypeBox.SelectedItem = ExplorerSearchType.Normal;
            if (this.CurrentSettings != null)
            {
                this.searchBox.Text = this.CurrentSettings.QueryName;
                this.grid.SetVisibleColumns(this.CurrentSettings.FileColumns);
            }

            this.InitializeView();
        }

        /// <summary>
        /// Each search type keeps its own history of searched texts.
        /// </summary>
        private void OnSearchTypeChanged(object sender, EventArgs e)
        {
            AutoCompleteStringCollection history = AppContext.searchHistories[(int)this.SearchType];
            this.searchBox.AutoCompleteCustomSource = history;
            this.searchBox.Items.Clear();
            this.searchBox.Items.AddRange(history.Cast<string>().Reverse().ToArray());
        }

        /// <summary>
        /// The dialog starts from the chosen columns and gives back its checked ones whenever it
        /// closes; each column is the flag at its variable's position in the dialog.
        /// </summary>
        private void OnColumnsButtonClick(object sender, EventArgs e)
        {
            using (FileSearchExtraColumnsDialog dialog = new FileSearchExtraColumnsDialog())
            {
                string[] names = dialog._columnVariableNames;
                dialog.SelectedVariables = names.Where((name, index) => ((int)this.CurrentSettings.FileColumns & (1 << index)) != 0).Select(RuleSetContainer.CreateDefinition).ToList();
                dialog.ShowDialog(this);
                this.CurrentSettings.FileColumns = (ExplorerFileColumns)dialog.SelectedVariables.Sum(variable => 1 << Array.IndexOf(names, variable.Name));
                this.grid.SetVisibleColumns(this.CurrentSettings.FileColumns);
            }
        }

        private void OnExportButtonClick(object sender, EventArgs e)
        {
            this.statusLabel.Text = this.grid.ExportRows();
        }

        private void OnSearchBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.Handled = e.SuppressKeyPress = true;
                this.StartSearch();
            }
        }

        private void StartSearch()
        {
            string text = this.searchBox.Text;
            ExplorerSearchType type = this.SearchType;

            this.search.ResetSearch();
            this.grid.ReloadRows(true, true);
            this.ReleaseArchives();

            List<FileGroup> groups = new List<FileGroup>();
            foreach (BackupSet backupSet in AppContext.backupManager.GetBackupSets())
            {
                foreach (BackupArchive archive in backupSet.GetArchives())
                {
                    archive.Acquire(false);
                    this.archives.Add(archive);
                    groups.Add(new FileGroup(archive, Enumerable.Range(0, archive.Index.EntryCount()).ToList()));
                }
            }

            if (this.CurrentSettings != null)
            {
                this.CurrentSettings.QueryName = text;
            }

            AppContext.AddSearchHistory(text, type);
            this.OnSearchTypeChanged(this, EventArgs.Empty);
            this.searchBox.Text = text;

            this.statusLabel.Text = string.Empty;
            this.search.Search(groups, text, this.matchCaseBox.Checked, type);
        }

        private void OnSearchItemChanged(object sender, ItemChangedArgs e)
        {
            UiDispatcher.TryRunOnUiThread(this, () => this.statusLabel.Text = e.GetValue());
        }

        private void OnSearchItemCompleted(object sender, ItemCompletedArgs e)
        {
            UiDispatcher.TryRunOnUiThread(this, () => this.ShowMessage(e.GetText()));
        }

        private void OnSearchCompleted(object sender, EventArgs e)
        {
            UiDispatcher.TryRunOnUiThread(this, this.ShowResults);
        }

        private void ShowResults()
        {
            this.grid.ReloadRows(true, true);
            this.statusLabel.Text = this.grid.GetRowCount().ToString();
        }

        /// <summary>
        /// A double-clicked match is opened from its archive.
        /// </summary>
        private void OnFileSelected(object sender, FileEventArgs e)
        {
            AppContext.RunBackupEntry(e.Entry);
        }

        private void ReleaseArchives()
        {
            foreach (BackupArchive archive in this.archives)
            {
                archive.Release();
            }

            this.archives = new List<BackupArchive>();
        }

        private void OnViewClosed(object sender, FormClosedEventArgs e)
        {
            this.search.ItemChanged -= this.OnSearchItemChanged;
            this.search.ItemCompleted -= this.OnSearchItemCompleted;
            this.search.Completed -= this.OnSearchCompleted;
            this.search.Unload();
            this.ReleaseArchives();
        }
    }
}
