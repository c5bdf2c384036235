using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using a;
using App.Archiving;
using NormeNia;
using Scheduling;

namespace ArchiveStorage
{
    /// <summary>
    /// The index of one archive run: its files in the order they were archived, and the numbered
    /// source folders the Indexed layout stores them under. It is written after the name prefix
    /// of the manifest file as a line "files,folders", one line per folder, then one line per file
    /// holding write time ticks, size and stored name.
    /// </summary>
    internal class ArchiveSource : IEntryWriter
    {
        private const char FieldSeparator = '|';
        private const char CountSeparator = ',';
        private const char WindowsSeparator = '\\';

        private readonly List<FileEntry> entries = new List<FileEntry>();
        private readonly Dictionary<string, int> positionByPath = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private readonly List<string> directories = new List<string>();
        private readonly Dictionary<string, int> directoryIndex = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private BackupArchive owner;

        internal ArchiveSource(BackupArchive archive)
        {
            owner = archive;
        }

        /// <summary>
        /// Reads an index written through Export; the owner is set afterwards through Archive. A
        /// file without the end marker, or with content after it, throws.
        /// </summary>
        internal ArchiveSource(StreamReader reader)
        {
            ReadSection(reader, Messages.hmy() + Messages.hmx(), header =>
            {
                string[] counts = header.Split(CountSeparator);
                int fileCount = int.Parse(counts[0]);
                int directoryCount = int.Parse(counts[1]);
                for (int i = 0; i < directoryCount; i++)
                {
                    AddDirectory(i, reader.ReadLine());
                }

                for (int i = 0; i < fileCount; i++)
                {
                    string[] fields = reader.ReadLine().Split(new[] { FieldSeparator }, 3);
                    var entry = new FileEntry();
                    entry.LastWriteTime = new DateTime(long.Parse(fields[0]));
                    entry.Size = long.Parse(fields[1]);
                    entry.StoredName = fields[2];
                    Add(entry);
                }
            });
        }

        /// <summary>
        /// Reads a file of the manifest's form up to its end marker: each line that starts with
        /// the prefix is handed, without the prefix, to readSection, which reads the lines of its
        /// section from the reader; blank lines are passed over. A file without the end marker, or
        /// with content after it, throws.
        /// </summary>
        internal static void ReadSection(StreamReader reader, string prefix, Action<string> readSection)
        {
            bool ended = false;
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (string.IsNullOrWhiteSpace(line))
                {
                    continue;
                }

                if (ended)
                {
                    throw new InvalidDataException();
                }

                if (line.StartsWith(prefix))
                {
                    readSection(line.Substring(prefix.Length));
                }
                else if (line.StartsWith(Messages.gst()))
                {
                    ended = true;
                }
            }

            if (!ended)
            {
                throw new InvalidDataException();
            }
        }

        /// <summary>
        /// The archive run the index belongs to; setting it also makes it the owner of every entry.
        /// </summary>
        internal BackupArchive Archive
        {
            get { return owner; }
            set
            {
                owner = value;
                lock (entries)
                {
                    foreach (FileEntry entry in entries)
                    {
                        entry.Archive = value;
                    }
                }
            }
        }

        /// <summary>
        /// The entry at a position.
        /// </summary>
        internal FileEntry GetEntry(int position)
        {
            lock (entries)
            {
                return entries[position];
            }
        }

        /// <summary>
        /// Adds an entry at the next position.
        /// </summary>
        internal FileEntry AddEntry(FileEntry entry)
        {
            lock (entries)
            {
                Add(entry);
            }

            return entry;
        }

        /// <summary>
        /// The entry archived from a source path, or null.
        /// </summary>
        internal FileEntry FindEntry(string sourcePath)
        {
            lock (entries)
            {
                if (positionByPath.TryGetValue(sourcePath, out int position))
                {
                    return entries[position];
                }
            }

            return null;
        }

        /// <summary>
        /// The folder map of the Indexed layout, one "number,folder" line per folder.
        /// </summary>
        internal string GetFolderMap()
        {
            var lines = new List<string>();
            lock (entries)
            {
                for (int i = 0; i < directories.Count; i++)
                {
                    if (directories[i] != null)
                    {
                        lines.Add(i.ToString() + CountSeparator + directories[i]);
                    }
                }
            }

            return string.Join(Environment.NewLine, lines);
        }

        /// <summary>
        /// The number of entries, as the archive's file count.
        /// </summary>
        internal long GetFileCount()
        {
            return EntryCount();
        }

