using App.Archiving;

namespace ArchiveStorage {
    abstract partial class RuleSetContainer : EvaluationContext {
        /// <summary>
        /// Same shape as PathRules.PathRuleSet but checks names with RuleSetContainer's rules.
        /// </summary>
        internal class RuleSet : NameScope {
            internal RuleSet(bool onlySingleLevel, bool canCheckDirExists) : base(onlySingleLevel, canCheckDirExists) {
            }
            /// <summary>
            /// The copy keeps both constructor flags.
            /// </summary>
            internal override NameScope xv() {
                return new RuleSet(dex(), IsRestricted);
            }
            internal override bool xy(string input) {
                return RuleSetContainer.bln(input);
            }
            internal override bool xv(string input) {
                return RuleSetContainer.blm(input);
            }
        }
    }

}
