/*
 * A WinForms user control edits one task schedule and reports every edit as a freshly built
 * TaskSchedule through ScheduleChanged. LoadSnapshot fills the controls from a schedule, or clears
 * and disables them for null. The user's edits then come back out through DispatchChangeEvent,
 * which reads every control and raises the event. Checkbox, radio, combo and list edits are
 * dispatched at once. Time picker edits are only timestamped and go out when the picker loses
 * focus or when FlushPendingEdit finds them old enough. A suppression flag is raised around every
 * programmatic control change so that the change handlers it triggers raise no event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ArchiveStorage;
using Scheduling;

namespace NormeNia
{
    public class SchedulePanel : UserControl
    {
        // mirrors the combo box items
        private const int TASK_TYPE_ALWAYS = 0;
        /// <summary>
        /// Values are indices into cboTaskType's items, in order "Always", "Weekdays", "Months",
        /// "Once", so changing the item order in InitializeComponent changes what each index means.
        /// </summary>
        private const int TASK_TYPE_WEEKDAYS = 1;
        private const int TASK_TYPE_MONTHS = 2;
        private const int TASK_TYPE_ONE_TIME = 3;

        /// <summary>
        /// Adjust(true) and Adjust(false) are always paired around programmatic control updates;
        /// while raised, IsSuppressed makes the value-changed handlers skip timestamps and makes
        /// RaiseScheduleChanged drop the event.
        /// </summary>
        private SuppressionCounter suppression = new SuppressionCounter();

        private RecurrencePattern currentRecurrence;

        /// time of last user change
        private DateTime lastChange = DateTime.MaxValue;

        /// shortest allowed repeat interval
        private readonly TimeSpan minimumRepeatInterval = new TimeSpan(0, 5, 0);

        /// how long to wait since last change before notifying of the change
        private const int CHANGE_NOTIFY_SECONDS = 10;

        /// <summary>
        /// Setting SelectedIndex here runs cboTaskType_SelectedIndexChanged unsuppressed, so it
        /// shows the month list and builds a change. No handler can be attached before the
        /// constructor returns, so nothing is raised.
        /// </summary>
        public SchedulePanel()
        {
            InitializeComponent();
            InitializeIndependentGui();
            cboTaskType.SelectedIndex = TASK_TYPE_MONTHS;
        }

        /// <summary>
        /// The list the "check all" box acts on: the weekday list for index 1, the month list for
        /// 2, and null for "Always" and "Once", which show no list.
        /// </summary>
        private CheckedListBox ActiveListBox => cboTaskType.SelectedIndex switch
        {
            TASK_TYPE_WEEKDAYS => weekdaysCheckedListBox,
            TASK_TYPE_MONTHS => monthsCheckedListBox,
            _ => null,
        };

        /// <summary>
        /// The delegates let AllItemsCheckBox count, read and set whichever list is currently
        /// active without knowing which one is shown.
        /// </summary>
        private void InitializeIndependentGui()
        {
            var checkAll = allItemsCheckBox;
            checkAll.GetNumItems = new AllItemsCheckBox.ItemCountGetter(GetMaximumForListbox);
            checkAll.GetNumItemsSelected = new AllItemsCheckBox.CheckedCountGetter(GetNumberChecked);
            checkAll.SelectItems = new AllItemsCheckBox.CheckStateSetter(SetListboxAllItems);
            checkAll.TextWhenChecked = Messages.GetStrings();
            checkAll.Initialize(false);
        }

        /// <summary>
        /// All weekdays are unchecked first, so a caller such as SetWeekDays starts from a blank
        /// list.
        /// </summary>
        private void ShowingWeekdays()
        {
            CheckListHelper.SetAllchecked(weekdaysCheckedListBox, false);
            weekdaysCheckedListBox.Visible = true;
            monthsCheckedListBox.Visible = false;
            allItemsCheckBox.Visible = true;
        }

        private void ShowingMonths()
        {
            CheckListHelper.SetAllchecked(monthsCheckedListBox, false);
            weekdaysCheckedListBox.Visible = false;
            monthsCheckedListBox.Visible = true;
            allItemsCheckBox.Visible = true;
        }

        private void ShowingNothing()
        {
            weekdaysCheckedListBox.Visible = false;
            monthsCheckedListBox.Visible = false;
            allItemsCheckBox.Visible = false;
        }

        /// <summary>
        /// DayOfWeek runs Sunday = 0 to Saturday = 6, which matches the list's item order, so the
        /// enum value is used directly as the item index.
        /// </summary>
        private void SetWeekDays(List<DayOfWeek> days)
        {
            foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)))
                weekdaysCheckedListBox.SetItemChecked((int)day, days.Contains(day));
        }

        /// <summary>
        /// Item index i stands for day i + 1, e.g. index 0 is day 1 and index 30 is day 31. Days
        /// outside 1–31 in the list are never matched.
        /// </summary>
        private void SetMonths(List<int> daysOfMonth)
        {
            for (int i = 0; i < monthsCheckedListBox.Items.Count; i++)
                monthsCheckedListBox.SetItemCheckState(i, daysOfMonth.Contains(i + 1) ? CheckState.Checked : CheckState.Unchecked);
        }

        /// <summary>
        /// Builds today's date at the span's hours and minutes with seconds dropped, e.g. a 00:05
        /// span gives today 00:05:00, so the result can be assigned to a picker's Value.
        /// </summary>
        private DateTime TodayAt(TimeSpan span)
        {
            var now = DateTime.Now;
            return new DateTime(now.Year, now.Month, now.Day, span.Hours, span.Minutes, 0);
        }

        /// <summary>
        /// Value of the condition time picker; it is passed to the TaskSchedule constructor and
        /// loaded back from schedule.StartTime.
        /// </summary>
        private TimeSpan DoUntilTime => conditionTimeTimePicker.GetValue();

        /// <summary>
        /// Despite the picker's name, this is saved as RepeatEveryInterval, and
        /// startTimePicker_ValueChanged keeps it at no less than minimumRepeatInterval.
        /// </summary>
        private TimeSpan DoStartTime => startTimeTimePicker.GetValue();

        /// <summary>
        /// Saved as RepeatUntil.
        /// </summary>
        private TimeSpan DoEndTime => endTimeTimePicker.GetValue();

        /// <summary>
        /// Sets up the schedule for a job. Pass null to clear.
        /// </summary>
        internal void LoadSnapshot(TaskSchedule schedule)
        {
            // Resetting lastChange to the "nothing pending" value discards any undelivered time
            // picker edit from the schedule shown before.
            lastChange = DateTime.MaxValue;
            suppression.Adjust(true);

            // enabled or clear all
            if (schedule is { Frequency: { } })
            {
                // The property pattern routes both a null schedule and a schedule without a
                // Frequency to the clearing branch.
                currentRecurrence = schedule.Frequency;

                chkTaskEnabled.Enabled = true;
                chkTaskEnabled.Checked = schedule.Enabled;
                chkFinishWhenConditionMet.Enabled = true;
                chkFinishWhenConditionMet.Checked = schedule.AskToRun;
                chkMissedScheduled.Enabled = true;
                chkMissedScheduled.Checked = schedule.WakeToRun;
                radioConditionFinish.Enabled = true;
                radioConditionFinish.Checked = !schedule.Incremental;
                radioConditionStart.Enabled = true;
                radioConditionStart.Checked = schedule.Incremental;
                conditionTimeTimePicker.Enabled = true;
                conditionTimeTimePicker.SetTarget(schedule.StartTime);

                // The repeat pickers are loaded for every schedule, since an edit writes them back
                // into it; their panel is shown only for recurring ones.
                panelRunMultipleTimesPerDay.Visible = schedule.Frequency.IsRecurring;
                panelRunOnceAt.Visible = schedule.Frequency is OneTimeRecurrence;

                startTimeTimePicker.SetTarget(schedule.RepeatEveryInterval);
                endTimeTimePicker.SetTarget(schedule.RepeatUntil);
                chkRunScheduledOncePerDay.Enabled = true;
                chkRunScheduledOncePerDay.Checked = schedule.RepeatEnabled;

                cboTaskType.Enabled = weekdaysCheckedListBox.Enabled = monthsCheckedListBox.Enabled = true;

                lblOnceOnDate.Text = string.Empty;

                // SelectedIndex is set while suppressed, so cboTaskType_SelectedIndexChanged
                // returns early, and each branch must set the list visibility itself.
                // ShowingWeekdays or ShowingMonths also runs before the Set call, because they
                // uncheck every item.
                if (schedule.Frequency is WeeklyRecurrence weekdaySchedule)
                {
                    // weekly tasks
                    cboTaskType.SelectedIndex = TASK_TYPE_WEEKDAYS;
                    ShowingWeekdays();
                    SetWeekDays(weekdaySchedule.DaysOfWeek);
                }
                else if (schedule.Frequency is MonthlyRecurrence monthSchedule)
                {
                    // month-based tasks
                    cboTaskType.SelectedIndex = TASK_TYPE_MONTHS;
                    ShowingMonths();
                    SetMonths(monthSchedule.DaysOfMonth);
                }
                else if (schedule.Frequency is OneTimeRecurrence dateSchedule)
                {
                    // dates
                    cboTaskType.SelectedIndex = TASK_TYPE_ONE_TIME;
                    // Assigning the date fires dateTimePintDate_ValueChanged, whose dispatch is
                    // dropped because suppression is still raised.
                    dateTimePintDate.Value = dateSchedule.Date;

                    // The end time is shown only when it lies in the supported range; otherwise
                    // the label stays empty from the line above.
                    if (DateTimeExtensions.IsInSupportedRange(dateSchedule.EndDate))
                        lblOnceOnDate.Text = Messages.AtText() + DateTimeExtensions.ToFriendlyString(dateSchedule.EndDate) + Messages.GMT();

                    ShowingNothing();
                }
                else if (schedule.Frequency is DailyRecurrence)
                {
                    // daily tasks
                    cboTaskType.SelectedIndex = TASK_TYPE_ALWAYS;
                    ShowingNothing();
                }

                // Deferred through the message queue so the "check all" box reads the list's check
                // states after the ItemCheck changes from SetWeekDays or SetMonths have been
                // applied.
                this.BeginInvoke((MethodInvoker)RefreshAllItemsCheckBox);
            }
            else
            {
                currentRecurrence = null;
                
                chkTaskEnabled.Enabled = false;
                chkTaskEnabled.Checked = false;
                chkFinishWhenConditionMet.Enabled = false;
                chkFinishWhenConditionMet.Checked = false;
                chkMissedScheduled.Checked = false;
                chkMissedScheduled.Enabled = false;
                // Finish is checked even though everything is disabled, so a later read of
                // radioConditionStart gives Incremental = false.
                radioConditionFinish.Checked = true;
                radioConditionFinish.Enabled = false;
                radioConditionStart.Enabled = false;

                conditionTimeTimePicker.SetTarget(conditionTimeTimePicker.MinValue);
                conditionTimeTimePicker.Enabled = false;

                chkRunScheduledOncePerDay.Enabled = false;
                chkRunScheduledOncePerDay.Checked = false;

                startTimeTimePicker.SetTarget(TimeSpan.Zero);
                startTimeTimePicker.Enabled = false;
                endTimeTimePicker.SetTarget(TimeSpan.Zero);
                endTimeTimePicker.Enabled = false;

                lblOnceOnDate.Text = string.Empty;

                cboTaskType.SelectedIndex = TASK_TYPE_ALWAYS;
                cboTaskType.Enabled = false;
                weekdaysCheckedListBox.Enabled = false;
                weekdaysCheckedListBox.Visible = false;
                monthsCheckedListBox.Enabled = false;
                monthsCheckedListBox.Visible = false;
                allItemsCheckBox.Visible = false;
                panelRunOnceAt.Visible = false;
            }

            // Runs after both branches so the repeat pickers' enabled state always follows the
            // final state of the repeat checkbox.
            ButtonControls();

            suppression.Adjust(false);
        }

        private void ButtonControls()
        {
            // The repeat interval and repeat-until pickers are usable only while "Run multiple
            // times" is checked.
            startTimeTimePicker.Enabled = endTimeTimePicker.Enabled = chkRunScheduledOncePerDay.Checked;
        }

        /// <summary>
        /// Changes were made, preemt the eventual update if it was delayed so the user doesn't see stuff file away
        /// </summary>
        private void TimePicker_Leave(object sender, EventArgs e)
        {
            // Only a pending edit, marked by lastChange below MaxValue, is sent when focus leaves
            // a picker; leaving without an edit sends nothing.
            if (lastChange < DateTime.MaxValue)
                DispatchChangeEvent();
        }

        /// <summary>
        /// Changes were made, preemt the eventual NotifyIfChanges so the user doesn't see stuff file away
        /// </summary>
        private void Option_Changed(object sender, EventArgs e)
        {
            // Wired to the enable, missed-run, ask-to-run and both condition controls in
            // InitializeComponent, so these edits go out at once rather than after the delay.
            DispatchChangeEvent();
        }

        private void TimePicker_ValueChanged(object sender, EventArgs e)
        {
            // Only records when the edit happened; the dispatch comes later from TimePicker_Leave
            // or FlushPendingEdit.
            if (suppression.IsSuppressed() == false)
                lastChange = DateTime.Now;
        }

        private void startTimePicker_ValueChanged(object sender, EventArgs e)
        {
            if (suppression.IsSuppressed() == false)
            {
                lastChange = DateTime.Now;

                // A value below five minutes is raised to 00:05. Assigning Value re-enters this
                // handler, but the new value passes the check, so it does not loop.
                if (DoStartTime < minimumRepeatInterval)
                    startTimeTimePicker.Value = TodayAt(minimumRepeatInterval);
            }
        }

        private void TimeConditions_CheckedChanged(object sender, EventArgs e)
        {
            ButtonControls();
            DispatchChangeEvent();
        }

        private void cboTaskType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Returns when LoadSnapshot or this handler itself has set SelectedIndex, so a load
            // does not reset the controls it just filled.
            if (suppression.IsSuppressed() == true)
                return;
            suppression.Adjust(true);

            switch (cboTaskType.SelectedIndex)
            {
                case TASK_TYPE_ALWAYS:
                    ShowingNothing();
                    panelRunOnceAt.Visible = false;
                    panelRunMultipleTimesPerDay.Visible = true;
                    break;

                case TASK_TYPE_WEEKDAYS:
                    ShowingWeekdays();
                    panelRunOnceAt.Visible = false;
                    panelRunMultipleTimesPerDay.Visible = true;
                    break;

                case TASK_TYPE_MONTHS:
                    ShowingMonths();
                    panelRunOnceAt.Visible = false;
                    panelRunMultipleTimesPerDay.Visible = true;
                    break;

                // Unchecking the repeat box fires TimeConditions_CheckedChanged, and setting the
                // date fires dateTimePintDate_ValueChanged. Both dispatches are dropped while
                // suppressed, leaving one event at the end. The default is one hour ahead, e.g.
                // 14:20 gives today at 15:20, and 23:30 gives tomorrow at 00:30.
                case TASK_TYPE_ONE_TIME:
                    // Default one-time schedules to disable "run multiple times"
                    chkRunScheduledOncePerDay.Checked = false;

                    // Set time+date to the next hour
                    var nextDate = DateTime.Now.AddHours(1);
                    dateTimePintDate.Value = nextDate.Date;
                    conditionTimeTimePicker.SetTarget(nextDate.TimeOfDay);

                    panelRunOnceAt.Visible = true;
                    panelRunMultipleTimesPerDay.Visible = false;

                    ShowingNothing();
                    break;
            }

            // Suppression is lowered before the re-sync and dispatch, so the final
            // DispatchChangeEvent does raise ScheduleChanged.
            suppression.Adjust(false);

            allItemsCheckBox.Initialize(false);
            ButtonControls();
            DispatchChangeEvent();
        }

        /// <summary>
        /// ItemCheck fires before the list applies the new state, so the item being changed is
        /// taken from e.NewValue and the rest from the list. For example, with Monday and Tuesday
        /// checked, unchecking Tuesday (index 2) yields just Monday.
        /// </summary>
        private void weekdaysCheckedListBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // have to use this to toggle between nominal and indeterminate state on all items
            var schedule = new WeeklyRecurrence();

            // The schedule is built here instead of by BuildRecurrence, which would still see the
            // clicked item's old state.
            schedule.DaysOfWeek.Clear();
            for (int i = 0; i < weekdaysCheckedListBox.Items.Count; i++)
            {
                if (i != e.Index && weekdaysCheckedListBox.GetItemChecked(i)) schedule.DaysOfWeek.Add((DayOfWeek)i);
                if (i == e.Index && e.NewValue == CheckState.Checked) schedule.DaysOfWeek.Add((DayOfWeek)i);
            }

            // The "check all" box is re-synced after the list has applied the new state.
            this.BeginInvoke((MethodInvoker)UpdateAllItems);
            DispatchChangeEvent(schedule);

            void UpdateAllItems()
            {
                allItemsCheckBox.Initialize(false);
            }
        }

        /// <summary>
        /// Same approach as the weekday handler, with index i standing for day i + 1, e.g. clicking
        /// index 14 changes day 15.
        /// </summary>
        private void monthsCheckedListBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // have to use this to toggle between nominal and indeterminate state on all items
            var schedule = new MonthlyRecurrence();

            schedule.DaysOfMonth.Clear();
            for (int i = 0; i < monthsCheckedListBox.Items.Count; i++)
            {
                if (i != e.Index && monthsCheckedListBox.GetItemChecked(i)) schedule.DaysOfMonth.Add(i + 1);
                if (i == e.Index && e.NewValue == CheckState.Checked) schedule.DaysOfMonth.Add(i + 1);
            }

            this.BeginInvoke((MethodInvoker)UpdateAllItems);
            DispatchChangeEvent(schedule);

            void UpdateAllItems()
            {
                allItemsCheckBox.Initialize(false);
            }
        }

        private void dateTimePintDate_ValueChanged(object sender, EventArgs e)
        {
            // Only the date is taken from this picker; the time of day reaches the schedule
            // through DoUntilTime in DispatchChangeEvent.
            var schedule = new OneTimeRecurrence();
            schedule.Date = dateTimePintDate.Value.Date;
            DispatchChangeEvent(schedule);
        }

        /// <summary>
        /// Builds the pattern from the combo box and the lists as they now stand. An index outside
        /// 0–3, such as -1 with no selection, leaves the result null.
        /// </summary>
        private RecurrencePattern BuildRecurrence()
        {
            RecurrencePattern newSchedule = null;

            switch (cboTaskType.SelectedIndex)
            {
                case TASK_TYPE_ALWAYS:
                    newSchedule = new DailyRecurrence();
                    break;

                case TASK_TYPE_WEEKDAYS:
                    var weekdaySchedule = new WeeklyRecurrence();
                    newSchedule = weekdaySchedule;
                    
                    for (int i = 0; i < weekdaysCheckedListBox.Items.Count; i++)
                        if (weekdaysCheckedListBox.GetItemChecked(i))
                            weekdaySchedule.DaysOfWeek.Add((DayOfWeek)i);
                    break;

                case TASK_TYPE_MONTHS:
                    var monthSchedule = new MonthlyRecurrence();
                    newSchedule = monthSchedule;

                    for (int i = 0; i < monthsCheckedListBox.Items.Count; i++)
                        if (monthsCheckedListBox.GetItemChecked(i))
                            monthSchedule.DaysOfMonth.Add(i + 1);
                    break;

                case TASK_TYPE_ONE_TIME:
                    newSchedule = new OneTimeRecurrence()
                    {
                        Date = dateTimePintDate.Value.Date
                    };
                    break;
            }

            return newSchedule;
        }

        /// <summary>
        /// The group box caption, so each host can label its own panel.
        /// </summary>
        public string Title
        {
            get
            {
                return grpScheduleContents.Text;
            }
            set
            {
                grpScheduleContents.Text = value;
            }
        }
        
        internal event EventHandler<ScheduleChangedArgs> ScheduleChanged;

        internal void AddScheduleChangedHandler(EventHandler<ScheduleChangedArgs> handler)
        {
            ScheduleChanged += handler;
        }

        internal void RemoveScheduleChangedHandler(EventHandler<ScheduleChangedArgs> handler)
        {
            ScheduleChanged -= handler;
        }

        /// <summary>
        /// lastChange is cleared before the suppression check, so a pending time edit counts as
        /// delivered even when the event itself is dropped.
        /// </summary>
        private void RaiseScheduleChanged(ScheduleChangedArgs args)
        {
            lastChange = DateTime.MaxValue;

            if (suppression.IsSuppressed() == false)
                ScheduleChanged?.Invoke(this, args);
        }

        /// <summary>
        /// Each field here is read from the same control LoadSnapshot writes it to, so loading a
        /// schedule and editing it gives back all of its settings.
        /// </summary>
        private void DispatchChangeEvent(RecurrencePattern recurrence)
        {
            var taskSchedule = new TaskSchedule(DoUntilTime);
            taskSchedule.RepeatEnabled = chkRunScheduledOncePerDay.Checked;

            taskSchedule.RepeatEveryInterval = DoStartTime;
            taskSchedule.RepeatUntil = DoEndTime;
            taskSchedule.Frequency = recurrence;
            taskSchedule.Enabled = chkTaskEnabled.Checked;
            taskSchedule.AskToRun = chkFinishWhenConditionMet.Checked;
            taskSchedule.WakeToRun = chkMissedScheduled.Checked;
            taskSchedule.Incremental = radioConditionStart.Checked;
            
            RaiseScheduleChanged(new ScheduleChangedArgs(taskSchedule));
        }

        private void DispatchChangeEvent()
        {
            DispatchChangeEvent(BuildRecurrence());
        }
        
        /// <summary>
        /// Sends a pending time picker edit only once it is more than CHANGE_NOTIFY_SECONDS old.
        /// For example, with an edit at 12:00:00, a call at 12:00:05 does nothing and a call at
        /// 12:00:11 dispatches.
        /// </summary>
        internal void FlushPendingEdit()
        {
            if (lastChange < DateTime.MaxValue &&
                lastChange.AddSeconds(CHANGE_NOTIFY_SECONDS) < DateTime.Now)
                DispatchChangeEvent();
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required by Designer. Clean up resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        private IContainer components = null;
        private CheckBox chkTaskEnabled;
        private GroupBox grpScheduleContents;
        private CheckedListBox monthsCheckedListBox;
        private ComboBox cboTaskType;
        private Label lblRunDaysOfWeek;
        private CheckedListBox weekdaysCheckedListBox;
        private RadioButton radioConditionStart;
        private RadioButton radioConditionFinish;
        private CheckBox chkFinishWhenConditionMet;
        private TimePicker startTimeTimePicker;
        private TimePicker endTimeTimePicker;
        private Label lblTimeSpanTo;
        private AllItemsCheckBox allItemsCheckBox;
        private Panel panelRunOnceAt;
        private Label label4;
        private Label label3;
        private DateTimePicker dateTimePintDate;
        private CheckBox chkMissedScheduled;
        private Panel panelRunMultipleTimesPerDay;
        private Label lblOnceOnDate;
        private CheckBox chkRunScheduledOncePerDay;
        private Label lblUntilTime;
        private TimePicker conditionTimeTimePicker;

        /// <summary>
        /// Besides layout, this wires the time pickers to the delayed path (ValueChanged plus
        /// Leave). The option controls go to immediate dispatch, and the type combo, lists and date
        /// picker to their own handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.chkTaskEnabled = new System.Windows.Forms.CheckBox();
            this.grpScheduleContents = new System.Windows.Forms.GroupBox();
            this.conditionTimeTimePicker = new NormeNia.TimePicker();
            this.panelRunOnceAt = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.dateTimePintDate = new System.Windows.Forms.DateTimePicker();
            this.chkMissedScheduled = new System.Windows.Forms.CheckBox();
            this.panelRunMultipleTimesPerDay = new System.Windows.Forms.Panel();
            this.chkRunScheduledOncePerDay = new System.Windows.Forms.CheckBox();
            this.lblTimeSpanTo = new System.Windows.Forms.Label();
            this.lblUntilTime = new System.Windows.Forms.Label();
            this.endTimeTimePicker = new NormeNia.TimePicker();
            this.startTimeTimePicker = new NormeNia.TimePicker();
            this.lblOnceOnDate = new System.Windows.Forms.Label();
            this.radioConditionStart = new System.Windows.Forms.RadioButton();
            this.radioConditionFinish = new System.Windows.Forms.RadioButton();
            this.chkFinishWhenConditionMet = new System.Windows.Forms.CheckBox();
            this.weekdaysCheckedListBox = new System.Windows.Forms.CheckedListBox();
            this.cboTaskType = new System.Windows.Forms.ComboBox();
            this.lblRunDaysOfWeek = new System.Windows.Forms.Label();
            this.monthsCheckedListBox = new System.Windows.Forms.CheckedListBox();
            this.allItemsCheckBox = new NormeNia.AllItemsCheckBox();
            this.grpScheduleContents.SuspendLayout();
            this.panelRunOnceAt.SuspendLayout();
            this.panelRunMultipleTimesPerDay.SuspendLayout();
            this.SuspendLayout();
            // 
            // chkTaskEnabled
            // 
            this.chkTaskEnabled.AutoSize = true;
            this.chkTaskEnabled.Location = new System.Drawing.Point(23, 18);
            this.chkTaskEnabled.Name = "chkTaskEnabled";
            this.chkTaskEnabled.Size = new System.Drawing.Size(65, 17);
            this.chkTaskEnabled.TabIndex = 0;
            this.chkTaskEnabled.Text = "Enabled";
            this.chkTaskEnabled.UseVisualStyleBackColor = true;
            this.chkTaskEnabled.CheckedChanged += new System.EventHandler(this.Option_Changed);
            // 
            // grpScheduleContents
            // 
            this.grpScheduleContents.Controls.Add(this.conditionTimeTimePicker);
            this.grpScheduleContents.Controls.Add(this.panelRunOnceAt);
            this.grpScheduleContents.Controls.Add(this.chkMissedScheduled);
            this.grpScheduleContents.Controls.Add(this.panelRunMultipleTimesPerDay);
            this.grpScheduleContents.Controls.Add(this.lblOnceOnDate);
            this.grpScheduleContents.Controls.Add(this.allItemsCheckBox);
            this.grpScheduleContents.Controls.Add(this.radioConditionStart);
            this.grpScheduleContents.Controls.Add(this.radioConditionFinish);
            this.grpScheduleContents.Controls.Add(this.chkFinishWhenConditionMet);
            this.grpScheduleContents.Controls.Add(this.monthsCheckedListBox);
            this.grpScheduleContents.Controls.Add(this.cboTaskType);
            this.grpScheduleContents.Controls.Add(this.lblRunDaysOfWeek);
            this.grpScheduleContents.Controls.Add(this.chkTaskEnabled);
            this.grpScheduleContents.Controls.Add(this.weekdaysCheckedListBox);
            this.grpScheduleContents.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpScheduleContents.Location = new System.Drawing.Point(0, 0);
            this.grpScheduleContents.Name = "grpScheduleContents";
            this.grpScheduleContents.Size = new System.Drawing.Size(474, 183);
            this.grpScheduleContents.TabIndex = 0;
            this.grpScheduleContents.TabStop = false;
            this.grpScheduleContents.Text = "Schedule contents";
            // 
            // conditionTimeTimePicker
            // 
            this.conditionTimeTimePicker.CustomFormat = "HH:mm";
            this.conditionTimeTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.conditionTimeTimePicker.Location = new System.Drawing.Point(70, 103);
            this.conditionTimeTimePicker.MaxValue = System.TimeSpan.Parse("23:59:00");
            this.conditionTimeTimePicker.MinValue = System.TimeSpan.Parse("00:00:00");
            this.conditionTimeTimePicker.Name = "conditionTimeTimePicker";
            this.conditionTimeTimePicker.ShowUpDown = true;
            this.conditionTimeTimePicker.Size = new System.Drawing.Size(58, 20);
            this.conditionTimeTimePicker.TabIndex = 6;
            this.conditionTimeTimePicker.Value = new System.DateTime(2023, 2, 19, 0, 0, 0, 0);
            this.conditionTimeTimePicker.ValueChanged += new System.EventHandler(this.TimePicker_ValueChanged);
            this.conditionTimeTimePicker.Leave += new System.EventHandler(this.TimePicker_Leave);
            // 
            // panelRunOnceAt
            // 
            this.panelRunOnceAt.Controls.Add(this.label4);
            this.panelRunOnceAt.Controls.Add(this.label3);
            this.panelRunOnceAt.Controls.Add(this.dateTimePintDate);
            this.panelRunOnceAt.Location = new System.Drawing.Point(217, 98);
            this.panelRunOnceAt.Name = "panelRunOnceAt";
            this.panelRunOnceAt.Size = new System.Drawing.Size(145, 29);
            this.panelRunOnceAt.TabIndex = 8;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(115, 7);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(26, 13);
            this.label4.TabIndex = 2;
            this.label4.Text = "time";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(5, 7);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(19, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "on";
            // 
            // dateTimePintDate
            // 
            this.dateTimePintDate.CustomFormat = "dd/MM/yyyy";
            this.dateTimePintDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePintDate.Location = new System.Drawing.Point(30, 4);
            this.dateTimePintDate.Name = "dateTimePintDate";
            this.dateTimePintDate.Size = new System.Drawing.Size(79, 20);
            this.dateTimePintDate.TabIndex = 1;
            this.dateTimePintDate.ValueChanged += new System.EventHandler(this.dateTimePintDate_ValueChanged);
            // 
            // chkMissedScheduled
            // 
            this.chkMissedScheduled.AutoSize = true;
            this.chkMissedScheduled.Location = new System.Drawing.Point(91, 39);
            this.chkMissedScheduled.Name = "chkMissedScheduled";
            this.chkMissedScheduled.Size = new System.Drawing.Size(131, 17);
            this.chkMissedScheduled.TabIndex = 2;
            this.chkMissedScheduled.Text = "Run missed schedules";
            this.chkMissedScheduled.UseVisualStyleBackColor = true;
            this.chkMissedScheduled.CheckedChanged += new System.EventHandler(this.Option_Changed);
            // 
            // panelRunMultipleTimesPerDay
            // 
            this.panelRunMultipleTimesPerDay.Controls.Add(this.chkRunScheduledOncePerDay);
            this.panelRunMultipleTimesPerDay.Controls.Add(this.startTimeTimePicker);
            this.panelRunMultipleTimesPerDay.Controls.Add(this.lblTimeSpanTo);
            this.panelRunMultipleTimesPerDay.Controls.Add(this.endTimeTimePicker);
            this.panelRunMultipleTimesPerDay.Controls.Add(this.lblUntilTime);
            this.panelRunMultipleTimesPerDay.Location = new System.Drawing.Point(23, 128);
            this.panelRunMultipleTimesPerDay.Name = "panelRunMultipleTimesPerDay";
            this.panelRunMultipleTimesPerDay.Size = new System.Drawing.Size(227, 48);
            this.panelRunMultipleTimesPerDay.TabIndex = 9;
            // 
            // chkRunScheduledOncePerDay
            // 
            this.chkRunScheduledOncePerDay.AutoSize = true;
            this.chkRunScheduledOncePerDay.Location = new System.Drawing.Point(6, 3);
            this.chkRunScheduledOncePerDay.Name = "chkRunScheduledOncePerDay";
            this.chkRunScheduledOncePerDay.Size = new System.Drawing.Size(113, 17);
            this.chkRunScheduledOncePerDay.TabIndex = 0;
            this.chkRunScheduledOncePerDay.Text = "Run multiple times";
            this.chkRunScheduledOncePerDay.UseVisualStyleBackColor = true;
            this.chkRunScheduledOncePerDay.CheckedChanged += new System.EventHandler(this.TimeConditions_CheckedChanged);
            // 
            // lblTimeSpanTo
            // 
            this.lblTimeSpanTo.AutoSize = true;
            this.lblTimeSpanTo.Location = new System.Drawing.Point(87, 26);
            this.lblTimeSpanTo.Name = "lblTimeSpanTo";
            this.lblTimeSpanTo.Size = new System.Drawing.Size(38, 13);
            this.lblTimeSpanTo.TabIndex = 2;
            this.lblTimeSpanTo.Text = "during";
            // 
            // lblUntilTime
            // 
            this.lblUntilTime.AutoSize = true;
            this.lblUntilTime.Location = new System.Drawing.Point(126, 26);
            this.lblUntilTime.Name = "lblUntilTime";
            this.lblUntilTime.Size = new System.Drawing.Size(26, 13);
            this.lblUntilTime.TabIndex = 3;
            this.lblUntilTime.Text = "(if enabled) prevents task run until this time";
            // 
            // endTimeTimePicker
            // 
            this.endTimeTimePicker.CustomFormat = "HH:mm";
            this.endTimeTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.endTimeTimePicker.Location = new System.Drawing.Point(153, 22);
            this.endTimeTimePicker.MaxValue = System.TimeSpan.Parse("23:59:00");
            this.endTimeTimePicker.MinValue = System.TimeSpan.Parse("00:00:00");
            this.endTimeTimePicker.Name = "endTimeTimePicker";
            this.endTimeTimePicker.ShowUpDown = true;
            this.endTimeTimePicker.Size = new System.Drawing.Size(58, 20);
            this.endTimeTimePicker.TabIndex = 4;
            this.endTimeTimePicker.Value = new System.DateTime(2018, 11, 2, 23, 59, 0, 0);
            this.endTimeTimePicker.ValueChanged += new System.EventHandler(this.TimePicker_ValueChanged);
            this.endTimeTimePicker.Leave += new System.EventHandler(this.TimePicker_Leave);
            // 
            // startTimeTimePicker
            // 
            this.startTimeTimePicker.CustomFormat = "HH:mm";
            this.startTimeTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.startTimeTimePicker.Location = new System.Drawing.Point(28, 22);
            this.startTimeTimePicker.MaxValue = System.TimeSpan.Parse("23:59:00");
            this.startTimeTimePicker.MinValue = System.TimeSpan.Parse("00:00:00");
            this.startTimeTimePicker.Name = "startTimeTimePicker";
            this.startTimeTimePicker.ShowUpDown = true;
            this.startTimeTimePicker.Size = new System.Drawing.Size(58, 20);
            this.startTimeTimePicker.TabIndex = 1;
            this.startTimeTimePicker.Value = new System.DateTime(2023, 2, 19, 0, 0, 0, 0);
            this.startTimeTimePicker.ValueChanged += new System.EventHandler(this.startTimePicker_ValueChanged);
            this.startTimeTimePicker.Leave += new System.EventHandler(this.TimePicker_Leave);
            // 
            // lblOnceOnDate
            // 
            this.lblOnceOnDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblOnceOnDate.AutoSize = true;
            this.lblOnceOnDate.Location = new System.Drawing.Point(3, 143);
            this.lblOnceOnDate.Name = "lblOnceOnDate";
            this.lblOnceOnDate.Size = new System.Drawing.Size(323, 13);
            this.lblOnceOnDate.TabIndex = 10;
            this.lblOnceOnDate.Text = "Runs once at 03:35 on 15/12/2018 (based upon your system clock)";
            // 
            // radioConditionStart
            // 
            this.radioConditionStart.AutoSize = true;
            this.radioConditionStart.Location = new System.Drawing.Point(23, 80);
            this.radioConditionStart.Name = "radioConditionStart";
            this.radioConditionStart.Size = new System.Drawing.Size(216, 17);
            this.radioConditionStart.TabIndex = 4;
            this.radioConditionStart.TabStop = true;
            this.radioConditionStart.Text = "Repeat schedule while condition remains met";
            this.radioConditionStart.UseVisualStyleBackColor = true;
            this.radioConditionStart.CheckedChanged += new System.EventHandler(this.Option_Changed);
            // 
            // radioConditionFinish
            // 
            this.radioConditionFinish.AutoSize = true;
            this.radioConditionFinish.Location = new System.Drawing.Point(23, 60);
            this.radioConditionFinish.Name = "radioConditionFinish";
            this.radioConditionFinish.Size = new System.Drawing.Size(120, 17);
            this.radioConditionFinish.TabIndex = 3;
            this.radioConditionFinish.TabStop = true;
            this.radioConditionFinish.Text = "Until condition is met";
            this.radioConditionFinish.UseVisualStyleBackColor = true;
            this.radioConditionFinish.CheckedChanged += new System.EventHandler(this.Option_Changed);
            // 
            // chkFinishWhenConditionMet
            // 
            this.chkFinishWhenConditionMet.AutoSize = true;
            this.chkFinishWhenConditionMet.Location = new System.Drawing.Point(91, 18);
            this.chkFinishWhenConditionMet.Name = "chkFinishWhenConditionMet";
            this.chkFinishWhenConditionMet.Size = new System.Drawing.Size(159, 17);
            this.chkFinishWhenConditionMet.TabIndex = 1;
            this.chkFinishWhenConditionMet.Text = "End schedule when conditions";
            this.chkFinishWhenConditionMet.UseVisualStyleBackColor = true;
            this.chkFinishWhenConditionMet.CheckedChanged += new System.EventHandler(this.Option_Changed);
            // 
            // weekdaysCheckedListBox
            // 
            this.weekdaysCheckedListBox.CheckOnClick = true;
            this.weekdaysCheckedListBox.FormattingEnabled = true;
            this.weekdaysCheckedListBox.Items.AddRange(new object[] {
            "Sunday",
            "Monday",
            "Tuesday",
            "Wednesday",
            "Thursday",
            "Friday",
            "Saturday"});
            this.weekdaysCheckedListBox.Location = new System.Drawing.Point(256, 41);
            this.weekdaysCheckedListBox.Name = "weekdaysCheckedListBox";
            this.weekdaysCheckedListBox.Size = new System.Drawing.Size(96, 109);
            this.weekdaysCheckedListBox.TabIndex = 13;
            this.weekdaysCheckedListBox.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.weekdaysCheckedListBox_ItemCheck);
            // 
            // cboTaskType
            // 
            this.cboTaskType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboTaskType.FormattingEnabled = true;
            this.cboTaskType.Items.AddRange(new object[] {
            "Always",
            "Weekdays",
            "Months",
            "Once"});
            this.cboTaskType.Location = new System.Drawing.Point(137, 102);
            this.cboTaskType.Name = "cboTaskType";
            this.cboTaskType.Size = new System.Drawing.Size(74, 21);
            this.cboTaskType.TabIndex = 7;
            this.cboTaskType.SelectedIndexChanged += new System.EventHandler(this.cboTaskType_SelectedIndexChanged);
            // 
            // lblRunDaysOfWeek
            // 
            this.lblRunDaysOfWeek.AutoSize = true;
            this.lblRunDaysOfWeek.Location = new System.Drawing.Point(20, 106);
            this.lblRunDaysOfWeek.Name = "lblRunDaysOfWeek";
            this.lblRunDaysOfWeek.Size = new System.Drawing.Size(44, 13);
            this.lblRunDaysOfWeek.TabIndex = 5;
            this.lblRunDaysOfWeek.Text = "Schedule";
            // 
            // monthsCheckedListBox
            // 
            this.monthsCheckedListBox.CheckOnClick = true;
            this.monthsCheckedListBox.ColumnWidth = 40;
            this.monthsCheckedListBox.FormattingEnabled = true;
            this.monthsCheckedListBox.IntegralHeight = false;
            this.monthsCheckedListBox.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10",
            "11",
            "12",
            "13",
            "14",
            "15",
            "16",
            "17",
            "18",
            "19",
            "20",
            "21",
            "22",
            "23",
            "24",
            "25",
            "26",
            "27",
            "28",
            "29",
            "30",
            "31"});
            this.monthsCheckedListBox.Location = new System.Drawing.Point(256, 41);
            this.monthsCheckedListBox.MultiColumn = true;
            this.monthsCheckedListBox.Name = "monthsCheckedListBox";
            this.monthsCheckedListBox.Size = new System.Drawing.Size(206, 119);
            this.monthsCheckedListBox.TabIndex = 12;
            this.monthsCheckedListBox.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.monthsCheckedListBox_ItemCheck);
            // 
            // allItemsCheckBox
            // 
            this.allItemsCheckBox.AutoSize = true;
            this.allItemsCheckBox.Location = new System.Drawing.Point(259, 22);
            this.allItemsCheckBox.Name = "allItemsCheckBox";
            this.allItemsCheckBox.Size = new System.Drawing.Size(62, 17);
            this.allItemsCheckBox.TabIndex = 11;
            this.allItemsCheckBox.Text = "check all";
            this.allItemsCheckBox.ThreeState = true;
            this.allItemsCheckBox.UseVisualStyleBackColor = true;
            // 
            // SchedulePanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpScheduleContents);
            this.Name = "SchedulePanel";
            this.Size = new System.Drawing.Size(474, 183);
            this.grpScheduleContents.ResumeLayout(false);
            this.grpScheduleContents.PerformLayout();
            this.panelRunOnceAt.ResumeLayout(false);
            this.panelRunOnceAt.PerformLayout();
            this.panelRunMultipleTimesPerDay.ResumeLayout(false);
            this.panelRunMultipleTimesPerDay.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Called by AllItemsCheckBox; it gives 0 when no list is shown, 7 for weekdays and 31 for
        /// month days.
        /// </summary>
        private int GetMaximumForListbox()
        {
            var listbox = ActiveListBox;

            if (listbox == null)
                return 0;
            return listbox.Items.Count;
        }

        /// <summary>
        /// Counts the checked items of the active list, or 0 when no list is shown.
        /// </summary>
        private int GetNumberChecked()
        {
            var listbox = ActiveListBox;

            if (listbox == null)
                return 0;
            return listbox.CheckedItems.Count;
        }

        /// <summary>
        /// The per-item ItemCheck dispatches are suppressed so that setting all items yields one
        /// event, sent after suppression is lowered.
        /// </summary>
        private void SetListboxAllItems(bool check)
        {
            suppression.Adjust(true);

            CheckedListBox listbox = ActiveListBox;
            if (listbox != null)
                CheckListHelper.SetAllchecked(listbox, check);

            suppression.Adjust(false);
            DispatchChangeEvent();
        }

        #endregion

        /// <summary>
        /// Queued by LoadSnapshot with BeginInvoke so it runs after the list check states have
        /// settled.
        /// </summary>
        private void RefreshAllItemsCheckBox()
        {
            allItemsCheckBox.Initialize(false);
        }
    }
}
