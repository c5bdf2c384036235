/*
 * Wraps three kinds of backup storage (a packed store, a zip archive and a plain directory) behind
 * one abstract Source, and their items behind one abstract Entry that exposes a location, name,
 * modification time and size. Source.Create inspects a path and picks the matching store. Callers
 * then enumerate entries, count them or find the latest by name through the abstract members each
 * store implements. The three entry classes adapt a catalog record, a FileInfo and a
 * ZipArchiveEntry to the Entry shape.
 */
namespace App.Archiving
{
   internal abstract class Source
   {
      internal string rootPath = string.Empty;

      internal Source(string path)
      {
         rootPath = path;
      }

      internal abstract void Refresh();

      /// <summary>
      /// Drains Enumerate fully into a new list; an empty enumeration gives an empty list, not
      /// null.
      /// </summary>
      internal System.Collections.Generic.List<Entry> EnumerateList(string pattern, bool recursive = false)
      {
         var result = new System.Collections.Generic.List<Entry>();
         foreach (var entry in Enumerate(pattern, recursive))
         {
            result.Add(entry);
         }

         return result;
      }
      internal abstract System.Collections.Generic.IEnumerable<Entry> Enumerate(string pattern, bool recursive = false);

      /// <summary>
      /// Counts by building the whole recursive result with parentPath passed as the pattern, so
      /// the cost grows with the number of matching entries.
      /// </summary>
      internal virtual int CountEntries(string parentPath)
      {
         return EnumerateList(parentPath, true).Count;
      }

      protected abstract Entry FindEntry(string entryPath, string pattern);

      internal abstract System.Collections.Generic.List<string> ListNames(string parentPath);

      /// <summary>
      /// Among the top-level names for which FindEntry returns an entry, keeps the one whose name
      /// sorts highest under string.Compare, and returns null if none qualifies. Because the
      /// running maximum starts empty, an entry with an empty name is never chosen. Example: if
      /// names "b", "c" and "a" are all found, the entry for "c" is returned; if "c" is not found,
      /// the entry for "b" is.
      /// </summary>
      internal Entry FindLatest(string pattern)
      {
         var maxEntryPath = string.Empty;
         Entry newestEntry = null;
         foreach (var entryPath in ListNames(string.Empty))
         {
            var entry = FindEntry(entryPath, pattern);
            if (entry != null && string.Compare(entryPath, maxEntryPath) > 0)
            {
               maxEntryPath = entryPath;
               newestEntry = entry;
            }
         }

         return newestEntry;
      }

      internal abstract string GetNameOf(Entry entry);

      /// <summary>
      /// Checks run in a fixed order (packed store, then zip, then directory), so a path that
      /// passes more than one test gets the first store. A path that passes none gives null, which
      /// callers must handle.
      /// </summary>
      internal static Source Create(string path)
      {
         Source result = null;
         if (Scheduling.ControlHelper.IsSiloFile(path))
         {
            result = new ArchiveStorage.PackedStore(path);
         }
         else if (Scheduling.ControlHelper.IsZipFile(path))
         {
            result = new ArchiveStorage.ZipArchiveStore(path);
         }
         else if (Scheduling.ControlHelper.DirectoryExists(path))
         {
            result = new ArchiveStorage.DirectoryStore(path);
         }

         return result;
      }

      internal abstract bool Exists(string path);

      internal abstract long GetTotalSize();
   } // Source

   #region Entry

   internal abstract class Entry
   {
      internal string Location = string.Empty;

      internal abstract string Name { get; }

      internal abstract System.DateTime ModifiedTime { get; }

      internal abstract long Size { get; }
   } // Entry

   #endregion Entry
} // namespace App.Archiving

namespace ArchiveStorage
{
   #region Dir

   internal class ArchiveEntry : App.Archiving.Entry
   {
      internal Scheduling.ArchiveRecord catalogRecord;

      internal ArchiveEntry(string location, Scheduling.ArchiveRecord record)
      {
         Location = location;
         catalogRecord = record;
      }

      internal override string Name
      {
         get { return catalogRecord.FileName; }
      }

      internal override System.DateTime ModifiedTime
      {
         get { return catalogRecord.LastWriteTime; }
      }

      internal override long Size
      {
         get { return catalogRecord.Size; }
      }
   } // ArchiveEntry

   #endregion Dir

   #region File

   internal class DirectoryFileEntry : App.Archiving.Entry
   {
      internal System.IO.FileInfo fileInfo;

      internal DirectoryFileEntry(string location, System.IO.FileInfo fi)
      {
         Location = location;
         fileInfo = fi;
      }

      internal override string Name
      {
         get { return fileInfo.Name; }
      }

      internal override System.DateTime ModifiedTime
      {
         get { return fileInfo.LastWriteTime; }
      }

      internal override long Size
      {
         get { return fileInfo.Length; }
      }
   } // DirectoryFileEntry

   #endregion File

   #region ZipEntry

   internal class ZipEntry : App.Archiving.Entry
   {
      internal System.IO.Compression.ZipArchiveEntry zipArchiveEntry;
      internal ZipEntry(string location, System.IO.Compression.ZipArchiveEntry archiveEntry)
      {
         Location = location;
         zipArchiveEntry = archiveEntry;
      }

      internal override string Name
      {
         // ZipArchiveEntry.Name is only the last segment of the entry path, so entries in
         // different folders can share a name.
         get { return zipArchiveEntry.Name; }
      }

      internal override System.DateTime ModifiedTime
      {
         // The zip timestamp is an offset value; LocalDateTime turns it into local time, like
         // FileInfo.LastWriteTime in the directory entry.
         get { return zipArchiveEntry.LastWriteTime.LocalDateTime; }
      }

      internal override long Size
      {
         get { return zipArchiveEntry.Length; }
      }
   } // ZipEntry

   #endregion ZipEntry
} // namespace ArchiveStorage
