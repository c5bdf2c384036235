using System;
using System.Linq;
using System.Windows.Forms;

namespace NormeNia
{
    using App.Archiving;
    using Scheduling;

    /// <summary>
    /// Dialog that allows user to provide information about running backup jobs on this computer.
    /// </summary>
    public partial class RunScheduleDialog : LimitSizingForm
    {
        public enum RunOption { None, RunNow, DontRun, AskLater, RunLater }

        /// <summary>
        /// If earlier than the current time, the dialog tells the user when the backup was due.
        /// </summary>
        internal DateTime scheduledTime = DateTime.MaxValue;
        /// <summary>
        /// The smallest time that the time pickers may be set to.
        /// </summary>
        private TimeSpan minimumTime = new TimeSpan(0, 1, 0);

        /// <summary>
        /// Lets code set picker values without the minimum-time clamp in TimePicker_ValueChanged
        /// firing.
        /// </summary>
        private SuppressionCounter suppression = new SuppressionCounter();

        /// <summary>
        /// The backup set whose name is shown in the dialog.
        /// </summary>
        internal BackupSet SelectedBackup;

        public RunScheduleDialog()
        {
            InitializeComponent();
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // Without a Close command the dialog can only be dismissed through OK, so a choice
                // is always read back.
                cp.ClassStyle |= 0x200;     // CS_NOCLOSE
                return cp;
            }
        }

        /// <summary>
        /// Returns a TimeSpan representing a relative offset from the current time
        /// based on the currently selected timing option.
        /// </summary>
        internal TimeSpan GetSelectedTime()
        {
            if (chkAskLater.Checked) { return DateTimeToRelativeTimeSpan(cntAskLaterTime); }
            if (chkRunLater.Checked) { return DateTimeToRelativeTimeSpan(cntRunLaterTime); }
            // MaxValue means no delayed option is chosen; btnOK_Click treats it as nothing to
            // save.
            return TimeSpan.MaxValue;
        }

        /// <summary>
        /// Returns the RunOption in effect when the dialog is closed.
        /// </summary>
        internal RunOption GetRunOption()
        {
            if (chkRunNow.Checked) { return RunOption.RunNow; }
            if (chkDontRun.Checked) { return RunOption.DontRun; }
            if (chkAskLater.Checked) { return RunOption.AskLater; }
            if (chkRunLater.Checked) { return RunOption.RunLater; }
            return RunOption.None;
        }

        private void RunScheduleDialog_Load(object sender, EventArgs e)
        {
            chkRunNow.Checked = true;

            if (SelectedBackup != null) { cidTinyState.Text = SelectedBackup.Name; cidTinyState.Visible = true; }

            // Let the user know when the backup was due.
            if (scheduledTime < DateTime.Now) { lblActionReason.Text = Messages.ActionReasonPrefix() + DateTimeExtensions.ToFriendlyString(scheduledTime) + Messages.ActionReasonSuffix(); }
            else { lblActionReason.Text = string.Empty; }

            // Use the latest timings available.
            // This must be done without causing any event handlers to fire, so we'll guard against that.
            suppression.Adjust(true);
            // Only hours and minutes of the saved interval carry over, e.g. 1:30:45 shows as
            // 01:30.
            cntRunLaterTime.Value = cntAskLaterTime.Value = DateTimeFromDateAndTime(AppContext.settings.LastScheduleInterval);
            suppression.Adjust(false);

            // Enable/disable fields and buttons accordingly.
            HandleFormState();
        }

        private void RunOption_CheckedChanged(object sender, EventArgs e)
        {
            HandleFormState();
        }

        private void HandleFormState()
        {
            cntAskLaterTime.Enabled = chkAskLater.Checked;
            cntRunLaterTime.Enabled = chkRunLater.Checked;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            TimeSpan hours = GetSelectedTime();
            // Saves only an interval from one minute up to, but not including, one day.
            if (hours != TimeSpan.MaxValue && hours < TimeSpan.FromDays(1) && GetSelectedTime() >= TimeSpan.FromMinutes(1))
            {
                // Only save valid time readings, instead of what's in the boxes, to prevent nonsense from percolating.
                AppContext.settings.LastScheduleInterval = hours;
            }
        }

        private DateTime DateTimeFromDateAndTime(TimeSpan duration)
        {
            DateTime now = DateTime.Now;
            // Today's date is only a carrier; seconds are dropped, e.g. 0:10:59 becomes today at
            // 00:10.
            return new DateTime(now.Year, now.Month, now.Day, duration.Hours, duration.Minutes, 0);
        }

        private TimeSpan DateTimeToRelativeTimeSpan(DateTimePicker dtp)
        {
            // The picker's clock time is the delay, e.g. 00:10 means ten minutes; the date part is
            // ignored.
            return dtp.Value.TimeOfDay;
        }

        private void TimePicker_ValueChanged(object sender, EventArgs e)
        {
            // The clamp tests the checked option's picker, not the sender, and never fires when
            // neither delayed option is checked.
            TimePicker dtp = sender as TimePicker;
            // Do not permit the user to set a value that is less than one minute.
            if (!suppression.IsSuppressed() && GetSelectedTime() < minimumTime) { dtp.SetTarget(minimumTime); }
        }
    }
}
