using System;
using System.IO;
using System.Linq;
using App.Archiving;
using NormeNia;
using Xunit;
using AppContext = App.Archiving.AppContext;

namespace NormeNia.Tests
{
    public class BackupRunTests
    {
        private static System.Collections.Generic.IEnumerable<string> ReadStored(string path)
        {
            if (!path.EndsWith(".zip")) return new[] { File.ReadAllText(path) };
            using (var zip = System.IO.Compression.ZipFile.OpenRead(path))
            {
                return zip.Entries.Select(entry => new StreamReader(entry.Open()).ReadToEnd()).ToList();
            }
        }

        [Theory]
        [InlineData("Folder")]
        [InlineData("Zip")]
        public void RunBackupWritesTheSourceFilesIntoTheArchive(string kindName)
        {
            var kind = (BackupSet.ArchiveType)Enum.Parse(typeof(BackupSet.ArchiveType), kindName);
            string root = Path.Combine(Path.GetTempPath(), "nn-run-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(root, "data"));
            string source = Directory.CreateDirectory(Path.Combine(root, "source")).FullName;
            string target = Directory.CreateDirectory(Path.Combine(root, "target")).FullName;
            File.WriteAllText(Path.Combine(source, "a.txt"), "alpha");
            AppContext.Initialize();
            try
            {
                BackupSet set = new BackupSet(AppContext.backupManager) { Name = "run-" + kind, StorageType = kind };
                set.Sources.Add(new BackupItem(source, BackupItemType.Directory));
                MountTarget resource = BackupManager.ResourceFromPath(target);
                set.SetMountTarget(resource);
                set.RelativeStoragePath = target.Substring(resource.GetPath().Length).TrimStart(Path.DirectorySeparatorChar);
                AppContext.backupManager.AttachBackupSet(set, true);
                set.BackupVolCom();
                Assert.Single(set.cxw());
                Assert.Contains("alpha", Directory.GetFiles(target, "*", SearchOption.AllDirectories).SelectMany(ReadStored));
            }
            finally
            {
                AppContext.Shutdown(true);
            }
        }
    }
}
