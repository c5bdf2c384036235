using System.IO;
using System.Linq;
using System.Windows.Forms;
using App.Archiving;
using Scheduling;
using Xunit;
using AppContext = App.Archiving.AppContext;
using Messages = a.Messages;

namespace NormeNia.Tests
{
    public class ItemTests
    {
        private static BackupItem[] ListedItems(MainForm main)
        {
            return Harness.Field<BackupListGrid>(main, "itemGrid").Rows.Cast<DataGridViewRow>().Select(row => (BackupItem)row.Tag).ToArray();
        }

        [Fact]
        public void FolderAddedInTheMainWindowIsListedBackedUpAndKeptUntilRemoved()
        {
            using (var program = new RunningProgram())
            {
                string source = program.Folder("docs");
                string file = Path.Combine(source, "a.txt");
                File.WriteAllText(file, "a");
                string name = AppContext.backupManager.GetBackupSets().First().Name;
                program.SelectSet(name);

                // The folder is chosen in the folder dialog the command opens, then OK.
                Harness.Answer(() => Harness.Command(program.Main, Messages.DialogButtonAdd() + Messages.Space + Messages.hmk()), form =>
                {
                    Harness.Field<FolderBrowserDialog>(form, "owner").SelectedPath = source;
                    form.DialogResult = DialogResult.OK;
                });
                BackupItem item = ListedItems(program.Main).Single(listed => listed.GetPath() == source);
                Assert.Equal(BackupItemType.Directory, item.GetItemType());
                Assert.NotNull(item.GetResource());
                Assert.Contains(file, AppContext.backupManager.FindBackupSetByName(name).CollectFiles());

                program.Restart();
                Assert.Contains(AppContext.backupManager.FindBackupSetByName(name).Sources, kept => kept.GetPath() == source);

                // The window filled anew shows the items of the set it selects first.
                program.Main.ReloadSets();
                Assert.Contains(ListedItems(program.Main), listed => listed.GetPath() == source);
                program.SelectSet(name);
                Harness.Field<BackupListGrid>(program.Main, "itemGrid").SelectItem(ListedItems(program.Main).Single(listed => listed.GetPath() == source));
                Harness.Command(program.Main, Messages.DialogButtonRemove());
                Assert.DoesNotContain(ListedItems(program.Main), listed => listed.GetPath() == source);

                program.Restart();
                Assert.DoesNotContain(AppContext.backupManager.FindBackupSetByName(name).Sources, kept => kept.GetPath() == source);
            }
        }
    }
}
