using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using App.Archiving;
using Nodes;
using Xunit;

namespace NormeNia.Tests
{
    public class VerifyTests
    {
        /// <summary>
        /// After a run, one source file stays, one is rewritten and one is deleted; the verify
        /// records each file's state in the run's catalog and saves it, so the catalog read back
        /// from disk holds them.
        /// </summary>
        [Theory]
        [InlineData("Folder", "ArchiveFileInvalid")]
        [InlineData("Zip", "SourceChanged")]
        [InlineData("Silo", "SourceChanged")]
        public void VerifyRecordsEachFilesStateInTheSavedCatalog(string kindName, string changedName)
        {
            var kind = (BackupSet.ArchiveType)Enum.Parse(typeof(BackupSet.ArchiveType), kindName);
            using (var fixture = new BackupFixture(kind, "a.txt", "b.txt", "c.txt"))
            {
                BackupArchive run = fixture.Run("20240101_100000", false);
                fixture.Write("b.txt", "b.txt-changed");
                File.Delete(fixture.PathOf("c.txt"));
                List<string> paths = Enumerable.Range(0, 3).Select(i => run.GetIndex().GetEntry(i).GetSourcePath()).ToList();
                var task = new VerifyBackupSetsTask();

                task.Start(new List<FileGroup> { new FileGroup(run, new List<int> { 0, 1, 2 }) });
                Harness.WaitWhile(task.IsRunning, 10);

                FileCatalog saved = run.LoadCatalogFile();
                Assert.Equal(
                    new[] { "Success", changedName, "SourceMissing" },
                    new[] { "a.txt", "b.txt", "c.txt" }.Select(name => saved.GetResult(paths.IndexOf(fixture.PathOf(name))).Result.ToString()));
            }
        }

        [Fact]
        public void VerifyOfOneSetEndsWithTheOverallResult()
        {
            using (var fixture = new BackupFixture(BackupSet.ArchiveType.Zip, "a.txt"))
            {
                BackupArchive run = fixture.Run("20240101_100000", false);
                var task = new VerifyBackupSetsTask();
                var lines = new List<string>();
                task.ItemChanged += (sender, e) => lines.Add(e.GetValue());

                task.Start(new List<FileGroup> { new FileGroup(run, new List<int> { 0 }) });
                Harness.WaitWhile(task.IsRunning, 10);

                Assert.StartsWith(string.Format(a.Messages.msg_overallVerifiesResult(), 1, 1), lines.Last());
            }
        }
    }
}
