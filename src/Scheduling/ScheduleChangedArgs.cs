/*
 * Carries the TaskSchedule built by SchedulePanel to ScheduleChanged handlers, read-only through
 * Entry.
 */
using System;

namespace Scheduling
{
    internal class ScheduleChangedArgs : EventArgs
    {
        private TaskSchedule entry;

        internal ScheduleChangedArgs(TaskSchedule entry)
        {
            this.entry = entry;
        }

        internal TaskSchedule Entry => entry;
    }
}
