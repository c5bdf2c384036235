using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using App.Archiving;
using ArchiveStorage;
using Scheduling;
using AppContext = App.Archiving.AppContext;

namespace NormeNia
{
    /// <summary>
    /// A backup set: what to back up, where to, how and when, and the archives made so far.
    /// </summary>
    internal class BackupSet
    {
        internal enum ArchiveType
        {
            None,
            Zip,
            Folder,
            Silo
        }

        internal enum ArchiveDirectoryFormat
        {
            Full,
            Indexed
        }

        /// <summary>
        /// Raised while a dialog about the set is open, so the scheduler leaves the set alone.
        /// </summary>
        internal class BusyFlag
        {
            private bool busy;

            internal void Set(bool value)
            {
                busy = value;
            }

            internal bool IsSet()
            {
                return busy;
            }
        }

        // Separator between the fields of the saved set; '|' cannot occur in a name or a path.
        private const char FieldSeparator = '|';
        private const string NameKey = "name";
        private const string EnabledKey = "enabled";
        private const string DestinationKey = "destination";
        private const string PathKey = "path";
        private const string ArchiveTypeKey = "archiveType";
        private const string DirectoryFormatKey = "archiveDirectoryFormat";
        private const string SimpleModeKey = "simpleMode";
        private const string AllowMoveKey = "allowMove";
        private const string WarnOnSizeKey = "warnOnSize";
        private const string ShowLogKey = "showLog";
        private const string SpaceLimitEnabledKey = "spaceLimitEnabled";
        private const string SizeLimitKey = "sizeLimit";
        private const string RetentionRuleKey = "retentionRule";
        private const string ScheduleKey = "schedule";
        private const string ItemKey = "item";
        private const string FilterKey = "filter";

        private readonly BackupManager manager;
        private MountTarget destination;
        // Name of the destination resource, as saved; used to bind the resource again.
        private string destinationName = string.Empty;
        private readonly List<BackupItem> items = new List<BackupItem>();
        // Archives of the set, ordered by BaseName (oldest first).
        private readonly List<BackupArchive> archives = new List<BackupArchive>();
        // Indexes and catalogs held in memory, by archive BaseName.
        private readonly Dictionary<string, ArchiveSource> indexes = new Dictionary<string, ArchiveSource>();
        private readonly Dictionary<string, FileCatalog> catalogs = new Dictionary<string, FileCatalog>();
        // Entries of the incremental base archive, by source path, for the unchanged test.
        private Dictionary<string, Tuple<long, DateTime>> baseEntries;
        private string baseEntriesName;
        private bool posted;
        private bool changed;
        private string runBaseName = string.Empty;
        private bool runIncremental;
        private DateTime runScheduledTime = DateTime.MinValue;

        internal string Name = string.Empty;
        internal bool Enabled = true;
        internal string RelativeStoragePath = string.Empty;
        internal ArchiveType StorageType = ArchiveType.Folder;
        internal ArchiveDirectoryFormat DirectoryFormat = ArchiveDirectoryFormat.Full;
        internal List<TaskSchedule> Schedules = new List<TaskSchedule>();
        internal ArchiveRetentionRule RetentionRule = new AllArchiveRetentionRule();
        internal FileExcludeFilter ExcludeFilter = new FileExcludeFilter();
        internal SpaceLimit SizeLimit = new SpaceLimit(1, SpaceLimit.SpaceUnit.GB);
        internal bool SpaceLimitEnabled;
        internal bool WarnOnSize;
        internal bool ShowLog;
        internal bool SimpleMode;
        internal bool AllowMove;
        internal bool SuppressMsgSuccess;
        internal bool Silent;
        internal bool ShouldCancel;
        internal DateTime LastScheduledRun = DateTime.MinValue;
        internal BackupRunOperation BackupOperation = BackupRunOperation.None;
        internal readonly BusyFlag Busy = new BusyFlag();
        // The archive being written by the running backup, or null.
        internal BackupArchive CurrentArchive;

