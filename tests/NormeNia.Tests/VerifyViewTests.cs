using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using App.Archiving;
using Xunit;

namespace NormeNia.Tests
{
    public class VerifyViewTests
    {
        [Fact]
        public void VerifyComparesTheTickedFilesWithTheirSourcesShowsAndKeepsTheResultsAndOpensAnEntry()
        {
            using (var set = new BackedUpSet())
            using (var form = new MainForm())
            {
                form.Show();
                File.Delete(Path.Combine(set.Source, "a.txt"));
                File.WriteAllText(Path.Combine(set.Source, "docs", "report_12.docx"), "changed report");
                var view = (VerifyFilesView)new Nodes.VerifyFilesViewSettings().CreateView();
                view.Show();
                Harness.Pump();
                var sets = Harness.Field<VerifyBackupSetsGridView>(view, "setsGrid");
                var files = Harness.Field<FileVerifyRecordCollectionGridView>(view, "filesGrid");
                Assert.True(sets.SelectSet(set.Set));
                Harness.Pump();
                Assert.Equal(3, files.RowCount);

                var messages = new List<string>();
                using (Harness.AnswerMessages(messages))
                {
                    files.SetAllChecked(true);
                    Harness.Field<Button>(view, "verifyButton").PerformClick();
                    Harness.WaitWhile(() => view.IsBusy());
                }
                Console.WriteLine("messages: " + string.Join(" | ", messages) + " status " + Harness.Field<Control>(view, "statusLabel").Text);

                BackupArchive archive = set.Set.GetArchives().Single();
                archive.Acquire(true);
                try
                {
                    Func<string, FileVerifyResult> resultOf = name =>
                    {
                        int index = Enumerable.Range(0, archive.Index.EntryCount()).Single(i => Path.GetFileName(archive.Index.GetEntry(i).GetSourcePath()) == name);
                        return archive.Catalog.GetResult(index)?.Result ?? FileVerifyResult.None;
                    };
                    Console.WriteLine(resultOf("a.txt") + " " + resultOf("report_12.docx") + " " + resultOf("Report_x.txt"));
                    Assert.Equal(FileVerifyResult.SourceMissing, resultOf("a.txt"));
                    Assert.Equal(FileVerifyResult.Success, resultOf("Report_x.txt"));
                    Assert.NotEqual(FileVerifyResult.Success, resultOf("report_12.docx"));
                    Assert.NotEqual(FileVerifyResult.None, resultOf("report_12.docx"));
                }
                finally
                {
                    archive.Release();
                }

                files.CurrentCell = files.Rows[0].Cells.Cast<DataGridViewCell>().First(cell => cell.Visible);
                files.ShowInMainForm();
                Harness.Pump();
                ArchiveExplorerView explorer = Application.OpenForms.OfType<ArchiveExplorerView>().Single();
                Assert.Equal(a.Messages.TitlePrefix() + set.Set.Name, explorer.Text);
                explorer.Close();
                view.Close();
            }
        }

        [Fact]
        public void FilesVerifiedFromTheExplorerAreListedWithTheirResults()
        {
            using (var set = new BackedUpSet())
            using (var form = new MainForm())
            {
                form.Show();
                File.WriteAllText(Path.Combine(set.Source, "docs", "report_12.docx"), "changed report");
                ExplorerMainControl main;
                ArchiveExplorerView explorer = ExplorerViewTests.OpenAndTickDocs(set, out main);
                using (Harness.AnswerMessages(new List<string>()))
                {
                    Harness.Field<Button>(explorer, "verifyFilesButton").PerformClick();
                    VerifyFilesView view = Application.OpenForms.OfType<VerifyFilesView>().Single();
                    Harness.WaitWhile(() => view.IsBusy());
                }

                var files = Harness.Field<FileVerifyRecordCollectionGridView>(Application.OpenForms.OfType<VerifyFilesView>().Single(), "filesGrid");
                Func<string, object> resultOf = name => files.Rows.Cast<DataGridViewRow>().Single(row => row.Cells.Cast<DataGridViewCell>().Any(cell => name.Equals(cell.Value))).Cells[Harness.Field<int>(files, "resultColumn")].FormattedValue;
                Assert.Equal(VerifyResultText.CellText(FileVerifyResult.Success), resultOf("Report_x.txt"));
                Assert.NotEqual(VerifyResultText.CellText(FileVerifyResult.None), resultOf("report_12.docx"));
                Assert.NotEqual(VerifyResultText.CellText(FileVerifyResult.Success), resultOf("report_12.docx"));
                explorer.Close();
            }
        }

        [Fact]
        public void RecordedSizeOfAMissingSourceIsBlank()
        {
            using (var set = new BackedUpSet())
            using (var form = new MainForm())
            {
                form.Show();
                File.Delete(Path.Combine(set.Source, "a.txt"));
                var view = (VerifyFilesView)new Nodes.VerifyFilesViewSettings().CreateView();
                view.Show();
                Harness.Pump();
                var files = Harness.Field<FileVerifyRecordCollectionGridView>(view, "filesGrid");
                Assert.True(Harness.Field<VerifyBackupSetsGridView>(view, "setsGrid").SelectSet(set.Set));
                Harness.Pump();
                using (Harness.AnswerMessages(new List<string>()))
                {
                    files.SetAllChecked(true);
                    Harness.Field<Button>(view, "verifyButton").PerformClick();
                    Harness.WaitWhile(() => view.IsBusy());
                }

                DataGridViewRow row = files.Rows.Cast<DataGridViewRow>().Single(candidate => candidate.Cells.Cast<DataGridViewCell>().Any(cell => "a.txt".Equals(cell.Value)));
                Assert.Equal(VerifyResultText.CellText(FileVerifyResult.SourceMissing), row.Cells[Harness.Field<int>(files, "resultColumn")].FormattedValue);
                Assert.Equal(string.Empty, row.Cells[Harness.Field<int>(files, "recordedSizeColumn")].FormattedValue);
                view.Close();
            }
        }
    }
}
