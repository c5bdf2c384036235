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
        private static void SelectSet(MainForm main, string name)
        {
            DataGridView grid = DialogDriver.Get<DataGridView>(main, "setGrid");
            grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(row => ((BackupSet)row.Tag).Name == name).Cells[0];
            Application.DoEvents();
        }

        private static BackupItem[] ListedItems(MainForm main)
        {
            return DialogDriver.Get<BackupListGrid>(main, "itemGrid").Rows.Cast<DataGridViewRow>().Select(row => (BackupItem)row.Tag).ToArray();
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
                SelectSet(program.Main, name);

                // The folder is chosen in the folder dialog the command opens, then OK.
                DialogDriver.Answer(() => DialogDriver.Command(program.Main, Messages.DialogButtonAdd() + Messages.Space + Messages.hmk()), form =>
                {
                    DialogDriver.Get<FolderBrowserDialog>(form, "owner").SelectedPath = source;
                    form.DialogResult = DialogResult.OK;
                });
                BackupItem item = ListedItems(program.Main).Single(listed => listed.cup() == source);
                Assert.Equal(BackupItemType.Directory, item.cus());
                Assert.NotNull(item.cux());
                Assert.Contains(file, AppContext.backupManager.FindBackupSetByName(name).cya());

                AppContext.Shutdown(true);
                AppContext.Initialize();
                Assert.Contains(AppContext.backupManager.FindBackupSetByName(name).Sources, kept => kept.cup() == source);

                // The window filled anew shows the items of the set it selects first.
                program.Main.ReloadSets();
                Assert.Contains(ListedItems(program.Main), listed => listed.cup() == source);
                SelectSet(program.Main, name);
                DialogDriver.Get<BackupListGrid>(program.Main, "itemGrid").SelectItem(ListedItems(program.Main).Single(listed => listed.cup() == source));
                DialogDriver.Command(program.Main, Messages.DialogButtonRemove());
                Assert.DoesNotContain(ListedItems(program.Main), listed => listed.cup() == source);

                AppContext.Shutdown(true);
                AppContext.Initialize();
                Assert.DoesNotContain(AppContext.backupManager.FindBackupSetByName(name).Sources, kept => kept.cup() == source);
            }
        }
    }
}
