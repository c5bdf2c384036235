using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using App.Archiving;
using Nodes;

namespace Scheduling {
    /// <summary>
    /// One file as the filter formulas see it: each variable is a property of the file.
    /// A leading '$' is ignored when a name is looked up.
    /// </summary>
    partial class PathRules {
        internal enum ColumnKind {
            ColString,
            ColNumeric,
            ColDate,
            ColBool,
            ColNumericSpecialColor
        }

        /// <summary>
        /// A preview column that shows one variable.
        /// </summary>
        internal class ColumnDefinition {
            internal string colName;
            internal ColumnKind colType;
            internal bool isSharedByMultipleLines;

            internal ColumnDefinition(string name, ColumnKind kind) {
                colName = name;
                colType = kind;
            }
            /// <summary>
            /// The variable the column shows, under its formula name.
            /// </summary>
            internal string GetHeaderText() {
                return FormulaName(colName) ?? colName;
            }
            internal bool IsNumericColumnType() {
                return colType == ColumnKind.ColNumeric || colType == ColumnKind.ColDate || colType == ColumnKind.ColNumericSpecialColor;
            }
            internal bool IsStringColumnType() {
                return colType == ColumnKind.ColString;
            }
            public override string ToString() {
                return colName;
            }
        }

        /// <summary>
        /// Rewrites a formula in normal form: every variable in its registered casing, the whole
        /// formula as the nodes render it, single-spaced.
        /// </summary>
        internal class FormulaFormatter : PathRuleBase {
            private FilterNode formula;

            internal string Text { get; set; } = string.Empty;

            internal override void VisitNode(ExpressionNode node) {
                if (node is FilterNode) { formula = (FilterNode)node; }
                base.VisitNode(node);
                if (formula != null) { Text = Regex.Replace(formula.Render(Messages.Empty), @"\s+", Messages.Space).Trim(); }
            }
            protected override void VisitVariable(string name, ExpressionNode node) {
                string formulaName = FormulaName(name);
                if (formulaName != null) {
                    ((NamedValueNode)node).RenameIfMatch(formulaName);
                }
            }
        }

        /// <summary>
        /// Gathers one preview column per variable of a formula, in the order they appear; a
        /// variable met again marks its column as shared.
        /// </summary>
        internal class ColumnCollector : PathRuleBase {
            internal List<ColumnDefinition> Columns = new List<ColumnDefinition>();

            protected override void VisitVariable(string name, ExpressionNode node) {
                ColumnDefinition column = Columns.Find(x => string.Equals(x.colName, name, StringComparison.OrdinalIgnoreCase));
                if (column != null) { column.isSharedByMultipleLines = true; }
                else { Columns.Add(CreateColumn(name)); }
            }
        }

        /// <summary>
        /// How a variable is read from a file.
        /// </summary>
        private class Variable {
            internal ColumnKind Kind;
            internal Func<FileInfo, double> Number;
            internal Func<FileInfo, string> Text;
            internal Func<FileInfo, DateTime> Date;
            internal bool TakesUnit;
        }

        private const string VariablePrefix = "$";
        /// <summary>
        /// Unit suffixes of a byte count: "$size.kb" is the size divided by 1024, ".mb" by 1024²,
        /// ".gb" by 1024³.
        /// </summary>
        internal static readonly string[] UnitSuffixes = new string[] { ".kb", ".mb", ".gb" };
        private static readonly Dictionary<string, Variable> variables = CreateVariables();
        /// <summary>
        /// The variables the preview offers as extra columns.
        /// </summary>
        internal static readonly string[] ColumnVariableNames = new string[] { "$size", "$name", "$ext", "$path", "$folder", "$modified", "$created", "$accessed", "$readonly", "$hidden", "$system" };

        private static Dictionary<string, Variable> CreateVariables() {
            Variable size = new Variable() { Kind = ColumnKind.ColNumeric, Number = file => file.Length, TakesUnit = true };
            Variable name = new Variable() { Kind = ColumnKind.ColString, Text = file => file.Name };
            Variable extension = new Variable() { Kind = ColumnKind.ColString, Text = file => file.Extension };
            Variable folder = new Variable() { Kind = ColumnKind.ColString, Text = file => file.DirectoryName };
            Variable modified = new Variable() { Kind = ColumnKind.ColDate, Date = file => file.LastWriteTime };
            Dictionary<string, Variable> table = new Dictionary<string, Variable>(StringComparer.OrdinalIgnoreCase);
            table.Add("size", size);
            table.Add("name", name);
            table.Add("ext", extension);
            table.Add("path", new Variable() { Kind = ColumnKind.ColString, Text = file => file.FullName });
            table.Add("folder", folder);
            table.Add("modified", modified);
            table.Add("created", new Variable() { Kind = ColumnKind.ColDate, Date = file => file.CreationTime });
            table.Add("accessed", new Variable() { Kind = ColumnKind.ColDate, Date = file => file.LastAccessTime });
            table.Add("readonly", new Variable() { Kind = ColumnKind.ColBool, Number = file => (file.Attributes & FileAttributes.ReadOnly) != 0 ? 1 : 0 });
            table.Add("hidden", new Variable() { Kind = ColumnKind.ColBool, Number = file => (file.Attributes & FileAttributes.Hidden) != 0 ? 1 : 0 });
            table.Add("system", new Variable() { Kind = ColumnKind.ColBool, Number = file => (file.Attributes & FileAttributes.System) != 0 ? 1 : 0 });
            // The names the dialog and the preview grid use for the same fields.
            table[Messages.Field9()] = size;
            table[Messages.Field6()] = modified;
            table[Messages.FolderField()] = folder;
            table[Messages.FileNameColumnName()] = name;
            table[Messages.Field1()] = name;
            table[Messages.ArchiveTypeColumnName()] = extension;
            return table;
        }

