using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using AppContext = App.Archiving.AppContext;

namespace NormeNia.Tests
{
    public class ExplorerViewTests
    {
        private static ArchiveExplorerView OpenExplorer(BackedUpSet set, bool flatView = false)
        {
            var settings = new Nodes.ArchiveExplorerViewSettings { BackupSetName = set.Set.Name, FlatView = flatView };
            var view = (ArchiveExplorerView)settings.CreateView();
            view.Show();
            Harness.Pump();
            return view;
        }

        private static TreeNode FindNode(TreeNodeCollection nodes, Func<TreeNode, bool> match)
        {
            foreach (TreeNode node in nodes)
            {
                if (match(node)) return node;
                TreeNode found = FindNode(node.Nodes, match);
                if (found != null) return found;
            }
            return null;
        }

        [Fact]
        public void ExplorerLoadsTheVersionShowsTreeWithCountsAndFlatListAndTicksFiles()
        {
            using (var set = new BackedUpSet())
            {
                ArchiveExplorerView view = OpenExplorer(set);
                var main = Harness.Field<ExplorerMainControl>(view, "mainControl");
                var tree = Harness.Field<TreeView>(main, "tree");
                var grid = Harness.Field<ExplorerFilesGridView>(main, "treeGrid");
                string version = set.Set.GetLatestBackupId();

                Assert.Equal(a.Messages.TitlePrefix() + set.Set.Name, view.Text);
                Assert.Equal(version, Harness.Field<ComboBox>(view, "cbLoadBackup").SelectedItem);
                Assert.False(Harness.Field<Button>(view, "loadArchiveButton").Enabled);
                Assert.StartsWith(DateTime.Now.ToString("yyyy-MM-dd"), Harness.Field<Control>(view, "closeMessageLabel").Text);

                TreeNode docs = FindNode(tree.Nodes, node => node.Text.StartsWith("docs"));
                Assert.Equal("docs (2)", docs.Text);
                Assert.Equal(version + " (3)", tree.Nodes[0].Text);
                tree.SelectedNode = docs;
                Harness.Pump();
                Assert.Equal(2, grid.GetRowCount());

                Harness.Field<CheckBox>(view, "TreeSearchCheckbox").Checked = false;
                Assert.Equal("docs", docs.Text);

                // Ticking: the check column shows, all files are ticked and given as the selection.
                Harness.Field<CheckBox>(view, "recoveryCheckbox").Checked = true;
                Harness.Field<CheckBox>(view, "optTreeSearch").Checked = true;
                grid.SetAllChecked(true);
                Assert.Equal(new[] { "Report_x.txt", "report_12.docx" }, main.GetSelectedItems().Select(entry => Path.GetFileName(entry.StoredName)).OrderBy(name => name, StringComparer.Ordinal));
                view.Close();

                view = OpenExplorer(set, true);
                main = Harness.Field<ExplorerMainControl>(view, "mainControl");
                Assert.Equal(3, Harness.Field<ExplorerFilesFlatGridView>(main, "flatGrid").GetRowCount());
                view.Close();
            }
        }

        [Fact]
        public void TheListBoxSwitchesToTheFlatListOfEveryFileOfTheRunAndBack()
        {
            using (var set = new BackedUpSet())
            {
                ArchiveExplorerView view = OpenExplorer(set);
                var main = Harness.Field<ExplorerMainControl>(view, "mainControl");
                var flatGrid = Harness.Field<ExplorerFilesFlatGridView>(main, "flatGrid");
                var box = Harness.Field<CheckBox>(view, "flatViewCheckbox");

                box.Checked = true;
                Assert.True(view.CurrentSettings.FlatView);
                Assert.True(flatGrid.Visible);
                Assert.Equal(3, flatGrid.GetRowCount());

                box.Checked = false;
                Assert.False(flatGrid.Visible);
                Assert.True(Harness.Field<ExplorerFilesGridView>(main, "treeGrid").Visible);
                view.Close();
            }
        }

