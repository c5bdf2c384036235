using Scheduling;

namespace NormeNia
{

    /// <summary>
    /// Keeps up to Count archives according to the index backupSet.GetAgeRank gives, plus any
    /// archive for which backupSet.ArchiveIsInUse holds.
    /// </summary>
    public class CountArchiveRetentionRule : ArchiveRetentionRule
    {
        internal int Count;
        internal override bool IsRetained(BackupSet backupSet, string archive)
        {
            // With Count 3, archives at index 0, 1 and 2 are kept and index 3 onward is not,
            // unless ArchiveIsInUse is true for them.
            return backupSet.ArchiveIsInUse(archive) || backupSet.GetAgeRank(archive) < Count;
        }
        internal override bool IsValid()
        {
            // Matches the 1..1000 range of the panel's count input.
            return Count >= 1 && Count <= 1000;
        }
        internal override string Description()
        {
            return a.Messages.jpn() + TextFormatter.CountedWord(a.Messages.jpo(), Count) + a.Messages.gmv();
        }
        internal CountArchiveRetentionRule() { }
        internal override string Serialize()
        {
            return base.Serialize() + a.Messages.jpp() + Count.ToString();
        }
        /// <summary>
        /// Later matching fields override earlier ones; int.Parse throws on a non-numeric value,
        /// and without a match Count stays 0, which IsValid rejects.
        /// </summary>
        internal CountArchiveRetentionRule(string settings)
        {
            string[] array = settings.Split('$');
            foreach (string field in array)
            {
                if (KeyValueParser.GetNameValueExpressionParts(field, out string key, out string value) && key == a.Messages.jpq())
                {
                    Count = int.Parse(value);
                }
            }
        }
        private const string ARCHIVE_FILES_KEY = "archiveFiles";
    }
}
