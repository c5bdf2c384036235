using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using App.Archiving;
using Xunit;
using AppContext = App.Archiving.AppContext;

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
                BackedUpSet.Pump();
                var runs = BackedUpSet.Field<JournalRunsGridView>(view, "gaJournal");
                var files = BackedUpSet.Field<DataGridView>(view, "miFileContentsGrid");
                BackupArchive first = set.Set.cxw().Single();
                Assert.Equal(1, runs.RowCount);
                Assert.True(view.TryAddRun(first));
                BackedUpSet.Pump();
                Assert.Same(first, runs.SelectedRun());
                Assert.Equal(3, files.RowCount);
                Assert.StartsWith(first.BaseName, BackedUpSet.Field<Control>(view, "labelArchiveLocation").Text);

                // A backup run while the journal is open shows up in it.
                File.WriteAllText(Path.Combine(set.Source, "b.txt"), "beta");
                System.Threading.Thread.Sleep(1100);
                BackupCoordinator.QueueBackup(set.Set, BackupRunOperation.Backup);
                BackedUpSet.WaitWhile(() => runs.RowCount < 2 || set.Set.cxw().Count < 2 || runs.CountActiveRuns() > 0, 30);
                Assert.Equal(2, runs.RowCount);

                // Restore all of the selected run opens the explorer on it.
                BackedUpSet.Field<Button>(view, "ceExtractAll").PerformClick();
                BackedUpSet.Pump();
                ArchiveExplorerView explorer = Application.OpenForms.OfType<ArchiveExplorerView>().Single();
                Assert.Equal(a.Messages.TitlePrefix() + set.Set.Name, explorer.Text);
                explorer.Close();

                // The share text names every set and goes to the clipboard.
                var messages = new List<string>();
                using (BackedUpSet.AnswerMessages(messages))
                {
                    BackedUpSet.Field<Button>(view, "miShare").PerformClick();
                }
                Assert.Contains(set.Set.Name + "\t", Clipboard.GetText());
                view.Close();
            }
        }
    }
}
