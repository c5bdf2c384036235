using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using App.Archiving;
using NormeNia;
using Scheduling;
using Xunit;
using AppContext = App.Archiving.AppContext;

namespace NormeNia.Tests
{
    /// <summary>
    /// A backup set with a source folder of its own, backed up once into a folder archive, in a
    /// data folder of its own; Dispose shuts the program down.
    /// </summary>
    internal sealed class BackedUpSet : IDisposable
    {
        internal readonly string Root;
        internal readonly string Source;
        internal readonly string Target;
        internal readonly BackupSet Set;

        internal BackedUpSet(BackupSet.ArchiveType kind = BackupSet.ArchiveType.Folder)
        {
            Root = Path.Combine(Path.GetTempPath(), "nn-view-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Root, "data"));
            Source = Directory.CreateDirectory(Path.Combine(Root, "source")).FullName;
            Target = Directory.CreateDirectory(Path.Combine(Root, "target")).FullName;
            Directory.CreateDirectory(Path.Combine(Source, "docs"));
            File.WriteAllText(Path.Combine(Source, "a.txt"), "alpha");
            File.WriteAllText(Path.Combine(Source, "docs", "report_12.docx"), "report");
            File.WriteAllText(Path.Combine(Source, "docs", "Report_x.txt"), "other");
            AppContext.Initialize();
            Set = new BackupSet(AppContext.backupManager) { Name = "views-" + kind, StorageType = kind };
            Set.Sources.Add(new BackupItem(Source, BackupItemType.Directory));
            MountTarget resource = BackupManager.ResourceFromPath(Target);
            Set.SetMountTarget(resource);
            Set.RelativeStoragePath = Target.Substring(resource.GetPath().Length).TrimStart(Path.DirectorySeparatorChar);
            AppContext.backupManager.AttachBackupSet(Set, true);
            Assert.True(AppContext.backupManager.TryAddBackupSet(Set));
            Set.BackupVolCom();
        }

        internal static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        internal static void Pump(int milliseconds = 50)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            do
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(5);
            }
            while (DateTime.Now < end);
        }

        /// <summary>
        /// Answers every dialog of the type that opens, on the UI thread, until disposed.
        /// </summary>
        internal static IDisposable Answer<T>(Action<T> answer, Func<T, bool> match = null) where T : Form
        {
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(form => form.Visible && (match == null || match(form)));
                if (dialog != null) answer(dialog);
            };
            timer.Start();
            return timer;
        }

        internal static void WaitWhile(Func<bool> busy, int seconds = 20)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            do Pump(20); while (busy() && DateTime.Now < end);
            Pump(50);
        }

        /// <summary>
        /// Closes the message boxes that open, and keeps their texts.
        /// </summary>
        internal static IDisposable AnswerMessages(System.Collections.Generic.List<string> texts)
        {
            return Answer<Form>(box =>
            {
                // Mono's message box draws its text itself and keeps it in a field.
                texts.Add(string.Join("\n", box.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(field => field.FieldType == typeof(string)).Select(field => field.GetValue(box))));
                box.Close();
            }, form => form.GetType().Name.Contains("MessageBox"));
        }

        public void Dispose()
        {
            AppContext.Shutdown(true);
        }
    }

    public class ViewLayoutTests
    {
        [Fact]
        public void OpenViewsAreSavedWithTheSessionAndRestoredAtTheNextStart()
        {
            string name;
            string version;
            using (var set = new BackedUpSet())
            {
                name = set.Set.Name;
                version = set.Set.GetLatestBackupId();
                var explorer = RestoreService.GetSettings(() => new Nodes.ArchiveExplorerViewSettings());
                explorer.BackupSetName = name;
                explorer.FlatView = true;
                explorer.SearchType = ExplorerSearchType.Regex;
                RestoreService.OpenView(explorer);
                BackedUpSet.Pump();
                explorer.CurrentView.Location = new System.Drawing.Point(210, 170);
                BackedUpSet.Field<CheckBox>(explorer.CurrentView, "TreeSearchCheckbox").Checked = false;
                var search = RestoreService.GetSettings(() => new Nodes.SearchFilesViewSettings());
                search.QueryName = "kept query";
                RestoreService.OpenView(search);
                BackedUpSet.Pump();
            }

            foreach (Form form in Application.OpenForms.OfType<View>().ToList()) form.Close();
            using (var again = new Restart())
            {
                var explorer = RestoreService.GetSettings(() => new Nodes.ArchiveExplorerViewSettings());
                Assert.Equal(name, explorer.BackupSetName);
                Assert.Equal(version, explorer.ArchiveTimestamp);
                Assert.True(explorer.FlatView);
                Assert.False(explorer.ShowFileCounts);
                Assert.Equal(ExplorerSearchType.Regex, explorer.SearchType);
                Assert.Equal(new System.Drawing.Point(210, 170), explorer.Geometry.Location);
                Assert.Equal("kept query", RestoreService.GetSettings(() => new Nodes.SearchFilesViewSettings()).QueryName);

                RestoreService.OpenView(explorer);
                BackedUpSet.Pump();
                Assert.Equal(new System.Drawing.Point(210, 170), explorer.CurrentView.Location);
                explorer.CurrentView.Close();
            }
        }

        /// <summary>
        /// Starts the program again on the data folder of the last start.
        /// </summary>
        private sealed class Restart : IDisposable
        {
            internal Restart()
            {
                AppContext.Initialize();
            }

            public void Dispose()
            {
                AppContext.Shutdown(true);
            }
        }
    }
}
