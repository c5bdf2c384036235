/*
 * Event data carrying the one TaskSchedule that was selected or changed, which may be null.
 */
using System;

namespace Scheduling
{
    internal class SchedulerEventArgs : EventArgs
    {
        private TaskSchedule s;

        internal SchedulerEventArgs(TaskSchedule s)
        {
            Item = s;
        }

        public TaskSchedule Item { get => s; set => s = value; }
    }
}
