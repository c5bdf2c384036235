using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using App.Archiving;
using ArchiveStorage;
using NormeNia;

namespace Scheduling
{
    /// <summary>
    /// File, path, size and control helpers shared by the archives, the grids and the dialogs.
    /// Checks that take a number of milliseconds give up and answer false when the file system
    /// (a sleeping disk, an unreachable share) does not answer within that time.
    /// </summary>
    internal static class ControlHelper
    {
        private const uint ShellIconFlag = 0x100;
        private const uint ShellTypeNameFlag = 0x400;
        private const uint ShellSmallIconFlag = 0x1;
        private const uint ShellUseAttributesFlag = 0x10;
        private const uint DirectoryAttribute = 0x10;
        private const uint NormalAttribute = 0x80;

        private static readonly string[] CompressedExtensions =
        {
            ".7z", ".arj", ".bz2", ".cab", ".gz", ".jar", ".lzh", ".rar", ".tgz", ".xz", ".z", ".zipx",
            ".docx", ".xlsx", ".pptx", ".odt", ".ods", ".odp", ".epub", ".apk", ".msi"
        };

        private static readonly string[] MediaExtensions =
        {
            ".jpg", ".jpeg", ".png", ".gif", ".webp", ".heic", ".mp3", ".aac", ".m4a", ".ogg", ".oga",
            ".flac", ".wma", ".mp4", ".m4v", ".mov", ".avi", ".mkv", ".wmv", ".webm", ".mpg", ".mpeg"
        };

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct ShellFileInfo
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SHGetFileInfo(string path, uint attributes, ref ShellFileInfo info, uint size, uint flags);

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr icon);

        [DllImport("mpr.dll", CharSet = CharSet.Auto)]
        private static extern int WNetGetConnection(string localName, StringBuilder remoteName, ref int length);

