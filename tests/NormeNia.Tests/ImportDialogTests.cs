using System.IO;
using System.Linq;
using System.Windows.Forms;
using App.Archiving;
using ArchiveStorage;
using Xunit;
using Messages = a.Messages;

namespace NormeNia.Tests
{
    public class ImportDialogTests
    {
        [Fact]
        public void AnArchiveTheSetDoesNotKnowIsListedAndTheChosenOneIsAdded()
        {
            using (var set = new BackedUpSet(BackupSet.ArchiveType.Zip))
            using (var main = new MainForm())
            {
                main.Show();
                Application.DoEvents();
                // The set forgets its archive: it lies unknown in the set's folder.
                string archive = Assert.Single(set.Set.GetArchiveNames());
                Directory.Delete(set.Set.GetTempDirectory(), true);
                set.Set.LoadArchives();
                Assert.Empty(set.Set.GetArchiveNames());

                DataGridView sets = Harness.Field<DataGridView>(main, "setGrid");
                sets.CurrentCell = sets.Rows.Cast<DataGridViewRow>().Single(row => row.Tag == set.Set).Cells[0];
                Harness.Answer(() => Harness.Command(main, Messages.ImportArchivesDialogTitle()), dialog =>
                {
                    ArchiveGridView grid = Harness.Field<ArchiveGridView>(dialog, "UnimportedArchivesDGV");
                    Assert.Equal(1, grid.CountSelectableItems());

                    grid.CurrentCell = grid.Rows[0].Cells.Cast<DataGridViewCell>().First(cell => cell.Visible);
                    ArchiveItem chosen = grid.GetSelectableCurrentItem();
                    Harness.Click(dialog, "btnSelect");
                    Harness.WaitWhile(() => set.Set.GetArchiveNames().Count == 0 || Harness.Field<Button>(dialog, "btnCancel").Enabled);

                    Assert.Equal(archive, Path.GetFileNameWithoutExtension(chosen.GetFileName()));
                    Assert.Equal(new[] { archive }, set.Set.GetArchiveNames());
                    Harness.Click(dialog, "btnRefresh");
                    Assert.Equal(0, grid.CountSelectableItems());
                    dialog.Close();
                });
            }
        }
    }
}
