using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using App.Archiving;
using NormeNia;
using Scheduling;
using AppContext = App.Archiving.AppContext;

namespace ArchiveStorage
{
    /// <summary>
    /// Represents a backup archive that stores backups in a Zip file.
    /// </summary>
    internal class SiloArchive : BackupArchive
    {
        /// <summary>
        /// The reader kept open on the archive file between opening and releasing the silo.
        /// </summary>
        private PackArchive _zipReader;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="archiveType">The archive type of the archive item.</param>
        internal SiloArchive(string archiveType) : base(archiveType) { }

        /// <summary>
        /// Constructor for existing archives.
        /// </summary>
        /// <param name="archiveType">The archive type of the archive item.</param>
        /// <param name="valid">Whether the new archive item was loaded from a valid archive.</param>
        /// <param name="backupDate">The date of the backup.</param>
        /// <param name="backupSet">The backup set that this archive is a part of.</param>
        internal SiloArchive(string archiveType, bool valid, DateTime backupDate, BackupSet backupSet) : base(archiveType, valid, backupDate, backupSet) { }

        /// <summary>
        /// Constructor for new archives. Date passed in should be shared by all archives created for a BackupSet.
        /// </summary>
        /// <param name="archiveType">The archive type of backup item.</param>
        /// <param name="siloPath">The file path to where the archive will be saved to.</param>
        /// <param name="mirrored">Whether the backup is mirrored.</param>
        /// <param name="backupSet">The backup set that this archive is a part of.</param>
        internal SiloArchive(string archiveType, string siloPath, bool mirrored, BackupSet backupSet) : base(archiveType, siloPath, mirrored, BackupSet.ArchiveType.Silo, backupSet) { }

        /// <summary>
        /// Saves the collected files to back up to the archive file.
        /// </summary>
        /// <param name="filesCopied">The number of files copied.</param>
        /// <returns>A value indicating whether the save is complete.</returns>
        internal override bool TryGetProgress(out int filesCopied)
        {
            bool saved = false;
            filesCopied = 0;
            long bytesCopied = 0;
            DateTime startTime = DateTime.Now;
            bool pausingEnabled = false;
            // Despite the name, the value is passed to Thread.Sleep and so is in milliseconds; it
            // has effect only while pausing is switched on.
            int pauseSeconds = 10000;
            if (pausingEnabled)
            {
                Thread.Sleep(pauseSeconds);
            }
            // Parsing the timestamp first fixes the values ArchivePath relies on for this run.
            ParseNameTimestamp();
            string siloPath = ArchivePath();
            PackArchive zipMut = null;
            try
            {
                //Create directory and get files to backup.
                System.IO.Directory.CreateDirectory(BackupSet.GetArchiveDirectory());
                List<string> filePaths = GetFilesToProcess();
                // A cancel before any write returns false without creating the archive file, so
                // there is nothing to clean up.
                if (BackupSet.ShouldCancel)
                {
                    //Cancel requested.
                    return false;
                }
                // An empty file list counts as a completed save, and no archive file is created.
                if (filePaths.Count == 0)
                {
                    //No files to back up.
                    return true;
                }
                //Create zip archive.
                PackArchive.OpenMode arm = PackArchive.OpenMode.Create;
                bool exists = ControlHelper.existsFile(siloPath, 5000);
                // Incremental runs must append to an existing archive and full runs must create a
                // new one; either mismatch throws, and the catch below marks the archive pending.
                if (IsIncremental)
                {
                    //Adding files to an archive.
                    if (exists)
                    {
                        arm = PackArchive.OpenMode.Update;
                    }
                    else
                    {
                        throw new ApplicationException(a.Messages.kkq());
                    }
                }
                else
                {
                    //Creating an archive.
                    if (exists)
                    {
                        throw new ApplicationException(a.Messages.kkr());
                    }
                    else
                    {
                        arm = PackArchive.OpenMode.Create;
                    }
                }
                zipMut = new PackArchive(siloPath, arm);
                //Write each file to archive.
                foreach (string filePath in filePaths)
                {
                    if (pausingEnabled)
                    {
                        Thread.Sleep(pauseSeconds);
                    }
                    if (BackupSet.ShouldCancel)
                    {
                        throw new ApplicationException(a.Messages.hqo());
                    }
                    // The counter is checked before each file, and passing 1000 aborts the run
                    // after the archive is closed (and, for a full backup, deleted).
                    if (items.Count > 1000) //Object's counter.
                    {
                        CleanUp(zipMut);
                        throw new ApplicationException(string.Format(a.Messages.kks(), 1000));
                    }
                    string fail = string.Empty;
                    // Overwrite is false, so a file already present in an incremental archive is
                    // not replaced. A failure with no reason text is neither counted nor recorded.
                    if (WriteEntry(zipMut, BaseName, filePath, out fail, false))
                    {
                        filesCopied++;
                        FileInfo fI = new FileInfo(filePath);
                        bytesCopied += fI.Length;
                    }
                    else if (!string.IsNullOrWhiteSpace(fail))
                    {
                        AddItem(new BackupItemRecord(BackupItemType.File, filePath, fail));
                    }
                }
                // The archive must be closed for the zip to be completed on disk before the run is
                // reported as saved.
                zipMut.Close();
                saved = true;
            }
            catch (Exception e)
            {
                CleanUp(zipMut);
                // The catch also handles the cancel exception thrown above, so a cancelled run
                // ends up pending as well.
                LogError(e);
                IsPending = true;
            }
            return saved;
        }

