/*
 * Models one backup run inside a backup set and keeps its state on disk as text side files in the
 * set's temp directory. A run records its storage kind, names, incremental flag, timestamps,
 * counts and item records. It loads two tables on demand: Index, the source files stored by the
 * run, and Catalog, the per-file verify results. Acquire and Release share a reader count that
 * decides when both tables are dropped. OpenArchive rebuilds a run by reading its record file and
 * passing the summary text to the subclass constructor named by the stored type. VerifyFiles
 * checks each file of a group through the subclass's VerifyFile, stores each result in the catalog
 * and raises progress events.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Scheduling;
using System.Globalization;
using System.Threading;
using System.Text;
using a;
using ArchiveStorage;
using NormeNia;

namespace App.Archiving
{
    // This class defines an archive.
    internal abstract class BackupArchive
    {
        /// <summary>
        /// Storage kind of this run. The constructor compares it with the kind of the run it would
        /// extend. ArchivePath, Description and BuildItemPath branch on it.
        /// </summary>
        internal BackupSet.ArchiveType ArchiveKind;
        /// <summary>
        /// The constructor can clear this when there is no earlier run or the earlier run has a
        /// different kind. While it is true, the lock flag is ignored and DeleteArchiveFiles calls
        /// TryCreateIncrementalArchive instead of TryCreateArchive.
        /// </summary>
        internal bool IsIncremental;
        /// <summary>
        /// Raw stored lock flag. It is read through IsLocked, which masks it for incremental runs,
        /// and it is written into the summary as is.
        /// </summary>
        private bool locked;
        // Reference to parent
        internal BackupSet BackupSet;
        /// <summary>
        /// Set to true only by the constructor that starts a new run.
        /// </summary>
        internal bool IsInitialized;
        internal bool IsPending;
        // In memory version of archive file hash table
        internal ArchiveSource Index;
        /// <summary>
        /// Per-file verify results. Acquire loads it, Release drops it, SaveCatalog writes it, and
        /// VerifyFiles updates it through the group's source archive.
        /// </summary>
        internal FileCatalog Catalog;
        /// <summary>
        /// Size in bytes of the manifest (index) file. OpenArchive sets it and a successful
        /// SaveIndex refreshes it.
        /// </summary>
        internal long ManifestStamp;
        // Size of the file containing the file hashes. Used for calculating backup set size.
        internal long CatalogStamp;

        // Separator between the fields of a stored summary
        private const char charBrokenBar = '\x00A6';

        // <constant name="PrefFieldType">
        // Preference name for Archive Type
        // </constant>
        private const string PrefFieldType = "archiveType";
        private const string PrefFieldFormat = "archiveDirectoryFormat";

        // <constant name="PrefFieldTimestamp">
        // Preference name for Archive Timestamp
        // </constant>
        private const string PrefFieldTimestamp = "archiveTimestamp";

        // <constant name="PrefFieldIncremental">
        // Preference name for Archive Flag indicating incremental archive
        // </constant>
        private const string PrefFieldIncremental = "incremental";

        // <constant name="PrefFieldLocked">
        // Preference name for locked field
        // </constant>
        private const string PrefFieldLocked = "locked";

        private const string PrefFieldElapsedTime = "elapsedTime";
        private const string PrefFieldRunTime = "backupRunTimestamp";
        private const string PrefFieldTimeZoneOffset = "timeZoneOffset";
        private const string PrefFieldScheduledTime = "scheduledTime";
        private const string PrefFieldTotalFileSize = "totalFileSize";
        private const string PrefFieldFileCount = "fileCount";
        private const string PrefFieldError = "error";
        private const string PrefFieldSpaceInBytes = "archiveSpaceInBytes";
        internal const string FileVersionPrefix = "FileVersion:";
        private const string PrefFieldBackupType = "BackupType:";
        private const string PrefFieldSummary = "Summary:";
        internal const string FilesPrefix = "Files:";
        private const string PrefFieldState = "State:";
        private const string PrefFieldVerifyCount = "fileVerifiedCount";

        private const string TypeNameFolder = "Folder";
        private const string TypeNameZip = "Zip";
        private const string TypeNameSilo = "Silo";

        #region Events

        /// <summary>
        /// Backing delegate for the changed event. AddChangedHandler and RemoveChangedHandler swap
        /// it without a lock.
        /// </summary>
        private EventHandler<EventArgs> changedHandler;

        private EventHandler<ItemAddedArgs> itemAddedHandler;

        private EventHandler<VerifyProgressArgs> verifyProgressHandler;
        #endregion

        /// <summary>
        /// Set by DeleteArchiveFiles. VerifyFiles checks it on the group's source archive before
        /// each entry and stops once it is set.
        /// </summary>
        internal bool IsCancelled;
        /// <summary>
        /// Set to the file count by GetFilesToProcess and reset to 0 by OnChanged.
        /// </summary>
        private int verifiedCount;
        /// <summary>
        /// Receives the text passed to LogMessage and ReportMessage. Handlers are invoked with a
        /// null sender.
        /// </summary>
        private EventHandler<MessageArgs> messageHandler;

        internal abstract bool TryGetProgress(out int count);
        internal abstract void ArchiveFile(FileEntry entry, string destination, bool overwrite = true);
        /// <summary>
        /// Returns -1 when the space cannot be computed yet. EnsureArchiveSpace then leaves the
        /// field uncomputed so a later call tries again.
        /// </summary>
        internal abstract long ComputeArchiveSpace();
        /// <summary>
        /// DeleteArchiveFiles counts an attempt as successful only when this returns true, or its
        /// incremental twin for incremental runs.
        /// </summary>
        protected abstract bool TryCreateArchive();
        protected abstract bool TryCreateIncrementalArchive();
        /// <summary>
        /// VerifyFiles calls this only after the source file has been found to exist. Any exception
        /// it throws is recorded as SourceUnavailable.
        /// </summary>
        internal abstract FileVerifyResult VerifyFile(FileEntry entry);
        /// <summary>
        /// VerifyFiles checks this first and reports ArchiveMissing for the whole group when it
        /// returns false.
        /// </summary>
        internal abstract bool HasArchiveFile();

        /// <summary>
        /// Starts a new run. It takes the storage kind and directory format from the set and stamps
        /// the local time zone offset. Example: an incremental run is requested but the set has no
        /// latest backup id, so it logs, turns into a full run and uses baseName as ArchiveName.
        /// </summary>
        protected BackupArchive(string baseName, bool incremental, DateTime timestamp, BackupSet backupSet)
        {
            // The offset is taken now, at run creation, so the summary records the zone the run
            // was made in.
            DateTimeOffset now = DateTimeOffset.Now;
            TimeZoneOffset = now.Offset;
            BaseName = baseName;
            IsIncremental = incremental;
            Timestamp = timestamp;
            BackupSet = backupSet;
            IsInitialized = true;
            ArchiveKind = backupSet.StorageType;
            DirectoryFormat = backupSet.DirectoryFormat;
            string archiveName = string.Empty;
            if (IsIncremental)
            {
                // An incremental run is written into the container of the latest run, so
                // ArchiveName becomes that run's id rather than this run's BaseName.
                archiveName = backupSet.GetLatestBackupId();
                if (string.IsNullOrEmpty(archiveName))
                {
                    IsIncremental = false;
                    AppContext.LogMessage(Messages.hlc() + backupSet.Name + Messages.hld());
                }
                else if (backupSet.FindArchive(archiveName).ArchiveKind != ArchiveKind)
                {
                    // A container of another storage kind cannot take this run. The name is
                    // cleared so the full-run fallback below uses BaseName.
                    IsIncremental = false;
                    archiveName = string.Empty;
                    AppContext.LogMessage(Messages.hlc() + backupSet.Name + Messages.hle());
                }
            }

            // This covers both fallbacks and the plain full run. In each case the run gets its own
            // container, ArchiveName equals BaseName, and HasStoredRecord returns false.
            if (string.IsNullOrEmpty(archiveName))
            {
                archiveName = BaseName;
            }

            ArchiveName = archiveName;
            // A new run starts with an empty index that points back to this archive.
            Index = new ArchiveSource(this);
        }

        /// <summary>
        /// Full is the default. The other constructors keep it unless a stored summary field
        /// overrides it.
        /// </summary>
        internal BackupSet.ArchiveDirectoryFormat DirectoryFormat = BackupSet.ArchiveDirectoryFormat.Full;
        internal string ArchiveName = string.Empty;
        internal string BaseName = string.Empty;
        /// <summary>
        /// Field default for runs rebuilt from a summary. The summary constructor replaces it only
        /// when the offset field is present.
        /// </summary>
        internal TimeSpan TimeZoneOffset = (DateTimeOffset.Now.Offset);
        /// <summary>
        /// MinValue (year 1) means the run has no timestamp yet. HasTimestamp tests for it.
        /// </summary>
        internal DateTime Timestamp = DateTime.MinValue;
        internal TimeSpan ElapsedTime = TimeSpan.MinValue;
        internal DateTime RunTimestamp = DateTime.MinValue;
        /// <summary>
        /// Counts Acquire calls minus Release calls. The tables are dropped only when this counter
        /// says nothing is suppressing an unload.
        /// </summary>
        private SuppressionCounter readerCount = new SuppressionCounter();
        /// <summary>
        /// Item records for the run. AddItem and ErrorItems guard it with lock(items), and
        /// BuildSummary writes one field per record.
        /// </summary>
        internal List<ItemRecord> items = new List<ItemRecord>();
        /// <summary>
        /// -1 marks a count that is not known yet. The summary constructor leaves it at -1 when the
        /// field is missing.
        /// </summary>
        internal long FileCount = -(1);
        internal long TotalFileSize = -(1);
        internal long ExpectedSize = -(1);
        /// <summary>
        /// -1 means the space has not been computed. EnsureArchiveSpace relies on that value to
        /// decide whether to compute it.
        /// </summary>
        internal long ArchiveSpaceInBytes = -(1);

        /// <summary>
        /// The items that failed in the run; items read back from a stored summary are rebuilt
        /// from their text.
        /// </summary>
        internal List<BackupItemRecord> ErrorItems
        {
            get
            {
                // The copy is built under the list lock, so callers can enumerate it while other
                // threads keep adding items.
                var records = new List<BackupItemRecord>();
                lock (items)
                {
                    foreach (ItemRecord item in items)
                    {
                        // For live records the cast returns the same instance. Records rebuilt
                        // from text are new objects on every call.
                        records.Add(item as BackupItemRecord ?? new BackupItemRecord(item.GetText()));
                    }
                }

                return records;
            }
        }

        /// <summary>
        /// Used for an archive whose name and kind are already known. It sets no timestamp or
        /// offset and leaves IsInitialized false and DirectoryFormat at Full.
        /// </summary>
        protected BackupArchive(string archiveName, string baseName, bool incremental, BackupSet.ArchiveType archiveKind, BackupSet backupSet)
        {
            ArchiveName = archiveName;
            BaseName = baseName;
            IsIncremental = incremental;
            ArchiveKind = archiveKind;
            BackupSet = backupSet;
            Index = new ArchiveSource(this);
        }

        // <property name="ArchiveFilePath">
        // Gets the Archive File Path.
        // </property>
        [System.Runtime.CompilerServices.SpecialName]
        internal string ArchivePath()
        {
            // The path is built from ArchiveName, not BaseName, so an incremental run resolves to
            // the container of the run it extends. Zip and Silo add a suffix; Folder adds none.
            string path = Path.Combine(BackupSet.GetArchiveDirectory(), ArchiveName);
            if (ArchiveKind == BackupSet.ArchiveType.Zip)
            {
                path += Messages.grz();
            }
            else if (ArchiveKind == BackupSet.ArchiveType.Silo)
            {
                path += Messages.gsa();
            }

            return path;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal bool IsLocked()
        {
            // An incremental run never reports itself locked, even when the stored flag is true.
            return locked && !IsIncremental;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal void SetLockState(bool value)
        {
            // Calls on an incremental run are ignored and leave the stored flag unchanged.
            if (!IsIncremental)
            {
                locked = value;
            }
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal bool HasStoredRecord()
        {
            // An incremental run is stored in the container of the run named ArchiveName, whose
            // size counts it.
            return ArchiveName != BaseName;
        }

        // <method qualifier="Public" name="Backup Completed">
        // Returns true if backup is completed
        // </method>
        [System.Runtime.CompilerServices.SpecialName]
        internal bool HasTimestamp()
        {
            // Year 1 is the year of DateTime.MinValue, so any real timestamp passes. Example: the
            // default MinValue gives false.
            return Timestamp.Year > 1;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal bool HasNoTimestamp()
        {
            return !HasTimestamp();
        }

        // <method qualifier="Private" name="LockForReading">
        // Locks hash tables for reading
        // </method>
        internal void Acquire(bool loadCatalog = true)
        {
            // Locking this object serializes loading with Release and IsLoaded. The reader count
            // goes up before loading, so a concurrent Release cannot drop tables this caller is
            // about to use.
            lock (this)
            {
                readerCount.Adjust(true);
                // Index may have been set to null by an earlier Release.
                if (Index is null)
                {
                    Index = CreateIndex();
                }

                if (loadCatalog)
                {
                    // CreateCatalog tries the parent set's cache first and then the catalog file.
                    // It returns null when neither has one.
                    if (Catalog is null)
                    {
                        Catalog = CreateCatalog();
                    }

                    // With no catalog anywhere, an empty one is created and written together with
                    // the metadata, so the next load finds a file on disk.
                    if (Catalog is null)
                    {
                        Catalog = new FileCatalog(this);
                        SaveCatalog(Catalog);
                        SaveMetadata();
                    }
                }
            }
        }

        // <method qualifier="Private" name="UnlockForReading">
        // Unlocks table for reading
        // </method>
        internal void Release()
        {
            lock (this)
            {
                // Each Release must pair with an earlier Acquire, or the count stops matching the
                // real number of holders.
                readerCount.Adjust(false);
                // only unload tables that have no readers and no writers
                if (!readerCount.IsSuppressed())
                {
                    Index = null;
                    Catalog = null;
                    // Forces a collection right after dropping the table references.
                    GC.Collect();
                }
            }
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal bool IsLoaded()
        {
            // Both tables must be present. A catalog-free Acquire(false) alone does not count as
            // loaded.
            lock (this)
                return Index != null && Catalog != null;
        }

        /// <summary>
        /// Unlike Acquire, this neither changes the reader count nor saves an empty catalog it
        /// creates.
        /// </summary>
        internal void EnsureCatalog()
        {
            FileCatalog catalog = GetCatalog();
            if (catalog is null)
            {
                catalog = new FileCatalog(this);
            }

            Catalog = catalog;
        }

        internal string BuildSummary()
        {
            // The first field is written bare and each later one is prefixed by a Messages string.
            // The summary constructor splits the text on the broken bar and reads each part as a
            // name and value.
            var summary = new StringBuilder();
            summary.Append(KeyValueParser.GetNameValueExpression(Messages.hlf(), ArchiveKind));
            summary.Append(Messages.hlg() + KeyValueParser.GetNameValueExpression(Messages.hlh(), DirectoryFormat));
            summary.Append(Messages.hli() + ArchiveName);
            summary.Append(Messages.hlj() + IsIncremental.ToString());
            summary.Append(Messages.hlk() + locked.ToString());
            summary.Append(Messages.hll() + KeyValueParser.FormatDuration(ElapsedTime));
            summary.Append(Messages.hlm() + BaseName);
            summary.Append(Messages.hln() + KeyValueParser.FormatOffset(TimeZoneOffset));
            summary.Append(Messages.hlo() + KeyValueParser.FormatDate(Timestamp));
            summary.Append(Messages.hlp() + FileCount.ToString());
            summary.Append(Messages.hlq() + TotalFileSize.ToString());
            summary.Append(Messages.hlr() + ArchiveSpaceInBytes.ToString());
            // Item text is escaped so separators inside it cannot split the field. The summary
            // constructor unescapes it, and the summary grows by one field per item.
            foreach (ItemRecord item in items)
                summary.Append(Messages.hls() + KeyValueParser.Escape(item.GetText()));
            return summary.ToString();
        }

        // <postcondition>
        // Archive instance reflects prior state from the stored summary
        // </postcondition>
        internal BackupArchive(string summary)
        {
            // Parts that do not parse as a name and value, or that have unknown names, are
            // skipped. Missing fields keep their defaults; for example, no count field leaves
            // FileCount at -1. A malformed bool or number throws out of this constructor.
            // BackupSet stays unset until OpenArchive assigns it.
            foreach (string field in summary.Split(charBrokenBar))
            {
                if (KeyValueParser.GetNameValueExpressionParts(field, out string key, out string value))
                {
                    if (key == Messages.hlf())
                    {
                        // A stored enum name is turned back into its enum value.
                        ArchiveKind = KeyValueParser.ParseEnum<BackupSet.ArchiveType>(value);
                    }
                    else if (key == Messages.hlh())
                    {
                        DirectoryFormat = KeyValueParser.ParseEnum<BackupSet.ArchiveDirectoryFormat>(value);
                    }
                    else if (key == Messages.hlt())
                    {
                        ArchiveName = value;
                    }
                    else if (key == Messages.hlu())
                    {
                        IsIncremental = bool.Parse(value);
                    }
                    else if (key == Messages.hlv())
                    {
                        locked = bool.Parse(value);
                    }
                    else if (key == Messages.hlw())
                    {
                        ElapsedTime = KeyValueParser.ParseDuration(value);
                    }
                    else if (key == Messages.hlx())
                    {
                        BaseName = value;
                    }
                    else if (key == Messages.hly())
                    {
                        TimeZoneOffset = KeyValueParser.ParseOffset(value);
                    }
                    else if (key == Messages.hlz())
                    {
                        Timestamp = KeyValueParser.ParseDate(value);
                    }
                    else if (key == Messages.hma())
                    {
                        FileCount = long.Parse(value);
                    }
                    else if (key == Messages.hmb())
                    {
                        TotalFileSize = long.Parse(value);
                    }
                    else if (key == Messages.hmc())
                    {
                        ArchiveSpaceInBytes = long.Parse(value);
                    }
                    else if (key == Messages.hmd())
                    {
                        // Items come back as plain ItemRecord, which is why ErrorItems rebuilds
                        // them from their text.
                        items.Add(new ItemRecord(KeyValueParser.Unescape(value)));
                    }
                }
            }
        }

        // <method qualifier="Private" name="GetTimestamp">
        // Gets archive timestamp as DateTime
        // </method>
        [System.Runtime.CompilerServices.SpecialName]
        protected DateTime ParseNameTimestamp()
        {
            // BaseName must match the Messages format exactly under the invariant culture.
            // Otherwise ParseExact throws FormatException.
            return DateTime.ParseExact(BaseName, Messages.gsf(), CultureInfo.InvariantCulture);
        }

        // <method qualifier="Private" name="ReadFileHashTable">
        // Reads file hash table from disk
        // </method>
        private static ArchiveSource ReadIndexFile(string path)
        {
            // Returns null when the file is missing or cannot be read or parsed, and logs the
            // failure. LoadOrCreateIndex then falls back to an empty index.
            ArchiveSource index = null;
            StreamReader reader = null;
            try
            {
                if (File.Exists(path))
                {
                    using (reader = new StreamReader(path))
                        index = new ArchiveSource(reader);
                }
            }
            catch (Exception ex)
            {
                index = null;
                AppContext.LogMessage(Messages.hme() + path + Messages.hmf() + ex.Message);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
            }

            return index;
        }

        // <method qualifier="Private" name="ReadArchive">
        // Reads archive file from disk and initializes instance
        // </method>
        private static BackupArchive ReadArchiveRecord(string path)
        {
            // Expects the header shape that Export writes. It returns null, and logs, when the
            // file is missing, the type line comes after the summary line, the type is unknown,
            // the end line is missing, or content follows it.
            BackupArchive archive = null;
            StreamReader reader = null;
            try
            {
                if (File.Exists(path))
                {
                    // Becomes true at the end-marker line. Any non-blank line after it is treated
                    // as corruption.
                    bool ended = false;
                    string backupType = string.Empty;
                    reader = new StreamReader(path);
                    do
                    {
                        // The do-while reads at least once. For an empty file ReadLine returns
                        // null, the line is skipped, Peek ends the loop, and the missing end
                        // marker throws.
                        string line = reader.ReadLine();
                        if (!string.IsNullOrWhiteSpace(line))
                        {
                            if (ended)
                            {
                                throw new ApplicationException(Messages.hmg());
                            }
                            else if (line.StartsWith(Messages.hhz()))
                            {
                                // The version value is read and discarded. No version check is
                                // made.
                                KeyValueParser.GetValue(line, Messages.hhz());
                            }
                            else if (line.StartsWith(Messages.hmh()))
                            {
                                backupType = KeyValueParser.GetValue(line, Messages.hmh());
                            }
                            else if (line.StartsWith(Messages.hmi()))
                            {
                                string summary = KeyValueParser.GetValue(line, Messages.hmi());
                                // The stored type must already have been read. If the summary line
                                // comes first, backupType is still empty and no archive is built.
                                if (backupType == Messages.hmj())
                                {
                                    archive = new ZipBackupTask(summary);
                                }
                                else if (backupType == Messages.hmk())
                                {
                                    archive = new FolderArchive(summary);
                                }
                                else if (backupType == Messages.hml())
                                {
                                    archive = new SiloArchive(summary);
                                }
                            }
                            else if (line.StartsWith(Messages.gst()))
                            {
                                ended = true;
                            }
                            // else unrecognized header content...
                        }
                    }
                    while (reader.Peek() != -1);
                    // read in to end of file
                    if (!ended) // this means the summary header and data blocks are missing and end of file has been reached unexpectedly
                    {
                        throw new ApplicationException(Messages.hmg());
                    }

                    reader.Close();
                }
            }
            // read header or file is missing or unreadable
            catch (Exception)
            {
                // Any failure, including one thrown by the subclass constructor, ends with a null
                // archive rather than a partly read one.
                archive = null;
                AppContext.LogMessage(Messages.hmm() + path + Messages.hmn());
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
            }

            return archive;
        }

        private string ReadSummary(string path)
        {
            // Same scan as ReadArchiveRecord, but it returns the value of a different prefixed
            // line. An empty string means nothing was found, and OpenArchive then applies nothing.
            string summary = string.Empty;
            StreamReader reader = null;
            try
            {
                if (File.Exists(path))
                {
                    bool ended = false;
                    reader = new StreamReader(path);
                    do
                    {
                        string line = reader.ReadLine();
                        if (!string.IsNullOrWhiteSpace(line))
                        {
                            if (ended)
                            {
                                throw new ApplicationException(Messages.hmo());
                            }
                            else if (line.StartsWith(Messages.hhz()))
                            {
                                KeyValueParser.GetValue(line, Messages.hhz());
                            }
                            else if (line.StartsWith(Messages.hmp()))
                            {
                                summary = KeyValueParser.GetValue(line, Messages.hmp());
                            }
                            else if (line.StartsWith(Messages.gst()))
                            {
                                ended = true;
                            }
                            // else unrecognized header content...
                        }
                    }
                    while (reader.Peek() != -1);
                    // read in to end of file
                    if (!ended) // this means the summary header and data blocks are missing and end of file has been reached unexpectedly
                    {
                        throw new ApplicationException(Messages.hmo());
                    }

                    reader.Close();
                }
            }
            // read header or file is missing or unreadable
            catch (Exception)
            {
                summary = string.Empty;
                AppContext.LogMessage(Messages.hmq() + path + Messages.hmn());
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
            }

            return summary;
        }

        // <method qualifier="Private" name="GetFileHashTablePath">
        // Gets path to file containing file|hash entries
        // </method>
        [System.Runtime.CompilerServices.SpecialName]
        internal string ManifestPath()
        {
            // Side files are keyed by BaseName, so each run, incremental ones included, keeps its
            // own manifest even when it shares a container.
            return Path.Combine(BackupSet.GetTempDirectory(), BaseName + Messages.hmr());
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal string MetadataPath()
        {
            // OpenArchive builds the same temp-directory path with the same suffix when it reads
            // the record file.
            return Path.Combine(BackupSet.GetTempDirectory(), BaseName + Messages.hms());
        }

        // <method qualifier="Friend" name="GetFileHashTableAccess">
        // Gets current file access table or reads from disk if memory version is not loaded
        // </method>
        internal ArchiveSource GetIndex()
        {
            // When Index is null this returns a freshly loaded table without storing it, so every
            // such call loads again. Code that uses the table across calls should Acquire first.
            if (Index is null)
                return CreateIndex();
            return Index;
        }

        internal ArchiveSource CreateIndex()
        {
            ArchiveSource index = null;
            // The whole lookup runs only while Index is null. If Index is already set the result
            // is null, so callers check Index first, as GetIndex and Acquire do.
            if (Index is null)
            {
                // try to find in memory version within parent
                index = BackupSet.GetCachedIndex(this);
                if (index is null)
                {
                    index = LoadOrCreateIndex();
                }
            }

            return index;
        }
        internal ArchiveSource LoadOrCreateIndex()
        {
            // An index read from a file has no owner, so the back-reference is set here. A missing
            // or unreadable file gives an empty index and a logged path.
            ArchiveSource index = ReadIndexFile(ManifestPath());
            if (index != null)
                index.Archive = this;
            else
            {
                index = new ArchiveSource(this);
                AppContext.LogFormatted(Messages.hmt(), ManifestPath());
            }

            return index;
        }

        // <method qualifier="Public Shared" name="ReadFromFile">
        // Reads archive from disk and initializes parent
        // </method>
        internal static BackupArchive OpenArchive(BackupSet backupSet, string baseName)
        {
            // The record file is the one at MetadataPath for this baseName. A null result means it
            // was missing or unreadable, and null is returned as is.
            BackupArchive archive = ReadArchiveRecord(Path.Combine(backupSet.GetTempDirectory(), baseName + Messages.hms()));
            if (archive != null)
            {
                // BackupSet must be assigned before any path method runs, since each one reads the
                // set's temp directory.
                archive.BackupSet = backupSet;
                archive.ManifestStamp = ControlHelper.GetFileSize(archive.ManifestPath());
                archive.CatalogStamp = ControlHelper.GetFileSize(archive.CatalogPath());
                // A negative catalog size is clamped to 0. ManifestStamp is kept as returned.
                if (archive.CatalogStamp < 0L)
                {
                    archive.CatalogStamp = 0L;
                }

                try
                {
                    // A metadata failure is only logged. The archive is still returned, keeping
                    // the ExpectedSize it already had.
                    string metadata = archive.ReadSummary(archive.SummaryPath());
                    if (!string.IsNullOrWhiteSpace(metadata))
                    {
                        archive.ApplyMetadata(metadata);
                    }
                }
                catch (Exception)
                {
                    AppContext.LogMessage(Messages.hmu() + archive.SummaryPath() + Messages.hmv());
                }
            }

            return archive;
        }
        // <method qualifier="Private" name="Export">
        // Writes text to backup summary file
        // </method>

        private bool Export(string name, string text, string description = "")
        {
            // Wraps plain text so both overloads share one file layout.
            return Export(name, new TextEntryWriter(text), description);
        }

        private bool Export(string name, IEntryWriter writer, string description = "")
        {
            // Writes, in order, a version line, an optional description line, name plus separator,
            // the payload, a newline and the end marker, which is the shape the readers expect.
            // Any exception is swallowed without logging and gives false, and the file may be left
            // partly written.
            string path = Path.Combine(BackupSet.GetTempDirectory(), BaseName + Messages.gmv() + name);
            bool written = false;
            StreamWriter stream = null;
            try
            {
                stream = new StreamWriter(path);
                stream.WriteLine(Messages.hig() + ControlHelper.GetSideFileVersion()); // version number of summary/header format should always appear on first line
                if (!string.IsNullOrEmpty(description))
                    stream.WriteLine(Messages.hmw() + description); // add optional second line of data
                stream.Write(name + Messages.hmx());
                writer.WriteTo(stream);
                stream.WriteLine(); // force a new line so that the state bit can be included
                stream.WriteLine(Messages.gst()); // mark end of summary
                stream.Close();
                written = true;
            }
            // success
            catch
            {
            }
            finally
            {
                stream?.Close();
            }

            return written;
        }

        // <method qualifier="Public" name="WriteArchive">
        // Writes archive to file
        // </method>
        internal bool WriteSummary()
        {
            // The description is the subclass type string from ArchiveTypeName, the same strings
            // ReadArchiveRecord compares against to choose the subclass.
            return Export(Messages.hhm(), BuildSummary(), ArchiveTypeName());
        }

        internal bool SaveIndex()
        {
            // The temp directory is created first. Because of &&, the index is exported only if
            // the summary was written.
            Directory.CreateDirectory(BackupSet.GetTempDirectory());
            bool saved = WriteSummary() && Export(Messages.hmy(), Index, Messages.ghy());
            if (saved) // calculate file size of the hash file
            {
                // After a failed save the stamp keeps its old value.
                ManifestStamp = ControlHelper.GetFileSize(ManifestPath());
            }

            return saved;
        }
        internal bool SaveMetadata()
        {
            Directory.CreateDirectory(BackupSet.GetTempDirectory());
            // Creates the directory because SaveMetadata can run without SaveIndex, for example
            // from Acquire.
            return Export(Messages.hmz(), BuildMetadata(), Messages.ghy());
        }
        private string BuildMetadata()
        {
            // The metadata holds a single field, ExpectedSize, which ApplyMetadata reads back by
            // name.
            return Messages.hna() + ExpectedSize.ToString();
        }

        private void ApplyMetadata(string metadata)
        {
            // Names other than the expected-size field are ignored. A malformed number throws, and
            // OpenArchive catches and logs it.
            foreach (string field in metadata.Split(charBrokenBar))
            {
                if (KeyValueParser.GetNameValueExpressionParts(field, out string key, out string value))
                {
                    if (key == Messages.hnb())
                    {
                        ExpectedSize = long.Parse(value);
                    }
                }
            }
        }

        [System.Runtime.CompilerServices.SpecialName]
        private string ArchiveTypeName()
        {
            // Any subclass other than the three tested here gets an empty name, which
            // ReadArchiveRecord cannot map back to a type.
            string typeName = string.Empty;
            if (this is ZipBackupTask)
            {
                typeName = Messages.hmj();
            }
            else if (this is FolderArchive)
            {
                typeName = Messages.hmk();
            }
            else if (this is SiloArchive)
            {
                typeName = Messages.hml();
            }

            return typeName;
        }

        private static FileCatalog ReadCatalogFile(string path)
        {
            // Same pattern as ReadIndexFile: null on a missing or bad file, with the failure
            // logged.
            FileCatalog catalog = null;
            StreamReader reader = null;
            try
            {
                if (File.Exists(path))
                {
                    using (reader = new StreamReader(path))
                        catalog = new FileCatalog(reader);
                }
            }
            catch (Exception ex)
            {
                catalog = null;
                AppContext.LogMessage(string.Format(Messages.hnc(), path, ex.Message));
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
            }

            return catalog;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal string SummaryPath()
        {
            return Path.Combine(BackupSet.GetTempDirectory(), BaseName + Messages.hnd());
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal string CatalogPath()
        {
            return Path.Combine(BackupSet.GetTempDirectory(), BaseName + Messages.hne());
        }

        internal FileCatalog GetCatalog()
        {
            // As with GetIndex, a null Catalog leads to a fresh load that is not stored.
            if (Catalog is null)
                return CreateCatalog();
            return Catalog;
        }

        internal FileCatalog CreateCatalog()
        {
            FileCatalog catalog = null;
            // Returns null when Catalog is already set or when neither the parent's cache nor the
            // file has a catalog.
            if (Catalog is null)
            {
                // try to find in memory version within parent
                catalog = BackupSet.GetCachedCatalog(this);
                if (catalog is null)
                {
                    catalog = LoadCatalogFile();
                }
            }

            return catalog;
        }

        /// <summary>
        /// Unlike LoadOrCreateIndex, a missing file gives null rather than an empty table. Acquire
        /// relies on that to create and save a new one.
        /// </summary>
        internal FileCatalog LoadCatalogFile()
        {
            FileCatalog catalog = ReadCatalogFile(CatalogPath());
            if (catalog != null)
                catalog.Archive = this;
            return catalog;
        }

        internal bool SaveCatalog(FileCatalog catalog)
        {
            bool saved = false;
            // The stamp stays 0 when the catalog is null or the write fails.
            CatalogStamp = 0L; // clear the hash tablefile size before writing it!
            if (catalog != null)
            {
                string path = CatalogPath();
                StreamWriter writer = null;
                try
                {
                    writer = new StreamWriter(path);
                    // Same layout as Export but with no description line, so the catalog file has
                    // its own fixed shape.
                    writer.WriteLine(Messages.hig() + ControlHelper.GetSideFileVersion()); // version number of summary/header format should always appear on first line
                    writer.Write(Messages.hnf());
                    catalog.WriteTo(writer);
                    writer.WriteLine(); // force a new line so that the state bit can be included
                    writer.WriteLine(Messages.gst()); // mark end of summary
                    writer.Close();
                    // The size is read after Close, so the measured length includes all flushed
                    // content.
                    CatalogStamp = ControlHelper.GetFileSize(path);
                    saved = true;
                }
                // success
                catch
                {
                }
                finally
                {
                    writer?.Close();
                }
            }

            return saved;
        }

        /// <summary>
        /// Override point for subclasses. The base does nothing.
        /// </summary>
        internal virtual void OnLoaded()
        {
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal void AddChangedHandler(EventHandler<EventArgs> handler)
        {
            // Lock-free add: read the field, combine, and swap only if it still holds the value
            // read. Example: two threads add at once, one swap fails and that thread recombines
            // with the new list, so no handler is lost.
            EventHandler<EventArgs> current = changedHandler;
            EventHandler<EventArgs> expected;
            do
            {
                expected = current;
                var combined = (EventHandler<EventArgs>)Delegate.Combine(expected, handler);
                current = Interlocked.CompareExchange(ref changedHandler, combined, expected);
            }
            while (current != expected);
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal void RemoveChangedHandler(EventHandler<EventArgs> handler)
        {
            // Same retry loop as the add, using Delegate.Remove. Removing a handler that is not
            // present leaves the list unchanged.
            EventHandler<EventArgs> current = changedHandler;
            EventHandler<EventArgs> expected;
            do
            {
                expected = current;
                var remaining = (EventHandler<EventArgs>)Delegate.Remove(expected, handler);
                current = Interlocked.CompareExchange(ref changedHandler, remaining, expected);
            }
            while (current != expected);
        }

        internal void OnChanged(EventArgs args)
        {
            // Any change clears the verified count before subscribers are notified.
            SetVerifiedCount(0);
            changedHandler?.Invoke(this, args);
        }

        internal void RaiseChanged()
        {
            OnChanged(new EventArgs());
        }

        /// <summary>
        /// Registers one source file in the index. The stored name is BaseName, a separator and the
        /// full source path. Size and write time come from FileInfo, whose Length throws if the
        /// file has gone. Index must be loaded.
        /// </summary>
        protected FileEntry CreateFileEntry(string filePath)
        {
            // add to table   
            var newEntry = new FileEntry();
            newEntry.Archive = this;
            newEntry.StoredName = BaseName + Messages.gsm() + filePath;
            FileEntry entry = newEntry;
            var info = new FileInfo(filePath);
            entry.LastWriteTime = info.LastWriteTime;
            entry.Size = info.Length;
            Index.AddEntry(entry);
            // Both totals are recomputed from the index after each add, so they include this
            // entry.
            TotalFileSize = Index.EntryCount();
            FileCount = Index.GetFileCount();
            return entry;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal void AddItemAddedHandler(EventHandler<ItemAddedArgs> handler)
        {
            // Same lock-free add as AddChangedHandler, for item-added handlers.
            EventHandler<ItemAddedArgs> current = itemAddedHandler;
            EventHandler<ItemAddedArgs> expected;
            do
            {
                expected = current;
                var combined = (EventHandler<ItemAddedArgs>)Delegate.Combine(expected, handler);
                current = Interlocked.CompareExchange(ref itemAddedHandler, combined, expected);
            }
            while (current != expected);
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal void RemoveItemAddedHandler(EventHandler<ItemAddedArgs> handler)
        {
            // Same lock-free remove, for item-added handlers.
            EventHandler<ItemAddedArgs> current = itemAddedHandler;
            EventHandler<ItemAddedArgs> expected;
            do
            {
                expected = current;
                var remaining = (EventHandler<ItemAddedArgs>)Delegate.Remove(expected, handler);
                current = Interlocked.CompareExchange(ref itemAddedHandler, remaining, expected);
            }
            while (current != expected);
        }

        internal void OnItemAdded(ItemAddedArgs args)
        {
            itemAddedHandler?.Invoke(this, args);
        }

        internal void AddItem(ItemRecord item)
        {
            // The list lock is held only for the add. The event is raised afterwards, so the list
            // is not locked while handlers run.
            lock (items)
                items.Add(item);
            OnItemAdded(new ItemAddedArgs(item));
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal void AddVerifyProgressHandler(EventHandler<VerifyProgressArgs> handler)
        {
            // Same lock-free add, for verify-progress handlers.
            EventHandler<VerifyProgressArgs> current = verifyProgressHandler;
            EventHandler<VerifyProgressArgs> expected;
            do
            {
                expected = current;
                var combined = (EventHandler<VerifyProgressArgs>)Delegate.Combine(expected, handler);
                current = Interlocked.CompareExchange(ref verifyProgressHandler, combined, expected);
            }
            while (current != expected);
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal void RemoveVerifyProgressHandler(EventHandler<VerifyProgressArgs> handler)
        {
            // Same lock-free remove, for verify-progress handlers.
            EventHandler<VerifyProgressArgs> current = verifyProgressHandler;
            EventHandler<VerifyProgressArgs> expected;
            do
            {
                expected = current;
                var remaining = (EventHandler<VerifyProgressArgs>)Delegate.Remove(expected, handler);
                current = Interlocked.CompareExchange(ref verifyProgressHandler, remaining, expected);
            }
            while (current != expected);
        }

        internal void OnVerifyProgressed(VerifyProgressArgs args)
        {
            verifyProgressHandler?.Invoke(this, args);
        }

        internal void ReportVerify(FileGroup group, VerifyResultArgs result, int index = -1)
        {
            // The default index of -1 marks a result for the whole archive rather than one entry,
            // as in VerifyFiles' early returns.
            OnVerifyProgressed(new VerifyProgressArgs(group, result, index));
        }

        internal long EnsureArchiveSpace()
        {
            // Locking the parent set keeps archives of one set from computing at the same time.
            // Nothing is computed during a backup or once a value is known.
            lock (BackupSet)
            {
                if (!BackupSet.IsBackingUp() && ArchiveSpaceInBytes == -1)
                {
                    ArchiveSpaceInBytes = ComputeArchiveSpace(); // avoid unnecessary overhead here if already calculated
                    if (ArchiveSpaceInBytes != -1)
                    {
                        // A computed value is written into the summary file, so a later
                        // OpenArchive reads it instead of recomputing. The export result is not
                        // checked.
                        Export(Messages.hhm(), BuildSummary(), ArchiveTypeName());
                    }
                }
            }

            // An uncomputed value is reported as 0, so sums of archive sizes never take in -1.
            if (ArchiveSpaceInBytes != -1)
                return ArchiveSpaceInBytes;
            return 0L;
        }

        internal bool DeleteArchiveFiles()
        {
            // IsCancelled is set first, so a verify loop over this archive stops at its next
            // entry. There are up to five attempts, one second apart; File.Delete does not throw
            // for files that are absent. Example: attempts counts 4, 3, 2, 1, 0 across the passes,
            // the failure is logged only on the last pass, and there is no sleep after it.
            bool deleted = false;
            IsCancelled = true;
            int attempts = 5;
            while (!deleted && attempts-- > 0)
            {
                try
                {
                    File.Delete(MetadataPath());
                    File.Delete(ManifestPath());
                    File.Delete(CatalogPath());
                    File.Delete(SummaryPath());
                    // The attempt succeeds only when the subclass call returns true. A false
                    // return with no exception goes to the wait-and-retry branch.
                    deleted = IsIncremental ? TryCreateIncrementalArchive() : TryCreateArchive();
                    if (deleted)
                    {
                        AppContext.LogMessage(Messages.hng() + BackupSet.Name + Messages.hnh() + GetModeLabel(false) + Messages.hni() + BaseName + Messages.gnq());
                    }
                }
                catch (Exception ex)
                {
                    if (attempts == 0)
                    {
                        AppContext.LogMessage(Messages.hnj() + BackupSet.Name + Messages.hnk() + BaseName + Messages.hnl() + ex.Message + Messages.goz());
                    }
                }

                if (!deleted && attempts > 0)
                {
                    Thread.Sleep(1000);
                    AppContext.LogMessage(Messages.hnm() + BackupSet.Name + Messages.hnn() + GetModeLabel(false) + Messages.hni() + BaseName + Messages.gnq());
                }
            }

            return deleted;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal bool IsRegistered()
        {
            // True when the parent set's cache holds this run's index.
            return BackupSet.HasCachedIndex(this);
        }
        [System.Runtime.CompilerServices.SpecialName]
        internal bool IsReferenced()
        {
            // True when the parent set's cache holds this run's catalog.
            return BackupSet.HasCachedCatalog(this);
        }
        // <method qualifier="Private" name="GetPathRelativeToSource">
        // Gets the new path relative to the specified source path
        // </method>

        internal string BuildItemPath(string root, string filePath)
        {
            // Builds the path of a file inside the archive from root. Indexed: root, separator,
            // folder number of the file's directory, separator, file name; for example root R,
            // file C:\data\a.txt and folder 3 give R\3\a.txt on Windows. Full: root, separator,
            // whole path, with Folder archives escaped. Any other format gives an empty string.
            string rootPath = root;
            string result;
            char separator = Path.DirectorySeparatorChar;
            result = rootPath + separator;
            if (DirectoryFormat == BackupSet.ArchiveDirectoryFormat.Indexed)
            {
                // GetIndex may load the manifest from disk when the index is not in memory.
                int directoryIndex = GetIndex().GetFolderNumber(Path.GetDirectoryName(filePath));
                string prefix = result;
                string indexText = directoryIndex.ToString();
                separator = Path.DirectorySeparatorChar;
                result = prefix + indexText + separator + Path.GetFileName(filePath);
            }
            else if (DirectoryFormat == BackupSet.ArchiveDirectoryFormat.Full)
            {
                string relativePath = filePath;
                if (ArchiveKind == BackupSet.ArchiveType.Folder)
                {
                    // Folder archives store files as real paths, so the source path is escaped
                    // before it is appended.
                    relativePath = FolderArchive.ToEscapedPath(filePath);
                }

                result += relativePath;
                if (ArchiveKind == BackupSet.ArchiveType.Folder && DirectoryFormat == BackupSet.ArchiveDirectoryFormat.Full)
                {
                    result = ControlHelper.EscapeRoot(result);
                }
            }
            else // DirectoryRepresentation.None
            {
                result = string.Empty;
            }

            return result;
        }

        internal string GetItemPath(FileEntry entry)
        {
            string itemPath = string.Empty;
            if (DirectoryFormat == BackupSet.ArchiveDirectoryFormat.Full)
            {
                // Full format reuses the name stored at registration (BaseName, separator, source
                // path) instead of rebuilding it from a root.
                itemPath = entry.StoredName;
                if (ArchiveKind == BackupSet.ArchiveType.Folder)
                {
                    itemPath = ControlHelper.EscapeRoot(itemPath);
                }
            }
            else if (DirectoryFormat == BackupSet.ArchiveDirectoryFormat.Indexed)
            {
                // Indexed format asks the entry's own archive, which may differ from this one, so
                // the folder numbers come from that archive's index.
                itemPath = entry.Archive.BuildItemPath(entry.GetRoot(), entry.GetSourcePath());
            }

            return itemPath;
        }
        internal string GetIndexLabel()
        {
            string label = string.Empty;
            // Reads only a loaded index and gives an empty string rather than loading one.
            if (Index != null)
            {
                label = Index.GetFolderMap();
            }

            return label;
        }
        [System.Runtime.CompilerServices.SpecialName]
        internal int VerifiedCount()
        {
            return verifiedCount;
        }
        [System.Runtime.CompilerServices.SpecialName]
        private void SetVerifiedCount(int count)
        {
            verifiedCount = count;
        }

        protected List<string> GetFilesToProcess()
        {
            // For an incremental run, only files that the container named by ArchiveName does not
            // already hold are kept. A cancel during the scan gives an empty list rather than a
            // partial one, so nothing is processed. The final count is logged and stored as the
            // verified count.
            List<string> files = BackupSet.CollectFiles();
            if (IsIncremental)
            {
                // exclude all but changed files
                var changedFiles = new List<string>();
                foreach (string file in files)
                {
                    if (BackupSet.ShouldCancel)
                    {
                        changedFiles = new List<string>();
                        break;
                    }

                    if (!BackupSet.IsFileInArchive(ArchiveName, file))
                    {
                        changedFiles.Add(file);
                    }
                }

                files = changedFiles;
            }
            LogMessage(Messages.hno() + TextFormatter.CountedWord(Messages.gmy(), files.Count) + Messages.hnp() + BackupSet.Name + Messages.hnq() + GetModeLabel(false) + Messages.hnr());
            SetVerifiedCount(files.Count);
            return files;
        }
        internal static string ModeNameFor(bool incremental)
        {
            // Full runs use one label and incremental runs another. GetModeLabel capitalizes it
            // when asked.
            if (!incremental)
            {
                return Messages.hns();
            }

            return Messages.hlu();
        }
        internal string GetModeLabel(bool formatted)
        {
            string label = ModeNameFor(IsIncremental);
            if (formatted)
            {
                label = TextFormatter.Capitalize(label);
            }

            return label;
        }
        internal string GetRunLabel(bool formatted)
        {
            // The label depends only on whether the run has a timestamp.
            string label = HasTimestamp() ? Messages.hnu() : Messages.hnt();
            if (formatted)
            {
                label = TextFormatter.Capitalize(label);
            }

            return label;
        }
        internal static string GetLockLabel(bool isLocked)
        {
            if (!isLocked)
            {
                return Messages.hnv();
            }

            return Messages.hnw();
        }

        internal virtual void OnBeforeVerify()
        {
        }

        internal virtual void OnAfterVerify()
        {
        }

        internal bool CheckArchiveFile(string path)
        {
            bool exists = false;
            // A missing directory and a missing file are logged with different messages. True only
            // when the file itself exists.
            if (!ControlHelper.DirectoryExists(Path.GetDirectoryName(path)))
            {
                AppContext.LogMessage(Messages.hnx() + path + Messages.hny());
            }
            else if (!File.Exists(path))
            {
                AppContext.LogMessage(Messages.hnx() + path + Messages.hnz());
            }
            else
            {
                exists = true;
            }

            return exists;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal bool IsComplete()
        {
            // True when both sizes are zero or less, or when they are equal. Examples: 10 and 10
            // give true; total 10 with expected -1 gives false; total -1 with expected 0 gives
            // true.
            return TotalFileSize <= 0L && ExpectedSize <= 0L || ExpectedSize == TotalFileSize;
        }
        [System.Runtime.CompilerServices.SpecialName]
        internal void AddMessageHandler(EventHandler<MessageArgs> handler)
        {
            // Same lock-free add, for message handlers.
            EventHandler<MessageArgs> current = messageHandler;
            EventHandler<MessageArgs> expected;
            do
            {
                expected = current;
                var combined = (EventHandler<MessageArgs>)Delegate.Combine(expected, handler);
                current = Interlocked.CompareExchange(ref messageHandler, combined, expected);
            }
            while (current != expected);
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal void RemoveMessageHandler(EventHandler<MessageArgs> handler)
        {
            // Same lock-free remove, for message handlers.
            EventHandler<MessageArgs> current = messageHandler;
            EventHandler<MessageArgs> expected;
            do
            {
                expected = current;
                var remaining = (EventHandler<MessageArgs>)Delegate.Remove(expected, handler);
                current = Interlocked.CompareExchange(ref messageHandler, remaining, expected);
            }
            while (current != expected);
        }

        private void OnMessage(MessageArgs args)
        {
            // The sender is null, so handlers cannot tell which archive raised the message.
            messageHandler?.Invoke(null, args);
        }

        private void ReportMessage(string message)
        {
            OnMessage(new MessageArgs(message));
        }

        private void LogMessage(string message)
        {
            // Goes to both the application log and message subscribers. ReportMessage alone
            // reaches only subscribers, which keeps per-file progress out of the log.
            AppContext.LogMessage(message);
            ReportMessage(message);
        }

        internal void VerifyFiles(FileGroup group, Func<bool> isAborted)
        {
            // An unreachable archive location or a missing archive file ends the run with one
            // result for the whole group and index -1.
            if (!BackupSet.IsArchiveHere())
            {
                LogMessage(Messages.hoa() + ArchivePath() + Messages.hob() + BaseName + Messages.hoc() + BackupSet.Name + Messages.hod());
                ReportVerify(group, new VerifyResultArgs(FileVerifyResult.ArchiveUnavailable));
                return;
            }

            if (!HasArchiveFile())
            {
                LogMessage(Messages.hoa() + ArchivePath() + Messages.hob() + BaseName + Messages.hoc() + BackupSet.Name + Messages.hoe());
                ReportVerify(group, new VerifyResultArgs(FileVerifyResult.ArchiveMissing));
                return;
            }

            int fileIteration = 0;
            LogMessage(Messages.hof() + TextFormatter.CountedWord(Messages.gmy(), group.ItemCount) + Messages.hog() + BaseName + Messages.hoc() + BackupSet.Name + Messages.gnq());
            DateTime started = DateTime.Now;
            try
            {
                // Entries come from the source's Index and results go to its Catalog, so the
                // caller must have both loaded, for example through Acquire.
                BackupArchive source = group.Source;
                // The before and after hooks bracket the loop, and the after hook runs even if the
                // loop throws.
                OnBeforeVerify();
                try
                {
                    for (int i = 0; i < group.ItemCount; i++)
                    {
                        // Checked before each entry. Breaking out keeps the results so far in
                        // memory, but they are not saved.
                        if (isAborted() || source.IsCancelled)
                        {
                            AppContext.LogMessage(Messages.hoh() + source.BaseName + Messages.hoc() + source.BackupSet.Name + Messages.gnq());
                            break;
                        }

                        // Counts the entries handled. Failures are the handled count minus
                        // group.Accumulated; for example, 10 handled and 7 successes give 3
                        // failures.
                        fileIteration++;
                        // Maps the group's position i to a position in the source index.
                        int index = group.GetIndex(i);
                        FileEntry entry = source.Index.GetEntry(index);
                        string filePath = entry.GetSourcePath();
                        _ = entry.StoredName;
                        string directory = Path.GetDirectoryName(filePath);
                        FileVerifyResult result = FileVerifyResult.None;
                        // A missing source directory is recorded as SourceUnavailable, while a
                        // missing file in an existing directory is SourceMissing.
                        if (!ControlHelper.DirectoryExists(directory))
                        {
                            AppContext.LogMessage(Messages.hnx() + filePath + Messages.hny());
                            result = FileVerifyResult.SourceUnavailable;
                        }
                        else if (!File.Exists(filePath))
                        {
                            AppContext.LogMessage(Messages.hnx() + filePath + Messages.hnz());
                            result = FileVerifyResult.SourceMissing;
                        }
                        else
                        {
                            try
                            {
                                result = VerifyFile(entry);
                            }
                            catch (Exception)
                            {
                                result = FileVerifyResult.SourceUnavailable;
                            }

                            if (result == FileVerifyResult.Success)
                            {
                                // Only a Success adds to the group's running total. Every other
                                // result counts as a failure in the messages.
                                group.Accumulate(1);
                            }
                        }
                        // Record state in catalog
                        source.Catalog.SetResult(source.Index, index, new VerifyResultArgs(result));
                        // Each entry raises a progress event with its index and then a
                        // subscriber-only message with the running success and failure counts.
                        ReportVerify(group, new VerifyResultArgs(result), index);
                        ReportMessage(string.Format(Messages.hoi(), group.Accumulated) + Messages.hoj() + TextFormatter.CountedWord(Messages.gmy(), group.ItemCount) + Messages.hok() + string.Format(Messages.hol(), fileIteration - group.Accumulated) + Messages.hog() + BaseName + Messages.hoc() + BackupSet.Name + Messages.gnq());
                    }
                }
                finally
                {
                    OnAfterVerify();
                }

                // Results are saved only when the loop ran to the end. The catalog and metadata
                // are written under this archive's paths, and the catalog is put in the parent
                // set's cache under BaseName.
                if (!isAborted() && !source.IsCancelled)
                {
                    // write out file hash table
                    SaveCatalog(source.Catalog);
                    // save settings to disk
                    SaveMetadata();
                    // force reload of in memory version
                    BackupSet.CacheCatalog(BaseName, group.Source.Catalog);
                }

                DateTime finished = DateTime.Now;
                // The final line is also written to the log, with the elapsed time since
                // verification started.
                LogMessage(string.Format(Messages.hoi(), group.Accumulated) + Messages.hoj() + TextFormatter.CountedWord(Messages.gmy(), group.ItemCount) + Messages.hok() + string.Format(Messages.hom(), fileIteration - group.Accumulated) + Messages.hog() + BaseName + Messages.hoc() + BackupSet.Name + Messages.hon() + DateFormatter.toClockedTimerFormat(finished - started, true) + Messages.gmv());
            }
            catch (Exception ex)
            {
                // Any exception outside the per-file try ends verification with a log line. The
                // after hook has already run in the finally block.
                LogMessage(Messages.hoo() + BaseName + Messages.hoc() + BackupSet.Name + Messages.hnl() + ex.Message + Messages.goz());
            }
        }

        internal void LogError(Exception ex)
        {
            string message = Messages.hop() + ex.Message;
            // ArchiveException adds its Detail text to the logged message.
            if (ex is ArchiveException)
                message = message + Messages.hoq() + ((ArchiveException)ex).Detail;
            AppContext.LogMessage(GetModeLabel(true) + Messages.hor() + BackupSet.Name + Messages.hos() + message);
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal string Description()
        {
            // The capitalized mode label comes first. Zip and Silo get the same suffixes as
            // ArchivePath, and any other kind gives an empty description.
            string description = string.Empty;
            string prefix = GetModeLabel(true) + Messages.hot();
            if (ArchiveKind == BackupSet.ArchiveType.Zip)
            {
                description = prefix + Messages.hou() + ArchiveName + Messages.grz();
            }
            else if (ArchiveKind == BackupSet.ArchiveType.Folder)
            {
                description = prefix + Messages.hov() + ArchiveName;
            }
            else if (ArchiveKind == BackupSet.ArchiveType.Silo)
            {
                description = prefix + Messages.how() + ArchiveName + Messages.gsa();
            }

            return description;
        }
    }
}
