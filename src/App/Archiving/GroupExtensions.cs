/*
 * Sums ItemCount over all groups. An empty list yields zero.
 */
namespace App.Archiving;

using System.Collections.Generic;

internal static class GroupExtensions
{
    internal static int TotalItemCount(this List<FileGroup> groups)
    {
        var total = 0;
        groups.ForEach(delegate (FileGroup group) { total += group.ItemCount; });
        return total;
    }
}