        /// <summary>
        /// Closes the archive medium.
        /// </summary>
        /// <param name="zipMut">The ZipMutator object managing the zip.</param>
        private void CleanUp(PackArchive zipMut)
        {
            if (zipMut != null)
            {
                zipMut.Close();
                // Only a newly created archive is deleted on failure. An incremental archive
                // already held earlier backups, so it is kept even if the update was only partly
                // done.
                if (!IsIncremental)
                {
                    ControlHelper.deleteFile(zipMut.GetPath(), true);
                }
            }
        }

        /// <summary>
        /// Gets the current size of the archive in bytes.
        /// </summary>
        /// <returns>The current size of the archive in bytes, or -1 if size cannot be reached.</returns>
        internal override long ComputeArchiveSpace()
        {
            long bytes = -1;
            string path = ArchivePath();
            try
            {
                // An archive with a stored record reports zero bytes, because its content is
                // counted with its container.
                if (HasStoredRecord())
                {
                    bytes = 0;
                }
                else if (ControlHelper.existsFile(path, 1000))
                {
                    FileInfo zFI = new FileInfo(path);
                    bytes = zFI.Length;
                }
            }
            catch (Exception) { }
            return bytes;
        }

        /// <summary>
        /// Saves a file to an archive location in the archive.
        /// </summary>
        /// <param name="zipMut">The ZipMutator object to use for the write.</param>
        /// <param name="archivePath">The ZipArchive.Entry parent path.</param>
        /// <param name="copyPath">The path to the file to back up.</param>
        /// <param name="failReason">The reason for a failed write is stored here.</param>
        /// <param name="overwrite">Whether an existing entry is overwritten.</param>
        /// <returns>A value indicating whether the file was written.</returns>
        private bool WriteEntry(PackArchive zipMut, string archivePath, string copyPath, out string failReason, bool overwrite)
        {
            bool suc = false;
            failReason = string.Empty;
            if (zipMut != null)
            {
                try
                {
                    string ext = Path.GetExtension(copyPath);
                    // Files of 20 bytes or less, and files whose extension either helper flags,
                    // are stored without compression.
                    bool deflate = new FileInfo(copyPath).Length > 20 && !ControlHelper.isCompressedFile(ext) && !ControlHelper.isMediaFile(ext);
                    zipMut.AddFile(archivePath, copyPath, deflate, overwrite);
                    suc = true;
                }
                catch (Exception e)
                {
                    failReason = e.Message;
                    AppContext.LogMessage(a.Messages.kkt() + copyPath + a.Messages.kku() + archivePath + a.Messages.kkv()
                        + zipMut.GetPath() + a.Messages.hnl() + e.Message + a.Messages.goz());
                }
                if (suc)
                {
                    // The file is recorded only after a successful write, so failed files never
                    // appear in the archive's entries.
                    CreateFileEntry(copyPath);
                }
            }
            return suc;
        }

