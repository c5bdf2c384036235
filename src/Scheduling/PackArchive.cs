using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Scheduling
{
    /// <summary>
    /// The program's packed archive ("silo"): one file holding the content of each entry, stored as
    /// is or deflated, then a directory of the entries, then the directory's offset.
    /// </summary>
    internal class PackArchive
    {
        internal enum OpenMode
        {
            Read,
            Create,
            Update
        }

        internal class MessageEventArgs : EventArgs
        {
            private readonly string message;

            internal MessageEventArgs(string e)
            {
                message = e;
            }

            internal string GetMessage()
            {
                return message;
            }
        }

        /// <summary>
        /// Where an entry's content lies in the file, and the record handed out for it.
        /// </summary>
        private class Slot
        {
            internal string Root;
            internal int FolderId;
            internal string Name;
            internal long Length;
            internal long StoredLength;
            internal long Offset;
            internal bool Deflated;
            internal DateTime Modified;
            internal ArchiveRecord Record;
        }

        private const int BufferSize = 81920;
        private static readonly object logLock = new object();
        private static EventHandler<MessageEventArgs> logWritten;

        private readonly string path;
        private readonly OpenMode mode;
        private FileStream stream;
        private List<string> folders;
        private List<Slot> slots;
        private Dictionary<string, Slot> slotIndex;
        private Dictionary<string, int> folderIds;
        private Dictionary<string, Dictionary<int, List<ArchiveRecord>>> folderMap;
        // New content is written from here; on closing, the directory follows it.
        private long dataEnd;

        internal PackArchive(string archivePath, OpenMode openMode)
        {
            path = archivePath;
            mode = openMode;
            if (mode == OpenMode.Create)
            {
                stream = new FileStream(path, FileMode.CreateNew, FileAccess.ReadWrite, FileShare.None);
                folders = new List<string>();
                slots = new List<Slot>();
                slotIndex = new Dictionary<string, Slot>(StringComparer.OrdinalIgnoreCase);
                folderIds = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            }
            else if (mode == OpenMode.Update)
            {
                stream = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
                Load();
            }
            else
            {
                stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
            }
        }

        internal static void AddLogHandler(EventHandler<MessageEventArgs> handler)
        {
            lock (logLock)
            {
                logWritten += handler;
            }
        }

        internal static void RemoveLogHandler(EventHandler<MessageEventArgs> handler)
        {
            lock (logLock)
            {
                logWritten -= handler;
            }
        }

        private static void OnLog(string message)
        {
            logWritten?.Invoke(null, new MessageEventArgs(message));
        }

        /// <summary>
        /// The path of the archive file.
        /// </summary>
        internal string GetPath()
        {
            return path;
        }

        /// <summary>
        /// Reads the directory from the end of the file.
        /// </summary>
        internal void Load()
        {
            folders = new List<string>();
            slots = new List<Slot>();
            slotIndex = new Dictionary<string, Slot>(StringComparer.OrdinalIgnoreCase);
            folderIds = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            folderMap = null;
            using (BinaryReader reader = new BinaryReader(stream, Encoding.UTF8, true))
            {
                stream.Position = stream.Length - sizeof(long);
                dataEnd = reader.ReadInt64();
                stream.Position = dataEnd;
                int folderCount = reader.ReadInt32();
                for (int i = 0; i < folderCount; i++)
                {
                    folders.Add(reader.ReadString());
                    folderIds[folders[i]] = i;
                }
                int count = reader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    Slot slot = new Slot();
                    slot.Root = reader.ReadString();
                    slot.FolderId = reader.ReadInt32();
                    slot.Name = reader.ReadString();
                    slot.Length = reader.ReadInt64();
                    slot.StoredLength = reader.ReadInt64();
                    slot.Offset = reader.ReadInt64();
                    slot.Deflated = reader.ReadBoolean();
                    slot.Modified = DateTime.FromBinary(reader.ReadInt64());
                    slots.Add(slot);
                    slotIndex[KeyOf(slot.Root, folders[slot.FolderId], slot.Name)] = slot;
                }
            }
        }

        /// <summary>
        /// Writes the directory after the content (unless the archive was opened to read) and
        /// closes the file. Later calls do nothing.
        /// </summary>
        internal void Close()
        {
            if (stream == null)
            {
                return;
            }
            FileStream closing = stream;
            stream = null;
            try
            {
                if (mode != OpenMode.Read)
                {
                    WriteDirectory(closing);
                }
            }
            catch (Exception e)
            {
                OnLog(path + Messages.hnl() + e.Message + Messages.goz());
                throw;
            }
            finally
            {
                closing.Dispose();
            }
        }

        private void WriteDirectory(FileStream target)
        {
            target.Position = dataEnd;
            using (BinaryWriter writer = new BinaryWriter(target, Encoding.UTF8, true))
            {
                writer.Write(folders.Count);
                foreach (string folder in folders)
                {
                    writer.Write(folder);
                }
                writer.Write(slots.Count);
                foreach (Slot slot in slots)
                {
                    writer.Write(slot.Root);
                    writer.Write(slot.FolderId);
                    writer.Write(slot.Name);
                    writer.Write(slot.Length);
                    writer.Write(slot.StoredLength);
                    writer.Write(slot.Offset);
                    writer.Write(slot.Deflated);
                    writer.Write(slot.Modified.ToBinary());
                }
                writer.Write(dataEnd);
            }
            target.SetLength(target.Position);
        }

        /// <summary>
        /// Adds a file under the given root, keyed by its full path. An entry already there is
        /// kept unless overwrite is set; a replaced entry's old content stays unused in the file.
        /// </summary>
        internal void AddFile(string root, string filePath, bool deflate, bool overwrite)
        {
            string folder = FolderOf(filePath);
            string name = NameOf(filePath);
            Slot existing = FindSlot(root, folder, name);
            if (existing != null && !overwrite)
            {
                return;
            }

            Slot slot = new Slot();
            slot.Root = root;
            slot.FolderId = FolderIdOf(folder);
            slot.Name = name;
            slot.Deflated = deflate;
            slot.Offset = dataEnd;
            slot.Modified = File.GetLastWriteTime(filePath);
            stream.Position = dataEnd;
            using (FileStream source = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                if (deflate)
                {
                    using (DeflateStream packer = new DeflateStream(stream, CompressionMode.Compress, true))
                    {
                        source.CopyTo(packer, BufferSize);
                    }
                }
                else
                {
                    source.CopyTo(stream, BufferSize);
                }
                slot.Length = source.Position;
            }
            slot.StoredLength = stream.Position - slot.Offset;
            dataEnd = stream.Position;

            if (existing != null)
            {
                slots.Remove(existing);
            }
            slots.Add(slot);
            slotIndex[KeyOf(root, folder, name)] = slot;
            folderMap = null;
        }

        /// <summary>
        /// Extracts the entry of the given root and path to a new file at destination.
        /// </summary>
        internal void ExtractFile(string root, string itemPath, string destination)
        {
            Slot slot = FindSlot(root, FolderOf(itemPath), NameOf(itemPath));
            if (slot == null)
            {
                throw new FileNotFoundException(null, itemPath);
            }
            string folder = Path.GetDirectoryName(destination);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
            using (FileStream target = new FileStream(destination, FileMode.CreateNew, FileAccess.Write, FileShare.None))
            {
                ReadContent(slot, (buffer, count) =>
                {
                    target.Write(buffer, 0, count);
                    return true;
                });
            }
            File.SetLastWriteTime(destination, slot.Modified);
        }

        /// <summary>
        /// Compares the source file's content with the stored entry of the given root and path.
        /// </summary>
        internal NormeNia.FileVerifyResult CompareFile(FileStream source, string root, string itemPath)
        {
            Slot slot = FindSlot(root, FolderOf(itemPath), NameOf(itemPath));
            if (slot == null)
            {
                return NormeNia.FileVerifyResult.ArchiveFileMissing;
            }
            // Different lengths settle it without reading any content.
            if (source.Length != slot.Length)
            {
                return NormeNia.FileVerifyResult.SourceChanged;
            }

            byte[] sourceBuffer = new byte[BufferSize];
            bool same = true;
            ReadContent(slot, (buffer, count) =>
            {
                int read = 0;
                while (read < count)
                {
                    int step = source.Read(sourceBuffer, read, count - read);
                    if (step == 0)
                    {
                        same = false;
                        return false;
                    }
                    read += step;
                }
                for (int i = 0; i < count; i++)
                {
                    if (buffer[i] != sourceBuffer[i])
                    {
                        same = false;
                        return false;
                    }
                }
                return true;
            });
            return same ? NormeNia.FileVerifyResult.Success : NormeNia.FileVerifyResult.SourceInvalid;
        }

        /// <summary>
        /// Hands the entry's content to take block by block; take returns false to stop early.
        /// </summary>
        private void ReadContent(Slot slot, Func<byte[], int, bool> take)
        {
            stream.Position = slot.Offset;
            Stream content = slot.Deflated ? new DeflateStream(stream, CompressionMode.Decompress, true) : (Stream)stream;
            try
            {
                byte[] buffer = new byte[BufferSize];
                long left = slot.Length;
                while (left > 0)
                {
                    int read = content.Read(buffer, 0, (int)Math.Min(buffer.Length, left));
                    if (read == 0)
                    {
                        throw new EndOfStreamException();
                    }
                    left -= read;
                    if (!take(buffer, read))
                    {
                        return;
                    }
                }
            }
            finally
            {
                if (content != stream)
                {
                    content.Dispose();
                }
            }
        }

        /// <summary>
        /// The record of the file at path under rootId, or null.
        /// </summary>
        internal ArchiveRecord FindRecord(string rootId, string path)
        {
            Slot slot = FindSlot(rootId, FolderOf(path), NameOf(path));
            return slot != null ? RecordOf(slot) : null;
        }

        /// <summary>
        /// Records grouped by root and then by folder id.
        /// </summary>
        internal Dictionary<string, Dictionary<int, List<ArchiveRecord>>> GetFolderMap()
        {
            if (folderMap == null)
            {
                var map = new Dictionary<string, Dictionary<int, List<ArchiveRecord>>>(StringComparer.OrdinalIgnoreCase);
                foreach (Slot slot in Slots())
                {
                    if (!map.ContainsKey(slot.Root))
                    {
                        map.Add(slot.Root, new Dictionary<int, List<ArchiveRecord>>());
                    }
                    var rootMap = map[slot.Root];
                    if (!rootMap.ContainsKey(slot.FolderId))
                    {
                        rootMap.Add(slot.FolderId, new List<ArchiveRecord>());
                    }
                    rootMap[slot.FolderId].Add(RecordOf(slot));
                }
                folderMap = map;
            }
            return folderMap;
        }

        internal string GetFolderPath(int folderId)
        {
            Slots();
            return folders[folderId];
        }

        /// <summary>
        /// Counts the files under the key: a root id, optionally followed by a folder path whose
        /// files and subfolders' files are counted.
        /// </summary>
        internal int CountEntries(string key)
        {
            string[] parts = key.Trim(Path.DirectorySeparatorChar).Split(new char[] { Path.DirectorySeparatorChar }, 2);
            string root = parts[0];
            string folder = parts.Length > 1 ? parts[1] : null;
            int count = 0;
            foreach (Slot slot in Slots())
            {
                if (!string.Equals(slot.Root, root, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                string slotFolder = folders[slot.FolderId];
                if (folder == null || string.Equals(slotFolder, folder, StringComparison.OrdinalIgnoreCase)
                    || slotFolder.StartsWith(folder + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                {
                    count++;
                }
            }
            return count;
        }

        private List<Slot> Slots()
        {
            if (slots == null)
            {
                Load();
            }
            return slots;
        }

        private Slot FindSlot(string root, string folder, string name)
        {
            Slots();
            Slot slot;
            slotIndex.TryGetValue(KeyOf(root, folder, name), out slot);
            return slot;
        }

        /// <summary>
        /// Root, folder and name joined by a character no path holds, compared without case.
        /// </summary>
        private static string KeyOf(string root, string folder, string name)
        {
            return root + '\0' + folder + '\0' + name;
        }

        private int FolderIdOf(string folder)
        {
            int id;
            if (!folderIds.TryGetValue(folder, out id))
            {
                folders.Add(folder);
                id = folders.Count - 1;
                folderIds.Add(folder, id);
            }
            return id;
        }

        private static ArchiveRecord RecordOf(Slot slot)
        {
            if (slot.Record == null)
            {
                slot.Record = new ArchiveRecord() { FolderId = slot.FolderId, FileName = slot.Name, LastWriteTime = slot.Modified, Size = slot.Length };
            }
            return slot.Record;
        }

        /// <summary>
        /// The folder part of a path, cut at the last separator of either kind.
        /// </summary>
        private static string FolderOf(string filePath)
        {
            int IncludesSubfolders = filePath.LastIndexOfAny(new char[] { '\\', '/' });
            return IncludesSubfolders < 0 ? string.Empty : filePath.Substring(0, IncludesSubfolders);
        }

        private static string NameOf(string filePath)
        {
            return filePath.Substring(filePath.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
        }
    }
}
