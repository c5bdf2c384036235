/*
 * Groups archive index positions by the backup archive that holds them, and keeps a lock-protected
 * running total per group. GroupByArchive builds the groups from file entries. RebaseGroups then
 * moves each position to the highest-BaseName later archive that also holds the same source path,
 * changing the passed groups in place. GetIndex lets callers walk a group through its index list
 * or, when that list is null, directly by position.
 */
namespace App.Archiving;

using System.Collections.Generic;
using System.Linq;

internal class FileGroup
{
    internal BackupArchive Source;
    internal List<int> Indices;
    private int accumulated;

    internal FileGroup(BackupArchive source, List<int> indices = null) { Source = source; Indices = indices; }
    /// <summary>
    /// With no index list, a position maps to itself.
    /// </summary>
    internal int GetIndex(int position) { if (Indices != null) { return Indices[position]; } return position; }
    internal int ItemCount => Indices == null ? (int)Source.TotalFileSize : Indices.Count;
    /// <summary>
    /// Accumulate and Accumulated share one lock on the instance, so concurrent adds are not lost.
    /// </summary>
    internal void Accumulate(int amount) { lock (this) { accumulated += amount; } }

    internal int Accumulated
    {
        get
        {
            var total = 0;
            lock (this) { total = accumulated; }
            return total;
        }
    }

    /// <summary>
    /// Archives are matched by reference in first-seen order, so entries A@0, B@3, A@5 give groups
    /// A{0,5} and B{3}. Duplicate positions are kept.
    /// </summary>
    internal static List<FileGroup> GroupByArchive(List<FileEntry> entries)
    {
        var groups = new List<FileGroup>();
        foreach (FileEntry entry in entries)
        {
            BackupArchive archive = entry.Archive;
            int position = entry.IndexPosition;
            var found = false;
            foreach (FileGroup group in groups)
            {
                if (group.Source == archive)
                {
                    group.Indices.Add(position);
                    found = true;
                    break;
                }
            }
            if (!found) { groups.Add(new FileGroup(archive, new List<int> { position })); }
        }
        return groups;
    }

    /// <summary>
    /// The result starts with the same group objects, so positions removed from a group's Indices
    /// also disappear from the returned list. Every group's Indices must be non-null.
    /// </summary>
    internal static List<FileGroup> RebaseGroups(List<FileGroup> groups, List<BackupArchive> archives)
    {
        var newestFirst = archives.OrderByDescending(archive => archive.BaseName).ToList();
        var result = new List<FileGroup>(groups);
        foreach (FileGroup group in groups)
        {
            var moved = new List<int>();
            foreach (int position in group.Indices)
            {
                string name = group.Source.Index.GetEntry(position).GetSourcePath();
                foreach (BackupArchive candidate in newestFirst)
                {
                    BackupArchive archive = candidate;
                    // Archives are sorted by BaseName, highest first, so reaching one not above
                    // the source's name ends the search. Only later-named archives are candidates.
                    if (archive.BaseName.CompareTo(group.Source.BaseName) <= 0) { break; }
                    FileEntry entry = archive.Index.FindEntry(name);
                    if (entry == null) { continue; }
                    moved.Add(position);
                    FileGroup target = result.Find(item => item.Source == archive);
                    if (target == null) { result.Add(new FileGroup(archive, new List<int> { entry.IndexPosition })); break; }
                    if (target.Indices.Contains(entry.IndexPosition)) { break; }
                    target.Indices.Add(entry.IndexPosition);
                    break;
                }
            }
            // Removal waits until the loop over Indices has finished, because changing a List
            // during foreach throws.
            foreach (int position in moved) { group.Indices.Remove(position); }
        }
        return result;
    }
}