        internal event EventHandler<ItemChangedArgs> OnStatusChanged;

        internal BackupSet(BackupManager manager)
        {
            this.manager = manager;
        }

        /// <summary>
        /// Reads the text written by ToSessionLine(). Unknown keys are skipped; a malformed value
        /// throws.
        /// </summary>
        internal BackupSet(string text, BackupManager manager)
        {
            this.manager = manager;
            List<string> filterLines = new List<string>();
            foreach (string field in text.Split(FieldSeparator))
            {
                if (KeyValueParser.GetNameValueExpressionParts(field, out string key, out string value))
                {
                    value = KeyValueParser.Unescape(value);
                    if (key == NameKey)
                    {
                        Name = value;
                    }
                    else if (key == EnabledKey)
                    {
                        Enabled = bool.Parse(value);
                    }
                    else if (key == DestinationKey)
                    {
                        destinationName = value;
                    }
                    else if (key == PathKey)
                    {
                        RelativeStoragePath = value;
                    }
                    else if (key == ArchiveTypeKey)
                    {
                        StorageType = KeyValueParser.ParseEnum<ArchiveType>(value);
                    }
                    else if (key == DirectoryFormatKey)
                    {
                        DirectoryFormat = KeyValueParser.ParseEnum<ArchiveDirectoryFormat>(value);
                    }
                    else if (key == SimpleModeKey)
                    {
                        SimpleMode = bool.Parse(value);
                    }
                    else if (key == AllowMoveKey)
                    {
                        AllowMove = bool.Parse(value);
                    }
                    else if (key == WarnOnSizeKey)
                    {
                        WarnOnSize = bool.Parse(value);
                    }
                    else if (key == ShowLogKey)
                    {
                        ShowLog = bool.Parse(value);
                    }
                    else if (key == SpaceLimitEnabledKey)
                    {
                        SpaceLimitEnabled = bool.Parse(value);
                    }
                    else if (key == SizeLimitKey)
                    {
                        SizeLimit = new SpaceLimit(value);
                    }
                    else if (key == RetentionRuleKey)
                    {
                        // An unknown rule keeps the default rule.
                        RetentionRule = ArchiveRetentionRule.Parse(value) ?? RetentionRule;
                    }
                    else if (key == ScheduleKey)
                    {
                        Schedules.Add(new TaskSchedule(value));
                    }
                    else if (key == ItemKey)
                    {
                        items.Add(new BackupItem(value));
                    }
                    else if (key == FilterKey)
                    {
                        filterLines.Add(value);
                    }
                }
            }
            if (filterLines.Count > 0)
            {
                ExcludeFilter = new FileExcludeFilter(filterLines.ToArray());
            }
        }

        /// <summary>
        /// The set as one line of the session file: key/value fields, lists as repeated keys.
        /// </summary>
        internal string ToSessionLine()
        {
            List<string> fields = new List<string>
            {
                KeyValueParser.GetNameValueExpression(NameKey, KeyValueParser.Escape(Name)),
                KeyValueParser.GetNameValueExpression(EnabledKey, Enabled.ToString()),
                KeyValueParser.GetNameValueExpression(DestinationKey, KeyValueParser.Escape(ResourceName)),
                KeyValueParser.GetNameValueExpression(PathKey, KeyValueParser.Escape(RelativeStoragePath)),
                KeyValueParser.GetNameValueExpression(ArchiveTypeKey, StorageType.ToString()),
                KeyValueParser.GetNameValueExpression(DirectoryFormatKey, DirectoryFormat.ToString()),
                KeyValueParser.GetNameValueExpression(SimpleModeKey, SimpleMode.ToString()),
                KeyValueParser.GetNameValueExpression(AllowMoveKey, AllowMove.ToString()),
                KeyValueParser.GetNameValueExpression(WarnOnSizeKey, WarnOnSize.ToString()),
                KeyValueParser.GetNameValueExpression(ShowLogKey, ShowLog.ToString()),
                KeyValueParser.GetNameValueExpression(SpaceLimitEnabledKey, SpaceLimitEnabled.ToString()),
                KeyValueParser.GetNameValueExpression(SizeLimitKey, KeyValueParser.Escape(SizeLimit.Serialize())),
                KeyValueParser.GetNameValueExpression(RetentionRuleKey, KeyValueParser.Escape(RetentionRule.Serialize()))
            };
            foreach (TaskSchedule schedule in Schedules)
            {
                fields.Add(KeyValueParser.GetNameValueExpression(ScheduleKey, KeyValueParser.Escape(schedule.Serialize())));
            }
            lock (items)
            {
                foreach (BackupItem item in items)
                {
                    fields.Add(KeyValueParser.GetNameValueExpression(ItemKey, KeyValueParser.Escape(item.Serialize())));
                }
            }
            foreach (string line in ExcludeFilter.ToConfigLines())
            {
                fields.Add(KeyValueParser.GetNameValueExpression(FilterKey, KeyValueParser.Escape(line)));
            }
            return string.Join(FieldSeparator.ToString(), fields);
        }

