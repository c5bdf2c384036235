using App.Archiving;

namespace Scheduling {
    partial class PathRules : EvaluationContext {
        internal class PathRuleSet : NameScope {
            internal PathRuleSet(bool onlySingleLevel, bool canCheckDirExists) : base(onlySingleLevel, canCheckDirExists) {
            }
            internal override NameScope Clone() {
                return new PathRuleSet(IncludesBelow(), IsRestricted);
            }
            internal override bool IsVariable(string input) {
                return PathRules.MatchesVariable(input);
            }
            internal override bool TakesUnit(string input) {
                return PathRules.VariableTakesUnit(input);
            }
        }
        internal class PathValidator : PathRuleBase {
            //check for multiple variables somewhere and validate the grammar
            private static void ValidateFilter(string filtStr) {
                // Works on a copy: RemoveMarker and RemoveSuffix take it by ref and strip the part
                // they find, and each recursive call checks the remainder.
                string varRemovedStr = filtStr;
                if (PathRules.RemoveMarker(ref varRemovedStr, new string[] { a.Messages.kay() })) {
                    if (!PathRules.MatchesVariable(varRemovedStr)) { throw new FormulaSyntaxException(varRemovedStr + a.Messages.lrq()); }
                    ValidateFilter(varRemovedStr); //recursively find more variable pairs
                    return;
                }
                int index = PathRules.RemoveSuffix(ref varRemovedStr, PathRules.UnitSuffixes);
                if (index >= 0) {
                    if (!PathRules.VariableTakesUnit(varRemovedStr)) { throw new FormulaSyntaxException(varRemovedStr + a.Messages.lrr() + PathRules.UnitSuffixes[index] + a.Messages.gmv()); }
                    ValidateFilter(varRemovedStr);
                }
                else {
                    // Reached only when no variable or UnitSuffixes token is left; a '#' there is
                    // rejected with the text from it to the end quoted in the message.
                    index = filtStr.LastIndexOf('#');
                    if (index >= 0) { string comment = filtStr.Substring(index); throw new FormulaSyntaxException(filtStr + a.Messages.lrs() + comment + a.Messages.gmv()); }
                    if (!PathRules.IsBareVariable(filtStr)) { throw new FormulaSyntaxException(a.Messages.kbk() + filtStr + a.Messages.gnq()); }
                }
            }

            protected override void VisitVariable(string s, ExpressionNode args) {
                ValidateFilter(s);
            }

            public PathValidator() {
            }
        }

    }
}
