/*
 * Serves archive entries from a directory tree whose root is a GUID-named folder holding only
 * GUID-named subfolders, one per root id. The constructor trims the given path back to its first
 * GUID segment and checks that layout. Each root folder either has a map file whose lines pair a
 * numeric subfolder index with a relative folder path, or has none and stores files under relative
 * paths escaped by FolderArchive. LoadFolderMap reads that map once per root id and caches a
 * forward and a reverse dictionary. Enumerate, ListNames, Exists, GetFilePath and GetNameOf all
 * branch on it: a non-empty map means the indexed layout, an empty one means the escaped-path
 * layout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using a;
using App.Archiving;
using Scheduling;

namespace ArchiveStorage {
    internal class DirectoryStore : Source {
        /// <summary>
        /// Per root id, maps each lower-cased relative folder path to its numeric subfolder index;
        /// filled only by LoadFolderMap, which also caches an empty dictionary when a root has no
        /// map file.
        /// </summary>
        private Dictionary<string, Dictionary<string, int>> folderMaps;
        /// <summary>
        /// Per root id, maps each subfolder index back to the path exactly as written in the map
        /// file, so ListNames and GetNameOf can return names with their original casing.
        /// </summary>
        private Dictionary<string, Dictionary<int, string>> reverseFolderMaps;

        internal DirectoryStore(string path)
            : base(path) {
            // create
            folderMaps = new Dictionary<string, Dictionary<string, int>>();
            reverseFolderMaps = new Dictionary<string, Dictionary<int, string>>();

            // check
            var basepathExists = ControlHelper.DirectoryExists(rootPath);
            if (!basepathExists)
                throw new ApplicationException(Messages.FolderNotFoundPrefix() + rootPath + Messages.NotFoundSuffix());

            var foundRouteBase = false;
            // Example: "/data/x/<guid>/y" becomes "/data/x/<guid>", cut at the first GUID segment.
            // If no segment is a GUID, foundRouteBase stays false and the constructor throws.
            var pathsegments = rootPath.Split(Path.DirectorySeparatorChar);
            foreach (var seg in pathsegments) {
                if (ControlHelper.IsGuid(seg)) {
                    var pathidx = rootPath.IndexOf(seg);
                    if (pathidx > -1) {
                        rootPath = rootPath.Substring(0, pathidx + seg.Length);
                        foundRouteBase = true;
                        break;
                    }
                }
            }

            // The trimmed root must hold no loose files, only root-id folders.
            if (foundRouteBase) {
                var baseHasFiles = Directory.GetFiles(rootPath).Length > 0;
                foundRouteBase = !baseHasFiles;
            }

            // Every subdirectory must be GUID-named; a root with no subdirectories at all still
            // passes.
            if (foundRouteBase) {
                var dirs = Directory.GetDirectories(rootPath);
                foreach (var dir in dirs) {
                    if (!ControlHelper.IsGuid(Path.GetFileName(dir))) {
                        foundRouteBase = false;
                        break;
                    }
                }
            }

            if (!foundRouteBase)
                throw new ApplicationException(Messages.InvalidLayoutPrefix() + rootPath + Messages.InvalidLayoutSuffix());
        }

        /// <summary>
        /// Nothing is reloaded here, so maps already cached in folderMaps stay in use even if map
        /// files change on disk.
        /// </summary>
        internal override void Refresh() {
        }

        /// <summary>
        /// Lazily yields the files for a key made of a GUID root id plus an optional relative
        /// folder. An empty key, a missing rootPath or a first segment that is not a GUID yields
        /// nothing.
        /// </summary>
        internal override IEnumerable<Entry> Enumerate(string key, bool includeSubfolders = false) {
            if (ControlHelper.DirectoryExists(rootPath)) {
                if (!string.IsNullOrEmpty(key)) {
                    // get the top-level folder
                    var pathsegments = ControlHelper.SplitPath(key);
                    if (pathsegments.Length > 0 && ControlHelper.IsGuid(pathsegments[0])) {
                        var rootfolder = pathsegments[0];
                        var rootIdx = key.IndexOf(rootfolder);
                        // get the second folder based route
                        var relativeId = key.Substring(rootIdx + rootfolder.Length).ToLower();
                        if (!string.IsNullOrEmpty(relativeId)) {
                            relativeId = relativeId.TrimStart(Path.DirectorySeparatorChar);
                        }
                        relativeId = ControlHelper.NormalizePath(relativeId);
                        var manifestMap = LoadFolderMap(rootfolder);
                        if (manifestMap.Count > 0) {
                            // With subfolders, a map folder matches when relativeId is empty,
                            // equals it, or begins with relativeId followed by
                            // Messages.PathSeparator(). For relativeId "docs", "docs" and "docs"
                            // plus separator plus "a" match, but "docsx" does not.
                            if (includeSubfolders) {
                                // perform a case-insensitive search
                                foreach (var folderid in manifestMap.Keys) {
                                    if (string.IsNullOrEmpty(relativeId) || string.Compare(folderid, relativeId, true) == 0 || folderid.ToLower().StartsWith(relativeId + Messages.PathSeparator())) {
                                        var folderidx = manifestMap[folderid];
                                        // Only the top level of the indexed subfolder
                                        // rootPath/rootId/index is read.
                                        var folderfiles = Directory.GetFiles(Path.Combine(rootPath, rootfolder, folderidx.ToString()));
                                        for (var i = 0; i < folderfiles.Length; i++) {
                                            var filepath = folderfiles[i];
                                            yield return new DirectoryFileEntry(rootfolder, new FileInfo(filepath));
                                        }
                                    }
                                }
                            }
                            else {
                                // An exact lookup that depends on relativeId already being
                                // lower-case; a folder missing from the map yields nothing.
                                if (manifestMap.ContainsKey(relativeId)) {
                                    var folderidx = manifestMap[relativeId];
                                    var folderfiles = Directory.GetFiles(Path.Combine(rootPath, rootfolder, folderidx.ToString()));
                                    for (var i = 0; i < folderfiles.Length; i++) {
                                        var filepath = folderfiles[i];
                                        yield return new DirectoryFileEntry(rootfolder, new FileInfo(filepath));
                                    }
                                }
                            }
                        }
                        else {
                            // With no map, the remainder of the key keeps its original case. A
                            // single segment gets a trailing separator before FolderArchive
                            // escapes it. An empty remainder searches the root folder itself,
                            // recursively when includeSubfolders is set.
                            var routeExtension = key.Substring(rootIdx + rootfolder.Length);
                            if (!string.IsNullOrEmpty(routeExtension)) {
                                routeExtension = routeExtension.TrimStart(Path.DirectorySeparatorChar);
                                if (!routeExtension.Contains<char>(Path.DirectorySeparatorChar)) {
                                    routeExtension += Path.DirectorySeparatorChar;
                                }
                                routeExtension = FolderArchive.ToEscapedPath(routeExtension);
                            }
                            var rootFiles = Directory.GetFiles(Path.Combine(rootPath, rootfolder, routeExtension), Messages.AllFilesPattern(), includeSubfolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
                            for (var i = 0; i < rootFiles.Length; i++) {
                                var filepath = rootFiles[i];
                                yield return new DirectoryFileEntry(rootfolder, new FileInfo(filepath));
                            }
                        }
                    }
                }
            }
            yield break;
        }

        /// <summary>
        /// With an empty key, returns every root-id directory and throws if any directory is not
        /// GUID-named. Otherwise returns the distinct immediate child folder names below the key's
        /// relative folder.
        /// </summary>
        internal override List<string> ListNames(string key) {
            var result = new List<string>();
            if (ControlHelper.DirectoryExists(rootPath)) {
                if (string.IsNullOrEmpty(key)) {
                    var manifestDirs = Directory.GetDirectories(rootPath);
                    for (int dirIdx = 0, dirLen = manifestDirs.Length; dirIdx < dirLen; dirIdx++) {
                        var folderid = Path.GetFileName(manifestDirs[dirIdx]);
                        if (ControlHelper.IsGuid(folderid)) {
                            result.Add(folderid);
                        }
                        else {
                            throw new ApplicationException(Messages.InvalidFolderPrefix() + manifestDirs[dirIdx] + Messages.InvalidFolderMiddle() + key + Messages.InvalidFolderSuffix());
                        }
                    }
                }
                else {
                    var ids = ControlHelper.SplitPath(key);
                    if (ids.Length > 0 && ControlHelper.IsGuid(ids[0])) {
                        var rootid = ids[0];
                        // Cuts by the root id's length, so the key must begin with the root id
                        // itself.
                        var relativeId = key.Substring(rootid.Length).ToLower();
                        if (!string.IsNullOrEmpty(relativeId))
                            relativeId = relativeId.TrimStart(Path.DirectorySeparatorChar);
                        relativeId = ControlHelper.NormalizePath(relativeId);

                        // Called for its side effect of filling reverseFolderMaps for rootid,
                        // which is read on the next line.
                        LoadFolderMap(rootid);
                        var manifestMap = reverseFolderMaps[rootid];
                        if (manifestMap.Count > 0) {
                            foreach (var item in manifestMap.Values) {
                                var itemLC = item.ToLower();
                                // Matching uses the lower-cased path, but the returned name is cut
                                // from the original-case item. After the relativeId prefix is
                                // removed, the first non-empty segment of the remainder is added
                                // once.
                                if (string.IsNullOrEmpty(relativeId) || relativeId == itemLC || itemLC.StartsWith(relativeId + Messages.PathSeparator())) {
                                    var pathids = ControlHelper.SplitPath(item.Substring(relativeId.Length));
                                    if (pathids.Length > 0) {
                                        var rightkey = pathids[0];
                                        if (!string.IsNullOrEmpty(rightkey) && !result.Contains(rightkey))
                                            result.Add(rightkey);
                                    }
                                }
                            }
                        }
                        else {
                            // With no map, lists the physical directories under the escaped key
                            // path. Each name gets a trailing separator before FromEscapedPath,
                            // mirroring the form passed to ToEscapedPath, and the separator is
                            // trimmed again afterwards.
                            var manifestFiles = Path.Combine(rootPath, rootid);
                            var fileroute = key.Substring(rootid.Length).TrimStart(Path.DirectorySeparatorChar);
                            if (!string.IsNullOrEmpty(fileroute)) {
                                if (!fileroute.Contains<char>(Path.DirectorySeparatorChar)) {
                                    fileroute += Path.DirectorySeparatorChar;
                                }
                                manifestFiles = Path.Combine(manifestFiles, FolderArchive.ToEscapedPath(fileroute));
                            }
                            var discoveredDirs = Directory.GetDirectories(manifestFiles);
                            foreach (var discdir in discoveredDirs)
                            {
                                var disccontent = discdir.Substring(manifestFiles.Length);
                                disccontent = disccontent.Trim(Path.DirectorySeparatorChar);
                                disccontent = FolderArchive.FromEscapedPath(disccontent + Path.DirectorySeparatorChar);
                                disccontent = disccontent.Trim(Path.DirectorySeparatorChar);
                                result.Add(disccontent);
                            }
                        }
                    }
                    else {
                        // Reached when the key's first segment is not a GUID.
                        throw new ApplicationException(key + Messages.InvalidKeyMiddle() + rootPath + Messages.InvalidKeySuffix());
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// True only for a GUID id whose map has entries, or whose folder holds at least one file
        /// at any depth. The LoadFolderMap call caches an empty map even for ids with no folder.
        /// </summary>
        internal override bool Exists(string rootId) {
            // does this id exist with files
            return ControlHelper.IsGuid(rootId) && (LoadFolderMap(rootId).Count > 0
                || (ControlHelper.DirectoryExists(Path.Combine(rootPath, rootId))
                    && Directory.EnumerateFiles(Path.Combine(rootPath, rootId), Messages.AllFilesPattern(), SearchOption.AllDirectories).Any()));
        }

        /// <summary>
        /// Returns the cached map for rootId or builds it from the map file once. When the file is
        /// absent, the map is cached empty, and callers treat that as the escaped-path layout.
        /// </summary>
        private Dictionary<string, int> LoadFolderMap(string rootId) {
            //return a dictionary where the key is the relative file path in LCInv 
            //and the value is the folder that it's located in ;)
            if (folderMaps.ContainsKey(rootId))	//map tends to be called by everything
				return folderMaps[rootId];

            var result = new Dictionary<string, int>();
            var idtoPathMap = new Dictionary<int, string>();
            var mapPath = Path.Combine(rootPath, rootId, Messages.MapFileName());
            if (File.Exists(mapPath)) {
                var mapContent = File.ReadAllText(mapPath);
                // Empty lines are dropped, and lines that do not split into exactly two
                // comma-separated pieces are skipped, including paths that contain a comma.
                // int.Parse throws on a non-numeric index. Example: "3,Docs\A" stores "docs\a"→3
                // and 3→"Docs\A".
                var mapLines = mapContent.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                for (var i = 0; i < mapLines.Length; i++) {
                    var mapLine = mapLines[i];
                    var mapPieces = mapLine.Split(',');
                    if (mapPieces.Length == 2) {
                        var spotid = int.Parse(mapPieces[0]);
                        var path = mapPieces[1].ToLower();
                        // A path repeated with different casing keeps its first index. A repeated
                        // index paired with a new path makes the reverse Add throw.
                        if (!result.Keys.Contains(path)) {
                            result.Add(path, spotid);
                            idtoPathMap.Add(spotid, mapPieces[1]);
                        }
                    }
                }
            }

            // add to main map and include reverse mapping
            folderMaps.Add(rootId, result);
            // Both maps are stored even when empty, so a missing map file is not looked for again.
            reverseFolderMaps.Add(rootId, idtoPathMap);

            return result;
        }

        /// <summary>
        /// Rebuilds the relative name from a DirectoryFileEntry's full path; other entry types and
        /// paths outside rootPath give an empty string. reverseFolderMaps must already hold the
        /// entry's root id, because this method does not call LoadFolderMap.
        /// </summary>
        internal override string GetNameOf(Entry entry) {
            var filepath = string.Empty;
            var fileHandle = entry as DirectoryFileEntry;
            if (fileHandle != null) {
                var fullPath = fileHandle.fileInfo.FullName;
                if (fullPath.ToLower().StartsWith(rootPath.ToLower())) 
                {
                    var route = fullPath.Substring(rootPath.Length).TrimStart(Path.DirectorySeparatorChar);
                    if (!string.IsNullOrEmpty(route)) 
                    {
                        var pathsegments = route.Split(Path.DirectorySeparatorChar);
                        if (pathsegments.Length > 0 && ControlHelper.IsGuid(pathsegments[0])) 
                        {
                            var rootid = pathsegments[0];
                            var rootidToPath = reverseFolderMaps[rootid];
                            if (rootidToPath.Count > 0) 
                            {
                                // Needs at least the guid, index and file segments. The index
                                // segment is parsed and replaced with the mapped folder path:
                                // ".../<guid>/3/x.txt" with 3→"Docs\A" gives "Docs\A" combined
                                // with the entry name.
                                if (pathsegments.Length > 2 && !string.IsNullOrEmpty(pathsegments[1])) 
                                {
                                    var idx = int.Parse(pathsegments[1]);
                                    filepath = Path.Combine(rootidToPath[idx], entry.Name);
                                }
                            }
                            else {
                                // Skips "<guid>" and the separator after it, then unescapes the
                                // rest.
                                var extendedPath = route.Substring(rootid.Length + 1);
                                if (!string.IsNullOrEmpty(extendedPath))
                                {
                                    filepath = FolderArchive.FromEscapedPath(extendedPath);
                                    filepath = ControlHelper.NormalizePath(filepath);
                                }
                            }
                        }
                    }
                }
            }
            return filepath;
        }

        /// <summary>
        /// Turns a root id and relative file path into a full path on disk, or an empty string when
        /// an indexed root has no entry for the file's folder.
        /// </summary>
        private string GetFilePath(string rootId, string path) {
            var result = string.Empty;

            var map = LoadFolderMap(rootId);
            if (map.Count > 0) {
                // get the 'right-most' folder to obtain the overlay index
                var folder = Path.GetDirectoryName(path).ToLower();
                if (map.ContainsKey(folder)) {
                    var folderid = map[folder];
                    var filename = Path.GetFileName(path);
                    result = Path.Combine(rootPath, rootId, folderid.ToString(), filename);
                }
            }
            else {
                // With no map, the whole relative path is escaped and placed directly under the
                // root folder.
                var relative = FolderArchive.ToEscapedPath(path);
                relative = relative.TrimStart(Path.DirectorySeparatorChar);
                result = Path.Combine(rootPath, rootId, relative);
            }
            return result;
        }

        /// <summary>
        /// Returns null when the path cannot be resolved or the file is missing; any exception from
        /// building FileInfo is also turned into null.
        /// </summary>
        protected override Entry FindEntry(string rootId, string path) {
            Entry result = null;
            var uri = GetFilePath(rootId, path);
            if (!string.IsNullOrEmpty(uri) && File.Exists(uri)) {
                try {
                    var info = new FileInfo(uri);
                    result = new DirectoryFileEntry(rootId, info);
                }
                catch (Exception) { result = null; }
            }
            return result;
        }

        internal override long GetTotalSize() {
            return ControlHelper.GetDirectorySize(rootPath, true);
        }
    }
}
