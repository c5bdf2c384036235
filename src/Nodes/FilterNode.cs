using App.Archiving;
using Scheduling;

namespace Nodes
{
    /// <summary>
    /// The root of a parsed filter formula: a condition that a file's values make true or false.
    /// </summary>
    internal abstract class FilterNode : ExpressionNode
    {
        internal abstract FilterResult EvaluateResult(EvaluationContext context);

        internal abstract bool Compare(EvaluationContext context);

        internal abstract string Render(string nodePrefix);
    }
}
