using System;
using System.IO;
using System.Linq;
using App.Archiving;
using Nodes;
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

        [Fact]
        public void FormatterAndColumnCollectorReachEveryVariableOfTheFormula()
        {
            ComparisonNode node = FormulaParser.ParseCondition("-$SIZE.KB < 2 * $Hidden", new PathRules.PathRuleSet(false, true));
            PathRules.FormulaFormatter formatter = new PathRules.FormulaFormatter();
            PathRules.ColumnCollector collector = new PathRules.ColumnCollector();

            node.Visit(formatter);
            node.Visit(collector);

            Assert.Equal("- $size.kb < ( 2 * $hidden)", formatter.Text);
            Assert.Equal(new[] { "$size.kb", "$hidden" }, collector.Columns.Select(column => column.colName));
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
        public void ExcludeLinesSkipFoldersAndFilesByName()
        {
            FileExcludeFilter filter = new FileExcludeFilter();
            filter.AddExcludeFilter("*.tmp");
            filter.AddExcludeFilter("cache");
            string folder = NewFolder("nn-flt-");

            Assert.True(filter.IsFolderExcluded(Path.Combine(folder, "Cache") + Path.DirectorySeparatorChar));
            Assert.Null(filter.GetRules(WriteFile(folder, "x.TMP", 1)));
            Assert.True(filter.GetRules(WriteFile(folder, "x.txt", 1)).IsBackedUp);
        }

        [Fact]
        public void FilterIsKeptWithTheSetInTheSessionAndLeavesExcludedFilesOutOfTheBackup()
        {
            using (var program = new TestProgram())
            {
                string source = program.Folder("source");
                string target = program.Folder("target");
                File.WriteAllText(Path.Combine(source, "keep.txt"), "kept");
                File.WriteAllText(Path.Combine(source, "drop.tmp"), "dropped");
                File.WriteAllText(Path.Combine(source, "tiny.txt"), "t");
                BackupSet set = TestProgram.AttachSet("filtered", BackupSet.ArchiveType.Folder, source, target);
                AppContext.backupManager.TryAddBackupSet(set);
                FileExcludeFilter filter = IncludeOnly("$size > 2");
                filter.AddExcludeFilter("*.tmp");
                set.ExcludeFilter = filter;
                set.BackupVolCom();
                string[] stored = Directory.GetFiles(target, "*", SearchOption.AllDirectories).Select(File.ReadAllText).ToArray();
                Assert.Contains("kept", stored);
                Assert.DoesNotContain("dropped", stored);
                Assert.DoesNotContain("t", stored);

                program.Restart();
                FileExcludeFilter kept = AppContext.backupManager.FindBackupSetByName("filtered").ExcludeFilter;
                Assert.Equal(new[] { "*.tmp" }, kept.ExcludeFileFilters);
                Assert.Equal("$size > 2", kept.IncludePathFiltersFileName);
                Assert.True(kept.OnlyIncludeFileFilters);
            }
        }
    }
}
