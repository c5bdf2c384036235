using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using App.Archiving;
using Scheduling;

namespace ArchiveStorage
{
    /// <summary>
    /// Represents an archive that stores backups in a Zip file.
    /// </summary>
    internal class ZipArchiveStore : Source
    {
        /// <summary>
        /// Zip file archive object used for accessing archive contents.
        /// </summary>
        private ZipArchive _zipArchive;

        /// <summary>
        /// Dictionary of parent archive directories aliases indexed by parent archive directory path.
        /// </summary>
        private Dictionary<string, Dictionary<string, int>> _archvDirAlias;

        /// <summary>
        /// Dictionary of parent archive directory paths indexed by parent directory alias indexed by parent archive directory path.
        /// </summary>
        private Dictionary<string, Dictionary<int, string>> _archiveDirs;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="archiveLocationPath">Path to archive location.</param>
        internal ZipArchiveStore(string archiveLocationPath) : base(archiveLocationPath)
        {
            _archvDirAlias = new Dictionary<string, Dictionary<string, int>>();
            _archiveDirs = new Dictionary<string, Dictionary<int, string>>();
            // The archive file must exist before it is opened; the 1000 is passed to the helper as
            // its second argument together with the path.
            if (!ControlHelper.existsFile(rootPath, 1000))
            {
                throw new ApplicationException(a.Messages.khk() + rootPath + a.Messages.hgp());
            }
            _zipArchive = ZipFile.Open(rootPath, ZipArchiveMode.Read);
            // Every entry must sit at least one folder deep under a top-level folder that passes
            // the archive-location check; any other layout fails construction rather than being
            // skipped.
            foreach (ZipArchiveEntry zae in _zipArchive.Entries)
            {
                string[] aArch = ControlHelper.SplitPath(zae.FullName);
                if (aArch.Length < 2)
                {
                    //Zip archive location too shallow.
                    throw new ApplicationException(a.Messages.khk() + rootPath + a.Messages.khl());
                }
                string rootDir = aArch[0];
                if (!ControlHelper.IsGuid(rootDir))
                {
                    //Unexpected entry at archive location parent directory level.
                    throw new ApplicationException(a.Messages.khk() + rootPath + a.Messages.khm());
                }
            }
        }

        /// <summary>
        /// Performs any actions required of the archive after it is done being used.
        /// </summary>
        internal override void Refresh()
        {
            // After this the store holds no open archive, and any later enumeration or lookup on
            // this instance fails.
            _zipArchive.Dispose();
            _zipArchive = null;
        }

        /// <summary>
        /// Gets a dictionary of parent archive directories aliases indexed by parent archive directory path.
        /// </summary>
        /// <param name="archiveLocationPath">The archive location to get directory aliases for.</param>
        /// <returns>A dictionary of parent archive directories aliases indexed by parent archive directory path.</returns>
        private Dictionary<string, int> GetDirectoryAliases(string archiveLocationPath)
        {
            // Aliases are built once per archive location and cached; later calls return the
            // cached dictionary, so this store does not see entries changed after the first
            // lookup.
            if (_archvDirAlias.ContainsKey(archiveLocationPath))
            {
                return _archvDirAlias[archiveLocationPath];
            }
            Dictionary<string, int> archvDirAlias = new Dictionary<string, int>();
            Dictionary<int, string> archiveDirs = new Dictionary<int, string>();
            // The index is read only from an entry exactly one level below the archive location
            // whose name matches the index file name; deeper entries with that name are ignored.
            foreach (ZipArchiveEntry zAE in _zipArchive.Entries)
            {
                string[] aArch = ControlHelper.SplitPath(zAE.FullName);
                if (aArch.Length == 2 && aArch[0] == archiveLocationPath && aArch[1] == a.Messages.khj())
                {
                    using (Stream mS = zAE.Open())
                    {
                        // The buffer is sized from the entry's uncompressed length, so the
                        // fixed-size MemoryStream holds exactly the decompressed bytes.
                        byte[] read = new byte[zAE.Length];
                        using (MemoryStream writeLoc = new MemoryStream(read))
                        {
                            mS.CopyTo(writeLoc);
                        }
                        // Each index line is expected as "alias,directory"; blank lines are
                        // dropped and lines without exactly one comma are skipped.
                        foreach (string entry in Encoding.UTF8.GetString(read).Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            string[] aEnt = entry.Split(new char[] { ',' });
                            if (aEnt.Length == 2)
                            {
                                // A non-numeric alias throws a FormatException, which propagates
                                // out of every caller that looks up aliases.
                                int key = int.Parse(aEnt[0]);
                                string value = aEnt[1].ToLower();
                                // Directory names are compared case-insensitively. When a name
                                // repeats, only its first alias is kept, and the original casing
                                // is kept for display in the reverse map.
                                if (!archvDirAlias.Keys.Contains(value))
                                {
                                    archvDirAlias.Add(value, key);
                                    // A repeated alias number under a different directory name
                                    // makes Add throw, so the index must not reuse an alias.
                                    archiveDirs.Add(key, aEnt[1]);
                                }
                            }
                        }
                        // Only the first index entry found is read; the loop stops once it has
                        // been parsed.
                        break;
                    }
                }
            }
            // An empty result is cached too. A location without an index is therefore treated as a
            // plain file-path layout on every later call.
            _archvDirAlias.Add(archiveLocationPath, archvDirAlias);
            _archiveDirs.Add(archiveLocationPath, archiveDirs);
            return archvDirAlias;
        }