        /// <summary>
        /// Opens the explorer on the set and ticks the two files of its docs folder.
        /// </summary>
        internal static ArchiveExplorerView OpenAndTickDocs(BackedUpSet set, out ExplorerMainControl main)
        {
            ArchiveExplorerView view = OpenExplorer(set);
            main = Harness.Field<ExplorerMainControl>(view, "mainControl");
            var tree = Harness.Field<TreeView>(main, "tree");
            tree.SelectedNode = FindNode(tree.Nodes, node => node.Text.StartsWith("docs"));
            Harness.Field<CheckBox>(view, "recoveryCheckbox").Checked = true;
            Harness.Field<CheckBox>(view, "optTreeSearch").Checked = true;
            Harness.Field<ExplorerFilesGridView>(main, "treeGrid").SetAllChecked(true);
            Harness.Pump();
            return view;
        }

        [Fact]
        public void SelectAllTicksTheListedFilesSoDeleteFileRestoresThemAndASecondClickUnticksThem()
        {
            using (var set = new BackedUpSet())
            using (var form = new MainForm())
            {
                form.Show();
                string docs = Path.Combine(set.Source, "docs");
                Directory.Delete(docs, true);
                ExplorerMainControl main;
                ArchiveExplorerView view = OpenAndTickDocs(set, out main);
                var box = Harness.Field<CheckBox>(view, "allItemsCheckBox");
                Action click = () => typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(box, new object[] { EventArgs.Empty });

                // The click presses Refresh Folders, which clears the ticks; Select All then ticks
                // every listed file.
                click();
                Harness.Pump();
                Assert.Equal(CheckState.Checked, box.CheckState);
                Harness.Field<Button>(view, "deleteFilesButton").PerformClick();
                Harness.WaitWhile(() => view.IsBusy());
                Assert.Equal("report", File.ReadAllText(Path.Combine(docs, "report_12.docx")));
                Assert.Equal("other", File.ReadAllText(Path.Combine(docs, "Report_x.txt")));

                click();
                Assert.Equal(CheckState.Unchecked, box.CheckState);
                Assert.Empty(main.GetSelectedItems());
                view.Close();
            }
        }

        [Fact]
        public void RestoreToTheOriginalPlaceRestoresTheTickedFilesAndKeepsAnExistingOneWhenWarned()
        {
            using (var set = new BackedUpSet())
            using (var form = new MainForm())
            {
                form.Show();
                string docs = Path.Combine(set.Source, "docs");
                File.Delete(Path.Combine(docs, "report_12.docx"));
                File.WriteAllText(Path.Combine(docs, "Report_x.txt"), "changed");
                var log = new System.Text.StringBuilder();
                AppContext.AddLogListener((sender, e) => log.AppendLine(e.GetMessage()));
                ExplorerMainControl main;
                ArchiveExplorerView view = OpenAndTickDocs(set, out main);

                // The warning's default answer is the safety policy: the existing file is skipped.
                using (Harness.AnswerEvery<RestoreFileWarningDialog>(dialog => Harness.Field<Button>(dialog, "okButton").PerformClick()))
                {
                    Harness.Field<Button>(view, "deleteFilesButton").PerformClick();
                    Harness.WaitWhile(() => view.IsBusy());
                }

                Assert.Equal("report", File.ReadAllText(Path.Combine(docs, "report_12.docx")));
                Assert.Equal("changed", File.ReadAllText(Path.Combine(docs, "Report_x.txt")));
                Assert.Contains(a.Messages.kru() + Path.Combine(docs, "Report_x.txt"), log.ToString());
                Assert.Contains(string.Format(a.Messages.ksi(), 1, "").Split(' ')[0], Harness.Field<Control>(view, "closeMessageLabel").Text);
                view.Close();
            }
        }

