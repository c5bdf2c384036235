using System;
using System.IO;
using System.Linq;
using App.Archiving;
using Xunit;
using AppContext = App.Archiving.AppContext;

namespace NormeNia.Tests
{
    public class StartupTests
    {
        [Fact]
        public void SessionIsSavedAtShutdownAndReadAtTheNextStartAndTheLogIsWritten()
        {
            var heard = new System.Text.StringBuilder();
            using (var program = new TestProgram())
            {
                Assert.StartsWith(Path.Combine(program.Root, "data"), AppContext.BaseFolder());
                BackupSet set = AppContext.backupManager.GetBackupSets().First();
                set.Name = "kept-set";
                AppContext.searchHistories[0].Add("kept-search");
                AppContext.AddLogListener((sender, e) => heard.AppendLine(e.GetMessage()));
                AppContext.LogMessage("log-line");
                program.Shutdown();
                Assert.Contains("log-line", heard.ToString());
                Assert.Contains("log-line", File.ReadAllText(AppContext.logFilePath));

                AppContext.searchHistories[0].Clear();
                program.Start();
                Assert.NotNull(AppContext.backupManager.FindBackupSetByName("kept-set"));
                Assert.Contains("kept-search", AppContext.searchHistories[0].Cast<string>());
            }
        }

        private static string SessionText()
        {
            string sessionFolder = Path.Combine(AppContext.BaseFolder(), a.Messages.SessionFolderName());
            return File.ReadAllText(Path.Combine(sessionFolder, a.Messages.SessionFileName()));
        }

