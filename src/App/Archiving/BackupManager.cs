/*
 * Holds the program's backup sets, the storage resources they live on (local drives, mapped
 * drives, network shares, removable disks) and saved credentials, and links the three together.
 * Session text is read one entry at a time by LoadEntry and written back by BuildSummaryText.
 * Refresh then binds each set and its source items to resources, loads their archives and refills
 * the cached indexes and catalogs within the CacheSizeMB budget. Resources are found by reference
 * name, by root path or by drive properties; when none matches, one is built from the path's root
 * and added to the shared list. Access to each list is mostly guarded by locking that list object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using NormeNia;
using Scheduling;
using Nodes;
using ArchiveStorage;

namespace App.Archiving
{
    /// <summary>
    /// Central registry for backup sets, resources and credentials; every BackupSet it creates or
    /// loads is given this instance as its owner.
    /// </summary>
    internal class BackupManager
    {
        /// <summary>
        /// Sets in load or creation order; name lookups return the first match in this order, and
        /// Refresh creates a default set when the list is empty.
        /// </summary>
        internal List<BackupSet> backupSets = new List<BackupSet>();

        /// <summary>
        /// Storage targets shared by all sets and source items; FindResourceByName and the path
        /// lookups return the first match in list order, which SortResources can change.
        /// </summary>
        internal List<MountTarget> resources = new List<MountTarget>();

        /// <summary>
        /// Saved logins whose Name acts as a path prefix in FindCredentialByPrefix;
        /// TryAddCredential refuses a second entry whose name TextFormatter.AreEqual reports as
        /// equal.
        /// </summary>
        internal List<Credential> credentials = new List<Credential>();

        private const string BackupSetPrefix = "BackupSet:";

        private const string CredentialPrefix = "ResourceCredential:";

        internal List<BackupSet> GetBackupSets()
        {
            return ListCopier<BackupSet>.CopyListLocked(backupSets);
        }

        internal List<MountTarget> GetResources()
        {
            return ListCopier<MountTarget>.CopyListLocked(resources);
        }

        /// <summary>
        /// An entry is a saved set when it carries the set prefix, and a saved login when it
        /// carries the credential prefix. Anything else is offered to MountTarget.FromSessionLine,
        /// and entries it cannot parse return null and are skipped.
        /// </summary>
        internal void LoadEntry(string entry)
        {
            // Entries are tested against the set text first, then the credential text, so an entry
            // starting with both is read as a set. The part after the prefix, as
            // KeyValueParser.GetValue returns it, is the set's serialized form.
            if (entry.StartsWith(Messages.grl()))
            {
                BackupSet backupSet = new BackupSet(KeyValueParser.GetValue(entry, Messages.grl()), this);
                // Added without the list lock and without the name checks of TryAddBackupSet, so
                // duplicate names in the session text are kept as they come.
                backupSets.Add(backupSet);
                AppContext.LogMessage(Messages.grm() + backupSet.Name + Messages.gnq());
                return;
            }
            if (entry.StartsWith(Messages.grn()))
            {
                Credential credential = new Credential(KeyValueParser.GetValue(entry, Messages.grn()));
                // Unlike TryAddCredential, no duplicate-name check is made here.
                lock (credentials)
                {
                    credentials.Add(credential);
                }
                return;
            }
            // Every entry that matched neither prefix ends here; MountTarget.FromSessionLine
            // returns null for entries it cannot parse, and those are skipped.
            MountTarget resource = MountTarget.FromSessionLine(entry);
            if (resource != null)
            {
                // AddResource ignores an entry that Contains already finds in the list.
                AddResource(resource);
            }
        }

        /// <summary>
        /// Writes credentials first, then resources, then sets, each preceded by a newline, so a
        /// non-empty result starts with a newline and three empty lists give an empty string. Each
        /// list is locked on its own, so the three sections are not taken as one atomic snapshot.
        /// Reading the text back through LoadEntry depends on the prefixes written here matching
        /// the ones LoadEntry tests for.
        /// </summary>
        internal string BuildSummaryText()
        {
            StringBuilder stringBuilder = new StringBuilder();
            lock (credentials)
            {
                foreach (Credential credential in credentials)
                {
                    // Each credential line carries the text from Messages.gro() in front of
                    // Credential.Serialize().
                    stringBuilder.Append(Environment.NewLine + Messages.gro() + credential.Serialize());
                }
            }
            lock (resources)
            {
                foreach (MountTarget resource in resources)
                {
                    // Resource lines have no prefix; LoadEntry recognizes them by elimination and
                    // hands them to MountTarget.FromSessionLine.
                    stringBuilder.Append(Environment.NewLine + resource.ToSessionLine());
                }
            }
            lock (backupSets)
            {
                foreach (BackupSet backupSet in backupSets)
                {
                    stringBuilder.Append(Environment.NewLine + Messages.grp() + backupSet.ToSessionLine());
                }
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Swaps in a fresh empty list, so AddSystemDriveResource always adds the system drive
        /// here, then unbinds every set and source item so none keeps pointing at a resource from
        /// the discarded list.
        /// </summary>
        private void ResetResources()
        {
            resources = new List<MountTarget>();
            AddSystemDriveResource();
            lock (backupSets)
            {
                foreach (BackupSet backupSet in backupSets)
                {
                    backupSet.UnbindResource();
                    foreach (BackupItem item in backupSet.Sources)
                    {
                        item.UnbindResource();
                    }
                }
            }
        }

        /// <summary>
        /// The order matters: a default set is created only when none exist, the system drive is
        /// added, sets are rebound by stored resource name, archives are loaded, sets still lacking
        /// a destination are resolved, and then the index and catalog caches are rebuilt from the
        /// archives loaded in the earlier step.
        /// </summary>
        internal void Refresh()
        {
            if (backupSets.Count == 0)
            {
                // CreateBackupSet has already added and attached the set under a generated name;
                // renaming it afterwards needs no uniqueness check because it is the only set.
                CreateBackupSet().Name = Messages.grq();
            }
            AddSystemDriveResource();
            ReapplyAllPaths();
            CheckBackupSets();
            RefreshEachBackupSet();
            PruneOldestEntries();
            PruneTemporaryEntries();
        }

        /// <summary>
        /// Asks each set to load its archives while the set list is locked.
        /// </summary>
        private void CheckBackupSets()
        {
            lock (backupSets)
            {
                foreach (BackupSet current in backupSets)
                {
                    current.LoadArchives();
                }
            }
        }

        /// <summary>
        /// Rebinds every set and every source item by the resource name each one stores.
        /// </summary>
        internal void ReapplyAllPaths()
        {
            lock (backupSets)
            {
                foreach (BackupSet current in backupSets)
                {
                    ReapplyPaths(current);
                }
            }
        }

        /// <summary>
        /// Locks the set itself while it and its sources are rebound. FindResourceByName returns
        /// null when no resource has the stored name, and that null is what gets passed to
        /// BindResource.
        /// </summary>
        internal void ReapplyPaths(BackupSet backupSet)
        {
            lock (backupSet)
            {
                backupSet.BindResource(FindResourceByName(backupSet.ResourceName));
                foreach (BackupItem current in backupSet.Sources)
                {
                    current.BindResource(FindResourceByName(current.ResourceName));
                }
            }
        }

        /// <summary>
        /// Succeeds only when IsValidName accepts the name and no existing set has the same name
        /// after trimming. On failure the set is not added and the caller keeps it.
        /// </summary>
        internal bool TryAddBackupSet(BackupSet backupSet)
        {
            bool added = IsValidName(backupSet.Name) && FindBackupSetByName(backupSet.Name) == null;
            if (added)
            {
                lock (backupSets)
                {
                    backupSets.Add(backupSet);
                }
            }
            return added;
        }

        /// <summary>
        /// The set gets a free name from GenerateNewName and is attached before it is appended, so
        /// resources found during AttachBackupSet land in the resource list while the set itself is
        /// not yet in backupSets.
        /// </summary>
        internal BackupSet CreateBackupSet()
        {
            BackupSet backupSet = new BackupSet(this)
            {
                Name = GenerateNewName()
            };
            AttachBackupSet(backupSet, false);
            lock (backupSets)
            {
                backupSets.Add(backupSet);
            }
            return backupSet;
        }

        /// <summary>
        /// Null or a set not in the list gives false. Resources the set was bound to stay in the
        /// resource list.
        /// </summary>
        internal bool RemoveBackupSet(BackupSet backupSet)
        {
            bool result = false;
            if (backupSet != null)
            {
                lock (backupSets)
                {
                    result = backupSets.Remove(backupSet);
                }
            }
            return result;
        }

        /// <summary>
        /// A failure in Duplicate() is logged and ends in null, just like a name clash. The caller
        /// cannot tell the two cases apart.
        /// </summary>
        internal BackupSet ResolveBackupSet(BackupSet source)
        {
            BackupSet backupSet = null;
            try
            {
                // If the duplicate keeps the source's name while the source is still listed,
                // TryAddBackupSet finds the clash and null is returned.
                backupSet = source.Duplicate();
                if (!TryAddBackupSet(backupSet))
                {
                    backupSet = null;
                }
            }
            catch (Exception ex)
            {
                AppContext.LogMessage(Messages.grr() + source.Name + Messages.grs() + ex.Message);
            }
            return backupSet;
        }

        /// <summary>
        /// Returns the set's own name when it is free; otherwise it tries the string formatted from
        /// Messages.grt() with the base name and the counter 1, 2, 3 and so on until
        /// FindBackupSetByName finds nothing. The set's Name is not changed.
        /// </summary>
        internal string MakeUniqueName(BackupSet backupSet)
        {
            string baseName = backupSet.Name;
            string candidate = baseName;
            int number = 0;
            while (FindBackupSetByName(candidate) != null)
            {
                candidate = string.Format(Messages.grt(), baseName, ++number);
            }
            return candidate;
        }

        /// <summary>
        /// Both sides are trimmed and compared with string.Compare, which is case-sensitive and
        /// culture-aware: " Home " equals "Home", but "home" does not. A null on either side throws
        /// NullReferenceException.
        /// </summary>
        internal static bool NamesEqual(string first, string second)
        {
            return string.Compare(first.Trim(), second.Trim()) == 0;
        }

        /// <summary>
        /// Returns the first set whose name NamesEqual matches. A null name, or a set with a null
        /// Name, throws from Trim inside NamesEqual.
        /// </summary>
        internal BackupSet FindBackupSetByName(string name)
        {
            lock (backupSets)
            {
                foreach (BackupSet current in backupSets)
                {
                    if (NamesEqual(current.Name, name))
                    {
                        return current;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Rejects null or blank names, any invalid file-name or path character, both directory
        /// separators, the path-list separator and the volume separator. For example "Daily"
        /// passes, while "a/b" fails on the separator check.
        /// </summary>
        internal static bool IsValidName(string name)
        {
            return !string.IsNullOrWhiteSpace(name) && name.Length > 0 && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && name.IndexOfAny(Path.GetInvalidPathChars()) < 0 && !name.Contains(Path.AltDirectorySeparatorChar) && !name.Contains(Path.DirectorySeparatorChar) && !name.Contains(Path.PathSeparator) && !name.Contains(Path.VolumeSeparatorChar);
        }

        /// <summary>
        /// Starts from Messages.gru() and appends a bare counter with no separator, so with the
        /// base name and base + "1" taken, base + "2" is returned.
        /// </summary>
        internal string GenerateNewName()
        {
            string baseName = Messages.gru();
            string candidate = baseName;
            int number = 0;
            while (FindBackupSetByName(candidate) != null)
            {
                candidate = baseName + (++number).ToString();
            }
            return candidate;
        }

        /// <summary>
        /// Blank or null names give false without touching the list; otherwise the first set that
        /// TextFormatter.AreEqual, called with true, reports as equal ends the search.
        /// </summary>
        internal bool HasMatchingBackupSet(string name)
        {
            bool result = false;
            if (!String.IsNullOrWhiteSpace(name))
            {
                name.ToLower();
                lock (backupSets)
                {
                    foreach (BackupSet current in backupSets)
                    {
                        if (TextFormatter.AreEqual(current.Name, true, name))
                        {
                            result = true;
                            break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Picks the credential with the longest Name that is a prefix of the path at a separator
        /// boundary. With credentials \\srv\share (11 chars) and \\srv\share\docs (16 chars), the
        /// path \\srv\share\docs\a.txt gets the second, while \\srv\sharedocs matches neither
        /// because the next character is not a separator. A credential with an empty Name passes
        /// the boundary test but never beats longest, which starts at 0, so it is not returned. A
        /// null path throws.
        /// </summary>
        internal Credential FindCredentialByPrefix(string path)
        {
            Credential result = null;
            int longest = 0;
            lock (credentials)
            {
                foreach (Credential credential in credentials)
                {
                    string prefix = credential.Name;
                    // StartsWith ignores case under the current culture; the boundary holds when
                    // the path ends exactly at the prefix, the prefix is empty or ends in a slash,
                    // or the next path character is a slash. The strict less-than keeps the
                    // earlier credential when two prefixes have equal length.
                    if (path.StartsWith(prefix, true, System.Globalization.CultureInfo.CurrentCulture) && (path.Length == prefix.Length || prefix.Length == 0 || prefix.EndsWith("\\") || prefix.EndsWith("/") || path[prefix.Length] == '\\' || path[prefix.Length] == '/') && longest < prefix.Length)
                    {
                        longest = prefix.Length;
                        result = credential;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the first credential whose name TextFormatter.AreEqual, called with true,
        /// reports as equal. The C# lock is re-entrant on one thread, so TryAddCredential and
        /// RemoveCredential call this while already holding the credentials lock, which keeps their
        /// find-and-change steps atomic.
        /// </summary>
        internal Credential FindCredentialByExactName(string name)
        {
            lock (credentials)
            {
                foreach (Credential current in credentials)
                {
                    if (TextFormatter.AreEqual(current.Name, true, name))
                    {
                        return current;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Adds only when no credential with an equal name exists; false tells the caller the new
        /// credential was not stored.
        /// </summary>
        internal bool TryAddCredential(Credential credential)
        {
            bool result = false;
            lock (credentials)
            {
                if (FindCredentialByExactName(credential.Name) == null)
                {
                    credentials.Add(credential);
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Removes the first credential with an equal name; false when none matches.
        /// </summary>
        internal bool RemoveCredential(String name)
        {
            bool result = false;
            lock (credentials)
            {
                Credential credential = FindCredentialByExactName(name);
                if (credential != null)
                {
                    credentials.Remove(credential);
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Runs only when no resources exist yet. The system directory's root is trimmed of
        /// trailing backslashes and upper-cased, then compared with Messages.grv() formatted with
        /// each local volume's letter; the first match becomes a reachable DriveResource and the
        /// method returns.
        /// </summary>
        internal void AddSystemDriveResource()
        {
            lock (resources)
            {
                if (resources.Count == 0)
                {
                    string text = ControlHelper.GetRoot(Environment.SystemDirectory).TrimEnd(new char[]
                    {
                        '\\'
                    }).ToUpperInvariant();
                    if (!string.IsNullOrEmpty(text))
                    {
                        foreach (Drive current in DriveList.LocalVolumes())
                        {
                            if (text == string.Format(Messages.grv(), current.GetLetter()))
                            {
                                DriveResource driveResource = new DriveResource
                                {
                                    RootPath = current.RootPath,
                                    DriveLetter = current.GetLetter(),
                                    TotalSize = current.TotalSize,
                                    DefaultVolumeLabel = current.VolumeLabel,
                                    IsReachable = true
                                };
                                try
                                {
                                    // A failed creation-time read is ignored, and CreatedDate
                                    // keeps the value it already had.
                                    driveResource.CreatedDate = File.GetCreationTime(driveResource.GetPath());
                                }
                                catch (Exception)
                                {
                                }
                                driveResource.SetUpDate = DateTime.Now;
                                AddResource(driveResource);
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves every set without rescanning drives, so only drives already in DriveList.Drives
        /// are considered. List.ForEach throws if the list changes during the loop, and no lock is
        /// taken here.
        /// </summary>
        internal void RefreshEachBackupSet()
        {
            backupSets.ForEach(backupSet => AttachBackupSet(backupSet, false));
        }

        /// <summary>
        /// Only a set for which HasDestination() is false gets a resource resolved and bound. When
        /// binding gives a mount target, the mount path with trailing backslashes removed is cut
        /// from the front of RelativeStoragePath: mount path E:\ becomes E:, so E:\Backups becomes
        /// \Backups and then Backups. The stored path must start with the mount path; a shorter
        /// stored path makes Substring throw.
        /// </summary>
        internal void AttachBackupSet(BackupSet backupSet, bool rescanDrives = false)
        {
            if (!backupSet.HasDestination())
            {
                backupSet.BindResource(ResolveBackupSetResource(backupSet, rescanDrives));
                if (backupSet.GetMountTarget() != null)
                {
                    string text = backupSet.GetMountTarget().GetPath().TrimEnd(new char[]
                    {
                        '\\'
                    });
                    backupSet.RelativeStoragePath = backupSet.RelativeStoragePath.Substring(text.Length).Trim(new char[]
                    {
                        '\\'
                    });
                }
            }
            // Source items are resolved every time, whether or not the set's own destination was
            // handled above.
            foreach (BackupItem current in backupSet.Sources)
            {
                current.ResolveResource(this, rescanDrives);
            }
        }

        /// <summary>
        /// Works on the list that GetResources returns and marks NetworkResource and MappedDrive
        /// entries unreachable; local drive and NetworkShare entries are left alone.
        /// </summary>
        internal void DeactivateRemovableResources()
        {
            foreach (MountTarget current in GetResources())
            {
                if (current is NetworkResource || current is MappedDrive)
                {
                    current.UpdateReachable(false);
                }
            }
        }

        /// <summary>
        /// Compares with == on GetReferenceName, so the match is exact and case-sensitive; the
        /// first hit in list order is returned, or null when none matches.
        /// </summary>
        internal MountTarget FindResourceByName(string name)
        {
            lock (resources)
            {
                return resources.Find((MountTarget resource) => resource.GetReferenceName() == name);
            }
        }

        /// <summary>
        /// Contains relies on the resource type's Equals, so an equal entry already listed stops a
        /// second add.
        /// </summary>
        internal void AddResource(MountTarget resource)
        {
            lock (resources)
            {
                if (!resources.Contains(resource))
                {
                    resources.Add(resource);
                }
            }
        }

        /// <summary>
        /// On removal the change is logged, then every set bound to that object (compared with ==)
        /// is unbound. Source items keep their binding, and the set loop runs outside the resources
        /// lock without locking backupSets.
        /// </summary>
        internal bool RemoveResource(MountTarget resource)
        {
            bool removed = true;
            lock (resources)
            {
                removed = resources.Remove(resource);
                if (removed)
                {
                    AppContext.LogMessage(Messages.grw() + resource.GetTypeName().ToLower() + Messages.grx() + resource.GetDisplayName() + Messages.gmv());
                }
            }
            if (removed)
            {
                foreach (BackupSet backupSet in backupSets)
                {
                    if (backupSet.GetMountTarget() == resource)
                    {
                        backupSet.BindResource(null);
                    }
                }
            }
            return removed;
        }

        /// <summary>
        /// Rebuilds the list in place under the lock, so a reader that takes the lock never sees it
        /// half-filled. OrderBy is stable, so resources with equal keys keep their current relative
        /// order, for example SortResources(r =&gt; r.GetDisplayName(), false).
        /// </summary>
        internal void SortResources<TKey>(Func<MountTarget, TKey> keySelector, bool ascending = true)
        {
            lock (resources)
            {
                List<MountTarget> snapshot = resources.ToList<MountTarget>();
                resources.Clear();
                resources.AddRange(ascending ? snapshot.OrderBy(keySelector) : snapshot.OrderByDescending(keySelector));
            }
        }

        /// <summary>
        /// Builds a new resource for a path's root without adding it to the list. A root containing
        /// the volume separator is looked up as a drive letter and becomes a DriveResource for a
        /// local volume or a MappedDrive for a network drive; another network path becomes a
        /// NetworkShare, returned only when reachable. Every other case, and any exception, gives
        /// null.
        /// </summary>
        internal static MountTarget ResourceFromPath(string path, bool rescanDrives = false)
        {
            try
            {
                string text = ControlHelper.GetRoot(path);
                text = text.TrimEnd(new char[]
                {
                    '\\'
                });
                if (text.Contains(Path.VolumeSeparatorChar))
                {
                    // Only the root's first character is upper-cased, so this matches only when
                    // GetLetter returns the letter in upper case.
                    Drive drive = DriveList.Drives.Find((Drive candidate) => candidate.GetLetter() == char.ToUpperInvariant(text[0]));
                    if (drive == null & rescanDrives)
                    {
                        drive = DriveList.Rescan().Find((Drive candidate) => candidate.GetLetter() == char.ToUpperInvariant(text[0]));
                    }
                    if (drive != null)
                    {
                        if (drive.IsLocalVolume())
                        {
                            DriveResource driveResource = new DriveResource
                            {
                                RootPath = drive.RootPath,
                                DriveLetter = drive.GetLetter(),
                                TotalSize = drive.TotalSize,
                                DefaultVolumeLabel = drive.VolumeLabel,
                                IsRemovable = drive.Info.DriveType == DriveType.Removable,
                                IsReachable = true,
                                SetUpDate = DateTime.Now
                            };
                            try
                            {
                                driveResource.CreatedDate = File.GetCreationTime(driveResource.GetPath());
                            }
                            catch (Exception)
                            {
                            }
                            return driveResource;
                        }
                        if (drive.IsNetworkDrive())
                        {
                            MappedDrive mappedDrive = new MappedDrive
                            {
                                Letter = drive.GetLetter(),
                                DefaultPath = drive.RemotePath,
                                IsReachable = true,
                                SetUpDate = DateTime.Now
                            };
                            try
                            {
                                mappedDrive.CreatedDate = File.GetCreationTime(mappedDrive.GetPath());
                            }
                            catch (Exception)
                            {
                            }
                            return mappedDrive;
                        }
                    }
                }
                else if (ControlHelper.IsNetworkShare(text))
                {
                    NetworkShare share = new NetworkShare
                    {
                        DefaultPath = text,
                        SetUpDate = DateTime.Now,
                        ReconnectAtLogin = true
                    };
                    // The result of UpdateReachable(true) becomes the share's reachability; an
                    // unreachable share is dropped and null is returned.
                    share.IsReachable = share.UpdateReachable(true);
                    if (share.IsReachable)
                    {
                        try
                        {
                            share.CreatedDate = File.GetCreationTime(share.GetPath());
                        }
                        catch (Exception)
                        {
                        }
                        return share;
                    }
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Reduces the path to its root before the exact-path lookup, so any file or folder on a
        /// drive or share maps to the resource for that root.
        /// </summary>
        internal MountTarget FindResourceForPath(string path)
        {
            string text = ControlHelper.GetRoot(path);
            text = text.TrimEnd(new char[]
            {
                '\\'
            });
            return FindResourceByExactPath(text);
        }

        /// <summary>
        /// Reuses an existing resource for the same root before building one, so D:\Photos and
        /// D:\Music share a single resource; only a newly built resource is added to the list.
        /// </summary>
        internal MountTarget GetOrCreateResource(string path, bool rescanDrives = false)
        {
            MountTarget resource = FindResourceForPath(path);
            if (resource == null)
            {
                resource = ResourceFromPath(path, rescanDrives);
                if (resource != null)
                {
                    AddResource(resource);
                }
            }
            return resource;
        }

        /// <summary>
        /// Passes the root rather than the full item path, and only when
        /// ControlHelper.DirectoryExists accepts that root; a missing root gives null.
        /// </summary>
        internal MountTarget ResolveSourceResource(BackupItem item, bool rescanDrives = false)
        {
            // Items for which HasNoPath() is true never get a source resource.
            if (item.HasNoPath())
            {
                return null;
            }
            string text = ControlHelper.GetRoot(item.GetPath());
            if (!string.IsNullOrEmpty(text) && ControlHelper.DirectoryExists(text))
            {
                return GetOrCreateResource(text, rescanDrives);
            }
            return null;
        }

        internal MountTarget ResolveBackupSetResource(BackupSet backupSet, bool rescanDrives = false)
        {
            // The stored path is read before the destination check, and for a set that can move it
            // is treated as a template whose drive part is replaced below.
            string storedPath = backupSet.RelativeStoragePath;
            if (backupSet.HasDestination())
            {
                return null;
            }
            // When AllowMove is false, or the path is a network path, the stored path is taken as
            // an absolute location. Only the remaining case goes on to search all drives.
            if (!backupSet.AllowMove || ControlHelper.IsNetworkShare(storedPath))
            {
                return GetOrCreateResource(storedPath, rescanDrives);
            }
            try
            {
                string root = ControlHelper.GetRoot(storedPath);
                root = root.TrimEnd(new char[]
                {
                    '\\'
                });
                if (root.Contains(Path.VolumeSeparatorChar))
                {
                    Drive drive = null;
                    // For E:\Backups\Daily the root is E:, and cutting two characters and then
                    // trimming colons and backslashes leaves Backups\Daily.
                    string relativeFolder = storedPath.Substring(root.Length).TrimStart(new char[]
                    {
                        ':',
                        '\\'
                    });
                    // The refreshed drive list is not captured here. The loop below reads
                    // DriveList.Drives, so the rescan has to update that list in place to have any
                    // effect.
                    if (rescanDrives)
                    {
                        DriveList.Rescan();
                    }
                    // Drives are tried in DriveList.Drives order, and the first one holding this
                    // set's folder with at least one of its known archives wins, even when that is
                    // not the drive in the stored path.
                    foreach (Drive candidate in DriveList.Drives)
                    {
                        // The candidate folder is the drive letter joined with Messages.gry(),
                        // then the relative folder, then the set name.
                        string path = Path.Combine(Path.Combine(candidate.GetLetter().ToString() + Messages.gry(), relativeFolder), backupSet.Name);
                        List<string> archiveNames = backupSet.GetArchiveNames();
                        bool found = false;
                        if (ControlHelper.DirectoryExists(path, 1000))
                        {
                            foreach (string archiveName in archiveNames)
                            {
                                // FindArchive's result is used without a null check; a name
                                // without a matching archive throws, the outer catch ends the
                                // whole search, and the method returns null.
                                BackupArchive archive = backupSet.FindArchive(archiveName);
                                string archivePath = Path.Combine(path, archive.ArchiveName);
                                // A Folder archive must exist as a directory, while Zip and Silo
                                // archives must exist as files with the suffix from Messages.grz()
                                // or Messages.gsa(); other kinds never count as found.
                                if ((archive.ArchiveKind == BackupSet.ArchiveType.Folder && ControlHelper.DirectoryExists(archivePath, 1000)) || (archive.ArchiveKind == BackupSet.ArchiveType.Zip && ControlHelper.existsFile(archivePath + Messages.grz(), 1000)) || (archive.ArchiveKind == BackupSet.ArchiveType.Silo && ControlHelper.existsFile(archivePath + Messages.gsa(), 1000)))
                                {
                                    found = true;
                                    break;
                                }
                            }
                        }
                        if (found)
                        {
                            drive = candidate;
                            break;
                        }
                    }
                    if (drive != null)
                    {
                        MountTarget resource = null;
                        if (drive.IsLocalVolume())
                        {
                            resource = new DriveResource
                            {
                                RootPath = drive.RootPath,
                                DriveLetter = drive.GetLetter(),
                                TotalSize = drive.TotalSize,
                                DefaultVolumeLabel = drive.VolumeLabel,
                                IsRemovable = drive.Info.DriveType == DriveType.Removable,
                                IsReachable = true,
                                SetUpDate = DateTime.Now
                            };
                            try
                            {
                                resource.CreatedDate = File.GetCreationTime(resource.GetPath());
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (drive.IsNetworkDrive())
                        {
                            resource = new MappedDrive
                            {
                                Letter = drive.GetLetter(),
                                DefaultPath = drive.RemotePath,
                                IsReachable = true,
                                SetUpDate = DateTime.Now
                            };
                            try
                            {
                                resource.CreatedDate = File.GetCreationTime(resource.GetPath());
                            }
                            catch (Exception)
                            {
                            }
                        }
                        // FindSamePlace checks the existing list so an equivalent resource is
                        // returned instead of this new object; only when none exists is the new
                        // one added.
                        if (resource != null)
                        {
                            MountTarget existing = resource.FindSamePlace(resources);
                            if (existing != null)
                            {
                                return existing;
                            }
                            AddResource(resource);
                            return resource;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Only searches resources already listed and creates nothing: a matching DriveResource is
        /// preferred, then a RemovableDisk; null when neither matches.
        /// </summary>
        internal MountTarget FindOrCreateVolumeResource(Drive drive)
        {
            MountTarget resource = FindDriveResource(drive);
            if (resource == null)
            {
                resource = FindFolderResource(drive);
            }
            return resource;
        }

        /// <summary>
        /// Matches a RemovableDisk by total size and volume label only, so the same disk is found
        /// even when it comes back under another letter or root path.
        /// </summary>
        internal RemovableDisk FindFolderResource(Drive drive)
        {
            if (drive == null)
            {
                return null;
            }
            lock (resources)
            {
                foreach (MountTarget current in resources)
                {
                    RemovableDisk disk;
                    if ((disk = (current as RemovableDisk)) != null && disk.TotalSize == drive.TotalSize && disk.DefaultVolumeLabel == drive.VolumeLabel)
                    {
                        return disk;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// All three of root path, total size and volume label must agree, so a different volume on
        /// the same letter is not matched.
        /// </summary>
        internal DriveResource FindDriveResource(Drive drive)
        {
            if (drive == null)
            {
                return null;
            }
            lock (resources)
            {
                foreach (MountTarget current in resources)
                {
                    DriveResource driveResource;
                    if ((driveResource = (current as DriveResource)) != null && driveResource.RootPath == drive.RootPath && driveResource.TotalSize == drive.TotalSize && driveResource.DefaultVolumeLabel == drive.VolumeLabel)
                    {
                        return driveResource;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// A MappedDrive matches when the letter is equal and the remote path is equal ignoring
        /// case.
        /// </summary>
        internal MappedDrive FindDeviceResource(Drive drive)
        {
            if (drive == null)
            {
                return null;
            }
            lock (resources)
            {
                foreach (MountTarget current in resources)
                {
                    MappedDrive mappedDrive;
                    if ((mappedDrive = (current as MappedDrive)) != null && mappedDrive.Letter == drive.GetLetter() && string.Compare(mappedDrive.DefaultPath, drive.RemotePath, true) == 0)
                    {
                        return mappedDrive;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Trailing backslashes are removed on both sides and the comparison ignores case, so D:\
        /// and d: match.
        /// </summary>
        internal MountTarget FindResourceByExactPath(string path)
        {
            path = path.TrimEnd(new char[]
            {
                '\\'
            });
            lock (resources)
            {
                foreach (MountTarget current in resources)
                {
                    if (string.Compare(current.GetPath().TrimEnd(new char[]
                    {
                        '\\'
                    }), path, true) == 0)
                    {
                        return current;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Only the argument is trimmed of trailing backslashes before the lower-case comparison; a
        /// share whose DefaultPath ends in a backslash does not match.
        /// </summary>
        internal NetworkShare FindFolderResourceByPath(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return null;
            }
            string target = path.TrimEnd(new char[]
            {
                '\\'
            }).ToLower();
            lock (resources)
            {
                foreach (MountTarget current in resources)
                {
                    NetworkShare share;
                    if ((share = (current as NetworkShare)) != null && share.DefaultPath.ToLower() == target)
                    {
                        return share;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Works on the list that GetResources returns and asks each NetworkShare to refresh its
        /// reachability; the returned flag is ignored.
        /// </summary>
        internal void EnableFolderResources()
        {
            foreach (MountTarget current in GetResources())
            {
                NetworkShare share;
                if ((share = (current as NetworkShare)) != null)
                {
                    share.UpdateReachable(true);
                }
            }
        }

        /// <summary>
        /// The optional drive rescan runs first, then every NetworkShare is marked unreachable
        /// while the resource list is locked.
        /// </summary>
        internal void DisableFolderResources(bool refreshDrives = true)
        {
            if (refreshDrives)
            {
                DriveList.Rescan();
            }
            lock (resources)
            {
                foreach (MountTarget current in resources)
                {
                    if (current is NetworkShare)
                    {
                        current.UpdateReachable(false);
                    }
                }
            }
        }

        /// <summary>
        /// A null argument fans out over every ResourceContainer in the list, without taking the
        /// resources lock, by calling this method again with each one.
        /// </summary>
        internal void ApplyResourceSettings(ResourceContainer container = null)
        {
            if (container == null)
            {
                foreach (MountTarget current in resources)
                {
                    ResourceContainer resourceContainer;
                    if ((resourceContainer = (current as ResourceContainer)) != null)
                    {
                        ApplyResourceSettings(resourceContainer);
                    }
                }
                return;
            }
            container.ApplySettings(true, false);
        }

        /// <summary>
        /// Resource matching here uses IsSamePlace(resource), so it can match equivalent resources,
        /// not only the same instance.
        /// </summary>
        internal bool IsResourceInUse(MountTarget resource)
        {
            // Both the set's destination and each source item count, and the first hit returns
            // true; no list lock is taken.
            foreach (BackupSet backupSet in backupSets)
            {
                if (backupSet.GetMountTarget() != null && backupSet.GetMountTarget().IsSamePlace(resource))
                {
                    return true;
                }
                foreach (BackupItem item in backupSet.Sources)
                {
                    if (item.GetResource() != null && item.GetResource().IsSamePlace(resource))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike IsResourceInUse, this compares objects with ==, so an equivalent but different
        /// resource is not reported. Each set adds at most one line, built from the destination
        /// part and the source part; the source loop stops at the first matching item. An unused
        /// resource gives an empty list.
        /// </summary>
        internal List<string> DescribeResourceUsage(MountTarget resource)
        {
            List<string> usages = new List<string>();
            foreach (BackupSet backupSet in backupSets)
            {
                string usage = string.Empty;
                if (backupSet.GetMountTarget() == resource)
                {
                    usage = Messages.gsb();
                }
                foreach (BackupItem item in backupSet.Sources)
                {
                    if (item.GetResource() == resource)
                    {
                        if (!string.IsNullOrEmpty(usage))
                        {
                            usage += Messages.giv();
                        }
                        usage += Messages.gsc();
                        break;
                    }
                }
                if (!string.IsNullOrEmpty(usage))
                {
                    usages.Add(Messages.gsd() + usage + Messages.gse() + backupSet.Name);
                }
            }
            return usages;
        }

        /// <summary>
        /// The cached-index budget is CacheSizeMB megabytes. For example, CacheSizeMB = 200 gives
        /// 200 * 1024 * 1024 = 209,715,200 bytes. When the total is over budget, indexes are
        /// dropped by ascending BaseName until the running total falls back within it.
        /// </summary>
        internal void TrimCacheBySize(bool pruneIfUnder)
        {
            long total = TotalManifestSize();
            long budget = AppContext.settings.CacheSizeMB * 1024L * 1024L;
            if (total > budget)
            {
                // Candidates are archives that currently hold a cached index, dropped in ascending
                // BaseName order. With a 200 MB budget and 230 MB cached, dropping a 20 MB archive
                // leaves 210 MB, still over, and dropping a 15 MB one leaves 195 MB, where the
                // loop stops.
                List<BackupArchive> archives = new List<BackupArchive>();
                lock (backupSets)
                {
                    foreach (BackupSet backupSet in backupSets)
                    {
                        archives.AddRange(backupSet.GetArchivesWithCachedIndex());
                    }
                }
                archives = (from si in archives
                        orderby si.BaseName
                        select si).ToList<BackupArchive>();
                foreach (BackupArchive archive in archives)
                {
                    archive.BackupSet.DropCachedIndex(archive);
                    // The running total falls by ManifestStamp, so the loop stops at the right
                    // point only when that value matches what CachedIndexSize counted for the
                    // archive.
                    total -= archive.ManifestStamp;
                    if (total <= budget)
                    {
                        return;
                    }
                }
                return;
            }
            // Under budget, the caches are rebuilt only when pruneIfUnder is set and some archive
            // reports IsRegistered() as false; the break leaves only the inner loop, but the flag
            // stays true.
            if (pruneIfUnder)
            {
                bool unregistered = false;
                lock (backupSets)
                {
                    foreach (BackupSet backupSet in backupSets)
                    {
                        foreach (BackupArchive archive in backupSet.GetArchives())
                        {
                            if (!archive.IsRegistered())
                            {
                                unregistered = true;
                                break;
                            }
                        }
                    }
                }
                if (unregistered)
                {
                    PruneOldestEntries();
                }
            }
        }

        /// <summary>
        /// Sums each set's CachedIndexSize under the set-list lock; this is the total that
        /// TrimCacheBySize compares with the budget.
        /// </summary>
        private long TotalManifestSize()
        {
            long total = 0L;
            lock (backupSets)
            {
                foreach (BackupSet backupSet in backupSets)
                {
                    total += backupSet.CachedIndexSize();
                }
            }
            return total;
        }

        /// <summary>
        /// Empties every set's index cache, then refills it from the highest BaseName down while
        /// the running ManifestStamp total stays within budget. With a 100 MB budget and sizes 40,
        /// 50 and 30 MB in that order, the first two are cached (90 MB), and the third brings the
        /// total to 120 MB and ends the loop, so archives after an oversized one are never tried.
        /// </summary>
        internal void PruneOldestEntries()
        {
            List<BackupArchive> archives = new List<BackupArchive>();
            lock (backupSets)
            {
                foreach (BackupSet backupSet in backupSets)
                {
                    // ClearCachedIndexes() runs on every set before the candidates are gathered, so
                    // the list reflects each set's state after that call.
                    backupSet.ClearCachedIndexes();
                    archives.AddRange(backupSet.GetArchives());
                }
            }
            archives = (from si in archives
                    orderby si.BaseName descending
                    select si).ToList<BackupArchive>();
            long total = 0L;
            long budget = AppContext.settings.CacheSizeMB * 1024L * 1024L;
            foreach (BackupArchive archive in archives)
            {
                total += archive.ManifestStamp;
                if (total > budget)
                {
                    break;
                }
                // The set caches the index under the archive's BaseName, using what
                // LoadOrCreateIndex returns.
                archive.BackupSet.CacheIndex(archive.BaseName, archive.LoadOrCreateIndex());
            }
        }

        /// <summary>
        /// Same scheme as TrimCacheBySize but for file catalogs: the size comes from
        /// CachedCatalogSize, catalogs are dropped in ascending BaseName order, and CatalogStamp is
        /// subtracted from the total.
        /// </summary>
        internal void TrimTemporaryCache(bool pruneIfUnder)
        {
            long total = TotalCatalogSize();
            long budget = AppContext.settings.CacheSizeMB * 1024L * 1024L;
            if (total > budget)
            {
                List<BackupArchive> archives = new List<BackupArchive>();
                lock (backupSets)
                {
                    foreach (BackupSet backupSet in backupSets)
                    {
                        archives.AddRange(backupSet.GetArchivesWithCachedCatalog());
                    }
                }
                archives = (from si in archives
                        orderby si.BaseName
                        select si).ToList<BackupArchive>();
                foreach (BackupArchive archive in archives)
                {
                    archive.BackupSet.DropCachedCatalog(archive);
                    total -= archive.CatalogStamp;
                    if (total <= budget)
                    {
                        break;
                    }
                }
                return;
            }
            // Under budget, the catalog caches are rebuilt only when pruneIfUnder is set and some
            // archive reports IsReferenced() as false.
            if (pruneIfUnder)
            {
                bool unreferenced = false;
                lock (backupSets)
                {
                    foreach (BackupSet backupSet in backupSets)
                    {
                        foreach (BackupArchive archive in backupSet.GetArchives())
                        {
                            if (!archive.IsReferenced())
                            {
                                unreferenced = true;
                                break;
                            }
                        }
                    }
                }
                if (unreferenced)
                {
                    PruneTemporaryEntries();
                }
            }
        }

        /// <summary>
        /// Sums each set's CachedCatalogSize under the set-list lock for TrimTemporaryCache.
        /// </summary>
        private long TotalCatalogSize()
        {
            long total = 0L;
            lock (backupSets)
            {
                foreach (BackupSet backupSet in backupSets)
                {
                    total += backupSet.CachedCatalogSize();
                }
            }
            return total;
        }

        /// <summary>
        /// Empties every set's catalog cache and refills it from the highest BaseName down while
        /// the running CatalogStamp total stays within CacheSizeMB.
        /// </summary>
        internal void PruneTemporaryEntries()
        {
            List<BackupArchive> archives = new List<BackupArchive>();
            lock (backupSets)
            {
                foreach (BackupSet backupSet in backupSets)
                {
                    backupSet.ClearCachedCatalogs();
                    archives.AddRange(backupSet.GetArchives());
                }
            }
            archives = (from si in archives
                    orderby si.BaseName descending
                    select si).ToList<BackupArchive>();
            long total = 0L;
            long budget = AppContext.settings.CacheSizeMB * 1024L * 1024L;
            foreach (BackupArchive archive in archives)
            {
                total += archive.CatalogStamp;
                if (total > budget)
                {
                    break;
                }
                // A null catalog is not cached, but its CatalogStamp has already been added to the
                // total, so it still uses up part of the budget.
                FileCatalog catalog = archive.LoadCatalogFile();
                if (catalog != null)
                {
                    archive.BackupSet.CacheCatalog(archive.BaseName, catalog);
                }
            }
        }
    }
}