        [Fact]
        public void RestoreToAFolderPerFileWritesTheTickedFilesIntoTheChosenFolder()
        {
            using (var set = new BackedUpSet())
            using (var form = new MainForm())
            {
                form.Show();
                string output = Directory.CreateDirectory(Path.Combine(set.Root, "out")).FullName;
                ExplorerMainControl main;
                ArchiveExplorerView view = OpenAndTickDocs(set, out main);
                int asked = 0;
                using (Harness.AnswerEvery<RestoreFileToDialog>(dialog =>
                {
                    asked++;
                    Harness.Field<TextBox>(dialog, "destFolder").Text = output;
                    Harness.Field<Button>(dialog, "completeButton").PerformClick();
                }))
                {
                    Harness.Field<Button>(view, "endActionButton").PerformClick();
                    Harness.WaitWhile(() => view.IsBusy());
                }

                Assert.Equal(2, asked);
                Assert.Equal("report", File.ReadAllText(Path.Combine(output, "report_12.docx")));
                Assert.Equal("other", File.ReadAllText(Path.Combine(output, "Report_x.txt")));
                view.Close();
            }
        }

        [Fact]
        public void ExtractingTheSelectedFolderWritesItsTreeUnderTheTargetFolder()
        {
            using (var set = new BackedUpSet())
            using (var form = new MainForm())
            {
                form.Show();
                string output = Path.Combine(set.Root, "extracted");
                ExplorerMainControl main;
                ArchiveExplorerView view = OpenAndTickDocs(set, out main);
                using (Harness.AnswerEvery<ExplorerTargetFolderDialog>(dialog =>
                {
                    Harness.Field<TextBox>(dialog, "targetBox").Text = output;
                    Harness.Field<Button>(dialog, "okButton").PerformClick();
                }))
                {
                    Harness.Field<Button>(view, "extractFolderButton").PerformClick();
                    Harness.WaitWhile(() => view.IsBusy());
                }

                Assert.Equal("report", File.ReadAllText(Path.Combine(output, "report_12.docx")));
                Assert.Equal("other", File.ReadAllText(Path.Combine(output, "Report_x.txt")));
                view.Close();
            }
        }

        [Fact]
        public void CopyPutsTheTickedPathsOnTheClipboardAndExportWritesTheListedRows()
        {
            using (var set = new BackedUpSet())
            {
                ExplorerMainControl main;
                ArchiveExplorerView view = OpenAndTickDocs(set, out main);
                Harness.Field<Button>(view, "extractFilesButton").PerformClick();
                string text = Clipboard.GetText();
                Assert.Contains(Path.Combine(set.Source, "docs", "report_12.docx"), text);
                Assert.Contains(Path.Combine(set.Source, "docs", "Report_x.txt"), text);

                // Export writes the listed rows to a file in the export folder and names it in the
                // status line.
                Harness.Click(view, "exportButton");
                string file = Directory.GetFiles(AppContext.ExportFolder()).Single();
                Assert.EndsWith(file, Harness.Field<Control>(view, "closeMessageLabel").Text);
                string[] lines = File.ReadAllLines(file);
                // A header line, then one line per listed file with the tick column first.
                Assert.Equal(3, lines.Length);
                Assert.All(lines, line => Assert.Equal(lines[0].Split('\t').Length, line.Split('\t').Length));
                Assert.Equal(new[] { "True\tReport_x.txt", "True\treport_12.docx" }, lines.Skip(1).Select(line => string.Join("\t", line.Split('\t').Take(2))).OrderBy(line => line, StringComparer.Ordinal));
                view.Close();
            }
        }

        [Fact]
        public void FlatExportWritesTheFolderShownInThePathColumn()
        {
            using (var set = new BackedUpSet())
            {
                ArchiveExplorerView view = OpenExplorer(set, true);
                Harness.Click(view, "exportButton");
                string line = File.ReadAllLines(Directory.GetFiles(AppContext.ExportFolder()).Single()).Single(text => text.Contains("Report_x.txt"));
                Assert.Contains(Path.Combine(set.Source, "docs"), line.Split('\t'));
                view.Close();
            }
        }
    }
}
