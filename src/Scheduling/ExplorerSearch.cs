/*
 * Runs a file-name search over a list of archive groups as a background job and records each hit
 * as a global position. Search checks the query, stores it in fields and calls Start; Execute then
 * scans the groups in list order and adds hits to matchIndexes under a lock. A global position
 * counts entries across all groups in list order. GetItemAt turns such a position back into an
 * entry, and OffsetOf turns an archive-local index into one. ResetSearch calls Cancel(true) before
 * it clears the query and results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NormeNia;
using a;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ArchiveStorage;
using App.Archiving;

namespace Scheduling
{
    class ExplorerSearch : BackgroundJob
    {
        internal List<FileGroup> sources = new List<FileGroup>();
        /// <summary>
        /// Global positions of matched entries, written by the scan and read by GetMatchAt; every
        /// access in this class locks the list itself.
        /// </summary>
        internal List<int> matchIndexes = new List<int>();
        private string searchText = String.Empty;
        private bool caseSensitive;
        private ExplorerSearchType searchType;
        private Regex searchRegex;
        private bool unusedFlag;

        internal ExplorerSearch() : base()
        {
            StateChanged += OnJobEvent;
        }

        internal override void Unload()
        {
            StateChanged -= OnJobEvent;
            base.Unload();
        }

        internal void Search(List<FileGroup> groups, string text, bool matchCase, ExplorerSearchType type)
        {
            ResetSearch();

            Regex regex = null;

            // A bad pattern reports an error and returns before any field is set, so the state
            // cleared by ResetSearch stays as it is.
            if (type == ExplorerSearchType.Regex)
            {
                try
                {
                    regex = new Regex(text, matchCase == true ? RegexOptions.None : RegexOptions.IgnoreCase);
                }
                catch (Exception ex)
                {
                    ReportError(Messages.InvalidRegularExpression() + Environment.NewLine + Messages.ErrorDetails() + ex.Message);
                    return;
                }
            }

            if (String.IsNullOrEmpty(text))
            {
                ReportError(Messages.EmptySearchText());
                return;
            }

            // The query is stored only after both checks pass, because ScanGroup reads these
            // fields, not the arguments.
            sources = groups;
            searchText = text;
            caseSensitive = matchCase;
            searchType = type;
            searchRegex = regex;

            Start();
        }

        internal void ResetSearch()
        {
            Cancel(true);
            ResetState();
        }

        private void OnJobEvent(object sender, EventArgs e)
        {

        }

        internal void ResetState()
        {
            sources = new List<FileGroup>();
            searchText = String.Empty;
            caseSensitive = false;
            searchType = ExplorerSearchType.Normal;
            searchRegex = null;
            lock (matchIndexes)
                matchIndexes.Clear();
            GC.Collect();
        }

        internal override void Execute()
        {
            if (sources == null || sources.Count == 0)
                return;
            // Offset is the sum of the entry counts of earlier groups. With groups of 10 and 5
            // entries, index 3 in the second group is recorded as 13. Any exception ends the scan
            // silently, keeping the hits found so far.
            int offset = 0;
            try
            {
                foreach (FileGroup group in sources)
                {
                    ScanGroup(group, offset);
                    if (!IsCancelled())
                        offset += group.Source.Index.EntryCount();
                }
            }
            catch (Exception)
            {

            }
        }

        private void ScanGroup(FileGroup group, int offset)
        {
            if (IsCancelled())
                return;
            BackupArchive archive = group.Source;
            // Only items the group selects are tested. A hit is stored by its archive index, not
            // by i, so it matches the counting in GetItemAt.
            for (int i = 0; i < group.ItemCount; i++)
            {
                if (IsCancelled())
                    return;
                int index = group.GetIndex(i);
                string name = archive.Index.GetEntry(index).GetFileName();
                string pattern = searchText;
                // In case-insensitive mode both sides are lowercased; the regex also gets the
                // lowercased name, on top of IgnoreCase.
                if (!caseSensitive)
                {
                    name = name.ToLower();
                    pattern = pattern.ToLower();
                }
                bool isMatch = false;
                // At most one branch applies; any other search type leaves isMatch false.
                if (searchType == ExplorerSearchType.Normal)
                    isMatch = (name.Contains(pattern));
                if (searchType == ExplorerSearchType.WildCards)
                    isMatch = DosWildcardMatcher.Matches(pattern, name);
                if (searchType == ExplorerSearchType.Regex)
                    isMatch = searchRegex.IsMatch(name);
                if (isMatch)
                    lock (matchIndexes)
                        matchIndexes.Add(offset + index);
            }
        }

        internal FileEntry GetMatchAt(int matchIndex)
        {
            lock (matchIndexes)
            {
                if (matchIndex < 0 || matchIndex >= matchIndexes.Count)
                    return null;
                int position = matchIndexes[matchIndex];
                return GetItemAt(position);
            }
        }

        internal FileEntry GetItemAt(int position)
        {
            // Subtracts each group's entry count until the rest fits. With counts 10 and 5,
            // position 13 gives entry 3 of the second group; a position past the total gives null.
            int remaining = position;
            foreach (FileGroup group in sources)
            {
                ArchiveSource index = group.Source.Index;
                if (remaining < index.EntryCount())
                    return index.GetEntry(remaining);
                remaining -= index.EntryCount();
            }
            return null;
        }

        /// <summary>
        /// Gives the global position of a local index, or -1 when no group's Source equals archive.
        /// If the archive follows 10 entries, position 4 gives 14.
        /// </summary>
        internal int OffsetOf(BackupArchive archive, int position)
        {
            int offset = 0;
            bool found = false;
            foreach (FileGroup group in sources)
            {
                if (group.Source == archive)
                {
                    found = true;
                    offset += position;
                    break;
                }
                else
                {
                    offset += group.Source.Index.EntryCount();
                }
            }
            if (found == true)
                return offset;
            return -1;
        }

    }
}
