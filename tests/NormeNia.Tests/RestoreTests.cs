using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using App.Archiving;
using ArchiveStorage;
using Xunit;

namespace NormeNia.Tests
{
    public class RestoreTests
    {
        private static List<FileGroup> WholeRun(BackupArchive run)
        {
            return new List<FileGroup> { new FileGroup(run, Enumerable.Range(0, (int)run.GetIndex().GetFileCount()).ToList()) };
        }

        /// <summary>
        /// Starts the restore and lets the window thread run (and the warning dialog come up)
        /// until the worker is done.
        /// </summary>
        private static void RunToEnd(RestoreWorker worker, Action start)
        {
            start();
            Harness.WaitWhile(worker.IsRunning, 10);
            Assert.False(worker.IsRunning());
        }

        [Theory]
        [InlineData("Folder")]
        [InlineData("Zip")]
        [InlineData("Silo")]
        public void RestoreUnderAnotherFolderWritesTheArchivedFiles(string kindName)
        {
            var kind = (BackupSet.ArchiveType)Enum.Parse(typeof(BackupSet.ArchiveType), kindName);
            using (var fixture = new BackupFixture(kind, "a.txt", "b.txt"))
            {
                BackupArchive run = fixture.Run("20240101_100000", false);
                string other = Path.Combine(fixture.Root, "other");
                var worker = new RestoreWorker();

                RunToEnd(worker, () => worker.Prepare(WholeRun(run), fixture.Source, other));

                Assert.Equal(new[] { "a.txt-1", "b.txt-1" }, new[] { "a.txt", "b.txt" }.Select(name => File.ReadAllText(Path.Combine(other, name))));
                Assert.Equal("a.txt-1", File.ReadAllText(fixture.PathOf("a.txt")));

                // A file whose name only begins with the source folder's name is not under it: it
                // goes back to its own place.
                File.Delete(fixture.PathOf("a.txt"));
                File.Delete(fixture.PathOf("b.txt"));
                worker = new RestoreWorker();
                RunToEnd(worker, () => worker.Prepare(WholeRun(run), fixture.PathOf("a"), other));
                Assert.Equal("a.txt-1", File.ReadAllText(fixture.PathOf("a.txt")));

                // A file that cannot be written ends the restore with the failure message.
                string blocked = Path.Combine(fixture.Root, "blocked");
                File.WriteAllText(blocked, "");
                worker = new RestoreWorker();
                string status = null;
                worker.ItemChanged += (sender, e) => status = e.GetValue();
                RunToEnd(worker, () => worker.Prepare(WholeRun(run), fixture.Source, blocked));
                Assert.Equal(a.Messages.ksh(), status);
            }
        }

        /// <summary>
        /// Restoring to the original place brings back a deleted file without asking, and asks in
        /// the warning dialog about a file that is there: its first choice overwrites the file,
        /// the second (the dialog's default) skips it.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void RestoreToTheOriginalPlaceReplacesAnExistingFileOnlyWhenTheUserSaysSo(bool overwrite)
        {
            using (var fixture = new BackupFixture(BackupSet.ArchiveType.Zip, "a.txt", "b.txt"))
            using (var form = new MainForm())
            {
                form.Show();
                BackupArchive run = fixture.Run("20240101_100000", false);
                File.WriteAllText(fixture.PathOf("a.txt"), "changed");
                File.Delete(fixture.PathOf("b.txt"));
                var asked = new List<string>();
                var worker = new RestoreWorker();

                using (Harness.AnswerEvery<RestoreFileWarningDialog>(dialog =>
                {
                    asked.Add(dialog.Item.TargetPath);
                    Harness.Field<RadioButton>(dialog, overwrite ? "rdoLegacyOnce" : "rdoLegacyAll").Checked = true;
                    Harness.Click(dialog, "okButton");
                }))
                {
                    RunToEnd(worker, () => worker.Prepare(WholeRun(run), false));
                }

                Assert.Equal(new[] { fixture.PathOf("a.txt") }, asked);
                Assert.Equal(overwrite ? "a.txt-1" : "changed", File.ReadAllText(fixture.PathOf("a.txt")));
                Assert.Equal("b.txt-1", File.ReadAllText(fixture.PathOf("b.txt")));
                form.Close();
            }
        }
    }
}
