using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using App.Archiving;
using Xunit;

namespace NormeNia.Tests
{
    public class JournalViewTests
    {
        /// <summary>
        /// Backs the set up again, later, with a changed file, and opens the journal on the older
        /// run.
        /// </summary>
        private static BackupJournalView OpenOnOlderRun(BackedUpSet set, out BackupArchive older)
        {
            older = set.Set.GetArchives().Single();
            File.WriteAllText(Path.Combine(set.Source, "a.txt"), "beta");
            set.Run(System.DateTime.Now.AddMinutes(1).ToString(a.Messages.FileTimestampFormat()), false);
            var view = (BackupJournalView)new Nodes.BackupJournalViewSettings().CreateView();
            view.Show();
            Harness.Pump();
            Assert.True(view.TryAddRun(older));
            Harness.Pump();
            return view;
        }

        [Fact]
        public void ExtractAllOfAnOlderRunOpensTheExplorerOnThatRunWithItsEntrySelected()
        {
            using (var set = new BackedUpSet())
            using (var form = new MainForm())
            {
                form.Show();
                BackupArchive older;
                BackupJournalView view = OpenOnOlderRun(set, out older);
                var files = Harness.Field<FileArchiveEntryCollectionGridView>(view, "miFileContentsGrid");
                files.CurrentCell = files.Rows[2].Cells.Cast<DataGridViewCell>().First(cell => cell.Visible);
                FileEntry entry = files.GetCurrentEntry();

                Harness.Click(view, "ceExtractAll");
                Harness.Pump();
                ArchiveExplorerView explorer = Application.OpenForms.OfType<ArchiveExplorerView>().Single();
                Assert.Equal(older.ArchiveName, Harness.Field<ComboBox>(explorer, "cbLoadBackup").SelectedItem);
                Assert.Equal(entry.GetSourcePath(), Harness.Field<ExplorerMainControl>(explorer, "mainControl").GetSelectedItems().Single().GetSourcePath());
                explorer.Close();
                view.Close();
            }
        }

        [Fact]
        public void RestoreAllOfAnOlderRunAfterYesRestoresAllTheFilesOfThatRun()
        {
            using (var set = new BackedUpSet())
            using (var form = new MainForm())
            {
                form.Show();
                BackupArchive older;
                BackupJournalView view = OpenOnOlderRun(set, out older);
                foreach (string file in Directory.GetFiles(set.Source, "*", SearchOption.AllDirectories))
                {
                    File.Delete(file);
                }

                Harness.Answer(() => Harness.Click(view, "miOpenLocation"), Harness.MessageBox(a.Messages.MsgBoxExtractAllPrefix(), DialogResult.Yes));
                ArchiveExplorerView explorer = Application.OpenForms.OfType<ArchiveExplorerView>().Single();
                Harness.WaitWhile(() => explorer.IsBusy());
                Assert.Equal(older.ArchiveName, explorer.CurrentSettings.ArchiveTimestamp);
                Assert.Equal("alpha", File.ReadAllText(Path.Combine(set.Source, "a.txt")));
                Assert.Equal(3, Directory.GetFiles(set.Source, "*", SearchOption.AllDirectories).Length);
                explorer.Close();
                view.Close();
            }
        }

        [Fact]
        public void RestoreOneRestoresTheSelectedFileOfTheRunAndLeavesItsNeighbours()
        {
            using (var set = new BackedUpSet())
            using (var form = new MainForm())
            {
                form.Show();
                BackupArchive older;
                BackupJournalView view = OpenOnOlderRun(set, out older);
                var files = Harness.Field<FileArchiveEntryCollectionGridView>(view, "miFileContentsGrid");
                string report = Path.Combine(set.Source, "docs", "Report_x.txt");
                for (int row = 0; files.GetCurrentEntry()?.GetSourcePath() != report; row++)
                {
                    files.CurrentCell = files.Rows[row].Cells.Cast<DataGridViewCell>().First(cell => cell.Visible);
                }
                File.Delete(report);
                File.Delete(Path.Combine(set.Source, "docs", "report_12.docx"));

                Harness.Click(view, "miExtractSelected");
                ArchiveExplorerView explorer = Application.OpenForms.OfType<ArchiveExplorerView>().Single();
                Harness.WaitWhile(() => explorer.IsBusy());
                Assert.Equal("other", File.ReadAllText(report));
                Assert.False(File.Exists(Path.Combine(set.Source, "docs", "report_12.docx")));
                explorer.Close();
                view.Close();
            }
        }

        [Fact]
        public void JournalListsTheRunsWithTheirFilesUpdatesLiveAndOpensARunForRestore()
        {
            using (var set = new BackedUpSet())
            using (var form = new MainForm())
            {
                form.Show();
                var view = (BackupJournalView)new Nodes.BackupJournalViewSettings().CreateView();
                view.Show();
                Harness.Pump();
                var runs = Harness.Field<JournalRunsGridView>(view, "gaJournal");
                var files = Harness.Field<DataGridView>(view, "miFileContentsGrid");
                BackupArchive first = set.Set.GetArchives().Single();
                Assert.Equal(1, runs.RowCount);
                Assert.True(view.TryAddRun(first));
                Harness.Pump();
                Assert.Same(first, runs.SelectedRun());
                Assert.Equal(3, files.RowCount);
                Assert.StartsWith(first.BaseName, Harness.Field<Control>(view, "labelArchiveLocation").Text);

                // A backup run while the journal is open shows up in it.
                File.WriteAllText(Path.Combine(set.Source, "b.txt"), "beta");
                System.Threading.Thread.Sleep(1100);
                BackupCoordinator.QueueBackup(set.Set, BackupRunOperation.Backup);
                Harness.WaitWhile(() => runs.RowCount < 2 || set.Set.GetArchives().Count < 2 || runs.CountActiveRuns() > 0, 30);
                Assert.Equal(2, runs.RowCount);

                // Restore all of the selected run opens the explorer on it.
                Harness.Field<Button>(view, "ceExtractAll").PerformClick();
                Harness.Pump();
                ArchiveExplorerView explorer = Application.OpenForms.OfType<ArchiveExplorerView>().Single();
                Assert.Equal(a.Messages.TitlePrefix() + set.Set.Name, explorer.Text);
                explorer.Close();

                // The share text names every set and goes to the clipboard.
                var messages = new List<string>();
                using (Harness.AnswerMessages(messages))
                {
                    Harness.Field<Button>(view, "miShare").PerformClick();
                }
                Assert.Contains(set.Set.Name + "\t", Clipboard.GetText());
                view.Close();
            }
        }
    }
}
