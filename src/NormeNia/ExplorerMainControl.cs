using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using App.Archiving;
using Nodes;
using Scheduling;
using AppContext = App.Archiving.AppContext;

namespace NormeNia
{
    /// <summary>
    /// The explorer's body: the folder tree of the loaded archives beside the file grid of the
    /// selected folder, or one flat grid of every file when the settings ask for the flat view.
    /// </summary>
    internal class ExplorerMainControl : UserControl
    {
        /// <summary>
        /// What a tree node stands for: an archive (empty path) or one source folder in it.
        /// </summary>
        private class FolderInfo
        {
            internal BackupArchive Archive;
            internal string Path = string.Empty;
            internal string Name = string.Empty;
            internal readonly List<int> Files = new List<int>();
        }

        private readonly SplitContainer split;
        private readonly BetterTreeView tree;
        private readonly ExplorerFilesGridView treeGrid;
        private readonly ExplorerFilesFlatGridView flatGrid;

        private ArchiveExplorerViewSettings settings;
        private bool loading;

        /// <summary>
        /// The archives (the chosen version's runs) whose files are shown.
        /// </summary>
        internal List<BackupArchive> RootGroups = new List<BackupArchive>();

        internal event EventHandler RefreshRequested;

        internal event EventHandler<OptionEntry> StatusChanged;

        /// <summary>
        /// Raised when the listed files or their check marks change.
        /// </summary>
        internal event EventHandler ItemsChanged;

        /// <summary>
        /// Raised when another folder or file becomes the selected one.
        /// </summary>
        internal event EventHandler SelectionChanged;

        public ExplorerMainControl()
        {
            this.split = new SplitContainer();
            this.tree = new BetterTreeView();
            this.treeGrid = new ExplorerFilesGridView();
            this.flatGrid = new ExplorerFilesFlatGridView();

            this.SuspendLayout();

            // Sized first: the splitter can only be placed inside the control's width.
            this.split.Size = new System.Drawing.Size(750, 450);
            this.split.SplitterDistance = 200;
            this.split.FixedPanel = FixedPanel.Panel1;
            this.split.Dock = DockStyle.Fill;

            this.tree.Dock = DockStyle.Fill;
            this.tree.HideSelection = false;
            this.tree.AfterSelect += this.OnTreeAfterSelect;
            this.tree.KeyDown += this.OnTreeKeyDown;

            this.treeGrid.Dock = DockStyle.Fill;
            this.treeGrid.OptionsCheckBoxChanged += this.OnGridItemsChanged;
            this.treeGrid.ItemOpened += this.OnGridItemOpened;
            this.treeGrid.CurrentCellChanged += this.OnGridCurrentCellChanged;

            this.flatGrid.Dock = DockStyle.Fill;
            this.flatGrid.ContentsChanged += this.OnGridItemsChanged;
            this.flatGrid.RestoreOpenFiles += this.OnGridItemOpened;
            this.flatGrid.FileActivated += this.OnFlatFileActivated;

            this.split.Panel1.Controls.Add(this.tree);
            this.split.Panel2.Controls.Add(this.treeGrid);
            this.split.Panel2.Controls.Add(this.flatGrid);
            this.Controls.Add(this.split);

            this.treeGrid.LoadView();
            this.flatGrid.ConfigureColumns();

            this.ResumeLayout(false);
        }

        private bool FlatView
        {
            get { return this.settings != null && this.settings.FlatView; }
        }

        internal ExplorerFilesSelectionGridView VisibleGrid
        {
            get
            {
                if (this.FlatView)
                {
                    return this.flatGrid;
                }

                return this.treeGrid;
            }
        }

        private FolderInfo SelectedFolder
        {
            get { return this.tree.SelectedNode?.Tag as FolderInfo; }
        }

