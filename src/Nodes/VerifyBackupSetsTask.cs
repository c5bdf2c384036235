using System;
using System.Collections.Generic;
using a;
using App.Archiving;
using ArchiveStorage;
using Scheduling;

namespace Nodes
{
    internal class VerifyBackupSetsTask : BackgroundJob
    {
        private DateTime _startTime;
        internal List<FileGroup> backupJobs;

        public VerifyBackupSetsTask()
        {
        }

        /// <summary>
        /// The value is meaningful only after Start, because _startTime is set there.
        /// </summary>
        internal TimeSpan GetElapsed()
        {
            return DateTime.Now - _startTime;
        }

        internal void Start(List<FileGroup> groups)
        {
            _startTime = DateTime.Now;
            // An empty list does not start the job, so doWork never runs with no groups.
            if (groups.Count > 0)
            {
                backupJobs = groups;
                Start();
            }
        }

        private void _incrementTotalFileCount(object o, EventArgs e)
        {
            // Each change reported by an archive adds its length to the job's work total for
            // progress.
            incrementWork(((BackupArchive)o).Index.EntryCount());
        }

        private bool _shouldStop()
        {
            return IsCancelled();
        }

        internal override void Execute()
        {
            DateTime time = DateTime.Now;
            int totalFileCount = GroupExtensions.TotalItemCount(backupJobs);
            if (backupJobs.Count > 0)
                RaiseProgressInfoEvent(Messages.msg_startedVerifies() + TextFormatter.CountedWord(Messages.msg_filesCount(), totalFileCount) + Messages.msg_overAllBackupFiles() + TextFormatter.CountedWord(Messages.msg_setsCount(), backupJobs.Count) + Messages.msg_backupSets());

            int verifiedFileCount = 0;

            foreach (var group in backupJobs)
            {
                BackupArchive archive = group.Source;

                // Groups whose archive is cancelled are skipped, and they are also left out of the
                // verified count.
                if (archive.IsCancelled)
                    continue;

                archive.AddChangedHandler(new EventHandler<EventArgs>(_incrementTotalFileCount));
                try
                {
                    // If verification throws, Release is not reached in this block. The error is
                    // shown and the loop goes on to the next group.
                    archive.Acquire(true);
                    archive.VerifyFiles(group, new Func<bool>(_shouldStop));
                    archive.Release();
                }
                catch (Exception ex)
                {
                    App.Archiving.AppContext.LogMessage(Messages.msg_verifyArchiveError() + archive.BaseName + Messages.msg_verifyInBackupSet() + archive.BackupSet.id + Messages.msg_verifyErrorDetails() + ex.Message);
                }
                // This removes a new delegate for the same method and target. Delegate equality
                // matches it to the one added above.
                archive.RemoveChangedHandler(new EventHandler<EventArgs>(_incrementTotalFileCount));

                // A stop request is checked before this group is counted, so a stopped group is
                // not added to verifiedFileCount.
                if (IsCancelled())
                    break;

                // totalFileCount minus this sum is reported as skipped. For example, 120 total and
                // 100 verified shows 20 skipped.
                verifiedFileCount += group.Accumulated;
            }

            if (backupJobs.Count > 0)
                RaiseProgressInfoEvent(string.Format(Messages.msg_overallVerifiesResult(), verifiedFileCount, totalFileCount) + string.Format(Messages.msg_overAllBackupFilesSkippedCount(), (totalFileCount - verifiedFileCount)) + Messages.msg_overAllResultElapsedTime() + DateFormatter.toClockedTimerFormat(DateTime.Now - time, true) + Messages.msg_backupElapsedTimeLast());
        }
    }
}
