/*
 * Gives ZIP entry names backslash separators and finds entries by a path given with either
 * separator.
 */
using System.IO.Compression;

namespace Scheduling
{
    internal static class ZipArchiveExtensions
    {
        internal static string GetWindowsPath(this ZipArchiveEntry entry)
        {
            return entry.FullName.Replace('/', '\\');
        }

        /// <summary>
        /// Scans entries in order and returns the first whose backslash form matches path, compared
        /// by TextFormatter.AreEqual after the path's forward slashes are converted. Returns null
        /// when none match.
        /// </summary>
        internal static ZipArchiveEntry FindEntry(this ZipArchive archive, string path)
        {
            ZipArchiveEntry found = null;
            foreach (var entry in archive.Entries)
            {
                if (TextFormatter.AreEqual(entry.GetWindowsPath(), true, path.Replace('/', '\\')))
                {
                    found = entry;
                    break;
                }
            }

            return found;
        }
    }
}
