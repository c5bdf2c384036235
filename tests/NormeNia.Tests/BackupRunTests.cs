using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using App.Archiving;
using Scheduling;
using Xunit;

namespace NormeNia.Tests
{
    /// <summary>
    /// A program started on its own data folder, with a backup set of one source folder and one
    /// target folder; shared by the engine tests.
    /// </summary>
    internal class BackupFixture : TestProgram
    {
        internal readonly string Source;
        internal readonly string Target;
        internal readonly BackupSet Set;

        internal BackupFixture(BackupSet.ArchiveType kind, params string[] files)
        {
            Source = Folder("source");
            Target = Folder("target");
            foreach (string file in files)
            {
                Write(file, file + "-1");
            }
            Set = AttachSet("set-" + kind, kind, Source, Target);
        }

        internal string PathOf(string file)
        {
            return Path.Combine(Source, file);
        }

        internal void Write(string file, string text)
        {
            string path = PathOf(file);
            File.WriteAllText(path, text);
            // A distinct write time, so the incremental test sees the change even within a second.
            File.SetLastWriteTime(path, DateTime.Now.AddMinutes(-60 + (writeCount++)));
        }

        private static int writeCount;

        /// <summary>
        /// Runs a backup of the set under the given base name, as the queue's worker does.
        /// </summary>
        internal BackupArchive Run(string baseName, bool incremental)
        {
            Set.StampTimeStart(baseName, incremental, DateTime.MinValue);
            Set.BackupVolCom();
            return Set.GetArchives().Single(archive => archive.BaseName == baseName);
        }

        /// <summary>
        /// The text of each file stored in the archive under the run's base name, by source path,
        /// read from the archive on disk.
        /// </summary>
        internal Dictionary<string, string> ReadStored(BackupArchive archive)
        {
            var stored = new Dictionary<string, string>();
            string path = archive.ArchivePath();
            if (archive.ArchiveKind == BackupSet.ArchiveType.Folder)
            {
                string runFolder = Path.Combine(path, archive.BaseName);
                foreach (string file in Directory.GetFiles(runFolder, "*", SearchOption.AllDirectories))
                {
                    stored[Path.GetFileName(file)] = File.ReadAllText(file);
                }
            }
            else if (archive.ArchiveKind == BackupSet.ArchiveType.Zip)
            {
                using (var zip = System.IO.Compression.ZipFile.OpenRead(path))
                {
                    foreach (var entry in zip.Entries.Where(entry => entry.FullName.StartsWith(archive.BaseName)))
                    {
                        stored[Path.GetFileName(entry.FullName.Replace('\\', '/'))] = new StreamReader(entry.Open()).ReadToEnd();
                    }
                }
            }
            else
            {
                var silo = new PackArchive(path, PackArchive.OpenMode.Read);
                try
                {
                    foreach (string file in Directory.GetFiles(Source))
                    {
                        if (silo.FindRecord(archive.BaseName, file) != null)
                        {
                            string copy = Path.Combine(Root, Guid.NewGuid().ToString("N"));
                            silo.ExtractFile(archive.BaseName, file, copy);
                            stored[Path.GetFileName(file)] = File.ReadAllText(copy);
                        }
                    }
                }
                finally
                {
                    silo.Close();
                }
            }
            return stored;
        }
    }