        /// <summary>
        /// A copy of the set under a name no other set has; archives are not copied.
        /// </summary>
        internal BackupSet Duplicate()
        {
            BackupSet copy = new BackupSet(ToSessionLine(), manager);
            copy.Name = manager.MakeUniqueName(this);
            return copy;
        }

        #region Names

        internal string id
        {
            get { return Name; }
        }

        #endregion

        #region Items

        internal List<BackupItem> Sources
        {
            get { return items; }
        }

        /// <summary>
        /// The files to back up: file items that exist, and the files below folder items, less
        /// what the exclude filter leaves out. Reparse points are not followed.
        /// </summary>
        internal List<string> CollectFiles()
        {
            List<string> files = new List<string>();
            HashSet<string> seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (BackupItem item in ListCopier<BackupItem>.CopyListLocked(items))
            {
                if (item.GetItemType() == BackupItemType.File)
                {
                    if (File.Exists(item.GetPath()))
                    {
                        AddFile(files, seen, new FileInfo(item.GetPath()));
                    }
                }
                else if (item.GetItemType() == BackupItemType.Directory && Directory.Exists(item.GetPath()))
                {
                    AddFolder(files, seen, item.GetPath(), item.IncludesSubfolders());
                }
            }
            return files;
        }

        private void AddFolder(List<string> files, HashSet<string> seen, string folder, bool subfolders)
        {
            if (ExcludeFilter.IsFolderExcluded(folder))
            {
                return;
            }
            DirectoryInfo info = new DirectoryInfo(folder);
            foreach (FileInfo file in info.GetFiles())
            {
                AddFile(files, seen, file);
            }
            if (subfolders)
            {
                foreach (DirectoryInfo sub in info.GetDirectories())
                {
                    if ((sub.Attributes & FileAttributes.ReparsePoint) == 0)
                    {
                        AddFolder(files, seen, sub.FullName, true);
                    }
                }
            }
        }

        private void AddFile(List<string> files, HashSet<string> seen, FileInfo file)
        {
            PathRules rules = ExcludeFilter.GetRules(file);
            if (rules != null && rules.IsBackedUp && seen.Add(file.FullName))
            {
                files.Add(file.FullName);
            }
        }

        /// <summary>
        /// Shows the label when an item of the set no longer exists.
        /// </summary>
        internal void ItemsMissingStatus(Label label)
        {
            label.Visible = ListCopier<BackupItem>.CopyListLocked(items).Exists(item => !item.Exists());
        }

        #endregion

        #region Destination

        /// <summary>
        /// The name of the destination resource.
        /// </summary>
        internal string ResourceName
        {
            get { return destination != null ? destination.GetReferenceName() : destinationName; }
        }

        /// <summary>
        /// Binds the set to its destination resource (null unbinds it).
        /// </summary>
        internal void BindResource(MountTarget target)
        {
            destination = target;
            if (target != null)
            {
                destinationName = target.GetReferenceName();
            }
        }

