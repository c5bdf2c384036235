using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using App.Archiving;
using Xunit;
using AppContext = App.Archiving.AppContext;

namespace NormeNia.Tests
{
    public class RestorePromptTests
    {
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

        /// <summary>
        /// Opens the explorer on the set and ticks the two files of its docs folder.
        /// </summary>
        private static ArchiveExplorerView OpenAndTickDocs(BackedUpSet set)
        {
            var view = (ArchiveExplorerView)new Nodes.ArchiveExplorerViewSettings { BackupSetName = set.Set.Name }.CreateView();
            view.Show();
            BackedUpSet.Pump();
            var main = BackedUpSet.Field<ExplorerMainControl>(view, "mainControl");
            var tree = BackedUpSet.Field<TreeView>(main, "tree");
            tree.SelectedNode = FindNode(tree.Nodes, node => node.Text.StartsWith("docs"));
            BackedUpSet.Field<CheckBox>(view, "recoveryCheckbox").Checked = true;
            BackedUpSet.Field<CheckBox>(view, "optTreeSearch").Checked = true;
            BackedUpSet.Field<ExplorerFilesGridView>(main, "treeGrid").SetAllChecked(true);
            BackedUpSet.Pump();
            return view;
        }

        private static void Restore(ArchiveExplorerView view, string button, Action<Form> answer, int expectedPrompts)
        {
            int asked = 0;
            using (BackedUpSet.Answer<Form>(dialog => { asked++; answer(dialog); }, dialog => dialog is RestoreFileWarningDialog || dialog is RestoreFileToDialog))
            {
                BackedUpSet.Field<Button>(view, button).PerformClick();
                BackedUpSet.WaitWhile(() => view.IsBusy());
            }
            Assert.Equal(expectedPrompts, asked);
        }

        [Fact]
        public void OverwriteOnceForAllReplacesEveryExistingFileAfterOneQuestion()
        {
            using (var set = new BackedUpSet())
            using (var form = new MainForm())
            {
                form.Show();
                string docs = Path.Combine(set.Source, "docs");
                File.WriteAllText(Path.Combine(docs, "report_12.docx"), "changed");
                File.WriteAllText(Path.Combine(docs, "Report_x.txt"), "changed");
                ArchiveExplorerView view = OpenAndTickDocs(set);

                Restore(view, "deleteFilesButton", dialog =>
                {
                    Assert.IsType<RestoreFileWarningDialog>(dialog);
                    BackedUpSet.Field<RadioButton>(dialog, "rdoLegacyOnce").Checked = true;
                    BackedUpSet.Field<CheckBox>(dialog, "chkApplySafetyToAll").Checked = true;
                    BackedUpSet.Field<Button>(dialog, "okButton").PerformClick();
                }, 1);

                Assert.Equal("report", File.ReadAllText(Path.Combine(docs, "report_12.docx")));
                Assert.Equal("other", File.ReadAllText(Path.Combine(docs, "Report_x.txt")));
                view.Close();
            }
        }

        [Fact]
        public void RememberedFolderIsAskedOnceAndCancelEndsTheRestore()
        {
            using (var set = new BackedUpSet())
            using (var form = new MainForm())
            {
                form.Show();
                string output = Directory.CreateDirectory(Path.Combine(set.Root, "out")).FullName;
                string other = Directory.CreateDirectory(Path.Combine(set.Root, "other")).FullName;
                ArchiveExplorerView view = OpenAndTickDocs(set);

                Restore(view, "endActionButton", dialog =>
                {
                    BackedUpSet.Field<TextBox>(dialog, "destFolder").Text = output;
                    BackedUpSet.Field<CheckBox>(dialog, "keepDirStructCheck").Checked = true;
                    BackedUpSet.Field<Button>(dialog, "completeButton").PerformClick();
                }, 1);
                Assert.Equal(new[] { "Report_x.txt", "report_12.docx" }, Directory.GetFiles(output).Select(Path.GetFileName).OrderBy(name => name, StringComparer.Ordinal));

                Restore(view, "endActionButton", dialog =>
                {
                    BackedUpSet.Field<TextBox>(dialog, "destFolder").Text = other;
                    BackedUpSet.Field<Button>(dialog, "completeCancelButton").PerformClick();
                }, 1);
                Assert.Empty(Directory.GetFiles(other));
                view.Close();
            }
        }
    }
}
