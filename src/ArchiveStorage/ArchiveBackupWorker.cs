/*
 * Runs as a background job that backs up a list of archive items into one backup set, one item at
 * a time. SetItems stores the list and starts the job, so the list must be complete before that
 * call. For each item, Execute marks it Working, reports progress, backs it up and marks it
 * Completed. It then raises ResultReported with either a success message or the exception's
 * message.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using System.Windows.Forms;
using Scheduling;
using Localization;
using App.Archiving;
using NormeNia;

namespace ArchiveStorage
{
    class ArchiveBackupWorker : BackgroundJob
    {
        private BackupSet backupSet;
        private List<ArchiveItem> items;
        private EventHandler<ItemResultEventArgs> resultReported;

        internal ArchiveBackupWorker(BackupSet backup)
        {
            backupSet = backup;
        }

        internal void SetItems(List<ArchiveItem> newItems)
        {
            items = newItems;
            Start();
        }

        internal override void Execute()
        {
            foreach (ArchiveItem x in items)
            {
                try
                {
                    // A cancel doesn't stop the loop: the throw is caught below, so every
                    // remaining item is marked Failed and reported with the cancelled message.
                    if (IsCancelled())
                    {
                        throw new ApplicationException(Messages.OperationCancelled());
                    }

                    x.State = ArchiveItem.ItemState.Working;
                    RaiseProgressInfoEvent(Messages.BackingUpPrefix() + x.GetFileName() + Messages.TargetSeparator() + backupSet.Name + Messages.EllipsisSuffix());

                    // The returned file count is only used to build the success message.
                    int fileCount = backupSet.BackupArchive(x.GetFileName());

                    x.IsBackedUp = true;
                    x.State = ArchiveItem.ItemState.Completed;
                    ReportResult(x, true, Messages.BackedUpPrefix() + TextFormatter.CountedWord(Messages.FileCountWord(), fileCount) + Messages.FromSeparator() + x.GetFileName() + Messages.ClosingSuffix());
                }
                catch (Exception ex)
                {
                    x.State = ArchiveItem.ItemState.Failed;
                    ReportResult(x, false, ex.Message);
                }
            }
            if (IsCancelled()) RaiseProgressInfoEvent(Messages.CancelledPrefix() + backupSet.Name + Messages.ClosingSuffix());
        }

        internal event EventHandler<ItemResultEventArgs> ResultReported
        {
            // Synchronized locks on the worker instance, so handlers added or removed from
            // different threads don't lose each other's changes.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                resultReported = (EventHandler<ItemResultEventArgs>)Delegate.Combine(resultReported, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                resultReported = (EventHandler<ItemResultEventArgs>)Delegate.Remove(resultReported, value);
            }
        }

        private void OnResultReported(ItemResultEventArgs args)
        {
            if (resultReported != null)
            {
                resultReported(this, args);
            }
        }

        private void ReportResult(ArchiveItem item, bool succeeded, string message)
        {
            OnResultReported(new ItemResultEventArgs(item, succeeded, message));
        }
    }
}
