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
    /// Represents an archive that stores backups in directory form on the file system.
    /// </summary>
    internal class FolderArchive : BackupArchive
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="archiveType">The archive type of the archive item.</param>
        internal FolderArchive(string archiveType) : base(archiveType) { }

        /// <summary>
        /// Constructor for existing archives.
        /// </summary>
        /// <param name="archiveType">The archive type of the archive item.</param>
        /// <param name="valid">Whether the new archive item was loaded from a valid archive.</param>
        /// <param name="backupDate">The date of the backup.</param>
        /// <param name="backupSet">The backup set that this archive is a part of.</param>
        internal FolderArchive(string archiveType, bool valid, DateTime backupDate, BackupSet backupSet) : base(archiveType, valid, backupDate, backupSet) { }

        /// <summary>
        /// Constructor for new archives. Date passed in should be shared by all archives created for a BackupSet.
        /// </summary>
        /// <param name="archiveType">The archive type of backup item.</param>
        /// <param name="siloPath">The file path to where the archive will be saved to.</param>
        /// <param name="mirrored">Whether the backup is mirrored.</param>
        /// <param name="backupSet">The backup set that this archive is a part of.</param>
        internal FolderArchive(string archiveType, string siloPath, bool mirrored, BackupSet backupSet) : base(archiveType, siloPath, mirrored, BackupSet.ArchiveType.Folder, backupSet) { }

        /// <summary>
        /// Copies the collected files to back up into the archive folder.
        /// </summary>
        /// <param name="filesCopied">The number of files copied.</param>
        /// <returns>A value indicating whether the save is complete.</returns>
        internal override bool TryGetProgress(out int filesCopied)
        {
            bool saved = false;
            filesCopied = 0;
            DateTime startTime = DateTime.Now;
            bool pausingEnabled = false;
            int pauseSeconds = 12000;
            if (pausingEnabled)
            {
                Thread.Sleep(pauseSeconds);
            }
            //Get directories and paths.
            DateTime sharedDate = ParseNameTimestamp();
            string archiveParentDir = ArchivePath();
            try
            {
                //Create archive directory and get files to backup.
                System.IO.Directory.CreateDirectory(archiveParentDir);
                List<string> filePaths;
                filePaths = filePaths = GetFilesToProcess();
                if (BackupSet.ShouldCancel)
                {
                    //Cancel requested.
                    return false;
                }
                // An empty file list counts as a completed save; the empty archive folder created
                // above is left in place.
                if (filePaths.Count == 0)
                {
                    //No files to back up.
                    return true;
                }
                long backupBytes = 0;
                for (int i = 0; i < filePaths.Count; i++)
                {
                    if (pausingEnabled)
                    {
                        Thread.Sleep(pauseSeconds);
                    }
                    if (BackupSet.ShouldCancel)
                    {
                        throw new ApplicationException(a.Messages.hqo());
                    }
                    //Copy file.
                    if (items.Count > 1000) //Object's counter.
                    {
                        CleanUp(archiveParentDir);
                        throw new ApplicationException(string.Format(a.Messages.kks(), 1000));
                    }
                    string filePath = filePaths[i];
                    string fail = string.Empty;
                    if (BackupFile(archiveParentDir, sharedDate, filePath, out fail))
                    {
                        filesCopied++;
                        FileInfo fI = new FileInfo(filePath);
                        backupBytes += fI.Length;
                    }
                    else if (!string.IsNullOrWhiteSpace(fail))
                    {
                        AddItem(new BackupItemRecord(BackupItemType.File, filePath, fail));
                    }
                }
                //Create directory map.
                if (DirectoryFormat == BackupSet.ArchiveDirectoryFormat.Indexed && Index.EntryCount() > 0)
                {
                    string amText = GetIndexLabel();
                    File.WriteAllText(Path.Combine(archiveParentDir, BaseName, a.Messages.khj()), amText);
                }
                saved = true;
            }
            catch (Exception e)
            {
                CleanUp(archiveParentDir);
                LogError(e);
                IsPending = true;
            }
            return saved;
        }

        /// <summary>
        /// Saves a record of the backup to the location specified.
        /// </summary>
        /// <param name="archiveParentDir">The directory to save the file in.</param>
        /// <param name="sharedDate">The backup date.</param>
        /// <param name="fileToBack">The files to write the record for.</param>
        /// <param name="failReason">The fail reason is stored here.</param>
        private bool BackupFile(string archiveParentDir, DateTime sharedDate, string fileToBack, out string failReason)
        {
            failReason = string.Empty;
            bool suc = MirrorFile(archiveParentDir, sharedDate, fileToBack, out failReason);
            if (suc)
            {
                CreateFileEntry(fileToBack);
            }
            return suc;
        }

        /// <summary>
        /// Escapes the root of a file path so that it can be used inside the archive folder.
        /// </summary>
        /// <param name="archiveEscaped">The file path to escape.</param>
        /// <returns>The file path with its root escaped.</returns>
        internal static string ToEscapedPath(string archiveEscaped)
        {
            // A path is escaped only when it has a separator after its first character. The root,
            // for example "C:\", is URI-escaped so the drive becomes one safe folder name;
            // "C:\a\b" becomes "C%3A%5C" combined with "a\b".
            if (archiveEscaped.IndexOf(Path.DirectorySeparatorChar) > 0)
            {
                string acRt = Path.GetPathRoot(archiveEscaped);
                string wPr = archiveEscaped.Substring(acRt.Length);
                return Path.Combine(Uri.EscapeDataString(acRt), wPr);
            }
            return archiveEscaped;
        }

        /// <summary>
        /// Reverses ToEscapedPath, unescaping the root of an archived file path.
        /// </summary>
        /// <param name="backItemPath">The archive escaped file path.</param>
        /// <returns>The file path in the client file system.</returns>
        internal static string FromEscapedPath(string backItemPath)
        {
            int i1 = backItemPath.IndexOf(Path.DirectorySeparatorChar);
            // The first segment is taken as the escaped root, and a separator is restored after
            // unescaping so that Path.Combine yields "C:\a\b" rather than a drive-relative
            // "C:a\b".
            if (i1 > 0)
            {
                string root = backItemPath.Substring(0, i1);
                string dataPath = backItemPath.Substring(i1 + 1);
                string unescapedPath = Uri.UnescapeDataString(root);
                if (unescapedPath[unescapedPath.Length - 1] != Path.DirectorySeparatorChar) { unescapedPath += Path.DirectorySeparatorChar; }
                return Path.Combine(unescapedPath, dataPath);
            }
            return backItemPath;
        }

        /// <summary>
        /// Copies a file to mirror record target.
        /// </summary>
        /// <param name="arcBackParentDir">The folder containing files backed up.</param>
        /// <param name="backupDate">The date the backup was made.</param>
        /// <param name="fileToBack">The file to create a record of.</param>
        /// <param name="failReason">If fails, reason is returned.</param>
        private bool MirrorFile(string arcBackParentDir, DateTime backupDate, string fileToBack, out string failReason)
        {
            bool suc = false;
            failReason = string.Empty;
            try
            {
                string backupDateText = backupDate.ToString(a.Messages.gsf());
                string escapesPath = BuildItemPath(backupDateText, fileToBack);
                string fileToBackupRecord = Path.Combine(arcBackParentDir, escapesPath);
                System.IO.Directory.CreateDirectory(Path.GetDirectoryName(fileToBackupRecord));
                // An existing copy is never overwritten; in that case the method returns false
                // with no reason, so the caller neither counts the file nor records a failure.
                if (!ControlHelper.existsFile(fileToBackupRecord, 1000))
                {
                    File.Copy(fileToBack, fileToBackupRecord);
                    suc = true;
                }
            }
            catch (Exception e)
            {
                failReason = e.Message;
                AppContext.LogMessage(a.Messages.kkt() + fileToBack + a.Messages.klb() + arcBackParentDir + a.Messages.hnl() + e.Message + a.Messages.goz());
            }
            return suc;
        }

        /// <summary>
        /// Deletes a failed current backup from the location specified.
        /// </summary>
        /// <param name="archiveParentDir">The backup file to cleanup.</param>
        private void CleanUp(string archiveParentDir)
        {
            try
            {
                // A full run's folder is deleted recursively; an incremental run removes only its
                // own subfolder, since the folder holds the runs it builds on. A failure is only logged.
                System.IO.Directory.Delete(IsIncremental ? Path.Combine(archiveParentDir, BaseName) : archiveParentDir, true);
            }
            catch (Exception e)
            {
                AppContext.LogMessage(a.Messages.klc() + GetModeLabel(true) + a.Messages.hor() + BackupSet.Name + a.Messages.kld() + e.Message + a.Messages.goz());
            }
        }

        /// <summary>
        /// Gets the current size of the archive in bytes.
        /// </summary>
        /// <returns>The current size of the archive in bytes, or -1 if size cannot be reached.</returns>
        internal override long ComputeArchiveSpace()
        {
            long bytes = -1;
            // An archive with a stored record reports zero bytes, just as the zip form does.
            if (HasStoredRecord())
            {
                bytes = 0;
            }
            else
            {
                try
                {
                    string path = ArchivePath();
                    if (ControlHelper.DirectoryExists(path) && ControlHelper.DirectoryExists(path, 1000))
                    {
                        //Get file sizes.
                        bytes = 0;
                        string[] files = System.IO.Directory.GetFiles(path, a.Messages.gsg(), System.IO.SearchOption.AllDirectories);
                        foreach (string nm in files)
                        {
                            try
                            {
                                // Files that cannot be read are skipped, so the total can come out
                                // lower than the real size and never fails as a whole.
                                bytes += new FileInfo(nm).Length;
                            }
                            catch (Exception) { }
                        }
                    }
                }
                catch (Exception) { }
            }
            return bytes;
        }

        internal override void OnAfterVerify()
        {
        }

        /// <summary>
        /// Deletes an archive.
        /// </summary>
        /// <returns>A value indicating whether the archive was removed.</returns>
        protected override bool TryCreateArchive()
        {
            bool rem = true;
            string arP = ArchivePath();
            if (ControlHelper.DirectoryExists(arP, 1000))
            {
                // The helper is called on the folder before the recursive delete; if the folder is
                // missing, this still reports success.
                ControlHelper.ClearReadOnly(arP);
                Directory.Delete(arP, true);
            }
            return rem;
        }

        /// <summary>
        /// Deletes the archive's item location folder.
        /// </summary>
        /// <returns>A value indicating whether the folder was removed or the archive was empty.</returns>
        protected override bool TryCreateIncrementalArchive()
        {
            bool can = false;
            string arp = Path.Combine(ArchivePath(), BaseName);
            if (ControlHelper.DirectoryExists(arp, 1000))
            {
                ControlHelper.ClearReadOnly(arp);
                Directory.Delete(arp, true);
                can = true;
            }
            else if (IsIncremental && TotalFileSize == 0)
            {
                //Archive was empty.
                can = true;
            }
            else
            {
                AppContext.LogMessage(a.Messages.kle() + arp + a.Messages.hnz());
            }
            return can;
        }

        /// <summary>
        /// Writes an archive location from this archive to a destination.
        /// </summary>
        /// <param name="item">The archive location to write from this archive.</param>
        /// <param name="destination">The destination to write the archive location to.</param>
        internal override void ArchiveFile(FileEntry item, string destination, bool permissive = true)
        {
            string iP = GetItemPath(item);
            string parDir = ArchivePath();
            string fullP = Path.Combine(parDir, iP);
            // File.Copy does not overwrite, so an existing destination throws; unlike the zip
            // form, errors here reach the caller.
            Directory.CreateDirectory(Path.GetDirectoryName(destination));
            File.Copy(fullP, destination);
            if (AppContext.settings.showDebugInfo)
            {
                AppContext.LogMessage(a.Messages.kkw() + destination + a.Messages.klf() + fullP + a.Messages.gnq());
            }
        }

        /// <summary>
        /// Gets a value indicating whether the file passed in is the same in the archive as in on the client machine.
        /// </summary>
        /// <param name="item">The archive location to compare.</param>
        /// <returns>A value indicating how the file compares to the instance of the file of the client machine.</returns>
        internal override NormeNia.FileVerifyResult VerifyFile(FileEntry item)
        {
            NormeNia.FileVerifyResult valid = NormeNia.FileVerifyResult.ArchiveFileMissing;
            string iP = GetItemPath(item);
            if (!string.IsNullOrEmpty(iP))
            {
                string fullP = Path.Combine(ArchivePath(), iP);
                if (ControlHelper.existsFile(fullP, 1000))
                {
                    using (FileStream bS = new FileStream(item.GetSourcePath(), FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        using (FileStream dS = new FileStream(fullP, FileMode.Open, FileAccess.Read, FileShare.Read))
                        {
                            // A length mismatch is settled without reading content; the byte
                            // comparison runs only when the sizes are equal.
                            valid = bS.Length == dS.Length && ControlHelper.compareStream(bS, dS) ? NormeNia.FileVerifyResult.Success : NormeNia.FileVerifyResult.ArchiveFileInvalid;
                        }
                    }
                }
            }
            return valid;
        }

        internal override bool HasArchiveFile()
        {
            return ControlHelper.DirectoryExists(ArchivePath(), 1000);
        }
    }
}
