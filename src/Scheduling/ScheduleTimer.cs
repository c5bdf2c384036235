using System;

namespace Scheduling
{
    /// <summary>
    /// One timer on the UI thread that wakes the scheduled-backup check at the next planned run.
    /// </summary>
    internal static class ScheduleTimer
    {
        private static System.Windows.Forms.Timer timer;

        /// <summary>MinValue while nothing is scheduled.</summary>
        private static DateTime scheduledTime = DateTime.MinValue;

        internal static DateTime GetScheduledTime()
        {
            return scheduledTime;
        }

        /// <summary>
        /// Replaces any earlier time. A time that is not in the future is refused.
        /// </summary>
        internal static bool Schedule(DateTime time)
        {
            if (time <= DateTime.Now) return false;
            Cancel();
            scheduledTime = time;
            timer = new System.Windows.Forms.Timer();
            timer.Tick += OnTick;
            Arm();
            return true;
        }

        /// <summary>
        /// True only when a scheduled time was actually cancelled.
        /// </summary>
        internal static bool Cancel()
        {
            if (timer == null) return false;
            timer.Stop();
            timer.Tick -= OnTick;
            timer.Dispose();
            timer = null;
            scheduledTime = DateTime.MinValue;
            return true;
        }

        /// <summary>
        /// The timer interval is an int of milliseconds, so a far time is reached in several
        /// steps. The tick comes just after the planned time, as the due check wants a time that
        /// is past the run.
        /// </summary>
        private static void Arm()
        {
            double remaining = (scheduledTime - DateTime.Now).TotalMilliseconds + 1;
            timer.Interval = (int)Math.Max(1, Math.Min(remaining, int.MaxValue));
            timer.Start();
        }

        private static void OnTick(object sender, EventArgs e)
        {
            timer.Stop();
            if (DateTime.Now <= scheduledTime)
            {
                Arm();
                return;
            }
            Cancel();
            App.Archiving.AppContext.CheckScheduledBackups();
            App.Archiving.AppContext.ScheduleNextRun(DateTime.Now);
        }
    }
}
