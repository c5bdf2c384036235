using System;
using System.Globalization;
using System.IO;

namespace App.Archiving
{
    /// <summary>
    /// The session file. Each save also leaves a dated copy beside the file, and reading takes the
    /// newest copy that passes its check, else the file itself (see BackupRotator).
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
        /// The lines of the saved session; none when there is no valid copy.
        /// </summary>
        internal string[] ReadLines()
        {
            string content = new Scheduling.BackupRotator(filePath, maxVersions).GetLatestBackup();
            return content.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Writes the text with the end marker that BackupRotator checks, first to the temp folder,
        /// then over the file and as a copy named with the UTC time stamp.
        /// </summary>
        internal void Save(string text)
        {
            string tempFile = Path.Combine(tempFolder, Path.GetFileName(filePath));
            File.WriteAllText(tempFile, text.Trim() + Environment.NewLine + a.Messages.gst());
            string stamp = DateTime.UtcNow.ToString(a.Messages.gsf(), CultureInfo.InvariantCulture);
            File.Copy(tempFile, filePath + "." + stamp, true);
            File.Copy(tempFile, filePath, true);
            File.Delete(tempFile);
        }
    }
}