        internal void SetSettings(ArchiveExplorerViewSettings viewSettings)
        {
            this.settings = viewSettings;

            // The flat view lists every file at once, so it has no use for the folder tree.
            this.split.Panel1Collapsed = this.FlatView;
            this.flatGrid.Visible = this.FlatView;
            this.treeGrid.Visible = !this.FlatView;

            this.RefreshEditToolbarVisibility(viewSettings.ShowFileCounts);
        }

        internal void ApplyOptions()
        {
            this.treeGrid.ShowCellToolTips = this.flatGrid.ShowCellToolTips = AppContext.settings.ShowToolTips;
        }

        /// <summary>
        /// Loads the runs of the set and version named in the settings, then selects the archive
        /// whose base name is given (or the first) and, when given, the entry.
        /// </summary>
        internal void RefreshContents(string path, FileEntry entry)
        {
            this.loading = true;
            this.SuspendGrids();

            this.ReleaseArchives();

            BackupSet backupSet = this.settings == null ? null : AppContext.backupManager.FindBackupSetByName(this.settings.BackupSetName);
            if (backupSet != null)
            {
                this.RootGroups = backupSet.GetArchives().Where(archive => archive.ArchiveName == this.settings.ArchiveTimestamp).ToList();
                foreach (BackupArchive archive in this.RootGroups)
                {
                    archive.Acquire(false);
                }
            }

            this.BuildTree();

            if (this.FlatView)
            {
                this.flatGrid.LoadGroups(this.RootGroups);
                if (entry != null)
                {
                    this.flatGrid.SelectFile(entry);
                }
            }
            else
            {
                TreeNode node = entry != null ? this.FindFolderNode(entry.Archive, entry.GetFolder()) : null;
                if (node == null)
                {
                    node = this.tree.Nodes.Cast<TreeNode>().FirstOrDefault(root => ((FolderInfo)root.Tag).Archive.BaseName == path);
                }

                this.tree.SelectedNode = node ?? (this.tree.Nodes.Count > 0 ? this.tree.Nodes[0] : null);
                this.LoadSelectedFolder();
                if (entry != null)
                {
                    this.treeGrid.SelectFile(entry);
                }
            }

            this.ResumeGrids();
            this.loading = false;

            if (this.RootGroups.Count > 0)
            {
                this.StatusChanged?.Invoke(this, new OptionEntry(this.RootGroups[0].Description(), true));
            }
            else
            {
                this.StatusChanged?.Invoke(this, new OptionEntry(string.Empty, false));
            }

            this.ItemsChanged?.Invoke(this, EventArgs.Empty);
            this.SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Builds the folder tree again from the loaded archives and selects the same folder.
        /// </summary>
        internal void RefreshFolders()
        {
            FolderInfo selected = this.SelectedFolder;

            this.loading = true;
            this.BuildTree();

            if (this.FlatView)
            {
                this.flatGrid.LoadGroups(this.RootGroups);
            }
            else
            {
                TreeNode node = selected != null ? this.FindFolderNode(selected.Archive, selected.Path) : null;
                this.tree.SelectedNode = node ?? (this.tree.Nodes.Count > 0 ? this.tree.Nodes[0] : null);
                this.LoadSelectedFolder();
            }

            this.loading = false;
            this.ItemsChanged?.Invoke(this, EventArgs.Empty);
            this.SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// After the view was reloaded: the set's version may have changed, so the contents are
        /// loaded again for the archive shown until now.
        /// </summary>
        internal void OnViewActivate()
        {
            FolderInfo selected = this.SelectedFolder;
            this.RefreshContents(selected != null ? selected.Archive.BaseName : Messages.RootPath(), null);
        }

        /// <summary>
        /// True while contents are being loaded; the view then leaves the status line alone.
        /// </summary>
        internal bool IsStatusLocked()
        {
            return this.loading;
        }

        internal void SuspendGrids()
        {
            ControlRedraw.Suspend(this.treeGrid);
            ControlRedraw.Suspend(this.flatGrid);
        }

        internal void ResumeGrids()
        {
            ControlRedraw.Resume(this.flatGrid);
            ControlRedraw.Resume(this.treeGrid);
        }

        /// <summary>
        /// Empties the grids and the tree and lets the archives go.
        /// </summary>
        internal void UnloadGrids()
        {
            this.treeGrid.LoadItems(null, new List<int>());
            this.flatGrid.LoadGroups(new List<BackupArchive>());
            this.tree.Nodes.Clear();
            this.ReleaseArchives();
        }

        /// <summary>
        /// The source folder of the selected tree node; empty for an archive or no selection.
        /// </summary>
        internal string GetSelectedPath()
        {
            FolderInfo selected = this.SelectedFolder;
            return selected != null ? selected.Path : string.Empty;
        }

        /// <summary>
        /// The checked files while the check boxes are shown, otherwise the current file.
        /// </summary>
        internal List<FileEntry> GetSelectedItems()
        {
            ExplorerFilesSelectionGridView grid = this.VisibleGrid;
            if (grid.IsCheckColumnVisible())
            {
                return grid.GetCheckedFiles();
            }

            List<FileEntry> items = new List<FileEntry>();
            FileEntry current = grid.GetCurrentFile();
            if (current != null)
            {
                items.Add(current);
            }

            return items;
        }

        /// <summary>
        /// The selected files of the shown grid, one group per archive.
        /// </summary>
        internal List<FileGroup> GetLeftVisibleGridArgs()
        {
            return FileGroup.GroupByArchive(this.GetSelectedItems());
        }

        /// <summary>
        /// Every file in the selected folder and its subfolders, as one group.
        /// </summary>
        internal List<FileGroup> GetSelectedGroups()
        {
            List<FileGroup> groups = new List<FileGroup>();
            TreeNode node = this.tree.SelectedNode;
            if (node != null)
            {
                List<int> files = new List<int>();
                this.CollectFiles(node, files);
                groups.Add(new FileGroup(((FolderInfo)node.Tag).Archive, files));
            }

            return groups;
        }

        internal int CountLeftVisibleGridArgsCheckedParents()
        {
            return this.VisibleGrid.GetCheckedCount();
        }

        internal int CountLeftVisibleGridArgsUnCheckedParents()
        {
            return this.VisibleGrid.GetRowCount() - this.VisibleGrid.GetCheckedCount();
        }

        internal void ShowCheckBoxes(bool visible)
        {
            this.treeGrid.SetCheckColumnVisible(visible);
            this.flatGrid.SetCheckColumnVisible(visible);
        }

        /// <summary>
        /// Shows or hides the number of files behind each folder of the tree.
        /// </summary>
        internal void RefreshEditToolbarVisibility(bool showFileCounts)
        {
            foreach (TreeNode root in this.tree.Nodes)
            {
                this.SetNodeTexts(root, showFileCounts);
            }
        }

        private int SetNodeTexts(TreeNode node, bool showFileCounts)
        {
            FolderInfo folder = (FolderInfo)node.Tag;
            int count = folder.Files.Count;
            foreach (TreeNode child in node.Nodes)
            {
                count += this.SetNodeTexts(child, showFileCounts);
            }

            node.Text = showFileCounts ? folder.Name + " (" + count + ")" : folder.Name;
            return count;
        }

        private void CollectFiles(TreeNode node, List<int> files)
        {
            files.AddRange(((FolderInfo)node.Tag).Files);
            foreach (TreeNode child in node.Nodes)
            {
                this.CollectFiles(child, files);
            }
        }

        private void ReleaseArchives()
        {
            foreach (BackupArchive archive in this.RootGroups)
            {
                archive.Release();
            }

            this.RootGroups = new List<BackupArchive>();
        }

        /// <summary>
        /// One root node per archive, with a node for every source folder that holds files.
        /// </summary>
        private void BuildTree()
        {
            this.tree.BeginUpdate();
            this.tree.Nodes.Clear();

            foreach (BackupArchive archive in this.RootGroups)
            {
                FolderInfo rootFolder = new FolderInfo { Archive = archive, Name = archive.BaseName };
                TreeNode root = new TreeNode(rootFolder.Name) { Tag = rootFolder };
                Dictionary<string, TreeNode> nodes = new Dictionary<string, TreeNode>(StringComparer.OrdinalIgnoreCase);

                int count = archive.Index == null ? 0 : archive.Index.EntryCount();
                for (int position = 0; position < count; position++)
                {
                    string directory = archive.Index.GetEntry(position).GetFolder();
                    TreeNode node = string.IsNullOrEmpty(directory) ? root : this.GetFolderNode(root, nodes, directory);
                    ((FolderInfo)node.Tag).Files.Add(position);
                }

                this.tree.Nodes.Add(root);
            }

            this.RefreshEditToolbarVisibility(this.settings != null && this.settings.ShowFileCounts);
            this.tree.EndUpdate();
        }

        /// <summary>
        /// The node of a folder, made with the nodes of its parent folders when not there yet.
        /// </summary>
        private TreeNode GetFolderNode(TreeNode root, Dictionary<string, TreeNode> nodes, string directory)
        {
            TreeNode parent = root;
            char[] separators = new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar, '\\' };
            int start = 0;
            while (start <= directory.Length)
            {
                int end = directory.IndexOfAny(separators, start);
                if (end < 0)
                {
                    end = directory.Length;
                }

                if (end > start)
                {
                    string path = directory.Substring(0, end);
                    TreeNode node;
                    if (!nodes.TryGetValue(path, out node))
                    {
                        FolderInfo folder = new FolderInfo { Archive = ((FolderInfo)root.Tag).Archive, Path = path, Name = directory.Substring(start, end - start) };
                        node = new TreeNode(folder.Name) { Tag = folder };
                        parent.Nodes.Add(node);
                        nodes.Add(path, node);
                    }

                    parent = node;
                }

                start = end + 1;
            }

            return parent;
        }

        private TreeNode FindFolderNode(BackupArchive archive, string path)
        {
            foreach (TreeNode root in this.tree.Nodes)
            {
                if (((FolderInfo)root.Tag).Archive == archive)
                {
                    return string.IsNullOrEmpty(path) ? root : this.FindFolderNode(root, path);
                }
            }

            return null;
        }

        private TreeNode FindFolderNode(TreeNode node, string path)
        {
            foreach (TreeNode child in node.Nodes)
            {
                if (string.Compare(((FolderInfo)child.Tag).Path, path, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return child;
                }

                TreeNode found = this.FindFolderNode(child, path);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        private void LoadSelectedFolder()
        {
            FolderInfo selected = this.SelectedFolder;
            if (selected != null && selected.Archive.Index != null)
            {
                this.treeGrid.LoadItems(selected.Archive.Index, selected.Files);
            }
            else
            {
                this.treeGrid.LoadItems(null, new List<int>());
            }
        }

        private void OnTreeAfterSelect(object sender, TreeViewEventArgs e)
        {
            if (this.loading)
            {
                return;
            }

            this.LoadSelectedFolder();
            this.ItemsChanged?.Invoke(this, EventArgs.Empty);
            this.SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnTreeKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5)
            {
                this.RefreshRequested?.Invoke(this, EventArgs.Empty);
                e.Handled = true;
            }
        }

        private void OnGridItemsChanged(object sender, EventArgs e)
        {
            this.ItemsChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnGridCurrentCellChanged(object sender, EventArgs e)
        {
            if (!this.loading)
            {
                this.SelectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void OnFlatFileActivated(object sender, FileEventArgs e)
        {
            if (!this.loading)
            {
                this.SelectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// A double-clicked file is opened from its archive.
        /// </summary>
        private void OnGridItemOpened(object sender, FileEventArgs e)
        {
            AppContext.RunBackupEntry(e.Entry);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.ReleaseArchives();
            }

            base.Dispose(disposing);
        }
    }
}