        /// <summary>
        /// Drops the resource binding; the saved name stays so the set can be bound again.
        /// </summary>
        internal void UnbindResource()
        {
            destination = null;
        }

        internal void SetMountTarget(MountTarget target)
        {
            BindResource(target);
        }

        internal MountTarget GetMountTarget()
        {
            return destination;
        }

        internal bool HasDestination()
        {
            return destination != null;
        }

        /// <summary>
        /// The destination folder, without the set's own folder.
        /// </summary>
        internal string GetTargetPath()
        {
            return destination != null ? Path.Combine(destination.GetPath(), RelativeStoragePath) : RelativeStoragePath;
        }

        /// <summary>
        /// The set's archives folder: resource root, relative path, set name.
        /// </summary>
        internal string GetArchiveDirectory()
        {
            return Path.Combine(GetTargetPath(), Name);
        }

        internal string ArchivesFolder()
        {
            return GetArchiveDirectory();
        }

        internal string getNetworkAddress()
        {
            return GetTargetPath();
        }

        /// <summary>
        /// The local folder of the set's archive records (summary, index, catalog, metadata).
        /// </summary>
        internal string GetTempDirectory()
        {
            return Path.Combine(AppContext.ArchiveFolder(), Name);
        }

        /// <summary>
        /// True when the destination resource can be reached.
        /// </summary>
        internal bool GetAccess()
        {
            return destination != null && ControlHelper.DirectoryExists(destination.GetPath(), 1000);
        }

        /// <summary>
        /// Throws when the destination cannot be reached.
        /// </summary>
        internal void CheckAccess()
        {
            if (!GetAccess())
            {
                throw new ApplicationException(GetArchiveDirectory());
            }
        }

        /// <summary>
        /// True when the archives folder can be reached.
        /// </summary>
        internal bool IsArchiveHere()
        {
            return GetAccess() && ControlHelper.DirectoryExists(GetArchiveDirectory(), 1000);
        }

        internal void AssertArchivesCanBeRead()
        {
            if (!IsArchiveHere())
            {
                throw new ApplicationException(GetArchiveDirectory());
            }
        }

        internal bool StorageExists()
        {
            return Directory.Exists(GetArchiveDirectory());
        }

        /// <summary>
        /// True when the set holds archives. It does not look at the archives folder, so it still
        /// answers for the data at the old place while the storage is being moved.
        /// </summary>
        internal bool ContainsData()
        {
            return GetArchives().Count > 0;
        }

        internal string GetNotReadyReason()
        {
            return Messages.ScheduledBackupPrefix() + Name + Messages.LocationUnavailableText() + GetArchiveDirectory() + Messages.LocationUnavailableSuffix();
        }

        /// <summary>
        /// Shows the label when the archives folder does not exist yet.
        /// </summary>
        internal void UpdateWarningLabel(Label label)
        {
            label.Visible = !StorageExists();
        }

        internal void SetChanged(bool value)
        {
            changed = value;
        }

        /// <summary>
        /// Throws when an archive of the set has lost its record.
        /// </summary>
        internal void ValidateDescription()
        {
            foreach (BackupArchive archive in GetArchives())
            {
                if (!File.Exists(archive.MetadataPath()))
                {
                    throw new ApplicationException(archive.MetadataPath());
                }
            }
        }

        /// <summary>
        /// Writes the records of a changed set again.
        /// </summary>
        internal void SaveDescription()
        {
            if (changed)
            {
                Directory.CreateDirectory(GetTempDirectory());
                foreach (BackupArchive archive in GetArchives())
                {
                    archive.WriteSummary();
                }
                changed = false;
            }
        }

        #endregion

        #region Archives

        internal List<BackupArchive> GetArchives()
        {
            return ListCopier<BackupArchive>.CopyListLocked(archives);
        }

