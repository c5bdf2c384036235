/*
 * Base of the retention rules. Subclasses override IsRetained to judge each archive of a
 * BackupSet, and IsValid to check their settings. The defaults keep everything and accept
 * anything. Serialize writes a type field that Parse maps back to the subclass by its class name,
 * and each subclass appends its own fields after a '$'. Clone is a round trip through Serialize
 * and Parse.
 */
using System;
using Scheduling;

namespace NormeNia
{

    public abstract class ArchiveRetentionRule
    {
        internal abstract string Description();
        internal virtual bool IsRetained(BackupSet backupSet, string archive)
        {
            return true;
        }
        internal virtual bool IsValid()
        {
            return true;
        }
        internal virtual string Serialize()
        {
            return a.Messages.hak() + GetType().Name;
        }
        /// <summary>
        /// The first '$' segment must split into a key and value, with the value equal to a
        /// subclass name. Renaming a subclass therefore makes text saved under the old name parse
        /// to null. Only the second segment reaches the subclass constructor. An unknown key or
        /// type gives null.
        /// </summary>
        internal static ArchiveRetentionRule Parse(string text)
        {
            ArchiveRetentionRule rule = null;
            string[] split = text.Split('$');
            if (split.Length > 0)
            {
                if (KeyValueParser.GetNameValueExpressionParts(split[0], out string key, out string value))
                {
                    string settings = split.Length > 1 ? split[1] : string.Empty;
                    if (key == a.Messages.hal())
                    {
                        if (value == typeof(AllArchiveRetentionRule).Name)
                        {
                            rule = new AllArchiveRetentionRule();
                        }
                        else if (value == typeof(CountArchiveRetentionRule).Name)
                        {
                            rule = new CountArchiveRetentionRule(settings);
                        }
                        else if (value == typeof(TimeArchiveRetentionRule).Name)
                        {
                            rule = new TimeArchiveRetentionRule(settings);
                        }
                        else if (value == typeof(SpaceArchiveRetentionRule).Name)
                        {
                            rule = new SpaceArchiveRetentionRule(settings);
                        }
                    }
                }
            }
            return rule;
        }
        /// <summary>
        /// Returns a separate instance with the same settings, or null if Parse does not recognise
        /// the serialized type.
        /// </summary>
        internal ArchiveRetentionRule Clone()
        {
            return Parse(Serialize());
        }
        protected const char FIELD_SEP = '$';
        private const string RULE_TYPE_KEY = "ruleType";
    }
}
