using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using App.Archiving;
using Xunit;
using Messages = a.Messages;
using AppContext = App.Archiving.AppContext;

namespace NormeNia.Tests
{
    public class MainWindowTests
    {
        private static IEnumerable<T> FindAll<T>(Control root) where T : Control
        {
            foreach (Control child in root.Controls)
            {
                if (child is T found) yield return found;
                foreach (T inner in FindAll<T>(child)) yield return inner;
            }
        }

        private static DataGridViewColumn SetColumn(MainForm form, BackupSetColumns column)
        {
            return Harness.Field<DataGridView>(form, "setGrid").Columns.Cast<DataGridViewColumn>().Single(c => (BackupSetColumns)c.Tag == column);
        }

        [Fact]
        public void WindowOpensWithTheBackupSetsOfTheSessionAndTheTipsBar()
        {
            using (new TestProgram())
            {
                BackupSet set = AppContext.backupManager.GetBackupSets().First();
                set.Name = "listed-set";
                using (MainForm form = new MainForm())
                {
                    form.Show();
                    Application.DoEvents();
                    DataGridViewRow row = Harness.Field<DataGridView>(form, "setGrid").Rows.Cast<DataGridViewRow>().Single(r => r.Tag == set);
                    Assert.Equal("listed-set", row.Cells[SetColumn(form, BackupSetColumns.BackupSetNameColumn).Index].Value);
                    Assert.True(FindAll<AdBarControl>(form).Single().Visible);
                }
            }
        }

        [Fact]
        public void ChosenColumnsAreSavedInTheSettingsAndShownAfterARestart()
        {
            using (var program = new TestProgram())
            {
                using (MainForm form = new MainForm())
                {
                    form.Show();
                    BackupSetColumnsButton button = Harness.Field<BackupSetColumnsButton>(form, "columnsButton");
                    // The popup the button opens, with its items in the button's order; the
                    // button reads the chosen columns back from it.
                    ColumnsPopup popup = new ColumnsPopup();
                    foreach (BackupSetColumns column in new[] { BackupSetColumns.InfoColumn, BackupSetColumns.BackupSetNameColumn, BackupSetColumns.PathColumn,
                        BackupSetColumns.StatusColumn, BackupSetColumns.LastUpdateTimeColumn, BackupSetColumns.BackupSetSizeColumn })
                    {
                        popup.AddClickableItem((uint)column, column.ToString(), null);
                    }
                    popup.ClickableItemState = (uint)AppContext.settings.BackupSetColumns;
                    MethodInfo itemClicked = typeof(BackupSetColumnsButton).GetMethod("columnsPopup_ItemClicked", BindingFlags.NonPublic | BindingFlags.Instance);
                    popup.ItemClicked += (sender, e) => itemClicked.Invoke(button, new object[] { sender, e });

                    ((ToolStripMenuItem)popup.Items[2]).Checked = false;

                    Assert.False(SetColumn(form, BackupSetColumns.PathColumn).Visible);
                    Assert.True(SetColumn(form, BackupSetColumns.InfoColumn).Visible);
                }
                program.Restart();
                Assert.Equal(BackupSetColumns.All & ~BackupSetColumns.PathColumn, AppContext.settings.BackupSetColumns);
                using (MainForm form = new MainForm())
                {
                    form.Show();
                    Application.DoEvents();
                    Assert.False(SetColumn(form, BackupSetColumns.PathColumn).Visible);
                    Assert.True(SetColumn(form, BackupSetColumns.BackupSetSizeColumn).Visible);
                }
            }
        }

