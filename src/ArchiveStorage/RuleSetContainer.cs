/*
 * Rule scope nested in RuleSetContainer: a NameScope whose variable and unit-suffix checks defer
 * to the container's static column-variable tests.
 */
using App.Archiving;

namespace ArchiveStorage {
    abstract partial class RuleSetContainer : EvaluationContext {
        internal class RuleSet : NameScope {
            internal RuleSet(bool onlySingleLevel, bool canCheckDirExists) : base(onlySingleLevel, canCheckDirExists) {
            }
            internal override NameScope Clone() {
                // The copy is rebuilt by passing IncludesBelow() and IsRestricted back in as the
                // constructor's two flags.
                return new RuleSet(IncludesBelow(), IsRestricted);
            }
            internal override bool IsVariable(string input) {
                return RuleSetContainer.IsColumnVariable(input);
            }
            internal override bool TakesUnit(string input) {
                return RuleSetContainer.IsColumnVariableWithUnit(input);
            }
        }
    }

}