    public class BackupRunTests
    {
        [Theory]
        [InlineData("Folder")]
        [InlineData("Zip")]
        [InlineData("Silo")]
        public void FullThenIncrementalRunStoresTheChangedFilesUnderEachRunsTimestamp(string kindName)
        {
            var kind = (BackupSet.ArchiveType)Enum.Parse(typeof(BackupSet.ArchiveType), kindName);
            using (var fixture = new BackupFixture(kind, "a.txt", "b.txt"))
            {
                var started = new List<BackupArchive>();
                var stopped = new List<BackupArchive>();
                EventHandler<ItemEventArgs> onStarted = (sender, e) => started.Add(e.Target);
                EventHandler<ItemEventArgs> onStopped = (sender, e) => stopped.Add(e.Target);
                BackupCoordinator.AddBackupStarted(onStarted);
                BackupCoordinator.AddBackupStopped(onStopped);
                try
                {
                    BackupArchive full = fixture.Run("20240101_100000", false);
                    fixture.Write("b.txt", "b.txt-2");
                    fixture.Write("c.txt", "c.txt-1");
                    BackupArchive incremental = fixture.Run("20240101_110000", true);

                    Assert.Equal(new[] { full, incremental }, started);
                    Assert.Equal(new[] { full, incremental }, stopped);
                    Assert.Equal(new Dictionary<string, string> { { "a.txt", "a.txt-1" }, { "b.txt", "b.txt-1" } }, fixture.ReadStored(full));
                    Assert.True(incremental.IsIncremental);
                    Assert.Equal(full.ArchiveName, incremental.ArchiveName);
                    Assert.Equal(new Dictionary<string, string> { { "b.txt", "b.txt-2" }, { "c.txt", "c.txt-1" } }, fixture.ReadStored(incremental));
                }
                finally
                {
                    BackupCoordinator.RemoveBackupStarted(onStarted);
                    BackupCoordinator.RemoveBackupStopped(onStopped);
                }

                // The side files let the next start find both runs and their indexes again.
                fixture.Set.LoadArchives();
                fixture.Set.ClearCachedIndexes();
                List<BackupArchive> reloaded = fixture.Set.GetArchives();
                Assert.Equal(new[] { "20240101_100000", "20240101_110000" }, reloaded.Select(archive => archive.BaseName));
                Assert.All(reloaded, archive => Assert.True(File.Exists(archive.CatalogPath())));
                Assert.Equal(new[] { fixture.PathOf("b.txt"), fixture.PathOf("c.txt") }, Enumerable.Range(0, 2).Select(i => reloaded[1].GetIndex().GetEntry(i).GetSourcePath()));
                Assert.True(reloaded[1].IsIncremental);
            }
        }

        [Fact]
        public void AFailedIncrementalFolderRunRemovesOnlyWhatItWrote()
        {
            using (var fixture = new BackupFixture(BackupSet.ArchiveType.Folder, "a.txt"))
            {
                fixture.Set.DirectoryFormat = BackupSet.ArchiveDirectoryFormat.Indexed;
                BackupArchive full = fixture.Run("20240101_100000", false);
                fixture.Write("a.txt", "a.txt-2");
                // A folder where the run's folder map goes makes the run fail at its end.
                Directory.CreateDirectory(Path.Combine(full.ArchivePath(), "20240101_110000", a.Messages.khj()));

                fixture.Set.StampTimeStart("20240101_110000", true, DateTime.MinValue);
                fixture.Set.BackupVolCom();

                Assert.False(Directory.Exists(Path.Combine(full.ArchivePath(), "20240101_110000")));
                Assert.Equal("a.txt-1", fixture.ReadStored(full)["a.txt"]);
            }
        }

        [Fact]
        public void AZipRunStartedByHandShowsWhyItHasTooManyFiles()
        {
            using (var fixture = new BackupFixture(BackupSet.ArchiveType.Zip))
            using (var form = new MainForm())
            {
                form.Show();
                // 65537 files, one more than a zip of the full layout may hold.
                for (int i = 0; i <= 65536; i++)
                {
                    string folder = Path.Combine(fixture.Source, (i / 256).ToString());
                    if (i % 256 == 0) Directory.CreateDirectory(folder);
                    File.Create(Path.Combine(folder, i + ".b")).Dispose();
                }
                fixture.Set.StampTimeStart("20240101_100000", false, DateTime.MinValue);

                Harness.Answer(fixture.Set.BackupVolCom, Harness.MessageBox(a.Messages.backupTooManyChanges(), System.Windows.Forms.DialogResult.OK));
                Assert.Empty(fixture.Set.GetArchives());
            }
        }

        [Theory]
        [InlineData("Folder")]
        [InlineData("Zip")]
        [InlineData("Silo")]
        public void TheSizeOfASetCountsTheContainerOfAFullAndAnIncrementalRunOnce(string kindName)
        {
            var kind = (BackupSet.ArchiveType)Enum.Parse(typeof(BackupSet.ArchiveType), kindName);
            using (var fixture = new BackupFixture(kind, "a.txt"))
            {
                fixture.Run("20240101_100000", false);
                fixture.Set.getTotalSize();
                fixture.Write("a.txt", "a.txt-2");
                string container = fixture.Run("20240101_110000", true).ArchivePath();

                long onDisk = kind == BackupSet.ArchiveType.Folder
                    ? Directory.GetFiles(container, "*", SearchOption.AllDirectories).Sum(file => new FileInfo(file).Length)
                    : new FileInfo(container).Length;
                Assert.Equal(onDisk, (long)fixture.Set.getTotalSize());
            }
        }
    }
}
