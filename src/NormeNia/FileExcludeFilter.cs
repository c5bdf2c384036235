using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using App.Archiving;
using Nodes;
using Scheduling;

namespace NormeNia
{
    /// <summary>
    /// A backup set's file filter: wildcard exclude lines (for folders and files) and an include
    /// formula that a file must match when only includes are backed up. The default lets every
    /// file through.
    /// </summary>
    internal class FileExcludeFilter
    {
        private const string RespectExcludesKey = "respectExcludes";
        private const string OnlyIncludesKey = "onlyIncludes";
        private const string IncludesBelowKey = "includesBelow";
        private const string IncludeKey = "include";
        private const string ExcludeKey = "exclude";
        private const char KeySeparator = '=';
        private static readonly char[] FolderSeparators = new char[] { '\\', '/' };

        internal List<string> ExcludeFileFilters = new List<string>();
        internal bool RespectExcludes = true;
        internal bool OnlyIncludeFileFilters;
        internal bool IncludesBelowAreIncluded;
        internal string IncludePathFiltersFileName = string.Empty;
        internal FilterNode IncludeFilterNode;

        internal FileExcludeFilter()
        {
        }

        /// <summary>
        /// Reads the lines ToConfigLines wrote; lines with an unknown key are skipped.
        /// </summary>
        internal FileExcludeFilter(IEnumerable<string> configLines)
        {
            string include = string.Empty;
            foreach (string line in configLines)
            {
                int separator = line.IndexOf(KeySeparator);
                if (separator < 0)
                {
                    continue;
                }
                string key = line.Substring(0, separator);
                string value = line.Substring(separator + 1);
                if (key == RespectExcludesKey)
                {
                    RespectExcludes = bool.Parse(value);
                }
                else if (key == OnlyIncludesKey)
                {
                    OnlyIncludeFileFilters = bool.Parse(value);
                }
                else if (key == IncludesBelowKey)
                {
                    IncludesBelowAreIncluded = bool.Parse(value);
                }
                else if (key == IncludeKey)
                {
                    include = value;
                }
                else if (key == ExcludeKey)
                {
                    AddExcludeFilter(value);
                }
            }
            // Parsed last, once the flags that make its scope are read.
            ApplyConfigChange(include);
        }

        internal IEnumerable<string> ToConfigLines()
        {
            List<string> lines = new List<string>
            {
                RespectExcludesKey + KeySeparator + RespectExcludes,
                OnlyIncludesKey + KeySeparator + OnlyIncludeFileFilters,
                IncludesBelowKey + KeySeparator + IncludesBelowAreIncluded,
                IncludeKey + KeySeparator + IncludePathFiltersFileName
            };
            foreach (string pattern in ExcludeFileFilters)
            {
                lines.Add(ExcludeKey + KeySeparator + pattern);
            }
            return lines;
        }

        /// <summary>
        /// Adds an exclude pattern; blank lines and patterns already listed (ignoring case) are
        /// dropped.
        /// </summary>
        internal void AddExcludeFilter(string pattern)
        {
            if (!string.IsNullOrWhiteSpace(pattern)
                && !ExcludeFileFilters.Exists(x => string.Equals(x, pattern, StringComparison.OrdinalIgnoreCase)))
            {
                ExcludeFileFilters.Add(pattern);
            }
        }

        /// <summary>
        /// Sets the include formula; empty text clears it. A formula that does not parse raises
        /// FormulaSyntaxException and leaves the filter as it was.
        /// </summary>
        internal void ApplyConfigChange(string formula)
        {
            FilterNode node = null;
            if (!string.IsNullOrWhiteSpace(formula))
            {
                node = FormulaParser.ParseCondition(formula, new PathRules.PathRuleSet(IncludesBelowAreIncluded, true));
            }
            IncludePathFiltersFileName = formula ?? string.Empty;
            IncludeFilterNode = node;
        }

        /// <summary>
        /// Whether a folder, and so everything below it, is excluded.
        /// </summary>
        internal bool IsFolderExcluded(string folderPath)
        {
            return RespectExcludes && IsExcluded(folderPath.TrimEnd(FolderSeparators));
        }

        /// <summary>
        /// The file's rules, with IsBackedUp telling whether it is backed up (it matches the
        /// include formula, when only includes are backed up); null when an exclude line matches
        /// it.
        /// </summary>
        internal PathRules GetRules(FileInfo file)
        {
            if (RespectExcludes && IsExcluded(file.FullName))
            {
                return null;
            }
            PathRules rules = new PathRules(file);
            rules.IsBackedUp = !OnlyIncludeFileFilters
                || (IncludeFilterNode != null && IncludeFilterNode.EvaluateResult(rules).Outcome == FilterResult.FilterOutcome.True);
            return rules;
        }

        /// <summary>
        /// A pattern with a folder separator is matched against the full path, any other against
        /// the last name of the path. '*' stands for any run of characters, '?' for one; case is
        /// ignored.
        /// </summary>
        private bool IsExcluded(string path)
        {
            string name = path.Substring(path.LastIndexOfAny(FolderSeparators) + 1);
            foreach (string pattern in ExcludeFileFilters)
            {
                string trimmed = pattern.TrimEnd(FolderSeparators);
                bool hasFolder = trimmed.IndexOfAny(FolderSeparators) >= 0;
                string expression = "^" + Regex.Escape(trimmed).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
                if (Regex.IsMatch(hasFolder ? path : name, expression, RegexOptions.IgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
