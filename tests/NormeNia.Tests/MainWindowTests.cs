using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using App.Archiving;
using Xunit;
using AppContext = App.Archiving.AppContext;

namespace NormeNia.Tests
{
    public class MainWindowTests
    {
        private static void StartSession()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "nn-main-" + Guid.NewGuid().ToString("N")));
            AppContext.Initialize();
        }

        /// <summary>Ends the session (saving it) and starts it again from the saved file.</summary>
        private static void RestartSession()
        {
            AppContext.Shutdown(true);
            AppContext.Initialize();
        }

        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        private static IEnumerable<T> FindAll<T>(Control root) where T : Control
        {
            foreach (Control child in root.Controls)
            {
                if (child is T found) yield return found;
                foreach (T inner in FindAll<T>(child)) yield return inner;
            }
        }

        private static void PumpUntil(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < 5000)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        private static DataGridViewColumn SetColumn(MainForm form, BackupSetColumns column)
        {
            return Field<DataGridView>(form, "setGrid").Columns.Cast<DataGridViewColumn>().Single(c => (BackupSetColumns)c.Tag == column);
        }

        [Fact]
        public void WindowOpensWithTheBackupSetsOfTheSessionAndTheTipsBar()
        {
            StartSession();
            try
            {
                BackupSet set = AppContext.backupManager.GetBackupSets().First();
                set.Name = "listed-set";
                using (MainForm form = new MainForm())
                {
                    form.Show();
                    Application.DoEvents();
                    DataGridViewRow row = Field<DataGridView>(form, "setGrid").Rows.Cast<DataGridViewRow>().Single(r => r.Tag == set);
                    Assert.Equal("listed-set", row.Cells[SetColumn(form, BackupSetColumns.BackupSetNameColumn).Index].Value);
                    Assert.True(FindAll<AdBarControl>(form).Single().Visible);
                }
            }
            finally
            {
                AppContext.Shutdown(true);
            }
        }

        [Fact]
        public void ChosenColumnsAreSavedInTheSettingsAndShownAfterARestart()
        {
            StartSession();
            try
            {
                using (MainForm form = new MainForm())
                {
                    form.Show();
                    BackupSetColumnsButton button = Field<BackupSetColumnsButton>(form, "columnsButton");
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
                RestartSession();
                Assert.Equal(BackupSetColumns.All & ~BackupSetColumns.PathColumn, AppContext.settings.BackupSetColumns);
                using (MainForm form = new MainForm())
                {
                    form.Show();
                    Application.DoEvents();
                    Assert.False(SetColumn(form, BackupSetColumns.PathColumn).Visible);
                    Assert.True(SetColumn(form, BackupSetColumns.BackupSetSizeColumn).Visible);
                }
            }
            finally
            {
                AppContext.Shutdown(true);
            }
        }

        [Fact]
        public void LegendColourChosenInTheOptionsIsSavedInTheSettings()
        {
            StartSession();
            try
            {
                Assert.NotEqual(SystemColors.Control.ToArgb(), AppContext.settings.ErrorStyle.BackColor.ToArgb());
                using (MainForm form = new MainForm())
                using (Timer user = new Timer() { Interval = 100 })
                {
                    form.Show();
                    // Acts in the options dialog once it is open: the first legend (errors) gets
                    // the "default to" colour from its menu, then OK.
                    user.Tick += (sender, e) =>
                    {
                        Form options = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form && f.Visible && FindAll<ColorLegendControl>(f).Any());
                        if (options == null) return;
                        user.Stop();
                        Label label = Field<Label>(FindAll<ColorLegendControl>(options).First(), "label");
                        label.ContextMenuStrip.Items[3].PerformClick();
                        ((Button)options.AcceptButton).PerformClick();
                    };
                    user.Start();
                    form.dun();
                }
                Assert.Equal(SystemColors.Control.ToArgb(), AppContext.settings.ErrorStyle.BackColor.ToArgb());
                RestartSession();
                Assert.Equal(SystemColors.Control.ToArgb(), AppContext.settings.ErrorStyle.BackColor.ToArgb());
            }
            finally
            {
                AppContext.Shutdown(true);
            }
        }

        [Fact]
        public void TipsBarChangesTipOnItsTimerAndHidesWhenTheSettingsSaySo()
        {
            StartSession();
            try
            {
                using (MainForm form = new MainForm())
                {
                    form.Show();
                    AdBarControl bar = FindAll<AdBarControl>(form).Single();
                    Label tip = Field<Label>(bar, "adLabel");
                    Timer rotation = Field<Timer>(bar, "rotationTimer");
                    Assert.True(rotation.Enabled);
                    string first = tip.Text;
                    rotation.Interval = 10;
                    PumpUntil(() => tip.Text != first);
                    Assert.NotEqual(first, tip.Text);

                    AppContext.settings.ecu = false;
                    bar.RefreshSettings();
                    Assert.False(bar.Visible);
                    Assert.False(rotation.Enabled);
                }
            }
            finally
            {
                AppContext.Shutdown(true);
            }
        }
    }
}