        /// <summary>
        /// Gets a value indicating whether an archive location path corresponds to an archive location in this archive.
        /// </summary>
        /// <param name="archiveLocationPath">The path to test for being an archive location in this archive.</param>
        /// <returns>A value indicating whether the archive contains the requested archive location.</returns>
        internal override bool Exists(string archiveLocationPath)
        {
            // A location counts as present only when it has a non-empty directory index; a
            // location made only of plain file paths returns false here.
            if (ControlHelper.IsGuid(archiveLocationPath) && GetDirectoryAliases(archiveLocationPath).Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A scalable iterator for lazy retrieval of all contained archive items at an archive items location.
        /// </summary>
        /// <param name="archiveLocationPath">The path to the archive item location to enumerate items for.</param>
        /// <param name="recurse">A value indicating whether the search should be recursive.</param>
        /// <returns>A collection of archive items.</returns>
        internal override IEnumerable<Entry> Enumerate(string archiveLocationPath, bool recurse = false)
        {
            // This is an iterator, so none of these checks run until the caller starts
            // enumerating, and an empty or missing path yields nothing rather than throwing.
            if (ControlHelper.existsFile(rootPath, 1000) && !string.IsNullOrEmpty(archiveLocationPath))
            {
                string[] aArch = ControlHelper.SplitPath(archiveLocationPath);
                if (aArch.Length > 0 && ControlHelper.IsGuid(aArch[0]))
                {
                    //Path is valid and an archive location.
                    //Get the archive location.
                    string aLoc = aArch[0];
                    // The sub-path is taken from after the first occurrence of the location name,
                    // lowered and stripped of leading separators; for example "Loc\Docs\A" gives
                    // "docs\a" before the helper normalises it.
                    int aLocIndex = archiveLocationPath.IndexOf(aLoc);
                    string subLoc = archiveLocationPath.Substring(aLocIndex + aLoc.Length).ToLower();
                    if (!string.IsNullOrEmpty(subLoc))
                    {
                        subLoc = subLoc.TrimStart(new char[] { Path.DirectorySeparatorChar });
                    }
                    subLoc = ControlHelper.NormalizePath(subLoc);
                    Dictionary<string, int> dirAlias = GetDirectoryAliases(aLoc);
                    if (dirAlias.Count > 0)
                    {
                        //Get directories.
                        if (recurse)
                        {
                            //Add everything in parent directories.
                            foreach (string archDir in dirAlias.Keys)
                            {
                                string dirName = archDir.ToLower();
                                // Prefix matching adds the separator text, so "docs" matches
                                // "docs\a" but not "docsx".
                                if (string.IsNullOrEmpty(subLoc) || dirName == subLoc || dirName.StartsWith(subLoc + a.Messages.gsm()))
                                {
                                    //Add everything in this directory.
                                    int dirAli = dirAlias[archDir];
                                    // A trailing separator is appended so that alias 1 does not
                                    // also match entries under alias 10, 11 and so on.
                                    string dirPath = Path.Combine(aLoc, dirAli.ToString()) + Path.DirectorySeparatorChar;
                                    foreach (ZipArchiveEntry zae in _zipArchive.Entries)
                                    {
                                        string path = ZipArchiveExtensions.GetWindowsPath(zae);
                                        if (path.StartsWith(dirPath))
                                        {
                                            yield return new ZipEntry(aLoc, zae);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            //Add only from this directory.
                            if (dirAlias.ContainsKey(subLoc))
                            {
                                int dirAli = dirAlias[subLoc];
                                string dirPath = Path.Combine(aLoc, dirAli.ToString()) + Path.DirectorySeparatorChar;
                                foreach (ZipArchiveEntry zae in _zipArchive.Entries)
                                {
                                    string path = ZipArchiveExtensions.GetWindowsPath(zae);
                                    if (path.StartsWith(dirPath))
                                    {
                                        yield return new ZipEntry(aLoc, zae);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        //No directories. Get based on file path.
                        archiveLocationPath = archiveLocationPath.ToLower();
                        if (recurse)
                        {
                            // The recursive and direct cases differ only in which helper compares
                            // the entry path (or its directory) with the requested path.
                            foreach (ZipArchiveEntry zae in _zipArchive.Entries)
                            {
                                if (ControlHelper.IsSubPath(ZipArchiveExtensions.GetWindowsPath(zae).ToLower(), archiveLocationPath))
                                {
                                    yield return new ZipEntry(aLoc, zae);
                                }
                            }
                        }
                        else
                        {
                            foreach (ZipArchiveEntry zae in _zipArchive.Entries)
                            {
                                if (ControlHelper.IsSamePath(Path.GetDirectoryName(ZipArchiveExtensions.GetWindowsPath(zae).ToLower()), archiveLocationPath))
                                {
                                    yield return new ZipEntry(aLoc, zae);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the names of the items directly below a path in the archive.
        /// </summary>
        /// <param name="archiveLocationPath">The path to list child items for, or empty to list the archive locations.</param>
        /// <returns>The names of the child items.</returns>
        internal override List<string> ListNames(string archiveLocationPath)
        {
            List<string> children = new List<string>();
            if (ControlHelper.existsFile(rootPath, 1000))
            {
                if (string.IsNullOrEmpty(archiveLocationPath))
                {
                    //List the archive locations.
                    foreach (ZipArchiveEntry zae in _zipArchive.Entries)
                    {
                        string[] aArch = ControlHelper.SplitPath(zae.FullName);
                        if (aArch.Length != 0 && ControlHelper.IsGuid(aArch[0]))
                        {
                            string aLoc = aArch[0];
                            if (!children.Contains(aLoc))
                            {
                                children.Add(aLoc);
                            }
                        }
                        else
                        {
                            // Listing the locations requires every entry to sit under a valid
                            // location folder; a single stray entry aborts the whole listing.
                            throw new ApplicationException(a.Messages.khe() + zae.FullName + a.Messages.khn() + archiveLocationPath + a.Messages.khg());
                        }
                    }
                }
                else
                {
                    string[] aPath = ControlHelper.SplitPath(archiveLocationPath);
                    if (aPath.Length != 0 && ControlHelper.IsGuid(aPath[0]))
                    {
                        string aLoc = aPath[0];
                        if (GetDirectoryAliases(aLoc).Count > 0)
                        {
                            //List from the archive location's managed directories.
                            string subLoc = archiveLocationPath.Substring(aLoc.Length).ToLower();
                            subLoc = subLoc.TrimStart(new char[] { Path.DirectorySeparatorChar });
                            subLoc = ControlHelper.NormalizePath(subLoc);
                            foreach (string archDir in _archiveDirs[aLoc].Values)
                            {
                                string dirName = archDir.ToLower();
                                if (string.IsNullOrEmpty(subLoc) || dirName == subLoc || dirName.StartsWith(subLoc + a.Messages.gsm()))
                                {
                                    // The part of the indexed directory after the requested
                                    // sub-path is split, and its first segment is the immediate
                                    // child; an exact match leaves no segment and adds nothing.
                                    string[] aRel = ControlHelper.SplitPath(archDir.Substring(subLoc.Length));
                                    if (aRel.Length != 0)
                                    {
                                        string child = aRel[0];
                                        if (!string.IsNullOrEmpty(child) && !children.Contains(child))
                                        {
                                            children.Add(child);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            //List from the entry paths.
                            foreach (ZipArchiveEntry zae in _zipArchive.Entries)
                            {
                                string[] aEnt = ControlHelper.SplitPath(zae.FullName);
                                // Only entries at least two segments deeper than the request are
                                // used, so the child found is a folder. A file directly under the
                                // requested path is not listed.
                                if (aEnt[0] == aLoc && aEnt.Length > aPath.Length + 1)
                                {
                                    bool match = true;
                                    for (int i = 0; i < aPath.Length; i++)
                                    {
                                        // Segments are compared case-insensitively against the
                                        // request, including the location segment itself.
                                        if (string.Compare(aPath[i], aEnt[i], true) != 0)
                                        {
                                            match = false;
                                            break;
                                        }
                                    }
                                    if (match)
                                    {
                                        string child = aEnt[aPath.Length];
                                        if (!children.Contains(child))
                                        {
                                            children.Add(child);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        throw new ApplicationException(archiveLocationPath + a.Messages.khh() + rootPath + a.Messages.khi());
                    }
                }
            }
            return children;
        }

        /// <summary>
        /// Gets an archive item's parent archive location.
        /// </summary>
        /// <param name="item">The archive location item to get the parent archive item location for.</param>
        /// <returns>The parent archive location for the requested archive item.</returns>
        internal override string GetNameOf(Entry item)
        {
            string archiveLocation = string.Empty;
            if (item is ZipEntry)
            {
                ZipEntry eG = item as ZipEntry;
                string iP = ZipArchiveExtensions.GetWindowsPath(eG.zipArchiveEntry);
                string aLoc = ControlHelper.GetRootId(iP);
                string wO = ControlHelper.WithoutFirstSegment(iP);
                if (GetDirectoryAliases(aLoc).Count > 0)
                {
                    // In indexed form an entry path below the location is "alias\file"; deeper
                    // entries use only their first two segments.
                    string[] aAll = wO.Split(new char[] { Path.DirectorySeparatorChar });
                    if (aAll.Length > 1)
                    {
                        //Is in a parent archive location in a child archive location.
                        int aliasDir = int.Parse(aAll[0]);
                        string fileName = aAll[1];
                        if (_archiveDirs[aLoc].ContainsKey(aliasDir))
                        {
                            archiveLocation = Path.Combine(_archiveDirs[aLoc][aliasDir], fileName);
                        }
                    }
                }
                else
                {
                    //Is individual file in archive location.
                    archiveLocation = wO;
                }
            }
            return archiveLocation;
        }

        /// <summary>
        /// Gets the zip archive entry corresponding to the given archive location path and archive item path.
        /// </summary>
        /// <param name="archiveLocationPath">The archive location the file is in.</param>
        /// <param name="archiveItemPath">The path to the archive item.</param>
        /// <returns>The zip archive entry for the requested archive item.</returns>
        private ZipArchiveEntry GetZipEntry(string archiveLocationPath, string archiveItemPath)
        {
            ZipArchiveEntry entry = null;
            Dictionary<string, int> dirAlias = GetDirectoryAliases(archiveLocationPath);
            if (dirAlias.Count > 0)
            {
                //Has archive location parent directories.
                string zurchWorkDir = Path.GetDirectoryName(archiveItemPath).ToLower();
                if (dirAlias.ContainsKey(zurchWorkDir))
                {
                    //Directory is managed by archive location.
                    int alias = dirAlias[zurchWorkDir];
                    string afName = Path.GetFileName(archiveItemPath);
                    string path = Path.Combine(archiveLocationPath, alias.ToString(), afName);
                    entry = ZipArchiveExtensions.FindEntry(_zipArchive, path);
                }
            }
            else
            {
                //No archive location managed directories.
                string path = archiveLocationPath + Path.DirectorySeparatorChar + archiveItemPath;
                entry = ZipArchiveExtensions.FindEntry(_zipArchive, path);
            }
            return entry;
        }

        /// <summary>
        /// Gets a file from an archive location path and archive item path.
        /// </summary>
        /// <param name="archiveLocationPath">The archive location for the archive item.</param>
        /// <param name="archiveItemPath">The path to the archive item.</param>
        /// <returns>The archive item obtained from the given archive location path and archive item path.</returns>
        protected override Entry FindEntry(string archiveLocationPath, string archiveItemPath)
        {
            Entry ed = null;
            ZipArchiveEntry entry = GetZipEntry(archiveLocationPath, archiveItemPath);
            if (entry != null)
            {
                ed = new ZipEntry(archiveLocationPath, entry);
            }
            return ed;
        }

        /// <summary>
        /// Gets the current byte size of the archive item.
        /// </summary>
        /// <returns>The byte size of the archive item, or -1 if an error occurs.</returns>
        internal override long GetTotalSize()
        {
            // Returns the helper's result for the whole archive file, not the size of one
            // location.
            return ControlHelper.GetFileSize(rootPath);
        }

    }
}
