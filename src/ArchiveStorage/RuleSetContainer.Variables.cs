using System;
using Scheduling;

namespace ArchiveStorage {
    abstract partial class RuleSetContainer {
        /// <summary>
        /// A column variable offered for search results: Name is its name, IsUnknown marks a name
        /// this container does not know, IsChosen marks it as chosen.
        /// </summary>
        internal class VariableDefinition {
            internal readonly string Name;
            internal readonly bool IsUnknown;

            internal VariableDefinition(string name) {
                Name = name;
                IsUnknown = !IsColumnVariable(name);
            }
            internal bool IsChosen { get; set; }
            public override string ToString() {
                return Name;
            }
        }

        /// <summary>
        /// The column variables of search results.
        /// </summary>
        private static readonly string[] variableNames = new string[] {
            a.Messages.kcw(),
            a.Messages.kcx(),
            a.Messages.kcu(),
            a.Messages.kcv(),
            a.Messages.jtg(),
            a.Messages.jtj(),
            a.Messages.jxa()
        };

        internal static VariableDefinition CreateDefinition(string name) {
            return new VariableDefinition(name);
        }
        /// <summary>
        /// Whether the name, with or without a leading '$', is one of the variables.
        /// </summary>
        internal static bool IsColumnVariable(string name) {
            string bare = name.StartsWith("$") ? name.Substring(1) : name;
            return Array.Exists(variableNames, variable => string.Equals(variable, bare, StringComparison.OrdinalIgnoreCase));
        }
        /// <summary>
        /// Whether the name is one of the variables followed by a unit suffix
        /// (PathRules.UnitSuffixes).
        /// </summary>
        internal static bool IsColumnVariableWithUnit(string name) {
            string variable = name;
            return PathRules.RemoveSuffix(ref variable, PathRules.UnitSuffixes) >= 0 && IsColumnVariable(variable);
        }
    }
}
