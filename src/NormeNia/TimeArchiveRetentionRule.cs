/*
 * Retention by age: an archive is kept when its timestamp falls within the last Days calendar
 * days, or when the backup set reports it in use. Days travels through Serialize and the settings
 * constructor.
 */
using Scheduling;

namespace NormeNia
{

    /// <summary>
    /// Keeps archives dated within the last Days calendar days, plus any for which
    /// backupSet.ArchiveIsInUse holds.
    /// </summary>
    public class TimeArchiveRetentionRule : ArchiveRetentionRule
    {
        /// <summary>
        /// IsValid accepts 1 to 1000. The value stays 0 when the settings text has no matching
        /// field.
        /// </summary>
        internal int Days;
        internal override bool IsRetained(BackupSet backupSet, string archive)
        {
            // The timestamp is parsed from the archive name before the in-use check, so every
            // archive name goes through ParseTimeStamp.
            System.DateTime archiveTime = ControlHelper.ParseTimeStamp(archive);
            if (!backupSet.ArchiveIsInUse(archive))
            {
                System.DateTime archiveDate = archiveTime.Date;
                System.DateTime today = System.DateTime.Now;
                today = today.Date;
                // Both sides are date-only in local time. With Days 7, an archive dated 6 days
                // before today is kept, while one dated exactly 7 days before is not.
                return archiveDate > today.AddDays(-Days);
            }
            return true;
        }
        internal TimeArchiveRetentionRule() { }
        internal override bool IsValid()
        {
            return Days >= 1 && Days <= 1000;
        }
        internal override string Description()
        {
            return string.Format(a.Messages.jpr(), Days);
        }
        internal override string Serialize()
        {
            return base.Serialize() + a.Messages.jps() + Days.ToString();
        }
        /// <summary>
        /// Every '$' field is scanned, so the last matching field wins. A non-numeric value makes
        /// Int32.Parse throw.
        /// </summary>
        internal TimeArchiveRetentionRule(string settings)
        {
            string[] array = settings.Split('$');
            foreach (string field in array)
            {
                if (KeyValueParser.GetNameValueExpressionParts(field, out string key, out string value) && key == a.Messages.jpt())
                {
                    Days = System.Int32.Parse(value);
                }
            }
        }

        private const string DAYS_KEY = "days";
    }
}
