using System;
using System.IO;
using a;
using NormeNia;

namespace App.Archiving
{
    /// <summary>
    /// One file of an archive's index: the run it belongs to, its position in that run's index,
    /// and the size and write time the file had when it was archived.
    /// </summary>
    internal class FileEntry
    {
        // Owning archive run
        internal BackupArchive Archive;
        // Position in the owning archive's index
        internal int IndexPosition;
        // Size in bytes when archived
        internal long Size;
        // Last write time when archived
        internal DateTime LastWriteTime;
        // Stored name: the run's base name, the path separator, then the full source path
        internal string StoredName = string.Empty;
        // Compressed size in a zip archive, read from the zip when the archive is loaded
        internal long CompressedSize;

        /// <summary>
        /// Restores this file to the destination through its archive; with openArchive false the
        /// archive's shared reader is used.
        /// </summary>
        internal void RestoreTo(string destination, bool openArchive)
        {
            Archive.ArchiveFile(this, destination, openArchive);
        }

        /// <summary>
        /// The full source path the file was archived from.
        /// </summary>
        internal string GetSourcePath()
        {
            int separator = StoredName.IndexOf(Messages.gsm());
            if (separator < 0)
            {
                return StoredName;
            }

            return StoredName.Substring(separator + Messages.gsm().Length);
        }

        /// <summary>
        /// The file name without its folder.
        /// </summary>
        internal string GetFileName()
        {
            return Path.GetFileName(GetSourcePath());
        }

        /// <summary>
        /// The file extension, which keys the file-type icon and label.
        /// </summary>
        internal string GetExtension()
        {
            return Path.GetExtension(GetSourcePath());
        }

        /// <summary>
        /// The folder the file was archived from.
        /// </summary>
        internal string GetFolder()
        {
            return Path.GetDirectoryName(GetSourcePath());
        }

        /// <summary>
        /// The root the file is stored under in its archive, the run's base name.
        /// </summary>
        internal string GetRoot()
        {
            int separator = StoredName.IndexOf(Messages.gsm());
            if (separator < 0)
            {
                return string.Empty;
            }

            return StoredName.Substring(0, separator);
        }

        /// <summary>
        /// The time of the backup run that archived the file.
        /// </summary>
        internal DateTime GetRunTime()
        {
            return Archive.Timestamp;
        }

        /// <summary>
        /// The archive file or folder that holds the file.
        /// </summary>
        internal string GetLocation()
        {
            return Archive.ArchivePath();
        }

        internal BackupSet.ArchiveType GetArchiveType()
        {
            return Archive.ArchiveKind;
        }
    }
}
