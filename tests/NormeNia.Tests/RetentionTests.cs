using System;
using System.IO;
using System.Linq;
using App.Archiving;
using Xunit;

namespace NormeNia.Tests
{
    public class RetentionTests
    {
        private static ArchiveRetentionRule RuleOf(string kind)
        {
            switch (kind)
            {
                case "Count": return new CountArchiveRetentionRule { Count = 2 };
                case "Time": return new TimeArchiveRetentionRule { Days = 7 };
                case "Space": return new SpaceArchiveRetentionRule { Limit = new SpaceLimit(1, SpaceLimit.SpaceUnit.MB) };
                default: return new AllArchiveRetentionRule();
            }
        }

        /// <summary>
        /// Three full runs made 10 days ago, 5 days ago and now, of a 400 KB file each: every rule
        /// but "all" lets go of the oldest one only (third newest, past 7 days, past 1 MB together
        /// with the newer ones), and the cleanup run deletes it with its side files.
        /// </summary>
        [Theory]
        [InlineData("All", 3)]
        [InlineData("Count", 2)]
        [InlineData("Time", 2)]
        [InlineData("Space", 2)]
        public void CleanupRunDeletesTheArchivesTheRuleDoesNotKeep(string kind, int kept)
        {
            using (var fixture = new BackupFixture(BackupSet.ArchiveType.Folder))
            {
                string[] names = new[] { -10, -5, 0 }.Select(days => DateTime.Now.AddDays(days).ToString("yyyyMMdd_HHmmss")).ToArray();
                BackupArchive[] runs = names.Select(name =>
                {
                    fixture.Write("big.bin", name + new string('x', 400 * 1024));
                    return fixture.Run(name, false);
                }).ToArray();
                fixture.Set.RetentionRule = RuleOf(kind);

                BackupCoordinator.QueueCleanup(fixture.Set);
                Harness.WaitWhile(fixture.Set.IsRunning, 10);

                Assert.Equal(names.Skip(3 - kept), fixture.Set.GetArchiveNames());
                Assert.Equal(kept == 2, !Directory.Exists(runs[0].ArchivePath()));
                Assert.Equal(kept == 2, Directory.GetFiles(fixture.Set.GetTempDirectory(), runs[0].BaseName + "*").Length == 0);
                Assert.All(runs.Skip(1), run => Assert.True(Directory.Exists(run.ArchivePath()) && File.Exists(run.MetadataPath())));
            }
        }
    }
}