        /// <summary>
        /// Loads the set's archives from the records in its record folder.
        /// </summary>
        internal void LoadArchives()
        {
            List<BackupArchive> found = new List<BackupArchive>();
            string folder = GetTempDirectory();
            if (Directory.Exists(folder))
            {
                string suffix = Messages.hms();
                foreach (string path in Directory.GetFiles(folder, "*" + suffix))
                {
                    string fileName = Path.GetFileName(path);
                    BackupArchive archive = App.Archiving.BackupArchive.OpenArchive(this, fileName.Substring(0, fileName.Length - suffix.Length));
                    if (archive != null)
                    {
                        found.Add(archive);
                    }
                }
            }
            lock (archives)
            {
                archives.Clear();
                archives.AddRange(found.OrderBy(archive => archive.BaseName));
            }
        }

        /// <summary>
        /// The distinct archive names (one per container), oldest first.
        /// </summary>
        internal List<string> GetArchiveNames()
        {
            return GetArchives().Select(archive => archive.ArchiveName).Distinct().ToList();
        }

        /// <summary>
        /// The name of the newest archive: the base of the next incremental run, or empty.
        /// </summary>
        internal string GetLatestBackupId()
        {
            List<BackupArchive> list = GetArchives();
            return list.Count > 0 ? list[list.Count - 1].ArchiveName : string.Empty;
        }

        /// <summary>
        /// The runs (base names) stored in the named archive; incremental runs only when asked.
        /// </summary>
        internal List<string> GetBackupDateTimeStamps(string archiveName, bool includeIncremental)
        {
            return GetArchives().Where(archive => archive.ArchiveName == archiveName && (includeIncremental || !archive.IsIncremental)).Select(archive => archive.BaseName).ToList();
        }

        internal int CountArchives(string archiveName)
        {
            return GetArchives().Count(archive => archive.ArchiveName == archiveName);
        }

        /// <summary>
        /// The archive of that name, its full run first.
        /// </summary>
        internal BackupArchive FindArchive(string archiveName)
        {
            List<BackupArchive> list = GetArchives().Where(archive => archive.ArchiveName == archiveName).ToList();
            return list.Find(archive => !archive.IsIncremental) ?? list.FirstOrDefault();
        }

        /// <summary>
        /// True while the named archive is being written, so its size is not final.
        /// </summary>
        internal bool IsArchiveBeingWritten(string archiveName)
        {
            BackupArchive current = CurrentArchive;
            return current != null && current.ArchiveName == archiveName;
        }

        /// <summary>
        /// True while a backup of the set runs, so the sizes of its archives are not final.
        /// </summary>
        internal bool IsBackingUp()
        {
            return IsRunning() && BackupOperation == BackupRunOperation.Backup;
        }

        internal bool HasCurrentArchive()
        {
            return CurrentArchive != null;
        }

        /// <summary>
        /// In use: the newest archive (base of incremental runs) and the one being written.
        /// </summary>
        internal bool ArchiveIsInUse(string archiveName)
        {
            return archiveName == GetLatestBackupId() || IsArchiveBeingWritten(archiveName);
        }

        /// <summary>
        /// The age rank of an archive name: 0 for the newest.
        /// </summary>
        internal int GetAgeRank(string archiveName)
        {
            List<string> names = GetArchiveNames();
            return names.Count - 1 - names.IndexOf(archiveName);
        }

        /// <summary>
        /// The space in MB taken by this archive and all newer ones, to compare with the set's
        /// space limit.
        /// </summary>
        internal long GetArchiveSpace(string archiveName)
        {
            int rank = GetAgeRank(archiveName);
            long bytes = 0L;
            foreach (BackupArchive archive in GetArchives())
            {
                if (GetAgeRank(archive.ArchiveName) <= rank)
                {
                    bytes += archive.EnsureArchiveSpace();
                }
            }
            return bytes / (1024L * 1024L);
        }

        internal object getTotalSize()
        {
            long bytes = 0L;
            foreach (BackupArchive archive in GetArchives())
            {
                bytes += archive.EnsureArchiveSpace();
            }
            return bytes;
        }

        private BackupArchive LatestArchive()
        {
            List<BackupArchive> list = GetArchives();
            return list.Count > 0 ? list[list.Count - 1] : null;
        }

