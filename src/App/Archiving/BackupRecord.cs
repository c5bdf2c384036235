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
        internal string daf;

        /// <summary>The schedule asks before it runs.</summary>
        internal bool dag;

        /// <summary>Full or incremental, as text.</summary>
        internal string dah;

        /// <summary>The repeat interval; null when the schedule runs once a day.</summary>
        internal TimeSpan? dai;

        internal BackupRecord(NormeNia.BackupSet backupSet, TaskSchedule schedule, DateTime date)
        {
            Date = date;
            daf = backupSet.Name;
            dag = schedule.AskToRun;
            dah = schedule.FormatIncremental(false);
            dai = schedule.RepeatEnabled ? schedule.RepeatEveryInterval : (TimeSpan?)null;
        }
    }
}
