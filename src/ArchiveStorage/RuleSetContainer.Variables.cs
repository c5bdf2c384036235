using System;
using Scheduling;

namespace ArchiveStorage {
    abstract partial class RuleSetContainer {
        /// <summary>
        /// A column variable offered for search results: blo is its name, blq marks a name this
        /// container does not know, blr marks it as chosen.
        /// </summary>
        internal class VariableDefinition {
            internal readonly string blo;
            internal readonly bool blq;

            internal VariableDefinition(string name) {
                blo = name;
                blq = !bln(name);
            }
            internal bool blr { get; set; }
            public override string ToString() {
                return blo;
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

        internal static VariableDefinition ble(string name) {
            return new VariableDefinition(name);
        }
        /// <summary>
        /// Whether the name, with or without a leading '$', is one of the variables.
        /// </summary>
        internal static bool bln(string name) {
            string bare = name.StartsWith("$") ? name.Substring(1) : name;
            return Array.Exists(variableNames, variable => string.Equals(variable, bare, StringComparison.OrdinalIgnoreCase));
        }
        /// <summary>
        /// Whether the name is one of the variables followed by a unit suffix (PathRules.bem).
        /// </summary>
        internal static bool blm(string name) {
            string variable = name;
            return PathRules.RemoveSuffix(ref variable, PathRules.bem) >= 0 && bln(variable);
        }
    }
}