        internal string GetLastRunDate()
        {
            BackupArchive latest = LatestArchive();
            return latest != null ? latest.BaseName : string.Empty;
        }

        internal int getStatMatchCount()
        {
            BackupArchive latest = LatestArchive();
            return latest != null ? (int)latest.FileCount : -1;
        }

        internal int getStatErrCount()
        {
            BackupArchive latest = LatestArchive();
            return latest != null ? latest.items.Count : -1;
        }

        internal bool isValidHash()
        {
            BackupArchive latest = LatestArchive();
            return latest == null || latest.IsComplete();
        }

        internal object getHashText()
        {
            BackupArchive latest = LatestArchive();
            return latest != null ? latest.Description() : string.Empty;
        }

        internal void showVerifyDetails()
        {
            MainForm.Instance.ShowBackupDetails(this);
        }

        /// <summary>
        /// The number of entries of a run, to restore them all.
        /// </summary>
        internal int DoJournalExtractAll(BackupArchive run)
        {
            return (int)run.GetIndex().GetFileCount();
        }

        /// <summary>
        /// Registers an archive file found in the archives folder (a zip, a silo, or a folder
        /// without extension) as an archive of the set, and returns its number of files.
        /// </summary>
        internal int BackupArchive(string fileName)
        {
            string name = Path.GetFileNameWithoutExtension(fileName);
            string extension = Path.GetExtension(fileName);
            BackupArchive archive;
            if (extension == Messages.grz())
            {
                archive = new ZipBackupTask(name, name, false, this);
            }
            else if (extension == Messages.gsa())
            {
                archive = new SiloArchive(name, name, false, this);
            }
            else
            {
                archive = new FolderArchive(name, name, false, this);
            }
            archive.DirectoryFormat = DirectoryFormat;
            archive.OnLoaded();
            archive.FileCount = archive.Index.GetFileCount();
            archive.TotalFileSize = archive.Index.EntryCount();
            archive.ExpectedSize = archive.TotalFileSize;
            Register(archive);
            return (int)archive.FileCount;
        }

        /// <summary>
        /// Writes the records of a finished archive and adds it to the set.
        /// </summary>
        private void Register(BackupArchive archive)
        {
            Directory.CreateDirectory(GetTempDirectory());
            archive.EnsureCatalog();
            archive.SaveIndex();
            archive.SaveCatalog(archive.Catalog);
            archive.SaveMetadata();
            lock (archives)
            {
                archives.Add(archive);
                archives.Sort((first, second) => string.CompareOrdinal(first.BaseName, second.BaseName));
            }
            CacheIndex(archive.BaseName, archive.Index);
            CacheCatalog(archive.BaseName, archive.Catalog);
            if (archive.HasStoredRecord())
            {
                // The container grew, so its run's cached size is measured again.
                FindArchive(archive.ArchiveName).ArchiveSpaceInBytes = -1;
            }
        }

        /// <summary>
        /// True when the file is in the named archive with the same size and write time.
        /// </summary>
        internal bool IsFileInArchive(string archiveName, string file)
        {
            if (baseEntries == null || baseEntriesName != archiveName)
            {
                Dictionary<string, Tuple<long, DateTime>> entries = new Dictionary<string, Tuple<long, DateTime>>(StringComparer.OrdinalIgnoreCase);
                foreach (BackupArchive archive in GetArchives())
                {
                    if (archive.ArchiveName == archiveName)
                    {
                        ArchiveSource index = archive.GetIndex();
                        int count = (int)index.GetFileCount();
                        for (int i = 0; i < count; i++)
                        {
                            var entry = index.GetEntry(i);
                            entries[entry.GetSourcePath()] = Tuple.Create((long)entry.Size, (DateTime)entry.LastWriteTime);
                        }
                    }
                }
                baseEntries = entries;
                baseEntriesName = archiveName;
            }
            if (!baseEntries.TryGetValue(file, out Tuple<long, DateTime> stored))
            {
                return false;
            }
            FileInfo info = new FileInfo(file);
            return stored.Item1 == info.Length && stored.Item2 == info.LastWriteTime;
        }

