using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using App.Archiving;
using ArchiveStorage;
using Scheduling;
using Xunit;
using AppContext = App.Archiving.AppContext;

namespace NormeNia.Tests
{
    public class ScheduleTests
    {
        // 2030-01-16 is a Wednesday.
        private static readonly DateTime Wednesday = new DateTime(2030, 1, 16);

        private static TaskSchedule Weekly(TimeSpan start, params DayOfWeek[] days)
        {
            var weekly = new WeeklyRecurrence();
            weekly.DaysOfWeek.AddRange(days);
            return new TaskSchedule(start) { Enabled = true, Frequency = weekly };
        }

        /// <summary>
        /// A set with one source file and a folder destination, attached to the manager.
        /// </summary>
        private static BackupSet NewSet(TestProgram program, string name)
        {
            string source = program.Folder("source");
            File.WriteAllText(Path.Combine(source, "a.txt"), "alpha");
            BackupSet set = TestProgram.AttachSet(name, BackupSet.ArchiveType.Folder, source, program.Folder("target"));
            Assert.True(AppContext.backupManager.TryAddBackupSet(set));
            return set;
        }

        /// <summary>
        /// What leaving a time picker does: the held-back time edit is sent.
        /// </summary>
        private static void LeavePicker(SchedulePanel panel)
        {
            panel.GetType().GetMethod("TimePicker_Leave", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(panel, new object[] { panel, EventArgs.Empty });
        }

        [Fact]
        public void SchedulesEditedInTheSetEditorAreSavedWithTheSetAndReadBack()
        {
            DateTime onceDate = DateTime.Today.AddDays(3);
            using (var program = new TestProgram())
            {
                BackupSet set = NewSet(program, "edit");
                using (var dialog = new EditBackupSetDialog() { Backup = set })
                {
                    dialog.Show();
                    Application.DoEvents();
                    var schedules = Harness.Field<SchedulesControl>(dialog, "schedulesControl");
                    var panel = Harness.Field<SchedulePanel>(schedules, "panel");
                    var grid = Harness.Field<SchedulersGridView>(schedules, "grid");
                    var add = Harness.Field<Button>(schedules, "buttonAdd");
                    var kind = Harness.Field<ComboBox>(panel, "cboTaskType");
                    var start = Harness.Field<TimePicker>(panel, "conditionTimeTimePicker");

                    // Daily at 21:30, every hour until 23:00.
                    add.PerformClick();
                    Harness.Field<CheckBox>(panel, "chkTaskEnabled").Checked = true;
                    kind.SelectedIndex = 0;
                    start.SetTarget(new TimeSpan(21, 30, 0));
                    LeavePicker(panel);
                    Harness.Field<CheckBox>(panel, "chkRunScheduledOncePerDay").Checked = true;
                    Harness.Field<TimePicker>(panel, "startTimeTimePicker").SetTarget(TimeSpan.FromHours(1));
                    Harness.Field<TimePicker>(panel, "endTimeTimePicker").SetTarget(new TimeSpan(23, 0, 0));
                    LeavePicker(panel);

                    // Weekly on Monday and Friday.
                    add.PerformClick();
                    kind.SelectedIndex = 1;
                    var weekdays = Harness.Field<CheckedListBox>(panel, "weekdaysCheckedListBox");
                    weekdays.SetItemChecked(weekdays.Items.IndexOf(DayOfWeek.Monday.ToString()), true);
                    weekdays.SetItemChecked(weekdays.Items.IndexOf(DayOfWeek.Friday.ToString()), true);

                    // Monthly on the 1st and the 15th, then removed again.
                    add.PerformClick();
                    kind.SelectedIndex = 2;
                    Harness.Field<CheckedListBox>(panel, "monthsCheckedListBox").SetItemChecked(0, true);
                    Harness.Field<CheckedListBox>(panel, "monthsCheckedListBox").SetItemChecked(14, true);
                    TaskSchedule monthly = grid.GetCurrentItem();
                    Assert.Equal(new[] { 1, 15 }, ((MonthlyRecurrence)monthly.Frequency).DaysOfMonth);

                    // Once, in three days at 06:15.
                    add.PerformClick();
                    kind.SelectedIndex = 3;
                    Harness.Field<DateTimePicker>(panel, "dateTimePintDate").Value = onceDate;
                    start.SetTarget(new TimeSpan(6, 15, 0));
                    LeavePicker(panel);

                    grid.SelectItem(monthly);
                    Harness.Field<Button>(schedules, "buttonRemove").PerformClick();

                    // Change the weekly one to incremental.
                    grid.SelectItem(set.Schedules[1]);
                    Harness.Field<RadioButton>(panel, "radioConditionStart").Checked = true;
                    Application.DoEvents();
                }
                Assert.Equal(3, set.Schedules.Count);
                TaskSchedule daily = set.Schedules[0];
                Assert.IsType<DailyRecurrence>(daily.Frequency);
                Assert.True(daily.Enabled && daily.RepeatEnabled);
                Assert.Equal(new TimeSpan(21, 30, 0), daily.StartTime);
                Assert.Equal(TimeSpan.FromHours(1), daily.RepeatEveryInterval);
                Assert.Equal(new TimeSpan(23, 0, 0), daily.RepeatUntil);
                Assert.Equal(new[] { DayOfWeek.Monday, DayOfWeek.Friday }, ((WeeklyRecurrence)set.Schedules[1].Frequency).DaysOfWeek.ToArray());
                Assert.True(set.Schedules[1].Incremental);
                Assert.Equal(onceDate, ((OneTimeRecurrence)set.Schedules[2].Frequency).Date);
                Assert.Equal(new TimeSpan(6, 15, 0), set.Schedules[2].StartTime);
                List<string> saved = set.Schedules.Select(schedule => schedule.Serialize()).ToList();

                program.Restart();
                BackupSet read = AppContext.backupManager.FindBackupSetByName("edit");
                Assert.Equal(saved, read.Schedules.Select(schedule => schedule.Serialize()).ToList());
                Assert.Equal(new[] { typeof(DailyRecurrence), typeof(WeeklyRecurrence), typeof(OneTimeRecurrence) }, read.Schedules.Select(schedule => schedule.Frequency.GetType()));
            }
        }

        [Fact]
        public void OnceScheduleEditedAfterARepeatingOneKeepsNoRepeat()
        {
            DateTime onceDate = DateTime.Today.AddDays(3);
            using (var program = new TestProgram())
            {
                BackupSet set = NewSet(program, "once");
                var daily = new TaskSchedule(new TimeSpan(8, 0, 0)) { Enabled = true, RepeatEnabled = true, RepeatEveryInterval = TimeSpan.FromHours(2), RepeatUntil = new TimeSpan(20, 0, 0) };
                var once = new TaskSchedule(new TimeSpan(9, 0, 0)) { Enabled = true, Frequency = new OneTimeRecurrence() { Date = DateTime.Today.AddDays(2) } };
                set.Schedules.Add(daily);
                set.Schedules.Add(once);
                using (var dialog = new EditBackupSetDialog() { Backup = set })
                {
                    dialog.Show();
                    Application.DoEvents();
                    var schedules = Harness.Field<SchedulesControl>(dialog, "schedulesControl");
                    var grid = Harness.Field<SchedulersGridView>(schedules, "grid");
                    grid.SelectItem(daily);
                    grid.SelectItem(once);
                    Harness.Field<DateTimePicker>(Harness.Field<SchedulePanel>(schedules, "panel"), "dateTimePintDate").Value = onceDate;
                    Application.DoEvents();
                }
                Assert.Equal(onceDate, ((OneTimeRecurrence)once.Frequency).Date);
                Assert.False(once.RepeatEnabled);
                // Past its start the one-time schedule has no further run that day.
                Assert.Equal(DateTime.MaxValue, once.GetNextRunTime(onceDate.AddHours(9)));
            }
        }

        [Fact]
        public void NextRunTimeFollowsEachRecurrenceKind()
        {
            var daily = new TaskSchedule(new TimeSpan(8, 0, 0)) { Enabled = true, RepeatEnabled = true, RepeatUntil = new TimeSpan(23, 0, 0) };
            Assert.Equal(Wednesday.AddHours(8), daily.GetNextRunTime(Wednesday.AddHours(7)));
            Assert.Equal(Wednesday.AddHours(10), daily.GetNextRunTime(Wednesday.AddHours(9.5)));
            // An exact slot gives the next one; a slot past the repeat end gives the next day.
            Assert.Equal(Wednesday.AddHours(11), daily.GetNextRunTime(Wednesday.AddHours(10)));
            Assert.Equal(Wednesday.AddDays(1).AddHours(8), daily.GetNextRunTime(Wednesday.AddHours(23)));

            var weekly = Weekly(new TimeSpan(21, 30, 0), DayOfWeek.Monday, DayOfWeek.Friday);
            Assert.Equal(Wednesday.AddDays(2).Add(weekly.StartTime), weekly.GetNextRunTime(Wednesday.AddHours(9)));
            Assert.Equal(Wednesday.AddDays(5).Add(weekly.StartTime), weekly.GetNextRunTime(Wednesday.AddDays(2).Add(weekly.StartTime)));

            var monthly = new MonthlyRecurrence();
            monthly.DaysOfMonth.AddRange(new[] { 1, 31 });
            var month = new TaskSchedule(new TimeSpan(6, 0, 0)) { Enabled = true, Frequency = monthly };
            Assert.Equal(new DateTime(2030, 1, 31, 6, 0, 0), month.GetNextRunTime(Wednesday));
            Assert.Equal(new DateTime(2030, 3, 1, 6, 0, 0), month.GetNextRunTime(new DateTime(2030, 2, 2)));

            var once = new TaskSchedule(new TimeSpan(12, 0, 0)) { Enabled = true, Frequency = new OneTimeRecurrence() { Date = Wednesday.AddDays(4) } };
            DateTime onceAt = Wednesday.AddDays(4).AddHours(12);
            Assert.Equal(onceAt, once.GetNextRunTime(Wednesday));
            Assert.Equal(DateTime.MaxValue, once.GetNextRunTime(onceAt));
            Assert.False(once.IsOneTimeExpired(onceAt));
            Assert.True(once.IsOneTimeExpired(onceAt.AddMinutes(1)));

            // The earliest run of a list skips disabled schedules.
            once.Enabled = false;
            Assert.Equal(Wednesday.AddDays(2).Add(weekly.StartTime), TaskSchedule.GetEarliestNextRun(new List<TaskSchedule> { once, weekly, month }, Wednesday));
        }

        [Fact]
        public void FutureRunsListShowsTheRunsOfTheNext64Days()
        {
            using (var program = new TestProgram())
            {
                BackupSet set = NewSet(program, "future");
                TaskSchedule weekly = Weekly(new TimeSpan(21, 30, 0), DayOfWeek.Monday, DayOfWeek.Friday);
                // Repeating ends at the start time, so the interval shows but adds no runs.
                weekly.RepeatEnabled = true;
                weekly.RepeatUntil = weekly.StartTime;
                set.Schedules.Add(weekly);
                set.Schedules.Add(new TaskSchedule(new TimeSpan(3, 0, 0)) { Enabled = true, Frequency = new OneTimeRecurrence() { Date = DateTime.Today.AddDays(-1) } });

                DateTime now = DateTime.Now;
                List<DateTime> expected = Enumerable.Range(0, 66).Select(day => DateTime.Today.AddDays(day).AddHours(21.5))
                    .Where(run => (run.DayOfWeek == DayOfWeek.Monday || run.DayOfWeek == DayOfWeek.Friday) && run > now && run < now.AddDays(64)).ToList();

                using (var form = new Form())
                {
                    var grid = new FutureRunsGridView() { Dock = DockStyle.Fill };
                    form.Controls.Add(grid);
                    form.Show();
                    grid.SetupColumns();
                    grid.ReloadRows(true);
                    Application.DoEvents();
                    List<BackupRecord> rows = grid.Rows.Cast<DataGridViewRow>().Select(row => (BackupRecord)row.Tag).ToList();
                    Assert.Equal(expected, rows.Select(row => row.Date).ToList());
                    Assert.All(rows, row => Assert.Equal("future", row.SetName));
                    DataGridViewColumn interval = grid.Columns.Cast<DataGridViewColumn>().Single(column => column.HeaderText == a.Messages.ick());
                    Assert.Equal(weekly.RepeatEveryInterval.ToString(), grid.Rows[0].Cells[interval.Index].FormattedValue as string);
                }
            }
        }
        [Fact]
        public void FutureRunsOfAnHourlyScheduleStayWithinTheCap()
        {
            using (var program = new TestProgram())
            {
                TaskSchedule hourly = new TaskSchedule(TimeSpan.Zero) { Enabled = true, Frequency = new DailyRecurrence(), RepeatEnabled = true, RepeatEveryInterval = TimeSpan.FromHours(1), RepeatUntil = new TimeSpan(23, 59, 0) };
                NewSet(program, "hourly").Schedules.Add(hourly);

                Assert.InRange(AppContext.GetBackupEntriesInRange(TimeSpan.FromDays(64)).Count, 170, 200);
            }
        }

        [Fact]
        public void DueScheduleQueuesTheBackupOnce()
        {
            var heard = new System.Text.StringBuilder();
            using (var program = new TestProgram())
            {
                BackupSet set = NewSet(program, "due");
                // Due half a minute ago; the check looks back two minutes.
                set.Schedules.Add(new TaskSchedule(DateTime.Now.AddSeconds(-30).TimeOfDay) { Enabled = true, AskToRun = false });
                AppContext.AddLogListener((sender, e) => { lock (heard) heard.AppendLine(e.GetMessage()); });

                Assert.True(AppContext.CheckScheduledBackups());
                Harness.WaitWhile(() => set.GetArchives().Count != 1 || set.IsRunning(), 30);
                Assert.Single(set.GetArchives());
                Assert.False(set.GetArchives()[0].IsPending);
                // The run logs its summary with the set name.
                lock (heard) Assert.Contains(a.Messages.hnp() + set.Name + a.Messages.hnq(), heard.ToString());

                // The same slot does not fire a second time.
                Assert.False(AppContext.CheckScheduledBackups());
            }
        }

        [Theory]
        [InlineData(RunScheduleDialog.RunOption.RunNow)]
        [InlineData(RunScheduleDialog.RunOption.DontRun)]
        [InlineData(RunScheduleDialog.RunOption.AskLater)]
        [InlineData(RunScheduleDialog.RunOption.RunLater)]
        public void DueScheduleThatAsksFirstObeysTheAnswer(RunScheduleDialog.RunOption answer)
        {
            using (var program = new TestProgram())
            {
                BackupSet set = NewSet(program, "ask");
                // The dialog's owner is the main window; a test before may have left a closed one.
                MainForm.Instance = null;
                TaskSchedule due = new TaskSchedule(DateTime.Now.AddSeconds(-30).TimeOfDay) { Enabled = true, WakeToRun = true, Incremental = true };
                set.Schedules.Add(due);
                bool asked = false;
                DateTime asking;
                bool queued;
                using (Harness.AnswerEvery<RunScheduleDialog>(dialog =>
                {
                    asked = true;
                    string radio = answer == RunScheduleDialog.RunOption.RunNow ? "chkRunNow" : answer == RunScheduleDialog.RunOption.DontRun ? "chkDontRun" : answer == RunScheduleDialog.RunOption.AskLater ? "chkAskLater" : "chkRunLater";
                    Harness.Field<RadioButton>(dialog, radio).Checked = true;
                    Harness.Field<Button>(dialog, "btnOK").PerformClick();
                }))
                {
                    asking = DateTime.Now;
                    queued = AppContext.CheckScheduledBackups();
                }
                Assert.True(asked);
                Assert.Equal(answer == RunScheduleDialog.RunOption.RunNow, queued);
                List<TaskSchedule> later = set.Schedules.Where(schedule => schedule != due).ToList();
                if (answer == RunScheduleDialog.RunOption.AskLater || answer == RunScheduleDialog.RunOption.RunLater)
                {
                    // A one-time schedule after the delay the dialog offers, rounded up to the minute.
                    TaskSchedule postponed = Assert.Single(later);
                    OneTimeRecurrence once = Assert.IsType<OneTimeRecurrence>(postponed.Frequency);
                    DateTime at = once.Date.Add(postponed.StartTime);
                    Assert.InRange(at, asking.Add(AppContext.settings.LastScheduleInterval), DateTime.Now.Add(AppContext.settings.LastScheduleInterval).AddMinutes(1));
                    Assert.Equal(0, at.Second);
                    Assert.Equal(answer == RunScheduleDialog.RunOption.AskLater, postponed.WakeToRun);
                    Assert.True(postponed.Enabled && postponed.Incremental);
                }
                else
                {
                    Assert.Empty(later);
                }
                Harness.WaitWhile(() => set.IsRunning(), 30);
            }
        }
    }
}
