using System.IO;
using System.Linq;
using System.Windows.Forms;
using App.Archiving;
using Xunit;

namespace NormeNia.Tests
{
    public class ImportTests
    {
        /// <summary>
        /// Two zip runs lie in the set's folder, and the set has lost the records of the first one;
        /// the import dialog lists only that one, and importing it adds it to the set with the files
        /// it holds, its records written so the next start finds it.
        /// </summary>
        [Fact]
        public void ImportAddsTheArchiveFilesTheSetDoesNotKnow()
        {
            using (var fixture = new BackupFixture(BackupSet.ArchiveType.Zip, "a.txt", "b.txt"))
            {
                BackupArchive lost = fixture.Run("20240101_100000", false);
                fixture.Run("20240102_100000", false);
                foreach (string record in Directory.GetFiles(fixture.Set.GetTempDirectory(), lost.BaseName + "*"))
                {
                    File.Delete(record);
                }
                fixture.Set.LoadArchives();
                fixture.Set.ClearCachedIndexes();
                Assert.Equal(new[] { "20240102_100000" }, fixture.Set.GetArchiveNames());

                using (var dialog = new ImportArchivesDialog { Backup = fixture.Set })
                {
                    dialog.Show();
                    Application.DoEvents();
                    var grid = (ArchiveStorage.ArchiveGridView)dialog.Controls.Find(a.Messages.ArchiveGridName(), true).Single();
                    Assert.Equal(new[] { lost.BaseName }, Enumerable.Range(0, grid.CountSelectableItems()).Select(i => grid.GetCurrentItem().Name));
                    ((Button)dialog.Controls.Find(a.Messages.ImportButtonName(), true).Single()).PerformClick();
                    var cancel = (Button)dialog.Controls.Find(a.Messages.CancelButtonName(), true).Single();
                    Harness.WaitWhile(() => fixture.Set.GetArchiveNames().Count < 2 || cancel.Enabled, 5);
                    dialog.Close();
                }

                fixture.Set.LoadArchives();
                fixture.Set.ClearCachedIndexes();
                BackupArchive imported = fixture.Set.FindArchive(lost.BaseName);
                Assert.Equal(new[] { "20240101_100000", "20240102_100000" }, fixture.Set.GetArchiveNames());
                Assert.Equal(new[] { fixture.PathOf("a.txt"), fixture.PathOf("b.txt") }, Enumerable.Range(0, 2).Select(i => imported.GetIndex().GetEntry(i).GetSourcePath()).OrderBy(path => path));
            }
        }

        [Fact]
        public void AnIndexedZipIsImportedWithItsNonAsciiFolderNames()
        {
            using (var fixture = new BackupFixture(BackupSet.ArchiveType.Zip))
            {
                string folder = Directory.CreateDirectory(fixture.PathOf("dossier-été")).FullName;
                File.WriteAllText(Path.Combine(folder, "x.txt"), "x");
                fixture.Set.DirectoryFormat = BackupSet.ArchiveDirectoryFormat.Indexed;
                BackupArchive run = fixture.Run("20240101_100000", false);
                foreach (string record in Directory.GetFiles(fixture.Set.GetTempDirectory(), run.BaseName + "*"))
                {
                    File.Delete(record);
                }
                fixture.Set.LoadArchives();

                fixture.Set.BackupArchive(Path.GetFileName(run.ArchivePath()));

                Assert.Equal(Path.Combine(folder, "x.txt"), fixture.Set.FindArchive(run.BaseName).GetIndex().GetEntry(0).GetSourcePath());
            }
        }
    }
}