        private static bool IsWindows
        {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT; }
        }

        /// <summary>
        /// Runs the check on a worker thread; false when it throws or does not end in time.
        /// </summary>
        private static bool CheckWithin(Func<bool> check, int milliseconds)
        {
            Task<bool> task = Task.Run(() =>
            {
                try
                {
                    return check();
                }
                catch (Exception)
                {
                    return false;
                }
            });
            return task.Wait(milliseconds) && task.Result;
        }

        // Existence and availability

        internal static bool existsFile(string path, int milliseconds)
        {
            return CheckWithin(() => File.Exists(path), milliseconds);
        }

        internal static bool DirectoryExists(string path, int milliseconds)
        {
            return CheckWithin(() => Directory.Exists(path), milliseconds);
        }

        internal static bool DirectoryExists(string path)
        {
            return Directory.Exists(path);
        }

        /// <summary>
        /// The file's details, or null when it does not exist or does not answer in time.
        /// </summary>
        internal static FileInfo GetFileInfo(string path, int milliseconds)
        {
            FileInfo info = null;
            if (existsFile(path, milliseconds))
            {
                info = new FileInfo(path);
            }

            return info;
        }

        internal static bool IsPathAvailable(string path)
        {
            return File.Exists(path) || Directory.Exists(path);
        }

        internal static bool IsFileReadable(string path, int milliseconds)
        {
            return CheckWithin(() =>
            {
                using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    return true;
                }
            }, milliseconds);
        }

        // Sizes and times of files and folders

        /// <summary>
        /// The file's length, or -1 when it cannot be read.
        /// </summary>
        internal static long GetFileSize(string path)
        {
            try
            {
                return new FileInfo(path).Length;
            }
            catch (Exception)
            {
                return -1L;
            }
        }

        /// <summary>
        /// The file's length, or 0 when it does not answer within the time.
        /// </summary>
        internal static long GetFileSize(string path, int milliseconds)
        {
            return existsFile(path, milliseconds) ? Math.Max(GetFileSize(path), 0L) : 0L;
        }

        internal static DateTime GetLastWriteTime(string path)
        {
            return File.GetLastWriteTime(path);
        }

        /// <summary>
        /// The total length of the files in the folder; files that cannot be read are left out.
        /// </summary>
        internal static long GetDirectorySize(string path, bool includeSubfolders)
        {
            long total = 0L;
            SearchOption option = includeSubfolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
            foreach (string file in Directory.GetFiles(path, Messages.AllFilesPattern(), option))
            {
                try
                {
                    total += new FileInfo(file).Length;
                }
                catch (Exception)
                {
                }
            }

            return total;
        }

        internal static long GetFolderSize(string path, bool includeSubfolders)
        {
            return Directory.Exists(path) ? GetDirectorySize(path, includeSubfolders) : 0L;
        }

        // Changing files and folders

        /// <summary>
        /// Deletes the file; with force a read-only file is deleted too. A missing file counts as
        /// deleted.
        /// </summary>
        internal static bool deleteFile(string path, bool force)
        {
            try
            {
                if (File.Exists(path))
                {
                    if (force)
                    {
                        File.SetAttributes(path, FileAttributes.Normal);
                    }

                    File.Delete(path);
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Clears the read-only flag of every file and folder below the folder, so that a
        /// recursive delete can remove them.
        /// </summary>
        internal static void ClearReadOnly(string path)
        {
            foreach (string entry in Directory.GetFileSystemEntries(path, Messages.AllFilesPattern(), SearchOption.AllDirectories))
            {
                FileAttributes attributes = File.GetAttributes(entry);
                if ((attributes & FileAttributes.ReadOnly) != 0)
                {
                    File.SetAttributes(entry, attributes & ~FileAttributes.ReadOnly);
                }
            }
        }

        internal static bool MoveFile(string source, string destination, bool overwrite)
        {
            try
            {
                if (overwrite && File.Exists(destination))
                {
                    File.Delete(destination);
                }

                File.Move(source, destination);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Renames a folder, also when only the case of its name changes (which a direct move
        /// refuses): the folder goes through a temporary name. A missing folder needs no rename.
        /// </summary>
        internal static bool RenameDirectory(string source, string destination)
        {
            try
            {
                if (!Directory.Exists(source) || string.Equals(source, destination, StringComparison.Ordinal))
                {
                    return true;
                }

                string temporary = source.TrimEnd(Path.DirectorySeparatorChar) + Guid.NewGuid().ToString("N");
                Directory.Move(source, temporary);
                Directory.Move(temporary, destination);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Compares the two streams byte by byte from their current positions.
        /// </summary>
        internal static bool compareStream(Stream first, Stream second)
        {
            byte[] firstBuffer = new byte[81920];
            byte[] secondBuffer = new byte[81920];
            while (true)
            {
                int firstCount = ReadFull(first, firstBuffer);
                int secondCount = ReadFull(second, secondBuffer);
                if (firstCount != secondCount)
                {
                    return false;
                }

                if (firstCount == 0)
                {
                    return true;
                }

                for (int i = 0; i < firstCount; i++)
                {
                    if (firstBuffer[i] != secondBuffer[i])
                    {
                        return false;
                    }
                }
            }
        }

        private static int ReadFull(Stream stream, byte[] buffer)
        {
            int total = 0;
            int count;
            while (total < buffer.Length && (count = stream.Read(buffer, total, buffer.Length - total)) > 0)
            {
                total += count;
            }

            return total;
        }

        // Paths

        /// <summary>
        /// Separators made uniform, repeated separators joined (a leading UNC pair kept) and a
        /// trailing separator dropped unless the path is a root.
        /// </summary>
        internal static string NormalizePath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }

            char separator = Path.DirectorySeparatorChar;
            string uniform = path.Replace('/', separator).Replace('\\', separator);
            bool unc = uniform.Length > 1 && uniform[0] == separator && uniform[1] == separator;
            StringBuilder result = new StringBuilder(uniform.Length);
            foreach (char c in uniform)
            {
                if (c != separator || result.Length == 0 || result[result.Length - 1] != separator)
                {
                    result.Append(c);
                }
            }

            if (unc)
            {
                result.Insert(0, separator);
            }

            string normalized = result.ToString();
            string trimmed = normalized.TrimEnd(separator);
            if (trimmed.Length == 0 || trimmed.EndsWith(Path.VolumeSeparatorChar.ToString(), StringComparison.Ordinal))
            {
                return normalized;
            }

            return trimmed;
        }

        /// <summary>
        /// The non-empty segments of the path, split at either separator.
        /// </summary>
        internal static string[] SplitPath(string path)
        {
            return path.Split(new char[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// The first segment of the path, or an empty string.
        /// </summary>
        internal static string GetRootId(string path)
        {
            string[] segments = SplitPath(path);
            return segments.Length > 0 ? segments[0] : string.Empty;
        }

        /// <summary>
        /// The path without its first segment.
        /// </summary>
        internal static string WithoutFirstSegment(string path)
        {
            string[] segments = SplitPath(path);
            return segments.Length > 1
                ? string.Join(Path.DirectorySeparatorChar.ToString(), segments, 1, segments.Length - 1)
                : string.Empty;
        }

        internal static bool IsGuid(string text)
        {
            return Guid.TryParse(text, out _);
        }

        /// <summary>
        /// The drive or share the path starts with, for example "C:\" or "\\server\share"; an
        /// empty path has an empty root.
        /// </summary>
        internal static string GetRoot(string path)
        {
            if (!string.IsNullOrEmpty(path) && IsNetworkShare(path))
            {
                // Only Windows knows share roots; elsewhere GetPathRoot gives none.
                string[] segments = SplitPath(path);
                return segments.Length < 2 ? path : @"\\" + segments[0] + @"\" + segments[1];
            }
            return string.IsNullOrEmpty(path) ? string.Empty : Path.GetPathRoot(path);
        }

        /// <summary>
        /// Whether the path names a network share (\\server\share).
        /// </summary>
        internal static bool IsNetworkShare(string path)
        {
            return path.StartsWith(@"\\", StringComparison.Ordinal);
        }

        /// <summary>
        /// A path on a mapped network drive as the share path it stands for; any other path is
        /// returned unchanged.
        /// </summary>
        internal static string _ToUNCPath(string path)
        {
            if (!IsWindows || string.IsNullOrEmpty(path) || path.Length < 2 || path[1] != Path.VolumeSeparatorChar)
            {
                return path;
            }

            string drive = path.Substring(0, 2);
            if (new DriveInfo(drive).DriveType != DriveType.Network)
            {
                return path;
            }

            StringBuilder remote = new StringBuilder(1024);
            int length = remote.Capacity;
            if (WNetGetConnection(drive, remote, ref length) != 0)
            {
                return path;
            }

            return remote.ToString().TrimEnd('\\') + path.Substring(2);
        }

        private static string ComparablePath(string path)
        {
            return NormalizePath(path).Replace('/', '\\').TrimEnd('\\').ToUpperInvariant();
        }

        /// <summary>
        /// Whether the two paths name the same place, ignoring case and separator style.
        /// </summary>
        internal static bool IsSamePath(string first, string second)
        {
            return ComparablePath(first) == ComparablePath(second);
        }

        /// <summary>
        /// Whether the path is the folder itself or lies anywhere below it.
        /// </summary>
        internal static bool IsSubPath(string path, string folder)
        {
            string child = ComparablePath(path);
            string parent = ComparablePath(folder);
            return child == parent || child.StartsWith(parent + "\\", StringComparison.Ordinal);
        }

        /// <summary>
        /// Escapes the source path's root for a Folder archive in the Full layout (as
        /// FolderArchive.ToEscapedPath does) and normalises the result; a path already below the
        /// archive root is only normalised.
        /// </summary>
        internal static string EscapeRoot(string path)
        {
            return NormalizePath(FolderArchive.ToEscapedPath(path));
        }

        internal static bool IsValidFileName(string name)
        {
            return !string.IsNullOrWhiteSpace(name)
                && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                && name != "." && name != "..";
        }

        /// <summary>
        /// A storage path has to be complete: a drive with its root folder, a share, or on other
        /// systems a path from the file system root.
        /// </summary>
        internal static bool IsPathOkForFileStorage(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }

            bool drivePath = path.Length >= 3 && char.IsLetter(path[0]) && path[1] == ':' && (path[2] == '\\' || path[2] == '/');
            bool sharePath = path.Length > 2 && IsNetworkShare(path) && GetRootId(path).Length > 0;
            bool rootedPath = !IsWindows && path[0] == '/';
            return drivePath || sharePath || rootedPath;
        }

        /// <summary>
        /// No character that a path or, below the root, a folder name may not hold.
        /// </summary>
        internal static bool HasValidPathSyntax(string path)
        {
            if (path.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
            {
                return false;
            }

            string root;
            try
            {
                root = Path.GetPathRoot(path) ?? string.Empty;
            }
            catch (Exception)
            {
                return false;
            }

            foreach (string segment in SplitPath(path.Substring(root.Length)))
            {
                if (!IsValidFileName(segment))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Whether the system accepts the path as a full path (length, form).
        /// </summary>
        internal static bool CheckValidPath(string path)
        {
            try
            {
                return !string.IsNullOrEmpty(Path.GetFullPath(path));
            }
            catch (Exception)
            {
                return false;
            }
        }

        // Kinds of files

        private static bool HasExtension(string extension, IEnumerable<string> extensions)
        {
            foreach (string candidate in extensions)
            {
                if (string.Equals(extension, candidate, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Whether files with this extension are compressed already, so deflating them gains
        /// little.
        /// </summary>
        internal static bool isCompressedFile(string extension)
        {
            return HasExtension(extension, CompressedExtensions)
                || HasExtension(extension, new string[] { BackupSet.ArchiveType.Zip.ToFileSuffix(), BackupSet.ArchiveType.Silo.ToFileSuffix() });
        }

        /// <summary>
        /// Whether files with this extension hold compressed pictures, sound or video.
        /// </summary>
        internal static bool isMediaFile(string extension)
        {
            return HasExtension(extension, MediaExtensions);
        }

        /// <summary>
        /// Whether the path is a Silo archive file.
        /// </summary>
        internal static bool IsSiloFile(string path)
        {
            return File.Exists(path) && HasExtension(Path.GetExtension(path), new string[] { BackupSet.ArchiveType.Silo.ToFileSuffix() });
        }

        /// <summary>
        /// Whether the path is a Zip archive file.
        /// </summary>
        internal static bool IsZipFile(string path)
        {
            return File.Exists(path) && HasExtension(Path.GetExtension(path), new string[] { BackupSet.ArchiveType.Zip.ToFileSuffix() });
        }

        /// <summary>
        /// Whether the entry is an archive: a Zip or Silo file, or a Folder archive (a folder
        /// without extension).
        /// </summary>
        internal static bool IsArchiveFile(string path)
        {
            if (Directory.Exists(path))
            {
                return string.IsNullOrEmpty(Path.GetExtension(path));
            }

            return IsSiloFile(path) || IsZipFile(path);
        }

        /// <summary>
        /// Whether the archive type text names an archive kept in one file (Zip or Silo).
        /// </summary>
        internal static bool IsExcludableArchive(string archiveType)
        {
            return Enum.TryParse(archiveType, true, out BackupSet.ArchiveType type)
                && (type == BackupSet.ArchiveType.Zip || type == BackupSet.ArchiveType.Silo);
        }

        // Size texts

        /// <summary>
        /// The size in the largest unit that keeps the number at 1 or more.
        /// </summary>
        internal static string formatLargeFileSize(double bytes, int decimals = 2)
        {
            string[] units = { Messages.SizeUnit1(), Messages.SizeUnit2(), Messages.SizeUnit3() };
            if (Math.Abs(bytes) < 1024d)
            {
                return bytes.ToString("N0", CultureInfo.CurrentCulture) + Messages.Space + Messages.Bytes();
            }

            double value = bytes / 1024d;
            int unit = 0;
            while (Math.Abs(value) >= 1024d && unit < units.Length - 1)
            {
                value /= 1024d;
                unit++;
            }

            return value.ToString("N" + decimals, CultureInfo.CurrentCulture) + Messages.Space + units[unit];
        }

        /// <summary>
        /// The size always in the same unit, so that sizes read and order alike down a column.
        /// </summary>
        internal static string GetSortableSizeString(long bytes, int decimals)
        {
            return (bytes / 1024d).ToString("N" + decimals, CultureInfo.CurrentCulture) + Messages.Space + Messages.SizeUnit1();
        }

        /// <summary>
        /// A number with thousands grouping and the given number of decimals.
        /// </summary>
        internal static string FormatNumber(double value, int decimals)
        {
            return value.ToString("N" + decimals, CultureInfo.CurrentCulture);
        }

        // Dates

        /// <summary>
        /// The time an archive's base name (a timestamp) stands for, or DateTime.MinValue when the
        /// name is not one.
        /// </summary>
        internal static DateTime ParseTimeStamp(string baseName)
        {
            DateTime result;
            if (!DateTime.TryParseExact(baseName, Messages.gsf(), CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out result))
            {
                result = DateTime.MinValue;
            }

            return result;
        }

        /// <summary>
        /// A run date: an archive timestamp (as the last run's base name gives it) or an invariant
        /// date and time.
        /// </summary>
        internal static DateTime ParseDate(string text)
        {
            DateTime result = ParseTimeStamp(text);
            if (result == DateTime.MinValue)
            {
                result = DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            }

            return result;
        }

        /// <summary>
        /// The start of the next day that falls on the named weekday, today included.
        /// </summary>
        internal static DateTime GetNextDateTimeByWeekday(string weekday)
        {
            DayOfWeek day = (DayOfWeek)Enum.Parse(typeof(DayOfWeek), weekday.Trim(), true);
            DateTime today = DateTime.Today;
            return today.AddDays(((int)day - (int)today.DayOfWeek + 7) % 7);
        }

        // Program and shell

        internal static Version GetAppVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version;
        }

        /// <summary>
        /// The version written on the first line of the archive side files.
        /// </summary>
        internal static string GetSideFileVersion()
        {
            return GetAppVersion().ToString();
        }

        /// <summary>
        /// Opens the file or folder with the program the system associates with it.
        /// </summary>
        internal static bool OpenPath(string path)
        {
            try
            {
                Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        internal static bool OpenFolder(string path)
        {
            return Directory.Exists(path) && OpenPath(path);
        }

        internal static bool OpenArchive(BackupArchive archive)
        {
            return OpenPath(archive.ArchivePath());
        }

        /// <summary>
        /// Opens an existing file or folder.
        /// </summary>
        internal static bool OpenExisting(string path)
        {
            return IsPathAvailable(path) && OpenPath(path);
        }

        /// <summary>
        /// Opens the source file the entry was backed up from.
        /// </summary>
        internal static bool OpenSource(FileEntry entry)
        {
            return OpenExisting(entry.GetSourcePath());
        }

        /// <summary>
        /// Whether the archive holding the entry is at hand.
        /// </summary>
        internal static bool IsEntryReady(FileEntry entry)
        {
            return entry.Archive != null && entry.Archive.HasArchiveFile();
        }

        /// <summary>
        /// Puts the source paths of the entries on the clipboard, as files for the file manager
        /// and as lines of text.
        /// </summary>
        internal static bool TryCopyToClipboard(IEnumerable<FileEntry> entries)
        {
            StringCollection paths = new StringCollection();
            if (entries != null)
            {
                foreach (FileEntry entry in entries)
                {
                    paths.Add(entry.GetSourcePath());
                }
            }

            if (paths.Count == 0)
            {
                return false;
            }

            try
            {
                string[] lines = new string[paths.Count];
                paths.CopyTo(lines, 0);
                DataObject data = new DataObject();
                data.SetFileDropList(paths);
                data.SetText(string.Join(Environment.NewLine, lines));
                Clipboard.SetDataObject(data, true);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Whether the host in the address (a share path, a host name or an address) is this
        /// computer or answers a ping within the time; a local path names no other host.
        /// </summary>
        internal static bool isLocalNetworkHost(string address, int milliseconds)
        {
            if (string.IsNullOrWhiteSpace(address))
            {
                return true;
            }

            string host = address.Trim();
            if (IsNetworkShare(host))
            {
                host = GetRootId(host);
            }
            else if (host.IndexOfAny(new char[] { '\\', '/' }) >= 0 || (host.Length > 1 && host[1] == ':'))
            {
                return true;
            }

            if (string.Equals(host, Environment.MachineName, StringComparison.OrdinalIgnoreCase)
                || string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase)
                || host == ".")
            {
                return true;
            }

            try
            {
                using (Ping ping = new Ping())
                {
                    return ping.Send(host, milliseconds).Status == IPStatus.Success;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The icon the system shows for the file, folder or (with fromAttributes) file type. On
        /// Windows it is the shell's icon, whose handle the caller frees with FreeIcon.
        /// </summary>
        internal static Icon GetIcon(string path, bool largeIcon, bool fromAttributes)
        {
            if (IsWindows)
            {
                ShellFileInfo info = new ShellFileInfo();
                uint flags = ShellIconFlag | (largeIcon ? 0u : ShellSmallIconFlag) | (fromAttributes ? ShellUseAttributesFlag : 0u);
                uint attributes = Directory.Exists(path) ? DirectoryAttribute : NormalAttribute;
                SHGetFileInfo(path, attributes, ref info, (uint)Marshal.SizeOf(info), flags);
                return info.hIcon == IntPtr.Zero ? null : Icon.FromHandle(info.hIcon);
            }

            Size size = largeIcon ? SystemInformation.IconSize : SystemInformation.SmallIconSize;
            if (File.Exists(path))
            {
                using (Icon associated = Icon.ExtractAssociatedIcon(path))
                {
                    if (associated != null)
                    {
                        return new Icon(associated, size);
                    }
                }
            }

            return new Icon(SystemIcons.Application, size);
        }

        /// <summary>
        /// Frees an icon handle that GetIcon took from the shell.
        /// </summary>
        internal static void FreeIcon(IntPtr iconHandle)
        {
            if (IsWindows)
            {
                DestroyIcon(iconHandle);
            }
        }

        internal static Image GetFileIcon(string path, bool largeIcon, bool fromAttributes)
        {
            Icon icon = GetIcon(path, largeIcon, fromAttributes);
            if (icon == null)
            {
                return SystemIcons.Application.ToBitmap();
            }

            IntPtr handle = icon.Handle;
            Bitmap image = icon.ToBitmap();
            icon.Dispose();
            FreeIcon(handle);
            return image;
        }

        /// <summary>
        /// The name of the file type: the system's name on Windows, else the extension itself.
        /// </summary>
        internal static string GetFileTypeName(string path)
        {
            if (IsWindows)
            {
                ShellFileInfo info = new ShellFileInfo();
                SHGetFileInfo(path, NormalAttribute, ref info, (uint)Marshal.SizeOf(info), ShellTypeNameFlag | ShellUseAttributesFlag);
                if (!string.IsNullOrEmpty(info.szTypeName))
                {
                    return info.szTypeName;
                }
            }

            return Path.GetExtension(path).TrimStart('.').ToUpperInvariant();
        }

        // Controls

        internal static Point GetCaretPosition(TextBox textBox)
        {
            int index = textBox.SelectionStart;
            if (index < textBox.TextLength || index == 0)
            {
                return textBox.GetPositionFromCharIndex(index);
            }

            Point last = textBox.GetPositionFromCharIndex(index - 1);
            Size width = TextRenderer.MeasureText(textBox.Text.Substring(index - 1, 1), textBox.Font, Size.Empty, TextFormatFlags.NoPadding);
            return new Point(last.X + width.Width, last.Y);
        }

        internal static void RefreshLayout(Control control)
        {
            control.PerformLayout();
            control.Refresh();
        }

        internal static void RefreshLayout(Control control, bool includeChildren)
        {
            control.PerformLayout();
            control.Invalidate(includeChildren);
            control.Update();
        }

        private static void SetButtonColor(Button button, Color color, bool custom)
        {
            if (custom)
            {
                button.BackColor = color;
                button.UseVisualStyleBackColor = false;
            }
            else
            {
                button.BackColor = SystemColors.Control;
                button.UseVisualStyleBackColor = true;
            }
        }

        /// <summary>
        /// Enables the button in the given colour, or disables it in the normal colour.
        /// </summary>
        internal static void SetEnabled(Button button, bool enabled, Color enabledColor)
        {
            button.Enabled = enabled;
            SetButtonColor(button, enabledColor, enabled);
        }

        /// <summary>
        /// Enables the button in the normal colour, or disables it in the given colour.
        /// </summary>
        internal static void SetButton(Button button, bool enabled, Color unavailableColor)
        {
            button.Enabled = enabled;
            SetButtonColor(button, unavailableColor, !enabled);
        }

        internal static void SetLabelEnabled(Label label, bool enabled)
        {
            label.Enabled = enabled;
            label.ForeColor = enabled ? SystemColors.ControlText : SystemColors.GrayText;
        }
    }
}
