/*
 * Backs up a list of source files into one zip archive per backup set, and reads that archive back
 * for restore and verification. TryGetProgress drives a backup. It first runs either the
 * full-backup check of file count and size or the incremental check against the existing archive.
 * It then adds each file through addFileToZip and TryWriteEntry, disposing and reopening the
 * archive at intervals, and finally writes an optional index entry. OnLoaded loads existing
 * entries into Index, TryCreateArchive deletes any existing archive file, and
 * TryCreateIncrementalArchive leaves it in place. Verification and reuse-mode restore share
 * restoreArchive, so OnBeforeVerify must run before VerifyFile or ArchiveFile with openArchive
 * false, and OnAfterVerify releases it.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.IO.Compression;
using System.Text;
using System.Windows.Forms;

using a;
using App.Archiving;
using Scheduling;
using NormeNia;
using AppContext = App.Archiving.AppContext;

namespace ArchiveStorage {
        /// <summary>
        /// A zip-format BackupArchive: entry names come from the base class's BuildItemPath, and
        /// all archive access goes through System.IO.Compression, opened on the single path
        /// returned by ArchivePath.
        /// </summary>
        class ZipBackupTask : BackupArchive {
                /// <summary>
                /// Passed as the second argument to ControlHelper.existsFile and
                /// ControlHelper.DirectoryExists in every existence check in this class.
                /// </summary>
                private const int FILE_CHECK_LIMIT = 1000;
                /// <summary>
                /// Cap on existing entries plus new files for an incremental backup, used by
                /// checkForTooManyFilesAndBytes; it has the same value as MAX_ALL_DIRECTORY_FILES.
                /// </summary>
                private const int MAX_INDEXED_DIRECTORY_FILES = 65536;
                /// <summary>
                /// Cap on the number of files in one full backup, checked by checkForTooManyFiles.
                /// </summary>
                private const int MAX_ALL_DIRECTORY_FILES = 65536;
                /// <summary>
                /// Byte threshold shared by both pre-checks: an existing archive above it blocks an
                /// incremental backup outright, while a projected total above it only logs a
                /// warning and, when interactive, asks whether to continue.
                /// </summary>
                private const long ARCHIVE_SIZE_NATURAL_ERROR = 1887436800L;
                /// <summary>
                /// Running total of added source bytes that makes TryGetProgress dispose and reopen
                /// the archive.
                /// </summary>
                private const long NEW_ARCHIVE_STREAM_SIZE = 524288000L;
                // The reader shared by verify and restore between OnBeforeVerify and OnAfterVerify.
                private ZipArchive restoreArchive;

                internal ZipBackupTask(string name): base(name) { }
                internal ZipBackupTask(string name, bool isContextSuspended, DateTime set, BackupSet basicBackupSet) : base(name, isContextSuspended, set, basicBackupSet) { }
                /// <summary>
                /// Only this constructor fixes the archive type to Zip when calling the base; the
                /// other two leave it to the base class.
                /// </summary>
                internal ZipBackupTask(string name, string sourcePath, bool useRelativeRootPath, BackupSet basicBackupSet) : base(name, sourcePath, useRelativeRootPath, NormeNia.BackupSet.ArchiveType.Zip, basicBackupSet) { }

                /// <summary>
                /// Runs one backup pass and reports through count how many files were written.
                /// Returns false when cancelled before writing starts, when a pre-check rejects the
                /// list, or when any exception is raised during writing, which is logged and sets
                /// IsPending. Returns true without opening the archive when there is nothing to
                /// process.
                /// </summary>
                internal override bool TryGetProgress(out int count) {
                        bool success = false;
                        count = 0;

                        // Every entry added in this pass is named with this one timestamp, so all
                        // entries of the pass share the same timestamp component in their names.
                        DateTime setTimestamp = this.ParseNameTimestamp();
                        string archivePath = this.ArchivePath();
                        System.IO.Compression.ZipArchive archive = null;
                        try {
                                //Make sure archive file directory exists:
                                Directory.CreateDirectory(BackupSet.GetArchiveDirectory());

                                List<string> fileList = this.GetFilesToProcess();
                                // Early returns here happen before any archive is opened; the
                                // finally block still runs but finds archive null.
                                if(BackupSet.ShouldCancel) { return false; }
                                if(fileList.Count == 0) { return true; }

                                // Full backups check only the new list; incremental backups also
                                // weigh the entries and bytes already in the archive file.
                                if(!IsIncremental) {
                                        if(!checkForTooManyFiles(fileList)) { return false; }
                                } else if(!checkForTooManyFilesAndBytes(fileList)) {
                                        return false;
                                }

                                // Adds up uncompressed source lengths rather than the growing
                                // archive size, so it only approximates the archive's growth.
                                long archiveSize = 0;
                                // Update mode opens an existing file or creates a new one, so
                                // incremental runs add to the same archive.
                                archive = ZipFile.Open(archivePath, ZipArchiveMode.Update);

                                for(int idx = 0; idx < fileList.Count; idx++) {
                                        // Cancellation here is thrown rather than returned, so it
                                        // goes through the catch block: the error is logged,
                                        // IsPending is set, and false is returned with count
                                        // holding the files already written.
                                        if(BackupSet.ShouldCancel) { throw new ApplicationException(Messages.backupIsCancelled()); }

                                        if(items.Count > 1000) {
                                                closeArchive(archive);
                                                throw new ApplicationException(String.Format(Messages.archiveFileTooManyFiles(), 1000));
                                        }

                                        // Example: after the 1000th successful add, count is 1000,
                                        // so the next iteration closes and reopens the archive
                                        // before adding file 1001; the same happens at 2000, 3000
                                        // and so on. A count of 0 never triggers it.
                                        bool createNewStream = (count > 0) && ((count % 1000) == 0);
                                        // archiveSize is reset only here, so each reopen caused by
                                        // size starts a fresh budget, while a reopen caused by the
                                        // count keeps the running total.
                                        if(archiveSize > NEW_ARCHIVE_STREAM_SIZE) {
                                                //Start new stream after 500 MB, under Zip 2 GB upper limit
                                                createNewStream = true;
                                                archiveSize = 0;
                                        }
                                        if(createNewStream) {
                                                // Disposing writes the pending entries to disk;
                                                // reopening the same path in Update mode continues
                                                // the same archive file.
                                                closeArchive(archive);
                                                archive = ZipFile.Open(archivePath, ZipArchiveMode.Update);
                                        }

                                        string fullFilePath = fileList[idx];
                                        string errorMessage = string.Empty;

                                        // A failed file does not stop the loop; only failures that
                                        // carry a non-blank message are recorded as items, and
                                        // count and archiveSize advance only on success.
                                        if(addFileToZip(archive, archivePath, setTimestamp, fullFilePath, out errorMessage)) {
                                                ++count;
                                                archiveSize += new FileInfo(fullFilePath).Length;
                                        } else if(!string.IsNullOrWhiteSpace(errorMessage)) {
                                                base.AddItem(new BackupItemRecord(BackupItemType.File, fullFilePath, errorMessage));
                                        }
                                }

                                // The index entry is written only for the indexed directory format
                                // and only when the index is not empty, inside the BaseName folder
                                // and encoded as UTF-8.
                                if((DirectoryFormat == NormeNia.BackupSet.ArchiveDirectoryFormat.Indexed) && (Index.EntryCount() > 0)) {
                                        string indexLabel = GetIndexLabel();
                                        ZipArchiveEntry entry = archive.CreateEntry(Path.Combine(BaseName, Messages.archiveSetIndexFile()));
                                        using(Stream writeStream = entry.Open()) {
                                                byte[] bytes = Encoding.UTF8.GetBytes(indexLabel);
                                                writeStream.Write(bytes, 0, bytes.Length);
                                        }
                                }

                                // Because the archive is closed before success is set, an error
                                // while flushing it is caught and the pass reports failure.
                                if(archive != null) {
                                        closeArchive(archive);
                                        archive = null;
                                }
                                success = true;
                        } catch(Exception error) {
                                base.LogError(error);
                                IsPending = true;
                        } finally {
                                // If an exception leaves the archive open, it is disposed here
                                // before the reference is cleared.
                                try {
                                        closeArchive(archive);
                                } catch(Exception closeError) {
                                        // An error while closing is logged but does not change the
                                        // returned result.
                                        base.LogError(closeError);
                                }
                                archive = null;
                        }

                        return success;
                }

                /// <summary>
                /// Disposing a ZipArchive opened in Update mode writes the archive out to the file;
                /// a forced collection follows every dispose, including the periodic reopens in
                /// TryGetProgress.
                /// </summary>
                private void closeArchive(ZipArchive archive) {
                        if(archive != null) {
                                archive.Dispose();
                                GC.Collect();
                        }
                }

                /// <summary>
                /// Incremental pre-check, applied only when the archive file already exists; with
                /// no archive the check passes. It fails when existing entries plus new files
                /// exceed the cap or when the existing archive already exceeds the byte threshold,
                /// while a projected overflow fails only if the interactive prompt is declined.
                /// </summary>
                private bool checkForTooManyFilesAndBytes(List<string> fileList) {
                        bool passed = true;

                        if(ControlHelper.existsFile(ArchivePath(), FILE_CHECK_LIMIT)) {
                                // ComputeArchiveSpace returns 0 when a stored record exists and -1
                                // on a read error; both keep this branch and the projected total
                                // small.
                                long archiveSize = ComputeArchiveSpace();
                                // getArchiveCount returns -1 when the archive cannot be read,
                                // which lowers the sum by one instead of failing the check.
                                // Example: 65000 existing entries plus 600 new files gives 65600,
                                // over the 65536 cap.
                                int currentArchiveCount = getArchiveCount();

                                if((fileList.Count + currentArchiveCount) > MAX_INDEXED_DIRECTORY_FILES) {
                                        AppContext.LogMessage(Messages.backupCreate() + BackupSet.Name + Messages.backupNameSuffix()
                                                + string.Format(Messages.backupFilesLimitDetected(), fileList.Count)
                                                + string.Format(Messages.backupIndexedFileLimitDetected(), MAX_INDEXED_DIRECTORY_FILES)
                                                + string.Format(Messages.backupIndexedFileCountDetected(), currentArchiveCount)
                                                + Messages.backupNewFormatToAllDirectory());

                                        // Dialogs are shown only when HasNoTimestamp is true;
                                        // otherwise the rejection is only logged.
                                        if(HasNoTimestamp()) {
                                                MainForm.ShowMessage(Messages.backupIgnoreChanges()
                                                        + Path.GetFileName(ArchivePath()) + Messages.archiveIsTooBig()
                                                        + BackupSet.Name + Messages.period() + Environment.NewLine
                                                        + Messages.backupArchiveLimit(), MessageBoxIcon.Error);
                                        }
                                        passed = false;
                                } else if(archiveSize > ARCHIVE_SIZE_NATURAL_ERROR) {
                                        string message = Messages.backupCreate() + BackupSet.Name + Messages.archiveFile()
                                                + Path.GetFileName(ArchivePath()) + Messages.archiveMustBeUnder()
                                                + ControlHelper.formatLargeFileSize(ARCHIVE_SIZE_NATURAL_ERROR) + Messages.backupArchiveSizeLimit();
                                        AppContext.LogMessage(message);
                                        if(HasNoTimestamp()) {
                                                MainForm.ShowMessage(message, MessageBoxIcon.Error);
                                        }
                                        passed = false;
                                } else {
                                        // Sums the current on-disk lengths of the new files;
                                        // FileInfo.Length throws for a file that no longer exists,
                                        // and that exception reaches the catch block in
                                        // TryGetProgress.
                                        long fileByteCount = 0;
                                        foreach(string filePath in fileList) {
                                                fileByteCount += new FileInfo(filePath).Length;
                                        }
                                        // Example: an archive of 1,500,000,000 bytes plus
                                        // 400,000,000 new bytes totals 1,900,000,000, above the
                                        // 1887436800 threshold, so the warning is logged. The
                                        // backup is refused only if HasNoTimestamp is true and
                                        // ShowMessage returns false for the continue prompt;
                                        // without a dialog the check passes after logging.
                                        if((archiveSize + fileByteCount) > ARCHIVE_SIZE_NATURAL_ERROR) {
                                                AppContext.LogMessage(Messages.backupCreate() + BackupSet.Name + Messages.archiveMustBeUnderWouldBe()
                                                        + Path.GetFileName(ArchivePath()) + Messages.archiveMustBeWouldBe1()
                                                        + ControlHelper.formatLargeFileSize(ARCHIVE_SIZE_NATURAL_ERROR, 1) + Messages.archiveMustBeWouldBe2());
                                                if(HasNoTimestamp() && !MainForm.ShowMessage(Messages.backupCreate() + BackupSet.Name + Messages.backupNameSuffix() + Environment.NewLine
                                                                + Messages.archiveMayBeTooBig() + ControlHelper.formatLargeFileSize(ARCHIVE_SIZE_NATURAL_ERROR, 1) + Messages.archiveMayBeTooBig1()
                                                                + Environment.NewLine + Messages.continueMessage(), false)) {
                                                        passed = false;
                                                        AppContext.LogMessage(Messages.backupAndArchive() + BackupSet.Name + Messages.backupIsCanceled());
                                                }
                                        }
                                }
                        }

                        return passed;
                }

                /// <summary>
                /// Full-backup pre-check: first the file count against MAX_ALL_DIRECTORY_FILES,
                /// then, only if that passed, the total source bytes against the byte threshold. A
                /// count over the cap always fails, while a byte total over the threshold fails
                /// only when the interactive continue prompt is declined.
                /// </summary>
                private bool checkForTooManyFiles(List<string> fileList) {
                        bool passed = true;

                        if(fileList.Count > MAX_ALL_DIRECTORY_FILES) {
                                AppContext.LogMessage(Messages.backupCreate() + BackupSet.Name + Messages.backupNameSuffix()
                                        + string.Format(Messages.backupFileCountDetected(), fileList.Count)
                                        + string.Format(Messages.backupFileLimitAllDirectoryFormat(), MAX_ALL_DIRECTORY_FILES)
                                        + Messages.backupReduceFilesOrSplit());
                                if(HasNoTimestamp()) {
                                        MainForm.ShowMessage(Messages.backupTooManyChanges()
                                                + BackupSet.Name + Messages.period() + Environment.NewLine
                                                + Messages.backupArchiveLimit(), MessageBoxIcon.Error);
                                }
                                passed = false;
                        }

                        if(passed) {
                                // Example: 70000 files fail at the count step and no sizes are
                                // read; 500 files totalling 2,000,000,000 bytes reach this step,
                                // which logs and, with no timestamp, asks whether to continue.
                                long fileByteCount = 0;
                                foreach(string filePath in fileList) {
                                        fileByteCount += new FileInfo(filePath).Length;
                                }
                                if(fileByteCount > ARCHIVE_SIZE_NATURAL_ERROR) {
                                        AppContext.LogMessage(Messages.backupCreate() + BackupSet.Name + Messages.backupArchiveBytes() + ControlHelper.formatLargeFileSize((double)fileByteCount)
                                                + Messages.backupArchiveBytes1() + ControlHelper.formatLargeFileSize(ARCHIVE_SIZE_NATURAL_ERROR, 1) + Messages.backupArchiveBytes2());
                                        if(HasNoTimestamp() && !MainForm.ShowMessage(Messages.backupCreate() + BackupSet.Name + Messages.backupNameSuffix() + Environment.NewLine
                                                        + Messages.backupArchiveBytes3() + ControlHelper.formatLargeFileSize(ARCHIVE_SIZE_NATURAL_ERROR, 1) + Messages.backupArchiveBytes4()
                                                        + Environment.NewLine + Messages.continueMessage(), false)) {
                                                passed = false;
                                                AppContext.LogMessage(Messages.backupAndArchive() + BackupSet.Name + Messages.backupIsCanceled());
                                        }
                                }
                        }

                        return passed;
                }

                /// <summary>
                /// Wraps TryWriteEntry and registers the file with the base class through
                /// CreateFileEntry only after the zip entry exists, so a failed file leaves no
                /// entry record there.
                /// </summary>
                private bool addFileToZip(ZipArchive archive, string archivePath, DateTime setTimestamp, string filePath, out string errorMessage) {
                        errorMessage = string.Empty;
                        bool success = TryWriteEntry(archive, archivePath, setTimestamp, filePath, out errorMessage);
                        if(success) {
                                base.CreateFileEntry(filePath);
                        }
                        return success;
                }

                /// <summary>
                /// Names the entry from the pass timestamp and the source path. It stores the file
                /// uncompressed when ControlHelper classes the extension as compressed or media,
                /// and with Optimal compression otherwise. Exceptions are caught and their message
                /// returned through errorMessage, so the caller records the file as an item instead
                /// of ending the pass.
                /// </summary>
                internal bool TryWriteEntry(ZipArchive archive, string archivePath, DateTime setTimestamp, string filePath, out string errorMessage) {
                        bool success = false;
                        errorMessage = string.Empty;
                        try {
                                // ToString with a format string uses the current culture, with the
                                // pattern taken from Messages.dateFormatSideBySide.
                                string entryTimestamp = setTimestamp.ToString(Messages.dateFormatSideBySide());
                                string entryPath = base.BuildItemPath(entryTimestamp, filePath);
                                string fileExtension = Path.GetExtension(filePath);
                                bool alreadyCompressed = ControlHelper.isCompressedFile(fileExtension) || ControlHelper.isMediaFile(fileExtension);
                                if(archive.CreateEntryFromFile(filePath, entryPath, alreadyCompressed ? CompressionLevel.NoCompression : CompressionLevel.Optimal) != null) {
                                        success = true;
                                } else {
                                        errorMessage = Messages.backupPathTooLong();
                                        AppContext.LogMessage(Messages.backupPath() + filePath + Messages.backupCannotBeAdded() + archivePath + Messages.backupReason() + errorMessage);
                                }
                        } catch(Exception error) {
                                errorMessage = error.Message;
                                AppContext.LogFormatted(Messages.archiveAddException(), new object[] { filePath, archivePath, error.Message });
                        }
                        return success;
                }

                /// <summary>
                /// Returns the number of entries in the archive file, or -1 if opening or reading
                /// it throws; every exception is swallowed.
                /// </summary>
                private int getArchiveCount() {
                        int count = -1;
                        try {
                                using(ZipArchive archive = ZipFile.Open(ArchivePath(), ZipArchiveMode.Read)) {
                                        count = archive.Entries.Count;
                                }
                        } catch(Exception) { }
                        return count;
                }

                /// <summary>
                /// Returns 0 when HasStoredRecord is true, without touching the file. Otherwise it
                /// returns the file length in bytes when the file exists, and -1 when it is missing
                /// or its length cannot be read.
                /// </summary>
                internal override long ComputeArchiveSpace() {
                        long size = -1;
                        if(HasStoredRecord()) { return 0; }
                        string archivePath = ArchivePath();
                        try {
                                if(ControlHelper.existsFile(archivePath, FILE_CHECK_LIMIT)) {
                                        FileInfo info = new FileInfo(archivePath);
                                        size = info.Length;
                                }
                        } catch(Exception) { }
                        return size;
                }

                /// <summary>
                /// Loads the entries already in the archive into Index; a missing file is skipped
                /// silently, and a read failure is logged and leaves Index as it was.
                /// </summary>
                internal override void OnLoaded() {
                        try {
                                if(ControlHelper.existsFile(ArchivePath(), FILE_CHECK_LIMIT)) {
                                        using(ZipArchive archive = ZipFile.Open(ArchivePath(), ZipArchiveMode.Read)) {
                                                Index.addExistingFiles(archive);
                                        }
                                }
                        } catch(Exception e) {
                                AppContext.LogMessage(Messages.backupCouldNotRead() + ArchivePath() + Messages.failedToRead() + e.Message);
                        }
                }

                /// <summary>
                /// Prepares a fresh archive by deleting any existing file, returning the delete
                /// result, or true when there is no file; the zip itself is created later by
                /// ZipFile.Open in Update mode.
                /// </summary>
                protected override bool TryCreateArchive() {
                        bool success = true;
                        string archivePath = ArchivePath();
                        if(ControlHelper.existsFile(archivePath, FILE_CHECK_LIMIT)) {
                                success = ControlHelper.deleteFile(archivePath, true);
                        }
                        return success;
                }

                /// <summary>
                /// Nothing to prepare for an incremental pass: TryGetProgress opens the existing
                /// file in Update mode and adds to it.
                /// </summary>
                protected override bool TryCreateIncrementalArchive() {
                        return true;
                }

                /// <summary>
                /// Extracts one entry to outputPath. With openArchive true it opens and disposes
                /// its own read-only archive; with false it reuses restoreArchive, which must have
                /// been set by OnBeforeVerify and is left open. A missing entry or a null archive
                /// does nothing, while open and extract errors reach the caller.
                /// </summary>
                internal override void ArchiveFile(FileEntry item, string outputPath, bool openArchive = true) {
                        string entryPath = base.GetItemPath(item);
                        ZipArchive archive = null;
                        try {
                                archive = openArchive ? ZipFile.Open(ArchivePath(), ZipArchiveMode.Read) : restoreArchive;
                                if(archive != null) {
                                        ZipArchiveEntry entry = ZipArchiveExtensions.FindEntry(archive, entryPath);
                                        if(entry != null) {
                                                Directory.CreateDirectory(Path.GetDirectoryName(outputPath));
                                                // Overwrite is false, so an existing file at
                                                // outputPath makes ExtractToFile throw IOException
                                                // rather than replace it; the parent directory is
                                                // created first because ExtractToFile does not
                                                // create it.
                                                entry.ExtractToFile(outputPath, false);
                                                if(AppContext.settings.showDebugInfo) {
                                                        AppContext.LogMessage(Messages.zipRestoreDebug() + item.GetSourcePath() + Messages.fromPath() + outputPath 
                                                                + Messages.archivePathIs() + entryPath + Messages.inArchive() + ArchivePath() + Messages.period());
                                                }
                                        }
                                }
                        } finally {
                                // Only an archive opened by this call is disposed; restoreArchive
                                // stays under the control of OnBeforeVerify and OnAfterVerify.
                                if(openArchive) { archive?.Dispose(); }
                        }
                }

                /// <summary>
                /// Opens the shared reader; if the archive file cannot be opened, ZipFile.Open
                /// throws and restoreArchive is not assigned.
                /// </summary>
                internal override void OnBeforeVerify() {
                        restoreArchive = ZipFile.Open(ArchivePath(), ZipArchiveMode.Read);
                }

                /// <summary>
                /// Releases the shared reader and clears it, so VerifyFile reports ArchiveMissing
                /// until the next OnBeforeVerify.
                /// </summary>
                internal override void OnAfterVerify() {
                        if(restoreArchive != null) {
                                restoreArchive.Dispose();
                                restoreArchive = null;
                        }
                }

                /// <summary>
                /// Compares a source file with its stored entry, narrowing the result step by step.
                /// The result is ArchiveMissing without an open reader, ArchiveFileMissing when the
                /// path is empty or no entry matches, and SourceChanged when the entry's
                /// uncompressed length differs from the file length; otherwise a byte comparison
                /// gives Success or SourceInvalid. Errors opening the source file are not caught
                /// here.
                /// </summary>
                internal override FileVerifyResult VerifyFile(FileEntry item) {
                        FileVerifyResult result = FileVerifyResult.ArchiveMissing;
                        if(restoreArchive != null) {
                                result = FileVerifyResult.ArchiveFileMissing;
                                // The entry path is built by the item's own archive from the
                                // item's root, not from this archive's pass timestamp.
                                string entryPath = item.Archive.BuildItemPath(item.GetRoot(), item.GetSourcePath());
                                if(!string.IsNullOrEmpty(entryPath)) {
                                        ZipArchiveEntry entry = ZipArchiveExtensions.FindEntry(restoreArchive, entryPath);
                                        if(entry != null) {
                                                using(FileStream sourceStream = new FileStream(item.GetSourcePath(), FileMode.Open, FileAccess.Read, FileShare.Read)) {
                                                        using(Stream entryStream = entry.Open()) {
                                                                // The length check comes first, so files that differ
                                                                // in length are never streamed.
                                                                if(sourceStream.Length != entry.Length) {
                                                                        result = FileVerifyResult.SourceChanged;
                                                                } else {
                                                                        result = ControlHelper.compareStream(sourceStream, entryStream) ? FileVerifyResult.Success : FileVerifyResult.SourceInvalid;
                                                                }
                                                        }
                                                }
                                        }
                                }
                        }
                        return result;
                }

                /// <summary>
                /// The directory is checked first through ControlHelper with the same limit as the
                /// other existence checks, and File.Exists runs only when that check succeeds.
                /// </summary>
                internal override bool HasArchiveFile() {
                        return ControlHelper.DirectoryExists(Path.GetDirectoryName(ArchivePath()), FILE_CHECK_LIMIT) && File.Exists(ArchivePath());
                }
        }
}
