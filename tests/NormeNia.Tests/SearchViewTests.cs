using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using AppContext = App.Archiving.AppContext;

namespace NormeNia.Tests
{
    public class SearchViewTests
    {
        private static List<string> Search(SearchFilesView view, string text, ExplorerSearchType type, bool matchCase)
        {
            Harness.Field<ComboBox>(view, "searchTypeBox").SelectedItem = type;
            Harness.Field<CheckBox>(view, "matchCaseBox").Checked = matchCase;
            Harness.Field<ComboBox>(view, "searchBox").Text = text;
            typeof(SearchFilesView).GetMethod("OnSearchBoxKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, new object[] { null, new KeyEventArgs(Keys.Enter) });
            Harness.WaitWhile(() => view.IsBusy());
            var grid = Harness.Field<ExplorerFilesSearchGridView>(view, "grid");
            return Enumerable.Range(0, grid.GetRowCount()).Select(row => { grid.CurrentCell = grid.Rows[row].Cells.Cast<DataGridViewCell>().First(cell => cell.Visible); return Path.GetFileName(grid.GetCurrentFile().StoredName); }).OrderBy(name => name, StringComparer.Ordinal).ToList();
        }

        [Fact]
        public void PlainWildcardAndRegexSearchesListTheMatchesAndKeepTheHistory()
        {
            using (var set = new BackedUpSet())
            {
                var settings = new Nodes.SearchFilesViewSettings();
                var view = (SearchFilesView)settings.CreateView();
                view.Show();
                Harness.Pump();

                Assert.Equal(new[] { "Report_x.txt", "report_12.docx" }, Search(view, "REPORT", ExplorerSearchType.Normal, false));
                Assert.Empty(Search(view, "REPORT", ExplorerSearchType.Normal, true));
                Assert.Equal(new[] { "Report_x.txt", "a.txt" }, Search(view, "*.txt", ExplorerSearchType.WildCards, false));
                Assert.Equal(new[] { "report_12.docx" }, Search(view, @"report_\d+", ExplorerSearchType.Regex, true));

                Assert.Contains(@"report_\d+", AppContext.searchHistories[(int)ExplorerSearchType.Regex].Cast<string>());
                Assert.Contains(@"report_\d+", Harness.Field<ComboBox>(view, "searchBox").Items.Cast<string>());
                Assert.Equal(@"report_\d+", settings.QueryName);

                var messages = new List<string>();
                using (Harness.AnswerMessages(messages))
                {
                    Search(view, "report_(", ExplorerSearchType.Regex, false);
                    Harness.WaitWhile(() => messages.Count == 0, 5);
                }
                Assert.Contains(a.Messages.InvalidRegularExpression(), Assert.Single(messages));
                view.Close();
            }
        }

        [Fact]
        public void ExportWritesTheListedMatchesToAFileInTheExportFolder()
        {
            using (var set = new BackedUpSet())
            {
                var view = (SearchFilesView)new Nodes.SearchFilesViewSettings().CreateView();
                view.Show();
                Harness.Pump();
                Search(view, "*.txt", ExplorerSearchType.WildCards, false);

                Harness.Click(view, "exportButton");
                string file = Directory.GetFiles(AppContext.ExportFolder()).Single();
                Assert.Equal(file, Harness.Field<Control>(view, "statusLabel").Text);
                string[] lines = File.ReadAllLines(file);
                // A header line, then one line per listed match.
                Assert.Equal(3, lines.Length);
                Assert.Contains(lines, line => line.Contains("\ta.txt\t"));
                Assert.Contains(lines, line => line.Contains("\tReport_x.txt\t"));
                view.Close();
            }
        }

        [Fact]
        public void ExtraColumnsChosenInTheDialogAreShownAndKeptForTheNextStart()
        {
            Func<ExplorerFilesSearchGridView> openGrid = () =>
            {
                var settings = Scheduling.RestoreService.GetSettings(() => new Nodes.SearchFilesViewSettings());
                Scheduling.RestoreService.OpenView(settings);
                Harness.Pump();
                return Harness.Field<ExplorerFilesSearchGridView>(settings.CurrentView, "grid");
            };
            using (var set = new BackedUpSet())
            {
                ExplorerFilesSearchGridView grid = openGrid();
                Assert.True(grid.Columns[grid.columnIndexFileType].Visible);
                Harness.Answer(() => Harness.Click(grid.FindForm(), "columnsButton"), dialog =>
                {
                    var boxes = Harness.Field<FlowLayoutPanel>(Harness.Field<FileSearchExtraColumnsControl>(dialog, "filterVariablesControl"), "boxPanel").Controls.OfType<CheckBox>().ToList();
                    Assert.Equal(7, boxes.Count(box => box.Checked));
                    boxes.ForEach(box => box.Checked = box == boxes[1]);
                    Harness.Click(dialog, "cancelButton");
                });
                Assert.True(grid.Columns[grid.columnIndexFileSize].Visible);
                Assert.False(grid.Columns[grid.columnIndexFileType].Visible);
                Assert.False(grid.Columns[grid.columnIndexModified].Visible);

                set.Restart();
                grid = openGrid();
                Assert.True(grid.Columns[grid.columnIndexFileSize].Visible);
                Assert.False(grid.Columns[grid.columnIndexFileType].Visible);
                grid.FindForm().Close();
            }
        }
    }
}
