using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using App.Archiving;
using ArchiveStorage;
using Nodes;
using NormeNia;
using Scheduling;
using Xunit;
using AppContext = App.Archiving.AppContext;

namespace NormeNia.Tests
{
    public class FilterTests
    {
        private static string NewFolder(string prefix)
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), prefix + Guid.NewGuid().ToString("N"))).FullName;
        }

        private static FileInfo WriteFile(string folder, string name, int length)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllBytes(path, new byte[length]);
            return new FileInfo(path);
        }

        private static FileExcludeFilter IncludeOnly(string formula)
        {
            FileExcludeFilter filter = new FileExcludeFilter() { OnlyIncludeFileFilters = true };
            filter.ApplyConfigChange(formula);
            return filter;
        }

        [Fact]
        public void FormulaIsParsedAndEvaluatedAgainstAFilesProperties()
        {
            PathRules file = new PathRules(WriteFile(NewFolder("nn-flt-"), "ten.bin", 10240));
            ComparisonNode node = FormulaParser.ParseCondition("$size / 1024 > 5", new PathRules.PathRuleSet(false, true));

            Assert.Equal(FilterResult.FilterOutcome.True, node.EvaluateResult(file).Outcome);
            Assert.Equal(FilterResult.FilterOutcome.False, FormulaParser.ParseCondition("$size.kb > 2 * 3 + 4").EvaluateResult(file).Outcome);
            Assert.Equal(FilterResult.FilterOutcome.Error, FormulaParser.ParseCondition("$name > 1").EvaluateResult(file).Outcome);
        }

        [Theory]
        [InlineData("($size > 1", "UnbalancedParentheses")]
        [InlineData("$size > 1 > 2", "TooManyComparisons")]
        [InlineData("$size 1 > 2", "OperatorExpected")]
        public void MalformedFormulaGivesItsSyntaxError(string formula, string error)
        {
            FormulaSyntaxException thrown = Assert.Throws<FormulaSyntaxException>(() => IncludeOnly(formula));
            Assert.Contains(error, thrown.Detail);
        }

        [Fact]
        public void UnknownNameIsRefusedByTheFileScope()
        {
            Assert.Throws<UnknownNameException>(() => IncludeOnly("$colour > 1"));
        }

        [Fact]
        public void CollectorListsTheFilesThatMatchTheFilter()
        {
            string folder = NewFolder("nn-flt-");
            WriteFile(folder, "big.bin", 4096);
            WriteFile(folder, "small.bin", 10);
            FileCollector collector = new FileCollector();
            List<string> rows = new List<string>();
            collector.Progress += (sender, e) => rows.Add(e.Record.rFileInfo.Name);
            ManualResetEvent done = new ManualResetEvent(false);
            collector.Completed += (sender, e) => done.Set();

            collector.Configure(new List<BackupItem> { new BackupItem(folder, BackupItemType.Directory) }, IncludeOnly("$size > 100"), true);

            Assert.True(done.WaitOne(10000));
            Assert.Equal(new[] { "big.bin" }, rows);
            Assert.Equal(2, collector.ScannedCount);
            Assert.Equal(1, collector.MatchedCount);
        }

        [Fact]
        public void StopEndsTheCollectorScan()
        {
            string folder = NewFolder("nn-flt-");
            for (int i = 0; i < 5; i++)
            {
                WriteFile(folder, "f" + i + ".bin", 10);
            }
            FileCollector collector = new FileCollector();
            List<string> status = new List<string>();
            collector.Progress += (sender, e) => collector.Cancel(false);
            collector.ItemChanged += (sender, e) => status.Add(e.GetValue());
            ManualResetEvent done = new ManualResetEvent(false);
            collector.Completed += (sender, e) => done.Set();

            collector.Configure(new List<BackupItem> { new BackupItem(folder, BackupItemType.Directory) }, IncludeOnly("$size > 1"), false);

            Assert.True(done.WaitOne(10000));
            Assert.Equal(1, collector.ScannedCount);
            Assert.Equal(string.Format(a.Messages.kco(), a.Messages.kcm(), 1, 1), status.Last());
        }

        [Fact]
        public void ExcludeLinesSkipFoldersAndFilesByName()
        {
            FileExcludeFilter filter = new FileExcludeFilter();
            filter.AddExcludeFilter("*.tmp");
            filter.AddExcludeFilter("cache");
            string folder = NewFolder("nn-flt-");

            Assert.True(filter.bge(Path.Combine(folder, "Cache") + Path.DirectorySeparatorChar));
            Assert.Null(filter.bgf(WriteFile(folder, "x.TMP", 1)));
            Assert.True(filter.bgf(WriteFile(folder, "x.txt", 1)).bdo);
        }

        [Fact]
        public void FilterIsKeptWithTheSetInTheSessionAndLeavesExcludedFilesOutOfTheBackup()
        {
            string root = NewFolder("nn-flt-run-");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(root, "data"));
            string source = Directory.CreateDirectory(Path.Combine(root, "source")).FullName;
            string target = Directory.CreateDirectory(Path.Combine(root, "target")).FullName;
            File.WriteAllText(Path.Combine(source, "keep.txt"), "kept");
            File.WriteAllText(Path.Combine(source, "drop.tmp"), "dropped");
            AppContext.Initialize();
            try
            {
                BackupSet set = new BackupSet(AppContext.backupManager) { Name = "filtered" };
                set.Sources.Add(new BackupItem(source, BackupItemType.Directory));
                MountTarget resource = BackupManager.ResourceFromPath(target);
                set.SetMountTarget(resource);
                set.RelativeStoragePath = target.Substring(resource.GetPath().Length).TrimStart(Path.DirectorySeparatorChar);
                AppContext.backupManager.AttachBackupSet(set, true);
                AppContext.backupManager.TryAddBackupSet(set);
                FileExcludeFilter filter = new FileExcludeFilter();
                filter.AddExcludeFilter("*.tmp");
                set.ExcludeFilter = filter;
                AppContext.SaveSystemReport();
                set.BackupVolCom();
                string[] stored = Directory.GetFiles(target, "*", SearchOption.AllDirectories).Select(File.ReadAllText).ToArray();
                Assert.Contains("kept", stored);
                Assert.DoesNotContain("dropped", stored);
            }
            finally
            {
                AppContext.Shutdown(true);
            }
            AppContext.Initialize();
            try
            {
                Assert.Equal(new[] { "*.tmp" }, AppContext.backupManager.FindBackupSetByName("filtered").ExcludeFilter.ExcludeFileFilters);
            }
            finally
            {
                AppContext.Shutdown(true);
            }
        }
    }
}
