using System;
using System.Collections.Generic;
using System.Linq;
using App.Archiving;
using Scheduling;
using Xunit;
using AppContext = App.Archiving.AppContext;

namespace NormeNia.Tests
{
    public class SearchTests
    {
        /// <summary>
        /// A full run holding alpha.txt and beta.log and an incremental run holding Gamma.TXT,
        /// searched as the search view does: each loaded run is one group, and each match is
        /// read back through its place among all the runs' entries.
        /// </summary>
        private static List<string> SearchNames(string text, string typeName, bool matchCase, out string error)
        {
            using (var fixture = new BackupFixture(BackupSet.ArchiveType.Zip, "alpha.txt", "beta.log"))
            {
                fixture.Run("20240101_100000", false);
                fixture.Write("Gamma.TXT", "gamma");
                fixture.Run("20240101_110000", true);
                var groups = new List<FileGroup>();
                foreach (BackupArchive archive in fixture.Set.GetArchives())
                {
                    archive.Acquire(false);
                    groups.Add(new FileGroup(archive, Enumerable.Range(0, archive.Index.EntryCount()).ToList()));
                }
                var search = new ExplorerSearch();
                string reported = null;
                search.ItemCompleted += (sender, e) => reported = e.GetText();

                search.Search(groups, text, matchCase, (ExplorerSearchType)Enum.Parse(typeof(ExplorerSearchType), typeName));
                Harness.WaitWhile(search.IsRunning, 5);

                error = reported;
                return Enumerable.Range(0, search.matchIndexes.Count).Select(i => search.GetMatchAt(i).GetFileName()).OrderBy(name => name).ToList();
            }
        }

        [Theory]
        [InlineData("TXT", "Normal", false, "alpha.txt|Gamma.TXT")]
        [InlineData("TXT", "Normal", true, "Gamma.TXT")]
        [InlineData("*.log", "WildCards", false, "beta.log")]
        [InlineData("?AMMA.*", "WildCards", false, "Gamma.TXT")]
        [InlineData("^(alpha|gamma)\\.", "Regex", false, "alpha.txt|Gamma.TXT")]
        [InlineData("^(alpha|gamma)\\.", "Regex", true, "alpha.txt")]
        public void SearchFindsTheEntryNamesThatMatch(string text, string typeName, bool matchCase, string expected)
        {
            Assert.Equal(expected.Split('|'), SearchNames(text, typeName, matchCase, out string error));
            Assert.Null(error);
        }

        [Fact]
        public void AnInvalidRegularExpressionIsReportedAndNothingIsSearched()
        {
            Assert.Empty(SearchNames("(alpha", "Regex", false, out string error));
            Assert.StartsWith(a.Messages.InvalidRegularExpression(), error);
        }

        /// <summary>
        /// Each search type keeps its own history: a longer text replaces the entries it extends,
        /// a text that a kept entry begins with is not added, and only the 17 newest are kept.
        /// </summary>
        [Fact]
        public void SearchHistoryKeepsTheLongestAndNewestTexts()
        {
            var history = AppContext.searchHistories[(int)ExplorerSearchType.WildCards];
            history.Clear();
            AppContext.AddSearchHistory("rep", ExplorerSearchType.WildCards);
            AppContext.AddSearchHistory("report", ExplorerSearchType.WildCards);
            AppContext.AddSearchHistory("re", ExplorerSearchType.WildCards);
            Assert.Equal(new[] { "report" }, history.Cast<string>());
            Assert.Empty(AppContext.searchHistories[(int)ExplorerSearchType.Normal].Cast<string>().Where(text => text.StartsWith("re")));

            for (int i = 0; i < 20; i++)
            {
                AppContext.AddSearchHistory("x" + i + "y", ExplorerSearchType.WildCards);
            }
            Assert.Equal(Enumerable.Range(3, 17).Select(i => "x" + i + "y"), history.Cast<string>());
            history.Clear();
        }
    }
}
