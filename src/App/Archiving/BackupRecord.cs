using System;
using Scheduling;

namespace App.Archiving
{
    /// <summary>
    /// One planned run of a backup set's schedule, as listed in the future-runs grid.
    /// </summary>
    internal class BackupRecord
    {
        /// <summary>When the run is due.</summary>
        internal DateTime Date;

        /// <summary>Name of the backup set.</summary>
        internal string SetName;

        /// <summary>The schedule asks before it runs.</summary>
        internal bool AskToRun;

        /// <summary>Full or incremental, as text.</summary>
        internal string Mode;

        /// <summary>The repeat interval; null when the schedule runs once a day.</summary>
        internal TimeSpan? Interval;

        internal BackupRecord(NormeNia.BackupSet backupSet, TaskSchedule schedule, DateTime date)
        {
            Date = date;
            SetName = backupSet.Name;
            AskToRun = schedule.AskToRun;
            Mode = schedule.FormatIncremental(false);
            Interval = schedule.RepeatEnabled ? schedule.RepeatEveryInterval : (TimeSpan?)null;
        }
    }
}
