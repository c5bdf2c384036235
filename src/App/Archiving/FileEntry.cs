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
        internal BackupArchive crb;
        // Position in the owning archive's index
        internal int crc;
        // Size in bytes when archived
        internal long crd;
        // Last write time when archived
        internal DateTime crf;
        // Stored name: the run's base name, the path separator, then the full source path
        internal string crg = string.Empty;
        // Compressed size in a zip archive, read from the zip when the archive is loaded
        internal long CompressedSize;

        /// <summary>
        /// Restores this file to the destination through its archive; with openArchive false the
        /// archive's shared reader is used.
        /// </summary>
        internal void crh(string destination, bool openArchive)
        {
            crb.ArchiveFile(this, destination, openArchive);
        }

        /// <summary>
        /// The full source path the file was archived from.
        /// </summary>
        internal string crj()
        {
            int separator = crg.IndexOf(Messages.gsm());
            if (separator < 0)
            {
                return crg;
            }

            return crg.Substring(separator + Messages.gsm().Length);
        }

        /// <summary>
        /// The file name without its folder.
        /// </summary>
        internal string crk()
        {
            return Path.GetFileName(crj());
        }

        /// <summary>
        /// The file extension, which keys the file-type icon and label.
        /// </summary>
        internal string crl()
        {
            return Path.GetExtension(crj());
        }

        /// <summary>
        /// The folder the file was archived from.
        /// </summary>
        internal string crm()
        {
            return Path.GetDirectoryName(crj());
        }

        /// <summary>
        /// The root the file is stored under in its archive, the run's base name.
        /// </summary>
        internal string cro()
        {
            int separator = crg.IndexOf(Messages.gsm());
            if (separator < 0)
            {
                return string.Empty;
            }

            return crg.Substring(0, separator);
        }

        /// <summary>
        /// The time of the backup run that archived the file.
        /// </summary>
        internal DateTime crp()
        {
            return crb.Timestamp;
        }

        /// <summary>
        /// The archive file or folder that holds the file.
        /// </summary>
        internal string GetLocation()
        {
            return crb.ArchivePath();
        }

        internal BackupSet.ArchiveType GetArchiveType()
        {
            return crb.ArchiveKind;
        }
    }
}
