/*
 * Maps an archive type to its file suffix text: Silo and Zip each return their own message string,
 * and every other type returns an empty string.
 */
using NormeNia;

namespace Scheduling
{
    internal static class ArchiveTypeExtensions
    {
        internal static string ToFileSuffix(this BackupSet.ArchiveType type)
        {
            if (type == BackupSet.ArchiveType.Silo)
            {
                return a.Messages.gsa();
            }
            else if (type == BackupSet.ArchiveType.Zip)
            {
                return a.Messages.grz();
            }
            else
            {
                return string.Empty; // Not applicable.
            }
        }
    }
}
