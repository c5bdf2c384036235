/*
 * Rule under which IsRetained returns true for every archive, whatever the backup set holds.
 */
namespace NormeNia
{

    public class AllArchiveRetentionRule : ArchiveRetentionRule
    {
        internal override bool IsRetained(BackupSet backupSet, string archive)
        {
            return true;
        }
        internal override string Description()
        {
            return a.Messages.jpm();
        }
    }
}