        #endregion

        #region Indexes and catalogs in memory

        internal ArchiveSource GetCachedIndex(BackupArchive archive)
        {
            lock (indexes)
            {
                indexes.TryGetValue(archive.BaseName, out ArchiveSource index);
                return index;
            }
        }

        internal void CacheIndex(string baseName, ArchiveSource index)
        {
            lock (indexes)
            {
                indexes[baseName] = index;
            }
        }

        internal bool HasCachedIndex(BackupArchive archive)
        {
            lock (indexes)
            {
                return indexes.ContainsKey(archive.BaseName);
            }
        }

        internal void DropCachedIndex(BackupArchive archive)
        {
            lock (indexes)
            {
                indexes.Remove(archive.BaseName);
            }
        }

        internal void ClearCachedIndexes()
        {
            lock (indexes)
            {
                indexes.Clear();
            }
        }

        internal List<BackupArchive> GetArchivesWithCachedIndex()
        {
            return GetArchives().FindAll(archive => HasCachedIndex(archive));
        }

        internal long CachedIndexSize()
        {
            return GetArchivesWithCachedIndex().Sum(archive => archive.ManifestStamp);
        }

        internal FileCatalog GetCachedCatalog(BackupArchive archive)
        {
            lock (catalogs)
            {
                catalogs.TryGetValue(archive.BaseName, out FileCatalog catalog);
                return catalog;
            }
        }

        internal void CacheCatalog(string baseName, FileCatalog catalog)
        {
            lock (catalogs)
            {
                catalogs[baseName] = catalog;
            }
        }

        internal bool HasCachedCatalog(BackupArchive archive)
        {
            lock (catalogs)
            {
                return catalogs.ContainsKey(archive.BaseName);
            }
        }

        internal void DropCachedCatalog(BackupArchive archive)
        {
            lock (catalogs)
            {
                catalogs.Remove(archive.BaseName);
            }
        }

        internal void ClearCachedCatalogs()
        {
            lock (catalogs)
            {
                catalogs.Clear();
            }
        }

        internal List<BackupArchive> GetArchivesWithCachedCatalog()
        {
            return GetArchives().FindAll(archive => HasCachedCatalog(archive));
        }

        internal long CachedCatalogSize()
        {
            return GetArchivesWithCachedCatalog().Sum(archive => archive.CatalogStamp);
        }

        #endregion

        #region Runs

        internal void SetPost(bool value)
        {
            posted = value;
        }

        /// <summary>
        /// True from the moment the set is queued until its run ends.
        /// </summary>
        internal bool IsRunning()
        {
            return posted;
        }

        internal void ShowBusyWarning(Label label)
        {
            label.Visible = IsRunning();
        }

        /// <summary>
        /// Notes the base name (a file timestamp), the mode and the scheduled time of the next run.
        /// </summary>
        internal void StampTimeStart(string baseName, bool incremental, DateTime scheduledTime)
        {
            runBaseName = baseName;
            runIncremental = incremental;
            runScheduledTime = scheduledTime;
        }