        /// <summary>
        /// Writes a zip archive location entry to the destination.
        /// </summary>
        /// <param name="item">The archive location to write to the new file.</param>
        /// <param name="destination">The location to save the written file.</param>
        internal override void ArchiveFile(FileEntry item, string destination, bool unlock = true)
        {
            string archLoc = item.GetRoot();
            string itemPath = item.GetSourcePath();
            PackArchive zipReader = null;
            try
            {
                // With unlock true, a reader is opened and closed just for this call. Otherwise
                // the shared reader from OpenSilo is used and left open, and if OpenSilo was not
                // called it is null and the call fails; the error is logged and passed on.
                zipReader = unlock ? new PackArchive(ArchivePath(), PackArchive.OpenMode.Read) : _zipReader;
                zipReader.ExtractFile(archLoc, itemPath, destination);
                if (AppContext.settings.showDebugInfo)
                {
                    AppContext.LogMessage(a.Messages.kkw() + destination + a.Messages.kku() + archLoc + a.Messages.kkx() + itemPath + a.Messages.kky()
                        + ArchivePath() + a.Messages.gnq());
                }
            }
            catch (Exception le)
            {
                AppContext.LogMessage(a.Messages.kkz() + itemPath + a.Messages.kku() + archLoc + a.Messages.kla() + (zipReader != null ? zipReader.GetPath() : ArchivePath()) + a.Messages.hnl() + le.Message + a.Messages.goz());
                throw;
            }
            finally
            {
                if (unlock && zipReader != null)
                {
                    zipReader.Close();
                }
            }
        }

        /// <summary>
        /// Deletes an archive.
        /// </summary>
        /// <returns>A value indicating whether the archive was removed.</returns>
        protected override bool TryCreateArchive()
        {
            bool rem = true;
            string arP = ArchivePath();
            // An archive file that is already missing counts as removed.
            if (ControlHelper.existsFile(arP, 1000))
            {
                rem = ControlHelper.deleteFile(arP, true);
            }
            return rem;
        }

        /// <summary>
        /// Gets a value indicating whether the archive has item locations records.
        /// </summary>
        /// <returns>A value indicating whether the archive has item locations records.</returns>
        protected override bool TryCreateIncrementalArchive()
        {
            //Zip does not use archive record files.
            return true;
        }

        /// <summary>
        /// Gets a value indicating whether the file passed in is the same in the archive as in on the client machine.
        /// </summary>
        /// <param name="item">The item location to compare.</param>
        /// <returns>A NormeNia.FileVerifyResult value indicating how the archive item compares to the client machine's.</returns>
        internal override NormeNia.FileVerifyResult VerifyFile(FileEntry item)
        {
            NormeNia.FileVerifyResult res = NormeNia.FileVerifyResult.ArchiveMissing;
            // Without an open silo reader the result is always ArchiveMissing, so OpenSilo must be
            // called first; a missing original file throws from the FileStream.
            if (_zipReader != null)
            {
                using (FileStream sStream = new FileStream(item.GetSourcePath(), FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    res = _zipReader.CompareFile(sStream, item.GetRoot(), item.GetSourcePath());
                }
            }
            return res;
        }

        /// <summary>
        /// Opens the reader used by VerifyItem and by RestoreItem when unlock is false; it stays
        /// open until ReleaseSilo.
        /// </summary>
        internal override void OnBeforeVerify()
        {
            _zipReader = new PackArchive(ArchivePath(), PackArchive.OpenMode.Read);
        }

        /// <summary>
        /// It is safe to call more than once; the reader is cleared so that later verifies report
        /// the archive as missing.
        /// </summary>
        internal override void OnAfterVerify()
        {
            if (_zipReader != null)
            {
                _zipReader.Close();
                _zipReader = null;
            }
        }

        internal override bool HasArchiveFile()
        {
            // Both the folder and the file must exist; the helper checks the folder with the 1000
            // argument.
            return ControlHelper.DirectoryExists(Path.GetDirectoryName(ArchivePath()), 1000) && File.Exists(ArchivePath());
        }
    }
}