        /// <summary>
        /// The number of entries.
        /// </summary>
        internal int EntryCount()
        {
            lock (entries)
            {
                return entries.Count;
            }
        }

        /// <summary>
        /// The number of a source folder in the Indexed layout; a folder not seen before gets the
        /// next number.
        /// </summary>
        internal int GetFolderNumber(string directory)
        {
            lock (entries)
            {
                if (!directoryIndex.TryGetValue(directory, out int index))
                {
                    index = directories.Count;
                    AddDirectory(index, directory);
                }

                return index;
            }
        }

        /// <summary>
        /// Adds the files of this run found in a zip archive, under the run's base name, that the
        /// index does not hold yet, and records the compressed size of each file it finds.
        /// </summary>
        internal void addExistingFiles(ZipArchive archive)
        {
            // Entry names are compared in their Windows form, with '\' separators.
            string root = owner.BaseName + WindowsSeparator;
            string mapName = Messages.archiveSetIndexFile();
            bool indexed = owner.DirectoryFormat == BackupSet.ArchiveDirectoryFormat.Indexed;
            if (indexed)
            {
                ZipArchiveEntry mapEntry = archive.FindEntry(root + mapName);
                if (mapEntry != null)
                {
                    using (var reader = new StreamReader(mapEntry.Open()))
                    {
                        ReadDirectoryMap(reader.ReadToEnd());
                    }
                }
            }

            foreach (ZipArchiveEntry zipEntry in archive.Entries)
            {
                string name = zipEntry.GetWindowsPath();
                if (!name.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                string itemPath = name.Substring(root.Length);
                if (itemPath.Length == 0 || string.Equals(itemPath, mapName, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                string sourcePath = itemPath.Replace(WindowsSeparator, Path.DirectorySeparatorChar);
                if (indexed)
                {
                    sourcePath = null;
                    int separator = itemPath.IndexOf(WindowsSeparator);
                    if (separator > 0 && int.TryParse(itemPath.Substring(0, separator), out int number))
                    {
                        lock (entries)
                        {
                            if (number < directories.Count && directories[number] != null)
                            {
                                sourcePath = Path.Combine(directories[number], itemPath.Substring(separator + 1));
                            }
                        }
                    }
                }

                FileEntry known = sourcePath == null ? null : FindEntry(sourcePath);
                if (known != null)
                {
                    known.CompressedSize = zipEntry.CompressedLength;
                }

                if (sourcePath == null || known != null)
                {
                    continue;
                }

                var entry = new FileEntry();
                entry.Archive = owner;
                entry.StoredName = owner.BaseName + Messages.gsm() + sourcePath;
                entry.LastWriteTime = zipEntry.LastWriteTime.LocalDateTime;
                entry.Size = zipEntry.Length;
                entry.CompressedSize = zipEntry.CompressedLength;
                AddEntry(entry);
            }
        }

        public void WriteTo(StreamWriter writer)
        {
            lock (entries)
            {
                writer.Write(entries.Count.ToString() + CountSeparator + directories.Count.ToString());
                foreach (string directory in directories)
                {
                    writer.WriteLine();
                    writer.Write(directory ?? string.Empty);
                }

                foreach (FileEntry entry in entries)
                {
                    writer.WriteLine();
                    writer.Write(entry.LastWriteTime.Ticks.ToString() + FieldSeparator + entry.Size.ToString() + FieldSeparator + entry.StoredName);
                }
            }
        }

        private void Add(FileEntry entry)
        {
            entry.IndexPosition = entries.Count;
            entries.Add(entry);
            positionByPath[entry.GetSourcePath()] = entry.IndexPosition;
        }

        private void AddDirectory(int index, string directory)
        {
            while (directories.Count < index)
            {
                directories.Add(null);
            }

            if (index == directories.Count)
            {
                directories.Add(null);
            }

            if (directory != null)
            {
                directories[index] = directory;
                if (!directoryIndex.ContainsKey(directory))
                {
                    directoryIndex.Add(directory, index);
                }
            }
        }

        private void ReadDirectoryMap(string map)
        {
            foreach (string line in map.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries))
            {
                int separator = line.IndexOf(CountSeparator);
                if (separator > 0 && int.TryParse(line.Substring(0, separator), out int number))
                {
                    lock (entries)
                    {
                        if (number >= directories.Count || directories[number] == null)
                        {
                            AddDirectory(number, line.Substring(separator + 1));
                        }
                    }
                }
            }
        }
    }
}