        [Fact]
        public void LegendColourChosenInTheOptionsIsSavedInTheSettings()
        {
            using (var program = new TestProgram())
            {
                Assert.NotEqual(SystemColors.Control.ToArgb(), AppContext.settings.ErrorStyle.BackColor.ToArgb());
                using (MainForm form = new MainForm())
                // Acts in the options dialog once it is open: the first legend (errors) gets
                // the "default to" colour from its menu, then OK.
                using (Harness.AnswerEvery<Form>(options =>
                {
                    Label label = Harness.Field<Label>(FindAll<ColorLegendControl>(options).First(), "label");
                    label.ContextMenuStrip.Items[3].PerformClick();
                    ((Button)options.AcceptButton).PerformClick();
                }, f => f != form && FindAll<ColorLegendControl>(f).Any()))
                {
                    form.Show();
                    form.ShowColorOptions();
                }
                Assert.Equal(SystemColors.Control.ToArgb(), AppContext.settings.ErrorStyle.BackColor.ToArgb());
                program.Restart();
                Assert.Equal(SystemColors.Control.ToArgb(), AppContext.settings.ErrorStyle.BackColor.ToArgb());
            }
        }

        [Fact]
        public void TipsBarChangesTipOnItsTimerAndHidesWhenTheSettingsSaySo()
        {
            using (new TestProgram())
            {
                using (MainForm form = new MainForm())
                {
                    form.Show();
                    AdBarControl bar = FindAll<AdBarControl>(form).Single();
                    Label tip = Harness.Field<Label>(bar, "adLabel");
                    Timer rotation = Harness.Field<Timer>(bar, "rotationTimer");
                    Assert.True(rotation.Enabled);
                    string first = tip.Text;
                    rotation.Interval = 10;
                    Harness.WaitWhile(() => tip.Text == first);
                    Assert.NotEqual(first, tip.Text);

                    AppContext.settings.ShowTipBar = false;
                    bar.RefreshSettings();
                    Assert.False(bar.Visible);
                    Assert.False(rotation.Enabled);
                }
            }
        }

        /// <summary>
        /// A set of one small file, kept in its own folder, listed in the main window.
        /// </summary>
        private static BackupSet ListedSet(RunningProgram program, string name)
        {
            string source = program.Folder(name);
            File.WriteAllText(Path.Combine(source, "a.txt"), name);
            BackupSet set = TestProgram.AttachSet(name, BackupSet.ArchiveType.Folder, source, program.Folder(name + "-archives"));
            AppContext.backupManager.TryAddBackupSet(set);
            program.Main.ReloadSets();
            program.SelectSet(name);
            return set;
        }

        [Fact]
        public void CleanupCommandDeletesTheArchivesThatTheSelectedSetsRuleDoesNotKeep()
        {
            using (var program = new RunningProgram())
            {
                BackupSet set = ListedSet(program, "docs");
                BackupArchive[] runs = new[] { -4, -3, -2, -1 }.Select(days =>
                {
                    set.StampTimeStart(DateTime.Now.AddDays(days).ToString("yyyyMMdd_HHmmss"), false, DateTime.MinValue);
                    set.BackupVolCom();
                    return set.GetArchives().Last();
                }).ToArray();
                set.RetentionRule = new CountArchiveRetentionRule { Count = 2 };

                Harness.Command(program.Main, BackupRunOperation.Cleanup.ToString());
                Harness.WaitWhile(set.IsRunning);

                Assert.Equal(new[] { false, false, true, true }, runs.Select(run => Directory.Exists(run.ArchivePath())));
            }
        }

        [Fact]
        public void RunNowRunsTheChosenSetAgainAfterItsRunEnds()
        {
            using (var program = new RunningProgram())
            {
                BackupSet first = AppContext.backupManager.GetBackupSets().First();
                BackupSet docs = ListedSet(program, "docs");
                Assert.NotSame(first, docs);
                // The first run under an old name, so the second one's name differs.
                docs.StampTimeStart(DateTime.Now.AddDays(-1).ToString("yyyyMMdd_HHmmss"), false, DateTime.MinValue);
                Harness.Command(program.Main, Messages.RunNowText());
                Harness.WaitWhile(docs.IsRunning);

                Harness.Command(program.Main, Messages.RunNowText());
                Assert.True(docs.IsRunning());
                Assert.False(first.IsRunning());
                Harness.WaitWhile(docs.IsRunning);
                Assert.Equal(2, docs.GetArchives().Count);
            }
        }
    }
}
