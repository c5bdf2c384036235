using System;
using Scheduling;

namespace NormeNia
  {
  /// <summary>
  /// Retention rule that keeps an archive while it is in use or while its space is under a size
  /// limit.
  /// </summary>
  public class SpaceArchiveRetentionRule : ArchiveRetentionRule
    {
    /// <summary><inline-code>SpaceArchiveRetentionRule</inline-code> <inline-code>SpaceLimit</inline-code>.</summary>
    internal SpaceLimit Limit = new SpaceLimit();

    /// <summary>Tag name for the SpaceLimit element.</summary>
    private const string SpaceLimitTag = "spaceLimit";

    /// <summary>Initialize <inline-code>SpaceArchiveRetentionRule</inline-code>.</summary>
    internal SpaceArchiveRetentionRule()
      {
      }

    /// <summary>Determine if the <inline-code>SpaceArchiveRetentionRule</inline-code> is valid.</summary>
    internal override bool IsValid()
      {
        // Validity depends only on the limit: count 1..1024 in MB or GB.
        return Limit.IsValid;
      }

    /// <summary>Return a string describing the <inline-code>SpaceArchiveRetentionRule</inline-code>.</summary>
    internal override string Description()
      {
      return Messages.RuleLeadIn + Limit.DisplayText() + Messages.RuleLeadOut;
      }

    /// <summary>Return a string representation of the <inline-code>SpaceArchiveRetentionRule</inline-code>.</summary>
    internal override string Serialize()
      {
      // The rule's own text is split on '$' when read back, so the limit's serialized text must
      // not contain '$'.
      return base.Serialize() + Messages.SpaceRuleSeparator + Limit.Serialize();
      }

    /// <summary>Return true if the archive is retained, i.e., the archive is in use or its space
    /// is less than the limit.</summary>
    internal override bool IsRetained(BackupSet backupSet, string archivePath)
      {
      // In-use is checked first, so the space is not read for an archive that is in use. The
      // comparison is against ByteLimit, which is in MB.
      return backupSet.ArchiveIsInUse(archivePath) || backupSet.GetArchiveSpace(archivePath) < Limit.ByteLimit;
      }

    /// <summary>Initialize <inline-code>SpaceArchiveRetentionRule</inline-code> from a string.</summary>
    internal SpaceArchiveRetentionRule(string mtRule)
      {
      // The text is split on '$' into name/value parts. Only the part named Messages.BackupSetSize
      // is used, and any others are ignored.
      foreach (string ruleTagSet in mtRule.Split(new char[] { '$' }))
        {
        if (KeyValueParser.GetNameValueExpressionParts(ruleTagSet, out string tagName, out string tagValue))
          {
          // If no part matches, Limit keeps its default, which is not valid.
          if (tagName == Messages.BackupSetSize)
            Limit = new SpaceLimit(tagValue);
          }
        }
      }
    }
  }