        private static string TrimPrefix(string name) {
            return name.StartsWith(VariablePrefix) ? name.Substring(VariablePrefix.Length) : name;
        }
        private static Variable FindVariable(string name) {
            Variable variable;
            return variables.TryGetValue(TrimPrefix(name), out variable) ? variable : null;
        }
        /// <summary>
        /// The variable with its unit suffix, or null when the name is unknown or the variable
        /// takes no unit but has one.
        /// </summary>
        private static Variable FindVariable(string name, out int unit) {
            string variableName = name;
            unit = RemoveSuffix(ref variableName, UnitSuffixes);
            Variable variable = FindVariable(variableName);
            return variable == null || (unit >= 0 && !variable.TakesUnit) ? null : variable;
        }
        /// <summary>
        /// The name as a formula writes it: '$', the name as registered (its casing) and the unit
        /// suffix; null for an unknown name.
        /// </summary>
        private static string FormulaName(string name) {
            string bare = name;
            int unit = RemoveSuffix(ref bare, UnitSuffixes);
            bare = TrimPrefix(bare);
            foreach (string key in variables.Keys) {
                if (string.Equals(key, bare, StringComparison.OrdinalIgnoreCase)) { return VariablePrefix + key + (unit >= 0 ? UnitSuffixes[unit] : string.Empty); }
            }
            return null;
        }

        /// <summary>
        /// Removes the first of the markers found in the text; false when none is there.
        /// </summary>
        internal static bool RemoveMarker(ref string text, string[] markers) {
            foreach (string marker in markers) {
                int index = string.IsNullOrEmpty(marker) ? -1 : text.IndexOf(marker, StringComparison.OrdinalIgnoreCase);
                if (index >= 0) {
                    text = text.Remove(index, marker.Length);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Removes the suffix the text ends with and gives its index in the list; -1 when it ends
        /// with none of them.
        /// </summary>
        internal static int RemoveSuffix(ref string text, string[] suffixes) {
            for (int i = 0; i < suffixes.Length; i++) {
                if (text.Length > suffixes[i].Length && text.EndsWith(suffixes[i], StringComparison.OrdinalIgnoreCase)) {
                    text = text.Substring(0, text.Length - suffixes[i].Length);
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Whether the name is a known variable, without a suffix.
        /// </summary>
        internal static bool IsBareVariable(string name) {
            return FindVariable(name) != null;
        }
        /// <summary>
        /// Whether the name is a known variable that takes a unit suffix.
        /// </summary>
        internal static bool VariableTakesUnit(string name) {
            Variable variable = FindVariable(name);
            return variable != null && variable.TakesUnit;
        }
        /// <summary>
        /// Whether the name is a variable, with or without a unit suffix.
        /// </summary>
        internal static bool MatchesVariable(string name) {
            return FindVariable(name, out _) != null;
        }

        internal static ColumnDefinition CreateColumn(string name) {
            Variable variable = FindVariable(name, out _);
            return new ColumnDefinition(name, variable == null ? ColumnKind.ColString : variable.Kind);
        }

        internal PathRules(FileInfo fileInfo) {
            rFileInfo = fileInfo;
        }

        internal FileInfo rFileInfo;
        /// <summary>
        /// Whether the file is backed up (in the preview: whether it matches the formula).
        /// </summary>
        internal bool IsBackedUp;

        /// <summary>
        /// A number variable; a date is its OLE Automation value (days), a flag 1 or 0. A name that
        /// is unknown or not a number raises EvaluationException.
        /// </summary>
        internal override double GetNumber(string name) {
            Variable variable = FindVariable(name, out int unit);
            if (variable == null) { throw new EvaluationException(name); }
            if (variable.Date != null) { return variable.Date(rFileInfo).ToOADate(); }
            if (variable.Number == null) { throw new EvaluationException(name); }
            double value = variable.Number(rFileInfo);
            return unit >= 0 ? value / Math.Pow(1024, unit + 1) : value;
        }

        /// <summary>
        /// The text shown for a variable; empty for flags and unknown names.
        /// </summary>
        internal override string GetText(string name) {
            Variable variable = FindVariable(name, out _);
            if (variable == null || variable.Kind == ColumnKind.ColBool) { return string.Empty; }
            if (variable.Text != null) { return variable.Text(rFileInfo); }
            if (variable.Date != null) { return variable.Date(rFileInfo).ToString(Messages.DateTimeVariableFormat()); }
            return GetNumber(name).ToString(CultureInfo.CurrentCulture);
        }

        internal string GetToolTipText(ColumnDefinition column) {
            string variableName = column.colName;
            Variable variable = RemoveSuffix(ref variableName, UnitSuffixes) >= 0 ? null : FindVariable(variableName);
            if (variable != null && variable.Date != null) { return variable.Date(rFileInfo).ToString(Messages.DateTooltipFormat()); }
            return GetText(column.colName);
        }
    }
}
