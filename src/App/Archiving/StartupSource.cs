using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace App.Archiving
{
    /// <summary>
    /// The session file. Each save also leaves a dated copy in the session backup folder, where
    /// AppContext looks when the file itself fails to load (see BackupRotator).
    /// </summary>
    internal class StartupSource
    {
        private readonly string filePath;
        private readonly int maxVersions;
        private readonly string tempFolder;

        internal StartupSource(string path, int versions, string tempPath)
        {
            filePath = path;
            maxVersions = versions;
            tempFolder = tempPath;
        }

        /// <summary>
        /// The lines of the saved session; none when the file is missing or fails its check.
        /// </summary>
        internal string[] ReadLines()
        {
            string content = new Scheduling.BackupRotator(filePath, maxVersions).GetLatestBackup();
            return content.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Writes the text with the end marker that BackupRotator checks, first to the temp folder,
        /// then over the file and as a backup copy named with the UTC time stamp; only the newest
        /// copies are kept.
        /// </summary>
        internal void Save(string text)
        {
            string tempFile = Path.Combine(tempFolder, Path.GetFileName(filePath));
            File.WriteAllText(tempFile, text.Trim() + Environment.NewLine + a.Messages.gst());
            string stamp = DateTime.UtcNow.ToString(a.Messages.gsf(), CultureInfo.InvariantCulture);
            string backupPath = AppContext.SessionBackupPath();
            File.Copy(tempFile, backupPath + "." + stamp, true);
            File.Copy(tempFile, filePath, true);
            File.Delete(tempFile);
            foreach (string old in Directory.GetFiles(Path.GetDirectoryName(backupPath), Path.GetFileName(backupPath) + ".*").OrderByDescending(name => name, StringComparer.Ordinal).Skip(maxVersions))
            {
                File.Delete(old);
            }
        }
    }
}
