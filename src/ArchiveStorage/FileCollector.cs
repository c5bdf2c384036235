/*
 * Collects the files named by a list of backup items as a background job, walking directories
 * recursively and classifying each file through the exclude filter's GetRules. Configure stores
 * the inputs, resets both counters and the seen-path set, then starts the job. Each accepted file
 * increments the scanned count, increments the matched count when its rules say it is backed up,
 * and fires Progress. Cancellation or the 1000-file cap throws LookupException out of the walk;
 * Execute swallows it and posts a summary with both counts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using App.Archiving;
using Scheduling;

namespace ArchiveStorage {
    class FileCollector : BackgroundJob {
        /// <summary>
        /// Read before each file in AddFile and again after the walk, where it picks the limit
        /// message for the summary.
        /// </summary>
        private bool IsLimitReached {
            get {
                // Without matchOnly the cap counts scanned files, with it matched files; both trip
                // at 1000.
                if (!matchOnly) { return scannedCount >= 1000; }
                else { return matchedCount >= 1000; }
            }
        }
        internal event EventHandler<RowEventArgs> Progress;
        private void OnProgress(RowEventArgs e) {
            Progress?.Invoke(this, e);
        }
        private void OnProgress(PathRules e) {
            OnProgress(new RowEventArgs(e));
        }

        /// <summary>
        /// The fields are set before Start so the job sees this run's items and mode. The counters
        /// and seen set are reset so a second run neither inherits the last totals nor skips the
        /// last run's paths.
        /// </summary>
        internal void Configure(List<BackupItem> files, NormeNia.FileExcludeFilter filter, bool backupOnly) {
            items = files;
            this.filter = filter;
            matchOnly = backupOnly;
            scannedCount = 0;
            matchedCount = 0;
            seenPaths = new HashSet<string>();
            Start();
        }
        private bool IsExcluded(string filePath) {
            return filter.IsFolderExcluded(filePath);
        }
        private void AddFile(FileInfo fileInfo) {
            // Both checks throw LookupException, so the walk unwinds through every ScanDirectory
            // level, each of which rethrows it, up to the inner catch in Execute.
            if (IsCancelled()) { throw new LookupException(a.Messages.kcj()); }
            if (IsLimitReached) { throw new LookupException(a.Messages.kck()); }
            // Pauses 10 ms when the scanned count is a nonzero multiple of 1000. Without
            // matchOnly, the cap above throws first at 1000, so this pauses only in matchOnly
            // mode, at 1000, 2000 and so on. Skipped files leave the count unchanged, so several
            // calls in a row can each pause.
            if (scannedCount > 0 && scannedCount % 1000 == 0) { Thread.Sleep(10); }
            PathRules fileInfoVis = filter.GetRules(fileInfo);
            // Files already seen through another backup item are counted once; a null from GetRules
            // skips the file without counting it.
            if (fileInfoVis != null && !seenPaths.Contains(fileInfo.FullName)) {
                seenPaths.Add(fileInfo.FullName);
                ++scannedCount;
                if (fileInfoVis.IsBackedUp) { ++matchedCount; }
                if (!matchOnly || fileInfoVis.IsBackedUp) { OnProgress(fileInfoVis); }
            }
        }

        /// <summary>
        /// Lists the directory's own files before descending into subdirectories; subdirectories
        /// that are reparse points are not followed.
        /// </summary>
        private void ScanDirectory(string dirPath) {
            if (IsExcluded(dirPath)) { return; }
            try {
                DirectoryInfo diroot = new DirectoryInfo(dirPath);
                foreach (FileInfo file in diroot.GetFiles()) {
                    AddFile(file);
                }
                foreach (DirectoryInfo dir in diroot.GetDirectories()) {
                    if ((dir.Attributes & FileAttributes.ReparsePoint) == 0) {
                        ScanDirectory(dir.FullName);
                    }
                }
            }
            catch (LookupException error) { throw error; }
            catch (Exception e) {
                // Any other failure, such as an unreadable directory, ends this directory's scan
                // at that point and is logged; the caller goes on with its next sibling.
                App.Archiving.AppContext.LogMessage(a.Messages.hqp() + dirPath + a.Messages.hqq() + e.Message + a.Messages.goz());
            }
        }


        ///<summary>The main functional method used by the backgroundWorker</summary>
        internal override void Execute() {
            // The outer handlers catch every error other than the stop signal and report it in
            // place of the summary.
            try {
                try {
                    RaiseProgressInfoEvent(a.Messages.kcl());
                    foreach (BackupItem fileCollectionLine in items) {
                        if (fileCollectionLine.GetItemType() == NormeNia.BackupItemType.File) {
                            string filePath = fileCollectionLine.GetPath();
                            // The 5000 passed to GetFileInfo bounds the lookup; a null result is
                            // reported as missing.
                            FileInfo fileInfo = ControlHelper.GetFileInfo(filePath, 5000);
                            if (fileInfo != null) {
                                AddFile(fileInfo);
                            }
                            else { RaiseProgressInfoEvent(a.Messages.hrb() + filePath + a.Messages.hqu()); }
                        }
                        else if (fileCollectionLine.GetItemType() == NormeNia.BackupItemType.Directory) {
                            if (Directory.Exists(fileCollectionLine.GetPath())) {
                                ScanDirectory(fileCollectionLine.GetPath());
                            }
                            else { RaiseProgressInfoEvent(a.Messages.hrd() + fileCollectionLine.GetName() + a.Messages.hqu()); }
                        }
                    }
                } catch (LookupException) { }
                // When both conditions apply, the limit message wins over the cancellation
                // message; a normal finish gives an empty string.
                string canceledOrEmpty = IsLimitReached ? a.Messages.kcn() : IsCancelled() ? a.Messages.kcm() : string.Empty;
                RaiseProgressInfoEvent(string.Format(a.Messages.kco(), canceledOrEmpty, scannedCount, matchedCount));
            }
            catch (FormulaSyntaxException e) {
                RaiseProgressInfoEvent(a.Messages.kcp() + e.Detail);
            }
            catch (Exception other) {
                RaiseProgressInfoEvent(a.Messages.kcq() + other.Message);
            }
        }

        public FileCollector() {
            items = new List<BackupItem>();
            filter = new NormeNia.FileExcludeFilter();
            seenPaths = new HashSet<string>();
        }

        private List<BackupItem> items;
        private NormeNia.FileExcludeFilter filter;
        private bool matchOnly;
        private int scannedCount;
        private int matchedCount;
        internal int ScannedCount { get { return scannedCount; } }
        internal int MatchedCount { get { return matchedCount; } }
        /// <summary>
        /// Holds FullName values, compared with the default case-sensitive string comparison, and
        /// is shared across all items of one run.
        /// </summary>
        private HashSet<string> seenPaths;

    }
}
