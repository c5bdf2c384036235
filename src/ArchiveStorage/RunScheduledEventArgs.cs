using System;
using App.Archiving;
using Scheduling;

namespace ArchiveStorage
{
    /// <summary>
    /// A schedule that was added to or removed from a backup set.
    /// </summary>
    internal class RunScheduledEventArgs : EventArgs
    {
        internal readonly NormeNia.BackupSet BackupSet;
        internal readonly TaskSchedule Schedule;
        internal readonly RunReason Reason;

        internal RunScheduledEventArgs(NormeNia.BackupSet backupSet, TaskSchedule schedule, RunReason reason)
        {
            BackupSet = backupSet;
            Schedule = schedule;
            Reason = reason;
        }
    }
}
