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
                BackupArchive first = set.Set.cxw().Single();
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
                Harness.WaitWhile(() => runs.RowCount < 2 || set.Set.cxw().Count < 2 || runs.CountActiveRuns() > 0, 30);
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
