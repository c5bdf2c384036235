/*
 * Serves archive entries from a single packed archive file instead of a directory tree. The
 * constructor checks that the file exists, then opens and loads a PackArchive in read mode.
 * Lookups go through that archive's folder map, which groups file records by root folder id and
 * then by folder id, and GetFolderPath turns a folder id into its relative path. Refresh closes
 * the archive and sets it to null, and the other members use archive directly, so they must not be
 * called after Refresh.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using a;
using App.Archiving;
using Scheduling;

namespace ArchiveStorage {
    internal class PackedStore : Source {
        private PackArchive archive;

        internal PackedStore(string path)
            : base(path)
        {
            if (!ControlHelper.existsFile(rootPath, 1000))
                throw new ApplicationException(Messages.ArchiveNotFoundPrefix() + rootPath + Messages.NotFoundSuffix());

            archive = new PackArchive(rootPath, PackArchive.OpenMode.Read);
            archive.Load();
        }

        /// <summary>
        /// Only ArchiveEntry values get a name, built from their record's folder path and file
        /// name; any other entry gives an empty string.
        /// </summary>
        internal override string GetNameOf(Entry entry) {
            var result = string.Empty;
            var fileHandle = entry as ArchiveEntry;
            if (fileHandle != null) {
                var overlay = fileHandle.catalogRecord;
                result = Path.Combine(archive.GetFolderPath(overlay.FolderId), overlay.FileName);
            }
            return result;
        }

        internal override void Refresh() {
            if (archive != null) {
                archive.Close();
                archive = null;
            }
        }

        internal override int CountEntries(string key) {
            return archive.CountEntries(key);
        }

        /// <summary>
        /// The key is trimmed of separators and split. A lone root id yields nothing unless
        /// includeSubfolders is set, and then yields every file of every folder in that root.
        /// Longer keys are matched against each folder's path.
        /// </summary>
        internal override IEnumerable<Entry> Enumerate(string key, bool includeSubfolders = false) {
            var keyIds = key.Trim(Path.DirectorySeparatorChar).Split(Path.DirectorySeparatorChar);
            if (keyIds.Length == 1 && includeSubfolders) {
                var rootFolderId = keyIds[0];
                if (!string.IsNullOrWhiteSpace(rootFolderId)) {
                    var map = archive.GetFolderMap();
                    if (map.ContainsKey(rootFolderId)) {
                        var folderMap = map[rootFolderId];
                        foreach (var folderId in folderMap.Keys) {
                            foreach (var file in folderMap[folderId]) {
                                yield return new ArchiveEntry(rootFolderId, file);
                            }
                        }
                    }
                }
            }
            else if (keyIds.Length > 1) {
                var rootFolderId = keyIds[0];
                if (!string.IsNullOrWhiteSpace(rootFolderId)) {
                    // The +1 skips the separator after the root id: "<guid>\docs\a" gives
                    // "docs\a". IndexOf runs on the untrimmed key, so a leading separator still
                    // works.
                    var relativeId = key.Substring(key.IndexOf(rootFolderId) + rootFolderId.Length + 1);
                    relativeId = ControlHelper.NormalizePath(relativeId);
                    
                    var map = archive.GetFolderMap();
                    if (map.ContainsKey(rootFolderId)) {
                        var folderMap = map[rootFolderId];
                        foreach (var folderId in folderMap.Keys) {
                            var fileList = folderMap[folderId];
                            if (fileList.Count > 0) {
                                var filepath = archive.GetFolderPath(folderId);
                                // Without subfolders, only the first folder whose path equals
                                // relativeId, ignoring case, is yielded, and the loop then stops.
                                // With subfolders, folders whose path begins with relativeId plus
                                // the separator are also yielded.
                                if (!includeSubfolders) {
                                    if (string.Compare(filepath, relativeId, true) == 0) {
                                        foreach (var file in fileList) {
                                            yield return new ArchiveEntry(rootFolderId, file);
                                        }
                                        break;
                                    }
                                }
                                else if (string.Compare(filepath, relativeId, true) == 0
                                    || TextFormatter.IndexOfAny(filepath, true, new string[] { relativeId + Messages.PathSeparator() }) == 0) {
                                    foreach (var file in fileList) {
                                        yield return new ArchiveEntry(rootFolderId, file);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// An empty key returns every root id. Otherwise it returns the distinct first segments of
        /// folder paths below the key's relative folder.
        /// </summary>
        internal override List<string> ListNames(string key) {
            var result = new List<string>();
            var keyMap = archive.GetFolderMap();
            if (string.IsNullOrEmpty(key)) {
                foreach (var rootFolderId in keyMap.Keys) {
                    result.Add(rootFolderId);
                }
            }
            else {
                var rootFolderId = ControlHelper.GetRootId(key);
                if (!string.IsNullOrEmpty(rootFolderId)) {
                    var folderList = string.Empty;
                    if (key.Length > rootFolderId.Length) {
                        folderList = key.Substring(rootFolderId.Length + 1);
                    }
                    folderList = ControlHelper.NormalizePath(folderList);
                    // The trailing separator keeps "docs" from matching "docsx". StartsWith here
                    // is case-sensitive, unlike the comparisons in Enumerate. An empty folderList
                    // matches every folder and yields each top-level segment.
                    if (!string.IsNullOrEmpty(folderList) && !folderList.EndsWith(Messages.PathSeparator())) {
                        folderList += Messages.PathSeparator();
                    }

                    if (keyMap.ContainsKey(rootFolderId)) {
                        var folderMap = keyMap[rootFolderId];
                        foreach (var folderId in folderMap.Keys) {
                            var filepath = archive.GetFolderPath(folderId);
                            if (filepath.StartsWith(folderList)) {
                                var pathids = ControlHelper.SplitPath(filepath.Substring(folderList.Length));
                                if (pathids.Length > 0) {
                                    var rightKey = pathids[0];
                                    if (!result.Contains(rightKey))
                                        result.Add(rightKey);
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        protected override Entry FindEntry(string rootId, string path) {
            Entry result = null;
            var ui = archive.FindRecord(rootId, path);
            if (ui != null) {
                result = new ArchiveEntry(rootId, ui);
            }
            return result;
        }

        /// <summary>
        /// Reports true for any rootId without consulting the archive.
        /// </summary>
        internal override bool Exists(string rootId) {
            return true;
        }

        /// <summary>
        /// The total size is the size of the single archive file.
        /// </summary>
        internal override long GetTotalSize() {
            return ControlHelper.GetFileSize(rootPath);
        }
    }
}