        [Fact]
        public void EveryKindOfSessionLineIsReadBackAsItWasWritten()
        {
            foreach (var history in AppContext.searchHistories) history.Clear();
            using (var program = new TestProgram())
            {
                string source = program.Folder("source");
                string target = program.Folder("target");
                BackupSet set = AppContext.backupManager.GetBackupSets().First();
                set.Name = "round-trip";
                set.StorageType = BackupSet.ArchiveType.Zip;
                set.Sources.Add(new BackupItem(source, BackupItemType.Directory));
                MountTarget destination = AppContext.backupManager.GetOrCreateResource(target);
                set.SetMountTarget(destination);
                set.RelativeStoragePath = target.Substring(destination.GetPath().Length).TrimStart(Path.DirectorySeparatorChar);
                var schedule = new Scheduling.TaskSchedule(new TimeSpan(21, 30, 0)) { Enabled = true, Incremental = true };
                var weekly = new ArchiveStorage.WeeklyRecurrence();
                weekly.DaysOfWeek.Add(DayOfWeek.Friday);
                schedule.Frequency = weekly;
                set.Schedules.Add(schedule);
                set.RetentionRule = new CountArchiveRetentionRule { Count = 7 };
                AppContext.backupManager.AttachBackupSet(set, true);
                AppContext.backupManager.AddResource(new RemovableDisk { RootPath = "/media/stick", DriveLetter = '/', TotalSize = 4096, DefaultVolumeLabel = "STICK" });
                AppContext.backupManager.AddResource(new NetworkShare { DefaultPath = @"\\server\share", RemoteCredentialsResourceName = @"\\server" });
                AppContext.backupManager.AddResource(new MappedDrive { Letter = 'Z', DefaultPath = @"\\server\other", CustomName = "zed" });
                AppContext.backupManager.TryAddCredential(new Credential(@"%5C%5Cserver|user|secret"));
                AppContext.settings.CacheSizeMB = 64;
                AppContext.settings.BeepEnabled = false;
                AppContext.settings.ErrorStyle.BackColor = System.Drawing.Color.Red;
                var logView = Scheduling.RestoreService.GetSettings(() => new Nodes.HistoryLogViewSettings());
                Scheduling.RestoreService.OpenView(logView);
                logView.CurrentView.Bounds = new System.Drawing.Rectangle(11, 22, 640, 480);
                logView.CurrentView.Close();
                new Nodes.ArchiveExplorerViewSettings { BackupSetName = "round-trip", ArchiveTimestamp = "20240102_030405", FlatView = true, ShowFileCounts = false, SearchType = ExplorerSearchType.Regex, MatchCase = true };
                var stamp = new DateTime(2024, 5, 6, 7, 8, 9);
                new Nodes.SearchFilesViewSettings
                {
                    QueryName = "query", SimpleSearchFilePath = "/some path", UseFromFileLastWriteTimeEnabled = false, NumericOption = 2,
                    FromFileLastWriteTime = stamp, ToFileLastWriteTime = stamp.AddDays(1), FromFileArchivedTime = stamp.AddDays(2), ToFileArchivedTime = stamp.AddDays(3),
                    UseFromFileLastWriteTime = true, UseToFileLastWriteTime = true, UseFromFileArchivedTime = true, UseFromLength = true, UseToLength = true,
                    UseFromFileArchivedTimeFlag = true, UseToFileArchivedTime = true, UseToFileLastWriteTimeFlag = true, FromLengthUnits = 3, MatchAnyFlag = true,
                    SearchPanelHeight = 123, LengthUnits = "units"
                };
                new Nodes.BackupJournalViewSettings { Geometry = new Scheduling.WindowGeometry(new System.Drawing.Size(501, 502), new System.Drawing.Point(3, 4)) };
                new Nodes.VerifyFilesViewSettings { Geometry = new Scheduling.WindowGeometry(new System.Drawing.Size(511, 512), new System.Drawing.Point(5, 6)) };
                new Nodes.RichTextViewSettings { Geometry = new Scheduling.WindowGeometry(new System.Drawing.Size(521, 522), new System.Drawing.Point(7, 8)) };
                new Nodes.HelpTextViewSettings { Geometry = new Scheduling.WindowGeometry(new System.Drawing.Size(531, 532), new System.Drawing.Point(9, 10)) };
                AppContext.searchHistories[(int)ExplorerSearchType.Normal].Add("plain");
                AppContext.searchHistories[(int)ExplorerSearchType.WildCards].Add("*.txt");
                AppContext.searchHistories[(int)ExplorerSearchType.Regex].Add("^a.+z$");
                program.Shutdown();
                string first = SessionText();

                foreach (var history in AppContext.searchHistories) history.Clear();
                program.Start();
                set = AppContext.backupManager.FindBackupSetByName("round-trip");
                Assert.Equal(source, set.Sources.Single().GetPath());
                Assert.Equal(target, set.ArchivesFolder().Substring(0, target.Length));
                Assert.True(set.Schedules.Single().Incremental);
                Assert.Equal(7, ((CountArchiveRetentionRule)set.RetentionRule).Count);
                Assert.Equal(4, AppContext.backupManager.GetResources().Count);
                Assert.Equal("secret", AppContext.backupManager.FindCredentialByExactName(@"\\server").Password);
                Assert.Equal(64, AppContext.settings.CacheSizeMB);
                var geometry = Scheduling.RestoreService.GetSettings(() => new Nodes.HistoryLogViewSettings()).Geometry;
                Assert.Equal(new System.Drawing.Rectangle(11, 22, 640, 480), new System.Drawing.Rectangle(geometry.Location, geometry.Size));
                Assert.Contains("^a.+z$", AppContext.searchHistories[(int)ExplorerSearchType.Regex].Cast<string>());
                program.Shutdown();
                Assert.Equal(first, SessionText());
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ADamagedSessionFileFallsBackToTheNewestBackupCopy(bool badLine)
        {
            using (var program = new TestProgram())
            {
                AppContext.backupManager.GetBackupSets().First().Name = "good-set";
                string sessionFile = Path.Combine(AppContext.BaseFolder(), a.Messages.SessionFolderName(), a.Messages.SessionFileName());
                program.Shutdown();
                string text = File.ReadAllText(sessionFile);
                // A set line whose value the BackupSet constructor cannot read, or a file cut short
                // before its end marker.
                File.WriteAllText(sessionFile, badLine
                    ? text.Replace(a.Messages.grp() + "name=good-set|enabled=True", a.Messages.grp() + "name=bad-set|enabled=maybe")
                    : text.Substring(0, text.IndexOf(a.Messages.grp())));

                program.Start();
                Assert.Equal(new[] { "good-set" }, AppContext.backupManager.GetBackupSets().Select(set => set.Name));
                if (badLine) Assert.Contains(a.Messages.SessionLineErrorPrefix() + a.Messages.grp() + "name=bad-set", File.ReadAllText(AppContext.logFilePath));
            }
        }

        [Fact]
        public void LicenceCheckRefusesWithoutALicence()
        {
            ApplicationException refused = Assert.Throws<ApplicationException>(() => AppContext.GetValidLicense());
            Assert.Equal(a.Messages.LicenseMissingMessage(), refused.Message);
        }

        [Fact]
        public void TheBackupCopyBringsBackTheViewLayoutsAndSearchHistoryToo()
        {
            using (var program = new TestProgram())
            {
                var logView = Scheduling.RestoreService.GetSettings(() => new Nodes.HistoryLogViewSettings());
                Scheduling.RestoreService.OpenView(logView);
                logView.CurrentView.Bounds = new System.Drawing.Rectangle(210, 120, 700, 480);
                logView.CurrentView.Close();
                AppContext.searchHistories[0].Add("copied-search");
                program.Shutdown();
                File.WriteAllText(Path.Combine(AppContext.BaseFolder(), a.Messages.SessionFolderName(), a.Messages.SessionFileName()), string.Empty);

                AppContext.searchHistories[0].Clear();
                program.Start();
                var geometry = Scheduling.RestoreService.GetSettings(() => new Nodes.HistoryLogViewSettings()).Geometry;
                Assert.Equal(new System.Drawing.Rectangle(210, 120, 700, 480), new System.Drawing.Rectangle(geometry.Location, geometry.Size));
                Assert.Contains("copied-search", AppContext.searchHistories[0].Cast<string>());
            }
        }
    }
}