        /// <summary>
        /// Runs the prepared backup into a new archive of the set's kind; a run that succeeds is
        /// recorded and added to the set.
        /// </summary>
        internal void BackupVolCom()
        {
            try
            {
                string baseName = string.IsNullOrEmpty(runBaseName) ? DateTime.Now.ToString(Messages.gsf()) : runBaseName;
                BackupArchive archive;
                if (StorageType == ArchiveType.Zip)
                {
                    archive = new ZipBackupTask(baseName, runIncremental, runScheduledTime, this);
                }
                else if (StorageType == ArchiveType.Silo)
                {
                    archive = new SiloArchive(baseName, runIncremental, runScheduledTime, this);
                }
                else
                {
                    archive = new FolderArchive(baseName, runIncremental, runScheduledTime, this);
                }
                baseEntries = null;
                CurrentArchive = archive;
                BackupCoordinator.OnItemStarted(archive);
                RaiseStatusChanged(archive.Description());
                DateTime started = DateTime.Now;
                bool success = archive.TryGetProgress(out int count);
                archive.ElapsedTime = DateTime.Now - started;
                archive.RunTimestamp = started;
                archive.IsInitialized = false;
                if (success && !ShouldCancel)
                {
                    archive.ExpectedSize = archive.TotalFileSize;
                    Register(archive);
                }
                else
                {
                    archive.IsPending = true;
                }
            }
            finally
            {
                BackupArchive stoppedRun = CurrentArchive;
                CurrentArchive = null;
                if (stoppedRun != null)
                {
                    BackupCoordinator.OnItemStopped(stoppedRun);
                }
                runBaseName = string.Empty;
                runScheduledTime = DateTime.MinValue;
                baseEntries = null;
                SetPost(false);
                RaiseStatusChanged(string.Empty);
            }
        }

        /// <summary>
        /// Deletes, with all their runs, the archives the retention rule does not keep, newest
        /// first.
        /// </summary>
        internal void CleanupVolCom()
        {
            try
            {
                List<string> names = GetArchiveNames();
                names.Reverse();
                foreach (string name in names)
                {
                    if (ShouldCancel)
                    {
                        break;
                    }
                    if (!RetentionRule.IsRetained(this, name))
                    {
                        DeleteArchive(name);
                    }
                }
            }
            finally
            {
                SetPost(false);
            }
        }

        private void DeleteArchive(string archiveName)
        {
            // Incremental runs go before the full run, whose deletion removes the container.
            foreach (BackupArchive archive in GetArchives().Where(archive => archive.ArchiveName == archiveName).OrderByDescending(archive => archive.BaseName))
            {
                if (archive.DeleteArchiveFiles())
                {
                    lock (archives)
                    {
                        archives.Remove(archive);
                    }
                    DropCachedIndex(archive);
                    DropCachedCatalog(archive);
                }
            }
        }

        private void RaiseStatusChanged(string message)
        {
            OnStatusChanged?.Invoke(this, new ItemChangedArgs(message));
        }

        #endregion

        #region Schedules

        /// <summary>
        /// Drops one-time schedules whose time has passed.
        /// </summary>
        internal void UpdateStatus(DateTime time)
        {
            Schedules.RemoveAll(schedule => schedule.IsOneTimeExpired(time));
        }

        internal bool CanRunScheduled()
        {
            return Enabled && !IsRunning() && !Busy.IsSet();
        }

        internal DateTime calcNextReviewDate(DateTime time)
        {
            return Enabled ? TaskSchedule.GetEarliestNextRun(Schedules, time) : DateTime.MaxValue;
        }

        /// <summary>
        /// The first day of the first enabled weekly schedule, or empty.
        /// </summary>
        internal string GetFirstWeekDayPicked()
        {
            foreach (TaskSchedule schedule in Schedules)
            {
                WeeklyRecurrence weekly;
                if (schedule.Enabled && (weekly = schedule.Frequency as WeeklyRecurrence) != null && weekly.DaysOfWeek.Count > 0)
                {
                    return weekly.DaysOfWeek[0].ToString();
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// The scheduled runs from now until the end of the span.
        /// </summary>
        internal IEnumerable<BackupRecord> GetRecords(TimeSpan span)
        {
            List<BackupRecord> records = new List<BackupRecord>();
            if (!Enabled)
            {
                return records;
            }
            DateTime now = DateTime.Now;
            DateTime end = now.Add(span);
            foreach (TaskSchedule schedule in Schedules)
            {
                if (schedule.Enabled)
                {
                    DateTime run = schedule.GetNextRunTime(now);
                    while (run < end)
                    {
                        records.Add(new BackupRecord(this, schedule, run));
                        run = schedule.GetNextRunTime(run);
                    }
                }
            }
            return records;
        }

        internal int CountRecords(int days)
        {
            return GetRecords(TimeSpan.FromDays(days)).Count();
        }

        #endregion
    }
}
