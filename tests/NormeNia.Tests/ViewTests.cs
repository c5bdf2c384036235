using System.IO;
using System.Windows.Forms;
using Scheduling;
using Xunit;
using AppContext = App.Archiving.AppContext;

namespace NormeNia.Tests
{
    /// <summary>
    /// A backup set with a source folder of its own, backed up once into a folder archive, in a
    /// data folder of its own; Dispose shuts the program down.
    /// </summary>
    internal sealed class BackedUpSet : BackupFixture
    {
        internal BackedUpSet(BackupSet.ArchiveType kind = BackupSet.ArchiveType.Folder)
            : base(kind)
        {
            Directory.CreateDirectory(Path.Combine(Source, "docs"));
            File.WriteAllText(Path.Combine(Source, "a.txt"), "alpha");
            File.WriteAllText(Path.Combine(Source, "docs", "report_12.docx"), "report");
            File.WriteAllText(Path.Combine(Source, "docs", "Report_x.txt"), "other");
            Assert.True(AppContext.backupManager.TryAddBackupSet(Set));
            Set.BackupVolCom();
        }
    }

    public class ViewLayoutTests
    {
        [Fact]
        public void OpenViewsAreSavedWithTheSessionAndRestoredAtTheNextStart()
        {
            using (var set = new BackedUpSet())
            {
                string name = set.Set.Name;
                string version = set.Set.GetLatestBackupId();
                var explorer = RestoreService.GetSettings(() => new Nodes.ArchiveExplorerViewSettings());
                explorer.BackupSetName = name;
                explorer.FlatView = true;
                explorer.SearchType = ExplorerSearchType.Regex;
                RestoreService.OpenView(explorer);
                Harness.Pump();
                explorer.CurrentView.Location = new System.Drawing.Point(210, 170);
                Harness.Field<CheckBox>(explorer.CurrentView, "TreeSearchCheckbox").Checked = false;
                var search = RestoreService.GetSettings(() => new Nodes.SearchFilesViewSettings());
                search.QueryName = "kept query";
                RestoreService.OpenView(search);
                Harness.Pump();

                set.Restart();
                explorer = RestoreService.GetSettings(() => new Nodes.ArchiveExplorerViewSettings());
                Assert.Equal(name, explorer.BackupSetName);
                Assert.Equal(version, explorer.ArchiveTimestamp);
                Assert.True(explorer.FlatView);
                Assert.False(explorer.ShowFileCounts);
                Assert.Equal(ExplorerSearchType.Regex, explorer.SearchType);
                Assert.Equal(new System.Drawing.Point(210, 170), explorer.Geometry.Location);
                Assert.Equal("kept query", RestoreService.GetSettings(() => new Nodes.SearchFilesViewSettings()).QueryName);

                RestoreService.OpenView(explorer);
                Harness.Pump();
                Assert.Equal(new System.Drawing.Point(210, 170), explorer.CurrentView.Location);
                explorer.CurrentView.Close();
            }
        }
    }
}
